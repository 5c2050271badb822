// 刑期输入、日期段、排序、预览与目录查找的测试：每项工作一个测试，再加上它们所依赖的错误路径
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using ZALNENOR.Controls;

namespace ZALNENOR.Controls.Tests
{
	/// <summary>
	/// Controls are put on a host through Add from FormTests. Probe subclasses reach protected
	/// handlers. ToolBar clicks and ComboBox commits, which normally come only from the user, are
	/// raised by reflection.
	/// </summary>
	[TestFixture]
	public class LookupSortPreviewJobsTests : FormTests
	{
		// 刑期输入框：通过受保护的处理方法模拟用户按键
		class XqProbe : UCXq
		{
			public void Enter() { OnEnter(EventArgs.Empty); }
			public void Leave() { OnLeave(EventArgs.Empty); }
			/// <summary>
			/// Each character becomes its own KeyPress in order, as if typed one key at a time.
			/// </summary>
			public void Type(string s) { foreach(char c in s) OnKeyPress(new KeyPressEventArgs(c)); }
			public void Return() { OnKeyDown(new KeyEventArgs(Keys.Enter)); }
		}

		class PictureProbe : UCPictureView
		{
			/// <summary>
			/// A single move between down and up, so the drag goes straight to the end point.
			/// </summary>
			public void Drag(Point from, Point to)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
				OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
			}
		}

		/// <summary>
		/// Four catalog rows in two categories, lb 1x and 2y. Lookups match mc by name, lrm by
		/// initials and bm by code.
		/// </summary>
		static DataTable Catalog()
		{
			DataTable t = new DataTable("catalog");
			foreach(string c in new string[] { "bm", "mc", "lrm", "lb" }) t.Columns.Add(c);
			t.Rows.Add("01", "无期徒刑", "wqtx", "1x");
			t.Rows.Add("02", "死刑缓期二年执行", "sxhqenzx", "1x");
			t.Rows.Add("10", "有期徒刑", "yqtx", "2y");
			t.Rows.Add("11", "拘役", "jy", "2y");
			return t;
		}

		/// <summary>
		/// OnButtonClick is protected on ToolBar, so the click is raised by reflection with the
		/// button at index.
		/// </summary>
		static void ClickToolBar(ToolBar bar, int index)
		{
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(bar.Buttons[index]) });
		}

		[Test]
		public void XqMaskTakesDigitsAndEntersTheTermOnTheLastOne()
		{
			// Entering an empty term shows 00_00_00. Six digits fill the mask in pairs, and the
			// value is the digits without separators.
			XqProbe xq = Add(new XqProbe());
			xq.Enter();
			Assert.AreEqual("00_00_00", xq.Text);
			xq.Type("120300");
			Assert.AreEqual("12_03_00", xq.Text);
			Assert.AreEqual("120300", xq.UCControlEx.Value);
		}

		[Test]
		public void XqMaskKeepsTheSeparatorItIsGiven()
		{
			XqProbe xq = Add(new XqProbe());
			// A separator of - replaces _ both while typing and when a set value is shown, while
			// the value keeps only digits.
			xq.Separator = '-';
			xq.Enter();
			xq.Type("120300");
			Assert.AreEqual("12-03-00", xq.Text);
			Assert.AreEqual("120300", xq.UCControlEx.Value);
			xq.UCControlEx.Value = "010203";
			Assert.AreEqual("01-02-03", xq.Text);
		}

		[Test]
		public void XqLooksUpACodeByInitialsAndByName()
		{
			XqProbe xq = Add(new XqProbe());
			xq.DataSource = Catalog();
			xq.Enter();
			// wq is matched against the initials, and Return puts the name in Text and code 01 in
			// the value. A full name such as 拘役 is matched by name, giving code 11.
			xq.Type("wq");
			xq.Return();
			Assert.AreEqual("无期徒刑", xq.Text);
			Assert.AreEqual("01", xq.UCControlEx.Value);
			xq.Type("拘役");
			xq.Return();
			Assert.AreEqual("拘役", xq.Text);
			Assert.AreEqual("11", xq.UCControlEx.Value);
		}

		[Test]
		public void XqEmptyOrUnknownInputClearsTheValueAndAnUnknownCodeShowsItself()
		{
			XqProbe xq = Add(new XqProbe());
			xq.DataSource = Catalog();
			xq.Enter();
			// Leaving without typing clears both Text and value instead of leaving the mask shown.
			xq.Leave();
			Assert.AreEqual("", xq.Text);
			Assert.AreEqual("", xq.UCControlEx.Value);
			// zz matches no row, so Return clears both text and value.
			xq.Type("zz");
			xq.Return();
			Assert.AreEqual("", xq.Text);
			Assert.AreEqual("", xq.UCControlEx.Value);
			// 未知编码作为值时显示编码本身，而不是上一个名称
			xq.UCControlEx.Value = "01";
			xq.UCControlEx.Value = "77";
			Assert.AreEqual("77", xq.Text);
			Assert.AreEqual("77", xq.UCControlEx.Value);
		}

		[Test]
		public void XqExShowsAValueAsMaskOrName()
		{
			UCXq xq = Add(new UCXq());
			xq.DataSource = Catalog();
			// A six-digit value is shown as the mask, 010203 as 01_02_03, while a two-digit code
			// shows its catalog name. An empty string and null both clear Text.
			xq.UCControlEx.Value = "010203";
			Assert.AreEqual("01_02_03", xq.Text);
			xq.UCControlEx.Value = "02";
			Assert.AreEqual("死刑缓期二年执行", xq.Text);
			Assert.AreEqual("02", xq.UCControlEx.Value);
			xq.UCControlEx.Value = "";
			Assert.AreEqual("", xq.Text);
			xq.UCControlEx.Value = "02";
			xq.UCControlEx.Value = null;
			Assert.AreEqual("", xq.Text);
			// UCPaint pads 30000 on the left to 030000 and shows it as 03_00_00. Text with
			// non-digits, such as 3a, gives an empty string.
			Assert.AreEqual("03_00_00", xq.UCControlEx.UCPaint("30000", ""));
			Assert.AreEqual("", xq.UCControlEx.UCPaint("3a", ""));
		}

		[Test]
		public void DateSelectFollowsItsPickersAndTakesDates()
		{
			UCDateSelect ds = Add(new UCDateSelect());
			// Setting the qr picker updates StartDate as yyyyMMdd, and setting EndDate moves the
			// zr picker.
			UiDriver.Find<DateTimePicker>(ds, "qr").Value = new DateTime(2005, 3, 1);
			Assert.AreEqual("20050301", ds.StartDate);
			ds.EndDate = "20051231";
			Assert.AreEqual(new DateTime(2005, 12, 31), UiDriver.Find<DateTimePicker>(ds, "zr").Value.Date);
			Assert.AreEqual("20051231", ds.EndDate);
		}

		[Test]
		public void DateSelectEmptyDateIsUncheckedAndShortDateThrows()
		{
			UCDateSelect ds = Add(new UCDateSelect());
			// An empty StartDate leaves qr's check box shown but unchecked and reads back as an
			// empty string. Assert.Throws needs exactly Exception, so the six-digit EndDate must
			// throw that type and not a subclass.
			ds.StartDate = "";
			DateTimePicker qr = UiDriver.Find<DateTimePicker>(ds, "qr");
			Assert.IsTrue(qr.ShowCheckBox);
			Assert.IsFalse(qr.Checked);
			Assert.AreEqual("", ds.StartDate);
			Assert.Throws<Exception>(delegate { ds.EndDate = "200501"; });
		}

		[Test]
		public void DatePeriodGivesThePeriodOfEachReportType()
		{
			// Expected periods come from today. month is the first of the previous month. quarter
			// starts at the first month of the current quarter, e.g. May gives (5-1)/3*3+1 = 4,
			// and then goes back three months to January.
			DateTime today = DateTime.Today;
			DateTime month = new DateTime(today.Year, today.Month, 1).AddMonths(-1);
			DateTime quarter = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1).AddMonths(-3);
			UCDatePeriodTwo dp = Add(new UCDatePeriodTwo());
			dp.Reporttype = ReportType.YearReport;
			// YearReport covers the whole previous year. Month and season periods end the day
			// before the next period starts, Other clears both dates, and Custom follows the
			// pickers.
			Assert.AreEqual((today.Year - 1) + "0101", dp.StartDate);
			Assert.AreEqual((today.Year - 1) + "1231", dp.EndDate);
			dp.Reporttype = ReportType.MonthReport;
			Assert.AreEqual(month.ToString("yyyyMMdd"), dp.StartDate);
			Assert.AreEqual(month.AddMonths(1).AddDays(-1).ToString("yyyyMMdd"), dp.EndDate);
			dp.Reporttype = ReportType.SeasonReport;
			Assert.AreEqual(quarter.ToString("yyyyMMdd"), dp.StartDate);
			Assert.AreEqual(quarter.AddMonths(3).AddDays(-1).ToString("yyyyMMdd"), dp.EndDate);
			dp.Reporttype = ReportType.Other;
			Assert.AreEqual("", dp.StartDate);
			Assert.AreEqual("", dp.EndDate);
			dp.Reporttype = ReportType.Custom;
			UiDriver.Find<DateTimePicker>(dp, "qr").Value = new DateTime(2006, 2, 3);
			UiDriver.Find<DateTimePicker>(dp, "zr").Value = new DateTime(2006, 4, 5);
			Assert.AreEqual("20060203", dp.StartDate);
			Assert.AreEqual("20060405", dp.EndDate);
		}

		[Test]
		public void XqAndSearchTakeTheLastPairOfAnOddLengthCategoryString()
		{
			// With the odd-length filter 2y1, the initials jy must still find code 11, of category
			// 2y, both in Search and in the Xq lookup.
			Assert.AreEqual("11", Common.Search(Catalog(), "jy", "2y1")[0]["bm"]);
			XqProbe xq = Add(new XqProbe());
			xq.DataSource = Catalog();
			xq.BmkFilter = "2y1";
			xq.Enter();
			xq.Type("jy");
			xq.Return();
			Assert.AreEqual("11", xq.UCControlEx.Value);
		}

		[Test]
		public void XqFiltersOnTheCategoryColumnItIsGiven()
		{
			DataTable t = Catalog();
			// Renaming lb to lx and setting LbName makes the 2y filter apply to the renamed
			// column.
			t.Columns["lb"].ColumnName = "lx";
			XqProbe xq = Add(new XqProbe());
			xq.DataSource = t;
			xq.LbName = "lx";
			xq.BmkFilter = "2y";
			xq.Enter();
			xq.Type("jy");
			xq.Return();
			Assert.AreEqual("11", xq.UCControlEx.Value);
		}

		[Test]
		public void XqAndSearchTakeAsteriskAndPercentAsText()
		{
			// * and % are wildcards in a DataTable filter's LIKE. Both searches must find nothing,
			// so they are matched as plain characters.
			Assert.AreEqual(0, Common.Search(Catalog(), "y%x", "").Length);
			Assert.AreEqual(0, Common.Search(Catalog(), "有*刑", "").Length);
			XqProbe xq = Add(new XqProbe());
			xq.DataSource = Catalog();
			xq.Enter();
			xq.Type("y");
			// 粘贴进来的文字
			xq.Text = "y%x";
			xq.Return();
			Assert.AreEqual("", xq.UCControlEx.Value);
			xq.Text = "有*刑";
			xq.Return();
			Assert.AreEqual("", xq.UCControlEx.Value);
		}

		/// <summary>
		/// The list of sortable columns: bm is the column name, mc the caption and sxm an integer.
		/// The rejection test shows that a source without sxm is refused.
		/// </summary>
		static DataTable SortColumns()
		{
			DataTable t = new DataTable("cols");
			t.Columns.Add("bm");
			t.Columns.Add("mc");
			t.Columns.Add("sxm", typeof(int));
			t.Rows.Add("xm", "姓名", 1);
			t.Rows.Add("xb", "性别", 2);
			t.Rows.Add("nl", "年龄", 3);
			return t;
		}

		static void Pick(ComboBox cb, int index)
		{
			cb.Focus();
			cb.SelectedIndex = index;
			// Setting SelectedIndex does not raise SelectionChangeCommitted, which WinForms raises
			// only for user changes, so it is raised by reflection.
			typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(cb, new object[] { EventArgs.Empty });
		}

		[Test]
		public void CustomSortTwoLevelsAndSortFormThreeLevels()
		{
			CustomSort cs = Add(new CustomSort());
			cs.DataSource = SortColumns();
			DataTable last = null;
			// Copy keeps each reported table as it was when SortChanged passed it.
			cs.SortChanged += delegate(CustomSort s, object sort) { last = ((DataTable)sort).Copy(); };
			// Level one takes nl and level two xm. Clearing UCSelTj2 gives level two the flag 1
			// while level one keeps 0, and this table's flags carry a space on each side.
			Pick(cs.UCSort1, 2);
			Pick(cs.UCSort2, 0);
			cs.UCSelTj2.Checked = false;
			Assert.AreEqual(2, last.Rows.Count);
			Assert.AreEqual("nl", last.Rows[0]["ColumnName"]);
			Assert.AreEqual("xm", last.Rows[1]["ColumnName"]);
			Assert.AreEqual(" 0 ", last.Rows[0]["SortFlag"]);
			Assert.AreEqual(" 1 ", last.Rows[1]["SortFlag"]);

			string carried = null;
			UiDriver.WhenShown<SortForm>(delegate(SortForm f)
			{
				// Each sort-form row is found through its Sort1Text box, three parents up, and
				// stored by the 1-based number shown in lbxh.
				Control[] rows = new Control[4];
				foreach(Control c in f.Controls.Find("Sort1Text", true))
				{
					CustomSort row = (CustomSort)c.Parent.Parent.Parent;
					rows[int.Parse(row.lbxh.Text) - 1] = row;
				}
				// 前两行带入了原来的两级排序，第三行再加一级降序
				carried = ((CustomSort)rows[0]).Sort1Text.Text;
				Pick(((CustomSort)rows[2]).UCSort1, 1);
				((CustomSort)rows[2]).UCSelTj1.Checked = false;
				UiDriver.Find<Button>(f, "btnOk").PerformClick();
			});
			// The first button of pansort's toolbar shows the SortForm, which the WhenShown
			// delegate above works through and closes with OK.
			ClickToolBar((ToolBar)cs.pansort.Controls[0], 0);
			Assert.AreEqual("年龄", carried);
			Assert.AreEqual(3, last.Rows.Count);
			string order = "";
			foreach(DataRow r in last.Rows) order += r["ColumnName"] + ":" + r["SortFlag"] + ";";
			// The flags are joined without trimming, so after the form the expected values 0 and 1
			// have no spaces, unlike the padded flags from the two-level control.
			Assert.AreEqual("nl:0;xm:1;xb:1;", order);
			Assert.AreEqual("年龄", cs.Sort1Text.Text);
		}

		[Test]
		public void SortRejectsASourceWithoutItsColumnsAndAColumnChosenTwice()
		{
			CustomSort cs = Add(new CustomSort());
			DataTable noSxm = SortColumns();
			noSxm.Columns.Remove("sxm");
			// A source without sxm is refused with a plain Exception.
			Assert.Throws<Exception>(delegate { cs.DataSource = noSxm; });
			cs.DataSource = SortColumns();
			DataTable last = null;
			cs.SortChanged += delegate(CustomSort s, object sort) { last = (DataTable)sort; };
			string second = null;
			UiDriver.WhenShown<SortForm>(delegate(SortForm f)
			{
				Control[] texts = f.Controls.Find("Sort1Text", true);
				// The first and second rows both try column 0. The second pick is refused and its
				// text left empty, so only xm is sorted.
				Pick(((CustomSort)texts[0].Parent.Parent.Parent).UCSort1, 0);
				Pick(((CustomSort)texts[1].Parent.Parent.Parent).UCSort1, 0);
				second = texts[1].Text;
				UiDriver.Find<Button>(f, "btnOk").PerformClick();
			});
			ClickToolBar((ToolBar)cs.pansort.Controls[0], 0);
			Assert.AreEqual("", second);
			Assert.AreEqual(1, last.Rows.Count);
			Assert.AreEqual("xm", last.Rows[0]["ColumnName"]);
		}

		[Test]
		public void SortPickRefusedAsTheOtherLevelsColumnDropsItsOldColumn()
		{
			CustomSort cs = Add(new CustomSort());
			cs.DataSource = SortColumns();
			DataTable last = null;
			cs.SortChanged += delegate(CustomSort s, object sort) { last = ((DataTable)sort).Copy(); };
			Pick(cs.UCSort1, 2);
			Pick(cs.UCSort2, 1);
			// 第二级再选第一级的年龄：被拒绝，原来的性别也不再排序
			Pick(cs.UCSort2, 2);
			// One row here means level two's refused pick of nl also dropped its earlier xb,
			// leaving only level one's nl.
			cs.UCSelTj1.Checked = false;
			Assert.AreEqual(1, last.Rows.Count);
			// Level two now takes xm, then level one picks xm too. That is refused and drops level
			// one's nl, leaving xm alone.
			Pick(cs.UCSort2, 0);
			Pick(cs.UCSort1, 0);
			cs.UCSelTj2.Checked = false;
			Assert.AreEqual(1, last.Rows.Count);
			Assert.AreEqual("xm", last.Rows[0]["ColumnName"]);
		}

		/// <summary>
		/// BeginPrint resets the counter, so every run of the document prints count pages numbered
		/// from 1.
		/// </summary>
		static PrintDocument Pages(int count)
		{
			PrintDocument pd = new PrintDocument();
			int page = 0;
			pd.BeginPrint += delegate { page = 0; };
			pd.PrintPage += delegate(object s, PrintPageEventArgs e)
			{
				page++;
				e.Graphics.DrawString("第" + page + "页", SystemFonts.DefaultFont, Brushes.Black, 100, 100);
				e.HasMorePages = page < count;
			};
			return pd;
		}

		// Mono与.NET一样，打印（包括预览）需要安装了的打印机
		static void NeedPrinter()
		{
			if(PrinterSettings.InstalledPrinters.Count == 0)
				Assert.Ignore("PrintDocument.Print needs an installed printer (e.g. CUPS with a cups-pdf queue)");
		}

		[Test]
		public void PreviewCountsThreePagesAndPagesThroughThem()
		{
			NeedPrinter();
			UCPreview pv = Add(new UCPreview());
			PrintDocument doc = Pages(3);
			// Setting Document renders the pages at once. The controller is expected to be a
			// UCPreviewPrintController with one bitmap per page.
			pv.Document = doc;
			// 每页预览在白纸上
			Bitmap first = (Bitmap)((UCPreviewPrintController)doc.PrintController).ListBitmap[0];
			Assert.AreEqual(Color.White.ToArgb(), first.GetPixel(1, 1).ToArgb());
			ToolBar bar = UiDriver.Find<ToolBar>(pv, "ToolBar");
			Label pages = UiDriver.Find<Label>(pv, "lbPages");
			Assert.AreEqual(3, pv.PageCount);
			Assert.AreEqual("第 1 / 3 页", pages.Text);
			// Toolbar indexes, as the page label confirms: 0 first, 1 previous, 2 next, 3 last.
			// Two Next clicks reach StartPage 2, the zero-based last page, which disables Next but
			// not Previous.
			ClickToolBar(bar, 2);
			ClickToolBar(bar, 2);
			Assert.AreEqual(2, pv.StartPage);
			Assert.IsFalse(bar.Buttons[2].Enabled);
			Assert.IsTrue(bar.Buttons[1].Enabled);
			ClickToolBar(bar, 1);
			Assert.AreEqual("第 2 / 3 页", pages.Text);
			ClickToolBar(bar, 0);
			Assert.AreEqual(0, pv.StartPage);
			ClickToolBar(bar, 3);
			Assert.AreEqual("第 3 / 3 页", pages.Text);
			// 两页时下一页就到了末页，上一页和首页仍应可用
			pv.Document = Pages(2);
			ClickToolBar(bar, 2);
			Assert.AreEqual("第 2 / 2 页", pages.Text);
			Assert.IsTrue(bar.Buttons[0].Enabled);
			Assert.IsTrue(bar.Buttons[1].Enabled);
		}

		[Test]
		public void PreviewDialogShowsTheDocumentAndQuits()
		{
			NeedPrinter();
			using(PreviewDialog dlg = new PreviewDialog())
			{
				dlg.Document = Pages(3);
				dlg.Show();
				Application.DoEvents();
				Assert.AreEqual(3, UiDriver.Find<UCPreview>(dlg, "ucPreview1").PageCount);
				// The first item of the first menu closes the dialog.
				dlg.Menu.MenuItems[0].MenuItems[0].PerformClick();
				Application.DoEvents();
				Assert.IsFalse(dlg.Visible);
			}
		}

		[Test]
		public void PictureViewCentresTheFramedPageAndDragsIt()
		{
			PictureProbe view = new PictureProbe();
			view.Size = new Size(328, 264);
			Add(view);
			int[] pos = null;
			view.PicturePositionChanged += delegate(int x, int y, int w, int h) { pos = new int[] { x, y, w, h }; };
			using(Bitmap page = new Bitmap(100, 50))
			{
				view.Draw(page);
			}
			// A 100 by 50 page is framed at 106 by 57, centred horizontally, with its top at 2.
			int left = (view.ClientSize.Width - 106) / 2;
			Assert.AreEqual(new int[] { left, 2, 106, 57 }, pos);
			// Dragging 20 right and 5 down moves the frame by the same amount, x to left+20 and y
			// from 2 to 7. Drawing null reports all zeros.
			view.Drag(new Point(left + 10, 10), new Point(left + 30, 15));
			Assert.AreEqual(new int[] { left + 20, 7, 106, 57 }, pos);
			view.Draw(null);
			Assert.AreEqual(new int[] { 0, 0, 0, 0 }, pos);
		}

		[Test]
		public void SearchFindsCatalogRowsByNameWordsInitialsAndCode()
		{
			DataTable t = Catalog();
			// Space-separated words must all occur in the name. The 2y category cuts the two 徒刑
			// matches to one. The initials YQ with a leading space still find code 10, so case and
			// the space do not stop the match.
			Assert.AreEqual("02", Common.Search(t, "死刑 执行", null)[0]["bm"]);
			Assert.AreEqual(2, Common.Search(t, "徒刑", null).Length);
			DataRow[] typed = Common.Search(t, "徒刑", "2y");
			Assert.AreEqual(1, typed.Length);
			Assert.AreEqual("10", typed[0]["bm"]);
			Assert.AreEqual("10", Common.Search(t, " YQ", null)[0]["bm"]);
			// A category string with two pairs, followed by | and a filter expression, still lets
			// code 11 be found by its code.
			Assert.AreEqual("11", Common.Search(t, "11", "1x2y|lrm <> 'x'")[0]["bm"]);
		}

		[Test]
		public void SearchEmptyTextGivesNullAndUnknownTextNoRows()
		{
			DataTable t = Catalog();
			// Text of a space-padded bracket counts as empty and gives null rather than an array.
			// A quote as in o'k gives an empty array, as does text that matches no row.
			Assert.IsNull(Common.Search(t, " [ ", null));
			Assert.AreEqual(0, Common.Search(t, "o'k", null).Length);
			Assert.AreEqual(0, Common.Search(t, "不存在", null).Length);
		}
	}
}
