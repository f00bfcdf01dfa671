using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
	/// <summary>
	///	Enumeration to define possible case for StressGrowth Variable.
	/// </summary>
	public enum StressGrowthVariable
	{
		/// <summary>
		///	Creep velocity.
		/// </summary>
		Velocity,

		/// <summary>
		///	Creep Shear Rate.
		/// </summary>
		ShearRate,
	}
}
