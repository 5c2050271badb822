// Stand-in for ComponentOne's C1FlexGrid (C1.Win.C1FlexGrid), written from the library's callers in src/.
// Event arguments and handlers of the grid's events.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	public delegate void RowColEventHandler(object sender, RowColEventArgs e);
	public delegate void RangeEventHandler(object sender, RangeEventArgs e);
	public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);
	public delegate void SortColEventHandler(object sender, SortColEventArgs e);
	public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);
	public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

	public class RowColEventArgs : EventArgs
	{
		public int Row;
		public int Col;
		public bool Cancel;

		public RowColEventArgs(int row, int col)
		{
			Row = row;
			Col = col;
		}
	}

	public class RangeEventArgs : EventArgs
	{
		public CellRange OldRange;
		public CellRange NewRange;
		public bool Cancel;

		public RangeEventArgs(CellRange oldRange, CellRange newRange)
		{
			OldRange = oldRange;
			NewRange = newRange;
		}
	}

	public class DragRowColEventArgs : EventArgs
	{
		public int Col;
		public int Position;
		public bool Cancel;

		public DragRowColEventArgs(int col, int position)
		{
			Col = col;
			Position = position;
		}
	}

	public class SortColEventArgs : EventArgs
	{
		public int Col;
		public SortFlags Order;
		public bool Cancel;
		public bool Handled;

		public SortColEventArgs(int col, SortFlags order)
		{
			Col = col;
			Order = order;
		}
	}

	public class KeyEditEventArgs : KeyEventArgs
	{
		public int Row;
		public int Col;

		public KeyEditEventArgs(int row, int col, Keys keyData) : base(keyData)
		{
			Row = row;
			Col = col;
		}
	}

	public class OwnerDrawCellEventArgs : EventArgs
	{
		private C1FlexGrid _grid;
		public int Row;
		public int Col;
		public string Text;
		public CellStyle Style;
		public Rectangle Bounds;
		public Graphics Graphics;
		public bool Handled;

		internal OwnerDrawCellEventArgs(C1FlexGrid grid, Graphics g, int row, int col, CellStyle style, Rectangle bounds, string text)
		{
			_grid = grid;
			Graphics = g;
			Row = row;
			Col = col;
			Style = style;
			Bounds = bounds;
			Text = text;
		}

		/// <summary>Draws the cell now with the current Text and Style; the grid then leaves it alone.</summary>
		public void DrawCell()
		{
			_grid.PaintCell(Graphics, Bounds, Style, Text, Row < _grid.Rows.Fixed || Col < _grid.Cols.Fixed);
			Handled = true;
		}
	}
}
