/*
 * Reports the time remaining in a timeout, or whether it has expired. Every method takes optional
 * caller-info parameters, which the compiler fills with the calling file, member and line when the
 * caller omits them. One overload of GetRemainingTime also takes a CancellationToken.
 */
using System.Runtime.CompilerServices;
using System.Threading;

namespace CalroVex.CommonComponents.General
{
    public interface ITimeoutHelper
    {
        int GetRemainingTime([CallerFilePath] string filePath = "",
                             [CallerMemberName] string methodName = "",
                             [CallerLineNumber] int lineNumber = 0);

        int GetRemainingTime(CancellationToken cancellationToken,
                             [CallerFilePath] string filePath = "",
                             [CallerMemberName] string methodName = "",
                             [CallerLineNumber] int lineNumber = 0);

        bool TimeHasExpired([CallerFilePath] string filePath = "",
                            [CallerMemberName] string methodName = "",
                            [CallerLineNumber] int lineNumber = 0);
    }
}
