/*
 * Wraps a standard GroupBox so it joins the IControlEx scheme, creating one UCControlEx for itself
 * in the constructor and exposing it through UCControlEx.
 */
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	[DefaultProperty("Text")]
	[DefaultEvent("Enter")]
	[ToolboxBitmap(typeof(System.Windows.Forms.GroupBox))]
	public class UCGroupBox : System.Windows.Forms.GroupBox,IControlEx
	{
		protected UCControlEx GroupBoxEx;
		public UCGroupBox()
		{
			GroupBoxEx = new UCControlEx(this);
		}

		#region IControlEx Members

		public UCControlEx UCControlEx
		{
			get{return GroupBoxEx;}
		}

		#endregion
	}
}
