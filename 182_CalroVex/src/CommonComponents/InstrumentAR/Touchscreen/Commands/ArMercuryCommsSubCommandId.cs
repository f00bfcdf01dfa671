using System;
using System.Linq;
using System.Windows.Forms;


namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// This class is used to assign the subcommand IDs for AR Mercury Comms communication for commands sent from TRIOS_TO_TOUCHSCREEN
    /// or TOUCHSCREEN_TO_TRIOS between the instrument and the touchscreen.
    /// </summary>
    public static class ArMercuryCommsSubCommandId
    {
        /// <summary>
        /// Action (set) and get command groups; OR one with a sub-command id below. The ids are those of the Set/Get
        /// pairs listed further down (e.g. the touchscreen version: 134283586 and 134218050, sub-command 322), which
        /// the instrument's command definitions register.
        /// </summary>
        public const UInt32 CMD_ACT = 0x08010000;
        public const UInt32 CMD_GET = 0x08000000;
        public const UInt32 CMD_INSTRUMENT_KEYS = 341;
        public const UInt32 CMD_INSTRUMENT_VALUE_SET_BY_SENDER = 316;
        public const UInt32 CMD_BLOCKLY_INPUT_BUTTON_PAIR = 317;
        public const UInt32 CMD_BLOCKLY_INPUT_SAMPLE_INFO = 318;
        public const UInt32 CMD_FASTTRACK_LOAD_PAGE_BUTTON_PRESSED = 320;
        public const UInt32 CMD_PASSTHRU_TOUCHSCREEN_APP_VERSION = 322;
        public const UInt32 CMD_PASSTHRU_TRIOS_CONTRL_CMD = 323;

        /// <summary>
        /// This sub-command tells the touchscreen to shows the warning dialog (option: TriosWarningSetting.DISPLAY_WARNING or TriosWarningSetting.DISABLE_WARNING)
        /// </summary>
        public const UInt32 ArSetWarningDisplayCommand = 134283565;

        /// <summary>
        /// This sub-command tells the instrument if the warning is to be displayed
        /// </summary>
        public const UInt32 ArGetWarningDisplayCommand = 134218029;

        /// <summary>
        /// This sub-command tells the touchscreen to start or stop the real-time transmission of parameter data.
        /// </summary>
        public const UInt32 ArSetTriosRealTimeSignalsCommand = 134283566;

        /// <summary>
        /// This sub-command tells the touchscreen to start or stop the real-time status signals (InstStatus and InstEventStatus)
        /// </summary>
        public const UInt32 ArSetRealTimeStatusCommand = 134283567;

        /// <summary>
        /// This sub-command tells the touchscreen to execute the test (option: Stop | Start | NextStep)
        /// </summary>
        public const UInt32 ArSetRunTestCommand = 134283568;

        /// <summary>
        /// This sub-command tells the TouchScreen to send the number of times RunTestAction has been requested
        /// </summary>
        public const UInt32 ArGetRunTestCommand = 134218032;

        /// <summary>
        /// This sub-command sends the experiment to the touchscreen
        /// </summary>
        public const UInt32 ArSetMethodCommand = 134283569;

        /// <summary>
        /// This sub-command tells the touchscreen to show a TAMessageBox with the ProvideArMessageArguments (text and caption)
        /// </summary>
        public const UInt32 ArSetTAMessageBoxCommand = 134283570;

        /// <summary>
        /// This sub-command tells the instrument which button was pressed
        /// </summary>
        public const UInt32 ArGetTAMessageBoxResultCommand = 134218034;

        /// <summary>
        /// This sub-command tells the touchscreen to show a Notification with the ProvideArMessageArguments (text and caption)
        /// </summary>
        public const UInt32 ArSetNotificationCommand = 134283571;

        /// <summary>
        /// This sub-command tells the instrument if a notification form has been aborted
        /// </summary>
        public const UInt32 ArGetNotificationResultCommand = 134218035;

        /// <summary>
        /// This sub-command tells the touchscreen to show the Gap Setting Status form.
        /// </summary>
        public const UInt32 ArSetGapSettingStatusFormCommand = 134283572;

        /// <summary>
        /// This sub-command tells the instrument if the Gap Setting Status form is aborted.
        /// </summary>
        public const UInt32 ArGetGapSettingStatusFormCommand = 134218036;

        /// <summary>
        /// This sub-command tells the touchscreen to show the YesNo form
        /// </summary>
        public const UInt32 ArSetYesNoFormCommand = 134283573;

        /// <summary>
        /// This sub-command tells the instrument which button was pressed in the YesNo form
        /// </summary>
        public const UInt32 ArGetYesNoFormCommand = 134218037;

        /// <summary>
        /// This sub-command tells the touchscreen to show the Blockly Input Form in SingleMode
        /// </summary>
        public const UInt32 ArSetBlocklyInputFormSingleCommand = 134283574;

        /// <summary>
        /// This sub-command tells the TriosManager which Button was pressed (Cancel or OK)
        /// </summary>
        public const UInt32 ArGetBlocklyInputFormSingleCommand = 134218038;

        /// <summary>
        /// This sub-command tells the touchscreen to update the geometry information 
        /// </summary>
        public const UInt32 ArSetGeometryInfoCommand = 134283575;

        /// <summary>
        /// This sub-command asks the touchscreen for the geometry information 
        /// </summary>
        public const UInt32 ArGetGeometryInfoCommand = 134218039;

        /// <summary>
        /// This sub-command tells the touchscreen to update the sample information
        /// </summary>
        public const uint ArSetSampleInfoCommand = 134283576;

        /// <summary>
        /// This sub-command asks the touchscreen for the sample information
        /// </summary>
        public const uint ArGetSampleInfoCommand = 134218040;

        /// <summary>
        /// This sub-command tells the touchscreen to update the master information
        /// </summary>
        public const uint ArSetMasterInfoCommand = 134283577;


        /// <summary>
        /// This sub-command tells the touchscreen to update calibrationStatus information
        /// </summary>
        public const uint ArSetCalInstructionCommand = 134283578;


        /// <summary>
        /// This sub-command tells the touchscreen to show the calibration action
        /// </summary>
        public const uint ArSetCalActionCommand = 134283579;

        /// <summary>
        /// If TriosManager asks for the calibration action  (user clicked next button)
        /// </summary>
        public const uint ArGetCalActionCommand = 134218043;


        /// <summary>
        /// This sub-command tells the touchscreen  that  a value has been changed
        /// </summary>
        public const uint ArSetInstValueSetBySenderCommand = 134283580;

        /// <summary>
        /// This sub-command tells the instrument the value that was changed in the touchscreen
        /// </summary>
        public const uint ArGetInstValueSetBySenderCommand = 134218044;


        /// <summary>
        /// This sub-command tells the touchscreen to show the button pair
        /// </summary>
        public const uint ArSetBlocklyInputButtonPairCommand = 134283581;

        /// <summary>
        /// This sub-command tells the instrument the result of the button pair input
        /// </summary>
        public const uint ArGetBlocklyInputButtonPairCommand = 134218045;


        /// <summary>
        /// This sub-command tells the touchscreen to show the sample info
        /// </summary>
        public const uint ArSetBlocklyInputSampleInfoCommand = 134283582;

        /// <summary>
        /// This sub-command returns the sample info if the user pressed the OK button,
        /// otherwise returns Global.Null
        /// </summary>
        public const uint ArGetBlocklyInputSampleInfoCommand = 134218046;

        /// <summary>
        /// This sub-command tells the touchscreen to show the blockly user action request
        /// </summary>
        public const uint ArSetBlocklyActionRequiredCommand = 134283583;

        /// <summary>
        /// This sub-command asks the touchscreen if the geometry&method load page Button was pressed
        /// </summary>
        public const uint ArSetFastTrackLoadPageButtonPressedCommand = 134283584;

        /// <summary>
        /// This sub-command returns the pair geometry&method load page button was pressed.
        /// </summary>
        public const uint ArGetFastTrackLoadPageButtonPressedCommand = 134218048;
        /// <summary>
        /// This sub-command tells the touchscreen to show the FastTrackLoadpage
        /// </summary>
        public const uint ArSetFastTrackLoadPageDisplayCommand = 134283585;
        
        /// <summary>
        /// This sub-command tells the touchscreen to send its version
        /// </summary>
        public const uint ArSetTouchscreenVersionCommand = 134283586;
        
        /// <summary>
        /// This sub-command returns the touchscreen version
        /// </summary>
        public const uint ArGetTouchscreenVersionCommand = 134218050;
		
        /// <summary>
        /// This sub-command tells the touchscreen about the TriosManager's CTRL+S (EmitterControlCommand.Memory)
        /// and CTRL+E (EmitterControlCommand.Reset) command.
        /// </summary>
        public const uint ArSetTriosCtrlCmdCommand = 134283587;

        /// <summary>
        /// This sub-command asks the touchscreen about the last input on the touchscreen Page
        /// </summary>
        public const uint ArGetTriosCtrlCmdCommand = 134218051;

        /// <summary>
        /// The switch-mode sub-commands come in Set/Get pairs for the initiator and the replier
        /// roles, with the same 65536 spacing as every other pair.
        /// </summary>
        public const uint ArSetSwitchModeInitiatorCommand = 134283588;

        public const uint ArGetSwitchModeInitiatorCommand = 134218052;

        public const uint ArSetSwitchModeReplierCommand = 134283589;

        public const uint ArGetSwitchModeReplierCommand = 134218053;


        /// <summary>
        /// This sub-command tells the touchscreen to the Update the RheoGuide mails
        /// The block number between mailbox block 331 and mailbox 340.
        /// </summary>
        public const uint ArSetRheoGuideMailbox331Command = 134283595;
        /// <summary>
        /// Each mailbox Get is 65536 below its Set, like the other pairs. The mailbox numbers from
        /// 331 to 340 each step both IDs by exactly one.
        /// </summary>
        public const uint ArGetRheoGuideMailbox331Command = 134218059;

        public const uint ArSetRheoGuideMailbox332Command = 134283596;
        public const uint ArGetRheoGuideMailbox332Command = 134218060;

        public const uint ArSetRheoGuideMailbox333Command = 134283597;
        public const uint ArGetRheoGuideMailbox333Command = 134218061;

        public const uint ArSetRheoGuideMailbox334Command = 134283598;
        public const uint ArGetRheoGuideMailbox334Command = 134218062;
        
        public const uint ArSetRheoGuideMailbox335Command = 134283599;
        public const uint ArGetRheoGuideMailbox335Command = 134218063;
        
        public const uint ArSetRheoGuideMailbox336Command = 134283600;
        public const uint ArGetRheoGuideMailbox336Command = 134218064;
        
        public const uint ArSetRheoGuideMailbox337Command = 134283601;
        public const uint ArGetRheoGuideMailbox337Command = 134218065;
        
        public const uint ArSetRheoGuideMailbox338Command = 134283602;
        public const uint ArGetRheoGuideMailbox338Command = 134218066;
        
        public const uint ArSetRheoGuideMailbox339Command = 134283603;
        public const uint ArGetRheoGuideMailbox339Command = 134218067;
 
        public const uint ArSetRheoGuideMailbox340Command = 134283604;
        public const uint ArGetRheoGuideMailbox340Command = 134218068;

        /// <summary>
        /// Instrument keys Set and Get follow the mailbox IDs directly, at 134283605 and 134218069.
        /// </summary>
        public const uint ArSetInstKeysCommand = 134283605;
        public const uint ArGetInstKeysCommand = 134218069;

        /// <summary>
        /// Real-time status IDs do not fit the Set/Get pattern. They are only 3 apart (134349001
        /// and 134349004) and have no partner entry.
        /// </summary>
        public const uint ArInstStatus = 134349001;

        public const uint ArInstEventStatus = 134349004;



    }
    /// <summary>
    /// Represents the various instrument status that is sent to the touchscreen
    /// </summary>
    public enum ArRealTimeStatus
    {
        /// <summary>
        /// The order here sets the integer values (StatusCalibrating is 0, StatusUnknown is 8), so
        /// reordering changes what is sent to the touchscreen.
        /// </summary>
        StatusCalibrating,
        StatusManualOscillationRunning,
        StatusRunning,
        StatusManualOscillation,
        StatusIdle,
        StatusOffline,
        StatusLoading,
        StatusCleanUp,
        StatusUnknown,
        None,
        ManualOscillation = StatusManualOscillation,
    }

    /// <summary>
    /// Represents who send the command
    /// </summary>
    public enum CommandSender
    {
        /// <summary>
        /// TRIOS is 0 and Touchscreen is 1. Unknown is set to -1 so that it lies outside the valid
        /// sender values.
        /// </summary>
        TRIOS,
        Touchscreen,
        Unknown = -1

    }

    /// <summary>
    /// The values 0 to 2 are explicit, so reordering the members does not change what is sent with
    /// ArSetRunTestCommand.
    /// </summary>
    public enum RunTestAction
    {
        /// <summary>
        /// Stop a test on AR
        /// </summary>
        Stop = 0,

        /// <summary>
        /// Start a test on AR. If test has already started it performs a NextStep.
        /// </summary>
        Start = 1,

        /// <summary>
        /// The next step of a running test can be executed  with a NextStep
        /// </summary>
        NextStep = 2
    }   // RunTestAction


    /// <summary>
    /// This enumeration mirrors System.Windows.from Mercury/Class/InstrumentValueItem.cs 
    /// </summary>
    public enum InstrumentValueItem
    {
        /// <summary>
        /// This enumeration has only one member, with value 0.
        /// </summary>
        PurgeGas = 0,
        TempPurgeGasOnlyMode = 1,
    }
}
