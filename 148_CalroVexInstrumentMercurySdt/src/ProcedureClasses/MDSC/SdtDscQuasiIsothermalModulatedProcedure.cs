/*
 * Builds a stepwise modulated isothermal program: it equilibrates at the start temperature and
 * settles under modulation, then repeats a data-on isothermal hold, a data-off step and a
 * temperature increment. The repeat segment names another segment by index, so the Add order below
 * matters.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.MDSC
{
    /// <summary>
    /// Use to gives step-wise isothermal temperature up to final point 
    /// </summary>
    class SdtDscQuasiIsothermalModulatedProcedure : SDTCmdSetProcedureAction
    {
        public SdtDscQuasiIsothermalModulatedProcedure() : this(0.5F, 200F, 50F, 10, 1.0F, 21) { }

        public SdtDscQuasiIsothermalModulatedProcedure(float modulationAmplitude, float modulationPeriod, float isothermalTemp, float isothermalTime, float tempIncrement, uint numberOfIncrements)
        {
            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = isothermalTemp });

            Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = modulationAmplitude, ModulationPeriod = modulationPeriod });

            // With the default period of 200 the settling hold is 5 * 200 / 60, about 16.67.
            Add(new MercuryIsothermalSegment() { IsothermTime = 5 * modulationPeriod / 60 });

            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.On });

            Add(new MercuryIsothermalSegment() { IsothermTime = isothermalTime });

            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            Add(new MercuryIncrementSegment() { IncrementAmount = tempIncrement });

            // RepeatIndex 4 equals the zero-based position of the data-on segment in this Add
            // order, so inserting or removing any earlier segment changes what it points at; Count
            // comes straight from numberOfIncrements, which defaults to 21.
            Add(new MercuryRepeatSegment() { RepeatIndex = 4, Count = numberOfIncrements });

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
            get { return MercuryProcedureType.Sdt_QuasiIsothermalModulatedDsc; }
        }

    }
}
