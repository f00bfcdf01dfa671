/*
 * Builds a modulated heating program: data off, equilibrate at the start temperature, start
 * modulation, hold for five modulation periods, data on, then ramp to the final temperature, with
 * the fundamental signal list attached last. Because data is switched on only after the hold, the
 * equilibrate and settling steps lie outside the data-on span and the ramp lies inside it.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.MDSC
{
    class SdtDscConventionalModulatedProcedure : SDTCmdSetProcedureAction
    {
        public SdtDscConventionalModulatedProcedure() : this(1.0F, 200F, 3.0F, 50F, 200F) { }

        public SdtDscConventionalModulatedProcedure(float modulationAmplitude, float modulationPeriod, float rampRate, float startTemp, float finalTemp)
        {
            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = startTemp });

            Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = modulationAmplitude, ModulationPeriod = modulationPeriod });

            // The hold length is 5 * modulationPeriod / 60; with the default period of 200 this is
            // about 16.67.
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
            get { return MercuryProcedureType.Sdt_ConventionalModulatedDsc; }
        }

    }
}
