/*
 * Companion for container controls that only reports its type as Controlstype.UCPanel.
 */
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	public class UCContainerEx:UCControlEx
	{

		public UCContainerEx(Control c):base(c)
		{
		}
		public override Controlstype ControlsType{get{return Controlstype.UCPanel;}}
	
	}
}
