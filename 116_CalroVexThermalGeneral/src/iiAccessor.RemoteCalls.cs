/*
 * Wraps the instrument's XML-RPC interface for sequences, procedures, localized strings and user
 * mode, and loads and saves sequence XML files. Most calls build a dotted method path from a
 * sequence or procedure guid and pass it with the accessor's startup info to
 * TAXmlRpcProxyBase.CallRemoteMethod. Sequences and procedures are cached on their owners through
 * registry methods called by reflection, and are fetched remotely only when missing or when a
 * refresh is asked for. Offline, changes go to local objects and the offline guid lists are
 * rebuilt; online, each change is sent to the instrument. Instance fields such as procedureGUIDs,
 * sequenceGUIDs and selectedSequenceGuid are shared by these methods and are rewritten by
 * LoadFromASequenceFile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Linq;
using System.Runtime.InteropServices;
using CalroVex.AliasService;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Run-time 
    /// </summary>
    public partial class iiAccessor : IDisposable
    {
        #region some common RPC calls

        #region Instrument data

        #endregion


        /// <summary>
        /// Select sequence from the current instrument offline,DataFile,or online
        /// </summary>
        /// <param name="sequenceGuid"></param>
        /// <param name="refreshFromInstrument"></param>
        /// <returns></returns>
        public object GetSequence([Localizable(false)]string sequenceGuid, bool refreshFromInstrument)
        {
            // A null or empty guid returns null before any cache lookup or remote call, so callers
            // must handle a null result.
            if ((String.IsNullOrEmpty(sequenceGuid))) return null;

            // The cache registered on the instance is tried first; the instrument is queried only
            // when this returns null or refreshFromInstrument is true.
            var sequence = CallObjectMethod("GetRegisteredSequence", instance, sequenceGuid);
            if (refreshFromInstrument || sequence == null)
            {
                // The guid is embedded in the remote path, so guid "abc" is read through
                // "Instrument.Sequences.abc.xml".
                var seqMethod = String.Format("Instrument.Sequences.{0}.xml", sequenceGuid);
                // The concrete Sequence type is looked up by name, so deserialization produces the
                // class that matches this instrument.
                var sequenceType = GetInstObjecTypeByName("Sequence", instance);
                var seqXml = (string)TAXmlRpcProxyBase.CallRemoteMethod(seqMethod, typeof(string), startup, TACommandType.GetCommand, null);
                if (!String.IsNullOrEmpty(seqXml))
                {
                    // When the XML is not empty, the deserialized result replaces the cached value
                    // even if it is null, and a null result then falls through to the fallback
                    // below.
                    sequence = DeserializeXmlStringToObject(sequenceType, seqXml, Startup.InstType, IsDataFileAccessor());
                    if (sequence != null)
                    {
                        // Registering the fresh copy lets later calls without refresh reuse it
                        // instead of going to the instrument again.
                        CallObjectMethod("SetRegisteredSequence", instance, sequenceGuid, sequence);
                    }
                }
            }
            // Fallback when neither the cache nor the instrument gave a sequence: a new typed
            // object is built, registered under the requested guid, and its header fields are
            // filled from the experiment queue.
            if (sequence == null)
            {
                sequence = CreateTypedExperimentObject("Sequence", startup.InstOffline, null);
                CallObjectMethod("SetRegisteredSequence", instance, sequenceGuid, sequence);

                //Comments
                var method = "Instrument.Sequences.ExperimentQueue.Comments";
                // Comments, Name and Description are read as TAStringSet from the fixed
                // ExperimentQueue path, not from a path built from sequenceGuid.
                SetObjectField("Comments", sequence, TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(TAStringSet), startup, TACommandType.GetCommand));
                //Name
                method = "Instrument.Sequences.ExperimentQueue.Name";
                SetObjectField("Name", sequence, TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(TAStringSet), startup, TACommandType.GetCommand));
                //Description
                method = "Instrument.Sequences.ExperimentQueue.Description";
                SetObjectField("Description", sequence, TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(TAStringSet), startup, TACommandType.GetCommand));
                //Schedule
                var scheduleType = GetInstObjecTypeByName("ScheduleTime", instance);
                method = "Instrument.Sequences.ExperimentQueue.Schedule";
                // Schedule is read as the reflected ScheduleTime type, and the call passes no
                // command type, unlike the three reads above.
                SetObjectField("Schedule", sequence, TAXmlRpcProxyBase.CallRemoteMethod(method, scheduleType, startup));
            }
            return sequence;
        }


        /// <summary>
        /// Inserts the procedure from XML string.
        /// </summary>
        /// <param name="insertAtGuid">The insert at GUID.</param>
        /// <param name="sequenceGuid"></param>
        /// <param name="xmlString"></param>
        /// <returns>GUID of insert procedure</returns>
        public string[] InsertProcedureFromXmlString(string insertAtGuid, [Localizable(false)]string sequenceGuid, string xmlString)
        {
            // The target sequence is chosen by sequenceGuid, and insertAtGuid tells the instrument
            // where in its procedure list the new procedures go.
            var method = String.Format("Instrument.Sequences.{0}.Procedures.InsertFromXml", sequenceGuid);
            // A null reply is replaced by an empty array, so callers can iterate the result
            // without a null check.
            var newGuids = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string[]),
                startup, insertAtGuid, xmlString)) ?? new string[0];
            return newGuids;
        }

        /// <summary>
        /// Deep copy the current procedure
        /// Clone specifies that an object will be copied in such a way that its exact
        /// state can be recreated. Using this approach, a copy can be made but it can
        /// be the "next" object in the series. For example, making a copy of a sample
        /// and then modifying it's weight to be what the original sample's weight was
        /// is not a copy, why bother (unless you put the object in a database) when
        /// you just modify the original.
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="instOffline"></param>
        /// <returns></returns>
        /// <remarks>
        /// Clone() method in this class works like the copy constructor
        /// </remarks>
        public static object CloneProcedureObject(object procedure, bool instOffline)
        {
            // A null procedure passes straight through as null.
            if (procedure == null) return null;
            // InstOffline is set on the object that CloneObject returns, so the clone carries the
            // accessor's mode whatever the source had.
            var proc = Helpers.CloneObject(procedure);
            SetObjectProperty("InstOffline", proc, instOffline);
            return proc;
        }

        /// <summary>
        /// Clone the specified sequence using replacement Guid
        /// </summary>
        /// <param name="sequence">The sequence to clone.</param>
        /// <param name="instOffline">if set to <c>true</c> [inst offline].</param>
        /// <param name="useGuid">The use GUID.</param>
        /// <returns></returns>
        public static object CloneSequenceObject(object sequence, bool instOffline, string useGuid)
        {
            // A null sequence passes straight through as null.
            if (sequence == null) return null;
            object seq = Helpers.CloneObject(sequence);
            SetObjectProperty("InstOffline", seq, instOffline);
            // The Id is overwritten with useGuid so the clone can stand in for the sequence
            // registered under that guid, as LoadFromASequenceFile does when it replaces a
            // sequence.
            SetObjectProperty("Id", seq, useGuid);

            return seq;
        }

        /// <summary>
        /// Loads from A sequence file, appending the procedures to the procedures in the currently displayed sequence or replacing it (per user choice).
        /// </summary>
        /// <param name="xmlFileName">Name of the file.</param>
        /// <param name="SequenceGuid"></param>
        /// <param name="clearExistingProcedures">if set to <c>true</c> [clear existing procedures].</param>
        /// <exception cref="System.IO.IOException">File not found!</exception>
        public string[] LoadFromASequenceFile(string xmlFileName, string SequenceGuid, bool clearExistingProcedures)
        {
            // See if the file exists.
            if (!System.IO.File.Exists(xmlFileName))
            {
                // A missing file throws here, while a file of the wrong type is reported by a
                // dialog in CheckFileType and returns null.
                throw new System.IO.IOException(global::CalroVex.ThermalResources.Properties.Resources.iiAccessor_LoadFromASequenceFile_File_not_found_);
            }
            // CheckFileType shows its own dialogs, so a rejected file returns null here with no
            // further notice.
            if (!CheckFileType(xmlFileName, "Sequence", this))
            {
                return null;
            }

            // These are declared outside the try so the finally block can close the reader and the
            // code after the try can use what was built.
            TextReader tr = null;
            object srcSeq = null;
            object srcDeserializedSeq = null;
            object newOfflineSeq = null;
            try
            {
                // Read the xml string representation...
                tr = new StreamReader(xmlFileName);
                var xmlString = tr.ReadToEnd();
                // An empty file returns the current procedureGUIDs field unchanged, and the
                // finally still resets the status bar.
                if (string.IsNullOrEmpty(xmlString)) return procedureGUIDs;

                // Progress starts at 0, and SetStatusBarLabel keeps the progress bar hidden at 0.
                SetStatusBarLabel(string.Format(global::CalroVex.ThermalResources.Properties.Resources.StatusBarLoadSequenceTextFormat, 0), 0);
                // The registered target sequence supplies the runtime type for deserialization
                // and, online, becomes the owning sequence of each inserted procedure.
                srcSeq = GetSequenceByGuid(SequenceGuid);
                srcDeserializedSeq = DeserializeXmlStringToObject(srcSeq.GetType(), xmlString,
                    Startup.InstType, IsDataFileAccessor());

                #region Verify instrument type

                // The instrument-type check looks only at the first procedure; a file with no
                // procedures returns null before anything is changed.
                var procedures = GetObjectField("Procedures", srcDeserializedSeq);
                var firstProcedure = CollectionGetItem(procedures, 0);
                if (firstProcedure == null) return null;
                //get instrument type
                var sampleInfo = GetObjectField("SampleInfo", firstProcedure);
                // Only items[0] of the pan type list is examined, and if the field is not a
                // TAListSet<string> the whole check is skipped.
                var plTypeName = GetObjectField("PanType", sampleInfo) as TAListSet<string>;
                if (plTypeName != null)
                {
                    // On the instrument whose type name equals this literal, a pan type containing
                    // "TGA" is refused; on any other instrument, one containing "DSC" is refused.
                    // Both branches warn and return procedureGUIDs before anything is changed.
                    if (Startup.InstTypeName == "Discovery DSC")
                    {
                        if (plTypeName.items[0].Contains("TGA"))
                        {
                            TAMessageBox.Show(MainApp.App.MainForm,
                                                global::CalroVex.ThermalResources.Properties.Resources.Warning, 
                                                string.Format(global::CalroVex.ThermalResources.Properties.Resources.IncorrectInstrument,
                                                            global::CalroVex.ThermalResources.Properties.Resources.DiscoveryDSC,
                                                            global::CalroVex.ThermalResources.Properties.Resources.DiscoveryTGA),
                                                MessageBoxIcon.Warning);
                            return procedureGUIDs;
                        }
                    }
                    else
                    {
                        if (plTypeName.items[0].Contains("DSC"))
                        {
                            TAMessageBox.Show(MainApp.App.MainForm,
                                                global::CalroVex.ThermalResources.Properties.Resources.Warning, 
                                                string.Format(global::CalroVex.ThermalResources.Properties.Resources.IncorrectInstrument,
                                                            global::CalroVex.ThermalResources.Properties.Resources.DiscoveryTGA,
                                                            global::CalroVex.ThermalResources.Properties.Resources.DiscoveryDSC),
                                                MessageBoxIcon.Warning);
                            return procedureGUIDs;
                        }
                    }
                }
                #endregion Verify instrument type

                // The design-time sequence will have to assign it's name from the incoming procedure file
                if (IsDesignAccessor() && srcDeserializedSeq != null)
                {
                    // Only a sequence with no Name gets one, taken from the file name with a
                    // trailing "_" plus instrument serial removed.
                    if (GetObjectField("Name", srcDeserializedSeq) == null)
                    {
                        string fileName = Path.GetFileNameWithoutExtension(xmlFileName);
                        // With serial "12345", file "Run1_12345.xml" becomes "Run1". IndexOf finds
                        // the first match, so "A_12345_12345" becomes "A"; index > 0 keeps a file
                        // named just "_12345" unchanged.
                        if (fileName != null && fileName.EndsWith("_" + startup.InstSerial))
                        {
                            var index = fileName.IndexOf("_" + startup.InstSerial, StringComparison.Ordinal);
                            if (index > 0) fileName = fileName.Substring(0, index);
                        }
                        var id = GetObjectField("id", srcDeserializedSeq) as string;
                        // The name is applied through SetSequenceName using the id stored in the
                        // deserialized sequence.
                        SetSequenceName(id, fileName, this);
                    }
                }

                if (srcDeserializedSeq != null)
                {
                    // Existing procedures are deleted before cloning, and procedureGUIDs takes the
                    // result of the delete. An exception after this point returns that list, not
                    // the one that existed before the load.
                    if (clearExistingProcedures) procedureGUIDs = DeleteAllProcedures(SequenceGuid);
                    // The clone is given SequenceGuid as its Id, so the offline replace below
                    // stores it under the same guid that the caller passed.
                    newOfflineSeq = CloneSequenceObject(srcDeserializedSeq,
                                                        startup.InstOffline, SequenceGuid);
                }
            }
            catch (Exception x)
            {
                // The inner exception's message is shown when there is one; otherwise the
                // exception's own message is used.
                var errorMessage = (x.InnerException ?? x).Message;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1124,
                                            IsDesignAccessor() ?
                                               string.Format(global::CalroVex.ThermalResources.Properties.Resources.FailedToLoadDesignSequence, xmlFileName, errorMessage)
                                            :  string.Format(global::CalroVex.ThermalResources.Properties.Resources.FailedToLoadSequence, xmlFileName, errorMessage),
                                            x);
                // After an error the offline refresh, the online insert and the success notice are
                // all skipped.
                return procedureGUIDs;
            }
            finally
            {
                // The finally runs on every exit from the try, including the early returns, so the
                // reader is closed and the status bar reset on each of them.
                if (tr != null) tr.Close();
                SetStatusBarLabel(global::CalroVex.ThermalResources.Properties.Resources.Ready, 0.0);
            }

            // Offline, the loaded procedures go into local objects; online, each one is serialized
            // and inserted on the instrument.
            if (startup.InstOffline)
            {
                if (newOfflineSeq != null)
                {
                    // Replace mode stores the whole clone as the sequence for SequenceGuid.
                    if (clearExistingProcedures) SetSequenceByGuid(SequenceGuid,
                                                                    newOfflineSeq);
                    else
                    {
                        // Append mode copies the clone's procedures, in file order, onto the end
                        // of the procedure list of the sequence already registered under
                        // SequenceGuid.
                        var fromProc = GetObjectField("Procedures", newOfflineSeq);
                        // Appending goes to the sequence registered under SequenceGuid.
                        var toProc = GetObjectField("Procedures", GetSequenceByGuid(SequenceGuid));
                        var procCounts = CollectionGetCount(fromProc);
                        for (var procIdx = 0; procIdx < procCounts; procIdx++)
                        {
                            var srcProc = CollectionGetItem(fromProc, procIdx);
                            CollectionAddItem(toProc, srcProc);
                        }
                    }
                }
                // Both refreshes rebuild the offline guid lists so that the fields read below
                // match the objects that were just changed.
                refreshOfflineSequenceGuid();           //refresh the sequences changed in above operation.
                refreshOfflineProcedureGuid();          //refresh the procedures changed in above operation
                sequenceGUIDs = GetSequenceGuidList(startup);
                // The selected guid is the clone's Id, which equals SequenceGuid, or "" when
                // nothing was deserialized.
                selectedSequenceGuid = newOfflineSeq == null ? "" : GetObjectProperty("Id", newOfflineSeq) as string;
            }
            else  //the current module is working online
            {
                // The online path uses the deserialized sequence directly; the clone built in the
                // try is not used here.
                if (srcDeserializedSeq != null && GetObjectField("Procedures", srcDeserializedSeq) != null)
                {
                    var procedures = GetObjectField("Procedures", srcDeserializedSeq);
                    var numProcs = CollectionGetCount(procedures);
                    // procedureGuids is read by index alongside the procedures collection, so
                    // entry i is taken as the guid of procedure i.
                    var procedureGuids = GetObjectProperty("procedureGUIDs", srcDeserializedSeq) as string[];
                    MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
                    for (var i = 0; i < numProcs; i++)
                    {
                        var proc = CollectionGetItem(procedures, i);
                        if (proc != null)
                        {
                            // The source procedure's status is reset to Idle before cloning, so
                            // the copy that is inserted carries the Idle state.
                            SetProcedureStatus(srcDeserializedSeq, procedureGuids[i], false, "Common.Procedure.State.Idle");          //in case the previous status was "Saved"
                            // Each procedure is cloned, attached to the target sequence and given
                            // a new guid, so the instrument receives it as a new procedure rather
                            // than as the one in the file.
                            proc = CloneProcedureObject(proc, startup.InstOffline);
                            SetObjectProperty("Sequence", proc, new object[] { srcSeq });
                            SetObjectProperty("Id", proc, Guid.NewGuid().ToString());
                            var sampleInfo = GetObjectField("SampleInfo", proc);
                            var sampleInfoFilePath = GetObjectField("FilePath", sampleInfo);
                            // The last character of FilePath is dropped before the directory
                            // check, so "D:\Runs\" checks "D:\Runs"; if that directory does not
                            // exist, the path is cleared.
                            if (!String.IsNullOrEmpty(((TAStringSet) sampleInfoFilePath).value) &&
                                !Directory.Exists(((TAStringSet) sampleInfoFilePath).value.Remove(((TAStringSet) sampleInfoFilePath).value.Length - 1)))
                                ((TAStringSet) sampleInfoFilePath).value = "";
                            // The third argument passed to the serializer here is false.
                            var procXml = SerializeObjectToXmlString(proc, startup.InstType, false);
                            //2nd parameter will be don't care while inserting, it only identifies what further process is needed based on the target marker.
                            //for example, insert at first procedure,etc.
                            InsertProcedureFromXmlString("", SequenceGuid, procXml);
                        }
                        // Progress counts finished procedures: with 4 procedures it reports 25,
                        // 50, 75 and 100, where the text uses the integer percent and the bar the
                        // fractional one. At 100 the bar is hidden.
                        SetStatusBarLabel(String.Format(global::CalroVex.ThermalResources.Properties.Resources.StatusBarLoadSequenceTextFormat, (i + 1) * 100 / numProcs), (i + 1) * 100d / numProcs);
                    }
                    // The cursor is restored only on normal completion of the loop, since it is
                    // not set in a finally.
                    MainApp.App.MainForm.Cursor = Cursors.Default;
                }
            }
            // This uses the SequenceGuid argument, the sequence that was just loaded.
            procedureGUIDs = GetProcedureGuidList(SequenceGuid);

            // The success notice is sent whenever this point is reached, even when no procedure
            // was added.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 1014, string.Format(
                                                                     global::CalroVex.ThermalResources.Properties.Resources.NotifyLoadedProcedureFileSuccessfully,
                                                                     xmlFileName));
            SetStatusBarLabel(global::CalroVex.ThermalResources.Properties.Resources.Ready, 0.0);
            return procedureGUIDs;
        }

        /// <summary>
        /// Sets the status bar label.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="pct">The PCT.</param>
        public static void SetStatusBarLabel(string text, double pct)
        {
            // Off the UI thread the call does nothing, because WinForms controls and
            // Application.DoEvents belong to the UI thread.
            if (!IsUIThread) return;
            // If the main application does not implement IHasInstrument, or its instrument is not
            // a ThermalInstrument, nothing is shown.
            var ihasinstr = (object)MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument;
            if (ihasinstr != null)
            {
                var instrument = ihasinstr.Instrument as ThermalInstrument;
                if (instrument != null && instrument.StatusbarProgress != null)
                {
                    var strip = GetObjectField("BaseUIItem", instrument.StatusbarProgress) as Divelements.SandRibbon.ProgressBar;
                    if (strip != null)
                    {
                        // The bar is visible only when the truncated percent is neither 0 nor 100:
                        // 0.5 truncates to 0 and stays hidden, 99.9 becomes 99 and shows, and 100
                        // hides it.
                        strip.Visible = ((int)pct != 0 && (int)pct != 100);
                    }
                    // PercentComplete takes a fraction, so pct 50 is set as 0.5.
                    instrument.StatusbarProgress.PercentComplete = pct/100.0;
                }
                if (instrument != null && instrument.StatusbarStatusLabel != null)
                {
                    instrument.StatusbarStatusLabel.Text = text;
                    //The label text will be changed before this function is called, but UI won't be showing changes until threads stop running
                    //That is, the label text will be displayed after the operation has done generating our desired text.
                    //So, we need to give the window a chance to update.
                    var cur = MainApp.App.MainForm.Cursor;      //Don't know why DoEvents will change the cursor to default
                    // DoEvents processes pending window messages so the new label paints during a
                    // long operation; the cursor is saved before it and put back after it.
                    Application.DoEvents();
                    MainApp.App.MainForm.Cursor = cur;
                }
            }
        }

        /// <summary>
        /// Check file type.
        /// </summary>
        /// <param name="xmlFileName">Name of the XML file.</param>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="accessor">iiAccessor object</param>
        /// <returns>true if desired type</returns>
        public static bool CheckFileType(string xmlFileName, [Localizable(false)]string fileType, iiAccessor accessor)
        {
            //make sure the specified file has right extension and is exist
            if (!File.Exists(xmlFileName))
            {
                // A missing file shows an error dialog and returns false, so callers get no
                // exception from this method.
                TAMessageBox.Show(MainApp.App.MainForm, string.Format(global::CalroVex.ThermalResources.Properties.Resources.VerifyXmlFile, fileType),
                    string.Format(global::CalroVex.ThermalResources.Properties.Resources.iiAccessor_CheckFileType_The_specified_file___0___could_not_be_found_, xmlFileName),
                    MessageBoxIcon.Error);
                return false;
            }

            // Verify that it is a valid file based on some string parsing...
            char[] buffer = new char[4096];
            // At most 4095 characters are read; the rest of the 4096-character buffer stays '\0',
            // so only the start of the file is inspected.
            using (TextReader tr = new StreamReader(xmlFileName))
            {
                tr.ReadBlock(buffer, 0, buffer.Length - 1);
                tr.Close();
            }
            var tempXmlFileStr = new string(buffer);
            var fileTypeAndVersion = string.Format("<{0} ", fileType);
            // The opening tag, for example "<Sequence " with its trailing space, must begin at
            // character 38, 39 or 40. A tag found at 39 passes, while one at 0, or an absent tag
            // (-1), fails.
            var firstTypeIndex = tempXmlFileStr.IndexOf(fileTypeAndVersion, StringComparison.Ordinal);
            if (firstTypeIndex < 38 || firstTypeIndex > 40)
            {
                TAMessageBox.Show(MainApp.App.MainForm, string.Format(global::CalroVex.ThermalResources.Properties.Resources.VerifyXmlFile, fileType),
                    string.Format("The specified file is not a {0} file. The operation is canceled.", fileType),
                    MessageBoxIcon.Error);
                return false;
            }

            // Next the quoted instrument-specific type is looked for; with InstType "X" this is
            // type="Sequence-X", the value SaveToASequenceFile writes.
            fileTypeAndVersion = string.Format("type=\"{0}-{1}\"", fileType, accessor.Startup.InstType);
            if (tempXmlFileStr.IndexOf(fileTypeAndVersion, StringComparison.Ordinal) < 0)
            {
                //CSTI will accept sequence file
                if (fileType == "Sequence") return true;
                // Sequence files have already returned true above, so this unquoted
                // type=<fileType> search runs only for other file types.
                fileTypeAndVersion = string.Format("type={0}", fileType);
                if (tempXmlFileStr.IndexOf(fileTypeAndVersion, StringComparison.Ordinal) < 0)
                {
                    // When neither form is found, the user is asked Yes or No, and the lambda
                    // passed last fetches a default answer from the modal dialog result provider.
                    // No rejects the file and Yes falls through to true.
                    if (TAMessageBox.Show(MainApp.App.MainForm, string.Format(global::CalroVex.ThermalResources.Properties.Resources.VerifyXmlFile, fileType),
                        string.Format(global::CalroVex.ThermalResources.Properties.Resources.UndeterminedXmlInstrumentType, accessor.Startup.InstTypeName),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_iiAccessor_PromptUndeterminedXmlInstrumentType()) == DialogResult.No)
                    {
                        return false;
                    }
                }
                else
                {
                    // The unquoted type was found but the quoted instrument-specific one was not,
                    // so the file is rejected with an error dialog and the user is given no
                    // choice.
                    TAMessageBox.Show(MainApp.App.MainForm, string.Format(global::CalroVex.ThermalResources.Properties.Resources.VerifyXmlFile, fileType),
                        string.Format(global::CalroVex.ThermalResources.Properties.Resources.UnmatchedXmlInstrumentType, accessor.Startup.InstType),
                        MessageBoxIcon.Error);
                    return false;
                }
            }
            
            // Reached when the quoted type matched, when a Sequence file lacked it, or when the
            // user answered Yes.
            return true;

        }

        /// <summary>
        /// save current procedure to a xml file
        /// </summary>
        /// <param name="xmlFileName">Name of the XML file.</param>
        /// <param name="sequenceGuid"></param>
        public void SaveToASequenceFile(string xmlFileName, string sequenceGuid)
        {
            // A target path that contains the login host and "TAShare" returns without writing or
            // notifying while instrument share use is turned off.
            var loginUrl = startup.GetUrl();
            if (xmlFileName.Contains(loginUrl.Host) && xmlFileName.Contains("TAShare") && !TAXmlRpcProxyBase.UseInstrumentShare)
                return;
            string xmlMessage;
            var sequence = GetSequenceByGuid(sequenceGuid);
            // The type field is set to "Sequence-" plus InstType, which is what CheckFileType
            // looks for when the file is loaded again. Online, this changes only the local object,
            // because the XML comes from the instrument.
            SetObjectField("type", sequence, new object[] { "Sequence-" + startup.InstType });
            if (startup.InstOffline)
            {
                // Offline, the XML is serialized from the local object that was just tagged.
                xmlMessage = SerializeObjectToXmlString(sequence, startup.InstType, false);
            }
            else
            {
                string seqGetMethod = String.Format("Instrument.Sequences.{0}.xml", sequenceGuid);
                // Online, the XML comes from the instrument's copy of the sequence rather than the
                // local object.
                xmlMessage = (string)TAXmlRpcProxyBase.CallRemoteMethod(seqGetMethod, typeof(string), startup, TACommandType.GetCommand, "");
            }
            if (!String.IsNullOrEmpty(xmlMessage))
            {
                try
                {
                    // StreamWriter overwrites any existing file at this path.
                    using (TextWriter tw = new StreamWriter(xmlFileName))
                    {
                        tw.Write(xmlMessage);
                        tw.Close();
                    }
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 1012, string.Format(
                                                                   global::CalroVex.ThermalResources.Properties.Resources.NotifySavedProcedureFileSuccessfully,
                                                                   xmlFileName));
                }
                catch (Exception x)
                {
                    // Write failures are reported with code 1125, success with 1012, and an empty
                    // XML result with 1013.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1125, "SaveToASequenceFile: " + x.Message, x);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1013, string.Format(
                                                               global::CalroVex.ThermalResources.Properties.Resources.NotifySavedProcedureFileFailed,
                                                               xmlFileName));
            }
        }


        /// <summary>
        /// Gets the scheduled procedure.
        /// </summary>
        /// <param name="startupIn">The startup in.</param>
        /// <returns></returns>
        public string GetScheduledProcedure(InstStartupInfo startupIn)
        {
            // SchduledSeqGuid is filled only when it is empty, so later calls reuse the first
            // value found.
            if (string.IsNullOrEmpty(SchduledSeqGuid)) SchduledSeqGuid = GetScheduledSequence(startupIn);
            var activeProcedure = string.Format("Instrument.Sequences.{0}.Procedures.Select", SchduledSeqGuid);
            // A Get on Procedures.Select returns the guid of the selected procedure in the
            // scheduled sequence; a null reply becomes "".
            var sequenceGuid = (string) TAXmlRpcProxyBase.CallRemoteMethod(activeProcedure, typeof (string), startupIn, TACommandType.GetCommand, "");
            return sequenceGuid ?? "";
        }

        public string SetScheduledProcedure(string procedureGuidToSelect)
        {
            // The selection is set in SelectedSequenceGuid, not in SchduledSeqGuid, and the guid
            // the instrument reports back is returned, or "" for null.
            var method = string.Format("Instrument.Sequences.{0}.Procedures.Select", SelectedSequenceGuid);
            var guid = (string)TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string), startup, TACommandType.SetCommand, procedureGuidToSelect);
            return guid ?? "";
        }

        /// <summary>
        /// Get alias string from given id from instrument.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetInstString([Localizable(false)] string id)
        {
            // This overload always uses this accessor's own startup.
            return TAXmlRpcProxyBase.GetInstString(id, startup);
        }

        public string GetInstStringWithDefault(string id, string defaultString)
        {
            var str = TAXmlRpcProxyBase.GetInstString(id, startup);
            // A lookup that returns the id itself is treated as a miss; for id "X.Y", a reply of
            // "X.Y" yields defaultString.
            return str == id ? defaultString : str;
        }

        /// <summary>
        /// Get alias string from given id from instrument.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="startup">if null the design accessor's startup is used</param>
        /// <returns></returns>
        public static string GetInstString([Localizable(false)] string id, InstStartupInfo startup = null)
        {
            // With no startup given, the design accessor's startup is used; if there is no design
            // accessor, null is passed to the proxy.
            if (startup == null)
            {
                var designAccessor = GetDesignAccessor(null);
                if (designAccessor != null) startup = designAccessor.startup;
            }
            return TAXmlRpcProxyBase.GetInstString(id, startup);
        }


        /// <summary>
        /// Takes the number of replacement args from the segment's format string,
        /// fills them with the segment's argument values and returns the formatted string.
        /// </summary>
        /// <param name="segment"></param>
        /// <returns>Formatted segment string</returns>
        public static string GetFormatedSegmentString(object segment)
        {
            // A null segment formats as an empty string.
            if (segment == null) return string.Empty;

            // If the FormatString holds a segment id, the localized segment text for that id
            // replaces it.
            var format = GetObjectField("FormatString", segment) as string;
            string idstr = GetSegmentID(format);
            if (!string.IsNullOrEmpty(idstr))
            {
                format = TAXmlRpcProxyBase.GetLocalizedSegment(idstr);
            }
            if (string.IsNullOrEmpty(format)) return string.Empty;
            var valueArray = GetObjectField("Arguments", segment) as List<object>;
            // Arguments must be a List<object>; anything else throws ArgumentException instead of
            // returning text.
            if (valueArray == null) throw new ArgumentException(global::CalroVex.ThermalResources.Properties.Resources.iiAccessor_GetFormatedSegmentString_The_segment_has_not_be_created_correctly, "segment");

            // A format without '|' returns a resource message in place of the segment text,
            // without throwing.
            if(format.IndexOf('|') < 0)
                return global::CalroVex.ThermalResources.Properties.Resources.iiAccessor_GetFormatedSegmentString_Incorrect_segment_format_string__It_should_be__Segment_name___display_format_;
            // The display part follows the first '|': "Ramp|{0} to {1}" gives "{0} to {1}", which
            // splits on '}' into 3 parts, so 2 arguments are read.
            var segmentString = format.Split('|')[1].Trim();
            var i = segmentString.Split('}');
            // With no '}' there are no placeholders, and the display text is returned as it is.
            if (i.Length == 1)  //for type with no variable segment
                return segmentString;

            try
            {
                // The count is the number of '}' characters, so "{0} {0}" reads two arguments even
                // though only one index is used.
                var argCount = i.Length - 1;
                int j;
                object[] argVals = new object[argCount];
                var accessor = GetDesignAccessor(null);
                for (j = 0; j < argVals.Length; j++)
                {
                    // Each argument's value is read by calling its GetDataSetValue method through
                    // reflection and casting the result to string.
                    var valueString = (string)valueArray[j].GetType().InvokeMember("GetDataSetValue", BindingFlags.InvokeMethod, null, valueArray[j], null);
                    var lookupValueString = GetInstString(valueString, accessor == null ? null : accessor.Startup);
                    // Only arguments whose type name starts with "TAListSet" use the instrument
                    // string lookup; all others keep the raw value, although the lookup is made
                    // for every argument.
                    argVals[j] = valueArray[j].GetType().Name.IndexOf("TAListSet",
                                                                    StringComparison.Ordinal) == 0
                                     ? lookupValueString
                                     : valueString;
                }
                return string.Format(segmentString, argVals);
            }
            catch (Exception x)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1126, x.Message, x);
                return "";
            }
        }


        /// <summary>
        /// Procedures the method.
        /// </summary>
        /// <param name="procedureGuid">The procedure guid.</param>
        /// <param name="sequence"></param>
        /// <returns></returns>
        public object GetProcedure(string procedureGuid, object sequence, bool refreshFromInstrument = false)
        {
            // A missing guid or a null sequence returns null without touching the cache.
            if ((String.IsNullOrEmpty(procedureGuid)) || sequence == null) return null;
            string sequenceGuid = GetObjectProperty("Id", sequence) as String;
            var procedure = CallObjectMethod("GetRegisteredProcedure", sequence, procedureGuid);
            // The instrument is queried only for guids in the procedureGUIDs field; otherwise the
            // cached value, possibly null, is returned even when a refresh is asked for.
            if ((refreshFromInstrument || procedure == null) && GetIndexFromStringArray(procedureGUIDs, procedureGuid) >= 0)
            {
                // For sequence "s" and procedure "p", the path is
                // "Instrument.Sequences.s.Procedures.p.xml".
                var procMethod = String.Format("Instrument.Sequences.{0}.Procedures.{1}.xml", sequenceGuid, procedureGuid);
                var procedureType = GetInstObjecTypeByName("Procedure", instance);
                var procXml = (string)TAXmlRpcProxyBase.CallRemoteMethod(procMethod, typeof(string), startup, TACommandType.GetCommand, null);
                if (!String.IsNullOrEmpty(procXml))
                {
                    procedure = DeserializeXmlStringToObject(procedureType, procXml, Startup.InstType, IsDataFileAccessor());
                    // A successfully deserialized procedure is cached on its sequence for later
                    // calls.
                    if (procedure != null) CallObjectMethod("SetRegisteredProcedure", sequence, procedureGuid, procedure);
                }
            }
            return procedure;
        }

        /// <summary>
        /// Determines whether [is live procedure last uid].
        /// </summary>
        public static bool IsLiveProcedureLastGuid
        {
            get
            {
                // The result is true unless there are procedure guids and live data with a guid,
                // in which case it is whether the live guid equals the last entry in the list.
                var accessor = GetInstAccessor(null);
                var lastprocedureGuidLive = true;
                if (accessor.procedureGUIDs != null && accessor.procedureGUIDs.Length != 0 && LiveData != null && LiveData.ProcGuid != null)
                    lastprocedureGuidLive = LiveData.ProcGuid == accessor.procedureGUIDs[accessor.procedureGUIDs.Length - 1];
                return lastprocedureGuidLive;
            }
        }


        /// <summary>
        /// Gets the procedure GUID list.
        /// </summary>
        /// <returns>list of procedure in sequence</returns>
        public string[] GetProcedureGuidList(string sequenceGuid)
        {
            // Offline, sequenceGuid is ignored; the offline list is rebuilt and the procedureGUIDs
            // field is returned.
            if (startup.InstOffline)  //if instrument is offline return the refreshed offline list
            {
                refreshOfflineProcedureGuid();
                return procedureGUIDs;
            }

            //if instruments not offline return all the procedures guid
            var method = String.Format("Instrument.Sequences.{0}.Procedures.List", sequenceGuid);
            // Online, the instrument's list for the sequence is returned, with null replaced by an
            // empty array.
            var list = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string[]),
                 startup, TACommandType.GetCommand, null)) ?? new string[0];
            return list;

        }

            /// <summary>
            /// Sets the procedure GUID list.
            /// </summary>
            /// <param name="newGuids">The new guids.</param>
            /// <param name="sequenceGuid">offline: OfflineSeqGuid, online sequenceGuidList, designtime don't care</param>
            /// <returns></returns>
        public string[] SetProcedureGuidList(string[] newGuids, string sequenceGuid)
        {
            // Offline, the work is handed to SetOfflineProcedureGuidList with both arguments.
            if (startup.InstOffline) return SetOfflineProcedureGuidList(newGuids, sequenceGuid);

            //!online
            var method = String.Format("Instrument.Sequences.{0}.Procedures.List", sequenceGuid);
            // Online, the new order is sent with a Set command, and the list that the instrument
            // returns is passed back, or an empty array for null.
            var newUids = (string[])TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string[]),
                startup, TACommandType.SetCommand, newGuids);
            return newUids ?? new string[0];
        }

        /// <summary>
        /// Gets the user mode.
        /// </summary>
        /// <param name="startup"></param>
        /// <returns></returns>
        public static TAListSet<string> GetUserMode(InstStartupInfo startup)
        {
            // The reply is read with a Get command on the UserMode preference; it may be null.
            var modes = CastTo<TAListSet<string>>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.UserMode",
                   typeof(TAListSet<string>),
                    startup, TACommandType.GetCommand, null));
            return modes;
        }

        public static void SetInstrumentUserLevel(InstStartupInfo startup)
        {
            // The user level is parsed ignoring case; a name that is not a UserLevels member makes
            // Enum.Parse throw.
            var level = (UserLevels)Enum.Parse(typeof(UserLevels), startup.UserLevel, true);
            // Both the read and the write use the instrument accessor's startup, not the startup
            // passed in, which supplies only the user level.
            var modes = GetUserMode(GetInstAccessor(null).Startup);
            // Nothing is changed when the mode list is missing or has no selection.
            if (modes == null || modes.selections.Length == 0) { return; };
            // The fourth dot-separated part of the selected item is kept for comparison; for
            // example, "A.B.C.Tech" gives "Tech".
            var previousLevel = modes.items[modes.selections[0]].Split(new[] { '.' })[3];
            // Levels map to item index 0, 1 or 2; any level not listed keeps the current
            // selection.
            switch (level)
            {
                case UserLevels.OEM:
                case UserLevels.ServiceControlled:
                case UserLevels.Director:
                    modes.selections = new int[] { 0 };
                    break;
                case UserLevels.Technician:
                    modes.selections = new int[] { 1 };
                    break;
                case UserLevels.Operator:
                case UserLevels.Lab:
                    modes.selections = new int[] { 2 };
                    break;
            }

            var afterLevel = modes.items[modes.selections[0]].Split(new[] { '.' })[3];
            // No write is sent when the newly selected item has the same fourth part as before.
            if (afterLevel == previousLevel) { return; }

            // Only a changed mode is written back to the instrument.
            SetUserMode(modes, GetInstAccessor(null).Startup);
        }


        /// <summary>
        /// Sets the user mode.
        /// </summary>
        /// <param name="modes">The modes.</param>
        /// <param name="startup"></param>
        /// <returns></returns>
        public static TAListSet<string> SetUserMode(TAListSet<string> modes, InstStartupInfo startup)
        {
            var modelist = CastTo<TAListSet<string>>.From(TAXmlRpcProxyBase.CallRemoteMethod(
                    "Instrument.Preferences.UserMode", typeof(TAListSet<string>),
                    startup, TACommandType.SetCommand, modes));
            return modelist;
        }

        #endregion //some common RPC calls

        #region IDisposable Members

        /// <summary>
        /// Clearing both events drops their subscribers from this accessor; nothing else is
        /// released here.
        /// </summary>
        public void Dispose()
        {
            SelectedSequenceChanged = null;
            SelectedProcedureChanged = null;
        }

        #endregion

        public static string GetGuardianTmpFileName(string fileName)
        {
            // The system temp folder is created if it is missing, and the result is that folder
            // combined with the file name without its directory or extension. For example,
            // "C:\x\run.xml" gives "<temp>\run".
            string fileWithoutGuiPath = Path.GetTempPath();
            if (!Directory.Exists(fileWithoutGuiPath))
            {
                Directory.CreateDirectory(fileWithoutGuiPath);
            }
            return Path.Combine(fileWithoutGuiPath, Path.GetFileNameWithoutExtension(fileName));
        }


        #region region similar to the iiGuardian

        static string instVersion = "";

        internal static bool syncThreadRunning = false;


        #region mulitple instruments

        static Dictionary<string, PictureBox> startupDictionary = new Dictionary<string, PictureBox>();
        /// <summary>
        /// Static, so one map of accessors keyed by string is shared by every instance.
        /// </summary>
        static Dictionary<string, iiAccessor> accessorDictionary = new Dictionary<string, iiAccessor>();

        #endregion


        static DictionarySr<string, string> _englishStrings = new DictionarySr<string, string>();

        #endregion region similar to the iiGuardian

        public static String LocalLastUsedTemplatePath = "";

        #region AutoCalibration

        /// <summary>
        /// The auto-calibration fields are static and shared by all accessors in the process.
        /// </summary>
        public static List<Guid> autoCalProcList = new List<Guid>();
        public static string autoCalCurrentType = null;
        public static double autoCalVerificationEnthalpy = 0.00;
        public static double autoCalVerificationTemperature = 999.00;
        public static bool autoCalOnVerFailCalibration = false;
        #endregion

    }
}
