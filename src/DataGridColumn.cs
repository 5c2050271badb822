/*
 * A text-box grid column whose Edit override does nothing, so its cells are painted by the base
 * class but this column never starts editing them.
 */
namespace ZALNENOR.Controls
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for DataGridColumn.
	/// </summary>
	public class DataGridColumn : DataGridTextBoxColumn
	{
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			base.Paint (g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}
		
	}
}
