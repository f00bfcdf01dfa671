/*
 * Builds a conventional modulated heating program: data off, equilibrate at the start temperature,
 * start modulation, hold for five periods, data on, then ramp to the final temperature and attach
 * the fundamental signal list. The segment sequence matches the DSC conventional procedure; only
 * the default period (300 versus 200) and the template type differ.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.MTGA
{
    class SdtTgaConventionalModulatedProcedure : SDTCmdSetProcedureAction
    {
        public SdtTgaConventionalModulatedProcedure() : this(1.0F, 300F, 3.0F, 50F, 200F) { }

        public SdtTgaConventionalModulatedProcedure(float modulationAmplitude, float modulationPeriod, float rampRate, float startTemp, float finalTemp)
        {
            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = startTemp });

            Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = modulationAmplitude, ModulationPeriod = modulationPeriod });

            // With the default period of 300 this hold is 5 * 300 / 60 = 25, and it grows or
            // shrinks linearly with the period.
            Add(new MercuryIsothermalSegment() { IsothermTime = 5 * modulationPeriod / 60 });

            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.On });

            Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = finalTemp });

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
            get { return MercuryProcedureType.Sdt_ConventionalModulatedTGA; }
        }

    }
}
