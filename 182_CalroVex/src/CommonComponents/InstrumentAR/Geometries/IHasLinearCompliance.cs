using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	Interface for geometries that have a linear compliance - maily Tension and Torsion geometries
	/// </summary>
	public interface IHasLinearCompliance : IRheologyGeometry, IGeometry
	{
		/// <summary>
		/// Gets or sets the linear compliance.
		/// </summary>
		/// <value>The linear compliance.</value>
		double LinearCompliance { get; set; }
	}
}
