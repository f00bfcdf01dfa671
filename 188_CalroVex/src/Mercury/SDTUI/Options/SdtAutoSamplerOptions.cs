/*
 * Shows and edits two autosampler settings of an SDT instrument: whether the autosampler is
 * enabled and whether pans unload at the end of a sequence. The constructor copies both values
 * from the instrument into checkboxes and subscribes to property changes on the Cortex and
 * AutoSampler objects so the panel follows outside changes. Checkbox changes only set per-setting
 * modified flags, and SaveDataChanges writes back just the flagged settings. SetEnabled enables
 * the whole panel only when the autosampler is online and the instrument is not busy, and it runs
 * again whenever either property changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Utils;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.SDTUI.Options
{
    public sealed class SdtAutoSamplerOptions : Panel, IOptionsPanel
    {

        #region Global Variables

        private readonly Bitmap _addIcon = new Bitmap(Resources.row_add);

        private readonly Bitmap _deleteIcon = new Bitmap(Resources.table_delete);

        private IMercuryInstrument _mercuryInstrument;

        private readonly TriosMercurySdtInstrument _triosSDTInstrument;

        /// <summary>
        /// Returned by PanelName, so every instance reports the same name.
        /// </summary>
        public static string panelName = "OptionsAutoSampler";

        /// <summary>
        /// Set by OnChecked when the lid checkbox changes; nothing here clears it, so once set it
        /// stays set for the panel's lifetime and SaveDataChanges writes the lid value on every
        /// save.
        /// </summary>
        private bool _enableAutoSamplerModified;

        private bool _unloadPanModified;



        private readonly Dictionary<MercuryPanTypesEnum, string> panTypeDictionary =
                               new Dictionary<MercuryPanTypesEnum, string>();

        private IContainer components;

        private CheckBox chkEnableAutosamplerLid;

        private CheckBox chkHaltResumeOnError;

        private Button btnApply;

        private OptionsBorderBox optionsBorderBox2;

        private ToolTip toolTip1;

        private Label DisabledLabel;

        private OptionsBorderBox optionsBorderBox1;

        private CheckBox chkUnloadPans;

        #endregion


        #region Constructors

        public SdtAutoSamplerOptions(IInstrument instrument)
        {
            InitializeComponent();

            _triosSDTInstrument = instrument as TriosMercurySdtInstrument;

            if (_triosSDTInstrument != null)
            {
                _mercuryInstrument = _triosSDTInstrument.TheMercuryInstrument;

                // double buffering
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);

                Dock = DockStyle.Fill;
                Visible = true;
                chkEnableAutosamplerLid.Enabled = true;
                chkHaltResumeOnError.Enabled = false;

                // The initial value is assigned before the CheckedChanged handler is attached, so
                // loading it does not mark the setting as modified.
                chkUnloadPans.Checked = _mercuryInstrument.Cortex.UnloadPansEndOfSequence;

                chkUnloadPans.CheckedChanged += OnChecked;

                // The lid checkbox's handler was already attached in InitializeComponent, so this
                // assignment raises OnChecked whenever the instrument value differs from the
                // checkbox's starting state.
                chkEnableAutosamplerLid.Checked = _triosSDTInstrument.TheMercuryInstrument.AutoSampler.IsEnabled;
            }

            SetEnabled();

            // Both subscriptions are removed in Dispose.
            _mercuryInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;

            _mercuryInstrument.AutoSampler.PropertyChanged += AutoSamplerOnPropertyChanged;

        }

        #endregion

        #region Public Events

        private void AutoSamplerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only the online state matters here; other AutoSampler property names are ignored.
            if (propertyChangedEventArgs.PropertyName == "IsOnline")
            {
                SetEnabled();
            }
        }

        private void ChkOpenFurnaceOnCheckedChanged(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// OnPropertyChanged... for instrument.cortex...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The busy flag refreshes the enabled state.
            if (propertyChangedEventArgs.PropertyName == "InstrumentIsBusy")
            {
                SetEnabled();
            }

            if (propertyChangedEventArgs.PropertyName == "UnloadPansEndOfSequence")
            {
                // Keeps the checkbox in step with changes made elsewhere; because the handler is
                // attached, a real change of value also raises OnChecked and marks the setting
                // modified.
                chkUnloadPans.Checked = _mercuryInstrument.Cortex.UnloadPansEndOfSequence;
            }
        }


        private void UpdateAsCheckBoxe()
        {
            chkEnableAutosamplerLid.Enabled = true;

            // Skipping the refresh keeps an unsaved user choice from being overwritten before
            // SaveDataChanges writes it.
            if (!_enableAutoSamplerModified)
            {
                chkEnableAutosamplerLid.Checked = _mercuryInstrument.AutoSampler.IsEnabled;
            }
        }

        /// <summary>
        /// Each time visibility changes, the lid checkbox is enabled and, unless the user has
        /// changed it, refreshed from the instrument's current setting.
        /// </summary>
        private void OptionAutoSampler_VisibleChanged(object sender, EventArgs e)
        {
            UpdateAsCheckBoxe();
        }

        private void SetEnabled()
        {
            // Property change events may arrive on a thread other than the one owning the control,
            // so the update is posted to the UI thread without blocking. For example, IsOnline
            // true and InstrumentIsBusy true gives Enabled false.
            if (InvokeRequired)
            {
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => this.Enabled = (_mercuryInstrument.AutoSampler.IsOnline && (!_mercuryInstrument.Cortex.InstrumentIsBusy))));
            }
            else
            {
                this.Enabled = (_mercuryInstrument.AutoSampler.IsOnline && (!_mercuryInstrument.Cortex.InstrumentIsBusy));
            }
        }

        #endregion

        #region IOptionsPanel Implementation

        /// <summary>
        /// Implementation of IOptionsPanel... Validate
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // No setting on this panel can be invalid, so validation always passes.
            return true;
        }

        /// <summary>
        /// Save changes to the autosampler enabled state and the unload pans setting.
        /// </summary>
        /// <param name="allPanelsBeforeSucceeded"></param>
        /// <returns></returns>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // Nothing below changes this value, so saving always reports success.
            bool result = true;

            if (_enableAutoSamplerModified)
            {
                _triosSDTInstrument.TheMercuryInstrument.AutoSampler.IsEnabled = chkEnableAutosamplerLid.Checked;
            }

            // Apply data change
            if (_unloadPanModified)
            {
                _mercuryInstrument.Cortex.UnloadPansEndOfSequence = chkUnloadPans.Checked;
            }

            return result;
        }

        private void OnChecked(object sender, EventArgs e)
        {
            // The cases match the Name values assigned in InitializeComponent; a sender whose name
            // matches neither case is ignored.
            switch ((sender as CheckBox).Name)
            {
                case "chkEnableAutosamplerLid":
                    _enableAutoSamplerModified = true;
                    break;
                case "chkUnloadPans":
                    _unloadPanModified = true;
                    break;
            }
        }

        /// <summary>
        /// IOptionsPanel Implementation - ParentControl
        /// </summary>
        public Control ParentControl { get; set; }

        /// <summary>
        /// IOptionsPanel Implementation - PanelName
        /// </summary>
        public string PanelName
        {
            get
            {
                return panelName;
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Unsubscribing stops the instrument objects from holding this panel and calling
        /// SetEnabled after it is disposed. The two icon bitmaps are also released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                _mercuryInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;

                _mercuryInstrument.AutoSampler.PropertyChanged -= AutoSamplerOnPropertyChanged;

                _addIcon.Dispose();
                _deleteIcon.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and applies their localized layout from resources. Only the
        /// lid checkbox gets its CheckedChanged handler here; the unload checkbox gets it in the
        /// constructor, after its initial value is set.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SdtAutoSamplerOptions));
            chkEnableAutosamplerLid = new CheckBox();
            chkHaltResumeOnError = new CheckBox();
            btnApply = new Button();
            optionsBorderBox2 = new OptionsBorderBox();
            toolTip1 = new ToolTip(components);
            DisabledLabel = new Label();
            optionsBorderBox1 = new OptionsBorderBox();
            chkUnloadPans = new CheckBox();
            SuspendLayout();
            //
            // chkEnableAutosamplerLid
            //
            resources.ApplyResources(chkEnableAutosamplerLid, "chkEnableAutosamplerLid");
            chkEnableAutosamplerLid.Name = "chkEnableAutosamplerLid";
            chkEnableAutosamplerLid.UseVisualStyleBackColor = true;
            chkEnableAutosamplerLid.CheckedChanged += OnChecked;
            //
            // chkHaltResumeOnError
            //
            resources.ApplyResources(chkHaltResumeOnError, "chkHaltResumeOnError");
            chkHaltResumeOnError.Name = "chkHaltResumeOnError";
            chkHaltResumeOnError.UseVisualStyleBackColor = true;
            //
            // btnApply
            //
            resources.ApplyResources(btnApply, "btnApply");
            btnApply.Name = "btnApply";
            btnApply.UseVisualStyleBackColor = true;
            //
            // optionsBorderBox2
            //
            resources.ApplyResources(optionsBorderBox2, "optionsBorderBox2");
            optionsBorderBox2.BackColor = SystemColors.Window;
            optionsBorderBox2.Name = "optionsBorderBox2";
            optionsBorderBox2.TabStop = false;
            //
            // DisabledLabel
            //
            resources.ApplyResources(DisabledLabel, "DisabledLabel");
            DisabledLabel.Name = "DisabledLabel";
            //
            // optionsBorderBox1
            //
            resources.ApplyResources(optionsBorderBox1, "optionsBorderBox1");
            optionsBorderBox1.BackColor = SystemColors.Window;
            optionsBorderBox1.Name = "optionsBorderBox1";
            optionsBorderBox1.TabStop = false;
            //
            // chkUnloadPans
            //
            resources.ApplyResources(chkUnloadPans, "chkUnloadPans");
            chkUnloadPans.Name = "chkUnloadPans";
            chkUnloadPans.UseVisualStyleBackColor = true;
            //
            // SdtAutoSamplerOptions
            //
            BackColor = SystemColors.Window;
            resources.ApplyResources(this, "$this");
            Controls.Add(optionsBorderBox1);
            Controls.Add(chkUnloadPans);
            Controls.Add(DisabledLabel);
            Controls.Add(chkEnableAutosamplerLid);
            Controls.Add(optionsBorderBox2);
            Controls.Add(chkHaltResumeOnError);
            Controls.Add(btnApply);
            Name = "SdtAutoSamplerOptions";
            VisibleChanged += OptionAutoSampler_VisibleChanged;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
