using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

// Written from its caller (SDTInstrument.GetProcedureOfType) after the SDT baseline and weight
// calibration procedures beside it: equilibrate, then one ramp, recording the heat-flow calibration signals.
namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.Calibrations
{
    public class SdtHeatFlowCalibrationProcedure : SDTCmdSetProcedureAction
    {
        // Constructors for procedure classes take the instrument first, since they are constructed
        // through PrismActivator.
        public SdtHeatFlowCalibrationProcedure(IMercuryInstrument instrument)
            : this(instrument, 20, 25, 1200)
        {
        }

        public SdtHeatFlowCalibrationProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature)
            : base(instrument)
        {
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });
            Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            SignalSection.AddList(SdtSignalLists.FundamentalList);
            SignalSection.AddList(SdtSignalLists.HeatFlowCalibration);
        }

        public override bool IsCalibration
        {
            get { return true; }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.HeatFlowCalibration; }
        }
    }
}
