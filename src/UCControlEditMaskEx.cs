/*
 * Companion for UCEditMaskDate. It stores border style, value and read-only settings in the base
 * and forwards each to the control, and it paints values through the control's PaintText.
 */
using System;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	public class UCControlEditMaskEx:UCControlEx
	{
		public UCControlEditMaskEx(Control c):base(c)
		{
			_UCControlEx=c;
		}

		#region 属性
		/// <summary>
		/// 边框类型
		/// </summary>
		public override System.Windows.Forms.BorderStyle UCBorderStyle
		{
			get{return base.UCBorderStyle;}
			set
			{
				base.UCBorderStyle=value;
				((UCEditMaskDate)_UCControlEx).BorderStyle=value;
			}

		}
		/// <summary>
		/// 控件的值
		/// </summary>
		public override object Value
		{
			get{return base.Value;}
			set
			{
				// Values are compared by their string forms, so only a textual change reaches
				// SetText. A changed value must be a string, since it is cast for SetText.
				if(base.Value.ToString()!=value.ToString())
				{
					base.Value=value;
					((UCEditMaskDate)_UCControlEx).SetText((String)value);
				}
			}
		}


		/// <summary>
		/// 控制控件是否可写
		/// </summary>
		public override bool UCReadOnly
		{
			get{return base.UCReadOnly;}
			set
			{
				base.UCReadOnly = value;
				((UCEditMaskDate)_UCControlEx).ReadOnly=value;
			}
		}


		#endregion
		#region 方法
		public override String UCPaint(String s,String lb) 
		{
			return ((UCEditMaskDate)_UCControlEx).PaintText(s);
		}
		#endregion
	}
}
