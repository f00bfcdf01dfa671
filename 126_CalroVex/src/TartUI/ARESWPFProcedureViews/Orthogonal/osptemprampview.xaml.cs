/*
 * Code-behind for an orthogonal temperature ramp view on BaseViewEx. The full constructor builds a
 * BaseAresOrthogonalViewModel from the document, scalars, limits and instrument before loading the
 * markup, and ToString and GetThumbnailText simply return the view model's text, so all output
 * follows its state.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.WindowsAPICodePack.Shell;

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
    /// Interaction logic for OSPTempRampView.xaml
    /// </summary>
    public partial class OSPTempRampView : BaseViewEx
    {
        #region Constructors

        /// <summary>
        /// Create the View
        /// </summary>
        public OSPTempRampView()
            : base()
        {
            // No view model is set here, so the text methods depend on ViewModel being supplied by
            // other code.
            InitializeComponent();
        }

        /// <summary>
        /// Create and initialize a view
        /// </summary>
        public OSPTempRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // Assigned before InitializeComponent so the view model exists when the markup's
            // elements are created.
            ViewModel = new BaseAresOrthogonalViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        public override string ToString()
        {
            return ViewModel.ToString();
        }

        /// <summary>
        /// Thumbnail text is the view model's ThumbnailString, unchanged.
        /// </summary>
        public override string GetThumbnailText()
        {
            return ViewModel.ThumbnailString;
        }

        #endregion
    }
}
