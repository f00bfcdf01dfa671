/*
 * Codes capture modes 0 to 5. Undefined is another name for Unknown, which is the default value 0.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum EsgCaptureType
    {
        Unknown = 0,
        TimedData = 1,
        Scope = 2,
        LevelCrossing = 3,
        PeakValley = 4,
        Rdr = 5,
        Undefined = Unknown
    }
}
