/*
 * Shows the TGA cortex setting that opens the furnace at the end of an autosampler sequence, and
 * saves it back to the instrument. When the autosampler is online, the constructor loads the
 * checkbox from the cortex. Otherwise it hides every child control and shows only the disabled
 * label. Checkbox events set a modified flag, and SaveDataChanges writes the value back only when
 * that flag is set. The panel also follows the cortex busy state through PropertyChanged,
 * disabling itself while the instrument is busy, and unsubscribes in Dispose.
 */
namespace CalroVex.Mercury.TGAUI.Options
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentTriosMercuryTGA;
    using CalroVex.Thermal.Mercury.InstrumentSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.Utils;
    using CalroVex.InstrumentMercuryTga.Nodes;

    #endregion

    /// <summary>
    ///     Options panel for the TGA autosampler settings.
    /// </summary>
    [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
    public sealed class TgaAutoSamplerOptions : Panel, Common.PublicInterfaces.Utils.IOptionsPanel
    {
        #region Fields

        /// <summary>
        /// Supplies the autosampler online state and the cortex whose InstrumentIsBusy flag drives
        /// SetEnabled.
        /// </summary>
        private IMercuryInstrument _mercuryInstrument;
        private readonly TriosMercuryTgaInstrument _triosTGAInstrument;
        public static string panelName = "OptionsAutoSampler";

        bool _enableAutoSamplerModified;
        /// <summary>
        /// Set by either checkbox handler; SaveDataChanges writes the checkbox value to the cortex
        /// only when this is true.
        /// </summary>
        bool _openFurnaceModified;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkOpenFurnace;
        private System.Windows.Forms.Button btnApply;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label DisabledLabel;

        private readonly Bitmap _addIcon = new Bitmap(Resources.row_add);
        private readonly Bitmap _deleteIcon = new Bitmap(Resources.table_delete);
        private readonly Dictionary<MercuryPanTypesEnum, string> panTypeDictionary = new Dictionary<MercuryPanTypesEnum, string>();

        #endregion

        #region Ctor

        /// <summary>
        ///     Constructor of the TgaAutoSamplerOptions class
        /// </summary>
        public TgaAutoSamplerOptions(IInstrument instrument)
        {
            // Must run first, because it creates chkOpenFurnace and DisabledLabel, which the code
            // below reads and changes.
            InitializeComponent();

            // For any other instrument type the cast yields null and the whole configuration block
            // is skipped.
            _triosTGAInstrument = instrument as TriosMercuryTgaInstrument;

            if (_triosTGAInstrument != null)
            {
                _mercuryInstrument = _triosTGAInstrument.TheMercuryInstrument;

                if (_mercuryInstrument.AutoSampler.IsOnline)
                {
                    SetStyle(ControlStyles.DoubleBuffer, true);
                    SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                    SetStyle(ControlStyles.ResizeRedraw, true);
                    SetStyle(ControlStyles.UserPaint, true);
                    SetStyle(ControlStyles.SupportsTransparentBackColor, true);

                    Dock = DockStyle.Fill;
                    
                    Visible = true;

                    // load open furnace
                    chkOpenFurnace.Enabled = true;
                    // Assigning Checked raises CheckedChanged, and the designer already wired
                    // OnChecked to it, so loading a true value here already marks the setting
                    // modified; the second handler is attached afterwards and does not see this
                    // load.
                    chkOpenFurnace.Checked = ((ITGACortex)_triosTGAInstrument.TheMercuryInstrument.Cortex).OpenFurnaceEndSequence;
                    chkOpenFurnace.CheckedChanged += ChkOpenFurnaceOnCheckedChanged;

                }
                else
                {
                    // The offline branch hides all children, the checkbox included, and then
                    // re-shows only the label explaining the disabled state.
                    foreach (Control control in Controls)
                    {
                        control.Visible = false;
                    }

                    DisabledLabel.Visible = true;
                }
            }

            // Sets the initial enabled state from the current busy flag before any change
            // notification arrives.
            SetEnabled();

            // Keeps Enabled in step with the busy flag; Dispose removes this handler.
            _mercuryInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;
        }

        private void ChkOpenFurnaceOnCheckedChanged(object sender, EventArgs eventArgs)
        {
            _openFurnaceModified = true;
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Every other cortex property change is ignored, so only busy-state changes
            // re-evaluate Enabled.
            if (propertyChangedEventArgs.PropertyName != "InstrumentIsBusy")
                return;

            SetEnabled();
            
        }

        #endregion

        #region Methods

        private void UpdateAsCheckBoxe()
        {
        }

        private void OptionAutoSampler_VisibleChanged(object sender, EventArgs e)
        {
            UpdateAsCheckBoxe();
        }
        private void SetEnabled()
        {
            // The cortex may raise PropertyChanged off the UI thread, so the update is posted to
            // the UI thread with BeginInvoke and the method returns without touching the control
            // directly. Disabling the panel also disables every child control.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    Enabled = !_mercuryInstrument.Cortex.InstrumentIsBusy;

                }));
                return;
            }
            Enabled = !_mercuryInstrument.Cortex.InstrumentIsBusy;
        }

        #endregion

        #region IOptionsPanel override

        /// <summary>
        /// This panel has nothing to validate.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Save changes in both instrument and application.
        /// </summary>
        /// <param name="allPanelsBeforeSucceeded"></param>
        /// <returns></returns>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // Stays true throughout; only the open-furnace value is written, and only after a
            // checkbox handler has flagged it.
            bool returnValue = true;

                if (_openFurnaceModified)
                {
                ((ITGACortex)_triosTGAInstrument.TheMercuryInstrument.Cortex).OpenFurnaceEndSequence = chkOpenFurnace.Checked;
                }

            return returnValue;
        }

        /// <summary>
        ///     Marks the setting of the changed check box as modified.
        /// </summary>
        private void OnChecked(object sender, EventArgs e)
        {
            // Routes by the control's Name string, which must match the Name set in
            // InitializeComponent; any other name changes nothing.
            switch (((CheckBox)sender).Name)
            {
                case "chkOpenFurnace":
                    _openFurnaceModified = true;
                    break;

                case "chkEnableAutosamplerLid":
                    _enableAutoSamplerModified = true;
                    break;
            }
        }

        #endregion IOptionsPanel override

        #region Properties

        public Control ParentControl { get; set; }

        public string PanelName => panelName;

        #endregion

        #region Component Designer code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // The cortex outlives this panel, so the handler is removed to stop it from
                // holding the panel or calling SetEnabled after disposal.
                _mercuryInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;

                // These bitmaps are new copies made in the field initializers, so this panel owns
                // them and disposes them here.
                _addIcon.Dispose();
                _deleteIcon.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TgaAutoSamplerOptions));
            this.chkOpenFurnace = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.DisabledLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chkOpenFurnace
            // 
            resources.ApplyResources(this.chkOpenFurnace, "chkOpenFurnace");
            this.chkOpenFurnace.Name = "chkOpenFurnace";
            this.chkOpenFurnace.UseVisualStyleBackColor = true;
            this.chkOpenFurnace.CheckedChanged += new System.EventHandler(this.OnChecked);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // DisabledLabel
            // 
            resources.ApplyResources(this.DisabledLabel, "DisabledLabel");
            this.DisabledLabel.Name = "DisabledLabel";
            // 
            // TgaAutoSamplerOptions
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.DisabledLabel);
            this.Controls.Add(this.optionsBorderBox1);
            this.Controls.Add(this.chkOpenFurnace);
            this.Controls.Add(this.btnApply);
            this.Name = "TgaAutoSamplerOptions";
            this.VisibleChanged += new System.EventHandler(this.OptionAutoSampler_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
