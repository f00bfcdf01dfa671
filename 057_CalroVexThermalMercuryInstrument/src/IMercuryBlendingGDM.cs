/*
 * Declares the contract for a blending gas delivery node, combining the base GDM, node and
 * property-change contracts. Callers choose a primary and secondary gas, set the total flow and
 * the primary gas percentage, and drive the third and fourth gas channels through flow settings,
 * valve voltages and solenoids.
 */
#region using

using System.ComponentModel;
using CalroVex.MercuryDeviceSupport;

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IMercuryBlendingGDM : IBaseMercuryGDM, IMercuryNode, INotifyPropertyChanged
    {
        /// <summary>
        /// The channel percentages are read-only, unlike PrimaryGasPercent, which callers set.
        /// </summary>
        float CurrentChannelAPercent { get; }
        float CurrentChannelBPercent { get; }
        float TotalFlowRate { get; set; }
        BlendingChannelSelectionEnum PrimaryGas { get; set; }
        float PrimaryGasPercent { get; set; }
        BlendingChannelSelectionEnum SecondaryGas { get; set; }
        float Gas3FlowRateSetting { get; set; }
        float Gas4FlowRateSetting { get; set; }
        /// <summary>
        /// These readings are read-only values reported back, while the matching Setting properties
        /// above are the ones callers write.
        /// </summary>
        float Gas3FlowRateReading { get; }
        float Gas4FlowRateReading { get; }
        MercurySourceTwoGasType Gas3Type { get; set; }
        MercurySourceTwoGasType Gas4Type { get; set; }
        MercurySourceTwoGasType GasAType { get; }
        MercurySourceTwoGasType GasBType { get; }
        int Gas4Adc { get; }
        int Gas3Adc { get;}

        void SetGas3ValveVoltage(float voltage);

        void SetGas4ValveVoltage(float voltage);

        void SetSolenoidGas3(bool On);
        void SetSolenoidGas4(bool On);

    }
}
