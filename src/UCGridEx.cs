/*
 * Adapts a UCGridExt grid to the UCControlEx interface so form code can bind, read and colour it
 * like other fields. Binding goes through databindings into UCDataSource, which stores the source
 * in the base class and passes it to the grid. Reading a cell by column name ignores case and
 * needs a row above 0 and a known column name. Init hooks the grid's EnterCell and LeaveCell
 * events: entering an editable data cell restyles it, and leaving hands off to the base leave
 * handling.
 */
using System;

namespace ZALNENOR.Controls
{
	using System.Drawing;
	using System.Collections;

	public class UCGridEx:UCControlEx
	{
		UCGridExt Grid;
		/// <summary>
		/// The grid is kept in the inherited _UCControlEx field and also in Grid under its own
		/// type, so the overrides can use grid members directly.
		/// </summary>
		public UCGridEx(UCGridExt c):base(c)
		{
			_UCControlEx = c;
			Grid = c;
		}

		public override object  UCDataSource
		{
			get
			{
				return base.UCDataSource;
			}
			set
			{
				base.UCDataSource = value;
				Grid.DataSource = value;
			}
		}

		/// <summary>
		/// Only the data source is set; propertyName and dataMember are ignored.
		/// </summary>
		protected override void  databindings(string propertyName, object dataSource, string dataMember)
		{
			UCDataSource = dataSource;
		}

		public override object Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				base.Value = value;
			}
		}

		public override string Text
		{
			get
			{
				return base.Text ;
			}
			set
			{
				base.Text = value;
			}
		}

		public override Controlstype ControlsType
		{
			get{return Controlstype.UCGrid;}
		}

		public override bool  HasName(string name)
		{
			if (name == null)
			{
				return false;
			}
			// The search name is trimmed and lower-cased, while column names are only lower-cased,
			// so " Amount " matches a column named amount.
			for (int i = 0;i<Grid.Cols.Count;i++)
			{
				if (name.ToLower().Trim() == Grid.Cols[i].Name.ToLower () )
				{
					return true;
				}
			}
			return false;
		}
		public override System.Drawing.Color UCBackColor
		{
			get
			{
				return base.UCBackColor;
			}
			set
			{
				// Hides any visible editing control, clears every grid style and puts one style
				// with the requested colour on the current cell only; any exception is swallowed.
				try
				{
					if (Grid.CurrentControl != null)
					{
						Grid.CurrentControl.Visible = false;
					}
					Grid.Styles.Clear();
					C1.Win.C1FlexGrid.CellStyle c = Grid.Styles.Add ("errorStyle");
					c.BackColor = value ;
					Grid.SetCellStyle (Grid.Row ,Grid.Col ,c);
					Grid.Invalidate();
				}
				catch{}
			}
		}
		public override System.Collections.ArrayList ColumnNames()
		{
			ArrayList al = new ArrayList();
			for (int i = 0;i<Grid.Cols.Count;i++)
			{
				al.Add(Grid.Cols[i].Name);
			}
			return al;
		}
		public override string ColumnName(int index)
		{
			if (index < 0 || index >= Grid.Cols.Count)
			{
				// An out-of-range index, such as -1, gives the current column's name.
				return Grid.Cols[Grid.Col].Name;
			}
			else
			{
				return Grid.Cols[index].Name;
			}
		}
		public override void UCSetFocus()
		{
			Grid.SetFocus (Grid.Row,Grid.Col);
		}

		public override object GetValue(string name)
		{
			if (name == null)
			{
				return null;
			}
			// Reads from the current row; row 0, a blank name or an unknown name give null.
			if (name.Trim().Length > 0 && Grid.Row > 0 && (HasName (name)))
			{
				return Grid[Grid.Row ,name];
			}
			else
			{
				return null;
			}
		}

		public override object GetValue(int row,int col)
		{
			// Row 0 and column 0 are never returned.
			if (row > 0 && col > 0 && col < Grid.Cols.Count)
			{
				return Grid[row,col];
			}
			else
			{
				return null;
			}
		}
		public override object GetValue(int row, string name)
		{
			if (name == null)
			{
				return null;
			}
			if (row > 0 && name.Trim().Length > 0 && (HasName (name)))
			{
				return Grid[row,name];
			}
			else
			{
				return null;
			}
		}

		protected override void Init()
		{
			((C1.Win.C1FlexGrid.C1FlexGrid)_UCControlEx).EnterCell +=new EventHandler(UCGridEx_EnterCell);
			((C1.Win.C1FlexGrid.C1FlexGrid)_UCControlEx).LeaveCell +=new EventHandler(UCGridEx_LeaveCell);
		}

		private void UCGridEx_LeaveCell(object sender, EventArgs e)
		{
			this._UCControlEx_Leave(sender,e);
		}

		private void UCGridEx_EnterCell(object sender, EventArgs e)
		{
			if (Grid.Row >= Grid.Rows.Fixed && Grid.Col >= Grid.Cols.Fixed && Grid.AllowEditing)
			{
				// Styles.Clear also drops a colour set through UCBackColor, so entering an
				// editable data cell resets colouring to one normal style on that cell.
				Grid.Styles.Clear();
				C1.Win.C1FlexGrid.CellStyle s = Grid.Styles.Add ("NormalStyle");
				s.BackColor = this.UCNormalBackColor;
				Grid.SetCellStyle (Grid.Row,Grid.Col,s);
				Grid.Invalidate();
			}
		}

		public override bool UCReadOnly
		{
			get{return base.UCReadOnly;}
			set
			{
				base.UCReadOnly = value;
				// Read-only maps directly to the grid's AllowEditing, which also decides whether
				// EnterCell restyles.
				Grid.AllowEditing = !value;
			}
		}

	}
}
