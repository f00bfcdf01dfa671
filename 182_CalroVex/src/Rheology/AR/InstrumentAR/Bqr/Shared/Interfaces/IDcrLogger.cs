/*
 * Logger interface that takes each message as a callback, so the text can be built lazily. It
 * records the caller's member, file and line, which the compiler fills in when callers leave them
 * out.
 */
using System;
using System.Runtime.CompilerServices;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces
{
    public interface IDcrLogger
    {
        /// <summary>
        /// Passing the caller-info arguments explicitly overrides the compiler's values, so a
        /// wrapper can forward the original call site.
        /// </summary>
        void Info(
            Func<FormattableString> callback,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string filePath = "",
            [CallerLineNumber] int lineNumber = 0
        );

        void Warning(
            Func<FormattableString> callback,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string filePath = "",
            [CallerLineNumber] int lineNumber = 0
        );

        void Error(
            Func<FormattableString> callback,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string filePath = "",
            [CallerLineNumber] int lineNumber = 0
        );

        /// <summary>
        /// The Error overloads accept a message, an exception, or both together as a tuple.
        /// </summary>
        void Error(
            Func<Exception> callback,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string filePath = "",
            [CallerLineNumber] int lineNumber = 0
        );

        void Error(
            Func<(Exception, FormattableString)> callback,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string filePath = "",
            [CallerLineNumber] int lineNumber = 0
        );
    }
}
