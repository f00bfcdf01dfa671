/*
 * Hosts the fatigue oscillation procedure editor. Unlike the other oscillation views it uses the
 * general BaseAresOscillationViewModel rather than a procedure-specific one, with both support
 * flags passed through unchanged. The two runtime overloads differ only in the G2 or G3 instrument
 * interface. GetThumbnailText turns the view model's settings into a three-part summary.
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
    public partial class OscillationFatigueView
    {
        #region Constructors

        public OscillationFatigueView()
        {
            // Builds the XAML content without creating a view model.
            InitializeComponent();

        }

        public OscillationFatigueView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            // The view model is assigned before InitializeComponent so it exists once the XAML
            // content is created; both flags default to true.
            ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
            InitializeComponent();


        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public OscillationFatigueView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
        {
            ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection);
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
            // ThumbBuilder is given ", " as the separator that temp.Separator returns.
            ThumbBuilder temp = new ThumbBuilder(ViewModel, ", ");
            // The three parts are always emitted in this order: temperature, controlled variable,
            // frequency type, with no branch on shear versus axial geometry or on any select type.
            return new System.Text.StringBuilder()
                .Append(temp.FormatScalar("ProcedureTemperature"))
                .Append(temp.Separator)
                .Append(temp.ProcedureOscillationControlledVariable)
                .Append(temp.Separator)
                .Append(temp.ProcedureFrequencyType)
                .ToString();
        }
        #endregion

    }
}
