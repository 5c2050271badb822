/*
 * A text box that takes only digits and fills them out to an eight-digit value on Enter or when
 * focus leaves. Key presses are filtered in OnKeyPress, and once the box is full a typed digit
 * overwrites the one at the caret. ProcessCmdKey handles Backspace, caret movement, Space and IME
 * keys itself. NumberCheck pads short input by prefixing a century, "19" or "20" chosen by
 * comparing with DateLimit, and inserting zeros at index 4. The padded text is then copied into
 * UCControlEx.Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// UCDate 的摘要说明。
	/// </summary>
	[DefaultEvent("TextChanged"),
	DefaultProperty("Text"),
	ToolboxBitmap(typeof(TextBox))]
	public class UCZh:  UCTextBox
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// With the default 48, a leading "50" gets the prefix "19" and "30" gets "20".
		/// </summary>
		private int _DateLimit = 48;	//日期限值,大于限值为19**,小于限值为20**

		/// <summary>
		/// Reused between key presses so a new builder is not allocated each time.
		/// </summary>
		StringBuilder sbData = new StringBuilder(64);
		public UCZh()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = Color.White;
			this.ImeMode = ImeMode.Disable;
			this.MaxLength = 8;
		}
		#endregion

		/// <summary> 
		/// 清理所有正在使用的资源。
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

		/// <summary>
		/// Padding runs first so UCControlEx.Value receives the completed text.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			NumberCheck();
			UCControlEx.Value = this.Text;
			base.OnLeave (e);
		}

		//键盘按下和WndProc一起确保Text属性中只有数字和干净
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			int i;
			char c = e.KeyChar;
			// Digits go on to the overwrite logic; every other character is swallowed.
			if(char.IsNumber(c))
			{
				//达到最大长度后,灌入字符以用光标后面的代替
				if(	this.Text.Trim().Length == 8
					&& this.SelectionStart < 8)
				{
					// Example: with "20240101" and the caret at 4, typing '9' removes the '0' and
					// inserts '9', giving "20249101" with the caret at 5.
					i = this.SelectionStart;
					this.Text = this.Text.Remove(this.SelectionStart,1);
					this.Text = this.Text.Insert(i,c.ToString());
					this.SelectionStart = i + 1;
				}

				//t为光标位置
				int t = this.SelectionStart;
				// The text is written back unchanged; t restores the caret because assigning Text
				// moves it.
				sbData.Length = 0;
				sbData.Append(this.Text);
				this.Text = sbData.ToString();
				this.SelectionStart = t ;

				//达到最大长度后,回补多余数字
				if(this.SelectionStart == this.MaxLength)
				{
					// Raises KeyDown with Enter once the caret reaches MaxLength, so KeyDown
					// handlers react as if Enter was pressed.
					this.OnKeyDown( new KeyEventArgs(Keys.Enter));	//触发键盘事件,光标向后移动
				}
			}
			else
			{
				// This also swallows the '\b' character that follows a Back key, so the native box
				// does not delete a second character after ProcessCmdKey's own deletion.
				e.Handled = true;	//吃掉事件
			}

			base.OnKeyPress (e);
		}

		//对于文本框，回车、空格、Del、左右箭头处理；
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			int p;	//记录光标位置
			switch(keyData)
			{
				case (Keys.Back):	//退格
					//反向选定
					p = this.SelectionStart; 
					// A selection is removed as a whole and the caret stays at its start.
					if(this.SelectionLength > 0)
					{
						this.Text = this.Text.Remove(this.SelectionStart,this.SelectionLength) ;
						this.SelectionStart = p;
						return true;
					}
					else
					{
						// Deletes the character before the caret, so "123" with the caret at 2
						// becomes "13" with the caret at 1. At position 0 nothing changes.
						if(this.SelectionStart >= 1)
						{
							this.SelectionStart = p -1;	//前移一位 继续退格
							//退格本身的动作
							this.Text = this.Text.Remove(this.SelectionStart,1);
							this.SelectionStart =  p -1;
						}
					}
					break;
				// Pads and publishes the value, then still passes Enter to the base class.
				case (Keys.Enter):	//回车
					NumberCheck();
					UCControlEx.Value = this.Text;
					return base.ProcessCmdKey (ref msg, keyData);
				// Spaces are never allowed into the text.
				case (Keys.Space):	//空格
					return true;	//吃掉事件
				case (Keys.ProcessKey):	//输入法
					return true;	//吃掉事件
				case (Keys.Left):	//左
					// Without Shift the caret moves by hand. At position 0 it falls to the base
					// call. With Shift the base call extends the selection.
					if(ModifierKeys != Keys.Shift)
					{
						if(this.SelectionStart >0)
						{
							this.SelectionStart--;				//光标前移
							return true;
						}
					}
					else
					{
						return base.ProcessCmdKey (ref msg, keyData);
					}
					break;
				case (Keys.Right): //右
					if(ModifierKeys != Keys.Shift)
					{
						if(this.SelectionStart < this.Text.Length)
						{
							this.SelectionStart++;				//光标后移
							return true;
						}
					}
					else
					{
						return base.ProcessCmdKey (ref msg, keyData);
					}
					break;
				case Keys.Home:	//Home
					// Same Shift split as the arrow keys; without Shift the caret jumps to the
					// start.
					if(ModifierKeys != Keys.Shift)
					{
						this.SelectionStart = 0;
						return true;
					}
					else
					{
						return base.ProcessCmdKey (ref msg, keyData);
					}
				case Keys.End:		//End
					if(ModifierKeys != Keys.Shift)
					{
						this.SelectionStart = this.Text.Length;
						return true;
					}
					else
					{
						return base.ProcessCmdKey (ref msg, keyData);
					}
				default:
					break;
			}

			return base.ProcessCmdKey(ref msg,keyData);
		}

		//当前控件默认大小
		protected override Size DefaultSize
		{
			get
			{
				// Sized for eight digits at the default font.
				return new Size(64,21);
			}
		}

		//补充属性
		/// <summary>
		/// 分割日期值;
		/// </summary>
		[Description("日期分割值,例如:如果输入50，则表示输入大于50的年份表示为19**,小于50的表示20**")]
		public int DateLimit
		{
			get{ return _DateLimit; }
			set{ _DateLimit = value; }
		}

		//部分数据回补
		private void NumberCheck()	
		{
			// A full or empty entry is left as typed.
			if(this.Text.Trim().Length == 8 || this.Text.Trim().Length == 0)
			{
				return ;
			}
			// Example: "2024101" becomes "20240101" by inserting "0" at index 4.
			if(this.Text.Trim().Length == 7) //末尾回补
			{
				this.Text = this.Text.Insert(4,"0");
				return ;
			}
			//判断为是否为填写日期
			if(this.Text.Trim().Length <= 6 && this.Text.Trim().Length >= 2)
			{
				//加入前两位标识码
				if(int.Parse(this.Text.Substring(0,2)) > DateLimit)
				{
					this.Text = this.Text.Insert(0,"19");
				}
				else
				{
					this.Text = this.Text.Insert(0,"20");
				}
				//加入后几位0
				//末尾回补
				if(this.Text.Trim().Length == 7)
				{
					this.Text = this.Text.Insert(4,"0");
					return ;
				}
				if(this.Text.Trim().Length == 6)
				{
					this.Text = this.Text.Insert(4,"00");
					return ;
				}
				if(this.Text.Trim().Length == 5)
				{
					this.Text = this.Text.Insert(4,"000");
					return ;
				}
				// Example: "24" becomes "2024", then "20240000".
				if(this.Text.Trim().Length == 4)
				{
					this.Text = this.Text.Insert(4,"0000");
					return ;
				}
			}
			else if(this.Text.Trim().Length == 1)		//只填了年份的最后一位
			{
				string strTemp = this.Text.Substring(0,1);	//取得第一位的值
				if(int.Parse( strTemp ) >= DateLimit)
				{
					strTemp = "190" + strTemp + "0000";
				}
				else
				{
					strTemp = "200" + strTemp + "0000";
				}
				this.Text = this.Text.Remove(0,1);
				this.Text = this.Text.Insert(0,strTemp);

			}

		}
	}
}
