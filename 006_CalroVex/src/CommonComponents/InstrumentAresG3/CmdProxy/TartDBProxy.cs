/*
 * Exposes an instrument database through integer ids cast to TocDef, giving typed reads and writes
 * of ints, uints, doubles, strings and int or uint ranges. Each typed accessor first calls
 * checkTartDic, which registers the id in the database dictionary when the database knows it. When
 * it does not, reads return a default (-1, 0, NaN, an empty string or an empty array) and writes
 * return false. Range reads clamp their bounds through adjustRange before reading element by
 * element. The parameterless constructor leaves the database null with IsOnline false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    public class TartDBProxy : IInstrStatusProxy
    {
            /// <summary>
            /// Set with an as-cast, so an ISuperTartDB that is not a SuperTartDB leaves this null
            /// while IsOnline is still set true.
            /// </summary>
            private SuperTartDB tart;
            public bool IsOnline { get; private set; }

            public TartDBProxy()
            {
                // No database is attached here, so members that read tart need the other
                // constructor.
                IsOnline = false;
            }
            public TartDBProxy(ISuperTartDB superTart)
            {
                tart = superTart as SuperTartDB;
                IsOnline = true;
            }

            public DialogResult ShowTouchScreenPrompt(string title, string message, string existingText, string sampleName, string opt, string project, string notes, MessageBoxButtons buttons, int state, MessageBoxIcon mode, AlertType alertType, InputMode inputType)
            {
                throw new NotSupportedException();
            }

            #region IInstrStatusProxy Members
            public int RunsState
            {
                // Returns -1 when the run-mode id cannot be registered.
                get { return getTartInt(TocDef.ID_Glob_RunMode); }
            }

            public RunState InstrRunState
            {
                // Always IDLE, whatever the database holds.
                get { return RunState.IDLE; }
            }

            #endregion

            public int GetObjType(int id)
            {
                // The TartCast result is returned as its underlying int.
                return (int)tart.GetObjType((TocDef)id);
            }

            public TartCast GetObjType(TocDef td)
            {
                return tart.GetObjType(td);
            }

            public object GetObject(TocDef td)
            {
                return tart.GetObject(td);
            }
            public string GetTocDefName(TocDef td)
            {
                // Unlike the static GetTocDefName(int), this does no Enum.IsDefined check first.
                return TartWrap.GetTocDefName((int)td);
            }
            public int GetElementCount(int id)
            {
                return tart.GetObjQty((TocDef)id);
            }
            /// <summary>
            /// Access method : get the Int value of the TocDef id
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public int GetTartInt(int id)
            {
                return getTartInt((TocDef)id);
            }

            /// <summary>
            /// Access method : get the int array value of the TocDef id
            /// <param name="id"></param>
            /// <param name="iStart"></param>
            /// <param name="iEnd"></param>
            /// </summary>
            /// <returns></returns>
            public int[] GetTartIntArray(int id, int iStart, int iEnd)
            {
                return getTartInt((TocDef)id, iStart, iEnd);
            }

            /// <summary>
            /// <param name="id"></param>
            /// Access method : get the uInt value of the TocDef id
            /// </summary>
            /// <returns></returns>
            public uint GetTartUInt(int id)
            {
                return getTartUInt((TocDef)id);
            }

            /// <summary>
            /// Access method : get the uint array value of the TocDef id
            /// <param name="id"></param>
            /// <param name="iStart"></param>
            /// <param name="iEnd"></param>
            /// </summary>
            /// <returns></returns>
            public uint[] GetTartUIntArray(int id, int iStart, int iEnd)
            {
                return getTartUInt((TocDef)id, iStart, iEnd);
            }

            /// <summary>
            /// Access method : get the double value of the TocDef id
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
            public double GetTartFlt(int id)
            {
                return getTartDouble((TocDef)id);
            }

            public double GetTartFlt(TocDef td)
            {
                return getTartDouble(td);
            }
            public double GetTartDblArray(int id,int iStart,int iEnd)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Access method : set the Int value of the TocDef id
            /// </summary>
            /// <param name="id"></param>
            /// <param name="ivalue"></param>
            /// <returns></returns>
            public bool SetTartInt(int id, int ivalue)
            {
                return setTartInt((TocDef)id, ivalue);
            }
            public bool SetTartIntArray(int id, int[] ivalue)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Access method : set the double value of the TocDef id
            /// </summary>
            /// <param name="id"></param>
            /// <param name="dvalue"></param>
            /// <returns></returns>
            public bool SetTartDouble(int id, double dvalue)
            {
                return setTartDouble((TocDef)id, dvalue);
            }

            public string GetTartString(int id)
            {
                return getTartString((TocDef)id);
            }
            public  bool SetTartString(int id,string str)
            {
                TocDef td = (TocDef)id;
                if (!checkTartDic(td))
                    return false;
                System.Text.Encoding enc = System.Text.Encoding.UTF8;
                // The buffer is one byte longer than the UTF-8 length, and that last byte stays 0
                // as a terminator: abc gives 4 bytes, and a lone two-byte character gives 3. A
                // null str makes GetByteCount throw.
                int ixNull = enc.GetByteCount(str);
                byte[] byteAry = new byte[ixNull + 1];
                enc.GetBytes(str, 0, str.Length, byteAry, 0);
                // The push happens only when checkTartDic succeeds; an unknown id returns false.
                tart.PushStringObject(td, byteAry);
                return true;
            }
            public static List<TocDef> GetTocDefList()
            {
                List<TocDef> tdList = new List<TocDef>();
                // Enum.GetValues returns the values sorted by their unsigned magnitude, so the
                // list follows that order.
                foreach (TocDef td in Enum.GetValues(typeof(TocDef)))
                    tdList.Add(td);
                return tdList;
            }
            public static string GetTocDefName(int id)
            {
                // Ids outside TocDef give null rather than a name.
                if (Enum.IsDefined(typeof(TocDef),id))
                    return TartWrap.GetTocDefName(id);
                else
                    return null;
            }
            /// <summary>
            /// Returns true when the database knows td and it is either already in the dictionary
            /// or Add succeeds. Returns false when the database lacks it or Add returns false. The
            /// first lookup of an id therefore registers it, so later calls take the early return.
            /// </summary>
            internal bool checkTartDic(TocDef td)
            {
                bool retc = false;
                if (tart.HasTocDef(td))
                {
                    if (!tart.TartDic.HasKey(td))
                        retc = tart.TartDic.Add(td);
                    else
                        return true;
                }
                return retc;
            }
            /// <summary>
            /// The bounds come from td's element count. An
            /// out-of-range start falls back to 0 and an out-of-range end to count minus 1; with 10
            /// elements, start 12 becomes 0 and end 20 becomes 9. A start after the end gives an
            /// empty range.
            /// </summary>
            internal bool adjustRange(TocDef td,ref int iStart, ref int iEnd)
            {
                // With an empty object size2 is -1: start becomes 0 and end becomes -1, so callers
                // compute zero elements. The method always returns true.
                int size2 = tart.GetObjQty(td) - 1;
                if (iStart < 0)
                    iStart = 0;
                if (iStart > size2)
                    iStart = 0;
                // A negative end means through the last element: start 2 and end -1 with 10
                // elements selects 2 to 9.
                if (iEnd < 0)
                    iEnd = size2;
                if (iEnd > size2)
                    iEnd = size2;
                if (iEnd < iStart)
                    iEnd = iStart - 1;
                return true;
            }
            /// <summary>
            /// Check if the dic has the key, add if it is not exist
            /// Get the Int value from the TartDic
            /// </summary>
            /// <param name="td"></param>
            /// <returns></returns>
            internal int getTartInt(TocDef td)
            {
                // -1 doubles as the not-found value, so it cannot be told apart from a stored -1.
                int retVal = -1;
                if (checkTartDic(td))
                    retVal = tart.TartDic.GetTV(td).GetInt();
                return retVal;
            }
            /// <summary>
            /// Both bounds are clamped before the result is sized; an unknown id gives an empty
            /// array without touching the range.
            /// </summary>
            internal int[] getTartInt(TocDef td,int iStart, int iEnd)
            {
                if (checkTartDic(td))
                {
                    adjustRange(td,ref iStart,ref iEnd);
                    // Bounds are inclusive: start 3 and end 5 give 3 elements.
                    int elmQty = (iEnd - iStart) + 1;
                    int[] iAry = new int[elmQty];
                    for (int ix = 0; ix < elmQty; ix++)
                        iAry[ix] = tart.TartDic.GetTV(td).GetInt(ix + iStart);
                    return iAry;
                }
                else
                    return new int[0];
            }
            internal uint getTartUInt(TocDef td)
            {
                // 0 is returned for an unknown id, the same as a stored 0.
                uint retVal = 0;
                if (checkTartDic(td))
                    retVal = tart.TartDic.GetTV(td).GetUInt();
                return retVal;
            }
            internal uint[] getTartUInt(TocDef td, int iStart, int iEnd)
            {
                if (checkTartDic(td))
                {
                    adjustRange(td, ref iStart, ref iEnd);
                    int elmQty = (iEnd - iStart) + 1;
                    uint[] uAry = new uint[elmQty];
                    for (int ix = 0; ix < elmQty; ix++)
                        uAry[ix] = tart.TartDic.GetTV(td).GetUInt(ix + iStart);
                    return uAry;
                }
                else
                    return new uint[0];
            }
            internal double getTartDouble(TocDef td)
            {
                // NaN marks an id that could not be registered.
                double retVal = double.NaN;
                if (checkTartDic(td))
                    retVal = tart.TartDic.GetTV(td).GetDouble();
                return retVal;
            }

            internal bool setTartInt(TocDef td,int ivalue)
            {
                // The value goes into the dictionary entry only; false means checkTartDic failed,
                // not that the write failed.
                bool retc = true;
                if (checkTartDic(td))
                    tart.TartDic.GetTV(td).SetValue(ivalue);
                else
                    retc = false;
                return retc;
            }
            internal bool setTartUInt(TocDef td, uint uvalue)
            {
                bool retc = true;
                if (checkTartDic(td))
                    tart.TartDic.GetTV(td).SetValue(uvalue);
                else
                    retc = false;
                return retc;
            }

            internal bool setTartDouble(TocDef td,double dvalue)
            {
                bool retc = true;
                if (checkTartDic(td))
                    tart.TartDic.GetTV(td).SetValue(dvalue);
                else
                    retc = false;
                return retc;
            }

            internal string getTartString(TocDef td)
            {
                // Unknown ids give an empty string, not null.
                string retStr = string.Empty;
                if (checkTartDic(td))
                    retStr = tart.TartDic.GetTV(td).GetString();
                return retStr;
            }

    }

}
