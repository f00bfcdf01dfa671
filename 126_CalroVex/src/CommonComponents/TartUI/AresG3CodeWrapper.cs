/*
 * Wraps an AresG3Instrument so that scripts can be run on it. The constructor takes the
 * instrument's tart, prefs, linker and linker base address from it, and it can start a file
 * watcher. DoScript then prepares the instrument, builds the code table from a new Procedure,
 * uploads the named program and runs it remotely.
 */
using System.Diagnostics;

using CalroVex.Utils;

using CalroVex.CommonComponents.InstrumentAresG3;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;

namespace CalroVex.CommonComponents.TartUI.G3
{
  //-----------------------------------------------------------------------------
  public class AresG3CodeWrapper : CodeWrapper.TartCodeWrapper
  {
    readonly private AresG3Instrument ares;

    //---------------------------------------------------------------------------
    public AresG3CodeWrapper(ITartInstrument instr, bool bHasFileWatcher)
    {
      // The constructor needs an AresG3Instrument whose ProcedureFactory is an
      // AresG3ProcedureFactory, because the results of both as-casts are dereferenced directly.
      ares = instr as AresG3Instrument;
      // Debug output is turned on only for users at Level2.
      DebugFlag = ares.UserLevel == UserLevels.Level2;
      tart = ares.SuperTart;

      Prefs = ares.Prefs;

      // The linker and BaseReg both come from the same factory's Linker, so they stay consistent
      // with each other.
      this.linker = (ares.ProcedureFactory as AresG3ProcedureFactory).Linker as IslLinker;
      this.BaseReg = (ares.ProcedureFactory as AresG3ProcedureFactory).Linker.BaseAddr;

      if (bHasFileWatcher)
        initFileWatcher();
    }

    //-------------------------------------------------------------------------
    public AresG3CodeWrapper(ITartInstrument instr)
        : this(instr, true)
    {
    }

    //-------------------------------------------------------------------------
    public void BuildProcDef()
    {
      var gt = OpFactory.Instance.VarGuidTbl;
      gt.WriteProcDef(1200, @"C:\euphyllia\ISLCode\ARESG2\lib\procdef.ise");
    }

    //-------------------------------------------------------------------------
    public void DoScript(string progName)
    {
      if (this.ares != null)
      {
        // Nothing happens unless InitForTest returns true. ActiveProgName is set before CmdUpload
        // is called, and CmdRunRemote runs only when the upload returns true.
        if (ares.InitForTest())
        {
          Tart.ProcToCodeTbl(new Procedure());
          Trace.WriteLine("DoScript: " + progName);

          ActiveProgName = progName;
          if (CmdUpload())
            CmdRunRemote();
        }
      }
    }
  }
}
