/*
 * First page of the new-geometry wizard, a welcome-style page with a title taken from resources.
 * The parameterless constructor shows the general welcome text. The other one puts a known
 * geometry name into a format string, for a serial number whose type is already decoded.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.Wizard;
using System;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    public class NewGeometryWelcomeWizardPage : WizardPage
    {
        private System.ComponentModel.Container components = null;

        public NewGeometryWelcomeWizardPage()
        {
            InitializeComponent();
            WelcomeText = CommonComponents.RheologyGeneral.Properties.Resources.NewGeometryWelcomePageText;
            WelcomeTitle = CommonComponents.RheologyGeneral.Properties.Resources.NewGeometryWelcomePageTitle;
        }

        /// <summary>
        /// geometryName fills the format placeholder, and then each literal backslash followed by n
        /// becomes a real line break. For example, text stored as A\nB with a literal backslash is
        /// shown on two lines.
        /// </summary>
        public NewGeometryWelcomeWizardPage(string geometryName)
        {
            InitializeComponent();
            WelcomeTitle = CommonComponents.RheologyGeneral.Properties.Resources.NewGeometryWelcomePageTitle;
            WelcomeText = String.Format(CommonComponents.RheologyGeneral.Properties.Resources.NewGeometryWelcomePageTextKnownGeometry, geometryName).Replace("\\n", "\n");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewGeometryWelcomeWizardPage));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NewGeometryWelcomeWizardPage";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
