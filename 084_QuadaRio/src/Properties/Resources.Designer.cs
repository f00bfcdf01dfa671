namespace QuadaRio.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QuadaRio.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AddNew
        {
            get
            {
                return ResourceManager.GetString("AddNew", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap AR1500EX
        {
            get
            {
                object obj = ResourceManager.GetObject("AR1500EX", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap AR2000EX
        {
            get
            {
                object obj = ResourceManager.GetObject("AR2000EX", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap ARESG2
        {
            get
            {
                object obj = ResourceManager.GetObject("ARESG2", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap ARG2
        {
            get
            {
                object obj = ResourceManager.GetObject("ARG2", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string BadMulticastIP
        {
            get
            {
                return ResourceManager.GetString("BadMulticastIP", resourceCulture);
            }
        }

        internal static string BadPortNo
        {
            get
            {
                return ResourceManager.GetString("BadPortNo", resourceCulture);
            }
        }

        internal static string CannotOpenPort
        {
            get
            {
                return ResourceManager.GetString("CannotOpenPort", resourceCulture);
            }
        }

        internal static string CannotStartTama
        {
            get
            {
                return ResourceManager.GetString("CannotStartTama", resourceCulture);
            }
        }

        internal static string Complete
        {
            get
            {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }

        internal static string ConnctToNormal
        {
            get
            {
                return ResourceManager.GetString("ConnctToNormal", resourceCulture);
            }
        }

        internal static string Connect
        {
            get
            {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }

        internal static string ConnectTo
        {
            get
            {
                return ResourceManager.GetString("ConnectTo", resourceCulture);
            }
        }

        internal static string ConnectToFmt
        {
            get
            {
                return ResourceManager.GetString("ConnectToFmt", resourceCulture);
            }
        }

        internal static string ConnectToService
        {
            get
            {
                return ResourceManager.GetString("ConnectToService", resourceCulture);
            }
        }

        internal static string ConnectViewer
        {
            get
            {
                return ResourceManager.GetString("ConnectViewer", resourceCulture);
            }
        }

        internal static string de_DE
        {
            get
            {
                return ResourceManager.GetString("de_DE", resourceCulture);
            }
        }

        internal static string DeleteTamaEntry
        {
            get
            {
                return ResourceManager.GetString("DeleteTamaEntry", resourceCulture);
            }
        }

        internal static string DeserializeInstDataFailed
        {
            get
            {
                return ResourceManager.GetString("DeserializeInstDataFailed", resourceCulture);
            }
        }

        internal static string DeserializeInstDataHeaderFailed
        {
            get
            {
                return ResourceManager.GetString("DeserializeInstDataHeaderFailed", resourceCulture);
            }
        }

        internal static string DeserializeInstGeneralDataHeaderFailed
        {
            get
            {
                return ResourceManager.GetString("DeserializeInstGeneralDataHeaderFailed", resourceCulture);
            }
        }

        internal static string DeserializeOldInstDataFailed
        {
            get
            {
                return ResourceManager.GetString("DeserializeOldInstDataFailed", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap DHR1
        {
            get
            {
                object obj = ResourceManager.GetObject("DHR1", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap DHR2
        {
            get
            {
                object obj = ResourceManager.GetObject("DHR2", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap DHR3
        {
            get
            {
                object obj = ResourceManager.GetObject("DHR3", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string DiscoveryDMA
        {
            get
            {
                return ResourceManager.GetString("DiscoveryDMA", resourceCulture);
            }
        }

        internal static string DiscoveryDSC
        {
            get
            {
                return ResourceManager.GetString("DiscoveryDSC", resourceCulture);
            }
        }

        internal static string DiscoveryHR1
        {
            get
            {
                return ResourceManager.GetString("DiscoveryHR1", resourceCulture);
            }
        }

        internal static string DiscoveryHR10
        {
            get
            {
                return ResourceManager.GetString("DiscoveryHR10", resourceCulture);
            }
        }

        internal static string DiscoveryHR2
        {
            get
            {
                return ResourceManager.GetString("DiscoveryHR2", resourceCulture);
            }
        }

        internal static string DiscoveryHR20
        {
            get
            {
                return ResourceManager.GetString("DiscoveryHR20", resourceCulture);
            }
        }

        internal static string DiscoveryHR3
        {
            get
            {
                return ResourceManager.GetString("DiscoveryHR3", resourceCulture);
            }
        }

        internal static string DiscoveryHR30
        {
            get
            {
                return ResourceManager.GetString("DiscoveryHR30", resourceCulture);
            }
        }

        internal static string DiscoverySA
        {
            get
            {
                return ResourceManager.GetString("DiscoverySA", resourceCulture);
            }
        }

        internal static string DiscoverySDT
        {
            get
            {
                return ResourceManager.GetString("DiscoverySDT", resourceCulture);
            }
        }

        internal static string DiscoveryTGA
        {
            get
            {
                return ResourceManager.GetString("DiscoveryTGA", resourceCulture);
            }
        }

        internal static string DiscoveryTMA
        {
            get
            {
                return ResourceManager.GetString("DiscoveryTMA", resourceCulture);
            }
        }

        internal static string Done
        {
            get
            {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }

        internal static string DSC
        {
            get
            {
                return ResourceManager.GetString("DSC", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap DSC25
        {
            get
            {
                object obj = ResourceManager.GetObject("DSC25", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap DSC250
        {
            get
            {
                object obj = ResourceManager.GetObject("DSC250", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap DSC2500
        {
            get
            {
                object obj = ResourceManager.GetObject("DSC2500", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap DSC2500M
        {
            get
            {
                object obj = ResourceManager.GetObject("DSC2500M", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap DSC250M
        {
            get
            {
                object obj = ResourceManager.GetObject("DSC250M", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap DSC25M
        {
            get
            {
                object obj = ResourceManager.GetObject("DSC25M", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap DSC25P
        {
            get
            {
                object obj = ResourceManager.GetObject("DSC25P", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap ELECTROFORCE
        {
            get
            {
                object obj = ResourceManager.GetObject("ELECTROFORCE", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string ElectroForceDMA
        {
            get
            {
                return ResourceManager.GetString("ElectroForceDMA", resourceCulture);
            }
        }

        internal static string en_US
        {
            get
            {
                return ResourceManager.GetString("en_US", resourceCulture);
            }
        }

        internal static string Error
        {
            get
            {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        internal static string es_ES
        {
            get
            {
                return ResourceManager.GetString("es_ES", resourceCulture);
            }
        }

        internal static string es_MX
        {
            get
            {
                return ResourceManager.GetString("es_MX", resourceCulture);
            }
        }

        internal static string FailedStartTama
        {
            get
            {
                return ResourceManager.GetString("FailedStartTama", resourceCulture);
            }
        }

        internal static string FailedStopTama
        {
            get
            {
                return ResourceManager.GetString("FailedStopTama", resourceCulture);
            }
        }

        internal static string FailedToAccessRemoteHost
        {
            get
            {
                return ResourceManager.GetString("FailedToAccessRemoteHost", resourceCulture);
            }
        }

        internal static string FailedToConnectToRemote
        {
            get
            {
                return ResourceManager.GetString("FailedToConnectToRemote", resourceCulture);
            }
        }

        internal static string FailedToKill
        {
            get
            {
                return ResourceManager.GetString("FailedToKill", resourceCulture);
            }
        }

        internal static string FailedToStart
        {
            get
            {
                return ResourceManager.GetString("FailedToStart", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap fde_DE
        {
            get
            {
                object obj = ResourceManager.GetObject("fde_DE", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fen_US
        {
            get
            {
                object obj = ResourceManager.GetObject("fen_US", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fes_ES
        {
            get
            {
                object obj = ResourceManager.GetObject("fes_ES", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fes_MX
        {
            get
            {
                object obj = ResourceManager.GetObject("fes_MX", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap ffr_FR
        {
            get
            {
                object obj = ResourceManager.GetObject("ffr_FR", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fit_IT
        {
            get
            {
                object obj = ResourceManager.GetObject("fit_IT", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fja_JP
        {
            get
            {
                object obj = ResourceManager.GetObject("fja_JP", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fko_KR
        {
            get
            {
                object obj = ResourceManager.GetObject("fko_KR", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fpt_BR
        {
            get
            {
                object obj = ResourceManager.GetObject("fpt_BR", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string fr_FR
        {
            get
            {
                return ResourceManager.GetString("fr_FR", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap fru_RU
        {
            get
            {
                object obj = ResourceManager.GetObject("fru_RU", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fzh_CN
        {
            get
            {
                object obj = ResourceManager.GetObject("fzh_CN", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap fzh_TW
        {
            get
            {
                object obj = ResourceManager.GetObject("fzh_TW", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap GlassI
        {
            get
            {
                object obj = ResourceManager.GetObject("GlassI", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap GlassInitial
        {
            get
            {
                object obj = ResourceManager.GetObject("GlassInitial", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap GlassRun
        {
            get
            {
                object obj = ResourceManager.GetObject("GlassRun", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap GlassStop
        {
            get
            {
                object obj = ResourceManager.GetObject("GlassStop", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap GlassUsed
        {
            get
            {
                object obj = ResourceManager.GetObject("GlassUsed", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap Header3
        {
            get
            {
                object obj = ResourceManager.GetObject("Header3", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string HPTGA75
        {
            get
            {
                return ResourceManager.GetString("HPTGA75", resourceCulture);
            }
        }

        internal static string HPTGA750
        {
            get
            {
                return ResourceManager.GetString("HPTGA750", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap HR10
        {
            get
            {
                object obj = ResourceManager.GetObject("HR10", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap HR20
        {
            get
            {
                object obj = ResourceManager.GetObject("HR20", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap HR30
        {
            get
            {
                object obj = ResourceManager.GetObject("HR30", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string Idle
        {
            get
            {
                return ResourceManager.GetString("Idle", resourceCulture);
            }
        }

        internal static string InstInfoAccess_ReadInstrumentXmlFiles_Failed_to_load_xml_file__0__for_instrument_type___1_
        {
            get
            {
                return ResourceManager.GetString("InstInfoAccess_ReadInstrumentXmlFiles_Failed_to_load_xml_file__0__for_instrument_type___1_", resourceCulture);
            }
        }

        internal static string InstrumentVeiw_ChangeLanguage_Change_Application_Language
        {
            get
            {
                return ResourceManager.GetString("InstrumentVeiw_ChangeLanguage_Change_Application_Language", resourceCulture);
            }
        }

        internal static string InstrumentVeiw_ChangeLanguage_The_application_language_has_been_Changed_to__0__The_decimal_number_format___3___Date_and_time_format___1____2__
        {
            get
            {
                return ResourceManager.GetString("InstrumentVeiw_ChangeLanguage_The_application_language_has_been_Changed_to__0__The_decimal_number_format___3___Date_and_time_format___1____2__", resourceCulture);
            }
        }

        internal static string InstrumentVeiw_GetToolTipText_
        {
            get
            {
                return ResourceManager.GetString("InstrumentVeiw_GetToolTipText_", resourceCulture);
            }
        }

        internal static string InstrumentVeiw_GetToolTipText_Instrument_Information
        {
            get
            {
                return ResourceManager.GetString("InstrumentVeiw_GetToolTipText_Instrument_Information", resourceCulture);
            }
        }

        internal static string InstrumentVeiw_GetToolTipText_Mercury_EndStatus
        {
            get
            {
                return ResourceManager.GetString("InstrumentVeiw_GetToolTipText_Mercury_EndStatus", resourceCulture);
            }
        }

        internal static string InstrumentVeiw_timerRefresh_Tick_Should_never_run_to_here_
        {
            get
            {
                return ResourceManager.GetString("InstrumentVeiw_timerRefresh_Tick_Should_never_run_to_here_", resourceCulture);
            }
        }

        internal static string InvalidCharacter
        {
            get
            {
                return ResourceManager.GetString("InvalidCharacter", resourceCulture);
            }
        }

        internal static string IPandPort
        {
            get
            {
                return ResourceManager.GetString("IPandPort", resourceCulture);
            }
        }

        internal static string IPonly
        {
            get
            {
                return ResourceManager.GetString("IPonly", resourceCulture);
            }
        }

        internal static string it_IT
        {
            get
            {
                return ResourceManager.GetString("it_IT", resourceCulture);
            }
        }

        internal static string ja_JP
        {
            get
            {
                return ResourceManager.GetString("ja_JP", resourceCulture);
            }
        }

        internal static string ko_KR
        {
            get
            {
                return ResourceManager.GetString("ko_KR", resourceCulture);
            }
        }

        internal static string LastExperiment
        {
            get
            {
                return ResourceManager.GetString("LastExperiment", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap MERCURYDSC
        {
            get
            {
                object obj = ResourceManager.GetObject("MERCURYDSC", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap MERCURYSDT
        {
            get
            {
                object obj = ResourceManager.GetObject("MERCURYSDT", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap MERCURYTGA
        {
            get
            {
                object obj = ResourceManager.GetObject("MERCURYTGA", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string MissingInstName
        {
            get
            {
                return ResourceManager.GetString("MissingInstName", resourceCulture);
            }
        }

        internal static string MissingSerialNo
        {
            get
            {
                return ResourceManager.GetString("MissingSerialNo", resourceCulture);
            }
        }

        internal static string More
        {
            get
            {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }

        internal static string MultipleListener
        {
            get
            {
                return ResourceManager.GetString("MultipleListener", resourceCulture);
            }
        }

        internal static string MustDotIP
        {
            get
            {
                return ResourceManager.GetString("MustDotIP", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap NGDMA
        {
            get
            {
                object obj = ResourceManager.GetObject("NGDMA", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap NGDSC
        {
            get
            {
                object obj = ResourceManager.GetObject("NGDSC", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap NGTGA
        {
            get
            {
                object obj = ResourceManager.GetObject("NGTGA", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string NoListenerObject
        {
            get
            {
                return ResourceManager.GetString("NoListenerObject", resourceCulture);
            }
        }

        internal static string NotRun
        {
            get
            {
                return ResourceManager.GetString("NotRun", resourceCulture);
            }
        }

        internal static string NotSupportIPV6
        {
            get
            {
                return ResourceManager.GetString("NotSupportIPV6", resourceCulture);
            }
        }

        internal static string Offline
        {
            get
            {
                return ResourceManager.GetString("Offline", resourceCulture);
            }
        }

        internal static string OfflineType
        {
            get
            {
                return ResourceManager.GetString("OfflineType", resourceCulture);
            }
        }

        internal static string OnLine
        {
            get
            {
                return ResourceManager.GetString("OnLine", resourceCulture);
            }
        }

        internal static string PostTest
        {
            get
            {
                return ResourceManager.GetString("PostTest", resourceCulture);
            }
        }

        internal static string PreTest
        {
            get
            {
                return ResourceManager.GetString("PreTest", resourceCulture);
            }
        }

        internal static string pt_BR
        {
            get
            {
                return ResourceManager.GetString("pt_BR", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap RPA
        {
            get
            {
                object obj = ResourceManager.GetObject("RPA", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap RSAG2
        {
            get
            {
                object obj = ResourceManager.GetObject("RSAG2", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string ru_RU
        {
            get
            {
                return ResourceManager.GetString("ru_RU", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap RUBOTGA
        {
            get
            {
                object obj = ResourceManager.GetObject("RUBOTGA", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string RuboTGATypeName
        {
            get
            {
                return ResourceManager.GetString("RuboTGATypeName", resourceCulture);
            }
        }

        internal static string Running
        {
            get
            {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap SA
        {
            get
            {
                object obj = ResourceManager.GetObject("SA", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string SDT
        {
            get
            {
                return ResourceManager.GetString("SDT", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap SDT65
        {
            get
            {
                object obj = ResourceManager.GetObject("SDT65", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap SDT650
        {
            get
            {
                object obj = ResourceManager.GetObject("SDT650", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap SDT650LT
        {
            get
            {
                object obj = ResourceManager.GetObject("SDT650LT", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string Segment
        {
            get
            {
                return ResourceManager.GetString("Segment", resourceCulture);
            }
        }

        internal static string ServiceControlCommandError
        {
            get
            {
                return ResourceManager.GetString("ServiceControlCommandError", resourceCulture);
            }
        }

        internal static string ServiceMode
        {
            get
            {
                return ResourceManager.GetString("ServiceMode", resourceCulture);
            }
        }

        internal static string StringAnyLocation
        {
            get
            {
                return ResourceManager.GetString("StringAnyLocation", resourceCulture);
            }
        }

        internal static string StringUnknow_instrument_type_
        {
            get
            {
                return ResourceManager.GetString("StringUnknow_instrument_type_", resourceCulture);
            }
        }

        internal static string StringUnspecified
        {
            get
            {
                return ResourceManager.GetString("StringUnspecified", resourceCulture);
            }
        }

        internal static string QuadaRio_PreMessageLoop_CoRegisterClassObject_function_failed_w_err_0x_0_
        {
            get
            {
                return ResourceManager.GetString("QuadaRio_PreMessageLoop_CoRegisterClassObject_function_failed_w_err_0x_0_", resourceCulture);
            }
        }

        internal static string QuadaRio_PreMessageLoop_CoResumeClassObjects_failed_w_err_0x_0_
        {
            get
            {
                return ResourceManager.GetString("QuadaRio_PreMessageLoop_CoResumeClassObjects_failed_w_err_0x_0_", resourceCulture);
            }
        }

        internal static string Test
        {
            get
            {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }

        internal static string TGA
        {
            get
            {
                return ResourceManager.GetString("TGA", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap TGA55
        {
            get
            {
                object obj = ResourceManager.GetObject("TGA55", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap TGA550
        {
            get
            {
                object obj = ResourceManager.GetObject("TGA550", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap TGA5500
        {
            get
            {
                object obj = ResourceManager.GetObject("TGA5500", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap TMA450
        {
            get
            {
                object obj = ResourceManager.GetObject("TMA450", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static System.Drawing.Bitmap TMA450EM
        {
            get
            {
                object obj = ResourceManager.GetObject("TMA450EM", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string UnknowIPFamily
        {
            get
            {
                return ResourceManager.GetString("UnknowIPFamily", resourceCulture);
            }
        }

        internal static string UserStopped
        {
            get
            {
                return ResourceManager.GetString("UserStopped", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Wallpaper
        {
            get
            {
                object obj = ResourceManager.GetObject("Wallpaper", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string WrongLocationSize
        {
            get
            {
                return ResourceManager.GetString("WrongLocationSize", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap X3DSC
        {
            get
            {
                object obj = ResourceManager.GetObject("X3DSC", resourceCulture);
                return (System.Drawing.Bitmap)(obj);
            }
        }

        internal static string zh_CN
        {
            get
            {
                return ResourceManager.GetString("zh_CN", resourceCulture);
            }
        }

        internal static string zh_TW
        {
            get
            {
                return ResourceManager.GetString("zh_TW", resourceCulture);
            }
        }
    }
}
