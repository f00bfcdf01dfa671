using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public enum DerivativeTechnique
	{
		CentralDifference,
		CubicSpline,
		LeastSquaresWindow,
		FiveChanPoly
	}
}
