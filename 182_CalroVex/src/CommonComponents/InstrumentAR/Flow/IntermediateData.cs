using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
	/// <summary>
	///	Whether to save intermediate data.
	/// </summary>
	public enum IntermediateData 
	{
		/// <summary>
		/// Do not save.
		/// </summary>
		No,

		/// <summary>
		/// Save it.
		/// </summary>
		Yes,
	}
}
