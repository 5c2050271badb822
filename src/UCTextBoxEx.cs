/*
 * Adapts a UCTextBox to the UCControlEx interface. Value, border style and read-only changes go
 * both to the base wrapper and to the text box, and cell text is formatted through the box's
 * PaintText.
 */
using System.Windows.Forms ;

namespace ZALNENOR.Controls
{
    public class UCTextBoxEx : UCControlEx
    {
        private UCTextBox tb ;
        /// <summary>
        /// The control is cast to UCTextBox here, so any other control type throws
        /// InvalidCastException during construction.
        /// </summary>
        public UCTextBoxEx(Control c) : base(c) 
        {
            this._UCControlEx = c ;
            this.tb = (UCTextBox)c ;
        }

        public override Controlstype ControlsType 
        {
            get { return  Controlstype.UCTextBox ; }
        }

        public override object Value
        {
            set
            {
                // A write takes effect only when the value is a different object reference, is not
                // null, and the box is in detached-text mode; otherwise it is ignored.
                // TextDetached is turned off around SetText and set back to true afterwards.
                if( base.Value != value && value != null && this.tb.TextDetached )
                {
                    this.tb.TextDetached = false ;
                    base.Value = value ;
                    this.tb.SetText(value.ToString()) ;
                    this.tb.TextDetached = true ;
                }
            }
            get { return base.Value ; }
        }

        public override System.Windows.Forms.BorderStyle UCBorderStyle
        {
            get { return base.UCBorderStyle ; }
            set 
            {
                // The style is stored on the wrapper and also applied to the underlying TextBox so
                // both report the same value.
                base.UCBorderStyle = value ;
                ((TextBox)this._UCControlEx).BorderStyle = value ;
            }
        }

        public override bool UCReadOnly
        {
            get { return base.UCReadOnly ; }
            set 
            {
                base.UCReadOnly  = value ;
                ((TextBox)this._UCControlEx).ReadOnly = value ;
            }
        }

        public override string UCPaint(string s, string filter)
        {
            // The filter argument is not used; the formatting depends only on the text box.
            return this.tb.PaintText(s); 
        }
    }
}
