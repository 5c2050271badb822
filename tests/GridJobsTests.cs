// 网格控件(UCGridExt、CheckBoxGrid、F1Form)在Xvfb上的工作测试
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NUnit.Framework;

namespace ZALNENOR.Controls.Tests
{
	/// <summary>
	/// SetUp gives each test a new 600 by 400 form, and TearDown disposes it together with the
	/// grids added to its Controls. Grids are shown and pumped with DoEvents before cells are
	/// checked, because ProbeGrid records text only when a cell is actually painted.
	/// </summary>
	[TestFixture]
	public class GridJobsTests
	{
		// 记录每个单元格最终画出的文字,并能模拟鼠标点击
		private class ProbeGrid : UCGridExt
		{
			/// <summary>
			/// The key is row and column joined by a comma, e.g. 2,1 for row 2, column 1. A repaint
			/// overwrites the entry, so it holds the text drawn last.
			/// </summary>
			public Dictionary<string, string> Painted = new Dictionary<string, string>();

			protected override void OnOwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
			{
				// The base handler runs first, so e.Text is what the grid itself chose to draw,
				// such as a catalog name in place of a code.
				base.OnOwnerDrawCell(sender, e);
				Painted[e.Row + "," + e.Col] = e.Text;
			}

			/// <summary>
			/// Sends down, up and click at the centre of the cell's rectangle from GetCellRect, so
			/// no real pointer is needed.
			/// </summary>
			public void ClickAt(int row, int col)
			{
				System.Drawing.Rectangle r = GetCellRect(row, col);
				MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
				OnMouseDown(m);
				OnMouseUp(m);
				OnClick(m);
			}

			public void Key(Keys k)
			{
				OnKeyDown(new KeyEventArgs(k));
			}
		}

		private Form form;

		[SetUp]
		public void SetUp()
		{
			form = new Form();
			form.Size = new System.Drawing.Size(600, 400);
		}

		[TearDown]
		public void TearDown()
		{
			form.Dispose();
		}

		/// <summary>
		/// Three records whose xb column holds codes 1 and 2, which Codes resolves. AcceptChanges
		/// makes the rows Unchanged, so a later delete marks a row Deleted instead of removing it.
		/// </summary>
		private static DataTable People()
		{
			DataTable t = new DataTable("people");
			t.Columns.Add("name", typeof(string));
			t.Columns.Add("xb", typeof(string));
			t.Rows.Add("张三", "1");
			t.Rows.Add("李四", "2");
			t.Rows.Add("王五", "1");
			t.AcceptChanges();
			return t;
		}

		/// <summary>
		/// A catalog keyed on lb and bm. Category xb maps code 1 and code 2 to names, with lrm
		/// holding entry letters.
		/// </summary>
		private static DataTable Codes()
		{
			DataTable t = new DataTable("bmk");
			t.Columns.Add("lb", typeof(string));
			t.Columns.Add("bm", typeof(string));
			t.Columns.Add("mc", typeof(string));
			t.Columns.Add("lrm", typeof(string));
			t.PrimaryKey = new DataColumn[] { t.Columns["lb"], t.Columns["bm"] };
			t.Rows.Add("xb", "1", "男", "n");
			t.Rows.Add("xb", "2", "女", "v");
			return t;
		}

		/// <summary>
		/// Editor and filter are set after DataSource, on CustomColumns index 1. In the name tests
		/// below, index 0 edits grid column 1, so index 1 is xb in grid column 2.
		/// </summary>
		private ProbeGrid ShowGrid(DataTable data)
		{
			ProbeGrid g = new ProbeGrid();
			g.Dock = DockStyle.Fill;
			form.Controls.Add(g);
			form.Show();
			g.UCBmk = Codes();
			g.DataSource = data;
			g.CustomColumns[1].EditorControl = new UCCodeInput();
			g.CustomColumns[1].ColumnFilter = "xb";
			g.Refresh();
			Application.DoEvents();
			return g;
		}

		[Test]
		public void BoundGridShowsOneRowPerRecordWithCaptions()
		{
			ProbeGrid g = ShowGrid(People());
			// One fixed header row plus three data rows. Column 0 is the fixed column, so data
			// starts at column 1.
			Assert.AreEqual(g.Rows.Fixed + 3, g.Rows.Count);
			Assert.AreEqual("name", g.Painted["0,1"]);
			Assert.AreEqual("李四", g.Painted["2,1"]);
			// The fixed column paints the row number, so row 3 shows 3.
			Assert.AreEqual("3", g.Painted["3,0"], "固定列画行号");
		}

		[Test]
		public void CodeColumnIsPaintedAsItsCatalogName()
		{
			ProbeGrid g = ShowGrid(People());
			// Grid column 2 is xb, where codes 1 and 2 are painted as their catalog names while
			// the cell value stays the code.
			Assert.AreEqual("男", g.Painted["1,2"]);
			Assert.AreEqual("女", g.Painted["2,2"]);
			Assert.AreEqual("1", g[1, "xb"], "单元格本身仍是编码");
		}

		[Test]
		public void CatalogWithoutKeyPaintsCodesWithoutMessageBoxes()
		{
			// With the catalog's primary key removed, the code must still be painted as the raw
			// code, and no modal form may appear.
			ProbeGrid g = ShowGrid(People());
			((DataTable)g.UCBmk).PrimaryKey = null;
			int boxes = 0;
			// Idle is raised while a message loop waits. This handler counts the first modal form
			// open and closes it, so a box shown during painting is counted instead of blocking
			// the test.
			EventHandler close = delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f.Modal) { boxes++; f.Close(); break; }
			};
			Application.Idle += close;
			g.Refresh();
			Application.Idle -= close;
			Assert.AreEqual(0, boxes, "画格子时不弹消息框");
			Assert.AreEqual("1", g.Painted["1,2"]);
		}

		[Test]
		public void EditorControlWritesItsValueBackToTheRecord()
		{
			DataTable t = People();
			ProbeGrid g = ShowGrid(t);
			// Row 2, column 1 is the second record's name. The name column's editor must sit at
			// that cell's left edge and carry its text.
			g.ClickAt(2, 1);
			Application.DoEvents();
			Control editor = g.CustomColumns[0].EditorControl;
			Assert.IsTrue(editor.Visible, "编辑控件显示在单元格上");
			Assert.AreEqual(g.GetCellRect(2, 1).X, editor.Left);
			Assert.AreEqual("李四", editor.Text);
			editor.Text = "赵六";
			// Clicking another cell ends the edit and writes the new text into DataTable row 1.
			// Row 2 is checked to stay unchanged.
			g.ClickAt(3, 1);
			Application.DoEvents();
			Assert.AreEqual("赵六", t.Rows[1]["name"]);
			Assert.AreEqual("王五", t.Rows[2]["name"]);
			// 只读网格的编辑控件也只读
			g.UCControlEx.UCReadOnly = true;
			g.ClickAt(1, 1);
			Assert.IsTrue(((TextBox)editor).ReadOnly);
		}

		[Test]
		public void KeysMoveTheCellAndTheRecordPosition()
		{
			DataTable t = People();
			ProbeGrid g = ShowGrid(t);
			// Each triple is grid row, grid column and binding position, the position being the
			// grid row minus the one fixed row. Down from 1,2 gives 2,2 with position 1. Enter on
			// the last column, 2, wraps to row 3, column 1, position 2.
			g.ClickAt(1, 2);
			g.Key(Keys.Down);
			Assert.AreEqual(new int[] { 2, 2, 1 }, new int[] { g.Row, g.Col, form.BindingContext[t].Position });
			g.Key(Keys.Enter);
			Assert.AreEqual(new int[] { 3, 1, 2 }, new int[] { g.Row, g.Col, form.BindingContext[t].Position }, "回车在末列换到下一行首列");
			g.Key(Keys.Up);
			Assert.AreEqual(1, form.BindingContext[t].Position);
		}

		[Test]
		public void KeysTypedStraightIntoACellGoToTheColumnsEditor()
		{
			DataTable t = People();
			// A plain UCGridBase with an extra catalog row, code 9 with entry letters wsm.
			UCGridBase g = new UCGridBase();
			g.Dock = DockStyle.Fill;
			form.Controls.Add(g);
			form.Show();
			DataTable codes = Codes();
			codes.Rows.Add("xb", "9", "未说明", "wsm");
			g.UCBmk = codes;
			g.DataSource = t;
			g.CustomColumns[1].EditorControl = new UCCodeInput();
			g.CustomColumns[1].ColumnFilter = "xb";
			g.Focus();
			g.Select(2, 2);
			// 不点单元格，直接键入"未说明"的录入码再回车
			System.Drawing.Point p = g.PointToScreen(new System.Drawing.Point(5, 5));
			UiDriver.XInput("mousemove " + p.X + " " + p.Y + " key w s Return", () => "9".Equals(t.Rows[1]["xb"]));
			Assert.AreEqual("9", t.Rows[1]["xb"]);
		}

		[Test]
		public void DeleteRemovesTheSelectedRecord()
		{
			DataTable t = People();
			ProbeGrid g = ShowGrid(t);
			g.Select(2, 1);
			// Deleting grid row 2 marks DataTable row 1 Deleted. The grid drops to two records,
			// and the third record moves up to grid row 2.
			g.Delete();
			Assert.AreEqual(DataRowState.Deleted, t.Rows[1].RowState);
			Assert.AreEqual(g.Rows.Fixed + 2, g.Rows.Count);
			Assert.AreEqual("王五", g[2, "name"]);
		}

		[Test]
		public void UCGridDeleteKeyRemovesRowsDownToNone()
		{
			// Three Delete presses on three rows must end with a count of 1, so at least one
			// press, the one on the emptied grid, removes nothing and must not fail.
			UCGrid g = new UCGrid();
			g.AllowDelete = true;
			form.Controls.Add(g);
			form.Show();
			g.Rows.Count = 3;
			g.Select(2, 1);
			// 删末行、唯一行，再在空网格上按删除键
			for (int i = 0; i < 3; i++)
				UiDriver.Key(g, Keys.Delete);
			Assert.AreEqual(1, g.Rows.Count);
		}

		[Test]
		public void HeaderClickSortsTheBoundView()
		{
			DataTable t = People();
			ProbeGrid g = ShowGrid(t);
			// Clicking header row 0 over xb sorts ascending, which puts code 2 last; a second
			// click reverses it.
			g.ClickAt(0, 2);
			Assert.AreEqual("2", g[3, "xb"]);
			g.ClickAt(0, 2);
			Assert.AreEqual("2", g[1, "xb"], "再点一次倒序");
		}

		private UCGridBase TempGrid(UCGridBase g)
		{
			// TempGrid is a private method on UCGridBase, reached by reflection. Saving and
			// printing act on the grid it returns, not on g.
			MethodInfo m = typeof(UCGridBase).GetMethod("TempGrid", BindingFlags.NonPublic | BindingFlags.Instance);
			return (UCGridBase)m.Invoke(g, null);
		}

		[Test]
		public void SavedTextHasCaptionsAndRowsWithCodesAsNames()
		{
			ProbeGrid g = ShowGrid(People());
			// The Caption set on xb becomes the saved header. Rows hold names instead of codes,
			// and the fixed row-number column is left out.
			g.Cols["xb"].Caption = "性别";
			// GetTempFileName creates the file. It is deleted after reading and before the
			// assertion, so a failed assert does not leave it behind.
			string file = Path.GetTempFileName();
			TempGrid(g).SaveGrid(file, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, true, Encoding.Unicode);
			string[] lines = File.ReadAllLines(file, Encoding.Unicode);
			File.Delete(file);
			Assert.AreEqual(new string[] { "name\t性别", "张三\t男", "李四\t女", "王五\t男" }, lines);
		}

		[Test]
		public void SavedTextOfAViewSortedByACodeColumnHasEachRecordOnce()
		{
			ProbeGrid g = ShowGrid(People());
			// A separately built table, bound through a DataView sorted by xb, needs its editor
			// and filter set again after rebinding. Each record must appear once, in the view's
			// order.
			DataView dv = new DataView(People(), "", "xb", DataViewRowState.CurrentRows);
			g.DataSource = dv;
			g.CustomColumns[1].EditorControl = new UCCodeInput();
			g.CustomColumns[1].ColumnFilter = "xb";
			string file = Path.GetTempFileName();
			TempGrid(g).SaveGrid(file, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, true, Encoding.Unicode);
			string[] lines = File.ReadAllLines(file, Encoding.Unicode);
			File.Delete(file);
			Assert.AreEqual(new string[] { "name\txb", "张三\t男", "王五\t男", "李四\t女" }, lines);
		}

		[Test]
		public void HiddenColumnsAreLeftOutOfTheSavedText()
		{
			ProbeGrid g = ShowGrid(People());
			// A column with zero width and a column with Visible false are both left out, so only
			// xb remains.
			g.Cols[0].Width = 0;
			g.Cols["name"].Visible = false;
			string file = Path.GetTempFileName();
			TempGrid(g).SaveGrid(file, C1.Win.C1FlexGrid.FileFormatEnum.TextTab, true, Encoding.Unicode);
			string[] lines = File.ReadAllLines(file, Encoding.Unicode);
			File.Delete(file);
			Assert.AreEqual(new string[] { "xb", "男", "女", "男" }, lines);
		}

		[Test]
		public void PrintDocumentPrintsEveryRowOnPages()
		{
			DataTable t = People();
			// 100 more rows make 103 records, more than one page.
			for (int i = 0; i < 100; i++)
			{
				t.Rows.Add("人" + i, "2");
			}
			ProbeGrid g = ShowGrid(t);
			PrintDocument pd = TempGrid(g).PrintParameters.PrintDocument;
			// 没有打印机:像PrintController那样逐页调用,每页画到位图上
			BindingFlags nonPublic = BindingFlags.NonPublic | BindingFlags.Instance;
			typeof(PrintDocument).GetMethod("OnBeginPrint", nonPublic).Invoke(pd, new object[] { new PrintEventArgs() });
			List<System.Drawing.Bitmap> pages = new List<System.Drawing.Bitmap>();
			PrintPageEventArgs e;
			// Each page is drawn on an 850 by 1100 bitmap with a 50-pixel margin. The loop stops
			// at 20 pages in case HasMorePages never turns false, which the Less assertion then
			// reports.
			do
			{
				System.Drawing.Bitmap page = new System.Drawing.Bitmap(850, 1100);
				System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(page);
				gr.Clear(System.Drawing.Color.White);
				e = new PrintPageEventArgs(gr, new System.Drawing.Rectangle(50, 50, 750, 1000), new System.Drawing.Rectangle(0, 0, 850, 1100), null);
				typeof(PrintDocument).GetMethod("OnPrintPage", nonPublic).Invoke(pd, new object[] { e });
				gr.Dispose();
				pages.Add(page);
			}
			while (e.HasMorePages && pages.Count < 20);
			Assert.Greater(pages.Count, 1, "一页放不下103行");
			Assert.Less(pages.Count, 20);
			// More than 50 dark pixels on the last page shows that text reached it, not just an
			// empty frame.
			Assert.Greater(UiDriver.DarkPixels(pages[pages.Count - 1]), 50, "最后一页也画了文字");
		}

		[Test]
		public void CxGridNameEditorClickReportsTheClickedRecord()
		{
			DataTable t = new DataTable("ry");
			t.Columns.Add("bh");
			t.Columns.Add("xm");
			t.Rows.Add("K-0501", "刘备");
			t.Rows.Add("K-0502", "庞统");
			// The editor for grid column 2 is a text box named xm. AfterClicked passes the bh of
			// the record behind a click on that editor.
			UCCXGrid g = new UCCXGrid();
			form.Controls.Add(g);
			form.Show();
			g.DataSource = t;
			UCTextBox xm = new UCTextBox();
			xm.Name = "xm";
			g.CustomColumns[1].EditorControl = xm;
			string bh = null;
			g.AfterClicked += delegate(string s) { bh = s; };
			// SetFocus to grid row 2 puts the editor on the second record, so its click must
			// report that record's bh.
			g.SetFocus(2, 2);
			UiDriver.Call(xm, "OnClick", EventArgs.Empty);
			Assert.AreEqual("K-0502", bh);
		}

		[Test]
		public void CxGridRightClickCopiesTheCellsColumnAndNothingOutsideColumns()
		{
			UCCXGrid g = new UCCXGrid();
			// With ExtendLastCol off, space is left right of the last column, and the second
			// right-click at ClientSize.Width - 5 lands there.
			g.ExtendLastCol = false;
			g.Dock = DockStyle.Fill;
			form.Controls.Add(g);
			form.Show();
			g.DataSource = People();
			System.Drawing.Rectangle r = g.GetCellRect(2, 1);
			// A right-click on row 2, column 1 titles the first menu item with the column name,
			// and clicking that item copies the cell.
			UiDriver.Call(g, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, r.X + 5, r.Y + 5, 0));
			Assert.AreEqual("复制[name]", g.ContextMenu.MenuItems[0].Text);
			g.ContextMenu.MenuItems[0].PerformClick();
			Assert.AreEqual("李四", Clipboard.GetText());
			// 列外(无列)右击、复制、单击都不出错，也不复制
			UiDriver.Call(g, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, g.ClientSize.Width - 5, r.Y + 5, 0));
			g.ContextMenu.MenuItems[0].PerformClick();
			UiDriver.Call(g, "OnClick", EventArgs.Empty);
			Assert.AreEqual("李四", Clipboard.GetText());
		}

		[Test]
		public void CheckBoxGridShowsRowsAndChecksThem()
		{
			CheckBoxGrid g = new CheckBoxGrid();
			form.Controls.Add(g);
			form.Show();
			g.DataSource = People();
			Assert.AreEqual(g.Rows.Fixed + 3, g.Rows.Count);
			Assert.AreEqual("王五", g[3, "name"]);
			// The check column's name is a single space. CheckedAll followed by CheckedRow(2,
			// false) gives true, false, true.
			g.CheckedAll(true);
			g.CheckedRow(2, false);
			Assert.AreEqual(new object[] { true, false, true }, new object[] { g[1, " "], g[2, " "], g[3, " "] });
		}

		[Test]
		public void F1FormShowsItsRows()
		{
			F1Form f = new F1Form();
			// Grid is a private field read by reflection. Everything is read inside Shown, which
			// then sets DialogResult to Cancel, and the values are checked after Show returns and
			// the form is disposed.
			C1.Win.C1FlexGrid.C1FlexGrid grid = (C1.Win.C1FlexGrid.C1FlexGrid)typeof(F1Form)
				.GetField("Grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
			int rows = -1;
			object first = null;
			bool mcVisible = false;
			int found = -1, literal = -1;
			f.Shown += delegate
			{
				rows = grid.Rows.Count;
				first = grid[1, "mc"];
				mcVisible = grid.Cols["mc"].Visible && !grid.Cols["lb"].Visible;
				f.DialogResult = DialogResult.Cancel;
				// 给出的是DataTable时查找框也筛选网格；星号按字面查找，不当通配符
				TextBox search = UiDriver.Find<TextBox>(f, "tbSearch");
				// Only one row has lrm v, so searching v leaves one row. v* leaves none, because
				// the asterisk is matched literally.
				search.Text = "v";
				found = grid.Rows.Count;
				search.Text = "v*";
				literal = grid.Rows.Count;
			};
			f.Show(Codes());
			f.Dispose();
			Assert.AreEqual(grid.Rows.Fixed + 2, rows);
			Assert.AreEqual("男", first);
			Assert.IsTrue(mcVisible);
			Assert.AreEqual(grid.Rows.Fixed + 1, found);
			Assert.AreEqual(grid.Rows.Fixed, literal);
		}

		[Test]
		public void F1FormDownKeysMoveTheListAfterTyping()
		{
			DataTable t = Codes();
			// Three more rows whose entry letters start with w give three matches for w.
			t.Rows.Add("xb", "3", "未说明", "wsm");
			t.Rows.Add("xb", "4", "未婚", "wh");
			t.Rows.Add("xb", "5", "未知", "wz");
			F1Form f = new F1Form();
			C1.Win.C1FlexGrid.C1FlexGrid grid = (C1.Win.C1FlexGrid.C1FlexGrid)typeof(F1Form)
				.GetField("Grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
			int row = -1;
			UiDriver.WhenShown<F1Form>(delegate
			{
				// 输入"w"筛出三行；查找框的下移键经SendKeys送给网格，Xvfb上没有活动窗口，直接按在网格上
				UiDriver.Find<TextBox>(f, "tbSearch").Text = "w";
				// Two Down keys from the first filtered row reach grid row 3, the third match,
				// code 5, which OK returns as CurrentValue.
				UiDriver.Key(grid, Keys.Down);
				UiDriver.Key(grid, Keys.Down);
				row = grid.Row;
				UiDriver.Find<Button>(f, "btnOk").PerformClick();
			});
			Assert.AreEqual(DialogResult.OK, f.Show(t.DefaultView));
			f.Dispose();
			Assert.AreEqual(3, row);
			Assert.AreEqual("5", f.CurrentValue);
		}
	}
}
