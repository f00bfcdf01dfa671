#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Mercury instrument object.
    /// </summary>
    public interface IMercuryInstrument : IMercuryInstrumentBase, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Protocol version the connected instrument reports.
        /// </summary>
        int InstrumentProtocolVersion { get; set; }

        /// <summary>
        /// ANN commands are not versioned:
        /// TPF is versioned.
        /// </summary>
        int CommonIDDVersion { get; set; }

        /// <summary>
        /// True once every node has finished Init, after connecting.
        /// </summary>
        bool NodesInitialized { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Turns the instrument ping on or off.
        /// </summary>
        void TogglePing();
        #endregion Methods

        #region Properties

        /// <summary>
        /// One property for each node. Nodes the model does not have may not be present, so check
        /// IsPresent before use.
        /// </summary>
        IMercuryCortex Cortex { get; }
        IMercuryAutoSampler AutoSampler { get; }
        IMercuryFEP FEP { get; }
        IMercuryGDM GDM { get; }
        IMercuryPCU PCU { get; }
        IMercuryTransducer Transducer { get; }
        IMercuryBlendingGDM BlendingGdm { get; }
        IMercuryHumidity HCB { get; }
        IMercuryAccessory HA { get; }

        CommandDefinitions CommandDefinitions { get; }
        StatusDefinitions StatusDefinitions { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Connects over IP as the role asked for. connectedAs returns the role actually given.
        /// Errors are returned in exception, not thrown. When waitForNodesInitialized is true, the
        /// call waits for NodesInitialized.
        /// </summary>
        InstrumentConnectResult Connect(string ipAddressText, ConnectAs connectAs, out ConnectAs connectedAs, out Exception exception, bool waitForNodesInitialized = false, string username = "");
        /// <summary>
        /// Shorter overload with default role and options.
        /// </summary>
        InstrumentConnectResult Connect(string ipAddressText);
        void Disconnect();

        InstrumentConnectionState ConnectionState { get; set; }
        string GetInstrumentTypeUserString { get; }

        List<MessageInfo> SystemLogMessages { get; set; }

        event Action<InstrumentConnectionState> ConnectionStateChanged;
        event Action<IInstrumentItem> StatusChanged;

        ConnectAs ConnectedAs { get; }

        /// <summary>
        /// Returns the uint key id for commands and status messages.
        /// </summary>
        /// <returns></returns>
        uint SubCommandIdFromCommandKey(string commandKey);

        /// <summary>
        /// Get keys for all state objects. 
        /// </summary>
        /// <returns>The key list as Strings.</returns>
        List<String> GetStateKeys();

        /// <summary>
        /// Get a complete list of top-level signal keys as strings
        /// </summary>
        /// <returns></returns>
        List<String> GetSupportedSignalNames();

        /// <summary>
        /// Convert from string state key to int signal id. 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        int SignalNameToId(string name);

        /// <summary>
        /// Convert from int signal id to string state key. 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        string SignalIdToName(int id);

        /// <summary>
        /// Get keys for all command.  
        /// </summary>
        /// <returns>The key list as Strings.</returns>
        List<string> GetCommandKeys(InstrumentCommandType commandType);

        /// <summary>
        /// Fetch an item from the instrument's state.  
        /// </summary>
        /// <param name="itemKey">The key of the item in the state.</param>
        /// <returns>The item or null if it is not in the state.</returns>
        IInstrumentItem GetStateItem(string itemKey);

        /// <summary>
        /// Fetch an item from the instrument's state.  
        /// </summary>
        /// <param name="itemKey">The key of the item in the state.</param>
        /// <returns>The item or null if it is not in the state.</returns>
        List<IInstrumentItem> GetStateItems(List<string> itemKeys);

        /// <summary>
        /// Send an asynchronous command.   
        /// </summary>
        /// <param name="commandKey"></param>
        /// <param name="commandParameters"></param>
        /// <returns>The sequence number of the command, which acts as a unique ID for this request.</returns>
        [Obsolete("SendCommandAsync(commandType,commandKey,commandParameters) is obsolete, use SendCommandAsync(parameters)", false)]
        uint SendCommandAsync(InstrumentCommandType commandType, string commandKey, IInstrumentItemBinaryWritable commandParameters);

        /// <summary>
        /// Sends the command without waiting. The returned sequence number is matched to the reply
        /// in CommandFinished.
        /// </summary>
        uint SendCommandAsync(IInstrumentItemBinaryWritable commandParameters);


        /// <summary>
        /// Send a synchronous command.  This call will block until the command 
        /// returns.  On completion the command info must be cleared using @ref ForgetResponse.
        /// @breaks 688a, this will not return a response
        /// </summary>
        /// <param name="commandKey"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        [Obsolete("SendCommand(commandType,commandKey,commandParameters) is obsolete, use SendCommand(parameters)", false)]
        InstrumentCommand SendCommand(InstrumentCommandType commandType, string commandKey, IInstrumentItemBinaryWritable commandParameters);

        /// <summary>
        /// Sends the command and blocks until it ends. The optional delegate gets the finished
        /// command.
        /// </summary>
        InstrumentCommand SendCommand(IInstrumentItemBinaryWritable parameters, Action<InstrumentCommand> onCompletionDelegate = null);

        /// <summary>
        /// Frees what was kept for a finished command's reply. Without it, finished replies build
        /// up.
        /// </summary>
        void ForgetResponse(uint sequenceNumber);

        event Action<uint, InstrumentCommand> CommandFinished;

        /// <summary>
        /// Builds an empty parameter object for this command, ready to be filled and sent.
        /// </summary>
        IInstrumentItemBinaryWritable CreateCommandParameters(InstrumentCommandType commandType, string commandKey);

        IMercuryInstrumentCommsLog CommsLog { get; }

        #endregion

        #region Procedure

        /// <summary>
        /// Builds a procedure of this type inside the given temperature limits, in degrees Celsius;
        /// a caller that gives no limits passes 0 for both, as the test services do.
        /// </summary>
        IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperTempLimitC = 0f, float lowerTempLimitC = 0f);

        #endregion

        #region Signals

        /// <summary>
        /// Signals shown live. The list can depend on the user's level.
        /// </summary>
        List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel);
        /// <summary>
        /// Signal id for each reading, for use with the signal lists.
        /// </summary>
        int GetTemperatureEnum();
        int GetControlTemperatureEnum();
        int GetWeightEnum();
        int GetControlHumidityEnum();

        int GetControlStressEnum();
        int GetControlStrainEnum();
        int GetControlForceEnum();
        string GetSignalEnumToString(int signalEnum);
        #endregion

        #region States

        bool HasLNP { get; }

        /// <summary>
        /// True when the instrument is able to start a run. CanRunString gives the reason when it
        /// is not.
        /// </summary>
        bool CanRun { get; }
        bool IsRunning { get; }

        /// <summary>
        /// Determines if the run indicator set for this instrument is indicating it can be started
        /// </summary>
        /// <returns></returns>
        bool ValidateInstrumentCanRun();

        string CanRunString { get; }

        /// <summary>
        /// Each CanRun check returns false with a localized reason the user can see.
        /// </summary>
        bool CanRunMode(MercuryTestMode mode, out string localizedReason);

        bool CanRunSegment(IMercurySegment segment, out string localizedReason);

        bool CanRunPanType(MercuryPanTypesEnum panType, out string localizedReason);

        /// <summary>
        /// Pan numbers from MinPanNumber to MaxPanNumber, inclusive, are valid.
        /// </summary>
        int MaxPanNumber { get; }

        int MinPanNumber { get; }

        List<int> MfgSignals { get; }

        void ResetInstrument();

        string GetLocalizedInstrumentType(MercuryInstrumentTypes type);

        string GetLocalizedInstrumentTypeFromModel(MercuryInstrumentModels model);

        #endregion

        #region Idle Temps and Flows

        List<int> GetAccessoryBasedSignals();

        /// <summary>
        /// True when taring can be done now.
        /// </summary>
        bool CanTare { get; }
        /// <summary>
        /// Values the instrument goes back to when idle.
        /// </summary>
        float GetIdleTemperature();
        float GetIdleHumidity();

        float GetIdleStress();
        float GetIdleStrain();
        float GetIdleForce();

        float GetDefaultGdmFlow();
        List<int> GetCustomerSignalOrder();

        #endregion

        #region Limits and Settings

        MercuryInstrumentLimits Limits { get; }

        IMercuryInstrumentSettings Settings { get; set; }

        /// <summary>
        /// Writes Settings to the instrument. The delegate gets whether it worked.
        /// </summary>
        bool WriteSettingsFile(Action<bool> onCompletionDelegate = null);
        /// <summary>
        /// Loads Settings from the instrument's settings file.
        /// </summary>
        bool LoadSettingsFile();
        #endregion

        #region Definitions

        /// <summary>
        /// Adds a definition so that status messages and commands of this kind can be decoded.
        /// </summary>
        void AddStatusDefinition(StatusDefinition statusDefinition);

        void AddCommandDefinition(CommandDefinition commandDefnition);

        void AddStatusDefinition(IMercuryNode node, IMercuryStatus status);

        void AddActionStatusDefinition(IMercuryNode node, MercuryCommand command);

        /// <summary>
        /// Adds a command with its reply (none for a command that gets no reply). timeout is in
        /// milliseconds, 10000 by default.
        /// </summary>
        void AddCommandDefinition(MercuryCommand command, MercuryResponse response = null, int timeout = 10000, IMercuryNode node = null);

        #endregion

        #region Node Computed Notifications

        event EventHandler<IMercuryNode> NodeOnlineStatusChanged;
        /// <summary>
        /// Raises NodeOnlineStatusChanged for the node, as worked out from its heartbeat.
        /// </summary>
        void RaiseNodeOnlineStatusChanged(IMercuryNode node);

        event EventHandler<IMercuryNode> NodeActiveErrorsChanged;
        void RaiseNodeActiveErrorsChanged(IMercuryNode node);

        #endregion

        #region Blocking Commands and Experiment Stuff

        /// <summary>
        /// Sends the procedure with its preamble and epilogue and returns the command sequence
        /// number. SetProcedureBlocking waits for the reply.
        /// </summary>
        uint SetProcedure(IInstrumentItemBinaryWritable procedure, IInstrumentItemBinaryWritable preamble, IInstrumentItemBinaryWritable epilogue);

        InstrumentCommand SetProcedureBlocking(IInstrumentItemBinaryWritable procedure, IInstrumentItemBinaryWritable preamble, IInstrumentItemBinaryWritable epilogue);

        /// <summary>
        /// Sends the calibrations, then starts the run, and waits for the reply.
        /// </summary>
        InstrumentCommand StartProcedureBlocking(List<IMercuryCalibrationBinaryReadableWritable> calibrationDataList = null, Action<bool> onCompletion = null);

        #endregion

        #region PanUtility stuff
        List<MercuryPanType> PanTypesList { get; }
        MercuryPanType GetDefaultPanType();

        /// <summary>
        /// Turns a pan type into the id the instrument uses.
        /// </summary>
        int MercuryPanToInstrumentId(MercuryPanType mercuryPanType);

        #endregion

        /// <summary>
        /// Returns the standard set back to its defaults.
        /// </summary>
        MercuryStandard ResetStandard(MercuryStandard standard);

        bool IsUpgrading { get; set; }

        void RaiseIsUpgrading();

        /// <summary>
        /// UpgradeStarted and UpgradeFinished mark the two ends of an upgrade. IsUpgrading tracks
        /// which side of it the instrument is on.
        /// </summary>
        void UpgradeStarted();

        void UpgradeFinished();
        IInstrumentItemSegmentFactory SegmentFactory { get; }
    }
}
