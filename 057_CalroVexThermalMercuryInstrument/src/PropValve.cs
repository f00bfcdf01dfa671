/*
 * Plain holder for a proportional valve's flow setting, flow reading, gas type, paired valve
 * number and ADC count.
 */
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    ///     A prop valve class for Mercury
    /// </summary>
    
    public class PropValve :
        IPropValve
    {
        public PropValve()
        {
        }

        /// <summary>
        /// Copies the five members from any IPropValve; a null valve throws NullReferenceException.
        /// </summary>
        public PropValve(IPropValve valve)
        {
            FlowSetting = valve.FlowSetting;
            FlowReading = valve.FlowReading;
            CorrespondingPropValve = valve.CorrespondingPropValve;
            ADCCount = valve.ADCCount;
            GasType = valve.GasType;
        }
       
        public float FlowSetting { get; set; }

        public double FlowReading { get; set; }

        public MercurySourceTwoGasType GasType { get; set; }

        public int CorrespondingPropValve { get; set; }

        public int ADCCount { get; set; }
    }
}
