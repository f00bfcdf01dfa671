/*
 * Holds two command name strings: instrument shutdown and calibrate.
 */
namespace CalroVex.Mercury.General
{
    public class CommonCommands
    {
        public const string InstrumentShutdown = "InstrumentShutdown";
        public const string Calibrate = "Calibrate";
    }
}
