using System;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    /// <summary>The tma rh dynamic temperature ramp procedure.</summary>
    public class TmaRHDynamicTempRampProcedure : TMACmdSetProcedureAction
    {
        /// <summary>The Dynamic ramp temp procedure.</summary>
        public TmaRHDynamicTempRampProcedure() : this(5, 50, 0.1f, .5f, .5f, 80)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TmaRHDynamicTempRampProcedure"/> class.</summary>
        /// <param name="humidity">The humidity.</param>
        /// <param name="startTemp">The start temperature.</param>
        /// <param name="amplitude">The amplitude.</param>
        /// <param name="frequency">The frequency.</param>
        /// <param name="rampRate">The ramp rate.</param>
        /// <param name="upperTemperature">The upper temperature.</param>
        public TmaRHDynamicTempRampProcedure(float humidity, float startTemp, double amplitude, float frequency, float rampRate, float upperTemperature)
        {

            // Parameters come in the order humidity, start temperature, amplitude, frequency,
            // rate, upper, and the defaults 5, 50, 0.1, 0.5, 0.5, 80 map in that order. Humidity
            // is added before the equilibrate segment here, while the step templates equilibrate
            // first.
            Add(new TMASetHumidity
            {
                Humidity = humidity,
            });
            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = startTemp,
            });

            // The amplitude arrives as a double. Convert.ToSingle narrows it, so digits beyond
            // float precision are dropped and values outside the float range become infinity.
            Add(new TMAModulateForce
            {
                ForceAmplitude = Convert.ToSingle(amplitude),
                ModulationFrequency = frequency,
            });

            // The defaults ramp from 50 to 80 at 0.5 degrees per minute, so (80 - 50) / 0.5 = 60
            // minutes.
            Add(
                new MercuryRampSegment
                {
                    DegreesPerMinute = rampRate,
                    FinalTemperature = upperTemperature,
                });

            SignalSection.Add(21); // storage modulus
            SignalSection.Add(22); // loss modulus

            SignalSection.Add(78); // dlength

            SignalSection.Add(70); // ddl/dT
            SignalSection.Add(71); // d2L/dT2


            SignalSection.Add(85); // Sample Id
            SignalSection.Add(86); // Sample Relative humidity
            SignalSection.Add(87); // Sample Relative Humidity Set
            SignalSection.Add(77); // Time 

            SignalSection.Add(53); // temperature setpoint
            SignalSection.Add(65); // tan delta
        }

        /// <summary>Gets a value indicating whether is calibration.</summary>
        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.TmaDynamicTemperatureRamp;
    }
}
