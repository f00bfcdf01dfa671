/*
 * Code-behind for a flow ramp view on BaseViewEx. The full constructor builds an
 * AresFlowRampViewModel from the document, scalars, limits and instrument and only then loads the
 * markup; ToString and GetThumbnailText simply forward to that view model, so all text comes from
 * its state.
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
    /// Interaction logic for FlowRampView.xaml
    /// </summary>
    public partial class FlowRampView : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public FlowRampView()
            : base()
        {
            // Markup is loaded without a view model, leaving ViewModel to be supplied by other
            // code before its text is requested.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public FlowRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool thixotropicLoop = false)
        {
            // The view model is set first so it exists by the time InitializeComponent creates the
            // markup's elements.
            ViewModel = new AresFlowRampViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        /// <summary>
        /// Thumbnail text is the view model's ThumbnailString, passed through as is.
        /// </summary>
        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }

        #endregion
    }
}
