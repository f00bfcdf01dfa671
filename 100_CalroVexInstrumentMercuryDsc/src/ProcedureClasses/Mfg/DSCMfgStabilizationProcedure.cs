/*
 * Builds a single pass of the same temperature program as the baseline procedure. Recording is
 * switched on after equilibrating and never switched off, and there is no repeat segment and no
 * signals.
 */
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Mfg
{
    public class DSCMfgStabilizationProcedure : DSCCmdSetProcedureAction
    {
        public DSCMfgStabilizationProcedure(bool isMultiSample = false)
            : this(-90, 5, 20, 400, isMultiSample)
        {
        }

        /// <summary>
        /// Values go into the segments unchanged, with no range check.
        /// </summary>
        public DSCMfgStabilizationProcedure(float equilTemp, float isoTime, float rampRate,
            float finalTemp, bool isMultiSample = false)
            : base(isMultiSample)
        {
            // equilibrate to -90 C
            // isothermal 5 min
            // ramp 20 C/min to 400 C
            // isothermal 5 min
            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = equilTemp
            });

            // Recording starts after the equilibrate and stays on through both holds and the ramp.
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.On
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isoTime
            });


            // With the defaults the ramp runs from -90 to 400 at 20 per minute, taking 24.5
            // minutes.
            Add(new MercuryRampSegment
            {
                DegreesPerMinute = rampRate,
                FinalTemperature = finalTemp
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isoTime
            });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCMfgStabilization;
    }
}
