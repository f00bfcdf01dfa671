using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.Variables;

namespace CalroVex.ISLCode.CompOp
{
    /// <summary>
    /// Contains centralized resources as static member data. Operations are defined as singletons, because of the data
    /// tables they contain. These tables map opcodes to related method and creation methods, and also maintain
    /// related class/object architecture information.
    /// </summary>
    public class OpFactory
    {
        private const string resourceStr = "CalroVex.Rheology.ARES.ISLCode.Strings";

        private readonly ResourceManager resourceMgr;

        private const string traceStr = "$";
        private const string breakStr = "#";

        private OpFactory ()
        {
            this.argTable = new ArgTable ();
            this.uvarTable = new UVarTable ();
            this.varGuid = new VarGuid ();
            this.resourceMgr = new ResourceManager (resourceStr, Assembly.GetExecutingAssembly ());
            this.variableDefs = new VarDefDictionary ();
            this.lblDictionary = new LabelDictionary ();
        }

        /// <summary>
        /// Version that should be installed on Cortex side
        /// </summary>
        public string VersionString
        {
            get
            {
                return Assembly.GetExecutingAssembly ().GetName ().Version.ToString ();
            }
        }

        private static readonly OpFactory instance = new OpFactory ();

        /// <summary>
        /// Singleton OpFactory, used to access all information used to define and validate operations.
        /// </summary>
        public static OpFactory Instance
        {
            get
            {
                return instance;
            }
        }

        private readonly ArgTable argTable;

        /// <summary>
        /// Container for all argument checking logic. We are not using an ISP-defined interface, because there are
        /// ArgTable-derived classes visible to StressLib that perform some additional tasks, such as building lists
        /// of devclasses, uids, and datatypes, in use in a script.
        /// </summary>
        public ArgTable ArgTbl
        {
            get
            {
                return this.argTable;
            }
        }

        private readonly UVarTable uvarTable;

        /// <summary>
        /// Container for mapping variables to parameter offsets in operations.
        /// </summary>
        public UVarTable UvarTbl
        {
            get
            {
                return this.uvarTable;
            }
        }

        private readonly VarGuid varGuid;

        /// <summary>
        /// Container for legacy global and local variables, for use only in script->FitScript translation.
        /// </summary>
        public VarGuid VarGuidTbl
        {
            get
            {
                return this.varGuid;
            }
        }

        private readonly IVarDefDictionary variableDefs;

        /// <summary>
        /// Dictionary for ISL variable production from definitions
        /// </summary>
        public IVarDefDictionary Variables
        {
            get
            {
                return this.variableDefs;
            }
        }

        private readonly ILabelDictionary lblDictionary;

        /// <summary>
        /// Label dictionary for use with jump opcodes.
        /// </summary>
        public ILabelDictionary Labels
        {
            get
            {
                return lblDictionary;
            }
        }

        /// <summary>
        /// Translate from string form of name to op code. Not meant for core ops. Core named core operations are discovered
        /// by reflection at initialization time.
        /// </summary>
        /// <param name="s">name</param>
        /// <returns>op code corresponding to named core op, or Invalid if not found in OpId table.</returns>
        public static OpId GetOpId (string s)
        {
            if (s.Length == 0)
                return OpId.NOP;

            try
            {
                // A name as written comes first (the op set holds names that differ only in case, as
                // CALL and Call), else the match ignores case. A numeric string also parses as an enum
                // value, even if it is not a defined member.
                OpId id;
                if (Enum.TryParse (s, out id))
                    return id;
                return (OpId)Enum.Parse (typeof (OpId), s, true);
            }
            catch (ArgumentException)
            {
                return OpId.INVALID;
            }
        }

        /// <summary>
        /// The markers may come in either order, "$#" or "#$". Each marker is accepted at most
        /// once, and only at the start of the line.
        /// </summary>
        private static void checkTraceBreak (ref string s, out bool traceFlag, out bool breakFlag)
        {
            traceFlag = breakFlag = false;
            // Once the first marker is removed, the other one is checked on what is left, so both
            // flags survive.
            if (isTrace (ref s))										// we have to preserve the extra line flags
            {
                traceFlag = true;
                breakFlag = isBreak (ref s);
            }
            else if (isBreak (ref s))
            {
                breakFlag = true;
                traceFlag = isTrace (ref s);
            }
        }

        private static bool isTrace (ref string str)
        {
            bool res = false;

            // Leading whitespace is ignored when checking, and the marker and everything before it
            // is cut off. For example " $FOO" becomes "FOO".
            if (str.Trim ().StartsWith (traceStr))
            {
                int i = str.IndexOf (traceStr);
                str = str.Substring (i + 1);
                res = true;
            }

            return res;
        }

        private static bool isBreak (ref string str)
        {
            bool res = false;

            if (str.Trim ().StartsWith (breakStr))
            {
                int i = str.IndexOf (breakStr);
                str = str.Substring (i + 1);
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Strip off comments and all white space. This function potentially tracks over the entire line, so it's
        /// not reasonably effective to use here, since it's used only when reading in fitscripts to create a
        /// binary protocol file. The underlying wish is to find some replacement, that works at the stream level.
        /// Yeah, that's the ticket.
        /// </summary>
        /// <param name="str">string to process</param>
        /// <returns>stripped string</returns>
        public static string stripComments (string str)
        {
            StringBuilder sB = new StringBuilder ();
            bool tossNext = false;
            bool skipComments = false;
            bool spaceMode = false;
            int miniCounter = 1;
            int len = str.Length;

            foreach (char c in str.ToCharArray ())
            {
                // next is the character after c, or '\0' at the end of the string. miniCounter
                // starts at 1, so it stays one step ahead of c.
                char next = (miniCounter < len) ? str [miniCounter++] : '\0';             // ugly, but the end of the string never really bothers us.
                if (tossNext)
                {
                    tossNext = false;
                    continue;
                }

                // A quote toggles quoted mode, and the quote itself is kept because it is appended
                // in the branch below.
                if (c == '"')
                    spaceMode = !spaceMode;

                // Inside quotes, spaces and tabs become visible placeholders, so splitting on
                // whitespace later does not break quoted arguments. Comment markers inside quotes
                // are kept as text.
                if (spaceMode)
                {
                    char replacement = c;
                    switch (c)
                    {
                        case ' ':
                            replacement = Op.VirtSpace;
                            break;

                        case '\t':
                            replacement = Op.VirtTab;
                            break;

                        // A backslash before a quote becomes a literal quote, and that quote is
                        // skipped. Because it is skipped, it does not toggle quoted mode.
                        case Op.ConTinChar:
                            if (next == '"')
                            {
                                replacement = next;
                                tossNext = true;
                            }
                            break;
                    }
                    sB.Append (replacement);
                }
                else if (c == '/' && next == '*')
                    skipComments = true;
                else if (c == '*' && next == '/')
                {
                    skipComments = false;
                    tossNext = true;
                }
                else if (c == ';')
                {
                    // ';' and "//" end the line outside quotes, even inside an open block comment.
                    break;
                }
                else if (c == '/' && next == '/')
                {
                    break;
                }
                else if (skipComments == false)
                    sB.Append (c);
            }
            return sB.ToString ();
        }

        /// <summary>
        /// Converts back to a normal string with virtualized spaces and tabs in the string converted back
        /// to real chars.
        /// </summary>
        /// <param name="str">potentially virtualized string</param>
        /// <returns>object code string</returns>
        public static string DeVirtString (string str)
        {
            // Every '_' and '~' is converted, so literal underscores and tildes in the input also
            // become a space or a tab.
            StringBuilder sB = new StringBuilder ();

            foreach (char c in str.ToCharArray ())
            {
                char replacement;
                switch (c)
                {
                    case Op.VirtSpace:
                        replacement = ' ';
                        break;

                    case Op.VirtTab:
                        replacement = '\t';
                        break;

                    default:
                        replacement = c;
                        break;
                }
                sB.Append (replacement);
            }
            return sB.ToString ();
        }

        /// <summary>
        /// Wrapper around all keywords recognized
        /// </summary>
        /// <returns>names</returns>
        public static string[] Keywords ()
        {
            return Enum.GetNames (typeof (OpId));
        }

        /// <summary>
        /// Parses the first/only operation keyword from a line object. Intended to be used mostly with an IBinaryCodeResolver's ssbu object string.
        /// </summary>
        /// <param name="s">keyword string</param>
        /// <param name="payload">everything after the parsed op code</param>
        /// <param name="traceFlag">interleave flag</param>
        /// <param name="breakFlag">break flag</param>
        /// <returns>op code</returns>
        public OpId ParseOpId (string s, out string payload, out bool traceFlag, out bool breakFlag)
        {
            checkTraceBreak (ref s, out traceFlag, out breakFlag);

            OpId id;
            string tmp = stripComments (s).Trim ();
            int idx = tmp.IndexOfAny (Op.WsDelim);
            if (idx != -1)
            {
                id = OpFactory.GetOpId (tmp.Substring (0, idx));
                // The payload is what follows the first whitespace character, with both ends
                // trimmed. For example "MOVE  %a  #3" gives the payload "%a  #3".
                payload = tmp.Substring (idx).Trim (Op.WsDelim);
            }
            else
            {
                // A line with only an opcode gets an empty payload. An empty line becomes NOP,
                // through GetOpId.
                id = OpFactory.GetOpId (tmp);
                payload = "";
            }

            return id;
        }

        /// <summary>
        /// Set argument list, derived from an opcode and input stream of arguments.
        /// </summary>
        /// <param name="id">op code</param>
        /// <param name="payload">everything after the op code from the op parsing</param>
        /// <returns>argument list</returns>
        public List<IArg> SetArgs (OpId id, string payload)
        {
            List<IArg> args = new List<IArg> ();
            if (payload.Length > 0)
            {
                switch (id)
                {
                    case OpId.NOP:
                    case OpId.INVALID:
                        break;

                    default:
                        // Empty entries are removed, so runs of spaces and tabs do not create
                        // empty arguments.
                        string[] tmpArr = payload.Split (Op.WsDelim, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string arg in tmpArr)
                            args.Add (new Arg (arg));
                        break;
                }
            }
            return args;
        }

        /// <summary>
        /// Check all args in an op list
        /// </summary>
        /// <param name="ops">op list</param>
        /// <returns>true if all args check out, else false</returns>
        public bool CheckArgs (OpList ops)
        {
            bool res = true;
            foreach (Op op in ops)
                if (!argTable.CheckOp (op))
                    res = false;
            return res;
        }

        /// <summary>
        /// Imports an op list into an existing opList, recursively.
        /// </summary>
        /// <param name="baseAddr">offset all op addresses in by baseAddr</param>
        /// <param name="ops">containing op list</param>
        /// <returns>true if the operation succeeds</returns>
        public bool HandleImport (int baseAddr, OpList ops)
        {
            // The loop walks a snapshot, so ops added below are not scanned in this pass. Nested
            // imports are therefore not expanded here.
            foreach (Op op in ops.ToArray ())
            {
                if (op.ID == OpId.IMPORT)								// expand the import inline
                {
                    // Args[0] is read with no count check, so an IMPORT without arguments throws
                    // outside the try.
                    string fileName = op.Args [0].StrValue;
                    System.IO.StreamReader r = null;
                    try
                    {
                        r = new System.IO.StreamReader (fileName);
                        OpList subList = new OpList (r);
                        r.Close ();
                        subList.Base = baseAddr;
                        // Imported ops are added at the end of the list, not at the IMPORT's
                        // position. The base address advances by the number of ops imported.
                        ops.AddRange (subList);
                        baseAddr += subList.Count;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    finally
                    {
                        if (r != null)
                            r.Close ();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Resource format string
        /// </summary>
        /// <param name="err">enum</param>
        /// <returns>meaningful string, or enum name, if no resource</returns>
        public string CodeErrStr (CodeError err)
        {
            // The resource key is "CodeError_" followed by the enum name, for example
            // "CodeError_FileNotFound".
            string errStr = string.Format ("CodeError_{0}", err);

            string res = this.resourceMgr.GetString (errStr);
            if (res != null)
                return res;
            return err.ToString ();
        }
    }
}
