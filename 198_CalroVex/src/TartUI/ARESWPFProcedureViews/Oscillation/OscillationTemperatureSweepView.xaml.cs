/*
 * Code-behind for an oscillation temperature sweep setup view. Its constructors build a
 * BaseAresOscillationViewModel for an ARES-G2 or ARES-G3 instrument and pass two support flags:
 * continuous oscillation and transient data collection, both defaulting to true. GetThumbnailText
 * pulls formatted values from the view model through a ThumbBuilder and joins them with
 * comma-space.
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
	/// Interaction logic for OscillationTemperatureSweepView.xaml
	/// </summary>
	public partial class OscillationTemperatureSweepView : BaseViewEx
	{
		/// <summary>
		/// The XAML-support constructor creates no view model.
		/// </summary>
		public OscillationTemperatureSweepView()
		{
			InitializeComponent();
		}

		public OscillationTemperatureSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument,
			bool supportContinuousOsc = true,
			bool supportTransientDataCollection = true)
		{
			// Both flags go to the view model unchanged, and it is built before
			// InitializeComponent so the XAML controls find it in place.
			ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument,
				supportContinuousOsc,
				supportTransientDataCollection);
			InitializeComponent();
		}

		/// <summary>
		/// The same for the ARES-G3 instrument.
		/// </summary>
		public OscillationTemperatureSweepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument,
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
			// The ", " passed here becomes tb.Separator, which is used between every pair of
			// entries.
			ThumbBuilder tb = new ThumbBuilder(ViewModel, ", ");
			// The five entries, in order, are start temperature, end temperature, temperature
			// increment type, controlled variable and frequency type. IsShear picks the shear
			// controlled variable over the axial one.
			return new StringBuilder()
				.Append(tb.FormatScalar("ProcedureTemperature"))
				.Append(tb.Separator)
				.Append(tb.FormatScalar("ProcedureEndTemperature"))
				.Append(tb.Separator)
				.Append(tb.ProcedureTemperatureIncrementType)
				.Append(tb.Separator)
				.Append(tb.IsShear ? tb.ProcedureOscillationControlledVariable : tb.ProcedureOscillationAxialControlledVariable)
				.Append(tb.Separator)
				.Append(tb.ProcedureFrequencyType)
				.ToString();
		}
	}
}
