/*
 * Shows a DataTable or DataView in a grid and keeps a matching list of column entries, one per
 * table column. It fits a single shared UCCodeInput editor into the first custom column. Setting
 * DataSource passes the source to the base grid and rebuilds UCColumnCollection from the table's
 * columns. SetColumnEditorControl copies UCBmk and DataSource into a UCGridExt, creates the editor
 * the first time it is needed and gives it UCBmk as its data. It then copies each entry's Visible
 * flag to the grid columns. GetCellValue runs that setup on this.Grid first, then formats a cell
 * through the editor's UCControlEx.UCPaint.
 */
using System;
using System.Data;
using System.Windows.Forms ;
using System.Drawing.Design ;
using System.Text; 
namespace ZALNENOR.Controls 
{
		/// <summary>
		/// 替code
		/// </summary>
		public  class UCTc : UCComplexGrid
	{
		public UCTc()
		{
		}
		/// <summary>
		/// Created on the first SetColumnEditorControl call and reused after that; GetCellValue
		/// relies on that call having set it.
		/// </summary>
		UCCodeInput ucci = null; 
		#region UCVirtualC1Grid Members
		object _DataSource = null;
		object _UCBmk = null;
		/// <summary>
		/// Filled by the DataSource setter, and replaced as a whole when UCColumnCollection is
		/// assigned.
		/// </summary>
		ColumnCollection _ColumnCollection = new ColumnCollection();
		public override object UCBmk
		{
			set{this._UCBmk = value;}
			get{return this._UCBmk;}
		}
		public override object DataSource
		{
			set
			{
				// A null source is ignored, so the previous source and column list stay in place.
				if( value != null)
				{
					_DataSource = value;
					base.DataSource = value ;
					// The list is cleared before adding, so it always mirrors the latest table: a
					// table with columns a, b, c leaves exactly three entries named a, b, c.
					this.UCColumnCollection.Clear();
					DataTable dt = null;
					if( value is DataView)
					{
						dt = ((DataView)value).Table ;
					}
					else if( value is DataTable  )
					{
						dt = (DataTable)value;
					}
					for(int i = 0; i < dt.Columns.Count; i++)
					{
						Column col = new Column();
						col.ColumnName = dt.Columns[i].ColumnName;
						this.UCColumnCollection.Add( col); 
					}
				}
			}
			get
			{
				return this._DataSource ;
			}
		}
		public override ColumnCollection UCColumnCollection
		{
			set{this._ColumnCollection = value;}
			get{return this._ColumnCollection ;}
		}
	
		protected override void SetColumnEditorControl(UCGridExt ucgrid)
		{
			ucgrid.UCBmk  = this.UCBmk ;
			ucgrid.DataSource = this.DataSource;
			DataTable dt = null;
			if( DataSource is DataTable )
			{
				dt = (DataTable) DataSource ;
			}
			else if(DataSource is DataView  )
			{
				dt = ((DataView) DataSource).Table;
			}
			// The editor, custom-column and visibility changes below all happen between
			// UCBeginInit and UCEndInit.
			ucgrid.UCBeginInit();
			// 设置字符型列的可编辑列
			if( ucci == null)
			{
				ucci = new UCCodeInput();			
				ucci.BmCz = false;
			}
			// The editor's data is refreshed from UCBmk on every call, including when the instance
			// is reused.
			ucci.DataSource = this.UCBmk;
			// The first custom column gets the editor, its filter and visibility only when
			// SetCustomColumns returns true and at least one custom column exists.
			if( this.SetCustomColumns( ucgrid)  )
			{
				if( ucgrid.CustomColumns.Count >= 1 )
				{
					ucgrid.CustomColumns[0].EditorControl = ucci;
					ucgrid.CustomColumns[0].ColumnFilter = "1U" ;
					ucgrid.CustomColumns[0].Visible = true ;
				}
			}
			// 设置列属性
			if( this.UCColumnCollection != null )
			{
				for(int i = 0 ; i < this.UCColumnCollection.Count ; i++)
				{
					// Grid columns are offset by one from the collection: entry 0 sets Cols[1],
					// entry 1 sets Cols[2], and Cols[0] is left untouched.
					ucgrid.Cols[i+1].Visible = this.UCColumnCollection[i].Visible ;
				}
			}

			ucgrid.UCEndInit();
		}
		#endregion

		protected override string GetCellValue(string s)
		{
			// Re-running the setup makes sure ucci exists and custom column 0 carries its filter
			// before UCPaint reads them.
			SetColumnEditorControl( this.Grid);
			System.Text.StringBuilder sb = new StringBuilder() ;
			string strData = ucci.UCControlEx.UCPaint( s , this.Grid.CustomColumns[0].ColumnFilter);
			// A non-blank result gets a trailing comma, so "abc" returns "abc,", while a blank
			// result returns an empty string.
			if( strData.Trim().Length > 0)
				sb.Append( strData + ","); 
			return  sb.ToString();} 

	}
}
