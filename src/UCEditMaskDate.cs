/*
 * A WinForms text box for typing dates into a fixed layout of digits and separators, with the
 * layout chosen by DateType. Setting DateType calls SetInitText, which builds EditMask and
 * MaxLength. While the box has focus, ProcessCmdKey and OnKeyPress overwrite characters in place
 * instead of inserting them, so every digit keeps its position, and DateCheck keeps months within
 * 01–12 and days within the month's length. On Enter or on leaving the box, SetValue stores a
 * separator-free digit string in UCControlEx.Value, and two-digit years gain a century chosen by
 * DateLimit. SetText and PaintText turn such digit strings back into display text, and OnEnter
 * uses SetText to reformat what is shown.
 */
using System;

namespace ZALNENOR.Controls
{
    /// <summary>
    /// Designer metadata: the toolbox shows the standard TextBox bitmap, and TextChanged is the
    /// default event.
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    [System.ComponentModel.DefaultEvent("TextChanged")]
    [System.ComponentModel.DefaultProperty("Value")]
    public class UCEditMaskDate : System.Windows.Forms.TextBox,IControlEx
    {
        /// <summary>
        /// Created in the constructor with this control as its argument. Its Value receives the
        /// digit-only date from SetValue and is read by EnterDisp and SetInitText to tell whether a
        /// date has been entered.
        /// </summary>
        protected UCControlEditMaskEx _UCControlEx;
        /// <summary>
        /// Initialised directly, so SetInitText does not run for the default. MaxLength keeps the
        /// TextBox default until DateType is assigned.
        /// </summary>
        private Datetype _DateType = Datetype.ShortYearMonthDay;
        /// <summary>
        /// Template with '0' for each digit and Separator between fields. Its length is the caret
        /// limit for End, Right and AdjustPoint, and Text equal to it counts as "nothing entered".
        /// The default matches ShortYearMonthDay with '.'.
        /// </summary>
        private string _EditMask = "00.00.00";

        /// <summary>
        /// Scratch buffer shared by ClearSelectText and the Delete and Back handlers. Each user
        /// sets Length to 0 before refilling it from Text, so no content carries over between
        /// calls.
        /// </summary>
        private System.Text.StringBuilder sbData = new System.Text.StringBuilder(64);
        /// <summary>
        /// Written in OnKeyDown. ProcessCmdKey reads it so that Left, Right, Home and End with
        /// Shift fall through to the base TextBox, which extends the selection.
        /// </summary>
        private bool _KeyShiftPressed = false;
        /// <summary>
        /// SetInitText reads this when it builds EditMask, so the mask uses whichever separator is
        /// set when DateType is last assigned.
        /// </summary>
        private char _Separator = '.';
        /// <summary>
        /// These three fields are overwritten from Text by the Year, Month and Day getters on every
        /// read. When no branch matches the current DateType, the getter returns whatever was
        /// stored last.
        /// </summary>
        private string _Year = string.Empty;
        private string _Month = string.Empty;
        private string _Day = string.Empty;
        /// <summary>
        /// Pivot for two-digit years: a value above it means 19xx, anything else 20xx. With 48,
        /// "49" gives 1949 and "48" gives 2048.
        /// </summary>
        private int _DateLimit = 48;

        public UCEditMaskDate()
        {
            InitializeComponent();
			// Must exist before DateType is set, because SetInitText reads UCControlEx.Value.
			_UCControlEx = new UCControlEditMaskEx(this);
			// Turning off IME composition makes digits arrive as plain key presses, which
			// OnKeyPress and DateCheck then handle one character at a time.
			this.ImeMode =  System.Windows.Forms.ImeMode.Disable;
		}

        /// <summary>
        /// Protected so derived controls can swap the template. EnterDisp reassigns it around
        /// SetText for the short-year types.
        /// </summary>
        protected string EditMask
        {
            get
            {
                return _EditMask;
            }
            set
            {
                _EditMask = value;
            }
        }

        /// <summary>
        /// 分割符设置
        /// </summary>
        [System.ComponentModel.Description("分隔符号如：'.','_','/'")]
        public char Separator
        {
            get
            {
                return _Separator;
            }
            set
            {
                _Separator = value;
            }
        }

        private void InitializeComponent()
        {

        }
        /// <summary>
        /// The caret goes to the start with no selection after EnterDisp has rebuilt the text, so
        /// typing begins at the first digit.
        /// </summary>
        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            this.EnterDisp();
            this.SelectionStart = 0;
            this.SelectionLength = 0;
        }
        /// <summary>
        /// Prepares the text for editing. With no stored value, an editable box shows the zero mask
        /// for overtyping and a read-only box shows nothing. With a value, the short-year types get
        /// their century removed so the text fits the two-digit mask. Other types are left as they
        /// are.
        /// </summary>
        protected virtual void EnterDisp()
        {
            if (this.UCControlEx.Value.ToString().Trim()=="")
            {
                if (!this.ReadOnly)
                {
                    this.Text = EditMask;
                }
                else
                {
                    this.Text = string.Empty;
                }

                
            }
            else
            {

                

                // The century-prefixed mask is set while Text still holds the full year, because
                // BeforeYear reads Text's first two characters at that moment.
                if (this.DateType == Datetype.ShortYearMonthDay)
                {
                    this.EditMask = BeforeYear + "00" + Separator + "00" + Separator + "00";

                    this.Text = this.Text.Replace(Separator.ToString(), string.Empty);
                    if (this.Text.Length == 8 && !ReadOnly)
                    {
                        this.Text = this.Text.Remove(0, 2);
                    }
                    this.SetText(this.Text);

                    // Restored to the two-digit form so positions in the editable text match the
                    // mask again.
                    this.EditMask = "00" + Separator + "00" + Separator + "00";
                }
                else if (this.DateType == Datetype.ShortYearMonth)
                {
                    // Same idea for year-month: "2023.05" becomes "202305", then "2305", which
                    // SetText shows as "23.05".
                    this.Text = this.Text.Replace(Separator.ToString(), string.Empty);
                    if (this.Text.Length == 6 && !ReadOnly)
                    {
                        this.Text = this.Text.Remove(0, 2);
                    }
                    this.SetText(this.Text);

                    this.EditMask = "00" + Separator + "00";
                }
            }
        }
        /// <summary>
        /// Leaving the box commits whatever is shown, the same way Enter does in OnKeyDown.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            this.SetValue(this.Text);
        }

        /// <summary>
        /// Every Text change runs AdjustPoint(false). The many Text assignments inside DateCheck
        /// and the key handlers therefore also push a caret that sits on a separator forward past
        /// it.
        /// </summary>
        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            this.AdjustPoint(false);
        }

        /// <summary>
        /// Left with the caret after the start, and Right with it before the end, return before
        /// base.OnKeyDown, so no KeyDown event is raised for them. The caret movement itself is
        /// done in ProcessCmdKey.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            _KeyShiftPressed = e.Shift;
            if (this.SelectionStart > 0 && e.KeyData == (System.Windows.Forms.Keys.Left))
            {
                return;
            }

            if (this.SelectionStart < this.Text.Trim().Length && e.KeyData == (System.Windows.Forms.Keys.Right))
            {
                return;
            }

            // Up and Down are marked handled so they do not move the caret in the text box.
            if (e.KeyData == (System.Windows.Forms.Keys.Down) || e.KeyData == (System.Windows.Forms.Keys.Up))
            {
                e.Handled = true;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                // Enter commits the text. OnKeyPress also sends a synthetic Enter here after the
                // last digit is typed, which commits automatically.
                this.SetValue(this.Text);
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Moves the caret one step off a separator, backwards when MoveBack is true. Only
        /// positions strictly inside the mask are checked. Example with "00.00.00": caret 2 (just
        /// after the year) sits on '.', so it becomes 3, or 1 when moving back. Masks never have
        /// two adjacent separators, so one step is enough.
        /// </summary>
        protected void AdjustPoint(bool MoveBack)
        {
            if (this.SelectionStart > 0 && this.SelectionStart < this.EditMask.Length)
            {
                if (this.EditMask[this.SelectionStart] == Separator)
                {
                    if (MoveBack)
                    {
                        this.SelectionStart -= 1;
                    }
                    else
                    {
                        this.SelectionStart += 1;
                    }

                    return;
                }
            }
        }
        /// <summary>
        /// Turns every selected character except separators into '0' and leaves the length
        /// unchanged, so field positions stay fixed. Example: "23.05.07" with start 1 and length 4
        /// (covering "3.05") becomes "20.00.07". The caret returns to the selection start with
        /// nothing selected. A zero-length selection only resets the caret.
        /// </summary>
        protected void ClearSelectText()
        {
            int len = this.SelectionLength;
            int start = this.SelectionStart;

            sbData.Length = 0;
            sbData.Append(this.Text);
            int startPo = start;

            while (len > 0)
            {
                if (sbData[startPo] != Separator)
                {
                    sbData[startPo] = '0';
                }

                startPo += 1;
                len -= 1;
            }

            this.Text = sbData.ToString();

            this.SelectionStart = start;
            this.SelectionLength = 0;
        }

        /// <summary>
        /// Runs before the key reaches the text box. Returning true consumes the key, so neither
        /// the base handling nor KeyPress sees it.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // After SetValue the short-year text carries its century and is longer than the mask,
            // for example "2023.05.07" against "00.00.00". The first two characters are dropped so
            // positions line up with the mask again.
            if(this.DateType == Datetype.ShortYearMonth || this.DateType == Datetype.ShortYearMonthDay)
            {
                if (!this.ReadOnly && this.Text.Length > EditMask.Length)
                {
                    this.Text = this.Text.Remove(0, 2);
                }
            }

            int intSel;
            int pos;
            int intLen;

            switch (keyData)
            {
                // Space never enters the text.
                case System.Windows.Forms.Keys.Space:
                    return true;

                // Delete never removes characters: it writes zeros so the layout stays fixed. It
                // is consumed even when ReadOnly is true.
                case System.Windows.Forms.Keys.Delete:
                    #region
                    if (!this.ReadOnly)
                    {
                        // With the caret on a separator, nothing is cleared; ClearSelectText with
                        // an empty selection only resets the caret.
                        if (this.SelectionStart < this.Text.Length && this.Text.Substring(this.SelectionStart, 1) == Separator.ToString())
                        {
                            this.ClearSelectText();
                            return true;
                        }
                        // Selecting the whole mask and pressing Delete also blanks the stored
                        // value, on top of zeroing the text below.
                        if ((this.SelectionLength == EditMask.Length))
                        {
                            this.UCControlEx.Value = string.Empty;
                        }
                        if (this.SelectionLength > 0)
                        {
                            this.ClearSelectText();
                        }
                        else if (this.SelectionStart < EditMask.Length)
                        {
                            // With no selection, only the digit at the caret becomes '0' and the
                            // caret stays put. In "23.05.07" at 4 this gives "23.00.07".
                            intSel = this.SelectionStart;
                            sbData.Length = 0;
                            sbData.Append(this.Text);
                            sbData[intSel] = '0';
                            this.Text = sbData.ToString();
                            this.SelectionStart = intSel;
                        }
                        else if (this.SelectionLength == EditMask.Length)
                        {
                           this.UCControlEx.Value = string.Empty;
                        }
                    }
                    return true;
                #endregion
                // Back zeroes the digit before the caret, stepping over a separator, then moves
                // the caret left. Example: "23.05.07" with caret 3. Index 2 is '.', so index 1
                // becomes '0', giving "20.05.07". The caret goes to 2, and AdjustPoint(true) moves
                // it to 1. Text is reassigned only when the digit was not already '0', which
                // avoids a needless TextChanged.
                case System.Windows.Forms.Keys.Back:
                    #region
                    if (!this.ReadOnly && this.SelectionStart > 0)
                    {
                        sbData.Length = 0;
                        sbData.Append(this.Text);
                        intSel = this.SelectionStart;
                        pos = intSel;

                        if (sbData[pos - 1] == Separator)
                        {
                            pos--;
                        }
                        if (sbData[pos - 1] != '0')
                        {
                            sbData[pos - 1] = ('0');
                            this.Text = sbData.ToString();
                        }
                        this.SelectionStart = intSel - 1;
                        this.AdjustPoint(true);
                    }
                    return true;
                #endregion
                // Without Shift, the caret moves one left and then steps back over a separator.
                // With Shift, the key goes to the base so the selection grows.
                case System.Windows.Forms.Keys.Left:
                    if (!_KeyShiftPressed && this.SelectionStart > 0)
                    {
                        this.SelectionStart -= 1;
                        this.AdjustPoint(true);
                        return true;
                    }
                    break;

                case System.Windows.Forms.Keys.Home:
                    if (!_KeyShiftPressed)
                    {
                        this.SelectionStart = 0;
                        return true;
                    }
                    break;

                // End places the caret after the last mask position, not at the end of a longer
                // century-prefixed text.
                case System.Windows.Forms.Keys.End:
                    if (!_KeyShiftPressed)
                    {
                        this.SelectionStart = _EditMask.Length;
                        return true;
                    }
                    break;

                // Mirrors Left: one step right, then forward over a separator, limited to the mask
                // length.
                case System.Windows.Forms.Keys.Right:
                    intLen = _EditMask.Length;
                    if (!_KeyShiftPressed && this.SelectionStart < intLen)
                    {
                        this.SelectionStart += 1;
                        this.AdjustPoint(false);
                        return true;
                    }
                    break;
            }
            // Digits and all other keys go on to normal processing; digits then reach OnKeyPress.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// A click removes the century prefix the same way ProcessCmdKey does. After the base
        /// places the caret, it is pulled back off a separator. On an untouched mask the caret is
        /// forced to the start so typing begins at the first digit.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.Text.Length > EditMask.Length && !ReadOnly)
            {
                this.Text = this.Text.Remove(0, 2);
            }
            base.OnMouseDown(e);
            this.AdjustPoint(true);
            if (this.Text == EditMask)
            {
                this.SelectionStart = 0;
                this.SelectionLength = 0;
            }
        }
        /// <summary>
        /// Implements overwrite typing. Read-only boxes and non-number characters are swallowed.
        /// Other characters are either written by DateCheck or replace the character at the caret,
        /// so the text length never changes.
        /// </summary>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
           
            if (this.ReadOnly)
            {
                e.Handled = true;
                return;
            }
            char key = e.KeyChar;

            if (char.IsNumber(key))
            {
                int intPos = this.SelectionStart;
                // From the last character onward the normal overwrite is skipped. At exactly the
                // last character, DateCheck writes the digit, the key is marked handled, and a
                // synthetic Enter commits through OnKeyDown; DateCheck's return value is ignored
                // here. Past the last character the method returns without marking the key handled
                // and without calling base.OnKeyPress.
                if (intPos >= this.Text.Length - 1)
                {
                    if (this.SelectionStart == this.Text.Length - 1)
                    {
                        this.DateCheck(key, this.DateType);
                        e.Handled = true;
                        this.OnKeyDown(new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Enter));
                    }
                    return;
                }
                // A caret resting on a separator swallows the digit and only resets the caret.
                if (this.Text.Substring(this.SelectionStart, 1) == Separator.ToString())
                {
                    this.ClearSelectText();
                    e.Handled = true;
                    return;
                }
                // Typing over a selection first zeroes it, so the digit overwrites at the
                // selection start.
                if (this.SelectionLength > 0)
                {
                    ClearSelectText();
                }
                // True means DateCheck has already written the digit (possibly clamped) and moved
                // the caret. False means the digit still needs the plain overwrite below, although
                // DateCheck may have zeroed a following digit first.
                if (this.DateCheck(key, this.DateType))
                {
                    e.Handled = true;
                    return;
                }
                // Plain overwrite: the character at the original caret position is removed, and
                // the unhandled key lets the base text box insert the digit there. Example:
                // LongYearMonthDay "0000.00.00", caret 0, key '2' gives "000.00.00" and then
                // "2000.00.00".
                this.AdjustPoint(false);
                sbData.Length = 0;
                sbData.Append(this.Text);
                sbData.Remove(intPos, 1);
                this.Text = sbData.ToString();
                this.SelectionStart = intPos;
            }
            else
            {
                e.Handled = true;
                return;
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// 两位年份大于DateLimit为19 否则为20，默认为48
        /// </summary>
        public int DateLimit
        {
            // Read by Year, BeforeYear and PaintText, always as a strict "greater than" test.
            get
            {
                return _DateLimit;
            }
            set 
            {
                _DateLimit = value;
            }
        }

        /// <summary>
        /// Passes straight through to the base. Every assignment in this class raises TextChanged
        /// and so runs AdjustPoint.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Four-digit year taken from the current Text, used for month lengths. The long types read
        /// the first four characters. MonthDay uses today's year, so 29 February is reachable only
        /// in leap years. The short types expand two digits: "23.05.07" gives "2023", and "95.02"
        /// gives "1995". int.Parse throws if those characters are not digits.
        /// </summary>
        private string Year
        {
            get
            {
                if (this.DateType == Datetype.LongYearMonth || this.DateType == Datetype.LongYearMonthDay)
                {
                    _Year = this.Text.Substring(0, 4);
                }
                else if (this.DateType == Datetype.MonthDay)
                {
                    _Year = System.DateTime.Today.Year.ToString();
                }
                else if (this.DateType == Datetype.ShortYearMonth || this.DateType == Datetype.ShortYearMonthDay)
                {
                    string tempyear = this.Text.Substring(0, 2);
                    if (int.Parse(tempyear) > DateLimit)
                    {
                        _Year = "19"+tempyear;
                    }
                    else
                    {
                        _Year = "20" + tempyear;
                    }
                }
                return _Year;
            }
        }
        /// <summary>
        /// Fixed offsets based on each layout: characters 5–6 for the long types, 0–1 for MonthDay,
        /// and 3–4 for the short types. The short offsets assume Text is in the two-digit form
        /// without a century.
        /// </summary>
        private string Month
        {
            get
            {
                if (this.DateType == Datetype.LongYearMonth || this.DateType == Datetype.LongYearMonthDay)
                {
                    _Month = this.Text.Substring(5, 2);
                }
                else if (this.DateType == Datetype.MonthDay)
                {
                    _Month = this.Text.Substring(0, 2);
                }
                else if (this.DateType == Datetype.ShortYearMonth || this.DateType == Datetype.ShortYearMonthDay)
                {
                    _Month = this.Text.Substring(3, 2);
                }
                return _Month;
            }
        }
        /// <summary>
        /// Empty for the month-only types. Otherwise it reads two characters at a fixed offset
        /// chosen by DateType.
        /// </summary>
        private string Day
        {
            get
            {
                if (this.DateType == Datetype.LongYearMonth || this.DateType == Datetype.ShortYearMonth)
                {
                    _Day = string.Empty;
                }
                else if (this.DateType == Datetype.MonthDay)
                {
                    _Day = this.Text.Substring(3, 2);
                }
                else if (this.DateType == Datetype.ShortYearMonthDay)
                {
                    _Day = this.Text.Substring(5, 2);
                }
                else if (this.DateType == Datetype.LongYearMonthDay)
                {
                    _Day = this.Text.Substring(8, 2);
                }
                return _Day;
            }
        }

        public Datetype DateType
        {
            get
            {
                return _DateType;
            }
            // Each assignment rebuilds EditMask and MaxLength at once, using the current Separator
            // and stored value.
            set
            { 
                _DateType = value;this.SetInitText(value);
            }
        }
        /// <summary>
        /// Mask and length per type, with '.': LongYearMonth "0000.00" (7), LongYearMonthDay
        /// "0000.00.00" (10), MonthDay and ShortYearMonth "00.00" (5), ShortYearMonthDay "00.00.00"
        /// (MaxLength 8). YearORYearMM matches no branch, so the previous mask and MaxLength
        /// remain.
        /// </summary>
        protected virtual void SetInitText(Datetype dt)
        {
            if (dt == Datetype.LongYearMonth)
            {
                this.EditMask = "0000" + Separator + "00";
                this.MaxLength = 7;
            }
            else if (dt == Datetype.LongYearMonthDay)
            {
                this.EditMask = "0000" + Separator + "00" + Separator + "00";
                this.MaxLength = 10;
            }
            else if (dt == Datetype.MonthDay)
            {
                this.EditMask = "00" + Separator + "00";
                this.MaxLength = 5;
            }
            else if (dt == Datetype.ShortYearMonth)
            {
                this.EditMask = "00" + Separator + "00";
                this.MaxLength = 5;
            }
            else if (dt == Datetype.ShortYearMonthDay)
            {
                if (this.UCControlEx.Value.ToString() == "")
                {
                    this.EditMask = "00" + Separator + "00" + Separator + "00";
                }
                else
                {
                    // With a stored value, the mask takes the century from BeforeYear, so Text is
                    // read at this point.
                    this.EditMask = BeforeYear + "00" + Separator + "00" + Separator + "00";
                }

                
                this.MaxLength = 8;
            }
        }
        /// <summary>
        /// 定为基数为年份前俩位
        /// </summary>
        private string BeforeYear
        {
            // Century for the two-digit year at the start of Text: "19" when it exceeds DateLimit,
            // otherwise "20". Examples: "95.01.01" gives "19", and "2023.05.07" reads "20", giving
            // "20". Empty text, or a start that is not an integer, falls back to "20".
            get
            {
                try
                {
                    if (this.Text.Length == 0) return "20";
                    string strValue = this.Text.Substring(0, 2);
                    if (int.Parse(strValue) > DateLimit)
                    {
                        return "19";
                    }
                    else
                    {
                        return "20";
                    }
                }
                catch
                {
                    return "20";
                }
            }
        }

        /// <summary>
        /// Handles caret positions where a digit needs date logic, per layout. LongYearMonth uses
        /// month 5–6. LongYearMonthDay uses month 5–6 and day 8–9. MonthDay uses month 0–1 and day
        /// 3–4. ShortYearMonth uses month 3–4. ShortYearMonthDay uses year 0–1, month 3–4 and day
        /// 6–7. Positions not handled return false, leaving the overwrite to OnKeyPress.
        /// </summary>
        protected virtual bool DateCheck(char keyData, Datetype dt)
        {
            if (dt == Datetype.LongYearMonth)
            {
                
                if (this.SelectionStart == 5)
                {
                    // A first month digit of 2–9 can only mean a single-digit month, so it becomes
                    // "0" plus the digit, for example '5' gives "05", and the caret jumps past the
                    // month.
                    if (keyData > '1' && keyData <= '9')
                    {
                        this.Text = this.Text.Remove(5, 2);
                        this.Text = this.Text.Insert(5, "0" + keyData.ToString());
                        this.SelectionStart = 7;
                        return true;
                    }
                    else
                    {
                        // For '0' or '1', a second digit above 2 is zeroed first so the month
                        // cannot read 13–19. Then false is returned and OnKeyPress writes the key.
                        // Example: "2023.05" plus '1' at 5 gives "2023.00", then "2023.10".
                        string tempMonth = this.Text.Substring(6, 1);
                        if (int.Parse(tempMonth) > 2)
                        {
                            this.Text = this.Text.Remove(6, 1);
                            this.Text = this.Text.Insert(6, "0");
                        }
                    }
                }
                else if (this.SelectionStart == 6)
                {
                    string tempMonth = this.Text.Substring(5, 1);
                    // After a leading '1', any second digit above 2 is clamped to '2'. "2023.1_"
                    // plus '7' gives month 12.
                    if (int.Parse(tempMonth) == 1)
                    {
                        if (keyData > '2')
                        {
                            this.Text = this.Text.Remove(6, 1);
                            this.Text = this.Text.Insert(6, "2");
                            this.SelectionStart = 7;
                            return true;
                        }
                    }
                    this.Text = this.Text.Remove(6, 1);
                    this.Text = this.Text.Insert(6, keyData.ToString());
                    this.SelectionStart = 7;
                    return true;
                }
            }
            else if (dt == Datetype.LongYearMonthDay)
            {
                if (this.SelectionStart == 5)
                {
                    // Same month rules as LongYearMonth. After the month changes, a day beyond its
                    // length is clamped. Example: "2023.01.31" plus '4' at 5 gives "2023.04.31",
                    // then "2023.04.30", and the caret moves to the day.
                    if (keyData > '1' && keyData <= '9')
                    {
                        this.Text = this.Text.Remove(5, 2);
                        this.Text = this.Text.Insert(5, "0" + keyData.ToString());
                        int maxDay = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                        string strDay = this.Text.Substring(8, 2);
                        if (int.Parse(strDay) > maxDay)
                        {
                            this.Text = this.Text.Remove(8, 2);
                            this.Text = this.Text.Insert(8, maxDay.ToString());
                        }
                        this.SelectionStart = 8;
                        return true;
                    }
                    else
                    {
                        string strTemp = this.Text.Substring(6, 1);
                        if (int.Parse(strTemp) > 2)
                        {
                            this.Text = this.Text.Remove(6, 1);
                            this.Text = this.Text.Insert(6, "0");
                        }
                    }
                }
                else if (this.SelectionStart == 6)
                {
                    string temp = this.Text.Substring(5, 1);
                    // A leading month '1' followed by '0', '1' or '2' falls through every later
                    // check and returns false, so OnKeyPress writes the digit without clamping the
                    // day.
                    if (int.Parse(temp) == 1)
                    {
                        if (keyData > '2')
                        {
                            this.Text = this.Text.Remove(6, 1);
                            this.Text = this.Text.Insert(6, "2");
                            string strDay = this.Text.Substring(8, 2);
                            int maxDay = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                            if (int.Parse(strDay) > maxDay)
                            {
                                this.Text = this.Text.Remove(8, 2);
                                this.Text = this.Text.Insert(8, maxDay.ToString());
                            }
                            this.SelectionStart = 8;
                            return true;
                        }
                    }
                    else
                    {
                        this.Text = this.Text.Remove(6, 1);
                        this.Text = this.Text.Insert(6, keyData.ToString());
                        string strDay = this.Text.Substring(8, 2);
                        int maxDay = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                        if (int.Parse(strDay) > maxDay)
                        {
                            this.Text = this.Text.Remove(8, 2);
                            this.Text = this.Text.Insert(8, maxDay.ToString());
                        }
                        this.SelectionStart = 8;
                        return true;
                    }
                }
                // First day digit: 4–9 becomes "0" plus the digit, ending the entry. '3' jumps
                // straight to the month's last day: 31, 30, or 28/29 for February from GetMaxDay.
                // Digits 0–2 return false for the plain overwrite.
                if (this.SelectionStart == 8)
                {
                    int maxDay = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));

                    if (keyData > '3' && keyData <= '9')
                    {
                        this.Text = this.Text.Remove(8, 2);
                        this.Text = this.Text.Insert(8, "0" + keyData.ToString());
                        this.SelectionStart = 10;
                        return true;
                    }
                    else if (keyData == '3')
                    {
                        this.Text = this.Text.Remove(8, 2);
                        this.Text = this.Text.Insert(8, maxDay.ToString());
                        this.SelectionStart = 9;
                        return true;
                    }
                }
                else if (this.SelectionStart == 9)
                {
                    string temp = this.Text.Substring(8, 1);
                    int maxDay = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                    // Second day digit after a '3': any key of '1' or above sets the month's last
                    // day, so '31' in April gives 30. Otherwise the digit replaces position 9.
                    // This is the last character, so OnKeyPress has already routed it here and
                    // commits afterwards.
                    if (keyData >= '1' && temp == "3")
                    {
                        this.Text = this.Text.Remove(8, 2);
                        this.Text = this.Text.Insert(8, maxDay.ToString());
                        this.SelectionStart = 10;
                        return true;
                    }
                    this.Text = this.Text.Remove(9, 1);
                    this.Text = this.Text.Insert(9, keyData.ToString());
                }
            }
            else if (dt == Datetype.MonthDay)
            {
                // MonthDay month digit: 2–9 become "0" plus the digit. '0' or '1' zero a second
                // digit above 2. Either way the existing day is clamped to the new month, measured
                // in the current year.
                if (this.SelectionStart == 0)
                {
                    if (keyData > '1' && keyData <= '9')
                    {
                        this.Text = this.Text.Remove(0, 2);
                        this.Text = this.Text.Insert(0, "0" + keyData.ToString());
                        string dayText = this.Text.Substring(3, 2);
                        int maxDay = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                        if (int.Parse(dayText) > maxDay)
                        {
                            this.Text = this.Text.Remove(3, 2);
                            this.Text = this.Text.Insert(3, maxDay.ToString());
                        }
                        this.SelectionStart = 3;
                        return true;
                    }
                    else
                    {
                        string strTemp = this.Text.Substring(1, 1);
                        if (int.Parse(strTemp) > 2)
                        {
                            this.Text = this.Text.Remove(1, 1);
                            this.Text = this.Text.Insert(1, "0");
                        }
                    }
                    string strDay = this.Text.Substring(3, 2);
                    int maxDay2 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                    if (int.Parse(strDay) > maxDay2)
                    {
                        this.Text = this.Text.Remove(3, 2);
                        this.Text = this.Text.Insert(3, maxDay2.ToString());
                    }
                    this.SelectionStart = 3;
                }
                else if (this.SelectionStart == 1)
                {
                    // Second month digit after '0': 3–9 are written and the day clamped. For 0–2
                    // the digit is written here, and OnKeyPress overwrites the same position
                    // again.
                    string temp = this.Text.Substring(0, 1);
                    if (int.Parse(temp) == 0)
                    {
                        if (keyData > '2')
                        {
                            this.Text = this.Text.Remove(1, 1);
                            this.Text = this.Text.Insert(1, keyData.ToString());
                            this.SelectionStart = 3;
                            string strDay = this.Text.Substring(3, 2);
                            int maxDay = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                            if (int.Parse(strDay) > maxDay)
                            {
                                this.Text = this.Text.Remove(3, 2);
                                this.Text = this.Text.Insert(3, maxDay.ToString());
                                this.SelectionStart = 3;
                            }
                            return true;
                        }
                        this.Text = this.Text.Remove(1, 1);
                        this.Text = this.Text.Insert(1, keyData.ToString());
                        string strDay1 = this.Text.Substring(3, 2);
                        int maxDay1 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                        if (int.Parse(strDay1) > maxDay1)
                        {
                            this.Text = this.Text.Remove(3, 2);
                            this.Text = this.Text.Insert(3, maxDay1.ToString());
                        }
                    }
                    else
                    {
                        // After '1', keys above '2' are clamped to month 12. Otherwise only the
                        // existing day is clamped, and OnKeyPress writes the digit.
                        if (keyData > '2')
                        {
                            this.Text = this.Text.Remove(1, 1);
                            this.Text = this.Text.Insert(1, "2");
                            this.SelectionStart = 3;
                            string strDay = this.Text.Substring(3, 2);
                            int maxDay = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                            if (int.Parse(strDay) > maxDay)
                            {
                                this.Text = this.Text.Remove(3, 2);
                                this.Text = this.Text.Insert(3, maxDay.ToString());
                            }
                            return true;
                        }
                        string strDay3 = this.Text.Substring(3, 2);
                        int maxDay3 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                        if (int.Parse(strDay3) > maxDay3)
                        {
                            this.Text = this.Text.Remove(3, 2);
                            this.Text = this.Text.Insert(3, maxDay3.ToString());
                        }
                    }
                }

                // Day rules as in LongYearMonthDay: 4–9 become "0" plus the digit, '3' becomes the
                // month's last day, 0–2 fall to the overwrite.
                if (this.SelectionStart == 3)
                {
                    if (keyData > '3' && keyData <= '9')
                    {
                        this.Text = this.Text.Remove(3, 2);
                        this.Text = this.Text.Insert(3, "0" + keyData.ToString());
                        this.SelectionStart = 5;
                        return true;
                    }
                    int maxDay4 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                    if (keyData == '3')
                    {
                        this.Text = this.Text.Remove(3, 2);
                        this.Text = this.Text.Insert(3, maxDay4.ToString());
                        this.SelectionStart = 4;
                        return true;
                    }

                }
                else if (this.SelectionStart == 4)
                {
                    // The last position compares the whole two-digit day with the month's length.
                    // Example: April with "3" then '5' gives 35, which is clamped to "30".
                    // Otherwise just the digit is written.
                    string temp = this.Text.Substring(3, 1);
                    int maxDay4 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                    if (int.Parse(temp + keyData) > maxDay4)
                    {
                        this.Text = this.Text.Remove(3, 2);
                        this.Text = this.Text.Insert(3, maxDay4.ToString());
                        this.SelectionStart = 4;
                    }
                    else
                    {
                        this.Text = this.Text.Remove(4, 1);
                        this.Text = this.Text.Insert(4, keyData.ToString());
                        this.SelectionStart = 5;
                    }
                    return true;
                }
            }
            else if (dt == Datetype.ShortYearMonth)
            {
                // Month digits for ShortYearMonth follow the same pattern as LongYearMonth, at
                // offsets 3–4.
                if (SelectionStart == 3)
                {
                    if (keyData > '1' && keyData <= '9')
                    {
                        this.Text = this.Text.Remove(3, 2);
                        this.Text = this.Text.Insert(3, "0" + keyData.ToString());
                        this.SelectionStart = 5;
                        return true;
                    }
                    else
                    {
                        string strTemp = this.Text.Substring(4, 1);
                        if (int.Parse(strTemp) > 2)
                        {
                            this.Text = this.Text.Remove(4, 1);
                            this.Text = this.Text.Insert(4, "0");
                            this.SelectionStart = 5;
                        }
                    }
                }
                else if (this.SelectionStart == 4)
                {
                    string strTemp = this.Text.Substring(3, 1);
                    // The old digit is removed before the branch, so each path inserts exactly one
                    // character at 4.
                    this.Text = this.Text.Remove(4, 1);
                    if (strTemp == "1")
                    {
                        if (keyData > '2')
                        {
                            this.Text = this.Text.Insert(4, "2");
                        }
                        else
                        {
                            this.Text = this.Text.Insert(4, keyData.ToString());
                        }
                    }
                    else
                    {
                        this.Text = this.Text.Insert(4, keyData.ToString());
                    }
                    this.SelectionStart = 5;
                    return true;
                }
            }
            else if (dt == Datetype.ShortYearMonthDay)
            {
                if (this.SelectionStart == 0)
                {
                    // Year digits are written as typed. After the second digit the caret skips the
                    // separator to 3.
                    this.Text = this.Text.Remove(0, 1);
                    this.Text = this.Text.Insert(0, keyData.ToString());
                    this.SelectionStart = 1;
                    return true;

                }
                if (this.SelectionStart == 1)
                {
                    this.Text = this.Text.Remove(1, 1);
                    this.Text = this.Text.Insert(1, keyData.ToString());
                    this.SelectionStart = 3;
                    return true;

                }
                if (this.SelectionStart == 3)
                {
                    // 2–9 become a single-digit month. The day at 6–7 is then clamped using Year,
                    // which expands the two-digit year with DateLimit.
                    if (keyData > '1' && keyData <= '9')
                    {
                        this.Text = this.Text.Remove(3, 2);
                        this.Text = this.Text.Insert(3, "0" + keyData.ToString());
                        int maxDay11 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                        string strDay = this.Text.Substring(6, 2);
                        if (int.Parse(strDay) > maxDay11)
                        {
                            this.Text = this.Text.Remove(6, 2);
                            this.Text = this.Text.Insert(6, maxDay11.ToString());
                        }
                        this.SelectionStart = 6;
                        return true;
                    }
                    else
                    {
                        // For '0' or '1' the digit is written. A second month digit of 2 or more
                        // is zeroed, so "23.12.05" plus '1' at 3 gives "23.10.05".
                        string strTemp = this.Text.Substring(4, 1);
                        if (int.Parse(strTemp) >= 2)
                        {
                            this.Text = this.Text.Remove(3, 1);
                            this.Text = this.Text.Insert(3, keyData.ToString());
                            this.Text = this.Text.Remove(4, 1);
                            this.Text = this.Text.Insert(4, "0");
                            this.SelectionStart = 4;
                            return true;

                        }
                        else
                        {
                            this.Text = this.Text.Remove(3, 1);
                            this.Text = this.Text.Insert(3, keyData.ToString());
                            this.SelectionStart = 4;
                            return true;
                        }
                    }
                }
                else if (this.SelectionStart == 4)
                {
                    string strTemp = this.Text.Substring(3, 1);
                    // After a leading '1', keys above '2' become 12 and the day is clamped. Keys
                    // 0–2 are written without clamping the day.
                    if (strTemp == "1")
                    {
                        if (keyData > '2')
                        {
                            this.Text = this.Text.Remove(4, 1);
                            this.Text = this.Text.Insert(4, "2");
                            int maxDay15 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                            string strDay = this.Text.Substring(6, 2);
                            if (int.Parse(strDay) > maxDay15)
                            {
                                this.Text = this.Text.Remove(6, 2);
                                this.Text = this.Text.Insert(6, maxDay15.ToString());
                            }
                        }
                        else
                        {
                            this.Text = this.Text.Remove(4, 1);
                            this.Text = this.Text.Insert(4, keyData.ToString());
                        }
                        this.SelectionStart = 6;
                        return true;
                    }
                    else
                    {
                        // After a leading '0', keys 1–9 are written and the day clamped. '0'
                        // returns false, and OnKeyPress writes it, which gives month 00.
                        if (keyData >= '1')
                        {
                            this.Text = this.Text.Remove(4, 1);
                            this.Text = this.Text.Insert(4, keyData.ToString());
                            int maxDay15 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                            string strDay = this.Text.Substring(6, 2);
                            if (int.Parse(strDay) > maxDay15)
                            {
                                this.Text = this.Text.Remove(6, 2);
                                this.Text = this.Text.Insert(6, maxDay15.ToString());
                            }
                            this.SelectionStart = 6;
                            return true;
                        }
                    }
                }
                if (this.SelectionStart == 6)
                {
                    // First day digit 4–9 becomes "0" plus the digit. '3' becomes the month's last
                    // day. 0–2 are written as typed. The caret always ends on the last digit.
                    if (keyData > '3' && keyData <= '9')
                    {
                        this.Text = this.Text.Remove(6, 2);
                        this.Text = this.Text.Insert(6, "0" + keyData.ToString());
                        this.SelectionStart = 7;
                        return true;
                    }
                    int maxDay15 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                    if (keyData == '3')
                    {
                        this.Text = this.Text.Remove(6, 2);
                        this.Text = this.Text.Insert(6, maxDay15.ToString());
                    }
                    else
                    {
                        this.Text = this.Text.Remove(6, 1);
                        this.Text = this.Text.Insert(6, keyData.ToString());
                    }
                    this.SelectionStart = 7;
                    return true;

                }
                if (this.SelectionStart == 7)
                {
                    // Last day digit: after a '3', any key of '1' or above sets the month's last
                    // day, otherwise the key is written. OnKeyPress routes this position here and
                    // commits right after.
                    string strTemp = this.Text.Substring(6, 1);
                    int maxDay15 = this.GetMaxDay(int.Parse(this.Year), int.Parse(this.Month));
                    if (keyData >= '1' && strTemp == "3")
                    {
                        this.Text = this.Text.Remove(6, 2);
                        this.Text = this.Text.Insert(6, maxDay15.ToString());
                        this.SelectionStart = 8;
                    }
                    else
                    {
                        this.Text = this.Text.Remove(7, 1);
                        this.Text = this.Text.Insert(7, keyData.ToString());
                    }
                    return true;
                }

            }
            else if (dt == Datetype.YearORYearMM && this.SelectionStart == this.Text.Length - 1)
            {
                // YearORYearMM has no field rules; only the last character is replaced, and false
                // is still returned.
                this.Text = this.Text.Remove(this.Text.Length - 1) + keyData;
            }
            return false;
        }

        /// <summary>
        /// Number of days in the month. A month outside 1–12, such as "00" while typing, gives 31.
        /// A year that DateTime.DaysInMonth rejects throws, which is caught and also gives 31.
        /// Examples: (2024, 2) gives 29, and (2023, 2) gives 28.
        /// </summary>
        private int GetMaxDay(int year, int month)
        {
            try
            {
                if (month <= 0 || month > 12) return 31;
                return System.DateTime.DaysInMonth(year, month);
            }
            catch
            {
                return 31;
            }
        }

        /// <summary>
        /// Commits text to UCControlEx.Value. An empty text or the untouched mask clears both Text
        /// and the value.
        /// </summary>
        protected virtual void SetValue(string date)
        {
            if (date == EditMask || date.Trim().Length == 0)
            {
                this.Text = string.Empty;
                this.UCControlEx.Value = string.Empty;
            }
            else
            {
                // Any zero field after a separator becomes "01", so "23.00.00" is stored as 1
                // January.
                date = date.Replace(Separator + "00", Separator + "01");
                string digits = date.Replace(Separator.ToString(), string.Empty);


                // Short types at their two-digit display length gain a century from BeforeYear in
                // both Text and value: "23.05.07" shows "2023.05.07" and stores "20230507". All
                // other cases store digits only, for example "2023.05" gives "202305".
                if ((date.Length == 5 && DateType == Datetype.ShortYearMonth) || (date.Length == 8 && this.DateType == Datetype.ShortYearMonthDay))
                {
                    string strTempBeforeYear = BeforeYear;
                    this.Text = strTempBeforeYear + date;
                    date = strTempBeforeYear + digits;
                }
                else
                {
                    date = digits;
                }

                this.UCControlEx.Value = date;
            }
        }
        /// <summary>
        /// Formats a stored digit string for display without touching Text. Examples with '.':
        /// LongYearMonthDay "20230507" gives "2023.05.07". MonthDay "0507" gives "05.07".
        /// ShortYearMonthDay "950107" gives "95.01.07", then "1995.01.07" with DateLimit 48.
        /// Lengths with no matching case return the trimmed input unchanged.
        /// </summary>
        public virtual string PaintText(string date)
        {
            if (date == null || date.Trim().Length == 0) return string.Empty;
            date = date.Trim();

            
            if (this.DateType == Datetype.LongYearMonth)
            {
                return this.PaintYYYYMM(date);
            }
            else if (this.DateType == Datetype.LongYearMonthDay)
            {
                if (date.Length == 8)
                {
                    date = date.Insert(4, Separator.ToString());
                    date = date.Insert(7, Separator.ToString());
                    return date;
                }
                else if (date.Length == 6)
                {
                    return this.PaintYYYYMM(date);
                }
                else
                {
                    return date;
                }
            }
            else if (this.DateType == Datetype.MonthDay)
            {
                if (date.Length == 4)
                {
                    date = date.Insert(2, Separator.ToString());
                    return date;
                }
            }
            else if (this.DateType == Datetype.ShortYearMonth)
            {
                
                if (date.Length == 6)
                {
                    date = date.Insert(4, Separator.ToString());
                    return date;
                }
                else if (date.Length == 4)
                {
                    date = date.Insert(2, Separator.ToString());
                    // The century test reads the first two characters, which are still the year
                    // digits after the separator at index 2.
                    return date.Insert(0, int.Parse(date.Substring(0, 2)) > DateLimit ? "19" : "20");
                }
            }
            else if (this.DateType == Datetype.ShortYearMonthDay)
            {
                if (date.Length == 8)
                {
                    date = date.Insert(4, Separator.ToString());
                    date = date.Insert(7, Separator.ToString());
                    return date;
                }
                else if (date.Length == 6)
                {
                    date = date.Insert(2, Separator.ToString());
                    date = date.Insert(5, Separator.ToString());
                    return date.Insert(0, int.Parse(date.Substring(0, 2)) > DateLimit ? "19" : "20");
                }
                    
            }
            else if (this.DateType == Datetype.YearORYearMM)
            {
                // YearORYearMM: up to four digits is a year alone. "20235" pads to "2023.05". A
                // two-digit month above 12 is replaced by "01", so "202313" gives "2023.01".
                if (date.Length <= 4) return date;
                if (date.Length == 5)
                {
                    return date.Insert(4, Separator.ToString() + "0");
                }
                else if (date.Length == 6)
                {
                    if (int.Parse(date.Substring(4, 2)) <= 12)
                    {
                        return date.Insert(4, Separator.ToString());
                    }
                    else
                    {
                        date = date.Remove(4, 2);
                        return date.Insert(4, Separator.ToString() + "01");
                    }

                }
            }
            return date;
        }
	    /// <summary>
	    /// Year-month formatting shared by PaintText. "2023" gives "2023.01". "20235" gives
	    /// "2023.05". "202313" gives "2023.01". Any other length gives an empty string.
	    /// </summary>
	    private string PaintYYYYMM(string date)
	    {
		    if (date.Length == 4)
		    {
			    return date + Separator + "01";
		    }
		    else if (date.Length == 5)
		    {
			    return date.Insert(4, Separator.ToString() + "0");
		    }
		    else if (date.Length == 6)
		    {
			    if (int.Parse(date.Substring(4,2)) <= 12)
			    {
				    return date.Insert(4,Separator.ToString());
			    }
			    else
			    {
				    date = date.Remove(4,2);
				    return date.Insert(4,Separator.ToString() + "01");
			    }

		    }
		    return string.Empty;
	    }

        /// <summary>
        /// Writes a stored digit string into Text in the editable layout. For the short types this
        /// uses two-digit years without a century, so "230507" gives "23.05.07", matching EditMask.
        /// A blank input shows the mask only when the box has focus and can be edited.
        /// </summary>
        public virtual void SetText(string date)
        {
            if (date == null || date.Trim().Length==0) 
            {
                if (this.Focused && !ReadOnly)
                {
                    this.Text = EditMask;
                }
                else
                {
                    this.Text = string.Empty;
                }

                return;
              
            }
            date = date.Trim();
          
            if (this.DateType == Datetype.LongYearMonth)
            {
                // LongYearMonth follows the same length rules as PaintYYYYMM. Fewer than four
                // digits, or more than six, leave Text as it was.
                if (date.Length < 4) return ;
                if (date.Length == 4)
                {
                    this.Text = date + Separator + "01";
                    return;
                }
                else if (date.Length == 5)
                {
                    this.Text = date.Insert(4, Separator.ToString() + "0");
                    return;
                }
                else if (date.Length == 6)
                {
                    if (int.Parse(date.Substring(4,2)) <= 12)
                    {
                        this.Text = date.Insert(4,Separator.ToString());
                        return;
                    }
                    else
                    {
                        date = date.Remove(4,2);
                        this.Text = date.Insert(4,Separator.ToString() + "01");
                        return;
                    }
                }
               
            }
            else if (this.DateType == Datetype.LongYearMonthDay)
            {
                // Only an eight-digit value is formatted; other lengths leave Text unchanged.
                if (date.Length == 8)
                {
                    date = date.Insert(4, Separator.ToString());
                    date = date.Insert(7, Separator.ToString());
                    this.Text = date;
                    return;
                }
               
            }
            else if (this.DateType == Datetype.MonthDay)
            {
            
                // Anything other than four digits is written as given.
                if (date.Length == 4)
                {
                    date = date.Insert(2, Separator.ToString());
                }
                this.Text = date;
                return;
               
            }
            else if (this.DateType == Datetype.ShortYearMonth)
            {
                
                // Six digits keep the century ("2023.05"), four digits do not ("23.05"). Other
                // lengths leave Text unchanged.
                if (date.Length == 6)
                {
                    date = date.Insert(4, Separator.ToString());
                    this.Text = date;
                    return;
                }
                else if (date.Length == 4)
                {
                    date = date.Insert(2, Separator.ToString());
                    this.Text = date;
                    return;
                }
                

            }
            else if (this.DateType == Datetype.ShortYearMonthDay)
            {
                // Eight digits give "2023.05.07", six give "23.05.07", and any other length is
                // written unformatted.
                if (date.Length == 8)
                {
                    date = date.Insert(4, Separator.ToString());
                    date = date.Insert(7, Separator.ToString());
                }
                else if (date.Length == 6)
                {
                    date = date.Insert(2, Separator.ToString());
                    date = date.Insert(5, Separator.ToString());
                }
                this.Text = date;
                return;
            }
            else if (this.DateType == Datetype.YearORYearMM)
            {
		        // Same rules as the YearORYearMM case in PaintText, except that short input is
		        // written to Text. Lengths above six leave Text unchanged.
		        if (date.Length < 4) 
                {
                    this.Text = date;
                    return;
                }
                if (date.Length == 4)
                {
                    this.Text = date + Separator + "01";
                    return;
                }

                else if (date.Length == 5)
                {
                    this.Text = date.Insert(4, Separator.ToString() + "0");
                    return;
                }
                else if (date.Length == 6)
                {
                    if (int.Parse(date.Substring(4, 2)) <= 12)
                    {
                        this.Text = date.Insert(4, Separator.ToString());
                        return;
                    }
                    else
                    {
                        date = date.Remove(4, 2);
                        this.Text = date.Insert(4, Separator.ToString() + "01");
                        return;
                    }

                }
            }
        }
        #region IControlEx 成员

        /// <summary>
        /// Returns the helper created in the constructor. Its Value is the committed digit string
        /// written by SetValue and by the Delete handler.
        /// </summary>
        public UCControlEx UCControlEx
        {
            get
            {
                return _UCControlEx;
            }
        }

        #endregion
    }
}
