/*
 * Two Windows Forms designer classes add custom design-time verbs to the commands the base
 * designer supplies. The control designer appends an about verb and a property-designer verb,
 * which opens CustomPropertyDesigner on the control being designed. The component designer appends
 * only the about verb. Each designer keeps its own flag so repeated reads of Verbs append nothing
 * more. Each verb handler shows its dialog modally and disposes it after it closes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;


namespace ZALNENOR.Controls
{
    [ComVisible(false)]
    public class GardeliaControlDesigner : ControlDesigner
    {
        /// <summary>
        /// Set after the two verbs are appended; while it is true the getter returns the base
        /// collection untouched.
        /// </summary>
        private bool _customVerbsAdded = false;

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection verbs = base.Verbs;

                // Make sure the verbs are only added once
                if (_customVerbsAdded == false && verbs != null)
                {
                    // The string is the menu caption the designer shows, and the handler runs when
                    // that entry is chosen.
                    verbs.Add(new DesignerVerb("关于UCGrid", new EventHandler(this.ShowAboutBox)));
                    verbs.Add(new DesignerVerb("UCGrid属性设计器", new EventHandler(ShowCustonPropertyForm)));

                    _customVerbsAdded = true;
                }

                return verbs;
            }
        }

        /// <summary>
        /// Dispose is called only after the modal ShowDialog call returns.
        /// </summary>
        private void ShowAboutBox(object sender, EventArgs e)
        {
            AboutDialog dlg = new AboutDialog();
            
            dlg.ShowDialog();
            
            dlg.Dispose();
        }

        /// <summary>
        /// 显示自定义属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowCustonPropertyForm(object sender, EventArgs e)
        {
            // The designer's Control, meaning the instance on the design surface, is handed to the
            // dialog.
            CustomPropertyDesigner dlf = new CustomPropertyDesigner(this.Control);
            dlf.ShowDialog();

            dlf.Dispose();
        }
    }

    [ComVisible(false)]
    public class GardeliaComponentDesigner : ComponentDesigner
    {
        /// <summary>
        /// Same role as in the control designer, guarding the single about verb.
        /// </summary>
        private bool customVerbsAdded = false;

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection verbs = base.Verbs;

                // Make sure the verbs are only added once
                if (customVerbsAdded == false && verbs != null)
                {
                    verbs.Add(new DesignerVerb("关于UCGrid", new EventHandler(this.ShowAboutBox)));
                    customVerbsAdded = true;
                }

                return verbs;
            }
        }

        private void ShowAboutBox(object sender, EventArgs e)
        {
            AboutDialog dlg = new AboutDialog();
            
            dlg.ShowDialog();
            
            dlg.Dispose();
        }
    }
}
