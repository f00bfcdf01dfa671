using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// The class to handle one data point of the flow ramp for data interpolation
    /// </summary>
    internal class MultiDataFlowPoint : FlowPoint
    {
        #region MultiDataFlowPoint Constructor

        /// <summary>
        /// Initializes a new instance of the MultiDataFlowPoint class
        /// </summary>
        /// <param name="step">The flow step object</param>
        /// <param name="dataStore">A handle for the flow step data collector (low precision or high precision)</param>
        public MultiDataFlowPoint(FlowStep step, FlowPointDataCollector dataStore)
            : base(step)
        {
            // The last point time starts at -1, below any valid time, so IsStepComplete depends on
            // the time left until data comes in.
            DataReader = new FlowRampDataReader(step);
            DataStore = dataStore;
            LastDataPointTime = -1.0;
        }

        /// <summary>
        /// Initializes a new instance of the MultiDataFlowPoint class
        /// CAUTION: Do not use this form of the method.
        /// </summary>
        protected MultiDataFlowPoint()
        {
        }

        #endregion

        #region MultiDataFlowPoint Properties

        /// <summary>
        /// Gets/sets a handle for the data reader
        /// </summary>
        private FlowRampDataReader DataReader { get; set; }

        /// <summary>
        /// Gets/sets a handle for the data collector (low precision or high precision)
        /// </summary>
        private FlowPointDataCollector DataStore { get; set; }

        /// <summary>
        /// Gets/sets the time stamp of the last data reading
        /// </summary>
        private double LastDataPointTime { get; set; }

        #endregion

        #region MultiDataFlowPoint Methods

        /// <summary>
        /// Perform the commands and operations necessary to get one data point
        /// </summary>
        /// <param name="pointNumber">The number of the point that is being taken</param>
        /// <param name="timeOfPoint">The point time for the point</param>
        /// <param name="timeOfLastPoint">The point time for the previous point</param>
        /// <param name="stepTime">The current running time of the ramp that is doing the data collection</param>
        /// <returns>A value to show if the commands/operations were successful</returns>
        public override ActualCommsError DoPoint(int pointNumber, double timeOfPoint, double timeOfLastPoint, StepTime stepTime)
        {
            ActualCommsError errorCode = ActualCommsError.NoError;

            // With no points expected, nothing is sent and NoError is returned.
            if (Step.PointCount > 0)
            {
                bool done = false;
                // The same request is sent before and after collecting the data; the value from
                // the second send is kept as the average torque for this point.
                CommsValueRequest request = new CommsValueRequest("AVTQ", CommsRequestFlags.DeviceCheck, Step.Instrument);
                errorCode = request.Request();
                if (Step.CheckContinue(errorCode))
                {
                    // Clear the data we have so far
                    DataStore.ClearData();

                    // Keeps reading batches until the point is complete, an error occurs or the
                    // step's time runs out.
                    do
                    {
                        errorCode = DataReader.RequestData();
                        if (Step.CheckContinue(errorCode) && (DataReader.Count > 0))
                        {
                            while (DataReader.Count > 0)
                            {
                                PtData ptData = DataReader.GetData();
                                FlowPtDataWrapper dataWrapper = new FlowPtDataWrapper(ptData);

                                /* Accumulate data in a temporary buffer */
                                if (DataStore.GetIsPointComplete(dataWrapper, stepTime, timeOfPoint, timeOfLastPoint, pointNumber))
                                {
                                    done = true;
                                }
                                /* Interpolate the first data point if required */
                                bool pointStored = DataStore.StoreData(dataWrapper, stepTime, timeOfPoint, timeOfLastPoint);
                                // Only readings that were not stored as a point update the last
                                // time; field 0 holds the reading time.
                                if (!pointStored)
                                {
                                    LastDataPointTime = ptData.GetValue(0);
                                }
                                if (Step.CheckStepEnded(
                                      (pointStored ? TerminationValue.FromMatrix : TerminationValue.FromInstrument),
                                      StepTerminationTypes.All,
                                      DataStore.ResultsZone.Matrix))
                                {
                                    // This break leaves only the inner loop; the outer loop still
                                    // checks its own exit conditions.
                                    break;
                                }
                            }
                        }
                    } while (    !done
                              && Step.CheckContinue(errorCode)
                              && !IsStepComplete(stepTime));
                }

                if (Step.CheckContinue(errorCode))
                {
                    errorCode = request.Request();
                    if (Step.CheckContinue(errorCode))
                    {
                        FlowRampPointDataCollector flowDataStore = DataStore as FlowRampPointDataCollector;

                        // The average torque is kept only by the flow ramp collector; any other
                        // collector is reported as a failure and the value is dropped.
                        CheckParameter.ForAsFailure(flowDataStore, "collector");

                        if (flowDataStore != null)
                        {
                            flowDataStore.AverageTorque = request.DoubleValue;
                        }
                    }
                }
            }
            return errorCode;
        }

        /// <summary>
        /// Store the data collected as results
        /// </summary>
        /// <param name="pointNumber">The number of the point to store</param>
        /// <returns>The AdditionLog string</returns>
        public override string StoreData(int pointNumber)
        {
            return DataStore.StoreDataToStep(pointNumber);
        }

        /// <summary>
        /// Implementation method to do any actions after all data points are stored
        /// </summary>
        public override void AllPointsCompleted()
        {
            // Stops the reader once all points are stored.
            DataReader.Stop();
        }

        /// <summary>
        /// Test if the flow ramp should end
        /// </summary>
        /// <param name="stepTime">Time information from the ramp</param>
        /// <returns>True if the step end criteria are met</returns>
        public override bool IsStepComplete(StepTime stepTime)
        {
            // Done when a reading has passed the step duration, or no time is left.
            return (LastDataPointTime > stepTime.Duration) || (stepTime.TimeLeft <= 0.0);
        }
        #endregion
    }
}
