/*
 * Generic calibration document tab: it takes a TartCalBaseDoc, shows its header text and image,
 * and fills a content panel with one control chosen by the document's calibration type. GetPanel
 * maps each type to a panel, giving script-driven types a script panel and unsupported types, or
 * any type when no instrument is present, a plain placeholder. Printing and the FilePrint menu
 * state depend on the first control in the content panel implementing ITartPanelPrint. Close marks
 * the document done and closes its window, and UpdateUI forwards refreshes to the hosted
 * TartPanels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.CommonComponents.TartUI.Calibration;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.InstrumentGeneralUI;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public partial class CalDocTab : ScrollPrintDocTab
    {
        /// <summary>
        /// The document cast to TartCalBaseDoc; fillPanel adds nothing when it is null.
        /// </summary>
        private readonly TartCalBaseDoc calDoc;

        public CalDocTab(IAppDoc doc, IAppViewSettings settings )
            : base( doc, settings )
        {
            calDoc = doc as TartCalBaseDoc;      // should never be null

            // Must run before fillPanel, which writes to the header control and content panel
            // created here.
            InitializeComponent();
            Image = calDoc.Image16;
            fillPanel();

            // Set after fillPanel, so the header keeps the document's Header text until
            // RefreshHeader copies Title into it.
            Title = "Calibration";
        }

        void fillPanel()
        {
            if (calDoc != null)
            {
                triosHeaderControl1.HeaderText = calDoc.Header;
                triosHeaderControl1.HeaderImage = calDoc.Image32;

                Control panel = GetPanel( calDoc.CalType );
                if (panel != null)
                {
                    // ContentSize is the larger of the content panel's size and the new panel's
                    // size in each dimension, plus the content panel's offset; with the designer's
                    // 447x298 panel at (0, 63) and a 500x250 panel, max becomes 500x298 and
                    // ContentSize 500x361.
                    Size max = contentPanel.Size;
                    if (panel.Size.Width > max.Width) max.Width = panel.Size.Width;
                    if (panel.Size.Height > max.Height) max.Height = panel.Size.Height;
                    // fillPanel adds this single control, which GetPanelPrint later reads as index
                    // 0.
                    panel.Dock = DockStyle.Fill;
                    contentPanel.Controls.Add(panel);
                    max.Height = max.Height + contentPanel.Location.Y;
                    max.Width = max.Width + contentPanel.Location.X;
                    ContentSize = max;
                }
            }
        }

        /// <summary>
        /// Marks the document Done before closing, then disposes whatever CloseDocumentWindow
        /// returns if it is disposable; a null or non-disposable result is ignored.
        /// </summary>
        public void Close()
        {
            calDoc.DocState = CalDocRunState.Done;
            IDisposable dispose = (MainApp.App as IDocViewApp).CloseDocumentWindow(Doc) as IDisposable;
            if ( dispose != null )
                dispose.Dispose();
        }

        public void UpdateUI()
        {
            // Only TartPanel children are refreshed; other controls, such as the placeholder
            // panel, are skipped.
            foreach (Control ctrl in contentPanel.Controls)
            {
                TartPanel panel = ctrl as TartPanel;
                if (panel != null)
                    panel.InvokeUpdateUI();
            }
        }

        /// <summary>
        /// Replaces the document's header text and image with the tab's own Title and Image.
        /// </summary>
        public void RefreshHeader()
        {
            triosHeaderControl1.HeaderText = Title;
            triosHeaderControl1.HeaderImage = Image;
        }

        private Control GetPanel( AresCalDocType docType )
        {
            ITartInstrument tartInstr = null;

            if (MainApp.App is IHasInstrument)
                tartInstr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;

            // Without an ITartInstrument the type becomes Invalid, so the switch cases that
            // dereference tartInstr are not reached with null.
            if(tartInstr == null)
                docType = AresCalDocType.Invalid;

            TartCalBaseDoc doc = Doc as TartCalBaseDoc;

            // Checked before the switch, so any type the factory marks as Script gets a
            // DoScriptPanel whatever its case below.
            if( CalSettingsFactory.GetExeType( docType ) == AresCalExeType.Script )
                return new DoScriptPanel( tartInstr, docType, doc );    

            switch( docType )
            {
                case AresCalDocType.TartParameters:
                    return new ControlScalarView( tartInstr, tartInstr.TartUI.VariablesHandler.VariablePreferences );
                case AresCalDocType.AresXducerCal:
                    return new XducerCalPanel( tartInstr, doc );
                case AresCalDocType.RSAXducerCal:
                    return new RSAXducerCalPanel( tartInstr, doc );
                case AresCalDocType.DMAXducerCal:
                    return new DMAXducerCalPanel(tartInstr, doc);
                case AresCalDocType.Commutation:
                    return new CommutationCalPanel(tartInstr, doc);
                case AresCalDocType.Temperature:
                    // The temperature panel comes from a helper that receives this tab rather than
                    // the document.
                    return TempOffsetHelper.GetTempPanel(tartInstr, this);
                case AresCalDocType.RSAMotorForce:
                    return new RSAMotorForcePanel(tartInstr, doc);
                case AresCalDocType.AresMotorTorque:
                    return new AresMotorTorquePanel(tartInstr, doc);
                case AresCalDocType.DMAForcePosCal:
                    return new DMAForcePosCalPanel( tartInstr, doc );
                case AresCalDocType.DMABearingRampCal:
                    return new DMABearingAutoRampCalPanel( tartInstr, doc );
                case AresCalDocType.DMATouchScreenCal:
                    return new DMALcdResistancePanel( tartInstr, doc );
                case AresCalDocType.TartDic:
                    return new TartDBPanel( tartInstr );
                case AresCalDocType.XducerCompl:
                    return new XdCompliancePanel( tartInstr, doc ); 
                case AresCalDocType.MagTemp:
                    return new MagTempScriptPanel( tartInstr, docType, doc );
                case AresCalDocType.DMAPowerAmpOffset:
                    return new DMAPowerAmpOffsetPanel(tartInstr, doc);
                case AresCalDocType.DMAShaftMassCal:
                    return new DMAShaftMassCalPanel(tartInstr, doc);
                case AresCalDocType.DMAThermocoupleCal:
                    return new DMAThermocoupleCalPanel(tartInstr, doc);
                case AresCalDocType.DMAClampCal:
                    return new DMACalibration.DMAClampCalPanel(tartInstr, tartInstr.TartUI.VariablesHandler.VariablePreferences);
                case AresCalDocType.DMAInstrCal:
                    return new DMACalibration.DMAInstrCalPanel(tartInstr, tartInstr.TartUI.VariablesHandler.VariablePreferences);
                case AresCalDocType.DMACalSummary:
                    return new DMACalibration.CalibrationSummaryPanel(tartInstr, tartInstr.TartUI.VariablesHandler.VariablePreferences);

                // Invalid, unsupported and unknown types get an empty aquamarine Panel, which is
                // not an ITartPanelPrint, so CanPrint is false for them.
                case AresCalDocType.Invalid:
                case AresCalDocType.ToolExpansion:
                case AresCalDocType.ToolMass:
                case AresCalDocType.PhaseCal:
                case AresCalDocType.FilterCal:
                case AresCalDocType.RSADeflection:
                case AresCalDocType.UndoCal:
                case AresCalDocType.Impairments:
                case AresCalDocType.DSPCal:
                case AresCalDocType.MotorMap:
                case AresCalDocType.DMAEncoderCal:
                case AresCalDocType.DMAInertiaPhase:
                case AresCalDocType.DMAInertiaMass:
                case AresCalDocType.DMAEncoderCorrCal:
                case AresCalDocType.DMALevelingCal_Deprecated:
                default:
                    return new Panel() { BackColor = System.Drawing.Color.Aquamarine };
            }
        }

        /// <summary>
        /// True only when the hosted panel implements ITartPanelPrint.
        /// </summary>
        public override bool CanPrint
        {
            get
            {
                ITartPanelPrint ipp = this.GetPanelPrint();
                return ipp != null;
            }
        }

        /// <summary>
        /// I.e. the content of the print
        /// </summary>
        protected override string PrintString
        {
            get
            {
                // Empty text when there is no printable panel; TweakMenuItem treats empty text as
                // nothing to print.
                ITartPanelPrint ipp = this.GetPanelPrint();
                return ipp != null ? ipp.PrintString : string.Empty;
            }
        }

        public override bool TweakMenuItem( MenuItemWrapper mi )
        {
            bool tweaked = false;

            // FilePrint is disabled when the print text is empty, covering both no printable panel
            // and a panel returning empty text; FilePrint with text and every other item go to the
            // base class.
            if( mi.MenuCmd == "FilePrint" && this.PrintString.Length == 0 )
            {
                mi.Enabled = false;
                tweaked = true;
            }
            else
            {
                tweaked = base.TweakMenuItem( mi );
            }

            return tweaked;
        }

        /// <summary>
        /// Looks only at the first control in the content panel; returns null when there are none
        /// or that control is not an ITartPanelPrint.
        /// </summary>
        private ITartPanelPrint GetPanelPrint()
        {
            if( contentPanel.Controls.Count > 0 )
            {
                return contentPanel.Controls[ 0 ] as ITartPanelPrint;
            }

            return null;
        }
    }
}
