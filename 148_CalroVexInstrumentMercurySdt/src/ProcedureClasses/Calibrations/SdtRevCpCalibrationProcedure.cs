using System.Linq;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Signals = CalroVex.InstrumentMercuryTypesSdt.SdtSignalIds;

// These procedure classes use a similar convention: A constructor containing the optional default values for the template-related 
// properties.  The other constructor accepts instrument-specific properties, and is used by the serialization scheme to create instances.
namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Calibrations
{
	public class SdtRevCpCalibrationProcedure : SDTCmdSetProcedureAction
	{
		// Constructors for procedure classes should have the trailing first argument of type IMercuryInstrument instrument, even if it is
		// not used, since they will be constructed using PrismActivator which assumes this for procedures.
		public SdtRevCpCalibrationProcedure(IMercuryInstrument instrument)
			: base(instrument)
		{
			// These are the template defaults for this calibration. The second constructor lets
			// callers supply range-constrained values instead.
			float rampRate = 2;
			float lowerTemperature = 200;
			float upperTemperature = 1500;
			float isothermalTime = 10;
			float modulationPeriod = 200;
			float modulationAmplitude = 1;
			SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime, modulationPeriod, modulationAmplitude);
		}

		// This construtor accepts procedure-specific initialization, such that the range can be constrained to an instrument-specific operating range
		// Note that these two constructors can differ in number of arguments simply because we don't constrain the template instances.
		// The underlying procedure class (and the UI) must ensure that we can create a procedure for the given instrument.  For example, the
		// Template instances may be retrieved with property values which exceed the maximum/minimum range for this instrument, and we must
		// prevent this from occuring.
		public SdtRevCpCalibrationProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature, float isothermalTime, float modulationPeriod, float modulationAmplitude)
			: base(instrument)
		{
			// Both constructors build the same segment order, so serialized and template instances
			// match.
			SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime, modulationPeriod, modulationAmplitude);
		}

		/// <summary>
		/// These flags identify a Procedure as a calibration.  Consult the DSC developer team for details.
		/// </summary>
		public override bool IsCalibration
		{
			// This marks the procedure as a calibration, unlike the measurement procedures, which
			// return false.
			get { return true; }
		}

		#region TAOP Required properties & methods

		public override MercuryProcedureType TemplateType
		{
			get { return MercuryProcedureType.RevCpCalibration; }
		}

		/// <summary>
		/// Note that new properties must be added to the SdtXXXXXXProcedure.xml as well.
		/// </summary>
		private void SetupProcedure(float rampRate, float lowerTemperature, float upperTemperature, float isothermalTime, float modulationPeriod, float modulationAmplitude)
		{
			// Add the sequence of segments necessary to produce the desired output.
			Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });
			// Data is off here, so the equilibration at lowerTemperature and the start of
			// modulation are not recorded.
			Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });
            // Modulation starts before any recorded segment and stays on through the ramp.
            Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = modulationAmplitude, ModulationPeriod = modulationPeriod });
            // The settling hold is a fixed 5 and does not depend on modulationPeriod, unlike the
            // modulated measurement procedures.
            Add(new MercuryIsothermalSegment() { IsothermTime = 5 });
			// Recording begins with the isothermal hold that comes before the ramp.
			Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.On });
			// The baseline hold at the lower temperature comes before the ramp.
			Add(new MercuryIsothermalSegment() { IsothermTime = isothermalTime });
			// The modulated ramp runs from lowerTemperature up to upperTemperature.
			Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
			// A matching hold at the upper temperature ends the run.
			Add(new MercuryIsothermalSegment() { IsothermTime = isothermalTime });
			// Configure whatever signals are desired.
			SignalSection.AddList(SdtSignalLists.FundamentalList);
			// Add the optional signals
			SignalSection.Add((int)Signals.TempProgFCp);
			// The two additional signals are recorded on top of the fundamental list.
			SignalSection.Add((int)Signals.TempProgRcp);


		}
		#endregion
	}
}
