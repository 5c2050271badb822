/*
 * A drop-down form for a UCCodeInput that lists the owner's data in a grid and writes the chosen
 * row back to the owner. OnOpen binds the grid through Init, sizes the form to the row count and
 * gives the grid focus. A click on the grid or the form closes the list, and OnPostChanges copies
 * the current row into the owner's Value and Text.
 */
namespace ZALNENOR.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	/// <summary>
	/// DropDownForm에 대한 요약 설명입니다.
	/// </summary>
	public class DropDownForm : C1.Win.C1Input.DropDownForm
	{
		private System.Windows.Forms.Panel panFill;
		private System.ComponentModel.Container components = null;

		private UCDataGrid	c1FlexGrid = new UCDataGrid();
		/// <summary>
		/// View over the grid's source, taken from a DataView directly or from a DataTable's
		/// DefaultView; it stays null until Init has bound a source.
		/// </summary>
		private DataView	dv	=	null;
        
		private UCCodeInput DropDownOwner
		{
			get
			{
				return (UCCodeInput)OwnerControl;
			}
		}

		public DropDownForm()
		{
			// Designer 지원에 필요합니다.
			InitializeComponent();

			c1FlexGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			c1FlexGrid.Dock	=	DockStyle.Fill;
			this.panFill.Controls.Add(c1FlexGrid);
			c1FlexGrid.Click += new EventHandler(c1FlexGrid_Click);
		}

		private void Init()
		{
			// 그리드의 DataSource 업데이트 
			try
			{
				if(this.DropDownOwner.DataSource != null)
				{
					if(this.DropDownOwner != null)
					{
						c1FlexGrid.ColumnName = DropDownOwner.McName;
					}
					c1FlexGrid.DataSource = this.DropDownOwner.DataSource;
                    
                    
					if(c1FlexGrid.DataSource is DataView)
					{
						this.dv = (DataView)c1FlexGrid.DataSource;
					}
					else if(c1FlexGrid.DataSource is DataTable)
					{
						this.dv = ((DataTable)c1FlexGrid.DataSource).DefaultView;
					}

					dv.AllowNew = false;
                    

					// Error를 방지하 기 위하여
					if(c1FlexGrid.CurrentRowIndex >= 0)
					{
						c1FlexGrid.UnSelect(c1FlexGrid.CurrentRowIndex);
					}

					c1FlexGrid.CurrentRowIndex = 0;
				}
			}
			catch(Exception ex)
			{
				// A failure while binding is only shown in a message box, and OnOpen then carries
				// on with whatever view it has.
				MessageBox.Show(ex.Message);
			}
		}

		protected override void OnOpen(EventArgs e)
		{
			this.OwnerControl.Cursor = Cursors.WaitCursor;

			this.Width = this.OwnerControl.Width;
			this.Init();
            
			// With no view or no rows, the form keeps its previous height and focus target, and
			// only the cursor is restored.
			if(this.dv == null)
			{
				this.OwnerControl.Cursor = Cursors.Default;
				return;
			}

			int dvCount = this.dv.Count;
            
			if(dvCount == 0)
			{
				this.OwnerControl.Cursor = Cursors.Default;
				return;
			}

			// DropDown에 Focus를 주어 버린다
			this.FocusControl = c1FlexGrid;

			// 행이 ( 7행 이하는 행만큼 사이즈를 조정 )
			if(dvCount <= 7)
			{
				// Up to seven rows, the height fits 18 pixels per row plus 2, so 5 rows give 92;
				// more rows use a fixed 110.
				this.Height  = 18 * dvCount + 2;
			}
			// 7행 이상은 110으로 설정
			else
			{
				this.Height  = 110 ;
			}
			this.OwnerControl.Cursor = Cursors.Default;

		}

		protected override void OnPostChanges(EventArgs e)
		{
			if(c1FlexGrid.DataSource != null && c1FlexGrid.BindingContext[c1FlexGrid.DataSource, c1FlexGrid.DataMember].Count > 0)
			{

				// The row is read from the grid's CurrencyManager, so it is the row at the grid's
				// current position.
				CurrencyManager cm = (CurrencyManager)c1FlexGrid.BindingContext[c1FlexGrid.DataSource, c1FlexGrid.DataMember];
                
				DataRowView dr = (DataRowView)cm.Current;
				string bmValue = dr[DropDownOwner.BmName].ToString();
				string mcValue = dr[DropDownOwner.McName].ToString();
                // BmCz decides whether the owner's Value gets the BmName column or the McName
                // column; Text always gets the McName column.
                if(DropDownOwner.BmCz)
				{
					this.DropDownOwner.Value = bmValue;
				}
				else
				{
					this.DropDownOwner.Value = mcValue;
				}
				
				this.DropDownOwner.Text = mcValue;

			}
            
			base.OnPostChanges(e);
            
		}
		/// <summary>
		/// 사용되고 있는 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region 구성 요소 디자이너에서 생성한 코드 
		/// <summary>
		/// 디자이너 지원에 필요한 메소드입니다.
		/// 이 메소드의 내용을 코드 편집기로 수정하지 마세요.
		/// </summary>
		private void InitializeComponent()
		{
			this.panFill = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panFill
			// 
			this.panFill.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panFill.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panFill.Location = new System.Drawing.Point(0, 0);
			this.panFill.Name = "panFill";
			this.panFill.Size = new System.Drawing.Size(120, 120);
			this.panFill.TabIndex = 0;
			// 
			// DropDownForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.ClientSize = new System.Drawing.Size(120, 120);
			this.Controls.Add(this.panFill);
			this.Name = "DropDownForm";
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnClick(EventArgs e)
		{
            this.CloseDropDown(true);
            // Changes are posted right after closing, so a click on the form writes the current
            // row to the owner.
            this.OnPostChanges(e);
            base.OnClick (e);
		}

		private void c1FlexGrid_Click(object sender, EventArgs e)
		{
			this.CloseDropDown(true);
		}


	}
}
