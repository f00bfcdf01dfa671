using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.ThermalResources.Properties;
using MessageCode = CalroVex.ThermalResources.NotificationNumber;

namespace CalroVex.ThermalGeneral
{
	/// <summary>
	/// An accessor is an object that provides indirect access to a method via
	/// some defined translation rules. In the case of the instAccessor class,
	/// it provides access to the Exporter object (a proxy for the Instrument
	/// object) in the form that the client is expecting.
	/// </summary>
	public partial class iiAccessor : IDisposable
	{
		#region preserving SampleInfo
		/// <summary>
		/// Rewrites a procedure XML so it carries the accessor's current sample info instead of its
		/// own. The sample layout and, for calibration or reversing heat capacity tests, the sample
		/// name are taken over from the incoming XML first. Returns the XML unchanged when there is
		/// no current procedure.
		/// </summary>
		private static string PreserveCurrentSampleInfoInXmlString(iiAccessor accessor, string xmlProcedure)
		{
			if (accessor.CurrentProcedure != null)
			{
				//deserialize to procedure object
				object process = DeserializeXmlStringToObject(accessor.CurrentProcedure.GetType(), xmlProcedure, accessor.Startup.InstType, accessor.IsDataFileAccessor());

				//resume current sampleInfo from cloned procedure and restore to the current procedure
				object sampleInfo = GetObjectField("SampleInfo", process);

				// Only when the incoming sample info has a layout is the layout copied across; the
				// name copy is nested here too, so without a layout the current name is kept.
				object clonedLayout = GetObjectField("Layout", sampleInfo);
				if (clonedLayout != null)
				{
					SetObjectField("Layout", accessor.CurrentSampleInfo, new object[] { clonedLayout });

					//if cloned procedure is a calibration procedure, need to resume the sample name
					object testInfo = GetObjectField("TestInfo", process);
					if (testInfo != null)
					{
						// Both values are read as strings; a missing instrument mode skips the
						// name copy even when the test type alone would qualify.
						string instMode = GetObjectProperty("_InstrumentMode", testInfo) as string;
						string testType = GetObjectProperty("_TestType", testInfo) as string;
						if (instMode != null && (instMode.EndsWith(".InstrumentMode.Calibration") || testType == "DSC.ModulatedTypes.RevHeatCapacity"))
							SetObjectField("Name", accessor.CurrentSampleInfo, new object[] { GetObjectField("Name", sampleInfo) });
					}
				}

				// Replaces the whole sample info, so every other field from the incoming XML is
				// dropped in favour of the current one.
				SetObjectField("SampleInfo", process, new object[] { accessor.CurrentSampleInfo });

				// reserialize the procedure object and return it
				xmlProcedure = SerializeObjectToXmlString(process, accessor.Startup.InstType, accessor.IsDataFileAccessor());

			}

			return xmlProcedure;

		}

		#endregion preserving SampleInfo

		#region static methods
		/// <summary>
		/// Returns an empty string when no assembly is found for the instrument type, or when that
		/// assembly has no ExperimentBase type. Callers treat empty as "nothing to send".
		/// </summary>
		public static string SerializeObjectToXmlString(object objTobeSerialized, string instType, bool isDatafileAccessor)
		{
			Assembly dataFileAssem = TAXmlRpcProxyBase.GetAssembly(instType, isDatafileAccessor);
			if (dataFileAssem == null)
				return string.Empty;

			string xmlTobeSerialized = "";

			Type expBaseType = dataFileAssem.GetType("CalroVex.ThermalGeneral.ExperimentBase");// fully class name include namespace        
			if (expBaseType != null)
				xmlTobeSerialized = TAXmlRpcSerializer.ExpSerialize(objTobeSerialized);

			return xmlTobeSerialized;
		}

		/// <summary>
		/// for ExperimentQueue, type reference "Sequence"/"Procedure"
		/// </summary>
		public static object DeserializeXmlStringToObject(Type type, string xmlTobeDeserialized, string instType, bool isDatafileAccessor)
		{
			object retObject = null;
			// A null type or a blank string returns null. A null string is not guarded and would
			// throw on Trim.
			if (type == null || string.IsNullOrEmpty(xmlTobeDeserialized.Trim()))
				return retObject;

			// Refuses types from an assembly whose name starts with "NG" unless that name also
			// begins with the instrument type, so an object is never built from another
			// instrument's types.
			if (type.Assembly.ToString().StartsWith("NG") == true && type.Assembly.ToString().IndexOf(instType, StringComparison.Ordinal) != 0)
				return retObject;


			Assembly dataFileAssem = TAXmlRpcProxyBase.GetAssembly(instType, isDatafileAccessor);
			if (dataFileAssem != null)
			{
				Type expBaseType = dataFileAssem.GetType("CalroVex.ThermalGeneral.ExperimentBase");// fully class name include namespace        
				if (expBaseType != null)
					try
					{
						retObject = TAXmlRpcSerializer.ExpDeSerialize(type, xmlTobeDeserialized);
					}
					catch (Exception ex)
					{
						// A sequence that fails to parse is rethrown to the caller; any other type
						// is only reported, and null is returned.
						if (type.Name == "Sequence")
							throw;
						MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)MessageCode.DeserializeXmlStringFailed, String.Format(Resources.DeserializeXmlStringFailed, type.Name, ex), ex);
					}
			}
			return retObject;
		}
		#endregion static methods

		/// <summary>
		/// save seglist into instrument
		/// </summary>
		/// <param name="forRunMethodObject"> segment list to save is for the procedure-outfit Modify object instead of the Test object </param>
		public object SaveSegList(object segList, string selSeqGuid, string selProcGuid, bool forRunMethodObject)
		{
			// Offline, the list is returned as is. Online, it is sent only when it has segments,
			// and the result is the list parsed back from the instrument's reply. A null result
			// online falls through to clearing the segments below.
			object ret = null;
			string instCmd = $"Instrument.Sequences.{selSeqGuid}.Procedures.{selProcGuid}.Test.Segments.xml";
			// The run-method target replaces ".Test.Segments.xml" with ".Run.Modify", so the same
			// selection addresses the procedure's Modify object.
			if (forRunMethodObject)
				instCmd = instCmd.Replace(".Test.Segments.xml", ".Run.Modify");

			if (startup.InstOffline)
				ret = segList;
			else if (CollectionGetCount(segList) > 0)
			{
				string strSeglist = SerializeObjectToXmlString(segList, startup.InstType, false);
				if (!string.IsNullOrEmpty(strSeglist))
				{
					string retStr = (string)TAXmlRpcProxyBase.CallRemoteMethod(instCmd, typeof(string), startup,
						new object[] { TACommandType.SET, strSeglist });
					if (retStr != null)
					{
						ret = DeserializeXmlStringToObject(segList.GetType(), retStr, Startup.InstType, IsDataFileAccessor());

						//synchronize Layout
						if (IsInstAccessor() && !forRunMethodObject)
						{
							//Clean and fill up sample layout
							instCmd = instCmd.Replace(".Segments.xml", ".Layout");
							// After the segments are set, the current method's layout is written
							// back to the instrument. This applies only for an instrument accessor
							// and only for the Test object, never for the Modify object.
							TAStringSet layout = GetObjectField("Layout", CurrentMethod) as TAStringSet;
							TAXmlRpcProxyBase.CallRemoteMethod(instCmd, typeof(TAStringSet), startup,
								new object[] { TACommandType.SET, layout });
						}
					}
				}
			}

			// Reached online when the list was empty, could not be serialized or was not accepted.
			// The procedure's segments are cleared then. An empty input list with no reply from
			// Clear still returns the empty list, so callers get non-null for "now empty".
			if (ret == null && !startup.InstOffline)
			{
				instCmd = $"Instrument.Sequences.{selSeqGuid}.Procedures.{selProcGuid}.Test.Segments.Clear";
				ret = TAXmlRpcProxyBase.CallRemoteMethod(instCmd, typeof(string[]), startup, new object[] { });
				if (ret == null && (CollectionGetCount(segList) == 0))
					ret = segList;
			}
			else if (selectedSequenceGuid == "ExperimentQueue")
			{
				//Test layout resuming switch 
				if (CurrentProcedure == ScheduledProcedure && ScheduledProcedureGuidChanged != null && forRunMethodObject == true)
					ScheduledProcedureGuidChanged(this, new GUIDChangedEventArgs("", scheduledProcGuid));
			}

			return ret;
		}

		/// <summary>
		/// Save design sequences to storages: [1]GlobalSetting folder, [2] Last_serialNumber.design file
		/// </summary>
		public static void SaveDesignSequencesToStorages(string seqGuid, iiAccessor designAcc)
		{
			//Remove all previous files which match the serial number of the instrument!
			if (!designAcc.procedureGUIDs.Any()) return;

			DirectoryInfo di = new DirectoryInfo(LocalDesignSequencePath);
			// Deletes every .design file anywhere under the local path whose name contains the
			// instrument serial, before deciding whether a new file is written. An accessor with
			// no procedures returns earlier and leaves the files alone.
			List<FileInfo> files = di.GetFiles("*" + designAcc.Startup.InstSerial + "*design", SearchOption.AllDirectories).OrderBy(t => t.LastWriteTime).ToList();
			foreach (var file in files)
			{
				file.Delete();
			}

			//Save design sequence
			var liveAcc = GetInstAccessor(designAcc.startup);
			// Nothing is written for a non-design accessor or while the live instrument is
			// offline; the old files are already gone at this point.
			if (designAcc.IsDesignAccessor() == false
				|| (liveAcc!=null && liveAcc.startup.InstOffline))
				return;

			Uri t1 = designAcc.startup.GetUrl();
			// Skips saving when the design path is the instrument host's TAShare and the
			// instrument share is not in use.
			if (LocalDesignSequencePath.Contains(t1.Host) && LocalDesignSequencePath.Contains("TAShare") && !TAXmlRpcProxyBase.UseInstrumentShare)
				return;

			string file_name = string.Format(@"{0}\{1}.design", LocalDesignSequencePath, "Last_" + designAcc.startup.InstSerial);
			designAcc.SaveToASequenceFile(file_name, "");
		}

		/// <summary>
		/// Copies one instrument file to the PC in 128 KiB chunks. Without overwrite, CreateNew
		/// throws on an existing file, and that is reported and returns false. The stream is handed
		/// back through fs and is not closed here.
		/// </summary>
		public bool TransferOneFileToPC(ref FileStream fs, ref long TransferredBytes, ref string timingText, int TransferredFiles, string pcFilePathName, string instFilePathName, bool overwrite)
		{
			int iFileOffset = 0;                // Start at offset 0

			// Get the source file (on the instrument)

			try
			{
				fs = new FileStream(pcFilePathName, overwrite ? FileMode.Create : FileMode.CreateNew, FileAccess.Write);	// Create the target file (on this PC)

				DateTime fromT = DateTime.Now;
				// Read 128k bytes from the server at a time and write it to the local file.

				while (true)
				{
					// Each call asks for 128 * 1024 = 131072 bytes starting at the current offset.
					byte[] fileContent = CastTo<byte[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("system.fileXfer", typeof(byte[]), startup,
						new object[] { instFilePathName, iFileOffset, (Int64)128 * (Int64)1024 }));

					fs.Write(fileContent, 0, fileContent.Length);       // Write to file

					// A chunk shorter than 131072 bytes marks the end of the file. A file whose
					// size is an exact multiple needs one more call that returns 0 bytes.
					if (fileContent.Length < (Int64)128 * (Int64)1024)	// End of file, exit while loop
					{
						TransferredBytes += fileContent.Length;
						break;
					}

					// The offset is an int, so files must stay under 2 GiB. The running total adds
					// the full chunk size, which equals the bytes just read for a full chunk.
					iFileOffset += fileContent.Length;					// Update offset pointer
					TransferredBytes += (Int64)128 * (Int64)1024;

					timingText = String.Format(Resources.iiAccessor_TransferOneFileToPC__0__File_s__and_total_of__1__bytes_have_been_transferred_to_the_PC_in__2__seconds,
						TransferredFiles, TransferredBytes, (((float)((DateTime.Now - fromT).TotalMilliseconds)) / 1000));	// And status
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)MessageCode.TransferOneFileToPC, "TransferOneFileToPC: " + ex.Message, ex);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Run numbers are 1-based. An unknown GUID gives -1 + 1 = 0.
		/// </summary>
		public static int GetRunNoByProcGuid(iiAccessor acc, string procGuid)
		{
			int runNo = GetIndexFromStringArray(acc.procedureGUIDs, procGuid);
			return runNo + 1;
		}

		/// <summary>
		/// Linear search; returns the first match, or -1 when there is none.
		/// </summary>
		public static int GetIndexFromStringArray(string[] array, string searchStr)
		{
			int index = 0;
			for (; index < array.Length; ++index)
			{
				if (array[index] == searchStr)
					break;
			}
			if (index == array.Length)
				return -1;
			return index;
		}

		/// <summary>
		/// When offline, for segment insertion to EventList, get all available segment collection. Corrsponding to GetAllSegmentCollection in other projects.
		/// </summary>
		public static ListViewItem[] GetSourceSegmentCollection(iiAccessor accessor)
		{
			// With an online accessor, the segment catalogue comes from the instrument, and
			// nothing is loaded if the instrument is not connected. Otherwise it comes from the
			// event-list file saved in AppData.
			TAList<object> segCollection = null;
			var onlineAccessor = CalroVex.ThermalGeneral.iiAccessor.GetInstAccessor(null);
			if (onlineAccessor != null)
			{
				CalroVex.XmlRpc.BaseInterface.InstStartupInfo t = (CalroVex.XmlRpc.BaseInterface.InstStartupInfo)onlineAccessor.Startup;
				if (t != null && TAXmlRpcProxyBase.IsConnected(t.GetUrl()))
				{
					string X = (string)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.SegmentList.xml",
					typeof(string), onlineAccessor.Startup, new object[] { TACommandType.GET, "" });

					segCollection = onlineAccessor.GetSegmentsFromXmlSegmentsString(X);
				}
			}
			else
			{
				//Try to read the event-list xml file from AppData (the one saved by the user)
				string s = GetOfflineSegmentFileName(accessor.startup);
				if (File.Exists(s))
				{
					TextReader t = new StreamReader(s);
					string X = t.ReadToEnd();
					t.Close();

					//We parse the xml into a TAList that then becomes the basis for the ListViewItem[]
					if (!string.IsNullOrEmpty(X))
						segCollection = accessor.GetSegmentsFromXmlSegmentsString(X);
				}
			}

			ListViewItem[] ret = new ListViewItem[0];
			if (segCollection != null)
			{
				int i = 0;
                // Sized for every segment, but segments without a display string are skipped, so
                // trailing entries can stay null.
                ret = new ListViewItem[segCollection.Count];
				foreach (object seg in segCollection)
				{
					string s = (string)GetObjectField( "FormatString" , seg );

					// check whether it's custom method segment
					string custSegID = GetSegmentID(s);
					if (!string.IsNullOrEmpty(custSegID))
					{
						// Custom method segments take their display text from the localized
						// segment table rather than their own format string.
						s = CalroVex.XmlRpc.TAXmlRpcProxyBase.GetLocalizedSegment(custSegID);
					}

					if (string.IsNullOrEmpty(s))
					{
						continue;
					}
					else
					{
						// Only the text before the first '|' is shown, e.g. "Ramp|x" shows "Ramp".
						s = s.Split('|')[0].Trim();
					}
					string str = GetFormatedSegmentString(seg);//get Readable seg string for list view item
					System.Diagnostics.Trace.WriteLine(string.Format("Segment {0}: {1}",i+1, str));
					// The tag holds a clone, so editing the inserted segment never changes the
					// catalogue entry.
					ret[i] = new ListViewItem(s)
					{
						Tag = Helpers.CloneObject(seg),
						ImageKey = (string)GetObjectField("type" , seg)	// call_out or load or ramp or modulation
					};
					System.Diagnostics.Trace.WriteLine(ret[i].ImageKey);
					++i;
				}
			}
			return ret;
		}

		public void refreshOfflineSequenceGuid()
		{
			if (!startup.InstOffline)
				return;

			// Offline, the list is reset to empty; the property setter is relied on to rebuild it.
			sequenceGUIDs = new string[0];
		}

		public void refreshOfflineProcedureGuid()
		{
			if (!startup.InstOffline)
				return;
			// The table view is suppressed while the list is reset, so a deleted procedure does
			// not show wrongly.
			DontUpdateTableView = true;//not refresh the tableview because when deleting one procedure it does not appear correctly in the table.
			procedureGUIDs = new string[0];
			DontUpdateTableView = false;
		}

		public static string[] GetOfflineSequenceGuidList(InstStartupInfo startup)
		{
			iiAccessor acc;
			if (accessorDictionary.TryGetValue(startup.UrlString, out acc))
			{
				return acc.sequenceGUIDs;
			}
			else
				return null;
		}

		/// <summary>
		/// Reorders the sequence list to match newGuids. Slots are filled by position in newGuids,
		/// so a GUID that matches nothing leaves a null that is added to the list as is.
		/// </summary>
		public string[] SetOfflineSequenceGuidList(string[] newGuids)
		{
			var list = GetSequenceList(instance);

			// get all current sequences
			int count = CollectionGetCount(list);
			// Sized by the current count; more newGuids than existing sequences would overrun this
			// array.
			object[] oldSeqs = new object[count];

			// move sequences accordings to new guids
			for (int i = 0; i < newGuids.Length; ++i)
			{
				for (int j = 0; j < count; ++j)
				{
					object seq = CollectionGetItem(list, j);
					string g = (string)seq.GetType().GetProperty("Id", BindingFlags.Public | BindingFlags.Instance).GetValue(seq, null);
					if (newGuids[i] == g)
					{
						oldSeqs[i] = seq;
						break;
					}
				}
			}

			CollectionClearItems(list);
			foreach (var s in oldSeqs)
				CollectionAddItem(list, s);
			// Stores the new order on the instance so the GUID list matches the reordered
			// collection.
			instance.GetType().GetProperty("sequenceGUIDs", BindingFlags.Public | BindingFlags.Instance).SetValue(instance, newGuids, null);
			return newGuids;
		}

		public string[] AppendOfflineSequence(string copyFromWithGuid)
		{
			int fromIndex;
			// Finds the source by its position in the GUID list, which assumes the list is in the
			// same order as the sequence collection.
			for (fromIndex = 0; fromIndex < sequenceGUIDs.Length; ++fromIndex)
			{
				if (sequenceGUIDs[fromIndex] == copyFromWithGuid)
					break;
			}

			object copiedSequence = null;
			if (fromIndex < sequenceGUIDs.Length)
				copiedSequence = CloneSequenceObject(CollectionGetItem(GetSequenceList(), fromIndex), startup.InstOffline, Guid.NewGuid().ToString());

			// An unknown or empty source GUID falls back to the offline template. Each copy gets a
			// new GUID.
			if (copiedSequence == null)
				copiedSequence = CloneSequenceObject(offlineSequenceTemplate, startup.InstOffline, Guid.NewGuid().ToString());

			AddSequence
				(
				CreateTypedExperimentObject("Sequence", startup.InstOffline, copiedSequence)
				);

			refreshOfflineSequenceGuid();

			return sequenceGUIDs;
		}

		public string[] InsertOfflineSequence(string insertAtGuid, string copyFromWithGuid)
		{
			object copySource = GetSequenceByGuid(copyFromWithGuid) ?? offlineSequenceTemplate;
			copySource = CloneSequenceObject(copySource, startup.InstOffline, Guid.NewGuid().ToString());
			// The copy is inserted at insertAtGuid.
			InsertSequenceAtGuid
				(
					insertAtGuid,
					CreateExperimentObject("Sequence", startup.InstOffline, copySource)
				);
			refreshOfflineSequenceGuid();
			return sequenceGUIDs;
		}

		public string[] DeleteOfflineSequence(string sequenceGuid)
		{
			DeleteSequenceByGuid(sequenceGuid);
			refreshOfflineSequenceGuid();

			return sequenceGUIDs;
		}

		public string[] DeleteAllOfflineSequences()
		{
			CollectionClearItems(GetSequenceList());
			refreshOfflineSequenceGuid();

			return sequenceGUIDs;
		}

		public void LoadOfflineSignalListToProcedure(object procedure, InstStartupInfo startupIn)
		{
			object testInfoForLoad = GetObjectField("TestInfo", procedure);
			object instMode = GetObjectProperty("_InstrumentMode", testInfoForLoad);

			// A blank mode falls back to standard mode. Only the last dot-separated part (e.g.
			// "Standard") names the signal list file.
			string ins = GetInstString(instMode as string, startupIn);
			if (string.IsNullOrEmpty(ins))
				ins = "Common.InstrumentMode.Standard";
			string[] insSplitAgain = ins.Split('.');

			ins = insSplitAgain.Last();//Last() method is only valid for .net framework3.5+.

			string strFileName = GetOfflineSignalListXmlFileName(startupIn, ins);
			if (File.Exists(strFileName))
			{
				TextReader tr = new StreamReader(strFileName);
				string strSignalListAsXml = tr.ReadToEnd();// get xml file content
				tr.Close();

				// The file is parsed as a test info object; only its two signal lists are copied
				// into the procedure.
				object proceduretoLoad = DeserializeXmlStringToObject(testInfoForLoad.GetType(), strSignalListAsXml, Startup.InstType, IsDataFileAccessor());

				string mode = GetInstString(GetObjectProperty("_InstrumentMode", proceduretoLoad ?? testInfoForLoad) as string, startupIn);
				if (string.IsNullOrEmpty(mode))
					mode = "Common.InstrumentMode.Standard";
				string[] insSplitAgian = mode.Split('.');
				mode = insSplitAgian.Last();//Last() method is only valid for .net framework3.5+.
				// The mode stored in the file is compared with the procedure's mode.
				if (mode != ins)
				{
					TAMessageBox.Show(MainApp.App.MainForm, Resources.FileAccessFailed, string.Format(Resources.OfflineSignalListFileDoesnotMatch, strFileName), MessageBoxIcon.Exclamation);
				}
				else if (proceduretoLoad != null)
				{
					object signalList1 = GetObjectField("SignalList", proceduretoLoad) as TAListSet<string>;
					object signalList2 = GetObjectField("BasicSignalList", proceduretoLoad) as TAListSet<string>;

					SetObjectField("SignalList", testInfoForLoad, new object[] { signalList1 });
					SetObjectField("BasicSignalList", testInfoForLoad, new object[] { signalList2 });
				}
			}
			else
			{
				TAMessageBox.Show(MainApp.App.MainForm, Resources.FileAccessFailed, string.Format(Resources.OfflineSignalListFileDoesnotExistFmt1, strFileName), MessageBoxIcon.Exclamation);
			}

		}

		/// <summary>
		/// Reorders one sequence's procedures to match newGuids. Unmatched GUIDs are dropped rather
		/// than added as null. A null item or an unknown sequence returns newGuids with nothing
		/// changed.
		/// </summary>
		public string[] SetOfflineProcedureGuidList(string[] newGuids, string sequenceGuid)
		{
			var seq = GetSequenceByGuid(sequenceGuid);//is that guaranteed to be a reference to our object? I hope so.
			if (seq == null)
				return newGuids;

			var list = GetProcedureList(seq);

			// get all current procedures
			int count = CollectionGetCount(list);
			object[] oldPros = new object[count];

			// move procedures accordings to new guids
			for (int i = 0; i < newGuids.Length; ++i)
			{
				for (int j = 0; j < count; ++j)
				{
					object pro = CollectionGetItem(list, j);
					if (pro == null)
						return newGuids;
					string g = (string)pro.GetType().GetProperty("Id", BindingFlags.Public | BindingFlags.Instance).GetValue(pro, null);
					if (newGuids[i] == g)
					{
						oldPros[i] = pro;
						break;
					}
				}
			}

			CollectionClearItems(list);
			foreach (var p in oldPros)
			{
				if (p != null)
					CollectionAddItem(list, p);
			}

			// The new GUID order is stored on the sequence object, not on this accessor.
			seq.GetType().GetProperty("procedureGUIDs", BindingFlags.Public | BindingFlags.Instance).SetValue(seq, newGuids, null);
			return newGuids;
		}

		private string[] AppendOfflineProcedure(string copyFromWithGuid, string SequenceGuid)
		{
			// An unknown source GUID copies the offline procedure template. A missing sequence or
			// failed object creation is reported and returns an empty array.
			object copySource = GetProcedureByGuid(copyFromWithGuid) ?? OfflineProcedureTemplate;
			copySource = CloneProcedureObject(copySource, startup.InstOffline);
			object seq = GetSequenceByGuid(SequenceGuid);
			object clonedExperimentProcedureObject = CreateTypedExperimentObject("Procedure", startup.InstOffline, copySource);
			if (seq == null || clonedExperimentProcedureObject == null)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)MessageCode.AppendOfflineProcedureFailed, Resources.iiAccessor_AppendOfflineProcedure_Failed_to_append_offline_procedrue_, null);
				return new string[0];
			}
			AddProcedureUnderSequenceGuid(SequenceGuid, clonedExperimentProcedureObject);

			refreshOfflineProcedureGuid();

			return procedureGUIDs;
		}

		public string[] InsertOfflineProcedure(string insertAtGuid, string copyFromWithGuid, string SequenceGuid)
		{
			object copySource = GetProcedureByGuid(copyFromWithGuid) ?? OfflineProcedureTemplate;
			copySource = CloneProcedureObject(copySource, startup.InstOffline);
			// As with sequences, the copy is inserted at insertAtGuid.
			InsertProcedureAtGuid
			(
				insertAtGuid,
				CreateExperimentObject("Procedure", startup.InstOffline, copySource)
			);
			refreshOfflineProcedureGuid();

			return procedureGUIDs;
		}

		public string[] DeleteOfflineProcedure(string procedureGuid)
		{
			// Unlike the other offline edits, this does not reset the procedure GUID list.
			DeleteProcedrureByGuid(procedureGuid);

			return procedureGUIDs;
		}

		public string[] DeleteAllOfflineProcedures(string SequenceGuid)
		{
			var seq = GetSequenceByGuid(SequenceGuid);
			CollectionClearItems(GetProcedureList(seq));
			refreshOfflineProcedureGuid();

			return procedureGUIDs;
		}

		/// <summary>
		/// The instrument parses the file and returns the new GUIDs, or an empty array when it
		/// returns nothing.
		/// </summary>
		public string[] InsertSequenceFromXmlFile(string insertAtGuid, string xmlFileName)
		{
			if (!File.Exists(xmlFileName))
				throw new IOException(String.Format(Resources.iiAccessor_InsertSequenceFromXmlFile_File__0__not_found_, xmlFileName));

			StreamReader reader = new StreamReader(xmlFileName);
			string sequenceText = reader.ReadToEnd();
			reader.Close();

			//                                                        GUID                  Xml file content
			string[] guid = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.InsertFromXml", typeof(string[]), startup, new object[] { insertAtGuid, sequenceText })) ?? new string[0];

			return guid;
		}

		// refresh sequence list from running instrument and replace all
		public string[] LoadFromSequencesFile(string xmlFileName)
		{
			if (!File.Exists(xmlFileName))
				throw new IOException(String.Format(Resources.iiAccessor_InsertSequenceFromXmlFile_File__0__not_found_, xmlFileName));

			StreamReader reader = new StreamReader(xmlFileName);
			string sequenceText = reader.ReadToEnd();
			reader.Close();

			TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.xml", typeof(string),
					 startup, // data source
					 new object[] { TACommandType.SET, sequenceText }
					 );
			return GetSequenceGuidList(startup);

		}

		private void SaveToSequencesFile(string xmlFileName)
		{
			// An empty reply cancels the save, so an existing file is never overwritten with
			// nothing.
			string wholeText = (string)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.xml", typeof(string), startup, new object[] { TACommandType.GET, "" });
			if (string.IsNullOrEmpty(wholeText))
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)MessageCode.FailedToGetSequences, Resources.iiAccessor_SaveToSequencesFile_Failed_to_get_sequences_from_the_instrument__Save_operation_is_canceled_, null);
				return;
			}
			StreamWriter writer = new StreamWriter(xmlFileName, false);
			writer.Write(wholeText);
			writer.Close();
		}

		internal string[] InsertProcedureFromXmlFile(string insertAtGuid, string SequenceGuid, string xmlFileName)
		{
			if (!File.Exists(xmlFileName))
			{
				string messageString = string.Format(Resources.iiAccessor_InsertProcedureFromXmlFile_Procedure_Xml_file_does_not_exist__the_inserting_procedure_operation_is_canceled_);
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)MessageCode.InsertProcedureFromXmlFileFailed,messageString, null);
				return new string[0];
			}

			StreamReader reader = new StreamReader(xmlFileName);
			// get file content
			string message = reader.ReadToEnd();
			reader.Close();

			// An unreadable path is reported and returns empty rather than throwing, unlike the
			// sequence loaders.
			return InsertProcedureFromXmlString(insertAtGuid, SequenceGuid, message);
		}

		private string[] LoadFromProcedureFile(string xmlFileName, string SequenceGuid)
		{
			if (!File.Exists(xmlFileName))
			{
				string messageString = string.Format(Resources.iiAccessor_LoadFromProcedureFile_Procedure_Xml_file_does_not_exist__the_loading_procedure_operation_is_canceled_);
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)MessageCode.InsertProcedureFromXmlFileFailed, messageString, null);
				return new string[0];
			}
			StreamReader reader = new StreamReader(xmlFileName);
			// get file content
			string message = reader.ReadToEnd();
			reader.Close();

			//load from string
			string procedureGUIDInstCmd = string.Format("Instrument.Sequences.{0}.Procedures.xml", SequenceGuid);
			// Replaces all procedures of the sequence; the GUID list is then reread from the
			// instrument.
			TAXmlRpcProxyBase.CallRemoteMethod(procedureGUIDInstCmd, typeof(string),
			startup, // data source
			new object[] { TACommandType.SET, message }
			);

			GetProcedureGuidList(SequenceGuid);
			return procedureGUIDs;
		}

		public void SaveToProcedureFile(string xmlFileName, string ProcedureGuid)
		{
			// Always reads from the ExperimentQueue sequence, whatever the selected sequence is.
			string procedureGUIDInstCmd = string.Format("Instrument.Sequences.{0}.Procedures.{1}.xml", "ExperimentQueue", ProcedureGuid);

			string wholeText = (string)TAXmlRpcProxyBase.CallRemoteMethod(procedureGUIDInstCmd, typeof(string), startup, new object[] { TACommandType.GET, "" });

			if (string.IsNullOrEmpty(wholeText))
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)MessageCode.FailedToGetProcedureFile, Resources.iiAccessor_SaveToProcedureFile_Failed_to_get_procedure_Xml_string_from_the_instrument_, null);
				return;
			}

			StreamWriter writer = new StreamWriter(xmlFileName, false);
			writer.Write(wholeText);
			writer.Close();
		}
		/// <summary>
		/// Get Signal list according to their signal type belled by editboxes in the SampleInfoForm
		/// </summary>
		public static TAListSet<string> GetSignalList([Localizable(false)]string signalType, iiAccessor accessor)
		{
			if (accessor == null) return null;

			// Online, the list comes from the instrument for the selected procedure. Offline, it
			// comes from the current test info. With no selection online, or no test info offline,
			// it returns null.
			if (!accessor.Startup.InstOffline && !string.IsNullOrEmpty(accessor.SelectedProcedureGuid))
			{
				// get a single procedure's signal list
				const string procedureSignalListPath = "Instrument.Sequences.{0}.Procedures.{1}.TestInfo.{2}";
				string strCommand = string.Format(procedureSignalListPath, accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid, signalType);
				object Param1 = TAXmlRpcProxyBase.CallRemoteMethod(strCommand, typeof(TAListSet<string>),
					accessor.Startup, // data source
					new object[] { TACommandType.GET, null }
					);
				return Param1 as TAListSet<string>;
			}
			else if (accessor.Startup.InstOffline && accessor.CurrentTestInfo != null)
			{
				TAListSet<string> ss = CastTo<TAListSet<string>>.From(GetObjectField(signalType, accessor.CurrentTestInfo));
				return ss;
			}
			else
				return null;
		}

		public bool StartRunSequence(InstStartupInfo startupIn)
		{
			// A post-run action procedure runs its tasks locally instead of starting the
			// instrument queue.
			if (procedureGUIDs.Length == 0 || ScheduledProcedure == null) return false;

			if (PostRunAction.IsProcedureAPostRunAction(ScheduledProcedure))
			{
				PostRunAction.ExecutePostRunTasks(scheduledProcGuid);
				return true;
			}

			var queue = GetInstAccessor(startupIn).GetSequence("ExperimentQueue", true);
			string[] queueProcedures = (string[])GetObjectProperty("procedureGUIDs", queue);

			if (queueProcedures.Length == 0)
			{
				TAMessageBox.Show( MainApp.App.MainForm, Resources.RunOperationCanceled, Resources.NoProcedureInRunningQueue, MessageBoxIcon.Asterisk);
				return false;
			}

			//Validate all procedures in the queue procedures: Scenario---WBU10908
			//If one of them is empty, stop to start the procedure, otherwise "Index was outside the bounds of the array. DSC: [R-021]" might be reported
			bool containsEmptyMethod = CheckEmptyMethods(queueProcedures);
			if (containsEmptyMethod)
			{
				TAMessageBox.Show(MainApp.App.MainForm, Resources.RunOperationCanceled, Resources.EmptyMethodNotAllowed, MessageBoxIcon.Asterisk);
				return false;
			}
			
			string procedureStartCmd = string.Format("Instrument.Sequences.{0}.Start", "ExperimentQueue");
			// The file counter moves on only after the instrument confirms the start.
			bool success = (bool)TAXmlRpcProxyBase.CallRemoteMethod(procedureStartCmd, typeof(bool), startupIn);

			//start the new experiment success, now update the counter!
			if (success)
			{
				IDocViewApp docViewApp = MainApp.App as IDocViewApp;
				if (docViewApp != null)
				{
					docViewApp.DocumentManager.AdjustFileCounter(false);
				}
			}

			return success;
		}

		/// <summary>
		/// Check whether the method of any of the given procedures has an empty segment list.
		/// </summary>
		/// <param name="proguids">guids of the procedures to check</param>
		/// <returns>true if an empty method was found</returns>
		private bool CheckEmptyMethods(IEnumerable<string> proguids)
		{
			// Procedures are looked up in the current sequence. A procedure with no Test object or
			// no segment field does not count as empty.
			bool containsEmptyMethod = false;

			foreach (var guid in proguids)
			{
				var procedure = GetProcedure(guid, CurrentSequence, true);//could also use GetSequence("ExperimentQueue", true), but think it's better to stay within the scope
				object method = GetObjectField("Test", procedure);
				if (method != null)
				{
					var Segments = GetObjectField("Segments", method);
					if (Segments != null)
					{
						int seglen = CollectionGetCount(Segments);
						if (seglen == 0)
						{
							containsEmptyMethod = true;
							break;
						}
					}
				}
			}
			return containsEmptyMethod;
		}

		public bool StartRunProcedure(InstStartupInfo startupIn)
		{
			string procedureStartCmd = string.Format("Instrument.Sequences.{0}.Procedures.{1}.Start", SelectedSequenceGuid, ScheduledProcGuid);
			try
			{
				// Instrument call errors are reported and give false; any other exception reaches
				// the caller.
				return (bool)TAXmlRpcProxyBase.CallRemoteMethod(procedureStartCmd, typeof(bool), startupIn);
			}
			catch (TAXmlRpcException ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, (ushort)MessageCode.FailedToRunProcedure, Resources.iiAccessor_StartRunProcedure_Failed_to_run_the_procedure__ + ex.Message, ex);
			}
			return false;
		}

		public static bool StopRun(InstStartupInfo startup)
		{
			// Stopping a run is sent as the instrument standby command.
			return (bool)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Cmd.Standby",
				typeof(bool), startup, new object[] { });
		}
	}
}
