/*
 * Wraps a geometry editing page in an inner wizard page so that the wizard can show it as one
 * step. The constructor first has the page load its values from its geometry, then adds the page
 * as a child control when it is a Control, and on Load hands it to SetContents. Validity checks go
 * straight to the wrapped page. Skip, Next, Back and cancel behaviour come from the page only when
 * it also implements IGeometryWizardPage; otherwise Next and Back stay enabled and skipping is
 * off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Wizard;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    public class GeometryWizardPage : WizardPage
    {
        private readonly IGeometryPage _geometryPage;
        private System.ComponentModel.Container components = null;

        public GeometryWizardPage(IGeometryPage geometryPage) :
            base(WizardPageType.Inner)
        {
            CheckParameter.ForNull(geometryPage, null);

            InitializeComponent();

            Load += GeometryWizardPageLoad;

            // The page copies its values from its geometry before it is added and shown, so its
            // controls start filled.
            geometryPage.CopyFromGeometry();
            _geometryPage = geometryPage;

            SuspendLayout();

            // A page that is not a Control is still kept, but nothing is added to Controls, and on
            // Load SetContents receives null.
            Control geometryControl = geometryPage as Control;
            if (geometryControl != null)
            {
                Controls.Add(geometryControl);
            }

            ResumeLayout();
            PerformLayout();
        }

        void GeometryWizardPageLoad(object sender, EventArgs e)
        {
            SetContents(_geometryPage as Control);
        }

        public IGeometryPage GeometryPage { get { return _geometryPage; } }

        public bool CheckPageIsValid()
        {
            return _geometryPage.CheckPageIsValid();
        }

        public bool SkipToFinishPage
        {
            get
            {
                IGeometryWizardPage geoWizPage = _geometryPage as IGeometryWizardPage;
                return geoWizPage != null && geoWizPage.SkipToFinishPage;
            }
        }

        public override bool NextButtonEnabled
        {
            get
            {
                IGeometryWizardPage geoWizPage = _geometryPage as IGeometryWizardPage;
                // Defaults to true when the page does not implement IGeometryWizardPage, so a
                // plain page never blocks Next; Back below follows the same rule.
                return geoWizPage == null || geoWizPage.NextButtonEnabled;
            }
        }

        public override bool BackButtonEnabled
        {
            get
            {
                IGeometryWizardPage geoWizPage = _geometryPage as IGeometryWizardPage;
                return geoWizPage == null || geoWizPage.BackButtonEnabled;
            }
        }

        /// <summary>
        /// Lets the wrapped page ask the wizard to refresh its button states after its own state
        /// changes.
        /// </summary>
        public void OnStateChanged()
        {
            OnButtonStateNeedsChanging();
        }

        public override void OnCancel()
        {
            // The wrapped page gets its cancel call before the base class handles the cancel.
            var geoWizPage = GeometryPage as IGeometryWizardPage;
            if (geoWizPage != null)
                geoWizPage.OnCancel();
            base.OnCancel();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryWizardPage));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GeometryWizardPage";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
