/*
 * Shows a UCPreview control filling the client area of a window whose File menu has a Quit item
 * that closes it. The Document property passes straight through, so assigning it here is the same
 * as assigning ucPreview1.Document.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
namespace ZALNENOR.Controls 
{
	/// <summary>
	/// PreviewDialog 的摘要说明。
	/// </summary>
	public class PreviewDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private ZALNENOR.Controls.UCPreview ucPreview1;
		private System.Windows.Forms.MenuItem File;
		private System.Windows.Forms.MenuItem Quit;
		private System.ComponentModel.Container components = null;

		public PreviewDialog()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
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


		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PreviewDialog));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.File = new System.Windows.Forms.MenuItem();
			this.Quit = new System.Windows.Forms.MenuItem();
			this.ucPreview1 = new ZALNENOR.Controls.UCPreview();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.File});
			// 
			// File
			// 
			this.File.Index = 0;
			this.File.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				 this.Quit});
			this.File.Text = "文件";
			// 
			// Quit
			// 
			this.Quit.Index = 0;
			this.Quit.Text = "退出(&X)";
			this.Quit.Click += new System.EventHandler(this.Quit_Click);
			// 
			// ucPreview1
			// 
			this.ucPreview1.Document = null;
			this.ucPreview1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ucPreview1.Location = new System.Drawing.Point(0, 0);
			this.ucPreview1.Name = "ucPreview1";
			this.ucPreview1.Size = new System.Drawing.Size(600, 361);
			this.ucPreview1.StartPage = 0;
			this.ucPreview1.TabIndex = 0;
			// 
			// PreviewDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(600, 361);
			this.Controls.Add(this.ucPreview1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "PreviewDialog";
			this.Text = "预览";
			this.ResumeLayout(false);

		}

		private void Quit_Click(object sender, System.EventArgs e)
		{
			this.Close();		
		}

		public PrintDocument Document
		{
			get
			{
				return ucPreview1.Document;
			}
			set
			{
				ucPreview1.Document=value;
			}
		}
	}
}
