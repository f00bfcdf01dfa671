using System;

namespace CalroVex.CommonComponents.InstrumentAR.Communications
{
    /// <summary>
    /// System calls used by the instrument communications.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Milliseconds since the system started, as the Win32 GetTickCount gives them (wraps after
        /// about 49.7 days).
        /// </summary>
        public static uint GetTickCount()
        {
            return unchecked((uint)Environment.TickCount);
        }
    }
}
