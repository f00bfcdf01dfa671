/*
 * Temperature sweep view that backs its XAML controls with a BaseDHROrthogonalViewModel and lists
 * its settings as text. The output is built from five fixed controls in a set order, with no
 * visibility branches.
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
    #region DHROrthoTempSweepView

    /// <summary>
    /// Interaction logic for DHROrthoTempSweepView.xaml
    /// </summary>
    public partial class DHROrthoTempSweepView : BaseView
    {
        /// <summary>
        /// This constructor only loads the XAML and does not assign ViewModel here.
        /// </summary>
        public DHROrthoTempSweepView()
        {
            InitializeComponent();
        }

        public DHROrthoTempSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The flags are hard-coded to true, so callers cannot switch them off. The view model
            // is set before InitializeComponent creates the controls.
            ViewModel = new BaseDHROrthogonalViewModel(doc, scalars, limits, instrument, true, true);
            InitializeComponent();
        }

        /// <summary>
        /// Each control's text has its surrounding whitespace trimmed and is written on its own
        /// line: environment, ParamBlock, strain options, data acquisition, then step termination.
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

    #endregion DHROrthoTempSweepView
}
