using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
	/// <summary>
	///	Enumeration to define possible case for CreepVariable.
	/// </summary>
	public enum CreepVariable
	{
		/// <summary>
		///	Creep torque.
		/// </summary>
		Torque,

		/// <summary>
		///	Creep Value.
		/// </summary>
		Creep,
	}
}
