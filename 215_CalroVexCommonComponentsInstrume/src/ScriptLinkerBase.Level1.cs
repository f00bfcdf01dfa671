/*
 * Prepares and registers the compiled machine files the linker uses. loadResources extracts
 * embedded script binaries into a folder and rebuilds VMB files only when the folder's stored
 * stamp differs from the resource file's. addFiles then walks a folder tree and registers each
 * script by its VMB when one exists. getVMT finds a step's machine file, compiling scripting steps
 * on first use and caching them in vmtFiles, and UpdateProcScalars pushes a step's scalars into
 * that file.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Resources;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Vmb.ToolFactory;
#endregion

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	partial class ScriptLinkerBase
	{
		protected void loadResources(string resourceFileName, string destPath)
		{
			// The reader is closed in the finally block whether extraction and building succeed or
			// throw.
			ResourceReader rr = new ResourceReader(resourceFileName);
			try
			{

			IDictionaryEnumerator rrEnum = rr.GetEnumerator();
			DateTime dateStamp = new DateTime();

			while (rrEnum.MoveNext())
			{
				// Each string value that parses as a long overwrites the stamp, so the last one
				// enumerated wins; "12345" gives 12345 ticks, and with no such string the stamp
				// stays at zero ticks.
				if (rrEnum.Value is string)
				{
					long timeLong;
					if (long.TryParse(rrEnum.Value.ToString(), out timeLong))
						dateStamp = new DateTime(timeLong);
				}
			}
			
			bool needUpdate = true;

			string fStamp = Path.Combine(destPath, "ISE.ver");

			// A new folder is always filled; an existing one is skipped only when its ISE.ver
			// holds the same tick count.
			if (!Directory.Exists(destPath))
				Directory.CreateDirectory(destPath);
			else if (File.Exists(fStamp))
			{
				using (BinaryReader binReader = new BinaryReader(new FileStream(fStamp, FileMode.Open)))
				{
					DateTime disck = new DateTime(binReader.ReadInt64());
					if (disck == dateStamp)
						needUpdate = false;
				}
			}

			if (needUpdate)
			{
				DirectoryInfo di = new DirectoryInfo(destPath);

				// Old ISI and VMB files are deleted so that none from an earlier resource set
				// survive beside the new ones.
				foreach (FileInfo fi in di.EnumerateFiles("*.ISI"))
					fi.Delete();

				foreach (FileInfo fi in di.EnumerateFiles("*.VMB"))
					fi.Delete();

				// The first pass left the enumerator at its end, so it is rewound for the
				// extraction pass.
				rrEnum.Reset();

				while (rrEnum.MoveNext())
				{
					// Only byte-array resources are files; each key becomes a file name in
					// destPath, and any existing file of that name is overwritten.
					if (rrEnum.Value.GetType() == typeof(byte[]))
					{
						string fName = Path.Combine(destPath, rrEnum.Key.ToString());
						using (BinaryWriter binWriter = new BinaryWriter(new FileStream(fName, FileMode.Create)))
						{
							binWriter.Write((byte[])rrEnum.Value);
						}
					}
				}
				IslCodeTool ict = new IslCodeTool(destPath);
				ict.BuildVMBFiles(instrType, false);

				// The stamp is written only after the files are extracted and built, so if either
				// fails, the next call still sees a differing stamp and repeats the update.
				using (BinaryWriter binWriter = new BinaryWriter(new FileStream(fStamp, FileMode.OpenOrCreate)))
				{
					binWriter.Write(dateStamp.Ticks);
				}
			}
			}
			finally
			{
				rr.Close();
			}
		}

		protected override void addFiles(DirectoryInfo di)
		{
			if (di.Name.StartsWith("."))
				return;

			string spec = String.Format("*{0}", ".isi");
			FileInfo[] fiI = di.GetFiles(spec);
			foreach (FileInfo fi in fiI)
			{
				// A VMB with the same base name is preferred; the ISI binary is used only when no
				// such VMB exists.
				string vfName = Path.ChangeExtension(fi.FullName, ".vmb");
				if (File.Exists(vfName))
					addVmtFile(vfName);
				else
					addIsiBinFile(fi.FullName);
			}

			DirectoryInfo[] dir = di.GetDirectories();
			foreach (DirectoryInfo nextDI in dir)
				addFiles(nextDI);
		}
		private void addIsiBinFile(string fileName)
		{
			// The record list goes to the linker but not into vmtFiles, so getVMT never returns
			// it.
			ISEBinFile ibf = new ISEBinFile(fileName);
			IslRecordList irl = new IslRecordList(ibf);
			Add(irl);

		}
		private void addVmtFile(string fileName)
		{
			Remove(fileName);

			IVMTFile vf = new VMTFile(fileName);
			// The file joins vmtFiles even when its record is not an IslRecordList; only the Add
			// to the linker is skipped then.
			vmtFiles.Add(vf);
			IslRecordList irl = vf.IslRec as IslRecordList;
			if (irl != null)
			{
				irl.FileName = fileName;
				Add(irl);
			}
		}

		protected IVMTFile getVMT(Procedure proc)
		{
			if (proc.ProcedureType == ProcedureType.Scripting)
			{
				// The path scalar is both the cache key and the file to compile; the contents
				// scalar receives either the error text or the source.
				Scalar scPath = proc.ScalarPool[TartScalarIds.ISEScriptPath];
				Scalar scContent = proc.ScalarPool[TartScalarIds.ISEScriptContents];

				string fileString = scPath.GetString();

				// Check if we are linking single script multiple time, if yes don't compile again and send found vtm
				foreach (IVMTFile vf in vmtFiles)
				{
					if (vf.FileName == fileString)
						return vf;
				}
				
				if (proc.RampType == (int)ScriptProcRampEnum.ISL)
				{
					ISLFile isi = new FileOpList(fileString);
					if (isi.FileError != 0)
					{
						string errString = OpFactory.Instance.CodeErrStr(isi.FileError);
						throw new ProcFactoryException(ProcFacExceptionType.FileContainsErrors, errString, fileString);
					}

					// Compile errors are joined one per line, stored in the contents scalar and
					// thrown as a VmtError.
					if (isi.HasErrors)
					{
						StringBuilder sb = new StringBuilder();
						foreach (string s in isi.ErrorStrings())
							sb.AppendLine(s);

						scContent.SetValue(sb.ToString());
						throw new ProcFactoryException(ProcFacExceptionType.VmtError, sb.ToString(), fileString);
					}
					
					scContent.SetValue(isi.Source);
					
					isi.SaveBinary();			

					string isiFile = Path.ChangeExtension(fileString, "ISI");
					ISEBinFile isiBin = new ISEBinFile(isiFile);
					IslRecordList irlNode = new IslRecordList(isiBin);

					List<string> progNames = irlNode.GetProgNames();
					// The script must define exactly one program; zero or several throw.
					if (progNames.Count != 1)
						throw new ProcFactoryException(ProcFacExceptionType.VmtFactory);

					VMTFile newScript = new VMTFile(irlNode);
					
					// Scripts from different files may not share a tool name; linking the same
					// file again is allowed.
					foreach (IVMTFile vf in vmtFiles)
					{
						if (vf.ToolName == newScript.ToolName
							&& vf.FileName != newScript.FileName
							)
						{
							string msg = Resources.AresG2ScriptLinker2_getVMT_Duplicate_scriptnode_name_ + newScript.ToolName;
							throw new ProcFactoryException(ProcFacExceptionType.VmtFactory, msg, fileString);
						}
					}

					newScript.ProcType = ProcedureType.Scripting;
					newScript.SetTestSubMode(ScriptProcRampEnum.ISL);
					newScript.Save();

					// Reloads the saved VMB from disk, appends it to vmtFiles and adds its record
					// list to the linker.
					addVmtFile(newScript.FileName);

					// The list holds a record loaded anew from disk, so that record carries the
					// temporary flag too.
					newScript.IslRec.TempRecord = true;
					vmtFiles[vmtFiles.Count - 1].IslRec.TempRecord = true;
					return newScript;
				}
				else if (proc.RampType == (int)ScriptProcRampEnum.CSharp)
					throw new ProcFactoryException(ProcFacExceptionType.UnsupportedFormat, Resources.AresG2ScriptLinker2_getVMT_Unsupported_format, fileString);
				else
					throw new ProcFactoryException(ProcFacExceptionType.UnsupportedFormat, Resources.AresG2ScriptLinker2_getVMT_Unsupported_format, fileString);
			}
			else if (proc.ProcedureType != ProcedureType.TemperatureRamp
				&& proc.ProcedureType != ProcedureType.Unknown)
			{	// Search for VMT matching the this procedure TypeTestSubModeInstrType
				// Returns the first file matching procedure type, sub-mode and instrument type;
				// TemperatureRamp and Unknown steps, or steps with no match, get null.
				foreach (IVMTFile vf in vmtFiles)
				{
					if (vf.ProcType == proc.ProcedureType
						&& vf.TestSubMode == proc.RampType
						&& vf.InstrType == proc.InstrumentType
						)
					{
						return vf;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the step's main scalars into its machine file's and saves them; steps with no
		/// matching file are left alone.
		/// </summary>
		public void UpdateProcScalars(Procedure p)
		{
			// For a scripting step this may compile and save the script first, and it throws on
			// script errors.
			IVMTFile vmtForProcedure = getVMT(p);
			if (vmtForProcedure != null)
			{
				vmtForProcedure.ProcScalars.CopyFrom(p.ScalarPool.MainBucket);
				vmtForProcedure.Save();
			}
		}
	}
}
