/*
 * 示例程序：一个窗体上放着库里的控件，按库的用法连在一起。
 * 编码库(bm, mc, lrm, lb)供UCCodeInput、表格的编码列和UCBhm查找；记录表绑定在UCGridExt上，
 * CustomSort给记录排序，按钮用PreviewDialog预览表格的打印文档。
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNENOR.Controls.Example
{
	/// <summary>
	/// The code table bmk feeds the top code box, the grid's jg column editor and bhm, while
	/// records is the table shown and sorted in the grid.
	/// </summary>
	public class ExampleForm : Form
	{
		private DataTable bmk;
		private DataTable records;
		private UCCodeInput codeInput;
		private UCGridExt grid;
		private UCBhm bhm;
		private UCDatePeriodTwo period;
		private CustomSort sort;
		private UCNumeric numeric;
		private UCEditMaskDate maskDate;
		private Button btnPreview;

		public ExampleForm()
		{
			Text = "ZALNENOR.Controls 示例";
			ClientSize = new Size(620, 410);

			// 编码库：类别lb + 编码bm为主键
			bmk = new DataTable("bmk");
			bmk.Columns.Add("bm");
			bmk.Columns.Add("mc");
			bmk.Columns.Add("lrm");
			bmk.Columns.Add("lb");
			// Rows are keyed by the pair lb and bm, so one code may repeat under another category,
			// but adding the same pair twice throws ConstraintException.
			bmk.PrimaryKey = new DataColumn[] { bmk.Columns["lb"], bmk.Columns["bm"] };
			bmk.Rows.Add(new object[] { "110000", "北京市", "bjs", "01" });
			bmk.Rows.Add(new object[] { "120000", "天津市", "tjs", "01" });
			bmk.Rows.Add(new object[] { "310000", "上海市", "shs", "01" });
			bmk.Rows.Add(new object[] { "440000", "广东省", "gds", "01" });
			bmk.Rows.Add(new object[] { "440100", "广州市", "gzs", "01" });

			// 记录表：籍贯存编码
			records = new DataTable("records");
			records.Columns.Add("xm");
			records.Columns.Add("jg");
			records.Columns.Add("je", typeof(decimal));
			records.Rows.Add(new object[] { "张三", "110000", 120m });
			records.Rows.Add(new object[] { "李四", "310000", 80m });
			records.Rows.Add(new object[] { "王五", "440100", 200m });

			codeInput = new UCCodeInput();
			codeInput.DataSource = bmk;
			// Every bmk row carries category "01", the value given here and to the jg column's
			// ColumnFilter.
			codeInput.BmkFilter = "01";
			codeInput.SetBounds(10, 10, 160, 21);

			grid = new UCGridExt();
			grid.UCBmk = bmk;
			grid.DataSource = records;
			// The jg column gets its own UCCodeInput instance over the same code table, separate
			// from the top code box.
			UCCodeInput jgEditor = new UCCodeInput();
			jgEditor.DataSource = bmk;
			grid.CustomColumns["jg"].EditorControl = jgEditor;
			grid.CustomColumns["jg"].ColumnFilter = "01";
			grid.Cols["xm"].Caption = "姓名";
			grid.Cols["jg"].Caption = "籍贯";
			grid.Cols["je"].Caption = "金额";
			grid.SetBounds(10, 40, 480, 200);

			DataTable bhmData = new DataTable("bhm");
			bhmData.Columns.Add("bm");
			bhmData.Rows.Add(new object[] { "A01" });
			bhm = new UCBhm();
			bhm.UCBmk = bmk;
			bhm.DataSource = bhmData;
			bhm.SetBounds(180, 10, 160, 21);

			// 排序项：顺序码sxm、记录表的字段bm、显示名称mc
			DataTable sortItems = new DataTable("sort");
			sortItems.Columns.Add("sxm");
			sortItems.Columns.Add("bm");
			sortItems.Columns.Add("mc");
			sortItems.Rows.Add(new object[] { "1", "xm", "姓名" });
			sortItems.Rows.Add(new object[] { "2", "jg", "籍贯" });
			sortItems.Rows.Add(new object[] { "3", "je", "金额" });
			sort = new CustomSort();
			sort.SetBounds(10, 250, 288, 58);
			// SortChanged is attached before the sort control gets its items, which are assigned
			// only after every control has been added to the form.
			sort.SortChanged += new CustomSort.Sort(sort_SortChanged);

			period = new UCDatePeriodTwo();
			period.Reporttype = ReportType.MonthReport;
			period.SetBounds(10, 360, 448, 30);

			numeric = new UCNumeric();
			numeric.DecimalPlaces = 2;
			numeric.Minimum = 0;
			numeric.Maximum = 10000;
			numeric.SetBounds(350, 10, 100, 21);

			maskDate = new UCEditMaskDate();
			maskDate.DateType = Datetype.LongYearMonthDay;
			maskDate.SetBounds(500, 10, 100, 21);

			btnPreview = new Button();
			btnPreview.Text = "打印预览";
			btnPreview.SetBounds(10, 320, 100, 25);
			btnPreview.Click += new EventHandler(btnPreview_Click);

			Controls.AddRange(new Control[] { codeInput, bhm, numeric, maskDate, grid, period, sort, btnPreview });
			sort.DataSource = sortItems;
		}

		/// <summary>
		/// 把排序表(字段, " 0 "升序/" 1 "降序)变成记录表的排序串
		/// </summary>
		private void sort_SortChanged(CustomSort sender, object sortTable)
		{
			// Each sort row becomes "field ASC" or "field DESC", joined by commas: rows (xm, " 0
			// ") and (je, " 1 ") give "xm ASC,je DESC". Any flag other than "0" after trimming
			// counts as descending, and an empty table gives an empty string, which clears the
			// view's sort.
			string s = string.Empty;
			foreach (DataRow r in ((DataTable)sortTable).Rows)
			{
				s += (s.Length > 0 ? "," : "") + r[0] + (r[1].ToString().Trim() == "0" ? " ASC" : " DESC");
			}
			records.DefaultView.Sort = s;
		}

		private void btnPreview_Click(object sender, EventArgs e)
		{
			// The using block disposes the dialog once the modal ShowDialog returns.
			using (PreviewDialog dlg = new PreviewDialog())
			{
				dlg.Document = grid.PrintParameters.PrintDocument;
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// Windows Forms needs the main thread in a single-threaded apartment.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			// Visual styles are enabled before the first form is created so its controls pick them
			// up.
			Application.EnableVisualStyles();
			Application.Run(new ExampleForm());
		}
	}
}
