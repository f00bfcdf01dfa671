using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.Variables;
using RunStateEventArgs = CalroVex.CommonComponents.ResultsHandler.RunStateEventArgs;


namespace CalroVex.CommonComponents.RheologyGeneralUI
{
    /// <summary>
    /// Base class for control views for instruments.
    /// </summary>
    public class ControlStateViewBase : DockCntrlBase
    {
        #region -> Protected Members

        /// <summary>Helper class to handle the interaction between the panel controls, variables, and limits.</summary>
        protected WinFormScalarFormControlHelper  panelHelper = null;

        #endregion

        #region -> Private Members

        /// <summary>
        /// A list of limits for the instrument
        /// </summary>
        List<ILimitsPool> _limits;

        /// <summary>
        /// The instrument  
        /// </summary>
        IInstrument _instrument = null;

        /// <summary>
        /// Error provider for the control view.
        /// </summary>
        protected ErrorProvider errorProvider;

        #endregion -> Private Members

        #region -> Constructors
        /// <summary>
        /// Parameterless form used by the designer; it subscribes to no unit-name events, so only
        /// views built with a key react to unit display name changes.
        /// </summary>
        public ControlStateViewBase()
        {
        }

        /// <summary>
        /// Subscribes to unit display name changes when the app offers them; Dispose removes this
        /// handler again with an equal delegate, so the subscription must stay paired with that
        /// removal.
        /// </summary>
        public ControlStateViewBase(string keyStr) :
                base(keyStr)
        {
            //Get events from VariablesApp
            if (MainApp.App != null &&
               MainApp.App is IVariablesApp)
            {
                ((IVariablesApp)MainApp.App).UnitDisplayNamesChanged +=
                    new EventHandler(UnitDisplayNamesChanged);
            }
        }
        #endregion -> Constructors

        #region -> Methods
        /// <summary>
        /// Initializes the panel helper object.
        /// </summary>
        /// <param name="instrumentIn"></param>
        protected void InitializePanelHelper(IInstrument instrumentIn, System.ComponentModel.IContainer components)
        {
            // Create the *single* instance of the error provider for our control(s).
            if (errorProvider == null)
            {
                // Created once and kept across calls, so calling InitializePanelHelper again
                // reuses the same provider instead of adding another to the components container.
                errorProvider = new ErrorProvider(components);
                ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
                // Errors from every control inside this view show through this one provider.
                errorProvider.ContainerControl = this; //container for all controls that have error message
                ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            }
            // With a null instrument only the error provider is set up: no helper, no enable
            // tracking and no event subscriptions.
            if (instrumentIn != null)
            {
                _instrument = instrumentIn;

                // Limits must exist before the helper is built, because the helper receives this
                // list.
                MakeLimits();

                IVariablesApp va = MainApp.App as IVariablesApp;

                if (null != va)
                {
                    IVariablesHandler variablesHandler = va.VariablesHandler;

                    IInstrumentScalars instrumentScalars = _instrument as IInstrumentScalars;

                    if (variablesHandler != null && instrumentScalars != null)
                    {
                        // Built only when the app supplies a variables handler and the instrument
                        // exposes control scalars; otherwise panelHelper keeps its earlier value,
                        // which may be null.
                        panelHelper = new WinFormScalarFormControlHelper(
                            instrumentScalars.ControlScalars,
                            variablesHandler,
                            variablesHandler.VariablePreferences,
                            _limits,
                            null /* no need to get PanelData stuff */,
                            0,    /* no need to change since we aren't getting panel data */
                            this);
                    }
                }

                //multiple controls errors provider
                if (panelHelper != null)
                {
                    panelHelper.ErrorProvider = this.errorProvider;
                }

                // A helper is tied to the form only when a derived view overrides MasterForm with
                // a Panel; the base MasterForm returns null.
                if ((panelHelper != null) && (MasterForm != null) && (MasterForm is Panel))
                {
                    panelHelper.InitializeForm(MasterForm as Panel);
                }

                // UpdateEnableStatus dereferences MasterForm without a null check, so a derived
                // view must return a non-null MasterForm before this runs.
                UpdateEnableStatus();

                // Subscribing again on a second call adds a second handler, and Dispose removes
                // only one.
                _instrument.RunStateChanged += instrument_RunStateChanged;

                IInstrumentGeometry instGeometry = instrumentIn as IInstrumentGeometry;
                if (instGeometry != null && instGeometry.GeometryManager != null)
                {
                    // A geometry change rebuilds the limits and the form, since limits can depend
                    // on the selected geometry.
                    instGeometry.GeometryManager.SelectedGeometryChanged += GeometryManager_SelectedGeometryChanged;
                }
            }
        }
        #region Limits

        /// <summary>
        /// Create list of limits objects in the panel
        /// </summary>
        private void MakeLimits()
        {
            // Always a fresh list, so a helper holding the old list keeps the old limits until it
            // is given the new one.
            _limits = new List<ILimitsPool>();

            IInstrumentDataSupport ids = _instrument as IInstrumentDataSupport;

            if (ids != null)
            {
                // An instrument without data support gives an empty list, so the panel has no
                // limits.
                _limits.Add(ids.Limits);
            }
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Panel whose inputs the helper binds and whose Enabled flag follows mastership; derived
        /// views supply it.
        /// </summary>
        protected virtual Control MasterForm
        {
            get { return null; }
        }
        #endregion
        #region Event Handling
        /// <summary>
        /// The instrument has changed it's running state; update whether
        /// the control is enabled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void instrument_RunStateChanged(object sender,
                RunStateEventArgs e)
        {
            // Run state events may arrive off the UI thread; the update is queued to the UI thread
            // rather than touching controls directly.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new UpdateEnableStatusDelegate(UpdateEnableStatus), null);
            }
            else
            {
                UpdateEnableStatus();
            }
        }

        private delegate void UpdateEnableStatusDelegate();
        /// <summary>
        /// Update whether the control is enabled or not.
        /// </summary>
        private void UpdateEnableStatus()
        {
            // Inputs are editable only while this client controls the instrument.
            MasterForm.Enabled = _instrument.IsMaster;
        }

        /// <summary>
        /// Unit display names have changed -- re-initialize the form helper.
        /// </summary>
        protected void UnitDisplayNamesChanged(object sender, EventArgs e)
        {
            UnitNamesChanged();
        }

        /// <summary>
        /// Unit display names have changed -- re-initialize the form helper.
        /// </summary>
        protected virtual void UnitNamesChanged()
        {
            // Rebuilds the helper so labels show the new unit names; it does nothing before
            // InitializePanelHelper has set the instrument and limits.
            IVariablesApp va = MainApp.App as IVariablesApp;
            if (_instrument != null && _limits != null && va != null)
            {
                IVariablesHandler variablesHandler = va.VariablesHandler;

                IInstrumentScalars instrumentScalars = _instrument as IInstrumentScalars;

                if (variablesHandler != null && instrumentScalars != null)
                {
                    // The new helper replaces the previous one, which is disposed first.
                    if (panelHelper != null)
                    {
                        ((CScalarFormControlHelper)panelHelper).Dispose();
                    }
                    panelHelper = new WinFormScalarFormControlHelper(
                        instrumentScalars.ControlScalars,
                        variablesHandler,
                        variablesHandler.VariablePreferences,
                            _limits,
                        null /* no need to get PanelData stuff */,
                        0 /* no need to change since we aren't getting panel data */,
                        this);
                }
                //multiple controls errors provider
                if (panelHelper != null)
                {
                    panelHelper.ErrorProvider = this.errorProvider;
                }

                if ((panelHelper != null) && (MasterForm != null) && (MasterForm is Panel))
                {
                    panelHelper.InitializeForm(MasterForm as Panel);
                }
            }
        }
        private delegate void ButtonTextUpdateD(Button b, string s);
        protected void UpdateButtonText(Button b, string s)
        {
            // BeginInvoke posts the change and returns at once, so the text may still be old when
            // this method returns.
            if (b.InvokeRequired)
                b.BeginInvoke(new ButtonTextUpdateD(ButtonTextUpdate), b, s);
            else
                ButtonTextUpdate(b, s);
        }
        protected void ButtonTextUpdate(Button b, string s)
        {

            b.Text = s;

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first; the unsubscriptions below still run afterwards.
            base.Dispose(disposing);

            if (_instrument != null)
            {
                // Without this the instrument would keep the view alive and keep calling it after
                // disposal.
                _instrument.RunStateChanged -= instrument_RunStateChanged;
            }

            // Geometry handler is removed only when the geometry manager is still present.
            IInstrumentGeometry instGeometry = _instrument as IInstrumentGeometry;
            if (instGeometry != null && instGeometry.GeometryManager != null)
            {
                instGeometry.GeometryManager.SelectedGeometryChanged -= GeometryManager_SelectedGeometryChanged;
            }

            // A new delegate with the same target and method removes the one added in the
            // constructor.
            if (MainApp.App is IVariablesApp)
            {
                ((IVariablesApp)MainApp.App).UnitDisplayNamesChanged -=
                    new EventHandler(UnitDisplayNamesChanged);
            }

            // The helper is disposed through its concrete base type, and cleared so a repeated
            // Dispose does not dispose it twice.
            if (panelHelper != null)
            {
                ((CScalarFormControlHelper)panelHelper).Dispose();
                panelHelper = null;
            }
        }

        private void GeometryManager_SelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            ReinitializeForm();
        }

        /// <summary>
        /// Regenerates the form. Should only be called when the geometry is changed.
        /// </summary>
        private void ReinitializeForm()
        {
            if ((panelHelper != null) && (MasterForm != null) && (MasterForm is Panel))
            {
                // Limits are rebuilt for the new geometry and handed to the current helper before
                // it rebuilds the form.
                MakeLimits();
                ((CScalarFormControlHelper)panelHelper).Limits = _limits;
                panelHelper.InitializeForm(MasterForm as Panel);
            }
        }
    }
}
