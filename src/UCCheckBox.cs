/*
 * A CheckBox that keeps its checked state and a companion UCCheckBoxEx in step. Each check change
 * writes TrueValue or FalseValue into the companion's Value. The companion's Value setter sets
 * Checked back from a stored value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


namespace ZALNENOR.Controls
{
    [ToolboxBitmap (typeof(CheckBox))]
	[DefaultProperty("Value")]
	[DefaultEvent("CheckedChanged")]
	public class UCCheckBox : CheckBox,IControlEx
	{
		protected UCCheckBoxEx _UCControlEx;
		/// <summary>
		/// The defaults are the strings "1" and "0". The companion compares values to TrueValue by
		/// their string forms, so any object type works if its ToString matches.
		/// </summary>
		private object _truevalue="1";
		private object _falsevalue="0";
		public UCCheckBox()
		{
			_UCControlEx=new UCCheckBoxEx(this);
		}
		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged (e);
			if(Checked)
			{
				this.UCControlEx.Value=TrueValue;
			}
			else
			{
				this.UCControlEx.Value=FalseValue;
			}
		}
		public object TrueValue
		{
			get{return _truevalue;}
			set{_truevalue=value;}
		}
		public object FalseValue
		{
			get{return _falsevalue;}
			set{_falsevalue=value;}
		}
		#region IControlEx 成员

		public UCControlEx UCControlEx
		{
			get { return _UCControlEx; }
		}

		#endregion
	}

}
