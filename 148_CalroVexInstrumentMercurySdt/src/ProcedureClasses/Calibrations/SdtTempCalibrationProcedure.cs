using System.Linq;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

// These procedure classes use a similar convention: A constructor containing the optional default values for the template-related 
// properties.  The other constructor accepts instrument-specific properties, and is used by the serialization scheme to create instances.
namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Calibrations
{
    class SdtTempCalibrationProcedure : SDTCmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are a ramp rate of 10 from 105 to 185.
        /// </summary>
        public SdtTempCalibrationProcedure() : this(10, 105, 185) { }

        // This construtor accepts procedure-specific initialization, such that the range can be constrained to an instrument-specific operating range
        // Note that these two constructors can differ in number of arguments simply because we don't constrain the template instances.
        // The underlying procedure class (and the UI) must ensure that we can create a procedure for the given instrument.  For example, the
        // Template instances may be retrieved with property values which exceed the maximum/minimum range for this instrument, and we must
        // prevent this from occuring.
        public SdtTempCalibrationProcedure(float rampRate, float lowerTemperature, float upperTemperature)
        {
            // Add the sequence of segments necessary to produce the desired output.
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });
            // The run is one equilibrate followed by one ramp, with no data on/off segments, so
            // recording is never switched off during it.
            Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            // Configure whatever signals are desired.
            SignalSection.AddList(SdtSignalLists.FundamentalList);
            // The calibration signals are added on top of the fundamental list.
            SignalSection.AddList(SdtSignalLists.CalibrationSignals);
        }

        /// <summary>
        /// These flags identify a Procedure as a calibration.  Consult the DSC developer team for details.
        /// </summary>
        public override bool IsCalibration
        {
            // This flags the procedure as a calibration.
            get { return true; }
        }

        #region TAOP Required properties & methods

        /// <summary>
        /// The template type ties this class to its template entry.
        /// </summary>
        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.TempCalibration; }
        }
        #endregion
    }
}
