using InstrumentARLib = CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
	/// <summary>
	/// Defines a point of data for TimedFlowStep which contains one or more input data records.
	/// </summary>
	internal class FlowRampPointDataCollector : FlowPointDataCollector
	{
		#region Construction
		/// <summary>
		/// Initializes a new instance of the FlowRampPointDataCollector class.
		/// </summary>
		/// <param name="step">The step containing this instance.</param>
		public FlowRampPointDataCollector(FlowStep step)
			: base(step)
		{
			// NaN marks that no average torque has been set yet.
			AverageTorque = double.NaN;
		}

		/// <summary>
		/// Gets or sets the averaged value for torque
		/// </summary>
		public double AverageTorque
		{
			get;
			set;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Required Method to be implemented by subclasses to evaluate completion of the point
		/// based on time, or other variables.
		/// </summary>
		/// <param name="dataRecord">The record containing the most recently read data.</param>
		/// <param name="stepTime">Evalues stepTime.TimeLeft.</param>
		/// <param name="timeOfPoint">Used by TimedPoint.</param>
		/// <param name="timeOfLastPoint">Unused for this step type.</param>
		/// <param name="pointNumber">The zero-based index of the point being evaluated.</param>
		/// <returns>
		/// Determines whether the point is complete.
		/// </returns>
		public override bool GetIsPointComplete(FlowDataWrapper dataRecord, InstrumentARLib.CommonStep.StepTime stepTime, double timeOfPoint, double timeOfLastPoint, int pointNumber)
		{
			bool isComplete = false;
			if (dataRecord.ContainsData)
			{
				double currentTime = dataRecord.Time;
				// A point closes once a record passes its requested time or step time is used up;
				// records without data never close it.
				isComplete = currentTime > timeOfPoint || stepTime.TimeLeft <= 0;
			}

			return isComplete;
		}
		#endregion

		#region Overridables
		/// <summary>
		/// Gets the averaged torque
		/// </summary>
		/// <param name="startPointIndex">The starting point index for the average calculation.</param>
		/// <returns>The averaged value.</returns>
		protected override double GetAverageTorque(int startPointIndex)
		{
			// Both branches give the plain average, so the control mode does not change the torque
			// value.
			if (Step.ControllingStress)
			{
				return base.GetAverageTorque(startPointIndex);
			}
			else
			{
				return base.GetAverageTorque(startPointIndex);
			}
		}
		#endregion
	}
}
