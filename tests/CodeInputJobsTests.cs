// 代码输入控件(UCCodeInput)与下拉网格控件(UCBhm、UCTc、UCSs、UCZm)的用户操作测试
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace ZALNENOR.Controls.Tests
{
	/// <summary>
	/// Each test gets a fresh shown form from SetUp and disposes it in TearDown, so controls added
	/// to it go with it; the drop-down tests rely on the box being focused on a visible form.
	/// </summary>
	[TestFixture]
	public class CodeInputJobsTests
	{
		/// <summary>
		/// 按键经ProcessCmdKey送入，未处理的再交给OnKeyDown，与真实按键的路径相同
		/// </summary>
		private static void Key(Control c, Keys key)
		{
			// ProcessCmdKey's first parameter is a ref Message, so reflection gets the arguments
			// through an array; a default Message carries no window data.
			object[] args = new object[] { new Message(), key };
			if(!(bool)UiDriver.Call(c, "ProcessCmdKey", args))
			{
				UiDriver.Call(c, "OnKeyDown", new KeyEventArgs(key));
			}
			// Pumps queued messages so that whatever the control posts in reaction to the key is
			// done before the caller asserts.
			Application.DoEvents();
		}

		private Form form;

		[SetUp]
		public void SetUp()
		{
			form = new Form();
			form.Show();
		}

		[TearDown]
		public void TearDown()
		{
			form.Dispose();
		}

		/// <summary>
		/// Five code rows in two categories: lb 1U holds four regions and 1A one entry. The key
		/// (lb, bm) makes a code unique only within its category.
		/// </summary>
		private static DataTable Catalog()
		{
			DataTable t = new DataTable("bmk");
			t.Columns.Add("bm");
			t.Columns.Add("mc");
			t.Columns.Add("lrm");
			t.Columns.Add("lb");
			t.Rows.Add("110000", "北京市", "bjs", "1U");
			t.Rows.Add("110100", "北京市辖区", "bjsxq", "1U");
			t.Rows.Add("120000", "天津市", "tjs", "1U");
			t.Rows.Add("130000", "河北省", "hbs", "1U");
			t.Rows.Add("1010", "盗窃罪", "dqz", "1A");
			t.PrimaryKey = new DataColumn[] { t.Columns["lb"], t.Columns["bm"] };
			return t;
		}

		/// <summary>
		/// Builds a code box over a fresh catalog, adds it to the test form and focuses it;
		/// DoEvents lets the focus settle before input is simulated.
		/// </summary>
		private UCCodeInput Box()
		{
			UCCodeInput box = new UCCodeInput();
			box.DataSource = Catalog();
			form.Controls.Add(box);
			box.Focus();
			Application.DoEvents();
			return box;
		}

		/// <summary>
		/// Replaces the text, puts the caret at the start and presses Enter, which is how these
		/// tests make the box look the text up.
		/// </summary>
		private static void Type(UCCodeInput box, string text)
		{
			box.Text = text;
			box.Select(0, 0);
			Key(box, Keys.Enter);
		}

		[Test]
		public void CodeFindsRow()
		{
			UCCodeInput box = Box();
			Type(box, "120000");
			// A full code is matched against bm; the box keeps the code as its value and shows the
			// name.
			Assert.AreEqual("120000", box.Value);
			Assert.AreEqual("天津市", box.Text);
		}

		[Test]
		public void PinyinInitialsFindFirstMatch()
		{
			UCCodeInput box = Box();
			// bj is a prefix of both bjs and bjsxq; the first of them, 110000, is expected.
			Type(box, "bj");
			Assert.AreEqual("110000", box.Value);
			Assert.AreEqual("北京市", box.Text);
		}

		[Test]
		public void ChineseNameFindsRow()
		{
			UCCodeInput box = Box();
			Type(box, "河北省");
			Assert.AreEqual("130000", box.Value);
		}

		[Test]
		public void ChineseNameKeepsToTheDynamicFilter()
		{
			UCCodeInput box = Box();
			// Hides 130000, so neither the full name nor its prefix 河北 may find a row.
			box.BmkDynamicFilter = "bm <> '130000'";
			Type(box, "河北省");
			Assert.AreEqual("", box.Value);
			Type(box, "河北");
			Assert.AreEqual("", box.Value);
		}

		[Test]
		public void SpaceCyclesThroughMatches()
		{
			UCCodeInput box = Box();
			Type(box, "bj");
			// Space after a match moves to the next row matching bj, 110100; a second Space gives
			// 110000 again, so the matches wrap round.
			Key(box, Keys.Space);
			Assert.AreEqual("110100", box.Value);
			Assert.AreEqual("北京市辖区", box.Text);
			box.Select(0, 0);
			Key(box, Keys.Space);
			Assert.AreEqual("110000", box.Value);
		}

		[Test]
		public void ShiftSpaceInAnEmptyCategoryLeavesTheBoxEmpty()
		{
			UCCodeInput box = Box();
			// No row has category 9Z, so Shift+Space has nothing to offer and the text must stay
			// empty.
			box.BmkFilter = "9Z";
			Key(box, Keys.Shift | Keys.Space);
			Assert.AreEqual("", box.Text);
		}

		[Test]
		public void UnknownCodeClearsValue()
		{
			UCCodeInput box = Box();
			Type(box, "120000");
			// A code that matches nothing must clear both the value and the text left by the
			// earlier match.
			Type(box, "zzz");
			Assert.AreEqual("", box.Value);
			Assert.AreEqual("", box.Text);
			// 星号按字面查找，不当通配符
			Type(box, "b*s");
			Assert.AreEqual("", box.Value);
			Type(box, "河*省");
			Assert.AreEqual("", box.Value);
		}

		[Test]
		public void EmptyInputClearsValueOnLeave()
		{
			UCCodeInput box = Box();
			Type(box, "120000");
			box.Text = "";
			// Only the text is cleared; the value is checked after OnLeave is called directly, as
			// leaving the box would.
			UiDriver.Call(box, "OnLeave", EventArgs.Empty);
			Assert.AreEqual("", box.Value);
		}

		[Test]
		public void DropDownPickSetsValueAndText()
		{
			UCCodeInput box = Box();
			box.OpenDropDown();
			Application.DoEvents();
			// 下拉列表按lb、bm排序，第四行是天津市
			DataGrid grid = (DataGrid)box.DropDownForm.Controls[0].Controls[0];
			grid.CurrentRowIndex = 3;
			UiDriver.Call(grid, "OnClick", EventArgs.Empty);
			// A click on a grid row is expected to close the drop-down and post the chosen row.
			Assert.IsFalse(box.DropDownForm.Visible);
			Assert.AreEqual("120000", box.Value);
			Assert.AreEqual("天津市", box.Text);
		}

		/// <summary>
		/// 打开下拉列表，用鼠标点第row行
		/// </summary>
		private static void ClickRow(UCCodeInput box, int row)
		{
			box.OpenDropDown();
			Application.DoEvents();
			DataGrid grid = (DataGrid)box.DropDownForm.Controls[0].Controls[0];
			// Aims 5 pixels inside the top-left corner of the row's first cell, in screen
			// coordinates because the click goes through the X server.
			Point p = grid.PointToScreen(grid.GetCellBounds(row, 0).Location + new Size(5, 5));
			// Waits until the drop-down has closed, the sign that the click was taken.
			UiDriver.XInput("mousemove " + p.X + " " + p.Y + " click 1", () => !box.DropDownForm.Visible);
		}

		[Test]
		public void DropDownOpenedAgainTakesAClick()
		{
			UCCodeInput box = Box();
			// Sorted by lb then bm the rows run 1010 (1A), then 110000, 110100, 120000, 130000
			// (1U), so rows 3 and 4 give 120000 and 130000.
			ClickRow(box, 3);
			Assert.AreEqual("120000", box.Value);
			ClickRow(box, 4);
			Assert.AreEqual("130000", box.Value);
			// 后显示的窗体上的控件打开同一个下拉窗体
			UCCodeInput other = new UCCodeInput();
			other.DataSource = Catalog();
			// The second box sits on a new form shown after the test form; disposing that form at
			// the end of the using disposes the box too.
			using(UiDriver.Show(other))
			{
				ClickRow(other, 3);
				Assert.AreEqual("120000", other.Value);
			}
		}

		[Test]
		public void OddLengthCategoryFindsItsRowAndAnEmptyListClosesWithPosting()
		{
			UCCodeInput box = Box();
			box.BmkFilter = "1A9";
			Type(box, "dqz");
			Assert.AreEqual("1010", box.Value);
			// 没有行的类别：下拉列表为空，单击关闭并提交
			box.BmkFilter = "9Z";
			// Mono上打开空列表时，Init里的UnSelect出错并弹出消息框：把它关掉
			EventHandler ok = delegate
			{
				foreach(Form f in Application.OpenForms)
					if(f.Modal) { f.Close(); break; }
			};
			// Attached only around OpenDropDown, so on each idle pass during the opening it closes
			// the first modal form it finds.
			Application.Idle += ok;
			box.OpenDropDown();
			Application.Idle -= ok;
			// Clicks the empty grid directly; the close must post, yet with no row chosen the
			// value stays 1010.
			UiDriver.Call(box.DropDownForm.Controls[0].Controls[0], "OnClick", EventArgs.Empty);
			Assert.IsFalse(box.DropDownForm.Visible);
			Assert.AreEqual("1010", box.Value);
		}

		[Test]
		public void F1OkSetsRow()
		{
			UCCodeInput box = Box();
			bool clicked = false;
			EventHandler idle = null;
			idle = delegate
			{
				Form f1 = Application.OpenForms["F1Form"];
				// clicked makes the handler act only once, on the first idle pass where the help
				// form is visible.
				if(f1 != null && f1.Visible && !clicked)
				{
					clicked = true;
					// 在查找框输入录入码，再点确认
					f1.Controls.Find("tbSearch", true)[0].Text = "tjs";
					((Button)f1.Controls.Find("btnOk", true)[0]).PerformClick();
				}
			};
			// The handler is removed in finally so it cannot fire in later tests; as clicked is
			// asserted true afterwards, its work is done while F1 is still being processed.
			Application.Idle += idle;
			try
			{
				Key(box, Keys.F1);
			}
			finally
			{
				Application.Idle -= idle;
			}
			Assert.IsTrue(clicked);
			Assert.AreEqual("120000", box.Value);
			Assert.AreEqual("天津市", box.Text);
		}

		/// <summary>
		/// 控件得到焦点即打开下拉网格，再在第row行的第一列打开编辑控件
		/// </summary>
		private Control OpenAndEdit(UCComplexGrid box, DataTable data, int row)
		{
			box.UCBmk = Catalog();
			box.DataSource = data;
			form.Controls.Add(box);
			box.Focus();
			Application.DoEvents();
			// The drop-down must already be open from the focus alone before the cell editor is
			// reached.
			Assert.IsTrue(box.DropDownForm.Visible);
			// Opens the editor on the given grid row in column 1; the editor is taken from the
			// first custom column.
			box.Grid.SetFocus(row, 1);
			Application.DoEvents();
			return box.Grid.CustomColumns[0].EditorControl;
		}

		private static DataTable Entries(string first)
		{
			// Three rows with only the first filled: the given code, then two empty rows for the
			// tests to fill or to be dropped.
			DataTable t = new DataTable("dm");
			t.Columns.Add("dm");
			t.Columns.Add("bz");
			t.Rows.Add(first, null);
			t.Rows.Add(null, null);
			t.Rows.Add(null, null);
			return t;
		}

		private static void Close(UCComplexGrid box)
		{
			// CloseDropDown(true) hides the form, runs OnPostChanges, then focuses the owner and
			// raises its closed event, so the box's text is complete afterwards.
			box.DropDownForm.CloseDropDown(true);
			Application.DoEvents();
			Assert.IsFalse(box.DropDownForm.Visible);
		}

		[Test]
		public void BhmJoinsEnteredCodes()
		{
			UCBhm box = new UCBhm();
			Control editor = OpenAndEdit(box, Entries("A01"), 2);
			editor.Text = "B02";
			Close(box);
			// The entered code is joined to the existing one with a comma, in row order.
			Assert.AreEqual("A01,B02", box.Text);
		}

		[Test]
		public void ButtonOpensAndClosesTheListOfAFocusedBox()
		{
			UCBhm box = new UCBhm();
			OpenAndEdit(box, Entries("A01"), 1);
			Close(box);
			Assert.IsTrue(box.Focused);
			// 窗口管理器随后把焦点还给控件：下拉网格不再打开
			UiDriver.Call(box, "OnGotFocus", EventArgs.Empty);
			Assert.IsFalse(box.DropDownForm.Visible);
			Control button = box.Controls[0];
			Point p = button.PointToScreen(new Point(button.Width / 2, button.Height / 2));
			// Waits for the button to be released and the drop-down to be open, so the second
			// click is not sent while the first is still in progress.
			UiDriver.XInput("mousemove " + p.X + " " + p.Y + " click 1", () => Control.MouseButtons == MouseButtons.None && box.DropDownForm.Visible);
			Assert.IsTrue(box.DropDownForm.Visible, "点一次打开");
			UiDriver.XInput("mousemove " + p.X + " " + p.Y + " click 1", () => Control.MouseButtons == MouseButtons.None && !box.DropDownForm.Visible);
			Assert.IsFalse(box.DropDownForm.Visible, "再点一次关上");
		}

		[Test]
		public void SecondBhmEditsItsOwnTableInTheSharedGrid()
		{
			DataTable first = Entries("A01");
			UCBhm one = new UCBhm();
			OpenAndEdit(one, first, 2).Text = "B02";
			Close(one);
			DataTable second = Entries("C03");
			UCBhm two = new UCBhm();
			OpenAndEdit(two, second, 2).Text = "M5";
			Close(two);
			Assert.AreEqual("C03,M5", two.Text);
			// Grid row 2 edits data row 1, as this check shows; the second box edits only its own
			// table, so B02 stays in the first.
			Assert.AreEqual("B02", first.Rows[1]["dm"]);
		}

		/// <summary>
		/// 建立并释放n个控件，返回它们的弱引用
		/// </summary>
		private static WeakReference[] Disposed(int n)
		{
			WeakReference[] refs = new WeakReference[n];
			for(int i = 0; i < n; i++)
			{
				// Created and disposed inside this method so no local in the test keeps a box
				// reachable; the weak references show whether anything else still holds them.
				UCComplexGrid box = new UCComplexGrid();
				box.Dispose();
				refs[i] = new WeakReference(box);
			}
			return refs;
		}

		[Test]
		public void DisposedBoxesAreNotHeldByTheSharedGrid()
		{
			WeakReference[] refs = Disposed(5);
			// Collect, run finalizers, then collect again so objects released by finalizers are
			// reclaimed too before IsAlive is read.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
			Assert.IsFalse(Array.Exists(refs, r => r.IsAlive));
		}

		[Test]
		public void TcShowsCodeColumnAndJoinsNames()
		{
			UCTc box = new UCTc();
			Control editor = OpenAndEdit(box, Entries("110000"), 2);
			// 第0列是零宽的固定列，代码列是第1列
			Assert.IsTrue(box.Grid.Cols[1].Visible);
			Assert.IsFalse(box.Grid.Cols[2].Visible);
			// The editor in a UCTc cell is a code box, so the same typing helper looks up tjs,
			// giving 120000.
			Type((UCCodeInput)editor, "tjs");
			Close(box);
			// Names, not codes, are joined: 110000 gives 北京市 and tjs gives 天津市.
			Assert.AreEqual("北京市,天津市", box.Text);
		}

		[Test]
		public void SsJoinsNamesOfEnteredCodes()
		{
			UCSs box = new UCSs();
			Control editor = OpenAndEdit(box, Entries("110000"), 2);
			Type((UCCodeInput)editor, "河北省");
			Close(box);
			Assert.AreEqual("北京市,河北省", box.Text);
		}

		[Test]
		public void ZmTakesEnteredCodeAndDropsEmptyRows()
		{
			UCZm box = new UCZm();
			DataTable data = Entries(null);
			Control editor = OpenAndEdit(box, data, 1);
			Type((UCCodeInput)editor, "dqz");
			Close(box);
			// All three rows start empty; after one code is entered and the form is closed, the
			// two untouched rows are gone.
			Assert.AreEqual(1, data.Rows.Count);
			Assert.AreEqual("1010", data.Rows[0]["dm"]);
		}

		[Test]
		public void HelperValueSearchesTheCodeAndPaintsNames()
		{
			UCCodeInput box = Box();
			UCControlEx helper = box.UCControlEx;
			// Setting the value through the helper looks the code up and shows its name.
			helper.Value = "120000";
			Assert.AreEqual("120000", box.Value);
			Assert.AreEqual("天津市", box.Text);
			Assert.AreEqual("河北省", helper.UCPaint("130000", "1U"));
			// A code with no row in the category comes back unchanged.
			Assert.AreEqual("999999", helper.UCPaint("999999", "1U"));
			// Read-only also hides the drop-down button.
			helper.UCReadOnly = true;
			Assert.IsTrue(box.ReadOnly);
			Assert.IsFalse(box.ShowDropDownButton);
		}

		[Test]
		public void BhmHelperSendsDataSourceToTheBhm()
		{
			UCBhm box = new UCBhm();
			form.Controls.Add(box);
			// The helper wraps an existing UCBhm; giving it a table writes the joined codes into
			// the box.
			new UCBhmEx(box).UCDataSource = Entries("A01");
			Assert.AreEqual("A01", box.Text);
		}
	}
}
