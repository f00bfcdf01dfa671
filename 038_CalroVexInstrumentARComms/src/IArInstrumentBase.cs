using System;
using System.ComponentModel;

namespace CalroVex.InstrumentARComms
{
    /// <summary>
    /// Encapsulates an Ar instrument interactions.
    /// </summary>
    public interface IArInstrumentBase
    {
        /// <summary>Gets a value indicating whether the startup has completed.</summary>
        bool AfterStartup { get; }

        /// <summary>Gets the comms object to use to send.</summary>
        IArComms Comms { get; }

        /// <summary>Gets the instrument type.</summary>
        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType InstrumentType { get; }

        /// <summary>Do what might have been... AfterConnect.</summary>
        /// <param name="connectionType">Connection Type.</param>
        void AfterInstrumentConnect(ConnectionTypes connectionType);

        /// <summary>Tasks to perform before the Comms Connect.</summary>
        /// <param name="connectionType">Connection Type.</param>
        void BeforeInstrumentConnect(ConnectionTypes connectionType);

        /// <summary>Determine if conditions are right for proceeding.</summary>
        /// <param name="connectionType">Connection Type.</param>
        /// <returns>Requested action.</returns>
        ActualCommsError CheckAccessAllowed(ConnectionTypes connectionType);

        /// <summary>
        /// Clear the error state.  
        /// </summary>
        void ClearErrorState();

        /// <summary>Takes the text from a failed ACK reply and tries to determine from it an appropriate comms error.
        /// </summary>
        /// <param name="errorText">The reply to the ACK to the instrument.</param>
        /// <returns>An Instrument Comms error.</returns>
        CommsError FindCommsError(string errorText);

        /// <summary>Last step towards initializing the instrument.</summary>
        /// <param name="connectionType">Connection Type.</param>
        /// <returns>This gets the state of the instrument state.</returns>
        ActualCommsError FinishInitializeInstrument(ConnectionTypes connectionType);

        /// <summary>Gets the correctly formed CommsRequest to send a new configuration value.</summary>
        /// <param name="parameterNumber">The configuration parameter number.</param>
        /// <param name="value">The new value (replace actual if not <see cref="CommsRequestFlags.Immediate"/>.</param>
        /// <param name="flags">The flags used to control send behavior.</param>
        /// <returns>An object ready to send to the instrument.</returns>
        CommsRequest GetSendNewCnfValueRequest(ConfigurationParameterConstant parameterNumber, int value, CommsRequestFlags flags);

        /// <summary>Check the instrument type...
        /// Try to figure out if instrument type is one we will talk to.</summary>
        /// <remarks>Does not imply connection.</remarks>
        /// <param name="type">Instrument type.</param>
        /// <returns>True if we have an instrument of the right type.</returns>
        bool MatchingInstrumentType(string type);

        /// <summary>This gets called to do deferred notifications after Connect.
        /// For now, just connect the state of the instrument...
        /// so that the display can respond properly.</summary>
        void PostDeferredNotifications();

        /// <summary>Get the password from the operator.</summary>
        /// <returns>Empty if the user aborted, or non-blank otherwise.</returns>
        string PromptInstrumentPassword();

        /// <summary>Request the value of a configuration parameter from the instrument.</summary>
        /// <param name="parameterNumber">The configuration parameter number.</param>
        /// <param name="flags">Strategy to send request.</param>
        /// <param name="value">The actual current value.</param>
        /// <returns>Error if any.</returns>
        ActualCommsError ReadCnfValue(ConfigurationParameterConstant parameterNumber, CommsRequestFlags flags, out int value);

        /// <summary>Request a flash value from the instrument.
        /// Note the current as opposed to onboard constant is always the "first" parameter.
        /// The input <c>parameterNumber</c> is a zero-based index number.</summary>
        /// <param name="parameterNumber">Zero-based index to specific flash parameter.</param>
        /// <param name="flags">Strategy to send request.</param>
        /// <param name="value">Actual current value.</param>
        /// <returns>Error if any.</returns>
        ActualCommsError ReadFlashValue(int parameterNumber, CommsRequestFlags flags, out double value);

        /// <summary>Send a parametered read command.</summary>
        /// <param name="command">Command to send.</param>
        /// <param name="parameterNumber">Parameter number.</param>
        /// <param name="flags">Strategy to send request.</param>
        /// <param name="value">Actual current value.</param>
        /// <returns>Error if any.</returns>
        ActualCommsError ReadParameteredValue(string command, int parameterNumber, CommsRequestFlags flags, out double value);

        /// <summary>Request a parameter value from the instrument.</summary>
        /// <param name="parameterNumber">The parameter constant.</param>
        /// <param name="flags">Strategy to send request.</param>
        /// <param name="value">Current value from instrument.</param>
        /// <returns>Error if any.</returns>
        ActualCommsError ReadPrmValue(ParameterConstant parameterNumber, CommsRequestFlags flags, out double value);

        /// <summary>Send any command and get the response.</summary>
        /// <param name="command">Query the instrument to provide a value.</param>
        /// <param name="flags">Strategy to send request.</param>
        /// <returns>Error if any.</returns>
        ActualCommsError SendCommsRequest([Localizable(false)] string command, CommsRequestFlags flags);

        /// <summary>Send a new Value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.
        /// </summary>
        /// <param name="parameterNumber">The parameter number.</param>
        /// <param name="value">The new value.</param>
        /// <param name="flags">Flags to control the send.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewCnfValue(ConfigurationParameterConstant parameterNumber, int value, CommsRequestFlags flags);

        /// <summary>Send a new flash value to the instrument.
        /// Note the current as opposed to onboard constant is always the "first" parameter.
        /// The input <c>parameterNumber</c> is a zero-based index number.
        /// The GainValue will send the command with the value and wait for ACK.</summary>
        /// <param name="parameterNumber">Zero-based index to specific parameter.</param>
        /// <param name="value">The new value.</param>
        /// <param name="flags">Flags to control the send.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewFlashValue(int parameterNumber, double value, CommsRequestFlags flags);

        /// <summary>Send a new parameter value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.</summary>
        /// <param name="parameterNumber">The parameter constant.</param>
        /// <param name="value">New value to send.</param>
        /// <param name="flags">Strategy to send request.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewPrmValue(ParameterConstant parameterNumber, double value, CommsRequestFlags flags);

        /// <summary>Send a new Value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.
        /// </summary>
        /// <param name="command">The gain command name.  A parameter number will be appended after space.</param>
        /// <param name="value">The new value.</param>
        /// <param name="flags">Flags to control the send.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewValue([Localizable(false)] string command, double value, CommsRequestFlags flags);

        /// <summary>Send a new Value to the instrument.
        /// The GainValue will send the command with the value and wait for ACK.</summary>
        /// <param name="command">The command without the current value.</param>
        /// <param name="value">The new value.</param>
        /// <param name="flags">Flags to control the send.</param>
        /// <returns>Effective current value from instrument if available or else the requested value.</returns>
        ActualCommsError SendNewValue([Localizable(false)] string command, int value, CommsRequestFlags flags);

        //--------------------

        /// <summary>Sets the error state.
        /// This blocks all usage of comms except to check for "access
        /// allowed to repair instrument.</summary>
        /// <param name="commsError">A comm error to display.</param>
        void SetErrorState(CommsError commsError);

        /// <summary>
        /// Update the overall instrument state.
        /// </summary>
        void UpdateInstrumentState();
    }
}
