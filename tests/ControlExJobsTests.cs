// 扩展控件(UCControlEx)的各项工作：值、颜色、按键事件、数据绑定，以及几个组合控件
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace ZALNENOR.Controls.Tests
{
	/// <summary>
	/// 测试用的小工具：把控件放在显示出来的窗体上，调用受保护的On*方法
	/// </summary>
	internal static class UiDriver
	{
		/// <summary>
		/// Puts the controls on a new form, shows it and pumps messages; callers dispose the
		/// returned form, which disposes the controls with it.
		/// </summary>
		public static Form Show(params Control[] controls)
		{
			Form f = new Form();
			f.Controls.AddRange(controls);
			f.Show();
			Application.DoEvents();
			return f;
		}

		/// <summary>按名称和参数个数调用(受保护的)实例方法，返回其结果</summary>
		public static object Call(object target, string name, params object[] args)
		{
			// Walks from the runtime type up through each base type, asking only for methods
			// declared on that type, so an override is found before the method it overrides.
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A match needs only the name and the argument count; among overloads with the
					// same count, the first one reflection returns is called.
					if (m.Name == name && m.GetParameters().Length == args.Length)
					{
						// Invoke returns the method's result, boxed for value types such as
						// ProcessCmdKey's bool; an exception from the method arrives wrapped in
						// TargetInvocationException.
						object r = m.Invoke(target, args);
						Application.DoEvents();
						return r;
					}
				}
			}
			// Reached when no type in the chain declares a method with this name and argument
			// count.
			throw new MissingMethodException(target.GetType().Name, name);
		}

		public static void Key(Control c, Keys k)
		{
			Call(c, "OnKeyDown", new KeyEventArgs(k));
		}

		/// <summary>按下字符键，返回控件是否吃掉了它</summary>
		public static bool Press(Control c, char ch)
		{
			KeyPressEventArgs e = new KeyPressEventArgs(ch);
			Call(c, "OnKeyPress", e);
			// The control marks the key as eaten by setting Handled on these same arguments, which
			// are read back after the call.
			return e.Handled;
		}

		public static bool CmdKey(Control c, Keys k)
		{
			// The params array makes this a two-argument call matching ProcessCmdKey(ref Message,
			// Keys); the result says whether the control consumed the key.
			return (bool)Call(c, "ProcessCmdKey", new Message(), k);
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all descendants; a name that is not found makes the index throw.
			return (T)parent.Controls.Find(name, true)[0];
		}

		/// <summary>模态窗体回调中的错误，由测试的TearDown报告</summary>
		public static Exception CallbackError;

		/// <summary>在模态窗体出现后对它操作</summary>
		public static void WhenShown<T>(Action<T> act) where T : Form
		{
			// A Windows Forms timer ticks on the UI thread, also inside a modal form's message
			// loop, so it can reach a form opened by the code under test; it polls every 50 ms
			// until a visible modal form of type T appears.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach(Form f in Application.OpenForms)
				{
					if(f is T && f.Visible && f.Modal)
					{
						// Stopped and disposed before the callback, so it acts on one form only.
						timer.Stop();
						timer.Dispose();
						// 回调出错时关闭窗体，免得模态循环挂起
						try { act((T)f); }
						catch(Exception ex) { CallbackError = ex; f.Close(); }
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>位图中暗点的个数，用来判断画上了文字</summary>
		public static int DarkPixels(Bitmap bmp)
		{
			// Counts pixels whose HSL brightness is below 0.5: black at 0 counts, white at 1 does
			// not.
			int n = 0;
			for(int x = 0; x < bmp.Width; x++)
				for(int y = 0; y < bmp.Height; y++)
					if(bmp.GetPixel(x, y).GetBrightness() < 0.5f) n++;
			return n;
		}

		/// <summary>用xdotool经X送入真实的鼠标和按键，再处理窗体消息直到done成立(至多3秒)；
		/// 之后把鼠标移到屏幕角上，免得后面的测试在鼠标下显示控件</summary>
		public static void XInput(string args, Func<bool> done)
		{
			// UseShellExecute false runs the tool directly; WaitForExit makes sure the input has
			// been sent before messages are pumped.
			Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }).WaitForExit();
			// Pumps messages every 10 ms until done is true or three seconds pass; the outcome is
			// not checked here, so callers assert it themselves.
			for(DateTime end = DateTime.Now.AddSeconds(3); !done() && DateTime.Now < end; System.Threading.Thread.Sleep(10))
				Application.DoEvents();
			Process.Start(new ProcessStartInfo("xdotool", "mousemove 1279 1023") { UseShellExecute = false }).WaitForExit();
		}
	}

	/// <summary>
	/// 每个测试一个显示出来的窗体；模态窗体回调中的错误在TearDown报告
	/// </summary>
	public abstract class FormTests
	{
		protected Form form;

		[SetUp]
		public void OpenForm()
		{
			form = new Form();
			form.ClientSize = new Size(640, 480);
			form.Show();
		}

		[TearDown]
		public void CloseForm()
		{
			form.Dispose();
			// The error is cleared before failing so the next test does not report it again.
			Exception e = UiDriver.CallbackError;
			UiDriver.CallbackError = null;
			if(e != null) Assert.Fail(e.ToString());
		}

		protected T Add<T>(T c) where T : Control
		{
			// Added controls are disposed with the form in CloseForm; DoEvents lets handles and
			// layout settle.
			form.Controls.Add(c);
			Application.DoEvents();
			return c;
		}
	}

	[TestFixture]
	public class ControlExJobsTests
	{
		[Test]
		public void TextBoxTextAndValueFollowEachOther()
		{
			UCTextBox tb = new UCTextBox();
			using (UiDriver.Show(tb))
			{
				int changes = 0;
				// Counts each ValueChanged and checks that the sender is the text box, not its
				// helper.
				tb.UCControlEx.ValueChanged += delegate(object s, EventArgs e) { changes++; Assert.AreSame(tb, s); };
				tb.Text = "abc";
				Assert.AreEqual("abc", tb.UCControlEx.Value);
				tb.UCControlEx.Value = "xyz";
				Assert.AreEqual("xyz", tb.Text);
				Assert.AreEqual("abc", tb.UCControlEx.OldValue);
				// Two changes, one from setting Text and one from setting Value; OldValue holds
				// the value from before the last change.
				Assert.AreEqual(2, changes);
			}
		}

		[Test]
		public void LabelShowsItsValue()
		{
			UCLabel lab = new UCLabel();
			using (UiDriver.Show(lab))
			{
				lab.UCControlEx.Value = 12;
				Assert.AreEqual("12", lab.Text);
				// A null value shows as an empty label.
				lab.UCControlEx.Value = null;
				Assert.AreEqual("", lab.Text);
			}
		}

		[Test]
		public void CheckBoxCheckedAndValueFollowEachOther()
		{
			UCCheckBox cb = new UCCheckBox();
			using (UiDriver.Show(cb))
			{
				cb.Checked = true;
				Assert.AreEqual("1", cb.UCControlEx.Value);
				cb.UCControlEx.Value = "0";
				Assert.IsFalse(cb.Checked);
				// A 1 with spaces round it still checks the box.
				cb.UCControlEx.Value = " 1 ";
				Assert.IsTrue(cb.Checked);
				// 清空表单时值为null
				cb.UCControlEx.Value = null;
				Assert.IsFalse(cb.Checked);
				// UCPaint shows 1 as 是 and an empty value as 否.
				Assert.AreEqual("是", cb.UCControlEx.UCPaint("1", null));
				Assert.AreEqual("否", cb.UCControlEx.UCPaint("", null));
				cb.UCControlEx.UCReadOnly = true;
				// Read-only is shown by disabling the check box.
				Assert.IsFalse(cb.Enabled);
			}
		}

		[Test]
		public void NestCheckBoxTakesMoveKeysAsInput()
		{
			UCNestCheckBox cb = new UCNestCheckBox();
			using (UiDriver.Show(cb))
			{
				foreach (Keys k in new Keys[] { Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Tab, Keys.Enter, Keys.Tab | Keys.Shift })
				{
					// Arrow keys, Tab, Shift+Tab and Enter must all count as input keys, so they
					// reach the control's own key handling instead of moving focus.
					Assert.IsTrue((bool)UiDriver.Call(cb, "IsInputKey", k), k.ToString());
				}
			}
		}

		[Test]
		public void RichTextBoxValueDoubleEnterAndLeaveTrim()
		{
			UCRichTextBox rtb = new UCRichTextBox();
			using (UiDriver.Show(rtb))
			{
				rtb.Text = "line";
				Assert.AreEqual("line", rtb.UCControlEx.Value);
				rtb.UCControlEx.Value = "other";
				Assert.AreEqual("other", rtb.Text);

				int moves = 0;
				rtb.UCControlEx.UCKeyDirection += delegate(object s, UCMoveEventArgs e) { moves++; Assert.AreEqual(Keys.Enter, e.Key); };
				rtb.SelectionStart = rtb.TextLength;
				UiDriver.Key(rtb, Keys.Enter);
				// With the caret at the end, the first Enter raises no move event.
				Assert.AreEqual(0, moves);
				// 第一次回车在文末留下的换行，离开时去掉
				rtb.AppendText("\n");
				rtb.SelectionStart = rtb.TextLength;
				UiDriver.Key(rtb, Keys.Enter);
				// Once the text ends in a newline, Enter at the end raises one move event carrying
				// Enter.
				Assert.AreEqual(1, moves);
				UiDriver.Call(rtb, "OnLeave", EventArgs.Empty);
				// Leaving removes the trailing newline from both the text and the value.
				Assert.AreEqual("other", rtb.Text);
				Assert.AreEqual("other", rtb.UCControlEx.Value);
			}
		}

		[Test]
		public void ColoursOnEnterAndEnabled()
		{
			UCTextBox tb = new UCTextBox();
			UCButtonEx bt = new UCButtonEx();
			using (UiDriver.Show(tb, bt))
			{
				UCControlEx ex = tb.UCControlEx;
				Color normal = ex.UCNormalBackColor;
				// Puts the helper in its error colour, which OnEnter must replace with the normal
				// colour.
				ex.UCBackColor = ex.UCErrorBackColor;
				UiDriver.Call(tb, "OnEnter", EventArgs.Empty);
				Assert.AreEqual(normal, tb.BackColor);
				// A back colour set directly on the control is not one of the helper's colours and
				// survives OnEnter.
				tb.BackColor = Color.Yellow;
				UiDriver.Call(tb, "OnEnter", EventArgs.Empty);
				Assert.AreEqual(Color.Yellow, tb.BackColor);
				tb.Enabled = false;
				// Disabled shows the system control colour; enabling again brings back the normal
				// colour, not yellow.
				Assert.AreEqual(SystemColors.Control, tb.BackColor);
				tb.Enabled = true;
				Assert.AreEqual(normal, tb.BackColor);
				// 扩展按钮进入时取它的辅助对象所设的正常色
				bt.UCControlEx.UCNormalBackColor = Color.Blue;
				bt.UCControlEx.UCBackColor = bt.UCControlEx.UCErrorBackColor;
				UiDriver.Call(bt, "OnEnter", EventArgs.Empty);
				Assert.AreEqual(Color.Blue, bt.BackColor);
			}
		}

		[Test]
		public void LeaveRaisesUCValidated()
		{
			UCTextBox tb = new UCTextBox();
			using (UiDriver.Show(tb))
			{
				object sender = null;
				tb.UCControlEx.UCValidated += delegate(object s, EventArgs e) { sender = s; };
				UiDriver.Call(tb, "OnLeave", EventArgs.Empty);
				Assert.AreSame(tb, sender);
			}
		}

		[Test]
		public void TextBoxKeysRaiseCopyThenMove()
		{
			UCTextBox tb = new UCTextBox();
			using (UiDriver.Show(tb))
			{
				string log = "";
				tb.UCControlEx.UCCopyEvent += delegate(object s, KeyEventArgs e) { log += "copy:" + e.KeyData + ";"; };
				tb.UCControlEx.UCKeyDirection += delegate(object s, UCMoveEventArgs e) { log += "move:" + e.Key + ";"; };
				UiDriver.Key(tb, Keys.Down);
				// An arrow key raises the copy event first and then the move event, both with the
				// key.
				Assert.AreEqual("copy:Down;move:Down;", log);

				// 光标在文字中间时左右键只移动光标
				tb.Text = "ab";
				tb.SelectionStart = 1;
				log = "";
				UiDriver.Key(tb, Keys.Left);
				UiDriver.Key(tb, Keys.Right);
				// With the caret inside the text, Left and Right raise neither event.
				Assert.AreEqual("", log);

				// Enter comes through ProcessCmdKey, which reports it handled and raises the same
				// two events.
				Assert.IsTrue(UiDriver.CmdKey(tb, Keys.Enter));
				Assert.AreEqual("copy:Enter;move:Enter;", log);
			}
		}

		[Test]
		public void EachWrapperHandsItsKeysToItsHelper()
		{
			UCTabControl tabs = new UCTabControl();
			UCTabPage page = new UCTabPage();
			tabs.TabPages.Add(page);
			Control[] wrappers = { new UCButton(), new UCGroupBox(), new UCRadioButton(), new UCSplitter(), new UCStatusBar(), page };
			// The tab page is shown through its tab control, so it is left out of the Show call;
			// the other five wrappers go on the form directly.
			using (UiDriver.Show(tabs, wrappers[0], wrappers[1], wrappers[2], wrappers[3], wrappers[4]))
			{
				foreach (Control c in wrappers)
				{
					object sender = null;
					((IControlEx)c).UCControlEx.UCKeyDirection += delegate(object s, UCMoveEventArgs e) { sender = s; };
					UiDriver.Key(c, Keys.Up);
					// Each wrapper must raise its helper's move event with itself as sender; the
					// type name labels a failure.
					Assert.AreSame(c, sender, c.GetType().Name);
				}
			}
		}

		[Test]
		public void DataBindingKeepsValueAndRowInStep()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("xm", typeof(string));
			dt.Rows.Add(new object[] { "张三" });
			dt.Rows.Add(new object[] { "李四" });
			UCTextBox tb = new UCTextBox();
			using (Form f = UiDriver.Show(tb))
			{
				// Binding Value to column xm shows the current row at once.
				tb.UCControlEx.UCDataBindings("Value", dt, "xm");
				Assert.AreEqual("张三", tb.Text);
				Assert.AreSame(dt, tb.UCControlEx.UCDataSource);

				// Moving the form's currency manager for the table to row 1 updates the text.
				f.BindingContext[dt].Position = 1;
				Assert.AreEqual("李四", tb.Text);

				tb.Text = "王五";
				// Typing writes back to the current row, and a change made in the row reaches the
				// text.
				Assert.AreEqual("王五", dt.Rows[1]["xm"]);

				dt.Rows[1]["xm"] = "赵六";
				Assert.AreEqual("赵六", tb.Text);

				tb.UCControlEx.UCRemoveDataBindings();
				tb.Text = "钱七";
				// After the bindings are removed the row keeps its last value.
				Assert.AreEqual("赵六", dt.Rows[1]["xm"]);
			}
		}

		[Test]
		public void BadOrRemovedBindingLeavesTheRowAlone()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("xm", typeof(string));
			dt.Rows.Add(new object[] { "张三" });
			dt.Rows.Add(new object[] { "李四" });
			UCTextBox tb = new UCTextBox();
			UCTextBox bad = new UCTextBox();
			using (Form f = UiDriver.Show(tb, bad))
			{
				tb.UCControlEx.UCDataBindings("Value", dt, "xm");
				// NUnit's Assert.Throws<Exception> wants exactly Exception, not a subclass; the
				// failed binding on an unknown property must not disturb the good one on tb.
				Assert.Throws<Exception>(delegate { bad.UCControlEx.UCDataBindings("NoSuch", dt, "xm"); });
				f.BindingContext[dt].Position = 1;
				dt.Rows[1]["xm"] = "王五";
				Assert.AreEqual("王五", tb.Text);

				// Removing the only entry from DataBindingInfo must disconnect the control from
				// the row, as UCRemoveDataBindings does.
				tb.UCControlEx.DataBindingInfo.RemoveAt(0);
				tb.Text = "钱七";
				Assert.AreEqual("王五", dt.Rows[1]["xm"]);
			}
		}

		[Test]
		public void BoolPropertyBoundToAnEmptyTableIsFalseAndItsBindingIsReleased()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("zt", typeof(bool));
			UCTextBox tb = new UCTextBox();
			using (UiDriver.Show(tb))
			{
				tb.UCControlEx.UCReadOnly = true;
				tb.UCControlEx.UCDataBindings("UCReadOnly", dt, "zt");
				// With no current row the bound bool reads false, overriding the true set just
				// before.
				Assert.IsFalse(tb.UCControlEx.UCReadOnly);
				dt.Rows.Add(new object[] { true });
				// The added row becomes current and its true value reaches the property.
				Assert.IsTrue(tb.UCControlEx.UCReadOnly);
				// 表又空了时解除绑定，之后表的改变不再传到控件
				dt.Rows.Clear();
				tb.UCControlEx.UCRemoveDataBindings();
				tb.UCControlEx.UCReadOnly = true;
				dt.Rows.Add(new object[] { true });
				dt.Rows[0]["zt"] = false;
				Assert.IsTrue(tb.UCControlEx.UCReadOnly);
			}
		}

		[Test]
		public void DateValueIsThePickersDateAndIsBound()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("csrq", typeof(DateTime));
			dt.Rows.Add(new object[] { new DateTime(2019, 3, 4) });
			UCDate d = new UCDate();
			using (UiDriver.Show(d))
			{
				d.UCControlEx.Value = new DateTime(2020, 5, 6);
				Assert.AreEqual(new DateTime(2020, 5, 6), d.Value);
				d.UCControlEx.UCDataBindings("Value", dt, "csrq");
				// A date set before binding is replaced by the row's date when the binding is
				// made.
				Assert.AreEqual(new DateTime(2019, 3, 4), d.Value);
				// 用户在日期控件上选了另一天
				d.Value = new DateTime(2021, 1, 2);
				Assert.AreEqual(new DateTime(2021, 1, 2), d.UCControlEx.Value);
				// A date picked on the control flows to the helper's value and into the row.
				Assert.AreEqual(new DateTime(2021, 1, 2), dt.Rows[0]["csrq"]);
			}
		}

		[Test]
		public void PanelAndTabControlArePanels()
		{
			UCPanel p = new UCPanel();
			UCTabControl t = new UCTabControl();
			using (UiDriver.Show(p, t))
			{
				Assert.AreEqual(Controlstype.UCPanel, p.UCControlEx.ControlsType);
				// A tab control is classed as a panel too.
				Assert.AreEqual(Controlstype.UCPanel, t.UCControlEx.ControlsType);
			}
		}

		[Test]
		public void FolderBrowserCreatesMissingFolder()
		{
			// A new GUID in N format gives a fresh folder name under temp, so the folder is
			// missing before the test.
			string root = Path.Combine(Path.GetTempPath(), "fb" + Guid.NewGuid().ToString("N"));
			string path = Path.Combine(root, "a");
			FolderBrowser fb = new FolderBrowser();
			using (UiDriver.Show(fb))
			{
				try
				{
					fb.SelectedPath = path;
					Assert.IsTrue(fb.IsValidatedPath());
					Assert.IsTrue(Directory.Exists(path));
				}
				finally
				{
					// Removes the whole root, also when an assertion failed.
					if (Directory.Exists(root))
						Directory.Delete(root, true);
				}
			}
		}

		class TwoDrives : DirectoryBox
		{
			/// <summary>
			/// Two fixed drive roots instead of the machine's own, so the tree shows these two
			/// under its first node.
			/// </summary>
			protected override string[] UCGetFixDrivers() { return new string[] { @"A:\", @"Q:\" }; }
		}

		[Test]
		public void DirectoryBoxGivesAndTakesTheDrivePathOfANode()
		{
			TwoDrives box = new TwoDrives();
			using (UiDriver.Show(box))
			{
				// 两个驱动器都没有盘，选中时关掉“插入磁盘”的提示
				UiDriver.WhenShown<Form>(delegate(Form f) { f.Close(); });
				box.SelectedNode = box.Nodes[0].Nodes[0];
				Assert.AreEqual(@"A:\", box.CurrentDir);
				// Armed again for the second change, because the timer stops after closing one
				// form.
				UiDriver.WhenShown<Form>(delegate(Form f) { f.Close(); });
				box.CurrentDir = @"Q:\";
				Assert.AreSame(box.Nodes[0].Nodes[1], box.SelectedNode);
			}
		}

		[Test]
		public void TwoRadiosReturnTheClickedChoice()
		{
			TwoRadios tr = new TwoRadios();
			using (UiDriver.Show(tr))
			{
				// 默认选择0时第一个按钮选中
				tr.SelectedObject = "0";
				// Setting choice 0 from code checks rdQB.
				Assert.IsTrue(UiDriver.Find<RadioButton>(tr, "rdQB").Checked);
				int raised = 0;
				// Attached after that first setting, so only the two clicks below are counted.
				tr.UCCheckChanged += delegate { raised++; };
				UiDriver.Find<RadioButton>(tr, "rdQT").PerformClick();
				Application.DoEvents();
				// rdQT gives choice 1 and rdQB choice 0.
				Assert.AreEqual("1", tr.SelectedObject);
				UiDriver.Find<RadioButton>(tr, "rdQB").PerformClick();
				Application.DoEvents();
				Assert.AreEqual("0", tr.SelectedObject);
				Assert.AreEqual(2, raised);
				tr.SelectedObject = "1";
				Assert.IsTrue(UiDriver.Find<RadioButton>(tr, "rdQT").Checked);
			}
		}

		[Test]
		public void ThreeRadiosShowLabelsAndReturnTheClickedChoice()
		{
			ThreeRadios tr = new ThreeRadios();
			using (UiDriver.Show(tr))
			{
				// The captions are split at semicolons and given to the three buttons in order.
				tr.SetText = "a;b;c";
				string[] names = { "rdZY", "rdLJ", "rdQB" };
				string[] labels = { "a", "b", "c" };
				// rdZY, rdLJ and rdQB give the choices 1, 3 and 0.
				string[] choices = { "1", "3", "0" };
				// 在押已选中，先点另外两个
				foreach (int i in new int[] { 1, 2, 0 })
				{
					RadioButton rd = UiDriver.Find<RadioButton>(tr, names[i]);
					Assert.AreEqual(labels[i], rd.Text);
					rd.PerformClick();
					Application.DoEvents();
					Assert.AreEqual(choices[i], tr.ZyLj);
				}
				// Setting 3 from code checks rdLJ.
				tr.ZyLj = "3";
				Assert.IsTrue(UiDriver.Find<RadioButton>(tr, "rdLJ").Checked);
			}
		}
	}
}
