/*
 * Shows two radio buttons inside a group box and reports the choice as the string "0" or "1".
 * Callers set the caption with SetName and both labels with SetText, and read or set the choice
 * through SelectedObject. Each CheckedChanged handler rewrites the stored choice, and
 * UCCheckChanged is raised only for the button that became checked. On every resize the second
 * button moves beside or below the first. A UCControlEx helper is attached to the control, so it
 * gets the shared value, colour and key handling.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// TwoRadios 的摘要说明。
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.UserControl))] 
	public class TwoRadios : System.Windows.Forms.UserControl,IControlEx
	{
		private System.Windows.Forms.RadioButton rdQB;
		private System.Windows.Forms.RadioButton rdQT;
		private ZALNENOR.Controls.UCControlEx _UCTwoRadios;
		private System.Windows.Forms.GroupBox gbtj;
		private string _Parameter = string.Empty; 
 		/// <summary>
 		/// Starts at "0", with rdQB checked to match. The setter ignores a value equal to the
 		/// current one, so only assigning a different string changes which button is checked.
 		/// </summary>
 		private string _SelectedObject = "0";
 

 		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Backing delegate for UCCheckChanged. Only the two CheckedChanged handlers below invoke
		/// it.
		/// </summary>
		private EventHandler Handler = null; 

		public TwoRadios()
		{
 			InitializeComponent();
			// Created after InitializeComponent because the helper's constructor reads this
			// control's BackColor and hooks its events.
			_UCTwoRadios = new UCControlEx(this);
			this.rdQB.CheckedChanged += new System.EventHandler(this.rdQB_CheckedChanged);
			this.rdQT.CheckedChanged += new System.EventHandler(this.rdQT_CheckedChanged);
		}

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
 
		public string Parameter  
		{        
			get
			{
				return  this._Parameter;
			}
			set
			{
				_Parameter = value;
			}

		}
		/// <summary>
		/// 返回当前选择对象
		/// 范围:0 or 1 默认为0
		/// </summary>
		public string SelectedObject
		{
			get
			{
				return _SelectedObject;
			}
			set
			{
				// The check is plain string inequality. A trimmed value other than "0" or "1" is
				// still stored but checks neither button.
				if(value != _SelectedObject)
				{
					_SelectedObject = value;
					if(value.Trim() == "0")
						this.rdQB.Checked = true;
					else
						if(value.Trim() == "1")
							this.rdQT.Checked = true;
				}
			}
		}

		/// <summary>
		/// 标题
		/// </summary>
		public string SetName  
		{        
			set
			{
				this.gbtj.Text = value;
			}

		}
		/// <summary>
		/// 设置text 格式:"全部;其他"
		/// </summary>
		public string SetText  
		{        
			set
			{
				// An empty string, or text without a ';', leaves both labels unchanged. Parts
				// after the second are ignored, so "A;B;C" gives labels "A" and "B".
				if(value.Length > 0)
				{ 
					string[] split =value.Split(new Char [] {';'}); 
					if(split.Length >= 2)
					{
						this.rdQB.Text = split[0] ;
						this.rdQT.Text = split[1] ;
					}
				}
			}

		}

		/// <summary>
		/// Custom accessors keep subscribers in Handler, which is raised with the radio button as
		/// sender, not this control.
		/// </summary>
		public event EventHandler UCCheckChanged
		{ 
			add
			{
				Handler += value;
			}
			remove
			{
				Handler -= value;
			}

		}


		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.gbtj = new System.Windows.Forms.GroupBox();
			this.rdQB = new System.Windows.Forms.RadioButton();
			this.rdQT = new System.Windows.Forms.RadioButton();
			this.gbtj.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbtj
			// 
			this.gbtj.Controls.Add(this.rdQB);
			this.gbtj.Controls.Add(this.rdQT);
			this.gbtj.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbtj.Location = new System.Drawing.Point(0, 0);
			this.gbtj.Name = "gbtj";
			this.gbtj.Size = new System.Drawing.Size(120, 64);
			this.gbtj.TabIndex = 0;
			this.gbtj.TabStop = false;
			this.gbtj.Text = "浏览条件";
			// 
			// rdQB
			// 
			this.rdQB.Checked = true;
			this.rdQB.Location = new System.Drawing.Point(16, 16);
			this.rdQB.Name = "rdQB";
			this.rdQB.Size = new System.Drawing.Size(98, 24);
			this.rdQB.TabIndex = 1;
			this.rdQB.Text = "全部";
			// 
			// rdQT
			// 
			this.rdQT.Location = new System.Drawing.Point(16, 37);
			this.rdQT.Name = "rdQT";
			this.rdQT.Size = new System.Drawing.Size(90, 24);
			this.rdQT.TabIndex = 2;
			this.rdQT.Text = "其他";
			// 
			// TwoRadios
			// 
			this.Controls.Add(this.gbtj);
			this.Name = "TwoRadios";
			this.Size = new System.Drawing.Size(120, 64);
			this.SizeChanged += new System.EventHandler(this.TwoRadios_SizeChanged);
			this.gbtj.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void TwoRadios_SizeChanged(object sender, System.EventArgs e)
		{
			// With the designer values (X 16, width 98) the threshold is 16 + 196 + 14 = 226. At
			// width 226 or more, rdQT goes to X 16 + 98 + 12 = 126 on the same row. Below that it
			// is stacked at Y 16 + 24 + 2 = 42.
			if(this.Width >= this.rdQB.Location.X +  this.rdQB.Size.Width *2 +14)
			{
				this.rdQT.Location = new Point( this.rdQB.Location.X + this.rdQB.Size.Width +12, this.rdQB.Location.Y ); 
			}
			else
			{
				this.rdQT.Location = new Point(  this.rdQB.Location.X   ,this.rdQB.Location.Y +this.rdQB.Size.Height + 2);
			}
		}

		#region IControlEx 成员
		public ZALNENOR.Controls.UCControlEx UCControlEx
		{
			get
			{
				return _UCTwoRadios;
			}
		}
		#endregion
		private void rdQB_CheckedChanged(object sender, System.EventArgs e)
		{
			
			// Runs whenever rdQB's state flips, whether it became checked or unchecked.
			this._SelectedObject = "0";
			// Testing Checked means a switch between the buttons raises UCCheckChanged once, for
			// the newly checked button, not for the one that was cleared.
			if (Handler != null && rdQB.Checked==true)
			{
				Handler(sender,e);
			} 
		} 

		private void rdQT_CheckedChanged(object sender, System.EventArgs e)
		{
			
			this._SelectedObject = "1";
			if (Handler != null && rdQT.Checked==true)
			{
				Handler(sender,e);
			} 

		}

	}
}
