/*
 * Code-behind for a conditioning view that creates a BaseAresConditioningViewModel with no
 * instrument, then loads its XAML. ToString and the thumbnail text are both delegated to that view
 * model.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningTransducer.xaml
    /// </summary>
    public partial class ConditioningTransducer : BaseViewEx
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConditioningTransducer()
        {
            // Loads only the XAML; no view model is created on this path.
            InitializeComponent();
        }

        /// <summary>
        /// Normal constructor.
        /// </summary>
        /// <param name="doc">Document reference.</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        public ConditioningTransducer(IResultsDoc doc, CalroVex.CommonComponents.General.ScalarBucket scalars, List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
        {
            // The view model is built before InitializeComponent. Its instrument argument is null,
            // so it relies only on the document, scalars and limits.
            this.ViewModel = new BaseAresConditioningViewModel(doc, scalars, limits, null);
            InitializeComponent();
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }
    }
}
