using System;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;


namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
	/// <summary>
	/// Summary description for DMATempOffCalSection.
	/// </summary>
    public class DMATempOffCalSection : DMACalSectionBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Function Members

        public DMATempOffCalSection() : base()
        {

            InitializeComponent();
            // Selects the pass-cal record that belongs to the temperature offset calibration.
            TdInfoDate = TocDef.TocDef_DMA_TempOffCalPassCalEn;

        }

        protected override void init()
        {

            base.init();
            // init pairs this section with its own temperature offset UI, which gets this section
            // as the owner of its state.
            DMATempOffCal temperatureOffsetCal = new DMATempOffCal(this);
            SetCal(temperatureOffsetCal);

        }

        public override void ShowCurrentValueInHeader()
        {

            String label = DMACalResources.TemperatureOffsetCal_Title;
            // Puts the title up first, then lets the base add the current value.
            ShowCurrentValueInHeader(label);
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
