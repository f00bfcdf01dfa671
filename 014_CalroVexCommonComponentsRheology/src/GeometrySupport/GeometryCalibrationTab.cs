using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.Utils;
using RunStateEventArgs = CalroVex.CommonComponents.ResultsHandler.RunStateEventArgs;

namespace CalroVex.CommonComponents.RheologyGeneralUI.GeometrySupport
{
    /// <summary>
    /// The tab for calibration in geometry view
    /// </summary>
    public partial class GeometryCalibrationTab : DocTabBase
    {
        #region Fields
        /// <summary>
        /// Null when settings are not a GeometryCalibrationViewSettings; DisposeMain then
        /// dereferences it without a check.
        /// </summary>
        private readonly GeometryCalibrationViewSettings _viewSettings;
        /// <summary>
        /// Stays null until the first AddSection call, so RefreshFromSettings and the event
        /// handlers need at least one section added before they run.
        /// </summary>
        private List<CalibrationSectionBase> _sections;

        /// <summary>
        /// Parameterless delegate so BeginInvoke can marshal the refresh to the UI thread without
        /// arguments.
        /// </summary>
        private delegate void NoParametersDelegate();
        #endregion

        #region Constructor
        public GeometryCalibrationTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = Properties.Resources.GeometryCalibrationTabName;

            // ConnectView runs before InitializeComponent, so the settings must not touch child
            // controls during connection.
            _viewSettings = settings as GeometryCalibrationViewSettings;
            CheckParameter.ForNull(_viewSettings, null);

            if (_viewSettings != null)
            {
                _viewSettings.ConnectView(this);
            }

            InitializeComponent();

            // Events are only wired when the document exposes a geometry; without it the tab never
            // reacts to run-state or controller changes.
            var docHasGeometry = doc as IHasGeometry;
            CheckParameter.ForNull(docHasGeometry, null);

            if (docHasGeometry != null)
            {
                var geometry = docHasGeometry.Geometry;
                if (geometry != null)
                {
                    // the geometry's name is the header text.
                    headerControl.HeaderText = geometry.Name;

                    // typeimage (icon) is the header image.
                    if (geometry.TypeImage != null)
                    {
                        // The icon is rebuilt at 32 by 32 before conversion so the header image
                        // has a fixed size whatever sizes the source icon holds.
                        using (var icon = new Icon(geometry.TypeImage, new Size(32, 32)))
                        {
                            headerControl.HeaderImage = icon.ToBitmap();
                        }
                    }
                }
                ConnectEvents();
            }
        }

        /// <summary>NO-OP default constructor</summary>
        /// <remarks>needed iff you have a UserControls in any form that are being designed.</remarks>
        public GeometryCalibrationTab()
        {
            // Designer-only path: no settings, no events, no sections, so disposing it reaches
            // DisposeMain with null settings.
            InitializeComponent();
        }
        #endregion
        #region Properties

        /// <summary>
        /// The view settings of this tab
        /// </summary>
        protected GeometryCalibrationViewSettings ViewSettings
        {
            get { return _viewSettings; }
        }
       

        /// <summary>
        /// List of calibration data sections added via AddSection()
        /// </summary>
        protected List<CalibrationSectionBase> Sections
        {
            get { return _sections; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Add a CalibrationSectionBase-derived section
        /// </summary>
        /// <param name="section">The section to add</param>
        protected void AddSection(CalibrationSectionBase section)
        {
            // Lazy creation lets derived constructors add sections in any order after the base
            // constructor.
            if (_sections == null)
            {
                _sections = new List<CalibrationSectionBase>();
            }

            _sections.Add(section);
        }

        /// <summary>
        /// Gets the language
        /// </summary>
        /// <returns>return the language</returns>
        public string GetLanguage()
        {
            return @"English";
        }

        private void ConnectEvents()
        {
            // Subscriptions are kept by the instrument, so they must be removed in
            // DisconnectEvents or the tab stays referenced after disposal.
            if (MainApp.App is IHasInstrument myApp)
            {
                var inst = myApp.Instrument;

                inst.RunStateChanged += InstrumentRunStateChanged;
                inst.MasterChanged += InstrumentMasterChanged;
            }
        }

        private void DisconnectEvents()
        {
            // Looks the app up again rather than keeping it, so the instrument unsubscribed from
            // must still be the one subscribed to.
            var myApp = MainApp.App as IHasInstrument;

            // throw less exceptions to make designer more stable
            if (!DesignMode)
            {
                CheckParameter.ForNull(myApp, null);
            }

            if(myApp != null)
            {
                var inst = myApp.Instrument;

                inst.RunStateChanged -= InstrumentRunStateChanged;
                inst.MasterChanged -= InstrumentMasterChanged;
            }
        }

        /// <summary>
        /// Creates the default view settings for this tab
        /// </summary>
        /// <returns>new view settings</returns>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new GeometryCalibrationViewSettings();
        }

        /// <summary>
        /// Call back for RunState Change
        /// </summary>
        /// <param name="sender">Instrument issuing the callback</param>
        /// <param name="e">unused</param>
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (InvokeRequired)
            {
                // Instrument events may arrive on a worker thread; BeginInvoke queues the refresh
                // without blocking the instrument thread.
                BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
                return;
            }

            OnRunStateChanged();
        }

        private void InstrumentMasterChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // A controller change is handled as a run-state change so sections re-evaluate
                // their state either way.
                BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
                return;
            }

            OnRunStateChanged();
        }

        /// <summary>
        /// Instrument Run-state has changed. Possibly from running to idle, for example.
        /// </summary>
        private void OnRunStateChanged()
        {
            foreach (CalibrationSectionBase cs in _sections)
            {
                cs.OnRunStateChanged();
            }
        }

        /// <summary>
        /// Refreshes the Global Calibration Geometry from settings
        /// </summary>
        public override void RefreshFromSettings()
        {
            // With the base mapping every command gives -1, so no section is opened unless a
            // derived class overrides MenuCommandToSection.
            RefreshFromSettings(MenuCommandToSection(ViewSettings.OpenSection));
        }

        /// <summary>
        /// Minimal default class
        /// </summary>
        /// <remarks>Always returns -1</remarks>
        protected virtual int MenuCommandToSection(string command)
        {
            return -1;
        }

        /// <summary>
        /// Refresh the display from changes triggered external to me
        /// </summary>
        public void RefreshFromSettings(int sectionToOpen)
        {
            // open the requested section
            if (sectionToOpen >= 0 && sectionToOpen < _sections.Count)
            {
                var section = Sections[sectionToOpen];
                section.OpenExpander();
                // Opening first and then closing the rest keeps exactly one section expanded.
                CloseOtherSections(section);
            } 
        }

        private void CloseOtherSections(CalibrationSectionBase openedSection)
        {
            foreach (CalibrationSectionBase cs in _sections)
            {
                if (cs != openedSection)
                {
                    cs.CloseExpander();
                }
            }
        }

        /// <summary>
        /// Needed to allow changes to both derived and base class while leaving Dispose() untouched.
        /// </summary>
        /// <param name="disposing">needed IAW Dispose() pattern.</param>
        protected virtual void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                DisconnectEvents();
                // Disconnects the settings from this view so they no longer refer to the disposed
                // tab.
                _viewSettings?.DisconnectView();
            }
        }

        /// <summary>
        /// Part of the destructor stuff
        /// </summary>
        /// <param name="disposing">true when managed resources are to be released</param>
        /// <remarks>
        /// This notification pattern of extending the parent class Dispose()
        /// is cleaner than the version that writes the Dispose stuff into the parent class
        /// and calls the DisposeMain() function from the parent and will allow
        /// for easier development derived classes in the future.
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Runs after the designer components are freed and before the base class, so derived
            // cleanup still sees a live control.
            DisposeMain(disposing);

            base.Dispose(disposing);
        }
        #endregion
    }
}
