using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
	/// <summary>
	///	Enumeration to define possible case for Flow.
	/// </summary>
	public enum FlowSweepType 
	{
		/// <summary>
		///	Log.
		/// </summary>
		Log,

		/// <summary>
		///	Linear.
		/// </summary>
		Linear,

		/// <summary>
		///	Discrete.
		/// </summary>
		Discrete,
	}
}
