/*
 * Lets the user pick a directory, either by typing it into the text box or through the folder
 * dialog opened by the button, and can create that directory on demand. The text box is the only
 * place the path is held: SelectedPath reads and writes its Text. Typing, the dialog and
 * IsValidatedPath therefore all work on the same value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;  
namespace ZALNENOR.Controls 
{
	/// <summary>
	/// 自定义按文件夹选择文件路径的浏览控件
	/// </summary>
	[DefaultProperty("SelectedPath")]
	[ToolboxBitmap(typeof(UserControl))]
	public class FolderBrowser : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.TextBox tbPath;
		private System.Windows.Forms.Panel panFill;
		#region 类成员
		private string _SelectedPath = string.Empty ;
		#endregion
		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FolderBrowser));
			this.panFill = new System.Windows.Forms.Panel();
			this.btnSelect = new System.Windows.Forms.Button();
			this.tbPath = new System.Windows.Forms.TextBox();
			this.panFill.SuspendLayout();
			this.SuspendLayout();
			// 
			// panFill
			// 
			this.panFill.Controls.Add(this.btnSelect);
			this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panFill.Location = new System.Drawing.Point(0, 0);
			this.panFill.Name = "panFill";
			this.panFill.Size = new System.Drawing.Size(120, 27);
			this.panFill.TabIndex = 0;
			// 
			// btnSelect
			// 
			this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
			this.btnSelect.Location = new System.Drawing.Point(95, 3);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(24, 21);
			this.btnSelect.TabIndex = 75;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// tbPath
			// 
			this.tbPath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbPath.Location = new System.Drawing.Point(2, 3);
			this.tbPath.Name = "tbPath";
			this.tbPath.Size = new System.Drawing.Size(90, 21);
			this.tbPath.TabIndex = 1;
			this.tbPath.Text = "";
			// 
			// FolderBrowser
			// 
			this.Controls.Add(this.tbPath);
			this.Controls.Add(this.panFill);
			this.Name = "FolderBrowser";
			this.Size = new System.Drawing.Size(120, 27);
			this.panFill.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region 构造函数
		public FolderBrowser()
		{
			// 该调用是 Windows 窗体设计器所必需的。
			InitializeComponent();
		}
		#endregion
		#region 按钮点击事件处理
		/// <summary>
		/// 弹出目录选择窗口
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSelect_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog ();
			folderBrowserDialog.Description = "请选择目录:";
			// The current text seeds the dialog so it opens at the previous choice; a cancelled
			// dialog leaves the text unchanged.
			folderBrowserDialog.SelectedPath = this.SelectedPath;
			if ( folderBrowserDialog.ShowDialog (this) == DialogResult.OK)
			{
				this.SelectedPath = folderBrowserDialog.SelectedPath;
			}
		}
		#endregion
		#region 公共方法
		/// <summary>
		/// 检测目录是否存在，如果不存在，则创建。如果创建新目录时出错，则返回false;
		/// </summary>
		/// <returns></returns>
		public bool IsValidatedPath()
		{
			try
			{
				// CreateDirectory also creates any missing parent folders. An empty or malformed
				// path throws and reaches the catch, which shows the error and returns false
				// instead of letting the exception escape.
				if (! Directory.Exists(this.SelectedPath) )
				{
					Directory.CreateDirectory(this.SelectedPath);
				}
				return true;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message,"提示",MessageBoxButtons.OK,MessageBoxIcon.Error  );
				return false;
			}

		}
		#endregion
		#region 公共属性
		/// <summary>
		/// 获取或设置选择后的目录
		/// </summary>
		[Description("选择后的目录")]
		public string SelectedPath
		{
			get{return this.tbPath.Text ;}
			set{this.tbPath.Text = value;}
		}
		#endregion
		
	}
}
