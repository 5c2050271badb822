/*
 * A right-aligned numeric text box that filters keystrokes against DecimalPlaces, Minimum and
 * Maximum but does not commit the typed text. UpdateText runs on Enter or when focus leaves. It
 * clamps the parsed text into range and stores it in UCControlEx.Value, or stores EmptyValue when
 * the text is blank or unparsable. SetText and PaintText show zero as empty text unless
 * AllowShowZero is set.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZALNENOR.Controls
{
	public class UCNumeric : UCTextBox
	{
		/// <summary>
		/// The range defaults to int.MinValue through decimal.MaxValue, and both setters keep
		/// Minimum at or below Maximum.
		/// </summary>
		private decimal _Minimum=int.MinValue;
		private decimal _Maximum=decimal.MaxValue;
		private int _DecimalPlaces = 0;
		private bool _AllowShowZero = false;
		private string _EmptyValue = "0";
		public UCNumeric():base()
		{
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.TextAlign = HorizontalAlignment.Right;
		}

		public bool AllowShowZero
		{
			get
			{
				return this._AllowShowZero;
			}
			set
			{
				this._AllowShowZero = value;
			}
		}

		public string EmptyValue
		{
			get
			{
				return _EmptyValue;
			}
			set
			{
				this._EmptyValue = value;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if(ReadOnly)
			{
				e.Handled = true;
				return;
			}
			if(char.IsDigit(e.KeyChar) || e.KeyChar=='-')
			{

				int idx=this.Text.IndexOf(".");
				// Substring(idx) counts the point itself, so with DecimalPlaces 2 the text "1.25"
				// gives 3 > 2 and a digit typed after the point is rejected, while "1.2" gives 2
				// and still accepts one.
				if(idx>=0&& this.Text.Substring(idx).Length>DecimalPlaces && this.SelectionStart>idx)
				{
                    e.Handled = true;
					
				}
				try
				{
					// Builds the text the key would produce by replacing the selection with the
					// typed character; if that does not parse, as with a lone "-", the exception
					// is swallowed and the key is kept.
					decimal d=decimal.Parse(this.Text.Remove(this.SelectionStart,this.SelectionLength).Insert(this.SelectionStart,e.KeyChar.ToString()));
					if( d<Minimum ||
						d>Maximum)
					{
						e.Handled = true;
					}
				}
				catch
				{}
				return;
			}
			
			// A point passes only when decimals are allowed and the text has none yet; any other
			// key reaches the checks below, where only Backspace and Ctrl or Alt combinations
			// escape rejection.
			if(DecimalPlaces>0 && e.KeyChar=='.')
			{
				if (this.Text.IndexOf(".")<0)
				{
					return;
				}
			}
			if(e.KeyChar == '\b')
			{
				return;
			}
			if((ModifierKeys & (Keys.Control | Keys.Alt)) != 0)
			{
				return;
			}
			e.Handled = true;
			
		}

		#region Properties
		/// <summary>
		/// 指示要显示的小数位数
		/// </summary>
		[DescriptionAttribute("指示要显示的小数位数")]
		public int DecimalPlaces
		{
			get
			{
				return _DecimalPlaces;
			}
			set
			{
				if(value <0 || value >99)
					throw new ArgumentException(value +"不是value的有效值. value应介于 0 和 99 之间。");
				_DecimalPlaces = value;
			}
		}
		protected override void OnTextChanged(EventArgs e)
		{
			// Mirrors the text before the base raises TextChanged, so handlers read the updated
			// UCControlEx.Text.
			UCControlEx.Text=this.Text;
			base.OnTextChanged(e);
		}
		/// <summary>
		/// 值不随输入改变，回车或离开时由UpdateText取得
		/// </summary>
		protected override void SetValue(string text)
		{
		}
		public override void SetText(string _value)
		{
			if(_value==null ||_value.Trim().Length==0)
				_value="0";
			if(!AllowShowZero && decimal.Parse(_value)==0)
			{
				this.Text = string.Empty;
				return;
			}
			this.Text = _value;
		}
		public override string PaintText(string s)
		{
			if(s==null ||s.Trim().Length==0)
				s="0";
			if(!AllowShowZero)
			{
				decimal d=0;
				try
				{
					d = decimal.Parse(s);
				}
				catch
				{
					return s;
				}
				if(d==0)
					return string.Empty;
			}
			return s;
		}

		[DescriptionAttribute("控件的最小值")]
		public decimal Maximum
		{
			get
			{
				return _Maximum;
			}
			set
			{
	
				_Maximum=value;
				if(_Minimum>_Maximum)
				{
					_Minimum=value;
				}
			}
		}
		public override void DataLength(string len)
		{
			string[] lens=len.Split(',');
			if(lens.Length>1 && int.Parse(lens[0])>0)
			{
				DecimalPlaces=int.Parse(lens[1]);
				// For "5,2": DecimalPlaces is 2 and the integer part is 5 - 2 = 3 nines, giving
				// 999.99 and Minimum -999.99; Maximum is set first because the Minimum setter
				// clamps to it.
				Maximum = decimal.Parse(string.Empty.PadLeft(int.Parse(lens[0]) - DecimalPlaces,'9')+"."+string.Empty.PadLeft(int.Parse(lens[1]),'9')) ;
				Minimum = 0- Maximum;
				return;
			}
			if(lens.Length==1 && int.Parse(lens[0])>0)
			{
				Maximum = decimal.Parse(string.Empty.PadLeft(int.Parse(lens[0]),'9')) ;
				Minimum = 0- Maximum;
			}
		}
		[DescriptionAttribute("控件的最大值")]
		public decimal Minimum
		{
			get
			{
				return _Minimum;
			}
			set
			{
				_Minimum=value;
				if(_Minimum>_Maximum)
				{
					_Minimum=_Maximum;
				}
			}
		}
		#endregion
		#region Methods

		private decimal Constrain(decimal _value)
		{
			if (_value < Minimum)
				_value = Minimum;

			if (_value > Maximum)
				_value = Maximum;

			return _value;
		}


		private void UpdateText(string text)
		{
			if (text.Trim().Length == 0)
			{
				UCControlEx.Value = EmptyValue;
                return;
			}
			try
			{
				UCControlEx.Value = Constrain(decimal.Parse(text));
			}
			catch 
			{
				UCControlEx.Value = EmptyValue;
			}
		}
		#endregion


		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);
			UpdateText(Text);

		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				UpdateText(Text);
				e.Handled = true;
			}

			base.OnKeyDown (e);
		}

		protected override bool ProcessCmdKey(ref Message msg,  Keys keyData)
		{


			if(keyData ==Keys.Delete || keyData ==Keys.Back)
			{
				if(ReadOnly)
					return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}
	}
}
