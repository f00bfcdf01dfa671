using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ElsaFen.NGDSC;

namespace CalroVex.Instruments.NGDSC
{
	public class InstrumentFactory : IInstrumentFactory
	{
		/// <summary>
		/// Only a Discovery DSC access record yields an instrument, matched by exact ordinal
		/// comparison with the enum name or with "NGDSC", the name the program's start gives it;
		/// any other type returns null so the caller can try another factory.
		/// </summary>
		public IInstrument CreateInstrument(INST_ACCESS instAccess)
		{
			if (string.CompareOrdinal(InstrumentType.DiscoveryDSC.ToString(), instAccess.type) == 0 ||
				string.CompareOrdinal("NGDSC", instAccess.type) == 0)
			{
				// A Discovery DSC data file's type gets the instrument the start names NGDSC, whose
				// recording (<type>_RpcOfflineObjectCache.xml, written online) it replays offline.
				instAccess.type = "NGDSC";
				return new DSCInstrument(instAccess);
			}
			return null;
		}
	}
}
