using Immutable2;
using System;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;

namespace CalroVex.AresLink.TartDBWrapper
{
    public class RegValue : VSuperValue
    {
        private ITartWrap tartWrap;
        private TartCast tc;
        private int id;
        private int segCnt;
        private const int regIntSize = 8;
        private bool isValid;
        private bool expandView;

        /// <summary>
        /// Takes the cast from the storage type the base picks by default, and reserves segCnt
        /// segments.
        /// </summary>
        public RegValue(int id, int segCnt, ITartWrap tartWrap)
            : base(SuperValueType.Value)
        {
            init(id, segCnt, TartValue.GetTartCast(StorageType), tartWrap);
        }

        /// <summary>
        /// The storage type follows tc, and the value always occupies exactly one segment.
        /// </summary>
        public RegValue(int id, ITartWrap tartWrap, TartCast tc)
            : base(TartValue.GetValueStorageType(tc), SuperValueType.Value)
        {
            init(id, 1, tc, tartWrap);
        }

        /// <summary>
        /// Sets TartCast and allocates space for register value.
        /// </summary>
        ///
        /// <param name="segCntIn">
        /// Number of TartReg entries reserved for this value.
        /// </param>
        /// 
        /// <param name="tcIn">
        /// TartCast type for this value.
        /// </param>
        private void init(int idIn, int segCntIn, TartCast tcIn, ITartWrap tartWrapIn)
        {
            id = idIn;
            segCnt = segCntIn;
            tc = tcIn;
            tartWrap = tartWrapIn;

            // A STRING register holds a single string element, not one element per char slot.
            if (TC == TartCast.STRING)
            {
                this.Add("Uninitialized");
            }
            else
            {
                // Each segment spans regIntSize (8) four-byte words, so one segment of 32 bytes
                // holds 8 INT32 values, 4 DOUBLE values or 16 string chars. Example: segCnt 2 with
                // DOUBLE gives 2*8*4/8 = 8 elements.
                int cntVals = segCnt * regIntSize * 4 / ElementSize(TC);
                for (int ix = 0; ix < cntVals; ++ix)
                    this.Add(0);
            }

            expandView = false;
            isValid = true;
            
        }

        /// <summary>
        /// Returns the number of four byte entries reserved for this value.
        /// </summary>
        public int SegCnt
        {
            get { return segCnt; }
        }

        /// <summary>
        /// Get and set the RegTable ID for this value.
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets and sets a flag indicating whether to show all values in string representation.
        /// </summary>
        public bool ExpandView
        {
            get { return expandView; }
            set { expandView = value; }
        }

        /// <summary>
        /// Indicates whether the array holds valid values after Sets and Gets.
        /// </summary>
        public bool IsValid
        {
            get { return isValid; }
        }

        /// <summary>
        /// The TartCast assigned to this value.
        /// </summary>
        public TartCast TC
        {
            get { return tc; }
        }

        /// <summary>
        /// new ToTart transfer function for loading changes after set
        /// </summary>
        /// <param name="newValue"></param>
        public void SetValue(string newValue)
        {
            // Every client-side set is followed at once by a transfer to the Tart; there is no
            // batching.
            base.SetValue(newValue);
            ToTart();
        }

        /// <summary>
        /// new ToTart transfer function for loading changes after set
        /// </summary>
        ///
        /// <param name="ind">
        /// The index of the value to set.
        /// </param>
        /// 
        /// <param name="newValue">
        /// The new value (in string form) of the value to set.
        /// </param>
        public void SetValue(int ind, string newValue)
        {
            base.SetValue(ind, newValue);
            ToTart();
        }

        /// <summary>
        /// Sets the time value for this value and transfers the data to the Tart..
        /// </summary>
        ///
        /// <param name="timeValue">
        /// The new time value. This is expected to the be number of seconds since
        /// midnight Jan 1 1970.
        /// </param>
        public unsafe void SetTime(double timeValue)
        {
            // Four doubles are 32 bytes, one segment; the int view below writes into the upper
            // words of the same buffer.
            double[] ary = new double[4];

            ary[0] = timeValue;

            fixed (double* pAry = ary)
            {
                int* pAryI = (int*)pAry;

                // Int slots 2 and 3 share the second double, and slot 4 is the low half of the
                // third. Slot 0 and 1 keep the raw double time.
                pAryI[2] = 1549556828;
                // Whole seconds, truncated toward zero.
                pAryI[3] = (int)(timeValue);
                // Remaining fraction in milliseconds, for example 12.3456 s gives 345.
                pAryI[4] = (int)(1000 * (timeValue - pAryI[3]));
            }

            // The object overload stores the array and then pushes it to the Tart through ToTart.
            SetValue((object)ary);
        }

        /// <summary>
        /// Clears the register table entry in the Tart DB. 
        /// </summary>
        ///
        /// <remarks>
        /// Does not clear the client value.
        /// </remarks>
        public void KillReg()
        {
            // A NONE cast written to the Tart clears the register entry there. The client values
            // stay as they are.
            tc = TartCast.NONE;
            ToTart();
        }

        /// <summary>
        /// Pulls the register from the server and blocks until the transfer ends. A timeout throws
        /// instead of returning false.
        /// </summary>
        public void RefreshReg()
        {
            tartWrap.PullObjectFromServer(TocDef.REG_TBL, ID);
            if (!tartWrap.WaitTx(TocDef.REG_TBL, ID, ID))
                throw new TartDBExeception(TartDBResult.TimeOut);
            // The cast is reset before the read so that GetReg can set the cast the Tart reports.
            tc = TartCast.NONE;
            FromTart();
        }

        /// <summary>
        /// Sets the value of a element of the value vector on the client side.
        /// </summary>
        /// 
        /// <param name="ind">
        /// Index of element to set.
        /// </param>
        /// 
        /// <param name="objVal">
        /// New value of element to set.
        /// </param>
        /// 
        /// <remarks>
        /// A copy of the new value is stored locally.
        /// </remarks>
        public override void SetValue(int ind, object objVal)
        {
            base.SetValue(ind, objVal);
            ToTart();
        }

        /// <summary>
        /// Sets the value of the register on both the client and the tart.
        /// </summary>
        ///
        /// <param name="objVal">
        /// The client-side value to set.
        /// </param>
        /// 
        /// <remarks>
        /// A copy of the new value is stored locally.
        /// </remarks>
        public override void SetValue(object objVal)
        {
            base.SetValue(objVal);
            ToTart();
        }

        /// <summary>
        /// Sends the local Tart entry to the server and waits. A timeout throws TartDBExeception.
        /// </summary>
        public void PushToServer()
        {
            tartWrap.PushObjectToServer(TocDef.REG_TBL, ID);
            if (!tartWrap.WaitTx(TocDef.REG_TBL, ID, ID))
                throw new TartDBExeception(TartDBResult.TimeOut);
        }


        /// <summary>
        /// Transfer client value to tart value.
        /// </summary>
        ///
        /// <returns>
        /// True on success.
        /// </returns>
        public bool ToTart()
        {
            // Returns the wrapper's result; callers that ignore it do not see a failed transfer.
            return tartWrap.SetReg(this);
        }

        /// <summary>
        /// Transfers tart value to client.
        /// </summary>
        /// 
        /// <returns>
        /// True on success.
        /// </returns>
        public bool FromTart()
        {
            return tartWrap.GetReg(this);
        }

        /// <summary>
        /// Changes number of register DB entries assigned to this value.
        /// </summary>
        ///
        /// <param name="segCntNew">
        /// New number of sequential true database entries for this value,
        /// </param>
        /// 
        /// <remarks>
        /// Useful when resizing variables.
        /// </remarks>
        public void ReSize(int segCntNew)
        {
            // Growing pads with zeros and shrinking drops elements from the end, so the values
            // that are kept stay at the same indexes. The same segment count does nothing.
            if (this.SegCnt < segCntNew)
            {
                // This is the total element count after growth, using the same segment-to-element
                // rule as init.
                int addToSize = segCntNew * regIntSize * 4 / ElementSize(TC);
                while (this.Count < addToSize)
                    this.Add(0);
                this.segCnt = segCntNew;
            }
            else if (this.SegCnt > segCntNew)
            {
                int newSize = segCntNew * regIntSize * 4 / ElementSize(TC);
                while (this.Count > newSize)
                    this.RemoveAt(this.Count - 1);
                this.segCnt = segCntNew;
            }
        }

        /// <summary>
        /// Returns a single line string holding this instance and all of its values.
        /// </summary>
        public string Dump()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(this.ToString() + "  ");
            for (int ix = 0; ix < this.Count; ++ix)
                sb.Append(GetString(ix) + " ");
            return sb.ToString();
        }

        /// <summary>
        /// Change interpretation of RegValue to one of the acceptable tart casts.
        /// </summary>
        /// 
        /// <param name="tcNew">
        /// The new TartCast. Must be an int, float, double, string or none.
        /// </param>
        /// 
        /// <returns>
        /// true for success.
        /// </returns>
        public bool ChangeTartCast(TartCast tcNew)
        {
            // Only INT32, FLOAT, DOUBLE, STRING and NONE can be used. Anything else returns false
            // and leaves the value unchanged.
            if (!IsSupportedTartCast(tcNew))
                return false;
            // The old values are copied before init, because init appends new default elements to
            // this list.
            VSuperValue saveValue = new VSuperValue(this);
            init(ID, SegCnt, tcNew, tartWrap);
            this.ChangeType(TartValue.GetValueStorageType(TC));
            // Numeric targets take each old element converted through double.
            if (IsNumeric)
            {
                for (int ix = 0; ix < (saveValue).Count; ++ix)
                {
                    AddValue(((saveValue).GetDouble(ix)));
                }
            }
            else if (tcNew == TartCast.STRING)
            {
                int cntVals = segCnt * regIntSize * 4 / ElementSize(TC);
                for (int ix = 0; ix < cntVals; ++ix)
                    this.Add("Empty");
            }
            // CopyFrom then applies the saved values, and ToTart pushes the converted register at
            // once.
            this.CopyFrom(saveValue);
            this.ToTart();
            return true;
        }

        /// <summary>
        /// Returns a string that represents this instance of RegValue.
        /// </summary>
        ///
        /// <remarks>
        /// This override doesn't print out all values of a multi element hardware register.  Use
        /// ValueString() to obtain a displayable form of the complete hardware register.</remarks>
        /// 
        /// <returns>
        /// A string that represents the instance.
        /// </returns>
        public override string ToString()
        {
            string ret = "";
            try
            {
                // Formatting can throw, for example on a bad index, so ToString never lets that
                // escape.
                if (IsValid)
                    ret = String.Format("ID: {0} SegCnt: {1} : {2}", ID, SegCnt, ValueString(false));
                else
                    ret = String.Format("ID: {0} Invalid", ID);
            }
            catch (Exception)
            {
                ret = String.Format("ID: {0} ToString Exception", ID);
            }

            return ret;
        }

        /// <summary>
        /// Returns formatted string representing the client value of this instance.
        /// </summary>
        ///
        /// <param name="hexFlag">
        /// If true : represents ints in hex.
        /// </param>
        /// 
        /// <param name="iViewId">
        /// Array index of the value used to represent this instance.
        /// </param>
        /// 
        /// <returns>
        /// String representation of instance value.
        /// </returns>
        /// 
        /// <remarks>
        /// Formats strings showing the hardware equivalent of the value stored in client memory.
        /// </remarks>
        public string ValueString(bool hexFlag, int iViewId = 0)
        {
            string res;

            // A zero-segment value prints as "Empty" whatever its cast.
            if (SegCnt == 0)
                res = "Empty";
            else if (TC == TartCast.INT32 & hexFlag)
                res = "0x" + GetInt(iViewId).ToString("X");
            else if (TC == TartCast.DOUBLE)
                res = DoubleFormatter.Format((GetDouble(iViewId)), DoubleFormatter.DoubleFormat.ENGINEERING, 12, 6, false);
            else if (TC == TartCast.NONE)
                res = "--uninit--";
            else
                res = GetString(iViewId);  // Default virtual from VSuperValue

            return res;
        }

        /// <summary>
        /// Used by Superform to indicate that a value has been changed on the defining form. 
        /// </summary>
        public bool ChangeFlag { get; set; }

        /// <summary>
        /// Returns the hardware representation for this register value.
        /// </summary>
        public unsafe byte[] ToBytes()
        {
            int ix;
            int segCntOut = SegCnt;
            char[] chary = null;
            if (TC == TartCast.STRING)
            {
                string strIn = this.GetString();
                int strLen = strIn.Length;
                // A string gets one segment per 16 chars plus one, so a null terminator always
                // fits. Example: 16 chars give 2 segments, 32 chars.
                segCntOut = 1 + strLen / (regIntSize * 2);
                chary = new char[segCntOut * (regIntSize * 2)];
                for (ix = 0; ix < strLen; ++ix)
                    chary[ix] = strIn[ix];
            }

            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms, System.Text.Encoding.Unicode);

            bw.Write(ID);
            bw.Write((int)OpIdFromTartCast(TC));
            // The number of extra segments goes in the top byte, so a single segment gives 0.
            uint regNumWord = (uint)((segCntOut > 1) ? (segCntOut - 1) << 24 : 0);
            bw.Write(regNumWord);
            bw.Write(1 << 24);

            switch (TC)
            {
                case TartCast.NONE:
                    for (ix = 0; ix < (this).Count; ++ix)
                        bw.Write((int)0);
                    break;
                case TartCast.INT32:
                    for (ix = 0; ix < (this).Count; ++ix)
                        bw.Write((this).GetInt(ix));
                    break;
                case TartCast.FLOAT:
                    for (ix = 0; ix < (this).Count; ++ix)
                        bw.Write((this).GetFloat(ix));
                    break;
                case TartCast.DOUBLE:
                    for (ix = 0; ix < (this).Count; ++ix)
                        bw.Write((this).GetDouble(ix));
                    break;
                case TartCast.STRING:
                    // Chars are written as UTF-16 through the Unicode encoding of the writer, 2
                    // bytes each, which matches ElementSize(STRING).
                    bw.Write(chary);
                    break;
                default:
                    throw new ApplicationException("Unsupported TartCast");
            }

            // Trimming Capacity makes GetBuffer return exactly the written bytes, so the checksum
            // loop and the caller see no slack.
            ms.Capacity = (int)ms.Length;
            byte[] retVal = ms.GetBuffer();

            fixed (byte* pRetVal = &retVal[0])
            {
                ushort checkSum = 0;
                int* pRetValInt = (int*)pRetVal;
                ushort* pRetValUs = (ushort*)pRetVal;
                int uswordCnt = retVal.Length / 2;
                // A 16-bit sum of all ushort words that wraps around; header word 3 still holds
                // only 1<<24 here, so its low half adds 0.
                for (ix = 0; ix < uswordCnt; ++ix)
                    checkSum += pRetValUs[ix];
                // OR works because the low 16 bits of header word 3 are zero before this step.
                pRetValInt[3] |= (int)checkSum;
            }

            return retVal;
        }

        /// <summary>
        /// Size in bytes of one element for each cast; casts not listed count as 4.
        /// </summary>
        /// <summary>
        /// Reads the register record GetBigReg returns (the layout ToBytes writes: id, op id,
        /// segment word, flag word, then the data) into this value without pushing it back. A
        /// record of another register or another cast leaves the value as it was and marks it not
        /// valid.
        /// </summary>
        public void Parse(byte[] bytes)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes))
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(ms, System.Text.Encoding.Unicode))
            {
                if (bytes.Length < 16)
                {
                    isValid = false;
                    return;
                }
                int regId = br.ReadInt32();
                int opId = br.ReadInt32();
                uint segWord = br.ReadUInt32();
                br.ReadUInt32();    // flag word with the checksum
                if (regId != ID || !IsSupportedTartCast(TC) || (int)OpIdFromTartCast(TC) != opId)
                {
                    isValid = false;
                    return;
                }
                int segs = (int)(segWord >> 24) + 1;
                if (TC == TartCast.STRING)
                {
                    int charCnt = Math.Min(segs * regIntSize * 2, (int)(ms.Length - ms.Position) / 2);
                    string str = new string(br.ReadChars(charCnt));
                    int end = str.IndexOf('\0');
                    base.SetValue(0, end >= 0 ? str.Substring(0, end) : str);
                }
                else
                {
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
                                br.ReadBytes(size);
                                break;
                        }
                    }
                }
                isValid = true;
            }
        }

        public static int ElementSize(TartCast tc)
        {
            int eSize;

            switch (tc)
            {
                case TartCast.INT16: eSize = 2; break;
                case TartCast.UINT16: eSize = 2; break;
                case TartCast.DOUBLE: eSize = 8; break;
                case TartCast.FLOAT: eSize = 4; break;
                case TartCast.INT32: eSize = 4; break;
                case TartCast.INT64: eSize = 8; break;
                case TartCast.UINT32: eSize = 4; break;
                case TartCast.UINT64: eSize = 8; break;
                case TartCast.STRING: eSize = 2; break;
                case TartCast.STRUCT: eSize = 1; break;
                default: eSize = 4; break;
            }

            return eSize;
        }

        /// <summary>
        /// Returns true if the given TartCast is supported by the SuperForm.
        /// </summary>
        ///
        /// <param name="tc">
        /// The TartCast under question.
        /// </param>
        /// 
        /// <returns>
        /// true for success.
        /// </returns>
        public static bool IsSupportedTartCast(TartCast tc)
        {
            // Supported means OpIdFromTartCast maps the cast; the exception is the only signal.
            try
            {
                //Only int, float, double, string and none Tartcasts are supported
                OpIdFromTartCast(tc);
            }
            catch (ApplicationException)
            {
                return false;
            }
            return true;
        }

        public static ISLCode.BaseOp.OpId OpIdFromTartCast(TartCast tc)
        {
            switch (tc)
            {
                case TartCast.INT32: return ISLCode.BaseOp.OpId.OP_INT;
                case TartCast.FLOAT: return ISLCode.BaseOp.OpId.OP_FLOAT;
                case TartCast.DOUBLE: return ISLCode.BaseOp.OpId.OP_DOUBLE;
                case TartCast.STRING: return ISLCode.BaseOp.OpId.OP_STRING;
                case TartCast.NONE: return ISLCode.BaseOp.OpId.OP_NONE;
                default: throw new ApplicationException(
                    string.Format("OpIdFromTartCast(): unsupported cast {0}",
                     tc));
            }
        }

        /// <summary>
        /// Returns the TartCast equivalent to the given OpId.
        /// </summary>
        ///
        /// <exception cref="ApplicationException">
        /// Thrown if OpId is not a TartCast.
        /// </exception>
        /// 
        /// <param name="id">
        /// The OpId.
        /// </param>
        /// 
        /// <returns>
        /// The TartCast equivalent.
        /// </returns>
        public static TartCast TartCastFromOpId(ISLCode.BaseOp.OpId id)
        {
            switch (id)
            {
                case ISLCode.BaseOp.OpId.OP_NONE: return TartCast.NONE;
                case ISLCode.BaseOp.OpId.OP_INT: return TartCast.INT32;
                case ISLCode.BaseOp.OpId.OP_FLOAT: return TartCast.FLOAT;
                case ISLCode.BaseOp.OpId.OP_DOUBLE: return TartCast.DOUBLE;
                case ISLCode.BaseOp.OpId.OP_STRING: return TartCast.STRING;
                default: throw new System.ApplicationException(
                    string.Format("TartCastFromOpId(): unsupported Op {0}",
                     id));
            }
        }

        /// <summary>
        /// One-segment INT32 register: the value is set locally and in the Tart, then pushed to the
        /// server. A timeout throws.
        /// </summary>
        public static void SetReg(int regInd, int iVal, ITartWrap tart)
        {
            RegValue regInt = new RegValue(regInd, tart, TartCast.INT32);
            regInt.SetValue(iVal);
            regInt.PushToServer();
        }

        public static void SetReg(int regInd, double dVal, ITartWrap tart)
        {
            RegValue regDbl = new RegValue(regInd, tart, TartCast.DOUBLE);
            regDbl.SetValue(dVal);
            regDbl.PushToServer();
        }
    }

    public class RegValueHelper
    {
        /// <summary>
        /// The cast to ITartWrap throws if the given database object does not also implement
        /// ITartWrap.
        /// </summary>
        public static void SetIntReg(ISuperTartDB tart, int regInd, int iVal)
        {
            RegValue regInt = new RegValue(regInd, (ITartWrap)tart, TartCast.INT32);
            regInt.SetValue(iVal);
            regInt.PushToServer();
        }

        public static void setDblReg(ISuperTartDB tart, int regInd, double dVal)
        {
            RegValue regDbl = new RegValue(regInd, (ITartWrap)tart, TartCast.DOUBLE);
            regDbl.SetValue(dVal);
            regDbl.PushToServer();
        }
    }
}
