/*
 * Declares a list of results zones whose factory builds new ResultsZone instances.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public class ResultsZoneList: SuperList<IResultsZone>
	{
		public ResultsZoneList(): base(8456, () => new ResultsZone())
		{
		}
	}
}
