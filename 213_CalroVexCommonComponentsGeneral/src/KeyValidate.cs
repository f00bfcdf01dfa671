
/*
 * Decides, one typed character at a time, whether it may appear in a value of a given storage type
 * or double display format. Each check only looks the character up in fixed character sets and
 * never considers where it falls in the text. Storage types and formats that are not handled
 * accept any character.
 */
namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Checks the validity of a key character for different formats and
    /// storage types.
    /// </summary>
    public class KeyValidate
    {
	    #region Public Methods (In Alphabetical Order)
        /// <summary>
        /// Shared by every check. The minus sign is included here, so it is accepted for unsigned
        /// types too.
        /// </summary>
        private const string numbers = "-0123456789";
        private const string floatChars = ".eE+-";
        private const string hexChars = "xXabcdefABCDEF";
        private const string timeChar = ":";

	    /// <summary>
	    /// Checks the character.
	    /// </summary>
	    /// <param name="key">The key.</param>
	    /// <param name="vst">The VST.</param>
	    /// <returns></returns>
        public static bool CheckChar(char key, ValueStorageType vst)
        {
            // Integer types allow only digits and '-'. Double and Float also allow '.', 'e', 'E'
            // and '+'. Any other storage type falls through and accepts every character.
            switch (vst)
            {
                case ValueStorageType.Int:
                case ValueStorageType.Long:
                case ValueStorageType.UInt:
                case ValueStorageType.ULong:
                    if (numbers.IndexOf(key) == -1)
                        return false;
                    else
                        return true;
                case ValueStorageType.Double:
                case ValueStorageType.Float:
                    if ((numbers.IndexOf(key) == -1) &&  
                        floatChars.IndexOf(key) == -1)
                        return false;
                    else
                        return true;

            }
            return true;
        }

		/// <summary>
		/// Checks the key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="vst">The VST.</param>
		/// <param name="bHex">if set to <c>true</c> [b hex].</param>
		/// <returns></returns>
	    public static bool CheckChar(char key, ValueStorageType vst, bool bHex)
	    {
            // Hex letters and 'x' are accepted at once, but only for the integer types. Everything
            // else goes to the plain check, including hex input for Double or Float, so 'A' with
            // Double is rejected while 'e' passes as an exponent character.
            if (bHex)
            {
                switch (vst)
                {
                    case ValueStorageType.Int:
                    case ValueStorageType.Long:
                    case ValueStorageType.UInt:
                    case ValueStorageType.ULong:
                        if (hexChars.IndexOf(key) == -1)
                            break;
                        else
                            return true;
                }
            }
            return CheckChar(key, vst);
	    }

		/// <summary>
		/// Checks the character.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="fmt">The FMT.</param>
		/// <returns></returns>
        public static bool CheckChar(char key, DoubleFormatter.DoubleFormat fmt)
        {
            switch (fmt)
            {
                case DoubleFormatter.DoubleFormat.General:
                case DoubleFormatter.DoubleFormat.Decimal:
                case DoubleFormatter.DoubleFormat.Scientific:
                case DoubleFormatter.DoubleFormat.SignificantFigures:
                case DoubleFormatter.DoubleFormat.Angle:
                    if ((numbers.IndexOf(key) == -1) &&
                        floatChars.IndexOf(key) == -1)
                        return false;
                    else
                        return true;

                // Time adds ':' to the floating characters, so each character of '1:30.5' passes.
                case DoubleFormatter.DoubleFormat.Time:
                    if ((numbers.IndexOf(key) == -1) &&
                        floatChars.IndexOf(key) == -1 &&
                        timeChar.IndexOf(key) == -1)
                        return false;
                    else
                        return true;

            }
            return true;
        }

		#endregion
    }
}
