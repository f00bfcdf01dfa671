/*
 * Builds a stress creep procedure with humidity control: a data on/off switch, equilibrate, set
 * humidity, a second on/off switch, then displace and recover. It sets the setup section's method
 * parameter to 0.05 and appends five signal ids. Apart from the template type, it matches the
 * force creep procedure step for step.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHStressCreepProcedure : TMACmdSetProcedureAction
    {
        private static float EquilibrateTemp = 25;
        private static float Humidity = 20.0f;
        private static float DisplaceTime = 10;
        private static float RecoverTime = 20;

        /// <summary>
        /// The default switches are Off and then On, bracketing the equilibrate and humidity steps;
        /// displace is 10 and recover is 20.
        /// </summary>
        public TmaRHStressCreepProcedure()
            : this(OnOffEnum.Off, EquilibrateTemp, Humidity, OnOffEnum.On, DisplaceTime, RecoverTime)
        {
        }

        public TmaRHStressCreepProcedure(OnOffEnum onOff, float equilibrateTemp, float humidity, OnOffEnum onOff1, float displaceTime, float recoverTime)
        {
            Add(new MercuryDataOnOffSegment { OnOff = onOff });
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilibrateTemp });
            Add(new TMASetHumidity { Humidity = humidity });
            Add(new MercuryDataOnOffSegment { OnOff = onOff1 });
            Add(new TMADisplaceRecover { DisplaceTime = displaceTime, RecoverTime = recoverTime });
            (SetupSection as TMASetupSectionData).MethodParameter = (0.05f);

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
                // This value is what tells this procedure apart from the otherwise identical force
                // creep procedure.
                return MercuryProcedureType.STRESSCREEPRH;
            }
        }
    }
}
