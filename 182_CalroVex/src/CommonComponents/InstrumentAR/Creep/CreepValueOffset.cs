using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
	/// <summary>
	///	Defines the offset from the start of the values for creep data.
	/// </summary>
	public enum CreepValueOffset
	{
		/// <summary>
		/// Time
		/// </summary>
		Time,

		/// <summary>
		/// Temperature
		/// </summary>
		Temperature,

		/// <summary>
		/// Torque
		/// </summary>
		Torque,

		/// <summary>
		/// Velocity
		/// </summary>
		Velocity,

		/// <summary>
		/// Normal Force
		/// </summary>
		NormalForce,

		/// <summary>
		/// Encoder
		/// </summary>
		Encoder,

		/// <summary>
		/// Gap
		/// </summary>
		Gap,

		/// <summary>
		/// GT Upper Heat Sink Temperature
		/// </summary>
		UppHeatSinkTemperature,

		/// <summary>
		/// GT Lower Peltier Heat Sink Temperature.
		/// </summary>
		LppHeatSinkTemperature,

		/// <summary>
		/// GT Circulator Set Temperature
		/// </summary>
		CirculatorSetTemperature,

		/// <summary>
		/// GT Circulator Temperature
		/// </summary>
		CirculatorTemperature,

		/// <summary>
		/// Number of standard valuse
		/// </summary>
		NumberOfStandardValues = Gap + 1,

		/// <summary>
		/// Number of Values
		/// </summary>
		NumberOfValues = CirculatorTemperature + 1,
	}	
}
