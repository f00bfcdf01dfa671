/*
 * Builds a modulated heating program like the conventional one, but takes no amplitude argument
 * and derives it from the ramp rate and period instead. The sequence is data off, equilibrate,
 * modulate, a five-period hold, data on, then a ramp to the final temperature, followed by the
 * fundamental signal list.
 */
using System;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses.MDSC
{
    class SdtHeatOnlyModulatedProcedure : SDTCmdSetProcedureAction
    {
        public SdtHeatOnlyModulatedProcedure() : this(200F, 5F, 50F, 200F) { }

        public SdtHeatOnlyModulatedProcedure(float modulationPeriod, float rampRate, float startTemp, float finalTemp)
        {
            Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = startTemp });

            // Amplitude is rampRate * period / (2π * 60); the defaults 5 and 200 give 5 * 200 /
            // 376.99, about 2.65. Math.PI makes the expression double, hence the Convert.ToSingle.
            Add(new MercuryModulateTemperatureSegment() { ModulationAmplitude = Convert.ToSingle(rampRate * (modulationPeriod / (2 * Math.PI * 60))), ModulationPeriod = modulationPeriod });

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
            get { return MercuryProcedureType.Sdt_HeatOnlyModulatedDsc; }
        }

    }
}
