/*
 * Builds a one-segment high-resolution heating program from resolution, sensitivity, ramp rate and
 * final temperature, then attaches the fundamental signal list; the parameterless constructor
 * chains in fixed defaults.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.HighRes
{
    class SDTHiResConstantStandardProcedure : SDTCmdSetProcedureAction
    {
        /// <summary>
        /// Defaults are positional: resolution -4, sensitivity 1, ramp rate 5, final temperature
        /// 600, in the order of the four-argument constructor.
        /// </summary>
        public SDTHiResConstantStandardProcedure() : this(-4.0F, 1.0F, 5.0F, 600) { }

        public SDTHiResConstantStandardProcedure(float resolution, float sensitivity, float rampRate, float finalTemperature)
        {
            Add(new MercuryHiResSegment() { Resolution = resolution, Sensitivity = sensitivity, RampRate = rampRate, FinalTemperature = finalTemperature });

            SignalSection.AddList(SdtSignalLists.FundamentalList);
        }

        public override bool IsCalibration
        {
            get
            {
                return false;
            }
        }

        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.Sdt_HiResConstantStandard; }
        }
    }
}
