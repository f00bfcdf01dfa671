/*
 * Two calls for a results file's data: CompleteReloadData reloads it in full, and
 * MakeDataConsistent brings a supplied ResultsMatrix into a consistent state.
 */
using System.Security;
using System.Security.Cryptography.X509Certificates;
//
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public interface IResultsFileDataLoad
	{
		void CompleteReloadData();

		void MakeDataConsistent(ResultsMatrix matrix);
	}
}
