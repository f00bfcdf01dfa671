/*
 * Shows a document's geometry as a tab that hosts a WPF GeometryTemplate. Into that template it
 * loads a XAML form file named by the geometry, and it binds the form to the geometry's scalar
 * pool through a WPFScalarFormControlHelper kept in the form panel's Tag. Whether the form can be
 * edited depends on whether this geometry is the instrument's selected one, on the instrument's
 * online, master, running and busy state, and on the Guardian permission to create geometries.
 * Instrument run-state and master events re-check that state. Variable preference changes, and
 * geometry scalar changes that the geometry flags, rebuild the form values. Events hooked in the
 * constructor are unhooked again on dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Windows.Media.Imaging;
using CalroVex.Common.ApplicationSupport;
using CalroVex.Common.PublicInterfaces.Guardian;
using System.Windows.Controls;
using RunStateEventArgs = CalroVex.CommonComponents.ResultsHandler.RunStateEventArgs;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    public class GeometryTab : DocTabBase
    {
        #region ctor

        /// <summary>
        /// Order matters here: the view settings are connected first, then the XAML host is
        /// ensured, then events are hooked. ViewActivated then loads the form, because the scroll
        /// viewer starts empty.
        /// </summary>
        public GeometryTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            IHasGeometry geometryDoc = doc as IHasGeometry;
            CheckParameter.ForAsFailure(geometryDoc, null);
            IGeometry geometry = geometryDoc.Geometry;

            Title = Properties.Resources.GeometryTabName;
            _viewSettings = settings as GeometryViewSettings;
            CheckParameter.ForAsFailure(_viewSettings, null);
            _viewSettings.ConnectView(this, null);
            InitializeComponent();
            AssureXAMLControl();
            ConnectEvents();
            ViewActivated();
            VisibleChanged += new System.EventHandler(this.GeometryTabVisibleChanged);
        }

        /// <summary>
        /// Re-ensures the XAML host each time the tab becomes visible.
        /// </summary>
        private void GeometryTabVisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                AssureXAMLControl();
            }
        }

        protected override void SetXAMLControlChild(System.Windows.Forms.Integration.ElementHost xamlControl)
        {
            xamlControl.Child = this.Template;
        }

        /// <summary>
        /// Created on first use, whether from SetXAMLControlChild or through ScrollViewer, and the
        /// same template instance is reused after that.
        /// </summary>
        private GeometryTemplate Template
        {
            get
            {
                if (_template == null)
                {
                    _template = new GeometryTemplate();
                }
                return _template;
            }
        }

        private System.Windows.Controls.ScrollViewer ScrollViewer
        {
            get { return Template.scrollViewer; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// If this geometry is the instrument's selected one, editing needs the instrument to be
        /// offline, or online as master and neither running nor busy. Both branches also need the
        /// create-geometries permission whenever a Guardian is present. For example, the active
        /// geometry on an online master that is running gives false, while a geometry that is not
        /// active depends only on the permission.
        /// </summary>
        private bool DoEnableForm
        {
            get
            {
                bool doEnable = false;
                IHasInstrument instrumentDoc;
                if ( IsActiveGeometry &&
                    (instrumentDoc = MainApp.App as IHasInstrument) != null )
                {
                    IInstrument instrument = instrumentDoc.Instrument;
                    CheckParameter.ForNull(instrumentDoc, null);
                    if (instrumentDoc != null)
                    {
                        doEnable = (!instrument.IsOnline
                                   || (instrument.IsMaster && 
                                        !instrument.IsRunning && !instrument.IsBusy))
                                   && (MainApp.App.Guardian == null
                                       || MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSettingGuid));
                    }
                }
                else
                {
                    doEnable = (MainApp.App.Guardian == null
                               || MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSettingGuid));
                }
                return doEnable;
            }
        }
        /// <summary>
        /// True only when the document has a geometry and it is the same object the instrument's
        /// GeometryManager has selected; a null geometry gives false.
        /// </summary>
        private bool IsActiveGeometry
        {
            get
            {
                bool activeGeom = false;
                IHasGeometry geometryDoc = Doc as IHasGeometry;
                CheckParameter.ForAsFailure(geometryDoc, null);
                IGeometry geometry = geometryDoc.Geometry;
                if (geometry != null)
                {
                    IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
                    CheckParameter.ForNull(hasInstrument, null);
                    if (hasInstrument != null)
                    {
                        IInstrumentGeometry instGeom
                            = hasInstrument.Instrument as IInstrumentGeometry;
                        CheckParameter.ForNull(instGeom, null);
                        if (geometry == instGeom.GeometryManager.SelectedGeometry)
                        {
                            activeGeom = true;
                        }
                    }
                }
                return activeGeom;
            }
        }

        public override void OnViewActivated(bool viewTypeChanged)
        {
            ViewActivated();
        }

        /// <summary>
        /// Resolves the form file name, loads and binds the form, sets the header, then swaps it
        /// into the scroll viewer. A name without an extension gets ".taf", so "ConePlate" becomes
        /// "ConePlate.taf". If loading fails, the current content stays in place.
        /// </summary>
        public void LoadSettings()
        {
            IHasGeometry geometryDoc = Doc as IHasGeometry;
            CheckParameter.ForAsFailure(geometryDoc, null);
            if (geometryDoc != null)
            {
                IGeometry geometry = geometryDoc.Geometry;
                if (geometry != null)
                {
                    IVariablesHandler variablesHandler = Doc as IVariablesHandler;
                    CheckParameter.ForAsFailure(variablesHandler, null);
                    string xamlFileName = geometry.XAMLFileNameGeometry;
                    if (!Path.HasExtension(xamlFileName))
                    {
                        xamlFileName += ".taf";
                    }
                    object form = LoadXamlFormFromName(xamlFileName);
                    if (form != null)
                    {
                        InitializeForm(form as Panel, xamlFileName,
                                       geometry as IHasScalars, geometry.Limits);
                        CheckParameter.ForAsFailure(form is System.Windows.UIElement, null);
                        Template.headerText.Text = geometry.Name;
                        if (geometry.TypeImage != null)
                        {
                            // The type image is written into a memory stream and rewound to
                            // position 0 so that the BitmapImage reads it from the start when
                            // EndInit decodes it.
                            BitmapImage bi2 = new BitmapImage();
                            bi2.BeginInit();
                            MemoryStream ms = new MemoryStream();
                            geometry.TypeImage.Save(ms);
                            ms.Position = 0;
                            bi2.StreamSource = ms;
                            bi2.EndInit();
                            Template.headerImage.Source = bi2;
                            Template.headerImage.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            Template.headerImage.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        // DisposeForm finds the old helper through ScrollViewer.Content, so it has
                        // to run before the new form replaces that content; otherwise it would
                        // dispose the new form's helper.
                        DisposeForm();
                        ScrollViewer.Content = form as System.Windows.UIElement;
                    }
                }
            }
            Trace.WriteLine("GeomTab: loadSettings");
        }

        private object LoadXamlFormFromName(string filename)
        {
            // The file is looked up in the TAF folder under the startup path, in the fixed
            // language "English".
            object dialog = CDialogTreeControl.LoadXAMLFormFromName(filename, GetXamlDataFilePath(), GetLanguage());
            if (dialog == null)
            {
                Trace.WriteLine("Failed to load geometry xaml form " + filename);
            }
            return dialog;
        }

        public string GetXamlDataFilePath()
        {
            return System.Windows.Forms.Application.StartupPath + @"\TAF\";
        }

        public string GetLanguage()
        {
            return @"English";
        }

        /// <summary>
        /// Initialize form with scalar pool
        /// </summary>
        /// <param name="form">form to initialize</param>
        /// <param name="formName">name of display form file to initialize</param>
        /// <param name="scalarObject">object holding the scalar pool</param>
        /// <param name="additionalLimits">additional limits pool</param>
        private void InitializeForm(Panel form, string formName,
                                    IHasScalars scalarObject,
                                    ILimitsPool additionalLimits)
        {
            // The geometry's own limits go into the list first, then the instrument's limits if it
            // supports IInstrumentDataSupport; either can be absent, leaving the list short or
            // empty.
            var globalLimits = new System.Collections.Generic.List<ILimitsPool>();
            if (additionalLimits != null)
            {
                globalLimits.Add(additionalLimits);
            }
            IHasInstrument instrumentDoc = MainApp.App as IHasInstrument;
            CheckParameter.ForNull(instrumentDoc, null);
            if (instrumentDoc != null)
            {
                IInstrumentDataSupport collector = instrumentDoc.Instrument as IInstrumentDataSupport;
                if (collector != null)
                {
                    globalLimits.Add(collector.Limits);
                }
            }

            IVariablePreferences varPrefs = RheologyGeometry.VariablePreferences;
            // The helper's enabled state is set from DoEnableForm only when it is created;
            // OnRunStateChanged keeps it current afterwards.
            WPFScalarFormControlHelper scalarFormControlHelper = new WPFScalarFormControlHelper(
                scalarObject.ScalarPool,
                Doc as IVariablesHandler,
                varPrefs,
                globalLimits,
                scalarObject as IScalarsEditable,
                1,
                this)
            {
                IsEnabled = DoEnableForm,
                Form = form
            };

            // Every later lookup of the helper, in GetHelper, ReinitializeForm, OnRunStateChanged
            // and DisposeForm, goes through this Tag.
            form.Tag = scalarFormControlHelper;

            // An empty message means success. A non-empty one is only traced, and the form is
            // still shown.
            string errMess = scalarFormControlHelper.InitializeForm(form, false);
            if (errMess.Length > 0)
            {
                Trace.WriteLine("Failed to initialize geometry form " + formName + " : " + errMess);
            }
        }

        /// <summary>
        /// Does nothing when the panel's Tag holds no helper; it passes false, as the first
        /// initialization does, while RefreshPageValues passes true.
        /// </summary>
        private void ReinitializeForm(Panel form)
        {
            WPFScalarFormControlHelper helper = form.Tag as WPFScalarFormControlHelper;
            if (helper != null)
            {
                helper.InitializeForm(form, false);
            }
        }
        public void SaveSettings()
        {
            Trace.WriteLine("GeomTab: saveSettings");
        }

        private void VariablePreferencesPreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            RefreshPageValues();
        }

        /// <summary>
        /// Acts only when a form is loaded, and then uses the helper found in that panel's Tag
        /// directly.
        /// </summary>
        private void RefreshPageValues()
        {
            if (ScrollViewer.Content != null)
            {
                System.Windows.Controls.Panel panel = GetPanel();
                WPFScalarFormControlHelper helper = GetHelper(panel);
                helper.InitializeForm(panel, true);
            }
        }

        private WPFScalarFormControlHelper GetHelper(System.Windows.Controls.Panel panel)
        {
            WPFScalarFormControlHelper helper = panel.Tag as
                WPFScalarFormControlHelper;
            return helper;
        }

        private System.Windows.Controls.Panel GetPanel()
        {
            Panel panel = ScrollViewer.Content as Panel;
            return panel;
        }

        /// <summary>
        /// Hooks preference changes and, when the app has an instrument, its run-state and master
        /// changes. The scalar pool is hooked only when the geometry implements IGeometryFormUpdate
        /// and has a pool. DisconnectEvents repeats the same conditions so that each hook is
        /// removed.
        /// </summary>
        private void ConnectEvents()
        {
            IHasGeometry geometryDoc = Doc as IHasGeometry;
            CheckParameter.ForNull(geometryDoc, null);
            if (geometryDoc != null)
            {
                IVariablesHandler variablesHandler = Doc as IVariablesHandler;
                CheckParameter.ForNull(variablesHandler, null);
                if (variablesHandler != null)
                {
                    CheckParameter.ForNull(variablesHandler.VariablePreferences, null);
                    CheckParameter.ForNull(geometryDoc.Geometry != null, null);
                    variablesHandler.VariablePreferences.PreferenceChanged += VariablePreferencesPreferenceChanged;

                    IHasInstrument instrumentDoc = MainApp.App as IHasInstrument;
                    if (instrumentDoc != null)
                    {
                        IInstrument instrument = instrumentDoc.Instrument;
                        instrument.RunStateChanged += new EventHandler<RunStateEventArgs>(InstrumentRunStateChanged);
                        instrument.MasterChanged += InstrumentMasterChanged;
                    }

                    IHasScalars geometryHasScalar = geometryDoc.Geometry as IHasScalars;

                    var updatingScalarObject = geometryHasScalar as IGeometryFormUpdate;
                    if ((updatingScalarObject != null)
                        && (geometryHasScalar.ScalarPool != null))
                    {
                        geometryHasScalar.ScalarPool.Events.OnChanged += GeometryScalarChanged;
                    }

                }

            }
        }

        /// <summary>
        /// Both instrument events end in OnRunStateChanged, posted to the control's thread with
        /// BeginInvoke when raised on another thread.
        /// </summary>
        private void InstrumentMasterChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
            }
            else
            {
                OnRunStateChanged();
            }
        }

        private void DisconnectEvents()
        {
            IHasGeometry geometryDoc = Doc as IHasGeometry;
            CheckParameter.ForNull(geometryDoc, null);
            if (geometryDoc != null)
            {
                CheckParameter.ForNull(geometryDoc.Geometry, null);
                IVariablesHandler variablesHandler = Doc as IVariablesHandler;
                CheckParameter.ForNull(variablesHandler, null);
                if (variablesHandler != null)
                {
                    variablesHandler.VariablePreferences.PreferenceChanged -= VariablePreferencesPreferenceChanged;
                    IHasInstrument instrumentDoc = MainApp.App as IHasInstrument;
                    if (instrumentDoc != null)
                    {
                        IInstrument instrument = instrumentDoc.Instrument;
                        // Unsubscribing with a newly created delegate works because delegate
                        // equality compares the target and the method.
                        instrument.RunStateChanged -= new EventHandler<RunStateEventArgs>(InstrumentRunStateChanged);
                        instrument.MasterChanged -= InstrumentMasterChanged;
                    }

                    IHasScalars geometryHasScalar = geometryDoc.Geometry as IHasScalars;

                    var updatingScalarObject = geometryHasScalar as IGeometryFormUpdate;
                    if ((updatingScalarObject != null)
                        && (geometryHasScalar.ScalarPool != null))
                    {
                        geometryHasScalar.ScalarPool.Events.OnChanged -= GeometryScalarChanged;
                    }
                }
            }
        }

        /// <summary>
        /// The constructor requires a GeometryViewSettings, which this method supplies as the
        /// default.
        /// </summary>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new GeometryViewSettings();
        }

        /// <summary>
        /// Reloads the form unconditionally, unlike ViewActivated, which loads it only when none is
        /// shown.
        /// </summary>
        public override void RefreshFromSettings()
        {
            LoadSettings();
        }
        #endregion

        #region Event Handlers

        #region Geometry's Instrument Events
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new NoParametersDelegate(OnRunStateChanged));
            }
            else
            {
                OnRunStateChanged();
            }
        }

        /// <summary>
        /// The new enabled state is applied only for the active geometry, and UpdateFormEnable runs
        /// only when the value actually differs from the helper's current state.
        /// </summary>
        private void OnRunStateChanged()
        {
            bool doEnable = DoEnableForm;
            if (IsActiveGeometry)
            {
                Panel pnl = ScrollViewer.Content as Panel;
                CheckParameter.ForNull(pnl, null);
                if (pnl != null)
                {
                    WPFScalarFormControlHelper helper = pnl.Tag as WPFScalarFormControlHelper;
                    if (helper != null)
                    {
                        if (helper.IsEnabled != doEnable)
                        {
                            helper.IsEnabled = doEnable;
                            helper.UpdateFormEnable(helper.Form);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Scans the batch of changes only until the first scalar that the geometry says needs a
        /// form update, then rebuilds the form once, on the UI thread. For a batch of three changes
        /// where only the second qualifies, the loop stops at the second and one rebuild is queued.
        /// </summary>
        private void GeometryScalarChanged(object sender, MultipleEventArgs e)
        {
            ScalarPool pool = sender as ScalarPool;
            if (pool != null)
            {
                using (Transaction.On(pool))
                {
                    IHasGeometry geometryDoc = Doc as IHasGeometry;
                    CheckParameter.ForNull(geometryDoc, null);
                    if (geometryDoc != null)
                    {
                        var geomObserver = geometryDoc.Geometry as IGeometryFormUpdate;
                        CheckParameter.ForNull(geomObserver, null);
                        if (geomObserver != null)
                        {
                            bool updateTab = false;
                            for (int i = 0; i < e.Count; ++i)
                            {
                                ScalarChangedEventArgs arg = e[i] as ScalarChangedEventArgs;
                                if (arg != null)
                                {
                                    if (geomObserver.RequiresFormUpdate(arg.ScalarId))
                                    {
                                        updateTab = true;
                                        break;
                                    }
                                }
                            }
                            if (updateTab)
                            {
                                if (MainApp.App.InvokeRequiredForUI)
                                {
                                    MainApp.App.BeginInvokeForUI(new NoParametersDelegate(OnUpdateForm));
                                }
                                else
                                {
                                    OnUpdateForm();
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Methods

        private void OnUpdateForm()
        {
            ReinitializeForm(GetPanel());
        }

        /// <summary>
        /// Loads the form only while the scroll viewer is empty, so repeated activation does not
        /// rebuild it.
        /// </summary>
        private void ViewActivated()
        {
            if (ScrollViewer.Content == null)
            {
                LoadSettings();
            }
        }

        /// <summary>
        /// Disposes the helper while the form is still in the scroll viewer, then unhooks events,
        /// then disconnects the view settings that the constructor connected.
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            // only handle the disposing part here.
            if (disposing)
            {
                DisposeForm();
                DisconnectEvents();
                _viewSettings.DisconnectView();
            }
        }
        #endregion

        #region Private Attributes
        private readonly GeometryViewSettings _viewSettings;
        private GeometryTemplate _template;
        #endregion

        #region Delegates
        /// <summary>
        /// Disposes only the helper held in the current panel's Tag; the panel itself stays as
        /// content until it is replaced.
        /// </summary>
        private void DisposeForm()
        {
            if (ScrollViewer != null && ScrollViewer.Content != null)
            {
                System.Windows.Controls.Panel panel = ScrollViewer.Content as System.Windows.Controls.Panel;
                CheckParameter.ForNull(panel, null);
                if (panel != null)
                {
                    WPFScalarFormControlHelper scalarFormControlHelper = panel.Tag as
                            WPFScalarFormControlHelper;
                    if (scalarFormControlHelper != null)
                    {
                        scalarFormControlHelper.Dispose();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryTab));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "GeometryTab";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Parameterless callback type used to post work to the UI thread.
        /// </summary>
        private delegate void NoParametersDelegate();
        #endregion
    }
}
