using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningLoading.xaml
    /// </summary>
    public partial class ConditioningLoading : BaseViewEx
    {
        /// <summary>
        /// REQUIRED -for XAML expression generator use only (no other use!)
        /// </summary>
        public ConditioningLoading()
        {
            // Layout only; no view model, so bindings have no source here.
            this.InitializeComponent();
        }
        /// <summary>
        /// Constructor from business model data
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="scalars">the scalar value collection object</param>
        /// <param name="limits"></param>
        /// <param name="instrument"></param>
        public ConditioningLoading(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // This step uses the step view model, not the procedure one; it is assigned before
            // InitializeComponent so bindings find it when the XAML loads.
            this.ViewModel = new TartUI.AresWPFProcedureViewModels.BaseAresStepViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns the base class text unchanged.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
