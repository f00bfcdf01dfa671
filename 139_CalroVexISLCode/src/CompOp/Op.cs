using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode.CompOp
{
    /// <summary>
    /// "Source level" operation object. Composed of an op code and a variable number of arguments.
    /// </summary>
    public class Op : BaseOp.BaseOp, IOp
    {
        /// <summary>
        /// Protocol symbol declaring a VarTable register
        /// </summary>
        public const string RegCharStr = "!";

        /// <summary>
        /// Protocol symbol declaring a variable address
        /// </summary>
        public const string VarCharStr = "%";

        /// <summary>
        /// Protocol symbol declaring a scalar value
        /// </summary>
        public const string ScalCharStr = "#";

        /// <summary>
        /// Protocol symbol declaring a \@-table, integer version
        /// </summary>
        public const string IntTblCharStr = "@";

        /// <summary>
        /// Protocol symbol declaring a \$-table, floating version
        /// </summary>
        public const string FltTblCharStr = "$";

        /// <summary>
        /// Protocol symbol to separate a row number from the address of the table
        /// </summary>
        public const string TblSepCharStr = ":";

        /// <summary>
        /// Symbol in quoted arguments used to signify a space
        /// </summary>
        public const char VirtSpace = '_';

        /// <summary>
        /// Symbol in quoted arguments used to signify a tab
        /// </summary>
        public const char VirtTab = '~';

        /// <summary>
        /// Symbol for line continuation.
        /// </summary>
        public const char ConTinChar = '\\';

        /// <summary>
        /// GUID symbol, start
        /// </summary>
        public const string GuidChrStart = "{";

        /// <summary>
        /// GUID symbol, end
        /// </summary>
        public const string GuidChrEnd = "}";

        private List<IArg> args;

        /// <summary>
        /// "Seed" constructor from an opcode, used when building an op from scratch.
        /// </summary>
        /// <param name="id">opcode</param>
        public Op (OpId id) : base (id)
        {
            args = new List<IArg> ();
        }

        /// <summary>
        /// Constructor from an entire source line
        /// </summary>
        /// <param name="sourceString">source line</param>
        public Op (string sourceString)
        {
            SrcStr = sourceString;
            parse ();
        }

        /// <summary>
        /// Constructor from an entire source line, but overriding intital RegLength computation
        /// </summary>
        /// <param name="sourceString">source string</param>
        /// <param name="regLen">total registers needed for the operation</param>
        public Op (string sourceString, int regLen)
        {
            SrcStr = sourceString;
            RegLength = regLen;
            parse ();
        }

        /// <summary>
        /// Returns source-form code string
        /// </summary>
        /// <returns>source code string</returns>
        public override string ToString ()
        {
            StringBuilder sB = new StringBuilder (base.ToString ());
            foreach (Arg a in args)
                sB.Append (string.Format ("{0,-12} ", a.Dump ()));
            return sB.ToString ();
        }

        /// <summary>
        /// An array of arg byte masks, one per argument
        /// </summary>
        public ushort[] ArgBytes
        {
            get
            {
                int count = args.Count;
                ushort[] argBytes = new ushort[count];
                int i = 0;
                foreach (Arg arg in args)
                    argBytes[i++] = (ushort)(arg.ArgType == ArgValueType.None ? 0 : 1 << ((int)arg.ArgType - 1));
                return argBytes;
            }
        }

        /// <summary>
        /// Source code string
        /// </summary>
        public string SrcStr { get; set; }

        /// <summary>
        /// Error status of op code line parsing
        /// </summary>
        public CodeError LineError { get; set; }

        /// <summary>
        /// Return message of all line and arg errors, as a list
        /// </summary>
        public List<CodeError> Errors
        {
            get
            {
                // Returns null rather than an empty list when there are no errors, so callers must
                // check for null.
                if (HasErrors)
                {
                    List<CodeError> tempList = new List<CodeError> ();
                    // The line error comes first, then argument errors in argument order.
                    if (LineError != CodeError.None)
                        tempList.Add (LineError);
                    foreach (IArg arg in args)
                        if (arg.Error != CodeError.None)
                            tempList.Add (arg.Error);
                    return tempList;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Attempt to resolve identifiers for data references in all arguments.
        /// </summary>
        /// <returns>true if all identifiers are resolved, else false </returns>
        public bool Resolve ()
        {
            // ABORTVECTOR is accepted without resolving any of its arguments.
            if (ID == OpId.ABORTVECTOR)
                return true;

            if (ID == OpId.CALL)
            {
                int argCount = Args.Count;
                // The first CALL argument is skipped and only the rest are resolved. CALL always
                // reports success, whatever those resolutions set.
                for (int i = 1; i < argCount; i++)
                    Args [i].Resolve ();
                return true;
            }

            // A GOSUB through a register has no identifier to resolve.
            if (ID == OpId.GOSUB && Args [0].ArgType == ArgValueType.Register)
                return true;

            try
            {
                foreach (IArg arg in Args)
                    arg.Resolve ();
            }
            catch (Exception e)
            {
                // An exception stops resolution at that argument. The result still depends only on
                // the error flags set so far.
                Trace.WriteLine (e.Message);
            }

            return !HasErrors;
        }

        /// <summary>
        /// Write the binary protocol form of the op to a BinaryWriter
        /// </summary>
        /// <param name="w">binary writer</param>
        /// <param name="seqNum">starting sequence number</param>
        /// <returns>true if success</returns>
        public bool WriteCode (BinaryWriter w, int seqNum)
        {
            // BuildHdr has to return at least RegLength headers, because one header is written per
            // register.
            OpHdr[] hdr = OpHdrBuilder.BuildHdr (this, seqNum);

            for (int i = 0; i < RegLength; i++)
            {
                hdr [i].Write (w);
                // Each register is written as its header followed by the uvar slot with the same
                // index.
                uVars.Write (i, w);
            }

            return true;
        }

        /// <summary>
        /// Sets the opcode for the operation. This is the op code/data pattern that results from all op and argument parsing.
        /// </summary>
        /// <returns>true if code is set without error</returns>
        public bool SetCode ()
        {
            return OpBuilder.BuildOp (this);
        }

        /// <summary>
        /// Container storing all arguments.
        /// </summary>
        public List<IArg> Args
        {
            get
            {
                return args;
            }
        }

        private void parse ()
        {
            LineError = CodeError.None;
            try
            {
                string payload;
                bool traceFlag = false;
                bool breakFlag = false;

                // ParseOpId removes the trace and break markers and strips comments before the
                // opcode word is read.
                id = OpFactory.Instance.ParseOpId (SrcStr, out payload, out traceFlag, out breakFlag);
                IsTrace = traceFlag;
                IsBreak = breakFlag;

                if (id == OpId.INVALID)
                {
                    // Unknown commands keep the whole line as a single string argument, so the
                    // text is still available.
                    LineError = CodeError.UnknownCmd;
                    args = new List<IArg> ();
                    IArg arg = new StrArg (SrcStr);
                    args.Add (arg);
                }
                else
                {
                    // CheckOp runs after args is assigned, because it reads this op's argument
                    // list.
                    args = OpFactory.Instance.SetArgs (ID, payload);
                    OpFactory.Instance.ArgTbl.CheckOp (this);
                }
            }
            catch (Exception)
            {
                // A parse exception leaves args as it was, or empty if it was never set.
                if (args == null)
                    args = new List<IArg> ();
                LineError = CodeError.ParseEx;
            }
        }

        /// <summary>
        /// Determine if we have any parse/resolution errors
        /// </summary>
        public bool HasErrors
        {
            get
            {
                if (LineError != CodeError.None)
                    return true;

                foreach (IArg arg in args)
                    if (arg.Error != CodeError.None)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Separator chars to be used with String.Split()
        /// </summary>
        public static char[] WsDelim = new char[] { '\t', ' ' };

        /// <summary>
        /// String split delimiter, when splitting out GUIDs
        /// </summary>
        public static char[] GuidDelim = new char[] { GuidChrStart [0], GuidChrEnd [0] };
    }
}
