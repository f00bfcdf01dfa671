/*
 * Builds a repeated baseline run: equilibrate, turn recording on, hold, ramp, hold, turn recording
 * off, then a repeat segment pointing back to the first segment. Only the T1 heat flow signal is
 * enabled. Its template type is the same one the stabilization procedure reports.
 */
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Mfg
{
    public class DSCMfgBaselineStandardProcedure : DSCCmdSetProcedureAction
    {
        /// <summary>
        /// The defaults -90, 5, 20 and 400 match the outline in the comment below; isMultiSample is
        /// only passed to the base.
        /// </summary>
        public DSCMfgBaselineStandardProcedure(bool isMultiSample = false)
            : this(-90, 5, 20, 400, isMultiSample)
        {
        }

        public DSCMfgBaselineStandardProcedure(float equilTemp, float isoTime, float rampRate,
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

            // start collecting data
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.On
            });

            // The same isoTime is used for both holds.
            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isoTime
            });


            // With the defaults the ramp spans -90 to 400, which is 490 degrees at 20 per minute,
            // or 24.5 minutes per pass.
            Add(new MercuryRampSegment
            {
                DegreesPerMinute = rampRate,
                FinalTemperature = finalTemp
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isoTime
            });

            // stop collecting data
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.Off
            });

            // repeat 4 times => 5 runs
            Add(new MercuryRepeatSegment
            {
                RepeatIndex = 0,
                Count = 5
            });

            // The baseline verification reads the T1 heat flow.
            SignalSection.Add((int)DSCSignalIds.HeatFlowT1);
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCMfgStabilization;
    }
}
