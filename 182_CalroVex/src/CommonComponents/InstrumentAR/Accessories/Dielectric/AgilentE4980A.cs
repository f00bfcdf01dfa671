namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using CalroVex.InstrumentARComms;
    using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;
    using CalroVex.Utils;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;

    /// <summary>
    /// The encapsulation of the Agilent E4980-A LCR meter device.
    /// </summary>
    public class AgilentE4980A : IAgilentLcrMeter, ILcrMeter
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric.AgilentE4980A"/> class.
        /// </summary>
        /// <param name="deviceInformation">The device information for the required device to connect.</param>
        public AgilentE4980A(UsbDeviceInformation deviceInformation)
        {
            // Errors from connecting are not thrown; callers read ConnectionError after
            // construction.
            this.Connect(deviceInformation);
        }
        #endregion // Constructors

        #region Properties
        /// <summary>
        /// Gets the connect to the communications error.
        /// </summary>
        /// <value>
        /// The connect error.
        /// </value>
        public ActualCommsError ConnectionError
        {
            // This is set only by Connect; NoError or a connection failure from the last attempt.
            get;
            private set;
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Gets or sets the meter.
        /// </summary>
        private AgE4980 Meter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this AgilentE4980A instance is controlling the meter.
        /// </summary>
        /// <value>
        ///   <c>true</c> if controlling meter; otherwise, <c>false</c>.
        /// </value>
        private bool ControllingMeter { get; set; }

        /// <summary>
        /// Gets or sets the last impedance type sent to the meter.
        /// </summary>
        /// <value>
        /// The last type (Cpd etc).
        /// </value>
        private string LastImpedanceType { get; set; }
        #endregion

        #region IAgilentLcrMeter + ILcrMeter methods
        /// <summary>
        /// Initialize and connect to the meter.
        /// </summary>
        /// <param name="deviceInformation">The device information.</param>
        public void Connect(UsbDeviceInformation deviceInformation)
        {
            // Clean up before making the connection.
            this.Disconnect(false);

            // Make the USB connection to use.
            string usbResource = string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "USB0::0x{0:X}::0x{1:X}::{2}::0::INSTR",
                deviceInformation.VendorId,
                deviceInformation.ProductId,
                deviceInformation.SerialNumber);

            // Only FileNotFoundException and CommunicationException are mapped to ConnectionError
            // here; any other exception from creating the session or from setup reaches the
            // caller, including the constructor's caller.
            try
            {
                // Create the meter object but do not perform any commands yet.
                this.Meter =
                    new AgE4980(usbResource);

                // Setup runs as soon as the session object exists; a failed setup step is stored
                // in ConnectionError rather than thrown, so the constructor still completes.
                this.ConnectionError = this.OnMeterConnected();
            }
            catch (FileNotFoundException ex)
            {
                // This exception handler invoked from initialization path so we
                // do handle the error right away.
                this.ConnectionError = new ActualCommsError(
                    (ushort)35024,
                    string.Format(CommonComponents.InstrumentAR.Properties.Resources.DielectricBridgeFailConnect, ex.Message.Clone()),
                    string.Empty);
            }
            catch (CommunicationException ex)
            {
                // This exception handler invoked from initialization path so we
                // do handle the error right away.
                this.ConnectionError = new ActualCommsError(
                    (ushort)35024,
                    string.Format(CommonComponents.InstrumentAR.Properties.Resources.DielectricBridgeFailConnect, ex.Message.Clone()),
                    string.Empty);
            }

            return;
        }

        /// <summary>
        /// Releases the meter, optionally shutting the device down first.
        /// </summary>
        /// <param name="closeDown">If set to <c>true</c> the meter device is shut down before release.</param>
        public void Disconnect(bool closeDown)
        {
            // Make sure the communications are closed before releasing the session.
            if (Meter != null)
            {
                // The meter is shut down only when asked; Connect calls this with false, so
                // reconnecting releases the old session without changing the device settings.
                if (closeDown)
                {
                    //  Shut down the LCR meter device.
                    DisconnectMeter();
                }

                // Release the meter.
                IDisposable toDispose =
                    this.Meter as IDisposable;
                // The session is disposed only when its type implements IDisposable.
                if (toDispose != null)
                {
                    toDispose.Dispose();
                }

                //  Delete for garbage collection.
                this.Meter = null;
            }
        }

        #endregion IAgilentLcrMeter + ILcrMeter methods

        #region IAgilentLcrMeter methods
        /// <summary>
        /// Access the underlying device to start controlling it. Do not init it.
        /// Sets command batching and makes the display show controlling text.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError StartControl()
        {
            return this.OnStartControlMeter();
        }

        /// <summary>
        /// Ends the control.
        /// Restores the display and sets the output back to its off state.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError EndControl()
        {
            return this.OnEndControlMeter();
        }

        /// <summary>
        /// Gets the value of the short commands.
        /// </summary>
        /// <param name="enabled">true if short commands are on.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError GetShortCommands(out bool enabled)
        {
            // The out value is set first so that it holds false on every failure path.
            enabled = false;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("UseShortFormKeywords.Get");
            }

            try
            {
                enabled = this.Meter.Transport.UseShortFormKeywords.Get();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "UseShortFormKeywords.Get");
            }
        }

        /// <summary>
        /// Specify if short commands are to be used.
        /// </summary>
        /// <param name="enabled">true to enable short commands.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetShortCommands(bool enabled)
        {
            string commandString = "UseShortFormKeywords.Set " + enabled.ToString();

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError(commandString);
            }

            try
            {
                this.Meter.Transport.UseShortFormKeywords.Set(enabled);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Gets the value indicating that the keywords are to be omitted.
        /// </summary>
        /// <param name="enabled">true if default keywords are omitted.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError GetOmitDefaultKeywords(out bool enabled)
        {
            enabled = false;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("OmitDefaultKeywords.Get");
            }

            try
            {
                enabled = this.Meter.Transport.OmitDefaultKeywords.Get();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "OmitDefaultKeywords.Get");
            }
        }

        /// <summary>
        /// Omits the default keywords.
        /// <para>
        /// This may be important since there are two SCPI commands for E4980A, namely "AMPLitude" and
        /// "AMPlitude" respectively that perform the exact same function. Thus, shortening of the
        /// command is prohibited and unit driver needs to omit the default keywords from the command
        /// chain.
        /// </para>
        /// </summary>
        /// <param name="enabled">true to omit the default keywords.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetOmitDefaultKeywords(bool enabled)
        {
            string commandString = "OmitDefaultKeywords.Set " + enabled.ToString();

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError(commandString);
            }

            try
            {
                this.Meter.Transport.OmitDefaultKeywords.Set(enabled);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Enables or disables the automatic level control.
        /// <para>
        /// ALC function, when set ON, stabilizes the oscillator output level. ALC generally
        /// considered unnecessary if the measurement point affords a high level of immunity against
        /// external disturbances. ALC function supplies additional stability when the DUT
        /// characteristics or external disturbances would otherwise cause the oscillator output
        /// level to fluctuate.
        /// </para>
        /// </summary>
        /// <param name="enable">true to enable.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError AutomaticLevelControl(bool enable)
        {
            string commandString = "AMPL.ALC " + enable.ToString();

            // Check for null meter.
            if (this.Meter == null)
            {
                // For this and several other commands the null-meter error names only the command,
                // while a comms error includes the argument as well.
                return MakeNullMeterCommsError("AMPL.ALC");
            }

            try
            {
                this.Meter.SCPI.AMPLitude.ALC.Command(enable);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Displays the text. The wording is replaced on scroll.
        /// </summary>
        /// <param name="text">The text to display.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError DisplayText(string text)
        {
            string commandString = "DISP.LINE " + text;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("DISP.LINE");
            }

            try
            {
                this.Meter.SCPI.DISPlay.LINE.Command(text);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Reset the meter.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError Reset()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("RST");
            }

            try
            {
                this.Meter.SCPI.RST.Command();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "RST");
            }
        }

        /// <summary>
        /// Presets the meter system settings.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SystemPreset()
        {
            int currentTimeout = -1;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("SYST:PRES");
            }

            try
            {
                currentTimeout = this.Meter.Transport.DefaultTimeout.Get();
                // A system preset can outlast the normal transport timeout, so it is raised to
                // 50000 ms and the previous value is put back in the finally block.
                this.Meter.Transport.DefaultTimeout.Set(50000);

                this.Meter.SCPI.SYSTem.PRESet.Command();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "SYST:PRES");
            }
            finally
            {
                // A value of -1 means the original timeout was never read, so there is nothing to
                // restore.
                if (this.Meter != null && currentTimeout > 0)
                {
                    this.Meter.Transport.DefaultTimeout.Set(currentTimeout);
                }
            }
        }

        /// <summary>
        /// Replies with the identity of the meter (if Connected).
        /// IDN?
        /// </summary>
        /// <param name="identifier">The meter identifier.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError Identify(out string identifier)
        {
            identifier = string.Empty;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("IDN?");
            }

            try
            {
                this.Meter.SCPI.IDN.Query(out identifier);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "IDN?");
            }
        }

        /// <summary>
        /// Gets the current measurement frequency in Hertz.
        /// </summary>
        /// <param name="frequency">The measurement frequency.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError GetFrequency(out double frequency)
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                // The frequency is NaN whenever no value was read, so callers can check it
                // together with the returned error.
                frequency = double.NaN;
                return MakeNullMeterCommsError("FREQ?");
            }

            try
            {
                this.Meter.SCPI.FREQuency.CW.Query(out frequency);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                frequency = double.NaN;
                return MakeCommsError(ex, "FREQ?");
            }
        }

        /// <summary>
        /// Set the measurement frequency in Hertz.
        /// </summary>
        /// <param name="frequency">The frequency in Hz.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetFrequency(double frequency)
        {
            string commandString = "FREQ.CW " + CommsRequest.FormatValueForComms(frequency);

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("FREQ.CW");
            }

            try
            {
                this.Meter.SCPI.FREQuency.CW.Command(frequency);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Sets the voltage of the output signal.
        /// </summary>
        /// <param name="voltage">The voltage.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetVoltage(double voltage)
        {
            string commandString = "VOLT.LEV " + CommsRequest.FormatValueForComms(voltage);

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("VOLT.LEV");
            }

            try
            {
                this.Meter.SCPI.VOLTage.LEVel.Command(voltage);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Set the equivalent circuit to use by the meter hardware.
        /// In reality that is the impedance parameter type; which is CPD or CSD.
        /// </summary>
        /// <param name="isParallel">
        /// If set to <c>true</c> the circuit is Cp(Rp). If
        /// set to <c>false</c> the circuit is Cs(Rs).
        /// </param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetEquivalentCircuit(bool isParallel)
        {
            // Parallel maps to CPD (Cp with D) and series to CSD (Cs with D); both give
            // capacitance and dissipation factor.
            string type = isParallel ? "CPD" : "CSD";
            return this.SetImpedanceParameterType(type);
        }

        /// <summary>
        /// Sets the impedance parameter type.
        /// </summary>
        /// <param name="type">The type (defines capacitance equation and circuit.
        /// Choose from "CPD", "CPQ", "CPRP", "CSD", "CSQ","CSRS", "LPQ", "LPRP", "LSQ", "LSRS",
        /// "RX" and "ZTD".</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetImpedanceParameterType(string type)
        {
            string commandString = "FUNC.IMP.TYPE " + type;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("FUNC.IMP.TYPE");
            }

            try
            {
                this.Meter.SCPI.FUNCtion.IMPedance.TYPE.Command(type);
                // The type is recorded only after the meter accepted the command, so
                // SetImpedanceDefaultIfChanged compares against the last type actually sent.
                this.LastImpedanceType = type;
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Set the impedance type to the default if it has changed since control started.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetImpedanceDefaultIfChanged()
        {
            // The comparison ignores case and uses the invariant culture; a null or empty last
            // type, as before any type was set, also forces CPD to be sent.
            if (string.IsNullOrEmpty(this.LastImpedanceType) ||
                string.Compare("CPD", this.LastImpedanceType, true, System.Globalization.CultureInfo.InvariantCulture) != 0)
            {
                return this.SetImpedanceParameterType("CPD");
            }

            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Get the command batch behavior.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError GetCommandBatching(out AgilentBatchCommandType type)
        {
            type = AgilentBatchCommandType.None;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("Transport.CommandBatching.Get");
            }

            try
            {
                string txt = this.Meter.Transport.CommandBatching.Get();
                // Parsing ignores case; a reply that names no enum member gives an invalid value
                // error, and the out value is then whatever TryParse left.
                if (Enum.TryParse<AgilentBatchCommandType>(txt, true, out type) == true)
                {
                    return ActualCommsError.NoError;
                }
                else
                {
                    return MakeInvalidValueCommsError("Transport.CommandBatching.Get", txt);
                }
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "Transport.CommandBatching.Get");
            }
        }

        /// <summary>
        /// Selects buffering of multiple SCPI command strings to decrease command overheads.
        /// </summary>
        /// <param name="type">The command batch type.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetCommandBatching(AgilentBatchCommandType type)
        {
            string commandString = "Transport.CommandBatching.Set " + type.ToString();

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("Transport.CommandBatching.Set");
            }

            try
            {
                this.Meter.Transport.CommandBatching.Set(type.ToString());
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Sends the batched commands.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SendBatchedCommands()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("Transport.SendBatchedCommands");
            }

            try
            {
                this.Meter.Transport.SendBatchedCommands.Invoke();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "Transport.SendBatchedCommands");
            }
        }

        /// <summary>
        /// Gets the error query behavior.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError GetErrorQueryBehavior(out AgilentErrorQueryBehaviorType type)
        {
            type = AgilentErrorQueryBehaviorType.None;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("Transport.ErrorQueryBehavior.Get");
            }

            try
            {
                string txt = this.Meter.Transport.ErrorQueryBehavior.Get();
                // A reply that names no enum member gives an invalid value error, not a thrown
                // exception.
                if (Enum.TryParse<AgilentErrorQueryBehaviorType>(txt, true, out type) == true)
                {
                    return ActualCommsError.NoError;
                }
                else
                {
                    return MakeInvalidValueCommsError("Transport.ErrorQueryBehavior.Get", txt);
                }
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "Transport.ErrorQueryBehavior.Get");
            }
        }

        /// <summary>
        /// Sets the error query behavior.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetErrorQueryBehavior(AgilentErrorQueryBehaviorType type)
        {
            string commandString = "Transport.ErrorQueryBehavior.Set " + type.ToString();
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("Transport.ErrorQueryBehavior.Set");
            }

            try
            {
                this.Meter.Transport.ErrorQueryBehavior.Set(type.ToString());
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Aborts the command.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError AbortCommand()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("ABORT");
            }

            try
            {
                this.Meter.SCPI.ABORt.Command();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "ABORT");
            }
        }

        /// <summary>
        /// Initiates the trigger system immediately.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError InitiateImmediate()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("INIT.IMM");
            }

            try
            {
                this.Meter.SCPI.INITiate.IMMediate.Command();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "INIT.IMM");
            }
        }

        /// <summary>
        /// Triggers immediately.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError TriggerImmediate()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("TRIG.IMM");
            }

            try
            {
                this.Meter.SCPI.TRIGger.IMMediate.Command();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "TRIG.IMM");
            }
        }

        /// <summary>
        /// Triggers from internal.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError TriggerSourceInternal()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("TRIG.SOUR INT");
            }

            try
            {
                this.Meter.SCPI.TRIGger.SOURce.Command("INTernal");
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "TRIG.SOUR INT");
            }
        }

        /// <summary>
        /// Triggers from a bus command.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError TriggerSourceBus()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("TRIG.SOUR BUS");
            }

            try
            {
                this.Meter.SCPI.TRIGger.SOURce.Command("BUS");
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "TRIG.SOUR BUS");
            }
        }

        /// <summary>
        /// Formats the data ascii.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError FormatDataAscii()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("FORM.DATA.ASC");
            }

            try
            {
                this.Meter.SCPI.FORMat.DATA.Command("ASCii", null);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "FORM.DATA.ASC");
            }
        }

        /// <summary>
        /// Fetches the fetch impedance. Called by measuring loop while controlling.
        /// </summary>
        /// <param name="capacitance">The capacitance.</param>
        /// <param name="dissipationFactor">The dissipation factor.</param>
        /// <param name="state">The status value.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError FetchImpedance(out double capacitance, out double dissipationFactor, out double state)
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                capacitance = double.NaN;
                dissipationFactor = double.NaN;
                state = double.NaN;
                return MakeNullMeterCommsError("FETC.IMP.FORM");
            }

            try
            {
                double[] result;
                // A CommandExpertException during the query is turned into an error with all three
                // outputs set to NaN.
                this.Meter.SCPI.FETCh.IMPedance.FORMatted.QueryAsciiReal(out result);

                // The formatted fetch is expected to return capacitance, dissipation factor and
                // status in that order; fewer than three values gives a data read error with all
                // outputs set to NaN.
                if (result == null || result.Length < 3)
                {
                    capacitance = double.NaN;
                    dissipationFactor = double.NaN;
                    state = double.NaN;
                    return new ActualCommsError(
                        (ushort)ActualCommsError.ErrorNumbers.DielectricError,
                        CommonComponents.InstrumentAR.Properties.Resources.DielectricBridgeDataReadError,
                        "FETC.IMP.FORM");
                }

                // Any values after the third are ignored.
                capacitance = result[0];
                dissipationFactor = result[1];
                state = result[2];

                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                capacitance = double.NaN;
                dissipationFactor = double.NaN;
                state = double.NaN;
                return MakeCommsError(ex, "FETC.IMP.FORM");
            }
        }

        /// <summary>
        /// Sets the aperture - short, long medium.
        /// </summary>
        /// <param name="averageMode">The average mode.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetAperture(DielectricAverageMode averageMode)
        {
            string text;
            switch (averageMode)
            {
                case DielectricAverageMode.Fast:
                    text = "SHORT";
                    break;

                case DielectricAverageMode.Slow:
                    text = "LONG";
                    break;

                // Every mode other than Fast and Slow, including values outside the enum, selects
                // the medium aperture.
                default:
                    text = "MED";
                    break;
            }

            string commandString = "APER " + text;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("APER");
            }

            try
            {
                this.Meter.SCPI.APERture.Command(text, null);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "APER");
            }
        }

        /// <summary>
        /// Sets the correction length.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetCorrectionLength(double length)
        {
            // The command text uses the current culture's number format and is used only in error
            // text; the value sent to the meter is the double itself.
            string commandString = "CORR.LENG " + length.ToString();

            // Check for null meter.
            if (this.Meter == null)
            {
                // Here the null-meter error text includes the argument.
                return MakeNullMeterCommsError(commandString);
            }

            try
            {
                this.Meter.SCPI.CORRection.LENGth.Command(length);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Sets the performing of open correction.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> the correction is enabled.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetCorrectionOpenState(bool enabled)
        {
            string commandString = "CORR.OPEN.STAT " + enabled.ToString();

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError(commandString);
            }

            try
            {
               // Only the state is set here; the correction data itself comes from
               // CorrectionOpenExecute.
               this.Meter.SCPI.CORRection.OPEN.STATe.Command(enabled);

                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Performs the openness correction.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError CorrectionOpenExecute()
        {
            int currentTimeout = -1;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("CORR.OPEN.EXEC");
            }

            try
            {
                currentTimeout = this.Meter.Transport.DefaultTimeout.Get();
                // Open correction can run far longer than a normal command, so the transport
                // timeout is raised to 120000 ms for this call only and restored in the finally
                // block.
                this.Meter.Transport.DefaultTimeout.Set(120000);

                this.Meter.SCPI.CORRection.OPEN.EXECute.Command();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "CORR.OPEN.EXEC");
            }
            finally
            {
                // The timeout is restored only when the Get succeeded and gave a positive value;
                // if the Get threw, currentTimeout is still -1 and the raised value is never set,
                // so nothing needs undoing.
                if (this.Meter != null && currentTimeout > 0)
                {
                    this.Meter.Transport.DefaultTimeout.Set(currentTimeout);
                }
            }
        }

        /// <summary>
        /// Sets the performing of short correction.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> the correction is enabled.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError SetCorrectionShortState(bool enabled)
        {
            string commandString = "CORR.SHOR.STAT " + enabled.ToString();

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError(commandString);
            }

            try
            {
                this.Meter.SCPI.CORRection.SHORt.STATe.Command(enabled);

                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Performs the short correction.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError CorrectionShortExecute()
        {
            int currentTimeout = -1;

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("CORR.SHOR.EXEC");
            }

            try
            {
                currentTimeout = this.Meter.Transport.DefaultTimeout.Get();
                // Short correction is given the same 120000 ms allowance as open correction, and
                // the prior timeout is put back afterwards.
                this.Meter.Transport.DefaultTimeout.Set(120000);

                this.Meter.SCPI.CORRection.SHORt.EXECute.Command();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "CORR.SHOR.EXEC");
            }
            finally
            {
                if (this.Meter != null && currentTimeout > 0)
                {
                    this.Meter.Transport.DefaultTimeout.Set(currentTimeout);
                }
            }
        }

        /// <summary>
        /// Clears the display.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError ClearDisplay()
        {
            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError("DISP.CCL");
            }

            try
            {
                this.Meter.SCPI.DISPlay.CCLear.Command();
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, "DISP.CCL");
            }
        }

        /// <summary>
        /// Sets the front panel of the LCR meter to unlocked (false) or locked (true).
        /// When locked the keyboard cannot send but the remote interface is still in a position to send commands.
        /// </summary>
        /// <param name="enabled">If set to <c>true</c> keyboard is locked. If set to <c>false</c> keyboard is unlocked.</param>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError LockKeyboard(bool enabled)
        {
            string commandString = "SYST.KLOC " + enabled.ToString();

            // Check for null meter.
            if (this.Meter == null)
            {
                return MakeNullMeterCommsError(commandString);
            }

            try
            {
                this.Meter.SCPI.SYSTem.KLOCk.Command(enabled);
                return ActualCommsError.NoError;
            }
            catch (CommandExpertException ex)
            {
                return MakeCommsError(ex, commandString);
            }
        }

        /// <summary>
        /// Cancels the open correction.
        /// Same as abort it seems - not a method on the instrument.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError CancelOpenCorrection()
        {
            // Cancelling a correction sends ABORT.
            return this.AbortCommand();
        }

        /// <summary>
        /// Cancels the short correction.
        /// Same as abort it seems - not a method on the instrument.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success if there is no error code.
        /// </returns>
        public ActualCommsError CancelShortCorrection()
        {
            return this.AbortCommand();
        }

        #endregion // IAgilentLcrMeter methods

        #region Private methods

        /// <summary>
        /// Makes the comms error.
        /// </summary>
        /// <param name="e">The <see cref="Agilent.CommandExpert.InstrumentAbstraction.CommandExpertException" /> instance containing the event data.</param>
        /// <param name="command">The command.</param>
        /// <returns>Expects non null return.</returns>
        private static ActualCommsError MakeCommsError(CommandExpertException e, string command)
        {
            // e.Message is read before the null-conditional call, so a null e would throw there
            // first.
            System.Diagnostics.Trace.WriteLine("Command (" + command + ") failed - " + e.Message + " - " + e?.ToString());
            return new ActualCommsError(
                (ushort)ActualCommsError.ErrorNumbers.DielectricError,
                string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    CommonComponents.InstrumentAR.Properties.Resources.DielectricBridgeCommsError,
                    e.Message,
                    command),
                command);
        }

        /// <summary>
        /// Makes the null meter comms error.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Expects non null return.</returns>
        private static ActualCommsError MakeNullMeterCommsError(string command)
        {
            // Methods return this error, instead of throwing, when called before a connection or
            // after Disconnect.
            System.Diagnostics.Trace.WriteLine("Command (" + command + ") failed - the meter was null");
            return new ActualCommsError(
                (ushort)ActualCommsError.ErrorNumbers.DielectricError,
                string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    CommonComponents.InstrumentAR.Properties.Resources.DielectricBridgeCommsMeterIsNull,
                    command),
                command);
        }

        /// <summary>
        /// Builds the error for a reply text that could not be parsed, naming the text and the
        /// command.
        /// </summary>
        private static ActualCommsError MakeInvalidValueCommsError(string command, string text)
        {
            System.Diagnostics.Trace.WriteLine("Command (" + command + ") failed - text returned " + text);
            return new ActualCommsError(
                (ushort)ActualCommsError.ErrorNumbers.DielectricError,
                string.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    CommonComponents.InstrumentAR.Properties.Resources.DielectricBridgeCommsInvalidReply,
                    text,
                    command),
                command);
        }

        /// <summary>
        /// Trace line for the command passed.
        /// Smart skips repeated communications to avoid clogging the output window!
        /// Only traces if conditional compilation symbol TRACECOMMANDS is defined.
        /// </summary>
        /// <param name="text">The text.</param>
        [Conditional("TRACECOMMANDS")]
        private static void TraceLine(string text)
        {
            // First check for repeated commands that needn't be traced.

            // If this is the same command repeated and it is one of the life updates then compress it.
            bool printLine = false;
            // The static trace state is shared by all instances and is updated without locking.
            DateTime newTraceTime = DateTime.UtcNow;
            // Only the repeated live fetch is compressed; every other command is always traced.
            if (text == "FETC.IMP.FORM")
            {
                if (AgilentE4980A._lastTraceCommand != "FETC.IMP.FORM")
                {
                    printLine = true;
                }
                else
                {
                    // A last trace time of DateTime.MinValue means nothing has been traced yet, so
                    // the first fetch is always printed.
                    if (AgilentE4980A._lastTraceTime == DateTime.MinValue)
                    {
                        printLine = true;
                    }
                    else
                    {
                        TimeSpan elapsed = DateTime.UtcNow - AgilentE4980A._lastTraceTime;
                        // A repeated fetch is traced again once more than 15 seconds have passed
                        // since the last traced line; in between it is only counted.
                        if (elapsed.TotalSeconds > 15)
                        {
                            // We are repeatedly sending the same command - traffic jam - stop kidding ourselves we will be able
                            // to trace repeated commands because we will have scrolled off just as the problem starts.....
                            printLine = true;
                        }
                    }
                }
            }
            else
            {
                //Check if there is preceeding repeated traffic to report
                if (AgilentE4980A._traceRepeatedCommands > 0)
                {
                    // Before a different command is traced, any repeated fetches not yet reported
                    // are summarised and the count is reset.
                    string message = string.Format(
                        CommonComponents.InstrumentAR.Properties.ExceptionResources.AgilentE4980A_TraceLine_E4980A____0__not_traced__1__times_at__2___3_,
                                              AgilentE4980A._lastTraceCommand,
                                              AgilentE4980A._traceRepeatedCommands,
                                              newTraceTime.ToLongTimeString(),
                                              newTraceTime.Millisecond);

                    string outputString = message + " : " + System.Threading.Thread.CurrentThread.Name;
                    System.Diagnostics.Trace.WriteLine(outputString);
                    AgilentE4980A._traceRepeatedCommands = 0;
                }

                printLine = true;
            }

            // Output this line.
            if (printLine)
            {
                // When the line printed is a periodic fetch, a summary of how many repeats were
                // skipped is written in place of the command.
                if (AgilentE4980A._traceRepeatedCommands > 0)
                {
                    string message = string.Format(
                        CommonComponents.InstrumentAR.Properties.ExceptionResources.AgilentE4980A_TraceLine_E4980A____0___trace_ignored__1__times__at__2___3_,
                        AgilentE4980A._lastTraceCommand,
                        AgilentE4980A._traceRepeatedCommands,
                        newTraceTime.ToLongTimeString(),
                        newTraceTime.Millisecond);

                    string outputString = message + " : " + System.Threading.Thread.CurrentThread.Name;
                    System.Diagnostics.Trace.WriteLine(outputString);
                }
                else
                {
                    string message = string.Format(
                        CommonComponents.InstrumentAR.Properties.ExceptionResources.AgilentE4980A_TraceLine_E4980A____0__at__1___2_,
                        text,
                        newTraceTime.ToLongTimeString(),
                        newTraceTime.Millisecond);

                    string outputString = message + " : " + System.Threading.Thread.CurrentThread.Name;
                    System.Diagnostics.Trace.WriteLine(outputString);
                }

                // Time and command are recorded only when a line is printed, so the 15 second
                // window counts from the last printed trace.
                AgilentE4980A._lastTraceCommand = text;
                AgilentE4980A._lastTraceTime = DateTime.UtcNow;
                AgilentE4980A._traceRepeatedCommands = 0;
            }
            else
            {
                // This is a repeat of the same fetch command - trace every 15 seconds.
                AgilentE4980A._traceRepeatedCommands++;
            }
        }

        /// <summary>
        /// Notifies the specified message.
        /// Only notifies if conditional compilation symbol NOTIFYCOMMANDS is defined.
        /// </summary>
        /// <param name="message">The message.</param>
        [Conditional("NOTIFYCOMMANDS")]
        private static void Notify(string message)
        {
            // This is compiled only when NOTIFYCOMMANDS is defined; otherwise calls to it are
            // removed.
            MainAppNotify.NotifyNoDialog(
                Common.PublicInterfaces.Utils.Enums.NotificationLevel.Message,
                (ushort)39998,
                message,
                null,
                false);
        }

        /// <summary>
        /// Operation to apply on meter telemetry once the meter is connected.
        /// </summary>
        /// <returns>An error if the meter could not be set up.</returns>
        private ActualCommsError OnMeterConnected()
        {
            // Setup is a chain: each step runs only if all earlier steps succeeded, and the first
            // failure is returned.
            ActualCommsError error = this.Reset();
            if (error.IsNoError)
            {
                // After the reset the output level is set to zero, so no signal is applied until a
                // voltage is set on purpose.
                error = this.SetVoltage(0.0);
            }

            if (error.IsNoError)
            {
                error = this.SetShortCommands(true);
            }

            // Omit default keywords to remove the long amplitude command - not permitted because of the
            // two possible amplitude commands in the meter's grammar.
            if (error.IsNoError)
            {
                // The meter's grammar has two amplitude keywords that differ only in their short
                // forms, so default keywords are omitted to keep the amplitude command out of the
                // sent command chain.
                error = this.SetOmitDefaultKeywords(true);
            }

            // Use formatted ASCII data to get capacitance, D factor and status LSB.
            if (error.IsNoError)
            {
                // FetchImpedance reads the reply as ASCII reals, so this format must be in force
                // before any fetch.
                error = this.FormatDataAscii();
            }

            if (error.IsNoError)
            {
                error = this.AutomaticLevelControl(true);
            }

            return error;
        }

        /// <summary>
        /// Operation to perform on the underlying device hardware when we are disconnected.
        /// </summary>
        private void DisconnectMeter()
        {
            if (this.Meter != null)
            {
                // Shutdown steps run in order whatever their results, which are discarded, so each
                // step is still tried when an earlier one fails.
                this.TriggerSourceInternal();
                this.ClearDisplay();
                this.LockKeyboard(false);
                // The display line is emptied last so that no control text stays after release.
                this.DisplayText(string.Empty);
            }
        }

        /// <summary>
        /// Operation to perform on the underlying device hardware when it needs to be prepared for us to start controlling it.
        /// </summary>
        /// <returns>
        /// Returns an ActualCommsError class that indicates success.
        /// </returns>
        private ActualCommsError OnStartControlMeter()
        {
            // Commands are batched while controlling, so a set of commands may not reach the meter
            // until SendBatchedCommands is called or batching is set back to None.
            ActualCommsError error = this.SetCommandBatching(AgilentBatchCommandType.BatchAndReduce);
            if (error.IsNoError)
            {
                // Per-command error queries are turned off while controlling and turned back on in
                // OnEndControlMeter.
                error = this.SetErrorQueryBehavior(AgilentErrorQueryBehaviorType.None);
            }

            if (error.IsNoError)
            {
                // The data format and ALC are sent again in case they were changed since
                // connection.
                error = this.FormatDataAscii();
            }

            if (error.IsNoError)
            {
                error = this.AutomaticLevelControl(true);
            }

            // Use the internal trigger source.
            if (error.IsNoError)
            {
                error = this.TriggerSourceInternal();
            }

            if (error.IsNoError)
            {
                // The control text is shown last, so it appears only when all earlier setup steps
                // succeeded.
                error = this.DisplayText(CommonComponents.InstrumentAR.Properties.Resources.DielectricControlText);
            }

            return error;
        }

        /// <summary>
        /// Operation to perform on the underlying device hardware when it needs to be returned to the normal state.
        /// </summary>
        /// <returns>An error if the meter could not be reset.</returns>
        private ActualCommsError OnEndControlMeter()
        {
            // Put the trigger back in freerunning mode.
            ActualCommsError temp = this.TriggerSourceInternal();
            // The output voltage is set to zero even if restoring the trigger failed, and the
            // first failure found is carried forward; every later step still runs, so the meter is
            // returned as far as possible to its normal state.
            ActualCommsError error = ActualCommsError.UpdateFailReason(this.SetVoltage(0.0), temp);

            // Remove the display text.
            temp = this.DisplayText(string.Empty);
            error = ActualCommsError.UpdateFailReason(temp, error);

            // Send any remaining batched commands and then return to immediate mode.
            temp = this.SetCommandBatching(AgilentBatchCommandType.None);
            error = ActualCommsError.UpdateFailReason(temp, error);

            // Check for errors after each command and query again.
            temp = this.SetErrorQueryBehavior(AgilentErrorQueryBehaviorType.ErrorQueryPerCommandAndQuery);
            error = ActualCommsError.UpdateFailReason(temp, error);

            return error;
        }
        #endregion //Private methods

        #region Trace fields
        /// <summary>
        /// The last trace command stored for checking if we just send the same command again
        /// </summary>
        private static string _lastTraceCommand = string.Empty;

        /// <summary>
        /// The last trace time
        /// </summary>
        private static DateTime _lastTraceTime = DateTime.MinValue;

        /// <summary>
        /// The trace repeated command count.
        /// </summary>
        private static int _traceRepeatedCommands = 0;
        #endregion
    }
}
