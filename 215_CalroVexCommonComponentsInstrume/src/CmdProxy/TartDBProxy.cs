/*
 * Exposes an instrument's value table, the SuperTartDB, as typed reads and writes keyed by TocDef,
 * with int overloads that cast the id to TocDef. Each scalar, array and string accessor first
 * calls checkTartDic, which registers the entry in tart.TartDic when the database reports it, and
 * only then reads or writes through GetTV. An entry the database lacks yields -1, 0, NaN, an empty
 * string, an empty array or false, depending on the accessor. Array reads pass the requested range
 * through adjustRange before copying element by element. The parameterless constructor leaves tart
 * unset and IsOnline false.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy
{
    public class TartDBProxy : IInstrStatusProxy
    {
        private SuperTartDB tart;

        public TartDBProxy()
        {
            IsOnline = false;
        }

        public TartDBProxy(ISuperTartDB superTart)
        {
            // The as-cast gives null for any ISuperTartDB that is not a SuperTartDB, while
            // IsOnline is still set true.
            tart = superTart as SuperTartDB;
            IsOnline = true;
        }

        public bool IsOnline { get; private set; }

        /// <summary>
        /// The ARES G2 has no touch screen: no prompt is shown and None is returned.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowTouchScreenPrompt(string title, string message, string existingText, string sampleName, string opt, string project, string notes,
            System.Windows.Forms.MessageBoxButtons buttons, int state, System.Windows.Forms.MessageBoxIcon mode, AlertType alertType, InputMode inputType)
        {
            return System.Windows.Forms.DialogResult.None;
        }

        /// <summary>
        /// Goes through getTartInt, so this reads -1 when TEST_RUN_STATE is not in the database.
        /// </summary>
        public int RunsState { get { return getTartInt(TocDef.TEST_RUN_STATE); } }

        public RunState InstrRunState
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The id is cast to TocDef without the Enum.IsDefined check that the static GetTocDefName
        /// makes.
        /// </summary>
        public int GetObjType(int id)
        {
            return (int)tart.GetObjType((TocDef)id);
        }
        public TartCast GetObjType(TocDef td)
        {
            return tart.GetObjType(td);
        }
        public Object GetObject(TocDef td)
        {
            return tart.GetObject(td);
        }
        public string GetTocDefName(TocDef td)
        {
            return td.ToString();
        }
        /// <summary>
        /// This is the same element count that adjustRange uses to derive its upper bound.
        /// </summary>
        public int GetElementCount(int id)
        {
            return tart.GetObjQty((TocDef)id);
        }
        public int GetTartInt(int id)
        {
            return getTartInt((TocDef)id);
        }

        public int[] GetTartIntArray(int id, int iStart, int iEnd)
        {
            return getTartInt((TocDef)id, iStart, iEnd);
        }

        public uint GetTartUInt(int id)
        {
            return getTartUInt((TocDef)id);
        }

        public uint[] GetTartUIntArray(int id, int iStart, int iEnd)
        {
            return getTartUInt((TocDef)id, iStart, iEnd);
        }

        public double GetTartDbl(int id)
        {
            // Unlike the other getters this skips checkTartDic and unboxes the raw object, so the
            // value must be boxed as exactly a double or the cast throws InvalidCastException.
            var ob = tart.GetObject((TocDef)id);
            return (double)ob;
        }
        public double GetTartDbl(TocDef td)
        {
            return (double)tart.GetObject(td);
        }
        public double GetTartDblArray(int id, int iStart, int iEnd)
        {
            throw new System.NotImplementedException();
        }

        public bool SetTartInt(int id, int ivalue)
        {
            return setTartInt((TocDef)id, ivalue);
        }

        public bool SetTartIntArray(int id, int[] ivalue)
        {
            throw new NotImplementedException();
        }

        public bool SetTartDouble(int id, double dvalue)
        {
            return setTartDouble((TocDef)id, dvalue);
        }

        public string GetTartString(int id)
        {
            return getTartString((TocDef)id);
        }

        public bool SetStartString(int id, string str)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Lists every TocDef value in the order Enum.GetValues returns them, which is sorted by
        /// underlying value.
        /// </summary>
        static public List<TocDef> GetTocDefList()
        {
            var td = new List<TocDef>();
            foreach (var v in (TocDef[])Enum.GetValues(typeof(TocDef)))
                td.Add(v);
            return td;
        }
        static public string GetTocDefName(int id)
        {
            // Ids with no named TocDef member give null rather than a numeric string.
            if (Enum.IsDefined(typeof(TocDef), id))
                return ((TocDef)id).ToString();
            return null;
        }

        #region private functions

        /// <summary>
        /// Returns true when the entry is already present or this call adds it.
        /// </summary>
        internal bool checkTartDic(TocDef td)
        {
            // do not cache value as will need to re-read values
            //   after download
            bool ok = false;
            // An entry is added to TartDic only when the database reports the TocDef; otherwise
            // the result is false and the dictionary is untouched, and it is also false when Add
            // reports failure.
            if (tart.HasTocDef(td))
            {
                if (!tart.TartDic.HasKey(td))
                    ok = tart.TartDic.Add(td);
                else
                    ok = true;
            }
            return ok;
        }

        /// <summary>
        /// Clamps a requested range to the element count so that iEnd - iStart + 1 is never
        /// negative; a negative iEnd means up to the last element. With a count of 10, (-3, 4)
        /// becomes (0, 4) for five elements, (12, 20) becomes (0, 9), and (5, 2) becomes (5, 4),
        /// giving zero elements. With a count of 0, ubound is -1 and any request ends as (0, -1).
        /// </summary>
        internal bool adjustRange(TocDef td, ref int iStart, ref int iEnd)
        {
            // The upper bound comes from td's element count.
            int ubound = tart.GetObjQty(td) - 1;
            if (iStart < 0)
                iStart = 0;
            // A start past the bound falls back to 0 rather than being clamped.
            if (iStart > ubound)
                iStart = 0;
            if (iEnd < 0)
                iEnd = ubound;
            // With a count of 10, ubound is 9 and iEnd is capped at 9, the last element.
            if (iEnd > ubound)
                iEnd = ubound;
            // A start after the end gives an empty range.
            if (iEnd < iStart)
                iEnd = iStart - 1;
            // The result is always true and the callers here ignore it.
            return true;
        }

        internal int getTartInt(TocDef td)
        {
            // The -1 sentinel cannot be told apart from a stored value of -1.
            int iValue = -1;
            if (checkTartDic(td))
            {
                iValue = tart.TartDic.GetTV(td).GetInt();
            }
            return iValue;
        }

        internal int[] getTartInt(TocDef td, int iStart, int iEnd)
        {
            if (checkTartDic(td))
            {
                adjustRange(td, ref iStart, ref iEnd);
                // After adjustRange this is zero or more; for a count of 10 and a request of (3,
                // -1) it is 9 - 3 + 1 = 7.
                int count = (iEnd - iStart) + 1;
                int[] iValues = new int[count];
                for (int i = 0; i < count; i++)
                {
                    // Output slot i holds element i + iStart; the entry's value must be a
                    // ValueList or the cast throws.
                    iValues[i] = ((ValueList)tart.TartDic.GetTV(td)).GetInt(i + iStart);
                }
                return iValues;
            }
            // An empty array is returned both for an absent entry and, above, for a zero-length
            // range.
            return new int[0];
        }

        internal uint getTartUInt(TocDef td)
        {
            // 0 is both the absent-entry sentinel and a valid stored value.
            uint uValue = 0;
            if (checkTartDic(td))
            {
                uValue = tart.TartDic.GetTV(td).GetUInt();
            }
            return uValue;
        }

        internal uint[] getTartUInt(TocDef td, int iStart, int iEnd)
        {
            if (checkTartDic(td))
            {
                adjustRange(td, ref iStart, ref iEnd);
                int count = (iEnd - iStart) + 1;
                uint[] uValues = new uint[count];
                for (int i = 0; i < count; i++)
                {
                    uValues[i] = ((ValueList)tart.TartDic.GetTV(td)).GetUInt(i + iStart);
                }
                return uValues;
            }
            return new uint[0];
        }

        internal double getTartDouble(TocDef td)
        {
            // NaN marks an entry the database does not have.
            var dValue = double.NaN;
            if (checkTartDic(td))
            {
                dValue = tart.TartDic.GetTV(td).GetDouble();
            }
            return dValue;
        }
        internal bool setTartInt(TocDef td, int ivalue)
        {
            // True means only that the entry was registered and SetValue was called; SetValue's
            // own outcome is not checked.
            bool ok = true;
            if (checkTartDic(td))
                tart.TartDic.GetTV(td).SetValue(ivalue);
            else
                ok = false;
            return ok;
        }

        internal bool setTartUInt(TocDef td, uint uvalue)
        {
            bool ok = true;
            if (checkTartDic(td))
                tart.TartDic.GetTV(td).SetValue(uvalue);
            else
                ok = false;
            return ok;
        }

        internal bool setTartDouble(TocDef td, double dvalue)
        {
            bool ok = true;
            if (checkTartDic(td))
                tart.TartDic.GetTV(td).SetValue(dvalue);
            else
                ok = false;
            return ok;
        }

        internal string getTartString(TocDef td)
        {
            // An absent entry reads as an empty string; a present one must hold a VSuperValue or
            // the cast throws.
            string sValue = string.Empty;
            if (checkTartDic(td))
            {
                sValue = ((VSuperValue)tart.TartDic.GetTV(td)).GetString();
            }
            return sValue;
        }
    }
    #endregion
}
