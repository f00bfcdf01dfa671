/*
 * Builds a single modulated isothermal step: data off, equilibrate at the isothermal temperature,
 * start modulation, settle for five periods, data on, then hold for isothermalTime. Unlike the DSC
 * quasi-isothermal procedure, it adds no increment or repeat segment, so the program has only one
 * step.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.MTGA
{
    /// <summary>
    /// Use to gives step-wise isothermal temperature up to final point 
    /// </summary>
    class SdtTGQuasiIsothermalModulatedProcedure : SDTCmdSetProcedureAction
    {
        public SdtTGQuasiIsothermalModulatedProcedure() : this(0.5F, 300, 50, 10) {}

        public SdtTGQuasiIsothermalModulatedProcedure(float modulationAmplitude, float modulationPeriod, float isothermalTemp, float isothermalTime)
        {
            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = isothermalTemp });

            Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = modulationAmplitude, ModulationPeriod = modulationPeriod });

            // With the default period of 300 this settling hold is 5 * 300 / 60 = 25.
            Add(new MercuryIsothermalSegment() { IsothermTime = 5 * modulationPeriod / 60 });

            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.On });

            // This hold uses isothermalTime as given, with a default of 10, and does not depend on
            // the modulation period.
            Add(new MercuryIsothermalSegment() { IsothermTime = isothermalTime });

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
            get { return MercuryProcedureType.Sdt_QuasiIsothermalModulatedTGA; }
        }

    }
}
