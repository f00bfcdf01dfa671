using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard
{
    /// <summary>
    /// Cell conditioning standard procedure: with data collection off, heat the empty cell to
    /// 400 C and hold it there to drive off contamination.
    /// </summary>
    public class DSCCellConditioningStandardProcedure : DSCCmdSetProcedureAction
    {
        public DSCCellConditioningStandardProcedure(bool isMultiSample = false)
            : base(isMultiSample)
        {
            Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.Off });
            Add(new MercuryRampSegment { DegreesPerMinute = 20f, FinalTemperature = 400f });
            Add(new MercuryIsothermalSegment { IsothermTime = 30f });
        }

        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSC_Standard_Cell_Conditioning;
    }
}
