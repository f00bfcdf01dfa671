/*
 * Hosts a MassClampCal as the single calibration of a DMA calibration section. The constructor
 * links the calibration date to the tool mass cal-date scalar, init builds the calibration with
 * this section as its context, and the header shows the clamp's current mass. Loading the control
 * refreshes its controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    public class MassClampCalSection : DMACalSectionBase
    {
        #region Initialization / Construction
        private IContainer components = null;

        public MassClampCalSection()
        {
            InitializeComponent();
            CalDateScalarId = TartScalarIds.GeometryToolMassCalDate;
        }

        protected override void init()
        {
            // base.init runs before the MassClampCal is built, so the section it receives has
            // already been through its base setup.
            base.init();

            //... construct the cal objects and set the cals ....
            MassClampCal massCal = new MassClampCal(this);
            SetCal(massCal);
        }

        #endregion

        public override void ShowCurrentValueInHeader()
        {
            string label = DMACalResources.ClampMassHeaderStr;
            ShowCurrentValueInHeader(DmaClamp.Mass, CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants.GeometryMass, label, 1.0);
            // The mass header is written first, and the base then adds its own header handling.
            base.ShowCurrentValueInHeader();
        }


        private void MassClampCalSection_Load(object sender, EventArgs e)
        {
            UpdateControls();
        }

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
            // 
            // MassClampCalSection
            // 
            this.Load += new System.EventHandler(this.MassClampCalSection_Load);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MassClampCalSection";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
