/*
 * Drop-down input whose drop-down shows a grid of codes. When the drop-down closes, empty rows are
 * removed and the column-1 values are joined with commas into Text. The grid and the drop-down
 * form are static, so every instance shares them. Each opening rebinds the shared grid to the
 * opening control through SetColumnEditorControl, then applies DropDownStyle. Subclasses change
 * the behaviour by overriding SetColumnEditorControl, GetCellValue, DataSource and UCBmk.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using ZALNENOR.Controls;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// UCComplexGrid 的摘要说明。
	/// </summary>
	public class UCComplexGrid :  C1.Win.C1Input.C1DropDownControl,IControlEx
	{
		protected UCComplexGridEx	_UCControlEx ;

		/// <summary>
		/// One grid per process (per AppDomain), shared by every instance. Whatever DataSource or
		/// UCBmk was set last is what all instances read through the base properties.
		/// </summary>
		protected static UCGridExt _Grid = null;
		protected static ComplexDropDownForm cdf = null;
		/// <summary>
		/// Runs once, before the first instance, to build the shared form and put the grid on it.
		/// </summary>
		static UCComplexGrid()
		{
			cdf = new ComplexDropDownForm();
			_Grid = new UCGridExt();
			cdf.Controls.Add(_Grid);
		}


		/// <summary>
		/// Per-instance column list. SetCustomColumns replaces it with the grid's own CustomColumns
		/// collection.
		/// </summary>
		private ColumnCollection _UCColumnCollection = new ColumnCollection();

		public UCComplexGrid()
		{
			InitializeComponent();
			_UCControlEx = new UCComplexGridEx(this);
			
			this.DropDownForm = cdf;
			// The handler is static, so the removal matches the one added by an earlier instance: the
			// shared grid holds a single handler and no instance.
			_Grid.KeyDown-= new System.Windows.Forms.KeyEventHandler(_Grid_KeyDown);
			_Grid.KeyDown += new System.Windows.Forms.KeyEventHandler(_Grid_KeyDown);
		}
 
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);
			this.OpenDropDown();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			// Focus coming back from the drop-down this control opened last does not reopen it;
			// entering the control opens it through OnEnter.
			if(this.DropDownForm.OwnerControl != this)
				this.OpenDropDown();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);  
			// Selects the grid cell under the mouse only when it lies past the fixed rows and
			// columns.
			if(Grid.MouseCol >= Grid.Cols.Fixed && Grid.MouseRow >= Grid.Rows.Fixed)
			{
				Grid.Select(Grid.MouseRow , Grid.MouseCol );//得到焦点
			}
		}

		protected override void OnDropDownClosed(EventArgs e)
		{
			this.Focus();
			// Empty rows are removed before SetValue so they cannot contribute to the joined text.
			DelEmptyRow();
			SetValue();
			// Past this class's OnKeyDown, which drops Tab, to the KeyDown subscribers.
			base.OnKeyDown(new KeyEventArgs(Keys.Tab  ));
			
		}

		protected override void OnDropDownOpened(EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			// The shared grid still holds whatever the last opened control put there, so it is
			// rebound for this control before styling.
			SetEditorControl(Grid);
			DropDownStyle();
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Left reaches the base handler only with the caret at the start. Right reaches it
			// only at the end of the trimmed text. Up, Down and Enter always reach it. Every other
			// key is dropped, so KeyDown subscribers, including the helper's UCKeyDirection hook,
			// see only these keys.
			if(this.SelectionStart == 0 && e.KeyData == Keys.Left)
			{
				base.OnKeyDown (e);
			}
			else
				if(this.SelectionStart == this.Text.Trim().Length && e.KeyData == Keys.Right)
				{
					base.OnKeyDown (e);
				}
				else
				{
					if(e.KeyData == Keys.Up || e.KeyData == Keys.Down || e.KeyData == Keys.Enter) 
						base.OnKeyDown (e);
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
			this.InitialSelection = C1.Win.C1Input.InitialSelectionEnum.CaretAtStart;
			this.TextDetached = true;
			this.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion


		public UCGridExt Grid
		{
			get
			{
				return _Grid;
			}
			set
			{
				_Grid = value;
			}
		}

		public virtual ColumnCollection UCColumnCollection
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
		public virtual  void DropDownStyle()
		{
			_Grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
			// Column 0 is given zero width and row 0 is hidden, so only the data columns and rows
			// show.
			_Grid.Cols[0].Width = 0;
			_Grid.Rows[0].Visible = false;
			_Grid.Styles.EmptyArea.BackColor = Color.White;
			_Grid.Dock = DockStyle.Fill;
		}
	
		private void SetEditorControl(UCGridExt ucgrid)
		{
			// Walks backward from the last child down to index 1, so each RemoveAt leaves the
			// indices still to visit unchanged. Child 0 is kept.
			for(int i =  ucgrid.Controls.Count - 1 ; i >= 1 ; i--)
			{
				Control con = ucgrid.Controls[i];
				ucgrid.Controls.RemoveAt(i);
				con.DataBindings.Clear();
				con = null;
			}

			SetColumnEditorControl( ucgrid);
			ucgrid.Refresh();
		}

		/// <summary>
		/// Returns false and leaves CustomColumns empty when DataSource is neither a DataTable nor
		/// a DataView. Otherwise it adds one Column per table column and shares that same
		/// collection as UCColumnCollection.
		/// </summary>
		protected bool SetCustomColumns(UCGridExt ucgrid)
		{
			DataTable dt = null;
			if (this.DataSource is DataTable)
			{
				dt = (DataTable)this.DataSource;
			}
			else
				if (this.DataSource is DataView)
			{
				dt = ((DataView)this.DataSource).Table;
			}
			
			ucgrid.CustomColumns.Clear();
			
			if(dt != null)
			{
				for (int i = 0;i < dt.Columns.Count; i++)
				{
					Column c = new Column();
					c.ColumnName = dt.Columns[i].ColumnName;
					ucgrid.CustomColumns.Add(c);
				}  
				this.UCColumnCollection = ucgrid.CustomColumns;
			   return true;
			}

			return false;
		}

		protected virtual void SetColumnEditorControl(UCGridExt ucgrid)
		{  
			// In this class both values are read from the shared grid, so this writes the grid's
			// own settings back to it. Subclasses supply per-instance values.
			ucgrid.UCBmk = this.UCBmk;
			ucgrid.DataSource = this.DataSource;
		}

		 
		public int DropDownWidth 
		{
			get
			{
				return DropDownForm.Width;
			}
			set
			{
				// Zero or negative widths are ignored. Because the form is shared, the width
				// applies to every instance.
				if (value > 0)
				{
					DropDownForm.Width  = value;
				}
			}
		}


		public virtual object UCBmk
		{
			get
			{
				return Grid.UCBmk;
			}
			set
			{
				Grid.UCBmk = value;
			}
		}

		public virtual object DataSource 
		{
			get
			{
				return _Grid.DataSource ;
			}
			set
			{
				_Grid.DataSource = value;
				// Recomputes Text from the newly bound grid.
				SetValue();
			}
		}

		#region IControlEx 成员
		public ZALNENOR.Controls.UCControlEx UCControlEx
		{
			get
			{
				return _UCControlEx;
			}
		}
		#endregion

		private bool IsEmptyRow(int row)
		{
			// A row counts as empty when every non-fixed cell is null or whitespace.
			for(int i = Grid.Cols.Fixed; i < Grid.Cols.Count;i++)
			{
				if(Grid[row,i] != null)
				{
					if(Grid[row,i].ToString().Trim().Length > 0)
						return false;
				}
			}
			return true;
		} 
		private void DelEmptyRow()
		{
			// Walks rows backward so removing one does not shift the rows still to be checked.
			for(int row = Grid.Rows.Count - Grid.Rows.Fixed ; row >= Grid.Rows.Fixed;row--)
			{
				if(IsEmptyRow(row))
				{
					Grid.BeginInit();
					Grid.Rows.Remove(row);
					Grid.EndInit();
				}
			}
		} 
 
		private void SetValue()
		{
			System.Text.StringBuilder builder = new  System.Text.StringBuilder(); 
			// Reads column 1 from row 1 on. Each non-blank trimmed value passes through
			// GetCellValue, and the last character of the result is then cut off. For rows "A01",
			// "" and "B02" the builder holds "A01,B02," and Text becomes "A01,B02". Overrides must
			// end each piece with exactly one separator character.
			for(int i = 1; i < Grid.Rows.Count; i++)
			{
				if(Grid[i,1] != null)
				{
					string str = Grid[i,1].ToString().Trim();
					if(str.Length  >0)
					{ 
						builder.Append(GetCellValue(str));
					}
				}
			}
			string s = builder.ToString();
			if(s.Trim().Length > 0)
			{
				this.Text = s.Substring(0,s.Length - 1);
			}
			else
			{
				this.Text = string.Empty;
			}
		} 

		protected virtual string GetCellValue(string s)
		{
			StringBuilder builder = new StringBuilder();
			if(s.Trim().Length > 0)
			{
				// Blank input gives an empty string, so it adds nothing to the join.
				builder.Append(s + "," );
			}
			return builder.ToString();
		}

		private static void _Grid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
	}
}
