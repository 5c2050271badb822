/*
 * A selection strip made of a label, a UCCodeInput drop-down and two public checkboxes that
 * callers read directly; it is hidden from the toolbox, from editor browsing and from COM.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// 省份选择
	/// </summary>
	
	[System.ComponentModel.ToolboxItemAttribute(false)]
	[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public sealed class F1Country : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lbsf;
		/// <summary>
		/// 监狱(局)复选框
		/// </summary>
		public System.Windows.Forms.CheckBox cbjy;
		/// <summary>
		/// 国家或地区
		/// </summary>
		public System.Windows.Forms.CheckBox cbgj;
		private System.Windows.Forms.Panel panFill;
		/// <summary>
		/// DropDown对象
		/// </summary>
		public UCCodeInput DropDown = new UCCodeInput();
		
		private System.ComponentModel.Container components = null;

		public F1Country()
		{
			this.InitializeComponent();
			// The drop-down starts right after the label: 8 plus 56 places it at x 64, with a
			// fixed width of 150.
			this.DropDown.Left = this.lbsf.Left+this.lbsf.Width;
			this.DropDown.Width = 150;
			this.panFill.Controls.Add(this.DropDown);
		}
		
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) 
		{
			// While the drop-down has focus, every command key is reported as handled here, so the
			// base class never processes it.
			if(DropDown.Focused) { 
				return true; 
			} 

			else
			{
				return base.ProcessCmdKey(ref msg, keyData);
			}
		}
		protected override void Dispose (bool disposing)
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
            this.lbsf = new System.Windows.Forms.Label();
            this.cbjy = new System.Windows.Forms.CheckBox();
            this.cbgj = new System.Windows.Forms.CheckBox();
            this.panFill = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // lbsf
            // 
            this.lbsf.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lbsf.Location = new System.Drawing.Point(8, 4);
            this.lbsf.Name = "lbsf";
            this.lbsf.Size = new System.Drawing.Size(56, 16);
            this.lbsf.TabIndex = 0;
            this.lbsf.Text = "省份选择";
            // 
            // cbjy
            // 
            this.cbjy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Bottom)));
            this.cbjy.Location = new System.Drawing.Point(224, 3);
            this.cbjy.Name = "cbjy";
            this.cbjy.Size = new System.Drawing.Size(80, 19);
            this.cbjy.TabIndex = 1;
            this.cbjy.Text = "监狱(局)";
            // 
            // cbgj
            // 
            this.cbgj.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Bottom)));
            this.cbgj.Location = new System.Drawing.Point(307, 3);
            this.cbgj.Name = "cbgj";
            this.cbgj.Size = new System.Drawing.Size(85, 19);
            this.cbgj.TabIndex = 2;
            this.cbgj.Text = "国家或地区";
            // 
            // panFill
            // 
            this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panFill.Location = new System.Drawing.Point(0, 0);
            this.panFill.Name = "panFill";
            this.panFill.Size = new System.Drawing.Size(402, 24);
            this.panFill.TabIndex = 3;
            // 
            // F1Country
            // 
            this.Controls.Add(this.cbgj);
            this.Controls.Add(this.cbjy);
            this.Controls.Add(this.lbsf);
            this.Controls.Add(this.panFill);
            this.Name = "F1Country";
            this.Size = new System.Drawing.Size(402, 24);
            this.ResumeLayout(false);

		}

		#endregion

	}
}
