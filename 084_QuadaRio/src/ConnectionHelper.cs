/*
 * Serves as a static gateway to instrument discovery: CreateListener starts a UDP broadcast
 * listener, and the query methods ask instruments to announce themselves. The lookup methods pull
 * XML from a lazily created InstInfoAccess and turn it into typed objects through
 * DeserializeString. ShowInstrumentView makes sure a listener is running, shows a picker and
 * returns the chosen INST_ACCESS. TA_ID and InstTypeTable classify models, and CreateShortcut uses
 * that to write desktop links that relaunch this executable for one instrument. Locale helpers
 * pick the UI culture from saved preferences, a config file or Windows. All state is static, so
 * every caller shares one listener and one data access object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using QuadaRio.Properties;

namespace QuadaRio
{
    /// <summary>
    /// Every member is static, so the class carries no per-instance state. The shortcut shell, the
    /// cached server time, the dialog filter settings and the data access object are shared
    /// process-wide.
    /// </summary>
    public class ConnectionHelper
    {
        /// <summary>
        /// Rebuilt on each CreateShortcut call. It is used only there, as the COM object that
        /// creates the shortcut.
        /// </summary>
        private static IWshRuntimeLibrary.WshShellClass shell;
        /// <summary>
        /// Location argument that GetInstrumentInfoArrayByType passes along with the type on every
        /// call; its text comes from the resources.
        /// </summary>
        public static readonly string AnyLocation = Resources.StringAnyLocation;

        // These are the unedited official instrument ID values.
        public enum TA_ID : uint
        {
            /// <summary>
            /// Members up to ID_HR30 take the consecutive values 0 to 58. For 0 to 55, each value
            /// is also the index of its display name in InstTypeTable. Two later blocks start at
            /// explicit values.
            /// </summary>
            ID_NULL,    // = ''
            ID_AutoDSC,
            ID_2010DSC,
            ID_2910DSC, // 2910 changed to autoDSC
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
            // These IDs are for the new instruments.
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
            Reserved6,
            Reserved7,
            ID_DHR1,
            ID_DHR2,
            ID_DHR3,
            ID_HR10,
            ID_HR20,
            ID_HR30,
            /// <summary>
            /// Thermal block: ID_NGTHERMALOFFSET is 100, NGDSC through NGSA take 101 to 106, and
            /// ID_NGTHERMALEND closes the block at 107. isNGInstrument tests the open range between
            /// these two markers.
            /// </summary>
            ID_NGTHERMALOFFSET = 100,
            NGDSC, NGTGA, NGSDT, NGDMA2, NGTMA, NGSA,
            ID_NGTHERMALEND = 107,
            /// <summary>
            /// Second block: ID_MERCURYOFFSET is 200, DSC2500 through HPTGA7500 take 201 to 224,
            /// and ID_MERCURYEND is 225. HR10, HR20 and HR30 here are distinct values from ID_HR10,
            /// ID_HR20 and ID_HR30 at 56 to 58.
            /// </summary>
            ID_MERCURYOFFSET = 200,
            DSC2500, TGA5500, SDT650, SA, DMA, TMA450, DSC250, DSC25, TGA550, TGA55, SDT650LT, SDT65, DSC25P, HPTGA750,
            X3DSC, DSC250M, DSC25M, TMA4500, HPTGA75, TMA450EM, HR10, HR20, HR30, HPTGA7500,
            ID_MERCURYEND = 225,
            NUM_INST = 226,
        };

        /// <summary>
        ///     This must be in the same order as TA_ID; "Unknown" is not defined there. Of course,
        ///     string parameters need not be localized.
        /// </summary>
        [Localizable(false)]
        public static string[] InstTypeTable = {
            // 0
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
            // 10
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
            // 20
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
            // 30
            "3970 DEA",
            "3910 AutoDSC(Not used)",
            "DSC Q1000",
            "3920 AutoDSC(Not used)",
            "DSC Q10P",
            "TGA Q5000",
            "ARG2",
            "AR2000EX",
            "{unused}",
            "DSC Q20",
            // 40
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
            // 50
            "NGDMA",
            "Reserve6",
            "Reserve7",
            "DHR1",
            "DHR2",
            "DHR3",
            "\0"
        };

        #region Language
        /// <summary>
        /// Fallback culture name. ForceEnglish uses it, LoadLanguageLocale falls back to it when
        /// nothing else applies, GetInstAccess uses it for language tag 0, and GetLanguageName uses
        /// it as its two-letter default.
        /// </summary>
        private const string EnglishUnitedStates = "en-US";
        /// <summary>
        /// Sentinel preference value meaning "keep the UI culture the thread already has", checked
        /// in LoadLanguageLocale.
        /// </summary>
        private const string MatchWindows = "ms-WIN";
        #endregion Languages

        /// <summary>
        /// Set from the extraTextForFileName argument of the seven-parameter ShowInstrumentView;
        /// only this class can change it.
        /// </summary>
        internal static string ExtraFileName { get; private set; }

        /// <summary>
        /// Refreshed by GetConnectServerTime each time it queries the data access object. The
        /// setter is public, so other code can also overwrite it.
        /// </summary>
        public static DateTime ServerStartTime { get; set; }

        /// <summary>
        ///     Data object instance
        /// </summary>
        public static object InstDataAccess
        {
            // Creates the InstInfoAccess on the first read and returns that one object on later
            // reads. The property is typed object, so callers in this class cast it back with "as
            // InstInfoAccess".
            get
            {
                if (instDataAccess == null)
                {
                    instDataAccess = new InstInfoAccess();
                }
                return instDataAccess;
            }
        }

        /// <summary>
        /// Backing field for InstDataAccess; it stays null until the first read.
        /// </summary>
        private static object instDataAccess;

        /// <summary>
        /// Switches the UI culture through SetLocale and also sets the formatting culture, both for
        /// the current thread and as the default for new threads. As a result, dates and numbers
        /// come out as en-US, and so do resources.
        /// </summary>
        public static void ForceEnglish()
        {
            SetLocale(EnglishUnitedStates);
            var newCulture = CultureInfo.CreateSpecificCulture(EnglishUnitedStates);
            CultureInfo.DefaultThreadCurrentCulture = newCulture;
            Thread.CurrentThread.CurrentCulture = newCulture;
        }

        /// <summary>
        /// Applies the culture to the UI culture only, for the current thread and as the default
        /// for new threads. It returns false and changes nothing when the code is null or not
        /// recognised, which lets callers try a fallback.
        /// </summary>
        private static bool SetLocale(string languageCode)
        {
            try
            {
                // Exception is thrown by CreateSpecificCulture for any unrecognized language code.
                var newCulture = CultureInfo.CreateSpecificCulture(languageCode);
                CultureInfo.DefaultThreadCurrentUICulture = newCulture;
                Thread.CurrentThread.CurrentUICulture = newCulture;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses the UI culture. With no saved preferences, it reads a culture name from a
        /// LANG.cfg file under roaming application data and falls back to en-US. Otherwise it walks
        /// the saved preferences in ascending key order and stops at the first one it can honour.
        /// Example: preferences {1: "ms-WIN", 2: "de-DE"} on a thread in fr-FR, with no fr-FR
        /// folder beside the executable, skip the first entry and apply de-DE.
        /// </summary>
        public static void LoadLanguageLocale()
        {
            // A SortedDictionary, so the integer key sets the priority order of the loop below.
            var languages = Settings.Default.PreferredLanguages;
            var isoLocale = EnglishUnitedStates; // default language if the system language is not avaialble in application

            if (languages == null || languages.Count == 0) // no preference in connect app
            {
                // connect.exe may be used independently, so read the language setting file.
                var fullName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Northwind Labs\\TRIOS\\Settings\\LANG.cfg";

                try
                {
                    // The whole file text is used unchanged as the culture name. A missing or
                    // unreadable file leaves isoLocale at en-US.
                    isoLocale = File.ReadAllText(fullName);
                }
                catch
                {
                    // failed, it is okay
                }

                // force the locale change
                if (!SetLocale(isoLocale))
                    SetLocale(EnglishUnitedStates);
            }
            else
            {
                // Folder of the running executable, where subfolders named after cultures are
                // looked for.
                var triosPath = Path.GetDirectoryName(Application.ExecutablePath);

                System.Diagnostics.Debug.Assert(triosPath != null, "Trios Directory cannot be null");
                foreach (var lang in languages)
                {
                    // If PreferWindows, we can only match C.W. and ms-WIN.
                    // C.W. requires fallback if not fully installed: check triosPath.
                    // CC.CC is chosen arbitrarily from TRIOS (C)ompletely localized choices.
                    // TRIOS has a more specific list because it uses Windows dialogs that
                    //      cannot be changed within the application.
                    if (lang.Value == MatchWindows)
                    {
                        // Whatever UI culture the thread has now is kept if accepted, because any
                        // successful SetLocale would already have ended the loop.
                        var culture = Thread.CurrentThread.CurrentUICulture;
                        // en-US is accepted as is. Any other culture is kept only if a subfolder
                        // with its exact name exists beside the executable; otherwise the next
                        // preference is tried.
                        if (culture.Name != EnglishUnitedStates
                            && !Directory.Exists(Path.Combine(triosPath, culture.Name)))
                            continue;
                        // any failure is poor yet non-fatal; SetLocale will default.
                        break;
                    }

                    // The first preference that is a valid culture wins. If no entry is applied,
                    // the loop ends with the UI culture left as it was.
                    if (SetLocale(lang.Value))
                        break;
                }
            }
        }

        /// <summary>
        /// Persists the current user settings, including PreferredLanguages after it has been
        /// reassigned.
        /// </summary>
        public static void SaveSettings()
        {
            Settings.Default.Save();
        }

        /// <summary>
        /// Direct pass-through to the stored preferences. Assigning a new dictionary is not written
        /// to disk until SaveSettings runs.
        /// </summary>
        public static SortedDictionary<int, string> PreferredLanguages
        {
            get { return Settings.Default.PreferredLanguages; }
            set { Settings.Default.PreferredLanguages = value; }
        }

        /// <summary>
        /// Starts or restarts the UDP broadcast listener and returns 0 when a listening object
        /// exists afterwards. Otherwise it returns E_FAIL if three conditions hold: the
        /// multiple-access service is installed, the remote host is unreachable, and the process
        /// check fails. In every other case it returns 0. With waitComplete true, it also polls
        /// until the sockets report open.
        /// </summary>
        public static int CreateListener(bool waitComplete)
        {
            // If the multiple access service is installed and the remote host is not accessible,
            // check that its process is running; otherwise the instrument will not be found, in general.
            Program.TamaServiceInstalled = Program.IsTamaServiceInstalled();
            // Both flags are refreshed on each call and stored on Program.
            Program.RemoteHostAccessible = Program.IsRemoteHostAccessible();
            var errorCode = 0;

            if (Program.TamaServiceInstalled && !Program.RemoteHostAccessible)
            {
                // This check only chooses the code returned if no listener can be made. It does
                // not stop the creation attempt below.
                if (!Program.IsTamaProcessOK())
                    errorCode = unchecked((int)0x80004005); // HRESULT E_FAIL
            }

            // Any existing listener is torn down first, so a second call restarts listening rather
            // than reusing the old listener.
            if (InstInfoAccess.ListeningObj != null)
            {
                // Get Connect started now.
                StopListeningThreads();
                InstInfoAccess.ListeningObj = null;
            }

            // A new listener is created only once the old threads have been told to end and the
            // sockets report closed. If StopListeningThreads gave up while sockets were still
            // open, ListeningObj stays null and errorCode is returned.
            if (InstInfoAccess.ListeningObj == null && UDPMessageListener.EndThread && UDPMessageListener.IsUdpSocketsClosed)
            {
                InstInfoAccess.ListeningObj = UDPMessageListener.CreateListenerObject(
                    ListenerType.Broadcasting);

                if (InstInfoAccess.ListeningObj != null && waitComplete)
                {
                    // Just wait quickly, but do come back: at most 30 waits of 100 ms
                    // while the sockets are not yet open.
                    var i = 0;
                    while (i++ < 30 && UDPMessageListener.IsUdpSocketsClosed)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            // The result depends only on whether the object exists, not on whether the sockets
            // opened in time. Example: service installed, host unreachable and process check
            // failed, but a listener created, gives 0. The same failures with no listener give
            // E_FAIL, which is -2147467259 as an int.
            return InstInfoAccess.ListeningObj != null ? 0 : errorCode;
        }

        /// <summary>
        /// Reads InstInfo.SerialNoInstDataLookup directly, instead of going through the XML round
        /// trip the other lookups use.
        /// </summary>
        public static DictionarySr<string, INSTRUMENT_DATA> GetInstSerialDataDictionary()
        {
            return InstInfo.SerialNoInstDataLookup;
        }

        /// <summary>
        /// Fetches the lookup as XML and deserializes it. It returns null when the XML is null or
        /// empty, or when it does not deserialize to this dictionary type.
        /// </summary>
        public static DictionarySr<string, string> GetInstIPSerialDictionary()
        {
            var access = InstDataAccess as InstInfoAccess;
            if (access != null)
            {
                var xml = access.GetIPSerialNoLookupXml();
                if (string.IsNullOrEmpty(xml))
                    return null;
                return DeserializeString(xml, typeof (DictionarySr<string, string>)) as DictionarySr<string, string>;
            }
            return null;
        }

        /// <summary>
        /// Same XML round trip as GetInstIPSerialDictionary, for the dictionary of INST_ACCESS
        /// entries.
        /// </summary>
        public static DictionarySr<string, INST_ACCESS> GetSubInfoDictionary()
        {
            var access = InstDataAccess as InstInfoAccess;
            if (access != null)
            {
                var xml = access.GetSubInfoDictionaryXml();
                if (string.IsNullOrEmpty(xml))
                    return null;
                return DeserializeString(xml, typeof (DictionarySr<string, INST_ACCESS>)) as DictionarySr<string, INST_ACCESS>;
            }
            return null;
        }

        /// <summary>
        /// Asks the data access object for the process start time and caches it in ServerStartTime
        /// before returning it.
        /// </summary>
        public static DateTime GetConnectServerTime()
        {
            var access = InstDataAccess as InstInfoAccess;
            if (access != null)
            {
                ServerStartTime = access.ProcessStartTime();
            }
            return ServerStartTime;
        }

        /// <summary>
        ///     Get instrument's identity by instrument serial number.
        /// </summary>
        /// <param name="instSerialNo"></param>
        /// <param name="outdated"></param>
        /// <param name="mustWait"></param>
        /// <returns></returns>
        public static INSTRUMENT_DATA GetInstrumentInfoBySerialNumber(string instSerialNo, out bool outdated, bool mustWait)
        {
            // Defaults to outdated, so every early null return also reports stale data.
            outdated = true;
            if (string.IsNullOrEmpty(instSerialNo))
                return null;
            var access = InstDataAccess as InstInfoAccess;
            if (access != null)
            {
                // mustWait is passed straight through to the data access object.
                var xml = access.GetInstrumentInfoXml(instSerialNo, mustWait);
                // return instrument description
                if (string.IsNullOrEmpty(xml))
                    return null;

                var instData = DeserializeString(xml, typeof (INSTRUMENT_DATA)) as INSTRUMENT_DATA;
                if (instData != null)
                {
                    // tmRcv is taken as whole seconds since 1970-01-01 UTC. Multiplying by
                    // 10,000,000 gives ticks, and adding the epoch's ticks yields the UTC time of
                    // the last message. Example: tmRcv 60 gives 1970-01-01 00:01:00 UTC.
                    var lastReceived = new DateTime(instData.tmRcv*10000000L + new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, DateTimeKind.Utc);
                    // Data received more than 10 seconds ago counts as outdated; at exactly 10.0
                    // seconds it is still current.
                    outdated = (DateTime.UtcNow - lastReceived).TotalSeconds > 10;
                }
                return instData;
            }
            return null;
        }

        /// <summary>
        ///     Get instrument objects by instrument type.
        /// </summary>
        /// <param name="instType"></param>
        /// <returns></returns>
        public static List<INSTRUMENT_DATA> GetInstrumentInfoArrayByType(string instType)
        {
            // A null or empty type returns null without querying anything.
            if (string.IsNullOrEmpty(instType))
                return null;
            var access = InstDataAccess as InstInfoAccess;
            if (access != null)
            {
                var xml = access.GetInstrumentInfoArrayXml(instType, AnyLocation);
                if (string.IsNullOrEmpty(xml))
                    return null;

                // Returns null when the XML does not deserialize to a list of INSTRUMENT_DATA.
                return DeserializeString(xml, typeof (List<INSTRUMENT_DATA>)) as List<INSTRUMENT_DATA>;
            }
            return null;
        }

        /// <summary>
        /// Asks the data access object about the device at ipAddress and checks the serial it
        /// reports against serialNo. incorrectSerialNo stays true on every null return. After a
        /// successful parse, it is true only when serialNo is non-empty and differs, so an empty
        /// serialNo accepts any device. Example: serialNo "A1" with a reported "A2" gives true.
        /// </summary>
        public static INSTRUMENT_DATA VerifyInstrumentInfoByIp(string ipAddress, string serialNo, out bool incorrectSerialNo)
        {
            incorrectSerialNo = true;
            if (string.IsNullOrEmpty(ipAddress))
                return null;
            var access = InstDataAccess as InstInfoAccess;
            if (access != null)
            {
                var xml = access.VerifyInstInfo(ipAddress);
                // return instrument description
                if (string.IsNullOrEmpty(xml))
                    return null;

                var instData = DeserializeString(xml, typeof (INSTRUMENT_DATA)) as INSTRUMENT_DATA;
                if (instData != null)
                    incorrectSerialNo = !string.IsNullOrEmpty(serialNo) && instData.sInstSerial != serialNo;
                return instData;
            }
            return null;
        }

        public static INSTRUMENT_DATA GetInstDataFromIP(string ipAddress)
        {
            var access = InstDataAccess as InstInfoAccess;
            if (access != null)
            {
                // No XML is involved here: the data access object returns the typed object
                // directly.
                return access.GetInstDataFromIP(ipAddress, true);
            }
            return null;
        }

        /// <summary>
        /// Shared XML-to-object step for the lookups above. It returns null for empty text or a
        /// null type. XmlSerializer throws InvalidOperationException on malformed or mismatched
        /// XML, and nothing here catches it, so the exception reaches the caller.
        /// </summary>
        public static object DeserializeString(string xmlData, Type type)
        {
            if (string.IsNullOrEmpty(xmlData) || type == null)
                return null;
            // return instrument description
            var serializer = new XmlSerializer(type);
            // The reader is disposed once deserialization finishes or throws.
            using (var readers = new StringReader(xmlData))
            {
                return serializer.Deserialize(readers);
            }
        }

        #region For Instrument Images (Not used for now)

        /// <summary>
        /// Returns a new Bitmap copied from the named resource image. It returns null when no name
        /// is derived or the resource does not exist.
        /// </summary>
        public static Bitmap GetInstrumentImage(string instType, int accy)
        {
            var imageName = GetInstImageName(instType, accy);
            Bitmap bitmap = null;
            if (!string.IsNullOrEmpty(imageName))
            {
                var image = (Image)Resources.ResourceManager.GetObject(imageName);
                if (image != null)
                {
                    // Copying into a new Bitmap gives the caller a separate image object.
                    bitmap = new Bitmap(image);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Maps a display type name to a resource name: it upper-cases the name, replaces spaces
        /// with underscores, then folds variants onto shared images.
        /// </summary>
        private static string GetInstImageName(string instType, int accy)
        {
            if (string.IsNullOrEmpty(instType))
                return string.Empty;
            var upperName = instType.ToUpper();
            upperName = upperName.Replace(' ', '_');
            // Turns each Q1 DSC name into its Q2 counterpart before the checks below. Examples:
            // "DSC Q10" becomes "DSC_Q20", "DSC Q100" becomes "DSC_Q200", "DSC Q1000" becomes
            // "DSC_Q2000", and "DSC Q10P" becomes "DSC_Q20P".
            upperName = upperName.Replace("DSC_Q1", "DSC_Q2");
            if (upperName == "TGA_Q5000")
            {
                // Accessory bit 0x0020 picks the SA image, otherwise IR. Example: "TGA Q5000" with
                // accy 0x0021 gives "TGA_Q5000SA".
                upperName = upperName + ((accy & 0x0020) != 0 ? "SA" : "IR");
            }
            else if (upperName == "DSC_Q200" || upperName == "DSC_Q100")
            {
                // Bit 0x0001 of accy selects the Q2000 image. Example: "DSC Q100" with accy 0 ends
                // as "DSC_Q200", and with accy 1 as "DSC_Q2000".
                upperName = (accy & 0x0001) != 0 ? "DSC_Q2000" : "DSC_Q200";
            }
            else if (upperName == "DSC_Q20P")
            {
                // The P variant shares the plain Q20 image, so "DSC Q10P" ends as "DSC_Q20".
                upperName = "DSC_Q20";
            }
            else if (upperName == "HPTGA750" || upperName == "HPTGA75")
            {
                // Both HPTGA names map to the same resource name.
                upperName = "RUBOTGA";
            }
            return upperName;
        }

        #endregion

        /// <summary>
        ///     If successful, return a language name in the form "ENU" or "en-US"
        /// </summary>
        /// <param name="tagID"></param>
        /// <param name="twoLetter"></param>
        /// <returns></returns>
        public static string GetLanguageName(uint tagID, bool twoLetter)
        {
            // This empty value is returned as is when the tag is not in instLangId. Only a known
            // tag gets the en-US or ENU fallback below.
            var retName = "";

            // convert nLanguage tagID to LangID
            var langId = 0;
            // Linear scan of instLangId: column 0 is the instrument tag and column 1 the Windows
            // language ID. The first matching row wins.
            for (var i = 0; i < instLangId.Length; i++)
            {
                if (instLangId[i][0] == tagID)
                {
                    langId = instLangId[i][1];
                    break;
                }
            }

            // Unknown tag: returns the empty string, not English.
            if (langId == 0)
                return retName;

            // Takes the first culture, in GetCultures order, whose KeyboardLayoutId equals the
            // language ID.
            foreach (var ci in cultureInfo)
            {
                if (ci.KeyboardLayoutId == langId)
                {
                    // twoLetter true yields the culture name, such as en-US; false yields the
                    // three-letter Windows abbreviation, such as ENU.
                    retName = twoLetter ? ci.TextInfo.CultureName : ci.ThreeLetterWindowsLanguageName;
                    break;
                }
            }

            // default to English
            if (retName == "")
                retName = twoLetter ? EnglishUnitedStates : "ENU";
            return retName;
        }

        /// <summary>
        /// Sends a get-all query through UDPMessageListener.
        /// </summary>
        public static void QueryInstrumentAll()
        {
            UDPMessageListener.SendQueryGetAll();
        }

        public static void QueryInstrumentType(string instType)
        {
            // Only the exact empty string falls back to a get-all query. null is not equal to "",
            // so it is passed on to the by-type query.
            if (instType != "")
                UDPMessageListener.SendQueryByInstrumentType(instType);
            else
                UDPMessageListener.SendQueryGetAll();
        }

        /// <summary>
        /// Converts raw INSTRUMENT_DATA into the INST_ACCESS handed to callers, mapping each field
        /// and turning the numeric IP and the language tag into text. Tag 0 means en-US. Any other
        /// tag goes through GetLanguageName, which returns an empty string for a tag not in
        /// instLangId.
        /// </summary>
        public static INST_ACCESS GetInstAccess(INSTRUMENT_DATA instInfo)
        {
            var instLanguage = instInfo.nInstLanguage == 0
                ? EnglishUnitedStates
                : GetLanguageName(instInfo.nInstLanguage, true);
            // Same seconds-since-1970 to UTC conversion as in GetInstrumentInfoBySerialNumber;
            // here the result becomes the connected time.
            var lastReceived = new DateTime(instInfo.tmRcv*10000000L + new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, DateTimeKind.Utc);
            // beMaster is true for any non-zero nMasterIP.
            var instAccess = new INST_ACCESS(instLanguage)
            {
                beMaster = instInfo.nMasterIP != 0,
                dotIP = new IPAddress(instInfo.nInstIp).ToString(),
                instSerialNo = instInfo.sInstSerial,
                instVersion = instInfo.InstrumentVersion,
                location = instInfo.sInstLocation,
                nAccy = (int) instInfo.nAccy,
                name = instInfo.sInstName,
                offline = instInfo.bOffline,
                portNo = instInfo.PortNumber,
                type = instInfo.sModel,
                connected = lastReceived
            };
            return instAccess;
        }

        /// <summary>
        ///     CreateShortcut
        /// </summary>
        /// <param name="iA">
        ///     the instrument to put on the desktop
        /// </param>
        /// <param name="updateExistedOnly">
        ///     if true, create a shortcut for an instrument which is online only if its
        ///     shortcut already existed.
        /// </param>
        /// <param name="addQCView">
        ///     if true, the shortcut starts the program in QC mode and uses the autopilot icon
        ///     [applied only when it is applied to NG machines]
        /// </param>
        public static bool CreateShortcut(INST_ACCESS iA, bool updateExistedOnly, bool addQCView = false)
        {
            // The optional icon file beside the executable only changes the shortcut file name,
            // which gains a -Frontier suffix.
            var useFrontierIcon = false;
            if (File.Exists(Application.StartupPath + "\\TRIOSFrontier.ico")) useFrontierIcon = true;

            // Local instruments are named by serial number and remote ones by name and location,
            // with trailing CR and LF trimmed from each part. Example: name "DSC1", location
            // "Lab1", no icon file and QC off give "DSC1 @Lab1.lnk" on the desktop. A localhost
            // instrument with serial "S9" and QC on gives "S9-OneTouch.lnk".
            var shortcutFileName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\"
                                   + (iA.dotIP == "localhost"
                                       ? iA.instSerialNo.TrimEnd('\r', '\n')
                                       : iA.name.TrimEnd('\r', '\n') + " @" + iA.location.TrimEnd('\r', '\n'))
                                   + (useFrontierIcon ? "-Frontier" : "")
                                   + (addQCView ? "-OneTouch" : "")
                                   + ".lnk";

            // The shortcut is built under a fixed temporary name in the same desktop folder and
            // renamed at the end. An existing shortcut is therefore replaced only after the new
            // one has been saved.
            shell = new IWshRuntimeLibrary.WshShellClass();
            var tempShortcutFile = Path.GetDirectoryName(shortcutFileName) + "\\__temp__.lnk";
            var newShortcutName = Path.GetFileName(shortcutFileName);
            var shortcut = (IWshRuntimeLibrary.IWshShortcut) shell.CreateShortcut(tempShortcutFile);

            shortcut.TargetPath = GetTAProgramPathName(iA.instSerialNo, iA);
            // An empty path means a serial number is missing. The method returns before Save, so
            // nothing is written.
            if (shortcut.TargetPath.Length == 0)
                return false;

            // In update-only mode, a missing shortcut is not created.
            if (!File.Exists(shortcutFileName) && updateExistedOnly)
                return false;
            // The working directory is the executable's folder.
            shortcut.WorkingDirectory = Path.GetDirectoryName(shortcut.TargetPath);

            // To get the official name of NG instrument (if available), I read iA.InstTypeName instead
            var instNameInShortcut = iA.type;
            // Models starting with NG use InstTypeName in the description instead of the raw type
            // code.
            if (instNameInShortcut.StartsWith("NG")) instNameInShortcut = iA.InstTypeName;

            shortcut.Description = "Northwind Labs device: " + instNameInShortcut;
            // QC shortcuts look for an icon named autopilot and others for one named after the
            // type code. GetIconLocation falls back to app.ico.
            shortcut.IconLocation = GetIconLocation(addQCView ? "autopilot" : iA.type);

            // Only models that resolve to an NG instrument get a shortcut. Example: a localhost
            // instrument of type "NGDSC" (TA_ID 101 via Enum.TryParse), serial "S9", port 1234,
            // gets the arguments --serial "S9" --type NGDSC --ip localhost:1234 --offline true
            // --hideconnform true.
            if (isNGInstrument(getInstrumentTypeByModleName(iA.type)))
            {
                // NG
                shortcut.Arguments = string.Format("--serial \"{0}\" --type {1} --ip {2}:{3} --offline {4} --hideconnform true",
                    iA.instSerialNo, iA.type, iA.dotIP,
                    iA.portNo.ToString(CultureInfo.InvariantCulture),
                    (iA.dotIP != null && iA.dotIP == "localhost") ? "true" : "false");

                if (addQCView) shortcut.Arguments += " --QCMode true";
            }
            else
            {
                // Non-NG models return false before anything is saved.
                return false;
            }

            // Writes the shortcut file under the temporary name.
            shortcut.Save();

            // rename to a new name
            Thread.Sleep(1000); // added because rename operation sometimes fails right after creation of shortcut
            try
            {
                // An existing shortcut of the same name is deleted first, because File.Move throws
                // when the destination already exists.
                if (File.Exists(shortcutFileName))
                    File.Delete(shortcutFileName);
                File.Move(tempShortcutFile, Path.Combine(Path.GetDirectoryName(tempShortcutFile), newShortcutName));
            }
            catch (Exception renameException)
            {
                Console.WriteLine(renameException.Message);
                // The temporary file is removed on failure so no stray link is left; any error
                // from that delete is ignored.
                try { File.Delete(tempShortcutFile); } catch (Exception) { }
                return false;
            }

            // The desktop is refreshed only after a successful rename.
            RefreshDesktop();
            return true;
        }

        [DllImport("Shell32.dll")]
        private static extern int SHChangeNotify(int eventId, int flags, IntPtr item1, IntPtr item2);

        /// <summary>
        /// Tells the shell that associations changed and flushes the notice, so the desktop redraws
        /// its icons.
        /// </summary>
        public static void RefreshDesktop()
        {
            SHChangeNotify(0x08000000, 0x1000, IntPtr.Zero, IntPtr.Zero); //The SHCNE_ASSOCCHANGED value has a value of 0x08000000, and SHCNF_FLUSH has a value of 0x1000.
        }

        /// <summary>
        /// Runs the command through cmd /c with no window and captures standard output. ReadToEnd
        /// blocks until the command closes its output. A failure is shown in a message box instead
        /// of being thrown.
        /// </summary>
        private static void ExecuteCommand(string command)
        {
            try
            {
                var procStartInfo =
                    new System.Diagnostics.ProcessStartInfo("cmd", "/c " + command)
                    {RedirectStandardOutput = true, UseShellExecute = false, CreateNoWindow = true};
                var proc = new System.Diagnostics.Process {StartInfo = procStartInfo};
                proc.Start();
                var result = proc.StandardOutput.ReadToEnd();

                // Display the command output.
                Console.WriteLine(result);
            }
            catch (Exception objException)
            {
                MessageBox.Show(objException.ToString());
            }
        }

        /// <summary>
        /// Looks for an icon under the startup folder in this order: icons\&lt;executable
        /// name&gt;\&lt;type&gt;.ico, icons\&lt;type&gt;.ico, icons\&lt;executable
        /// name&gt;\app.ico, and finally icons\app.ico. The last path is returned even if that file
        /// is missing, so the result is never empty.
        /// </summary>
        public static string GetIconLocation(string instType)
        {
            var executable = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            // first search in the instrument file (for app)
            var appIconPath = Application.StartupPath + @"\icons\" + executable + @"\";
            var iconLocation = FindIconLocation(instType, appIconPath);
            if (!string.IsNullOrEmpty(iconLocation))
                return iconLocation;

            // then search for common icon
            var commonPath = Application.StartupPath + @"\icons\";
            iconLocation = FindIconLocation(instType, commonPath);
            if (!string.IsNullOrEmpty(iconLocation))
                return iconLocation;

            // then search for app.ico
            iconLocation = appIconPath + "app.ico";
            if (!File.Exists(iconLocation))
            {
                iconLocation = commonPath + "app.ico";
            }
            return iconLocation;
        }

        private static string FindIconLocation(string instType, string path)
        {
            // Builds <path><type>.ico with no separator, so path must already end with a
            // backslash. Returns an empty string when the file is absent.
            var iconLocation = path + instType + ".ico";
            if (File.Exists(iconLocation))
            {
                return iconLocation;
            }
            return string.Empty;
        }

        /// <summary>
        /// True for ARG2, AR2000EX, AR1500EX, DHR1 to DHR3 and ID_HR10 to ID_HR30. The HR10 to HR30
        /// members of the 200 block are not included.
        /// </summary>
        public static bool isRAInstrument(TA_ID instTypeID)
        {
            if (instTypeID == TA_ID.ID_NULL) return false;
            switch (instTypeID)
            {
                case TA_ID.ID_ARG2:
                case TA_ID.ID_AR2000EX:
                case TA_ID.ID_AR1500EX:
                case TA_ID.ID_DHR1:
                case TA_ID.ID_DHR2:
                case TA_ID.ID_DHR3:
                case TA_ID.ID_HR10:
                case TA_ID.ID_HR20:
                case TA_ID.ID_HR30:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for two contiguous ranges: ID_Q10DSC to ID_Q5000TGA (22 to 35) and ID_Q20DSC to
        /// ID_Q20PDSC (39 to 42). This includes values such as ID_3950TGAAuto that fall inside the
        /// first range.
        /// </summary>
        public static bool isElsaFen(TA_ID instTypeID)
        {
            if (instTypeID == TA_ID.ID_NULL) return false;
            if ((instTypeID >= TA_ID.ID_Q10DSC && instTypeID <= TA_ID.ID_Q5000TGA) ||
                (instTypeID >= TA_ID.ID_Q20DSC && instTypeID <= TA_ID.ID_Q20PDSC))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Compares exact, case-sensitive type codes. Only NGDSC, NGTGA, NGSA and NGSDT match, so
        /// NGTMA and NGDMA2 return false.
        /// </summary>
        public static bool IsNgThermal([Localizable(false)] string instType)
        {
            return (instType == "NGDSC" || instType == "NGTGA" || instType == "NGSA" || instType == "NGSDT");
        }

        /// <summary>
        /// Combines several ranges: 43 to 45, ARG2 and AR2000EX (36 and 37), NGDMA (50), and 53 to
        /// 58. It also covers the open ranges 101 to 106 and 201 to 224, which exclude the offset
        /// and end markers themselves. Example: ID_Q20DSC (39) matches none of them.
        /// </summary>
        public static bool isNGInstrument(TA_ID instTypeID)
        {
            if (instTypeID == TA_ID.ID_NULL) return false;
            if ((instTypeID >= TA_ID.ID_ARESG2 && instTypeID <= TA_ID.ID_AR1500EX) ||
                (instTypeID == TA_ID.ID_AR2000EX || instTypeID == TA_ID.ID_ARG2) ||
                (instTypeID == TA_ID.NGDMA) ||
                (instTypeID >= TA_ID.ID_DHR1 && instTypeID <= TA_ID.ID_HR30) ||
                (instTypeID > TA_ID.ID_NGTHERMALOFFSET && instTypeID < TA_ID.ID_NGTHERMALEND) ||
                (instTypeID > TA_ID.ID_MERCURYOFFSET && instTypeID < TA_ID.ID_MERCURYEND))
                return true;

            // CS (Custom Software) should work with Frontier.
            if (Environment.CommandLine.IndexOf("/CS true", StringComparison.OrdinalIgnoreCase) > 0)
            {
                if (instTypeID == TA_ID.ID_ARG2 || instTypeID == TA_ID.ID_AR2000EX || instTypeID == TA_ID.ID_AR1500EX)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves a model string to a TA_ID. It first compares case-insensitively, in the current
        /// culture, against InstTypeTable, whose positions are the TA_ID values: "dsc q20" gives
        /// index 39, ID_Q20DSC. Failing that, Enum.TryParse accepts an exact member name such as
        /// "NGDSC" (101) or a numeric string. If both fail, instID holds its default, ID_NULL.
        /// </summary>
        public static TA_ID getInstrumentTypeByModleName(string model)
        {
            TA_ID instID;
            for (var i = 0; i < InstTypeTable.Length; i++)
            {
                if (InstTypeTable[i].Equals(model, StringComparison.CurrentCultureIgnoreCase)) return (TA_ID) i;
            }
            Enum.TryParse(model, out instID);
            return instID;
        }

        /// <summary>
        /// Returns the running executable's path when both serial numbers are non-empty, otherwise
        /// an empty string, which CreateShortcut treats as failure. The two serials are not
        /// compared with each other.
        /// </summary>
        public static string GetTAProgramPathName(string instSerialNo, INST_ACCESS iA)
        {
            if (string.IsNullOrEmpty(instSerialNo) || string.IsNullOrEmpty(iA.instSerialNo))
                return string.Empty;
            return Application.ExecutablePath;
        }

        /// <summary>
        /// Signals the listener threads to end, then polls up to 30 times at 100 ms for the sockets
        /// to close. The listening object is cleared and the mutex closed even if the sockets are
        /// still open after the wait. In that case CreateListener will not create a new listener.
        /// </summary>
        public static void StopListeningThreads()
        {
            UDPMessageListener.EndThread = true;
            var i = 0;
            while (i++ < 30 && !UDPMessageListener.IsUdpSocketsClosed)
            {
                // wait for all the broadcast sockets to be closed
                Thread.Sleep(100);
            }

            // This means anything that was passed as a param to CreateListerObject is dropped.
            // It will have to do another CreateListenerObject
            InstInfoAccess.ListeningObj = null;

            // The null check makes a repeated call skip the close.
            if (UDPMessageListener.singletonMutex != null)
            {
                UDPMessageListener.singletonMutex.Close();
                UDPMessageListener.singletonMutex = null;
            }
        }

        /// <summary>
        /// This function shows instrument view dialog and return to the caller INST_ACCESS instance when an instrument is selected and accepted.
        /// If the function is canceled (or closed due to any other reason), it returns default (INST_ACCESS) value where instSerialNo is null.
        /// </summary>
        /// <param name="instSerialNo">The default instrument to select</param>
        /// <param name="title">the text for the form</param>
        /// <param name="filter">dsc, tga, rpa or rsa the user selects</param>
        /// <param name="forNavigator"></param>
        /// <param name="extraTextForFileName">uniquely add text to the filename</param>
        /// <param name="autopilotEnabled">True if show the Select Sample form for autopilot.</param>
        /// <param name="icon">the icon for the form</param>
        /// <returns></returns>
        public static INST_ACCESS ShowInstrumentView(string instSerialNo, string title, string filter, bool forNavigator, string extraTextForFileName, bool autopilotEnabled, Icon icon = null)
        {
            // These static fields keep their values after this call returns, so later calls
            // through the other overloads still see the last filter and extra file name.
            forNavigatorOnly = forNavigator;
            dispFilter = filter;
            ExtraFileName = extraTextForFileName;
            // Goes to the four-parameter overload, because an icon is supplied explicitly.
            return ShowInstrumentView(instSerialNo, title, autopilotEnabled, icon);
        }

        /// <summary>
        /// Variant that switches on service-key detection for the duration of the dialog. The user
        /// level it returns is whatever GetUserLevelFromFile reports after the dialog closes.
        /// </summary>
        public static INST_ACCESS ShowInstrumentView(string instSerialNo, string title, bool autopilotEnabled)
        {
            InstrumentVeiw.DetectServiceKey = true;
            // Passing null explicitly selects the four-parameter overload. With only three
            // arguments, C# would prefer this overload, which has no optional parameter, and the
            // call would recurse.
            var instAccess = ShowInstrumentView(instSerialNo, title, autopilotEnabled, null);
            // Read before DetectServiceKey is switched off below.
            var serviceKeyPressed = InstrumentVeiw.ServiceKeyCombinationPressed;
            InstrumentVeiw.DetectServiceKey = false;
            if(serviceKeyPressed) instAccess.userLevel = "Service";
            instAccess.userLevel = GetUserLevelFromFile();  
            return instAccess;
        }

        /// <summary>
        /// Ensures a listener is running, shows the picker at 10,10, and returns the INST_ACCESS
        /// stored in the selected button's Tag. A cancelled dialog, or a Singleton violation while
        /// starting the listener, returns a new empty INST_ACCESS. Any other startup exception is
        /// shown, and the dialog still opens.
        /// </summary>
        public static INST_ACCESS ShowInstrumentView(string instSerialNo, string title, bool autopilotEnabled, Icon icon = null)
        {

            // The listener is (re)created when none exists or its sockets report closed.
            if (InstInfoAccess.ListeningObj == null || UDPMessageListener.IsUdpSocketsClosed)
            {
                try
                {
                    CreateListener(true);
                }
                catch (Exception ex)
                {
                    // This exception is recognised only by its exact message text.
                    if (ex.Message == "Singleton violation")
                    {
                        MessageBox.Show(Resources.MultipleListener, Resources.FailedToStart, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return new INST_ACCESS();
                    }
                    MessageBox.Show(ex.Message, Resources.FailedToStart, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            var instruments = new InstrumentVeiw
            {
                DefaultSerialNo = instSerialNo,
                AutoPilotEnabled = autopilotEnabled
            };

            instruments.SetDesktopLocation(10, 10);

            if (!string.IsNullOrEmpty(title))
                instruments.Text = title;
            if (icon != null)
            {
                instruments.Icon = icon;
            }
            if (instruments.ShowDialog() == DialogResult.OK
                && instruments.SelectedInstPicButton != null
                && instruments.SelectedInstPicButton.Tag != null)
            {
                // A Tag of any other type makes this cast throw InvalidCastException.
                var instrument = (INST_ACCESS) instruments.SelectedInstPicButton.Tag;
                // default to the current UI language
                instrument.language = Thread.CurrentThread.CurrentUICulture.Name;
                // The form is disposed on both exit paths, because ShowDialog does not dispose a
                // modal form when it closes.
                instruments.Dispose();
                return instrument;
            }
            
            instruments.Dispose();
            return new INST_ACCESS(); // null result (iA.instSerialNo is null)
        }

        /// <summary>
        /// Derives the user level from marker files in an InstrumentAccessCache folder under
        /// roaming application data. Each later check overwrites earlier ones, so the last matching
        /// file wins, in the order Limited, Normal, Administrator, Service, Manufacturing,
        /// Engineering, Testing, SuperUser. Example: LimitedMode.txt and TestingMode.txt both
        /// present give Testing; no files give Normal.
        /// </summary>
        public static string GetUserLevelFromFile()
        {
            var cachePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Northwind Labs\InstrumentAccessCache\";

            var result = "Normal";

            if (File.Exists(cachePath + "LimitedMode.txt"))
                result = "Limited";

            if (File.Exists(cachePath + "NormalMode.txt"))
                result = "Normal";

            if (File.Exists(cachePath + "AdministratorMode.txt"))
                result = "Administrator";

            // The dialog's service key flag counts the same as the service file, and the four
            // checks after it can still override it.
            if (File.Exists(cachePath + "ServiceMode.txt") || InstrumentVeiw.ServiceKeyCombinationPressed)
                result = "Service";

            if (File.Exists(cachePath + "ManufacturingMode.txt"))
                result = "Manufacturing";

            if (File.Exists(cachePath + "EngineeringMode.txt"))
                result = "Engineering";

            if (File.Exists(cachePath + "TestingMode.txt"))
                result = "Testing";

            if (File.Exists(cachePath + "SuperUserMode.txt"))
                result = "SuperUser";

            return result;
        }

        /// <summary>
        /// http://stackoverflow.com/questions/534261/how-do-you-update-a-users-scoped-properties-through-each-new-version-of-an-appli
        /// Upgrades the user settings from a previous version once.
        /// </summary>
        public static void UpgradeSettingsIfNeeded()
        {
            // While NeedsUpdate is true, Upgrade copies user settings from the previous
            // application version. Clearing and saving the flag stops this from repeating on later
            // starts.
            if (Settings.Default.NeedsUpdate)
            {
                Settings.Default.Upgrade();
                Settings.Default.NeedsUpdate = false;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Pairs an instrument language tag (column 0) with a Windows language ID (column 1).
        /// GetLanguageName reads the rows from the top, and two different tags map to 0x0409.
        /// </summary>
        private static readonly int[][] instLangId =
        {
            new[] {11339, 0x0804/*LANG_CHS*/},
            new[] {11358, 0x0404/*LANG_CHT*/},
            new[] {11340, 0x0405/*LANG_CSY*/},
            new[] {11341, 0x0406/*LANG_DAN*/},
            new[] {11342, 0x0413/*LANG_NLD*/},
            new[] {11274, 0x0409/*LANG_ENU*/},
            new[] {11343, 0x040b/*LANG_FIN*/},
            new[] {11344, 0x040c/*LANG_FRA*/},
            new[] {11275, 0x0407/*LANG_DEU*/},
            new[] {11345, 0x0408/*LANG_ELL*/},
            new[] {11346, 0x040e/*LANG_HUN*/},
            new[] {11347, 0x040f/*LANG_ISL*/},
            new[] {11348, 0x0410/*LANG_ITA*/},
            new[] {11276, 0x0411/*LANG_JPN*/},
            new[] {11349, 0x0412/*LANG_KOR*/},
            new[] {11350, 0x0414/*LANG_NOR*/},
            new[] {11351, 0x0415/*LANG_PLK*/},
            new[] {11352, 0x0816/*LANG_PTG*/},
            new[] {11361, 0x0416/*LANG_PTB*/},
            new[] {11353, 0x0419/*LANG_RUS*/},
            new[] {11354, 0x041b/*LANG_SKY*/},
            new[] {11355, 0x040a/*LANG_ESP*/},
            new[] {11359, 0x080a/*LANG_ESM*/},
            new[] {11360, 0x0c0a/*LANG_ESN*/},
            new[] {11356, 0x041d/*LANG_SVE*/},
            new[] {11357, 0x041f/*LANG_TRK*/},
            new[] {8773, 0x0409/*LANG_ENU*/}
        };

        /// <summary>
        /// Taken once, when the class is initialised, and scanned by GetLanguageName.
        /// </summary>
        private static readonly CultureInfo[] cultureInfo =
            CultureInfo.GetCultures(CultureTypes.AllCultures);

        /// <summary>
        /// Filter text from the seven-parameter ShowInstrumentView; it is internal, so other
        /// classes in the assembly can read it.
        /// </summary>
        internal static string dispFilter;
        /// <summary>
        /// Navigator flag from the seven-parameter ShowInstrumentView; like dispFilter, it keeps
        /// its last value between calls.
        /// </summary>
        internal static bool forNavigatorOnly;
    }
}
