/*
 * Converts Ares G2 procedure files into G3 procedure files. Each concrete subclass picks the
 * source files and builds a matching list of destination paths, then hands both lists to
 * ConvertFiles. ConvertFiles loads each file and accepts only documents whose procedure reports
 * the AresG2 instrument type. When the UseXmlConversion app setting is on, it runs the XML-driven
 * converter first; the custom ProcedureConverter always runs next. The result is saved with a _G3
 * suffix. When verify is requested, each saved file is compared with its G2 original and with a
 * MASTER_ reference file in MasterG3Path, and gaps found against the master are written back into
 * a modified copy of the XML conversion rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Xml;
using CalroVex.Utils.AresG2ToG3ProcedureStepConverter;
using AresG2ToG3ProcedureConverter.XmlObjects;
using AresG2G3ProcedureDiff;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using System.Configuration;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex
{
	namespace Utils
	{
		namespace AresG2ProcToG3
		{

			public abstract class BaseAresG2ProcToG3Converter : IAresG2ProcToG3Converter
			{
				/// <summary>
				/// Message formats and default paths shared by the converters. The %PROGRAMDATA%
				/// paths are only usable after Environment.ExpandEnvironmentVariables, which each
				/// subclass applies before combining them with file names.
				/// </summary>
				protected class Strings
				{
					public const string DefaultG2ProcedurePath = "%PROGRAMDATA%/CalroVex/TRIOS/ARESG2/Procedures";

					public const string DefaultG3ProcedurePath = "%PROGRAMDATA%/CalroVex/TRIOS/Ares-G3/Procedures";

					public const string ProcedureFileExtenstion = ".tprc";

					public const string MasterPoceduresFolder = "MasterAresG3Procedures";

					public const string InvalidG2ProcedureFileMessage = "Procedure file {0} is not a valid AresG2 procedure file and will not be converted";

					public const string G2ProcedureDoesNotExist = "Procedure file {0} does not contain a procedure and will not be converted";

					public const string ConvertingG3ProcedureFile = "Converting G2 procedure file {0} to G3.....";

					public const string FileConversionSuccessful = "File conversion successful";

					public const string WritingG3ProcedureFile = "Writing new G3 procedure file {0}";

					public const string FileConvertedSuccessful = "File converted successfully";

					public const string XmlConversionSkipped = "Xml conversion skipped";

					public const string ProcedureFileNotFound = "{0} not found. Skipping.";

					public const string ConversionsComplete = "All file conversions completed";

					public const string LoadingProcedureFile = "Loading procedure file {0}...";

					public const string NoMasterFileFound = "Master file for {0} cannot be found";

					public const string ConversionsXMLFilename = "Conversions.xml";

					public const string ConversionsFolderName = "Conversions";

					public const string MasterFilePrefix = "MASTER_";

					public const string MasterAresG3ProceduresFolderName = "MasterAresG3Procedures";

					public const string RunningXMLBasedConverter = "Running XML based converter";

					public const string RunningCustomProcedureConverter = "Running custom procedure converter";

					public const string ConversionFailed = "File conversion failed";

					public const string FileConversionFinished = "Conversion of file {0} finished";

					public const string UseXmlConversion = "UseXmlConversion";

					public const string LogCreationDate = "Log created on {0}";

					public const string G3ProcedureDiffError = "Error comparing master G3 file {0} to converted G3 {1}: {2}";

					public const string FileSuffixG3 = "_G3";
				}

				/// <summary>
				/// Folder searched during verification for reference files named MASTER_ plus the
				/// converted file name. It is read only when verify is true, so it must be set
				/// before Convert is called with verification.
				/// </summary>
				public string MasterG3Path { get; set; }

				/// <summary>
				/// Set from configuration at the start of every ConvertFiles call and read again
				/// during verification, so the comparison and rule update follow the same setting
				/// as the run that produced the files.
				/// </summary>
				private bool _useXmlConversion = false;

				/// <summary>
				/// Subclasses decide whether source and dest mean a file, a folder or nothing at
				/// all, and must finish by calling ConvertFiles with index-matched lists.
				/// </summary>
				public abstract void Convert(string source, string dest, bool verify = false);

				/// <summary>
				/// destFiles[pos] is the target for files[pos], so both lists must have the same
				/// length and order. pos advances for every entry, including missing or rejected
				/// files, to keep that pairing intact.
				/// </summary>
				protected void ConvertFiles(List<FileInfo> files, List<string> destFiles, bool verify)
				{
					LoadScalars();
					// A missing key gives a null string, which Convert.ToBoolean turns into false,
					// so XML conversion stays off unless the setting is present. Text other than a
					// boolean word throws and stops the whole run.
					_useXmlConversion = System.Convert.ToBoolean(ConfigurationManager.AppSettings[Strings.UseXmlConversion]);

					ConverterLog.LogHeader(string.Format(Strings.LogCreationDate, DateTime.Now, CultureInfo.InvariantCulture));

					int pos = 0;
					List<(string origFile, string convertedFile)> origAndConvertedFileNames = new List<(string origFile, string convertedFile)>();
					// Declared outside the loop, so after the loop it holds the last XML converter
					// that was built successfully, or null. That single instance is what
					// verification updates and serializes.
					XmlBasedProcedureConverter xmlConverter = null;
					foreach (FileInfo fi in files)
					{
						if (File.Exists(fi.FullName))
						{
							ConverterLog.LogHeader(string.Format(Strings.ConvertingG3ProcedureFile, fi.FullName, CultureInfo.InvariantCulture));

							ProcedureDocBase proc = LoadProcedure(fi);

							// The checks run in order: a document with no procedure is rejected
							// first, then one whose instrument type is not AresG2. Only AresG2
							// procedures reach the converters.
							if (proc.Procedure == null)
							{
								ConverterLog.LogError(string.Format(Strings.G2ProcedureDoesNotExist, fi.FullName, CultureInfo.InvariantCulture));
							}
							else if (proc.Procedure.InstrumentType != InstrumentType.AresG2)
							{
								ConverterLog.LogError(string.Format(Strings.InvalidG2ProcedureFileMessage, fi.FullName, CultureInfo.InvariantCulture));
							}
							else
							{
								// Both converters receive the same proc object. The XML pass's
								// result is not checked, so a skipped or failed XML pass never
								// stops the custom converter from running.
								if (_useXmlConversion)
								{
									ConverterLog.LogHeader(Strings.RunningXMLBasedConverter);
									// The rules file is Conversions/Conversions.xml next to the
									// running assembly. Only FileNotFoundException from the
									// constructor is caught here; any other exception from it
									// leaves ConvertFiles.
									string xmlConversionsPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Strings.ConversionsFolderName, Strings.ConversionsXMLFilename);
									try
									{
										xmlConverter = new XmlBasedProcedureConverter(xmlConversionsPath);
										RunConverter(xmlConverter, proc);
									}
									catch (FileNotFoundException ex)
									{
										ConverterLog.LogError(ex.Message);
									}
								}

								ConverterLog.LogHeader(Strings.RunningCustomProcedureConverter);
								IProcedureConverter converter = new ProcedureConverter();

								// Only a true result from the custom converter leads to a save. A
								// save that returns false logs nothing more, and that file is left
								// out of verification.
								if (RunConverter(converter, proc))
								{
									// The saved name gets the _G3 suffix, for example
									// Dest/Flow.tprc becomes Dest/Flow_G3.tprc, the name the pair
									// recorded once it is saved gives verification.
									proc.FileName = ToG3Filename(destFiles[pos]);
									ConverterLog.LogDebug(string.Format(Strings.WritingG3ProcedureFile, proc.FileName, CultureInfo.InvariantCulture));

									if (proc.Save(null))
									{
										ConverterLog.LogInfo(Strings.FileConvertedSuccessful + " - " + proc.FileName);
										origAndConvertedFileNames.Add((fi.FullName, proc.FileName));
									}
								}
								else
								{
									ConverterLog.LogError("Conversion FAILED: " + fi.FullName);
								}

								ConverterLog.LogHeader(string.Format(Strings.FileConversionFinished, fi.FullName, CultureInfo.InvariantCulture));
							}
							ConverterLog.Log(null);
						}
						else
						{
							ConverterLog.LogError(string.Format(Strings.ProcedureFileNotFound, fi.FullName, CultureInfo.InvariantCulture));

						}
						pos++;

					}
					ConverterLog.LogHeader(Strings.ConversionsComplete);
					ConverterLog.Log(null);

					// Verification uses only the pairs that were saved successfully. If no file
					// ran the XML path, xmlConverter is null here.
					if (verify)
					{
						VerifyAndCheckConvertedFiles(xmlConverter, origAndConvertedFileNames);
					}
				}

		/// <summary>
		/// A null converter yields false through the ?? operator, and any exception is swallowed
		/// and reported as a failed conversion. A false result from the XML converter is logged
		/// only as a warning that it was skipped, while a false result from any other converter is
		/// logged as an error.
		/// </summary>
		private bool RunConverter(IProcedureConverter converter, ProcedureDocBase procDoc)
				{
					bool converted = false;
					try
					{
						converted = converter?.Convert(procDoc) ?? false;

						if (!converted)
						{
							if (converter is XmlBasedProcedureConverter)
							{
								ConverterLog.LogWarning(Strings.XmlConversionSkipped);
							}
							else
							{
								ConverterLog.LogError(Strings.ConversionFailed);
							}
						}
					}
					catch (Exception)
					{
						ConverterLog.LogError(Strings.ConversionFailed);
					}
					return converted;
				}

				/// <summary>
				/// For each saved pair, reloads both files from disk and checks the G2 scalars
				/// against the converted G3 scalars. It then looks up the matching master G3 file
				/// and compares the converted file with it. One AresProcedureDiff instance is
				/// reused for every comparison, and when a master comparison finds differences it
				/// supplies the scalars used to update the XML rules.
				/// </summary>
				private void VerifyAndCheckConvertedFiles(IProcedureConverter converter, List<(string origFile, string convertedFile)> temp)
				{
					List<string> masterG3Files = new List<string>();

					AresProcedureDiff diff = new AresProcedureDiff();

					// For Unknown guid subsitution
					XmlBasedProcedureConverter xmlConverter = null;

					// This stays null unless XML conversion is enabled and the converter passed in
					// is XML-based. In that case the rule update and the final serialization are
					// both skipped.
					if (_useXmlConversion && converter is XmlBasedProcedureConverter)
					{
						xmlConverter = converter as XmlBasedProcedureConverter;
					}

					foreach (var fileInfo in temp)
					{
						string g2FileName = fileInfo.origFile;
						string g3ConvertedFileName = fileInfo.convertedFile;

						FileInfo g2File = new FileInfo(g2FileName);
						FileInfo g3ConvertedFile = new FileInfo(g3ConvertedFileName);

						ProcedureDocBase proc_g2File = LoadProcedure(g2File);
						ProcedureDocBase proc_g3ConvertedFile = LoadProcedure(g3ConvertedFile);

						// The procedure and ramp type of the converted file's first step label the
						// procedure-level checks. This diff sits outside the try below, so an
						// exception here ends verification for all remaining files.
						var (procType, rampType) = GetProcAndRampType(proc_g3ConvertedFile.Procedure.GetStep(0));
						DiffG2G3Procedures(diff, g2File, g3ConvertedFile, proc_g2File, proc_g3ConvertedFile, procType, rampType);


						// For example, a converted file D:\Out\Flow_G3.tprc is matched with
						// MasterG3Path\MASTER_Flow_G3.tprc.
						string masterG3Filename = Strings.MasterFilePrefix + Path.GetFileName(g3ConvertedFileName);
						string masterG3File = Path.Combine(MasterG3Path, masterG3Filename);
						if (File.Exists(masterG3File))
						{
							FileInfo masterG3Fi = null;
							FileInfo g3ConvertedFi = null;
							// Errors while comparing against the master are caught for each file,
							// so one unreadable master only logs an error and the loop continues.
							try
							{
								g3ConvertedFi = new FileInfo(g3ConvertedFileName);
								masterG3Fi = new FileInfo(masterG3File);

								ProcedureDocBase proc_g3Converted = LoadProcedure(g3ConvertedFi);
								ProcedureDocBase proc_MasterG3File = LoadProcedure(masterG3Fi);

								var (procType1, rampType1) = GetProcAndRampType(proc_MasterG3File.Procedure.GetStep(0));
								bool foundDiff = DiffG3Procedures(diff, g3ConvertedFi, masterG3Fi, proc_g3Converted, proc_MasterG3File, procType1, rampType1);

								if (foundDiff && _useXmlConversion)
								{
									// The procedure type of the converted file selects which
									// conversion entry in the rules gets updated.
									HandleConvertedG3ToKnownG3Results(proc_g3ConvertedFile.Procedure.ProcedureType, xmlConverter, diff);
								}
							}
							catch (Exception e)
							{
								ConverterLog.LogError(string.Format(Strings.G3ProcedureDiffError, masterG3Fi?.FullName, g3ConvertedFi?.FullName, e.ToString()));
							}
						}
						else
						{
							ConverterLog.LogError(string.Format(Strings.NoMasterFileFound, Path.GetFileName(g3ConvertedFileName), CultureInfo.InvariantCulture));
						}
					}

					if (_useXmlConversion && xmlConverter != null)
					{
						// The output keeps the folder of the rules file and appends _modified to
						// its base name with no extension. For example,
						// Conversions/Conversions.xml is written to
						// Conversions/Conversions_modified.
						string xmlConvFileName = Path.GetFileNameWithoutExtension(xmlConverter.XmlPath) + "_modified";

						XmlUtils.Serialize(Path.Combine(Path.GetDirectoryName(xmlConverter.XmlPath), xmlConvFileName), xmlConverter.ProcedureConversions);
					}
				}

				/// <summary>
				/// Procedure-level checks use step index -1 and step checks use the step's own
				/// index. Steps are walked by the G3 step count, and each step is labelled with its
				/// own procedure and ramp type. The return value is the equality result of the last
				/// step, or false when there are no steps; the procedure-level results do not
				/// affect it.
				/// </summary>
				private bool DiffG2G3Procedures(AresProcedureDiff diff, FileInfo g2Fi, FileInfo g3Fi, ProcedureDocBase g2, ProcedureDocBase g3, string procType, string rampType)
				{

					bool foundDiff = false;
					// Diff Procedure level
					diff.PerformG3toG2ScalarExistenceCheck(-1, g2Fi.FullName, g3Fi.FullName, g2.Procedure.ScalarPool.MainBucket, g3.Procedure.ScalarPool.MainBucket, procType, rampType);
					diff.PerformG2toG3ScalarEqualityCheck(-1, g2Fi.FullName, g3Fi.FullName, g2.Procedure.ScalarPool.MainBucket, g3.Procedure.ScalarPool.MainBucket, procType, rampType);

					// A step-count mismatch only logs a warning; the comparison still goes ahead.
					if (g3.Procedure.StepCount != g2.Procedure.StepCount)
					{
						if (g3.Procedure.StepCount > g2.Procedure.StepCount)
						{
							ConverterLog.LogWarning("Procedure in G3 converted has more steps than G2 procedure");
						}
						else
						{
							ConverterLog.LogWarning("Procedure in G2 has more steps than G3 converted procedure");
						}
					}

					for (var i = 0; i < g3.Procedure.StepCount; i++)
					{
						var g2Proc = g2.Procedure.GetStep(i);
						var g3Proc = g3.Procedure.GetStep(i);
						var (procType1, rampType1) = GetProcAndRampType(g3Proc);
						diff.PerformG3toG2ScalarExistenceCheck(i, g2Fi.FullName, g3Fi.FullName, g2Proc.ScalarPool.MainBucket, g3Proc.ScalarPool.MainBucket, procType1, rampType1);
						foundDiff = diff.PerformG2toG3ScalarEqualityCheck(i, g2Fi.FullName, g3Fi.FullName, g2Proc.ScalarPool.MainBucket, g3Proc.ScalarPool.MainBucket, procType1, rampType1);
					}
					return foundDiff;
				}

				/// <summary>
				/// Walks the master's steps and skips indexes past the end of the converted
				/// procedure, so extra master steps are never compared. The type labels from the
				/// master's first step are reused for every step. The result is that of the last
				/// compared step, or of the procedure-level check when no step was compared.
				/// </summary>
				private bool DiffG3Procedures(AresProcedureDiff diff, FileInfo g3ConvertedFi, FileInfo g3MasterFi, ProcedureDocBase g3Converted, ProcedureDocBase g3Master, string procType, string rampType)
				{
					bool foundDiff = false;
					foundDiff = diff.PerformConvertedG3toKnownG3Check(-1, g3ConvertedFi.FullName, g3MasterFi.FullName, g3Converted.Procedure.ScalarPool.MainBucket, g3Master.Procedure.ScalarPool.MainBucket, procType, rampType);

					if (g3Master.Procedure.StepCount != g3Converted.Procedure.StepCount)
					{
						if (g3Master.Procedure.StepCount != g3Converted.Procedure.StepCount)
						{
							if (g3Master.Procedure.StepCount > g3Converted.Procedure.StepCount)
							{
								ConverterLog.LogWarning("Procedure in G3 master has more steps than G3 converted procedure");
							}
							else
							{
								ConverterLog.LogWarning("Procedure in G3 converted has more steps than G3 master procedure");
							}
						}
					}

					for (var i = 0; i < g3Master.Procedure.StepCount; i++)
					{
						if (i >= g3Converted.Procedure.StepCount)
						{
							continue;
						}
						var g3ConvertedProc = g3Converted.Procedure.GetStep(i);
						var g3MasterProc = g3Master.Procedure.GetStep(i);
						foundDiff = diff.PerformConvertedG3toKnownG3Check(i, g3ConvertedFi.FullName, g3MasterFi.FullName, g3ConvertedProc.ScalarPool.MainBucket, g3MasterProc.ScalarPool.MainBucket, procType, rampType);
					}
					return foundDiff;
				}

		/// <summary>
		/// Makes two passes over the scalars the master has and the converted file lacks. The first
		/// pass appends an Add operation to the conversion entry whose ProcedureType string
		/// matches, using the definition's Name and storage type; when no entry matches, nothing is
		/// added. The second pass sets the value on existing operations whose Id uses the qualified
		/// Type.Name form that GuidUtil parses.
		/// </summary>
		private void HandleConvertedG3ToKnownG3Results(ProcedureType procedureType, XmlBasedProcedureConverter xmlConverter, AresProcedureDiff diff)
				{


					// Known has a scalar that is missing in the converted - Add new operation 
					foreach (var knownScalar in diff.KnownG3GuidsMissing)
					{
						var scalarDef = ScalarManager2.Instance.GetScalarDefinition(knownScalar.Key);

						if (scalarDef != null)
						{
							ScalarOperation newOper = new ScalarOperation() { Mode = ScalarOperationMode.Add.ToString(), DataType = scalarDef.StorageType.ToString(), Id = scalarDef.Name, Value = knownScalar.Value.ToString() };
							var procConummersion = xmlConverter.ProcedureConversions.Conversions.FirstOrDefault(x => x.ProcedureType == procedureType.ToString());
							if (procConummersion != null)
							{
								procConummersion.Operations.Add(newOper);
							}
						}
					}

					foreach (var knownScalar in diff.KnownG3GuidsMissing)
					{
						var know = ScalarManager2.Instance.GetScalarDefinition(knownScalar.Key);

						if (know != null)
						{
							var tx = xmlConverter.ProcedureConversions.Conversions.FirstOrDefault(x => x.ProcedureType == procedureType.ToString());

							FieldInfo field = null;

							// The name is qualified with RheologyScalarIds when that type has a
							// public static field of the same name, and with ScalarIds otherwise.
							// For example, a scalar named Stress found on RheologyScalarIds
							// becomes RheologyScalarIds.Stress.
							field = typeof(RheologyScalarIds).GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == know.Name);

							string scalarName = field  != null ? nameof(RheologyScalarIds) + "." + know.Name : nameof(ScalarIds) + "." + know.Name;

							var kc = tx?.Operations.FirstOrDefault(x => x.Id == scalarName);

							if (kc != null)
							{
								kc.Value = knownScalar.Value.ToString();
							}
						}
					}
				}

				/// <summary>
				/// Loads a document from disk with IsInstrumentRequired set to false. The
				/// serialization log is created locally and is not returned, so the caller sees
				/// only the loaded document.
				/// </summary>
				private ProcedureDocBase LoadProcedure(FileInfo fi)
				{
					IFastSerializationLog log = new FastSerializationLog();
					ProcedureDocBase procDoc = new ProcedureDocBase();
					procDoc.FileName = fi.FullName;
					procDoc.IsInstrumentRequired = false;
					procDoc.Load(log);
					return procDoc;
				}

				/// <summary>
				/// Runs at the start of every ConvertFiles call, before any procedure file is read.
				/// </summary>
				private static void LoadScalars()
				{
					RheologyDefinitions.Instance.EnsureLoaded();
					TartInstrDefinitions.Instance.EnsureLoaded();
				}

				private void WriteTestConversions()
				{
					ProcedureConversions testConversions = new ProcedureConversions();

					for (var i = 0; i < 2; i++)
					{
						ProcedureConversion conversion = new ProcedureConversion();

						ScalarOperation scalType = new ScalarOperation() { Mode = "Add", Id = "RheologyScalarIds.InstrumentType", DataType = "float", Value = "1052" };
						conversion.Operations.Add(scalType);
						conversion.Operations.Add(scalType);
						testConversions.Conversions.Add(conversion);
					}

					XmlUtils.Serialize(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ConversionTest.xml"), testConversions);
				}

				protected virtual void FileVerficationCompleted()
				{
				}

				/// <summary>
				/// The procedure's integer RampType is read as a name from the enum that belongs to
				/// the procedure type. Enum.GetName returns null when the value is not defined in
				/// that enum, so rampType can be null. Procedure types outside the five listed give
				/// "Unknown". procType is always the enum name of the procedure type.
				/// </summary>
				private (string procType, string rampType) GetProcAndRampType(IProcedure proc)
				{
					var rampType = proc.RampType;
					(string procType, string rampType) procAndRamp = default;

					switch (proc.ProcedureType)
					{
						case ProcedureType.Oscillation:
							procAndRamp.rampType = Enum.GetName(typeof(OscillationRampType), rampType);
							break;
						case ProcedureType.Conditioning:
							procAndRamp.rampType = Enum.GetName(typeof(ConditioningCntrlType), rampType);
							break;
						case ProcedureType.Temperature:
							procAndRamp.rampType = Enum.GetName(typeof(StepRampType), rampType);
							break;
						case ProcedureType.Flow:
							procAndRamp.rampType = Enum.GetName(typeof(FlowRampType), rampType);
							break;
						case ProcedureType.Other:
							procAndRamp.rampType = Enum.GetName(typeof(OtherRampType), rampType);
							break;
						default:
							procAndRamp.rampType = "Unknown";
							break;
					}
					procAndRamp.procType = proc.ProcedureType.ToString();

					return procAndRamp;
				}

				/// <summary>
				/// Inserts _G3 before the extension and keeps the folder. A bare name such as Flow
				/// becomes Flow_G3, because the empty directory part adds nothing to the path.
				/// </summary>
				private String ToG3Filename(String filename)
				{
					string basename = Path.GetFileNameWithoutExtension(filename);
					String extesion = Path.GetExtension(filename);
					return Path.Combine(Path.GetDirectoryName(filename), basename + Strings.FileSuffixG3 + extesion);
				}
			}

			/*	Default G2ToG3 just need to pick up files from default TRIOS folders 
				and save the converted files into default TRIOS folders*/
			public class DefaultAresG2ProcToG3Converter : BaseAresG2ProcToG3Converter
			{
				/// <summary>
				/// Ignores both source and dest. It takes every .tprc file in the default G2 folder
				/// and targets the same file name in the default G3 folder, where ConvertFiles then
				/// adds the _G3 suffix.
				/// </summary>
				public override void Convert(string source, string dest, bool verify = false)
				{
					List<FileInfo> g2Files = FindAllG2FilesToConvert();
					List<string> destFiles = new List<string>();
					string g3Dest = Environment.ExpandEnvironmentVariables(Strings.DefaultG3ProcedurePath);

					foreach (FileInfo fi in g2Files)
					{
						destFiles.Add(Path.Combine(g3Dest, Path.GetFileName(fi.FullName)));
					}
					ConvertFiles(g2Files, destFiles, verify);
				}

				private List<FileInfo> FindAllG2FilesToConvert()
				{
					DirectoryInfo g2Folder = new DirectoryInfo(@Environment.ExpandEnvironmentVariables(Strings.DefaultG2ProcedurePath));
					// Lists only the top level of the folder. The extension test uses string
					// equality, so it is case-sensitive and skips names such as FLOW.TPRC.
					return g2Folder.GetFiles().Where(x => x.Extension == Strings.ProcedureFileExtenstion).ToList();
				}
			}

			/* FileBasedAresG2ProcToG3Converter just corverts the source file and places it
			 * in the specified destination*/
			public class FileBasedAresG2ProcToG3Converter : BaseAresG2ProcToG3Converter
			{
				/// <summary>
				/// dest is treated as a folder. When dest is empty, or equals the source path, the
				/// output goes to the default G3 folder under the source file's name.
				/// </summary>
				public override void Convert(string source, string dest, bool verify)
				{
					FileInfo g2Fi = new FileInfo(source);
					List<FileInfo> g2Files = new List<FileInfo>() { g2Fi };
					List<string> destFiles = new List<string>();
					string g3Dest = null;
					if (string.IsNullOrEmpty(dest))
					{
						g3Dest = Environment.ExpandEnvironmentVariables(Strings.DefaultG3ProcedurePath); ;
					}

					foreach (FileInfo fi in g2Files)
					{
						string g3FileName = dest;
						// For example, converting C:\G2\Flow.tprc with dest D:\Out targets
						// D:\Out\Flow.tprc, which is saved as D:\Out\Flow_G3.tprc.
						if (source == g3FileName || string.IsNullOrEmpty(g3FileName))
						{
							g3FileName = Path.Combine(g3Dest, Path.GetFileName(fi.FullName));
						}
						else
						{
							g3FileName = Path.Combine(dest, Path.GetFileName(fi.FullName));
						}
						destFiles.Add(g3FileName);
					}
					ConvertFiles(g2Files, destFiles, verify);
				}
			}

			/* FolderBasedAresG2ProcToG3Converter converts all g2 procedure files inside the given
			 * folder and places the converted g3 files inside the destination folder*/
			public class FolderBasedAresG2ProcToG3Converter : BaseAresG2ProcToG3Converter
			{
				/// <summary>
				/// An empty dest sends every output to the default G3 folder; otherwise each file
				/// keeps its name inside dest. An empty or missing source folder produces no files,
				/// and ConvertFiles then only writes its header and completion log lines.
				/// </summary>
				public override void Convert(string source, string dest, bool verify)
				{

					List<FileInfo> g2Files = FindAllG2FilesToConvert(source);
					string g3Dest = null;
					if (string.IsNullOrEmpty(dest))
					{
						g3Dest = Environment.ExpandEnvironmentVariables(Strings.DefaultG3ProcedurePath); ;
					}

					List<string> destFiles = new List<string>();
					ConverterLog.LogInfo(string.Format("Converting {0} files ", g2Files.Count));
					foreach (FileInfo fi in g2Files)
					{
						string g3FileName = null;
						if (string.IsNullOrEmpty(g3Dest))
						{
							g3FileName = Path.Combine(dest, Path.GetFileName(fi.FullName));
						}
						else
						{
							g3FileName = Path.Combine(g3Dest, Path.GetFileName(fi.FullName));
						}
						destFiles.Add(g3FileName);
					}
					ConvertFiles(g2Files, destFiles, verify);
				}

				private List<FileInfo> FindAllG2FilesToConvert(string sourceFolder)
				{
					List<FileInfo> g2FilesToConvert = new List<FileInfo>();
					// A blank folder name returns an empty list without logging anything. A folder
					// that does not exist is logged with the not-found message.
					if (!string.IsNullOrEmpty(sourceFolder) && !string.IsNullOrWhiteSpace(sourceFolder))
					{
						DirectoryInfo g2Folder = new DirectoryInfo(sourceFolder);
						if (!g2Folder.Exists)
							ConverterLog.LogError(string.Format(Strings.ProcedureFileNotFound, g2Folder.FullName, CultureInfo.InvariantCulture));
						else
							g2FilesToConvert.AddRange(g2Folder.GetFiles().Where(x => x.Extension == Strings.ProcedureFileExtenstion).ToList());
					}
					return g2FilesToConvert;
				}
			}

		}

	}
}
