/*
 * Date entry control that sets its DateType to Datetype.YearORYearMM when created.
 */
namespace ZALNENOR.Controls
{
	public class UCQkLj : UCEditMaskDate
	{


		#region 界面设计。
		private void InitializeComponent()
		{
		}
		#endregion

		public UCQkLj()
		{
			InitializeComponent();
			DateType = Datetype.YearORYearMM;
		}
	}
}
