/*
 * The enumerations that the controls switch on: the kind of control a UCControlEx helper
 * stands for, the F1 search dialog's kind, the date layout of UCEditMaskDate and the report
 * period of UCDatePeriodTwo.
 */
namespace ZALNENOR.Controls
{
	/// <summary>
	/// 控件的类型
	/// </summary>
	public enum Controlstype
	{
		UCTextBox,
		UCLabel,
		UCCheckBox,
		UCCodeInput,
		UCXq,
		UCGrid,
		UCPanel,
		UCRichTextBox
	}

	/// <summary>
	/// F1窗口的类型
	/// </summary>
	public enum F1Type
	{
		Default,
		Country,
		Prison,
		CountryPrison
	}

	/// <summary>
	/// 日期的格式
	/// </summary>
	public enum Datetype
	{
		/// <summary>
		/// 四位年月日(0000.00.00)
		/// </summary>
		LongYearMonthDay,
		/// <summary>
		/// 四位年月(0000.00)
		/// </summary>
		LongYearMonth,
		/// <summary>
		/// 两位年月日(00.00.00)
		/// </summary>
		ShortYearMonthDay,
		/// <summary>
		/// 两位年月(00.00)
		/// </summary>
		ShortYearMonth,
		/// <summary>
		/// 月日(00.00)
		/// </summary>
		MonthDay,
		/// <summary>
		/// 年或年月
		/// </summary>
		YearORYearMM
	}

	/// <summary>
	/// 报表的类型
	/// </summary>
	public enum ReportType
	{
		/// <summary>
		/// 年度报表
		/// </summary>
		YearReport,
		/// <summary>
		/// 月报表
		/// </summary>
		MonthReport,
		/// <summary>
		/// 季度报表
		/// </summary>
		SeasonReport,
		/// <summary>
		/// 不定期
		/// </summary>
		Other,
		/// <summary>
		/// 自定义
		/// </summary>
		Custom
	}
}
