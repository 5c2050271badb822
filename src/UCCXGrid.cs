/*
 * A read-only, row-select grid that treats the column named by XMName as a link. It draws that
 * column blue and centred, shows a hand cursor over it, and on a click raises AfterClicked with
 * the row's BhName value. A right-click makes the row under the pointer current and renames the
 * copy menu item after the column under the pointer. The copy item then puts that column's value
 * from the current row on the clipboard. Which form it copies depends on the type of the column's
 * editor control. Child controls added with the XMName name also raise AfterClicked, using the
 * current row's BhName value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data;

namespace ZALNENOR.Controls
{
	public class UCCXGrid : UCGridExt
	{		
		/// <summary>
		/// Item 0 is the copy command and item 1 is save. OnMouseDown rewrites the text of item 0
		/// by index, so the order of the items must stay fixed.
		/// </summary>
		private ContextMenu cMenu;
		/// <summary>
		/// Reapplied to the highlight style each time a cell is entered.
		/// </summary>
		private Font highlightFont=new Font("宋体",9,FontStyle.Bold);

		public UCCXGrid()
		{
			InitializeComponent();
			InitContextMenu();
		}

		private void InitContextMenu()
		{
			cMenu = new ContextMenu(new MenuItem[]{new MenuItem("复制当前列"),new MenuItem("另存为")});
			cMenu.MenuItems[0].Click += new System.EventHandler(ContextMenuCopy);
			cMenu.MenuItems[1].Click += new System.EventHandler(ContextMenuClick);
			this.ContextMenu = cMenu;
		}

		private void ContextMenuClick(object sender, System.EventArgs e)
		{
			Save();
		}

		private void ContextMenuCopy(object sender, System.EventArgs e)
		{
			// Maps the column under the pointer to its index in the bound data. A negative result
			// stops the copy.
			int colIndex = this.MouseCol < 0 ? -1 : this.Cols[this.MouseCol].DataIndex;
			if (colIndex<0) return;
			// With no rows in the binding there is no current row to cast below.
			if (this.BindingContext[this.DataSource].Count<=0) return;
			// The value is taken from the current row, which the right-click in OnMouseDown has
			// just moved to the row under the pointer.
			DataRowView drv = (DataRowView)this.BindingContext[this.DataSource].Current;
			UCControlEx ucpaint = ((IControlEx)this.CustomColumns[colIndex].EditorControl).UCControlEx;
			object objPaintValue = drv[colIndex];
			if (objPaintValue!=null)
			{
				// The BmToMc result uses the column's static and dynamic filters. It is copied
				// only for UCCodeInput columns and for UCXq values whose text starts with "9". All
				// other values go through UCPaint.
				object objCodeValue = BmToMc(objPaintValue.ToString(),CustomColumns[colIndex].ColumnFilter,CustomColumns[colIndex].ColumnDynamicFilter);
				if (ucpaint.ControlsType == Controlstype.UCCodeInput)
					objPaintValue = objCodeValue;
				else if (ucpaint.ControlsType == Controlstype.UCXq)
				{
					if(objPaintValue.ToString().StartsWith("9"))
					{
						try
						{
							objPaintValue = objCodeValue;
						}	
						catch{return;}
					}
					else
						objPaintValue =	ucpaint.UCPaint(objPaintValue.ToString(),String.Empty);
				}	
				else 
					objPaintValue =	ucpaint.UCPaint(objPaintValue.ToString(),String.Empty);
				Clipboard.SetDataObject(objPaintValue);
			}    
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// UCGrid
			// 
			this.AllowDelete = false;
			this.AllowEditing = false;
			this.AllowResizing = ((C1.Win.C1FlexGrid.AllowResizingEnum)(((C1.Win.C1FlexGrid.AllowResizingEnum.Columns | C1.Win.C1FlexGrid.AllowResizingEnum.Rows) 
				| C1.Win.C1FlexGrid.AllowResizingEnum.Both)));
			this.Rows.Count = 2;	
			this.SelectionMode=SelectionModeEnum.Row;	
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
		#endregion

		/// <summary>
		/// Name of the link column, compared case-insensitively.
		/// </summary>
		private string _XMName="xm";
		public string XMName
		{
			get{return this._XMName;}
			set{_XMName=value;}
		}

		/// <summary>
		/// Name of the column whose value AfterClicked carries.
		/// </summary>
		private string _BhName="bh";
		public string BhName
		{
			get{return this._BhName;}
			set{_BhName=value;}
		}

		protected override void OnOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			base.OnOwnerDrawCell (sender, e);
			// Both names are trimmed and lower-cased, so a column named "XM " matches the default
			// "xm". Fixed header rows and columns keep their style.
			if(e.Row>=Rows.Fixed && e.Col>=Cols.Fixed && Cols[e.Col].Name.ToLower().Trim().Equals(XMName.Trim().ToLower()))
			{
				Cols[e.Col].Style.ForeColor=Color.Blue;
				Cols[e.Col].Style.TextAlign=TextAlignEnum.CenterCenter;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			
			// Setting Row before the menu opens makes the right-clicked row current, so
			// ContextMenuCopy reads that row.
			if(e.Button.CompareTo(MouseButtons.Right)==0)
			{
				this.Row=this.MouseRow;
				if(this.MouseCol>=0)
					cMenu.MenuItems[0].Text="复制["+this.Cols[this.MouseCol].Caption+"]";
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			// Matches case-insensitively but without trimming, unlike the drawing check.
			if(this.MouseRow>=this.Rows.Fixed && this.MouseCol>=0 && Cols[this.MouseCol].Name.ToLower()==XMName.ToLower())
			{
				// Convert.ToString turns a null cell into an empty string.
				string bh=Convert.ToString(this[this.MouseRow,BhName]);
				string xm=Convert.ToString(this[this.MouseRow,XMName]);
				OnAfterClicked(bh);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			// Any exception from the column lookup is swallowed and the cursor is left as it is.
			try
			{
				// Resets the cursor only if it is currently the hand, so other cursors, such as
				// resize cursors, are left alone.
				if(this.MouseRow>=this.Rows.Fixed && Cols[this.MouseCol].Name.ToLower()==XMName.ToLower())            
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Hand;
				else if(System.Windows.Forms.Cursor.Current==System.Windows.Forms.Cursors.Hand)
					System.Windows.Forms.Cursor.Current=System.Windows.Forms.Cursors.Default;
			}
			catch{}
		}

		public delegate void Clicked(string bh);
		public event Clicked AfterClicked;		
		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		protected void OnAfterClicked(string bh)
		{
			if (AfterClicked != null)
				AfterClicked(bh);
		}

		protected override void OnEnterCell(EventArgs e)
		{
			base.OnEnterCell (e);
			Styles.Highlight.Font=highlightFont;
			Styles.Highlight.ForeColor=SystemColors.WindowText;
		}

		protected override void SetStyle()
		{
			base.SetStyle ();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);
		}

		private void PrintClick(object sender, EventArgs e)
		{
			Print();		
		}

		public override object DataSource
		{
			get
			{
				return base.DataSource;
			}
			set
			{
				base.DataSource = value;	
				// Reapplied after every rebinding. The margins are 1 left, 1 right, 3 top and 0
				// bottom.
				base.Styles.Normal.Margins = new System.Drawing.Printing.Margins(1,1,3,0);		
				base.Styles.EmptyArea.BackColor = Color.White;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// Reads _XMName when the control is added, so a later change to XMName does not affect
			// controls that are already attached.
			if(e.Control.Name.ToLower() == _XMName.ToLower())
			{
				e.Control.Click+=new EventHandler(XMControlClick);
			}
		}

		private void XMControlClick(object sender,EventArgs e)
		{
			try
			{
				// The data source is expected to be a DataView or a DataTable. Any other source
				// makes the cast throw, and the catch swallows it.
				DataView dv = null;
				if(this.DataSource is DataView)
					dv = (DataView)this.DataSource;
				else 
					dv = ((DataTable)this.DataSource).DefaultView;	
				DataRowView drv = (DataRowView)BindingContext[this.DataSource].Current;
				
				// Fires only when there is a current row, the table has a BhName column and a
				// handler is attached.
				if(drv!=null && dv.Table.Columns.Contains(BhName) && AfterClicked !=null)
				{
					AfterClicked(drv[BhName].ToString());
				}
			}
			catch(Exception)
			{}
		}
	}
}
