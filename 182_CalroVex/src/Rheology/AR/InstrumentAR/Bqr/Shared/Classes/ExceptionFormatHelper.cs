/*
 * Renders an exception as one line with its type name, message and stack trace, or a fixed note
 * when given null.
 */
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public static class ExceptionFormatHelper
    {
        public static string Format(Exception ex)
        {
            if (ex == null) return string.Format("{0} is null", nameof(ex));

            return string.Format("Exception Type: '{0}', Mesage: '{1}', Stack Trace: '{2}'", ex.GetType().Name, ex.Message, ex.StackTrace);
        }
    }
}
