/*
 * Short identifiers that the options classes pass to their serialization helpers to tag each
 * object kind.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public enum ObjectTypeIds : short
    {
        ResultsFileLS1 = 0x3600,
        ResultsFileLS1Import = 0x3601,
        DataReductionOptions = 0x3602,
        EveryXthPointDataReductionOptions = 0x3603,
        ParameterViewSettings = 0x3604
    }
}
