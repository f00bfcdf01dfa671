namespace CalroVex.CommonComponents.Variables
{
	public enum NumberParseErrorCode
	{
		/// <summary>
		/// Zero, the default value, means the parse gave no error.
		/// </summary>
		None = 0,
		InvalidNumber,	// 1 = Invalid Number format
		InvalidUnits,	// 2 = Invalid unit format
		NoError = None,
		InvalidNumberSubstring = InvalidNumber,
		NotANumber = InvalidNumber,
		NoErrors = 3,
	}
}
