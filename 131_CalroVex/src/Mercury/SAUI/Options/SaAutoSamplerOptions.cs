/*
 * Builds an options panel for an auto sampler. On construction it reads the instrument's
 * auto-sampler node and, if that node is online, fills a tray-type combo and a pan-punch check box
 * from it. User edits only raise modified flags. SaveDataChanges later writes the flagged settings
 * back to the node and logs them. The panel is enabled only while the instrument's cortex is not
 * busy, kept current through a PropertyChanged subscription that Dispose removes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.InstrumentTriosSa;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

using Image = System.Drawing.Image;

namespace CalroVex.Mercury.SAUI.Options
{
    public sealed class SaAutoSamplerOptions : Panel, IOptionsPanel
    {
        // ReSharper disable NotAccessedField.Local
        private const string _panelName = "OptionsAutoSampler";
        private readonly TriosSaInstrument _instrument;
        private readonly SAInstrument _saInstrument;
        private SAASNode _asNode;
        /// <summary>
        /// Set by the change handlers, which can also fire when InitializeAutoSamplerOptions
        /// assigns values; SaveDataChanges writes only settings whose flag is set.
        /// </summary>
        private bool _panPunchCBModified = false;
        private bool _trayTypeModified = false;
        private INotificationService _notificationService;
        private IContainer components;
        private ToolTip toolTip1;
        private FlowLayoutPanel flowLayoutPanel5;
        private CheckBox PanPunchCB;
        private OptionsBorderBox optionsBorderBox3;
        private FlowLayoutPanel flowLayoutPanel4;
        private Label TrayTypeLB;
        private ComboBox TrayTypeCombo;
        /// <summary>
        /// Maps each offered tray type to its display string, so SaveDataChanges can turn the
        /// combo's text back into an enum value.
        /// </summary>
        private readonly Dictionary<TrayTypeEnum, string> _trayTypeDictionary = new Dictionary<TrayTypeEnum, string>();

        public SaAutoSamplerOptions(IInstrument instrument)
        {
            InitializeComponent();

            _instrument = instrument as TriosSaInstrument;

            if (_instrument != null)
            {
                _notificationService = _instrument.TheNotificationService;
                _saInstrument = _instrument.TheMercuryInstrument as SAInstrument;
                // Without an SA instrument the constructor stops here: no initialization, no
                // enable state and no cortex subscription.
                if (_saInstrument == null)
                {
                    return;
                }
            }
            _asNode = _saInstrument.AutoSampler as SAASNode;

            // Styles, docking and control values are applied only when the auto sampler is an
            // SAASNode; otherwise the controls keep their designer defaults.
            if (_asNode != null)
            {
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);

                Dock = System.Windows.Forms.DockStyle.Fill;

                Visible = true;
                InitializeAutoSamplerOptions();
            }
            SetEnabled();

            // Keeps Enabled in step with the busy state; Dispose removes this handler.
            _saInstrument.Cortex.PropertyChanged += CortexOnPropertyChanged;
        }

        private void InitializeAutoSamplerOptions()
        {
            // When the auto sampler is offline, both controls are disabled and keep their designer
            // values.
            if (_saInstrument.AutoSampler.IsOnline)
            {
                if (PanPunchCB.InvokeRequired)
                {
                    // Marshals the assignment to the thread that owns the check box.
                    PanPunchCB.BeginInvoke((MethodInvoker)delegate
                    {
                        PanPunchCB.Checked = _asNode.PanPunchDisable;
                    });
                }
                else
                {
                    PanPunchCB.Checked = _asNode.PanPunchDisable;
                }

                TrayTypeCombo.Enabled = true;
                TrayTypeCombo.Items.Clear();
                _trayTypeDictionary.Clear();

                // Only the 10- and 25-position trays are offered, in that order.
                _trayTypeDictionary.Add(TrayTypeEnum.Position10, TrayTypeUserString(TrayTypeEnum.Position10));
                _trayTypeDictionary.Add(TrayTypeEnum.Position25, TrayTypeUserString(TrayTypeEnum.Position25));

                foreach (var keyValuePair in _trayTypeDictionary)
                {
                    TrayTypeCombo.Items.Add(keyValuePair.Value);
                }

                // Selection is by display string, so the node's tray type must map to a string
                // that is in the list.
                TrayTypeCombo.SelectedItem = TrayTypeUserString(_asNode.TrayType);

                // A 10-position tray leaves pan punch disabled, matching the rule applied in
                // SaveDataChanges.
                PanPunchCB.Enabled = _asNode.TrayType != TrayTypeEnum.Position10;
            }
            else
            {
                PanPunchCB.Enabled = false;
                TrayTypeCombo.Enabled = false;
            }
        }

        /// <summary>
        /// Any value other than the two tray positions shows as Resources.Unknown.
        /// </summary>
        private static string TrayTypeUserString(TrayTypeEnum value)
        {
            switch (value)
            {
                case TrayTypeEnum.Position10: return Resources.Pan10;
                case TrayTypeEnum.Position25: return Resources.Pan25;
                default: return Resources.Unknown;
            }
        }

        private void CortexOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only the busy flag affects this panel; all other cortex properties are ignored.
            if (propertyChangedEventArgs.PropertyName != "InstrumentIsBusy")
            {
                return;
            }
            SetEnabled();
        }

        private void SetEnabled()
        {
            // The event may be raised off the UI thread, so Enabled is set through BeginInvoke
            // there.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate
                {
                    Enabled = !_saInstrument.Cortex.InstrumentIsBusy;
                });
            }
            else
            {
                Enabled = !_saInstrument.Cortex.InstrumentIsBusy;
            }
        }

        private void PanPunchCB_CheckedChanged(object sender, EventArgs e)
        {
            _panPunchCBModified = true;
        }

        private void TrayTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            _trayTypeModified = true;
            // The saved pan-punch value depends on the tray type, so a tray change marks both
            // settings for saving.
            _panPunchCBModified = true;

            // Compares display strings: picking the Pan10 entry greys out the check box.
            PanPunchCB.Enabled = (string)TrayTypeCombo.SelectedItem != Resources.Pan10;
        }

        #region IOptionsPanel Members
        public bool Validate()
        {
            // No checks are made; this panel never blocks saving.
            return true;
        }

        public string PanelName => _panelName;

        /// <summary>
        /// Ignores allPanelsBeforeSucceeded and always reports success.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (_panPunchCBModified)
            {
                // When a 10-pan tray is selected, pan punch is always saved as disabled, whatever
                // the box shows.
                _asNode.PanPunchDisable = (string)TrayTypeCombo.SelectedItem != Resources.Pan10 ? PanPunchCB.Checked : true;

                // The log shows the inverse of the stored flag, so a saved PanPunchDisable of true
                // logs "False".
                _notificationService.LogDebugMessage("Options Changed: Pan Punch enable to: " + !_asNode.PanPunchDisable, false, null);
            }

            if (_trayTypeModified)
            {
                // Reverse lookup by display text, e.g. Resources.Pan25 gives Position25; with no
                // match FirstOrDefault yields default(TrayTypeEnum).
                _asNode.TrayType = _trayTypeDictionary.FirstOrDefault(x => x.Value == TrayTypeCombo.Text).Key;

                _notificationService.LogDebugMessage("Options Changed: tray type to: " + _asNode.TrayType, false, null);
            }

            return true;
        }

        public void DialogClosed()
        {
        }

        public Image PictureHeader => Resources.Computer;
        public string LabelHeader => _panelName;
        public Panel OptionForm => this;
        public string ComboListString => Resources.AutoSampler;

        #endregion

        /// <summary>
        /// Unsubscribing from the cortex stops it from calling into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                if (_saInstrument != null)
                {
                    _saInstrument.Cortex.PropertyChanged -= CortexOnPropertyChanged;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires the two change handlers that set the
        /// modified flags.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaAutoSamplerOptions));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.PanPunchCB = new System.Windows.Forms.CheckBox();
            this.optionsBorderBox3 = new CalroVex.Utils.OptionsBorderBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.TrayTypeLB = new System.Windows.Forms.Label();
            this.TrayTypeCombo = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.Controls.Add(this.PanPunchCB);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(32, 59);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(404, 30);
            this.flowLayoutPanel5.TabIndex = 46;
            // 
            // PanPunchCB
            // 
            this.PanPunchCB.AutoSize = true;
            this.PanPunchCB.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.PanPunchCB.Location = new System.Drawing.Point(3, 5);
            this.PanPunchCB.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.PanPunchCB.Name = "PanPunchCB";
            this.PanPunchCB.Size = new System.Drawing.Size(117, 17);
            this.PanPunchCB.TabIndex = 41;
            this.PanPunchCB.Text = "Disable Pan Punch";
            this.PanPunchCB.UseVisualStyleBackColor = true;
            this.PanPunchCB.CheckedChanged += new System.EventHandler(this.PanPunchCB_CheckedChanged);
            // 
            // optionsBorderBox3
            // 
            this.optionsBorderBox3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.optionsBorderBox3.AutoSize = true;
            this.optionsBorderBox3.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox3.LabelText = "Auto Sampler";
            this.optionsBorderBox3.Location = new System.Drawing.Point(2, 3);
            this.optionsBorderBox3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.optionsBorderBox3.MinimumSize = new System.Drawing.Size(200, 22);
            this.optionsBorderBox3.Name = "optionsBorderBox3";
            this.optionsBorderBox3.Size = new System.Drawing.Size(1626, 24);
            this.optionsBorderBox3.TabIndex = 45;
            this.optionsBorderBox3.TabStop = false;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.AutoSize = true;
            this.flowLayoutPanel4.Controls.Add(this.TrayTypeLB);
            this.flowLayoutPanel4.Controls.Add(this.TrayTypeCombo);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(32, 29);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(404, 28);
            this.flowLayoutPanel4.TabIndex = 44;
            // 
            // TrayTypeLB
            // 
            this.TrayTypeLB.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.TrayTypeLB.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.TrayTypeLB.Location = new System.Drawing.Point(3, 4);
            this.TrayTypeLB.Name = "TrayTypeLB";
            this.TrayTypeLB.Size = new System.Drawing.Size(96, 23);
            this.TrayTypeLB.TabIndex = 40;
            this.TrayTypeLB.Text = "Tray Type";
            this.TrayTypeLB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TrayTypeCombo
            // 
            this.TrayTypeCombo.SelectedIndexChanged += new System.EventHandler(this.TrayTypeCombo_SelectedIndexChanged);
            this.TrayTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TrayTypeCombo.FormattingEnabled = true;
            this.TrayTypeCombo.Location = new System.Drawing.Point(105, 3);
            this.TrayTypeCombo.Name = "TrayTypeCombo";
            this.TrayTypeCombo.Size = new System.Drawing.Size(122, 21);
            this.TrayTypeCombo.TabIndex = 39;
            // 
            // SaAutoSamplerOptions
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(505, 261);
            this.Controls.Add(this.flowLayoutPanel5);
            this.Controls.Add(this.optionsBorderBox3);
            this.Controls.Add(this.flowLayoutPanel4);
            this.Name = "SaAutoSamplerOptions";
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
