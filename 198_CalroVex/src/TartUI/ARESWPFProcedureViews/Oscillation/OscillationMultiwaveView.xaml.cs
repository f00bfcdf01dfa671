/*
 * Hosts the multiwave oscillation procedure editor. Each runtime constructor builds an
 * AresOscillationMultiwaveViewModel, assigns it, builds the XAML content, and then hands the view
 * model two values taken from named XAML elements. The two runtime overloads differ only in the G2
 * or G3 instrument interface. GetThumbnailText reports just the frequency type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Oscillation
{
    public partial class OscillationMultiwaveView
    {
        #region Constructors
        
        public OscillationMultiwaveView()
        {
            // Builds the XAML content only; no view model is created and the scalar hand-off below
            // is skipped.
            InitializeComponent();
            

        }
        public OscillationMultiwaveView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            // Kept in a typed local because SetTextScalar and SetImageTextScalar are called on the
            // concrete view model type.
            AresOscillationMultiwaveViewModel viewModel = new AresOscillationMultiwaveViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            ViewModel = viewModel;
            InitializeComponent();
            // This must follow InitializeComponent, because expander1 and qpo are set only once
            // the XAML is loaded. The cast throws if the Tag holds a non-string value and passes
            // null through when the Tag is unset.
            viewModel.SetTextScalar((string)expander1.Tag);
            viewModel.SetImageTextScalar(qpo.ImageGuidText);
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OscillationMultiwaveView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            AresOscillationMultiwaveViewModel viewModel = new AresOscillationMultiwaveViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            ViewModel = viewModel;
            InitializeComponent();
            // The same order applies here: the controls are read only after InitializeComponent.
            viewModel.SetTextScalar((string)expander1.Tag);
            viewModel.SetImageTextScalar(qpo.ImageGuidText);
        }
        #endregion

        #region Public Methods

        public override string ToString()
        {
            return base.ToString();
        }

        public override string GetThumbnailText()
        {
            ThumbBuilder temp = new ThumbBuilder(ViewModel, ", ");
            // A single part, the frequency type; the separator given to ThumbBuilder is never
            // used.
            return new System.Text.StringBuilder()
                .Append(temp.ProcedureFrequencyType)
                .ToString();
        }
        #endregion
    }
}
