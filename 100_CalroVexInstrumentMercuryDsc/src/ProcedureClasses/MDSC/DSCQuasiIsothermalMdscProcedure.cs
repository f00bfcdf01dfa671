/*
 * Builds a stepped modulated program. With recording off, it equilibrates, starts modulation and
 * settles for five periods. It then records during an isothermal hold, stops recording, raises the
 * temperature by the increment, and repeats.
 */
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.MDSC
{
    public class DSCQuasiIsothermalMdscProcedure : DSCCmdSetProcedureAction // NOTE: similar to DSCConventionalMdscProcedure with different defaults and extra segments
    {
        /// <summary>
        /// The defaults are amplitude 0.5, period 120, start at 50, hold 10, step 1.0, and 21
        /// increments.
        /// </summary>
        public DSCQuasiIsothermalMdscProcedure(bool isMultiSample = false)
            : this(0.5f, 120, 50, 10, 1.0f, 21, isMultiSample)
        {
        }

        /// <summary>
        /// isMultiSample has no default here, unlike in the parameterless constructor.
        /// </summary>
        public DSCQuasiIsothermalMdscProcedure(float modulationAmplitude, float modulationPeriod,
            float isothermalTemp, float isothermalTime, float tempIncrement, uint numberOfIncrements,
            bool isMultiSample)
            : base(isMultiSample)
        {
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.Off
            });

            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = isothermalTemp
            });

            Add(new MercuryModulateTemperatureSegment
            {
                ModulationAmplitude = modulationAmplitude,
                ModulationPeriod = modulationPeriod
            });
            Add(new MercuryIsothermalSegment
            {
                IsothermTime = (5.0f * modulationPeriod) / 60.0f
            });

            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.On
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isothermalTime
            });

            // Recording is switched off again before the increment, so the step itself is not
            // recorded.
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.Off
            });

            Add(new MercuryIncrementSegment
            {
                IncrementAmount = tempIncrement
            });

            // Counting the Adds from zero, position 4 is the data-on segment. Moving or inserting
            // any earlier segment changes what this index points at.
            Add(new MercuryRepeatSegment
            {
                RepeatIndex = 4,
                Count = numberOfIncrements
            });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCQuasiIsothermalMdsc;
    }
}
