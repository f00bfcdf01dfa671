using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
	internal abstract class FlowControlledVariable
	{
		/// <summary>
		/// Initializes a new instance of the FlowControlledVariable class.
		/// </summary>
		/// <param name="step">The owning step object.</param>
		protected FlowControlledVariable(FlowStep step)
		{
			// Rejects a null step; the parameterless constructor leaves Step unset for
			// serialization.
			CheckParameter.ForNull(step);

			Step = step;
		}

		/// <summary>
		/// Initializes a new instance of the FlowControlledVariable class.
		/// </summary>
		/// <remarks>This is used for serialization.</remarks>
		protected FlowControlledVariable()
		{
		}

		/// <summary>
		/// Gets the time stamp sent with the last controlled variable value
		/// </summary>
		public DateTime TimeSetValueSent
		{
			// Set by subclasses when the set value goes out; fast sampling uses it as the start of
			// step time.
			get;
			protected set;
		}

		/// <summary>
		/// Gets the owning step object.
		/// </summary>
		protected FlowStep Step
		{
			get;
			set;
		}

		/// <summary>
		/// Reverts the value to the initial value and then send the initial value to the instrument.
		/// </summary>
		/// <returns>NoError if the comms were successful, otherwise a comms error.</returns>
		public abstract CalroVex.InstrumentARComms.ActualCommsError SendInitialValues();

		/// <summary>
		/// Sends the start command to the instrument.
		/// </summary>
		/// <returns>The success/fail result of the operation.</returns>
		public abstract CalroVex.InstrumentARComms.ActualCommsError StartRamp();
	}
}
