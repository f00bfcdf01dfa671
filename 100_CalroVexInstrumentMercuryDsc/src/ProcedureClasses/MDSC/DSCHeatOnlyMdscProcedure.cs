/*
 * Builds a modulated heating run like the conventional one, except that the amplitude is derived
 * from the ramp rate and period instead of being passed in. Recording is off through the
 * equilibrate and the five-period settle, and on for the ramp.
 */
using System;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.MDSC
{
    public class DSCHeatOnlyMdscProcedure : DSCCmdSetProcedureAction
    {
        // 2C/min, period 2 min, 50C to 200C
        public DSCHeatOnlyMdscProcedure(bool isMultiSample = false)
            : this(120, 2, 50, 200, isMultiSample)
        {
        }

        /// <summary>
        /// A zero ramp rate gives a zero modulation amplitude.
        /// </summary>
        public DSCHeatOnlyMdscProcedure(float modulationPeriod,
            float rampRate, float startTemp, float finalTemp, bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.Off
            });

            // The value is computed in double and narrowed to float. The amplitude times 2π,
            // divided by the period in minutes, equals the ramp rate. With the defaults, 2 × 120 /
            // (120π) ≈ 0.637.
            var module = Convert.ToSingle(rampRate * (modulationPeriod / (60 * 2 * Math.PI))); // period in seconds, 2*pi
            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = startTemp
            });

            Add(new MercuryModulateTemperatureSegment
            {
                ModulationAmplitude = module,
                ModulationPeriod = modulationPeriod
            });

            // Five periods in minutes: a 120-second period gives 10.
            Add(new MercuryIsothermalSegment
            {
                IsothermTime = (5.0f * modulationPeriod) / 60.0f
            });

            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.On
            });

            Add(new MercuryRampSegment
            {
                DegreesPerMinute = rampRate,
                FinalTemperature = finalTemp
            });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCHeatOnlyMdsc;
    }
}
