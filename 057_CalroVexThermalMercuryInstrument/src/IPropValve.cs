/*
 * One proportional valve: its flow setting, flow reading, ADC count, gas type and
 * CorrespondingPropValve index.
 */
#region using

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IPropValve
    {
        int CorrespondingPropValve { get; set; }
        float FlowSetting { get; set; }
        /// <summary>
        /// The reading is a double, while FlowSetting is a float.
        /// </summary>
        double FlowReading { get; set; }
        int ADCCount { get; set; }
        MercurySourceTwoGasType GasType { get; set; }
    }
}
