/*
 * A DataGrid that shows a single column of its data source, named by ColumnName, with no captions
 * or headers. On the first non-null DataSource it builds a read-only table style, maps it to the
 * table's name, and then binds. Whenever the size or the scrollbar's visibility changes, the
 * column is stretched to the control's width and the view scrolls back to the top.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// 可控制一列数据内容的显示的Grid
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(DataGrid))]
	public class UCDataGrid : DataGrid
	{
		private bool _AllowEdit=false;
		[DefaultValue(false)]
		public bool AllowEdit
		{
			get{return this._AllowEdit;}
			set{_AllowEdit = value;}
		}
		
		private DataGridTableStyle dgts = null;
		/// <summary>
		/// Must be set before the first non-null DataSource, because the column style is built only
		/// once.
		/// </summary>
		private string VisibleColumnName = "mc";
		
		public string ColumnName
		{
			get{return VisibleColumnName;}
			set{VisibleColumnName = value;}
		}
		
		/// <summary>
		/// Hides the base property instead of overriding it. A call through a DataGrid reference
		/// goes straight to the base setter and skips InitGridStyle.
		/// </summary>
		public object DataSource
		{
			get
			{
				return base.DataSource;
			}
			set
			{
				// A null value is ignored and does not clear the current binding.
				if(value!=null)
				{
					InitGridStyle(value);
					base.DataSource=value;
				}
			}
		}

		private void InitGridStyle(object dataSource)
		{
			// Built once, so a later source with a different table name keeps the first
			// MappingName.
			if (dgts == null)
			{
				dgts = new DataGridTableStyle();
				dgts.RowHeadersVisible = false;
				dgts.ColumnHeadersVisible = false;
				dgts.ReadOnly = true;
				if (dataSource is DataView)
				{
					DataView dv = (DataView)dataSource;
					dgts.MappingName = dv.Table.TableName;
				}
				else if (dataSource is DataTable)
				{
					DataTable dt = (DataTable)dataSource;
					dgts.MappingName = dt.TableName;
				}
				
				DataGridTextBoxColumn dgtsc = new DataGridTextBoxColumn();
				dgtsc.MappingName = VisibleColumnName;
				dgtsc.Alignment = HorizontalAlignment.Left;
				dgts.GridColumnStyles.Add(dgtsc);
				base.TableStyles.Add(dgts);
				base.TableStyles[0].GridColumnStyles[ColumnName].Width = base.Width ;
			}
		}

		public UCDataGrid()
		{
			InitializeComponent();
			// Refitting when the scrollbar appears or disappears keeps the column from running
			// under it.
			this.VertScrollBar.VisibleChanged +=new EventHandler(VertScrollBar_VisibleChanged);
		}

		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// DataGrid
			// 
			this.CaptionVisible = false;
			this.ColumnHeadersVisible = false;
			this.RowHeadersVisible = false;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if(this.CurrentRowIndex>=0)
			{
				// Selects the whole current row after a click.
				Select(this.CurrentRowIndex);
				this.SelectionBackColor=SystemColors.Highlight;
			}
		}

		private void VertScrollBar_VisibleChanged(object sender, EventArgs e)
		{
			ExtendCols();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			ExtendCols();
		}

		private void ExtendCols()
		{
			if(TableStyles.Count>0)
			{
				// The final width is Width minus the scrollbar's width when the scrollbar is
				// visible, otherwise the full Width. For example, with Width 200 and a 17-pixel
				// scrollbar the result is 183 or 200.
				TableStyles[0].GridColumnStyles[ColumnName].Width=Width-VertScrollBar.Width-10;
				if(VertScrollBar.Visible==true)
					TableStyles[0].GridColumnStyles[ColumnName].Width=Width-VertScrollBar.Width ;
				else
					TableStyles[0].GridColumnStyles[ColumnName].Width=Width;
			}
			VertScrollBar.Value=0;				
		}
	}
}
