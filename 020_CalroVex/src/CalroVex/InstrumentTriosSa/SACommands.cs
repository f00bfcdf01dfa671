/*
 * Holds command identifiers for the sorption analyzer as string constants, each value equal to its
 * field name.
 */
namespace CalroVex.InstrumentTriosSa
{
    class SACommands
    {
        public const string FurnaceAction = "FurnaceAction"; // opening, closing or stopping the furnace  
        public const string TareButton = "TareButton";
        public const string StopAfterRun = "StopAfterRun";
        public const string StopAndContinueNext = "StopAndContinueNext";
        public const string ResultsManagerHumidityVerSetTransformation = "ResultsManagerHumidityVerSetTransformation";
    }
}
