/*
 * A WinForms options panel for a TGA instrument whose contents depend on the autosampler's online
 * state and whose Enabled state follows the run state. The constructor builds the designer
 * controls, then tries to cast the given instrument to the aliased instrument type and reads its
 * Mercury instrument from it. If the autosampler is online, the panel turns on custom buffered
 * painting, fills its parent and enables the furnace check box; if it is offline, only the
 * disabled label is shown. Enabled is set once at construction and again on each Cortex
 * ProcedureRunStatus change. Dispose removes that subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.InstrumentTriosRuboTGA;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Utils;
using MercuryPanTypes = CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum;
using TriosRuboTGAInstrument = CalroVex.InstrumentTriosJalraRix.TriosJalraRixInstrument;

namespace CalroVex.Mercury.RuboTGAUI.Options
{
    /// <summary>
    /// Enable/Disable for Open or Close autosampler and change pan types. 
    /// </summary>
    public sealed class RuboTGAAutoSamplerOptions : Panel, IOptionsPanel
    {
        #region Fields

        /// <summary>
        /// Assigned only in the constructor from the cast instrument; SetEnabled, the event
        /// subscription and Dispose all read it afterwards.
        /// </summary>
        private IMercuryInstrument _mercuryInstrument;
        private readonly TriosRuboTGAInstrument _triosTGAInstrument;

        private IContainer components;
        private CheckBox chkOpenFurnace;
        private Button btnApply;
        private OptionsBorderBox optionsBorderBox1;
        private ToolTip toolTip1;
        private Label DisabledLabel;

        #endregion

        /// <summary>
        /// Resources used on this class.
        /// </summary>
        private readonly Bitmap _addIcon = new Bitmap(CalroVex.ThermalResources.Properties.Resources.row_add);

        private readonly Bitmap _deleteIcon = new Bitmap(CalroVex.ThermalResources.Properties.Resources.table_delete);
        
        /// <summary>
        /// Pan type dictionary.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<MercuryPanTypes, string> panTypeDictionary =
            new System.Collections.Generic.Dictionary<MercuryPanTypes, string>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public RuboTGAAutoSamplerOptions(IInstrument instrument)
        {
            InitializeComponent();

            // The as cast yields null for any other instrument type, so the whole setup block
            // below is skipped in that case.
            _triosTGAInstrument = instrument as TriosRuboTGAInstrument;
            if (_triosTGAInstrument != null)
            {
                _mercuryInstrument = _triosTGAInstrument.TheMercuryInstrument;
                // The autosampler is cast to the node base interface to reach its IsOnline flag.
                if (((IMercuryNodeBase)_mercuryInstrument.AutoSampler).IsOnline)
                {
                    // Together these styles give double-buffered, fully user-drawn painting that
                    // redraws on resize and accepts a transparent back color.
                    SetStyle(ControlStyles.DoubleBuffer, true);
                    SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                    SetStyle(ControlStyles.ResizeRedraw, true);
                    SetStyle(ControlStyles.UserPaint, true);
                    SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                    Dock = DockStyle.Fill;
                    Visible = true;
                    chkOpenFurnace.Enabled = true;
                }
                else
                {
                    // Every child, DisabledLabel included, is hidden first, and then the label
                    // alone is shown again.
                    foreach (Control control in Controls)
                    {
                        control.Visible = false;
                    }
                    DisabledLabel.Visible = true;
                }
            }
            // Sets the initial state before the event is hooked, so the panel matches the current
            // run status even if no change event ever arrives.
            SetEnabled();
            ((INotifyPropertyChanged)_mercuryInstrument.Cortex).PropertyChanged += CortexOnPropertyChanged;
        }

        /// <summary>
        /// Cortex status changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Changes to any other Cortex property are ignored.
            if (propertyChangedEventArgs.PropertyName != "ProcedureRunStatus")
            {
                return;
            }

            SetEnabled();
        }

        private void UpdateAsCheckBoxe()
        {
        }

        /// <summary>
        /// Visible changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptionAutoSampler_VisibleChanged(object sender, EventArgs e)
        {
            UpdateAsCheckBoxe();
        }

        /// <summary>
        /// Will enable/disable this panel.
        /// </summary>
        private void SetEnabled()
        {
            // The Cortex event may arrive on a non-UI thread, and WinForms controls must be
            // changed on the thread that created them, so the update is queued with BeginInvoke.
            // For example, status Idle gives Enabled true, and any other status disables the panel
            // and all of its children.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    Enabled = _mercuryInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle;
                }));
            }
            else
            {
                Enabled = _mercuryInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle;
            }
        }

        #region IOptionsPanel Interface

        public bool Validate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reports success whatever allPanelsBeforeSucceeded is, and writes nothing.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            return true;
        }

        /// <summary>
        /// Get / Set the parent control that contains the Options Panel.
        /// </summary>
        public Control ParentControl { get; set; }

        /// <summary>
        /// Static panel name.
        /// </summary>
        public static string panelName = "OptionsAutoSampler";

        /// <summary>
        /// The panel name.
        /// </summary>
        public string PanelName
        {
            // The name comes from the shared static field, not from the control Name set in
            // InitializeComponent.
            get { return panelName; }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Unhooking the handler stops the Cortex from keeping this panel alive and from
            // calling SetEnabled on a disposed control.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                ((INotifyPropertyChanged)_mercuryInstrument.Cortex).PropertyChanged -= CortexOnPropertyChanged;

                // These bitmaps are created by this panel, so it disposes them here.
                _addIcon.Dispose();
                _deleteIcon.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Text, positions and sizes come from the resource file. DisabledLabel is added first, so
        /// it sits at the front of the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuboTGAAutoSamplerOptions));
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
            // RuboTGAAutoSamplerOptions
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
