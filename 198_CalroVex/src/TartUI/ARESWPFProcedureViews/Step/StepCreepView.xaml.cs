/*
 * Code-behind for a creep step editor: each full constructor wraps the results document, scalar
 * values, limit pools and an ARES-G2 or ARES-G3 instrument in a BaseAresStepViewModel, records
 * whether the step is creep-and-recovery, then loads the XAML. The parameterless constructor only
 * loads the XAML, so the view model stays unset and IsCreepRecovery stays false. GetThumbnailText
 * reads scalars through a ThumbBuilder built over that view model.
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
    /// Interaction logic for StepCreepView.xaml
    /// </summary>
    public partial class StepCreepView : BaseViewEx
    {
        public StepCreepView()
        {
            this.InitializeComponent();
        }

        public StepCreepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool isCreepRecovery = false)
        {
            // The view model and flag are assigned before InitializeComponent, so both already
            // hold their values when the markup is loaded.
            this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);
            // IsCreepRecovery has only a getter, so a constructor is the only place it can be set.
            this.IsCreepRecovery = isCreepRecovery;
            this.InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public StepCreepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool isCreepRecovery = false)
        {
            this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);
            this.IsCreepRecovery = isCreepRecovery;
            this.InitializeComponent();
        }

        #region Overrides of Object

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// True, for creep and recovery step, false for standalone creep step.
        /// </summary>
        public bool IsCreepRecovery { get; }

        /// <summary>
        /// Yields temperature, total time and stress in that order, joined by the builder's
        /// separator; ThumbBuilder is created here with ", ".
        /// </summary>
        public override string GetThumbnailText()
        {
            ThumbBuilder tb = new ThumbBuilder(ViewModel, ", ");

            return new StringBuilder()
                .Append(tb.FormatScalar("ProcedureTemperature"))
                .Append(tb.Separator)
                .Append(tb.FormatScalar("ProcedureTotalTime"))
                .Append(tb.Separator)
                .Append(tb.FormatScalar("ProcedureStress")).ToString();
        }

        #endregion

    }
}
