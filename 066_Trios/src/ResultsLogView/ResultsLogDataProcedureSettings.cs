/*
 * Declares an internal ResultsLogDataProcedureSettings class with no members or state.
 */
namespace Trios.ResultsLogView
{
	internal class ResultsLogDataProcedureSettings
	{
	}
}
