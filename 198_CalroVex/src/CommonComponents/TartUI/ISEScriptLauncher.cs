/*
 * Lets the user pick an .ise script, compiles it into a temporary procedure record and runs it on
 * the connected instrument. RunScriptFile calls compileScript, which goes from source to a binary
 * file, then to parsed records, then to a VMTFile registered with the instrument's script linker.
 * It hands the tool name back through its ref argument, and runProgName runs that name and clears
 * the temporary records. Compile problems surface as a ProcFactoryException thrown to the caller
 * of RunScriptFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Windows.Controls;
using System.Windows.Forms;
using Bitmap = System.Drawing.Bitmap;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.BinOp;
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.CommonComponents.TartUI
{
    public class ISEScriptLauncher
    {
        static public bool CanRunScript()
        {
            return true;
        }

        static public void RunScriptFile()
        {
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = "ISE Code file (.ise)|*.ise|All files (*.*)|*.*";
            d.FilterIndex = 1;
            d.Multiselect = false;
            d.InitialDirectory = MainApp.App.Prefs.UserPath;
            if (d.ShowDialog() == DialogResult.OK)
            {
                string scriptFilename = d.FileName;
                string progName = String.Empty;
                // compileScript returns false without throwing when the app has no instrument or
                // the file is gone, and the run is then skipped.
                if (compileScript(scriptFilename, ref progName))
                {
                    runProgName(progName);
                }
            }
        }

        /// <summary>
        /// After the first check, each failure throws rather than returning false: a file read
        /// error, compare errors (all joined one per line), a record list without exactly one
        /// program, or a tool name already linked from a different file.
        /// </summary>
        static private bool compileScript(string scriptFilename, ref string progName)
        {
            // if we don't have instrument, go no where
            if (!(MainApp.App is IHasInstrument) || !File.Exists(scriptFilename)) return false;

            // now compile into a TartProc

            // Open
            ISLFile source = new FileOpList(scriptFilename);
            if (source.FileError != CalroVex.ISLCode.CodeError.NoError)
            {
                string s = OpFactory.Instance.CodeErrStr(source.FileError);
                throw new ProcFactoryException(ProcFacExceptionType.FileReadErr, s, scriptFilename);
            }

            // Compare
            if (source.HasErrors)
            {
                StringBuilder s = new StringBuilder();
                foreach (string error in source.ErrorStrings()) s.AppendLine(error);
                throw new ProcFactoryException(ProcFacExceptionType.CompareErr, s.ToString(), scriptFilename);
            }

            // Write        
            source.SaveBinary();

            // Read
            string fileBinName = Path.ChangeExtension(scriptFilename, "ISI");

            // Reads the binary from the source path with its extension changed by
            // Path.ChangeExtension, so ramp.ise is read as ramp.ISI, after SaveBinary above.
            ISEBinFile ise = new ISEBinFile(fileBinName);

            // Parse
            IslRecordList islRecords = new IslRecordList((IBinOpList)ise);


            List<string> names = islRecords.GetProgNames();

            if (names.Count != 1)
                throw new ProcFactoryException(ProcFacExceptionType.RecordParseErr);

            VMTFile vmtFile = new VMTFile(islRecords);

            foreach (IVMTFile file in Linker.VMTFiles)
            {
                // Recompiling the same file is allowed, because a matching entry with the same
                // FileName passes; only the same tool name coming from another file is rejected.
                if (file.ToolName == vmtFile.ToolName && file.FileName != vmtFile.FileName)
                {
                    string s = "Duplicate script name: " + vmtFile.ToolName;
                    throw new ProcFactoryException(ProcFacExceptionType.RecordParseErr, s, scriptFilename);
                }

            }

            progName = vmtFile.ToolName;

            /* hard coded options for now */
            vmtFile.ProcType = ProcedureType.Script;
            vmtFile.SetTestSubMode<ScriptRampType>(ScriptRampType.Ramp);
            vmtFile.Save();

            // The record is flagged temporary so that Linker.FlushTempRecords in runProgName
            // removes it after the run.
            vmtFile.IslRec.TempRecord = true;
            Linker.Add(vmtFile.IslRec, scriptFilename);
            
            return true;
        }

        static private bool runProgName(string progName)
        {
            // These casts assume compileScript has already confirmed that the app implements
            // IHasInstrument.
            IHasInstrument app = MainApp.App as IHasInstrument;
            ITartInstrument ites = app.Instrument as ITartInstrument;

            // create and run using wrapper
            AresG2CodeWrapper wrapInstr = new AresG2CodeWrapper(ites);
            wrapInstr.DoScript(progName);
            wrapInstr.ActiveProgName = progName;
            wrapInstr.Flush();

            // delete temp records when complete.
            Linker.FlushTempRecords();

            return true;
        }

        static private IScriptLinker Linker
        {
            get
            {
                // Requires the instrument to be an AresG2Instrument whose factory is an
                // AresG2ProcedureFactory; with anything else an as cast yields null and the next
                // member access throws NullReferenceException. Every read rebuilds the chain, so
                // it follows the current instrument.
                AresG2Instrument ites = (MainApp.App as IHasInstrument).Instrument as AresG2Instrument;

                IProcedureFactory procFactory = ites.ProcedureFactory;

                AresG2ProcedureFactory ares2PF = (procFactory as AresG2ProcedureFactory);
                return ares2PF.Linker;
            }
        }
    }
}
