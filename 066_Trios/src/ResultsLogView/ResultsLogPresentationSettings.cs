/*
 * Declares an internal ResultsLogPresentationSettings class with no members or state.
 */
namespace Trios.ResultsLogView
{
	class ResultsLogPresentationSettings
	{
	}
}
