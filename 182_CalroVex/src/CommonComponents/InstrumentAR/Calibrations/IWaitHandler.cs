namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Waits for the user to continue or answer yes or no.
	/// </summary>
	public interface IWaitHandler
	{
		/// <summary>
		/// Each method blocks until the user answers; it returns false when cancelled.
		/// </summary>
		bool WaitForContinue();

		bool WaitForContinue(string prompt);

		bool WaitForContinue(string prompt, int stage, int sequence);

		bool WaitForYesNo();

		bool WaitForYesNo(string prompt);

		/// <summary>
		/// Releases any waiting call with a cancel result.
		/// </summary>
		void Cancel();

		void Continue();

		void YesNo(bool yes);
	}
}
