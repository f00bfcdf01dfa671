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
    /// Interaction logic for OscillationTemperatureRampViewExpress.xaml
    /// </summary>
    public partial class OscillationTemperatureRampViewExpress : BaseViewEx
    {
        /// <summary>
        /// Designer-only constructor: ViewModel stays unset here, so ToString and GetThumbnailText
        /// must not be called on a view built this way.
        /// </summary>
        public OscillationTemperatureRampViewExpress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationTemperatureRampViewExpress"/> class.
        /// </summary>
        /// <param name="doc">The document used by this view.</param>
        /// <param name="scalars">The scalar bucket used by this view.</param>
        /// <param name="limits">List of limit pools used by this view.</param>
        /// <param name="instrument">Ares Instrument interface</param>
        /// <param name="supportContinuousOsc">supports continuous osc, True by default</param>
        public OscillationTemperatureRampViewExpress(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true)
        {
            // Only the continuous-oscillation flag is passed. The transient-collection setting is
            // left to the view model's own default. The model is assigned before
            // InitializeComponent so the XAML finds it.
            ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc);
            InitializeComponent();
        }

        public object StrainAdvancedPanel { get; private set; }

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
