/*
 * Turns a list of real-time signals into parallel arrays of display names, units and formatted
 * values, and provides a small cast helper. The static helpers skip the first entry of the list
 * and any signal whose id is in a shared exclusion set; that set is filled by the first
 * RealTimeBlock constructor. Until one instance exists, nothing is excluded. Called with the same
 * list and visibleOnly flag, the name, unit and value helpers apply the same filters, so their
 * results line up by position.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using CalroVex.XmlRpc.Notify; //NotificationLevel
using System.Xml.Serialization; //XmlText
using System.Threading; //Timer, TimerCallback, Thread

#endregion

namespace CalroVex.XmlRpc.BaseInterface
{
    #region RealTimeSignal

    public class RealTimeSignal
    {
        /// <summary>
        /// Serialized as the id attribute, and ToString returns it, so the id is what a list
        /// control shows.
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public string signalName;
        public TADoubleSet Data;

        public RealTimeSignal(double value)
        {
            signalName = "";
            Data = new TADoubleSet(value);
        }

        /// <summary>
        /// Without a value the data starts at -1.
        /// </summary>
        public RealTimeSignal()
        {
            signalName = "";
            Data = new TADoubleSet(-1d);
        }

        public RealTimeSignal(string nameId, double value)
        {
            signalName = nameId;
            Data = new TADoubleSet(value);
        }

        public override string ToString()
        {
            return signalName;
        }
    }

    #endregion


    #region RealTimeBlock

    public class RealTimeBlock
    {
        /// <summary>
        /// Keys are used as a set; the values are always empty strings.
        /// </summary>
        public static Dictionary<string,string> DicExcludedIDs
        {
            get { return dicExcludedIDs; }
        }

        /// <summary>
        /// Fills the shared exclusion set only while it is empty, so constructing further instances
        /// adds no duplicate keys.
        /// </summary>
        public RealTimeBlock()
        {
            if (dicExcludedIDs.Count == 0)
            {
                dicExcludedIDs.Add("Signal.Common.ClockTime", "");
                dicExcludedIDs.Add("Signal.Common.LastLogMsgUpdateTime","");
                dicExcludedIDs.Add("Signal.Common.LastStatusUpdateTime","");
                dicExcludedIDs.Add("Signal.Common.RuntimeInfoTime",     "");
                dicExcludedIDs.Add("Signal.Common.RuntimeListTime",     "");
                dicExcludedIDs.Add("Signal.Common.RuntimeSampleTime",   "");
            }
        }

        /// <summary>
        /// The signals put in the result are the same objects as in the input, and every signal
        /// from index 1 on is changed in place even when it is excluded or hidden.
        /// </summary>
        public static TAList<RealTimeSignal> GetSignalNames(TAList<RealTimeSignal> signalList, bool visibleOnly, InstStartupInfo startup)
        {
            TAList<RealTimeSignal> ls = new TAList<RealTimeSignal>();

            for (int i = 1; i < signalList.Count; i++)
            {
                RealTimeSignal signalObject = signalList[i];
                if (signalList[i].signalName == "Signal.Common.ClockTime")
                    signalList[i].Data.description = "Signal.Common.ClockTime";
                string displayName = AlbeRiaProxyBase.GetInstString(signalObject.signalName, startup);
                if (!string.IsNullOrEmpty(displayName))
                {
                    // Keeps the text before the first parenthesis and trims trailing whitespace
                    // (an empty char array trims whitespace), e.g. "Temperature (C)" becomes
                    // "Temperature".
                    signalObject.Data.Name = displayName.Split('(')[0].TrimEnd(new char[]{});
                }
                if (InExcludeList(signalList[i].signalName))
                {
                }
                else if (!visibleOnly)
                    ls.Add(signalObject);
                else if (signalList[i].Data.Visible)
                    ls.Add(signalObject);
            }

            return ls;
        }

        private static bool InExcludeList(string signalID)
        {
            if (dicExcludedIDs.ContainsKey(signalID))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Unit strings are taken as stored; the startup parameter is not used here.
        /// </summary>
        public static string[] GetSignalUnits(TAList<RealTimeSignal> signalList, bool visibleOnly, InstStartupInfo startup)
        {
            List<string> ls = new List<string>(signalList.Count);
            for (int i = 1; i < signalList.Count; i++)
            {
                if (InExcludeList(signalList[i].signalName))
                    continue;
                string unit = signalList[i].Data.units;

                if (!visibleOnly)
                    ls.Add(unit);
                else if (signalList[i].Data.Visible)
                    ls.Add(unit);
            }
            return ls.ToArray();
        }

        public static string[] GetSignalValues(TAList<RealTimeSignal> signalList, bool visibleOnly, bool includeUnit)
        {
            List<string> ls = new List<string>(signalList.Count);
            for (int i = 1; i < signalList.Count; i++)
            {
                if (InExcludeList(signalList[i].signalName))
                    continue;
                if (!visibleOnly)
                    ls.Add(GetSignalValue(signalList, i, includeUnit));
                else if (signalList[i].Data.Visible)
                    ls.Add(GetSignalValue(signalList, i, includeUnit));
            }
            return ls.ToArray();
        }

        public static string GetSignalValue(TAList<RealTimeSignal> signalList, int index, bool includeUnit)
        {
            return DataToStringValue(signalList, index, includeUnit);
        }

        public static string DataToStringValue(TAList<RealTimeSignal> signalList,int i, bool includeUnit)
        {
            string outStr;
            // The clock signal is read as seconds since 1970-01-01 UTC and only the local time of
            // day is kept, e.g. 3600 becomes 01:00:00 UTC shifted to the local zone, and the date
            // is dropped.
            if (signalList[i].signalName == "Signal.Common.ClockTime")
            {
                DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(signalList[i].Data.value); //Start at time 0, UTC
                outStr = time.ToLocalTime().TimeOfDay.ToString();
            }
            else
            {
                // Other signals are formatted with their own precision, and the unit is appended
                // after a single space when requested.
                outStr = TADataSet<double>.ToString(signalList[i].Data.value, signalList[i].Data.precision);
                if (includeUnit)
                    outStr += " " + signalList[i].Data.units;
            }  
            return outStr;
        }

        public TAList<RealTimeSignal> SignalList = new TAList<RealTimeSignal>();
        private static readonly Dictionary<string, string> dicExcludedIDs = new Dictionary<string, string>();
    }

    #endregion

    /// <summary>
    /// Returns default(T) for null, an empty string or any value of another type, e.g.
    /// From&lt;int&gt;(5) gives 5, From&lt;int&gt;("5") gives 0, and From&lt;string&gt;("") gives
    /// null.
    /// </summary>
    public static class CastTo<T>
    {
        public static T From(object obj)
        {
            if (obj is string && string.IsNullOrEmpty(obj as string))
                return default(T);
            else if (obj is T)
            {
                T tp = (T)obj;
                return tp;
            }
            else return default(T);
        }
    }

}
