// 日期和数字输入控件的各项工作，以及它们所依赖的出错路径
using System;
using System.Windows.Forms;
using NUnit.Framework;

namespace ZALNENOR.Controls.Tests
{
	/// <summary>
	/// Each test builds its own control and shows it through UiDriver.Show inside a using block, so
	/// whatever Show returns is disposed at the end. Protected handlers such as OnEnter, OnLeave
	/// and OnMouseDown are invoked by name through UiDriver.Call instead of real focus and pointer
	/// changes.
	/// </summary>
	[TestFixture]
	public class DateInputJobsTests
	{
		/// <summary>
		/// Each row traces one DateType from stored value to display, then to edit text on enter,
		/// then back to value on leave. For ShortYearMonthDay, 20230415 shows as 2023.04.15 but
		/// edits as 23.04.15. A typed 98.05.16 is expected back as 1998.05.16 while 07.12 for
		/// ShortYearMonth comes back as 2007.12, so two-digit years are widened into both
		/// centuries. The 2024.02.29 row checks that a leap day survives.
		/// </summary>
		[Test]
		public void EditMaskDateShowsEachTypeAndReturnsWhatIsTyped()
		{
			// 类型, 值, 显示, 进入时显示, 输入, 离开后显示, 离开后的值
			object[][] cases = {
				new object[] { Datetype.LongYearMonthDay, "20230415", "2023.04.15", "2023.04.15", "2024.02.29", "2024.02.29", "20240229" },
				new object[] { Datetype.LongYearMonth, "202304", "2023.04", "2023.04", "2024.11", "2024.11", "202411" },
				new object[] { Datetype.ShortYearMonthDay, "20230415", "2023.04.15", "23.04.15", "98.05.16", "1998.05.16", "19980516" },
				new object[] { Datetype.ShortYearMonth, "202304", "2023.04", "23.04", "07.12", "2007.12", "200712" },
				new object[] { Datetype.MonthDay, "0415", "04.15", "04.15", "12.31", "12.31", "1231" },
			};
			foreach (object[] c in cases)
			{
				// A new control per row keeps the previous row's DateType and value from carrying
				// into the next row.
				UCEditMaskDate m = new UCEditMaskDate();
				using (UiDriver.Show(m))
				{
					string name = c[0].ToString();
					m.DateType = (Datetype)c[0];
					m.UCControlEx.Value = c[1];
					Assert.AreEqual(c[2], m.Text, name);
					// Entering changes the text only for the short types, whose edit form drops
					// the first two year digits.
					UiDriver.Call(m, "OnEnter", EventArgs.Empty);
					Assert.AreEqual(c[3], m.Text, name);
					// A left click after entering must leave the edit text as it was.
					UiDriver.Call(m, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
					Assert.AreEqual(c[3], m.Text, name);
					m.Text = (string)c[4];
					// Leaving turns the typed text back into the full display form and a value of
					// digits only, with the separators removed.
					UiDriver.Call(m, "OnLeave", EventArgs.Empty);
					Assert.AreEqual(c[5], m.Text, name);
					Assert.AreEqual(c[6], m.UCControlEx.Value, name);
				}
			}
		}

		[Test]
		public void EditMaskDateTypedDigitsGiveTheValue()
		{
			UCEditMaskDate m = new UCEditMaskDate();
			using (UiDriver.Show(m))
			{
				// With no DateType set, an empty control shows the 00.00.00 mask. The six digits
				// 230415 are read as year 23, month 04, day 15, then shown widened as 2023.04.15
				// with value 20230415.
				UiDriver.Call(m, "OnEnter", EventArgs.Empty);
				Assert.AreEqual("00.00.00", m.Text);
				foreach (char ch in "230415")
				{
					// Each digit keystroke must report true from UiDriver.Press.
					Assert.IsTrue(UiDriver.Press(m, ch));
				}
				Assert.AreEqual("2023.04.15", m.Text);
				Assert.AreEqual("20230415", m.UCControlEx.Value);
				// 光标在末尾时按Delete
				UiDriver.CmdKey(m, Keys.End);
				// Delete at the end is expected to report true and bring back the short edit text
				// 23.04.15 rather than delete a digit.
				Assert.IsTrue(UiDriver.CmdKey(m, Keys.Delete));
				Assert.AreEqual("23.04.15", m.Text);
			}
		}

		[Test]
		public void QkLjTakesYearOrYearMonth()
		{
			UCQkLj q = new UCQkLj();
			using (UiDriver.Show(q))
			{
				// The five-digit 20235 is shown as 2023.05. The value 202313 has month 13 and is
				// shown as 2023.01, so an out-of-range month is not kept.
				q.UCControlEx.Value = "20235";
				Assert.AreEqual("2023.05", q.Text);
				q.UCControlEx.Value = "202313";
				Assert.AreEqual("2023.01", q.Text);
				// UCPaint returns a bare four-digit year unchanged, so a year alone is a valid
				// value.
				Assert.AreEqual("2023", q.UCControlEx.UCPaint("2023", null));
				q.Text = "2024.11";
				UiDriver.Call(q, "OnLeave", EventArgs.Empty);
				Assert.AreEqual("202411", q.UCControlEx.Value);
			}
		}

		[Test]
		public void NlEatsLetters()
		{
			UCNl n = new UCNl();
			using (UiDriver.Show(n))
			{
				// CmdKey returns true for the letter keys and for key code 229, which this test
				// calls eating them, and false for the digit 5.
				Assert.IsTrue(UiDriver.CmdKey(n, Keys.A));
				Assert.IsTrue(UiDriver.CmdKey(n, Keys.Z));
				Assert.IsTrue(UiDriver.CmdKey(n, (Keys)229));
				Assert.IsFalse(UiDriver.CmdKey(n, Keys.D5));
			}
		}

		[Test]
		public void EditMaskDateExButtonTogglesCalendarBelow()
		{
			UCEditMaskDateEx m = new UCEditMaskDateEx();
			using (Form f = UiDriver.Show(m))
			{
				// The first child control is taken as the button. Each click toggles a
				// MonthCalendar that lives on the form, not inside the control, and it is found by
				// scanning the form's controls.
				UCButton bt = (UCButton)m.Controls[0];
				bt.PerformClick();
				// DoEvents processes pending messages, so anything posted by the click runs before
				// the form is searched.
				Application.DoEvents();
				MonthCalendar mc = null;
				foreach (Control c in f.Controls)
				{
					if (c is MonthCalendar)
						mc = (MonthCalendar)c;
				}
				Assert.IsNotNull(mc);
				Assert.IsTrue(mc.Visible);
				Assert.AreEqual(m.Bottom, mc.Top);
				bt.PerformClick();
				Application.DoEvents();
				Assert.IsFalse(mc.Visible);
				// 在日历上选一天
				bt.PerformClick();
				DateTime day = new DateTime(2024, 2, 29);
				// Selecting a date must hide the calendar and write the date into Text as eight
				// digits without separators.
				UiDriver.Call(mc, "OnDateSelected", new DateRangeEventArgs(day, day));
				Assert.IsFalse(mc.Visible);
				Assert.AreEqual("20240229", m.Text);
			}
		}

		[Test]
		public void JlEnterFormatsResumeDates()
		{
			// Each pair is typed text and the text expected after Enter. zy and zj become fixed
			// words, and a trailing s marks an age. Two digits become a year, with 85 and 45 going
			// to the 1900s and 05 to the 2000s. A third or fourth digit adds a month, where 0
			// means no month. Four digits such as 1990 are a full year, and unmatched text like
			// abc is left alone.
			string[][] cases = {
				new string[] { "zy", "自幼" }, new string[] { "zj", "至今" }, new string[] { "25s", "25岁" },
				new string[] { "85", "1985年" }, new string[] { "05", "2005年" }, new string[] { "45", "1945年" },
				new string[] { "053", "2005年3月" }, new string[] { "050", "2005年" },
				new string[] { "0512", "2005年12月" }, new string[] { "1990", "1990年" }, new string[] { "abc", "abc" },
			};
			UCJl jl = new UCJl();
			using (UiDriver.Show(jl))
			{
				foreach (string[] c in cases)
				{
					jl.Text = c[0];
					Assert.IsTrue(UiDriver.CmdKey(jl, Keys.Enter));
					Assert.AreEqual(c[1], jl.Text, c[0]);
				}
			}
		}

		[Test]
		public void ZhCompletesEightDigitDates()
		{
			UCZh z = new UCZh();
			using (UiDriver.Show(z))
			{
				// The six digits 230415 are completed to 20230415 on Enter and 980415 to 19980415
				// on leave. The seven-digit 2023415 is read as year 2023, month 4, day 15 and
				// padded to 20230415.
				z.Text = "230415";
				UiDriver.CmdKey(z, Keys.Enter);
				Assert.AreEqual("20230415", z.Text);
				Assert.AreEqual("20230415", z.UCControlEx.Value);
				z.Text = "980415";
				UiDriver.Call(z, "OnLeave", EventArgs.Empty);
				Assert.AreEqual("19980415", z.UCControlEx.Value);
				z.Text = "2023415";
				UiDriver.Call(z, "OnLeave", EventArgs.Empty);
				Assert.AreEqual("20230415", z.UCControlEx.Value);
			}
		}

		[Test]
		public void NumericTakesNumbersOnEnter()
		{
			UCNumeric n = new UCNumeric();
			using (UiDriver.Show(n))
			{
				int changes = 0;
				n.TextChanged += delegate { changes++; };
				// With DataLength 5,2 and 12 typed, the caret at 2 is the end of the text. By the
				// same reading as NlEatsLetters, a letter gives true, meaning it is swallowed,
				// while 5 and the decimal point give false.
				n.DataLength("5,2");
				n.Text = "12";
				// Only setting Text raised TextChanged, once; DataLength raised none.
				Assert.AreEqual(1, changes);
				n.SelectionStart = 2;
				Assert.IsTrue(UiDriver.Press(n, 'a'));
				Assert.IsFalse(UiDriver.Press(n, '5'));
				Assert.IsFalse(UiDriver.Press(n, '.'));
				n.Text = "12.5";
				UiDriver.CmdKey(n, Keys.Enter);
				// Enter parses the text into the decimal 12.5 as the value.
				Assert.AreEqual(12.5m, n.UCControlEx.Value);
			}
		}

		[Test]
		public void LastDigitsNegativeDecimalsAndUncheckedPeriodAreKept()
		{
			// One host carries four controls, and each edge case below uses its own control.
			UCEditMaskDate m = new UCEditMaskDate();
			UCQkLj q = new UCQkLj();
			UCNumeric n = new UCNumeric();
			UCDateSelect ds = new UCDateSelect();
			using (UiDriver.Show(m, q, n, ds))
			{
				// 末位数字：输入后即取值
				m.DateType = Datetype.LongYearMonthDay;
				m.Text = "2024.02.20";
				// Caret 9 sits before the last day digit, so 9 turns day 20 into 29. The value is
				// checked straight after the keystroke, without leaving.
				m.SelectionStart = 9;
				UiDriver.Press(m, '9');
				Assert.AreEqual("20240229", m.UCControlEx.Value);
				// 年或年月没有自己的掩码，用默认的00.00.00
				q.Text = "20.24.00";
				// Caret 7 is the last mask digit, so 5 turns 20.24.00 into 20.24.05. That is read
				// as year 2024, month 05, and redisplayed as 2024.05.
				q.SelectionStart = 7;
				UiDriver.Press(q, '5');
				Assert.AreEqual("202405", q.UCControlEx.Value);
				Assert.AreEqual("2024.05", q.Text);
				// 负数的第二位小数
				n.DataLength("5,2");
				n.Text = "-1.2";
				// Caret 4 is the end of -1.2, so 5 becomes the second decimal place, which the 5,2
				// length allows.
				n.SelectionStart = 4;
				Assert.IsFalse(UiDriver.Press(n, '5'));
				// 日期段不选时两个日期都不选
				ds.Checked = false;
				// The two pickers are found by their child names qr and zr.
				Assert.IsFalse(UiDriver.Find<DateTimePicker>(ds, "qr").Checked);
				Assert.IsFalse(UiDriver.Find<DateTimePicker>(ds, "zr").Checked);
			}
		}

		[Test]
		public void EmptyInputGivesEmptyValue()
		{
			UCEditMaskDate m = new UCEditMaskDate();
			UCNumeric n = new UCNumeric();
			UCZh z = new UCZh();
			using (UiDriver.Show(m, n, z))
			{
				// Leaving with only the empty 00.00.00 mask must clear the value to an empty
				// string rather than store zeros or keep 20230415.
				m.UCControlEx.Value = "20230415";
				UiDriver.Call(m, "OnEnter", EventArgs.Empty);
				m.Text = "00.00.00";
				UiDriver.Call(m, "OnLeave", EventArgs.Empty);
				Assert.AreEqual("", m.UCControlEx.Value);
				// 清空不在焦点上的日期：不显示掩码，也不抢走焦点
				Assert.IsTrue(n.Focus());
				m.UCControlEx.Value = "20230415";
				m.UCControlEx.Value = "";
				Assert.AreEqual("", m.Text);
				Assert.IsTrue(n.Focused);

				// An emptied numeric box must report the string 0 after leaving, not an empty
				// value or the earlier 3.
				n.UCControlEx.Value = 3m;
				n.Text = "";
				UiDriver.Call(n, "OnLeave", EventArgs.Empty);
				Assert.AreEqual("0", n.UCControlEx.Value);

				// z gets a value first, so the later empty leave has something to clear.
				z.Text = "20230415";
				UiDriver.Call(z, "OnLeave", EventArgs.Empty);
				z.Text = "";
				UiDriver.Call(z, "OnLeave", EventArgs.Empty);
				Assert.AreEqual("", z.UCControlEx.Value);
			}
		}

		[Test]
		public void OutOfRangeNumberIsHeldToTheBounds()
		{
			UCNumeric n = new UCNumeric();
			using (UiDriver.Show(n))
			{
				// DataLength 3 without decimals bounds the value to three digits. The fifth digit
				// is swallowed, and 1234 is held to 999 in both value and text on leave.
				n.DataLength("3");
				n.Text = "1234";
				n.SelectionStart = 4;
				Assert.IsTrue(UiDriver.Press(n, '5'));
				UiDriver.Call(n, "OnLeave", EventArgs.Empty);
				Assert.AreEqual(999m, n.UCControlEx.Value);
				Assert.AreEqual("999", n.Text);
				// A negative overflow is held to -999, this time on Enter.
				n.Text = "-5000";
				UiDriver.CmdKey(n, Keys.Enter);
				Assert.AreEqual(-999m, n.UCControlEx.Value);
			}
		}

		[Test]
		public void InvalidDatePartsAreCorrected()
		{
			UCEditMaskDate m = new UCEditMaskDate();
			using (UiDriver.Show(m))
			{
				m.DateType = Datetype.LongYearMonthDay;
				m.UCControlEx.Value = "20230131";
				UiDriver.Call(m, "OnEnter", EventArgs.Empty);
				// 一月改为二月时31日改为28日
				m.SelectionStart = 6;
				Assert.IsTrue(UiDriver.Press(m, '2'));
				Assert.AreEqual("2023.02.28", m.Text);
				// 月份十位是1时个位最大为2
				m.Text = "2023.10.15";
				// 7 after the month tens digit 1 would give 17, so it is held to 12.
				m.SelectionStart = 6;
				UiDriver.Press(m, '7');
				Assert.AreEqual("2023.12.15", m.Text);
				// 日为00时离开后取01
				m.Text = "2023.12.00";
				UiDriver.Call(m, "OnLeave", EventArgs.Empty);
				Assert.AreEqual("20231201", m.UCControlEx.Value);
			}
		}
	}
}
