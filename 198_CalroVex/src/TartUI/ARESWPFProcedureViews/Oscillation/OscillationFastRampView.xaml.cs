/*
 * Hosts the fast-ramp oscillation procedure editor, building an AresOscillationFastRampViewModel
 * from the runtime arguments and summarising it in GetThumbnailText. Unlike the amplitude and
 * frequency views, only the continuous-oscillation flag is taken; the two runtime overloads differ
 * only in the G2 or G3 instrument interface.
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
    public partial class OscillationFastRampView
    {
        #region Constructors

        public OscillationFastRampView()
        {
            // Builds the XAML content without creating a view model.
            InitializeComponent();

        }

        public OscillationFastRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true)
        {
            // Assigned before InitializeComponent so the view model is in place when the XAML
            // content is built; supportContinuousOsc defaults to true.
            ViewModel = new AresOscillationFastRampViewModel(doc, scalars, limits, instrument, supportContinuousOsc);
            InitializeComponent();

        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OscillationFastRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool supportContinuousOsc = true)
        {
            ViewModel = new AresOscillationFastRampViewModel(doc, scalars, limits, instrument, supportContinuousOsc);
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
            // The summary has no temperature part: it is the controlled variable followed by the
            // frequency type. For example, a shear setup yields the shear controlled variable,
            // then ", ", then the frequency type; any other setup uses the axial variable instead.
            ThumbBuilder temp = new ThumbBuilder(ViewModel, ", ");
            return new System.Text.StringBuilder()
                .Append(temp.IsShear ? temp.ProcedureOscillationControlledVariable : temp.ProcedureOscillationAxialControlledVariable)
                .Append(temp.Separator)
                .Append(temp.ProcedureFrequencyType)
                .ToString();
        }
        #endregion
    }
}
