/*
 * Contract for creating and querying countdown deadlines, implemented by TimeoutHelper and
 * TimeoutHelperFactory.
 */
using System.Runtime.CompilerServices;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces
{
    public interface ITimeoutHelperFactory
    {
        ITimeoutHelper CreateNew(int timeoutMs);
    }

    public interface ITimeoutHelper
    {
        /// <summary>
        /// The compiler fills in the caller-info parameters, so callers normally pass no arguments.
        /// </summary>
        int GetRemainingTime(
            [CallerFilePath] string filePath = "", 
            [CallerMemberName] string methodName = "", 
            [CallerLineNumber] int lineNumber = 0
        );

        bool TimeHasExpired(
            [CallerFilePath] string filePath = "", 
            [CallerMemberName] string methodName = "", 
            [CallerLineNumber] int lineNumber = 0
        );
    }
}
