/*
 * Express flow ramp view code-behind that pairs its own markup with an AresFlowRampViewModel built
 * from the document, scalars, limits and instrument. Both the description string and the thumbnail
 * string are read from the view model, so this class holds no text logic of its own.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.CommonComponents.TartUI.WPFControls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
    /// <summary>
    /// Interaction logic for FlowRampViewExpress.xaml
    /// </summary>
    public partial class FlowRampViewExpress : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public FlowRampViewExpress()
        {
            // The parameterless BaseViewEx constructor runs implicitly before this body; no view
            // model is created here.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public FlowRampViewExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool thixotropicLoop = false)
        {
            // Set before InitializeComponent so the view model is available when the markup's
            // elements are created.
            ViewModel = new AresFlowRampViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        /// <summary>
        /// Text comes wholly from the view model, independent of what the controls show.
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
