using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    /// <summary>
    /// Analysis input parameters form.
    /// </summary>
    public partial class KineticsConversionTGAInputParametersForms : AnalysisFormThermal, IAnalysisInputParametersForm
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">The model which is attached to this view.</param>
        public KineticsConversionTGAInputParametersForms(KineticsConversionTGAModel model)
            :
        base(model)
        {
            // Controls must exist before the model is attached, so InitializeComponent runs first.
            InitializeComponent();

            attachModel();

            // Width is sized after attachModel, once the combo holds its items.
            calcComboWidth(this.ConversionTGALimitType);

            // Called once by hand so the panel visibility matches the stored limit mode before any
            // selection change event fires.
            onConvLimitChng(null, null);
        }

        /// <summary>
        /// Constructor required for designer.
        /// </summary>
        public KineticsConversionTGAInputParametersForms()
        {
            InitializeComponent();
        }

        private void onConvLimitChng(object sender, EventArgs e)
        {
            // The combo index is cast straight to ConversionLimitMode, so item order must match
            // the enum order.
            ConversionLimitMode CLT = (ConversionLimitMode)this.ConversionTGALimitType.SelectedIndex;

            // Any mode other than Full and FromMax hides both panels.
            panelFull.Visible = CLT == ConversionLimitMode.Full;

            panelTableExtent.Visible = CLT == ConversionLimitMode.FromMax;
        }
    }
}
