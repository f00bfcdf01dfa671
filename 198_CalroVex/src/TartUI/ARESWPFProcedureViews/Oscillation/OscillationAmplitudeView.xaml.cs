/*
 * Hosts the amplitude oscillation procedure editor: each runtime constructor wraps the results
 * document, scalars, limits and instrument in an AresOscillationAmplitudeViewModel, and
 * GetThumbnailText condenses that view model's settings into one summary line. The two runtime
 * overloads differ only in taking the G2 or the G3 instrument interface.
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
    public partial class OscillationAmplitudeView
    {
        #region Constructors
        
        public OscillationAmplitudeView()
        {
            // Builds the XAML content without creating a view model.
            InitializeComponent();
            

        }
        public OscillationAmplitudeView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            // The view model is assigned before InitializeComponent so it already exists when the
            // XAML-defined content is created.
            ViewModel = new AresOscillationAmplitudeViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            InitializeComponent();
            
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OscillationAmplitudeView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            ViewModel = new AresOscillationAmplitudeViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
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
            // ThumbBuilder is given ", " as its separator, and the text reads it back through
            // temp.Separator.
            ThumbBuilder temp = new ThumbBuilder(ViewModel, ", ");
            // Order is temperature, frequency type, then the controlled variable. When the
            // amplitude ramp type is Discrete no separator is added, so the frequency type runs
            // straight into the controlled-variable text. Shear uses the ranged variable;
            // otherwise the axial one is used.
            return new System.Text.StringBuilder()
                .Append(temp.FormatScalar("ProcedureTemperature"))
                .Append(temp.Separator)
                .Append(temp.ProcedureFrequencyType)
                .Append(temp.ProcedureAmplitudeRampType == ThumbBuilder.SelectType.Discrete ? string.Empty : temp.Separator)
                .Append(temp.IsShear ? temp.ProcedureOscillationControlledVariable_Ranges : temp.ProcedureOscillationAxialControlledVariable).ToString();
        }
        #endregion
    }
}
