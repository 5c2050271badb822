/*
 * A year picker and a period combo box together drive the date range of a UCDateSelect. Combo
 * index 0 is blank, indices 1 to 12 are the months, 13 to 16 the quarters, 17 and 18 the
 * half-years, 19 the full year and 20 a custom range. Any change to the year or to the period
 * calls SetDays, which works out the yyyyMMdd start and end strings. Setting Reporttype picks a
 * default period, and that change fires the same handlers. Only the custom entry enables the range
 * pickers for manual entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZALNENOR.Controls
{
	/// <summary>
	///	使用年和月二个控件构造一个新的用户控件
	/// 可根据Reporttype属性显示相关的内容
	///	</summary>
	[System.ComponentModel.DefaultProperty("StartDate")] 
	[System.Drawing.ToolboxBitmap(typeof(DateTimePicker))]
	public class UCDatePeriodTwo : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox month;
		private ZALNENOR.Controls.UCDate year;
		private ZALNENOR.Controls.UCDateSelect ucDateSelect;
		private System.Windows.Forms.Panel panFill;

		/// <summary>
		/// The default is not applied until the Reporttype setter runs.
		/// </summary>
		private ReportType _Reporttype=ReportType.YearReport;
		/// <summary>
		/// When nonzero, this day is the monthly cut-off, and a month's range runs from that day in
		/// the previous month.
		/// </summary>
		private int _EndDay=0;

		public UCDatePeriodTwo()
		{
			InitializeComponent();
		}
		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.panFill = new System.Windows.Forms.Panel();
			this.ucDateSelect = new ZALNENOR.Controls.UCDateSelect();
			this.month = new System.Windows.Forms.ComboBox();
			this.year = new ZALNENOR.Controls.UCDate();
			this.panFill.SuspendLayout();
			this.SuspendLayout();
			// 
			// panFill
			// 
			this.panFill.Controls.Add(this.ucDateSelect);
			this.panFill.Controls.Add(this.month);
			this.panFill.Controls.Add(this.year);
			this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panFill.Location = new System.Drawing.Point(0, 0);
			this.panFill.Name = "panFill";
			this.panFill.Size = new System.Drawing.Size(448, 30);
			this.panFill.TabIndex = 0;
			// 
			// ucDateSelect
			// 
			this.ucDateSelect.EndDate = "20040607";
			this.ucDateSelect.Location = new System.Drawing.Point(152, 0);
			this.ucDateSelect.Name = "ucDateSelect";
			this.ucDateSelect.ShowCheckBox = false;
			this.ucDateSelect.Size = new System.Drawing.Size(288, 32);
			this.ucDateSelect.StartDate = "20040607";
			this.ucDateSelect.TabIndex = 4;
			// 
			// month
			// 
			this.month.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.month.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.month.Items.AddRange(new object[] {
														 "",
														 "1月",
														 "2月",
														 "3月",
														 "4月",
														 "5月",
														 "6月",
														 "7月",
														 "8月",
														 "9月",
														 "10月",
														 "11月",
														 "12月",
														 "第1季度",
														 "第2季度",
														 "第3季度",
														 "第4季度",
														 "上半年",
														 "下半年",
														 "全年",
														 "自定义"});
			this.month.Location = new System.Drawing.Point(68, 4);
			this.month.Name = "month";
			this.month.Size = new System.Drawing.Size(72, 20);
			this.month.TabIndex = 3;
			this.month.SelectedIndexChanged += new System.EventHandler(this.month_SelectedIndexChanged);
			// 
			// year
			// 
			this.year.CustomFormat = "yyyy";
			this.year.Datetype = ZALNENOR.Controls.UCDate.DateType.Year;
			this.year.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.year.Location = new System.Drawing.Point(6, 3);
			this.year.Name = "year";
			this.year.Separator = '.';
			this.year.ShowUpDown = true;
			this.year.Size = new System.Drawing.Size(58, 21);
			this.year.TabIndex = 2;
			this.year.ValueChanged += new System.EventHandler(this.year_ValueChanged);
			// 
			// UCDatePeriodTwo
			// 
			this.Controls.Add(this.panFill);
			this.Name = "UCDatePeriodTwo";
			this.Size = new System.Drawing.Size(448, 30);
			this.panFill.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 选择完成后的起始日期 如：20020301
		/// </summary>
		[Description("选择完成后的起始日期如：20020301")]
		public string StartDate
		{
			get{return ucDateSelect.StartDate;}
			set{ucDateSelect.StartDate=value;}
		}
		/// <summary>
		/// 选择完成后的终止日期 如：20020301
		/// </summary>
		[Description("选择完成后的终止日期如：20020301")]
		public string EndDate
		{
			get{return ucDateSelect.EndDate;}
			set{ucDateSelect.EndDate=value;}
		}
		/// <summary>
		/// 报表的类型(年报，季报，月报，其它)
		/// </summary>
		[Description("报表的类型(年报，季报，月报，其它)")]
		public ReportType Reporttype
		{
			get
			{
				return this._Reporttype;
			}
			set
			{				
				this._Reporttype=value;
				SetDefaultValue(value);
			}
		}

		public string CustomMonthValue
		{
			set
			{
				// Takes effect only while Reporttype is Custom. The enum name is compared as a
				// string.
				if(this.Reporttype.ToString() == "Custom")
					this.month.SelectedItem = value;
			}
		}

		public bool ShowCheckBox
		{
			get{return ucDateSelect.ShowCheckBox;}
			set{ucDateSelect.ShowCheckBox=value;}
		}


		/// <summary>
		/// 报表统计的截止时间(0 表示月底)
		/// </summary>
		[Description("报表统计的截止时间(0 表示月底)")]
		public int EndDay
		{
			get{return _EndDay;}
			set{_EndDay=value;}
		}

		private void SetDefaultValue(ReportType rt)
		{
			switch(rt)
			{
					//"年度报表";
				case ReportType.YearReport:
					// Defaults to the whole previous year: the range is January 1 to December 31,
					// with "全年" (index 19) selected.
					DateTime dt=new DateTime(DateTime.Today.Year-1,1,1);
					year.Value=dt;
					ucDateSelect.Enabled = false;
					ucDateSelect.StartDate= dt.Year.ToString()+"0101";
					ucDateSelect.EndDate= dt.Year.ToString()+"1231";
					//日期等于上一年份，只有年才有效
					month.SelectedIndex=19;
					break;
					//"月报表";
				case ReportType.MonthReport:
					year.Value=DateTime.Today;
					// Defaults to the previous month. Index N is month N, so in March the index is
					// 2. In January the year moves back and December (index 12) is chosen.
					if(DateTime.Today.Month==1)
					{
						year.Value  = new DateTime(DateTime.Today.Year-1,1,1);
						month.SelectedIndex=12;
					}
					else
						month.SelectedIndex=DateTime.Today.Month-1;
					break;
					//"季度报表";
				case ReportType.SeasonReport:
					int seasonIndex;
					// Defaults to the previous quarter, at index 11 + season; in August, season 3
					// gives index 14, quarter 2. In the first quarter, Q4 (index 16) is selected
					// first and then the year moves back, so the second change recomputes the
					// range for the previous year.
					seasonIndex=GetSeason(DateTime.Today.Month);
					if(seasonIndex==1)
					{
						month.SelectedIndex=16;
						year.Value=new DateTime(DateTime.Today.Year-1,1,1);
					}
					else
						month.SelectedIndex=11+seasonIndex;
					break;
					//"不定期";
				case ReportType.Other:
					month.SelectedIndex=0;
					//日期等于空，
					break;
				case ReportType.Custom:
					year.Enabled = false;
					this.ShowCheckBox = true;
					this.month.SelectedItem = "自定义";
					break;
			}
		}

		private void SetDays(string year,string month)
		{			
			// Month entries are stripped of the suffix and zero-padded, so "3月" becomes "03".
			if(month.EndsWith("月"))
			{
				month=month.Replace("月","");
				if(month.Length==1)
					month="0"+month;
				int days=DateTime.DaysInMonth(int.Parse(year),int.Parse(month));
				//year并不用前导0
				if(EndDay==0)
				{
					// Covers the whole month; for 2024 and "2月" the range is 20240201 to 20240229.
					ucDateSelect.EndDate=year+month+days;
					ucDateSelect.StartDate=year+month+"01";
				}
				else
				{
					if(EndDay>days)
					{
						// The cut-off falls past the month's end, so the range ends on the last
						// day. With EndDay 31 in February 2023, the end is 20230228 and the start
						// is 20230128.
						ucDateSelect.EndDate=year+month+days;
						DateTime dt=new DateTime(int.Parse(year),int.Parse(month),days);
						dt=dt.AddMonths(-1);
						ucDateSelect.StartDate=dt.ToString("yyyyMMdd");
					}
					else
					{
						// With EndDay 25 in March 2024, the end is 20240325 and the start is
						// 20240225.
						ucDateSelect.EndDate=year+month+EndDay.ToString("00");
						DateTime dt=new DateTime(int.Parse(year),int.Parse(month),EndDay);
						dt=dt.AddMonths(-1);
						ucDateSelect.StartDate=dt.ToString("yyyyMMdd");						
					}
				}		
			}			
			else if(month=="第1季度")
			{
				ucDateSelect.StartDate= year+"0101";
				ucDateSelect.EndDate= year+"0331";				
			}			
			else if(month=="第2季度")
			{
				ucDateSelect.StartDate= year+"0401";
				ucDateSelect.EndDate=  year+"0630";
			}
			else if(month=="第3季度")
			{
				ucDateSelect.StartDate=year+ "0701";
				ucDateSelect.EndDate= year+"0930";
			}
			else if(month=="第4季度")
			{
				ucDateSelect.StartDate= year+"1001";
				ucDateSelect.EndDate= year+"1231";
			}
			else if(month=="上半年")
			{
				ucDateSelect.StartDate= year+"0101";
				ucDateSelect.EndDate= year+"0630";
			}
			else if(month=="下半年")
			{
				ucDateSelect.StartDate= year+"0701";
				ucDateSelect.EndDate= year+"1231";
			}
			else if(month=="全年")
			{
				ucDateSelect.StartDate= year+"0101";
				ucDateSelect.EndDate= year+"1231";
			}
			else if(month.Trim().Length==0)
			{
				// The blank entry clears both dates, which makes UCDateSelect show unchecked
				// boxes.
				ucDateSelect.StartDate=String.Empty;
				ucDateSelect.EndDate=String.Empty;
			}		
		}

		private void year_ValueChanged(object sender, System.EventArgs e)
		{
			SetDays(year.Value.Year.ToString(),month.Text);
		}

		private void month_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only the custom entry unlocks the range pickers, checked and with check boxes shown,
			// while the year picker is disabled.
			ucDateSelect.Enabled=month.SelectedIndex==20;
			this.ShowCheckBox = ucDateSelect.Enabled;
			if(this.ShowCheckBox)
				this.ucDateSelect.Checked = true;
			year.Enabled=!ucDateSelect.Enabled;
			// The blank entry shows a fixed placeholder instead of a date.
			if(month.SelectedIndex==0)
				this.ucDateSelect.FormatType(UCDate.DateType.Empty);
			else
				this.ucDateSelect.FormatType(UCDate.DateType.UCShort);
			SetDays(year.Value.Year.ToString(),month.Text);
		}


		private int GetSeason(int month)
		{
			// Months outside 1 to 12 fall back to quarter 1.
			if(month<=3&&month>=1)
				return 1;
			else if(month>=4&&month<=6)
				return 2;
			else if(month>=7&&month<=9)
				return 3;
			else if(month>=10&&month<=12)
				return 4;
			else 
				return 1;
		}
	}
}
