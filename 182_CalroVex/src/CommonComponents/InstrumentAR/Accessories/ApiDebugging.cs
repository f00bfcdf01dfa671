using System;
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    /// <summary>
    /// Helper class that provides debugging utilities for accessory APIs.
    /// This code was created by modeling CECheckResult from Agilent's Command Expert, with minor modification presented inline below.
    /// By abstracting out this function into its own class, it is possible to avoid tightly-coupling an accessory API's dependency on
    /// Agilent's command Expert code. The two error messages (post-function-call--WinFormsErrorMessage/BasicErrorMessage) are supposed to
    /// be used within the site of each function call despite the fact there is is clearly and opportunity for refactoring that code into this code base.
    /// </summary>
    public static class ApiDebugging
    {
        private const int FormatMessageFromSystem = 4096;
        private const int WinFormsErrorMessageSize = 128;

        #region Agilent- GetWinFormsErrorMessage

        /// <summary>
        /// This function calls Windows API to convert HRESULT error code to error message
        /// </summary>
        /// <param name="functionName"></param>
        /// <returns></returns>
        internal static string ResultOfApiCall([System.ComponentModel.Localizable(false)]string functionName, [System.ComponentModel.Localizable(false)] string separatorString = "\n")
        {
            var winErrMsg = string.Empty;
            try
            {
                // One extra character beyond the size passed to FormatMessage.
                winErrMsg = new string('\0', WinFormsErrorMessageSize + 1);
                // Must be read before any other call that could overwrite the thread's last Win32
                // error.
                var winErrCode = Marshal.GetLastWin32Error();
                var size = 0L;

                // this call to Win32 System API returns system error message.
                int actualLength = NativeMethods.FormatMessage(FormatMessageFromSystem,
                    ref size, winErrCode, 0, winErrMsg, WinFormsErrorMessageSize, 0);

                // Don't include CrLf (the two characters at the end) in the result
                // (it's necessary only for lines of output but not final outcome)
                if (actualLength > 2)
                {
                    winErrMsg = winErrMsg.Remove(actualLength - 2, 2);
                }

                // Attach all this information at the end. Note that we are dealing with HEX number.
                winErrMsg = separatorString + functionName + separatorString + "  Result = " + winErrMsg.TrimEnd('\0') + " (code = " + winErrCode.ToString("X") + ")" + separatorString;
            }
            catch (Exception)
            {
                // Whenever an error happens here, don't complain. Just set the resulting message to an empty string.
                // (the caller isn't likely to expect error, so an error would only make things worse by overwhelming system with multiple messages impossible to analyze)
            }

            // Returns an empty string if formatting throws; callers get no exception.
            return winErrMsg;
        }
        #endregion // Agilent: GetWinFormsErrorMessage
    }
}
