/*
 * Derivative methods. The first four take the values 0 to 3, and the explicit values 1000 to 1002
 * keep the later ones apart from them.
 */
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis.Models
{
	public enum DerivativeTechnique
	{
		CentralDifference,
		CubicSpline,
		LeastSquaresWindow,
		FiveChanPoly,
		// Members the main program's callers use.
		WindowedPolynomial = 1000,
		WithSmoothing = 1001,
		CenteredDifference = 1002,
	}
}
