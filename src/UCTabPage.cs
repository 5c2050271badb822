/*
 * TabPage that builds a UCControlEx helper around itself and exposes it through IControlEx.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZALNENOR.Controls
{
    [ToolboxBitmap(typeof(TabControl))]
    public class UCTabPage : TabPage, IControlEx
    {
        protected UCControlEx TabPageEx;

        public UCTabPage()
        {
            TabPageEx = new UCControlEx(this);
        }

        public UCControlEx UCControlEx
        {
            get
            {
                return TabPageEx;
            }
        }
    }
}
