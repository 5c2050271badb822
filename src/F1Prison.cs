using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ZALNENOR.Controls
{
	[ComVisible(false)]
	[System.ComponentModel.ToolboxItem(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]	
	public sealed class F1Prison : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		public System.Windows.Forms.RadioButton rbjq;
		public System.Windows.Forms.RadioButton rbjy;

		public F1Prison()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rbjq = new System.Windows.Forms.RadioButton();
			this.rbjy = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// rbjq
			// 
			this.rbjq.Location = new System.Drawing.Point(16, 1);
			this.rbjq.Name = "rbjq";
			this.rbjq.Size = new System.Drawing.Size(80, 24);
			this.rbjq.TabIndex = 0;
			this.rbjq.Text = "内部监区";
			// 
			// rbjy
			// 
			this.rbjy.Location = new System.Drawing.Point(112, 1);
			this.rbjy.Name = "rbjy";
			this.rbjy.Size = new System.Drawing.Size(80, 24);
			this.rbjy.TabIndex = 1;
			this.rbjy.Text = "监狱局";
			// 
			// F1Condiction1
			// 
			this.Controls.Add(this.rbjy);
			this.Controls.Add(this.rbjq);
			this.Name = "F1Condiction1";
			this.Size = new System.Drawing.Size(192, 24);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
