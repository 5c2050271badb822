/*
 * Lays out one filter row of four combo boxes: a field name, a comparison taken from a fixed list
 * of six, a value, and an and/or connector. The field box sits on the control itself, and the
 * other three sit on a panel docked to fill.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// 过滤控件
	/// </summary>
	public class FilterControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panFill;
		private System.Windows.Forms.ComboBox cbColumnName;
		private System.Windows.Forms.ComboBox cbOperation;
		/// <summary>
		/// This box keeps the default drop-down style, so a value can be typed as well as picked.
		/// The operation and logic boxes are DropDownList and accept only their listed items.
		/// </summary>
		private System.Windows.Forms.ComboBox cbValue;
		private System.Windows.Forms.ComboBox cbLogic;

		public FilterControl()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panFill = new System.Windows.Forms.Panel();
			this.cbLogic = new System.Windows.Forms.ComboBox();
			this.cbValue = new System.Windows.Forms.ComboBox();
			this.cbOperation = new System.Windows.Forms.ComboBox();
			this.cbColumnName = new System.Windows.Forms.ComboBox();
			this.panFill.SuspendLayout();
			this.SuspendLayout();
			// 
			// panFill
			// 
			this.panFill.Controls.Add(this.cbLogic);
			this.panFill.Controls.Add(this.cbValue);
			this.panFill.Controls.Add(this.cbOperation);
			this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panFill.Location = new System.Drawing.Point(0, 0);
			this.panFill.Name = "panFill";
			this.panFill.Size = new System.Drawing.Size(360, 24);
			this.panFill.TabIndex = 0;
			// 
			// cbLogic
			// 
			this.cbLogic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLogic.Items.AddRange(new object[] {
														 "并且",
														 "或者"});
			this.cbLogic.Location = new System.Drawing.Point(303, 0);
			this.cbLogic.Name = "cbLogic";
			this.cbLogic.Size = new System.Drawing.Size(51, 20);
			this.cbLogic.TabIndex = 4;
			// 
			// cbValue
			// 
			this.cbValue.Location = new System.Drawing.Point(179, 0);
			this.cbValue.Name = "cbValue";
			this.cbValue.Size = new System.Drawing.Size(121, 20);
			this.cbValue.TabIndex = 3;
			// 
			// cbOperation
			// 
			this.cbOperation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOperation.Items.AddRange(new object[] {
															 "等于",
															 "大于",
															 "小于",
															 "大于或等于",
															 "小于或等于",
															 "不等于"});
			this.cbOperation.Location = new System.Drawing.Point(100, 0);
			this.cbOperation.Name = "cbOperation";
			this.cbOperation.Size = new System.Drawing.Size(75, 20);
			this.cbOperation.TabIndex = 2;
			// 
			// cbColumnName
			// 
			this.cbColumnName.Location = new System.Drawing.Point(0, 0);
			this.cbColumnName.Name = "cbColumnName";
			this.cbColumnName.Size = new System.Drawing.Size(96, 20);
			this.cbColumnName.TabIndex = 1;
			// 
			// FilterControl
			// 
			this.Controls.Add(this.cbColumnName);
			this.Controls.Add(this.panFill);
			this.Name = "FilterControl";
			this.Size = new System.Drawing.Size(360, 24);
			this.panFill.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
