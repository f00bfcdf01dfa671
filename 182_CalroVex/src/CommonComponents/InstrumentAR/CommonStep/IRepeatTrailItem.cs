using System;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Additonal inteface supported by step trail items that are repeats.
	/// </summary>
	internal interface IRepeatTrailItem
	{
		/// <summary>
		/// Gets the step id.
		/// </summary>
		/// <value>The step id.</value>
		Guid StepId { get; }

		/// <summary>
		/// Gets the index of the step. A repeat must occur after the step it is repeating.
		/// </summary>
		/// <value>The index of the step.</value>
		int StepIndex { get; }

		/// <summary>
		/// Gets the remaining repeats to do. This is potentially zero, in which case the trail item should
		/// be disabled.
		/// </summary>
		/// <value>The remaining repeat count.</value>
		int RemainingRepeatCount { get; }

		/// <summary>
		/// Gets the index of the repeat from step.
		/// </summary>
		/// <value>The index of the repeat from step.</value>
		int RepeatFromStepIndex { get; }

		/// <summary>
		/// Gets the increment for incrementing the temperature. Valid for repeat until only
		/// </summary>
		/// <value>The temperature increment.</value>
		double TemperatureIncrement { get; }

		/// <summary>
		/// The soak time in minutes for the repeat loop.
		/// </summary>
		/// <value>The soak time.</value>
		int SoakTime { get; }
	}
}
