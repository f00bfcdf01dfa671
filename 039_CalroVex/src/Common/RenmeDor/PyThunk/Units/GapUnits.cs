#region Using Directives

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk.Units
{

	/// <summary>
	/// The unit enums below have no explicit values, so each member's number is its position.
	/// Reordering changes any value stored as a number.
	/// </summary>
	public enum AngleUnits
	{
        Rad,
        Degrees
	}

	/// <summary>
	/// Unlike FrequencyUnits, this also offers ReciprocalSec and RevPerSec.
	/// </summary>
	public enum AngularVelocityUnits
	{
                RadPerSec,
                ReciprocalSec,
                RevPerSec
	}

	/// <summary>
	/// Mixes stress units (Pa, DynCm2) and torque units (MicroNM, DynCm, GmCm, NM), so one setting
	/// can hold either kind.
	/// </summary>
	public enum CreepUnits
	{
        Pa,
        DynCm2,
        MicroNM,
        DynCm,
        GmCm,
        NM
	}

	/// <summary>
	/// Mixes strain, length and angle units in one selector.
	/// </summary>
	public enum DisplacementUnits
	{
        Strain,
        Percent,
        MM,
        Microns,
        Rad
	}

    /// <summary>
    /// Combines stress and force units.
    /// </summary>
    public enum DisplStressUnits
    {
        Pa,
        DynCm2,
        N,
        Gmf,
        Dyne
    }

	public enum ForceUnits
	{
        N,
        Gmf,
        Dyne
	}

	public enum FrequencyUnits
	{
        RadPerS,
        Hz
	}

	/// <summary>
	/// Only length units. The scale starts at MM.
	/// </summary>
	public enum GapUnits
	{
        MM,
        Microns
	}

	/// <summary>
	/// Picks a whole unit system rather than a single quantity. SI uses N and cgs uses dyne, per
	/// the member comments.
	/// </summary>
	public enum GeneralUnits
	{
        /// <summary>
        /// strain percent mm microns n SI units
        /// </summary>
        SI,
        /// <summary>
        /// strain percent mm microns dyne cgs units
        /// </summary>
        cgs

	}
	/// <summary>
	/// Only the dimensionless strain units, a subset of DisplacementUnits.
	/// </summary>
	public enum StrainUnits
	{
        Strain,
        Percent
	}


	/// <summary>
	/// DegC is 0, so a zero-initialised field means Celsius.
	/// </summary>
	public enum TemperatureUnits
	{
        DegC,
        Kelvin,
        DegF,
        DegR
	}

	/// <summary>
	/// Sec is 0 and is the default for zero-initialised fields.
	/// </summary>
	public enum TimeUnits
	{
        Sec,
        Min
	}

	/// <summary>
	/// The same four members and order as the torque part of CreepUnits.
	/// </summary>
	public enum TorqueUnits
	{
        MicroNM,
        DynCm,
        GmCm,
        NM
	}
}
