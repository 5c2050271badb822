/*
 * Companion for a DateTimePicker that reads and writes the picker's Value directly and subscribes
 * to its ValueChanged event.
 */
using System;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	public class UCControlDateEx:UCControlEx
	{   
		private DateTimePicker dtp;
		public UCControlDateEx(Control c):base(c)
		{
			dtp=(DateTimePicker)c;	
			dtp.ValueChanged+=new EventHandler(OnValueChanged);
		}

		public override object Value
		{
			get{return dtp.Value;}
			set
			{
				// A non-DateTime value or a date outside the picker's range is dropped silently,
				// and the picker keeps its date.
				try	
				{dtp.Value=(DateTime)value;}
				catch
				{}
			}
		}
	}
}
