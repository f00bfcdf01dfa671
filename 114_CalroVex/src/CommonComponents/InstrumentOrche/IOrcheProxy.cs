using System;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	public interface IOrcheProxy
	{
		// This is currently true only if the DLL is loaded in the Viewer
		bool IsActive { get; }
		/// <summary>
		/// Returns true on success.
		/// </summary>
		bool DoCmd(String cmdStr);
		bool LoadFile(String fileName, IResultsFile rf);
		bool ParseOrcheTempFile(String tmpFile);
	}
}
