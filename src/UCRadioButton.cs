/*
 * RadioButton that owns a UCControlEx helper built around itself and exposes it through
 * IControlEx.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ZALNENOR.Controls
{
    [DefaultEvent("CheckedChanged")]
    [DefaultProperty("Text")]
    [ToolboxBitmap(typeof(RadioButton))]
    public class UCRadioButton : RadioButton, IControlEx
	{
        /// <summary>
        /// Created in the constructor and returned unchanged by the UCControlEx property.
        /// </summary>
        private UCControlEx RadioButtonEx;

        private void InitializeComponent()
        {
        }

        public UCRadioButton()
        {
            RadioButtonEx = new UCControlEx(this);
        }

        public UCControlEx UCControlEx
        {
            get
            {
                
                return RadioButtonEx;
            }
        }

    }
}
