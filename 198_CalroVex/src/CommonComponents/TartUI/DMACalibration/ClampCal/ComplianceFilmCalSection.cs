/*
 * Hosts the film compliance calibration as a section. Construction points the calibration date at
 * the film compliance date, and init binds a new ComplianceFilmCal to this section. The header
 * shows the stored film compliance for any clamp type.
 */
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    public class ComplianceFilmCalSection : DMACalSectionBase
    {
        #region constructor/destructor

        /// <summary>
        /// Ctor
        /// </summary>
        public ComplianceFilmCalSection()
        {
            InitializeComponent();
            // This matches the date field that ComplianceFilmCal.setCompliance stamps.
            CalDateScalarId = CalroVex.CommonComponents.InstrumentAres.TartScalarIds.GeometryDMAFilmComplianceCalDate;
        }

        /// <summary>
        /// Init function
        /// </summary>
        protected override void init()
        {
            base.init();

            CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal.ComplianceFilmCal cal = new CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal.ComplianceFilmCal(this);
            // The calibration reads the clamp, the instrument and the run state through this
            // section.
            SetCal(cal);
        }

        /// <summary>
        /// ShowCurrentValueInHeader
        /// </summary>
        public override void ShowCurrentValueInHeader()
        {
            string prompt = DMACalResources.ComplianceClampHeaderStr;
            // Unlike the clamp compliance section, there is no geometry branch here; film
            // compliance is always shown.
            ShowCurrentValueInHeader(DmaClamp.FilmCompliance, CalroVex.CommonComponents.InstrumentAres.TartScalarIds.FilmCompliance, prompt, 1);

            base.ShowCurrentValueInHeader();
        }

        /// <summary>
        /// Event sink for when the section is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComplianceFilmCalSection_Load(object sender, System.EventArgs e)
        {
            // Refreshes the controls once the section has loaded.
            UpdateControls();
        }

        #endregion constructor/destructor

        #region IDisposable Members

        /// <summary>
        /// dispose() routine.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Code Entered at Design Time

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// put any code in here to override init*Comp*onent() functions
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ComplianceFilmCalSection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComplianceFilmCalSection";
            this.Load += new System.EventHandler(this.ComplianceFilmCalSection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
