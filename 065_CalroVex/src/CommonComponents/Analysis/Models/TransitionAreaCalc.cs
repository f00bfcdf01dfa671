/*
 * Shared option enums and integer constants for baselines, area reporting, tangents, running
 * integrals, smoothing and derivative windows. The Savitzky-Golay types sit in the outer
 * CalroVex.CommonComponents.Analysis namespace, not in Models.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.Analysis.Models.Kinetics;

namespace CalroVex.CommonComponents.Analysis.Models
{
    public enum BaselineSubtractionBaseVariableType
    {
        Time,
        Temperature,
        Other,
        Sample,
        TimeDepedentSample,
    }

    public enum AreaType
    {
        /// <summary>
        /// None is 0, so an AreaType that is never set means None.
        /// </summary>
        None,
        Percent,
        Enthalpy,
        NormEnthalpy
    }

    /// <summary>
    /// Transition1 is 2 here but 0 in Endset2EndPoint, so these constants have meaning only with
    /// the struct they come from.
    /// </summary>
    public struct Onset2EndPoint
    {
        public const int Onset1 = 0;
        public const int Onset2 = 1;
        public const int Transition1 = 2;
        public const int Transition2 = 3;
    }

    public struct Endset2EndPoint
    {
        public const int Transition1 = 0;
        public const int Transition2 = 1;
        public const int Endset1 = 2;
        public const int Endset2 = 3;
    }

	public enum TangentPosition
	{
		Left,
		Middle,
		Right,
	}

	public enum RunningIntType
	{
		Integral,
		Percentage
	}

	public enum RunningIntBaselineType
	{
		Absolute,
		LinearBase,
	}

	public enum TangentType
	{
		Tangent,
		ManualTangent,
		Inflection,
		Center,
		IntersectionWithCustomLine,
		IntersectionWithExtrapolatedLine,
		WeightedRunningLine,
		FreeLine,
		IntegralSlope
	}

	public enum TangentWindowDirection
	{
		IncreasingIndex,
		DecreasingIndex,
		Both
	}

	public struct WizardEndPoint
	{
		public const int Cursor1 = 0;
		public const int Cursor2 = 1;
	}

/// <summary>
/// Polynomial to Adjacent take the values 0 to 3, and the explicit 1000 on Shortpass keeps it apart
/// from them.
/// </summary>
public enum SmoothingType
{
Polynomial,
FFT,
LeastSquaresWindow,
Adjacent,
        // Members the main program's callers use.
        Shortpass = 1000,
}

public enum DerivativeAndSmoothingWindowType
{
	Fixed,
	Percent,
	X,
	/// <summary>
	/// SmoothingFunction is an alias that takes Percent's value of 1, so the two names compare
	/// equal, and ToString may return either name for that value.
	/// </summary>
	SmoothingFunction = Percent,
	Hz
}
}

namespace CalroVex.CommonComponents.Analysis
{
public enum SavitzkyGolayType
{
	Smoothing,
	FirstDerivative,
	SecondDerivative
}

public enum SavitzkyGolayOrder
{
	Quadratic,
	Cubic
}
}
