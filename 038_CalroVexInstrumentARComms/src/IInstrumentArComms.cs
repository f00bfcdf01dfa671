namespace CalroVex.InstrumentARComms
{
    /// <summary>This interface encapsulates the Public features that Engine and UI can ask of the Ar Comms</summary>
    public interface IInstrumentArComms
    {
        #region Properties

        /// <summary>Gets comms.  Mostly used for dependent instrument interfaces.</summary>
        IArComms Comms { get; }

        #endregion

        #region Methods

        #region INTERFACE TO COMMS MANAGER

        /// <summary>Send any command and get the response.</summary>
        /// <param name="command">Query the instrument to provide a value.</param>
        /// <param name="flags">Send strategy.</param>
        /// <returns>Error if any.</returns>
        ActualCommsError SendCommsRequest(string command, CommsRequestFlags flags);

        /// <summary>Request a parameter value from the instrument.</summary>
        /// <param name="parameterNumber">The parameter constant.</param>
        /// <param name="flags">Send strategy.</param>
        /// <param name="value">Current value from instrument.</param>
        /// <returns>Error if any.</returns>
        ActualCommsError ReadPrmValue(ParameterConstant parameterNumber, CommsRequestFlags flags, out double value);

        /// <summary>Request the value of a configuration parameter from the instrument.</summary>
        /// <param name="parameterNumber">The configuration parameter number.</param>
        /// <param name="flags">Send strategy.</param>
        /// <param name="value">The actual current value.</param>
        /// <returns>Error if any.</returns>
        ActualCommsError ReadCnfValue(ConfigurationParameterConstant parameterNumber, CommsRequestFlags flags, out int value);

        /// <summary>Send a new Value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.</summary>
        /// <param name="command">The gain command name.  A parameter number will be appended after space.</param>
        /// <param name="value">The new value.</param>
        /// <param name="flags">Send strategy.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewValue(string command, double value, CommsRequestFlags flags);

        /// <summary>Send a new Value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.
        /// </summary>
        /// <param name="command">The command without the current value.</param>
        /// <param name="value">The new value.</param>
        /// <param name="flags">Send strategy.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewValue(string command, int value, CommsRequestFlags flags);

        /// <summary>Send a new parameter value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.</summary>
        /// <param name="parameterNumber">The parameter constant.</param>
        /// <param name="value">New value to send.</param>
        /// <param name="flags">Send strategy.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewPrmValue(ParameterConstant parameterNumber, double value, CommsRequestFlags flags);

        /// <summary>Send a new Value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.</summary>
        /// <param name="parameterNumber">The parameter number.</param>
        /// <param name="value">The new value.</param>
        /// <param name="flags">Send strategy.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewCnfValue(ConfigurationParameterConstant parameterNumber, int value, CommsRequestFlags flags);

        #endregion

        #endregion
    }
}
