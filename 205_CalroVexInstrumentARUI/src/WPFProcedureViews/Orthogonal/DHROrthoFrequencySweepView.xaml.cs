/*
 * Frequency sweep view that backs its XAML controls with a BaseDHROrthogonalViewModel and writes
 * its settings as text. ToString has no visibility checks, so it always writes the same five
 * controls in the same order.
 */
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Text;
using System.Windows.Controls;
using System.Windows.Markup;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Orthogonal
{
    #region DHROrthoFrequencySweepView

    /// <summary>
    /// Interaction logic for DHROrthoFrequencySweepView.xaml
    /// </summary>
    public partial class DHROrthoFrequencySweepView : BaseView
    {
        /// <summary>
        /// This constructor only loads the XAML and does not assign ViewModel here.
        /// </summary>
        public DHROrthoFrequencySweepView()
        {
            InitializeComponent();
        }

        public DHROrthoFrequencySweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // Both flags are fixed at true rather than taken from the caller, and the view model
            // is set before InitializeComponent builds the controls.
            ViewModel = new BaseDHROrthogonalViewModel(doc, scalars, limits, instrument, true, true);
            InitializeComponent();
        }

        /// <summary>
        /// Each control's text is trimmed and written on its own line, giving five lines that end
        /// in a newline, with ParamBlock second.
        /// </summary>
        public override string ToString()
        {
            StringBuilder param = new StringBuilder();

            param.AppendLine(EnvironmentalControl.ToString().Trim());
            param.AppendLine(ParamBlock.ToString().Trim());
            param.AppendLine(StrainOptions.ToString().Trim());
            param.AppendLine(DataAcq.ToString().Trim());
            param.AppendLine(StepTermination.ToString().Trim());

            return param.ToString();
        }
    }

    #endregion
}
