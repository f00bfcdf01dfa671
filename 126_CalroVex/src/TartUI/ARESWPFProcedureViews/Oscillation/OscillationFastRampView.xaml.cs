/*
 * Builds the view for an oscillation fast ramp procedure around an
 * AresOscillationFastRampViewModel. Unlike the amplitude views, it takes only one option,
 * supportContinuousOsc, and has no transient data collection flag. ToString and the thumbnail text
 * are both read from the view model.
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
    /// Interaction logic for OscillationFastSamplingView.xaml
    /// </summary>
    public partial class OscillationFastRampView : BaseViewEx
    {
        /// <summary>
        /// Sets no view model here, so the text overrides depend on ViewModel being assigned
        /// elsewhere.
        /// </summary>
        public OscillationFastRampView() { InitializeComponent(); }
        public OscillationFastRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true) : base()
        {
            // supportContinuousOsc defaults to true; the view model is in place before the XAML
            // controls are created.
            this.ViewModel = new AresOscillationFastRampViewModel(doc, scalars, limits, instrument, supportContinuousOsc);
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
