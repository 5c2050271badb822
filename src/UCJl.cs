/*
 * Text box for time entries that rewrites typed shorthand when Enter is pressed. The codes zy and
 * zj become fixed words from a table. A number followed by s or S becomes an age. Plain digit
 * strings of two to four characters go to Check, which expands them into year and month text, with
 * two-digit years resolved by ToYear against DateLimit.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// 简历时间输入控件
	/// </summary>
	public class UCJl : UCTextBox
	{
		Hashtable ht = new Hashtable();
		private int _DateLimit = 48;
		protected bool _qklj = false;

		public UCJl()
		{
			Init();
		}

		protected virtual void Init()
		{
			ht.Add ("zy","自幼");
			ht.Add ("zj","至今");
		}

		/// <summary>
		/// 在Text_KeyDown事件中调用
		/// </summary>
		protected virtual void KeyDownCheck()
		{
			string s = this.Text.Trim();
			if (ht[s] != null)
			{
				this.Text = (string)ht[s];
				return ;
			}
			else if (s.Length > 1)
			{
				if (s.EndsWith("s") || s.EndsWith("S"))
				{
					s = s.Substring(0,s.Length - 1);
					// For example, 35s becomes 35 followed by the age character; non-digits, more
					// than three digits or 200 and over leave the text unchanged.
					if (!Regex.IsMatch(s,@"[^\d]") && s.Length <= 3 && int.Parse(s) < 200)
					{
						this.Text = s + "岁";
						return;
					}
					return;
				}
			}
			// Anything not matched above is passed to Check.
			this.Text = Check(s);
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				KeyDownCheck();
			}
		}

		/// <summary>
		/// 为数据库输出,小于DateLimit的转为21世纪
		/// </summary>
		public int DateLimit
		{
			get {return _DateLimit;}
			set {_DateLimit = value;}
		}

		/// <summary>
		/// 当DateTime转为21世纪的年份表示
		/// </summary>
		/// <returns></returns>
		private string ToYear(string yy)
		{
			// Years at or above DateLimit go to the 1900s; lower ones go to the 2000s unless that
			// is after the current year. With the default 48, 52 gives 1952, and 05 gives 2005
			// once that year has been reached.
			if (int.Parse(yy) >= DateLimit)
			{
				return "19" + yy ;
			}
			string y = "20" + yy;
			if (int.Parse(y) > DateTime.Today.Year)
			{
				y = "19" + yy;
			}
			return y;
		}
		
		/// <summary>
		/// 年月日格式化
		/// </summary>
		/// <returns></returns>
		protected virtual string Check(string text)
		{
			int length = text.Trim().Length;
			if (!Regex.IsMatch(text,@"[^\d]"))
			{
				if (length == 2)
				{
					// When _qklj is set, a bare two-digit year is left as typed.
					if (!_qklj)
					{
						return ToYear(text) + "年";
					}
				}
				else if (length == 3)
				{
					string s = ToYear(text.Substring(0,2)) + "年";
					// Three digits mean a year plus a one-digit month: 980 gives the year alone,
					// and 983 gives 1998 with month 3.
					if (text.Substring(2,1) == "0")
					{
						return s;
					}
					s += text.Substring(2,1) + "月";
					return s;
				}
				else if (length == 4)
				{
					string mm = text.Substring(2,2);
					string yyyy = text.Substring(0,2);
					// Four digits starting 19 or 20 are taken as a full year; otherwise the last
					// two digits up to 12 are a month, so 9807 gives 1998 with month 7 and 9815 is
					// left unchanged.
					if (int.Parse(yyyy) >= 19 && int.Parse(yyyy) <= 20)
					{
						return text + "年";
					}
					else if (int.Parse(mm) <= 12)
					{
						string r = ToYear(text.Substring(0,2)) + "年";
						r += int.Parse(text.Substring(2,2)) + "月";
						return r;    
					}
					return text;
				}
			}
			return text;
		}
	}
}
