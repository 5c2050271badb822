/*
 * A modal dialog that lets the user build a multi-column sort specification from rows of
 * CustomSort controls stacked in panFill. The constructor creates four rows and the empty result
 * table before it subscribes to ControlAdded, so only rows added later by the Add button get their
 * data source from that handler. The first four rows get theirs when SortDataSource is set, which
 * must happen after construction. Focus handlers keep the combo box of the active row in
 * CurrentControl, and deletion and duplicate checking depend on it. Pressing OK appends one result
 * row per filled sort row to AfterSortDataSource and copies the first two into the DefaultValue
 * and DefaultCheck properties.
 */
namespace ZALNENOR.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Threading;
	

	/// <summary>
	/// SortForm 的摘要说明。
	/// </summary>
	public sealed class SortForm:System.Windows.Forms.Form
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		/// 
		#region 私有变量


        private string _DefaultValue1 = string.Empty;
		/// <summary>
		/// Column values put into the first and second sort rows when SortDataSource is set;
		/// CreateDataSource refreshes them from the first two result rows.
		/// </summary>
		private string _DefaultValue2 = string.Empty;
		/// <summary>
		/// Checked states applied to UCSelTj1 of the first two rows; true corresponds to SortFlag
		/// "0" in the result table.
		/// </summary>
		private bool _Check1 = true;
        private bool _Check2 = true;
		/// <summary>
		/// Combo box (UCSort1) of the row that last had focus; null until a row's combo or text box
		/// is focused. The control three Parent levels above it is cast to the owning CustomSort
		/// row.
		/// </summary>
		private Control CurrentControl = null;

		//dataSource
		private DataTable _SortDataSource = null;

		/// <summary>
		/// Result table with ColumnName and SortFlag columns, created by CreateTable and filled
		/// when OK is pressed.
		/// </summary>
		private DataTable _AfterDataSource = new DataTable();

		private System.Windows.Forms.Label lbyx;
		private System.Windows.Forms.Label lbpxl;
		private System.Windows.Forms.Label lbfs;
		private System.Windows.Forms.Button Add;
		private System.Windows.Forms.Button Insert;
		private System.Windows.Forms.Button del;
		private System.Windows.Forms.GroupBox gb;

		private string _msg = "此项已经选择";
		private System.Windows.Forms.ImageList image;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		private string _Sxm = "sxm";
		private string _BmName = "bm";
		private string _McName = "mc";

		#endregion
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panFill;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;



		#region 构造函数
		public SortForm(string bm,string mc,string sxm) 
		{
			InitializeComponent();
			//此名称区分大小写
			this.BmName = bm;
			this.Sxm = sxm;
			this.McName = mc;
			
			//创建排序控件
			this.Init();

			//创建最终数据源
			CreateTable();

			//添加场景处理
			this.panFill.ControlAdded += new ControlEventHandler(panFill_ControlAdded);

		}
		#endregion

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SortForm));
			this.panFill = new System.Windows.Forms.Panel();
			this.lbfs = new System.Windows.Forms.Label();
			this.lbpxl = new System.Windows.Forms.Label();
			this.lbyx = new System.Windows.Forms.Label();
			this.Add = new System.Windows.Forms.Button();
			this.Insert = new System.Windows.Forms.Button();
			this.del = new System.Windows.Forms.Button();
			this.gb = new System.Windows.Forms.GroupBox();
			this.image = new System.Windows.Forms.ImageList(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// panFill
			// 
			this.panFill.AutoScroll = true;
			this.panFill.Location = new System.Drawing.Point(16, 96);
			this.panFill.Name = "panFill";
			this.panFill.Size = new System.Drawing.Size(264, 108);
			this.panFill.TabIndex = 1;
			// 
			// lbfs
			// 
			this.lbfs.ForeColor = System.Drawing.Color.Blue;
			this.lbfs.Location = new System.Drawing.Point(192, 80);
			this.lbfs.Name = "lbfs";
			this.lbfs.Size = new System.Drawing.Size(56, 16);
			this.lbfs.TabIndex = 2;
			this.lbfs.Text = "排序方式";
			// 
			// lbpxl
			// 
			this.lbpxl.ForeColor = System.Drawing.Color.Blue;
			this.lbpxl.Location = new System.Drawing.Point(64, 80);
			this.lbpxl.Name = "lbpxl";
			this.lbpxl.Size = new System.Drawing.Size(48, 16);
			this.lbpxl.TabIndex = 8;
			this.lbpxl.Text = "排序列";
			// 
			// lbyx
			// 
			this.lbyx.ForeColor = System.Drawing.Color.Blue;
			this.lbyx.Location = new System.Drawing.Point(14, 80);
			this.lbyx.Name = "lbyx";
			this.lbyx.Size = new System.Drawing.Size(32, 16);
			this.lbyx.TabIndex = 2;
			this.lbyx.Text = "优先";
			// 
			// Add
			// 
			this.Add.Location = new System.Drawing.Point(288, 152);
			this.Add.Name = "Add";
			this.Add.TabIndex = 3;
			this.Add.Text = "增加(&A)";
			this.Add.Click += new System.EventHandler(this.Add_Click);
			// 
			// Insert
			// 
			this.Insert.Location = new System.Drawing.Point(288, 152);
			this.Insert.Name = "Insert";
			this.Insert.TabIndex = 4;
			this.Insert.Text = "插入(&I)";
			// 
			// del
			// 
			this.del.Location = new System.Drawing.Point(288, 184);
			this.del.Name = "del";
			this.del.TabIndex = 5;
			this.del.Text = "删除(&D)";
			this.del.Click += new System.EventHandler(this.del_Click);
			// 
			// gb
			// 
			this.gb.Location = new System.Drawing.Point(8, 64);
			this.gb.Name = "gb";
			this.gb.Size = new System.Drawing.Size(368, 152);
			this.gb.TabIndex = 6;
			this.gb.TabStop = false;
			// 
			// image
			// 
			this.image.ImageSize = new System.Drawing.Size(16, 16);
			this.image.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("image.ImageStream")));
			this.image.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(12, 17);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 7;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label1.ForeColor = System.Drawing.Color.Blue;
			this.label1.Location = new System.Drawing.Point(56, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(312, 32);
			this.label1.TabIndex = 8;
			this.label1.Text = "①   指定排序条件,单击[增加],[删除]按钮增减列表项";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label2.ForeColor = System.Drawing.Color.Blue;
			this.label2.Location = new System.Drawing.Point(56, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(288, 16);
			this.label2.TabIndex = 9;
			this.label2.Text = "②   单击[确定]按钮以指定条件进行排序";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(208, 232);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 10;
			this.btnOk.Text = "确定";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(288, 232);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "取消";
			// 
			// SortForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(386, 271);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.del);
			this.Controls.Add(this.Add);
			this.Controls.Add(this.panFill);
			this.Controls.Add(this.lbpxl);
			this.Controls.Add(this.lbfs);
			this.Controls.Add(this.lbyx);
			this.Controls.Add(this.gb);
			this.Controls.Add(this.Insert);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SortForm";
			this.Text = "数据排序";
			this.ResumeLayout(false);

		}
		#endregion

		#region Init
		private void Init() 
		{
			// Four rows are created because the SortDataSource setter addresses indexes 0 to 3
			// directly.
			for(int i=0;i<4;i++)
				CreateSortControl(this.BmName,this.McName,this.Sxm);
		
		}
		#endregion

		#region 属性AfterSortDataSource
		public DataTable AfterSortDataSource
		{
			get{return this._AfterDataSource;}
			set{this._AfterDataSource = value;}
		}
		#endregion

		#region 创建存储选择后的结果集的结构
		private void CreateTable() 
		{
			DataColumn dc = new DataColumn("ColumnName");
			this._AfterDataSource.Columns.Add(dc);

			dc = new DataColumn("SortFlag");
			this._AfterDataSource.Columns.Add(dc);
		}
		#endregion

		#region 顺序码列名称
		[Description("顺序码列的名称")]
		public string Sxm
		{
			get{return _Sxm;}
			set{_Sxm=value;}
		}
		#endregion

		#region 编码名称
		[Description("编码列的名称")]
		public string BmName 
		{
			get{return _BmName;}
			set{_BmName=value;}
		}
		#endregion

		#region 名称列名称
		[Description("名称列的名称")]
		public string McName 
		{
			get{return _McName;}
			set{_McName=value;}
		}
		#endregion

		#region 创建控件
		private void CreateSortControl(string bm,string mc,string sxm) 
		{
			CustomSort mySort = new CustomSort();
			mySort.Height=27;
			mySort.Width = 208;
			mySort.pansort.Visible = false;
			mySort.Dock = DockStyle.Top;
			mySort.UCSort1.GotFocus	+= new System.EventHandler(UCSort1_GotFocus);
			//如果改变此控件的值
			mySort.UCSort1.SelectionChangeCommitted +=new EventHandler(UCSort1_SelectionChangeCommitted);
			
			//对Tag赋值，以便选择后赋给当前文本框
			mySort.Sort1Text.Tag = mySort.UCSort1;

			//定义控件显示字段
			mySort.BmName = bm;
			mySort.McName = mc;
			mySort.Sxm = sxm;

			// Focusing the text box also sets CurrentControl, through the combo stored in its Tag,
			// so either control identifies the row.
			mySort.Sort1Text.GotFocus +=new EventHandler(Sort1Text_GotFocus);

			this.panFill.Controls.Add(mySort);
			// Name, TabIndex and the displayed number all use the count after adding, so the first
			// four rows get 1, 2, 3 and 4; McExist compares Name to tell rows apart.
			mySort.Name = "Sort" + this.ControlsCount.ToString();
			mySort.TabIndex = this.ControlsCount;
			mySort.lbxh.Text = this.ControlsCount.ToString();
			mySort.panxh.Visible = true;
			// BringToFront moves the new row to index 0 of panFill.Controls, so index 0 is the
			// newest row and the highest index is the oldest, the row numbered 1.
			mySort.BringToFront();
			this.panFill.ScrollControlIntoView(mySort);
		}

		#endregion

		#region 属性DefaultValue1和DefaultValue2
		public string DefaultValue1 
		{
			get{return this._DefaultValue1;}
			set{this._DefaultValue1 = value;}
		}

		public string DefaultValue2 
		{
			get{return this._DefaultValue2;}
			set{this._DefaultValue2 = value;}
		}
	
		#endregion

		#region 属性DefauleCheck1和DefaultChecked2
		public bool DefaultCheck1 
		{
			get{return _Check1;}
			set{_Check1 = value;}
		}
		public bool DefaultCheck2 
		{
			get{return _Check2;}
			set{_Check2 = value;}
		}

		#endregion

		#region 控件的个数
		private int ControlsCount
		{
			get{return this.panFill.Controls.Count;}
		}
		#endregion

		#region 控件类型转换
		private CustomSort ChangeControlsType(int controlsIndex) 
		{
			return (CustomSort)this.panFill.Controls[controlsIndex];
		}
		#endregion

		#region DataSource属性
		public DataTable SortDataSource
		{
			get{return _SortDataSource;}
			set
			{
				_SortDataSource = value;
				//对其他变量赋值
				ChangeControlsType(3).DataSource = this._SortDataSource;
				ChangeControlsType(2).DataSource = this._SortDataSource;
				ChangeControlsType(1).DataSource = this._SortDataSource;
				ChangeControlsType(0).DataSource = this._SortDataSource;
				
				if(DefaultValue1.Length>0&&DefaultValue2.Length>0) 
				{
					ChangeControlsType(3).DefaultValue1 = DefaultValue1;
					ChangeControlsType(2).DefaultValue1 = DefaultValue2;
					ChangeControlsType(3).UCSelTj1.Checked  = this.DefaultCheck1;
					ChangeControlsType(2).UCSelTj1.Checked = this.DefaultCheck2;
				}
				else if (DefaultValue1.Length > 0) 
				{
					ChangeControlsType(3).DefaultValue1 = DefaultValue1;
					ChangeControlsType(3).UCSelTj1.Checked  = this.DefaultCheck1;
				}
				else if(DefaultValue2.Length>0) 
				{
					// When only DefaultValue2 is set, it moves up into the first row together with
					// DefaultCheck2.
					ChangeControlsType(3).DefaultValue1 = DefaultValue2;
					ChangeControlsType(3).UCSelTj1.Checked  = this.DefaultCheck2;
				}
				else 
				{
					// With no default values, only the checked states of the first two rows are
					// applied.
					this.ChangeControlsType(3).UCSelTj1.Checked = this.DefaultCheck1;
					this.ChangeControlsType(2).UCSelTj1.Checked = this.DefaultCheck2;
				}
				//默认排序文本框获得焦点
				ChangeControlsType(3).Sort1Text.Focus();
				
			}
		}
		#endregion

		#region 增加
		private void Add_Click(object sender, System.EventArgs e)
		{
			CreateSortControl(this.BmName,this.McName,this.Sxm);
		}
		#endregion

		#region 删除
		private void del_Click(object sender, System.EventArgs e)
		{
			//出现控件后才能使用此操作，当第一个控件深入后出现的滚动条popup事件
			if(this.ControlsCount>1) 
			{
				//如果当前控件为空，默认第一个控件的值获得焦点
				if(this.CurrentControl == null) 
				{
					// Focusing the text box runs Sort1Text_GotFocus, which fills CurrentControl
					// before it is used below.
					this.ChangeControlsType(0).Sort1Text.Focus();
				}
								
				// The next row in tab order gets focus after removal, with a fallback to the
				// previous row when the deleted row is the last one.
				Control nextControl = this.panFill.GetNextControl(
					CurrentControl.Parent.Parent.Parent,true);
				if(nextControl == null) 
				{
				
					nextControl = this.panFill.GetNextControl(
						CurrentControl.Parent.Parent.Parent,false);
				}
				this.panFill.Controls.Remove(CurrentControl.Parent.Parent.Parent);
				CurrentControl.Parent.Parent.Parent.Dispose();
				// Focusing the neighbouring row's text box updates CurrentControl through
				// Sort1Text_GotFocus.
				if(nextControl != null) 
				{
					((CustomSort)nextControl).Sort1Text.Focus();
				}

				// Numbers are rewritten from the highest index down. With three rows left, index 0
				// gets 3, index 1 gets 2 and index 2 gets 1, so the oldest row stays number 1.
				int nowControlValue = 0;
				for(int j=this.ControlsCount-1;j>=0;j--) 
				{
					int value = j+1;
					//头
					this.ChangeControlsType(nowControlValue).lbxh.Text = value.ToString();
					nowControlValue++;
				}
			}
			else 
			{
			
				//出现控件后才能使用此操作，当第一个控件深入后出现的滚动条popup事件
				this.ChangeControlsType(0).Sort1Text.Focus();
				// With a single row nothing is removed; the row only gets focus, with the caret at
				// the start and no selection.
				ChangeControlsType(0).Sort1Text.SelectionStart = 0;
				ChangeControlsType(0).Sort1Text.SelectionLength = 0;
			}
		}

		#endregion

		private void UCSort1_GotFocus(object sender, System.EventArgs e)
		{
			//获取当前focus文本框１
			CurrentControl = (Control)sender;
		}

		#region CreateDataSource
		private void CreateDataSource() 
		{
			string Flag = "0";		
			// Rows are read from the highest index down to 0, which is the order of their
			// displayed numbers, so result row 0 holds the first sort column. Rows with empty text
			// are skipped. A checked UCSelTj1 gives SortFlag "0", otherwise "1".
			for(int i=this.ControlsCount-1;i>=0;i--) 
			{
				CustomSort cust = ChangeControlsType(i);
				if(cust.CurrentText1.Length > 0) 
				{
					Flag = cust.UCSelTj1.Checked?"0":"1";
					// Rows are appended to whatever the table already holds.
					this.AfterSortDataSource.Rows.Add(new object[]{cust.CurrentValue1,Flag});
				}
			}

			
			// The first two result rows become the defaults. With one filled row, DefaultValue1
			// takes its column and DefaultValue2 is cleared; with none, both values are cleared
			// and both checks reset to true.
			int rowCount = this.AfterSortDataSource.Rows.Count;
			if(rowCount == 0) 
			{
				DefaultValue1 = string.Empty;
				DefaultCheck1 = true;

				DefaultValue2 = string.Empty;
				DefaultCheck2 = true;
				return;
			}
			else if(rowCount == 1) 
			{
				DefaultValue1 = AfterSortDataSource.Rows[0]["ColumnName"].ToString();
				DefaultCheck1 = (AfterSortDataSource.Rows[0]["SortFlag"].ToString()=="0");

				DefaultValue2 = string.Empty;
				DefaultCheck2 = true;
				return;
			}
			else 
			{
				DefaultValue1 = AfterSortDataSource.Rows[0]["ColumnName"].ToString();
				DefaultCheck1 = (AfterSortDataSource.Rows[0]["SortFlag"].ToString()=="0");
			
				DefaultValue2 = AfterSortDataSource.Rows[1]["ColumnName"].ToString();
				DefaultCheck2 = (AfterSortDataSource.Rows[1]["SortFlag"].ToString()=="0");
			}

		}
		#endregion

		//每次生成的时候重写控件的dataSource
		private void panFill_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			((CustomSort)e.Control).DataSource = this.SortDataSource;
			((CustomSort)e.Control).Sort1Text.Focus();
            
		}

		/// <summary>
		/// Building the result here means AfterSortDataSource is filled by the time the caller sees
		/// DialogResult.OK.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			//创建最终datasource以供返回值
			this.CreateDataSource();
		}

		//判断选择的列是否存在
		private bool McExist(string mc) 
		{
			// A match counts only if it is in a different row, compared by Name, so the row being
			// edited does not flag itself.
			for(int i= this.ControlsCount-1;i>=0;i--) 
			{
				CustomSort cs = ChangeControlsType(i);
				if(cs.Sort1Text.Text.Equals(mc)) 
				{
					if(cs.Name != this.CurrentCustomSort.Name)
					{
						return true;
					}
				}
			}
			return false;
		}

		private void UCSort1_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			//此处要求如果重复时选择此项文本框即为空
			if(this.McExist(this.CurrentCustomSort.Sort1Text.Text)) 
			{
				// The duplicate choice is cleared and the text box flashes the message.
				this.CurrentCustomSort.Sort1Text.Text = string.Empty;
				Msg(this.CurrentCustomSort.Sort1Text);
			}
		}
		
		//返回当前指针位置的customsort
		private CustomSort CurrentCustomSort 
		{
			// Casts the control three Parent levels above the focused combo box; if no row has had
			// focus yet, CurrentControl is null and this throws.
			get{return (CustomSort)this.CurrentControl.Parent.Parent.Parent;}
		}

		//提示信息
		private void Msg(TextBox tb) 
		{
			// Refresh paints the red warning at once. Thread.Sleep then blocks the UI thread for
			// 200 ms before the box is reset to white and empty.
			tb.BackColor = Color.Red;
			tb.Text = _msg;
			tb.Refresh();
			Thread.Sleep(200);
			
			tb.BackColor = Color.White;
			tb.Text = string.Empty;
		}

		private void Sort1Text_GotFocus(object sender, System.EventArgs e)
		{
			// Tag holds the row's UCSort1 combo, set in CreateSortControl.
			this.CurrentControl = (ComboBox)((TextBox)sender).Tag;
		}
	}
}
