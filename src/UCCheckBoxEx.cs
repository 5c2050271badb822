/*
 * Companion to UCCheckBox that holds its bound value and turns a stored value back into Checked.
 * It renders a value as the yes or no text and maps read-only to disabling the box.
 */
using System;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	public class UCCheckBoxEx:UCControlEx
	{
		private static readonly String yes="是";
		private static readonly String no ="否";
		private UCCheckBox checkbox;
		public UCCheckBoxEx(Control c):base(c)
		{
			_UCControlEx=c;
			checkbox=(UCCheckBox)c;
		}
		public override Controlstype ControlsType
		{
			get{return Controlstype.UCCheckBox;}
		}
		public override object Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				if(base.Value!=value)
				{
					base.Value=value;
					// Checked becomes true only when the new value's string form equals
					// TrueValue's after both pass through Common.UCTrim. Any other value,
					// including FalseValue, unchecks the box.
					checkbox.Checked=Common.UCTrim(Convert.ToString(value)).Equals(Common.UCTrim(checkbox.TrueValue.ToString()));
				}
			}
		}
		public override string UCPaint(String s, String filter)
		{
			if(Common.UCLength(s) == 0)
			{
				return no;
			}
			// Empty input and every value other than TrueValue render as the no text.
			if (Common.UCTrim(s) == Common.UCTrim(checkbox.TrueValue.ToString()))
			{
				return yes;
			}
			return no;
		}
		public override bool UCReadOnly
		{
			get
			{
				return base.UCReadOnly;
			}
			set
			{
				if(checkbox!=null) 
				{
					checkbox.Enabled=!value;
				}
				base.UCReadOnly=value;
			}
		}
	}
}
