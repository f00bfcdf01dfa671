/*
 * Hosts a single calibration panel beneath a header, with the panel chosen from the calibration
 * document's CalType. The constructor reads the document's images and header, picks the panel,
 * docks it into the content area and sizes the scrollable content to fit. Printing is delegated to
 * that panel when it implements ITartPanelPrint, and File Print is disabled when the panel yields
 * no text. Close marks the document Done before its window is closed.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using System.Windows.Forms;

using CalroVex.Rheology.ARES.G3;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.InstrumentGeneralUI;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.Panels;

#endregion

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    public class CalDocTab : ScrollPrintDocTab
    {
        private Panel contentPanel;
        private readonly TartCalBaseDoc calDoc;
        private System.ComponentModel.IContainer components = null;
        private TriosHeaderControl triosHeaderControl1;

        public CalDocTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            calDoc = doc as CalroVex.CommonComponents.TartUI.G3.Calibration.TartCalBaseDoc;
            InitializeComponent();
            Image = calDoc.Image16;
            fillPanel();
            Title = "Calibration"; ;
        }

        private void fillPanel()
        {
            if (calDoc != null)
            {
                triosHeaderControl1.HeaderText = calDoc.Header;
                triosHeaderControl1.HeaderImage = calDoc.Image32;
                Control panel = GetPanel(calDoc.CalType);
                if (panel != null)
                {
                    // Content size is the larger of the content area and the panel in each
                    // dimension, plus the content area's offset below the header. A 500x200 panel
                    // against the 447x298 area at (0, 63) gives 500x298, then a ContentSize of
                    // 500x361.
                    Size s = contentPanel.Size;
                    if (panel.Size.Width > s.Width)
                        s.Width = panel.Size.Width;
                    if (panel.Size.Height > s.Height)
                        s.Height = panel.Size.Height;
                    panel.Dock = DockStyle.Fill;
                    contentPanel.Controls.Add(panel);
                    s.Height += contentPanel.Location.Y;
                    s.Width += contentPanel.Location.X;
                    ContentSize = s;
                }
            }
        }

        public void SetHeaderText(string headerText)
        {
            triosHeaderControl1.HeaderText = headerText;
        }

        /// <summary>
        /// The document is marked Done before its window is closed; whatever CloseDocumentWindow
        /// returns is disposed only when it implements IDisposable.
        /// </summary>
        public void Close()
        {
            calDoc.DocState = CalDocRunState.Done;
            IDisposable d = (MainApp.App as IDocViewApp).CloseDocumentWindow(Doc) as IDisposable;
            if (d != null)
                d.Dispose();
        }

        /// <summary>
        /// Forwards an update request to each TartPanel in the content area; other controls, such
        /// as the placeholder panel, are skipped.
        /// </summary>
        public void UpdateUI()
        {
            foreach (Control c in contentPanel.Controls)
            {
                TartPanel tp = c as TartPanel;
                if (tp != null)
                    tp.InvokeUpdateUI();
            }
        }

        /// <summary>
        /// Copies this tab's own Title and Image into the header, replacing the Header and Image32
        /// that fillPanel took from the document.
        /// </summary>
        public void RefreshHeader()
        {
            triosHeaderControl1.HeaderText = Title;
            triosHeaderControl1.HeaderImage = Image;
        }


        /// <summary>
        /// Script-type calibrations get a DoScriptPanel before the switch is consulted. Other
        /// listed types each map onto a dedicated panel, and unlisted types get a plain aquamarine
        /// Panel as a placeholder.
        /// </summary>
        private Control GetPanel(AresCalDocType docType)
        {
            ITartInstrument instrument = null;
            if (MainApp.App is IHasInstrument)
                instrument = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
            // With no Tart instrument the type becomes Invalid, which matches no switch case. This
            // keeps the instrument-dependent constructors below from running; TartParameters, for
            // example, reads instrument.TartUI directly.
            if (instrument == null)
                docType = AresCalDocType.Invalid;

            TartCalBaseDoc doc = Doc as TartCalBaseDoc;

            if (CalSettingsFactory.GetExeType(docType) == AresCalExeType.Script)
                return new DoScriptPanel(instrument, docType, doc);

            switch (docType)
            {
                case AresCalDocType.TartParameters:
                    return new ControlScalarView(instrument, instrument.TartUI.VariablesHandler.VariablePreferences);
                case AresCalDocType.AresXducerCal:
                    return new XducerCalPanel(instrument, doc);
                case AresCalDocType.Commutation:
                    return new CommutationCalPanel(instrument, doc);
                case AresCalDocType.Temperature:
                    return new TempOffsetRev2Panel(instrument, this);
                case AresCalDocType.AresMotorTorque:
                    return new AresMotorTorquePanel(instrument, doc);
                case AresCalDocType.NormalPositionSpringOffset:
                    return new CalibrationNormalPositionSpringOffsetPanel(instrument, doc);
                case AresCalDocType.EncoderMapping:
                    return new CalroVex.Rheology.ARES.TartUI.Panels.EncoderMappingCalPanel(instrument, doc);
                case AresCalDocType.NormalGainBandwidth:
                    return new CalroVex.Rheology.ARES.TartUI.Panels.NormalGainBandwidthCalPanel(instrument, doc);
                case AresCalDocType.ResidualMotorTorque:
                    return new CalroVex.Rheology.ARES.TartUI.Panels.ResidualMotorTorqueCalPanel(instrument, doc);
                case AresCalDocType.TorqueTransducerMotorConstant:
                    return new TorqueTransducerMotorConstantCalPanel(instrument, doc);
                case AresCalDocType.NormalTransducerMotorConstant:
                    return new NormalTransducerMotorConstantCalPanel(instrument, doc);
                case AresCalDocType.LoopBackTest:
                    return new CalroVex.Rheology.ARES.TartUI.Panels.LoopBackTest(instrument, doc);
                case AresCalDocType.TorqueGainBandwidth:
                    return new TorqueGainBandwithCalPanel(instrument, doc);
                case AresCalDocType.ShaftMassCompensation:
                    return new CalroVex.Rheology.ARES.TartUI.Panels.ShaftMassCompensationPanel(instrument, doc);
                case AresCalDocType.OrthogonalNormalPosition:
                    return new OrthogonalNormalPositionPanel(instrument, doc);
                case AresCalDocType.TartDic:
                    return new TartDBPanel(instrument);
                case AresCalDocType.XducerCompl:
                    return new XdCompliancePanel(instrument, doc);
                default:
                    Panel panel = new System.Windows.Forms.Panel();
                    panel.BackColor = Color.Aquamarine;
                    return panel;

            }
        }

        /// <summary>
        /// Printable only when the first content control implements ITartPanelPrint; the
        /// placeholder is a plain Panel, so it never prints.
        /// </summary>
        public override bool CanPrint
        {
            get
            {
                ITartPanelPrint tpPrint = GetPanelPrint();
                return tpPrint != null;
            }
        }

        protected override string PrintString
        {
            get
            {
                ITartPanelPrint tpPrint = GetPanelPrint();
                return tpPrint != null ? tpPrint.PrintString : string.Empty;
            }
        }

        /// <summary>
        /// When the panel has no print text, File Print is disabled and reported as handled; every
        /// other item goes to the base class.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            if ((mi.MenuCmd == "FilePrint") && (PrintString.Length == 0))
            {
                mi.Enabled = false;
                return true;
            }
            else
                return base.TweakMenuItem(mi);
        }

        /// <summary>
        /// Only the first content control is consulted, which is the panel fillPanel adds. Returns
        /// null when nothing was added, for example when calDoc was null.
        /// </summary>
        private ITartPanelPrint GetPanelPrint()
        {
            if (contentPanel.Controls.Count > 0)
            {
                return contentPanel.Controls[0] as ITartPanelPrint;
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                Trace.WriteLine("Dispose: " + this);
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalDocTab));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.triosHeaderControl1 = new global::CalroVex.InstrumentGeneralUI.TriosHeaderControl();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackColor = System.Drawing.SystemColors.Control;
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 63);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(447, 298);
            this.contentPanel.TabIndex = 0;
            // 
            // triosHeaderControl1
            // 
            this.triosHeaderControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.BackgroundImage")));
            this.triosHeaderControl1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.triosHeaderControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.triosHeaderControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("triosHeaderControl1.HeaderImage")));
            this.triosHeaderControl1.HeaderText = "Service";
            this.triosHeaderControl1.Location = new System.Drawing.Point(0, 0);
            this.triosHeaderControl1.Margin = new System.Windows.Forms.Padding(0);
            this.triosHeaderControl1.Name = "triosHeaderControl1";
            this.triosHeaderControl1.Size = new System.Drawing.Size(447, 63);
            this.triosHeaderControl1.TabIndex = 3;
            // 
            // CalDocTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScrollMinSize = new System.Drawing.Size(200, 200);
            this.ContentSize = new System.Drawing.Size(200, 200);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.triosHeaderControl1);
            this.Name = "CalDocTab";
            this.Size = new System.Drawing.Size(447, 361);
            this.ResumeLayout(false);

        }
    }
}
