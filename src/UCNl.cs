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
			if ( ( (int)keyData >= 65 && (int)keyData <= 90 ) || (int)keyData == 229 )
			{
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}
	}
}
