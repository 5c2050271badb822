/*
 * RichTextBox that copies its text into a UCRichTextBoxEx helper on every change, puts the caret
 * at the start on entry and trims surrounding whitespace on leave. It raises KeyDown for arrow and
 * Enter keys only at text boundaries. The helper writes Value back into the box's Text and
 * forwards border style and read-only settings to it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ZALNENOR.Controls
{
    [DefaultEvent("TextChanged")]
    [DefaultProperty("Text")]
    [ToolboxBitmap(typeof(RichTextBox))]
    public class UCRichTextBox : RichTextBox, IControlEx
    {
        private UCRichTextBoxEx _UCTextBoxEx;
        private int _EnterCount=0;

        public UCRichTextBox()
        {
            _UCTextBoxEx = new UCRichTextBoxEx(this);
        }

        private int EnterCount
        {
            get 
            {
                return _EnterCount;
            }
        }

        /// <summary>
        /// Text is copied to the helper's Text and then to Value. The caret position is saved first
        /// and put back afterwards because these writes can rewrite the box's text.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {

            int selectionStart = this.SelectionStart;
            this.UCControlEx.Value = this.UCControlEx.Text = this.Text;
            base.OnTextChanged(e);
            this.SelectionStart = selectionStart;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            this.SelectionStart = 0;
            this.SelectionLength = 0;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Resetting the counter here keeps a pending Enter from carrying over to the next
            // visit.
            _EnterCount = 0;

            char[] trimCharsArray = new char[] { '\t', '\r', ' ', '\n' };
            this.Text = this.Text.Trim(trimCharsArray);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Left:
                    if (this.SelectionStart > 0)
                        return;
                    break;
                case Keys.Down:
                    if (KeyPos(this.TextLength - 1) != KeyPos(this.SelectionStart - 1))
                        return;
                    break;
                case Keys.Up:
                    if ((this.KeyPos(this.SelectionStart) == 1) && (this.GetLineFromCharIndex(this.SelectionStart) == 0))
                        base.OnKeyDown(e);
                    return;
                case Keys.Enter:
                    if (this.SelectionStart == this.Text.Length)
                    {
                        _EnterCount++;
                        if (_EnterCount > 1)
                        {
                            base.OnKeyDown(e);
                            _EnterCount = 0;
                            e.Handled = true;
                            return;
                        }
                    }
                    else
                        _EnterCount = 0;
                    return;
            }
            _EnterCount = 0;
            base.OnKeyDown(e);
        }
        /// <summary>
        /// Vertical pixel position of a character, with a negative index treated as 0 so the caret
        /// at the start can still be measured.
        /// </summary>
        private int KeyPos(int start)
        {
            if (start < 0) start = 0;
            return GetPositionFromCharIndex(start).Y;
        }
        public UCControlEx UCControlEx
        {
            get
            {

                return _UCTextBoxEx;
            }
        }
    }
    public class UCRichTextBoxEx : UCControlEx
    {
        private RichTextBox rtb;
        public UCRichTextBoxEx(Control c)
            : base(c)
        {
            rtb = (RichTextBox)c;
        }

        public override object Value
        {
            get
            {

                return base.Value;
            }
            set
            {
                // != on object compares references, so a different string instance with the same
                // text still rewrites rtb.Text.
                if (base.Value != value)
                {
                    base.Value = value;
                    rtb.Text = value.ToString();
                }
            }
        }

        public override Controlstype ControlsType
        {
            get { return Controlstype.UCRichTextBox; }
        }

        public override BorderStyle UCBorderStyle
        {
            get
            {
                return base.UCBorderStyle;
            }
            set
            {
                base.UCBorderStyle = value;
                ((RichTextBox)_UCControlEx).BorderStyle = value;
            }
        }

        public override bool UCReadOnly
        {
            get
            {
                return base.UCReadOnly;
            }
            set
            {
                base.UCReadOnly = value;
                ((RichTextBox)_UCControlEx).ReadOnly = value;
            }
        }

    }
}
