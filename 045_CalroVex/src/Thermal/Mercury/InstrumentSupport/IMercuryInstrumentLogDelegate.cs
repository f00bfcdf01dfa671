/*
 * Log sink for instruments: Info, Warning and Error carry a ushort code, and every method takes an
 * optional exception. All but Log also take a postPopUp flag that defaults to false.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    using System;

    public interface IMercuryInstrumentLogDelegate
    {
        void Log( string message, Exception exception = null );
        void Debug( string message, bool postPopUp = false, Exception exception = null );
        void DebugConfigOnlyDebug( string message, bool postPopUp = false, Exception exception = null );
        void Info( ushort code, string message, bool postPopUp = false, Exception exception = null );
        void Warning( ushort code, string message, bool postPopUp = false, Exception exception = null );
        void Error( ushort code, string message, bool postPopUp = false, Exception exception = null );
    }
}
