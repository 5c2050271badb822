/*
 * Splitter that creates a UCControlEx helper around itself and returns that same instance from its
 * UCControlEx property.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ZALNENOR.Controls
{
    [DefaultEvent("SplitterMoved")]
    [DefaultProperty("Dock")]
    [ToolboxBitmap(typeof(Splitter))]
    public class UCSplitter : Splitter, IControlEx
	{
        private UCControlEx SplitterEx;

        public UCSplitter()
        {
            SplitterEx = new UCControlEx(this);
        }

        public UCControlEx UCControlEx
        {
            get
            {

                return SplitterEx;
            }
        }

    }
}
