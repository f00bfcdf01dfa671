using System.Linq;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

// These procedure classes use a similar convention: A constructor containing the optional default values for the template-related 
// properties.  The other constructor accepts instrument-specific properties, and is used by the serialization scheme to create instances.
namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Calibrations
{
    public class SdtBaselineCalibrationProcedure : SDTCmdSetProcedureAction
    {
        // Constructors for procedure classes should have the trailing first argument of type IMercuryInstrument instrument, even if it is
        // not used, since they will be constructed using PrismActivator which assumes this for procedures.
        public SdtBaselineCalibrationProcedure(IMercuryInstrument instrument)
            : base(instrument)
        {
            // The template defaults are a ramp rate of 20 from 25 to 1000.
            float rampRate = 20;
            float lowerTemperature = 25;
            float upperTemperature = 1000;
            SetupProcedure(rampRate, lowerTemperature, upperTemperature);
        }

        // This construtor accepts procedure-specific initialization, such that the range can be constrained to an instrument-specific operating range
        // Note that these two constructors can differ in number of arguments simply because we don't constrain the template instances.
        // The underlying procedure class (and the UI) must ensure that we can create a procedure for the given instrument.  For example, the
        // Template instances may be retrieved with property values which exceed the maximum/minimum range for this instrument, and we must
        // prevent this from occuring.
        public SdtBaselineCalibrationProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature)
            : base(instrument)
        {
            // This builds the same two segments as the default constructor, using the caller's
            // range.
            SetupProcedure(rampRate, lowerTemperature, upperTemperature);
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
            get { return MercuryProcedureType.BaselineCalibration; }
        }

        /// <summary>
        /// Note that new properties must be added to the SdtXXXXXXProcedure.xml as well.
        /// </summary>
        private void SetupProcedure(float rampRate, float lowerTemperature, float upperTemperature)
        {
            // Add the sequence of segments necessary to produce the desired output.
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });
            // There are no data on/off segments, so both the equilibration and the ramp are
            // recorded.
            Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            // Configure whatever signals are desired.
            SignalSection.AddList(SdtSignalLists.FundamentalList);

            // This calibration does not use everything in the headerList.
            SignalSection.AddList(SdtSignalLists.BaselineCalibration);
        }
        #endregion

    }
}
