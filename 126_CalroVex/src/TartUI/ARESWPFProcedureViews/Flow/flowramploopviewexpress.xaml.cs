/*
 * Express variant of the ramp loop view code-behind: it builds an AresFlowRampViewModel from the
 * document, scalars, limits and instrument, then loads its own markup. Text output and thumbnail
 * text are read from the view model, so changing what they contain means changing the view model,
 * not this class.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.TartUI.WPFControls;
using System.Diagnostics.Contracts;
using Immutable2;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
    /// <summary>
    /// Interaction logic for FlowRampLoopViewExpress.xaml
    /// </summary>
    public partial class FlowRampLoopViewExpress : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public FlowRampLoopViewExpress()
        {
            // Without an explicit base call C# still runs the parameterless BaseViewEx constructor
            // first; no view model is assigned here.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public FlowRampLoopViewExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool thixotropicLoop = false)
        {
            // Created before InitializeComponent, so the view model is in place when the markup's
            // elements are constructed.
            ViewModel = new AresFlowRampViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        /// <summary>
        /// Returns the view model's ThumbnailString unchanged.
        /// </summary>
        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }

        #endregion
    }
}
