using System;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	/// <summary>
	/// The one proxy to the Orchestrator DLL. The DLL is not part of this program, so the proxy is
	/// never active and every request to it fails.
	/// </summary>
	public sealed class OrcheProxy : IOrcheProxy
	{
		private static readonly OrcheProxy s_instance = new OrcheProxy();

		private OrcheProxy()
		{
		}

		public static IOrcheProxy Instance
		{
			get { return s_instance; }
		}

		public bool IsActive
		{
			get { return false; }
		}

		public bool DoCmd(String cmdStr)
		{
			return false;
		}

		public bool LoadFile(String fileName, IResultsFile rf)
		{
			return false;
		}

		public bool ParseOrcheTempFile(String tmpFile)
		{
			return false;
		}
	}
}
