/*
 * Code-behind for a conditioning view that creates a BaseAresConditioningViewModel with no
 * instrument, then loads its XAML. Its text and thumbnail both come from that view model.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningSample.xaml
    /// </summary>
    public partial class ConditioningSample : BaseViewEx
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConditioningSample()
        {
            // Loads only the XAML. With no view model created here, ToString and GetThumbnailText
            // depend on ViewModel being set elsewhere.
            InitializeComponent();
        }

        /// <summary>
        /// Normal constructor.
        /// </summary>
        /// <param name="doc">Document reference.</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        public ConditioningSample(CalroVex.CommonComponents.ResultsHandler.IResultsDoc doc, CalroVex.CommonComponents.General.ScalarBucket scalars, List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
        {
            // Null is passed for the instrument, so this view's model works from the document,
            // scalars and limits alone.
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
