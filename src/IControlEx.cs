/*
 * Implemented by every control of the library that carries a UCControlEx helper, so grids and
 * forms can reach the shared value, colours, keys and data bindings of any such control.
 */
namespace ZALNENOR.Controls
{
	/// <summary>
	/// 扩展控件的接口
	/// </summary>
	public interface IControlEx
	{
		/// <summary>
		/// 控件的扩展对象
		/// </summary>
		UCControlEx UCControlEx
		{
			get;
		}
	}
}
