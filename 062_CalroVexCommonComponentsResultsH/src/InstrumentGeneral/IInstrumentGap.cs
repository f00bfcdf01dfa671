/*
 * Checks and sets the gap for a geometry, with tolerance, timing and prompt settings.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	public interface IInstrumentGap
	{
	    bool CheckGap(IGeometry geometry);

	    double InstrumentGap { get; }

	    double GapTolerance { get; }

	    int GapTimeInTolerance { get; } // In milliseconds.

	    bool DoWaitForGap { get; }

	    bool SetGap(IGeometry geometry);

        /// <summary>
        /// Callers that omit requiredGap pass NaN. NaN compares false with every number, so test
        /// for it with double.IsNaN.
        /// </summary>
        bool CanMoveHeadUp(double requiredGap = double.NaN);

		bool DoPromptGoToGap { get; }

        bool ShowWarningWhenTaringGap { get; set; }
	}
}
