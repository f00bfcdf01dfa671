using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningOptions.xaml
    /// </summary>
    public partial class ConditioningOptions : BaseViewEx
    {
        /// <summary>
        /// REQUIRED -for XAML expression generator use only (no other use!)
        /// </summary>
        public ConditioningOptions()
        {
            // Layout only; without a ViewModel the bindings have nothing to read.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor from business model data
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="scalars">the scalar value collection object</param>
        /// <param name="limits"></param>
        public ConditioningOptions(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits)
        {
            // No instrument is taken, so the shared procedure view model is built from the
            // document, scalars and limits only, before the XAML loads.
            this.ViewModel = new CalroVex.VelroLio.SupportClasses.ViewModels.BaseProcedureViewModel(doc, scalars, limits);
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
