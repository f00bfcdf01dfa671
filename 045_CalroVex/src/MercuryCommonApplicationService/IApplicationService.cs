/*
 * Declares the contracts between the application and its instrument plugin: an instrument model
 * enumeration, a tare or preweigh choice, the plugin delegate, and the application service. The
 * service combines user paths, user level, view navigation, run counting and help with firmware
 * upgrade checks, since it extends IUpgradeFirmware. PluginDelegate, FirmwareInstrument and
 * VariablesHandler are settable, so they can be attached after the service object exists.
 */
namespace CalroVex.MercuryCommonApplicationService
{
    using System;
    using System.ComponentModel;
    using System.Windows.Input;
    using CalroVex.Common.PublicInterfaces.Guardian;
    using CalroVex.Common.PublicInterfaces.PrismUtility;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.InstrumentMercury;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Values count up from Unknown = 0, so MercuryDSCPlus is 28 and the explicit numbers carry on
    /// from 29. CoinCell, JPNDSC25 and Invalid are aliases equal to 24, 23 and 0, so ToString on
    /// such a value may return either name, while Enum.Parse accepts both.
    /// </summary>
    public enum InstrumentModels
    {
        Unknown,
        TGA550,
        TGA5500,
        SDT650,
        DSC25,
        DSC250,
        DSC2500,
        TGA55,
        SDT650LT,
        SDT65,
        DSC25P,
        HPTGA75,
        HPTGA750,
        X3DSC,
        DSC250M,
        DSC25M,
        TMA4500,
        TMA450EM,
        TMA450,
        SA,
        TMARH,
        HPTGA7500,
        DSC25L,
        DSC25JPN,
        COINCELLDSC,
        Rheometer,
        JalraRix750_150mlPerMinuteLimitedFlowPorts,
        MWA,
        MercuryDSCPlus,
        CoinCell = COINCELLDSC,
        HPTGA750S = 29,
        SEMI_MICRO = 30,
        Tga75 = 31,
        Tga750 = 32,
        Tga7500 = 33,
        JPNDSC25 = DSC25JPN,
        Invalid = Unknown,
        DSC2500M = 34,
        QSampler05 = 35,
        TechSample = 36,
        MicroSample = 37,
    }

    /// <summary>
    /// _preweigh equals Preweigh (1), so both names compare equal and either can be parsed.
    /// </summary>
    public enum TarePreweigh { Tare, Preweigh, _preweigh = Preweigh }

    /// <summary>
    /// The application service holds an instance of this in PluginDelegate; like the service, it
    /// requires Dispose and property-change notification.
    /// </summary>
    public interface IApplicationServiceTriosPluginDelegate : IService, INotifyPropertyChanged, IDisposable
    {
        bool AppServiceClearCalibrationSummaries();

        InstrumentModels Model { get; }

        int TriosInstrumentProtocolVersion { get; }

        int TriosCommonInstrumentprotocolVersion { get; }

        bool IsOfflineInstance { get; }
        void SwapViewsInRegions();
    }

    public interface IApplicationService : IService, INotifyPropertyChanged, IDisposable, IUpgradeFirmware
    {
        int ApplicationInstrumentProtocolVersion { get; }

        int ApplicationCommonInstrumentProtocolVersion { get; }

        IApplicationServiceTriosPluginDelegate PluginDelegate { get; set; }
        IMercuryInstrumentBase FirmwareInstrument { get; set; }
        IVariablesHandler VariablesHandler { get; set; }
        /// <summary>
        /// nint is pointer-sized, so the value keeps its full width in both 32- and 64-bit
        /// processes.
        /// </summary>
        nint AppMainWindowHandle { get; set; }

        /// <summary>
        /// Application State Interface
        /// </summary>
        IGuardian Guardian { get; }

        ApplicationUserLevel UserLevel { get; }

        void RequestOptions( string panelName );
        void SetTriosViewContext( string context );

        string UserPath { get; }
        string UserSettingsPath { get; }
        string FirmwareLogPath { get; }
        string DefaultSavePath { get; }

        ICommand OpenFileCommand { get; }
        string DefaultTokens { get; }

        void CloseApp();
        bool ApplicationInitialized { get; set; }
        bool ResumeCompleted { get; set; }

        void MakeTarePreweighVisible( TarePreweigh value );
        void DisplayTrayConfig();
        void DisplayDesignQueue();
        void DisplayConnectBalance();
        void HideConnectBalanceIfVisible();
        void ReturnToContext();
        void SetContextToScheduledView();
        void ShowHistoryPropertyWindow();
        bool IsLoaderIdle { get; }

        string AllUsersInstrumentPath { get; }

        void IncrementRunCounter();
        void ResetRunCounter();

        bool InstallFilesAreDowngrade { get; }

        bool IsInstanceOffline { get; }
        bool IsAutoPilotScriptIdle { get; set; }

        void OpenHelp( string fullHelpPath, string specificTopicPath );
    }
}
