/*
 * Variant of UCQkLj that discards the letter keys A to Z and the process key before normal
 * command-key handling.
 */
using System.Windows.Forms;
namespace ZALNENOR.Controls
{
	public class UCNl : UCQkLj
	{
		public UCNl()
		{

		}


		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if ( ( keyData >= Keys.A && keyData <= Keys.Z ) || keyData == Keys.ProcessKey )
			{
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}
	}
}
