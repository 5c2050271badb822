/*
 * A Panel that implements IControlEx by exposing a UCContainerEx built around itself through the
 * UCControlEx property.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZALNENOR.Controls
{
	[DefaultEvent("TextChanged"),ToolboxBitmap(typeof(Panel)),DefaultProperty("Text")]
	public class UCPanel : Panel,IControlEx
	{
		protected UCControlEx _UCContainerEx;
		public UCPanel():base()
		{
			// Created once per panel and bound to it.
			_UCContainerEx = new UCContainerEx(this);
		}

		#region IUCContainerEx 成员

		public UCControlEx UCControlEx
		{
			get { return _UCContainerEx; }
		}

		#endregion
	}
}
