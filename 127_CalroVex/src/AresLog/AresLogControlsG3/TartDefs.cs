using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3.TartDefs
{
	/// <summary>
	/// Named database items the ARES G3 log tools open on.
	/// </summary>
	public static class TartDefs
	{
		/// <summary>
		/// The item the Tart database viewer shows first: the prompt of the instrument's message
		/// to TRIOS (the first of the DISP_TRIOSMSG items).
		/// </summary>
		public const TocDef TOC_FOR_TRIOSNOTICE = TocDef.DISP_TRIOSMSG_PROMPT;
	}
}
