using System.Windows;
using System.Windows.Forms;

namespace CalroVex.ThermalDMCComponents
{
    public class TabFormPageBase : Form
    {
        protected TabPage parentTabPage = null;
        protected Form mainForm = null;

        public TabFormPageBase()
        {
        }

        /// <summary>
        /// parentTabPage must not be null, since the form adds itself to it.
        /// </summary>
        public TabFormPageBase(TabPage parentTabPage, Form mainForm)
        {
            this.parentTabPage = parentTabPage;
            // The cast throws unless mainForm is a VELLALORMainForm.
            this.mainForm = (VELLALORMainForm)mainForm;

            //Indicate that tabPageForm is not a standalone window, but is
            //a "child" dialog of main form
            this.SetTopLevel(false);

            //Add this form to the tab page
            parentTabPage.Controls.Add(this);
            parentTabPage.SizeChanged += new System.EventHandler(this.OnParentSizechanged);

        }

        private void OnParentSizechanged(object sender, System.EventArgs e)
        {
            // TabPage derives from Panel, so the cast holds for the tab page this handler is
            // attached to. The form sits 35 pixels above the tab's location and is 10 pixels
            // narrower and shorter than the tab.
            Location = new System.Drawing.Point(((Panel)sender).Location.X, ((Panel)sender).Location.Y - 35);
            this.Width = ((Panel)sender).Width - 10;
            this.Height = ((Panel)sender).Height - 10;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && parentTabPage != null)
                parentTabPage.SizeChanged -= new System.EventHandler(this.OnParentSizechanged);
            base.Dispose(disposing);
        }
    }
}
