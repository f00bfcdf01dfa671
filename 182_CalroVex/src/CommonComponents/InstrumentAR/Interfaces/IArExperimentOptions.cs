using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
	/// <summary>
	///	Used by the Common Step Framework. Extends the IExperimentOptions for AR.
	/// </summary>
	public interface IArExperimentOptions
	{
		/// <summary>
		///	Get the scalar pool.
		/// </summary>
		/// <returns>The scalar pool.</returns>
		ScalarPool GetScalarPool();
	}
}
