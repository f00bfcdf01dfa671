/*
 * Provides a WinForms base control for instrument option pages that tracks whether the bound
 * scalar pool changed and whether any registered input shows an error. A derived page calls
 * InitializePanelHelper with its pool, which subscribes to pool changes and, given an instrument
 * with data support, builds a form helper over its limits and binds it to MasterForm. Change
 * events are marshalled to the UI thread before they set AnyChanges. Validation combines the
 * container's Validate with the errors of controls added through AddControl, and disposal
 * unsubscribes from the pool and disposes the helper.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentARUI.Options
{
    internal class ArOptionsBase : UserControl, IArPanelParent
    {
        /// <summary>
        /// Signature used to marshal OnScalarsChanged onto the UI thread through BeginInvoke.
        /// </summary>
        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);
        /// <summary>
        /// Holds the single limits pool of the instrument's data support, passed to the form helper
        /// as its limits list.
        /// </summary>
        private List<ILimitsPool> _limits;
        /// <summary>
        /// Controls registered through AddControl; only these are checked by AnyErrors.
        /// </summary>
        private readonly List<Control> _controls = new List<Control>();
        private System.ComponentModel.IContainer components = null;

        public ArOptionsBase() : this(null) { }

        public ArOptionsBase(IInstrumentAr instrument)
        {
            Instrument = instrument;
            InitializeComponent();
        }
        #region Public members

        /// <summary>
        /// Derived pages return the panel the helper binds; with the default null,
        /// InitializePanelHelper skips InitializeForm.
        /// </summary>
        public virtual Panel MasterForm => null;

        #endregion

        #region Protected members

        protected IInstrumentAr Instrument { get; private set; }

        protected IArOptions InstrumentOptions => ArInstrumentHelper.GetInstrumentOptions(Instrument);

        protected CalroVex.CommonComponents.InstrumentAR.Interfaces.IArInstrumentControllers InstrumentControllers =>
                                ArInstrumentHelper.GetInstrumentControllers(Instrument);

        protected ScalarPool ScalarPool { get; set; }

        protected WinFormScalarFormControlHelper PanelHelper { get; private set; }

        /// <summary>
        /// Forwards to the form helper; reads give null and writes are dropped while no helper
        /// exists, such as before InitializePanelHelper or after disposal.
        /// </summary>
        protected ErrorProvider ErrorProvider
        {
            get { return PanelHelper != null ? PanelHelper.ErrorProvider : null; }
            set
            {
                if (PanelHelper != null)
                    PanelHelper.ErrorProvider = value;
            }
        }

        /// <summary>
        /// Set by OnScalarsChanged when the pool reports a scalar change and reset to false by
        /// InitializePanelHelper.
        /// </summary>
        protected bool AnyChanges { get; set; }

        /// <summary>
        /// Saves the data changes.
        /// </summary>
        public virtual void SaveDataChanges()
        {            
        }

        /// <summary>
        /// Resets AnyChanges and subscribes to the pool; only when instrumentIn is not null does it
        /// replace Instrument, build the helper and update the enable state, so a null instrumentIn
        /// leaves those untouched.
        /// </summary>
        protected void InitializePanelHelper(IInstrument instrumentIn, ScalarPool scalarPool, ErrorProvider errorProvider)
        {
            CheckParameter.ForNull(scalarPool, "scalarPool");
            AnyChanges = false;
            ScalarPool = scalarPool;
            ScalarPool.Events.OnChanged += ScalarsChanged;
            if (instrumentIn != null)
            {
                Instrument = instrumentIn as IInstrumentAr;
                // instrumentIn must implement IInstrumentAr; the cast result is checked before the
                // data support is looked up.
                CheckParameter.ForAsFailure(Instrument, "instrument as IInstrumentAr");
                IInstrumentDataSupport idataSupport = ArInstrumentHelper.GetInstrumentDataSupport(Instrument);
                // Without data support no helper is created here, so Validate skips AnyErrors, but
                // UpdateEnableStatus still runs.
                if (idataSupport != null)
                {
                    _limits = new List<ILimitsPool> { idataSupport.Limits };
                    IVariablesHandler vHandler = CommonComponents.ApplicationSupport.ApplicationHelper.VariablesHandler;
                    PanelHelper = new WinFormScalarFormControlHelper(ScalarPool, vHandler, vHandler.VariablePreferences, _limits,
                                                                     null, 0, this)
                                      {
                                          // ReSharper disable once AccessToStaticMemberViaDerivedType
                                          ErrorProvider = errorProvider
                                      };
                    if (PanelHelper != null && MasterForm != null)
                    {
                        PanelHelper.InitializeForm(MasterForm);
                    }
                }
                UpdateEnableStatus();
            }
        }

        /// <summary>
        /// Hook for derived pages to enable or disable inputs; called at the end of
        /// InitializePanelHelper when an instrument is given.
        /// </summary>
        protected virtual void UpdateEnableStatus()
        {
        }

        protected void AddControl(Control control)
        {
            _controls.Add(control);
        }

        protected bool AnyErrors()
        {
            bool errorFlag = false;
            foreach (Control control in _controls)
            {
                // Hidden or disabled controls are skipped, so an error on an inactive input does
                // not block validation.
                if (control.Visible && control.Enabled)
                {
                    string error = ErrorProvider.GetError(control);
                    if (!string.IsNullOrEmpty(error))
                    {
                        errorFlag = true;
                        // The first non-empty error decides the result; an empty control list
                        // gives false.
                        break;
                    }
                }
            }
            return errorFlag;
        }

        /// <summary>
        /// Tests for errors in the inputs
        /// </summary>
        /// <returns>True if valid data, else false</returns>
        bool IArPanelParent.Validate()
        {
            // Validate here resolves to the ContainerControl method, which validates the control
            // that last lost focus; error texts are only consulted when an error provider exists.
            return Validate() && (ErrorProvider == null || !AnyErrors());
        }

        /// <summary>
        /// Scalars pool changed event handler.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The <see cref="CalroVex.CommonComponents.General.MultipleEventArgs">MultipleEventArgs</see> that contains the event data.</param>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the handler asynchronously, so AnyChanges may be set after
                // ScalarsChanged returns.
                BeginInvoke(new ScalarsChangedDelegate(OnScalarsChanged), new[] { sender, e });
            }
            else
            {
                OnScalarsChanged(sender, e);
            }
        }

        /// <summary>
        /// Responds to Scalar changed events and updates the Dirty status of the form when a value has changed.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The <see cref="CalroVex.CommonComponents.General.MultipleEventArgs">MultipleEventArgs</see> that contains the event data.</param>
        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Events from any pool other than the one this page bound are ignored.
            if (sender is ScalarPool poolSender && poolSender == ScalarPool)
            {
                using (Transaction.On(poolSender))
                {
                    for (int i = 0; i < e.Count; i++)
                    {
                        // Any ScalarChangedEventArgs among the batched arguments marks the page as
                        // changed; other argument types leave AnyChanges as it is.
                        if (e[i] is ScalarChangedEventArgs ChangeArgs)
                        {
                            AnyChanges = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispose the form main.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                if (ScalarPool != null)
                {
                    // Unsubscribing stops the pool's event from keeping a reference to this
                    // disposed control.
                    ScalarPool.Events.OnChanged -= ScalarsChanged;
                }
                if (PanelHelper != null)
                {
                    PanelHelper.Dispose();
                    // Cleared so ErrorProvider returns null after disposal.
                    PanelHelper = null;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">If true, dispose of managed and unmanaged resources; otherwise, dispose of only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArOptionsBase));
            this.SuspendLayout();
            // 
            // ArOptionsBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "ArOptionsBase";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
