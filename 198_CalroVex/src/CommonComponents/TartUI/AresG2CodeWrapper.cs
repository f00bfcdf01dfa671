/*
 * Drives ISL code upload and remote runs for an Ares G2 instrument. At construction it takes the
 * dictionary, preferences, linker and base register from the instrument and its procedure factory.
 * DoScript then uploads a named program and runs it only if the upload succeeds.
 */
using System.Diagnostics;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CodeWrapper;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{

    /// <summary>
    /// Infrastructure for manipulating ISL registers and flow regsiters.
    /// </summary>
    public class AresG2CodeWrapper : TartCodeWrapper
    {
        private readonly AresG2Instrument ares;

        /// <summary>
        /// Writes the procedure definition table from OpFactory's variable GUID table to a fixed
        /// file path.
        /// </summary>
        public void BuildProcDef()
        {
            //Linker test procdef var decls.
            OpFactory.Instance.VarGuidTbl.WriteProcDef(0x04b0, @"C:\euphyllia\ISLCode\ARESG2\lib\procdef.ise");
        }
       
        public void DoScript(string progName)
        {
            if (ares != null)
            {
                // Nothing happens unless the instrument prepares for testing, and the remote run
                // follows only a successful CmdUpload.
                if (ares.InitForTest())
                {
                    //Flush the procedure to code table cache
                    //to restart testing with new code.
                    Tart.ProcToCodeTbl(new Procedure());
                    Trace.WriteLine("DoScript: " + progName);
                    this.ActiveProgName = progName;
                    if (CmdUpload())
                        CmdRunRemote(); 
                }
            }
        }

        /// <summary>
        /// instr must be an AresG2Instrument whose ProcedureFactory is an AresG2ProcedureFactory,
        /// because both casts are dereferenced without a check. DebugFlag is on only for Developer
        /// users.
        /// </summary>
        public AresG2CodeWrapper(ITartInstrument instr, bool bHasFileWatcher)
        {
            this.ares = instr as AresG2Instrument;
            this.DebugFlag = (this.ares.UserLevel == UserLevels.Developer);
            this.tart = this.ares.SuperTart;
            this.Prefs = ares.Prefs;
            this.linker = ((ares.ProcedureFactory as AresG2ProcedureFactory).Linker as IslLinker);
            this.BaseReg = (ares.ProcedureFactory as AresG2ProcedureFactory).Linker.BaseAddr;
            if (bHasFileWatcher)
                initFileWatcher();
        }
        /// <summary>
        /// Starts the file watcher by default.
        /// </summary>
        public AresG2CodeWrapper(ITartInstrument instr)
            : this(instr, true)
        {
        }
    }
}
