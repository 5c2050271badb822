/*
 * StatusBar that creates one UCControlEx helper around itself at construction and exposes it for
 * IControlEx.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ZALNENOR.Controls
{
    [DefaultEvent("Click")]
    [DefaultProperty("Text")]
    [ToolboxBitmap(typeof(StatusBar))]
    public class UCStatusBar : StatusBar, IControlEx
	{
        private UCControlEx StatusBarEx;

        public UCStatusBar()
        {
            StatusBarEx = new UCControlEx(this);
        }

        public UCControlEx UCControlEx
        {
            get
            {

                return StatusBarEx;
            }
        }
    }
}
