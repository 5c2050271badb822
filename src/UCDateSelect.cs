/*
 * A start picker (qr) and an end picker (zr) kept in step with the yyyyMMdd strings StartDate and
 * EndDate. Setting a string moves its picker. The picker's ValueChanged then writes the formatted
 * value back, which re-enters the setter with the same string and stops there. An empty string
 * shows an unchecked check box and keeps the property empty while the box stays unchecked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// 使用二个FillDate构造一个新的日期用户控件
	/// 用户需要设定二个FillDate的起始值
	/// </summary>
	[DefaultProperty("StartDate")] 
	[System.Drawing.ToolboxBitmap(typeof(DateTimePicker))]
	public class UCDateSelect : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panFill;
		private ZALNENOR.Controls.UCDate qr;
		private ZALNENOR.Controls.UCDate zr;
		private System.Windows.Forms.Label lbzr;
		private System.Windows.Forms.Label lbqr;

		private string _StartDate=String.Empty;
		private string _EndDate=String.Empty;
		private bool _ShowCheckBox=false;
		private bool _Checked=true;

		public UCDateSelect()
		{
			InitializeComponent();
			// Seeds the strings from the pickers' initial values.
			StartDate   = FormatDate(qr.Value);
			EndDate     = FormatDate(zr.Value);
		}

		public string QRMc
		{
			get{return lbqr.Text;}
			set{lbqr.Text=value;}
		}

		public string ZRMc
		{
			get{return lbzr.Text;}
			set{lbzr.Text=value;}
		}

		public bool Checked
		{
			get{return _Checked;}
			set
			{
				_Checked=value;
				qr.Checked=value;
				zr.Checked=value;
			}
		}

		public bool ShowCheckBox
		{
			get{return _ShowCheckBox;}
			set
			{
				_ShowCheckBox=value;
				qr.ShowCheckBox=value;
				zr.ShowCheckBox=value;
			}
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.panFill = new System.Windows.Forms.Panel();
			this.lbzr = new System.Windows.Forms.Label();
			this.lbqr = new System.Windows.Forms.Label();
			this.qr = new ZALNENOR.Controls.UCDate();
			this.zr = new ZALNENOR.Controls.UCDate();
			this.panFill.SuspendLayout();
			this.SuspendLayout();
			// 
			// panFill
			// 
			this.panFill.Controls.Add(this.lbzr);
			this.panFill.Controls.Add(this.lbqr);
			this.panFill.Controls.Add(this.qr);
			this.panFill.Controls.Add(this.zr);
			this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panFill.Location = new System.Drawing.Point(0, 0);
			this.panFill.Name = "panFill";
			this.panFill.Size = new System.Drawing.Size(296, 32);
			this.panFill.TabIndex = 0;
			// 
			// lbzr
			// 
			this.lbzr.Location = new System.Drawing.Point(152, 9);
			this.lbzr.Name = "lbzr";
			this.lbzr.Size = new System.Drawing.Size(40, 16);
			this.lbzr.TabIndex = 9;
			this.lbzr.Text = "止:";
			// 
			// lbqr
			// 
			this.lbqr.Location = new System.Drawing.Point(8, 9);
			this.lbqr.Name = "lbqr";
			this.lbqr.Size = new System.Drawing.Size(40, 16);
			this.lbqr.TabIndex = 8;
			this.lbqr.Text = "起:";
			// 
			// qr
			// 
			this.qr.CustomFormat = "yy.MM.dd";
			this.qr.Datetype = ZALNENOR.Controls.UCDate.DateType.UCShort;
			this.qr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.qr.Location = new System.Drawing.Point(48, 5);
			this.qr.Name = "qr";
			this.qr.Separator = '.';
			this.qr.Size = new System.Drawing.Size(96, 21);
			this.qr.TabIndex = 7;
			this.qr.ValueChanged += new System.EventHandler(this.qr_ValueChanged);
			// 
			// zr
			// 
			this.zr.CustomFormat = "yy.MM.dd";
			this.zr.Datetype = ZALNENOR.Controls.UCDate.DateType.UCShort;
			this.zr.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.zr.Location = new System.Drawing.Point(192, 5);
			this.zr.Name = "zr";
			this.zr.Separator = '.';
			this.zr.Size = new System.Drawing.Size(96, 21);
			this.zr.TabIndex = 6;
			this.zr.ValueChanged += new System.EventHandler(this.zr_ValueChanged);
			// 
			// UCDateSelect
			// 
			this.Controls.Add(this.panFill);
			this.Name = "UCDateSelect";
			this.Size = new System.Drawing.Size(296, 32);
			this.panFill.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void qr_ValueChanged(object sender, System.EventArgs e)
		{
			StartDate = FormatDate(qr.Value);
		} 

		private void zr_ValueChanged(object sender, System.EventArgs e)
		{
			EndDate =FormatDate(zr.Value);
		}

		public void FormatType(UCDate.DateType dt)
		{
			qr.FormatType(dt);
			zr.FormatType(dt);
		}

		/// <summary>
		/// 选择完成后的起始日期 如：20020301
		/// </summary>
		[Description("选择完成后的起始日期如：20020301")]
		public string StartDate
		{
			get{return _StartDate;}
			set
			{
				_StartDate=value;
				// An empty value leaves the picker's date unchanged and only unchecks it.
				if(_StartDate.Trim().Length==0)
				{
					qr.ShowCheckBox=true;
					qr.Checked=false;
				}
				// While the box is unchecked the property stays empty, even when a date is then
				// assigned to the picker.
				if(qr.ShowCheckBox&&(!qr.Checked))
					_StartDate=String.Empty;
				if(value.Trim().Length>0)
					qr.Value=FormatString(value);
			}
		}

		/// <summary>
		/// 选择完成后的终止日期 如：20020301
		/// </summary>
		[Description("选择完成后的终止日期如：20020301")]
		public string EndDate
		{
			get{return _EndDate;}
			set
			{
				_EndDate=value;
				if(_EndDate.Trim().Length==0)
				{
					zr.ShowCheckBox=true;
					zr.Checked=false;
				}
				if(zr.ShowCheckBox&&(!zr.Checked))
					_EndDate=String.Empty;
				if(value.Trim().Length>0)
					zr.Value=FormatString(value);
			}
		}

		private string FormatDate(DateTime dt)
		{
			return dt.ToString("yyyyMMdd"); 
		}

		private DateTime FormatString(string s)
		{
			if(s==null || s.Trim().Length<8)
				throw new Exception("字符串长度不够8位，如:20041112");
			// "20041112" becomes "2004.11.12" with the '.' separator and is then parsed. The start
			// picker's separator is used for both dates.
			s=s.Insert(4,qr.Separator.ToString());
			s=s.Insert(7,qr.Separator.ToString());
			return Convert.ToDateTime(s);
		}
	}
}
