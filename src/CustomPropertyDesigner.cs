/*
 * The dialog that the designer verb "UCGrid属性设计器" opens: a property grid on the columns of
 * the UCGrid (each Column with its editor control and filters) and a close button.
 */
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// UCGrid的自定义属性设计器
	/// </summary>
	public class CustomPropertyDesigner : Form
	{
		private PropertyGrid pgColumns;
		private Button btnClose;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="control">设计的UCGrid</param>
		public CustomPropertyDesigner(Control control)
		{
			InitializeComponent();
			pgColumns.SelectedObject = ((UCGrid)control).CustomColumns;
		}

		private void InitializeComponent()
		{
			pgColumns = new PropertyGrid();
			btnClose = new Button();
			SuspendLayout();
			// 
			// pgColumns
			// 
			pgColumns.Dock = DockStyle.Top;
			pgColumns.Name = "pgColumns";
			pgColumns.Size = new System.Drawing.Size(384, 300);
			pgColumns.TabIndex = 0;
			// 
			// btnClose
			// 
			btnClose.DialogResult = DialogResult.OK;
			btnClose.Location = new System.Drawing.Point(296, 310);
			btnClose.Name = "btnClose";
			btnClose.TabIndex = 1;
			btnClose.Text = "关闭(&C)";
			// 
			// CustomPropertyDesigner
			// 
			AcceptButton = btnClose;
			CancelButton = btnClose;
			ClientSize = new System.Drawing.Size(384, 343);
			Controls.Add(btnClose);
			Controls.Add(pgColumns);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CustomPropertyDesigner";
			StartPosition = FormStartPosition.CenterParent;
			Text = "UCGrid属性设计器";
			ResumeLayout(false);
		}
	}
}
