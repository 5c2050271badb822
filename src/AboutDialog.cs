/*
 * Builds a fixed-size modal form with a close button and two labels, for version and for
 * information, which callers fill in before showing it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ZALNENOR.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never),ComVisible(false)]
	public sealed class AboutDialog : Form
	{
        private Button btnClose;
		public Label lbinfo;
		public Label lbVer;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public AboutDialog()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// btnClose returns Cancel and is also the CancelButton, so both the button and the Esc key
		/// close the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			btnClose = new System.Windows.Forms.Button();
			lbinfo = new System.Windows.Forms.Label();
			lbVer = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// btnClose
			// 
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.Location = new System.Drawing.Point(280, 208);
			btnClose.Name = "btnClose";
			btnClose.TabIndex = 0;
			btnClose.Text = "关闭(&C)";
			// 
			// lbinfo
			// 
			lbinfo.Location = new System.Drawing.Point(40, 136);
			lbinfo.Name = "lbinfo";
			lbinfo.Size = new System.Drawing.Size(320, 40);
			lbinfo.TabIndex = 1;
			// 
			// lbVer
			// 
			lbVer.Location = new System.Drawing.Point(40, 104);
			lbVer.Name = "lbVer";
			lbVer.Size = new System.Drawing.Size(312, 23);
			lbVer.TabIndex = 2;
			// 
			// AboutDialog
			// 
			AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			CancelButton = btnClose;
			ClientSize = new System.Drawing.Size(386, 255);
			Controls.Add(lbVer);
			Controls.Add(lbinfo);
			Controls.Add(btnClose);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AboutDialog";
			StartPosition = FormStartPosition.CenterParent;
			this.Text = "About";
			ResumeLayout(false);

		}
	}
}
