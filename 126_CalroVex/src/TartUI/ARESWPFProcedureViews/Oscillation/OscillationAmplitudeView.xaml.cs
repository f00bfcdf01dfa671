/*
 * Builds the view for an oscillation amplitude procedure. The full constructor creates an
 * AresOscillationAmplitudeViewModel from the results document, scalars, limits pools and
 * instrument, and only then loads the XAML. ToString and GetThumbnailText both return text from
 * that view model, so the view itself adds no text.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for OscillationAmplitudeView.xaml
    /// </summary>
    public partial class OscillationAmplitudeView : BaseViewEx
    {
        /// <summary>
        /// Only loads the XAML and sets no view model in this class, so ToString and
        /// GetThumbnailText need ViewModel to be assigned some other way before they are called.
        /// </summary>
        public OscillationAmplitudeView() { InitializeComponent(); }
        public OscillationAmplitudeView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true) : base()
        {
            // Both options default to true and are passed through unchanged; the view model exists
            // before InitializeComponent builds the controls.
            this.ViewModel = new AresOscillationAmplitudeViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            this.InitializeComponent();
        }
        public override string ToString()
        {
            return this.ViewModel.ToString();
        }
        public override string GetThumbnailText()
        {
            return this.ViewModel.ThumbnailString;
        }
    }
}
