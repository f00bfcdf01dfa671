/*
 * A calibration control that hosts a temperature offset panel and records when a calibration is
 * committed. The constructor that takes a section gets the instrument from the application, builds
 * the panel for it, and hooks the section's events. The parameterless constructor adds a panel
 * with no instrument. The text and UI overrides are empty, so the panel supplies the visible
 * content. NotifyCommit stamps the commit time, reports success, and refreshes the section header.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CalroVex.AresLink.Toc09Def;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    public class DMATempOffCal : CalBase
    {
        /// <summary>
        /// Set only by the constructor that takes a section.
        /// </summary>
        TempOffsetPanel tempPanel;
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        // Default constructor for the DMATempOffCal class.
        public DMATempOffCal()
        {
            InitializeComponent();

            TempOffsetPanel toPanel = new TempOffsetPanel();
            this.Controls.Add(toPanel);
        }
        public DMATempOffCal(IDMACalSection calSection) : base()
        {
            InitializeComponent();
            this.calSection = calSection;

            // Evaluates to null if the application's instrument is not an ITartInstrument.
            ITartInstrument instr = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
            this.tempPanel = new TempOffsetPanel(instr);
            this.Controls.Add(tempPanel);

            InitCalibrationText();

            // Are we Handling Cal Section Events?
            HandleCalSectionEvents(true);
        }
        #endregion
        #region Class Overrides

        public override void InitCalibrationText()
        {
        }

        public override void SetCalibrationText()
        {
        }

        protected override void UpdateUI()
        {
        }
        #endregion
        #region Class Methods
        /// <summary>
        /// Stores the current time as a file time and waits for the push to complete. It then posts
        /// a success notice and refreshes the header last.
        /// </summary>
        internal void NotifyCommit()
        {
            var dataBase = this.calSection.DmaInstr.SuperTart;
            DateTime rTimeCalculation = DateTime.Now;
            dataBase.SetObject(TocDef.TOC_09_12_PhaseAngle_TSCalc_TDT, (UInt64)rTimeCalculation.ToFileTime());
            dataBase.PushObjectToServer(TocDef.TOC_09_12_PhaseAngle_TSCalc_TDT);
            dataBase.WaitTx(TocDef.TOC_09_12_PhaseAngle_TSCalc_TDT);
            this.calSection.DmaInstr.Notify(NotificationLevel.Information, TartInstrError.CommandSuccess, Resources.CalibrationCompleted);
            calSection.ShowCurrentValueInHeader();
        }
        #endregion
        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DMATempOffCal";
            this.Size = new System.Drawing.Size(575, 538);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
