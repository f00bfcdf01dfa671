namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	Set of flag to configure data being saved.
	/// </summary>
	[System.Flags]
	public enum DataConfigureSettings : long
	{
		/// <summary>
		///	Time.
		/// </summary>
		Time = 0x001,

		/// <summary>
		///	Temperature.
		/// </summary>
		Temperature = 0x002,

		/// <summary>
		///	Torque.
		/// </summary>
		Torque = 0x004,

		/// <summary>
		///	Velocity.
		/// </summary>
		Velocity = 0x008,

		/// <summary>
		///	Normal Force.
		/// </summary>
		NormalForce = 0x010,

		/// <summary>
		///	Encoder.
		/// </summary>
		Encoder = 0x020,

		/// <summary>
		///	Gap.
		/// </summary>
		Gap = 0x040,

		/// <summary>
		///	PtDisplacement.
		/// </summary>
		PtDisplacement = 0x080,

		/// <summary>
		///	All of the Flags that are valid for Flow, OScillation, Creep, Basic Test.
		/// </summary>
		PtAll = Time + Temperature + Torque + Velocity + NormalForce + Encoder + Gap,

		/// <summary>
		/// Displacement.
		/// </summary>
		GtRampDisplacement = Encoder,

		/// <summary>
		/// The GT Ramp Displacement 2
		/// </summary>
		GtRampDisplacement2 = PtDisplacement,

		/// <summary>
		/// The GT Ramp All
		/// </summary>
		GtRampAll = Time + Temperature + Torque + Velocity + NormalForce + GtRampDisplacement + Gap,

		/// <summary>
		/// The electrorheology voltage.
		/// </summary>
		ElectroRheologyVoltage = 0x00100000,

		/// <summary>
		/// The electrorheology current.
		/// </summary>
		ElectroRheologyCurrent = 0x00200000,

		/// <summary>
		/// The electrorheology set voltage.
		/// </summary>
		ElectroRheologySetVoltage = 0x00400000,

		/// <summary>
		/// The electrorheology set ac voltage.
		/// </summary>
		ElectroRheologySetAcVoltage = 0x00800000,

		/// <summary>
		/// The magnetorheology flux density.
		/// </summary>
		MagnetoRheologyFluxDensity = 0x08000000,

		/// <summary>
		/// The gt upp heat sink temperature.
		/// </summary>
		GTUppHeatSinkTemperature = 0x10000000,

		/// <summary>
		/// The gt LPP heat sink temperature.
		/// </summary>
		GTLppHeatSinkTemperature = 0x20000000,

		/// <summary>
		/// The gt circulator set temperature.
		/// </summary>
		GTCirculatorSetTemperature = 0x40000000,

		/// <summary>
		/// The gt circulator temperature.
		/// </summary>
		GTCirculatorTemperature = 0x80000000,

		/// <summary>
		/// Max setting allowed
		/// </summary>
		MaxSetting = GTCirculatorTemperature,
		None = 0,
	}
}
