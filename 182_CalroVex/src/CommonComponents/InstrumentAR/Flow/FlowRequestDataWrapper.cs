using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// A data wrapper for flow requests.
    /// </summary>
    internal class FlowRequestDataWrapper : FlowDataWrapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowRequestDataWrapper"/> class.
        /// </summary>
        /// <param name="flowRequest">The flow request.</param>
        public FlowRequestDataWrapper(FlowRequest flowRequest)
        {
            // Every property reads the request live, so the wrapper shows the request's latest
            // values rather than a snapshot.
            this.FlowRequest = flowRequest;
        }

        /// <summary>
        /// Gets the Time value.
        /// </summary>
        public override double Time => this.FlowRequest.Time;

        /// <summary>
        /// Gets the Temperature value.
        /// </summary>
        public override double Temperature => this.FlowRequest.Temperature;

        /// <summary>
        /// Gets the Torque value.
        /// </summary>
        public override double Torque => this.FlowRequest.Torque;

        /// <summary>
        /// Gets the Velocity value.
        /// </summary>
        public override double Velocity => this.FlowRequest.Velocity;

        /// <summary>
        /// Gets the Displacement value.
        /// </summary>
        public override double Displacement => this.FlowRequest.Displacement;

        /// <summary>
        /// Gets the Normal Force value.
        /// </summary>
        public override double NormalForce => this.FlowRequest.NormalForce;

        /// <summary>
        /// Gets the Gap value.
        /// </summary>
        public override double Gap => this.FlowRequest.Gap;

        /// <summary>
        /// Gets the Upp Heat Sink value.
        /// </summary>
        public override double UppHeatSinkTemperature => this.FlowRequest.UppHeatSinkTemperature;

        /// <summary>
        /// Gets the Lpp Heat Sink value.
        /// </summary>
        public override double LppHeatSinkTemperature => this.FlowRequest.LppHeatSinkTemperature;

        /// <summary>
        /// Gets the Circulator Set value.
        /// </summary>
        public override double CirculatorSetTemperature => this.FlowRequest.CirculatorSetTemperature;

        /// <summary>
        /// Gets the Circulator value.
        /// </summary>
        public override double CirculatorTemperature => this.FlowRequest.CirculatorTemperature;

        /// <summary>
        /// Gets a value indicating whether this instance contains data.
        /// </summary>
        public override bool ContainsData => true;

        /// <summary>
        /// Gets the standard values count.
        /// </summary>
        public override int StandardValuesCount => this.FlowRequest.StandardValuesCount;

        /// <summary>
        /// Gets the number of data points in this instance.
        /// </summary>
        public override int Count => this.FlowRequest.Count;

        /// <summary>
        /// Gets the data flags.
        /// </summary>
        public override DataConfigureSettings DataFlags => this.FlowRequest.DataFlags;

        /// <summary>
        /// Gets or sets the flow request.
        /// </summary>
        protected FlowRequest FlowRequest { get; set; }

        /// <summary>
        /// Returns the value of the TAMatrix==FILEMATRIX requested index for the specified
        /// data and zone types
        /// </summary>
        /// <remarks>
        /// This method is here for the purpose of decoupling data handling methods
        /// for completely different data requests and wrapper types.
        /// Simply put, this will allow us to implement the data manipulation functions
        /// in "RoutineRequest" and not duplicate them in other classes.
        /// </remarks>
        /// <param name="index">Index into the data.</param>
        /// <returns>The double value of the data.</returns>
        public override double GetValue(int index)
        {
            // Indexing is passed to the request, so its GetValue override decides the range and
            // the meaning of the index.
            return this.FlowRequest.GetValue(index);
        }
    }
}
