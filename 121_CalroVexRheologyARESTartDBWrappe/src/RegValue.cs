/*
 * Holds one controller register as a list of typed elements and keeps it in step with the server
 * through ITartWrap. A register is measured in segments of 8 ints (32 bytes). The element count is
 * the segment count times 32 divided by the element size of its TartCast, while a string register
 * holds one text value. The SetValue overrides and most mutators call ToTart right after changing
 * the local copy, FromTart reloads it, and PushToServer commits the register table entry and waits
 * for it. ToBytes builds the flat record that Parse reads back.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class RegValue : VSuperValue
    {
        private ITartWrap tartWrap;
        private TartCast tc;
        private int id;
        private int segCnt;
        /// <summary>
        /// Ints per segment; init, ReSize, ChangeTartCast and Parse all size the element list from
        /// it.
        /// </summary>
        const  int regIntSize = 8;
        private bool isValid;
        private bool expandView;


        public RegValue(int id, int segCnt, ITartWrap tartWrap)
            : base(SuperValueType.Value)
        {
            // The cast is derived from the storage type the base was constructed with.
            init(id, segCnt, TartValue.GetTartCast(StorageType), tartWrap);
        }
        public RegValue(int id, ITartWrap tartWrap, TartCast tc)
            : base(TartValue.GetValueStorageType(tc), SuperValueType.Value)
        {
            init(id, 1, tc, tartWrap);
        }
        private void init(int idIn, int segCntIn, TartCast tcIn, ITartWrap tartWrapIn)
        {
            id = idIn;
            segCnt = segCntIn;
            tc = tcIn;
            tartWrap = tartWrapIn;

            if (TC == TartCast.STRING)
            {
                this.Add("Uninitialized");
            }

            else
            {
                // Example: 1 segment of DOUBLE gives 1*8*4/8 = 4 elements and of INT32 gives 8;
                // casts ElementSize does not list count as 4 bytes.
                int count = segCnt * regIntSize * 4 / ElementSize(TC);
                for (int i = 0; i < count; i++)
                    this.Add(0);
            }
            expandView = false;
            isValid = true;
        }

        public int SegCnt
        {
            get
            {
                return segCnt;
            }
        }

        #region PUBLIC PROPERTIES
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        public bool ExpandView
        {
            get
            {
                return expandView;
            }
            set
            {
                expandView = value;
            }
        }
        public bool IsValid
        {
            get
            {
                return isValid;
            }
        }

        public TartCast TC
        {
            get
            {
                return tc;
            }
        }
        #endregion

        /// <summary>
        /// Both SetValue(string) overloads write locally and then push through ToTart; being
        /// declared new rather than override, they run only when called through a RegValue
        /// reference.
        /// </summary>
        public new void SetValue(int ind, string newValue)
        {
            base.SetValue(ind, newValue);
            ToTart();
        }
        public new void SetValue(string newValue)
        {
            base.SetValue(newValue);
            ToTart();
        }

        /// <summary>
        /// Stores a time value in the register
        /// </summary>
        /// <param name="timeValue"></param>
        public unsafe void SetTime(double timeValue)
        {
            // Four doubles fill exactly one 32-byte segment.
            double[] x = new double[] { timeValue, 0, 0, 0 };
            fixed (double* pd = x)
            {
                // Viewed as ints, index 2 starts the second double and gets a fixed pattern, index
                // 3 the whole seconds and index 4 the fraction in thousandths. Example: 12.25
                // gives 12 and 250.
                int* pi = (int*)pd;
                pi[2] = 0x5c5c5c5c;
                pi[3] = (int)timeValue;
                pi[4] = (int)(1000.0 * (timeValue - pi[3]));
            }
            // Calls the base setter, so unlike SetValue this does not push to the server.
            base.SetValue(x);
        }
        /// <summary>
        /// Removes register in server by changing the TartCast and sending change to server
        /// </summary>
        public void KillReg()
        {
            tc = TartCast.NONE;
            ToTart();
        }
        public void RefreshReg()
        {
            // Unlike KillReg nothing is sent; the register is re-read with its cast cleared.
            tc = TartCast.NONE;
            FromTart();
        }

        #region OVERRIDES
        public override void SetValue(int ind, object objVal)
        {
            base.SetValue(ind, objVal);
            ToTart();
        }
        public override void SetValue(object objVal)
        {
            base.SetValue(objVal);
            ToTart();
        }
        #endregion

        public void PushToServer()
        {
            // Throws TartDBExeception with TimeOut when WaitTx reports false.
            tartWrap.PushObjectToServer(TocDef.REG_TBL, ID);
            if (!tartWrap.WaitTx(TocDef.REG_TBL, ID, ID))
                throw (new TartDBExeception(TartDBResult.TimeOut));
        }
        public bool ToTart()
        {
            return tartWrap.SetReg(this);
        }
        public bool FromTart()
        {
            return tartWrap.GetReg(this);
        }

        public void ReSize(int segCntNew)
        {
            // Growing appends zero elements and shrinking trims from the end, so leading values
            // survive; an equal segment count changes nothing.
            if (SegCnt < segCntNew)
            {
                int count = segCntNew * regIntSize * 4 / ElementSize(TC);
                while (this.Count < count)
                    this.Add(0);
                segCnt = segCntNew;
            }
            else if (SegCnt > segCntNew)
            {
                int count = segCntNew * regIntSize * 4 / ElementSize(TC);
                while (this.Count > count)
                    this.RemoveAt(this.Count - 1);
                segCnt = segCntNew;
            }
        }
        public string Dump()
        {
            StringBuilder sb = new StringBuilder(this.ToString() + "  ");
            for (int i = 0; i < this.Count; i++)
                sb.Append(GetString(i) + " ");
            return sb.ToString();
        }

        public bool ChangeTartCast(TartCast tcNew)
        {
            // An unsupported cast returns false and leaves the register as it is; otherwise the
            // current elements are copied aside, the register is rebuilt for the new cast, filled
            // from the copy and pushed.
            if (IsSupportedTartCast(tcNew))
            {
                //preserve value
                VSuperValue vCopy = new VSuperValue(this);
                init(ID, SegCnt, tcNew, tartWrap);
                ChangeType(TartValue.GetValueStorageType(TC));

                if (IsNumeric)
                {
                    for (int i = 0; i < vCopy.Count; i++)
                    {
                        double dValue = vCopy.GetDouble(i);
                        this.AddValue(dValue);
                    }
                }
                else if (tcNew == TartCast.STRING)
                {
                    int count = segCnt * regIntSize * 4 / ElementSize(TC);
                    for (int i = 0; i < count; i++)
                        Add("Empty");
                }

                CopyFrom(vCopy);
                ToTart();
                return true;
            }
            return false;
        }

        //torture func is for developers to "test and torture" to find possible
        //errors
        public string torture()
        {
            // Each SetValue call below goes through the override and pushes on its own, and ToTart
            // pushes once more at the end.
            this.ChangeFlag = true;
            for (int i = 0; i < this.Count; i++)
                this.SetValue(i, 0.0f);
            ToTart();
            return "";
        }

        public override string ToString()
        {
            try
            {
                if (IsValid)
                    return string.Format("ID: {0} SegCnt: {1} : {2}", ID, SegCnt, ValueString(false));
                else
                    return string.Format("ID: {0} Invalid", ID);
            }
            catch (Exception)
            {
                return string.Format("ID: {0} ToString Exception", ID);
            }
        }

        public string ValueString(bool hexFlag, int iViewId = 0)
        {
            string s;
            // An empty register reads as Empty whatever its cast; hex output applies to INT32
            // only.
            if (SegCnt == 0)
                s = "Empty";
            else if (TC == TartCast.INT32 && hexFlag)
                s = "0x" + GetInt(iViewId).ToString("X");
            else if (TC == TartCast.DOUBLE)
                s = DoubleFormatter.Format(GetDouble(iViewId), DoubleFormatter.DoubleFormat.REG, 12, 6);
            else if (TC == TartCast.NONE)
                s = "--uninit--";
            else
                s = GetString(iViewId);
            return s;
        }
        public bool ChangeFlag { get; set; }

        public unsafe byte[] ToBytes()
        {
            int segs = SegCnt;
            char[] chars = null;
            if (TC == TartCast.STRING)
            {
                string str = base.GetString();
                int strLen = str.Length;
                // Strings take one segment per 16 characters plus one, padded with NUL: 5
                // characters use 1 segment and 16 use 2. With the Unicode writer each char is 2
                // bytes, so a segment is 32 bytes.
                segs = 1 + strLen / 16;
                chars = new char[segs * 16];
                for (int i = 0; i < strLen; i++)
                    chars[i] = str[i];
            }

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.Unicode);
            bw.Write(ID);
            bw.Write((int)OpIdFromTartCast(TC));
            // The top byte carries the segment count minus one; a single segment writes 0.
            uint segWord = (uint)(segs > 1 ? (segs - 1) << 24 : 0);
            bw.Write(segWord);
            // Flag word; its low 16 bits are zero here and receive the checksum below.
            bw.Write(0x01000000u);
            switch (TC)
            {
                case TartCast.NONE:
                    for (int i = 0; i < this.Count; i++)
                        bw.Write(0);
                    break;
                case TartCast.INT32:
                    for (int i = 0; i < this.Count; i++)
                        bw.Write(GetInt(i));
                    break;
                case TartCast.FLOAT:
                    for (int i = 0; i < this.Count; i++)
                        bw.Write(GetFloat(i));
                    break;
                case TartCast.DOUBLE:
                    for (int i = 0; i < this.Count; i++)
                        bw.Write(GetDouble(i));
                    break;
                case TartCast.STRING:
                    bw.Write(chars);
                    break;
                default:
                    throw new ApplicationException("Unsupported TartCast");
            }

            // Trimming capacity to the length makes GetBuffer return exactly the written bytes.
            ms.Capacity = (int)ms.Length;
            byte[] bytes = ms.GetBuffer();
            fixed (byte* pb = bytes)
            {
                int sum = 0;
                int* pi = (int*)pb;
                int intCount = bytes.Length / 4;
                // Sums every whole 32-bit word, header included, wrapping on overflow in the
                // default unchecked context, then ORs the low 16 bits into the flag word.
                for (int i = 0; i < intCount; i++)
                    sum += pi[i];
                pi[3] |= sum & 0xFFFF;
            }
            return bytes;
        }

        /// <summary>
        /// Reads the register record GetBigReg returns (the layout ToBytes writes: id, op id,
        /// segment word, flag word, then the data) into this value without pushing it back. A
        /// record of another register or another cast leaves the value as it was and marks it not
        /// valid.
        /// </summary>
        public void Parse(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            using (BinaryReader br = new BinaryReader(ms, Encoding.Unicode))
            {
                // Fewer bytes than the four header words mark the value not valid.
                if (bytes.Length < 16)
                {
                    isValid = false;
                    return;
                }
                int regId = br.ReadInt32();
                int opId = br.ReadInt32();
                uint segWord = br.ReadUInt32();
                br.ReadUInt32();    // flag word with the checksum
                // The checksum in the flag word is not verified; only the register id and the op
                // id for the current cast are.
                if (regId != ID || !IsSupportedTartCast(TC) || (int)OpIdFromTartCast(TC) != opId)
                {
                    isValid = false;
                    return;
                }
                // Example: a segment word of 0x01000000 means 2 segments.
                int segs = (int)(segWord >> 24) + 1;
                if (TC == TartCast.STRING)
                {
                    // Reads at most 16 chars per segment, limited to what the record still holds,
                    // and keeps the text up to the first NUL.
                    int charCnt = Math.Min(segs * regIntSize * 2, (int)(ms.Length - ms.Position) / 2);
                    string str = new string(br.ReadChars(charCnt));
                    int end = str.IndexOf('\0');
                    base.SetValue(0, end >= 0 ? str.Substring(0, end) : str);
                }
                else
                {
                    // The element count is matched to the record first; elements past the end of
                    // the data keep their current values.
                    ReSize(segs);
                    int size = ElementSize(TC);
                    for (int i = 0; i < this.Count && ms.Position + size <= ms.Length; i++)
                    {
                        switch (TC)
                        {
                            case TartCast.INT32:
                                base.SetValue(i, (object)br.ReadInt32());
                                break;
                            case TartCast.FLOAT:
                                base.SetValue(i, (object)br.ReadSingle());
                                break;
                            case TartCast.DOUBLE:
                                base.SetValue(i, (object)br.ReadDouble());
                                break;
                            default:
                                // Other supported casts skip their bytes without storing them.
                                br.ReadBytes(size);
                                break;
                        }
                    }
                }
                isValid = true;
            }
        }

        /// <summary>
        /// Bytes per element; casts not listed, NONE included, count as 4.
        /// </summary>
        public static int ElementSize(TartCast tc)
        {
            switch (tc)
            {
                case TartCast.INT16:
                    return 2;
                case TartCast.UINT16:
                    return 2;
                case TartCast.DOUBLE:
                    return 8;
                case TartCast.FLOAT:
                    return 4;
                case TartCast.INT32:
                    return 4;
                case TartCast.INT64:
                    return 8;
                case TartCast.UINT32:
                    return 4;
                case TartCast.UINT64:
                    return 8;
                case TartCast.STRING:
                    return 2;
                case TartCast.STRUCT:
                    return 1;
                default:
                    return 4;
            }
        }

        /// <summary>
        /// True exactly for the casts OpIdFromTartCast maps: INT32, FLOAT, DOUBLE, STRING and NONE.
        /// </summary>
        public static bool IsSupportedTartCast(TartCast tc)
        {
            try
            {
                OpIdFromTartCast(tc);
            }
            catch (ApplicationException)
            {
                return false;
            }
            return true;
        }

        public static OpId OpIdFromTartCast(TartCast tc)
        {
            switch (tc)
            {
                case TartCast.INT32:
                    return OpId.REG_INT32;
                case TartCast.FLOAT:
                    return OpId.REG_FLOAT;
                case TartCast.DOUBLE:
                    return OpId.REG_DOUBLE;
                case TartCast.STRING:
                    return OpId.REG_STRING;
                case TartCast.NONE:
                    return OpId.NOP;
                default:
                    throw new ApplicationException(string.Format("OpIdFromTartCast(): unsupported cast {0}", tc));
            }
        }

        /// <summary>
        /// Inverse of OpIdFromTartCast; any other op throws ApplicationException.
        /// </summary>
        public static TartCast TartCastFromOpId(OpId id)
        {
            switch (id)
            {
                case OpId.NOP:
                    return TartCast.NONE;
                case OpId.REG_INT32:
                    return TartCast.INT32;
                case OpId.REG_FLOAT:
                    return TartCast.FLOAT;
                case OpId.REG_DOUBLE:
                    return TartCast.DOUBLE;
                case OpId.REG_STRING:
                    return TartCast.STRING;
                default:
                    throw new ApplicationException(string.Format("TartCastFromOpId(): unsupported Op {0}", id));
            }
        }

        /// <summary>
        /// Builds a one-segment register, sets it through the override, which pushes via ToTart,
        /// then commits the table entry with PushToServer, which throws on timeout.
        /// </summary>
        public static void SetReg(int regInd, int iVal, ITartWrap tart)
        {
            RegValue rv = new RegValue(regInd, tart, TartCast.INT32);
            rv.SetValue((object)iVal);
            rv.PushToServer();
        }
        public static void SetReg(int regInd, double dVal, ITartWrap tart)
        {
            RegValue rv = new RegValue(regInd, tart, TartCast.DOUBLE);
            rv.SetValue((object)dVal);
            rv.PushToServer();
        }
    }

    /// <summary>
    /// Same steps as RegValue.SetReg, taking an ISuperTartDB as the link.
    /// </summary>
    public class RegValueHelper
    {
        public static void SetIntReg(ISuperTartDB tart, int regInd, int iVal)
        {
            RegValue rv = new RegValue(regInd, tart, TartCast.INT32);
            rv.SetValue(iVal);
            rv.PushToServer();
        }
        public static void setDblReg(ISuperTartDB tart, int regInd, double dVal)
        {
            RegValue rv = new RegValue(regInd, tart, TartCast.DOUBLE);
            rv.SetValue(dVal);
            rv.PushToServer();
        }
    }
}
