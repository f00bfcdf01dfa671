using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard
{
    /// <summary>
    /// Isothermal standard procedure: equilibrate, then hold with data collection on.
    /// </summary>
    public class DSCIsothermalStandardProcedure : DSCCmdSetProcedureAction
    {
        /// <summary>
        /// Defaults: equilibrate at 50 C and hold for 10 minutes.
        /// </summary>
        public DSCIsothermalStandardProcedure(bool isMultiSample = false)
            : this(50f, 10f, isMultiSample)
        {
        }

        public DSCIsothermalStandardProcedure(float temperature, float isothermalTime, bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = temperature });
            Add(new MercuryIsothermalSegment { IsothermTime = isothermalTime });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSC_Standard_Isothermal;
    }
}
