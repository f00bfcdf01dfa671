/*
 * Contract for the gas delivery module node. It exposes proportional valves both as a list and as
 * named wet-line, dry-line, sample and balance valves, along with solenoid states, gas types per
 * input, flow settings and readings, raw ADC counts, and methods to drive valves by voltage or by
 * flow setting.
 */
#region using

using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.MercuryDeviceSupport;

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Gas Delivery Module interface
    /// </summary>
    public interface IMercuryGDM : IBaseMercuryGDM, IMercuryNode, INotifyPropertyChanged
    {
        /// <summary>
        /// Valves and Solenoids are settable lists, while the named valve properties below are
        /// read-only.
        /// </summary>
        List<IPropValve> Valves { get; set; }

        List<MercurySolenoidState> Solenoids { get; set; }

        IPropValve WetLineValve1 { get; }

        IPropValve DryLineValve1 { get; }

        IPropValve WetLineValve2 { get; }

        IPropValve DryLineValve2 { get; }

        IPropValve SampleValve { get; }

        IPropValve BalanceValve { get; }

        void SetOptional(bool isOptional);
        /// <summary>
        /// This overload takes the valve itself, while SetBalanceVoltage and SetSampleValveVoltage
        /// further down name their valve by method.
        /// </summary>
        void SetValveVoltage(IPropValve valve, float voltage);

        MercurySourceTwoGasType Gas2Type { get; set; }
        MercurySampleGasInputState SampleGasInputState { get; set; }

        MercurySolenoidState AirCool { get; set; }

        void SetGasControlValveControlSetting(ValveConfigurationEnum setting);

        MercurySourceTwoGasType Gas1Type { get; set; }

        MercurySourceTwoGasType SampleGasType { get; }

        MercurySourceTwoGasType BalanceGasType { get; }

        MercurySolenoidState Gas1BridgeSolenoidState { get; }
        MercurySolenoidState Gas2DriveSolenoidState { get; }
        MercurySolenoidState VacuumDriveSolenoidState { get; }

        bool StopOnFlowRateError { get; set; }

        /// <summary>
        /// The settings are writable targets, and the matching Reading properties below are
        /// read-only.
        /// </summary>
        float SampleFlowRateSetting { get; set; }
        float BalanceFlowRateSetting { get; set; }

        float SampleFlowRateReading { get; }
        float BalanceFlowRateReading { get; }

        float BasePurgeFlowReading { get; }

        /// <summary>
        /// The ADC values are raw integer counts, kept beside the float flow readings.
        /// </summary>
        int Gas2Adc { get; }
        int Gas1Adc { get; }

        void SetBalanceVoltage(float voltage);
        void SetSampleValveVoltage(float voltage);
        /// <summary>
        /// Sets a flow target on a given valve, in contrast to the voltage setters, which drive the
        /// valve directly.
        /// </summary>
        void SetFlowRateSetting(IPropValve valve, float flowRate);
        
    }
}
