/*
 * Runs the geometry wizard without user input. CreateGeometryDocument decodes the serial number
 * through the geometry manager and builds the geometry for the decoded type. It then replaces any
 * earlier geometry pages with the new geometry's own pages, fills each page from the coding entry,
 * and runs the Next-button checks on it. After that, CreateDocument finishes the wizard, saves the
 * document into the user geometry directory and registers it with the manager. _newGeometry is the
 * state these steps share. It is not created when decoding or the type lookup fails, and it is
 * reset to null when a page check cancels, in which case the result is null.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Wizard;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    /// <summary>
    /// Automates the geometry wizard from a geometry serial number and creates the
    /// resulting geometry document.
    /// </summary>
    public sealed class GeometryWizardAutomation
    {
        #region Members
        private readonly IGeometryFactory _geometryFactory;
        private readonly long _serialNumber;
        /// <summary>
        /// Set in LoadPagesAndSetDefaults, or replaced by a Next on a type-select page.
        /// CreateDocument turns it into a document only when it is not null.
        /// </summary>
        private IGeometry _newGeometry;
        /// <summary>
        /// Decoded from _serialNumber, then handed to every auto-fill page so it can take its
        /// values from it.
        /// </summary>
        private GeometryCodingEntry _codingEntry;
        private readonly WizardControl _wizardControl;
        #endregion Members

        #region Constructor
        /// <summary>
        /// Sole constructor
        /// </summary>
        /// <param name="geometryFactory">instance of a class that can create IGeometry instances.</param>
        /// <param name="serialNumber">the geometry serial number.</param>
        /// <param name="wizardControl">instance to  a class that renders wizard pages.</param>
        public GeometryWizardAutomation(IGeometryFactory geometryFactory, long serialNumber, WizardControl wizardControl)
        {
            _geometryFactory = geometryFactory ?? throw new ArgumentNullException(nameof(geometryFactory));
            _serialNumber = serialNumber;
            _wizardControl = wizardControl ?? throw new ArgumentNullException(nameof(wizardControl));
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// The initial call sequence.
        /// </summary>
        /// <returns>The created geometry document</returns>
        public GeometryDoc CreateGeometryDocument()
        {
            try
            {
                // The order matters: pages must be filled and checked before CreateDocument reads
                // _newGeometry.
                LoadPagesAndSetDefaults();
                return CreateDocument();
            }
            catch (Exception ex)
            {
                // This also catches the failure that occurs when the app is not an IGeometryApp,
                // because the geometry manager is then null and the first call on it throws.
                Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Alert, 39003, "Failed to create geometry document.", ex);
                return null;
            }
        }

        /// <summary>
        /// This method does the pre-wizard serial number check and fills the wizard pages
        /// from the decoded serial number.
        /// </summary>
        private void LoadPagesAndSetDefaults()
        {
            IVariablesHandler variablesHandler = Geometries.RheologyGeometry.VariablesHandler;
            IGeometryManager geometryManager = GetGeometryManager();

            _codingEntry = geometryManager.DecodeGeomSerialNumber(_serialNumber);

            // A default geometry type means decoding failed, so nothing is created and
            // CreateDocument returns null.
            if (_codingEntry != null &&
                _codingEntry.GeomType != default(CTGeometryTypeEnum))
            {
                // Creation goes ahead only when the factory also implements
                // IGeometryFactoryAutoFill. With any other factory, _newGeometry is left unset.
                IGeometryFactoryAutoFill autoFillFactory = _geometryFactory as IGeometryFactoryAutoFill;
                if (autoFillFactory != null)
                {
                    string s = autoFillFactory.GetGeometryTypeString(_codingEntry.GetFormGeometryType());
                    // A null type string from the factory stops creation for this serial number.
                    if (s != null)
                    {
                        _newGeometry = _geometryFactory.Create(_codingEntry.GetFormGeometryType());
                        _newGeometry.SerialNumber = _serialNumber;
                        // A serial number of 0 hides the number: 0 gives false, and any other
                        // value such as 12345 gives true.
                        _newGeometry.ShowSerialNumber = _serialNumber != 0;

                        // A geometry that does not implement IGeometryWizard gets no pages and no
                        // checks, but it is still kept, so CreateDocument saves it as created.
                        if (_newGeometry is IGeometryWizard wizardGeom)
                        {
                            wizardGeom.OnStartNewGeometryWizard();

                            // The old pages are removed before the new ones are inserted, so an
                            // index that starts at 0 places the pages in GetWizardPages order
                            // ahead of any remaining page.
                            RemoveGeometrySpecificPages();

                            int pageIndex = 0;
                            foreach (var pageDef in _newGeometry.GetWizardPages())
                            {
                                // AddPage inserts a wizard page that wraps pageDef.Page. The
                                // second GeometryWizardPage built below wraps the same Page object
                                // and is used only for filling and checking; it is never added to
                                // the control.
                                AddPage(pageDef, pageIndex);
                                GeometryWizardPage geometryWizardPage = new GeometryWizardPage(pageDef.Page)
                                {
                                    Title = pageDef.Title,
                                    Description = pageDef.Description,
                                    Dock = DockStyle.Fill
                                };
                                geometryWizardPage.GeometryPage.Geometry = _newGeometry;
                                geometryWizardPage.GeometryPage.Preferences = variablesHandler.VariablePreferences;
                                geometryWizardPage.GeometryPage.VariablesHandler = variablesHandler;

                                // Text pages receive the geometry's default name and notes. Other
                                // page types let the geometry react through OnNextPage before the
                                // values are copied into the page.
                                if (geometryWizardPage.GeometryPage.PageType == GeometryPageType.Text)
                                {
                                    geometryWizardPage.GeometryPage.Geometry.Name = geometryWizardPage.GeometryPage.Geometry.GetDefaultName(variablesHandler, variablesHandler.VariablePreferences);
                                    geometryWizardPage.GeometryPage.Geometry.Notes = geometryWizardPage.GeometryPage.Geometry.GetDefaultNotes(variablesHandler, variablesHandler.VariablePreferences);
                                }
                                else
                                {
                                    wizardGeom.OnNextPage(geometryWizardPage.GeometryPage);
                                }
                                geometryWizardPage.GeometryPage.CopyFromGeometry();

                                // AutoFill runs after CopyFromGeometry, so decoded values from the
                                // coding entry are applied on top of what the page copied from the
                                // geometry.
                                if (geometryWizardPage.GeometryPage is IGeometryPageAutoFill afPage)
                                {
                                    afPage.AutoFill(_codingEntry);
                                }
                                // Simulates pressing Next so page validation runs; a Cancel result
                                // stops auto-fill and leaves no geometry to save.
                                WizardPageEventArgs nextArgs = new WizardPageEventArgs(geometryWizardPage, pageIndex);
                                WizardControlNextButtonClicked(this, nextArgs);
                                if (nextArgs.Cancel)
                                {
                                    _newGeometry = null;
                                    return;
                                }
                                // The index advances only after a check passes, so each page is
                                // inserted directly after the one before it.
                                pageIndex++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared Next logic. A type-select page with no selection cancels; otherwise it creates a
        /// fresh geometry that replaces _newGeometry. A geometry page that fails validation
        /// cancels, and SkipToFinishPage moves the target index to the last page. The auto-fill
        /// loop reads only Cancel, so a changed PageIndex has no effect there.
        /// </summary>
        private void WizardControlNextButtonClicked(object sender, WizardPageEventArgs e)
        {
            if (e.Page is GeometryTypeSelectWizardPage p1)
            {
                // The value -1 is the type-select page's marker for no selection.
                if ((int)p1.SelectedGeometryType != -1)
                {
                    _newGeometry = _geometryFactory.Create(p1.SelectedGeometryType);
                    _newGeometry.SerialNumber = _serialNumber;
                    _newGeometry.ShowSerialNumber = _serialNumber != 0;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else if (e.Page is GeometryWizardPage p2)
            {
                if (!p2.CheckPageIsValid())
                {
                    e.Cancel = true;
                }
                else if (p2.SkipToFinishPage)
                {
                    // For example, with PageCount 5 the target index becomes 4.
                    e.PageIndex = _wizardControl.PageCount - 1;
                }
            }
        }

        /// <summary>
        /// Called for each wizard pages specified by the selected geometry.
        /// </summary>
        /// <param name="page">The wizard page definition.</param>
        private void AddPage(GeometryPageDefinition page, int pageIndex, bool append = false)
        {
            IVariablesHandler variablesHandler = Geometries.RheologyGeometry.VariablesHandler;

            // The definition's Page is bound to _newGeometry and to the shared variables handler
            // before it is wrapped, so whatever the page validates uses the new geometry.
            page.Page.Geometry = _newGeometry;
            page.Page.Preferences = variablesHandler.VariablePreferences;
            page.Page.VariablesHandler = variablesHandler;

            GeometryWizardPage wizardPage = new GeometryWizardPage(page.Page)
            {
                Title = page.Title,
                Description = page.Description,
                Dock = DockStyle.Fill
            };
            if (append)
            {
                _wizardControl.AddPage(wizardPage);
            }
            else
            {
                // Inserting at pageIndex puts the page at that position: 0 puts it first, and
                // every existing page moves one place down.
                _wizardControl.InsertPage(pageIndex, wizardPage);
            }
        }

        /// <summary>
        /// Remove all pages from the wizard except for GeometryTypeSelectWizardPage.
        /// </summary>
        private void RemoveGeometrySpecificPages()
        {
            IGeometry geometry = null;

            // The loop walks from the end, so removing page i does not shift any page that is
            // still to be visited.
            for (int i = _wizardControl.PageCount - 1; i >= 0; --i)
            {
                if (_wizardControl.GetPage(i) is GeometryWizardPage gwp)
                {
                    if (geometry == null)
                    {
                        // Only the geometry of the highest-index geometry page is remembered. That
                        // single geometry is disposed below, and only when it is a
                        // RheologyGeometry.
                        geometry = gwp.GeometryPage.Geometry;
                    }
                    _wizardControl.RemovePage(i);
                }
            }

            if (geometry as Geometries.RheologyGeometry is Geometries.RheologyGeometry g) g.Dispose();
        }

        /// <summary>
        /// Create and configure geometry document.
        /// </summary>
        /// <returns>Geometry document or null on failure.</returns>
        private GeometryDoc CreateDocument()
        {
            // The is-pattern fails on null, so OnFinishNewGeometryWizard is skipped when no
            // geometry exists or a page check cancelled.
            if (_newGeometry is IGeometryWizard wizardGeom)
            {
                wizardGeom.OnFinishNewGeometryWizard();
            }

            if (_newGeometry == null)
            {
                return null;
            }

            GeometryDoc geometryDoc = new GeometryDoc
            {
                Geometry = _newGeometry
            };

            // The instrument type is copied only when the app exposes an instrument; otherwise the
            // document keeps its default type.
            if (MainApp.App is IHasInstrument app)
            {
                geometryDoc.InstrumentType = app.Instrument.InstrumentType;
            }

            // The document is first saved under a new file name in the user geometry directory and
            // only then added to the manager.
            geometryDoc.SaveAs(geometryDoc.NewFileName(GetGeometryManager().UserGeometryDirectory));
            GetGeometryManager().AddGeometry(geometryDoc);

            return geometryDoc;
        }

        private IGeometryManager GetGeometryManager()
        {
            // Returns null when the app is not an IGeometryApp.
            if (MainApp.App is IGeometryApp geomApp)
            {
                CheckParameter.ForNull(geomApp, null);

                return geomApp.GeometryManager;
            }
            return null;
        }
        #endregion Methods
    }
}
