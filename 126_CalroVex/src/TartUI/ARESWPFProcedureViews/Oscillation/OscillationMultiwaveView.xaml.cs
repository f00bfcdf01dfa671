using System.Collections.Generic;
using System.Windows.Controls;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentGeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.Pieces;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for OscillationMultiwaveView.xaml
    /// </summary>
    public partial class OscillationMultiwaveView : BaseViewEx
    {
        /// <summary>
        /// Designer-only constructor: ViewModel stays unset here, and the scalar setup done by the
        /// other constructor is skipped too.
        /// </summary>
        public OscillationMultiwaveView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OscillationMultiwaveView"/> class.
        /// </summary>
        /// <param name="doc">The document used by this view.</param>
        /// <param name="scalars">The scalar bucket used by this view.</param>
        /// <param name="limits">List of limit pools used by this view.</param>
        /// <param name="instrument">Ares Instrument interface</param>
        /// <param name="supportContinuousOsc">supports continuous osc, True by default</param>
        /// <param name="supportTransientDataCollection">supports transients, True by default</param>
        public OscillationMultiwaveView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            // The typed local is kept so the multiwave-specific setters can be called after the
            // base ViewModel property is assigned.
            var vm = new AresOscillationMultiwaveViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            ViewModel = vm;
            // This must come before the two setters below, because expander1 and qpo exist only
            // once the XAML has loaded.
            InitializeComponent();
            // The cast throws if the expander's Tag holds anything other than a string. A null Tag
            // is passed on as null.
            vm.SetTextScalar((string)expander1.Tag);
            vm.SetImageTextScalar(qpo.ImageGuidText);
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
