/*
 * A DateTimePicker whose display format is chosen from the DateType presets. The standard types
 * map to the built-in formats, and the custom types build yyyy/yy-MM-dd patterns around Separator.
 * It exposes a UCControlDateEx wrapper through IControlEx.
 */
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;


namespace ZALNENOR.Controls
{
	[DefaultEvent("ValueChanged")]
	[DefaultProperty("Value")]
	[System.Drawing.ToolboxBitmap(typeof(DateTimePicker))]
	public class UCDate : System.Windows.Forms.DateTimePicker,IControlEx
	{
		#region IControlEx 成员

		protected UCControlEx _UCControlEx;		
		public UCControlEx UCControlEx
		{
			get{return _UCControlEx;}
		}

		#endregion

		public enum DateType
		{
			Long=0,
			Short=1,
			Time=2,
			UClong=3,
			UCShort=4,
			Year=5,
			Empty=6
		}

		/// <summary>
		/// Read only when FormatType runs, so a change takes effect the next time Datetype is set.
		/// With '.', UClong gives "yyyy.MM.dd".
		/// </summary>
		private char _Separator='.';
		public char Separator
		{
			get{return this._Separator;}
			set{_Separator=value;}
		}

		private DateType _Datetype=DateType.UClong;
		public DateType Datetype
		{
			get{return _Datetype;}
			set
			{
				_Datetype=value;
				FormatType(value);
			}
		}

		public UCDate()
		{
			// Going through the property applies the format as soon as the control is constructed.
			this.Datetype = DateType.UClong;
			_UCControlEx=new UCControlDateEx(this);
		}

		public void FormatType(DateType dt)
		{	
			if (dt == DateType.Long)
				Format=DateTimePickerFormat.Long;
			else if(dt == DateType.Short)
				Format = DateTimePickerFormat.Short;
			else if(dt == DateType.Time)
				Format = DateTimePickerFormat.Time;
			else if(dt == DateType.UClong)
			{
				Format = DateTimePickerFormat.Custom;
				CustomFormat = "yyyy" + Separator.ToString() + "MM"+ Separator.ToString() + "dd";
			}
			else if(dt == DateType.UCShort)
			{
				Format = DateTimePickerFormat.Custom;
				CustomFormat = "yy" + Separator.ToString() + "MM"+ Separator.ToString() + "dd";
			}
			else if(dt == DateType.Year)
			{
				Format = DateTimePickerFormat.Custom;
				CustomFormat = "yyyy";
			}		
			else if(dt == DateType.Empty)
			{
				this.Format = DateTimePickerFormat.Custom;
				// The pattern contains no date specifiers, so the picker shows the fixed text
				// "00.00.00" whatever its value.
				this.CustomFormat = "00.00.00";
			}
		}	
	}
}
