// Stand-in for ComponentOne's C1FlexGrid (C1.Win.C1FlexGrid), written from the library's callers in src/.
// The grid control: unbound cells or one row per record of a DataTable/DataView, painting with
// owner-draw, mouse and key navigation, a hosted cell editor, header sorting, tab text saving and printing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Util.BaseControls;

namespace C1.Win.C1FlexGrid
{
	public class C1FlexGrid : Control, ISupportInitialize
	{
		private RowCollection _rows;
		private ColumnCollection _cols;
		private CellStyleCollection _styles;
		private object _dataSource;
		internal DataView View;
		private int _row = -1;
		private int _col = -1;
		private CellRange _sel = new CellRange(-1, -1, -1, -1);
		private int _topRow = 1;
		private int _leftCol = 1;
		private int _mouseRow = -1;
		private int _mouseCol = -1;
		private Dictionary<long, CellStyle> _cellStyles = new Dictionary<long, CellStyle>();
		private Control _customEditor;
		private Control _activeEditor;
		private TextBox _textEditor;
		private List<Control> _hookedEditors = new List<Control>();
		private int _editRow;
		private int _editCol;
		private bool _redraw = true;
		private int _resizeCol = -1;
		private int _resizeX;
		private int _pressedHeaderCol = -1;
		private int _sortCol = -1;
		private bool _sortDescending;
		private GridPrinter _printer;

		public event EventHandler EnterCell;
		public event EventHandler LeaveCell;
		public event RangeEventHandler BeforeRowColChange;
		public event RangeEventHandler AfterRowColChange;
		public event OwnerDrawCellEventHandler OwnerDrawCell;
		public event RowColEventHandler SetupEditor;
		public event EventHandler ChangeEdit;
		public event KeyEditEventHandler KeyDownEdit;
		public event SortColEventHandler BeforeSort;
		public event SortColEventHandler AfterSort;
		public event RangeEventHandler BeforeScroll;
		public event RowColEventHandler BeforeResizeColumn;
		/// <summary>
		/// Nothing in this stub raises BeforeResizeRow, BeforeAutosizeRow or BeforeDragColumn,
		/// since it offers no row resizing, row autosizing or column dragging. C1FlexGrid raises
		/// them when the user does those things.
		/// </summary>
		public event RowColEventHandler BeforeResizeRow;
		public event RowColEventHandler BeforeAutosizeColumn;
		public event RowColEventHandler BeforeAutosizeRow;
		public event DragRowColEventHandler BeforeDragColumn;

		public C1FlexGrid()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			_rows = new RowCollection(this);
			_cols = new ColumnCollection(this);
			_styles = new CellStyleCollection();
			_styles.Grid = this;
			_cols.Count = 2;
			_rows.Count = 2;
		}

		#region Flags
		/// <summary>
		/// AllowDelete and ShowCursor are only stored here. The Delete key removes no rows and no
		/// record indicator is drawn in the fixed column, unlike C1FlexGrid, which deletes the
		/// selected rows of a bound grid and shows the indicator when these are set.
		/// </summary>
		public bool AllowDelete { get; set; }
		public bool AllowEditing { get; set; } = true;
		public bool AutoResize { get; set; } = true;
		public bool ExtendLastCol { get; set; }
		public bool ShowCursor { get; set; }
		public DrawModeEnum DrawMode { get; set; }
		public KeyActionEnum KeyActionEnter { get; set; } = KeyActionEnum.MoveDown;
		public KeyActionEnum KeyActionTab { get; set; } = KeyActionEnum.MoveAcross;
		public HighLightEnum HighLight { get; set; } = HighLightEnum.Always;
		public FocusRectEnum FocusRect { get; set; } = FocusRectEnum.Light;
		public AllowResizingEnum AllowResizing { get; set; } = AllowResizingEnum.Columns;
		public SelectionModeEnum SelectionMode { get; set; }
		public BorderStyleEnum BorderStyle { get; set; } = BorderStyleEnum.Fixed3D;

		/// <summary>False stops painting until set back to true.</summary>
		public bool Redraw
		{
			get { return _redraw; }
			set
			{
				_redraw = value;
				if (value)
				{
					Invalidate();
				}
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			Invalidate();
		}
		#endregion

		#region Rows, columns, styles
		public RowCollection Rows
		{
			get { return _rows; }
		}

		public ColumnCollection Cols
		{
			get { return _cols; }
		}

		public CellStyleCollection Styles
		{
			get { return _styles; }
			set
			{
				_styles = value;
				_styles.Grid = this;
				Invalidate();
			}
		}

		/// <summary>"count,fixed,0,0,0,defaultWidth,Columns:index{Key:Value;...}\t..." for the columns.</summary>
		public string ColumnInfo
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(_cols.Count + "," + _cols.Fixed + ",0,0,0," + _cols.DefaultWidth + ",Columns:");
				for (int c = 0; c < _cols.Count; c++)
				{
					sb.Append(c + "{Width:" + _cols[c].Width + ";Caption:\"" + _cols[c].Caption + "\";}\t");
				}
				return sb.ToString();
			}
			set
			{
				int at = value.IndexOf("Columns:");
				string[] head = value.Substring(0, at < 0 ? value.Length : at).Split(',');
				_cols.Count = int.Parse(head[0]);
				_cols.Fixed = int.Parse(head[1]);
				if (head.Length > 5 && head[5].Length > 0)
				{
					_cols.DefaultWidth = int.Parse(head[5]);
				}
				if (at < 0)
				{
					return;
				}
				foreach (string entry in value.Substring(at + 8).Split('\t'))
				{
					int brace = entry.IndexOf('{');
					if (brace <= 0)
					{
						continue;
					}
					Column col = _cols[int.Parse(entry.Substring(0, brace))];
					foreach (string pair in entry.Substring(brace + 1).TrimEnd('}').Split(';'))
					{
						int colon = pair.IndexOf(':');
						if (colon < 0)
						{
							continue;
						}
						string key = pair.Substring(0, colon);
						string v = pair.Substring(colon + 1).Trim('"');
						if (key == "Width") col.Width = int.Parse(v);
						else if (key == "Caption") col.Caption = v;
						else if (key == "Name") col.Name = v;
						else if (key == "Visible") col.Visible = bool.Parse(v);
						else if (key == "AllowEditing") col.AllowEditing = bool.Parse(v);
						else if (key == "TextAlign") col.TextAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), v);
						else if (key == "TextAlignFixed") col.TextAlignFixed = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), v);
					}
				}
			}
		}

		public void SetCellStyle(int row, int col, CellStyle style)
		{
			_cellStyles[((long)row << 32) | (uint)col] = style;
			Invalidate();
		}

		internal void ClearCellStyles()
		{
			_cellStyles.Clear();
			Invalidate();
		}

		/// <summary>Keeps the cursor, selection and scroll position inside the grid after rows or columns change.</summary>
		internal void RowsChanged()
		{
			if (_row >= _rows.Count)
			{
				_row = _rows.Count - 1 >= _rows.Fixed ? _rows.Count - 1 : -1;
			}
			if (_col >= _cols.Count)
			{
				_col = _cols.Count - 1;
			}
			_sel = RangeFor(_row, _col, _row, _col);
			if (_topRow >= _rows.Count || _topRow < _rows.Fixed)
			{
				_topRow = _rows.Fixed;
			}
			if (_leftCol >= _cols.Count || _leftCol < _cols.Fixed)
			{
				_leftCol = _cols.Fixed;
			}
			Invalidate();
		}
		#endregion

		#region Data
		/// <summary>A DataTable or DataView gives one row per record and one column per field; null unbinds.</summary>
		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				if (View != null)
				{
					View.ListChanged -= View_ListChanged;
				}
				_dataSource = value;
				// Only a DataTable, through its DefaultView, or a DataView binds in this stub. Any
				// other value, such as a DataSet with a DataMember or another list, leaves the
				// grid unbound, while C1FlexGrid binds those sources as well.
				View = value is DataTable ? ((DataTable)value).DefaultView : value as DataView;
				_sortCol = -1;
				if (View != null)
				{
					View.ListChanged += View_ListChanged;
					BindColumns();
					_rows.SetCount(_rows.Fixed + View.Count);
					if (AutoResize)
					{
						for (int c = _cols.Fixed; c < _cols.Count; c++)
						{
							AutoSizeCol(c);
						}
					}
				}
				_row = _rows.Count > _rows.Fixed ? _rows.Fixed : -1;
				_col = _cols.Count > _cols.Fixed ? _cols.Fixed : -1;
				_topRow = _rows.Fixed;
				_leftCol = _cols.Fixed;
				RowsChanged();
				SyncPosition();
			}
		}

		private void BindColumns()
		{
			while (_cols.List.Count < _cols.Fixed)
			{
				_cols.Add();
			}
			_cols.List.RemoveRange(_cols.Fixed, _cols.List.Count - _cols.Fixed);
			for (int i = 0; i < View.Table.Columns.Count; i++)
			{
				DataColumn dc = View.Table.Columns[i];
				Column c = _cols.Add();
				c.Name = dc.ColumnName;
				c.Caption = dc.ColumnName;
				c.DataIndex = i;
				c.DataType = dc.DataType;
			}
		}

		private void View_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded
				|| e.ListChangedType == ListChangedType.PropertyDescriptorDeleted)
			{
				BindColumns();
			}
			_rows.SetCount(_rows.Fixed + View.Count);
		}

		/// <summary>Moves the data source's CurrencyManager to the record of the current row.</summary>
		private void SyncPosition()
		{
			if (View == null || _row < _rows.Fixed || BindingContext == null)
			{
				return;
			}
			BindingManagerBase bm = BindingContext[_dataSource];
			int p = _row - _rows.Fixed;
			if (p < bm.Count && bm.Position != p)
			{
				bm.Position = p;
			}
		}

		public object this[int row, int col]
		{
			get { return GetData(row, col); }
			set { SetData(row, col, value); }
		}

		public object this[int row, string colName]
		{
			get { return GetData(row, _cols.IndexOf(colName)); }
			set { SetData(row, _cols.IndexOf(colName), value); }
		}

		/// <summary>Fixed row 0 holds the captions; bound cells read the record; other cells hold their own values.</summary>
		public object GetData(int row, int col)
		{
			Column c = _cols[col];
			if (row == 0 && _rows.Fixed > 0)
			{
				return c.Caption;
			}
			if (View != null && row >= _rows.Fixed && c.DataIndex >= 0)
			{
				object v = View[row - _rows.Fixed][c.DataIndex];
				return v == DBNull.Value ? null : v;
			}
			object o;
			return _rows[row].Values.TryGetValue(c, out o) ? o : null;
		}

		public void SetData(int row, int col, object value)
		{
			Column c = _cols[col];
			if (row == 0 && _rows.Fixed > 0)
			{
				c.Caption = value == null ? string.Empty : value.ToString();
			}
			else if (View != null && row >= _rows.Fixed && c.DataIndex >= 0)
			{
				if (value == null || (value is string && ((string)value).Length == 0 && c.DataType != typeof(string)))
				{
					value = DBNull.Value;
				}
				else if (c.DataType != typeof(object) && !c.DataType.IsInstanceOfType(value))
				{
					value = Convert.ChangeType(value, c.DataType, CultureInfo.CurrentCulture);
				}
				View[row - _rows.Fixed].Row[c.DataIndex] = value;
			}
			else
			{
				_rows[row].Values[c] = value;
			}
			Invalidate();
		}

		private string GetDataDisplay(int row, int col)
		{
			object v = GetData(row, col);
			return v == null ? string.Empty : v.ToString();
		}
		#endregion

		#region Layout
		/// <summary>
		/// Every visible row is drawn with this one height here, so a 13-pixel font gives 17-pixel
		/// rows throughout. C1FlexGrid lets each row have its own height.
		/// </summary>
		private int RowHeight
		{
			get { return Font.Height + 4; }
		}

		private int RowH(int r)
		{
			return _rows[r].Visible ? RowHeight : 0;
		}

		private int LastVisibleCol()
		{
			for (int c = _cols.Count - 1; c >= 0; c--)
			{
				if (_cols[c].Visible && _cols[c].Width != 0)
				{
					return c;
				}
			}
			return -1;
		}

		private int ColW(int c)
		{
			Column col = _cols[c];
			if (!col.Visible)
			{
				return 0;
			}
			int w = col.Width < 0 ? _cols.DefaultWidth : col.Width;
			if (ExtendLastCol && w > 0 && c == LastVisibleCol())
			{
				w = Math.Max(w, ClientSize.Width - ColLeft(c));
			}
			return w;
		}

		private int ColLeft(int c)
		{
			int x = 0;
			for (int i = 0; i < Math.Min(c, _cols.Fixed); i++)
			{
				x += ColW(i);
			}
			if (c < _cols.Fixed)
			{
				return x;
			}
			for (int i = _leftCol; i < c; i++)
			{
				x += ColW(i);
			}
			for (int i = c; i < _leftCol; i++)
			{
				x -= ColW(i);
			}
			return x;
		}

		private int RowTop(int r)
		{
			int y = 0;
			for (int i = 0; i < Math.Min(r, _rows.Fixed); i++)
			{
				y += RowH(i);
			}
			if (r < _rows.Fixed)
			{
				return y;
			}
			for (int i = _topRow; i < r; i++)
			{
				y += RowH(i);
			}
			for (int i = r; i < _topRow; i++)
			{
				y -= RowH(i);
			}
			return y;
		}

		public Rectangle GetCellRect(int row, int col)
		{
			return new Rectangle(ColLeft(col), RowTop(row), ColW(col), RowH(row));
		}

		/// <summary>Rows (or columns) in painting order: the fixed ones, then the scrollable ones from the first shown.</summary>
		private IEnumerable<int> Shown(int count, int fixedCount, int first)
		{
			for (int i = 0; i < Math.Min(fixedCount, count); i++)
			{
				yield return i;
			}
			for (int i = Math.Max(first, fixedCount); i < count; i++)
			{
				yield return i;
			}
		}

		private void HitTest(int x, int y, out int row, out int col)
		{
			row = -1;
			col = -1;
			foreach (int r in Shown(_rows.Count, _rows.Fixed, _topRow))
			{
				int top = RowTop(r);
				if (y >= top && y < top + RowH(r))
				{
					row = r;
					break;
				}
			}
			foreach (int c in Shown(_cols.Count, _cols.Fixed, _leftCol))
			{
				int left = ColLeft(c);
				if (x >= left && x < left + ColW(c))
				{
					col = c;
					break;
				}
			}
		}

		public int MouseRow
		{
			get { return _mouseRow; }
		}

		public int MouseCol
		{
			get { return _mouseCol; }
		}

		/// <summary>Scrolls so the cell is in view, after BeforeScroll lets the handlers cancel it.</summary>
		public void ShowCell(int row, int col)
		{
			int top = _topRow;
			int left = _leftCol;
			if (row >= _rows.Fixed && row < _rows.Count)
			{
				if (row < top)
				{
					top = row;
				}
				while (top < row && RowTopFrom(row, top) + RowH(row) > ClientSize.Height)
				{
					top++;
				}
			}
			if (col >= _cols.Fixed && col < _cols.Count)
			{
				if (col < left)
				{
					left = col;
				}
				int saved = _leftCol;
				_leftCol = left;
				while (left < col && ColLeft(col) + ColW(col) > ClientSize.Width)
				{
					_leftCol = ++left;
				}
				_leftCol = saved;
			}
			ScrollTo(top, left);
		}

		private int RowTopFrom(int row, int top)
		{
			int saved = _topRow;
			_topRow = top;
			int y = RowTop(row);
			_topRow = saved;
			return y;
		}

		private void ScrollTo(int top, int left)
		{
			top = Math.Max(_rows.Fixed, Math.Min(top, _rows.Count - 1));
			left = Math.Max(_cols.Fixed, Math.Min(left, _cols.Count - 1));
			if (top == _topRow && left == _leftCol)
			{
				return;
			}
			RangeEventArgs e = new RangeEventArgs(new CellRange(_topRow, _leftCol, _topRow, _leftCol), new CellRange(top, left, top, left));
			OnBeforeScroll(e);
			if (!e.Cancel)
			{
				_topRow = top;
				_leftCol = left;
				Invalidate();
			}
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!_redraw)
			{
				return;
			}
			Graphics g = e.Graphics;
			g.Clear(_styles.EmptyArea.BackColor);
			foreach (int r in Shown(_rows.Count, _rows.Fixed, _topRow))
			{
				int y = RowTop(r);
				if (y > ClientSize.Height)
				{
					break;
				}
				foreach (int c in Shown(_cols.Count, _cols.Fixed, _leftCol))
				{
					Rectangle rc = GetCellRect(r, c);
					if (rc.X > ClientSize.Width)
					{
						break;
					}
					if (rc.Width > 0 && rc.Height > 0)
					{
						DrawCellAt(g, r, c, rc, true);
					}
				}
			}
			if (Focused && FocusRect != FocusRectEnum.None && _row >= _rows.Fixed && _col >= _cols.Fixed && _activeEditor == null)
			{
				Rectangle rc = GetCellRect(_row, _col);
				rc.Width--;
				rc.Height--;
				ControlPaint.DrawFocusRectangle(g, rc);
			}
			// Every border style other than None draws the same one-pixel dark line in this stub,
			// whereas C1FlexGrid draws a sunken three-dimensional edge for Fixed3D.
			if (BorderStyle != BorderStyleEnum.None)
			{
				g.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			}
			base.OnPaint(e);
		}

		/// <summary>Builds the cell's style and text, lets OwnerDrawCell change them, and draws the cell.</summary>
		internal void DrawCellAt(Graphics g, int r, int c, Rectangle bounds, bool screen)
		{
			bool isFixed = r < _rows.Fixed || c < _cols.Fixed;
			CellStyle s = new CellStyle("Cell");
			s.Font = Font;
			s.ForeColor = ForeColor;
			s.BackColor = SystemColors.Window;
			s.TextAlign = TextAlignEnum.LeftCenter;
			s.MergeFrom(_styles.Normal);
			if (isFixed)
			{
				s.MergeFrom(_styles.Fixed);
				if (r < _rows.Fixed)
				{
					s.TextAlign = _cols[c].TextAlignFixed;
				}
			}
			else
			{
				CellStyle own;
				s.MergeFrom(_cols[c].StyleOrNull);
				s.MergeFrom(_rows[r].Style);
				if (_cellStyles.TryGetValue(((long)r << 32) | (uint)c, out own))
				{
					s.MergeFrom(own);
				}
				if (screen && HighLight != HighLightEnum.Never && (HighLight == HighLightEnum.Always || ContainsFocus)
					&& _sel.Contains(r, c))
				{
					s.MergeFrom(_styles.Highlight);
				}
			}
			string text = GetDataDisplay(r, c);
			if (DrawMode == DrawModeEnum.OwnerDraw)
			{
				OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, r, c, s, bounds, text);
				OnOwnerDrawCell(this, e);
				if (e.Handled)
				{
					return;
				}
				s = e.Style;
				text = e.Text;
			}
			PaintCell(g, bounds, s, text, isFixed);
		}

		internal void PaintCell(Graphics g, Rectangle bounds, CellStyle s, string text, bool isFixed)
		{
			using (Brush back = new SolidBrush(s.BackColor))
			{
				g.FillRectangle(back, bounds);
			}
			System.Drawing.Printing.Margins m = s.Margins;
			Rectangle inner = new Rectangle(bounds.X + m.Left, bounds.Y + m.Top,
				bounds.Width - m.Left - m.Right, bounds.Height - m.Top - m.Bottom);
			using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
			using (Brush fore = new SolidBrush(s.ForeColor))
			{
				string a = s.TextAlign.ToString();
				sf.Alignment = a.StartsWith("Center") ? StringAlignment.Center : a.StartsWith("Right") ? StringAlignment.Far : StringAlignment.Near;
				sf.LineAlignment = a.EndsWith("Top") ? StringAlignment.Near : a.EndsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(text ?? string.Empty, s.Font, fore, inner, sf);
			}
			Pen line = isFixed ? SystemPens.ControlDark : SystemPens.ControlLight;
			g.DrawLine(line, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(line, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}
		#endregion

		#region Selection and navigation
		public int Row
		{
			get { return _row; }
			set { MoveTo(value, _col < 0 ? _cols.Fixed : _col, false); }
		}

		public int Col
		{
			get { return _col; }
			set { MoveTo(_row, value, false); }
		}

		public CellRange Selection
		{
			get { return _sel; }
		}

		public void Select(int row, int col)
		{
			MoveTo(row, col, false);
		}

		private CellRange RangeFor(int r1, int c1, int r2, int c2)
		{
			if (r2 < 0 || c2 < 0)
			{
				return new CellRange(r2, c2, r2, c2);
			}
			switch (SelectionMode)
			{
				case SelectionModeEnum.Cell:
					return new CellRange(r2, c2, r2, c2);
				case SelectionModeEnum.Row:
					return new CellRange(r2, _cols.Fixed, r2, _cols.Count - 1);
				case SelectionModeEnum.RowRange:
				case SelectionModeEnum.ListBox:
					return new CellRange(r1, _cols.Fixed, r2, _cols.Count - 1);
				case SelectionModeEnum.Column:
					return new CellRange(_rows.Fixed, c2, _rows.Count - 1, c2);
				case SelectionModeEnum.ColumnRange:
					return new CellRange(_rows.Fixed, c1, _rows.Count - 1, c2);
				default:
					return new CellRange(r1, c1, r2, c2);
			}
		}

		/// <summary>Makes (row, col) the cursor cell: BeforeRowColChange may cancel; LeaveCell, EnterCell and AfterRowColChange follow.</summary>
		private bool MoveTo(int row, int col, bool extend)
		{
			if (row < -1 || row >= _rows.Count || col < -1 || col >= _cols.Count)
			{
				return false;
			}
			CellRange sel = extend && _sel.r1 >= 0 ? RangeFor(_sel.r1, _sel.c1, row, col) : RangeFor(row, col, row, col);
			if (row == _row && col == _col)
			{
				_sel = sel;
				Invalidate();
				return true;
			}
			RangeEventArgs e = new RangeEventArgs(new CellRange(_row, _col, _row, _col), new CellRange(row, col, row, col));
			OnBeforeRowColChange(e);
			if (e.Cancel)
			{
				return false;
			}
			FinishEditing();
			if (_row >= 0 && _col >= 0)
			{
				OnLeaveCell(EventArgs.Empty);
			}
			_row = row;
			_col = col;
			_sel = sel;
			SyncPosition();
			if (row >= 0 && col >= 0)
			{
				ShowCell(row, col);
				OnEnterCell(EventArgs.Empty);
			}
			OnAfterRowColChange(e);
			Invalidate();
			return true;
		}

		/// <summary>Moves the cursor by a number of rows and columns, skipping hidden ones and staying in the scrollable cells; a move of rows alone keeps the column.</summary>
		private bool MoveBy(int dRow, int dCol, bool extend)
		{
			int r = Step(_row < _rows.Fixed ? _rows.Fixed - 1 : _row, dRow, true);
			int c = dCol == 0 ? _col : Step(_col < _cols.Fixed ? _cols.Fixed - 1 : _col, dCol, false);
			if (r < 0 || c < 0 || (r == _row && c == _col))
			{
				return false;
			}
			return MoveTo(r, c, extend);
		}

		private int Step(int from, int delta, bool rows)
		{
			int count = rows ? _rows.Count : _cols.Count;
			int first = rows ? _rows.Fixed : _cols.Fixed;
			int at = from;
			int sign = Math.Sign(delta);
			for (int i = from + sign, left = Math.Abs(delta); left > 0 && i >= first && i < count; i += sign)
			{
				if (rows ? RowH(i) > 0 : ColW(i) > 0)
				{
					at = i;
					left--;
				}
			}
			return at >= first ? at : -1;
		}

		/// <summary>Enter/Tab action: next row, or next column wrapping to the next row; MoveAcrossOut leaves the grid after the last cell.</summary>
		private void DoKeyAction(KeyActionEnum action, bool back)
		{
			int d = back ? -1 : 1;
			if (action == KeyActionEnum.MoveDown)
			{
				MoveBy(d, 0, false);
			}
			else if (action != KeyActionEnum.None && !MoveBy(0, d, false))
			{
				int c = back ? Step(_cols.Count, -1, false) : Step(_cols.Fixed - 1, 1, false);
				int r = Step(_row, d, true);
				if (r != _row && c >= 0)
				{
					MoveTo(r, c, false);
				}
				else if (action == KeyActionEnum.MoveAcrossOut && Parent != null)
				{
					Parent.SelectNextControl(this, !back, true, true, true);
				}
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Enter:
					return true;
				case Keys.Tab:
					return KeyActionTab != KeyActionEnum.None;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
			{
				return;
			}
			bool shift = e.Shift;
			int page = Math.Max(1, ClientSize.Height / RowHeight - _rows.Fixed);
			switch (e.KeyCode)
			{
				case Keys.Up: MoveBy(-1, 0, shift); break;
				case Keys.Down: MoveBy(1, 0, shift); break;
				case Keys.Left: MoveBy(0, -1, shift); break;
				case Keys.Right: MoveBy(0, 1, shift); break;
				case Keys.PageUp: MoveBy(-page, 0, shift); break;
				case Keys.PageDown: MoveBy(page, 0, shift); break;
				case Keys.Home: MoveBy(0, -_cols.Count, shift); break;
				case Keys.End: MoveBy(0, _cols.Count, shift); break;
				case Keys.Enter: DoKeyAction(KeyActionEnter, shift); break;
				case Keys.Tab: DoKeyAction(KeyActionTab, shift); break;
				case Keys.F2: StartEditing(); break;
				default: return;
			}
			e.Handled = true;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled && !char.IsControl(e.KeyChar) && StartEditing() && _activeEditor is TextBox)
			{
				TextBox tb = (TextBox)_activeEditor;
				tb.Text = e.KeyChar.ToString();
				tb.SelectionStart = tb.TextLength;
				// A ChangeEdit handler that put its own editor in the cell took over: the key goes on in it
				if (_activeEditor == null && ChildWithFocus is TextBoxBase)
				{
					((TextBoxBase)ChildWithFocus).SelectedText = tb.Text;
				}
				e.Handled = true;
			}
		}
		#endregion

		#region Mouse
		private int HeaderBorderCol(int x, int y)
		{
			if ((AllowResizing & AllowResizingEnum.Columns) == 0 || _rows.Fixed == 0 || y >= RowTop(_rows.Fixed))
			{
				return -1;
			}
			foreach (int c in Shown(_cols.Count, _cols.Fixed, _leftCol))
			{
				int right = ColLeft(c) + ColW(c);
				if (ColW(c) > 0 && Math.Abs(x - right) <= 2)
				{
					return c;
				}
			}
			return -1;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			HitTest(e.X, e.Y, out _mouseRow, out _mouseCol);
			Cursor = _resizeCol >= 0 || HeaderBorderCol(e.X, e.Y) >= 0 ? Cursors.VSplit : Cursors.Default;
			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			HitTest(e.X, e.Y, out _mouseRow, out _mouseCol);
			if (CanFocus && !ContainsFocus)
			{
				Focus();
			}
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			int border = HeaderBorderCol(e.X, e.Y);
			_pressedHeaderCol = -1;
			if (border >= 0)
			{
				RowColEventArgs a = new RowColEventArgs(-1, border);
				OnBeforeResizeColumn(a);
				if (!a.Cancel)
				{
					_resizeCol = border;
					_resizeX = e.X;
				}
			}
			else if (_mouseRow >= _rows.Fixed && _mouseCol >= 0)
			{
				MoveTo(_mouseRow, Math.Max(_mouseCol, _cols.Fixed), (ModifierKeys & Keys.Shift) != 0);
			}
			else if (_mouseRow >= 0 && _mouseRow < _rows.Fixed && _mouseCol >= _cols.Fixed)
			{
				_pressedHeaderCol = _mouseCol;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_resizeCol >= 0)
			{
				_cols[_resizeCol].Width = Math.Max(0, ColW(_resizeCol) + e.X - _resizeX);
				_resizeCol = -1;
			}
			else if (_pressedHeaderCol >= 0)
			{
				int r, c;
				HitTest(e.X, e.Y, out r, out c);
				if (c == _pressedHeaderCol && r < _rows.Fixed)
				{
					Sort(c);
				}
				_pressedHeaderCol = -1;
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			ScrollTo(_topRow - Math.Sign(e.Delta) * 3, _leftCol);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			Point p = PointToClient(MousePosition);
			int border = HeaderBorderCol(p.X, p.Y);
			if (border >= 0)
			{
				RowColEventArgs a = new RowColEventArgs(-1, border);
				OnBeforeAutosizeColumn(a);
				if (!a.Cancel)
				{
					AutoSizeCol(border);
				}
			}
			else if (_row >= _rows.Fixed && _col >= _cols.Fixed)
			{
				StartEditing();
			}
		}

		/// <summary>Widens or narrows a column to its widest text.</summary>
		private void AutoSizeCol(int c)
		{
			using (Graphics g = CreateGraphics())
			{
				float w = 0;
				for (int r = 0; r < _rows.Count; r++)
				{
					w = Math.Max(w, g.MeasureString(GetDataDisplay(r, c), Font).Width);
				}
				_cols[c].Width = (int)w + 8;
			}
		}

		/// <summary>Sorts the bound view by a column, ascending first and toggling on the next click of the same column.</summary>
		private void Sort(int c)
		{
			// Only a bound column is sorted here, so clicking a header of an unbound grid leaves
			// the rows as they are, whereas C1FlexGrid also sorts unbound rows.
			if (View == null || _cols[c].DataIndex < 0)
			{
				return;
			}
			bool descending = _sortCol == c && !_sortDescending;
			SortColEventArgs e = new SortColEventArgs(c, descending ? SortFlags.Descending : SortFlags.Ascending);
			OnBeforeSort(e);
			if (e.Cancel)
			{
				return;
			}
			if (!e.Handled)
			{
				FinishEditing();
				View.Sort = "[" + View.Table.Columns[_cols[c].DataIndex].ColumnName + "]" + (descending ? " DESC" : " ASC");
				_sortCol = c;
				_sortDescending = descending;
			}
			OnAfterSort(e);
			Invalidate();
		}
		#endregion

		#region Editing
		/// <summary>The control editing the current cell, null when none is; setting a control makes it the cell editor.</summary>
		public Control Editor
		{
			get { return _activeEditor; }
			set
			{
				_customEditor = value;
				if (value != null && _row >= _rows.Fixed && _col >= _cols.Fixed)
				{
					StartEditing(_row, _col);
				}
			}
		}

		public bool StartEditing()
		{
			return StartEditing(_row, _col);
		}

		public bool StartEditing(int row, int col)
		{
			if (!AllowEditing || row < _rows.Fixed || col < _cols.Fixed || row >= _rows.Count || col >= _cols.Count || !_cols[col].AllowEditing)
			{
				return false;
			}
			if ((row != _row || col != _col) && !MoveTo(row, col, false))
			{
				return false;
			}
			FinishEditing();
			if (_textEditor == null)
			{
				_textEditor = new TextBox();
				_textEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}
			Control ed = _customEditor ?? _textEditor;
			if (!_hookedEditors.Contains(ed))
			{
				_hookedEditors.Add(ed);
				ed.TextChanged += Editor_TextChanged;
				ed.KeyDown += Editor_KeyDown;
				ed.Leave += Editor_Leave;
			}
			_editRow = row;
			_editCol = col;
			// ChangeEdit is for the user's changes, not for the start text
			ed.Text = GetDataDisplay(row, col);
			_activeEditor = ed;
			RowColEventArgs e = new RowColEventArgs(row, col);
			OnSetupEditor(e);
			if (e.Cancel)
			{
				_activeEditor = null;
				return false;
			}
			if (!Controls.Contains(ed))
			{
				Controls.Add(ed);
			}
			ShowCell(row, col);
			ed.Bounds = GetCellRect(row, col);
			ed.Visible = true;
			ed.Focus();
			return true;
		}

		/// <summary>Writes the editor's value (its Value property if it has one, else its Text) to the cell and hides it.</summary>
		public bool FinishEditing()
		{
			return FinishEditing(false);
		}

		public bool FinishEditing(bool cancel)
		{
			Control ed = _activeEditor;
			if (ed == null)
			{
				return true;
			}
			_activeEditor = null;
			bool ok = true;
			if (!cancel)
			{
				object value = ed.Text;
				PropertyInfo p = ed is TextBox ? null : ed.GetType().GetProperty("Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (p != null)
				{
					value = p.GetValue(ed, null);
				}
				try
				{
					SetData(_editRow, _editCol, value);
				}
				catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
				{
					ok = false;
				}
			}
			bool hadFocus = ChildWithFocus == ed;
			ed.Visible = false;
			if (hadFocus)
			{
				Focus();
			}
			Invalidate();
			return ok;
		}

		/// <summary>The grid's child control that has the focus, or that gets it while the editor leaves; null when none.</summary>
		private Control ChildWithFocus
		{
			get
			{
				IContainerControl cc = GetContainerControl();
				return cc != null && cc.ActiveControl != null && cc.ActiveControl.Parent == this ? cc.ActiveControl : null;
			}
		}

		private void Editor_TextChanged(object sender, EventArgs e)
		{
			if (sender == _activeEditor)
			{
				OnChangeEdit(EventArgs.Empty);
			}
		}

		private void Editor_Leave(object sender, EventArgs e)
		{
			if (sender == _activeEditor)
			{
				// Focus going to another control of the grid (an editor shown in the cell) drops the edit
				FinishEditing(ChildWithFocus != null);
			}
		}

		private void Editor_KeyDown(object sender, KeyEventArgs e)
		{
			if (sender != _activeEditor)
			{
				return;
			}
			KeyEditEventArgs a = new KeyEditEventArgs(_editRow, _editCol, e.KeyData);
			OnKeyDownEdit(a);
			if (a.Handled)
			{
				e.Handled = true;
				return;
			}
			switch (e.KeyCode)
			{
				case Keys.Escape: FinishEditing(true); break;
				case Keys.Enter: FinishEditing(); DoKeyAction(KeyActionEnter, e.Shift); break;
				case Keys.Up: FinishEditing(); MoveBy(-1, 0, false); break;
				case Keys.Down: FinishEditing(); MoveBy(1, 0, false); break;
				default: return;
			}
			e.Handled = true;
		}
		#endregion

		#region Saving and printing
		/// <summary>Writes the visible rows and columns as text, one line per row; includeFixed keeps the fixed rows and columns.</summary>
		public void SaveGrid(string fileName, FileFormatEnum format, bool includeFixed, Encoding encoding)
		{
			FinishEditing();
			string sep = format == FileFormatEnum.TextComma ? "," : "\t";
			using (StreamWriter w = new StreamWriter(fileName, false, encoding))
			{
				for (int r = includeFixed ? 0 : _rows.Fixed; r < _rows.Count; r++)
				{
					if (!_rows[r].Visible)
					{
						continue;
					}
					List<string> cells = new List<string>();
					for (int c = includeFixed ? 0 : _cols.Fixed; c < _cols.Count; c++)
					{
						if (_cols[c].Visible && _cols[c].Width != 0)
						{
							cells.Add(GetDataDisplay(r, c).Replace(sep, " ").Replace("\r", " ").Replace("\n", " "));
						}
					}
					w.WriteLine(string.Join(sep, cells.ToArray()));
				}
			}
		}

		public GridPrinter PrintParameters
		{
			get
			{
				if (_printer == null)
				{
					_printer = new GridPrinter(this);
				}
				return _printer;
			}
		}

		internal int PrintWidth(int c)
		{
			return _cols[c].Visible && _cols[c].Width != 0 ? ColW(c) : 0;
		}

		internal int PrintRowHeight
		{
			get { return RowHeight; }
		}
		#endregion

		#region Events
		protected virtual void OnEnterCell(EventArgs e)
		{
			if (EnterCell != null) EnterCell(this, e);
		}

		protected virtual void OnLeaveCell(EventArgs e)
		{
			if (LeaveCell != null) LeaveCell(this, e);
		}

		protected virtual void OnBeforeRowColChange(RangeEventArgs e)
		{
			if (BeforeRowColChange != null) BeforeRowColChange(this, e);
		}

		protected virtual void OnAfterRowColChange(RangeEventArgs e)
		{
			if (AfterRowColChange != null) AfterRowColChange(this, e);
		}

		protected virtual void OnOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			if (OwnerDrawCell != null) OwnerDrawCell(sender, e);
		}

		protected virtual void OnSetupEditor(RowColEventArgs e)
		{
			if (SetupEditor != null) SetupEditor(this, e);
		}

		protected virtual void OnChangeEdit(EventArgs e)
		{
			if (ChangeEdit != null) ChangeEdit(this, e);
		}

		protected virtual void OnKeyDownEdit(KeyEditEventArgs e)
		{
			if (KeyDownEdit != null) KeyDownEdit(this, e);
		}

		protected virtual void OnBeforeSort(SortColEventArgs e)
		{
			if (BeforeSort != null) BeforeSort(this, e);
		}

		protected virtual void OnAfterSort(SortColEventArgs e)
		{
			if (AfterSort != null) AfterSort(this, e);
		}

		protected virtual void OnBeforeScroll(RangeEventArgs e)
		{
			if (BeforeScroll != null) BeforeScroll(this, e);
		}

		protected virtual void OnBeforeResizeColumn(RowColEventArgs e)
		{
			if (BeforeResizeColumn != null) BeforeResizeColumn(this, e);
		}

		protected virtual void OnBeforeResizeRow(RowColEventArgs e)
		{
			if (BeforeResizeRow != null) BeforeResizeRow(this, e);
		}

		protected virtual void OnBeforeAutosizeColumn(RowColEventArgs e)
		{
			if (BeforeAutosizeColumn != null) BeforeAutosizeColumn(this, e);
		}

		protected virtual void OnBeforeAutosizeRow(RowColEventArgs e)
		{
			if (BeforeAutosizeRow != null) BeforeAutosizeRow(this, e);
		}

		protected virtual void OnBeforeDragColumn(DragRowColEventArgs e)
		{
			if (BeforeDragColumn != null) BeforeDragColumn(this, e);
		}
		#endregion
	}
}
