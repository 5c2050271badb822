/*
 * Label that joins the IControlEx scheme through a UCLabelEx helper, which reports the control
 * type and copies each assigned Value into the label's Text, showing an empty string for null. The
 * label is left-aligned and vertically centred by default.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace ZALNENOR.Controls
{
	[DefaultEvent("TextChanged")]
	[DefaultProperty("Text")]
	[ToolboxBitmap(typeof(System.Windows.Forms.Label))]
	public class UCLabel : System.Windows.Forms.Label , IControlEx
	{
		UCLabelEx _UCControlEx;
		public UCLabel()
		{
			_UCControlEx = new UCLabelEx(this);
			this.TextAlign = ContentAlignment.MiddleLeft;
		}

		public UCControlEx UCControlEx
		{
			get{return _UCControlEx;}
		}
	}

	public class UCLabelEx:UCControlEx
	{
		System.Windows.Forms.Label lab;
		public UCLabelEx(System.Windows.Forms.Control c):base(c)
		{
			lab = (System.Windows.Forms.Label)c;
		}

		public override Controlstype ControlsType
		{
			get{return Controlstype.UCLabel;}
		}

		public override object Value
		{
			get
			{
				return base.Value;
			}
			set
			{
				base.Value = value;
				lab.Text = value == null ? string.Empty : value.ToString();
			}
		}
	}
}
