/*
 * Check box that claims the arrow keys, Tab, Shift+Tab and Enter as input keys, so they reach its
 * own key handling and are not used by the form to move focus.
 */
using System.Windows.Forms;

namespace ZALNENOR.Controls
{
	public class UCNestCheckBox :UCCheckBox
	{
        public UCNestCheckBox()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch(keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Tab:
				case Keys.Enter:
				case Keys.Tab|Keys.Shift:
					return true;
			}
			return base.IsInputKey (keyData);
		}
	}
}
