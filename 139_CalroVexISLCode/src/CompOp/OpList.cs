using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using CalroVex.ISLCode.Args;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.Variables;

namespace CalroVex.ISLCode.CompOp
{
    /// <summary>
    /// Container for all source-level op handling.
    /// </summary>
    public class OpList : List<Op>, IOpList
    {
        /// <summary>
        /// Used to track the number of operations read in each read operation.
        /// </summary>
        protected int lastReadCount;

        /// <summary>
        /// Full names of the files whose import is currently being read.
        /// </summary>
        private readonly HashSet<string> importsInProgress = new HashSet<string> ();

        /// <summary>
        /// Create an empty op list
        /// </summary>
        public OpList () : base ()
        {
            this.lastReadCount = 0;
        }

        /// <summary>
        /// Construct an OpList from a StreamReader containing source-level opcodes. In general, all streams are processed to end of stream.
        /// </summary>
        /// <param name="r">source level opcode stream</param>
        public OpList (StreamReader r)
        {
            readStream (r);
        }

        /// <summary>
        /// Construct an OpList from a StreamReader containing source-level opcodes, augmented by some configuration flags.
        /// </summary>
        /// <param name="r">reader</param>
        /// <param name="bAddSrc">add source string constructs in sequence</param>
        /// <param name="bAddCmts">add comment constructs in sequence</param>
        public OpList (StreamReader r, bool bAddSrc, bool bAddCmts)
        {
            AddSrc = bAddSrc;
            AddComments = bAddCmts;
            readStream (r);
        }

        private void readStream (StreamReader r)
        {
            string codeSrc;
            int continueLines;
            int lineCount = 0;

            while ((codeSrc = readCodeLine (r, out continueLines)) != null)
            {
                // Every physical line takes one slot: the joined line gets the op, and each line
                // that was folded in gets a NOP. Slot indexes therefore match source lines.
                Add (codeSrc);								// add the op, normally
                for (int i = 0; i < continueLines; i++)		// pad the remainders
                    base.Add (new Op (OpId.NOP));

                // This constructor adds the SRCREF after the op, but Read adds it before the op.
                if (AddSrc)
                    base.Add (sourceRef (lineCount, codeSrc));

                lineCount += 1 + continueLines;
            }
        }

        /// <summary>
        /// Construct an OpList from an array of source-level code lines.
        /// </summary>
        /// <param name="codeStrings">collection of code strings</param>
        public OpList (string[] codeStrings)
        {
            foreach (string s in codeStrings)
                this.Add (s);
        }

        /// <summary>
        /// Adds a single source-level code string to the collection.
        /// </summary>
        /// <param name="s">string</param>
        public void Add (string s)
        {
            Op op;
            if (!isComment (s, out op))
                op = new Op (s);

            // An op that carries its own trace marker keeps its flag and does not change TraceOn.
            if (!op.IsTrace)
            {
                if (op.ID == OpId.TRACEON)
                    TraceOn = true;
                else if (op.ID == OpId.TRACEOFF)
                {
                    // TRACEOFF takes the trace flag below while TraceOn is still set; TraceOn is
                    // cleared after that.
                    op.IsTrace = true;
                }

                // TRACEON itself is not traced; only the ops after it are.
                op.IsTrace = TraceOn && (op.ID != OpId.TRACEON);									// everything that follows gets traced until TRACEOFF
                if (op.ID == OpId.TRACEOFF)
                    TraceOn = false;
            }

            base.Add (op);
        }

        /// <summary>
        /// Read a stream and append its contents to existing collection.
        /// </summary>
        /// <param name="bAddr">base address (counters start at this number)</param>
        /// <param name="r">string reader</param>
        /// <returns>total number of lines read (taking into account the continue lines as well, which have a "pad" instruction at their locations)</returns>
        public int Read (int bAddr, StreamReader r)
        {
            string codeSrc;
            int continueLines;
            int totalLines = 0;         // when source insertion is active, this is not necessarily the line number
            int lineCount = 0;
            int startCount = Count;

            while ((codeSrc = readCodeLine (r, out continueLines)) != null)
            {
                if (AddSrc)
                    base.Add (sourceRef (lineCount, codeSrc));

                Add (codeSrc);

                for (int i = 0; i < continueLines; i++)     // pad the remainders
                    base.Add (new Op (OpId.NOP));

                // Counts source lines including the folded continuation lines, but not SRCREF ops.
                totalLines += 1 + continueLines;
                lineCount += 1 + continueLines;
            }

            lastReadCount = Count - startCount;
            // Imports are appended before the base is applied, so imported ops are numbered as
            // well.
            HandleImport ();
            Base = bAddr;

            return totalLines;
        }

        /// <summary>
        /// When active, all subsequent opcodes will get tracing flags, until another TRACEOFF occurs. This is a preprocess macro, used in construct where an instrument monitor display is desired.
        /// </summary>
        public bool TraceOn { get; set; }

        private int baseAddr;

        /// <summary>
        /// Offset sequence numbers by inBase.
        /// </summary>
        public int Base
        {
            get
            {
                return baseAddr;
            }

            set
            {
                baseAddr = value;
                setAddr ();
            }
        }

        /// <summary>
        /// Add SRCREF instructions to the stream, for debug purposes.
        /// </summary>
        public bool AddSrc { get; set; }

        /// <summary>
        /// Add COMMENT instructions to the stream, for information purposes.
        /// </summary> 
        public bool AddComments { get; set; }

        /// <summary>
        /// Resolve all identifiers inside each source-level operation
        /// </summary>
        /// <returns>true if resolution succeeds</returns>
        public virtual bool Resolve ()
        {
            bool res = true;
            foreach (Op op in this)
            {
                if (!op.Resolve ())
                    res = false;
            }
            return res;
        }

        /// <summary>
        /// Returns a source-line-indexed dictionary of all errors found in the op list, or an empty list.
        /// </summary>
        public virtual Dictionary<int, List<CodeError>> Errors
        {
            get
            {
                Dictionary<int, List<CodeError>> dict = new Dictionary<int, List<CodeError>> ();
                foreach (Op op in this)
                {
                    if (op.HasErrors)
                        dict.Add (op.SeqNum, op.Errors);
                }
                return dict;
            }
        }

        private void setAddr ()
        {
            // Sequence numbers advance by one per op, even for ops whose RegLength is greater than
            // one.
            int bAddr = baseAddr;				// set base addresses
            foreach (Op op in this)
                op.SeqNum = bAddr++;
        }

        private string readCodeLine (StreamReader r, out int nContinueLines)
        {
            nContinueLines = 0;

            string codeSrc = r.ReadLine ();
            if (codeSrc == null)
                return null;
            if (codeSrc.Length == 0)
                return codeSrc;

            char lastChar = codeSrc [codeSrc.Length - 1];
            // Only a backslash as the very last character continues the line. A trailing space
            // after it stops continuation.
            if (lastChar != '\\')
                return codeSrc;

            char[] trimArr = { '\\' };
            // TrimEnd removes every trailing backslash, so "a\\\\" is joined the same way as
            // "a\\".
            StringBuilder sB = new StringBuilder (codeSrc.TrimEnd (trimArr));
            while (lastChar == '\\')
            {
                nContinueLines++;
                string nextLine = r.ReadLine ();
                // A continuation at end of stream still counts one padded line, even though
                // nothing was read.
                if (nextLine == null)
                    break;
                lastChar = nextLine.Length > 0 ? nextLine [nextLine.Length - 1] : '\0';
                sB.Append (nextLine.TrimEnd (trimArr));
            }

            return sB.ToString ();
        }

        private Op sourceRef (int line, string s)
        {
            Op op = new Op (OpId.SRCREF);
            IArg p1 = new Arg ();
            p1.ArgType = ArgValueType.Integer;
            p1.IntValue = line;
            IArg p2 = new StrArg (s);
            op.Args.Add (p1);
            op.Args.Add (p2);

            return op;
        }

        /// <summary>
        /// Add an already-constructed import dictionary to the expicit list.
        /// </summary>
        /// <param name="importDictionary">dict of ops/filenames</param>
        /// <returns>true if the operation succeeds</returns>
        protected bool addImportDictionary (Dictionary<Op, string> importDictionary)
        {
            foreach (Op op in importDictionary.Keys)
            {
                string fileName = importDictionary [op];
                if (File.Exists (fileName))			// verify
                {
                    StreamReader r = null;
                    string fullName = Path.GetFullPath (fileName);
                    if (!importsInProgress.Add (fullName))
                    {
                        op.Args [0].Error = CodeError.FileMiscEx;
                        continue;
                    }
                    try
                    {
                        // Marker ops are added around the imported ops; Read inside the import can
                        // recurse into nested imports.
                        Op importRef = new Op (string.Format ("{0} \"BEGIN IMPORT HERE <{1}>\"", OpId.DESCRIPTION, fileName));
                        base.Add (importRef);
                        r = new StreamReader (fileName);
                        // Read(0, r) resets Base to 0 and renumbers the whole list, not just the
                        // imported part.
                        Read (0, r);
                        r.Close ();
                        importRef = new Op (string.Format ("{0} \"END IMPORT HERE <{1}>\"", OpId.DESCRIPTION, fileName));
                        base.Add (importRef);
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine ("HandleImport: " + e.Message);
                        op.Args [0].Error = CodeError.FileMiscEx;
                        // The first failure stops the loop, so imports after it are not attempted.
                        return false;
                    }
                    finally
                    {
                        if (r != null)
                            r.Close ();
                        importsInProgress.Remove (fullName);
                    }
                }
                else
                    op.Args [0].Error = CodeError.FileNotFound;
            }
            return true;
        }

        /// <summary>
        /// Import an op list into an existing opList, recursively. Only runs through lines added to the stream since the
        /// last read operation, enhancing the parsing speed.
        /// </summary>
        /// <returns>true if import was sucessful</returns>
        protected virtual bool HandleImport ()
        {
            Dictionary<Op, string> importDictionary = new Dictionary<Op, string> ();
            // The scan starts after the ops from the previous read. lastReadCount counts the ops
            // added by that read, SRCREF ops included.
            int argsWanted = this.Count - this.lastReadCount;
            for (int i = argsWanted; i < Count; i++)
            {
                if ((this [i].ID) == OpId.IMPORT)
                    importDictionary.Add (this [i], this [i].Args [0].StrValue);
            }

            return addImportDictionary (importDictionary);
        }

        private bool isComment (string s, out Op op)
        {
            op = null;
            string t;


            t = s.Trim ();

            // '\0' stands in for missing characters, so one-character lines are not indexed past
            // their end.
            char c1 = t.Length >= 1 ? t [0] : '\0';
            char c2 = t.Length >= 2 ? t [1] : '\0';
            int startPos;
            if (c1 == ';')
            {
                startPos = 1;
            }
            else if (c1 == '/' && c2 == '/')
            {
                startPos = 2;
            }
            else
                return false;

            if (AddComments)
            {
                op = new Op (OpId.COMMENT);
                op.Args.Add (new StrArg (t.Substring (startPos).Trim ()));
            }
            else
                op = new Op (OpId.NOP);

            return true;
        }

        /// <summary>
        /// Write bytecodes for every element in the opList, outputting the result to writer. For most applications, one of the Write* functions will be the last function applied.
        /// </summary>
        /// <param name="writer">output writer</param>
        /// <returns>true if the function succeeds without error</returns>
        public bool WriteOps (BinaryWriter writer)
        {
            try
            {
                int seqNum = Base;
                foreach (IOp op in this)
                {
                    // SetCode must run before WriteCode, because the header and uvars are built
                    // from the code it sets.
                    if (!op.SetCode ())         // ops get explicitly set before writing; custom ops will override this and handle their own encoding/data
                        return false;
                    if (!op.WriteCode (writer, seqNum))
                        return false;
                    // Multi-register ops use RegLength sequence numbers, one per written header.
                    seqNum += op.RegLength;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine ("writeOps: " + e.Message);
            }
            return true;
        }
    }
}
