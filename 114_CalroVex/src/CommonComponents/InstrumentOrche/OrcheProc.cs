using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentOrche
{
	/// <summary>
	/// Procedure of an Orchestrator results file. ResultsFileOrche.LoadProcedure reads it back in
	/// the legacy format, which the general procedure already reads.
	/// </summary>
	public class OrcheProc : Procedure
	{
	}
}
