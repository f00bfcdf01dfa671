using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
	/// <summary>
	/// Adds to CommonComponents.ResultsHandler.InstrumentGeneral.ICosntrolBase need by Ar - sortof a Code hack.
	/// </summary>
	public interface IArControlBase : IInstrControlBase
	{
		/// <summary>
		/// Limits included in common options.
		/// </summary>
		IList<ArInstrumentControlLimits> CommonOptionsControlUpdates { get; }
		
		/// <summary>
		/// Limits included in advanced options (dynamic limits)
		/// </summary>
		IList<ArInstrumentControlLimits> AdvancedOptionsControlUpdates { get; }

		/// <summary>
		/// StartRefresh and StopRefresh are a pair; stop any refresh you start.
		/// </summary>
		void StartRefresh();
		void StopRefresh();
		void DoCommand(string command);
	}
}
