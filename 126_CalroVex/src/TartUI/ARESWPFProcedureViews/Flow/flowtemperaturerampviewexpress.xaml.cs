/*
 * Express temperature ramp view code-behind that uses BaseAresFlowViewModel, the same view model
 * type as FlowPeakHoldView, built from the document, scalars, limits and instrument. After loading
 * the markup, its description and thumbnail text are both taken from that view model.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
    /// <summary>
    /// Interaction logic for FlowTemperatureRampViewExpress.xaml
    /// </summary>
    public partial class FlowTemperatureRampViewExpress : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public FlowTemperatureRampViewExpress()
        {
            // The base constructor runs implicitly; only the markup is loaded and no view model is
            // created.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public FlowTemperatureRampViewExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // The view model is assigned first so it exists when InitializeComponent builds the
            // markup's elements.
            ViewModel = new BaseAresFlowViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        /// <summary>
        /// Returns the view model's ThumbnailString as is.
        /// </summary>
        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }

        #endregion
    }
}
