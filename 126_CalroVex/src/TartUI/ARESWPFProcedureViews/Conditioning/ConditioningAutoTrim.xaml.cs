/*
 * Code-behind for a conditioning view that passes the instrument into its
 * BaseAresConditioningViewModel, where the sample, transducer and advanced views pass null. Both
 * ToString and the thumbnail text come from that view model.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningAutoTrim.xaml
    /// </summary>
    public partial class ConditioningAutoTrim : BaseViewEx
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConditioningAutoTrim()
        {
            // Loads only the XAML and creates no view model, so ViewModel is not set on this path.
            InitializeComponent();
        }

        /// <summary>
        /// Normal constructor.
        /// </summary>
        /// <param name="doc">Document reference.</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        public ConditioningAutoTrim(IResultsDoc doc, CalroVex.CommonComponents.General.ScalarBucket scalars, List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, ITartInstrument instrument)
        {
            // The view model is assigned before InitializeComponent so it exists when the XAML
            // loads. The instrument reference is handed straight through.
            this.ViewModel = new BaseAresConditioningViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        public override string GetThumbnailText()
        {
            // The thumbnail text is produced by the view model, not by this view.
            return ViewModel.ThumbnailString;
        }
    }
}
