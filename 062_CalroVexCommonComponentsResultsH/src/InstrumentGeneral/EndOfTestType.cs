/*
 * Codes the end-of-test kinds, with the first three numbered 0 to 2 implicitly.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum EndOfTestType
    {
        Instrument,
        Analysis,
        EnableEndOfTest,
        ARESG2_ENDTYPE_SIMPLE_STEP = 3,
        EOFType = 4,
        /// <summary>
        /// Equals Instrument (0), so C# rejects both as separate cases in one switch.
        /// </summary>
        LastInstrument = Instrument,
        SampleEject = 6,
    }
}
