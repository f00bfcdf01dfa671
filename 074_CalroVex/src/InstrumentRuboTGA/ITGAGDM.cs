/*
 * Extends the Mercury transducer contract with gas-type and solenoid-state readouts. Only Gas1Type
 * is settable; the sample and balance gas types and the three solenoid states are read-only.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentRuboTga
{
    public interface ITGAGDM : IMercuryTransducer
    {
        MercurySourceTwoGasType Gas1Type { get; set; }
        MercurySourceTwoGasType SampleGasType { get; }
        MercurySourceTwoGasType BalanceGasType { get; }
        MercurySolenoidState Gas1BridgeSolenoidState { get; }
        MercurySolenoidState Gas2DriveSolenoidState { get; }
        MercurySolenoidState VacuumDriveSolenoidState { get; }
    }   
}
