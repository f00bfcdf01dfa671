/*
 * Unit enumerations for angle, angular velocity, creep, displacement, force, frequency, gap,
 * strain, temperature, time and torque; several reuse a member name with a different number from
 * type to type.
 */
#region Using Directives

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk.Units
{

	public enum AngleUnits
	{
        Rad,
        Degrees
	}

	public enum AngularVelocityUnits
	{
                RadPerSec,
                ReciprocalSec,
                RevPerSec,
                RPM,
                HzUnits,
                percent_shear_rate = 5,
                rev_s = 6,
                Hz = 7,
                RadPerM = 8,
	}

	/// <summary>
	/// DYNE_CM2 and PA are aliases equal to DynCm2 (1) and Pa (0); MicroNM is 2 here but 0 in
	/// TorqueUnits, so a cast between the two types changes the unit.
	/// </summary>
	public enum CreepUnits
	{
        Pa,
        DynCm2,
        MicroNM,
        DynCm,
        GmCm,
        NM,
        DYNE_CM2 = DynCm2,
        MOHM = 7,
        NM_M2 = 8,
        OHM = 9,
        PA = Pa,
        UOHM = 11,
	}

	public enum DisplacementUnits
	{
        Strain,
        Percent,
        MM,
        Microns,
        Rad,
        Meters,
        Degrees,
        Unitless,
        /// <summary>
        /// Radians (8) is distinct from Rad and RAD (4), and lowercase degrees (9) from Degrees and
        /// DEGREE (6).
        /// </summary>
        Radians,
        degrees = 9,
        microns = 10,
        millimeters = 11,
        percent_strain = 12,
        radians = 13,
        CM = 14,
        DEGREE = Degrees,
        METER = Meters,
        RAD = Rad,
	}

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
        /// <summary>
        /// N is 0 here but 2 in DisplStressUnits, so a cast from ForceUnits to DisplStressUnits
        /// maps N to Pa.
        /// </summary>
        N,
        Gmf,
        Dyne
	}

	public enum FrequencyUnits
	{
        RadPerS,
        Hz
	}

	public enum GapUnits
	{
        MM,
        Microns
	}

	public enum GeneralUnits
	{
        /// <summary>
        /// strain percent mm microns n SI units
        /// </summary>
        SI,
        /// <summary>
        /// strain percent mm microns dyne cgs units
        /// </summary>
        cgs,
        PA = 2,
	}
	public enum StrainUnits
	{
        Strain,
        Percent
	}


	public enum TemperatureUnits
	{
        DegC,
        Kelvin,
        DegF,
        DegR
	}

	public enum TimeUnits
	{
        Sec,
        Min,
        minutes = 2,
        seconds = 3,
	}

	public enum TorqueUnits
	{
        MicroNM,
        DynCm,
        GmCm,
        NM,
        DYNE_CM = DynCm,
        MOHM = 5,
        UOHM = 6,
	}
}
