/*
 * Defines choices for two-dimensional orthogonal oscillation settings, and an internal interface
 * that returns axial amplitudes and strain factors as single, end, increment and indexed discrete
 * values.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Orthogonal;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
	public enum ControlledOsp2DVariable
	{
		Displacement,
		Strain,
		StrainPercent,
		/// <summary>
		/// ShearStrain and PercentShear alias Strain and StrainPercent, so each pair of names
		/// stores the same number.
		/// </summary>
		ShearStrain = Strain,
		PercentShear = StrainPercent,
	}

	public enum OspFrequencyRampTypeEntered
	{
		Single,
		Log,
		Linear,
		Discrete
	}

    public enum Osp2DAmplSweepMode
    {
        FixedShear,
        FixedAxial,
        FixedResultant,
    }

    public enum Osp2DStrainMode
    {
        FixedResultant,
        VaryResultant
    }

    internal interface IOrthogonal2D
    {
        double Get2DAxialAmplitudeEnteredUnits();

        double Get2DAxialEndAmplitudeEnteredUnits();

        double Get2DAxialAmplitudeIncrementEnteredUnits();

        /// <summary>
        /// Discrete amplitudes are read by index, in both an entered-units form and an
        /// instrument-units form.
        /// </summary>
        double Get2DAxialDiscreteAmplitudeEnteredUnit(int index);

        double Get2DAxialAmplitudeInstrumentUnits();

        double GetEnd2DAxialAmplitudeInstrumentUnits();

        double Get2DAxialDiscreteAmplitudeInstrumentUnits(int index);

        CalroVex.InstrumentARComms.ActualCommsError SetOsp2DAxialPositionEnteredUnits(double amplitude, double phaseOffset);

        double GetStrainFactor();

        double GetEndStrainFactor();

        double GetStrainFactorIncrement();

        double GetDiscreteStrainFactor(int index);

        double GetResultantStrainEnteredUnits();
    }
}
