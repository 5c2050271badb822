/*
 * Base text box for the form controls. It creates a UCTextBoxEx helper in the constructor and
 * keeps it in step with typing: Text is copied on every change, and Value is copied too while
 * TextDetached is true. Enter is caught as a command key and replayed through OnKeyDown so
 * subclasses can react to it. Entering the box puts the caret at the start. Arrow keys are
 * suppressed except for moving inside the trimmed text, and other keys are marked handled while
 * the helper is read-only.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	[DefaultEvent("TextChanged")]
	[DefaultProperty("Text")]
	[ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
	public class UCTextBox : System.Windows.Forms.TextBox,IControlEx
	{
		protected UCTextBoxEx _UCTextBoxEx;
		public UCTextBox()
		{
			InitializeComponent();
			_UCTextBoxEx = new UCTextBoxEx(this);
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			EnterPos();
		}

		protected virtual void EnterPos()
		{
			base.SelectionStart = 0;
			base.SelectionLength = 0;
		}

		/// <summary>
		/// 现实设置Text的属性.
		/// 由于在TextBox中,会事件触发OnTextChange事件,但空字符串与null字符 比较后会出错
		/// 所以增加了这个函数,在OnTextChange中判断增加null和字符判断
		/// </summary>
		/// <param name="_value"></param>
		public virtual void SetText(string _value)
		{
			this.Text = _value == null ? string.Empty : _value;
		}
		/// <summary>
		/// 继承时需要重写此方法.将窗体上的取得的值返回
		/// </summary>
		protected virtual void SetValue(string text) 
		{ 
			this.UCControlEx.Value = text == null ? string.Empty : text; 
		}
		/// <summary>
		/// 继承时重写此方法,用于格式化显示文本
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public virtual string PaintText(string s)
		{ 
			return s; 
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Enter)
			{
				// Returning true marks Enter as processed so it goes no further after the replayed
				// key-down.
				this.OnKeyDown(new KeyEventArgs (Keys.Enter));
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}

		/// <summary>
		/// 当对象绑定数据时被调用,将长度赋给Max值.
		/// 如果不想户界处理,可以把这个函数重写为空
		/// </summary>
		/// <param name="len"></param>
		public virtual void DataLength(string len)
		{
			// len must be a decimal integer string; int.Parse throws on anything else.
			this.MaxLength = int.Parse(len);
		}


		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Left with the caret after the start, or Right before the end of the trimmed text,
			// returns at once, skipping the read-only check and base handling.
			if (base.SelectionStart > 0 && e.KeyData == Keys.Left 
				|| (base.SelectionStart < this.Text.Trim().Length && e.KeyData == Keys.Right))
			{
				return;
			}
			// Other arrow presses are marked handled, for example Right at the end of the text.
			if (e.KeyData == Keys.Up || e.KeyData == Keys.Down || e.KeyData == Keys.Left || e.KeyData == Keys.Right)
			{
				e.Handled = true;
			}
			else if(this.UCControlEx.UCReadOnly)
			{
				e.Handled = true;
			}
			base.OnKeyDown (e);
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion

		[Description("Text值是否和Value值同步")]
		public bool TextDetached
		{
			get { return _TextDetached; }
			set { _TextDetached = value; }
		}
		protected override void OnTextChanged(EventArgs e)
		{
			// The helper gets Text before Value is updated and before TextChanged subscribers run.
			this.UCControlEx.Text = this.Text;
			if (TextDetached)
			{
				SetValue (this.Text);
			}
			base.OnTextChanged (e);
		}

		/// <summary>
		/// Defaults to true, so Value follows Text until this is set to false.
		/// </summary>
		bool _TextDetached = true;

		public UCControlEx UCControlEx
		{
			get { return _UCTextBoxEx; }
		}
	}
}
