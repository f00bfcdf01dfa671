/*
 * Code-behind for an oscillation time setup view. Its constructors build a
 * BaseAresOscillationViewModel for an ARES-G2 or ARES-G3 instrument, passing
 * continuous-oscillation and transient-collection flags that default to true, then load the XAML.
 * GetThumbnailText summarises four view model values through a ThumbBuilder.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;


namespace CalroVex.TartUI.ARESWPFProcedureViews.Oscillation
{
	/// <summary>
	/// Interaction logic for OscillationTimeView.xaml
	/// </summary>
	public partial class OscillationTimeView : BaseViewEx
	{
		/// <summary>
		/// The XAML-support constructor creates no view model.
		/// </summary>
		public OscillationTimeView()
		{
            InitializeComponent();
        }
		public OscillationTimeView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument,
			bool supportContinuousOsc = true,
			bool supportTransientDataCollection = true)
		{
			// Built before InitializeComponent so the view model exists when the XAML controls are
			// created; both flags are passed through unchanged.
			ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument,
				supportContinuousOsc,
				supportTransientDataCollection);
            InitializeComponent();
        }

		/// <summary>
		/// The same for the ARES-G3 instrument.
		/// </summary>
		public OscillationTimeView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument,
			bool supportContinuousOsc = true,
			bool supportTransientDataCollection = true)
		{
			// Same as the G2 overload except for the instrument interface type.
			ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument,
				supportContinuousOsc,
				supportTransientDataCollection);
            InitializeComponent();
        }
		public override string ToString() => base.ToString();

		public override string GetThumbnailText()
		{
			// The ", " given here is what tb.Separator returns between entries.
			ThumbBuilder tb = new ThumbBuilder(ViewModel, ", ");
			// The four entries, in order, are temperature, total time, controlled variable and
			// frequency type, giving three separators. The shear controlled variable is used when
			// IsShear is true, and the axial one otherwise.
			return new StringBuilder()
				.Append(tb.FormatScalar("ProcedureTemperature"))
				.Append(tb.Separator)
				.Append(tb.FormatScalar("ProcedureTotalTime"))
				.Append(tb.Separator)
				.Append(tb.IsShear ? tb.ProcedureOscillationControlledVariable : tb.ProcedureOscillationAxialControlledVariable)
				.Append(tb.Separator)
				.Append(tb.ProcedureFrequencyType)
				.ToString();
		}
	}
}
