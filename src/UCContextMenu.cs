/*
 * A ContextMenu subclass that only adds designer attributes: Name as the default property, Popup
 * as the default event, and the ContextMenu toolbox image.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ZALNENOR.Controls
{
    [ToolboxBitmap(typeof(ContextMenu))]
	[DefaultProperty("Name")]
	[DefaultEvent("Popup")]
	public class UCContextMenu : ContextMenu
	{

		public UCContextMenu()
		{
		}
	}
}
