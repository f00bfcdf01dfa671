/*
 * A plain Panel subclass that adds no behaviour; its constructor does nothing.
 */
using System.Windows.Forms;

namespace CalroVex.UIComponents
{
    public class TAPanelContainer : Panel
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TAPanelContainer
            // 
            this.ResumeLayout(false);

        }

        public TAPanelContainer() { }
    }

}
