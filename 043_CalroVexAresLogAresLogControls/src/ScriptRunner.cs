/*
 * Runs an ISL processor script picked by the user or given by path. LaunchScript chooses by
 * extension: .ise source goes through compileFile, which writes a binary, and .isi is used as it
 * is. runFile then links the single program with the ise_scripts\lib library, clears and loads the
 * code table, waits for the processor and starts the program, in that order. All progress and
 * compiler errors go to the shared AresLog message log.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.Variables;

namespace CalroVex.AresLog.AresLogControls
{
    public class ScriptRunner
    {
        public static void LaunchScript(ISuperTartDB tart)
        {
            var folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The dialog opens on the ise_scripts folder beside the running assembly; cancelling
            // gives null and nothing runs.
            var scriptFile = browseFile(Path.Combine(folder, "ise_scripts"));
            if (!string.IsNullOrEmpty(scriptFile))
                LaunchScript(tart, scriptFile);
        }

        /// <summary>
        /// Start a processor script, either compiled or source
        /// </summary>
        public static void LaunchScript(ISuperTartDB tart, string scriptFileName)
        {
            // Stays null for any other extension or a failed compile, and File.Exists(null)
            // returns false, so nothing runs in those cases.
            string isFile = null;
            // Check extension and try to compile
            if (Path.GetExtension(scriptFileName).ToLower() == ".ise")
            {
                // On success the path becomes the same name with extension ISI, for example
                // run.ise to run.ISI, which the File.Exists check below then looks for.
                if (compileFile(scriptFileName))
                    isFile = Path.ChangeExtension(scriptFileName, "ISI");
            }
            else if (Path.GetExtension(scriptFileName).ToLower() == ".isi")
                isFile = scriptFileName;

            // Run the bin file if it exists
            if (File.Exists(isFile))
                runFile(tart, isFile);
        }

        private static string browseFile(string initialPath)
        {
            // Show dlg box, find file to open
            string file = null;
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.InitialDirectory = initialPath;
                openFileDialog1.Filter = "ISE source files (*.ise)|*.ise|ISI compiled files (*.isi)|*.isi|All files (*.*)|*.*";
                openFileDialog1.FilterIndex = 0;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    file = openFileDialog1.FileName;
            }
            return file;
        }

        private static bool compileFile(string scriptFileName)
        {
            // Compile file to .ISI
            log("Compiling " + Path.GetFileName(scriptFileName) + "...");

            // Clear the variables and labels left from a previous compiler run
            OpFactory.Instance.Variables.Clear();
            OpFactory.Instance.Labels.Clear();

            //Now Compile file
            FileOpList opList = new FileOpList(scriptFileName, false, false);

            // check for total compiler failure
            if (opList.HasErrors)
            {
                // A failed compile logs each error indented by three spaces and returns before any
                // binary is saved.
                log("...Compilation failed");
                foreach (var str in opList.ErrorStrings())
                    log("   " + str);
                return false;
            }

            opList.SaveBinary();
            log("...Compilation successful");
            return true;
        }

        private static bool runFile(ISuperTartDB tart, string isiFileName)
        {
            // Run .IS?
            var isl = new IslRecordList(new ISEBinFile(isiFileName));
            var progNames = isl.GetProgNames();
            // Only a file with exactly one program is run; zero or several names skip every step,
            // yet the method still returns true.
            if (progNames.Count == 1)
            {
                log("Run file " + Path.GetFileName(isiFileName) + "...");
                log("Program Start:  " + progNames[0]);

                // Empties the code table before the newly linked opcodes are sent.
                tart.ClearCodeTbl();

                // Link the program with the script library
                var folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var linker = new ScriptLinker(Path.Combine(folder, "ise_scripts\\lib"));
                linker.Add(isl);
                // The 100 given here is the same value passed to the start command below.
                BinOpList progMain = linker.BuildProgMain(progNames[0], 100);

                // Send the code
                tart.PutOpCodes(progMain);

                // Wait for the processor to be ready
                tart.WaitTx((TocDef)1201);

                // Run the script
                tart.SetCmdOpRemote((OpId)1, new UVar(100u));

                log("Starting script");
            }

            return true;
        }

        private static void log(string msg)
        {
            // Messages are appended to the shared AresLog log, not shown in a dialog.
            AresLogUtils.LogMsg.Append(msg);
        }
    }
}
