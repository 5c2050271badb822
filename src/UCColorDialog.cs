/*
 * A ColorDialog subclass that only adds designer attributes: Color as the default property and the
 * ColorDialog toolbox image.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ZALNENOR.Controls
{
	[DefaultProperty("Color")]
	[ToolboxBitmap(typeof(ColorDialog))]
	public class UCColorDialog : ColorDialog
	{
		public UCColorDialog()
		{
		}
	}
}
