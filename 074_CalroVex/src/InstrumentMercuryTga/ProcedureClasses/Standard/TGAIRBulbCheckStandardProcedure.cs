using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
    /// <summary>
    /// TGA IR Bulb Check Procedure
    /// 
    /// </summary>
    internal class TGAIRBulbCheckStandardProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// This constructor takes no instrument and calls the base constructor with no arguments.
        /// The 250 degree equilibrate temperature is fixed and cannot be set by the caller.
        /// </summary>
        public TGAIRBulbCheckStandardProcedure() 
        {
            // base.<function> used instead of new calls and own wrappers in case base changes later

            base.Add(new MercuryEquilibrateSegment(){ EquilibrateTemperature = 250});

            // Recording starts only once 250 is reached, so the heat-up is left out of the data.
            base.Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.On});

            // There is a short isothermal hold at 250 before the bulb check segment runs.
            base.Add(new MercuryIsothermalSegment() { IsothermTime = 3f });


            base.Add(new MercuryIRFurnaceBulbCheckSegment());
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.IRFurnaceBulbCheck;
    }
}
