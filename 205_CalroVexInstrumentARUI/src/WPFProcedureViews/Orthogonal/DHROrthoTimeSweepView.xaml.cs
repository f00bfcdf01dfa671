/*
 * Time sweep view that backs its XAML controls with a BaseDHROrthogonalViewModel and writes its
 * settings as text. ToString always reads the same five controls in order, regardless of their
 * visibility.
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
    #region DHROrthoTimeSweepView

    /// <summary>
    /// Interaction logic for DHROrthoTimeSweepView.xaml
    /// </summary>
    public partial class DHROrthoTimeSweepView : BaseView
    {
        /// <summary>
        /// This constructor only loads the XAML and does not assign ViewModel here.
        /// </summary>
        public DHROrthoTimeSweepView()
        {
            InitializeComponent();
        }

        public DHROrthoTimeSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The two flags are passed as true rather than taken from the caller, and the view
            // model exists before InitializeComponent builds the XAML controls.
            ViewModel = new BaseDHROrthogonalViewModel(doc, scalars, limits, instrument, true, true);
            InitializeComponent();
        }

        /// <summary>
        /// Each of the five controls adds one trimmed line, so the result always has five lines and
        /// a trailing newline.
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
