/*
 * Temperature ramp view that backs its XAML controls with a BaseDHROrthogonalViewModel and turns
 * its settings into text. ToString writes the same five controls every time, whatever is visible.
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
    #region DHROrthoTempRampView

    /// <summary>
    /// Interaction logic for DHROrthoTempRampView.xaml
    /// </summary>
    public partial class DHROrthoTempRampView : BaseView
    {
        /// <summary>
        /// This constructor only loads the XAML and does not assign ViewModel here.
        /// </summary>
        public DHROrthoTempRampView()
        {
            InitializeComponent();
        }

        public DHROrthoTempRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // Both view model flags are always true in this view, and the view model is created
            // before InitializeComponent builds the XAML controls.
            ViewModel = new BaseDHROrthogonalViewModel(doc, scalars, limits, instrument, true, true);
            InitializeComponent();
        }

        /// <summary>
        /// The text is built from five trimmed control texts, one per line, so it ends with a
        /// newline. A control that returns empty text still adds a blank line.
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
