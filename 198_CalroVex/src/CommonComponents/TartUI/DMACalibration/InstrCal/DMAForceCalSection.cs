using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    /// <summary>
    /// DMAForceCalSection encapsulates the logic that controls the DMA Force Calibration
    /// in much the same way that DMAForceCal handles the GUI logic.
    /// </summary>
    public class DMAForceCalSection : DMACalSectionBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Function Members

        public DMAForceCalSection() : base()
        {
            InitializeComponent();
            // Selects the pass-cal record that belongs to the force calibration.
            TdInfoDate = TocDef.TocDef_DMA_ForceCalPassCalEn;
        }

        protected override void init()
        {
            base.init();
            // Each section owns one force control and passes itself so the control can read and
            // set RunState.
            DMAForceCal forceCal = new DMAForceCal(this);
            SetCal(forceCal);
        }

        public override void ShowCurrentValueInHeader()
        {
            // Sets the section title before the base shows the current value.
            ShowCurrentValueInHeader(DMACalResources.ForceCal_Title);
            base.ShowCurrentValueInHeader();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Function Members

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion Component Designer generated code

    }
}
