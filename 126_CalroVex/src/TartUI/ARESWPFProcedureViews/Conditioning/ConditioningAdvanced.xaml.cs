/*
 * Code-behind for a conditioning procedure view. It builds a BaseAresConditioningViewModel from
 * the results document, scalars and limits, passing no instrument, and then loads the XAML.
 * ToString defers to that view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningAdvanced.xaml
    /// </summary>
    public partial class ConditioningAdvanced : BaseViewEx
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConditioningAdvanced()
        {
            // Loads only the XAML. No view model is created on this path, so members that read
            // ViewModel rely on one being assigned some other way.
            InitializeComponent();
        }

        /// <summary>
        /// Normal constructor.
        /// </summary>
        /// <param name="doc">Document reference.</param>
        /// <param name="scalars">Scalars</param>
        /// <param name="limits">Limits</param>
        public ConditioningAdvanced(IResultsDoc doc, CalroVex.CommonComponents.General.ScalarBucket scalars, List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
        {
            // The view model is created before InitializeComponent, so it already exists when the
            // XAML is loaded.
            this.ViewModel = new TartUI.AresWPFProcedureViewModels.BaseAresConditioningViewModel(doc, scalars, limits, null);
            InitializeComponent();
        }

        public override string ToString()
        {
            // The view's display text is whatever the view model reports for itself.
            return ViewModel.ToString();
        }

        public override string GetThumbnailText()
        {
            ThumbBuilder thumb1 = new ThumbBuilder(ViewModel, ", ");

            return new System.Text.StringBuilder().Append(string.Empty).ToString();
        }
    }
}
