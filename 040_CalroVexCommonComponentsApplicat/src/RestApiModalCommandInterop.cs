using System;

namespace CalroVex.CommonComponents.ApplicationSupport
{
    /// <summary>
    /// Interop between application code and REST command execution for automation path.
    /// </summary>
    public static class RestApiModalCommandInterop
    {
        /// <summary>
        /// Shared lock object for instrument commands issued from both the application and REST
        /// paths.
        /// </summary>
        public static readonly object InstrumentCommandSyncRoot = new object();

        /// <summary>When set, application code and REST commands use this scope while a REST command is active.</summary>
        public static Func<bool, IRestApiModalCommandScope> CreateModalCommandScope { get; set; }
    }
}
