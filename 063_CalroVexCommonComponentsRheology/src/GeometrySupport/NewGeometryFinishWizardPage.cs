/*
 * Last page of the new-geometry wizard. It is a welcome-style page whose title and text come from
 * resources, and its Back button is disabled, so the user cannot return to earlier pages from
 * here.
 */
using System.Windows.Forms;
using System.ComponentModel;

using CalroVex.CommonComponents.Wizard;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
	public class NewGeometryFinishWizardPage : WizardPage
	{
        private System.ComponentModel.Container components = null;

        public NewGeometryFinishWizardPage() :
            base(WizardPageType.Welcome)
		{
            InitializeComponent();
            WelcomeText = CommonComponents.RheologyGeneral.Properties.Resources.NewGeometryFinishPageText;
            WelcomeTitle = CommonComponents.RheologyGeneral.Properties.Resources.NewGeometryFinishPageTitle;
        }

		/// <summary>
		/// Always false, so once this page is showing, the user cannot step back to the geometry
		/// pages.
		/// </summary>
		public override bool BackButtonEnabled { get { return false; } }

		#region Designer generated code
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewGeometryFinishWizardPage));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.Name = "NewGeometryFinishWizardPage";
            this.ResumeLayout(false);

        }
		#endregion
	}
}
