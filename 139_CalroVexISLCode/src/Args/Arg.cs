/*
 * Turns one textual ISL operand into a typed value, and then into the 32-bit words an op carries.
 * The string constructor runs parse. Parse picks the operand kind from its prefix or shape and
 * fills the matching backing field. Label and variable names that cannot be known yet are kept as
 * text. Resolve must run after OpFactory's label and variable tables are filled, and it turns
 * those names into numbers. SetUVar, SetDblUVar, SetGuid, UVar and OptBits then read the settled
 * fields to emit words and type bits, while Dump, ToString and the nested helper classes render
 * the value back as text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.CompOp;

namespace CalroVex.ISLCode.Args
{
    public class Arg : IArg
    {
        /// <summary>
        /// Float and Double values share this field: a Float is widened on entry and narrowed back
        /// to float whenever it is emitted.
        /// </summary>
        protected double dblValue;
        /// <summary>
        /// Depending on ArgType this is the integer, a register or label number, a packed 16-bit
        /// pair, a CompOp code or a KeyOp id. On a Register, -1 marks a label name that is still
        /// waiting for Resolve.
        /// </summary>
        private int intValue;
        protected string strValue;
        protected Guid guidValue;
        /// <summary>
        /// Table number for ZScalar, FltTable and IntTable operands.
        /// </summary>
        protected int tblValue;

        /// <summary>
        /// Written only through the Error property, which keeps the first value set.
        /// </summary>
        protected CodeError error;

        /// <summary>
        /// Leaves the kind None. StrArg relies on this constructor and then sets its own fields.
        /// </summary>
        public Arg()
        {
            ArgType = ArgValueType.None;
        }

        /// <summary>
        /// ArgStr must be set before parse runs, because parse reads it. ArgType is reset to None
        /// first, so a parse branch that assigns no type leaves the operand untyped.
        /// </summary>
        public Arg(string s)
        {
            ArgStr = s;
            ArgType = ArgValueType.None;
            parse();
        }

        public Arg(int ival)
        {
            ArgType = ArgValueType.Integer;
            IntValue = ival;
        }

        /// <summary>
        /// The float is kept in the double field; Float and Double differ only in ArgType.
        /// </summary>
        public Arg(float fval)
        {
            ArgType = ArgValueType.Float;
            dblValue = (double)fval;
        }

        public Arg(double dval)
        {
            ArgType = ArgValueType.Double;
            dblValue = dval;
        }

        public Arg(Guid g)
        {
            ArgType = ArgValueType.Guid;
            guidValue = g;
        }

        public double DblValue { get { return dblValue; } }
        public int IntValue
        {
            get { return intValue; }
            set
            {
                intValue = value;
            }
        }
        public string StrValue { get { return strValue; } }
        public Guid GuidValue { get { return guidValue; } }
        public int TblValue { get { return tblValue; } }

        public string ArgStr { get; set; }
        /// <summary>
        /// Only the first error is kept: once Error holds anything but None, later assignments are
        /// ignored, so the earliest problem found in parse or Resolve is the one reported.
        /// </summary>
        public CodeError Error
        {
            get { return error; }
            set
            {
                if (error == CodeError.None)
                    error = value;
            }
        }

        /// <summary>
        /// called AFTER the label table has been ressolved - assigns register values for label args
        /// </summary>
        /// <returns></returns>
        public bool Resolve()
        {
            // Only Variable, ZScalar and Register operands change here; every other kind is
            // already final after parse. The method returns true in every case, and failures show
            // up only in Error.
            switch (ArgType)
            {
                case ArgValueType.Variable:
                    // A 'low:high' pair packs two variables into one word with the high one in the
                    // upper 16 bits, so '%3:5' gives (5 << 16) | 3 = 327683.
                    if (StrValue.Contains(":"))
                    {
                        string[] toks = StrValue.Split(new char[] { ':' });
                        if (toks.Length == 2)
                        {
                            int lowVar = resolveVar(toks[0]);
                            int highVar = resolveVar(toks[1]);
                            IntValue = ((highVar) << 16) | lowVar;
                        }
                    }
                    else
                    {
                        IntValue = resolveVar(strValue);
                    }

                    break;
                case ArgValueType.ZScalar:
                    if (StrValue.Contains(":"))
                    {
                        string[] toks = StrValue.Split(new char[] { ':' });
                        // An 'index:name' form packs the variable's id above a numeric scalar
                        // index. An index that does not parse becomes 0.
                        if (toks.Length == 2)
                        {
                            int ScalarIndex = 0;
                            int.TryParse(toks[0], out ScalarIndex);
                            int varId = resolveVar(toks[1]);
                            IntValue = ((varId) << 16) | ScalarIndex;
                        }
                    }
                    else
                    {
                        // A plain ZScalar name resolves like a variable. The '-1' placeholder that
                        // parse sets for '#n' is numeric, so it parses straight to -1.
                        IntValue = resolveVar(strValue);
                    }

                    break;
                case ArgValueType.Register:
                    // -1 is the marker parse leaves for '!name'. Numeric registers already hold
                    // their value and are left alone, while a label name takes its SeqNum from
                    // OpFactory's label table.
                    if (intValue == -1)
                    {
                        if (OpFactory.Instance.Labels.ContainsKey(strValue))
                            intValue = OpFactory.Instance.Labels[strValue].SeqNum;
                        else
                            Error = CodeError.UnDefLabel;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Numeric text is used as is; otherwise the name is looked up in OpFactory's variable
        /// table to get its RegID. An unknown name records UnDefVar and yields 0, the value
        /// TryParse leaves on failure.
        /// </summary>
        private int resolveVar(string tok)
        {
            int i;
            if (!int.TryParse(tok, out i))
            {
                if (OpFactory.Instance.Variables.ContainsKey(tok))
                    i = OpFactory.Instance.Variables[tok].RegID;
                else
                    Error = CodeError.UnDefVar;
            }
            return i;
        }
        /// <summary>Sets the arg value into a UVar for ISLCode NVram Output</summary>
        /// <param name="u"></param>
        /// <returns>True if set</returns>
        public bool SetUVar(UVar u)
        {
            // Float and Double are narrowed to a single float. Variable and ZScalar are sent
            // negated, so register 7 becomes -7. The other integer-like kinds pass intValue
            // unchanged. String, Guid and None return false and leave u untouched.
            switch (ArgType)
            {
                case ArgValueType.Float:
                case ArgValueType.Double:
                    u.VarType = UVarType.Float;
                    u.F = (float)dblValue;
                    return true;
                case ArgValueType.Variable:
                    u.VarType = UVarType.Int;
                    u.I = 0 - intValue;
                    return true;
                case ArgValueType.ZScalar :
                    u.VarType = UVarType.Int;
                    u.I = 0 - intValue;
                        return true;
                case ArgValueType.Integer:
                case ArgValueType.Register:
                case ArgValueType.FltTable:
                case ArgValueType.IntTable:
                case ArgValueType.CompOp:
                case ArgValueType.KeyOp:
                    u.VarType = UVarType.Int;
                    u.I = intValue;
                    return true;
            }
            return false;
        }

        public unsafe bool SetDblUVar(UVar u1, UVar u2)
        {
            if (ArgType != ArgValueType.Double)
                return false;

            // The double is pinned so its raw 64 bits can be read through a pointer and split: u1
            // receives the low 32 bits and u2 the high 32 bits. Any kind other than Double returns
            // false before this point.
            fixed (double* p = &dblValue)
            {
                UInt64* pip = (UInt64*)p;
                UInt32 Hi = (UInt32)(((UInt64)(*pip)) >> 32);
                UInt32 Lo = (UInt32)(((UInt64)(*pip)) & 0xffffffff);
                u1.VarType = UVarType.DblHi;
                u1.U = Lo;
                u2.VarType = UVarType.DblLo;
                u2.U = Hi;
            }
            return true;
        }

        public bool SetGuid(UVar u1, UVar u2, UVar u3, UVar u4)
        {
            if (ArgType != ArgValueType.Guid)
                return false;

            // ToByteArray's 16 bytes are packed four at a time in little-endian order: byte 0 is
            // the lowest byte of u1 and byte 15 the highest byte of u4.
            byte[] guidArr = GuidValue.ToByteArray();

            u1.VarType = UVarType.Guid;
            u2.VarType = UVarType.Guid;
            u3.VarType = UVarType.Guid;
            u4.VarType = UVarType.Guid;

            u1.U = ((UInt32)guidArr[3]) << 24 | ((UInt32)guidArr[2]) << 16 | ((UInt32)guidArr[1]) << 8 | guidArr[0];
            u2.U = ((UInt32)guidArr[7]) << 24 | ((UInt32)guidArr[6]) << 16 | ((UInt32)guidArr[5]) << 8 | guidArr[4];
            u3.U = ((UInt32)guidArr[11]) << 24 | ((UInt32)guidArr[10]) << 16 | ((UInt32)guidArr[9]) << 8 | guidArr[8];
            u4.U = ((UInt32)guidArr[15]) << 24 | ((UInt32)guidArr[14]) << 16 | ((UInt32)guidArr[13]) << 8 | guidArr[12];

            return true;
        }

        public ArgValueType ArgType { get; set; }

        public string Dump()
        {
            // Prefixes the value with the first letter of the kind name, so Integer 5 prints as
            // 'I<5>'. Float and FltTable both show as F.
            return string.Format("{0}<{1}>", ArgType.ToString()[0], getString());
        }

        /// <summary>
        /// Matches the 8-4-4-4-12 hex form, with optional braces. Any other text starting with '{'
        /// is treated by parse as a GUID table key.
        /// </summary>
        private static readonly Regex isGuidRegEx = new Regex("^(\\{){0,1}[0-9a-fA-F]{8}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{12}(\\}){0,1}$", RegexOptions.Compiled);

        private static bool IsGuid(string s)
        {
            return isGuidRegEx.IsMatch(s);
        }

        public override string ToString()
        {
            return string.Format("Arg[{0}] {1}", ArgType, getString());
        }

        /// <summary>
        /// The tests run in a fixed order and the first match wins, so the order decides ambiguous
        /// text. '0x1f' is hex 31 because the hex test comes before the trailing-f test, and '1.5f'
        /// is a Float rather than a Double. Text that matches nothing ends as an Integer, with a
        /// Format error if it does not parse. Parse returns true regardless, and problems go to
        /// Error.
        /// </summary>
        protected bool parse()
        {
            // '!' marks a register, given as a number, a 'low:high' pair or a label name.
            if (ArgStr.StartsWith("!"))
            {
                string val = ArgStr.Substring(1);
                if (val.Contains(":"))
                {
                    string[] toks = val.Split(new char[] { ':' });
                    if (toks.Length == 2)
                    {
                        int.TryParse(toks[0], out int lowVar);
                        int.TryParse(toks[1], out int highVar);
                        // Both halves are masked to 16 bits, so '!3:5' gives 0x00050003. A half
                        // that does not parse counts as 0.
                        intValue = ((highVar & 0xFFFF) << 16) | ((lowVar) & 0xFFFF);
                    }
                }
                else if (!int.TryParse(val, out intValue))
                {
                    // The label name is kept in strValue, with intValue set to -1 until Resolve
                    // looks it up.
                    intValue = -1;
                    strValue = val;
                }
                ArgType = ArgValueType.Register;
            }
            else if (ArgStr.StartsWith("%"))
            {
                // '%' marks a variable name or a 'low:high' pair, kept as text for Resolve.
                strValue = ArgStr.Substring(1);
                ArgType = ArgValueType.Variable;
            }
            else if (ArgStr.StartsWith("#"))
            {
                // '#table:%name' gives a ZScalar tied to a variable. '#table' alone gets the name
                // '-1', which Resolve turns into -1.
                string sVal = ArgStr.Substring(1);
                string[] toks = sVal.Split(new char[] { ':' });
                if (toks.Length == 2)
                {
                    if (!int.TryParse(toks[0], out tblValue))
                        Error = CodeError.Format;
                    else
                    {
                        if (toks[1].StartsWith("%"))
                        {
                            strValue = toks[1].Substring(1);
                            ArgType = ArgValueType.ZScalar;
                        }
                        else
                            Error = CodeError.Format;
                    }
                }
                else if (toks.Length == 1)
                {
                    if (!int.TryParse(toks[0], out tblValue))
                        Error = CodeError.Format;
                    else
                    {
                        strValue = "-1";
                        ArgType = ArgValueType.ZScalar;
                    }
                }
            }
            else if (ArgStr.StartsWith("\"") && ArgStr.EndsWith("\""))
            {
                // The outer quotes are trimmed before OpFactory.DeVirtString processes the body.
                strValue = OpFactory.DeVirtString(ArgStr.Trim(new char[] { '"' }));
                ArgType = ArgValueType.String;
            }
            else if (ArgStr.StartsWith("0x"))
            {
                ArgType = ArgValueType.Integer;
                try
                {
                    // The digits are parsed as unsigned so values up to 0xFFFFFFFF fit. The cast
                    // keeps the bits, so 0xFFFFFFFF becomes -1. A longer value records Range, and
                    // bad digits record Format.
                    UInt32 val = UInt32.Parse((ArgStr.Substring(2)), System.Globalization.NumberStyles.AllowHexSpecifier);
                    intValue = (int)val;
                }
                catch (FormatException)
                {
                    Error = CodeError.Format;
                }
                catch (OverflowException)
                {
                    Error = CodeError.Range;
                }
            }
            else if (TblArg.IsArg(ArgStr))
                TblArg.Parse(this);
            else if (ArgStr.EndsWith("f"))
            {
                ArgType = ArgValueType.Float;
                if (!double.TryParse(ArgStr.TrimEnd(new char[] { 'f' }), out dblValue))
                    Error = CodeError.Format;
            }
            else if (ArgStr.IndexOf('.') != -1)
            {
                ArgType = ArgValueType.Double;
                if (!double.TryParse(ArgStr, out dblValue))
                    Error = CodeError.Format;
            }
            else if (ArgStr.StartsWith("{"))
            {
                // A full GUID literal is parsed directly. Other brace text is trimmed of the
                // Op.GuidDelim characters and looked up as a key in OpFactory's VarGuidTbl.
                ArgType = ArgValueType.Guid;
                //is it a valid GUID or a GuidTable reference?
                if (!IsGuid(ArgStr))
                {
                    //is it a valid guid reference?
                    string guidKey = ArgStr.Trim(Op.GuidDelim);
                    if (OpFactory.Instance.VarGuidTbl.ContainsKey(guidKey))
                        guidValue = OpFactory.Instance.VarGuidTbl[guidKey];
                    else
                        Error = CodeError.Format;
                }
                else
                {
                    try
                    {
                        guidValue = new Guid(ArgStr);
                    }
                    catch (FormatException)
                    {
                        Error = CodeError.Format;
                    }
                    catch (OverflowException)
                    {
                        Error = CodeError.Format;
                    }
                }
            }
            else if (KeyOpArg.IsArg(ArgStr))
            {
                // A key op keeps its text and stores its KeyOpId as the number.
                ArgType = ArgValueType.KeyOp;
                strValue = ArgStr;
                intValue = (int)KeyOpArg.KeyOp(ArgStr);
            }
            else if (CompArg.IsArg(ArgStr))
                CompArg.Parse(this);
            else
            {
                // The fallback is a plain decimal integer.
                ArgType = ArgValueType.Integer;
                if (!int.TryParse(ArgStr, out intValue))
                    Error = CodeError.Format;
            }

            return true;
        }

        /// <summary>
        /// These are the type bits matched against allowed operand kinds: Integer 0, Float and
        /// Double 1, Variable, Register and ZScalar 2, IntTable 0x80, FltTable 0xC0. String, Guid,
        /// CompOp and KeyOp fall through to 0, the same bits as Integer.
        /// </summary>
        public byte OptBits
        {
            get
            {
                switch (ArgType)
                {
                    case ArgValueType.Integer:
                        return 0;
                    case ArgValueType.Float:
                    case ArgValueType.Double:
                        return 1;
                    case ArgValueType.Variable:
                    case ArgValueType.Register:
                    case ArgValueType.ZScalar:
                        return 2;
                    case ArgValueType.IntTable:
                        return 0x80;
                    case ArgValueType.FltTable:
                        return 0xc0;
                    default:
                        return 0;
                }
            }
        }
        public bool ChkOptBits(OptBitsDef obd)
        {
            return ChkOptBits((byte)obd);
        }
        public bool ChkOptBits(byte b)
        {
            // This is an exact equality test, not a mask test, so only one kind's bits can match.
            byte optBits = OptBits;
            return ((optBits == b) ? true : false);
        }

        public unsafe UInt32 UVar
        {
            get
            {
                switch (ArgType)
                {
                    case ArgValueType.Integer:
                    case ArgValueType.Variable:
                    case ArgValueType.Register:
                    case ArgValueType.KeyOp:
                        return (UInt32)IntValue;
                    case ArgValueType.Float:
                    case ArgValueType.Double:
                        UInt32 u;
                        // The float's bits are reinterpreted as an unsigned word, so 1.0 becomes
                        // 0x3F800000. A Double is narrowed to float first.
                        UInt32* pf = &u;
                        *((float*)pf) = (float)dblValue;
                        return u;
                    case ArgValueType.FltTable:
                    case ArgValueType.IntTable:
                        return (UInt32)TblValue;
                    case ArgValueType.ZScalar:
                        // Sets 0x60000000, shifts the resolved variable id to bit 16 and ORs in
                        // the table number, so id 3 in table 5 gives 0x60030005.
                        int val = (0x60000000) | (intValue << 16) | tblValue;
                        return (UInt32)val;
                    default:
                        return 0;
                }
            }
        }

        protected string getString()
        {
            switch (ArgType)
            {
                case ArgValueType.Float:
                case ArgValueType.Double:
                    return dblValue.ToString();
                case ArgValueType.Integer:
                    return intValue.ToString();
                case ArgValueType.Variable:
                case ArgValueType.Register:
                    // A value with any upper 16 bits set is shown as its packed pair, so
                    // 0x00050003 prints '[3:5]' followed by the name.
                    if (((intValue) & 0xffff0000) != 0)
                    {

                        int lowVar = intValue & 0x0000ffff;
                        int highVar = (int)((intValue & 0xffff0000) >> 16);
                        return string.Format("[{0}:{1}] {2}", lowVar, highVar, strValue);
                    }
                    return string.Format("[{0}] {1}", intValue, strValue);
                case ArgValueType.ZScalar:
                    return string.Format("#[{0}]:{1}", tblValue, strValue);
                case ArgValueType.String:
                    return strValue;
                case ArgValueType.FltTable:
                case ArgValueType.IntTable:
                    return TblArg.ArgStr(this);
                case ArgValueType.CompOp:
                    return CompArg.ArgStr(this);
                case ArgValueType.KeyOp:
                    return KeyOpArg.ArgStr(this);
            }
            return "";
        }

        internal class CompArg
        {

            /// <summary>
            /// returns CompOp value or 0xff as a 'no match' result
            ///<param name="s">the ISL string representation of the comparison operator</param>
            /// </summary>
            private const byte CompOpNone = 0xff;
            private static byte CompOp(string s)
            {
                // Matching ignores case because the text is upper-cased before it is compared with
                // compStr.
                s = s.ToUpper();
                for (int i = 0; i < compStr.Length; i++)
                    if (compStr[i] == s)
                        return compOp[i];
                return CompOpNone;
            }

            /// <summary>
            /// compStr and compOp are parallel arrays: the string at index i maps to the code at
            /// the same index, so '&gt;=' is 3 and '&lt;' is 2.
            /// </summary>
            private static readonly string[] compStr = new string[] {
                "==", ">",">=","<","<=", "<>", "OR", "AND", "XOR", "NOR", "NAND", "XNOR" };
            private static readonly byte[] compOp = new byte[] { 
                0,1,3,2,4,5, 16,17,18,19,20,21 };

            public static bool IsArg(string s)
            {
                return (CompOp(s) == CompOpNone) ? false : true;
            }

            /// <summary>parses a textual compop into a quasi-arg structure 
            /// so that the CompOp def is aligned in an ISL Opcode structure</summary>
            /// <param name="a">the compop to set as an Arg structure to be placed into an ISL Op UVar </param>
            public static void Parse(Arg a)
            {
                // The code is stored as intValue so it is emitted like an integer operand.
                a.intValue = CompOp(a.ArgStr);
                a.ArgType = ArgValueType.CompOp;
            }
            public static string ArgStr(Arg a)
            {
                // Looks up the code from the low byte of intValue. A code that is not in compOp
                // prints 'Unk'.
                byte b = (byte)a.intValue;
                for (int i = 0; i < compStr.Length; i++)
                    if (compOp[i] == b)
                        return compStr[i];
                return "Unk";
            }
        }
        internal class KeyOpArg
        {
            /// <summary>
            /// Returns KeyOpId.NULL for anything that, once upper-cased, is not a KeyOpId name. An
            /// ArgumentException from the enum calls is also mapped to NULL.
            /// </summary>
            public static KeyOpId KeyOp(string s)
            {
                try
                {
                    int i;
                    string key = s.ToUpper();

                    // Numeric text is rejected first, so a number never becomes a key op.
                    if (int.TryParse(s, out i))
                        return KeyOpId.NULL;

                    if (Enum.IsDefined(typeof(KeyOpId), key))
                    {
                        KeyOpId koId = (KeyOpId)Enum.Parse(typeof(KeyOpId), key);
                        return koId;
                    }
                }
                catch (ArgumentException)
                {
                    return KeyOpId.NULL;
                }
                return KeyOpId.NULL;
            } // string to enum

            public static bool IsArg(string s)
            {
                // The name NULL itself therefore never counts as a key op.
                return (KeyOp(s) == KeyOpId.NULL) ? false : true;
            }

            public static string ArgStr(Arg a)
            {
                return ((KeyOpId)a.IntValue).ToString();
            }

        }

        internal class TblArg
        {
            public static bool IsArg(string s)
            {
                // '$' marks a float table and '@' an integer table.
                return (s.StartsWith("$") || s.StartsWith("@"));
            }
            public static void Parse(Arg a)
            {
                a.ArgType = (a.ArgStr.StartsWith("$")) ? ArgValueType.FltTable : ArgValueType.IntTable;
                // Accepts 'table:index' or 'table' alone. The table may be a number or a
                // TocDefName name, but the index must be a number. Both default to 0, so '$5'
                // means table 5, index 0.
                string[] toks = a.ArgStr.Substring(1).Split(new char[] { ':' });
                a.intValue = 0;
                a.tblValue = 0;
                if (toks.Length == 2)
                {
                    try
                    {
                        // Enum.Parse throws on an unknown name, and the handlers below turn that
                        // into a Format error.
                        if (!int.TryParse(toks[0], out a.tblValue))
                            a.tblValue = (int)Enum.Parse(typeof(TocDefName), toks[0]);
                        a.intValue = int.Parse(toks[1]);
                    }
                    catch (FormatException)
                    {
                        a.Error = CodeError.Format;
                    }
                    catch (ArgumentException)
                    {
                        a.Error = CodeError.Format;
                    }
                    catch (OverflowException)
                    {
                        a.Error = CodeError.Format;
                    }
                }
                else if (toks.Length == 1)
                {
                    if (!int.TryParse(toks[0], out a.tblValue))
                    {
                        try
                        {
                            a.tblValue = (int)Enum.Parse(typeof(TocDefName), toks[0]);
                        }
                        catch (Exception)
                        {
                            a.Error = CodeError.Format;
                        }
                    }
                }
                else
                    a.Error = CodeError.Format;
            }
            public static string ArgStr(Arg a)
            {
                // The table is shown by its TocDefName name. Enum.ToString prints the number when
                // no name matches.
                string str = string.Format("{0}:{1}", ((TocDefName)a.TblValue), a.IntValue);
                return str;
            }
        }
    }

    /// <summary>
    /// Takes the text verbatim as a String operand and bypasses parse, so no quote trimming or
    /// DeVirtString is applied.
    /// </summary>
    public class StrArg : Arg
    {
        public StrArg(string s)
        {
            ArgStr = s;
            strValue = s;
            ArgType = ArgValueType.String;
        }
    }
}
