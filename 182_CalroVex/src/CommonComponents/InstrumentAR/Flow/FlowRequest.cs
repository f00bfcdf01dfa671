using System.ComponentModel;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// A class that handles flow ramp request parsing.
    /// </summary>
    internal abstract class FlowRequest : CommsRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlowRequest"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="requestFlags">The request flags.</param>
        /// <param name="instrument">The instrument.</param>
        protected FlowRequest([Localizable(false)] string command, CommsRequestFlags requestFlags, ArInstrument instrument)
            : base(command, requestFlags, instrument)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="FlowRequest"/> class from being created.
        /// </summary>
        protected FlowRequest()
        {
        }

        /// <summary>
        /// Gets the time value of the most recent transient data.
        /// </summary>
        /// <value>The time value of the most recent transient data.</value>
        public double Time { get; protected set; }

        /// <summary>
        /// Gets the temperature value of the most recent transient data.
        /// </summary>
        /// <value>The temperature value of the most recent transient data.</value>
        public double Temperature { get; protected set; }

        /// <summary>
        /// Gets the torque value of the most recent transient data.
        /// </summary>
        /// <value>The torque value of the most recent transient data.</value>
        public double Torque { get; protected set; }

        /// <summary>
        /// Gets the velocity value of the most recent transient data.
        /// </summary>
        /// <value>The velocity value of the most recent transient data.</value>
        public double Velocity { get; protected set; }

        /// <summary>
        /// Gets the displacement value of the most recent transient data.
        /// </summary>
        /// <value>The displacement value of the most recent transient data.</value>
        public double Displacement { get; protected set; }

        /// <summary>
        /// Gets the normal force value of the most recent transient data.
        /// </summary>
        /// <value>The normal force value of the most recent transient data.</value>
        public double NormalForce { get; protected set; }

        /// <summary>
        /// Gets the gap value of the most recent transient data.
        /// </summary>
        /// <value>The gap value of the most recent transient data.</value>
        public double Gap { get; protected set; }

        /// <summary>
        /// Gets the upp heat sink temperature.
        /// </summary>
        public double UppHeatSinkTemperature { get; protected set; }

        /// <summary>
        /// Gets the lpp heat sink temperature.
        /// </summary>
        public double LppHeatSinkTemperature { get; protected set; }

        /// <summary>
        /// Gets the circulator set temperature.
        /// </summary>
        public double CirculatorSetTemperature { get; protected set; }

        /// <summary>
        /// Gets the circulator temperature.
        /// </summary>
        public double CirculatorTemperature { get; protected set; }

        /// <summary>
        /// Gets or sets the number of standard values in this instance.
        /// </summary>
        public int StandardValuesCount { get; set; }

        /// <summary>
        /// Gets the count of data points returned in this instance.
        /// </summary>
        public virtual int Count => 0;

        /// <summary>
        /// Gets or sets the data config flags.
        /// </summary>
        public DataConfigureSettings DataFlags { get; set; }

        /// <summary>
        /// Retrieves the value of the step's termination parameter from the
        /// <paramref name="variableId"/> referenced.
        /// </summary>
        /// <param name="variableId">Supplies the guid of the variable to check for termination.</param>
        /// <returns>The value for the variable.</returns>
        public double GetStepTerminationValueToTest(System.Guid variableId)
        {
            // NaN is returned for any variable without a matching reading, so a caller comparing
            // it with a limit never sees the limit reached.
            double result = double.NaN;
            if (variableId == VariableConstants.Gap)
            {
                result = this.Gap;
            }
            else if (variableId == VariableConstants.Temperature)
            {
                result = this.Temperature;
            }
            else if (variableId == VariableConstants.Torque ||
                variableId == VariableConstants.OscillatoryTorque)
            {
                // Oscillatory torque and displacement map to the same readings as the steady ones.
                result = this.Torque;
            }
            else if (variableId == VariableConstants.Displacement ||
                variableId == VariableConstants.OscillatoryDisplacement)
            {
                result = this.Displacement;
            }
            else if (variableId == VariableConstants.Velocity)
            {
                result = this.Velocity;
            }
            else if (variableId == VariableConstants.NormalForce)
            {
                result = this.NormalForce;
            }
            else if (variableId == VariableConstants.TimeSeconds)
            {
                result = this.Time;
            }
            else
            {
                // Ignore
            }
            return result;
        }

        /// <summary>
        /// Returns the value of the requested index for the specified data and zone types
        /// </summary>
        /// <remarks>
        /// This method is here for the purpose of decoupling data handling methods
        /// for completely different data requests and wrapper types.
        /// Simply put, this will allow us to implement the data manipulation functions
        /// in "RoutineRequest" and not duplicate them in other classes.
        /// </remarks>
        /// <param name="index">Index into the data.</param>
        /// <returns>The double value of the data.</returns>
        public virtual double GetValue(int index)
        {
            // The base class holds no indexed data, so it always returns 0.0, and Count likewise
            // is 0.
            return 0.0;
        }
    }
}
