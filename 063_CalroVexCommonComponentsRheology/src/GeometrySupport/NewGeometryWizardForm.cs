/*
 * Runs the dialog that creates a new geometry, saves it to a file and registers it with the
 * geometry manager. The constructor decodes the serial number. When that yields a type the factory
 * can name, it builds the geometry at once and lays out welcome, geometry-specific and finish
 * pages. Otherwise it lays out welcome, type selection and finish pages and builds the geometry
 * when Next leaves the selection page. Wizard events then drive the geometry through its
 * IGeometryWizard start, next, previous and finish calls, keep the small image current and
 * auto-fill pages from the decoded entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Wizard;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    public class NewGeometryWizardForm : Form
    {
        private readonly IGeometryFactory _geometryFactory;
        /// <summary>
        /// The geometry being built. It is null until a type is known and is replaced each time
        /// Next leaves the type selection page with a type chosen.
        /// </summary>
        private IGeometry _newGeometry;

        /// <summary>
        /// Set only by CreateGeometryDocument, so it stays null when the wizard is cancelled.
        /// </summary>
        private GeometryDoc _newGeometryDoc;
        private readonly long _serialNumber;

        /// <summary>
        /// When its type is not gtNOTSPECIFIED, this decoded entry selects the fast page layout and
        /// auto-fills pages that implement IGeometryPageAutoFill.
        /// </summary>
        private GeometryCodingEntry _codingEntry;

        private WizardControl wizardControl1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Returns null when the running app does not implement IGeometryApp.
        /// </summary>
        private IGeometryManager GeometryManager
        {
            get
            {
                var app = MainApp.App as IGeometryApp;
                CheckParameter.ForNull(app, (string)null);
                if (app != null) {
                    return app.GeometryManager;
                }
                return null;
            }
        }
        public NewGeometryWizardForm(IGeometryFactory geometryFactory, long serialNumber)
        {
            _geometryFactory = geometryFactory;
            _serialNumber = serialNumber;

            // Must run first, because it creates wizardControl1, which every AddPage call below
            // uses.
            InitializeComponent();

            _codingEntry = this.GeometryManager.DecodeGeomSerialNumber(_serialNumber);

            bool welcomePageDefined = false;

            if (_codingEntry != null && _codingEntry.GeomType != CTGeometryTypeEnum.gtNOTSPECIFIED
                && geometryFactory is IGeometryFactoryAutoFill)
            {
                // A null name means the factory cannot name the decoded type, and the code falls
                // back to the type selection layout.
                string name = ((IGeometryFactoryAutoFill) geometryFactory).GetGeometryTypeString(_codingEntry.GetFormGeometryType());

                if (name != null)
                {
                    wizardControl1.AddPage(new NewGeometryWelcomeWizardPage(name));

                    _newGeometry = _geometryFactory.Create(_codingEntry.GetFormGeometryType());
                    _newGeometry.SerialNumber = _serialNumber;
                    // A serial number of 0 hides it: for example, 0 gives false and 12345 gives
                    // true.
                    _newGeometry.ShowSerialNumber = _serialNumber != 0;
                    // append is true because the finish page is not added yet. Inserting at
                    // PageCount - 1 with only the welcome page present would mean index 0, which
                    // is before the welcome page.
                    AddPages(_newGeometry.GetWizardPages(), true);

                    wizardControl1.AddPage(new NewGeometryFinishWizardPage());

                    welcomePageDefined = true;
                }
            }

            // Also reached when the factory gives no name for the decoded type, so the user picks
            // the type by hand.
            if (!welcomePageDefined)
            {
                wizardControl1.AddPage(new NewGeometryWelcomeWizardPage());
                wizardControl1.AddPage(new GeometryTypeSelectWizardPage(geometryFactory));
                wizardControl1.AddPage(new NewGeometryFinishWizardPage());
            }

            wizardControl1.SmallImage = null;
            wizardControl1.WatermarkImage = CommonComponents.RheologyGeneral.Properties.Resources.Geometries;

            CenterToParent();
        }

        public GeometryDoc NewGeometryDoc { get { return _newGeometryDoc; } }

        /// <summary>
        /// The current page gets its cancel call before the form closes, and no document is
        /// created.
        /// </summary>
        private void WizardControl1CancelButtonClicked(object sender, WizardPageEventArgs e)
        {
            e.Page.OnCancel();
            Close();
        }

        private void WizardControl1FinishButtonClicked(object sender, WizardEventArgs e)
        {
            CreateGeometryDocument();
            Close();
        }

        private void WizardControl1NextButtonClicked(object sender, WizardPageEventArgs e)
        {
            var typeSelectPage = e.Page as GeometryTypeSelectWizardPage;

            if (typeSelectPage != null)
            {
                // With no type chosen, e.Cancel keeps the wizard on the selection page.
                if (typeSelectPage.SelectedGeometryType != GeometryType.Unknown)
                {
                    _newGeometry = _geometryFactory.Create(typeSelectPage.SelectedGeometryType);
                    _newGeometry.SerialNumber = _serialNumber;
                    _newGeometry.ShowSerialNumber = _serialNumber != 0;

                    var geoWiz = _newGeometry as IGeometryWizard;
                    CheckParameter.ForNull(geoWiz, null);
                    if (geoWiz != null)
                    {
                        geoWiz.OnStartNewGeometryWizard();
                    }

                    // Pages built for an earlier choice are removed first, and the geometry they
                    // held is disposed, so only the new geometry's pages remain.
                    RemoveGeometrySpecificPages();
                    // Each page goes in at PageCount - 1, just before the finish page. With
                    // welcome, selection and finish (3 pages), the first goes to index 2 and the
                    // next to 3, which keeps their order.
                    AddPages(_newGeometry.GetWizardPages());

                    // The type image is drawn as a 64 by 64 bitmap, and the Icon is disposed once
                    // the bitmap is made.
                    using (Icon icon = new Icon(_newGeometry.TypeImage, new Size(64, 64)))
                        wizardControl1.SmallImage = icon.ToBitmap();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                var geometryPage = e.Page as GeometryWizardPage;

                if (geometryPage != null)
                {
                    // An invalid page keeps the wizard where it is.
                    if (!geometryPage.CheckPageIsValid())
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        if (geometryPage.GeometryPage.PageType == GeometryPageType.Dimensions)
                        {
                            using (Icon icon = new Icon(_newGeometry.TypeImage, new Size(64, 64)))
                                wizardControl1.SmallImage = icon.ToBitmap();
                        }

                        if (geometryPage.SkipToFinishPage)
                        {
                            // Jumps to the last page, which is the finish page in both layouts the
                            // constructor builds.
                            e.PageIndex = wizardControl1.PageCount - 1;
                        }

                    }
                }
                else
                {
                    // Other pages, such as the welcome page, show the geometry's type image once
                    // one exists. Otherwise, leaving the welcome page shows the generic
                    // new-geometry image.
                    if (_newGeometry != null)
                    {
                        using (Icon icon = new Icon(_newGeometry.TypeImage, new Size(64, 64)))
                            wizardControl1.SmallImage = icon.ToBitmap();
                    }
                    else if (e.Page is NewGeometryWelcomeWizardPage)
                    {
                        SetNewGeometryIcon();
                    }
                }
            }
        }

        private void SetNewGeometryIcon()
        {
            using (Icon icon = new Icon(CommonComponents.RheologyGeneral.Properties.Resources.GeometryNewFull, new Size(64, 64)))
                wizardControl1.SmallImage = icon.ToBitmap();
        }

        /// <summary>
        /// Before a geometry page is shown going forward, the factors page gets a default name and
        /// notes from the variables handler, and other pages let the geometry react through
        /// OnNextPage. Either way, the page then reloads from the geometry so that its controls
        /// match it.
        /// </summary>
        private void WizardControl1BeforePageDisplayOnNext(object sender, WizardPageEventArgs e)
        {
            GeometryWizardPage geometryPage = e.Page as GeometryWizardPage;
            if (geometryPage != null)
            {
                if (geometryPage.GeometryPage.PageType == GeometryPageType.Factors)
                {
                    IVariablesHandler handler = RheologyGeometry.VariablesHandler;
                    geometryPage.GeometryPage.Geometry.Name = geometryPage.GeometryPage.Geometry.GetDefaultName(handler, handler.VariablePreferences);
                    geometryPage.GeometryPage.Geometry.Notes = geometryPage.GeometryPage.Geometry.GetDefaultNotes(handler, handler.VariablePreferences);
                    geometryPage.GeometryPage.CopyFromGeometry();
                }
                else
                {
                    var geoWiz = _newGeometry as IGeometryWizard;
                    CheckParameter.ForNull(geoWiz, null);
                    if (geoWiz != null)
                    {
                        geoWiz.OnNextPage(geometryPage.GeometryPage);
                        geometryPage.GeometryPage.CopyFromGeometry();
                    }
                }

                // Auto-fill runs after the reload above, so CopyFromGeometry does not replace what
                // it puts on the page.
                if (_codingEntry != null &&
                    _codingEntry.GeomType != CTGeometryTypeEnum.gtNOTSPECIFIED &&
                    geometryPage.GeometryPage is IGeometryPageAutoFill)
                {
                    ((IGeometryPageAutoFill)geometryPage.GeometryPage).AutoFill(_codingEntry);
                }
            }
        }

        /// <summary>
        /// Builds the document only when the geometry implements IGeometryWizard. The geometry gets
        /// its finish call, the instrument type comes from the app when the app has one, and the
        /// document is saved under a new name in the user geometry directory.
        /// </summary>
        private void CreateGeometryDocument()
        {
            var geoWiz = _newGeometry as IGeometryWizard;
            CheckParameter.ForNull(geoWiz, null);
            if (geoWiz != null)
            {
                geoWiz.OnFinishNewGeometryWizard();

                GeometryDoc doc = new GeometryDoc
                {
                    Geometry = _newGeometry
                };

                var iHasInstrument = MainApp.App as IHasInstrument;
                CheckParameter.ForNull(iHasInstrument, null);
                if (iHasInstrument != null)
                {
                    doc.InstrumentType = iHasInstrument.Instrument.InstrumentType;
                }

                // The document is saved before AddGeometry, so the manager receives a document
                // that already has its file.
                doc.SaveAs(doc.NewFileName(GeometryManager.UserGeometryDirectory), null);

                GeometryManager.AddGeometry(doc);

                _newGeometryDoc = doc;
            }
        }

        /// <summary>
        /// Each page receives the current geometry, the variables handler and its preferences,
        /// fills its host, and is wrapped in a GeometryWizardPage. With append the page goes at the
        /// end; otherwise it goes just before the last page.
        /// </summary>
        private void AddPages(IEnumerable<GeometryPageDefinition> pages, bool append = false)
        {
            foreach (GeometryPageDefinition page in pages)
            {
                IVariablesHandler handler = RheologyGeometry.VariablesHandler;

                page.Page.Geometry = _newGeometry;
                page.Page.Preferences = handler.VariablePreferences;
                page.Page.VariablesHandler = handler;

                Control control = page.Page as Control;
                CheckParameter.ForNull(control, null);
                if (control != null)
                {
                    control.Dock = DockStyle.Fill;
                }

                GeometryWizardPage wizardPage = new GeometryWizardPage(page.Page)
                {
                    Title = page.Title,
                    Description = page.Description,
                    Dock = DockStyle.Fill
                };

                if (append)
                {
                    wizardControl1.AddPage(wizardPage);
                }
                else
                {
                    wizardControl1.InsertPage(wizardControl1.PageCount - 1, wizardPage);
                }
            }
        }

        private void RemoveGeometrySpecificPages()
        {
            IGeometry geometry = null;

            // The loop walks from the end, so removing index i does not shift pages that are still
            // to be visited. Only the geometry of the first wrapped page met is kept for disposal.
            for (int i = wizardControl1.PageCount - 1; i >= 0; --i)
            {
                var geometryPage = wizardControl1.GetPage(i) as GeometryWizardPage;
                if (geometryPage != null)
                {
                    if (geometry == null)
                        geometry = geometryPage.GeometryPage.Geometry;

                    wizardControl1.RemovePage(i);
                }
            }

            if (geometry != null)
            {
                var geometry1 = geometry as RheologyGeometry;
                CheckParameter.ForNull(geometry1, null);
                if (geometry1 != null)
                {
                    geometry1.Dispose();
                }
            }
        }

        /// <summary>
        /// When Back leaves a geometry page, the geometry gets OnPreviousPage with that page.
        /// </summary>
        private void WizardControl1BackButtonClicked(object sender, WizardPageEventArgs e)
        {
            var geometryPage = e.Page as GeometryWizardPage;
            if (geometryPage != null)
            {
                var geoWiz = _newGeometry as IGeometryWizard;
                CheckParameter.ForNull(geoWiz, null);
                if (geoWiz != null)
                {
                    geoWiz.OnPreviousPage(geometryPage.GeometryPage);
                }
            }
        }

        /// <summary>
        /// Returning to the type selection page restores the generic new-geometry image.
        /// </summary>
        private void WizardControl1BeforePageDisplayOnBack(object sender, WizardPageEventArgs e)
        {
            GeometryTypeSelectWizardPage typeSelectPage = e.Page as GeometryTypeSelectWizardPage;
            if (typeSelectPage != null)
            {
                SetNewGeometryIcon();
            }
        }

        /// <summary>
        /// Sends the HelpHelp command when the app accepts commands.
        /// </summary>
        private void WizardControl1HelpButtonClicked(object sender, WizardEventArgs e)
        {
            var cmdConsumer = MainApp.App as ICmdConsumer;
            CheckParameter.ForNull(cmdConsumer, null);
            if (cmdConsumer != null)
                cmdConsumer.HandleCmd(new MenuItemWrapper("HelpHelp"));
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Wires each wizard button and page-display event to the handlers above. The form has a
        /// fixed border and no control box, minimize or maximize buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewGeometryWizardForm));
            this.wizardControl1 = new CalroVex.CommonComponents.Wizard.WizardControl();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            resources.ApplyResources(this.wizardControl1, "wizardControl1");
            this.wizardControl1.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.wizardControl1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.wizardControl1.HeaderTitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.SmallImage = null;
            this.wizardControl1.WatermarkImage = null;
            this.wizardControl1.WelcomeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.wizardControl1.WelcomeTitleFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
            this.wizardControl1.CancelButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1CancelButtonClicked);
            this.wizardControl1.HelpButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardEventArgs>(this.WizardControl1HelpButtonClicked);
            this.wizardControl1.FinishButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardEventArgs>(this.WizardControl1FinishButtonClicked);
            this.wizardControl1.NextButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1NextButtonClicked);
            this.wizardControl1.BackButtonClicked += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1BackButtonClicked);
            this.wizardControl1.BeforePageDisplayOnNext += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1BeforePageDisplayOnNext);
            this.wizardControl1.BeforePageDisplayOnBack += new System.EventHandler<CalroVex.CommonComponents.Wizard.WizardPageEventArgs>(this.WizardControl1BeforePageDisplayOnBack);
            // 
            // NewGeometryWizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewGeometryWizardForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
