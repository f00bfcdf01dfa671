/*
 * Express flow sweep view code-behind: it creates an AresFlowSweepViewModel from the document,
 * scalars, limits and instrument, then loads its markup. The text description and thumbnail text
 * come straight from the view model, so any change to their content belongs there.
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
    /// Interaction logic for FlowSweepViewExpress.xaml
    /// </summary>
    public partial class FlowSweepViewExpress : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public FlowSweepViewExpress()
        {
            // C# calls the parameterless BaseViewEx constructor implicitly before this body; no
            // view model is assigned.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public FlowSweepViewExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // The view model is set before the markup loads, so it is present when the markup's
            // elements are created.
            ViewModel = new AresFlowSweepViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        /// <summary>
        /// Forwards to the view model; control visibility plays no part in this text.
        /// </summary>
        public override string ToString()
        {
            return ViewModel.ToString();
        }

        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }

        #endregion
    }
}
