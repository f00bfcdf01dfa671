/*
 * Has the same shape as the constant-standard high-resolution procedure: one high-resolution
 * segment plus the fundamental signal list, differing only in its defaults and template type.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.HighRes
{
    class SDTHiResDynamicStandardProcedure : SDTCmdSetProcedureAction
    {
        /// <summary>
        /// Positional defaults: resolution 4, sensitivity 1, ramp rate 50, final temperature 1000;
        /// all four are float, so swapping two here would silently land them on the wrong segment
        /// properties.
        /// </summary>
        public SDTHiResDynamicStandardProcedure() : this(4.0F, 1.0F, 50.0F, 1000) {}

        public SDTHiResDynamicStandardProcedure(float resolution, float sensitivity, float rampRate, float finalTemperature)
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
            get { return MercuryProcedureType.Sdt_HiResDynamicStandard; }
        }
    }
}
