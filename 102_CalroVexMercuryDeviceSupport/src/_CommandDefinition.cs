using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// Instrument command type
    /// </summary>
    public enum InstrumentCommandType
    {
        /// <summary>
        /// No command (for command Set)
        /// </summary>
        None = -1,

        /// <summary>
        /// An action command being sent to the instrument
        /// </summary>
        Action,

        /// <summary>
        /// Request an instrument property
        /// </summary>
        GetProperty,
        // Other names callers use for an action (their definitions and the send switch on Action
        // and Get must meet on one value).
        Set = Action,
        SetOnly = Action,
        Poll = Action,
        InstrumentSet = Action,
        InstrumentToController = Action,
        Command = Action,
        Normal = Action,
        DualAction = Action,
        NotCommand = Action,
        WriteCommand = Action,
        DoInstrumentTest = Action,
        PUT = Action,
        TGACmdSetProcedureAction = Action,
        Write = Action,
        WriteOnly = Action,
        // Other names callers use for a property request.
        Get = GetProperty,
        Settings = GetProperty,
        Control = GetProperty,
        GetOnly = GetProperty,
        InstrumentGet = GetProperty,
        DataGenerator = GetProperty,
        ReadCommand = GetProperty,
        Status = GetProperty,
        Query = GetProperty,
        Parameter = GetProperty,
        GetVolatile = GetProperty,
        Read = GetProperty,
        ReadWrite = GetProperty,
        TGACmdGetProcedureAction = GetProperty,
        // Names for a type not set.
        Null = None,
        Unknown = None,
    }

    /// <summary>
    /// Command definitions
    /// </summary>
    public class CommandDefinitions : List<CommandDefinitionBase>
    {
        /// <summary>
        /// Get a list of command keys
        /// </summary>
        /// <param name="commandType">Type of command to return the keys for</param>
        /// <param name="connectedAs">Get commands for the connected as instance</param>
        /// <returns>List of command keys</returns>
        /// <exception cref="CmdArgException">Bad parameter</exception>
        public List<string> GetCommandKeys(InstrumentCommandType commandType, ConnectAs connectedAs)
        {
            // Check parameters
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            // The level check relies on the ConnectAs enum order, where Viewer < Master <
            // Engineering, so a higher level also sees every command allowed to a lower one.
            CheckParameterHelper.ForBadConnectAs(connectedAs);

            // Create the result
            var result = new List<string>();

            // Search all definitions
            foreach (var def in this)
            {
                // Search for the correct command
                if ( (def.CommandType == commandType) && (connectedAs >= def.RequiredLevel) )
                {
                    // Add to result
                    result.Add(def.CommandKey);
                }
            }

            // An empty list is returned when no definition matches the type and level.
            return result;
        }

        /// <summary>
        /// Get the Instrument Item that contains the command parameters
        /// </summary>
        /// <param name="commandType">Action type or request type</param>
        /// <param name="commandKey">Command key</param>
        /// <returns>The caller always owns the return and must delete it.</returns>
        /// <exception cref="CmdArgException">Bad parameter</exception>
        /// <exception cref="NKeyException">The key does not exist</exception>
        public IInstrumentItem GetParameters(InstrumentCommandType commandType, string commandKey)
        {
            // Check parameters
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            // The stored parameter template is never handed out; each call clones it so callers
            // cannot change the shared definition.
            CheckParameter.ForNullOrEmpty(commandKey);

            // Returns a clone
            return Find(commandType, commandKey).CommandParameters.Clone() as IInstrumentItem;
        }

        /// <summary>
        /// Get the Instrument Item that contains the command response
        /// </summary>
        /// <param name="commandType">The command type (action or getproperty)</param>
        /// <param name="commandKey">Instrument command key</param>
        /// <returns>The caller owns the object and must delete it.</returns>
        /// <exception cref="CmdArgException">Bad parameter</exception>
        /// <exception cref="NKeyException">The key does not exist</exception>
        public IInstrumentItem GetResponse(InstrumentCommandType commandType, string commandKey)
        {
            // Check parameters
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameter.ForNullOrEmpty(commandKey);

            // Find the correct command
            var def = Find(commandType, commandKey);

            // A definition may have no response model, in which case null is returned instead of a
            // clone.
            return def.CommandResponse != null ? def.CommandResponse.Clone() as IInstrumentItem : null;
        }
        /// <summary>
        /// Get the Instrument Item that contains the command response
        /// </summary>
        /// <param name="commandType">The command type (action or getproperty)</param>
        /// <param name="subCommandId">The sub command id</param>
        /// <returns>The caller owns the object and must delete it.</returns>
        public IInstrumentItemBinaryReadable GetResponse(InstrumentCommandType commandType, UInt32 subCommandId)
        {
            // Check parameters
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);

            // Find the correct command
            var def = Find(commandType, subCommandId);

            // This id-based Find returns null for an unknown id, so the key is checked here as the
            // string overload does.
            CheckParameter.ForNull(def, $"Unknown command type and sub command id {commandType} {subCommandId}");
            return def.CommandResponse != null ? def.CommandResponse.Clone() as IInstrumentItemBinaryReadable : null;
        }        

        /// <summary>
        /// Get the command sub command number
        /// </summary>
        /// <param name="commandType">The command we are executing</param>
        /// <param name="commandKey">Instrument command key</param>
        /// <returns>The sub command number</returns>
        /// <exception cref="CmdArgException">Bad parameter</exception>
        /// <exception cref="NKeyException">The key does not exist</exception>
        public uint GetSubCommandNumber(InstrumentCommandType commandType, string commandKey)
        {
            // Check parameters
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameter.ForNullOrEmpty(commandKey);

            // Find the correct command
            var def = Find(commandType, commandKey);

            // The string overload of Find throws on an unknown key, so this never returns a
            // default value.
            return def.SubCommandId;
        }

        /// <summary>
        /// Get the command response timeout
        /// </summary>
        /// <param name="commandType">The command we are executing</param>
        /// <param name="commandKey">Instrument command key</param>
        /// <returns>Response timeout</returns>
        /// <exception cref="CmdArgException">Bad parameter</exception>
        /// <exception cref="NKeyException">The key does not exist</exception>
        public int GetResponseTimeout(InstrumentCommandType commandType, string commandKey)
        {
            // Check parameters
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);
            CheckParameter.ForNullOrEmpty(commandKey);

            // Find the correct command
            var def = Find(commandType, commandKey);

            return def.ResponseTimeout;
        }

        /// <summary>
        /// Get the command response timeout
        /// </summary>
        /// <param name="commandType">The command we are executing</param>
        /// <param name="subCommandId">Instrument sub command id</param>
        /// <returns>Response timeout</returns>
        /// <exception cref="ArgumentException">Bad parameter</exception>
        /// <exception cref="ArgumentNullException">The key does not exist</exception>
        public int GetResponseTimeout(InstrumentCommandType commandType, uint subCommandId)
        {
            // Check parameters
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);

            // Find the correct command
            var def = Find(commandType, subCommandId);

            // As with GetResponse by id, an unknown subCommandId makes def null, so it is checked
            // here.
            CheckParameter.ForNull(def, $"Unknown command type and sub command id {commandType} {subCommandId}");
            return def.ResponseTimeout;
        }

        /// <summary>
        /// Find a command definition
        /// </summary>
        /// <param name="commandType">The command we are executing</param>
        /// <param name="commandKey">Instrument command key</param>
        /// <returns>The command definition</returns>
        /// <exception cref="CmdArgException">Bad parameter</exception>
        /// <exception cref="NullReferenceException">The key does not exist</exception>
        public CommandDefinitionBase Find(InstrumentCommandType commandType, string commandKey)
        {
            // Find the correct command
            var result = Find(a => ((a.CommandType == commandType) && (a.CommandKey == commandKey)));

            // Check key
            CheckParameter.ForNull(result, $"Unknown command type and key {commandType} {commandKey}");

            // List.Find returns the first match, so when type and key are duplicated only the
            // earliest definition is used.
            return result;
        }

        /// <summary>
        /// Find a command definition
        /// </summary>
        /// <param name="commandType">The command we are executing</param>
        /// <param name="subCommandId">Instrument sub command id</param>
        /// <returns>The command definition, or null if it cannot be found</returns>
        public CommandDefinitionBase Find(InstrumentCommandType commandType, uint subCommandId)
        {
            // Find the correct command
            var result = Find
            (
                a =>
                (
                    (a.CommandType == commandType) &&
                    (
                        (a.SubCommandId == subCommandId)
                    )
                )
            );

            // The result is null when nothing matches; callers must check it.
            return result;
        }
    }
}
