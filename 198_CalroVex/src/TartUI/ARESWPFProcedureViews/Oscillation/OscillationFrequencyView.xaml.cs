/*
 * Hosts the frequency-sweep oscillation procedure editor: runtime constructors create an
 * AresOscillationFrequencyViewModel from the document, scalars, limits and instrument, and
 * GetThumbnailText summarises its settings. The two runtime overloads differ only in taking the G2
 * or the G3 instrument interface; both pass the two support flags through unchanged.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for OscillationFrequencyView.xaml
    /// </summary>
    public partial class OscillationFrequencyView
    {
        #region Constructors

        public OscillationFrequencyView()
        {
            // Builds the XAML content without creating a view model.
            InitializeComponent();
        }

        // to be used at runtime
        public OscillationFrequencyView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            // The view model is set before InitializeComponent so it is already present when the
            // XAML content is built; both support flags default to true.
            ViewModel = new AresOscillationFrequencyViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OscillationFrequencyView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            ViewModel = new AresOscillationFrequencyViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return base.ToString();
        }

        public override string GetThumbnailText()
        {
            // ThumbBuilder is given ", " as its separator, which temp.Separator then supplies.
            ThumbBuilder temp = new ThumbBuilder(ViewModel, ", ");
            // Starts with temperature and then the controlled variable, shear or axial. When the
            // frequency select type is Discrete both conditional appends add an empty string, so
            // the summary ends after the controlled variable. Otherwise a separator and the
            // frequency range are appended, giving temperature, controlled variable and range.
            return new System.Text.StringBuilder()
                .Append(temp.FormatScalar("ProcedureTemperature"))
                .Append(temp.Separator)
                .Append(temp.IsShear ? temp.ProcedureOscillationControlledVariable  : temp.ProcedureOscillationAxialControlledVariable)
                .Append(temp.ProcedureFrequencyTypeSelect == ThumbBuilder.SelectType.Discrete ? string.Empty : temp.Separator)
                .Append(temp.ProcedureFrequencyTypeSelect == ThumbBuilder.SelectType.Discrete ? string.Empty : temp.ProcedureFrequencyType_Range)
                .ToString();
        }
        #endregion
    }
}
