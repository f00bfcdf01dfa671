/*
 * Connects to and queries the instrument-discovery service, manages the UI language, and builds
 * desktop shortcuts for the instrument picker. A broadcast UDP listener is created or torn down
 * through the UDPMessageListener and InstInfoAccess statics. Queries go through a lazily created
 * InstInfoAccess, whose XML replies are turned back into INSTRUMENT_DATA, INST_ACCESS or
 * dictionary objects by DeserializeString. ShowInstrumentView makes sure a listener is running
 * before it opens the modal InstrumentVeiw, and hands back the INST_ACCESS stored on the picture
 * button the user chose. InstTypeTable and the TA_ID enum must stay index-aligned, because model
 * names are turned into IDs by their table position.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using CalroVex.Utils;
using CalroVex.Common.QuadaRio;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Globalization;

using SortedDictionary = System.Collections.Generic.SortedDictionary<int,string>;

namespace QuadaRio
{
    /// <summary>
    /// Has only static members, so its state is shared by every caller in the process: the access
    /// object, the shell object, the dialog settings and the culture cache.
    /// </summary>
    public class ConnectionHelper
    {
        // Name of additional setting file for this solution setting
        internal static string ExtraFileName
        {
            // The setter is private, and the six-argument ShowInstrumentView is the only place in
            // this class that assigns it.
            get;
            private set;
        }

        // timestamp of connect server startup
        public static DateTime ServerStartTime
        {
            // GetConnectServerTime refreshes this from the access object; without one, the last
            // stored value (or the DateTime default) is returned.
            get; set;
        }

        /// <summary>
        /// Used only by RefreshDesktop, to tell the shell that desktop items changed after a
        /// shortcut is written.
        /// </summary>
        [DllImport("Shell32.dll")]
        private static extern int SHChangeNotify(int eventId, int flags, IntPtr item1, IntPtr item2);

        /// <summary>
        /// Replaced by a new WshShellClass on every CreateShortcut call; no other method here uses
        /// it.
        /// </summary>
        private static IWshRuntimeLibrary.WshShellClass shell;

        /// <summary>
        /// Typed as object, so every caller casts it with "as InstInfoAccess" and treats a null
        /// result as "no access".
        /// </summary>
        private static object instDataAccess;
        public static object InstDataAccess
        {
            get
            {
                // Created on first read and reused for the rest of the process.
                if (instDataAccess == null)
                {
                    instDataAccess = new InstInfoAccess();
                }
                return instDataAccess;
            }
        }

        // Language IDs
        private static readonly int[][] instLangId = {
                                                     new [] {       11339,     2052 }, //zh-CN
                                                     new [] {       11358,     1028 }, //zh-TW
                                                     new [] {       11340,     1029 }, //cs-CZ
                                                     new [] {       11341,     1030 }, //da-DK
                                                     new [] {       11342,     1043 }, //nl-NL
                                                     new [] {       11274,     1033 }, //en-US
                                                     new [] {       11343,     1035 }, //fi-FI
                                                     new [] {       11344,     1036 }, //fr-FR
                                                     new [] {       11275,     1031 }, //de-DE
                                                     new [] {       11345,     1032 }, //el-GR
                                                     new [] {       11346,     1038 }, //hu-HU
                                                     new [] {       11347,     1039 }, //is-IS
                                                     new [] {       11348,     1040 }, //it-IT
                                                     new [] {       11276,     1041 }, //ja-JP
                                                     new [] {       11349,     1042 }, //ko-KR
                                                     new [] {       11350,     1044 }, //no-NO
                                                     new [] {       11351,     1045 }, //pl-PL
                                                     new [] {       11352,     2070 }, //pt-PT
                                                     new [] {       11361,     1046 }, //pt-BR
                                                     new [] {       11353,     1049 }, //ru-RU
                                                     new [] {       11354,     1051 }, //sk-SK
                                                     new [] {       11355,     1034 }, //es-ES
                                                     new [] {       11359,     2058 }, //es-MX
                                                     new [] {       11360,     3082 }, //es-AR
                                                     new [] {       11356,     1053 }, //sv-SE
                                                     new [] {       11357,     1055 }, //tr-TR
                                                     // end with  {       8773,     1033 }
                                                     new [] {       8773,     1033 } //keyboard layout id for en-US
                                                 };
        
        // Ordering is so important, fatal if wrong order
        [Localizable(false)]
        public static string[] InstTypeTable = {
                                                   "Unknown",
                                                   "DSC Autosampler",
                                                   "2010 DSC",
                                                   "2910 DSC",
                                                   "2910 MDSC",
                                                   "2920 DSC",
                                                   "2920 MDSC",
                                                   "2050 TGA",
                                                   "2950 TGA HR",
                                                   "2950 TGA",
                                                   "AutoTGA 2950HR",
                                                   "AutoTGA 2950",
                                                   "2940 TMA",
                                                   "2960 SDT",
                                                   "2980 DMA",
                                                   "2970 DEA",
                                                   "Module Loader",
                                                   "983 DMA",
                                                   "TA Module Interface",
                                                   "slot-2910Auto",
                                                   "slot-2920Auto",
                                                   "slot-GoCats!",
                                                   "DSC Q10",
                                                   "DSC Q100",
                                                   "TGA Q50",
                                                   "TGA Q500",
                                                   "3950 AutoTGA(Not used)",
                                                   "TMA Q400",
                                                   "SDT Q600",
                                                   "DMA Q800",
                                                   "3970 DEA",
                                                   "3910 AutoDSC(Not used)",
                                                   "DSC Q1000",
                                                   "3920 AutoDSC(Not used)",
                                                   "DSC Q10P",//This is OHC
                                                   "TGA Q5000",
                                                   "ARG2",
                                                   "AR2000EX",
                                                   "{unused}",
                                                   "DSC Q20",
                                                   "DSC Q200",
                                                   "DSC Q2000",
                                                   "DSC Q20P",
                                                   "AresG2",
                                                   "RSAG2",
                                                   "AR1500EX",
                                                   "Reserve1",
                                                   "Reserve2",
                                                   "Reserve3",
                                                   "Reserve4",
                                                   "NGDMA",
                                                   "AresG3",
                                                   "AresRDA",
                                                   "DHR1",
                                                   "DHR2",
                                                   "DHR3",
                                                   "\0"
                                               };

        // Ordering is so important, fatal if wrong order
        public enum TA_ID : uint
        {
            /// <summary>
            /// Values 0 to 55 are the same as the indexes into InstTypeTable, because
            /// getInstrumentTypeByModleName casts the matching table index straight to TA_ID. For
            /// example, "DSC Q20" sits at index 39 and so becomes ID_Q20DSC (39). Inserting or
            /// removing a member before ID_DHR3 shifts every later mapping.
            /// </summary>
            ID_NULL = 0,
            ID_AutoDSC,
            ID_2010DSC,
            ID_2910DSC,
            ID_2910MDSC,
            ID_2920DSC,
            ID_2920MDSC,
            ID_2050TGA,
            ID_2950TGAhr,
            ID_2950TGA,
            ID_2950TGAhrAuto,
            ID_2950TGAAuto,
            ID_2940TMA,
            ID_2960SDT,
            ID_2980DMA,
            ID_2970DEA,
            ID_Loader,
            ID_983DMA,
            ID_MIM,
            ID_2910DSCAuto,
            ID_2920DSCAuto,
            ID_TESTINSTR,
            ID_Q10DSC,
            ID_Q100DSC,
            ID_Q50TGA,
            ID_Q500TGA,
            ID_3950TGAAuto,
            ID_Q400TMA,
            ID_Q600SDT,
            ID_3980DMA,
            ID_3970DEA,
            ID_3910DSCAuto,
            ID_Q1000DSC,
            ID_3920DSCAuto,
            ID_Q10PDSC,
            ID_Q5000TGA,
            ID_ARG2,
            ID_AR2000EX,
            ID_UNUSED1,
            ID_Q20DSC,
            ID_Q200DSC,
            ID_Q2000DSC,
            ID_Q20PDSC,
            ID_ARESG2,
            ID_RSAG2,
            ID_AR1500EX,
            Reserved1,
            Reserved2,
            Reserved3,
            Reserved4,
            NGDMA,
            ID_ARESG3,
            ID_ARESRDA,
            ID_DHR1,
            ID_DHR2,
            ID_DHR3,
            /// <summary>
            /// ID_HR10 through ID_DCR (56 to 59) have no named row in InstTypeTable. A model string
            /// reaches them only through Enum.TryParse on the member name or number.
            /// </summary>
            ID_HR10,
            ID_HR20,
            ID_HR30,
            ID_DCR,
            /// <summary>
            /// The explicit 100 starts a separate block, so NGDSC is 101 and NGSA is 106.
            /// ID_NGTHERMALEND (107) serves as the exclusive upper bound in isNGInstrument.
            /// </summary>
            ID_NGTHERMALOFFSET = 100,
            NGDSC,
            NGTGA,
            NGSDT,
            NGDMA2,     //DMS did not support "NGDMA", which is already used for Non-Thermal "RSA3"
            NGTMA,
            NGSA,       // 106, SorpSA
            ID_NGTHERMALEND,
            /// <summary>
            /// The explicit 200 starts another block, running from DSC2500 = 201 to DSC25L = 229.
            /// ID_MERCURYEND (230) is the exclusive upper bound in isNGInstrument.
            /// </summary>
            ID_MERCURYOFFSET = 200,
            DSC2500,
            TGA5500,
            SDT650,
            SA,
            DMA,
            TMA450,
            DSC250,
            DSC25,
            TGA550,
            TGA55,
            SDT650LT,
            SDT65,
            DSC25P,
            HPTGA750,
            X3DSC,
            DSC250M,
            DSC25M,
            TMA4500,
            HPTGA75,
            TMA450EM,
            HR10,
            HR20,
            HR30,
            HPTGA7500,
            TMARH,
            DCR,
            COINCELLDSC,
            DSC25JPN, //228 DSC 25 Jpn
            DSC25L, //229 DSC 25l
            ID_MERCURYEND,
            NUM_INST
        };

        /// <summary>
        /// Cached once at type load and searched by both SetLocale and GetLanguageName, so neither
        /// method enumerates cultures again.
        /// </summary>
        private static readonly CultureInfo[] allCultureInfos =
            CultureInfo.GetCultures( CultureTypes.AllCultures );

        /// <summary>
        /// Read from the resource file when the type loads, then passed as the location argument
        /// when instruments are listed by type.
        /// </summary>
        public static readonly string AnyLocation = Properties.Resources.StringAnyLocation;

        /// <summary>
        /// Also the answer for instruments that report language 0, and for language tags whose
        /// layout no culture matches.
        /// </summary>
        private const string EnglishUnitedStates = "en-US";
        /// <summary>
        /// Marker value in the preferred-language list: it means "keep the current Windows UI
        /// language if the application offers it".
        /// </summary>
        private const string MatchWindows = "ms-WIN";

        /// <summary>
        /// Set by the six-argument ShowInstrumentView before the dialog opens.
        /// </summary>
        internal static bool forNavigatorOnly;

        /// <summary>
        /// Filter text set by the six-argument ShowInstrumentView before the dialog opens.
        /// </summary>
        internal static string dispFilter;

        // Sets the UI culture whose name matches the given code; returns false if none matches
        private static bool SetLocale( string languageCode )
        {
            // Culture names are compared ordinally and must match exactly, so "en-us" does not
            // match "en-US".
            var locale = allCultureInfos.FirstOrDefault( c =>
                c.Name.Equals( languageCode, StringComparison.Ordinal ) );
            if ( locale == null )
            {
                return false;
            }

            // Sets both the default for threads created later and the current thread, so existing
            // and new threads pick up the same resources.
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = locale;
            System.Threading.Thread.CurrentThread.CurrentUICulture = locale;
            
            return true;
        }

        public static void LoadLanguageLocale()
        {
            // The dictionary maps a priority key to a culture name, or to the "ms-WIN" marker.
            SortedDictionary preferredLanguages = Properties.Settings.Default.PreferredLanguages;
            // A missing or empty preference list falls back to the LANG.cfg file; if that file is
            // absent, the UI culture is left as it is.
            if ( preferredLanguages == null || preferredLanguages.Count == 0 )
            {
                // fallback to LANG.cfg
                var langPath = Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData ) +
                    "\\CalroVex\\TRIOS\\Settings\\LANG.cfg";
                try
                {
                    // The whole file text is used as the culture name, so any extra characters
                    // around it make SetLocale find no match.
                    if ( File.Exists( langPath ) )
                    {
                        SetLocale( File.ReadAllText( langPath ) );
                    }
                }
                catch
                {
                    // ignored
                }
                return;
            }

            // "ms-WIN" keeps the current Windows UI language when the application offers it
            // (English, or a satellite folder for that language exists).
            var exeDir = Path.GetDirectoryName( Application.ExecutablePath );

            // A SortedDictionary yields its entries in ascending key order, so the lowest key has
            // the highest priority. If no entry applies, the culture stays as it was.
            foreach( var dictEntry in preferredLanguages )
            {
                // When the Windows language is not available, the loop goes on to the next
                // preference instead of stopping.
                if ( dictEntry.Value == MatchWindows )
                {
                    var sysLocale = Thread.CurrentThread.CurrentUICulture;
                    if ( sysLocale.Name == EnglishUnitedStates ||
                        Directory.Exists( Path.Combine( exeDir, sysLocale.Name ) ) )
                    {
                        // Stops the search and keeps the current UI culture. For example, a thread
                        // running as fr-FR with an "fr-FR" folder next to the executable keeps
                        // French.
                        break;
                    }
                }
                else if ( SetLocale( dictEntry.Value ) )
                {
                    // The first culture name that can be applied wins, and lower-priority entries
                    // are never looked at.
                    return;
                }
            }
        }
        
        /// <summary>
        /// Saves all user settings, including any PreferredLanguages set through the property
        /// below.
        /// </summary>
        public static void SaveSettings()
        {
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Passes straight through to the stored user setting; nothing is saved until SaveSettings
        /// or UpgradeSettingsIfNeeded runs.
        /// </summary>
        public static SortedDictionary PreferredLanguages
        {
            get
            {
                return Properties.Settings.Default.PreferredLanguages;
            }
            set
            {
                Properties.Settings.Default.PreferredLanguages = value;
            }
        }
      
        /// <summary>
        /// Restarts the broadcast listener. It returns 0 once a listener object exists; otherwise
        /// it returns the failure code set below, or 0 if the service checks passed. With
        /// waitComplete it also waits up to about 3 seconds for the UDP sockets to open.
        /// </summary>
        public static int CreateListener( bool waitComplete )
        {
            // Refreshes the shared Program flags on every call, so later checks see the current
            // service state.
            Program.TamaServiceInstalled = Program.IsTamaServiceInstalled();
            Program.RemoteHostAccessible = Program.IsRemoteHostAccessible();
            int result = 0;
            // An installed service with no remote host access and an unhealthy process is reported
            // only if no listener can be created, because a created listener makes the method
            // return 0.
            if( Program.TamaServiceInstalled && !Program.RemoteHostAccessible && !Program.IsTamaProcessOK() )
            {
                // process failed to start
                result = unchecked( (int)0x80004005 );
            }
            // Any existing listener is stopped first. StopListeningThreads sets EndThread and
            // waits for the sockets, which is what the creation check below needs.
            if( InstInfoAccess.ListeningObj != null )
            {
                StopListeningThreads();
                InstInfoAccess.ListeningObj = null;
            }
            // Creation needs the threads to be ended and the sockets to be closed. If the sockets
            // did not close during the stop wait, no listener is created and result is returned.
            if( InstInfoAccess.ListeningObj == null && UDPMessageListener.EndThread && UDPMessageListener.IsUdpSocketsClosed )
            {
                InstInfoAccess.ListeningObj = UDPMessageListener.CreateListenerObject( ListenerType.Broadcasting );
                // Normally we don't wait to complete
                if( InstInfoAccess.ListeningObj != null & waitComplete )
                {
                    // Polls at most 30 times at 100 ms, about 3 seconds, and stops early once the
                    // sockets report that they are open.
                    int count = 0;

                    while( count++ < 30 && UDPMessageListener.IsUdpSocketsClosed )
                    {
                        Thread.Sleep( 100 );
                    }
                }
            }
            return InstInfoAccess.ListeningObj == null ? result : 0;
        }

        /// <summary>
        /// Returns the shared lookup held by InstInfo directly, without asking the access object.
        /// </summary>
        public static DictionarySr<string, INSTRUMENT_DATA> GetInstSerialDataDictionary()
        {
            return InstInfo.SerialNoInstDataLookup;
        }

        /// <summary>
        /// Returns null when there is no access object or when the service gives back empty XML.
        /// Otherwise the XML is deserialized into a dictionary keyed by string.
        /// </summary>
        public static DictionarySr<string, string> GetInstIPSerialDictionary()
        {
            var insAccess = ( InstDataAccess as InstInfoAccess );
            if( insAccess != null )
            {
                string lookupXml = insAccess.GetIPSerialNoLookupXml();
                if( String.IsNullOrEmpty( lookupXml ) )
                {
                    return null;
                }
                else
                {
                    return ( ConnectionHelper.DeserializeString( lookupXml, typeof( DictionarySr<string, string> ) ) as DictionarySr<string, string> );
                }
            }

            return null;
        }

        /// <summary>
        /// Same pattern as GetInstIPSerialDictionary, but the XML is deserialized into INST_ACCESS
        /// values.
        /// </summary>
        public static DictionarySr<string, INST_ACCESS> GetSubInfoDictionary()
        {
            var insAccess = (InstDataAccess as InstInfoAccess);
            if( insAccess != null )
            {
                string lookupXml = insAccess.GetSubInfoDictionaryXml();
                if( String.IsNullOrEmpty( lookupXml ) )
                {
                    return null;
                }
                else
                {
                    return ( ConnectionHelper.DeserializeString( lookupXml, typeof( DictionarySr<string, INST_ACCESS> ) ) as DictionarySr<string, INST_ACCESS> );
                }
            }

            return null;
        }

        /// <summary>
        /// Asks the service for its process start time, keeps it in ServerStartTime and returns it.
        /// </summary>
        public static DateTime GetConnectServerTime()
        {
            var insAccess = ( InstDataAccess as InstInfoAccess );
            if( insAccess != null )
            {
                ServerStartTime = insAccess.ProcessStartTime();
            }
            return ServerStartTime;
        }

        /// <summary>
        /// Fetches one instrument's XML by serial number. mustWait is passed on to the access
        /// object unchanged.
        /// </summary>
        public static INSTRUMENT_DATA GetInstrumentInfoBySerialNumber( string instSerialNo, out bool outdated, bool mustWait )
        {
            // Every early return leaves outdated true, so callers treat a missing record as stale.
            outdated = true;
            if( String.IsNullOrEmpty( instSerialNo ) )
            {
                return null;
            }
            var insAccess = ( InstDataAccess as InstInfoAccess );
            if( insAccess != null )
            {
                string instrumentInfoXml = insAccess.GetInstrumentInfoXml( instSerialNo, mustWait );
                if( String.IsNullOrEmpty( instrumentInfoXml ) )
                {
                    return null;
                }
                else
                {
                    INSTRUMENT_DATA data = ( ConnectionHelper.DeserializeString( instrumentInfoXml, typeof( INSTRUMENT_DATA ) ) as INSTRUMENT_DATA );
                    if( data != null )
                    {
                        // tmRcv is read as whole seconds since the Unix epoch. For example, tmRcv
                        // = 86400 gives a moment exactly one day after the epoch.
                        DateTime p = new DateTime( data.tmRcv * TimeSpan.TicksPerSecond + ( new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).Ticks ), DateTimeKind.Utc );
                        // The record counts as current only if it was received 10 seconds or less
                        // before the local clock's present time.
                        outdated = ( DateTime.Now - p ).TotalSeconds > 10;
                    }
                    return data;
                }
            }

            return null;
        }

        // returns data for list of instruments of type instType
        // Returns null for type null or empty
        // Returned list can be length zero if none of type found
        public static List<INSTRUMENT_DATA> GetInstrumentInfoArrayByType( string instType )
        {
            if( String.IsNullOrEmpty( instType ) )
            {
                return null;
            }

            // A null or empty type has already returned null, so a null result here means missing
            // access or an error. An empty list means the query succeeded but found no instruments
            // of that type.
            var insAccess = ( InstDataAccess as InstInfoAccess );
            if( insAccess != null )
            {
                // AnyLocation is passed as the location argument, so this query is not tied to a
                // named location.
                string instrumentInfoXml = insAccess.GetInstrumentInfoArrayXml( instType, AnyLocation );
                if( String.IsNullOrEmpty( instrumentInfoXml ) )
                {
                    return null; // There has been an error, so return null
                }
                else
                {
                    return ( ConnectionHelper.DeserializeString( instrumentInfoXml, typeof( List<INSTRUMENT_DATA> ) ) as List<INSTRUMENT_DATA> );
                }
            }

            return null;
        }

        /// <summary>
        /// Queries the instrument at ipAddress and compares the serial number it reports with the
        /// one the caller expected.
        /// </summary>
        public static INSTRUMENT_DATA VerifyInstrumentInfoByIp( string ipAddress, string serialNo, out bool incorrectSerialNo )
        {
            // Starts as true so that every null return also reports a mismatch.
            incorrectSerialNo = true;
            if( String.IsNullOrEmpty( ipAddress ) )
            {
                return null;
            }
            var insAccess = ( InstDataAccess as InstInfoAccess );
            if( insAccess != null )
            {
                string instrumentInfoXml = insAccess.VerifyInstInfo( ipAddress );
                if( String.IsNullOrEmpty( instrumentInfoXml ) )
                {
                    return null;
                }
                else
                {
                    INSTRUMENT_DATA data = ( ConnectionHelper.DeserializeString( instrumentInfoXml, typeof( INSTRUMENT_DATA ) ) as INSTRUMENT_DATA );
                    if( data != null )
                    {
                        // An empty or null expected serial never counts as wrong. For example,
                        // expected "A1" against a reported "A2" gives true, while expected ""
                        // gives false whatever is reported.
                        incorrectSerialNo = !String.IsNullOrEmpty( serialNo ) && data.sInstSerial != serialNo;
                    }
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Hands the lookup to the access object, passing true as its second argument; returns null
        /// when there is no access object.
        /// </summary>
        public static INSTRUMENT_DATA GetInstDataFromIP( string ipAddress )
        {
            var insAccess = ( InstDataAccess as InstInfoAccess );

            if ( insAccess != null )
            {
                return insAccess.GetInstDataFromIP( ipAddress, true );
            }

            return null;
        }

        /// <summary>
        /// Shared by every XML-returning query here. Null or empty XML, or a null type, returns
        /// null; exceptions thrown by Deserialize reach the caller.
        /// </summary>
        public static object DeserializeString( string xmlData, Type type )
        {
            if ( string.IsNullOrEmpty( xmlData ) || type == null )
            {
                return null;
            }
            var ser = new XmlSerializer( type );
            using (var readStream = new StringReader(xmlData))
            {
                return ser.Deserialize(readStream);
            }
        }

        // Returns the instrument image from the resources, or null if none is found
        public static Bitmap GetInstrumentImage( string instType, int accy )
        {
            // The resource key is built from the type name plus the accessory bits.
            string imageName = GetInstImageName( instType, accy );
            Bitmap bmp = null;

            if( !string.IsNullOrEmpty( imageName ) )
            {
                Image img = (Image) Properties.Resources.ResourceManager.GetObject( imageName );
                if( img != null )
                {
                    // The resource image is copied into a new Bitmap, so the caller owns the
                    // returned object.
                    bmp = new Bitmap( img );
                }
            }

            return bmp;
        }

        // Generate image resource name
        // Returns "" if instType is not set.
        private static string GetInstImageName( string instType, int accy )
        {
            // Callers get an empty name here, and GetInstrumentImage then returns null.
            if( string.IsNullOrEmpty( instType ) )
            {
                return string.Empty;
            }

            // Spaces become underscores and Q1 DSC names are moved to Q2 names. For example, "DSC
            // Q10" becomes "DSC_Q20" and "DSC Q100" becomes "DSC_Q200", which then reaches the
            // Q200 branch below.
            string instImageName = instType.ToUpper();
            instImageName = instImageName.Replace( ' ', '_' );
            instImageName = instImageName.Replace( "DSC_Q1", "DSC_Q2" );

            // Accessory specific images
            if( instImageName == "TGA_Q5000" )
            {
                // For example, "TGA Q5000" with the IrTga accessory bit set gives "TGA_Q5000SA";
                // without that bit it gives "TGA_Q5000IR".
                instImageName += ( ( accy & ( long )IrAccy.IrTga ) > 0 ) ? "SA" : "IR";
            }

            // Standard images
            else if( instImageName == "DSC_Q200" ||
                    instImageName == "DSC_Q100" )
            {
                // Both Q100 and Q200 units show the Q2000 image when the Dsc2000 accessory bit is
                // set, and the Q200 image otherwise.
                instImageName = ( ( accy & ( long )DscAccy.Dsc2000 ) > 0 ) ? "DSC_Q2000" : "DSC_Q200";
            }
            else if( instImageName == "DSC_Q20P" )
            {
                instImageName = "DSC_Q20";
            }
            else if( instImageName == "HPTGA750"
                || instImageName == "HPTGA75"
                || instImageName == "HPTGA7500" )
            {
                // The three HPTGA models share one image resource.
                instImageName = "RUBOTGA";
            }
            else if( instImageName == "APEX_1" || instImageName == "LS1" )
            {
                instImageName = "APEX1";
            }
            else if( instImageName == "COINCELL" )
            {
                instImageName = "COINCELLDSC";
            }

            return instImageName;
        }

        /// <summary>
        /// Maps an instrument language tag to a culture name in two steps: tag to keyboard layout
        /// id through instLangId, then layout id to the first culture in allCultureInfos that has
        /// it.
        /// </summary>
        public static string GetLanguageName( uint tagID )
        {
            int localeKeyboardID = 0;

            // The scan stops at the first row whose tag matches, so with duplicate tags the
            // earlier row wins.
            for ( int slot = 0; slot < instLangId.Length; slot++ )
            {
                if ( instLangId[slot][0] == tagID )
                {
                    localeKeyboardID = instLangId[slot][1];
                    break;
                }
            }

            // An unknown tag gives an empty string, not en-US.
            if ( localeKeyboardID == 0 )
            {
                return string.Empty;
            }

            foreach ( CultureInfo cinfo in allCultureInfos )
            {
                if (cinfo.KeyboardLayoutId == localeKeyboardID)
                {
                    return cinfo.TextInfo.CultureName;
                }
            }

            // A known tag whose layout id matches no installed culture falls back to en-US.
            return EnglishUnitedStates;
        }

        /// <summary>
        /// Broadcasts a query for all instruments through the listener.
        /// </summary>
        public static void QueryInstrumentAll()
        {
            UDPMessageListener.SendQueryGetAll();
        }

        public static void QueryInstrumentType( string instType )
        {
            // Only the exact empty string falls back to the query for all instruments; any other
            // value, including null, is sent as a type filter.
            if (instType != "")
            {
                UDPMessageListener.SendQueryByInstrumentType(instType);
            }
            else
            {
                UDPMessageListener.SendQueryGetAll();
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive "CoinCell" is rewritten, so it matches the COINCELLDSC
        /// model name used elsewhere; any other value, including null, is returned unchanged.
        /// </summary>
        public static string NormalizeDiscoveredInstrumentModel(string sModel)
        {
            if (string.IsNullOrEmpty(sModel))
            {
                return sModel;
            }
            if (string.Equals(sModel, "CoinCell", StringComparison.Ordinal))
            {
                return "COINCELLDSC";
            }
            return sModel;
        }

        /// <summary>
        /// Turns a discovered INSTRUMENT_DATA record into the INST_ACCESS object the dialog and the
        /// shortcuts use.
        /// </summary>
        public static INST_ACCESS GetInstAccess( INSTRUMENT_DATA instInfo )
        {
            // A language tag of 0 means en-US. Any other tag goes through GetLanguageName, which
            // can return an empty string.
            var language =
                instInfo.nInstLanguage == 0
                    ? EnglishUnitedStates
                    : GetLanguageName(instInfo.nInstLanguage);

            // The same seconds-since-Unix-epoch conversion as in GetInstrumentInfoBySerialNumber;
            // the result becomes the connected time.
            var ticks = instInfo.tmRcv*TimeSpan.TicksPerSecond;
            var UNIX_START = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
            var OFFSET = new DateTime( ticks + UNIX_START.Ticks, DateTimeKind.Utc );
            // beMaster is true only when the master IP is neither 0 nor 0xFFFFFFFF. The model name
            // is normalized so CoinCell units match their TA_ID name.
            var iA = new INST_ACCESS(language)
            {
                beMaster = instInfo.nMasterIP != 0 && instInfo.nMasterIP != 4294967295u,
                dotIP = new System.Net.IPAddress(instInfo.nInstIp).ToString(),
                instSerialNo = instInfo.sInstSerial,
                instVersion = instInfo.InstrumentVersion,
                location = instInfo.sInstLocation,
                nAccy = (int)instInfo.nAccy,
                name = instInfo.sInstName,
                offline = instInfo.bOffline,
                portNo = instInfo.PortNumber,

                type = NormalizeDiscoveredInstrumentModel(instInfo.sModel),
                connected = OFFSET
            };
            return iA;
        }

        /// <summary>
        /// Writes a .lnk file on the desktop that starts this executable with connection arguments
        /// for the instrument. It returns false when there is no serial number, when
        /// updateExistedOnly is set and no shortcut exists, or when the type is not an NG
        /// instrument; in those cases nothing is deleted or saved.
        /// </summary>
        public static bool CreateShortcut(INST_ACCESS iA, bool updateExistedOnly,
            DesktopShortcutType shortcutType = DesktopShortcutType.Normal)
        {
            // The presence of TRIOSFrontier.ico next to the executable adds the "-Frontier" suffix
            // to the shortcut name.
            var macrosLib = false;
            var frontierIcon = System.Windows.Forms.Application.StartupPath + "\\TRIOSFrontier.ico";

            if (File.Exists(frontierIcon))
                macrosLib = true;
            // Local instruments are named by serial number, remote ones by "name @location". For
            // example, name "DSC1", location "Lab", no Frontier icon and a Normal shortcut give
            // "DSC1 @Lab.lnk"; a QCView shortcut adds "-OneTouch".
            var filePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)+"\\"+
                (iA.dotIP=="localhost"? 
                iA.instSerialNo.TrimEnd(new char[]{'\r', '\n'}): 
                iA.name.TrimEnd(new char[]{'\r', '\n'})+" @" + iA.location.TrimEnd(new char[]{'\r', '\n'}))
                +(macrosLib ? "-Frontier":"")
                +(shortcutType == DesktopShortcutType.QCView ? "-OneTouch":string.Empty)+".lnk";

            // Create the WshShellClass object - the core of the COM interop dll
            shell = new IWshRuntimeLibrary.WshShellClass();

            //hack to work around the issue of shortcut being hidden from Windows explorer and Windows file dialogs
            //we first save the short without required file preventing it from being hidden.
            //then we rename the file to fix the shortcut
            //note that we can't do file rename until after the shortcut is created
            var tempFilePath = Path.GetDirectoryName(filePath) + "\\__temp__.lnk";
            // Only the final file name is kept, because the temporary shortcut is later renamed to
            // it in the same folder.
            var fileName= Path.GetFileName(filePath);
            // Create the shortcut
            var shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(tempFilePath);
            //Set values for the shortcut
            shortcut.TargetPath = GetTAProgramPathName( iA.instSerialNo, iA );
            // An empty target means a serial number is missing, so no shortcut is made.
            if( shortcut.TargetPath.Length==0 )
                return false;

            // Checked before anything is written, so update-only calls never create new files.
            if (!File.Exists(filePath) && updateExistedOnly)
                return false;

            shortcut.WorkingDirectory = Path.GetDirectoryName(shortcut.TargetPath);
            var instrumentName = iA.type;
            // For types starting with "NG", the description uses InstTypeName instead of the raw
            // model string.
            if (instrumentName.StartsWith("NG"))
                instrumentName = iA.InstTypeName; //some ng insrtuments show as NG+A and NG+T, so use full name
            shortcut.Description = "TA Instrument: "+instrumentName;
            shortcut.IconLocation = GetIconLocation(GetIconName(iA.type, shortcutType));
            
            // The model string is mapped to a TA_ID; only NG instruments get arguments and a
            // shortcut.
            var type = getInstrumentTypeByModleName( iA.type );
            if( isNGInstrument( type ) )
            {
                // For example, serial "S1", type "NGDSC" and dotIP "localhost" give "--serial "S1"
                // --type NGDSC --ip localhost:<port> --offline true --hideconnform true". The port
                // is written with the invariant culture.
                shortcut.Arguments = String.Format( "--serial \"{0}\" --type {1} --ip {2}:{3} --offline {4} --hideconnform true", iA.instSerialNo, iA.type, iA.dotIP, iA.portNo.ToString(CultureInfo.InvariantCulture), (iA.dotIP != null && iA.dotIP == "localhost") ? "true" : "false" );
                if (shortcutType == DesktopShortcutType.QCView)
                {
                    shortcut.Arguments += " --QCMode true";
                }
            }
            else
            {
                return false;
            }

            // The old shortcut is deleted before saving, so the rename below does not collide with
            // it.
            if (File.Exists(filePath))
                File.Delete(filePath);
            shortcut.Save();
            // Waits one second after saving before the temporary file is renamed.
            Thread.Sleep(1000);
            //rename the file to fix the disappearing shortcut issue.
            try
            {
                // A failed rename is only shown in a message box; the method still returns true.
                File.Move(tempFilePath, Path.Combine(Path.GetDirectoryName(tempFilePath), fileName));
            }
            catch (Exception ex)
            {
                TAMessageBox.Show(ex.ToString(), @"CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
            }
            // Tells the shell to refresh, so the new or updated shortcut shows up.
            RefreshDesktop();
            return true;
        }

        /// <summary>
        /// QCView shortcuts always use the "autopilot" icon; other shortcuts use the instrument
        /// type name as the icon name.
        /// </summary>
        private static string GetIconName(string instrumentName, DesktopShortcutType shortcutType)
        {
            if (shortcutType == DesktopShortcutType.QCView)
            {
                return "autopilot";
            }

            return instrumentName;
        }

        /// <summary>
        /// Raises a shell change notification with no item pointers; called after each saved
        /// shortcut.
        /// </summary>
        public static void RefreshDesktop()
        {
            SHChangeNotify(0x8000000, 0x1000, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Runs the command through "cmd /c" with no window and reads all standard output before
        /// writing it to the console. Any exception is shown in a message box.
        /// </summary>
        private static void ExecuteCommand(string command)
        {
            try
            {
                var procStartInfo = new ProcessStartInfo("cmd", "/c " + command);
                procStartInfo.RedirectStandardOutput = true;
                procStartInfo.UseShellExecute = false;
                procStartInfo.CreateNoWindow = true;
                var proc = new Process {StartInfo = procStartInfo};
                proc.Start();
                Console.WriteLine(proc.StandardOutput.ReadToEnd());
            }
            catch (Exception ex)
            {
                TAMessageBox.Show(ex.ToString(), @"CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
            }
        }

        /// <summary>
        /// Search order: icons\&lt;exe name&gt;\&lt;type&gt;.ico, then icons\&lt;type&gt;.ico, then
        /// icons\&lt;exe name&gt;\app.ico, then icons\app.ico. The last path is returned even if
        /// the file does not exist.
        /// </summary>
        public static string GetIconLocation(string instType)
        {
            var fileName = Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
            var rootDir = System.Windows.Forms.Application.StartupPath +"\\icons\\" + fileName+"\\";
            var iconLoc = FindIconLocation(instType, rootDir);
            if (string.IsNullOrEmpty(iconLoc))
            {
                var iconsDir = System.Windows.Forms.Application.StartupPath + "\\icons\\";
                iconLoc = FindIconLocation(instType, iconsDir);
                if (string.IsNullOrEmpty(iconLoc))
                {
                    iconLoc = rootDir + "app.ico";
                    if (!File.Exists(iconLoc))
                        iconLoc = iconsDir + "app.ico";
                }
            }
            return iconLoc;
        }

        /// <summary>
        /// Returns the path only when the icon file exists; otherwise it returns an empty string,
        /// which tells the caller to try the next folder.
        /// </summary>
        private static string FindIconLocation(string instType, string path)
        {
            var iconLoc = path + instType + ".ico";
            if (File.Exists(iconLoc))
                return iconLoc;

            return string.Empty;
        }

        /// <summary>
        /// True only for the rheometer-family IDs listed below; ID_NULL and every other ID give
        /// false.
        /// </summary>
        public static bool isRAInstrument( TA_ID instTypeID )
        {
            if( instTypeID == TA_ID.ID_NULL )
            { return false; }

            if( instTypeID == TA_ID.ID_ARG2
                || instTypeID == TA_ID.ID_AR2000EX
                || instTypeID == TA_ID.ID_AR1500EX
                || instTypeID == TA_ID.ID_DHR1
                || instTypeID == TA_ID.ID_DHR2
                || instTypeID == TA_ID.ID_DHR3
                || instTypeID == TA_ID.ID_HR10
                || instTypeID == TA_ID.ID_HR20
                || instTypeID == TA_ID.ID_HR30 )
                return true;

            return false;
        }

        /// <summary>
        /// True for IDs 22 to 35 (ID_Q10DSC to ID_Q5000TGA) and 39 to 42 (ID_Q20DSC to ID_Q20PDSC).
        /// For example, ID_Q100DSC (23) gives true, and ID_ARG2 (36) gives false.
        /// </summary>
        public static bool isElsaFen( TA_ID instTypeID )
        {
            if( instTypeID == TA_ID.ID_NULL )
            { return false; }

            if( ( ( uint ) instTypeID > ( uint ) TA_ID.ID_TESTINSTR && ( uint ) instTypeID <= ( uint ) TA_ID.ID_Q5000TGA )
                   || ( ( uint ) instTypeID >= ( uint ) TA_ID.ID_Q20DSC && ( uint ) instTypeID <= ( uint ) TA_ID.ID_Q20PDSC ) )
                return true;

            return false;
        }

        /// <summary>
        /// Tests the specified instrument type to see if it is an NG thermal instrument.
        /// </summary>
        /// <param name="instType">The instrument type. See <see cref="ConnectionHelper.InstTypeTable"/>.</param>
        /// <returns>A value indicating whether the specified  instrument type is an NG thermal instrument.</returns>
        public static bool IsNgThermal([Localizable(false)] string instType)
        {
            // Exact, case-sensitive string comparison. "NGDMA2" and "NGTMA" are not counted here.
            return instType == "NGDSC" || instType == "NGTGA" || instType == "NGSA" || instType == "NGSDT";
        }

        /// <summary>
        /// Decides whether CreateShortcut builds a shortcut. Besides the listed IDs, it accepts 101
        /// to 106 and 201 to 229 through the exclusive bounds of the two offset blocks. For
        /// example, NGSDT (103) gives true, and ID_NGTHERMALEND (107) gives false.
        /// </summary>
        public static bool isNGInstrument( TA_ID instTypeID )
        {
            if( instTypeID == TA_ID.ID_NULL )
            { return false; }

            if( ( ( uint ) instTypeID >= ( uint ) TA_ID.ID_ARESG2 && ( uint ) instTypeID <= ( uint ) TA_ID.ID_AR1500EX )
                || instTypeID == TA_ID.ID_AR2000EX
                || instTypeID == TA_ID.ID_ARG2
                || instTypeID == TA_ID.NGDMA
                || instTypeID == TA_ID.ID_ARESG3
                || instTypeID == TA_ID.ID_ARESRDA
                || instTypeID == TA_ID.NGDMA
                || ( ( uint ) instTypeID > ( uint ) TA_ID.ID_NGTHERMALOFFSET && ( uint ) instTypeID < ( uint ) TA_ID.ID_NGTHERMALEND )
                || instTypeID == TA_ID.ID_DHR1
                || instTypeID == TA_ID.ID_DHR2
                || instTypeID == TA_ID.ID_DHR3
                || instTypeID == TA_ID.ID_HR10
                || instTypeID == TA_ID.ID_HR20
                || instTypeID == TA_ID.ID_HR30
                || instTypeID == TA_ID.ID_DCR
                || ( ( uint ) instTypeID > ( uint ) TA_ID.ID_MERCURYOFFSET && ( uint ) instTypeID < ( uint ) TA_ID.ID_MERCURYEND )
               )
            {
                return true;
            }

            // Checks the process command line for "/CS true" in any letter case; a match at
            // position 0 does not count.
            if( System.Environment.CommandLine.IndexOf( "/CS true", StringComparison.OrdinalIgnoreCase ) > 0 )
            {
                if( instTypeID == TA_ID.ID_ARG2 || instTypeID == TA_ID.ID_AR2000EX || instTypeID == TA_ID.ID_AR1500EX )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// First looks for the model name in InstTypeTable, ignoring case and using the current
        /// culture, and returns the matching index as a TA_ID. For example, "tga q500" returns
        /// index 25, ID_Q500TGA.
        /// </summary>
        public static TA_ID getInstrumentTypeByModleName( string model )
        {
            int index;
            for( index = 0; index < InstTypeTable.Length; index++ )
            {
                if( InstTypeTable[index].Equals( model, StringComparison.CurrentCultureIgnoreCase ) )
                {
                    return ( TA_ID ) index;
                }
            }
            TA_ID id;
            // Names not in the table are parsed as enum member names or numbers, case-sensitively.
            // For example, "NGDSC" gives NGDSC (101). A failed parse leaves the default, ID_NULL.
            Enum.TryParse( model, out id );
            return id;
        }

        // Returns the program path name, or "" if a serial number is missing.
        // Validation of serial number is not done here
        public static string GetTAProgramPathName( string instSerialNo, INST_ACCESS iA )
        {
            // Both the given serial and the one on iA must be non-empty. The path returned is
            // always the running executable, so shortcuts start this same program.
            if( String.IsNullOrEmpty( instSerialNo )
                || String.IsNullOrEmpty( iA.instSerialNo )
                )
                return string.Empty;
            return System.Windows.Forms.Application.ExecutablePath;
        }

        /// <summary>
        /// Ends the listening threads and closes the singleton mutex.
        /// </summary>
        public static void StopListeningThreads()
        {
            // Asks the listener threads to stop, then waits up to 30 × 100 ms for the sockets to
            // close.
            UDPMessageListener.EndThread = true;

            int waitCount = 0;
            while( waitCount++ < 30 && !UDPMessageListener.IsUdpSocketsClosed )
            {
                Thread.Sleep( 100 );
            }

            // Cleared even if the sockets have not closed yet. In that case CreateListener will
            // not create a new listener until they do.
            InstInfoAccess.ListeningObj = null;

            // Releasing the mutex lets another listener be created later, in this process or in
            // another.
            if( UDPMessageListener.singletonMutex != null )
            {
                UDPMessageListener.singletonMutex.Close();
                UDPMessageListener.singletonMutex = null;
            }
        }

        //=====================================================================================
        //  Modal form: InstrumentVeiw
        //=====================================================================================
        public static INST_ACCESS ShowInstrumentView(string instSerialNo, string title, string filter, bool forNavigator, string extraTextForFileName, bool autopilotEnabled, Icon icon = null)
        {
            // These three statics stay set after the dialog closes, until another six-argument
            // call changes them.
            forNavigatorOnly = forNavigator;
            dispFilter = filter;
            ExtraFileName = extraTextForFileName;

            return ShowInstrumentView( instSerialNo, title, autopilotEnabled, icon );
        }

        public static INST_ACCESS ShowInstrumentView(string instSerialNo, string title, bool autopilotEnabled)
        {
            // Service-key detection is switched on only for this call. The flag is read after the
            // dialog closes and then switched off, so later dialogs do not detect it.
            InstrumentVeiw.DetectServiceKey = true;
            var result = ShowInstrumentView( instSerialNo, title, autopilotEnabled, null );
            var serviceKeyCombinationPressed = InstrumentVeiw.ServiceKeyCombinationPressed;
            InstrumentVeiw.DetectServiceKey = false;
            if( serviceKeyCombinationPressed )
            {
                result.userLevel = "Service";
            }
            return result;
        }

        public static INST_ACCESS ShowInstrumentView( string instSerialNo, string title,
            bool autopilotEnabled, Icon icon = null )
        {
            // A listener is started, waiting for its sockets, only when none exists or its sockets
            // are closed.
            if ( ( InstInfoAccess.ListeningObj == null || UDPMessageListener.IsUdpSocketsClosed ) )
            {
                try
                {
                    // A "Singleton violation" message ends the call with no selection. Any other
                    // failure is shown, and the dialog still opens.
                    CreateListener( true );
                }
                catch( Exception x )
                {
                    // Only the singleton violation aborts. Any other listener failure is shown,
                    // and the dialog is shown anyway.
                    if( x.Message == "Singleton violation" )
                    {
                        TAMessageBox.Show( Properties.Resources.MultipleListener, Properties.Resources.FailedToStart, MessageBoxIcon.Hand, "" );
                        return default( INST_ACCESS );
                    }
                    TAMessageBox.Show( x.Message, Properties.Resources.FailedToStart, MessageBoxIcon.Hand, "" );
                }
            }

            // The default serial and autopilot flag are set before the dialog is shown.
            var iViewForm = new InstrumentVeiw {DefaultSerialNo = instSerialNo, AutoPilotEnabled = autopilotEnabled};
            using (var dlgWrap = DialogWrapper.CreateFromForm(iViewForm))
            {
                // The first delegate sets up the form, the second reads the chosen button and its
                // Tag, and the third supplies an OK result with no button. The check below treats
                // that result as nothing chosen.
                var (dret, btnSelInst) = dlgWrap.ShowDialog(frm =>
                    {
                        frm.SetDesktopLocation( 10, 10 );

                        // Override default title if requested
                        if( !string.IsNullOrEmpty( title ) )
                        {
                            frm.Text = title;
                        }

                        // Override default icon if requested
                        if( icon != null )
                        {
                            frm.Icon = icon;
                        }
                    }
                    , ( r, frm ) => (                            
                        btn: frm.SelectedInstPicButton,
                        sender: frm.SelectedInstPicButton.Tag
                    )
                    , () => ( DialogResult.OK, (btn: (TAPictureButton) null, sender: (object) null) ) );

                // Show the instrument dlg box
                if( ( dret == DialogResult.OK ) && ( btnSelInst.btn != null ) && ( btnSelInst.sender != null ) )
                {
                    // The user has double clicked on one of the instruments shown in the dialog box and
                    // we wish to communicate back to TA Orchestrator and inform of the instrument and its
                    // IP address etc. of the instrument selected.
                    var iA = (INST_ACCESS) btnSelInst.sender;
                    // The chosen instrument gets the UI culture that is active now, which
                    // LoadLanguageLocale may have set.
                    iA.language = Thread.CurrentThread.CurrentUICulture.Name; 

                    return iA;
                }
                return default( INST_ACCESS );
            }
        }

        /// <summary>
        /// Marker files are checked in a fixed order, and each match overrides the ones before it,
        /// so the highest level wins. For example, LimitedMode.txt and AdministratorMode.txt
        /// together give "Administrator". With no marker files the result is "Normal".
        /// </summary>
        public static string GetUserLevelFromFile()
        {
            var instrumentAccessCachePath = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) +
                "\\CalroVex\\InstrumentAccessCache\\";
            var ret = "Normal";
            if( File.Exists( instrumentAccessCachePath + "LimitedMode.txt" ) )
                ret = "Limited";
            if( File.Exists( instrumentAccessCachePath + "NormalMode.txt" ) )
                ret = "Normal";
            if( File.Exists( instrumentAccessCachePath + "AdministratorMode.txt" ) )
                ret = "Administrator";
            // A service key combination pressed in the dialog also counts as Service mode, but the
            // marker files checked after it still override it.
            if( File.Exists( instrumentAccessCachePath + "ServiceMode.txt" ) || InstrumentVeiw.ServiceKeyCombinationPressed)
                ret = "Service";
            if( File.Exists( instrumentAccessCachePath + "ManufacturingMode.txt" ) )
                ret = "Manufacturing";
            if( File.Exists( instrumentAccessCachePath + "EngineeringMode.txt" ) )
                ret = "Engineering";
            if( File.Exists( instrumentAccessCachePath + "TestingMode.txt" ) )
                ret = "Testing";
            if( File.Exists( instrumentAccessCachePath + "SuperUserMode.txt" ) )
                ret = "SuperUser";

            return ret;
        }

        public static void UpgradeSettingsIfNeeded()
        {
            // Runs once: Upgrade pulls values from an earlier settings version, and NeedsUpdate is
            // cleared and saved so later starts skip this step.
            if( Properties.Settings.Default.NeedsUpdate )
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.NeedsUpdate = false;
                Properties.Settings.Default.Save();
            }
        }
    }
}
