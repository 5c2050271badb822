/*
 * Drop-down window for a C1 input control owned by a UCComplexGrid. Opening hands focus to the
 * owner's grid, and posting changes first ends the grid's pending row edit through its binding
 * context.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	/// <summary>
	/// UCComplexGrid 的下拉窗体，所有实例共用，窗体上放共用的编辑网格。
	/// </summary>
	public class ComplexDropDownForm : C1.Win.C1Input.DropDownForm
	{
		public ComplexDropDownForm()
		{
			// 网格自带边框
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ClientSize = new System.Drawing.Size(300, 150);
		}

		/// <summary>
		/// The cast throws InvalidCastException when the owner is not a UCComplexGrid.
		/// </summary>
		private UCComplexGrid DropDownOwner
		{
			get
			{
				return (UCComplexGrid)OwnerControl;
			}
		}

		protected override void OnOpen(EventArgs e)
		{
			// 打开时把焦点给网格
			this.FocusControl = DropDownOwner.Grid;
			base.OnOpen(e);
		}

		protected override void OnPostChanges(EventArgs e)
		{
			// 结束当前的编辑，写回数据源
			UCGridExt grid = DropDownOwner.Grid;
			if(grid.DataSource != null)
			{
				grid.BindingContext[grid.DataSource].EndCurrentEdit();
			}
			base.OnPostChanges(e);
		}
	}
}
