using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode;

namespace CalroVex.AresLog.AresLogControlsG3
{
	// Dummy class.
	public class ScriptLinker : IslLinker
	{
		public ScriptLinker(string dirName) : base(dirName)
		{
		}
	}

	public class ScriptRunner
	{
		private const string SCRIPT_DIR = "ise_scripts";
		private const string SCRIPT_LIB = "\\lib";
		private const string SCRIPT_TEMP_DIR = "iselib_";
		private const int SCRIPT_TARGA_REG = 100;
		private const int GCM_SCRIPT_COMPILER = 1201;

		/// <summary>
		/// Compile selected script and send it to the instrument.
		/// </summary>
		public static void LaunchScript(ISuperTartDB tart)
		{
			// Scripts are looked up in a folder next to the running assembly, not the working
			// directory.
			string initialDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), SCRIPT_DIR);

			// Get script file name.
			string fileName = browseFile(initialDir);

			// A cancelled dialog gives null, so nothing is compiled or sent.
			if (!string.IsNullOrEmpty(fileName))
				LaunchScript(tart, fileName);
		}

		/// <summary>
		/// Compile selected script and send it to the instrument.
		/// </summary>
		public static void LaunchScript(ISuperTartDB tart, string scriptFileName)
		{
			// Stays null unless a .ise file compiles or a .isi file is given directly, and
			// File.Exists(null) is false.
			string isiFile = null;

			// Compile file.
			if ((Path.GetExtension(scriptFileName).ToLower() == ".ise") && compileFile(scriptFileName))
				isiFile = Path.ChangeExtension(scriptFileName, "ISI");
			else if (Path.GetExtension(scriptFileName).ToLower() == ".isi")
				isiFile = scriptFileName;

			// Run file.
			if (File.Exists(isiFile))
				runFile(tart, isiFile);
		}

		/// <summary>
		/// Browse for file name.
		/// </summary>
		private static string browseFile(string initialPath)
		{
			string fileName = null;

			// Prepare file dialog.
			using (OpenFileDialog open = new OpenFileDialog())
			{
				open.InitialDirectory = initialPath;
				open.Filter = "ISE source files (*.ise)|*.ise|ISI compiled files (*.isi)|*.isi|All files (*.*)|*.*";
				// Filter indexes start at 1; 0 here ends up showing the first filter.
				open.FilterIndex = 0;
				open.RestoreDirectory = true;

				// Ask for file name.
				if (open.ShowDialog() == DialogResult.OK)
					fileName = open.FileName;
			}

			return fileName;
		}

		/// <summary>
		/// Translate script file "ISE" to compiled file "ISI".
		/// </summary>
		private static bool compileFile(string scriptFileName)
		{
			log("Compiling " + Path.GetFileName(scriptFileName) + "...");

			// For compiler clean-up.
			OpFactory.Instance.Variables.Clear();
			OpFactory.Instance.Labels.Clear();

			// Compile.
			FileOpList list = new FileOpList(scriptFileName, false, false);
			if (!list.HasErrors)
			{
				// Writes the .ISI next to the source file, which is the path LaunchScript checks
				// next.
				list.SaveBinary();
				log("...Compilation successful");
				return true;
			}
			else
			{
				log("...Compilation failed");

				foreach (string err in list.ErrorStrings())
					log("   " + err);
			}

			return false;
		}

		/// <summary>
		/// Send compiled script file "ISI" to the instrument.
		/// </summary>
		private static bool runFile(ISuperTartDB tart, string isiFileName)
		{
			string tempDir = null;

			try
			{
				// Load compiled script file.
				IslRecordList ircl = new IslRecordList(new ISEBinFile(isiFileName));

				List<string> list = ircl.GetProgNames();
				// Exactly one entry point is needed; zero or several programs are both turned
				// away.
				if (list.Count == 1)
				{
					log("...Run file " + Path.GetFileName(isiFileName) + " Entry point: " + list[0]);

					// Clear the tart first, then send the new script.
					tart.ClearCodeTbl();

					// Standard library.
					string libPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), SCRIPT_DIR + SCRIPT_LIB);

					// If no standard library, create one.
					if (!Directory.Exists(libPath))
					{
						// The linker needs a library directory even when none ships, so an empty
						// one is made under the temp folder.
						string tempPath = Path.GetTempPath();

						tempDir = Path.Combine(tempPath, SCRIPT_TEMP_DIR + Path.GetRandomFileName());

						Directory.CreateDirectory(tempDir);

						libPath = tempDir;
					}

					// Link to standard library.
					ScriptLinker linker = new ScriptLinker(libPath);

					// Link with script (Program entry point is still 'list[0]').
					linker.Add(ircl);

					// Build main program to be sent to instrument.
					BinOpList prg = linker.BuildProgMain(list[0], SCRIPT_TARGA_REG);

					// Send to instrument for later execution.
					tart.PutOpCodes(prg);

					// Give it a moment...
					tart.WaitTx((TocDef)GCM_SCRIPT_COMPILER);

					// Set cmd register and kick off the script running process.
					tart.SetCmdOpRemote(OpId.LDI, new UVar((uint)SCRIPT_TARGA_REG));

					return true;				// everything OK!
				}
				else
				{
					log("No program entry point (BeginProg), cannot run");
				}
			}
			catch (Exception excp)
			{
				log("runFile Exception: " + excp.Message);
			}
			finally
			{
				// Only the temp library made here is removed; a shipped lib folder is never
				// deleted.
				if (tempDir != null)
					Directory.Delete(tempDir, true);
			}

			// Something went wrong.
			return false;
		}

		/// <summary>
		/// Log message for debugging.
		/// </summary>
		private static void log(string msg)
		{
			// Messages go to the shared log instead of being shown in a dialog.
			AresLogUtils.LogMsg.Append(msg);
		}
	}
}
