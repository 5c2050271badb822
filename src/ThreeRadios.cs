/*
 * A user control with three radio buttons in a group box that maps the selection to a string code:
 * rdZY to "1", rdLJ to "3" and rdQB to "0". Clicking a button stores its code and raises
 * UCCheckChanged. Setting ZyLj checks the matching button without raising the event.
 */
namespace ZALNENOR.Controls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	/// <summary>
	/// ThreeRadios 的摘要说明。
	/// </summary>
	[ToolboxBitmap(typeof(UserControl))]
	public class ThreeRadios : System.Windows.Forms.UserControl 
 	{
		private System.Windows.Forms.GroupBox gbZYLJ;
		private System.Windows.Forms.RadioButton rdZY;
		private System.Windows.Forms.RadioButton rdLJ;
		private System.Windows.Forms.RadioButton rdQB;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts as "1", which matches rdZY being checked in InitializeComponent.
		/// </summary>
		private string _zylj = "1";
		#region 选择改变委托事件
		private EventHandler checkChangedHandler = null;
		public event EventHandler UCCheckChanged 
		{
			// The add and remove accessors are synchronized on the instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				checkChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				checkChangedHandler -= value;
			}
		}
		#endregion
		public ThreeRadios()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.gbZYLJ = new System.Windows.Forms.GroupBox();
			this.rdQB = new System.Windows.Forms.RadioButton();
			this.rdLJ = new System.Windows.Forms.RadioButton();
			this.rdZY = new System.Windows.Forms.RadioButton();
			this.gbZYLJ.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbZYLJ
			// 
			this.gbZYLJ.Controls.Add(this.rdQB);
			this.gbZYLJ.Controls.Add(this.rdLJ);
			this.gbZYLJ.Controls.Add(this.rdZY);
			this.gbZYLJ.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbZYLJ.Location = new System.Drawing.Point(0, 0);
			this.gbZYLJ.Name = "gbZYLJ";
			this.gbZYLJ.Size = new System.Drawing.Size(168, 48);
			this.gbZYLJ.TabIndex = 0;
			this.gbZYLJ.TabStop = false;
			this.gbZYLJ.Text = "在押/离监";
			// 
			// rdQB
			// 
			this.rdQB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.rdQB.Location = new System.Drawing.Point(112, 20);
			this.rdQB.Name = "rdQB";
			this.rdQB.Size = new System.Drawing.Size(48, 18);
			this.rdQB.TabIndex = 3;
			this.rdQB.TabStop = true;
			this.rdQB.Text = "全部";
			// 
			// rdLJ
			// 
			this.rdLJ.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.rdLJ.Location = new System.Drawing.Point(58, 20);
			this.rdLJ.Name = "rdLJ";
			this.rdLJ.Size = new System.Drawing.Size(48, 18);
			this.rdLJ.TabIndex = 2;
			this.rdLJ.TabStop = true;
			this.rdLJ.Text = "离监";
			// 
			// rdZY
			// 
			this.rdZY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.rdZY.Checked = true;
			this.rdZY.Location = new System.Drawing.Point(8, 20);
			this.rdZY.Name = "rdZY";
			this.rdZY.Size = new System.Drawing.Size(48, 18);
			this.rdZY.TabIndex = 1;
			this.rdZY.TabStop = true;
			this.rdZY.Text = "在押";
			// 
			// ThreeRadios
			// 
			this.Controls.Add(this.gbZYLJ);
			this.Name = "ThreeRadios";
			this.Size = new System.Drawing.Size(168, 48);
			this.gbZYLJ.ResumeLayout(false);
			this.ResumeLayout(false);
			this.rdZY.Click += new System.EventHandler(this.rdZY_Click);
			this.rdLJ.Click += new System.EventHandler(this.rdLJ_Click);
			this.rdQB.Click += new System.EventHandler(this.rdQB_Click);

		}
		#endregion

		#region OnSizeChanged,保持button大小比例
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			//保持button不变,移动其position
			int half = (this.rdQB.Left - this.rdZY.Left)/2;
			this.rdLJ.Left = this.rdZY.Left + half;
		}
		#endregion
		
		#region ZyLj
		public string ZyLj
		{
			get {return _zylj;}
			set
			{
				_zylj = value;
				switch(value) 
				{
					case "0":
						rdQB.Checked = true;
						break;
					case "1":
						rdZY.Checked = true;
						break;
					case "3":
						rdLJ.Checked = true;
						break;
					// Any other value checks rdZY, but _zylj keeps the value as given, so ZyLj
					// returns it unchanged.
					default:
						rdZY.Checked = true;
						break;
				}
			}
		}
		#endregion

		#region rdZY、rdLJ、rdQB
		private void rdZY_Click(object sender, System.EventArgs e)
		{
			_zylj ="1";
			checkedchanged(sender,e);
		}

		private void rdLJ_Click(object sender, System.EventArgs e)
		{
			_zylj = "3";
			checkedchanged(sender,e);
		}

		private void rdQB_Click(object sender, System.EventArgs e)
		{
			_zylj = "0";
			checkedchanged(sender,e);
		}
		#endregion

		#region check的值发生改变
		//按击rdZY\rdLJ\rdQB触发此事件
		private void checkedchanged(object sender ,System.EventArgs e)
		{
			if(checkChangedHandler != null) 
			{
				// The control itself, not the clicked button, is passed as sender.
				checkChangedHandler(this,e);
			}
		}
		#endregion
		
		#region 设置回显
		public string SetName
		{
			set{this.gbZYLJ.Text = value;}
		}

		public string SetText
		{
			set
			{
				// 按"在押;离监;全部"的顺序设置三个选项的文字
				if(value.Length > 0)
				{
					string[] split = value.Split(new Char [] {';'});
					// Fewer than three parts leaves all three texts unchanged; parts beyond the
					// third are ignored.
					if(split.Length >= 3)
					{
						this.rdZY.Text = split[0] ;
						this.rdLJ.Text = split[1] ;
						this.rdQB.Text = split[2] ;
					}
				}
			}
		}
		#endregion


	}
}
