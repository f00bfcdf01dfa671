/*
 * Builds a force creep procedure with humidity control: a data on/off switch, equilibrate, set
 * humidity, a second data on/off switch, then a displace-and-recover segment. It also sets the
 * setup section's method parameter to 0.05 and appends five signal ids to the signal section.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHForceCreepProcedure : TMACmdSetProcedureAction
    {
        private static float EquilibrateTemp = 25;
        private static float Humidity = 20.0f;
        private static float DisplaceTime = 10;
        private static float RecoverTime = 20;

        /// <summary>
        /// By default the first switch is Off and the second On, so the equilibrate and humidity
        /// steps sit between the two switches; displace lasts 10 and recover lasts 20.
        /// </summary>
        public TmaRHForceCreepProcedure()
            : this(OnOffEnum.Off, EquilibrateTemp, Humidity, OnOffEnum.On, DisplaceTime, RecoverTime)
        {
        }

        public TmaRHForceCreepProcedure(OnOffEnum onOff, float equilibrateTemp, float humidity, OnOffEnum onOff1, float displaceTime, float recoverTime)
        {
            Add(new MercuryDataOnOffSegment { OnOff = onOff });
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilibrateTemp });
            Add(new TMASetHumidity { Humidity = humidity });
            Add(new MercuryDataOnOffSegment { OnOff = onOff1 });
            Add(new TMADisplaceRecover { DisplaceTime = displaceTime, RecoverTime = recoverTime });
            (SetupSection as TMASetupSectionData).MethodParameter = (0.05f);

            // These are the same five ids, in the same order, that the stress creep procedure
            // adds.
            SignalSection.Add(21);
            SignalSection.Add(22);
            SignalSection.Add(25);
            SignalSection.Add(26);
            SignalSection.Add(27);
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
            get
            {
                return MercuryProcedureType.FORCECREEPRH;
            }
        }
    }
}
