// Stand-in for ComponentOne's C1FlexGrid (C1.Win.C1FlexGrid), written from the library's callers in src/.
// Rows, columns, their collections and cell ranges.
using System;
using System.Collections.Generic;

namespace C1.Win.C1FlexGrid
{
	public struct CellRange
	{
		public int r1;
		public int c1;
		public int r2;
		public int c2;

		public CellRange(int row1, int col1, int row2, int col2)
		{
			r1 = row1;
			c1 = col1;
			r2 = row2;
			c2 = col2;
		}

		public int TopRow
		{
			get { return Math.Min(r1, r2); }
		}

		public int BottomRow
		{
			get { return Math.Max(r1, r2); }
		}

		public int LeftCol
		{
			get { return Math.Min(c1, c2); }
		}

		public int RightCol
		{
			get { return Math.Max(c1, c2); }
		}

		public bool IsSingleCell
		{
			get { return r1 == r2 && c1 == c2; }
		}

		public bool Contains(int row, int col)
		{
			return row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol;
		}
	}

	public class Row
	{
		internal C1FlexGrid Grid;
		internal Dictionary<Column, object> Values = new Dictionary<Column, object>();
		private bool _visible = true;
		private CellStyle _style;

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; Grid.Invalidate(); }
		}

		public CellStyle Style
		{
			get { return _style; }
			set { _style = value; Grid.Invalidate(); }
		}

		/// <summary>The grid keeps no outline, so no row is a node.</summary>
		public bool IsNode
		{
			// This stub always returns false. In the library, rows that are outline nodes, such as
			// those made by Subtotal or InsertNode, return true.
			get { return false; }
		}
	}

	public class Column
	{
		internal C1FlexGrid Grid;
		private string _name = string.Empty;
		private string _caption = string.Empty;
		private int _width = -1;
		private bool _visible = true;
		private CellStyle _style;
		internal Type DataType = typeof(object);

		public string Name
		{
			get { return _name; }
			set { _name = value ?? string.Empty; }
		}

		public string Caption
		{
			get { return _caption; }
			set { _caption = value ?? string.Empty; Grid.Invalidate(); }
		}

		/// <summary>Width in pixels; below zero means the grid's default width.</summary>
		public int Width
		{
			get { return _width; }
			set { _width = value; Grid.Invalidate(); }
		}

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; Grid.Invalidate(); }
		}

		public bool AllowEditing = true;

		/// <summary>Index of the bound field this column shows, -1 when unbound.</summary>
		public int DataIndex = -1;

		public CellStyle Style
		{
			get
			{
				if (_style == null)
				{
					_style = new CellStyle("Col");
				}
				return _style;
			}
			set { _style = value; }
		}

		internal CellStyle StyleOrNull
		{
			get { return _style; }
		}

		public TextAlignEnum TextAlign
		{
			get { return Style.TextAlign; }
			set { Style.TextAlign = value; Grid.Invalidate(); }
		}

		public TextAlignEnum TextAlignFixed = TextAlignEnum.GeneralCenter;
	}

	public class RowCollection
	{
		private C1FlexGrid _grid;
		internal List<Row> List = new List<Row>();
		private int _fixed = 1;

		internal RowCollection(C1FlexGrid grid)
		{
			_grid = grid;
		}

		public int Fixed
		{
			get { return _fixed; }
			set { _fixed = value; _grid.Invalidate(); }
		}

		/// <summary>Row count; a bound grid takes it from its records, so setting it there has no effect.</summary>
		public int Count
		{
			get { return List.Count; }
			set
			{
				if (_grid.View == null)
				{
					SetCount(value);
				}
			}
		}

		internal void SetCount(int count)
		{
			while (List.Count > count)
			{
				List.RemoveAt(List.Count - 1);
			}
			while (List.Count < count)
			{
				Row r = new Row();
				r.Grid = _grid;
				List.Add(r);
			}
			_grid.RowsChanged();
		}

		public Row this[int index]
		{
			get { return List[index]; }
		}

		/// <summary>Removes a row; in a bound grid it deletes the row's record.</summary>
		public void Remove(int index)
		{
			if (_grid.View != null && index >= _fixed)
			{
				_grid.View.Delete(index - _fixed);
				return;
			}
			List.RemoveAt(index);
			_grid.RowsChanged();
		}
	}

	public class ColumnCollection
	{
		private C1FlexGrid _grid;
		internal List<Column> List = new List<Column>();
		private int _fixed = 1;
		internal int DefaultWidth = 75;

		internal ColumnCollection(C1FlexGrid grid)
		{
			_grid = grid;
		}

		public int Fixed
		{
			get { return _fixed; }
			set { _fixed = value; _grid.Invalidate(); }
		}

		public int Count
		{
			get { return List.Count; }
			set
			{
				while (List.Count > value)
				{
					List.RemoveAt(List.Count - 1);
				}
				while (List.Count < value)
				{
					Add();
				}
				_grid.RowsChanged();
			}
		}

		internal Column Add()
		{
			Column c = new Column();
			c.Grid = _grid;
			List.Add(c);
			return c;
		}

		public Column this[int index]
		{
			get { return List[index]; }
		}

		public Column this[string name]
		{
			get
			{
				int i = IndexOf(name);
				if (i < 0)
				{
					throw new ArgumentException("No column named " + name);
				}
				return List[i];
			}
		}

		public int IndexOf(string name)
		{
			for (int i = 0; i < List.Count; i++)
			{
				if (string.Equals(List[i].Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}

		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		public void Remove(int index)
		{
			Column c = List[index];
			List.RemoveAt(index);
			foreach (Row r in _grid.Rows.List)
			{
				r.Values.Remove(c);
			}
			_grid.RowsChanged();
		}
	}
}
