/*
 * Builds a modulated high-resolution program: data off, equilibrate at the start temperature,
 * start modulation, hold for five periods, data on, then a high-resolution segment that heats at
 * the ramp rate to the final temperature. The fundamental signal list is attached after the
 * segments.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.MTGA
{
    class SdtHiResModulatedProcedure : SDTCmdSetProcedureAction
    {
        /// <summary>
        /// Positional defaults: amplitude 1, period 300, ramp rate 3, start 50, final 200,
        /// sensitivity 1, resolution 1; the last two are both 1, so swapping them here would go
        /// unnoticed.
        /// </summary>
        public SdtHiResModulatedProcedure() : this(1, 300, 3, 50, 200, 1, 1) { }

        public SdtHiResModulatedProcedure(float modulationAmplitude, float modulationPeriod, float rampRate, float startTemp, float finalTemp, float sensitivity, float resolution)
        {
            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = startTemp });

            Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = modulationAmplitude, ModulationPeriod = modulationPeriod });

            Add(new MercuryIsothermalSegment() { IsothermTime = 5 * modulationPeriod / 60 });

            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.On });

            Add(new MercuryHiResSegment() { Sensitivity = sensitivity, RampRate = rampRate, FinalTemperature = finalTemp, Resolution = resolution });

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
            get { return MercuryProcedureType.HiResModulatedTGA; }
        }

    }
}
