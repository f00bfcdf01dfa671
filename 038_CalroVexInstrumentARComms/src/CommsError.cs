/*
 * Pairs an error text, as it appears in an instrument reply, with an error code and a flag saying
 * whether the error can be ignored.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.General;


namespace CalroVex.InstrumentARComms
{
    public class CommsError
    {
        public CommsError([Localizable(false)] string errorText, ArCommsErrorCode code, CanIgnore canIgnore)
        {
            CheckParameter.ForNull(errorText);
            // Codes below 1 are passed to CheckParameter as out of range.
            CheckParameter.ForMinimum((int)code, 1);

            _errorString = errorText;
            _canIgnoreError = (canIgnore == CanIgnore.Yes);
            _errorCode = code;
        }

        protected CommsError()
        {
        }

        public string ErrorString => _errorString;

        /// <summary>
        /// Looks up the resource "CommError" followed by the text, such as "CommErrorCOMERR";
        /// GetString returns null when no such resource exists.
        /// </summary>
        public string DisplayString => Properties.Resources.ResourceManager.GetString("CommError" + _errorString);


        public bool CanIgnoreError
        {
            get { return _canIgnoreError; }
        }

        public ArCommsErrorCode ErrorCode
        {
            get
            { return _errorCode; }
        }

        public enum CanIgnore
        {
            No,
            Yes
        }

        #region Members

        private readonly string _errorString;
        private readonly bool _canIgnoreError;
        private readonly ArCommsErrorCode _errorCode;

        #endregion
    }
}
