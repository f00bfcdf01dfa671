/*
 * Options panel for DMA test settings on an AresG2 instrument, with values passing between the
 * instrument's TART dictionary, the DMAControl bucket scalars and the controls. fromTart reads
 * TART values into the buckets and the temp offset mode into a field, and the svh helpers then
 * fill the controls from the buckets. SaveDataChanges writes the controls back to the buckets when
 * there are changes and calibration is allowed. toTart then writes every value to the dictionary
 * and pushes it to the instrument. Because of this order, fromTart must run before the fills and
 * the saves must run before toTart.
 */
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex;
using CalroVex.Utils;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;

namespace CalroVex.CommonComponents.TartUI.Options
{
    /// <summary>
    /// This class is the Settings panel/dialog options for Options.cs.  
    /// </summary>
    public class DMATestOptions : AresOptionsBase
    {
        #region WARNING_IF_CHANGING_COMBOS

        //The numbering system is in TartScalarIds.cs.  When you add something to 
        //a combo, you need to update that file if
        //this is really an enumeration that gets sent to TART

        // Following are internal enums for the temp offset mode
        //  "Use Instrument defined Temp Offset",    // [0]
        //  "Inhibit using the Temp Offset"     // [2]

        #endregion WARNING_IF_CHANGING_COMBOS

        #region Members
        #region Initialized
        private const int instrSet = 1;

        #endregion Initialized
        // -1 doesn't conflict with any internal values.
        private int iTempOffsetMode = -1;
        #endregion Members
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox Link_DMAOscillationControlMode_E;
        private AresOptionsPanel dmaOptionPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox Link_DMAStressStrainAccuracy_E;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox Link_DMACollectWhenStable_E;
        private System.Windows.Forms.ComboBox Link_DMABearingGas_E;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox Link_ControlUserTempLimit_E;
        private System.Windows.Forms.Label Link_ControlUserTempLimit_U;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Index 0 stands for temp offset mode 0; index 1 stands for every other mode, and saving
        /// it writes mode 2.
        /// </summary>
        private System.Windows.Forms.ComboBox tempOffsetModeCombo;
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        /// <summary>
        /// Builds the controls only; no instrument is set and no values are read.
        /// </summary>
        public DMATestOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The instrument passed to the base is the ares used by fromTart and toTart.
        /// </summary>
        public DMATestOptions(AresG2Instrument ares)
            : base(ares)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it fills controls created there.
            InitLocalFields();
            // The inner panel gets a back-reference and the panel name, and its Layout events go
            // to the base class handler.
            dmaOptionPanel.ParentPanel = this;
            dmaOptionPanel.PanelName = DMATestOptions.PanelName;
            dmaOptionPanel.Layout += new LayoutEventHandler(this.AresOptionsBase_Layout);

            // Really needs to be in the parent, but pass through to it here
            Link_DMABearingGas_E.FixWidth(20);
            Link_DMAOscillationControlMode_E.FixWidth(20);

        }
        #endregion

        /// <summary>
        /// our initFields. We need to call the base class for this as we normally do, but we have an additional
        /// field of our own, so we do a bit more here
        /// </summary>
        public override void InitFields()
        {
            // The base fields are initialised first, then the DMA-specific ones.
            base.InitFields();
            InitLocalFields();
        }

        /// <summary>
        /// reads the values from the instrument and fills the controls with them.
        /// </summary>
        public void InitLocalFields()
        {
            // Must run first: the fill calls below read bucket values that fromTart has just set,
            // and it also sets iTempOffsetMode for the combo. A mode of 0 selects index 0; any
            // other value, including the initial -1, selects index 1.
            fromTart();

            // canCalibrate is passed to each fill call alongside the instrument set number.
            this.svh.FillTextBox(Link_ControlUserTempLimit_E, RheologyGeneral.RheologyScalarIds.ControlUserTempLimit, instrSet, this.canCalibrate);
            this.svh.SetUnits(this.Link_ControlUserTempLimit_U, RheologyGeneral.RheologyScalarIds.ControlUserTempLimit);
            svh.FillTextBox(Link_DMAStressStrainAccuracy_E, TartScalarIds.DMAStressStrainAccuracy, instrSet, canCalibrate);

            svh.FillCheckBox(Link_DMACollectWhenStable_E, TartScalarIds.DMACollectWhenStable, instrSet, canCalibrate);

            svh.FillCombo(Link_DMAOscillationControlMode_E, TartScalarIds.DMAOscillationControlMode, instrSet, canCalibrate);
            svh.FillCombo(Link_DMABearingGas_E, TartScalarIds.DMABearingGas, instrSet, canCalibrate);

            // WARNING_IF_CHANGING_COMBOS
            // important enough to have a visual cue
            tempOffsetModeCombo.SelectedIndex = iTempOffsetMode == 0 ? 0 : 1;
        }

        public override void SaveDataChanges()
        {
            // Base changes are saved before the DMA-specific ones.
            base.SaveDataChanges();
            // Controls go back to the buckets, and the combo back to iTempOffsetMode (index 0
            // gives 0, anything else gives 2), only when something changed and calibration is
            // allowed. toTart runs in every case, so unchanged values are simply pushed back.
            if (svh.IsChanged(instrSet) && canCalibrate)
            {
                svh.SaveTextBox(Link_ControlUserTempLimit_E,
                    RheologyGeneral.RheologyScalarIds.ControlUserTempLimit);
                // accuracy column
                svh.SaveTextBoxString(
                    Link_DMAStressStrainAccuracy_E,
                    TartScalarIds.DMAStressStrainAccuracy);

                // wait before collect
                svh.SaveCheckBox(
                    Link_DMACollectWhenStable_E,
                    TartScalarIds.DMACollectWhenStable, 0);

                // ControlMode
                svh.SaveCombo(
                    Link_DMAOscillationControlMode_E,
                    TartScalarIds.DMAOscillationControlMode);
                // BearingGas
                svh.SaveCombo(
                    Link_DMABearingGas_E,
                    TartScalarIds.DMABearingGas);

                // WARNING_IF_CHANGING_COMBOS
                iTempOffsetMode = tempOffsetModeCombo.SelectedIndex == 0 ? 0 :
                    2;
            }

            // does not hurt, so do it
            toTart();
        }
        #region Panel Info
        /// <summary>
        /// helper to set the controls
        /// </summary>
        public override System.Windows.Forms.Panel OptionForm
        {
            // The settings dialog hosts the inner panel, not this control.
            get { return dmaOptionPanel; }
        }

        public override string ComboListString
        {
            get { return CalroVex.CommonComponents.TartUI.Properties.Resources.DMATestOptions; }
        }
        public override string labelHeaderBase
        {
            get { return CalroVex.CommonComponents.TartUI.Properties.Resources.DMATestOptionsTitle; }
        }
        #endregion Panel Info

        #region Tart Protocol
        /// <summary>
        /// transfer from tart to our combo controls
        /// </summary>
        private void fromTart()
        {
            CalroVex.AresLink.TartDBWrapper.ITartDictionary _tartDictionary = ares.SuperTart.TartDic;

            // The oscillation control mode is copied from the dictionary into its bucket as a
            // plain integer.
            int val = _tartDictionary.GetTV(
                CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_vars_mode_c).GetInt();
            ares.DMAControl.Bucket[TartScalarIds.DMAOscillationControlMode].SetValue(val);

            // Pulled as a float from the instrument and scaled by 100 for the bucket; for example
            // 0.05 becomes 5. toTart scales by 0.01 to reverse it.
            double f = ((CalroVex.AresLink.TartDBWrapper.ITartWrap)ares.SuperTart).PullFloatObject(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_dyn_acc_f) * 100f;
            ares.DMAControl.Bucket[TartScalarIds.DMAStressStrainAccuracy].SetNumericValue(f);

            // Wait before collect checkbox
            int val2 = _tartDictionary.GetTV(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_wait_b).GetInt();
            // The flag is inverted: a TART value of 0 means collect when stable is true, and any
            // other value means false.
            bool bVal = val2 == 0;
            ares.DMAControl.Bucket[TartScalarIds.DMACollectWhenStable].SetValue(bVal);

            // BearingGas combo
            int val3 = _tartDictionary.HasKey(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_mode_c) ? _tartDictionary.GetTV(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_mode_c).GetInt() : 0;
            // Bearing gas falls back to 0 when the dictionary has no such key.
            ares.DMAControl.Bucket[TartScalarIds.DMABearingGas].SetValue(val3);

            // The temp offset mode goes into a field, not a bucket, and is read without a HasKey
            // check.
            iTempOffsetMode = _tartDictionary.GetTV(CalroVex.AresLink.Toc09Def.TocDef.tmd_g_temp_off_mode_c).GetInt();
        }

        /// <summary>
        /// push from our combo controls down to tart
        /// </summary>
        private void toTart()
        {
            // Each value is written to the local dictionary and also pushed to the instrument, so
            // both hold the same value.
            CalroVex.AresLink.TartDBWrapper.ITartDictionary _tartDictionary = ares.SuperTart.TartDic;

            // ControlMode
            int val1Int = ares.DMAControl.Bucket[TartScalarIds.DMAOscillationControlMode].GetInt();
            _tartDictionary.GetTV(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_vars_mode_c).SetValue(val1Int);
            ((CalroVex.AresLink.TartDBWrapper.ITartWrap)ares.SuperTart).PushIntObject(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_vars_mode_c,
                val1Int);

            // Reverses the ×100 from fromTart; for example 5 becomes 0.05, which is narrowed to
            // float for the push.
            double fVal = (0.01) * ares.DMAControl.Bucket[TartScalarIds.DMAStressStrainAccuracy].GetNumericValue();
            _tartDictionary.GetTV(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_dyn_acc_f).SetValue(fVal);
            ((CalroVex.AresLink.TartDBWrapper.ITartWrap)ares.SuperTart).PushFloatObject(
                CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_dyn_acc_f, (float)fVal, true);

            // wait before collect
            bool val2Int = ares.DMAControl.Bucket[TartScalarIds.DMACollectWhenStable].GetBool();
            // Inverse of the read mapping: true is written as 0 and false as 1.
            _tartDictionary.GetTV(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_wait_b).SetValue(val2Int ? 0 : 1);
            ((CalroVex.AresLink.TartDBWrapper.ITartWrap)ares.SuperTart).PushIntObject(
                CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_wait_b, val2Int ? 0 : 1);

            // BearingGas
            int val3Int = ares.DMAControl.Bucket[TartScalarIds.DMABearingGas].GetInt();
            // Only the dictionary write is guarded by HasKey; the push to the instrument happens
            // either way.
            if (_tartDictionary.HasKey(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_mode_c))
                _tartDictionary.GetTV(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_mode_c).SetValue(val3Int);
            ((CalroVex.AresLink.TartDBWrapper.ITartWrap)ares.SuperTart).PushIntObject(CalroVex.AresLink.Toc09Def.TocDef.ctrl_mtr_mode_c,
                val3Int);

            // Pushes the value read by fromTart unless a save updated it.
            _tartDictionary.GetTV(CalroVex.AresLink.Toc09Def.TocDef.tmd_g_temp_off_mode_c).SetValue(this.iTempOffsetMode);
            ((CalroVex.AresLink.TartDBWrapper.ITartWrap)this.ares.SuperTart).PushIntObject(
                CalroVex.AresLink.Toc09Def.TocDef.tmd_g_temp_off_mode_c, this.iTempOffsetMode);
        }
        #endregion Tart Protocol

        protected override void Dispose(bool disposing)
        {
            // components owns errorProvider1, so disposing it releases the error provider too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMATestOptions));
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.optionsBorderBox2 = new CalroVex.Utils.OptionsBorderBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.Link_DMAOscillationControlMode_E = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_DMAStressStrainAccuracy_E = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_DMACollectWhenStable_E = new System.Windows.Forms.CheckBox();
            this.Link_DMABearingGas_E = new System.Windows.Forms.ComboBox();
            this.Link_ControlUserTempLimit_E = new System.Windows.Forms.TextBox();
            this.Link_ControlUserTempLimit_U = new System.Windows.Forms.Label();
            this.tempOffsetModeCombo = new System.Windows.Forms.ComboBox();
            this.dmaOptionPanel = new CalroVex.CommonComponents.TartUI.Options.AresOptionsPanel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.dmaOptionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.optionsBorderBox1, 3);
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.optionsBorderBox2, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label12, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.optionsBorderBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_DMAOscillationControlMode_E, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_DMAStressStrainAccuracy_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_DMACollectWhenStable_E, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.Link_DMABearingGas_E, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlUserTempLimit_E, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.Link_ControlUserTempLimit_U, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.tempOffsetModeCombo, 1, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.optionsBorderBox2, 3);
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            this.optionsBorderBox2.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // Link_DMAOscillationControlMode_E
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.Link_DMAOscillationControlMode_E, 2);
            this.Link_DMAOscillationControlMode_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_DMAOscillationControlMode_E.FormattingEnabled = true;
            this.Link_DMAOscillationControlMode_E.Items.AddRange(new object[] {
            resources.GetString("Link_DMAOscillationControlMode_E.Items"),
            resources.GetString("Link_DMAOscillationControlMode_E.Items1")});
            resources.ApplyResources(this.Link_DMAOscillationControlMode_E, "Link_DMAOscillationControlMode_E");
            this.Link_DMAOscillationControlMode_E.Name = "Link_DMAOscillationControlMode_E";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_DMAStressStrainAccuracy_E
            // 
            resources.ApplyResources(this.Link_DMAStressStrainAccuracy_E, "Link_DMAStressStrainAccuracy_E");
            this.Link_DMAStressStrainAccuracy_E.Name = "Link_DMAStressStrainAccuracy_E";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_DMACollectWhenStable_E
            // 
            resources.ApplyResources(this.Link_DMACollectWhenStable_E, "Link_DMACollectWhenStable_E");
            this.tableLayoutPanel1.SetColumnSpan(this.Link_DMACollectWhenStable_E, 3);
            this.Link_DMACollectWhenStable_E.Name = "Link_DMACollectWhenStable_E";
            this.Link_DMACollectWhenStable_E.UseVisualStyleBackColor = true;
            // 
            // Link_DMABearingGas_E
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.Link_DMABearingGas_E, 2);
            this.Link_DMABearingGas_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_DMABearingGas_E.FormattingEnabled = true;
            this.Link_DMABearingGas_E.Items.AddRange(new object[] {
            resources.GetString("Link_DMABearingGas_E.Items"),
            resources.GetString("Link_DMABearingGas_E.Items1")});
            resources.ApplyResources(this.Link_DMABearingGas_E, "Link_DMABearingGas_E");
            this.Link_DMABearingGas_E.Name = "Link_DMABearingGas_E";
            // 
            // Link_ControlUserTempLimit_E
            // 
            resources.ApplyResources(this.Link_ControlUserTempLimit_E, "Link_ControlUserTempLimit_E");
            this.Link_ControlUserTempLimit_E.Name = "Link_ControlUserTempLimit_E";
            // 
            // Link_ControlUserTempLimit_U
            // 
            resources.ApplyResources(this.Link_ControlUserTempLimit_U, "Link_ControlUserTempLimit_U");
            this.Link_ControlUserTempLimit_U.Name = "Link_ControlUserTempLimit_U";
            // 
            // tempOffsetModeCombo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.tempOffsetModeCombo, 2);
            this.tempOffsetModeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tempOffsetModeCombo.FormattingEnabled = true;
            this.tempOffsetModeCombo.Items.AddRange(new object[] {
            resources.GetString("tempOffsetModeCombo.Items"),
            resources.GetString("tempOffsetModeCombo.Items1")});
            resources.ApplyResources(this.tempOffsetModeCombo, "tempOffsetModeCombo");
            this.tempOffsetModeCombo.Name = "tempOffsetModeCombo";
            // 
            // dmaOptionPanel
            // 
            this.dmaOptionPanel.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.dmaOptionPanel, "dmaOptionPanel");
            this.dmaOptionPanel.Name = "dmaOptionPanel";
            this.dmaOptionPanel.PanelName = null;
            this.dmaOptionPanel.ParentPanel = null;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // DMATestOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dmaOptionPanel);
            this.Name = "DMATestOptions";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.dmaOptionPanel.ResumeLayout(false);
            this.dmaOptionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// our panel name, for OptionSelectionPanel
        [Localizable(false)] public static string PanelName = "DMATestOptions";

    }
}
