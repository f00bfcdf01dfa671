/*
 * Builds a stress relaxation procedure with humidity control, using the same segment order as the
 * creep procedures: a data on/off switch, equilibrate, set humidity, a second switch, then
 * displace and recover. It differs in two ways: it sets the setup section's method parameter to 1
 * instead of 0.05, and it appends seven signal ids rather than five.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHStressRelaxationProcedure : TMACmdSetProcedureAction
    {
        private static float EquilibrateTemp = 25;
        private static float Humidity = 20.0f;
        private static float DisplaceTime = 10;
        private static float RecoverTime = 20;

        /// <summary>
        /// The defaults switch data Off first and On second, so the switch pair brackets the
        /// conditioning steps; displace is 10 and recover is 20.
        /// </summary>
        public TmaRHStressRelaxationProcedure()
            : this(OnOffEnum.Off, EquilibrateTemp, Humidity, OnOffEnum.On, DisplaceTime, RecoverTime)
        {
        }

        public TmaRHStressRelaxationProcedure(OnOffEnum onOff, float equilibrateTemp, float humidity, OnOffEnum onOff1, float displaceTime, float recoverTime)
        {
            Add(new MercuryDataOnOffSegment { OnOff = onOff });
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilibrateTemp });
            Add(new TMASetHumidity { Humidity = humidity });
            Add(new MercuryDataOnOffSegment { OnOff = onOff1 });
            Add(new TMADisplaceRecover { DisplaceTime = displaceTime, RecoverTime = recoverTime });
            (SetupSection as TMASetupSectionData).MethodParameter = 1;

            // Seven ids are added in this order. Of these, 21, 25 and 27 are shared with the creep
            // procedures and the others are not.
            SignalSection.Add(21);
            SignalSection.Add(48);
            SignalSection.Add(25);
            SignalSection.Add(52);
            SignalSection.Add(27);
            SignalSection.Add(78);
            SignalSection.Add(23);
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
                return MercuryProcedureType.STRESSRELAXATIONRH;
            }
        }
    }
}
