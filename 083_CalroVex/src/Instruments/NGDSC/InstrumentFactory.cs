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
				return new DSCInstrument(instAccess);
			}
			return null;
		}
	}
}
