/*
 * Builds the arbitrary-wave procedure view for either instrument interface. Each instrument-taking
 * constructor wraps the results document, scalars, limits and instrument in an
 * AresOtherArbitraryWaveViewModel, sets it as ViewModel, and loads the XAML. It then passes the
 * view model two values read from named XAML elements. The parameterless constructor only loads
 * the XAML and leaves ViewModel unset.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for OtherArbitraryWave.xaml
    /// </summary>
    public partial class OtherArbitraryWave
    {
        public OtherArbitraryWave()
        {
            InitializeComponent();
        }

        public OtherArbitraryWave(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars,
            List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits,
            CommonComponents.InstrumentAresG2.ITartInstrument instrument)
        {
            AresOtherArbitraryWaveViewModel viewModel = new AresOtherArbitraryWaveViewModel(doc, scalars, limits, instrument);
            ViewModel = viewModel;

            InitializeComponent();
            // These two calls must follow InitializeComponent, because expander1 and qpo are
            // created there. The direct cast throws if Tag holds a non-string value and passes
            // null through when Tag is null.
            viewModel.SetTextScalar((string)expander1.Tag);
            viewModel.SetImageTextScalar(qpo.ImageGuidText);
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OtherArbitraryWave(CommonComponents.ResultsHandler.IResultsDoc doc, CommonComponents.General.ScalarBucket scalars,
            List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits,
            CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            AresOtherArbitraryWaveViewModel viewModel = new AresOtherArbitraryWaveViewModel(doc, scalars, limits, instrument);
            ViewModel = viewModel;

            InitializeComponent();
            viewModel.SetTextScalar((string)expander1.Tag);
            viewModel.SetImageTextScalar(qpo.ImageGuidText);
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
