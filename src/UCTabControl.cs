/*
 * TabControl that attaches a UCContainerEx helper to itself and exposes it through IControlEx as a
 * UCControlEx.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
    [DefaultEvent("SelectedIndexChanged")]
    [DefaultProperty("TabPages")]
    [ToolboxBitmapAttribute(typeof(TabControl))]
    public class UCTabControl : TabControl, IControlEx
    {
        public UCTabControl()
        {
            _UCContainerEx = new UCContainerEx(this);
        }



        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Make sure we set the parent correctly first
            base.OnControlAdded(e);
        }


        /// <summary>
        /// Protected, so derived classes can read or replace it. It is assigned in the constructor.
        /// </summary>
        protected UCControlEx _UCContainerEx;

        public UCControlEx UCControlEx
        {
            get
            {

                return _UCContainerEx;
            }
        }
    }
}
