using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for OscillationTemperatureSweepViewExpress.xaml
    /// </summary>
    public partial class OscillationTemperatureSweepViewExpress : BaseViewEx
    {
        /// <summary>
        /// Designer-only constructor: ViewModel stays unset here, so ToString and GetThumbnailText
        /// must not be called on a view built this way.
        /// </summary>
        public OscillationTemperatureSweepViewExpress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationTemperatureSweepViewExpress"/> class.
        /// </summary>
        /// <param name="doc">The document used by this view.</param>
        /// <param name="scalars">The scalar bucket used by this view.</param>
        /// <param name="limits">List of limit pools used by this view.</param>
        /// <param name="instrument">Ares Instrument interface</param>
        /// <param name="supportContinuousOsc">supports continuous osc, True by default</param>
        /// <param name="supportTransientDataCollection">supports transients, True by default</param>
        public OscillationTemperatureSweepViewExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            // The sweep screen uses the shared base oscillation model with both flags passed
            // through. The model is assigned before InitializeComponent so the XAML finds it while
            // loading.
            ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            InitializeComponent();
        }

        /// <summary>
        /// This method overrides the basic .ToString method.
        /// this method was previously used to dynamically change the tab header.  New View Model uses ViewLabel directly.
        /// </summary>
        /// <returns>The view model's header as a string.</returns>
        public override string ToString() => ViewModel.ToString();

        /// <summary>
        /// Returns the thumbnail text.
        /// </summary>
        /// <returns>A string containing the description of the view.</returns>
        public override string GetThumbnailText()
        {
            // Reads ViewModel directly, so this needs the parameterized constructor to have run
            // first.
            return ViewModel.ThumbnailString;
        }
    }
}
