/*
 * A text box with two entry modes. In mask mode the user overwrites six digits in the pattern
 * "00_00_00", and the separator can be changed. In lookup mode the typed text is matched against a
 * DataTable or DataView by name, Latin code or code. A letter or a character above 127 typed at
 * position 0 switches to lookup mode, and a digit there switches back to the mask. Enter and focus
 * loss commit masked text as a digits-only Value through the UCXqEx wrapper; Enter in lookup mode
 * runs Search, which can open the shared F1Form picker. ProcessCmdKey handles navigation and
 * deletion, OnKeyPress inserts characters, and most editing steps reuse the shared sbData buffer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data ;
using System.Text;

namespace ZALNENOR.Controls {
	/// <summary>
	///  panal
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.TextBox)) ]
	public class UCXq : System.Windows.Forms.TextBox , IControlEx
	{
        /// <summary>
        /// A single picker instance is shared by every UCXq and is created in the static
        /// constructor.
        /// </summary>
        private static F1Form fm ;
        /// <summary>
        /// Holds the committed Value; writing its Value can rewrite this control's Text (see
        /// UCXqEx.SetValue).
        /// </summary>
        private UCXqEx _UCControlEx ;
        static UCXq()
        {
            fm =  null;
            fm = new F1Form();
        }
		private System.ComponentModel.Container components = null;

		#region variant defination.

		private string	 _EditMask = "  _  _  " ;
		/// <summary>
		/// Number of digit slots, recomputed in the constructor from the mask without separators:
		/// "00_00_00" gives 6.
		/// </summary>
		private int	 _LengthData = 6 ;
		/// <summary>
		/// True while in mask mode, false while in lookup mode; key handling branches on it
		/// throughout.
		/// </summary>
		private bool _bIsEditMask = true;
		private string _EmptyData =  string.Empty ;
		private int	_CurrentRecord = 0 ;
		/// <summary>
		/// Recorded in OnKeyDown so that ProcessCmdKey lets shifted arrows, Home and End fall
		/// through to normal selection handling.
		/// </summary>
		private bool	_KeyShiftPressed = false;
		/// <summary>
		/// Scratch buffer shared by the editing helpers; each use first sets Length to 0 and then
		/// copies the current text in.
		/// </summary>
		private System.Text.StringBuilder sbData = new System.Text.StringBuilder(64) ;
		/// <summary>
		/// When false, character input, Delete and Backspace are swallowed without changing the
		/// text.
		/// </summary>
		private bool _bCanModify = true ;
		/// <summary>
		/// Counts Enter presses in lookup mode. The first Enter with text runs Search and later
		/// ones raise the normal KeyDown. Text changes, key presses and focus loss reset it to 0.
		/// </summary>
		private int	_PressEnterCount = 0 ;
		private object _DataSource = null ;
		private string _BmName = "bm" ;
		private string _McName = "mc" ;
		private string _LrmName = "lrm";
		private string _LbName = "lb" ;
		private char _Separator = '_' ;
		/// <summary>
		/// Lookups query this view's underlying Table, while the picker shows the view itself with
		/// a row filter applied.
		/// </summary>
		private DataView CurrentDv = null;
		/// <summary>
		/// Stored already converted by FormatFilter, so it holds a filter expression rather than
		/// the raw input.
		/// </summary>
		private string	_BmkFilter = string.Empty;
		private string _BmkDynamicFilter = "" ;
		private string _lb = string.Empty ;
		#endregion

        /// <summary>
        /// Set when the picker is closed without OK; it stops the next Enter from being passed on
        /// to the base KeyDown.
        /// </summary>
        private bool _F1Cancel = false ;
		public UCXq()
		{
			// Builds the mask from the current separator: with the default '_' this gives
			// "00_00_00".
			this._EditMask = "00" + this.Separator + "00" + this.Separator + "00" ;
            _UCControlEx = new UCXqEx(this);

			 
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// 8 is the length of "00_00_00", six digits plus two separators.
			this.MaxLength = 8 ;
			this.Multiline = false ;
			// Removing the separators from "00_00_00" leaves "000000", so both the length and the
			// empty value are based on 6 digits.
			this._LengthData = this._EditMask.Replace(this.Separator.ToString(),"").Length ;
			this._EmptyData = new string('0' , this._LengthData );
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		// 用户自定义初始化方法
		private void InitializeComponent()
		{
		}
		#region  codes added.

		///<summary>
		///date separator , default value is '_',You can set '-' '/'.
		///</summary>
		public char Separator
		{
			get {return this._Separator ;}
			// Existing separators in the mask are replaced before the new one is stored: changing
			// '_' to '-' turns "00_00_00" into "00-00-00".
			set {this._EditMask = this._EditMask.Replace(this._Separator, value); this._Separator = value;}
		}
		///<summary>
		///拉丁码 列名
		///</summary> 
		public string LrmName
		{
			get {return this._LrmName;}
			set {this._LrmName = value;}
		}
		///<summary>
		///名称 列名
		///</summary> 
		public string McName
		{
			get {return this._McName;}
			set {this._McName = value;}
		}
		///<summary>
		///编码 列名
		///</summary> 
		public string BmName
		{
			get {return this._BmName;}
			set {this._BmName = value;}
		}
		///<summary>
		///类别 列名
		///</summary> 
		public string LbName
		{
			get {return this._LbName;}
			set {this._LbName = value;}
		}

		public object DataSource
		{
			get { return this._DataSource ;}
			set
			{
                // 只更新当前数据源
				if( value != null)
				{
					this._DataSource = value ;
					if( value is DataView )
					{					
						this.CurrentDv = (DataView)value ;
					}
					else if(value is DataTable )
					{
						this.CurrentDv = ((DataTable)value).DefaultView ;
					}
					else
					{
						throw new Exception("不支持此数据源!") ;
					}
				}
			}
		}
		#endregion
		///<summary>
		///获得焦点时触发的事件.
		///</summary>
		protected override void  OnEnter(EventArgs e) 
		{
			base.OnEnter(e );
			// Entering an empty, editable box shows the mask with the caret at the start, and any
			// earlier picker cancel is forgotten.
			if(  this.Text == string.Empty && !this.ReadOnly)
			{
				this.Text = this._EditMask;
			}
			this.SelectionStart = 0 ;
			this.SelectionLength = 0 ;
            this._F1Cancel = false ;
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Key and mouse event procesing.
		///<summary>
		///When text changed , enter point automate adjust .
		///</summary>
		protected override void OnTextChanged(EventArgs e) 
		{
			base.OnTextChanged (e);
			// After every text change the caret is moved past a separator, and the Enter counter
			// is reset so the next Enter searches again.
			this.AdjustEnterPoint(false) ;
			this._PressEnterCount = 0 ;
		}

		///<summary>
		///单键按下事件.
		///</summary>
		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown (e);
            if ( this._bIsEditMask )
            {
                // In mask mode a click that lands in front of a separator moves the caret one slot
                // back onto a digit.
                this.AdjustEnterPoint(true) ;
            }
            if ( this.Text == this.EditMask )
            {
                this.SelectionStart = 0 ;
                this.SelectionLength = 0 ;
            }
		}
		///<summary>
		///下键按下事件.
		///</summary>
		///
		protected override void OnKeyDown(KeyEventArgs e) 
		{
			this._KeyShiftPressed = e.Shift ;
			// 左
			if( this.SelectionStart > 0 && e.KeyData == Keys.Left )
			{
				return ;
			}
			// 右
			if( this.SelectionStart < this.Text.Trim().Length && e.KeyData == Keys.Right )
			{
				return ;
			}
			// 方向键下
			if( e.KeyData == Keys.Down || e.KeyData == Keys.Up )
			{
				// Up and Down are marked handled and never reach the base handler.
				e.Handled = true ;
				return ;
			}
			//回车键
			if( e.KeyData == Keys.Enter )
			{
				// 处理掩码
				if( this._bIsEditMask )
				{
					// In mask mode Enter only commits the text to Value.
					this.TextToValue(this.Text );
					return ;
				}
				else
				{
					// 处理查询
					if( this.DataSource != null )
					{
						// The first Enter with text runs Search. If the resulting Text equals the
						// input with its spaces removed, KeyDown is raised at once, unless the
						// picker was cancelled. Otherwise the counter stays at 1: for example,
						// "ab" resolving to a different name waits for a second Enter, which takes
						// the else branch below.
						if( this._PressEnterCount == 0 && Text.Trim().Length > 0 )
						{
							++ this._PressEnterCount ;
							// 某些情况下焦点丢失 当前状态处于单键查找阶段 按下回车键表示失去焦点 
							// 修改为默认回车
							string text = this.Text.Trim().ToLower();
							// Blank input or input equal to the mask passes Enter straight on
							// without searching.
							if( text.Trim().Length == 0 || text == this._EditMask 
								)
							{
								base.OnKeyDown (e);
								this._PressEnterCount = 0 ;
								return ;
							}
							Search( text ) ;
							string other = (text).Replace(" " , "")  ;
							if(  other.Equals(this.Text  ))
							{
                                if (!_F1Cancel)
                                {
                                    base.OnKeyDown(e);
                                }
                                this._F1Cancel = false;
								this._PressEnterCount = 0 ;
								return ;
							}
						}
						else
						{
							// Exceptions from the base KeyDown handlers are caught and discarded
							// here.
							try
							{
								base.OnKeyDown (e);
								this._PressEnterCount = 0 ;
							}
							catch{}
						}
						return  ;
					}
					else
					{
						// With no data source in lookup mode, Enter clears both Value and Text and
						// then falls through to base.OnKeyDown.
						this.UCControlEx.Value = string.Empty  ;
						this.Text = string.Empty ;
					}
				}
			}
			base.OnKeyDown (e);
		}

		///<summary>
		///keypress event method.
		///</summary>
		protected override void OnKeyPress(KeyPressEventArgs e) 
		{
			char key = e.KeyChar ;
			// Any typed character resets the Enter counter, so the next Enter searches again.
			if( this._PressEnterCount != 0 )
			{
				this._PressEnterCount = 0 ;
			}
			// 设置只读属性退出.
			if( this.ReadOnly)
			{
				// Read-only boxes swallow every character, including control characters.
				e.Handled = true ;
				return  ;
			}
			// 根据输入框类型判断是否自动转变为拉丁码输入框.
			if( this.SelectionStart == 0  ) 
			{
				// At position 0, a letter or character above 127 with a data source clears the
				// text and enters lookup mode. The else branch below then inserts the key, so
				// typing 'a' over "00_00_00" leaves "a" with the caret at 1.
				if( (char.IsLower(key) ||  char.IsUpper(key) || key > 127 ))
				{
					if( this.DataSource != null )
					{
						if(  !this._bCanModify  ) {return ;}
						this.Text = string.Empty ;
						base.OnKeyPress (e);
						e.Handled = true ;
						this._bIsEditMask = false  ;
					}
				}
				// A digit at position 0 in lookup mode restores the mask text and mask mode; the
				// digit then overwrites slot 0 below.
				if( char.IsNumber(key) )
				{
					if(  !this._bCanModify  ) {return ;}
					if( !this._bIsEditMask)
					{
						this._bIsEditMask = true ;
						this.Text = this.EditMask ;
					}
				}
			}
			if(  this._bIsEditMask )
			{
				// Mask mode overwrites instead of inserting. For example, with "00_00_00" and the
				// caret at 1, typing '5' gives "05_00_00", and the caret moves to 2 and then past
				// the separator to 3. A space is also accepted here and later becomes '0' in
				// TextToValue.
				if( char.IsNumber(key) || key == ' ')
				{
					if(  !this._bCanModify  ||  this.SelectionStart >= this._EditMask.Length  ) {return ;}
					int iEnter = this.SelectionStart  ;
					if( this.SelectionLength > 0)
					{
						this.ClearSelectText() ;
					}
					this.AdjustEnterPoint(false) ;
					this.sbData.Length = 0 ;
					this.sbData.Append(this.Text) ;
					this.sbData[ iEnter ] = key ;
					this.Text = this.sbData.ToString() ;
					this.SelectionStart = iEnter + 1;
					this.AdjustEnterPoint(false) ;
				
					// Filling the last slot moves the caret to the end (8), which simulates Enter
					// so the value is committed without a key press.
					if( this.SelectionStart == this._EditMask.Length )
					{
						e.Handled = true ;
						OnKeyDown(new KeyEventArgs(Keys.Enter)) ;
						return ;
					}
				}
			}
			else
			{
				// Lookup mode inserts letters, digits and characters above 127 at the caret, or
				// appends them when the caret is at the end.
				if( char.IsLower(key) ||  char.IsUpper(key) || char.IsNumber(key) || key > 127) 
				{
					int enter = this.SelectionStart ;
					if(  !this._bCanModify  ) {return ;}
					this.sbData.Length = 0 ;
					this.sbData.Append(this.Text ) ;
					if( this.SelectionStart == this.Text.Length)
					{
						sbData.Append(key.ToString()) ;
					}
					else
					{
						sbData.Insert(this.SelectionStart ,key.ToString() );
					}
					this.Text = this.sbData.ToString()  ;
					this.SelectionStart = enter + 1 ;
				}
			}

			// Printable characters are always marked handled, so the TextBox never inserts them
			// itself; only control characters reach the base handler.
			if( char.IsControl(key) )
			{
				base.OnKeyPress (e);
			}
			else
			{
				e.Handled = true ;
			}

		}
		

		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				return new System.Drawing.Size(64 , 21);
			}
		}
		protected override void OnLeave(EventArgs e)
		{
			// A box that shows only the mask is emptied first, so TextToValue then clears Value in
			// mask mode.
			if( this.Text == this.EditMask)
			{
				this.Text = string.Empty;
			}
			this.TextToValue( this.Text.Trim() );
			this._PressEnterCount = 0 ;
			base.OnLeave(e);
		}
		#endregion


		/// <summary>
		/// 弹出f1窗口.
		/// </summary>
		private void ShowF1()
		{
			// The view's RowFilter is replaced with BmkFilter before showing the picker, which
			// drops any narrower filter Search may have set.
			if( this.CurrentDv != null && ! this.ReadOnly)
			{
				this.CurrentDv.RowFilter = this._BmkFilter  ;
				this.ShowF1Form(this.CurrentDv);
			}
		}

		// 重定义Enter
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// set default value ---EditMask  , when text is null.
			if( this.Text.Trim().Length == 0 && !this.ReadOnly )
			{
				// Runs for every command key: an empty, editable box gets the mask back even when
				// it is in lookup mode.
				this.Text = this.EditMask ;
			}
			switch( keyData)
			{
				case Keys.Delete:
					// 退出
					if( this.ReadOnly ) { return true ;}
					if(  !this._bCanModify  ) { return true ;}

					// 如果是编码可编辑.
					if( this._bIsEditMask)
					{
						// 如果有选择>0 删除选中的文本.
						int iEnter = 0;
						// Delete with a selection zeroes the selected digits. Without one, the
						// character at the caret becomes '0' and the caret stays put: "12_34_56"
						// with the caret at 3 becomes "12_04_56".
						if( this.SelectionLength > 0)
						{
							iEnter = this.SelectionStart ;
							this.ClearSelectText() ;
							this.SelectionStart = iEnter ;
						}
						else if( base.SelectionStart  < this._EditMask.Length )
						{
							iEnter = this.SelectionStart ;
							this.sbData.Length = 0 ;
							this.sbData.Append(this.Text) ;
							this.sbData[iEnter] = '0' ;
							this.Text =    this.sbData.ToString();
							this.SelectionStart = iEnter ;
						}
					}
					else
					{
						// In lookup mode Delete on mask-only text just returns to mask mode;
						// otherwise the default Delete applies.
						if( this.Text == this.EditMask )
						{
							this._bIsEditMask = true  ;
							return true ;
						}
						return base.ProcessCmdKey (ref msg , keyData );
					}
					return  true ;
                case Keys.Space:
                    // Space is reported as handled here and goes no further.
                    return true ;
                case Keys.F1 :
                  // After opening the picker the key falls through to the base handler.
                  this.ShowF1() ;
                break ;
                case Keys.Left :
                    // 如果在编码可编辑状态
                    if( ! this._KeyShiftPressed && this._bIsEditMask )
                    {
                        if( this.SelectionStart > 0 )
                        {
                            // Without Shift in mask mode the caret steps left and skips back over
                            // a separator: from 3 it goes to 2, which is a separator, and ends at
                            // 1.
                            this.SelectionStart -- ;
                            this.AdjustEnterPoint(true);
                            return true ;
                        }
                    }
                break ;
                case Keys.Right:
                    // 如果在编码可编辑状态
                    if( ! this._KeyShiftPressed && this._bIsEditMask )
                    {
                        if( this.SelectionStart < this._EditMask.Length  ) 
                        {
                            // The caret steps right and skips forward over a separator: from 1 it
                            // goes to 2 and ends at 3.
                            this.SelectionStart ++ ;
                            this.AdjustEnterPoint(false) ;
                            return true ;
                        }
                    }
                break ;
                case Keys.Home:
                    if( this._bIsEditMask && !this._KeyShiftPressed )
                    {
                        this.SelectionStart = 0 ;
                        return true ;
                    }
                break ;
                case Keys.End:
                    if( !this._KeyShiftPressed)
                    {
                        // End without Shift puts the caret at the mask length, 8, in either mode.
                        this.SelectionStart =  this._EditMask.Length;
                        return true ;
                    }
                break ;
				case Keys.Back:
					// 退出
					if( this.ReadOnly ) { return true ;}
					if(  !this._bCanModify  ) { return true ;}


					if(this._bIsEditMask)
					{
						// 如果有选择>0 删除选中的文本.
						int iEnter = 0;
						// Backspace with a selection zeroes it; otherwise it zeroes the digit
						// before the caret, looking past a separator. For example, with "12_34_56"
						// and the caret at 3, index 2 is '_', so slot 1 becomes '0', giving
						// "10_34_56"; the caret moves to 2 and then back to 1.
						if( this.SelectionLength > 0)
						{
							iEnter = this.SelectionStart ;
							this.ClearSelectText() ;
							this.SelectionStart = iEnter ;
						}					
							// 退格键 backspace
						else if(  this.SelectionStart >  0 )
						{
							this.sbData.Length = 0 ;
							this.sbData.Append(this.Text) ;
							int iAt = this.SelectionStart ;
							int index = iAt ;
							if( this.sbData[index - 1] == this._Separator )
							{
								index -- ;
							}
							if( this.sbData [ index -1 ] != '0' )
							{
								this.sbData[index - 1] = '0' ;
								this.Text = this.sbData.ToString();
							}
							this.SelectionStart = iAt - 1 ;
							this.AdjustEnterPoint(true) ;
						}
					}
					else
					{
						// In lookup mode Backspace keeps its normal TextBox behaviour.
						return base.ProcessCmdKey (ref msg , keyData );
					}
					return  true ;
				case Keys.Enter:
					// Enter is routed by hand into OnKeyDown, where the commit and search logic
					// runs, and then reported as handled.
					OnKeyDown(new KeyEventArgs(Keys.Enter)) ;
					return true ;
				default:
                break ;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}


		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick (e);
			// Double-clicking opens the same picker as F1.
			this.ShowF1();
		}

		#region  public property to develpoers in design time.
		///<summary>
		///刑期控件掩码格式 "年_月_日"
		///</summary>
		[Category("_Gardelia"),
			Description("刑期控件掩码格式 \"年_月_日\"")] 
			public string EditMask { get{ return this._EditMask ;}  }

		///<summary>
		///the value of control.
		///</summary>
		[Category("_Gardelia"),
			Description("控件的当前文本")] 
			public new string Text 
		{
			get {return base.Text ;}
			set { base.Text = value ;}
		}
		#endregion


		#region private methods.

		/// <summary>
		/// Fills the mask's digit slots from v in order and skips the separators, so "123456"
		/// becomes "12_34_56" and "12" becomes "12_00_00". It also switches the control to mask
		/// mode.
		/// </summary>
		private string ValueToText(string v)
		{
			int iCurrent = 0 ;
			int iEdit = 0 ;
			// clear stringbuilder.
			if( v == null || v.Length == 0 )
			{
				return string.Empty ;
			}
			string strMc = string.Empty ;

			if( strMc.Length > 0 )
			{
				this._bIsEditMask = false ;
				return strMc ;
			}
			else
			{
				this._bIsEditMask = true ;
				// edit mask value.
				this.sbData.Length = 0 ;
				this.sbData.Append(this._EditMask) ;
				while( iCurrent < v.Length && iEdit < this._EditMask.Length )
				{
					if(  this.sbData[iEdit] == this.Separator )  {}
					else
					{
						this.sbData[iEdit] = v[iCurrent] ;
						iCurrent ++ ;
					}
					iEdit ++ ;
				}
				strMc = this.sbData.ToString();
			}
			return strMc ;
		}
		/// <summary>
		/// format text is the value property.
		/// </summary>
		/// <param name="data"></param>
		private void TextToValue(string data)
		{
			// Does nothing in lookup mode. Empty or mask-only text clears Value and Text.
			// Otherwise spaces become '0' and Text is updated; then the separators are removed and
			// the digits are stored in Value. For example, "1 _34_56" shows "10_34_56" with Value
			// "103456", and UCXqEx.SetValue then rewrites Text from that value.
			if( this._bIsEditMask  )
			{
				if( data.Length == 0 || data == this.EditMask )
				{
					this.UCControlEx.Value = string.Empty ;
					this.Text = string.Empty ;
					return ;
				}
				this.sbData.Length = 0 ;
				this.sbData.Append(data) ;
				string sel = this.sbData.ToString();
					
				sel = sel.Replace("_" ,"").Trim();
				this.sbData.Replace(" " , "0") ;
				if( data != this._EditMask )
				{
					this.Text = this.sbData.ToString() ;
				}
				this.sbData.Replace(this.Separator.ToString() , "") ;
				this.UCControlEx.Value = this.sbData.ToString() ;
			}
		}


		///<summary>
		///clear selection text procedure.
		///</summary>
		protected void ClearSelectText()
		{
			// Every selected character except separators becomes '0'. Selecting "2_34" in
			// "12_34_56" gives "10_00_56", and the caret is left at the start of the selection
			// with nothing selected.
			int SelLen = this.SelectionLength ;
			int SelStart = this.SelectionStart ;
			this.sbData.Length = 0 ;
			this.sbData.Append( this.Text) ;
			int count = SelStart ;
			while( SelLen > 0 )
			{
				if( this.sbData[count] != this.Separator )
				{
					this.sbData[count] = '0' ;
				}
				count ++ ;
				SelLen -- ;
			}
			this.Text = this.sbData.ToString();
			this.SelectionStart = SelStart ;
			this.SelectionLength = 0 ;
		}
		
		///<summary>
		///adjust enter point , statusremain can enter number chars.
		///</summary>
		protected void AdjustEnterPoint(bool MoveBack)
		{
			// Moves the caret one step off a separator slot in the chosen direction; positions 0
			// and the end of the mask are left alone.
			if( this.SelectionStart > 0 && this.SelectionStart < this._EditMask.Length && 
				this._EditMask[this.SelectionStart] == this.Separator )
			{
				if( MoveBack )
				{
					// 向左右转移鼠标.
					this.SelectionStart -- ;
				}
				else
				{
					this.SelectionStart ++ ;
				}
			}

		}







		private int CurrentRecord {get {return this._CurrentRecord ;}}
		
		///<summary>
		///will set DataSourceable .
		///</summary>
		public string BmkFilter
		{
			get {return this._BmkFilter ;}
			// Reading BmkFilter returns FormatFilter's output, not the value that was assigned.
			set { this._BmkFilter = this.FormatFilter(value);}

		}	
		/// <summary>
		/// 动态刑期.
		/// </summary>
		public string BmkDynamicFilter
		{
			get { return this._BmkDynamicFilter ; }
			set { this._BmkDynamicFilter = value.Length == 0 ? string.Empty  : value ; }
		}
		/// <summary>
		/// The part before '|' is read as two-character category codes ORed against LbName, and a
		/// trailing odd character is dropped. The second part, if present, is ANDed on, and any
		/// later parts are ignored. With LbName "lb", "0102|x&gt;1" gives "((lb = '01' or lb =
		/// '02') and (x&gt;1 ))". An empty first part gives "(1=1)", and a null or blank input
		/// gives "".
		/// </summary>
		private string FormatFilter(string filter)
		{
            if( filter == null || filter.Trim().Length == 0)
            {
                return "" ;
            }
			// xx|*** :xx 代表filter before '|' char.
			string[] strs = filter.Split('|') ;
            string strA = strs[0];
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < strA.Length; i += 2)
            {
                if( i+2 > strA.Length )
                {
                    break;
                }
                string stemp = strA.Substring(i,2);
                if (i + 4 > strA.Length)
                {
                    sb .Append(this.LbName + " = '" + stemp + "'");
                }
                else
                {
                    sb.Append(this.LbName + " = '" + stemp + "'" + " or ");
                }
             }
            if (sb.Length == 0)
            {
                sb.Append("1=1");
            }

            sb.Insert(0 , "(") ;
            sb.Append(")");

            if (strs.Length > 1)
            {
                sb.Insert(0 , "(");
                sb.Append(" and ("+strs[1] + " ))");
            }

			return sb.ToString() ;

		}

		// 帮忙窗口
		private void ShowF1Form( DataView dv )
		{
            // With OK, Text becomes the chosen name, then Value is set (which may rewrite Text
            // through UCXqEx), and the control switches to lookup mode. Cancel sets _F1Cancel and
            // resets the Enter counter so the Enter handler does not pass the key on.
            if (UCXq.fm == null)
            {
                fm = new F1Form();
            }
            if (fm.Show(dv) == DialogResult.OK)
            {
                this.Text = fm.CurrentMc;
                this.UCControlEx.Value = fm.CurrentValue;
                this._bIsEditMask = false;
            }
            else
            {
                this._F1Cancel = true ;
                this.Focus();
                this._PressEnterCount = 0;
            }
			this.SelectionStart = 0 ;
		}

		private static string EscapeFilterValue(string value)
		{
			// Doubling apostrophes keeps the value inside the quoted literal of a DataTable.Select
			// expression.
			return value == null ? value : value.Replace("'", "''");
		}
		/// <summary>
		/// 查找
		/// </summary>
		/// <param name="code"></param>
		/// <returns></returns>
		int Search(string code)
		{
			if( code == null)
			{
				return 0 ;
			}
			string text = code.Trim().ToLower() ;
			if( text.Length  == 0)
			{
				this.Text = string.Empty;
				return 0;
			}

			#region 搜索代码.
			char ch = text[0];
			// 搜索的字符
			string strFilter = string.Empty  ;
			DataRow[] drr ;
			#region 中文查找
			// 如果 包括中文查找
			if(  ch > 127 )
			{
				if( this.BmkFilter.Length > 0 )
				{
					strFilter = this.BmkFilter +" and " + this.McName + "  ='" + EscapeFilterValue(text) + "'" ;
				}
				else
				{
					strFilter =  this.McName + "  ='" + EscapeFilterValue(text) + "'"   ;
				}
				drr = this.CurrentDv.Table.Select( strFilter ) ;
				this._CurrentRecord = 0 ;
				
				if( drr.Length >= 1 )
				{
					this.Text = (string)drr[0][this.McName] ;
					this.UCControlEx.Value = (string)drr[0][this.BmName] ;

					return drr.Length ; 
				}
				// 如果找不到代码
					text = this.SpaceFind( text) ;
					if( this.BmkFilter.Length > 0 )
					{
						strFilter = this.BmkFilter +" and " + text  ;
					}
					else
						strFilter =  text   ;
					drr = this.CurrentDv.Table.Select( strFilter ) ;
					if( drr.Length == 0)
					{
						this.Text = string.Empty;
						this.UCControlEx.Value = string.Empty;
						return 0; 
					}
					else if( drr.Length == 1)
					{
						this.Text = (string)drr[0][this.McName] ;
						this.UCControlEx.Value = (string)drr[0][this.BmName] ;
						return 1; 
					}
					else
					{
						this.CurrentDv.RowFilter = strFilter ;
						ShowF1Form(this.CurrentDv);
						this._CurrentRecord = 0 ;
					}
			}
			#endregion
			#region  拉丁码查询
			else
			{

				// The Latin-code part of the input is matched as a prefix of LrmName. If nothing
				// matches, the same text is tried as an exact BmName. With no rows Text and Value
				// are cleared; otherwise the first row is taken even when several match.
				string lrm = this.TextToLrm( text );
				string str = Common.LikeText(lrm) + "%";
				if( this.BmkFilter.Length > 0 )
				{
					strFilter = this.BmkFilter +" and " + this.LrmName + " like '" + EscapeFilterValue(str) + "'"  ;
				}
				else
				{
					strFilter =  this.LrmName + " like '" + EscapeFilterValue(str) + "'"  ;
				}

				drr = this.CurrentDv.Table.Select( strFilter )  ;
				if( drr.Length == 0 )
				{
					if( this.BmkFilter.Length > 0 )
					{
						strFilter = this.BmkFilter +" and " + this.BmName + " = '" + EscapeFilterValue(lrm) + "'"  ;
					}
					else
					{
						strFilter =   this.BmName  + " = '" + EscapeFilterValue(lrm) + "'"  ;
					}
					
					drr = this.CurrentDv.Table.Select( strFilter  ) ;
					if( drr.Length == 0 )
					{
						this.Text = string.Empty ;
						this.UCControlEx.Value = string.Empty ;
					}
					else if( drr.Length == 1)
					{
						this.Text = (string) drr[0][this.McName];
						this.UCControlEx.Value = (string) drr[0][this.BmName];
					}
					else
					{
						this.Text = (string) drr[0][this.McName] ;
						this.UCControlEx.Value = (string) drr[0][this.BmName];
						this._CurrentRecord = 0 ;
					}
				}
				else
				{
					this.Text = (string) drr[0][this.McName];
					this.UCControlEx.Value = (string) drr[0][this.BmName];
					this._CurrentRecord = 0 ;
				}
				return drr.Length ;

			}
			#endregion
			#endregion
			return drr.Length ;
		}

		#region 2006.11.30 修改 自定义空格搜索
		string SpaceFind(string text)
		{
			//check text
			if( text.Trim().Length == 0 || text == null)
			{
				return string.Empty ;
			}
			// Splits on single spaces and skips empty pieces. Each word is escaped, passed through
			// Common.LikeText and wrapped as McName like '%word%', and the conditions are joined
			// with " and ".
			string[] strs = text.Split(' ') ;
			// 在编码,加拉一级表中查询
			System.Collections.ArrayList al = new ArrayList();
			for(int i = 0 ; i < strs.Length;i++)
			{
				if( strs[i].Trim().Length > 0 )
				{
					al.Add(string.Format( this.McName + " like '%{0}%'" , Common.LikeText(EscapeFilterValue(strs[i].Trim()))));
				}
			}
			string[] strs_return = new string[al.Count];
			for(int i = 0 ;i < al.Count ; i++)
			{
				strs_return[i] = (string) al[i] ;
			}
			
			return string.Join(" and " , strs_return)	;
		}
		#endregion


		private string TextToLrm(string text)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder() ;
			char ch = ' ';
			// Copies characters until the first one at or above 127 and then trims, so only the
			// leading Latin part is kept.
			for(int i = 0; i < text.Length; i++)
			{
				ch = text[i];
				if( ch < 127 )
				{
					sb = sb.Append( ch );
				}
				else
				{
					return sb.ToString().Trim() ;
				}
			}
            return sb.ToString().Trim(); 
		}

		/// <summary>
		/// 编码转编码或名称,(exf双击F1)
		/// </summary>
		/// <param name="code">the bm.</param>
		/// <param name="lb">the filter of lb.</param>
		/// <returns>the text of the control.</returns>
		public string BMSearch(string code , string lb)
		{
			// Looks up an exact BmName match, optionally ANDed with lb. On a match Text becomes
			// its name and that name is returned. Without a match it returns the lowercased code,
			// and with no data source it returns the code without changing Text.
			if( code == null)
			{
				return string.Empty;
			}
			string text = code.Trim().ToLower() ;
			if( text.Length  == 0)
			{
				this.Text = string.Empty;
				return string.Empty;
			}
			if( this.CurrentDv != null )
			{
				DataRow[] drr ;
				if( lb.Length > 0 )
				{
					drr = this.CurrentDv.Table.Select( lb + " and " + this.BmName + " = '" + EscapeFilterValue(text) +"'") ;
				}
				else
				{
					drr = this.CurrentDv.Table.Select( this.BmName + " = '" + EscapeFilterValue(text) +"'") ;
				}
				if( drr.Length > 0)
				{
						this.Text = (string)drr[0][this.McName] ;
				}
				return drr.Length > 0 ? this.Text : text ;
			}
			return text ;
		}
		#endregion
        public UCControlEx UCControlEx
        {
            get { return this._UCControlEx;}
        }
	}
}
