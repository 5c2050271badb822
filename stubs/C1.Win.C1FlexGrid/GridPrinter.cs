// Stand-in for ComponentOne's C1FlexGrid (C1.Win.C1FlexGrid), written from the library's callers in src/.
// Printing: a PrintDocument that draws the grid's visible cells page by page, the fixed rows on every page.
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.C1FlexGrid
{
	public class GridPrinter
	{
		private C1FlexGrid _grid;
		private PrintDocument _document;
		private int _nextRow;

		internal GridPrinter(C1FlexGrid grid)
		{
			_grid = grid;
		}

		public PrintDocument PrintDocument
		{
			get
			{
				if (_document == null)
				{
					_document = new PrintDocument();
					_document.BeginPrint += delegate { _nextRow = _grid.Rows.Fixed; };
					_document.PrintPage += Document_PrintPage;
				}
				return _document;
			}
		}

		/// <summary>
		/// This stub prints every row at one PrintRowHeight and drops columns past the margin;
		/// C1FlexGrid uses each row's own height and pages extra columns.
		/// </summary>
		private void Document_PrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle area = e.MarginBounds;
			int h = _grid.PrintRowHeight;
			int y = area.Top;
			for (int r = 0; r < _grid.Rows.Fixed && r < _grid.Rows.Count; r++)
			{
				if (_grid.Rows[r].Visible)
				{
					PrintRow(e.Graphics, r, area.Left, y, area.Right);
					y += h;
				}
			}
			int printed = 0;
			while (_nextRow < _grid.Rows.Count && (y + h <= area.Bottom || printed == 0))
			{
				if (_grid.Rows[_nextRow].Visible)
				{
					PrintRow(e.Graphics, _nextRow, area.Left, y, area.Right);
					y += h;
					printed++;
				}
				_nextRow++;
			}
			e.HasMorePages = _nextRow < _grid.Rows.Count;
		}

		private void PrintRow(Graphics g, int r, int left, int y, int right)
		{
			int x = left;
			for (int c = 0; c < _grid.Cols.Count && x < right; c++)
			{
				int w = _grid.PrintWidth(c);
				if (w > 0)
				{
					_grid.DrawCellAt(g, r, c, new Rectangle(x, y, w, _grid.PrintRowHeight), false);
					x += w;
				}
			}
		}
	}
}
