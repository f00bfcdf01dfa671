/*
 * An exception that carries a PyThunkExceptionType and a ScriptNotification code alongside the
 * usual message. Constructors that omit either fall back to Unknown and
 * ScriptNotification.Exception.
 */
using System;

namespace CalroVex.Utils.PyThunk
{
    public class PyThunkException : Exception
    {
        #region Properties

        public PyThunkExceptionType ExType { get; private set; }
        public ScriptNotification NotifyCode { get; private set; }

        #endregion
        #region Constructors

        /// <summary>
        /// Constructors without a msg argument leave Message as the base Exception default text.
        /// </summary>
        public PyThunkException()
        {
            ExType = PyThunkExceptionType.Unknown;
            NotifyCode = ScriptNotification.Exception;
        }

        public PyThunkException(PyThunkExceptionType exType)
        {
            ExType = exType;
            NotifyCode = ScriptNotification.Exception;
        }

        public PyThunkException(PyThunkExceptionType exType, ScriptNotification noteCode)
        {
            ExType = exType;
            NotifyCode = noteCode;
        }

        /// <summary>
        /// Chains to the three-argument form, so a type-plus-message error still reports
        /// ScriptNotification.Exception.
        /// </summary>
        public PyThunkException(PyThunkExceptionType exType, string msg)
            : this(exType, ScriptNotification.Exception, msg)
        {
        }

        public PyThunkException(PyThunkExceptionType exType, 
            ScriptNotification noteCode, string msg)
            : base(msg)
        {
            ExType = exType;
            NotifyCode = noteCode;
        }

        #endregion
    }
}
