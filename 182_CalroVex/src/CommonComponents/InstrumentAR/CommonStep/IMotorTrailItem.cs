using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Additional Interface for Microscope related trail items.
	/// </summary>
	internal interface IMotorTrailItem
	{
		/// <summary>
		/// Called just prior to motor command being sent to instrument. Handle pre-motor
		/// actions here.
		/// </summary>
		/// <param name="zone">The zone.</param>
		/// <returns>The comms error.</returns>
		ActualCommsError BeforeMotorCommandSent(IResultsZone zone);

		/// <summary>
		/// Called after the motor command has been sent to the instrument. This could be called before the
		/// instrument has stopped moving.
		/// </summary>
		/// <param name="zone">The zone.</param>
		/// <returns>The comms error.</returns>
		ActualCommsError OnMotorCommandSent(IResultsZone zone);
	}
}
