/*
 * Code-behind for an oscillation temperature ramp setup view. Its constructors build a
 * BaseAresOscillationViewModel for an ARES-G2 or ARES-G3 instrument and pass along whether
 * continuous oscillation is supported, which defaults to true. GetThumbnailText reads values from
 * that view model through a ThumbBuilder and joins them into one line.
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
	/// Interaction logic for OscillationTemperatureRampView.xaml
	/// </summary>
	public partial class OscillationTemperatureRampView : BaseViewEx
	{
		/// <summary>
		/// The XAML-support constructor creates no view model.
		/// </summary>
		public OscillationTemperatureRampView()
		{
			InitializeComponent();
		}

		public OscillationTemperatureRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument,
			bool supportContinuousOsc = true)
		{
			// Set before InitializeComponent so the view model exists when the XAML controls are
			// created.
			ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc);
			InitializeComponent();
		}

		/// <summary>
		/// The same for the ARES-G3 instrument.
		/// </summary>
		public OscillationTemperatureRampView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument,
			bool supportContinuousOsc = true)
		{
			// Same as the G2 overload except for the instrument interface type.
			ViewModel = new BaseAresOscillationViewModel(doc, scalars, limits, instrument, supportContinuousOsc);
			InitializeComponent();
		}

		public object StrainAdvancedPanel { get; private set; }

		public override string ToString() => base.ToString();

		public override string GetThumbnailText()
		{
			// The builder gets the view model and the ", " separator, which it exposes as
			// tb.Separator.
			ThumbBuilder tb = new ThumbBuilder(ViewModel, ", ");
			// The five entries, in order, are start temperature, end temperature, ramp time type,
			// controlled variable and frequency type, giving four separators. The shear controlled
			// variable is used when IsShear is true; otherwise the axial one is used.
			return new StringBuilder()
				.Append(tb.FormatScalar("ProcedureTemperature"))
				.Append(tb.Separator)
				.Append(tb.FormatScalar("ProcedureEndTemperature"))
				.Append(tb.Separator)
	            .Append(tb.ProcedureTemperatureRampTimeType)
				.Append(tb.Separator)
	            .Append(tb.IsShear? tb.ProcedureOscillationControlledVariable : tb.ProcedureOscillationAxialControlledVariable)
				.Append(tb.Separator)
	            .Append(tb.ProcedureFrequencyType)
				.ToString();
		}
}
}
