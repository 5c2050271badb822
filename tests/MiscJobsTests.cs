// 其余工作的测试：列过滤、键值集合、数据绑定、下拉列表、包装控件、关于对话框、文字尺寸和设计器动词
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using ZALNENOR.Controls;

namespace ZALNENOR.Controls.Tests
{
	/// <summary>
	/// Tests for assorted controls and helpers; the shared form and the generic Add helper come
	/// from the FormTests base, and UiDriver supplies dialog hooks, control lookup by name and
	/// pixel counting.
	/// </summary>
	[TestFixture]
	public class MiscJobsTests : FormTests
	{
		/// <summary>
		/// Exposes the protected OnDrawItem so a test can render one item into any Graphics without
		/// waiting for a real owner-draw paint.
		/// </summary>
		class ComboProbe : UCComboBox
		{
			public void Draw(Graphics g, int index, Rectangle r)
			{
				// Uses the control's own Font, the given bounds and DrawItemState.None; passing
				// index -1 asks for a draw with no item.
				OnDrawItem(new DrawItemEventArgs(g, Font, r, index, DrawItemState.None));
			}
		}

		// 设计时的最小站点
		class DesignSite : System.ComponentModel.ISite
		{
			public System.ComponentModel.IComponent Component { get; set; }
			public System.ComponentModel.IContainer Container { get { return null; } }
			/// <summary>
			/// Component.DesignMode reads this flag from its site, so a sited control reports being
			/// in design mode.
			/// </summary>
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			/// <summary>
			/// Returns null for every service type, so designer code sees no host, selection or
			/// change services.
			/// </summary>
			public object GetService(Type t) { return null; }
		}

		/// <summary>
		/// Builds three rows under the columns bm, the given name, lrm and lb, in that order, so
		/// each test can choose what the second column is called.
		/// </summary>
		static DataTable Catalog(string mc)
		{
			DataTable t = new DataTable("catalog");
			foreach(string c in new string[] { "bm", mc, "lrm", "lb" }) t.Columns.Add(c);
			t.Rows.Add("01", "北京", "bj", "1c");
			t.Rows.Add("02", "上海", "sh", "1c");
			t.Rows.Add("03", "广州", "gz", "1c");
			return t;
		}

		/// <summary>
		/// Searches the whole control tree and clicks every button whose text matches, not just the
		/// first; any control that is not a matching button is searched in turn.
		/// </summary>
		static void ClickButton(Control parent, string text)
		{
			foreach(Control c in parent.Controls)
			{
				if(c is Button && c.Text == text) ((Button)c).PerformClick();
				else ClickButton(c, text);
			}
		}

		[Test]
		public void ColumnFilterSplitsCategoriesFromTheExpression()
		{
			Column col = new Column();
			// The part before '|' is read back as the category filter and the part after it as the
			// dynamic expression.
			col.ColumnFilter = "0102|bm > '01'";
			Assert.AreEqual("0102", col.ColumnFilter);
			Assert.AreEqual("bm > '01'", col.ColumnDynamicFilter);
			// A value without '|' replaces only the categories and leaves the earlier dynamic
			// expression in place.
			col.ColumnFilter = "03";
			Assert.AreEqual("03", col.ColumnFilter);
			Assert.AreEqual("bm > '01'", col.ColumnDynamicFilter);
			col.ColumnDynamicFilter = "";
			// An empty dynamic filter reads back as the always-true expression "1=1".
			Assert.AreEqual("1=1", col.ColumnDynamicFilter);
		}

		[Test]
		public void NameObjectCollectionAndItsSynchronizedWrapperShareEntries()
		{
			NameObjectCollection c = new NameObjectCollection();
			c.Add("a", 1);
			c.Add("b", 2);
			c["c"] = 3;
			// Assigning to an existing key overwrites its value without moving it, so after "b" is
			// removed the keys are a, c.
			c["a"] = 10;
			c.Remove("b");
			Assert.AreEqual(new string[] { "a", "c" }, c.Keys);
			Assert.AreEqual(10, c[0]);
			// A missing key yields null rather than throwing.
			Assert.IsNull(c["zz"]);
			NameObjectCollection s = NameObjectCollection.Synchronized(c);
			// Wrapping a wrapper returns that same wrapper, and its SyncRoot is the original
			// collection.
			Assert.AreSame(s, NameObjectCollection.Synchronized(s));
			Assert.AreSame(c, s.SyncRoot);
			s.Add("d", 4);
			s[0] = 11;
			// Writes made through the wrapper land in the original: index 0 becomes 11, "c" keeps
			// 3 and "d" is appended with 4.
			Assert.AreEqual(new object[] { 11, 3, 4 }, c.Values);
			Assert.AreEqual(3, s.Count);
			Assert.AreEqual("d", s.GetKeyByIndex(2));
			// 包装器的枚举和复制也是原集合的键
			string keys = "";
			foreach(string k in s) keys += k;
			Assert.AreEqual("acd", keys);
			string[] copied = new string[3];
			((ICollection)s).CopyTo(copied, 0);
			Assert.AreEqual(c.Keys, copied);
			Assert.Throws<ArgumentNullException>(delegate { NameObjectCollection.Synchronized(null); });
		}

		[Test]
		public void RemovingABindingFromTheCollectionReleasesIt()
		{
			UCTextBox tb = Add(new UCTextBox());
			DataTable t = Catalog("mc");
			tb.UCControlEx.UCDataBindings("Value", t, "mc");
			DataBindingCollection bindings = tb.UCControlEx.DataBindingInfo;
			Assert.AreSame(bindings[0], bindings["Value"]);
			bindings.Remove(bindings["Value"]);
			Assert.AreEqual(0, bindings.Count);
			// Moving the list to row 2 ("广州") leaves the text at the first row's "北京", which shows
			// the removed binding no longer pushes values.
			form.BindingContext[t].Position = 2;
			Assert.AreEqual("北京", tb.Text);
		}

		[Test]
		public void DropDownListsOnlyTheOwnersNameColumn()
		{
			UCCodeInput ci = Add(new UCCodeInput());
			// McName names the column shown in the drop-down, matching the second column of the
			// catalog.
			ci.McName = "name";
			ci.DataSource = Catalog("name");
			ci.DropDownForm = new ZALNENOR.Controls.DropDownForm();
			try
			{
				ci.OpenDropDown();
				Application.DoEvents();
				UCDataGrid grid = (UCDataGrid)ci.DropDownForm.Controls[0].Controls[0];
				Assert.AreEqual(1, grid.TableStyles[0].GridColumnStyles.Count);
				Assert.AreEqual("name", grid.TableStyles[0].GridColumnStyles[0].MappingName);
				// With three catalog rows the expected height is 18 * 3 + 2 = 56.
				Assert.AreEqual(18 * 3 + 2, ci.DropDownForm.Height);
			}
			finally
			{
				// Disposed in finally so an assertion failure does not leave the drop-down form
				// open.
				ci.DropDownForm.Dispose();
			}
		}

		[Test]
		public void ComboBoxDrawsItemTextOnlyForARealItem()
		{
			ComboProbe cb = Add(new ComboProbe());
			cb.Items.Add("甲乙丙");
			using(Bitmap bmp = new Bitmap(80, 20))
			using(Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				// Index -1 must leave the white bitmap without dark pixels; index 0 then has to
				// draw the item text.
				cb.Draw(g, -1, new Rectangle(0, 0, 80, 20));
				Assert.AreEqual(0, UiDriver.DarkPixels(bmp));
				cb.Draw(g, 0, new Rectangle(0, 0, 80, 20));
				Assert.Greater(UiDriver.DarkPixels(bmp), 0);
			}
		}

		[Test]
		public void ColorDialogReturnsTheChosenColor()
		{
			using(UCColorDialog dlg = new UCColorDialog())
			{
				dlg.Color = Color.Red;
				// Registered before ShowDialog, because the modal call blocks until the hook
				// clicks OK.
				UiDriver.WhenShown<Form>(delegate(Form f) { ClickButton(f, "OK"); });
				Assert.AreEqual(DialogResult.OK, dlg.ShowDialog(form));
				Assert.AreEqual(Color.Red.ToArgb(), dlg.Color.ToArgb());
			}
		}

		[Test]
		public void ContextMenuPopsUpOverItsControlAndRunsAnItem()
		{
			UCContextMenu menu = new UCContextMenu();
			string clicked = null;
			menu.MenuItems.Add("复制", delegate { clicked = "复制"; });
			bool popped = false;
			menu.Popup += delegate { popped = true; };
			form.ContextMenu = menu;
			// 菜单弹出时Mono不处理计时器，只处理BeginInvoke：由另一线程投递“在菜单外单击窗体”
			System.Threading.Thread clicker = new System.Threading.Thread(delegate()
			{
				System.Threading.Thread.Sleep(300);
				form.BeginInvoke((MethodInvoker)delegate
				{
					// 0x0201 is the Windows left-button-down message; lParam packs y = 400 in the
					// high word and x = 600 in the low word, a point outside the menu.
					object[] args = { Message.Create(form.Handle, 0x0201, (IntPtr)1, (IntPtr)((400 << 16) | 600)) };
					typeof(Form).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
				});
			});
			clicker.Start();
			menu.Show(form, new Point(10, 10));
			// Waits for the clicker thread to end before the menu item is clicked and the results
			// are checked.
			clicker.Join();
			menu.MenuItems[0].PerformClick();
			Assert.IsTrue(popped);
			Assert.AreSame(form, menu.SourceControl);
			Assert.AreEqual("复制", clicked);
		}

		[Test]
		public void FilterControlOffersSixComparisonsTwoConnectorsAndATypedValue()
		{
			FilterControl fc = Add(new FilterControl());
			ComboBox op = UiDriver.Find<ComboBox>(fc, "cbOperation");
			ComboBox logic = UiDriver.Find<ComboBox>(fc, "cbLogic");
			ComboBox value = UiDriver.Find<ComboBox>(fc, "cbValue");
			Assert.AreEqual(6, op.Items.Count);
			Assert.AreEqual(2, logic.Items.Count);
			op.SelectedIndex = 3;
			// Index 3 of the six comparisons is "大于或等于".
			Assert.AreEqual("大于或等于", op.Text);
			value.Text = "18";
			Assert.AreEqual("18", value.Text);
			// DropDownList limits the connector to the two listed items, with no free text.
			Assert.AreEqual(ComboBoxStyle.DropDownList, logic.DropDownStyle);
		}

		[Test]
		public void AboutDialogEditorShowsVersionAndDescriptionAndCloses()
		{
			string ver = null, info = null;
			UiDriver.WhenShown<AboutDialog>(delegate(AboutDialog f)
			{
				ver = f.lbVer.Text;
				info = f.lbinfo.Text;
				((Button)f.CancelButton).PerformClick();
			});
			AboutDialogEditor editor = new AboutDialogEditor();
			// EditValue takes the version and description from the list, shows them with their
			// label prefixes and returns null.
			Assert.IsNull(editor.EditValue(null, null, new ArrayList(new object[] { "2.1", "网格控件" })));
			Assert.AreEqual("当前版本：2.1", ver);
			Assert.AreEqual("描述：网格控件", info);
			// 没有值时标签留空
			UiDriver.WhenShown<AboutDialog>(delegate(AboutDialog f)
			{
				ver = f.lbVer.Text;
				((Button)f.CancelButton).PerformClick();
			});
			// With no value the version label is left as an empty string.
			Assert.IsNull(editor.EditValue(null, null, null));
			Assert.AreEqual("", ver);
		}

		[Test]
		public void TextSizeGrowsWithTheTextAndIsEmptyForNoText()
		{
			using(Graphics g = form.CreateGraphics())
			{
				Size big = new Size(1000, 100);
				Size one = TextUtil.GetTextSize(g, "字", form.Font, big);
				Size four = TextUtil.GetTextSize(g, "字字字字", form.Font, big);
				Assert.Greater(one.Width, 0);
				// Four characters must be wider than twice one, a loose bound that allows for font
				// spacing.
				Assert.Greater(four.Width, one.Width * 2);
				Assert.AreEqual(Size.Empty, TextUtil.GetTextSize(g, "", form.Font, big));
			}
		}

		[Test]
		public void GridDesignerVerbsOpenAndCloseTheirDialogs()
		{
			UCGrid grid = Add(new UCGrid());
			grid.DataSource = Catalog("mc");
			// Siting the grid puts it in design mode before the designer is initialized.
			grid.Site = new DesignSite { Component = grid, Name = "grid" };
			using(GardeliaControlDesigner designer = new GardeliaControlDesigner())
			{
				designer.Initialize(grid);
				DesignerVerbCollection verbs = designer.Verbs;
				// Reading Verbs a second time gives the same count, so verbs are not added again
				// on each read.
				Assert.AreEqual(verbs.Count, designer.Verbs.Count);
				bool about = false;
				UiDriver.WhenShown<AboutDialog>(delegate(AboutDialog f) { about = true; ((Button)f.CancelButton).PerformClick(); });
				Verb(verbs, "关于UCGrid").Invoke();
				Assert.IsTrue(about);
				CustomPropertyDesigner opened = null;
				object shown = null;
				UiDriver.WhenShown<CustomPropertyDesigner>(delegate(CustomPropertyDesigner f)
				{
					opened = f;
					shown = UiDriver.Find<PropertyGrid>(f, "pgColumns").SelectedObject;
					((Button)f.AcceptButton).PerformClick();
				});
				Verb(verbs, "UCGrid属性设计器").Invoke();
				// Clicking AcceptButton closes the designer, and the property grid must have shown
				// the grid's own CustomColumns.
				Assert.IsFalse(opened.Visible);
				Assert.AreSame(grid.CustomColumns, shown);
				// One custom column for each of the four catalog columns.
				Assert.AreEqual(4, grid.CustomColumns.Count);
			}
		}

		[Test]
		public void GridPropertyDesignerLabelsEachColumnWithItsName()
		{
			UCGrid grid = Add(new UCGrid());
			grid.DataSource = Catalog("mc");
			using(CustomPropertyDesigner f = new CustomPropertyDesigner(grid))
			{
				f.Show();
				Application.DoEvents();
				GridItem item = UiDriver.Find<PropertyGrid>(f, "pgColumns").SelectedGridItem;
				while(item.Parent != null) item = item.Parent;
				string labels = "";
				foreach(GridItem c in item.GridItems[0].GridItems) labels += c.Label + ";";
				// PropertyGrid sorts labels alphabetically, so they come out as bm, lb, lrm, mc
				// rather than in the table's column order.
				Assert.AreEqual("bm;lb;lrm;mc;", labels);
			}
		}

		/// <summary>
		/// Returns the first verb whose text matches exactly, or null, in which case the caller's
		/// Invoke throws and the test fails.
		/// </summary>
		static DesignerVerb Verb(DesignerVerbCollection verbs, string text)
		{
			foreach(DesignerVerb v in verbs)
				if(v.Text == text) return v;
			return null;
		}
	}
}
