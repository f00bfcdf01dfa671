/*
 * Turns raw instrument event payloads into descriptive text and adds them as rows in a results
 * zone's instrument-event table. AddTartEvent reads the leading int id, and
 * ProduceEventStringAndEventId chooses how to parse it. Id 12001 takes the script path. Ids 12000
 * to 12255 go to the analysis parser. Any other id goes to the tart database, which can also
 * return a different id. ParseScriptEvent reuses the script path for text events, and
 * FireAnalysisEvent recognises one kind of analysis event as an expected repeat.
 */
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal class EventHelper
    {
        private const uint JamScriptBit = 0x1000; // Script event
        /// <summary>
        /// This id lies inside the analysis range 12000..12255, so ProduceEventStringAndEventId has
        /// to test it first to keep it on the script path.
        /// </summary>
        private const int JamScriptId = 12001;
        private const int AnalysisIdStart = 12000;
        private const int AnalysisIdEnd = 12255;


    /// <summary>
    /// The first four payload bytes hold the event id as a little-endian int, and the same bytes
    /// viewed as floats give the parameters at fetParam offsets. resultsZone must implement
    /// IHasInstrumentEvents or the cast throws. A zone with an event table gets exactly one new row
    /// per call.
    /// </summary>
    internal static void AddTartEvent(ITartInstrNotify notify, IResultsZone resultsZone, ISuperTartDB tart, double eventTime, ReadOnlySpan<byte> unsafeToCacheDataPayload)
        {
            ReadOnlySpan<float> ff = MemoryMarshal.Cast<byte, float>(unsafeToCacheDataPayload);  // Interpret as floats to pull out eventId and parms
            int eventId = BinaryPrimitives.ReadInt32LittleEndian(unsafeToCacheDataPayload);
            (var eventString, eventId) = ProduceEventStringAndEventId(tart, ff, eventId);

            var matrix = ((IHasInstrumentEvents)resultsZone).InstrumentEvents;
            if (matrix is not null)
            {
                matrix.AddPoint();
                int i = matrix.PointCount - 1;
                matrix.SetValue(VariableConstants.TimeSeconds, i, eventTime, FromExperiment.Yes);
                matrix.SetValue(VariableConstants.EventId, i, eventId, FromExperiment.Yes);
                matrix.SetValue(VariableConstants.EventDescription, i, eventString, FromExperiment.Yes);
            }
            else
            {
                // Data on non-results-collecting zones is being ignored.
            }
        }

        /// <summary>
        /// Returns true only for an analysis-range id at offset 201 or more whose OE1 parameter
        /// truncates to 0x63. For example, id 12205 gives offset 205 and can be true, while id
        /// 12150 is false whatever the type.
        /// </summary>
        static internal bool FireAnalysisEvent(ReadOnlySpan<byte> unsafeToCacheDataPayload)
        {
            ReadOnlySpan<float> ff = MemoryMarshal.Cast<byte, float>(unsafeToCacheDataPayload);  // Interpret as floats to pull out eventId and parms
            // The first slot holds an int, not a float, so its bits are reinterpreted rather than
            // converted.
            int eventId = MemoryMarshal.Cast<float, int>(ff)[0];
            int analysisType = (int)ff[(int)fetParam.OE1];
            if (eventId >= AnalysisIdStart && eventId <= AnalysisIdEnd)
            {
                int iZone = (int)ff[(int)fetParam.OE2];
                int eventOffset = eventId - AnalysisIdStart;
                if (eventOffset >= 201 && analysisType == 0x63)
                {
                    return true;    // Expected redundant event, dont put in problem list
                }

            }
            return false;
        }

        private static (string EventString, int EventId)
            ProduceEventStringAndEventId(ISuperTartDB tart, ReadOnlySpan<float> payload, int eventId)
        {
            if (eventId == JamScriptId)
                return (parseJamEvent(payload), eventId);

            if (eventId >= AnalysisIdStart && eventId <= AnalysisIdEnd)
                return (parseAnalysisEvent(payload), eventId);

            {
                int eventIdOut = 0;
                string eventStringShort = tart.GetEventString(payload, out eventIdOut);
                return (eventStringShort, eventIdOut);
            }
        }

        /// <summary>
        /// Accepts exactly three space-separated words, the second starting with Param1= and the
        /// third with Param2=, such as "X Param1=4101 Param2=0.5". Both values are parsed with the
        /// invariant culture into slots 1 and 2 and rendered like a payload script event. A value
        /// that fails to parse leaves 0 in its slot.
        /// </summary>
        static internal string ParseScriptEvent(string eventString)
        {
            const int id1998TypeParameterCount = 3;
            string[] segments = eventString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            const string Param1String = "Param1=";
            const string Param2String = "Param2=";
            if (segments.Length == id1998TypeParameterCount && segments[1].StartsWith(Param1String) && segments[2].StartsWith(Param2String))
            {
                float[] ff = new float[id1998TypeParameterCount];   // JamVector requires this format
                float.TryParse(segments[1].Substring(Param1String.Length), NumberStyles.Float, CultureInfo.InvariantCulture, out var val);
                ff[1] = val;
                float.TryParse(segments[2].Substring(Param2String.Length), NumberStyles.Float, CultureInfo.InvariantCulture, out var val2);
                ff[2] = val2;
                return parseJamEvent(ff);
            }
            else
            {
                return eventString; // Not iETS or TRIOS format, let AWI_ScriptEvent ParseSTEvent deal with it.
            }
        }

        /// <summary>
        /// Truncates the OE1 float to a uint id, so 4101.0f becomes 0x1005. With the 0x1000 bit
        /// set, the text comes from the instrument's JamVector; otherwise it comes from
        /// ScriptEventFormat with the id in hex.
        /// </summary>
        static private string parseJamEvent(ReadOnlySpan<float> ff)   // ff[0] := value := 12001
        {
            uint uiScriptId;
            float scriptParam = 0f;
            var floatValueScriptId = ff[(int)fetParam.OE1];
            uiScriptId = (uint)floatValueScriptId;
            scriptParam = ff[(int)fetParam.OE2];
            if ((JamScriptBit & uiScriptId) == JamScriptBit)
            {
                string evnt = parseJamEvent(uiScriptId, scriptParam);
                return evnt;
            }
            return String.Format(Resources.ScriptEventFormat, uiScriptId.ToString("X"), scriptParam);
        }

        /// <summary>
        /// Subtracts 12000 to get the AnalysisEventId value, so 12005 becomes 5. An offset with no
        /// matching enum member gets fixed invalid-event text.
        /// </summary>
        static private string parseAnalysisEvent(ReadOnlySpan<float> ff)
        {
            int eventId = MemoryMarshal.Cast<float, int>(ff)[0] - AnalysisIdStart;
            int analysisType = (int)ff[(int)fetParam.OE1];
            float[] eventArg = new float[3];    // compatibility with ParseAnalysisEvent.Parse()
            eventArg[0] = ff[(int)fetParam.OE2];
            eventArg[1] = ff[(int)fetParam.OE3];
            eventArg[2] = ff[(int)fetParam.OE4];
            if (Enum.IsDefined(typeof(AnalysisEventId), eventId))
            {
                AnalysisEventId aei = (AnalysisEventId)eventId;
                return ParseAnalysisEvent.Parse(aei, analysisType, eventArg);
            }
            else
            {
                return "Invalid Analysis Event";
            }
        }

        /// <summary>
        /// Clears the 0x1000 bit to form the key, so 0x1005 becomes 0x5. Requires MainApp.App to be
        /// an IHasInstrument whose instrument is an ITartInstrument.
        /// </summary>
        static private string parseJamEvent(uint scriptId, float scriptParam)
        {
            var g3 = MainApp.App as IHasInstrument;
            var ares_g3 = g3.Instrument as ITartInstrument;
            var key = (JamTestId)(scriptId & ~JamScriptBit);
            return ares_g3.JamVector.BuildJamEvent(key, scriptParam);
        }
        static private unsafe void dumpEvent(float* fEvnt)      // Debugging use only, not alloc
        {
            int* pI = (int*)fEvnt;
            int iScriptId = *pI;
        }
    }
}
