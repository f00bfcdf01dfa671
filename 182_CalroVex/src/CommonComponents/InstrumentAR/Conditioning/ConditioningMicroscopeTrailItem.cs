/*
 * Ties microscope recording to a conditioning run. When a motor command is about to be sent, or
 * has been sent, it starts video capture on the step's selected microscope accessory, optionally
 * blocking for the pre-recording time. The accessory's RecordingStopped event hands back the
 * produced file definitions and can stop the test on error. After the run, capture is stopped and
 * those files are either attached to the results file or saved as external files with metadata
 * text, depending on the accessory's StoreVideoWithResults flag. RecordingDone, Microscope,
 * FileDefinitions and the reset event are the state shared between the start path, the event
 * handler and the storage path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Run trail item for a microscope conditioning step; one instance keeps the recording state
    /// for one run and is torn down through Dispose.
    /// </summary>
    internal class ConditioningMicroscopeTrailItem : IRunTrailItem, ICameraTrailItem, IMotorTrailItem, IDisposable
    {
        #region Private Constants

        /// <summary>
        /// Identifiers passed with the status message and the errors this class raises; each
        /// constant is used in exactly one place below.
        /// </summary>
        private const ushort VideoCaptureStopStatusId = 35455;
        private const ushort VideoRecordingStopFailedId = 35444;
        private const ushort VideoRecordingStartFailedId = 35443;
        private const ushort RecordImageFailedId = 35445;
        private const ushort SaveVideoAttachmentFailedId = 35460;
        private const ushort SaveImageAttachmentFailedId = 35461;
        private const ushort SaveExternalFilesFailedId = 35462;

        #endregion //Private Constants

        #region Private Properties

        private ConditioningMicroscopeStep ConditioningStep { get; set; }
        /// <summary>
        /// Set only after the accessory accepts a start and never cleared, so capture is started at
        /// most once per instance even though both motor hooks can request it.
        /// </summary>
        private bool RecordingDone { get; set; }

        /// <summary>
        /// Null until a capture start succeeds; AfterRun and the RecordingStopped handler do
        /// nothing with files or test stopping while it is null.
        /// </summary>
        private MicroscopeAccessory Microscope { get; set; }

        /// <summary>
        /// Starts empty and is replaced, not appended to, with a copy of the list carried by each
        /// RecordingStopped event.
        /// </summary>
        private List<ImageFileInformation> FileDefinitions { get; set; }

        #endregion //Private Properties

        /// <summary>
        /// Starts unsignalled; it is reset before every start and set by the RecordingStopped
        /// handler, which lets the pre-recording wait end early when recording stops.
        /// </summary>
        private readonly ManualResetEvent _recordingStoppedEvent = new ManualResetEvent(false);

        #region Public Methods

        public ConditioningMicroscopeTrailItem(ConditioningMicroscopeStep conditioningStep)
        {
            ConditioningStep = conditioningStep;
            FileDefinitions = new List<ImageFileInformation>();
        }

        /// <summary>
        /// Stops capture first, then stores whatever files the handler has collected. With no
        /// files, or no successful start, it returns NoError without touching the results file. The
        /// storage branch matches the attachment or external association chosen when capture
        /// started.
        /// </summary>
        public ActualCommsError AfterRun(IResultsFile resultsFile)
        {
            var commsError = ActualCommsError.NoError;
            StopVideoCapture();
            if (FileDefinitions.Count > 0 && Microscope != null)
            {
                if (Microscope.StoreVideoWithResults)
                {
                    commsError = StoreFilesAsAttachment(resultsFile);
                }
                else
                {
                    commsError = StoreExternalFiles(resultsFile);
                }
            }
            return commsError;
        }

        #region ITrailItem implementation
        public ProcedureType ProcedureType
        {
            get { return ProcedureType.AttachableFile; }
        }

        public int RampType
        {
            get { return (int)ConditioningTypes.ConditioningMicroscope; }
        }

        public int AccessoryType
        {
            get { return (int)ArAccessoryType.Microscope; }
        }

        public bool Enabled { get; set; }
        #endregion

        #region IHasAddVariablesIfRequired
        /// <summary>
        /// Writes the microscope settings into the owning file's pool when the zone has one, and
        /// always into the zone's own pool. It returns false in every case.
        /// </summary>
        public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
        {
            if (zone.File != null)
            {
                StoreMicroscopeSettings(zone.File.ScalarPool);
            }

            StoreMicroscopeSettings(zone.ScalarPool);
            return false;
        }
        #endregion

        #region ICustomDataConfige impl
        /// <summary>
        /// Contributes no extra data-configuration variables.
        /// </summary>
        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            return new List<DataConfigurationToVariable>();
        }
        #endregion

        #region IStepProcess impl
        /// <summary>
        /// Step-level hooks need no work for this item and report success.
        /// </summary>
        public ActualCommsError BeforeStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }
        public ActualCommsError AfterStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }
        public ActualCommsError AfterExperiement(ResultsHandler.InstrumentGeneral.IProcedure procedure)
        {
            return ActualCommsError.NoError;
        }
        #endregion
        #region ICameraTrailItem impl
        /// <summary>
        /// While the step is not recording, returns a copy of the accessory's last image, or null
        /// when no microscope is selected. While recording is enabled it returns null and reports
        /// capturingVideo as true. isGrayScale is reported as true on both paths.
        /// </summary>
        public Image CreateCopyOfLastCapturedImage(out bool capturingVideo, out bool isGrayScale)
        {
            Image bitmap = null;
            isGrayScale = true;
            if (!ConditioningStep.RecordingEnabled)
            {
                var microscopeAccessory = ConditioningStep.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
                if (microscopeAccessory != null)
                {
                    bitmap = microscopeAccessory.CreateCopyOfLastCapturedImage();
                }
                capturingVideo = false;
            }
            else
            {
                capturingVideo = true;
            }

            return bitmap;
        }
        #endregion
        #region IMotorStepProcess impl
        /// <summary>
        /// Starts capture ahead of the motor command only when recording is enabled and
        /// PreRecordingTime is positive. The call then blocks, so with PreRecordingTime 2.5 the
        /// caller waits up to 2500 ms.
        /// </summary>
        public ActualCommsError BeforeMotorCommandSent(IResultsZone zone)
        {
            var commsError = ActualCommsError.NoError;
            if (!RecordingDone)
            {
                if (ConditioningStep.RecordingEnabled && ConditioningStep.PreRecordingTime > 0)
                {
                    commsError = StartVideoCapture(zone, ConditioningStep.PreRecordingTime);
                }
            }
            return commsError;
        }
        /// <summary>
        /// Starts capture with no wait. If the pre-recording start already succeeded, RecordingDone
        /// makes this a no-op; if that start failed, this is a second attempt.
        /// </summary>
        public ActualCommsError OnMotorCommandSent(IResultsZone zone)
        {
            var commsError = ActualCommsError.NoError;
            if (!RecordingDone)
            {
                if (ConditioningStep.RecordingEnabled)
                {
                    commsError = StartVideoCapture(zone, 0);
                }
            }
            return commsError;
        }

        #endregion
        /// <summary>
        /// Looks up the selected accessory again instead of using Microscope, so a stop is
        /// requested even when no start succeeded. AfterRun and Dispose both call it, so it can run
        /// twice for one run.
        /// </summary>
        public void StopVideoCapture()
        {
            var microscopeAccessory = ConditioningStep.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
            if (microscopeAccessory != null)
            {
                try
                {
                    microscopeAccessory.StopCapturingVideo(Resources.VideoCaptureCompleted, VideoCaptureStopStatusId);
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown; any other failure is only shown to the user, so
                    // stopping never fails the caller.
                    throw;
                }
                catch (Exception e)
                {
                    MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Elevated, VideoRecordingStopFailedId, string.Format(Resources.VideoRecordingFailedStop, e.Message), e, false, false);
                }
            }
        }

        /// <summary>
        /// Stops capture, detaches the handler added at start, and closes the wait handle. The
        /// handle is created in the field initializer, so the null check always passes.
        /// </summary>
        public void Dispose()
        {
            StopVideoCapture();
            if (Microscope != null)
            {
                Microscope.RecordingStopped -= Microscope_RecordingStopped;
            }
            if (_recordingStoppedEvent != null)
            {
                _recordingStoppedEvent.Close();
            }
        }
        #endregion //Public Methods

        #region Private Methods
        /// <summary>
        /// Starts capture on the selected accessory and returns NoError when none is selected. On a
        /// successful start it records the accessory, subscribes to RecordingStopped and optionally
        /// waits. A refused start leaves RecordingDone false and returns the error from the out
        /// parameter.
        /// </summary>
        private ActualCommsError StartVideoCapture(IResultsZone zone, double preRecordingTime)
        {
            var commsError = ActualCommsError.NoError;

            var microscopeAccessory = ConditioningStep.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
            if (microscopeAccessory != null)
            {
                try
                {
                    // Files are marked as attachments when the accessory stores video with the
                    // results, otherwise as external; AfterRun later makes the same choice.
                    var associatedFileType = ImageFileInformation.ImageFileAssociation.External;
                    if (microscopeAccessory.StoreVideoWithResults)
                    {
                        associatedFileType = ImageFileInformation.ImageFileAssociation.Attachment;
                    }
                    var imageFileManager = microscopeAccessory.Instrument.ImageFileManager;
                    // Clears any earlier stop signal so a previous recording cannot cut the coming
                    // pre-recording wait short.
                    _recordingStoppedEvent.Reset();
                    // The scalar source is the accessory's own accessor when the step uses
                    // existing settings, otherwise the step itself; the step is always passed as
                    // the second source.
                    if (microscopeAccessory.StartCapturingVideo(false,
                        imageFileManager,
                       ConditioningStep.UseExisting ? microscopeAccessory.GetScalarAccessor() : ConditioningStep,
                        ConditioningStep,
                        new RunTestMetadataWriter(zone),
                        associatedFileType, out commsError))
                    {
                        RecordingDone = true;
                        Microscope = microscopeAccessory;
                        Microscope.RecordingStopped += Microscope_RecordingStopped;
                        if (preRecordingTime > 0)
                        {
                            // Seconds are converted to milliseconds and truncated: 1.5 gives 1500
                            // ms and 0.0004 gives 0. WaitOne returns early if the handler sets the
                            // event.
                            _recordingStoppedEvent.WaitOne((int)(preRecordingTime * 1000));
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Other exceptions become a start-failure error carrying the full exception
                    // text, which leaves RecordingDone false.
                    commsError = new ActualCommsError(VideoRecordingStartFailedId, string.Format(Resources.VideoRecordingFailedStart, e), string.Empty);
                }
            }

            return commsError;
        }

        /// <summary>
        /// When the stop reports an error for a recording this item started, the test is stopped.
        /// The reason is the event's FailReason, or a record-image error built from the exception
        /// when FailReason is NoError but an exception is present. The event is set before the file
        /// list is copied, so a woken waiter may run before FileDefinitions changes.
        /// </summary>
        private void Microscope_RecordingStopped(object sender, RecordingStoppedEventArgs e)
        {
            if (e.HasError && Microscope != null)
            {
                var ace = e.FailReason;
                if (ace.IsNoError && e.Exception != null)
                {
                    ace = new ActualCommsError(RecordImageFailedId, string.Format(Resources.MicroscopeFailedRecordImage, e.Exception), string.Empty);
                }
                Microscope.Instrument.StopTest(ace);
            }
            _recordingStoppedEvent.Set();
            if (e.FileDefinitions != null && Microscope != null)
            {
                FileDefinitions = new List<ImageFileInformation>(e.FileDefinitions);
            }
        }

        /// <summary>
        /// Stores every file in order. The index counts all files, whatever their kind and whether
        /// they succeeded, so bitmap, video, bitmap get 0, 1, 2. Each result is folded into
        /// commsError through UpdateFailReason, and one failure does not stop the remaining files.
        /// </summary>
        private ActualCommsError StoreFilesAsAttachment(IResultsFile resultsFile)
        {
            var commsError = ActualCommsError.NoError;
            int attachmentIndex = 0;
            foreach (var fileDefinition in FileDefinitions)
            {
                if (fileDefinition.IsBitmap)
                {
                    commsError = ActualCommsError.UpdateFailReason(StoreBitmapAsAttachment(resultsFile, fileDefinition, attachmentIndex), commsError);
                }
                else
                {
                    commsError = ActualCommsError.UpdateFailReason(StoreVideoAsAttachment(resultsFile, fileDefinition, attachmentIndex), commsError);
                }
                attachmentIndex++;
            }
            return commsError;
        }
        /// <summary>
        /// Needs at least one zone, because the recording type and frame metadata are read from the
        /// first zone's pool; an empty results file yields NoError and nothing is attached. The
        /// wrapper refers to the video by its file name and index.
        /// </summary>
        private static ActualCommsError StoreVideoAsAttachment(IResultsFile resultsFile, ImageFileInformation fileDefinition, int attachmentIndex)
        {
            var ace = ActualCommsError.NoError;
            if (resultsFile.Count > 0)
            {
                try
                {
                    var firstZone = resultsFile[0];
                    var recordingType = (MicroscopeVideoRecordingType)firstZone.ScalarPool[ARScalarIds.ArMicroscopeRecordingType].GetInt();

                    var metadata = MakeVideoWrapperValueList(firstZone.ScalarPool, recordingType);
                    var imageWrapper = new VideoWrapper(fileDefinition.FileName, fileDefinition.AttachmentVideoFormat, metadata) { Recorded = fileDefinition.FileDateTime, Index = attachmentIndex };
                    resultsFile.AddAttachment(new Attachment(AttachmentType.Video, imageWrapper));
                    // Links the file definition to the results document before its display name is
                    // derived from that document's name.
                    fileDefinition.AssociatedFileName = resultsFile.Doc.FileName;
                    fileDefinition.AssociatedFile = resultsFile;
                    UpdateVideoDisplayName(resultsFile.Doc.FileName, fileDefinition, attachmentIndex, recordingType);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    ace = new ActualCommsError(SaveVideoAttachmentFailedId, string.Format(Resources.MicroscopeFailedSaveVideoAttachment, fileDefinition.FileName, e), string.Empty);
                }
            }
            return ace;
        }

        /// <summary>
        /// 3D stack recordings get a numbered display name built from the stack format and the
        /// attachment index; other recording types use the plain file name.
        /// </summary>
        private static void UpdateVideoDisplayName(string resultsFileName, ImageFileInformation fileDefinition, int attachmentIndex, MicroscopeVideoRecordingType recordingType)
        {
            if (recordingType == MicroscopeVideoRecordingType.ThreeDStack)
            {
                fileDefinition.FileNameWithNumberFormat = fileDefinition.FileNameWithNumberFormat = Resources.ThreeDStackFileAndStackName;
                fileDefinition.SetDisplayNameToFileNameWithNumber(resultsFileName, attachmentIndex);
            }
            else
            {
                fileDefinition.SetDisplayNameToFileName(resultsFileName);
            }
        }

        /// <summary>
        /// Metadata kept with a video attachment: frame count and frame rate from the pool, plus
        /// the recording type stored as a double.
        /// </summary>
        private static VideoWrapperValueList MakeVideoWrapperValueList(ScalarPool scalars, MicroscopeVideoRecordingType recordingType)
        {
            var valueList = new VideoWrapperValueList() { Values = { new VideoWrapperValueDouble() { Id = ARScalarIds.ArMicroscopeFrameCount, Value = scalars[ARScalarIds.ArMicroscopeFrameCount].GetDouble() }, new VideoWrapperValueDouble() { Id = ARScalarIds.ArMicroscopeFrameRate, Value = scalars[ARScalarIds.ArMicroscopeFrameRate].GetDouble() }, new VideoWrapperValueDouble() { Id = ARScalarIds.ArMicroscopeRecordingType, Value = (int)recordingType } } };
            return valueList;
        }

        /// <summary>
        /// Loads the bitmap from its file path and attaches it with its format and timestamp.
        /// Unlike videos, it does not check that the results file has zones, and its display name
        /// is always numbered by attachment index.
        /// </summary>
        private static ActualCommsError StoreBitmapAsAttachment(IResultsFile resultsFile, ImageFileInformation fileDefinition, int attachmentIndex)
        {
            var ace = ActualCommsError.NoError;
            try
            {
                var bmp = new Bitmap(fileDefinition.FileName);
                var imageWrapper = new ImageWrapper(bmp, fileDefinition.BitmapImageFormat, fileDefinition.FileDateTime);
                resultsFile.AddAttachment(new Attachment(AttachmentType.Image, imageWrapper));
                fileDefinition.AssociatedFileName = resultsFile.Doc.FileName;
                fileDefinition.AssociatedFile = resultsFile;
                fileDefinition.SetDisplayNameToFileNameWithNumber(resultsFile.Doc.FileName, attachmentIndex);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ace = new ActualCommsError(SaveImageAttachmentFailedId, string.Format(Resources.MicroscopeFailedSaveImageAttachment, fileDefinition.FileName, e), string.Empty);
            }
            return ace;
        }
        /// <summary>
        /// Saves each temporary file under a name derived from the results document, then writes a
        /// metadata text file for it. Returns NoError without saving anything when the results file
        /// has no zones or no microscope is selected. The first failure from saving, metadata
        /// writing or an exception records a single error and stops the loop, leaving the later
        /// files unsaved.
        /// </summary>
        private ActualCommsError StoreExternalFiles(IResultsFile resultsFile)
        {
            var commsError = ActualCommsError.NoError;
            if (resultsFile.Count > 0)
            {
                var firstZone = resultsFile[0];
                var microscopeZoneWrapper = new MicroscopeZoneWrapper(resultsFile, firstZone.ScalarPool);
                var metadataTextWriter = new MetadataTextWriter { SettingsProvider = microscopeZoneWrapper };
                var recordingType = (MicroscopeVideoRecordingType)firstZone.ScalarPool[ARScalarIds.ArMicroscopeRecordingType].GetInt();

                var microscopeAccessory = ConditioningStep.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
                if (microscopeAccessory != null)
                {
                    int stackIndex = 0;
                    foreach (var fileDef in FileDefinitions)
                    {
                        var fileName = ImageFileManager.GetExternalVideoFileName(fileDef, resultsFile.Doc.FileName);
                        string errorStatus;
                        try
                        {
                            // Contents-updated notifications are suppressed during the save; the
                            // finally block clears the flag on every path.
                            fileDef.IgnoreContentsUpdated = true;
                            errorStatus = microscopeAccessory.Instrument.ImageFileManager.SaveTemporaryFile(fileDef, fileName, fileDef.IsBitmap ? Resources.SaveImageFileTitle : Resources.SaveVideoFileTitle);
                            if (string.IsNullOrEmpty(errorStatus))
                            {
                                // Only after a successful save is the definition pointed at the
                                // results document and at its new file name.
                                fileDef.AssociatedFileName = resultsFile.Doc.FileName;
                                fileDef.AssociatedFile = resultsFile;
                                fileDef.IgnoreContentsUpdated = false;
                                fileDef.FileName = fileName;
                                fileDef.SetDisplayNameToFileName(fileName);

                                if (microscopeZoneWrapper.RecordingType == MicroscopeVideoRecordingType.ThreeDStack)
                                {
                                    List<double> piezoPositions = new List<double>();
                                    List<int> frameCounts = new List<int>();
                                    // stackIndex counts successfully saved files. When it reaches
                                    // the wrapper's 3D stack count, empty piezo and frame lists
                                    // are written for that file.
                                    if (stackIndex < microscopeZoneWrapper.ThreeDStackCount)
                                    {
                                        piezoPositions = microscopeZoneWrapper.Get3DStackPiezoPositions(stackIndex);
                                        frameCounts = microscopeZoneWrapper.Get3DStackFrameCounts(stackIndex);
                                    }
                                    errorStatus = metadataTextWriter.StoreMetadata(fileDef.FileName, string.Empty, stackIndex, piezoPositions, frameCounts);
                                }
                                else
                                {
                                    // Non-stack recordings always write metadata with index 0.
                                    errorStatus = metadataTextWriter.StoreMetadata(fileDef.FileName, string.Empty, 0);
                                }
                                stackIndex++;
                            }
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            // The exception text becomes the error status, so it ends the loop
                            // like any save failure.
                            errorStatus = e.ToString();
                        }
                        finally
                        {
                            fileDef.IgnoreContentsUpdated = false;
                        }

                        if (!string.IsNullOrEmpty(errorStatus))
                        {
                            commsError = new ActualCommsError(SaveExternalFilesFailedId, string.Format(Resources.MicroscopeFailedSaveExternalFiles, errorStatus), string.Empty);
                            break;
                        }
                    }
                }

            }
            return commsError;
        }

        /// <summary>
        /// Writes the accessory's settings as one transaction on the pool and does nothing when no
        /// microscope is selected. Illumination and piezo position are written only when the
        /// configuration flags include them, counter rotation only when it is available, and camera
        /// values only when a camera is present. Objective, focus, polarization and filter values
        /// are always written.
        /// </summary>
        private void StoreMicroscopeSettings(ScalarPool scalarPool)
        {
            var microscopeAccessory = ConditioningStep.Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
            if (microscopeAccessory != null)
            {
                var configurationType = microscopeAccessory.ConfigurationType;
                using (Transaction.On(scalarPool))
                {
                    if ((configurationType & MicroscopeConfigurationType.Illumination) != 0)
                    {
                        scalarPool[ARScalarIds.ArMicroscopeIllumination].SetValue(microscopeAccessory.Illumination);
                    }
                    if ((configurationType & MicroscopeConfigurationType.PiezoPosition) != 0)
                    {
                        scalarPool[ARScalarIds.ArMicroscopePiezoPositionActual].SetValue(microscopeAccessory.PiezoPosition);
                    }
                    if (microscopeAccessory.IsCounterRotationAvailable)
                    {
                        scalarPool[ARScalarIds.ArMicroscopeCounterRotationRatio].SetValue(microscopeAccessory.CounterRotationRatio);
                    }
                    if (microscopeAccessory.IsCameraAvailable)
                    {
                        scalarPool[ARScalarIds.ArMicroscopeExposureTime].SetValue(microscopeAccessory.ExposureTime);
                        scalarPool[ARScalarIds.ArMicroscopeFrameRate].SetValue(microscopeAccessory.FrameRate);
                        // The auto-gain mode is stored as its integer value.
                        scalarPool[ARScalarIds.ArMicroscopeGainAuto].SetValue((int)microscopeAccessory.GainAuto);
                        scalarPool[ARScalarIds.ArMicroscopeGain].SetValue(microscopeAccessory.Gain);
                    }
                    scalarPool[ARScalarIds.ArMicroscopeObjectiveName].SetValue(microscopeAccessory.ObjectiveName);
                    scalarPool[ARScalarIds.ArMicroscopeObjectiveCalibration].SetValue(microscopeAccessory.ObjectiveCalibrationValue);
                    scalarPool[ARScalarIds.ArMicroscopeObjectiveRadialPosition].SetValue(microscopeAccessory.ObjectiveRadialPosition);
                    scalarPool[ARScalarIds.ArMicroscopeFocusCorrectionFactor].SetValue(microscopeAccessory.FocusCorrectionFactor);
                    scalarPool[ARScalarIds.ArMicroscopePolarizationOn].SetValue(microscopeAccessory.PolarizationOn);
                    scalarPool[ARScalarIds.ArMicroscopeFilter].SetValue(microscopeAccessory.Filter);
                }
            }
        }
        #endregion //Private Methods
    }
}
