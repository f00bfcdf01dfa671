/*
 * Deep-copies this zone into a new default zone via CopyFrom, with matrix and backup data
 * included.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public partial class ResultsZone : IResultsZoneMain
    {
         public object Clone()
		{
			ResultsZone lib = new ResultsZone();
			lib.CopyFrom(this);
			return lib;
		}
    }
}
