/*
 * Design-time editor that opens AboutDialog modally from the property grid, showing the version
 * and description carried in the edited value.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace ZALNENOR.Controls
{
    [EditorBrowsable(EditorBrowsableState.Never),ComVisible(false)]
	public sealed class AboutDialogEditor:UITypeEditor 
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            AboutDialog aboutBox = new AboutDialog();
            if(value!=null)
            {
                // The value must be an ArrayList with the version at index 0 and the description
                // at index 1; a null value shows the dialog with empty labels.
                ArrayList si=(ArrayList)value;
                aboutBox.lbVer.Text="当前版本："+si[0].ToString();
                aboutBox.lbinfo.Text="描述："+si[1].ToString();
            }
            aboutBox.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            aboutBox.Dispose();
            return null;
        }
	}
}
