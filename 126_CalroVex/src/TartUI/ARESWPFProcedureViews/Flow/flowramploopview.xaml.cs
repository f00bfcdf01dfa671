/*
 * Code-behind for a ramp loop view built on BaseViewEx. Its full constructor creates an
 * AresFlowRampViewModel from the document, scalars, limits and instrument before loading the
 * markup, and the text description and thumbnail text both come straight from that view model
 * rather than from the controls.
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
    /// Interaction logic for FlowRampLoopView.xaml
    /// </summary>
    public partial class FlowRampLoopView : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public FlowRampLoopView()
            : base()
        {
            // No view model is created here, so ToString and GetThumbnailText rely on ViewModel
            // being set by other code.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public FlowRampLoopView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool thixotropicLoop = false)
        {
            // Assigned ahead of InitializeComponent so the view model exists before the markup's
            // elements are built.
            ViewModel = new AresFlowRampViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {
            // Delegates fully to the view model, so control visibility has no effect on this text.
            return ViewModel.ToString();
        }

        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }

        #endregion
    }
}
