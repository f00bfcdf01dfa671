using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using InstrumentARLib = CalroVex.CommonComponents.InstrumentAR;
using ResultsHandlerLib = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
	/// <summary>
	/// Defines a point of data for Flow step which contains one or more input data records.
	/// </summary>
	internal abstract class FlowPointDataCollector
	{
		#region Static Data Definitions
		/// <summary>
		/// Threshold velocity below which we calculate rate from torque
		/// </summary>
		private const double ThresholdVelocity = 1.0e-3;
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new instance of the FlowPointDataCollector class.
		/// </summary>
		/// <param name="step">The step containing this instance.</param>
		protected FlowPointDataCollector(FlowStep step)
		{
			Step = step;

			// Each collector owns a zone, on the step's results file, that buffers raw records
			// before they are averaged into one point.
			ResultsZone = new ResultsZone {ProcedureType = ResultsHandlerLib.ProcedureType.FlowPeakHoldProcedure};
			ResultsZone.SetOwningFile(step.Results.File);
			ResultsZone.Matrix.CalculatorActive = true;
			ResultsZone.Matrix.AddStandardFundamentalVariables();
			ResultsZone.Matrix.AddAvailableCalculatedVariables();
			step.RunTrail.AddVariablesToZone(ResultsZone, step);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets my results zone
		/// </summary>
		public IResultsZone ResultsZone
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the step containing this instance.
		/// </summary>
		protected FlowStep Step
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the message for intermediate points
		/// </summary>
		private string IntermediatePointMessage
		{
			get;
			set;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Stores the incoming data in my results matrix
		/// </summary>
		/// <param name="record">The record to store.</param>
		/// <param name="stepTime">The time left for the current step.</param>
		/// <param name="timeOfPoint">The requested time stamp for this point.</param>
		/// <param name="timeOfLastPoint">The requested time stamp for the previous point.</param>
		/// <returns>
		/// True if the storage was complete; false if we must continue to collect data for this point'
		/// </returns>
		public virtual bool StoreData(FlowDataWrapper record, StepTime stepTime, double timeOfPoint, double timeOfLastPoint)
		{
			ResultsMatrix resultsMatrix = ResultsZone.Matrix;
			if (resultsMatrix != null)
			{
				if (record.ContainsData)
				{
					using (Transaction.On(resultsMatrix))
					{
						string pointMessage = Step.StoreData(record, resultsMatrix, IntermediateData.Yes);
						StoreIntermediateMessage(pointMessage);
					}
				}
			}

			// Returns true only for a record with no data, so callers treat an empty record as
			// already handled.
			return !record.ContainsData;
		}

		/// <summary>
		/// Required Method to be implemented by subclasses to evaluate completion of the point
		/// based on time, or other variables.
		/// </summary>
		/// <param name="dataRecord">The record containing the most recently read data.</param>
		/// <param name="stepTime">Evaluates steptime.TimeLeft</param>
		/// <param name="timeOfPoint">used for TimedPoint.</param>
		/// <param name="timeOfLastPoint">used for transient step. Unused by all other types.</param>
		/// <param name="pointNumber">The zero-based index of the point being stored.</param>
		/// <returns>
		/// Returns true if the point is complete.
		/// </returns>
		public abstract bool GetIsPointComplete(FlowDataWrapper dataRecord, StepTime stepTime, double timeOfPoint, double timeOfLastPoint, int pointNumber);

		/// <summary>
		/// Averages every buffered record into one point on the step; startPointIndex is always
		/// zero, so the whole zone is used.
		/// </summary>
		public virtual string StoreDataToStep(int pointNumber)
        {
			int startPointIndex = 0;
			FlowLocalDataWrapper dataWrapper = new FlowLocalDataWrapper(Step);

			bool doCalculateVelocity = false;
			if (ResultsZone.Matrix.PointCount > 0)
			{
				for (int i = 0; i < ResultsZone.Matrix.VariableCount; i++)
				{
					Guid variableId = ResultsZone.Matrix.GetVariable(i);

					double value;
					if (variableId == VariableConstants.ZoneTimeSeconds)
					{
						value = GetTime(startPointIndex);
					}
					else if (variableId == VariableConstants.Velocity)
					{
						// The averaged velocity is stored first and replaced below with the
						// displacement slope when it falls under the threshold.
						value = GetAverageVelocity(startPointIndex, out doCalculateVelocity);
					}
					else if (variableId == VariableConstants.Torque)
					{
						value = GetAverageTorque(startPointIndex);
					}
					else
					{
						value = GetAverageValue(variableId, startPointIndex);
					}

					dataWrapper.SetValue(value, variableId);
				}

				// Done after the loop so the displacement and time columns are already read and
				// the fitted velocity overwrites the average.
				if (doCalculateVelocity)
				{
					double velocity = CalculateVelocityFromDisplacement(startPointIndex);
					dataWrapper.SetValue(velocity, VariableConstants.Velocity);
				}

				return Step.StoreData(dataWrapper);
			}
			else
			{
				//If we did not have any points in this zone, return the message from the last point stored.
				//This is always the case  for FlowPeakHold and may be for the other steps.
				return IntermediatePointMessage;
			}
        }

		/// <summary>
		/// Clears the data stored in my results matrix
		/// </summary>
		public virtual void ClearData()
		{
			ResultsZone.Matrix.RemoveAllPoints();
			IntermediatePointMessage = string.Empty;
		}

		/// <summary>
		/// Gets the time value beginning at a point index
		/// </summary>
		/// <param name="startPointIndex">The index of the first point to include.</param>
		/// <returns>The average value.</returns>
		protected virtual double GetTime(int startPointIndex)
		{
			return CalculateAverageValue(VariableConstants.ZoneTimeSeconds, startPointIndex);
		}

		/// <summary>
		/// Gets the velocity value beginning at a point index
		/// </summary>
		/// <param name="startPointIndex">The index of the first point to include.</param>
		/// <param name="doCalculateVelocity">Receives a value indicating whether velocity must be calculated from displacement.</param>
		/// <returns>The average value.</returns>
		protected virtual double GetAverageVelocity(int startPointIndex, out bool doCalculateVelocity)
		{
			double velocity = CalculateAverageValue(VariableConstants.Velocity, startPointIndex);

			//If we have multiple points and are below threshold, 
			if (ResultsZone.Matrix.PointCount - startPointIndex > 1 && Math.Abs(velocity) < ThresholdVelocity)
			{
				doCalculateVelocity = true;
			}
			else
			{
				bool isPointComplete;
				// Only the completion message is kept; isPointComplete is not used here.
				string pointMessage = Step.CheckDoStorePoint(velocity, GetAverageTorque(startPointIndex), IntermediateData.Yes, out isPointComplete);
				StoreIntermediateMessage(pointMessage);
				doCalculateVelocity = false;
			}

			return velocity;
		}

		/// <summary>
		/// Gets the torque value beginning at a point index
		/// </summary>
		/// <param name="startPointIndex">The index of the first point to include.</param>
		/// <returns>The average value.</returns>
		protected virtual double GetAverageTorque(int startPointIndex)
		{
			return CalculateAverageValue(VariableConstants.Torque, startPointIndex);
		}

		/// <summary>
		/// Gets a variable value beginning at a point index
		/// </summary>
		/// <param name="variableId">The variable to average.</param>
		/// <param name="startPointIndex">The index of the first point to include.</param>
		/// <returns>The average value.</returns>
		protected virtual double GetAverageValue(Guid variableId, int startPointIndex)
		{
			return CalculateAverageValue(variableId, startPointIndex);
		}

		/// <summary>
		/// Calculates the average value of a variable beginning at a point index to the last point
		/// </summary>
		/// <param name="variableId">The variable to average.</param>
		/// <param name="startPointIndex">The index of the first point to include.</param>
		/// <returns>The average value., returns double.NaN if no point is not available</returns>
		protected double CalculateAverageValue(Guid variableId, int startPointIndex)
		{
			int pointCount = ResultsZone.Matrix.PointCount;
			if (pointCount - startPointIndex > 0)
			{
				double sum = 0;
				for (int index = startPointIndex; index < ResultsZone.Matrix.PointCount; index++)
				{
					double data = ResultsZone.Matrix.GetDouble(variableId, index);
					sum += data;
				}

				// Example: values 2, 4, 6 from index 0 give 12 divided by 3, which is 4. An empty
				// range returns NaN rather than dividing by zero.
				return sum / (pointCount - startPointIndex);
			}
			else
			{
				return double.NaN;
			}
		}

		/// <summary>
		/// Calculates velocity determined from the slope of displacement vs. time
		/// </summary>
		/// <param name="startPointIndex">The index of the first point to include.</param>
		/// <returns>The average velocity</returns>
		protected double CalculateVelocityFromDisplacement(int startPointIndex)
		{
			double velocity = 0;
			int pointCount = ResultsZone.Matrix.PointCount;

			if (pointCount > 0)
			{
				InstrumentARLib.CommonStep.RollingStraightLineFit straightLineFit = new InstrumentARLib.CommonStep.RollingStraightLineFit();

				int timeIndex = ResultsZone.Matrix.GetVariableIndex(VariableConstants.ZoneTimeSeconds);
				int displacementIndex = ResultsZone.Matrix.GetVariableIndex(VariableConstants.Displacement);

				for (int i = startPointIndex; i < pointCount; i++)
				{
					// Fits displacement against zone time; the slope is displacement per second
					// for the records in range.
					straightLineFit.AddPoint(ResultsZone.Matrix.GetDouble(timeIndex, i), ResultsZone.Matrix.GetDouble(displacementIndex, i));
				}

				velocity = straightLineFit.Slope;
			}

			return velocity;
		}

		/// <summary>
		/// Stores a non-error message associated with a specific point for the last point
		/// </summary>
		/// <param name="pointMessage">The message to store, empty string is ignored.</param>
		private void StoreIntermediateMessage(string pointMessage)
		{
			if (!string.IsNullOrEmpty(pointMessage))
			{
				// Only the first message since the last clear is kept; later ones are dropped.
				if (string.IsNullOrEmpty(IntermediatePointMessage))
				{
					IntermediatePointMessage = pointMessage;
				}
			}
		}
		#endregion
	}
}
