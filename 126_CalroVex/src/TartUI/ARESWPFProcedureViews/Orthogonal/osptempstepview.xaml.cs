/*
 * Code-behind for an orthogonal temperature step view that uses BaseAresOrthogonalViewModel, the
 * same type as OSPTempRampView, built from the document, scalars, limits and instrument. Its
 * description and thumbnail text both come from the view model rather than from the controls.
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
    /// Interaction logic for OSPTempStepView.xaml
    /// </summary>
    public partial class OSPTempStepView : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public OSPTempStepView()
            : base()
        {
            // Loads the markup only; ViewModel stays unset here, and the text methods rely on it
            // being assigned elsewhere.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public OSPTempStepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // The view model is created first so it is in place when the markup's elements are
            // built.
            ViewModel = new BaseAresOrthogonalViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        /// <summary>
        /// Delegates to the view model, so the text does not depend on control visibility.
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
