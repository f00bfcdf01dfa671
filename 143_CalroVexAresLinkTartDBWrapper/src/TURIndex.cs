namespace CalroVex.AresLink.TartDBWrapper
{
	/// <summary>
	/// Update trigger slots (TUR) the application command handler installs its triggers in; the
	/// numbers are the ones the handler's comments give.
	/// </summary>
	internal static class TURIndex
	{
		public const int ApplicationTestCmdChange = 19;
		public const int ApplicationConfigCmdChange = 20;
	}
}
