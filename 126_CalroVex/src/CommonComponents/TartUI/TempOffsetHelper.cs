/*
 * Reads and writes temperature correction tables in the instrument database, and turns the active
 * ones into result scalars. Each table uses three consecutive TocDef entries: an info word, the
 * measured temperatures and the offsets. Their position is the set base plus three times the table
 * type. Every read pulls from the server and blocks before reading the local copy; every write
 * stores locally, pushes and waits for transmission. AddOffsetsToOptions ties these together: it
 * checks the revision flag, takes the tables of the active device and adds one scalar for each
 * table whose correction is on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.TartUI.G3
{
    public class TempOffsetHelper
    {
        readonly ITartInstrument instr;
        readonly SuperTartDB tart;

        /// <summary>
        /// IsRev2 tests this bit in the flag entry; the table layout below is used only when it is
        /// set.
        /// </summary>
        const int tempCorrAutoBit = 0x1;
        const int corrOnBit = 0x20000000;
        const int corrOffBit = 0x10000000;
        /// <summary>
        /// Clears both correction bits so that ToggleCorr can set exactly one and keep every other
        /// bit. For example, info 0x10000005 switched on becomes 0x20000005.
        /// </summary>
        const int corrToggleMask = ~(corrOnBit | corrOffBit);

        // Toc Indexes at which Table Blocks begin
        readonly TocDef[] setBaseTd =
        {
            (TocDef)1500,
            (TocDef)1600,
            (TocDef)1700,
            (TocDef)1800
        };

        /// <summary>
        /// Indexed by the numeric value of TempTableRev2Type: slot i names the device set that owns
        /// table i. So GetTables gives types 0, 1 and 2 for FCO, and 6 and 7 for Peltier.
        /// </summary>
        readonly TempDeviceSet[] tblType =
        {
            TempDeviceSet.FCO,
            TempDeviceSet.FCO,
            TempDeviceSet.FCO,
            TempDeviceSet.RSAImmersion,
            TempDeviceSet.Bath,
            TempDeviceSet.Bath,
            TempDeviceSet.Peltier,
            TempDeviceSet.Peltier,
            TempDeviceSet.EHP,
            TempDeviceSet.EHP,
            TempDeviceSet.APS,
            TempDeviceSet.APS,
            TempDeviceSet.Spares,
            TempDeviceSet.Spares,
            TempDeviceSet.Spares
        };

        public TempOffsetHelper(ITartInstrument instr)
        {
            this.instr = instr;
            tart = instr.SuperTart as SuperTartDB;
        }

        /// <summary>
        /// Returns false when entry 1499 is absent, so a missing entry is never read; otherwise
        /// only bit 0x1 of its integer value decides.
        /// </summary>
        public static bool IsRev2(ITartInstrument tartInstr)
        {
            bool b = tartInstr.SuperTart.HasTocDef((TocDef)1499);
            if (b)
            {
                int cs = tartInstr.SuperTart.TartDic.GetTV((TocDef)1499).GetInt();
                return ((cs & tempCorrAutoBit) == tempCorrAutoBit);
            }
            else
                return false;
        }


        /// <summary>
        /// Each table type takes three consecutive entries after the set base: the info word here,
        /// measurements at +1 and offsets at +2. For example, type 2 in set 1 gives 1606, 1607 and
        /// 1608. iSet must be 0 to 3 to index setBaseTd.
        /// </summary>
        TocDef tdInfo(TempTableRev2Type ttt, int iSet = 0)
        {
            int b = (int)setBaseTd[iSet];
            int i = 3 * (int)ttt;

            return (TocDef)(b + i);

        }
        TocDef tdMeas(TempTableRev2Type ttt, int iSet = 0)
        {
            int b = (int)setBaseTd[iSet];
            int i = 3 * (int)ttt;

            return (TocDef)(b + i + 1);
        }
        TocDef tdOfst(TempTableRev2Type ttt, int iSet = 0)
        {
            int b = (int)setBaseTd[iSet];
            int i = 3 * (int)ttt;

            return (TocDef)(b + i + 2);

        }
        int getInfo(TempTableRev2Type ttt, int iSet = 0)
        {
            return getIntTd(tdInfo(ttt, iSet));
        }

        public float[] GetOfst(TempTableRev2Type ttt, int iSet = 0)
        {
            return getFloatTd(tdOfst(ttt, iSet));
        }
        public float[] GetMeas(TempTableRev2Type ttt, int iSet = 0)
        {
            return getFloatTd(tdMeas(ttt, iSet));
        }
        /// <summary>
        /// Read-modify-write of the info word. Both correction bits are cleared, one is set, and
        /// the word is pushed back and awaited before returning.
        /// </summary>
        public void ToggleCorr(TempTableRev2Type ttt, bool bCorrOn, int iSet = 0)
        {
            int ind = getInfo(ttt, iSet) & corrToggleMask;
            ind |= bCorrOn ? corrOnBit : corrOffBit;
            putInfo(ind, ttt, iSet);
        }

        /// <summary>
        /// Only the on bit is tested, so a word with neither bit set reads as off.
        /// </summary>
        public bool IsCorrOn(TempTableRev2Type ttt, int iSet = 0)
        {
            int ind = getInfo(ttt, iSet);
            return (ind & corrOnBit) == corrOnBit;
        }

        void putInfo(int iInfo, TempTableRev2Type ttt, int iSet = 0)
        {
            TocDef td = tdInfo(ttt, iSet);
            tart.SetObject(td, iInfo);
            tart.PushObjectToServer(td);
            tart.WaitTx(td);
        }
        public void PutOfst(float[] f, TempTableRev2Type ttt, int iSet = 0)
        {
            putFloatTd(tdOfst(ttt, iSet), f);
        }

        public void PutMeas(float[] f, TempTableRev2Type ttt, int iSet = 0)
        {
            putFloatTd(tdMeas(ttt, iSet), f);
        }

        /// <summary>
        /// Pulls elements 0 through len-1 and blocks on the task before reading the local copy. The
        /// entry must hold a float array, or the cast throws.
        /// </summary>
        float[] getFloatTd(TocDef td)
        {
            int len = tart.GetObjQty(td);
            tart.PullObjectFromServerAndWaitForInstrumentResponseAsync(td, 0, len - 1).Wait();
            float[] f = (float[])tart.GetObject(td);
            return f;
        }
        int getIntTd(TocDef td)
        {
            int len = tart.GetObjQty(td);
            tart.PullObjectFromServerAndWaitForInstrumentResponseAsync(td).Wait();
            int ind = (int)tart.GetObject(td);
            return ind;
        }
        /// <summary>
        /// Pushes f.Length elements from index 0 and blocks on WaitTx before returning.
        /// </summary>
        void putFloatTd(TocDef td, float[] f)
        {
            tart.SetObject(td, f);
            tart.PushObjectToServer(td, 0, f.Length);
            tart.WaitTx(td);
        }

        /// <summary>
        /// Every FCO variant maps to FCO, and Unknown or any unlisted type maps to Spares. No case
        /// yields RSAImmersion.
        /// </summary>
        public TempDeviceSet ActiveDevice
        {
            get
            {
                switch (instr.TempControl.TempDevice)
                {
                    case TempDeviceType.FCO:
                    case TempDeviceType.FCO_C:
                    case TempDeviceType.FCO_H:
                    case TempDeviceType.FCO_CH:
                    case TempDeviceType.FCO_CL:
                    case TempDeviceType.FCO_CM:
                    case TempDeviceType.FCO_HM:
                        return TempDeviceSet.FCO;
                    case TempDeviceType.Bath:
                        return TempDeviceSet.Bath;
                    case TempDeviceType.Peltier:
                        return TempDeviceSet.Peltier;
                    case TempDeviceType.EHP:
                        return TempDeviceSet.EHP;
                    case TempDeviceType.APS:
                        return TempDeviceSet.APS;
                    case TempDeviceType.Unknown:
                    default:
                        return TempDeviceSet.Spares;
                }
            }
        }

        /// <summary>
        /// Returns the matching table types in ascending order; a set with no slots gives an empty
        /// list.
        /// </summary>
        public List<TempTableRev2Type> GetTables(TempDeviceSet tds)
        {
            List<TempTableRev2Type> aTypes = new List<TempTableRev2Type>();
            int len = tblType.Length;
            for (int i = 0; i < len; i++)
            {
                if (tds == tblType[i])
                    aTypes.Add((TempTableRev2Type)i);
            }
            return aTypes;
        }



        /// <summary>
        /// Does nothing unless IsRev2 holds. A TartDBExeception from any pull is traced and
        /// swallowed, so scalars already added stay in the main bucket and the remaining tables are
        /// skipped.
        /// </summary>
        public static void AddOffsetsToOptions(ITartInstrument instr, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Options opts)
        {

            if (IsRev2(instr))
            {
                TempOffsetHelper toh = new TempOffsetHelper(instr);
                ScalarBucket sb = opts.ScalarPool.MainBucket;
                try
                {
                    List<TempTableRev2Type> aTypes = toh.GetTables(toh.ActiveDevice);
                    foreach (TempTableRev2Type t in aTypes)
                    {
                        if (toh.addTempOffsetScalar(t, out Scalar s))
                            sb.Add(s);
                    }
                }
                catch (TartDBExeception te)
                {
                    Trace.WriteLine("AddOffsetsToOptions(): " + te.Message);
                }
            }
        }


        /// <summary>
        /// Uses set 0 only. When correction is on, the scalar is keyed by the Guid of the table's
        /// info entry, and its text is that variable's name followed by the measured/offset pairs.
        /// </summary>
        bool addTempOffsetScalar(TempTableRev2Type ttt, out Scalar offsetScalar)
        {
            if (IsCorrOn(ttt))
            {
                Guid g = TartScalar.toGuid(tdInfo(ttt));
                Variable v = VariablesManager.Instance.FindVariable(g);
                string s = v.Name + " " + buildOffsetString(ttt);
                offsetScalar = new Scalar(g);
                offsetScalar.SetValue(s);
                return true;
            }
            else
            {
                offsetScalar = null;
                return false;
            }
        }

        /// <summary>
        /// Emits pairs from index 0 and stops at the first zero measurement, so a zero marks the
        /// end of the table. For example, measurements {25, 50, 0, 75} give two pairs, and 75 is
        /// ignored.
        /// </summary>
        string buildOffsetString(TempTableRev2Type ttt)
        {

            float[] fMeas = GetMeas(ttt);
            float[] fOfst = GetOfst(ttt);

            int len = fMeas.Length;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < len; i++)
            {
                if (fMeas[i] != 0.0f)
                {
                    string st = formatFlt(fMeas[i]) + " °C / " + formatFlt(fOfst[i]) + " °C,   ";
                    sb.Append(st);
                }
                else
                    break;
            }
            return sb.ToString();
        }

        string formatFlt(float f)
        {
            return DoubleFormatter.Format(f,
                DoubleFormatter.DoubleFormat.Fraction,
                8, 3, false);
        }
    }
}
