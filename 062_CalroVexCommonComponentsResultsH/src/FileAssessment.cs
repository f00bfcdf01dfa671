/*
 * Assessment outcomes as integer codes. Pass and Good are aliases of Approved, so all three equal
 * 1.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public enum FileAssessment : int
	{
		Rejected = 0,
		Approved = 1,
		Inconclusive = 2,
		Pass = Approved,
		Good = Approved,
		Cancel = 3
	}
}
