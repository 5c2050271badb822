/*
 * Drop-down code picker that keeps its own DataSource, UCBmk and column list in instance fields
 * instead of on the shared grid. Each time its drop-down opens, it pushes them onto the grid.
 * Setting DataSource also rebuilds the column list and fills Text with the first-column values of
 * the table's default view.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// UCBhm 的摘要说明。
	/// </summary>
	public class UCBhm : UCComplexGrid
	{
		private System.Data.DataView _CurrentDv  =null;
		private object _DataSource = null;
		private object _UCBmk = null;
 
		private ColumnCollection _UCColumnCollection = new ColumnCollection();
		
		public UCBhm()
		{
		}
		public override object UCBmk
		{
			get
			{
				return _UCBmk;
			}
			set
			{
				_UCBmk = value;
			}
		}

		public override ColumnCollection UCColumnCollection
		{
			get
			{
				return _UCColumnCollection;
			}
			set
			{
				_UCColumnCollection = value;
			}
		}
		protected override void SetColumnEditorControl(UCGridExt ucgrid)
		{  
			// Column i of UCColumnCollection controls grid column i + 1, because grid column 0 is
			// the zero-width column left by DropDownStyle.
			ucgrid.UCBeginInit();
			ucgrid.UCBmk = this.UCBmk;
			ucgrid.DataSource = this.DataSource;
			if(UCColumnCollection != null)
			{
				for(int i = 0; i < UCColumnCollection.Count; i++)
				{
					ucgrid.Cols[i+1].Visible = UCColumnCollection[i].Visible;
				}
			}
			ucgrid.UCEndInit(); 
		}

		public override object DataSource 
		{
			get
			{
				return _DataSource;
			}
			set
			{
				this._DataSource = value;
				// The base setter also binds the shared grid and sets Text through SetValue. The
				// code below overwrites that Text only when some first-column value is non-blank.
				base.DataSource = value;
				this.UCColumnCollection.Clear();
				DataTable dt = null;
				if(value is DataView)
				{
					dt = ((DataView)value).Table;
				}
				else
					if(value is DataTable)
					{
						dt = (DataTable)value;
					}
				if(dt == null)
				{
					// Neither a DataTable nor a DataView: the column list stays cleared and Text
					// keeps what the base setter produced.
					return;
				}
				for(int i = 0;i < dt.Columns.Count;i++)
				{
					Column c= new Column();
					c.ColumnName = dt.Columns[i].ColumnName;
					UCColumnCollection.Add(c);
				} 
				
				// Rows are read from the table's DefaultView, not from a DataView that was passed
				// in, so that view's own filter and sort are not applied here.
				_CurrentDv = dt.DefaultView;

				string s = string.Empty;
				for(int i = 0; i < _CurrentDv.Count; i++)
				{
					if(_CurrentDv[i][0].ToString().Trim().Length > 0)
					{
						// First-column values "A", "" and "B" give "A,B,", and the trailing comma
						// is then cut off.
						s = s + _CurrentDv[i][0].ToString() + ",";
					}
				}
				if(s.Length > 0)
				{
					this.Text = s.Substring(0,s.Length - 1);
				}
			}
		}
	}
}
