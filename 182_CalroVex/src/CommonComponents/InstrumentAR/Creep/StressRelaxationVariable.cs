using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
	/// <summary>
	///	Enumeration to define possible case for Strain Variable.
	/// </summary>
	public enum StressRelaxationVariable
	{
		/// <summary>
		///	Displacement.
		/// </summary>
		Displacement,

		/// <summary>
		///	Strin.
		/// </summary>
		Strain,

		/// <summary>
		///	Percent strain.
		/// </summary>
		PercentStrain,
	}
}
