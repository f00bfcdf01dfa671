/*
 * A logger for every IDcrLogger call that does nothing. No callback is ever invoked, so messages
 * are never formatted and exceptions never built. It can be handed anywhere an IDcrLogger is
 * needed to turn logging off.
 */
using System;
using System.Runtime.CompilerServices;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes.DcrLogger {
    public sealed class NullLogger : IDcrLogger {
        /// <summary>
        /// The caller attributes still fill in member, file and line, but the values are ignored.
        /// </summary>
        public void Info(Func<FormattableString> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "",
                         [CallerLineNumber] int lineNumber = 0) { }

        public void Warning(Func<FormattableString> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "",
                            [CallerLineNumber] int lineNumber = 0) { }

        public void Error(Func<FormattableString> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "",
                          [CallerLineNumber] int lineNumber = 0) { }

        public void Error(Func<Exception> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "",
                          [CallerLineNumber] int lineNumber = 0) { }

        public void Error(Func<(Exception, FormattableString)> callback, [CallerMemberName] string memberName = "", [CallerFilePath] string filePath = "",
                          [CallerLineNumber] int lineNumber = 0) { }
        
    }

}
