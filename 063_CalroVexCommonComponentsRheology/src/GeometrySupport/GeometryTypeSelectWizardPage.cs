/*
 * Wraps a GeometrySelectPage, built from the given factory, as an inner wizard page and takes its
 * title and description from that factory. The Next button is enabled only while a geometry type
 * is selected, and each change of the inner page's selection asks the wizard to re-check button
 * state. SelectedGeometryType passes the inner page's value through.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Wizard;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    public class GeometryTypeSelectWizardPage : WizardPage
    {
        public GeometryTypeSelectWizardPage(IGeometryFactory geometryFactory)
            : base(WizardPageType.Inner)
        {
            InitializeComponent();
            _page = new GeometrySelectPage
            {
                GeometryFactory = geometryFactory
            };

            // The factory is assigned in the initializer before the page is set as contents, so it
            // is already present when the inner page's Load fills the list.
            SetContents(_page);
            if ( geometryFactory != null )
            {
                Title = geometryFactory.TypeSelectionTitle;
                Description = geometryFactory.TypeSelectionDescription;
            }
            _page.SelectionChanged += new EventHandler(PageSelectionChanged);
        }

        #region Properties
        public override bool NextButtonEnabled
        {
            get
            {
                // Compares against the -1 marker that the inner page returns when nothing is
                // selected.
                return _page.SelectedGeometryType != (GeometryType)(-1);
            }
        }

        public GeometryType SelectedGeometryType
        {
            get
            {
                return _page.SelectedGeometryType;
            }
        }

        #endregion

        #region Private Methods


        private void PageSelectionChanged(object sender, EventArgs e)
        {
            OnButtonStateNeedsChanging();
        }
        #endregion

        #region Private Fields
        private readonly GeometrySelectPage _page;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Protected Methods
        #endregion

        #region Public Methods
        #endregion

        #region Constructors
        /// <summary>
        /// Runs only InitializeComponent and leaves _page unassigned.
        /// </summary>
        public GeometryTypeSelectWizardPage()
        {
            InitializeComponent();
        }



        #endregion

        #region Event Handlers

        /// <summary>
        /// Sets the inner page as contents again when this page loads.
        /// </summary>
        private void GeometryTypeSelectWizardPage2Load(object sender, EventArgs e)
        {
            SetContents(_page);
        }

        #endregion

        #region Dispose Overload
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryTypeSelectWizardPage));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GeometryTypeSelectWizardPage";
            this.Load += new System.EventHandler(this.GeometryTypeSelectWizardPage2Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
