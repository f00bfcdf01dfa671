using System;
using System.IO;
using System.Collections.Generic;

using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.Utils;

namespace CalroVex.ISLCode.Args
{
    /// <summary>
    /// ArgTable provides the basic error code checker for operations in the process of compilation
    /// Note that since the code generator gets args from labels also - a pass is done after label detection to check the label.method args
    /// </summary>
    public class ArgTable : Dictionary<OpId, UInt16[]>
    {

        /// This is the file format of the ARGS table - the determiner for the range and type of the argument
        //  the arg table has a 16 bit value - the Opcode is its index
        //  B0:Integer				// contains value of supplied Argument
        //  B1:Float				// contains value of supplied Argument
        //  B2:Variable|Register	// contains index to value in PC
        //  B3:No Argument			// Argument Doesn't Exist or is not Applicable
        //  B4:NotRequired			// Argument is not Required - note this allows variable arguments
        //
        //  B8:N/A##				// should Just be chosen
        //  B9:GT				// GREATER THAN
        // B10:LT				// LESS THAN
        // B11:EQ				// EQUAL TO
        // B12:NE				// NOT EQUAL TO
        // B13:OR				// LOGICAL OR (bitwise)
        // B14:AND				// LOGICAL AND(bitwise)
        // B15:NOT				// Arg is NOT
        //

        private const string magicFileHdr = "ARGS";

        private const string BinaryArgExt = "barg";
        private const string TextArgExt = "targ";

        private const string rootFileName = "ISL";


        public List<int> ErrorLines;

        public ArgTable()
        {
            // Files are ISL.targ and ISL.barg beside the executable.
            string textFile = Path.Combine(MainApp.App.Prefs.ExePath, rootFileName);
            string txtFileName = Path.ChangeExtension(textFile, TextArgExt);
            string binFileName = Path.ChangeExtension(textFile, BinaryArgExt);
            ErrorLines = new List<int>();
            bool bCreateBinary = false;
            bool bRet = false;
            if (File.Exists(txtFileName))
            {
                if (!File.Exists(binFileName))
                    bCreateBinary = true;
                else
                {
                    DateTime txtWrtTime = File.GetLastWriteTime(txtFileName);
                    DateTime binWrtTime = File.GetLastWriteTime(binFileName);
                    // The binary is rebuilt only when the text file is newer, so a stale binary
                    // with a text file missing is still used.
                    if (txtWrtTime > binWrtTime)
                        bCreateBinary = true;
                }
            }
            //OPCodes a saved in a QUASI binary file that is cached to expedite startup performance
            // The binary file is generated from the TEXT Arg file to create or update the binary file
            if(bCreateBinary)
            {
                
                if((bRet = readText(txtFileName)) == true)
                {
                    Console.Out.WriteLine(" ArgTable Save binary: " + binFileName );
                    saveBinary(binFileName);
                }
            }
            // Falls back to the cached binary when the text is absent, unchanged, or failed to
            // read.
            if(bRet == false)
            {
                if (File.Exists(binFileName))
                    bRet = readBinary(binFileName);
            }

            if (!bRet)
            {
                throw new ISLCodeException(ISLExceptionCode.BadArgTable, "Failed to load ArgTable");
            }
        }

        private bool saveBinary(string binaryfile)
        {
            FileStream fs = null;
            BinaryWriter bw = null;
            bool bRet = true;
            try
            {
                fs = new FileStream(binaryfile, FileMode.Create);
                bw = new BinaryWriter(fs);
                bw.Write(magicFileHdr);
                // Layout is the length-prefixed "ARGS" string, the count, then per op its id as
                // uint, the mask count, and the masks as UInt16.
                bw.Write(Count);
                foreach(OpId id in Keys)
                {
                    UInt16[] uA = this[id];
                    bw.Write((UInt32)id);
                    bw.Write(uA.Length);
                    foreach (UInt16 ui in uA)
                        bw.Write(ui);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                bRet = false;
            }
            finally
            {
                if (bw != null)
                    bw.Close();
                if (fs != null)
                    fs.Close();
            }
            return bRet;
        }

        /// <summary> The binary file is a fixed cached version of the program for performance 
        /// The file must be invalidated either by deleting it or adding or updating the text arg file</summary>
        /// <param name="fileName">The path to the binary file </param>
        /// <returns>true upon successful read of the file</returns>
        private bool readBinary(string fileName)
        {
            // Cleared so that a partial load from an earlier read does not linger.
            Clear();
            FileStream fs = null;
            BinaryReader br = null;
            bool bRet = true;
            int i = 0;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                string s = br.ReadString();
                // Returning here still closes the streams in finally.
                if (s != magicFileHdr)
                    return false;

                int count = br.ReadInt32();
                for (i = 0; i < count; i++)
                {
                    OpId id = (OpId)br.ReadUInt32();
                    int ua = br.ReadInt32();
                    UInt16[] uiA = new UInt16[ua];
                    for (int j = 0; j < ua; j++)
                        uiA[j] = br.ReadUInt16();
                    // A duplicate OpId makes Add throw, which fails the whole read.
                    this.Add(id, uiA);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("readBinary() Exception record {0} : {1}", i, ex.Message));
                bRet = false;
            }
            finally
            {
                if (br != null)
                    br.Close();
                if (fs != null)
                    fs.Close();
            }
            
            return bRet;
        }

        private bool readText(string fileName)
        {
            Clear();

            try
            {
                int i = 0;
                StreamReader sr = new StreamReader(fileName);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // i is a 0-based line index. Comment lines pass, but blank lines and
                    // single-token lines are recorded as errors.
                    if (!parseLine(line))
                        ErrorLines.Add(i);
                    i++;
                }
                sr.Close();
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }
        }
        private bool parseLine(string s)
        {
            string str = s.Trim();
            if (str.StartsWith("//"))
                return true;

            string[] toks = str.Split(Op.WsDelim, StringSplitOptions.RemoveEmptyEntries);
            if (toks.Length > 1)
            {
                try
                {
                    OpId id = (OpId)Enum.Parse(typeof(OpId), toks[0]);
                    int cnt = toks.Length - 1;
                    UInt16[] argA = new UInt16[cnt];
                    for (int i = 0; i < cnt; i++)
                        argA[i] = (ushort)(int.Parse(toks[i + 1], System.Globalization.NumberStyles.AllowHexSpecifier));
                    // A duplicate op makes Add throw and marks that line as an error.
                    Add(id, argA);
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        
    #region OpChecker

        /// <summary> main OP checker function - chks the args in the arg table to see </summary>
        /// <param name="op">The OP to check against the arg table</param>
        public bool CheckOp(Op op)
        {
            //special cases first
            if (checkOpSpecial(op) == true)
                return true;

            bool bRet = true;
            if (ContainsKey(op.ID))
            {
                UInt16[] opArgs = this[op.ID];
                UInt16[] prevArgs = op.ArgBytes;
                // Fewer args than masks is allowed only when every trailing missing mask has bit
                // 15 (optional) set.
                if (opArgs.Length > prevArgs.Length)
                {
                    int i;
                    for (i = opArgs.Length; i != 0; i--)
                        if ((opArgs[i - 1] & 0x8000) == 0)
                            break;

                    if (i > prevArgs.Length)
                        op.LineError = CodeError.ArgMissing;
                }
                else if (opArgs.Length < prevArgs.Length)
                    op.LineError = CodeError.ArgExtra;
                if (opArgs.Length >= prevArgs.Length)
                {
                    for (int i = 0; i < prevArgs.Length; i++)
                    {
                        // An arg fails when none of its type bits appear in the mask.
                        if ((opArgs[i] & prevArgs[i]) == 0)
                        {
                            op.Args[i].Error = CodeError.ArgTypeMiss;
                            bRet = false;
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>Check if the op is a Special Case: 
        /// these OPS allow undefined number of argsgs - 
        /// SWITCH - cases
        /// SETxxREG - sets the type of the initial register to the type of following args
        /// T.D - the TDB GetValue and setvalue ops
        /// </summary>
        private bool checkOpSpecial(IOp op)
        {
            bool bRet = true;
            CodeError cErr = CodeError.None;
            switch (op.ID)
            {

                case OpId.SWITCH:
                    // The ArgMissing set here can be overwritten by the checks below.
                    if (op.Args.Count < 3 ) 
                        cErr = CodeError.ArgMissing;
                    // SWITCH takes a selector then value and register pairs, so the count is odd,
                    // from 3 to 15.
                    if (op.Args.Count %2 != 1)
                        cErr = CodeError.ArgMissing;
                    else if (op.Args.Count > 16)
                        cErr = CodeError.ArgExtra;
                    else
                    {
                        int count = (op.Args.Count - 1)/2;
                        for (int i = 0; i < count; i++)
                        {
                            if (op.Args[2*i + 1].ChkOptBits(OptBitsDef.Int) == false)
                                cErr = CodeError.ArgTypeMiss;
                            else if (op.Args[2 * i + 2].ChkOptBits(OptBitsDef.Reg) == false)
                                cErr = CodeError.ArgTypeMiss;
                        }
                    }
                    break;
                case OpId.SETINTREG:
                case OpId.SETFLTREG:
                case OpId.SETDBLREG:
                    if (op.Args.Count < 2)
                        cErr = CodeError.ArgMissing;
                    else if (op.Args[0].ChkOptBits(OptBitsDef.Reg) == false)
                        cErr = CodeError.ArgTypeMiss;
                    else
                    {
                        // Every arg after the register must exactly match the register type.
                        ArgValueType chkType = (op.ID == OpId.SETFLTREG) ? ArgValueType.Float : (op.ID == OpId.SETDBLREG) ? ArgValueType.Double : ArgValueType.Integer;
                        for (int i = 1; i < op.Args.Count; i++)
                        {
                            if (op.Args[i].ArgType != chkType)
                                cErr = CodeError.ArgTypeMiss;
                        }
                    }
                    break;
                case OpId.TDBGETVALUE:
                case OpId.TDBSAVEVALUE:
                    // Starts as an error and is cleared only when the arg pattern matches: a
                    // register, int or variable, then a table, with an optional second table.
                    cErr = CodeError.ArgMissing;
                    if (op.Args.Count >= 2)
                    {
                        if (op.Args[0].ArgType == ArgValueType.Register ||
                            op.Args[0].ArgType == ArgValueType.Integer ||
                            op.Args[0].ArgType == ArgValueType.Variable)
                            {
                            if (  op.Args[1].ArgType == ArgValueType.FltTable ||
                                  op.Args[1].ArgType == ArgValueType.IntTable)
                            {
                             if (op.Args.Count == 3)
                                    {
                                        if (op.Args[2].ArgType == ArgValueType.FltTable ||
                                            op.Args[2].ArgType == ArgValueType.IntTable)
                                            cErr = CodeError.None;
                                    }
                                    else if (op.Args.Count == 2)
                                        cErr = CodeError.None;
                                    else
                                        cErr = CodeError.ArgExtra;
                            }
                            }
                    }
                    break;
                case OpId.GCnvtValue:
                    cErr = CodeError.ArgMissing;
                    if (op.Args.Count >= 3)
                    {
                        if (op.Args[0].ArgType == ArgValueType.Variable ||
                            op.Args[0].ArgType == ArgValueType.Integer )
                        {
                            cErr = CodeError.None;
                            for (int i = 1; i < op.Args.Count; i+=2)
                            {
                                // After the first arg, args must come in variable pairs; an odd
                                // leftover is ArgMissing.
                                if (i + 1 >= op.Args.Count)
                                    cErr = CodeError.ArgMissing;
                                else if (op.Args[i].ArgType != ArgValueType.Variable || op.Args[i + 1].ArgType != ArgValueType.Variable)
                                    cErr = CodeError.ArgTypeMiss;
                            }
                        }
                    }

                break;
                default:
                    bRet = false;
                    break;
            } //switch on op types

            // The first line error is kept; later ones do not overwrite it.
            if(cErr != CodeError.None)
                if(op.LineError == CodeError.None)
                    op.LineError = cErr;
            
            
            return bRet;
        } //checkOpSpecial
    #endregion
    }
}
