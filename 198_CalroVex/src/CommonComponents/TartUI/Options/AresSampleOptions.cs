/*
 * Material-properties options page for an ARES G2 instrument, showing sample fluid density,
 * Poisson's ratio and thermal expansion coefficient from the control scalars. Its panel is wired
 * back to this control, so a dialog save reaches SaveDataChanges, and layout passes refresh the
 * fields. Edits are written, and the reset button is enabled, only when the instrument allows user
 * calibration.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.TartUI.Options
{
	public sealed partial class AresSampleOptions : AresOptionsBase
	{
 		/// <summary>
 		/// This name is not "ARESInfoOptions", so the base layout handler runs InitFields again on
 		/// every layout of this panel.
 		/// </summary>
 		[Localizable(false)]
        public static string PanelName = "ARESSampleOptions";

		public AresSampleOptions()
		{
			InitializeComponent();
		}

        public AresSampleOptions(AresG2Instrument ares)
            : base(ares)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			// Runs after InitializeComponent because it fills the text boxes created there, and it
			// relies on svh built by the base constructor.
			this.InitFields();                       
            // Lets the panel's SaveDataChanges call back into this page.
            aresOptionsPanel1.ParentPanel = this;
            aresOptionsPanel1.PanelName = AresSampleOptions.PanelName;
            aresOptionsPanel1.Layout += new LayoutEventHandler(AresOptionsBase_Layout);
		}

        public override void InitFields()
        {
            base.InitFields();
            svh.FillTextBox(Link_SampleFluidDensity_E, ScalarIds.SampleFluidDensity, 0, canCalibrate);
            svh.SetUnits(Link_SampleFluidDensity_U, ScalarIds.SampleFluidDensity);
            svh.FillTextBox(Link_SamplePoissonsRatio_E, ScalarIds.SamplePoissonsRatio, 0, canCalibrate);

            svh.FillTextBox(Link_ThermalExpansionCoefficient_E, RheologyScalarIds.ThermalExpansionCoefficient, 0, canCalibrate);
            svh.SetUnits(Link_ThermalExpansionCoefficient_U, RheologyScalarIds.ThermalExpansionCoefficient);

            resetMaterialPropertiesButton.Enabled = canCalibrate;
        }

		public override void SaveDataChanges()
		{
            base.SaveDataChanges();

            // Without user calibration, edited text is not written back to the scalars.
            if (canCalibrate)
            {
                svh.SaveTextBox(Link_SampleFluidDensity_E, ScalarIds.SampleFluidDensity);
                svh.SaveTextBox(Link_SamplePoissonsRatio_E, ScalarIds.SamplePoissonsRatio);
                svh.SaveTextBox(Link_ThermalExpansionCoefficient_E, RheologyScalarIds.ThermalExpansionCoefficient);
            }
		}


        #region IOptionSubForm Members
        public override string ComboListString
        {
            get
            {
                return Properties.Resources.MaterialProperties;
            }
        }

        public override Panel OptionForm
        {
            get
            {
                return aresOptionsPanel1;
            }
        }

        public override string labelHeaderBase 
        {
            get 
            {
                return Properties.Resources.MaterialProperties;
            }
        }
        #endregion


        /// <summary>
        /// Puts defaults only into the text boxes; the scalars change only when SaveDataChanges
        /// later runs with canCalibrate set.
        /// </summary>
        private void resetMaterialPropertiesButton_Click(object sender, EventArgs e)
        {
            svh.FillDefaultTextBox(Link_SampleFluidDensity_E, ScalarIds.SampleFluidDensity, 0);
            svh.FillDefaultTextBox(Link_SamplePoissonsRatio_E, ScalarIds.SamplePoissonsRatio, 0);
            svh.FillDefaultTextBox(Link_ThermalExpansionCoefficient_E, RheologyScalarIds.ThermalExpansionCoefficient, 0);
        }

    }
}
