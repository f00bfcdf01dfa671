/*
 * Code-behind for a stress growth step editor: the full constructors build a BaseAresStepViewModel
 * for an ARES-G2 or ARES-G3 instrument and then load the XAML. GetThumbnailText reads scalars
 * through a ThumbBuilder over that view model. The parameterless constructor only loads the XAML.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Step
{
    /// <summary>
    /// Interaction logic for StepStressGrowthView.xaml
    /// </summary>
    public partial class StepStressGrowthView : BaseViewEx
    {
        public StepStressGrowthView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The two full constructors differ only in which instrument interface they accept; both
        /// hand it to the same view model type.
        /// </summary>
        public StepStressGrowthView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public StepStressGrowthView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        #region Overrides of Object

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Shows only temperature and total time, in that order, joined by the builder's separator;
        /// ThumbBuilder is created here with ", ".
        /// </summary>
        public override string GetThumbnailText()
        {
            ThumbBuilder tb = new ThumbBuilder(ViewModel, ", ");

            return new StringBuilder()
                .Append(tb.FormatScalar("ProcedureTemperature"))
                .Append(tb.Separator)
                .Append(tb.FormatScalar("ProcedureTotalTime")).ToString();
        }

        #endregion
    }
}
