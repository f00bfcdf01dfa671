/*
 * Code-behind for a flow sweep view on BaseViewEx. The full constructor creates an
 * AresFlowSweepViewModel from the document, scalars, limits and instrument before loading the
 * markup, and both ToString and GetThumbnailText forward to that view model instead of reading
 * controls.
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
    /// Interaction logic for FlowSweepView.xaml
    /// </summary>
    public partial class FlowSweepView : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public FlowSweepView()
            : base()
        {
            // Only the markup is loaded; ViewModel is not set here, so the text methods rely on it
            // being assigned elsewhere.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public FlowSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // Created before InitializeComponent so the view model already exists when the
            // markup's elements are built.
            ViewModel = new AresFlowSweepViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {           
            return ViewModel.ToString();
        }

        /// <summary>
        /// Passes the view model's ThumbnailString through without change.
        /// </summary>
        public override string GetThumbnailText()
        {           
            return ViewModel.ThumbnailString;
        }

        #endregion
    }
}
