using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Misc.CustomControls;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
    /// <summary>
    /// Base for one expandable section of a calibration tab. The tab connects each section to the
    /// instrument, forwards run state changes and opens or closes the sections' expanders.
    /// </summary>
    public class CalibrationSectionBase : UserControl
    {
        private ControlExpander _expander;
        private bool _showCalibration;
        private CalibrationRequiredState _state;
        private ScalarPool _panelScalars;

        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);

        /// <summary>
        /// Raised when the section's expander opens, so the tab can close the other sections.
        /// </summary>
        public event EventHandler ExpanderOpened;

        /// <summary>
        /// The instrument given to Connect; null until then.
        /// </summary>
        protected IInstrument Instrument { get; private set; }

        /// <summary>
        /// The geometry given to Connect by a geometry calibration tab; null for other sections.
        /// </summary>
        protected IGeometry Geometry { get; private set; }

        /// <summary>
        /// The calibration state the section last showed.
        /// </summary>
        public CalibrationRequiredState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// The calibration state this section reports; None unless a derived section knows it.
        /// </summary>
        protected virtual CalibrationRequiredState CalibrationState
        {
            get { return CalibrationRequiredState.None; }
        }

        /// <summary>
        /// True when a run state change should collapse this section's expander.
        /// </summary>
        public virtual bool DoCloseExpander
        {
            get { return false; }
        }

        /// <summary>
        /// Expander that shows and hides the section body; derived sections assign it.
        /// </summary>
        protected ControlExpander Expander
        {
            get { return _expander; }
            set
            {
                if (_expander != null)
                {
                    _expander.ExpandedStateChanged -= ExpanderExpandedStateChanged;
                }
                _expander = value;
                if (_expander != null)
                {
                    _expander.ExpandedStateChanged += ExpanderExpandedStateChanged;
                }
            }
        }

        private void ExpanderExpandedStateChanged(object sender, EventArgs e)
        {
            if (_expander != null && !_expander.IsDisposed && _expander.ExpandedState)
            {
                OnExpanderOpened();
            }
        }

        /// <summary>
        /// Tells the tab that this section opened; sections with more than one expander call it
        /// for their other expanders too.
        /// </summary>
        protected void OnExpanderOpened()
        {
            ExpanderOpened?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Panel whose inputs the panel helper binds; derived sections supply it.
        /// </summary>
        protected virtual Control MasterForm
        {
            get { return null; }
        }

        /// <summary>
        /// Binds MasterForm's inputs to the scalars; null until InitializePanelHelper has run
        /// with a variables handler present.
        /// </summary>
        protected WinFormScalarFormControlHelper PanelHelper { get; private set; }

        /// <summary>
        /// Shows the panel helper's input errors; InitializePanelHelper makes one when a derived
        /// section has set none.
        /// </summary>
        protected ErrorProvider ErrorProvider { get; set; }

        /// <summary>
        /// Builds the panel helper for MasterForm over the given scalars, checked against the
        /// instrument's limits, and reports each changed scalar to OnScalarChanged.
        /// </summary>
        protected void InitializePanelHelper(IInstrument instrumentIn, IContainer components, ScalarPool scalarPool)
        {
            if (_panelScalars != null)
            {
                _panelScalars.Events.OnChanged -= ScalarsChanged;
            }
            _panelScalars = scalarPool;
            if (scalarPool == null)
            {
                return;
            }
            scalarPool.Events.OnChanged += ScalarsChanged;

            IVariablesApp va = MainApp.App as IVariablesApp;
            if (va != null && va.VariablesHandler != null)
            {
                List<ILimitsPool> limits = new List<ILimitsPool>();
                IInstrumentDataSupport ids = instrumentIn as IInstrumentDataSupport;
                if (ids != null)
                {
                    limits.Add(ids.Limits);
                }
                IVariablesHandler variablesHandler = va.VariablesHandler;
                if (PanelHelper != null)
                {
                    PanelHelper.Dispose();
                }
                PanelHelper = new WinFormScalarFormControlHelper(scalarPool, variablesHandler, variablesHandler.VariablePreferences,
                                                                 limits, null, 0, this);
                if (ErrorProvider == null)
                {
                    ErrorProvider = components != null ? new ErrorProvider(components) : new ErrorProvider();
                    ErrorProvider.ContainerControl = this;
                }
                PanelHelper.ErrorProvider = ErrorProvider;
                if (MasterForm != null)
                {
                    PanelHelper.InitializeForm(MasterForm);
                }
            }
        }

        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            // The pool can raise events off the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new ScalarsChangedDelegate(OnScalarsChanged), sender, e);
            }
            else
            {
                OnScalarsChanged(sender, e);
            }
        }

        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            for (int n = 0; n < e.Count; n++)
            {
                Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(e[n]);
                if (id != Guid.Empty)
                {
                    OnScalarChanged(id);
                }
            }
        }

        /// <summary>
        /// A scalar of the pool given to InitializePanelHelper changed.
        /// </summary>
        protected virtual void OnScalarChanged(Guid scalarId)
        {
        }

        /// <summary>
        /// Brings the section's buttons and state up to date with the instrument.
        /// </summary>
        protected virtual void UpdateControls()
        {
        }

        /// <summary>
        /// Unhooks what the section hooked up in OnConnected; called when the section is disposed.
        /// </summary>
        protected virtual void Disconnect()
        {
        }

        /// <summary>
        /// Shows headerText in the header with {0} the value times factor, formatted in the
        /// variable's current display units, and {1} those units.
        /// </summary>
        protected void ShowCurrentValueInHeader(double value, Guid variableId, string headerText, double factor)
        {
            IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);
            IVariablesHandler variablesHandler = ((IVariablesApp)MainApp.App).VariablesHandler;
            string formattedValue = variable.Format(value * factor, variablesHandler.VariablePreferences, null, true, 0, false);
            string units = variable.GetCurrentUnits(variablesHandler.VariablePreferences, null);
            HeaderText = string.Format(CultureInfo.CurrentCulture, headerText, formattedValue, units);
        }

        /// <summary>
        /// Text of the section's expander header.
        /// </summary>
        public string HeaderText
        {
            get { return _expander != null ? _expander.ExpanderText : Text; }
            set
            {
                if (_expander != null)
                {
                    _expander.ExpanderText = value;
                }
                Text = value;
            }
        }

        /// <summary>
        /// Whether the calibration part of the section is shown; setting it opens or closes the
        /// expander to match.
        /// </summary>
        public bool ShowCalibration
        {
            get { return _showCalibration; }
            set
            {
                _showCalibration = value;
                OnShowCalibrationChanged();
            }
        }

        protected virtual void OnShowCalibrationChanged()
        {
            if (_expander != null && !_expander.IsDisposed)
            {
                _expander.ExpandedState = _showCalibration;
            }
        }

        /// <summary>
        /// Attaches the section to the instrument and brings it up to the current run state.
        /// </summary>
        public virtual void Connect(IInstrument instrument)
        {
            Instrument = instrument;
            OnConnected();
            OnRunStateChanged();
        }

        /// <summary>
        /// Attaches a geometry section to the instrument and the geometry it calibrates.
        /// </summary>
        public void Connect(IInstrument instrument, IGeometry geometry)
        {
            Geometry = geometry;
            Connect(instrument);
        }

        /// <summary>
        /// Called once Instrument (and Geometry) are set; derived sections hook up here.
        /// </summary>
        protected virtual void OnConnected()
        {
        }

        /// <summary>
        /// Called by the tab when the instrument's run state or master changes.
        /// </summary>
        public virtual void OnRunStateChanged()
        {
            if (DoCloseExpander)
            {
                CloseExpander();
            }
            UpdateControls();
        }

        public virtual void OpenExpander()
        {
            if (_expander != null && !_expander.IsDisposed)
            {
                _expander.ExpandedState = true;
            }
        }

        public virtual void CloseExpander()
        {
            if (_expander != null && !_expander.IsDisposed)
            {
                _expander.ExpandedState = false;
            }
        }

        /// <summary>
        /// Releases what the section holds; derived sections extend it and call the base.
        /// </summary>
        protected virtual void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                Disconnect();
                if (_panelScalars != null)
                {
                    _panelScalars.Events.OnChanged -= ScalarsChanged;
                    _panelScalars = null;
                }
                if (PanelHelper != null)
                {
                    PanelHelper.Dispose();
                    PanelHelper = null;
                }
                Expander = null;
                Instrument = null;
                Geometry = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            DisposeMain(disposing);
            base.Dispose(disposing);
        }
    }
}
