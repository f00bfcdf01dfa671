/*
 * Builds the step stress relaxation view on a BaseAresStepViewModel, with one constructor for each
 * instrument interface and a parameterless one that only loads the XAML. It also supplies the
 * view's thumbnail text. GetThumbnailText formats two named scalars through a ThumbBuilder over
 * the current ViewModel and joins them with the strain-controlled variable.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Step
{
    /// <summary>
    /// Interaction logic for StepStressRelaxationView.xaml
    /// </summary>
    public partial class StepStressRelaxationView
    {
        public StepStressRelaxationView()
        {
            InitializeComponent();
        }

        public StepStressRelaxationView(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars,
            List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits,
            CommonComponents.InstrumentAresG2.ITartInstrument instrument)
        {
            // The same base step view model type serves both instrument interfaces; only the
            // constructor overload the compiler picks differs.
            ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public StepStressRelaxationView(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars,
            List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits,
            CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Joins three parts in fixed order with fs.Separator, which is ", " here. The result has
        /// the form "A, B, C", where A and B are the formatted ProcedureTemperature and
        /// ProcedureTotalTime scalars and C is the strain-controlled variable.
        /// </summary>
        public override string GetThumbnailText()
        {
            ThumbBuilder fs = new ThumbBuilder(ViewModel, ", ");
            return new StringBuilder()
                .Append(fs.FormatScalar("ProcedureTemperature"))
                .Append(fs.Separator)
                .Append(fs.FormatScalar("ProcedureTotalTime"))
                .Append(fs.Separator)
                .Append(fs.ProcedureStrainControlledVariable)
                .ToString();
        }
    }
}
