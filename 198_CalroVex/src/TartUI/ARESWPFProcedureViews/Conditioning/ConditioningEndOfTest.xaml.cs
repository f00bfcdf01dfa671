using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningEndOfTest.xaml
    /// </summary>
    public partial class ConditioningEndOfTest : BaseViewEx
    {
        /// <summary>
        /// REQUIRED -for XAML expression generator use only (no other use!)
        /// </summary>
        public ConditioningEndOfTest()
        {
            // Creates the layout without a view model, so data bindings have no source until
            // ViewModel is set.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor from business model data
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="scalars">the scalar value collection object</param>
        /// <param name="limits"></param>
        /// <param name="instrument"></param>
        public ConditioningEndOfTest(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // ViewModel is set ahead of InitializeComponent so the XAML bindings resolve against
            // it on first load; this view uses the procedure view model and passes the instrument
            // through.
            this.ViewModel = new AresWPFProcedureViewModels.BaseAresProcedureViewModel(doc, scalars, limits, instrument);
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
