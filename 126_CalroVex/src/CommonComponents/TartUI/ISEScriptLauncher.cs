using System;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Utils;
using ProcFactoryException = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcFactoryException;

namespace CalroVex.CommonComponents.TartUI.G3 {

    //******  i s e S c r i p t L a u n c h e r
    //Executes user ISE files
    //Added April 28, 2011. 
    //Invokes handlers in ISLCode to compile requested ISL file. 
    //Executes the program, which sends a do_code command 
    public class ISEScriptLauncher {

		/// <summary>
		/// Always true, so script running is never blocked here.
		/// </summary>
		public static bool CanRunScript() { return true;}

        /// <summary>
        /// Lets the user pick a .ise file, compiles it, and runs its single program only if
        /// compilation succeeded.
        /// </summary>
        public static void RunScriptFile() {
            var dlg = new OpenFileDialog {
                Filter = "ISE Code file (.ise)|*.ise|All files (*.*)|*.*",
                FilterIndex = 1,
                Multiselect = false,
                InitialDirectory = MainApp.App.Prefs.UserPath
            };
            if (dlg.ShowDialog() == DialogResult.OK) {
                string file = dlg.FileName;
                string ProgName = string.Empty;
                if (compileScript(file, ref ProgName)) {
                    runProgName(ProgName);
                }
            }
        }

        private static bool runProgName(string progName) {
            var ta = (MainApp.App as IHasInstrument).Instrument as ITartInstrument;
            var code = new AresG3CodeWrapper(ta);
            // The program name is set after DoScript and before Flush. Temporary linker records
            // are dropped only after the flush.
            code.DoScript(progName);
            code.ActiveProgName = progName;
            code.Flush();
            Linker.FlushTempRecords();
            return true;
        }

        /// <summary>
        /// Resolved on every access from the current app instrument. This throws if the app has no
        /// AresG3 instrument or procedure factory.
        /// </summary>
        private static IScriptLinker Linker =>
            (((MainApp.App as IHasInstrument).Instrument as AresG3Instrument)
             .ProcedureFactory as AresG3ProcedureFactory)
            .Linker;
        //...............................................................................
        //et tu compiler?
        private static bool compileScript(string scriptFilename, ref string progName) {
            // Returns false without compiling when the app has no instrument or the file is
            // missing.
            if (MainApp.App is IHasInstrument && System.IO.File.Exists(scriptFilename)) {

                //let's compile a few things.....
                ISLFile islFile = new FileOpList(scriptFilename);
                if (islFile.FileError != CalroVex.ISLCode.CodeError.NoError) {
                    string errStr = OpFactory.Instance.CodeErrStr(islFile.FileError);
                    throw new ProcFactoryException(ProcFacExceptionType.OpFactory, errStr, scriptFilename);
                }
                if (islFile.HasErrors) {
                    StringBuilder sb = new StringBuilder();
                    var errList = islFile.ErrorStrings();
                    foreach (var e in errList) {
                        sb.AppendLine(e);
                    }
                    throw new ProcFactoryException(ProcFacExceptionType.AssemblerError, sb.ToString(), scriptFilename);
                }

                //breathe, we are still alive
                islFile.SaveBinary();
                //Reload asmbled file and look at it
                string ISIfilename = System.IO.Path.ChangeExtension(scriptFilename, "ISI");
                // Saving writes an .ISI file next to the script, and that file is reloaded here to
                // read the program records.
                ISEBinFile binFile = new ISEBinFile(ISIfilename);
                IslRecordList recList = new IslRecordList(binFile);
                var progNames = recList.GetProgNames();
                // Exactly one program per script is required. Zero programs also raise
                // DuplicateProgName.
                if ((progNames.Count < 1 || progNames.Count > 1))
                    throw new ProcFactoryException(ProcFacExceptionType.DuplicateProgName);
                var vmf = new Vmb.ToolFactory.VMTFile(recList);

                // A clash is only a different file that registers the same tool name. Reloading
                // the same file is allowed.
                foreach (var t in Linker.VMTFiles) {
                    //We don't know what already exists in the linker (so just do our best to ignore it)
                    if (t.ToolName != vmf.ToolName) continue;
                    if (t.FileName == vmf.FileName) continue;

                    string errStr = ("Duplicate script name: " + vmf.ToolName);
                    throw new ProcFactoryException(
                        ProcFacExceptionType.DuplicateProgName,
                        errStr,
                        scriptFilename
                    );
                }

                progName = vmf.ToolName;
                //Why did I do the following?  It's because they will be assigned that when we merge
                //There is a warning that we overwrite an existing IslRec in merge anyway, so...
                vmf.ProcType = ProcedureType.Script;
                vmf.SetTestSubMode<ScriptRampType>(ScriptRampType.Temperature);

                //April 2012 we decided to merge the VMTs again as we load them into the linker

                vmf.Save(); //save the file under *its own name* which is the "ProgName" extracted from the ISL program
                // Marked temporary so that runProgName's FlushTempRecords removes it after the
                // run.
                vmf.IslRec.TempRecord = true;
                Linker.Add(vmf.IslRec, scriptFilename);
                return true;
            }
            return false;
        }
    }
}
