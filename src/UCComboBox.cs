/*
 * A ComboBox whose item drawing writes each item's text in black with a fixed 10-point font, after
 * the base drawing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ZALNENOR.Controls
{
	[DefaultProperty("Value")]
	[DefaultEvent("SelectedIndexChanged")]
	[ToolboxBitmap(typeof(ComboBox))]
	public class UCComboBox : ComboBox
	{
		public UCComboBox()
		{
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			Brush brush=Brushes.Black;
			Font font=new Font("宋体",10f);
			// Index is -1 when there is no item to draw, so nothing is written then. The font is
			// created and disposed on every call.
			if(e.Index>=0)
			{
				e.Graphics.DrawString(this.Items[e.Index].ToString(),font,brush,e.Bounds,StringFormat.GenericDefault);
			}
			font.Dispose();
		}
	}
}
