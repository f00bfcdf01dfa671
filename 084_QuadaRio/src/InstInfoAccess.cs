using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace QuadaRio
{
    [Guid(ClassId)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IInstInfoAccessEvents))]
    public class InstInfoAccess : ReferenceCountedObject, IInstInfoAccess
    {
        #region IDs

        internal const string ClassId = "60F46E9B-7C97-48FD-8679-D15A88A8A0C7";
        internal const string InterfaceId = "094F17D4-CF3B-4927-9D76-4B0B06B274C4";
        internal const string EventsId = "2DEEC335-9F52-45D6-BA33-CD1F9B2FD451";

        #endregion IDs

        internal const string AnyLocation = " Any Location";
        internal const string AnyType = " Any Type";

        #region Com registration

        /// <summary>
        ///   обратный вызов при регистрации
        /// </summary>
        /// <param name="t">тип регистрируемого класса</param>
        [ComRegisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Register(Type t)
        {
            try
            {
                COMHelper.RegasmRegisterLocalServer(t);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        ///   обратный вызов при снятии регистрации
        /// </summary>
        /// <param name="t">тип вызова регистрации</param>
        [ComUnregisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Unregister(Type t)
        {
            try
            {
                COMHelper.RegasmUnregisterLocalServer(t);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        #endregion Com registration

        #region Fields

        private float fField;

        #endregion Fields

        [ComVisible(false)]
        public delegate void FloatPropertyChangingEventHandler(float NewValue, ref bool Cancel);

        public event FloatPropertyChangingEventHandler FloatPropertyChanging;

        public float FloatProperty
        {
            get { return fField; }
            set
            {
                bool Cancel = false;
                if (FloatPropertyChanging != null)
                    FloatPropertyChanging(value, ref Cancel);
                if (!Cancel)
                    fField = value;
            }
        }

        public static UDPMessageListener ListeningObj { get; set; }


        public InstInfoAccess() { }

        public InstInfoAccess(bool createListener)
        {
            if (createListener)
            {
                ConnectionHelper.CreateListener(false);
            }
        }

        public int GetThreadID()
        {
            return (int)NativeMethod.GetCurrentThreadId();
        }

        public int GetProcessID()
        {
            return (int)NativeMethod.GetCurrentProcessId();
        }

        /// <summary>
        ///   присвоить дату и время запуска процесса
        /// </summary>
        /// <returns></returns>
        public DateTime ProcessStartTime()
        {
            if (Program.StartTime == DateTime.MinValue) Program.StartTime = DateTime.Now;
            return Program.StartTime;
        }

        /// <summary>
        ///   return all the instrument types from the instruments xml files, sorted with some instrument moved to the top
        /// </summary>
        /// <returns></returns>
        [Localizable(false)]
        internal List<string> GetTypesFromXmlFile()
        {
            var retList = ReadInstrumentXmlFiles();

            retList.Sort();
            // The list is sorted first, so each type found is moved from its sorted place to the
            // top. Because every later move also goes to index 0, the last one moved, AresG2, ends
            // first, then ARG2, NGDSC and NGTGA. A type already at index 0 is left where it is.
            int index = retList.IndexOf("NGTGA");
            if (index > 0)
            {
                // After the insert, the original entry has shifted one place down, so it is
                // removed at index + 1.
                retList.Insert(0, retList[index]);
                retList.RemoveAt(index + 1);
            }
            index = retList.IndexOf("NGDSC");
            if (index > 0)
            {
                retList.Insert(0, retList[index]);
                retList.RemoveAt(index + 1);
            }
            index = retList.IndexOf("ARG2");
            if (index > 0)
            {
                retList.Insert(0, retList[index]);
                retList.RemoveAt(index + 1);
            }

            index = retList.IndexOf("AresG2");
            if (index > 0)
            {
                retList.Insert(0, retList[index]);
                retList.RemoveAt(index + 1);
            }
            //special treatment of analysis, remove analysis instrument
            index = retList.IndexOf("Analysis");
            // These types are removed outright, so >= 0 is checked here, unlike the moves above,
            // where index 0 needs no move.
            if (index >= 0)
                retList.RemoveAt(index);

            // remove all sensor tag
            index = retList.IndexOf("NGSDT");
            if (index >= 0)
                retList.RemoveAt(index);
            index = retList.IndexOf("NGSA");
            if (index >= 0)
                retList.RemoveAt(index);
            // AnyType begins with a space, so it could never come before the real names when
            // sorted. It is inserted here, after sorting, so that it is always first.
            retList.Insert(0, AnyType);
            return retList;
        }

        private List<string> ReadInstrumentXmlFiles()
        {
            List<string> retList = new List<string>();
            // The startup folder is searched first. The current directory is tried only when that
            // folder has no Instrument*.xml file.
            string[] fileNames = Directory.GetFiles(Application.StartupPath, "Instrument*.xml");
            if (fileNames.Length == 0)
                fileNames = Directory.GetFiles(Directory.GetCurrentDirectory(), "Instrument*.xml");

            foreach (var fileName in fileNames)
            {
                var doc = new XmlDocument();
                try
                {
                    doc.Load(fileName);
                    // A file whose root element has no children adds nothing, so it is skipped.
                    if (doc.DocumentElement != null && !doc.DocumentElement.HasChildNodes)
                    {
                        continue;
                    }
                    if (doc.DocumentElement != null)
                        retList.AddRange((from child in doc.DocumentElement.ChildNodes.Cast<XmlNode>()
                                          let navigator = child.CreateNavigator()
                                          where navigator.Name.ToLower() == "instrument"
                                          select navigator.Value));
                }
                catch (Exception e)
                {
                    // A file that fails to load is reported and skipped, and the remaining files
                    // are still read.
                    MessageBox.Show(string.Format(Properties.Resources.InstInfoAccess_ReadInstrumentXmlFiles_Failed_to_load_xml_file__0__for_instrument_type___1_, fileName, e.Message));
                }
            }
            return retList;
        }

        public string GetInstrumentInfoArrayXml(string instType, string instLocation)
        {
            // The broadcast query only asks for fresh replies. The result below is built from
            // whatever the lookup holds right now, so replies that arrive later are not included.
            UDPMessageListener.SendQueryGetAll();

            List<INSTRUMENT_DATA> instInfoArray = GetInstInfoArray(instType, instLocation);

            var retList = SerializeToString(instInfoArray);
            return retList;
        }

        public static DictionarySr<string, INSTRUMENT_DATA> GetNGInstInfoDic(string typeFilter)
        {
            var instInfoArray = GetInstInfoArray(typeFilter, AnyLocation);
            var dict = new DictionarySr<string, INSTRUMENT_DATA>();
            foreach (var inst in instInfoArray)
                dict[inst.sInstSerial] = inst;

            return dict;
        }

        public static List<INSTRUMENT_DATA> GetInstInfoArray(string instType, string instLocation)
        {
            List<INSTRUMENT_DATA> retList = new List<INSTRUMENT_DATA>();

            try
            {
                // The mutex is released in finally, so an exception inside the loop cannot leave
                // it held.
                UDPMessageListener.accessMutex.WaitOne();

                // the db "SerialNoInstTypeLookup" may gradually accumulate info to the point
                // where this query may become expensive.
                foreach (KeyValuePair<string, INSTRUMENT_DATA> kvp in InstInfo.SerialNoInstDataLookup)
                {
                    // Entries that have no serial number or an IP of 0 are skipped.
                    if (string.IsNullOrEmpty(kvp.Value.sInstSerial) || kvp.Value.nInstIp == 0)
                        continue;
                    if (!ConnectionHelper.isNGInstrument((ConnectionHelper.TA_ID)kvp.Value.nInstModuleId))
                        continue;
                    string instDescString;
                    var nIdx = kvp.Value.nInstModuleId;
                    // Module ids 101–106 and 201–224 take their name from the TA_ID enum. All
                    // other ids index InstTypeTable, so they must be lower than that table's
                    // length.
                    if ((kvp.Value.nInstModuleId > 100 && kvp.Value.nInstModuleId < 107) ||
                        (kvp.Value.nInstModuleId > 200 && kvp.Value.nInstModuleId < 225))
                    {
                        instDescString = ((UDPMessageListener.TA_ID)kvp.Value.nInstModuleId).ToString();
                    }
                    else
                    {
                        System.Diagnostics.Debug.Assert(nIdx < UDPMessageListener.InstTypeTable.Length);
                        instDescString = UDPMessageListener.InstTypeTable[nIdx];
                    }
                    // Matching on type is a case-insensitive substring test of the caller's text.
                    // For example, "NGTGA,NGDSC" matches both types. Matching on location must be
                    // exact, unless AnyLocation is given.
                    if ((instType.ToLower().Contains(instDescString.ToLower()) || instType == AnyType) &&
                        (instLocation == kvp.Value.sInstLocation || instLocation == AnyLocation))
                    {
                        retList.Add(kvp.Value);
                    }
                }
            }
            finally
            {
                UDPMessageListener.accessMutex.ReleaseMutex();
            }

            return retList;
        }

        public string GetIPSerialNoLookupXml()
        {
            UDPMessageListener.SendQueryGetAll();
            UDPMessageListener.accessMutex.WaitOne();
            var retList = SerializeToString(InstInfo.IpSerialNoLookup);
            UDPMessageListener.accessMutex.ReleaseMutex();

            return retList;
        }

        public string GetSubInfoDictionaryXml()
        {
            UDPMessageListener.SendQueryGetAll();

            UDPMessageListener.accessMutex.WaitOne();
            var retList = SerializeToString(UDPMessageListener.SubInfoDic);
            UDPMessageListener.accessMutex.ReleaseMutex();

            return retList;
        }

        public string VerifyInstInfo(string IpAddress)
        {
            var instData = GetInstDataFromIP(IpAddress, true);
            if (instData == null) return string.Empty;
            if (string.IsNullOrEmpty(instData.sInstSerial)) return string.Empty;
            var xml = SerializeToString(instData);
            return xml;
        }

        public string GetInstrumentInfoXml(string instSerialNumber, bool mustWait)
        {
            var inst = GetInstrumentInfo(instSerialNumber, mustWait);
            return inst == null ? string.Empty : SerializeToString(inst);
        }

        public INSTRUMENT_DATA GetInstrumentInfo(string instSerialNumber, bool mustWait)
        {
            //look up serial number
            INSTRUMENT_DATA inst;
            // This read, and the reads in the waits below, do not take accessMutex.
            InstInfo.SerialNoInstDataLookup.TryGetValue(instSerialNumber, out inst);


            //if found look to see if its still valid, if not force a new lookup
            bool found_outdated = true;
            bool isOutDated = false;
            if (inst != null)
            {
                isOutDated = IsOutDated(inst.tmRcv);
                found_outdated = isOutDated;
            }

            //if not found, or outdated then look it up
            if ((inst == null) || isOutDated)
            {
                UDPMessageListener.SendQueryByInstrumentSerialNumber(instSerialNumber);

                //now wait for it
                int counter = 20; //20 * 10mS = 200mS wait
                // The short wait runs at most 20 × 10 ms = 200 ms. The query is sent again when
                // counter reaches 16 and 8.
                while (counter-- > 0)
                {
                    Thread.Sleep(10);
                    //was found, but is it outdated and need to grab new one
                    if (InstInfo.SerialNoInstDataLookup.TryGetValue(instSerialNumber, out inst))
                    {
                        //found it CHECK IF IT IS OUTDATED
                        found_outdated = IsOutDated(inst.tmRcv);
                        if (!found_outdated)
                        {
                            //it was found and it wasn't too old
                            break;
                        }
                    }


                    //try the query twice more, at 16 and at 8
                    if ((counter == 16) || (counter == 8))
                    {
                        //try query again, since we queried before counting down.
                        UDPMessageListener.SendQueryByInstrumentSerialNumber(instSerialNumber);
                    }
                    // The loop keeps going while the entry is missing or stale. It ends either
                    // through the break, with a fresh entry, or by running out of passes, with
                    // the stale entry or null.
                }
            }

            //mustWait keeps checking 20 times to give it a chance to get the new response
            if (mustWait && (inst == null || found_outdated))
            {
                //check once a second for up to 20 seconds
                int counter = 20;
                do
                {
                    Thread.Sleep(1000);
                    InstInfo.SerialNoInstDataLookup.TryGetValue(instSerialNumber, out inst);
                    if (inst != null)
                    {
                        found_outdated = IsOutDated(inst.tmRcv);
                    }
                } while (--counter > 0 && (inst == null || found_outdated));
            }

            return inst;
        }

        public string GetSerialNoInstInfoLookupXml()
        {
            UDPMessageListener.accessMutex.WaitOne();
            string xml = SerializeToString(InstInfo.SerialNoInstDataLookup);
            UDPMessageListener.accessMutex.ReleaseMutex();
            return xml;
        }

        public INSTRUMENT_DATA GetInstDataFromIP(string ipAddress, bool queryMultiple)
        {
            string serialNoFound = string.Empty;
            bool serialNoFoundOk = false;
            INSTRUMENT_DATA retVal = null;
            UDPMessageListener.accessMutex.WaitOne();
            //first see if the ip is already in the fast lookup
            //Note: We are saying that when a user wants a connection to a device for TCP communications, it will
            //always end with the service port of the device.  But we can also support different ports for indirect UDP communications.
            string ipLookupAddress = ipAddress.EndsWith("8080") || ipAddress.EndsWith("8081") ? ipAddress : ipAddress.Split(':')[0] + ":0";
            if (InstInfo.IpSerialNoLookup.ContainsKey(ipLookupAddress))
            {
                //found it
                serialNoFound = InstInfo.IpSerialNoLookup[ipLookupAddress];
                InstInfo.SerialNoInstDataLookup.TryGetValue(serialNoFound, out retVal);
                if (retVal != null && !IsOutDated(retVal.tmRcv))
                {
                    serialNoFoundOk = true;
                }
            }
            UDPMessageListener.accessMutex.ReleaseMutex();

            //ok it was in the fast look up, and that data is less than 10 seconds old, then return it
            if (serialNoFoundOk)
                return retVal;

            //not found in lookup, so now see if UDP socket is open and working, if not open it
            if ((ListeningObj == null) || (UDPMessageListener.IsUdpSocketsClosed))
            {
                try
                {
                    ConnectionHelper.CreateListener(true);
                }
                catch (Exception e)
                {
                    // Only the "Singleton violation" message stops the lookup here. Any other
                    // failure from CreateListener is ignored, and the query is still sent.
                    if (e.Message == "Singleton violation")
                    {
                        MessageBox.Show(Properties.Resources.MultipleListener, Properties.Resources.FailedToStart,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return retVal;
                    }
                }
            }

            //if it has a tcp port appended, then strip it off
            if (ipAddress.Contains(":"))
                ipAddress = ipAddress.Split(':')[0];

            //now issue a direct ip query;
            UDPMessageListener.SendQueryByInstrumentIpDirect(ipAddress);

            //if they don't want to wait for the results, just return what we have, which normally will be nothing
            if (!queryMultiple)
                return retVal;

            //until we know how many boxes there are on the network, the program will just timeout after 20 * 50 mS
            int counter = 20;
            // The wait polls every 50 ms, for up to 1 s in total. The query is sent again when
            // counter reaches 16 and 8.
            while (counter-- > 0)
            {
                Thread.Sleep(50);
                //see if response querying by IP arrived into the database, if so we have the answer

                UDPMessageListener.accessMutex.WaitOne();
                serialNoFoundOk = InstInfo.IpSerialNoLookup.ContainsKey(ipLookupAddress) &&
                    InstInfo.SerialNoInstDataLookup.TryGetValue(InstInfo.IpSerialNoLookup[ipLookupAddress], out retVal) &&
                    retVal != null && !IsOutDated(retVal.tmRcv);
                UDPMessageListener.accessMutex.ReleaseMutex();

                if (serialNoFoundOk)
                {
                    System.Diagnostics.Debug.WriteLine("FOUND VIA ASKING FOR INST INFO PER IP");
                    // These reads happen after the mutex has been released.
                    serialNoFound = InstInfo.IpSerialNoLookup[ipLookupAddress];
                    InstInfo.SerialNoInstDataLookup.TryGetValue(serialNoFound, out retVal);
                    break;
                }

                //try the query twice more, at 16 and at 8
                if ((counter == 16) || (counter == 8))
                {
                    //try query again, since we queried before counting down.
                    UDPMessageListener.SendQueryByInstrumentIpDirect(ipAddress);
                }
            }

            return retVal;
        }

        /// <summary>
        ///   serialize just what has been asked to string
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [XmlInclude(typeof(INSTRUMENT_DATA))]
        public static string SerializeToString(object obj)
        {
            // The serializer is built from the runtime type of obj, so obj must not be null.
            XmlSerializer x = new XmlSerializer(obj.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                x.Serialize(textWriter, obj);
                return textWriter.ToString();
            }
        }

        public bool IsOutDated(int time_t)
        {
            DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // time_t is in seconds since the Unix epoch, and one second is 10,000,000 ticks. For
            // example, 1 becomes 1970-01-01 00:00:01 UTC.
            DateTime stampUtc = new DateTime(time_t * 10000000L + unixEpoch.Ticks, DateTimeKind.Utc);
            // tmRcv is stamped from DateTime.Now, so the stamp holds local time and the subtraction
            // from DateTime.Now gives its true age.
            double diffSec = (DateTime.Now - stampUtc).TotalSeconds;
            // A stamp less than 10 seconds old counts as current. A stamp dated in the future also
            // counts as current.
            if (diffSec < 10)
                return false;
            return true;
        }
    }
}
