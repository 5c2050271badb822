/*
 * Extends C1FlexGrid into a form control. Column 0 works as a row header that shows each data
 * row's index. In a read-only grid, the current row gets a highlight style when a cell is entered
 * and a plain style when it is left. Both styles are created in the constructor after
 * InitializeComponent, and the cell and key handlers rely on them. Setting a DataTable or DataView
 * as DataSource also rebuilds CustomColumns before the grid binds. Delete removes the top selected
 * row, and UCBeginInit and UCEndInit pause and resume redraw around bulk changes.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// C1FlexGrid Class file
	///  C1FlexGrid
	/// </summary>
	[DesignerAttribute("ZALNENOR.Controls.GardeliaControlDesigner")]
	[ToolboxBitmap(typeof(System.Windows.Forms.DataGrid))]
	public class UCGrid : C1.Win.C1FlexGrid.C1FlexGrid,IControlEx
	{
		protected UCControlEx _UCControlEx;
		private System.Windows.Forms.ImageList image;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private C1.Win.C1FlexGrid.CellStyle _SelectionStyle;
		private C1.Win.C1FlexGrid.CellStyle _NormalStyle;

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UCGrid));
			this.image = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// image
			// 
			this.image.ImageSize = new System.Drawing.Size(16, 16);
			this.image.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("image.ImageStream")));
			this.image.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// UCGrid
			// 
			this.ColumnInfo = "10,1,0,0,0,75,Columns:0{Width:15;}\t";
			this.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.ExtendLastCol = true;
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.Rows.Count = 2;
			this.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion


		private ColumnCollection cc = new ColumnCollection();
		
		#region 添加的事件
		/// <summary>
		/// Writes the row number into a column 0 cell that holds no value, if that column is
		/// visible, has a width and the row is past the fixed rows; with one fixed row, row 3 is
		/// labelled 3.
		/// </summary>
		protected override void OnOwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			base.OnOwnerDrawCell (sender, e);
			if (e.Col == 0)
			{
				Rectangle r = e.Bounds;
				if (r.Width > 0)
				{
					if (this.Cols[e.Col].Visible)
					{                       
						//td methoed convert row number to character type
						if(this[e.Row, 0] == null)
						{
							if(this.Rows.Fixed <= e.Row)
							{
								e.Text = e.Row.ToString();
							}                                                       
						}
					} 
				}   
			}  
		}

		protected override void OnEnterCell(EventArgs e)
		{
			base.OnEnterCell (e);
			// Acts only on a non-fixed cell with an active editor; the editor is cast to TextBox,
			// and the caret goes to the start with nothing selected.
			if (Row >= Rows.Fixed && Col >= Cols.Fixed && Editor != null)
			{
				((TextBox)this.Editor).SelectionStart = 0;
				((TextBox)this.Editor).SelectionLength = 0;
				// When editing is off, the editor becomes read-only in the selection colours and
				// the whole row gets the selection style; OnLeaveCell puts the normal style back.
				if (!this.AllowEditing)
				{
					this.Editor.BackColor = _SelectionStyle.BackColor;
					this.Editor.ForeColor = _SelectionStyle.ForeColor;
					((TextBox)this.Editor).ReadOnly = true;
					this.Rows[this.Row].Style = _SelectionStyle;
				}
			}
		}

		protected override void OnLeaveCell(System.EventArgs e)
		{
			base.OnLeaveCell (e);
			// Row 0 is skipped so it keeps its own style, and the upper bound keeps the index
			// inside the row collection.
			if (this.Row > 0 && this.Row < this.Rows.Count)
			{
				this.Rows[this.Row].Style = _NormalStyle;
			}
		}

		protected override void OnKeyDownEdit(C1.Win.C1FlexGrid.KeyEditEventArgs e)
		{
			base.OnKeyDownEdit (e);
			// Left in column 1 and Up in row 1 are swallowed while editing, so the keys do not go
			// past the first data column or data row.
			if (e.Col == 1 && e.KeyData == Keys.Left)
			{
				e.Handled = true;
			}
			if (e.Row == 1 && e.KeyData == Keys.Up)
			{
				e.Handled = true;
			}
		}

		protected override void OnSetupEditor(C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			base.OnSetupEditor (e);
			Control c=this.Editor;

		}
		#endregion

		#region 客户化的数据属性
		[DesignOnly(true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		[Description("关于UnitopGrid的说明")]
		[Editor(typeof(AboutDialogEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ParenthesizePropertyName(true)]
		public object About
		{
			// Returns null; the property exists only to host AboutDialogEditor at design time.
			get{ return null; }
		}

		public ColumnCollection CustomColumns
		{
			get{ return cc;}
		}

		/// <summary>
		/// UCGrid始终使用OwnerDraw绘制模式
		/// </summary>
		[Category("_Gardelia")]
		public new C1.Win.C1FlexGrid.DrawModeEnum DrawMode
		{
			// The getter always reports OwnerDraw and the setter ignores its value, so
			// OnOwnerDrawCell keeps running whatever is assigned.
			get { return C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw; }
			set { base.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw; }
		}

		new public object DataSource
		{
			get
			{
				return base.DataSource;
			}
			set
			{
				// CustomColumns is cleared first, so a null or unsupported source leaves it empty;
				// only a DataTable or DataView fills it, one entry per table column in table
				// order, before the base grid binds.
				CustomColumns.Clear();
				if (value != null)
				{
					System.Data.DataTable dt= null;
					if (value is DataTable)
					{
						dt = (DataTable)value;
					}
					else if (value is DataView)
					{
						dt = ((DataView)value).Table;
					}
					if (dt != null)
					{
						for (int i = 0;i<dt.Columns.Count;i++)
						{
							Column c = new Column();
							c.ColumnName = dt.Columns[i].ColumnName;
							CustomColumns.Add (c);
						}
					}
				}
				base.DataSource = value;
			}
		}
		#endregion

		public UCGrid()
		{
			InitializeComponent();
			CustomStyle();
		}


		private void CustomStyle()
		{
			// Both styles use system colours and stay in fields for reuse by the cell and key
			// handlers.
			_SelectionStyle = this.Styles.Add ("SelectionStyle");
			_SelectionStyle.BackColor = SystemColors.Highlight;
			_SelectionStyle.ForeColor = SystemColors.HighlightText;

			_NormalStyle=this.Styles.Add("NormalStyle");
			_NormalStyle.BackColor = SystemColors.Window;
			_NormalStyle.ForeColor = SystemColors.WindowText;
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Delete removes only the top row of the selection, and only when AllowDelete is set
			// and that row is a data row.
			if (e.KeyData == Keys.Delete && this.AllowDelete && this.Selection.TopRow >= this.Rows.Fixed)
			{
				this.Rows.Remove (this.Selection.TopRow);
				// If the selection now falls in the fixed rows, there is no data row left to
				// restyle.
				if (this.Selection.TopRow < this.Rows.Fixed)
				{
					return;
				}
				// A read-only grid highlights the row that moved into the removed row's place; an
				// editable grid gives it the normal style and opens the editor there in the
				// current column.
				if (!this.AllowEditing)
				{
					this.Rows[this.Selection.TopRow].Style = _SelectionStyle;
				}
				else
				{
					this.Rows[this.Selection.TopRow].Style = _NormalStyle;
					this.StartEditing(Selection.TopRow, this.Col);
				}
			}
		}

		#region 实现IControlEx接口

		private Color _NormalBackColor = Color.White;
		private Color _ErrorBackColor = Color.Red;
		public void UCBeginInit()
		{
			// While Redraw is off, many cell changes can be made without repainting each one;
			// UCEndInit turns it back on and refreshes once.
			this.Redraw = false;
		}

		public void UCEndInit()
		{
			this.Redraw = true;
			this.Refresh();
		}


		public UCControlEx UCControlEx
		{
			get{return _UCControlEx;}
		}
		#endregion
	}
}
