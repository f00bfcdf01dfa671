/*
 * Code-behind for an orthogonal time sweep view that also uses BaseAresOrthogonalViewModel,
 * created from the document, scalars, limits and instrument before the markup loads. ToString and
 * GetThumbnailText forward to that view model, so all text comes from its state.
 */
using System.Collections.Generic;
using System.Windows;

using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.TartUI.WPFControls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Orthogonal
{
    /// <summary>
    /// Interaction logic for OSPTimeSwpView.xaml
    /// </summary>
    public partial class OSPTimeSwpView : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public OSPTimeSwpView()
            : base()
        {
            // Only the markup is loaded; with no view model assigned, the text methods depend on
            // ViewModel being set by other code.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public OSPTimeSwpView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // Set ahead of InitializeComponent so the view model exists when the markup's elements
            // are constructed.
            ViewModel = new BaseAresOrthogonalViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        /// <summary>
        /// Returns the view model's ThumbnailString without change.
        /// </summary>
        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }

        #endregion
    }
}
