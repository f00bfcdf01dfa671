/*
 * Builds a modulated DSC run: recording off, equilibrate at the start temperature, start
 * modulation, settle for five modulation periods, then record while ramping to the final
 * temperature. No signals are added.
 */
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.MDSC
{
    public class DSCConventionalMdscProcedure : DSCCmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are amplitude 1.0, period 120, ramp 2 per minute, and a run from 35 up to
        /// 200.
        /// </summary>
        public DSCConventionalMdscProcedure(bool isMultiSample = false)
            : this(1.0f, 120, 2, 35, 200, isMultiSample)
        {
        }

        public DSCConventionalMdscProcedure(float modulationAmplitude, float modulationPeriod,
            float rampRate, float startTemp, float finalTemp, bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.Off
            });

            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = startTemp
            });

            Add(new MercuryModulateTemperatureSegment
            {
                ModulationAmplitude = modulationAmplitude,
                ModulationPeriod = modulationPeriod
            });

            // Five periods are converted from seconds to minutes, so a 120-second period gives a
            // 10-minute settle.
            Add(new MercuryIsothermalSegment
            {
                IsothermTime = (5.0f * modulationPeriod) / 60.0f
            });

            // Recording begins only after the settle, so the data starts with the ramp.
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

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCConventionalMdsc;
    }
}
