/*
 * Saves and loads queues of tests as binary sequence files, builds UI segment objects from
 * instrument segment ids, and exposes the tray, pan and standards properties that bindings watch.
 * A sequence file starts with an "Instrument Type:" header string. After it, each test is a pair
 * of blocks: the instrument procedure written by MercuryInstrumentItemBinaryWriter, then the
 * test's own legacy-format data. Loading reads these pairs in the same order, checks the header
 * against the current instrument type, adds all tests to the queue in one call and selects the
 * last matching one. WriteTest and ReadTest frame one test's data with a byte length, so a reader
 * can skip or rewind to land exactly on the next item. AddSegment and CreateUiSegmentFromId keep
 * UI segments paired with their instrument items through UniqueTag and segment ids.
 */
using Prism.Commands;
using Prism.Events;
using RequestCenter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using CalroVex.ThermalResources.Properties;
using CalroVex;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.Variables;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService.Model.Enums;
using Application = System.Windows.Forms.Application;
using BlendedRampSegment = CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments.SABlendRampGasSegment;
using SaBlendedStepSegment = CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments.SABlendedStepSegment;
using SaBlendedIncrementSegment = CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments.SABlendedIncrementSegment;
using BlendedGasSegment = CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments.SABlendGasSegment;

#pragma warning disable 1591
namespace CalroVex.MercuryCommonTestService.Model
{
#pragma warning disable CA1506
    public abstract partial class TestService : SelfService<ITestService>, ITestService, ITestsManagement
#pragma warning restore CA1506
    {
        #region Functions

        #region Sequence file management

        /// <summary>
        /// Loads every test in a sequence stream into the queue and gives each one the given
        /// status. The stream must be seekable, because Length and Position are read and Position
        /// is reset. With preserveTest false, each read test is replaced by the copy
        /// UpdateImportedTest returns. With preserveTest true, the read object is kept and only its
        /// segment tags are synced to the instrument data.
        /// </summary>
        private void AddSequenceToQueueFromStream(MercuryTestStatus status, Stream stream, bool preserveTest = false)
        {
            // An empty stream leaves the queue and the current selection unchanged.
            if (stream.Length == 0)
                return;

            // The reader is never disposed, so this method does not close the stream; the caller
            // keeps ownership of it.
            BinaryReader sr = new BinaryReader(stream);
            // The start position is saved so that, if the first string turns out not to be a
            // header, the read can be undone and the data parsed as a headerless file.
            var position = sr.BaseStream.Position;
            // This reads the length-prefixed string that BinaryWriter.Write(string) produces,
            // which is how SaveSequence and SaveTests write the header.
            var typeCheck = sr.ReadString();

            // A file without the header is treated as headerless. Such a file is accepted only
            // while the current instrument type is MercuryInstrumentTypes.Sunrise; for any other
            // type the load stops with an error.
            if (!typeCheck.Contains("Instrument Type:"))
            {
                // Rewinding is required because the string just read was really the start of the
                // first procedure block, not a header.
                sr.BaseStream.Position = position;

                // Assume its a default sunrise
                if (InstrumentService.GetInstrumentType != MercuryInstrumentTypes.Sunrise)
                {
                    // The message names the Sunrise type as the instrument the file belongs to,
                    // and nothing is added to the queue.
                    NotificationService.LogErrorMessage((int)ApplicationErrorCodes.ErrorLoadingQueueFile, string.Format(CultureInfo.InvariantCulture, Resources.FailedToLoad_SequenceFile, InstrumentService.GetLocalizedInstrumentType(MercuryInstrumentTypes.Sunrise)), true);
                    return;
                }
            }
            else
            {
                // Validate the instrument type is correct
                if (!typeCheck.Contains(((int)InstrumentService.GetInstrumentType).ToString(CultureInfo.InvariantCulture)))
                {
                    // The file's instrument type for the error message comes from the last
                    // character of the header. For example, the header "Instrument Type:7" parses
                    // to 7, which is then cast to MercuryInstrumentTypes to get its localized
                    // name.
                    var intType = int.Parse(typeCheck[typeCheck.Length-1].ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                    NotificationService.LogErrorMessage((int)ApplicationErrorCodes.ErrorLoadingQueueFile, string.Format(CultureInfo.InvariantCulture, Resources.FailedToLoad_SequenceFile, InstrumentService.GetLocalizedInstrumentType((MercuryInstrumentTypes)intType)), true);
                    return;
                }
            }

            // Tests are collected first and added only after the whole stream has been read. If
            // any read throws, the exception leaves this method before Add runs and none of the
            // file's tests reach the queue.
            var tests = new List<ITest>();
            // Each pass consumes one instrument procedure block followed by one test block, the
            // same pairing SaveSequence writes. The loop ends when the reader has used up exactly
            // the stream's length.
            while (stream.Position != stream.Length)
            {
                // A fresh generic procedure is requested on every pass so each test gets its own
                // procedure object to read into.
                var instrumentProc = InstrumentService.GetProcedureOfType(MercuryProcedureType.GenericProcedure);
                // The instrument data must be read before the test data, matching the write order;
                // reading them the other way round would misalign every later block.
                MercuryInstrumentItemBinaryReader.ReadFromBinary(instrumentProc, sr);
                var guiTest = CreateTest();
                guiTest.FromInstrument(instrumentProc, null);

                // Read UI Test
                ((ILegacyFormatReadable)guiTest).Read(sr, null, null);

                // Valid...get and populate
                var importedTest = guiTest;
                // In this branch the test read from disk is only a template. UpdateImportedTest is
                // called with keepAutoCalGuid true, so the auto-calibration link is kept, and the
                // clone it returns is what gets queued. Status is set on the template before the
                // call.
                if (preserveTest == false)
                {
                    guiTest.Status = status;
                    importedTest = UpdateImportedTest(guiTest, true);
                    // The template is disposed because only the clone from UpdateImportedTest is
                    // kept in the queue.
                    guiTest.Dispose();
                }
                else
                {
                    // IsBeingReadFromDisk is set to true only around the status and tag updates
                    // and then set back to false.
                    importedTest.IsBeingReadFromDisk = true;
                    importedTest.Status = status;
                    // The counter starts at -1 and is incremented before use, so the first
                    // instrument segment maps to Segments[0]. The loop relies on the test's
                    // segment list lining up by index with the instrument procedure's segments.
                    var ds = -1;
                    foreach (var seg in instrumentProc)
                    {
                        ds++;
                        // Copying UniqueTag keeps each UI segment paired with the instrument
                        // segment read from the same file.
                        importedTest.Procedure.Segments[ds].InstrumentItemSegment.UniqueTag = seg.UniqueTag;
                    }
                    importedTest.IsBeingReadFromDisk = false;
                }

                tests.Add(importedTest);
            }

            // All tests from the file are added in one call, in file order.
            Add(tests);

            // Scheduled status selects from the Scheduled filter; any other status selects from
            // the Design filter. For example, loading with status Scheduled selects the last
            // scheduled test, which is normally the last one just loaded.
            var filteredList = GetListFilteredTests(status == MercuryTestStatus.Scheduled ? FilterType.Scheduled : FilterType.Design);
            // When the filtered list is empty, nothing is selected and no error is raised.
            if (filteredList.Count > 0)
                filteredList.Last().IsSelected = true;
        }

        /// <summary>
        /// Write list of tests of specified type to a binary file, in line with <see cref="OpenSequenceFile"/>.
        /// </summary>
        /// <param name="filter">Determines which tests in Queue are selected to write.</param>
        /// <param name="filename">The full path and file name of the file to write.</param>
        public void SaveSequence(FilterType filter, string filename)
        {
            // The log entry records the localized filter name and the target path before any file
            // is created.
            NotificationService.LogInfoMessage((int)ApplicationInfoCodes.StatusInfo, string.Format(CultureInfo.InvariantCulture, Resources.SaveSequenceFile, GetLocalizedFilterName(filter), filename));

            // The order of this filtered list becomes the order in the file, and
            // AddSequenceToQueueFromStream reads tests back in that same order.
            List<ITest> tests = GetListFilteredTests(filter);

            // FileMode.Create truncates an existing file. An exception here, or anywhere while
            // writing, is not caught in this method, unlike SaveTests.
            using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                // leaveOpen lets the BinaryWriter be disposed without closing fileStream, which
                // its own using block closes. The nested usings dispose the legacy writer first,
                // then the BinaryWriter, then the file.
                using (BinaryWriter binaryWriter = new BinaryWriter(fileStream, new UTF8Encoding(), leaveOpen: true))
                {
                    // The legacy writer wraps the same BinaryWriter, so instrument blocks and test
                    // blocks go into one stream one after another.
                    using (var writer = new LegacyTriFileFormatWriter(binaryWriter, true))
                    {
                        // The header is the only string written ahead of the tests. Its number is
                        // the integer value of the current instrument type, which the loader
                        // compares against when it opens the file.
                        binaryWriter.Write("Instrument Type:" + ((int)InstrumentService.GetInstrumentType).ToString(CultureInfo.InvariantCulture));
                        foreach (ITest test in tests)
                        {
                            // For each test, the instrument procedure is written first and then
                            // the test's own data. This order must match the reads in
                            // AddSequenceToQueueFromStream.
                            MercuryInstrumentItemBinaryWriter.WriteToBinary(test.ToInstrument(true), binaryWriter);
                            test.Write(writer, null);
                        }

                        // This runs after all tests are written, but while the writers are still
                        // open.
                        NotifyFirstScheduledIfPresent();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the same format as SaveSequence, but for a list the caller supplies. Any
        /// exception, including one thrown while the usings dispose the writers, is logged and
        /// makes the method return false. A partly written file can be left on disk in that case.
        /// </summary>
        public bool SaveTests(List<ITest> tests, string filename)
        {
            Trace.WriteLine(@"Save list of test to:" + filename);
            try
            {
                using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter streamOut = new BinaryWriter(fileStream, new UTF8Encoding(), leaveOpen: true))
                    {
                        using (var writer = new LegacyTriFileFormatWriter(streamOut, true))
                        {
                            streamOut.Write("Instrument Type:" + ((int)InstrumentService.GetInstrumentType).ToString(CultureInfo.InvariantCulture));
                            foreach (var test in tests)
                            {
                                MercuryInstrumentItemBinaryWriter.WriteToBinary(test.ToInstrument(true), streamOut);
                                test.Write(writer, null);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The user gets the localized save error, and the exception text goes only to the
                // debug log.
                _notificationService.LogErrorMessage((int)ApplicationErrorCodes.ErrorSavingSequenceFile,
                    Resources.FailedToSaveSequenceFileToDisk, true);
                _notificationService.LogDebugMessage(@"Failed to save tests to file: " + e.Message, false);
                return false;
            }

            // This notification is reached only when the whole write and disposal succeeded.
            NotifyFirstScheduledIfPresent();
            return true;
        }

        #endregion Sequence file management

        /// <summary>
        /// Returns a new list holding each test's Clone result, in the same order. A null list
        /// throws.
        /// </summary>
        public List<ITest> DeepCloneTests(List<ITest> tests)
        {
            return tests.Select(test => (ITest)test.Clone()).ToList();
        }

        /// <summary>
        /// The property name is passed as a literal string, so listeners must use exactly
        /// "TestSelected".
        /// </summary>
        public void RaiseTestSelected()
        {
            RaisePropertyChanged("TestSelected");
        }

        /// <summary>
        /// Works on a clone, so this method's own steps do not change the argument.
        /// AutoCalibrationGuid is cleared only when keepAutoCalGuid is false and the test is not an
        /// AutoCalibration test. For example, an imported non-calibration test with keepAutoCalGuid
        /// false ends with Guid.Empty. The clone is then updated with
        /// UpdateTestToCurrentParameters.
        /// </summary>
        public virtual ITest UpdateImportedTest(ITest test, bool keepAutoCalGuid = false)
        {
            var guiTest = (ITest)test.Clone();
            if (keepAutoCalGuid == false && guiTest.TestType != MercuryProcedureType.AutoCalibration)
            {
                guiTest.AutoCalibrationGuid = Guid.Empty;
            }
            guiTest.UpdateTestToCurrentParameters();
            return guiTest;
        }

        #region ILegacyFormatWritable Members

        /// <summary>
        /// Frames one test as a tag string, a 64-bit byte count and the entity data, so ReadTest
        /// can later skip or rewind to the frame's exact end. Returns the entity id the data was
        /// written under.
        /// </summary>
        public EntityId WriteTest(ITest test, IWriter writer, object context)
        {
            const string lengthTagged = "LengthTagged";

            // This tag is what ReadTest looks for to tell framed data from older, unframed data.
            writer.WriteLegacyFormatOnly(lengthTagged);

            //Save a placeholder for the number of bytes the contained entities occupy
            var lengthBytePosition = writer.GetLegacyFormatStreamPosition();
            // Writing 0L reserves the 8 bytes that are filled in once the data length is known.
            // ReadTest reads these bytes with ReadInt64.
            writer.WriteLegacyFormatOnly(0L);

            //Get the position where the data will start to count the bytes
            var byteCountStart = writer.GetLegacyFormatStreamPosition();

            // The id is taken before writing, so the data is written under the same id this method
            // returns.
            var id = writer.GetNextEntityId();
            test.FastWriteData(writer, id, context);

            var currentStreamPosition = writer.GetLegacyFormatStreamPosition();

            //Save the number of bytes the data occupies
            writer.SetLegacyFormatStreamPosition(lengthBytePosition);
            // The count excludes the tag and the count field itself. For example, if the data
            // starts at 100 and ends at 340, the value 240 is written into the placeholder.
            writer.WriteLegacyFormatOnly(currentStreamPosition - byteCountStart);

            //Restore the stream pointer to its position before we wrote the test's entities
            writer.SetLegacyFormatStreamPosition(currentStreamPosition);


            return id;
        }

        /// <summary>
        /// Reads one test written by WriteTest, or one in the older unframed layout. It returns
        /// false only when FastReadData fails on framed data, and in that case the stream is left
        /// wherever the failed read stopped.
        /// </summary>
        public bool ReadTest(ITest test, BinaryReader reader)
        {
            var startTagPos = reader.BaseStream.Position;
            // Any string containing the tag counts as framed; one that is not exactly the tag is
            // logged at debug level and read anyway.
            var check = reader.ReadString();
            if (check.Contains("LengthTagged"))
            {
                if (check != "LengthTagged")
                {
                    NotificationService.LogDebugMessage(@"Test Reading got strange lengthtagged....: Value = " + check);
                }
                //Read the number of bytes this data set occupies
                var entityLen = reader.ReadInt64();

                //Read the number of bytes this read operation has taken and the position
                //where the data starts
                var operationLength = 0L;
                var startTagRead = reader.BaseStream.Position;

                if (!test.FastReadData(reader))
                {
                    return false;
                }

                // Check that we are in the correct position or correct
                // We need to skip bytes if we didn't get them all
                operationLength = reader.BaseStream.Position - startTagRead;
                if (entityLen > operationLength)
                {
                    //Skip the entity
                    reader.ReadBytes((int)(entityLen - operationLength));
                }

                // We need to move back if we have read too much
                if (entityLen < operationLength)
                {
                    reader.BaseStream.Position = reader.BaseStream.Position - (operationLength - entityLen);
                }
            }
            else
            {
                // Older data has no frame, so the test is read straight from where the string
                // started.
                reader.BaseStream.Position = startTagPos; //we actually read the length meaning this is the old file format
                test.FastReadData(reader);
            }
            return true;
        }

        #endregion

        #endregion Functions

        #region Properties

        /// <summary>
        /// Source for list of runnable segments.
        /// </summary>
        public ObservableCollection<ISegment> SegmentSource
        {
            get => _segmentSource;
            // The setter is protected, so only TestService and its subclasses can replace the
            // collection. Each replacement raises a change notification.
            protected set
            {
                _segmentSource = value;

                RaisePropertyChanged(nameof(SegmentSource));
            }
        }

        #region Segment

        #region Interface Commands

        #endregion Interface Commends

        #region Interface Functions

        /// <summary>
        /// Adds a copy of the segment to the Current or Running collection; a null segment is
        /// ignored. The copy gets a new UniqueTag, so the caller's segment can be reused and is
        /// never put into a collection itself.
        /// </summary>
        public virtual void AddSegment(ISegment segment, SegmentCollection collection)
        {
            //No segment, nothing to add
            if (segment == null)
            {
                return;
            }

            // Need to copy it here or we will give this same segment to the ui which means only one is in the system!!
            Segment cloneSegment = (Segment)((ICloneable)segment).Clone();

            // We need to copy the guid of the segment so they match (they run in parralel)
            var guiSegment = new IsoThermalSegment(UnitsService,InstrumentService);
            // The copy takes the tag of a new IsoThermalSegment, which exists only to supply that
            // tag and is disposed right away. Without this, the copy would keep the source
            // segment's tag.
            cloneSegment.InstrumentItemSegment.UniqueTag = guiSegment.InstrumentItemSegment.UniqueTag;
            guiSegment.Dispose();

            // Add the new segment - Note by user or in callback
            if (collection == SegmentCollection.Current)
            {
                // With no current collection the copy is discarded and nothing is raised or
                // validated.
                if (CurrentSegmentCollection == null)
                { return; }

                // The copy's back-reference is set before it is added, so it already points at its
                // collection when it joins.
                cloneSegment.SegmentCollection = CurrentSegmentCollection;
                //Clear everyone else segments
                foreach (ISegment sg in CurrentSegmentCollection)
                {
                    // Every existing segment is deselected, so that after the add only the new
                    // segment is selected.
                    sg.IsSelected = false;
                }

                //The segment has a channel variables?
                if(segment is ISupportGdmChannelSelection && InstrumentService.BlendingGdm.IsOnline)
                {
                    //Try to use the primary and secondary gas first
                    var cloneSegment1 = (ISupportGdmChannelSelection)cloneSegment;
                    cloneSegment1.ChannelA.SelectedChannel = cloneSegment1.ChannelA.ChannelList.FirstOrDefault(x => x.Key == InstrumentService.BlendingGdm.PrimaryGas).Key;
                    cloneSegment1.ChannelB.SelectedChannel = cloneSegment1.ChannelB.ChannelList.FirstOrDefault(x => x.Key == InstrumentService.BlendingGdm.SecondaryGas).Key;
                }

                // The segment is added, a change is raised and the Current test is validated, in
                // that order, so validation sees the new segment.
                CurrentSegmentCollection.Add(cloneSegment);
                RaisePropertyChanged("CurrentSegmentCollection");
                Current.ValidateTest();

                // Since we are on the currrent queue - lets select it
                cloneSegment.IsSelected = true;
            }
            else
            {
                // The Running branch does not deselect segments or set gas channels. It adds the
                // segment, readjusts the running test's limits and then validates the running
                // procedure, in that order.
                RunningSegmentCollection.Add(cloneSegment);
                Running.ReAdjustProcedureLimits();
                Running.Procedure.Validate(false);
                RaisePropertyChanged("RunningSegmentCollection");
            }
        }

        /// <summary>
        /// Creates the proper segment from the powerfirmware instrumentitem.
        /// </summary>
        /// <param name="segment">The segment.</param>
        public static Segment GetUiSegmentFromInstrument(IMercurySegment segment, IUnitsService unitService, IMercuryInstrument instrumentService)
        {
            // The factory picks the UI class from the instrument item's Id, so an unknown Id
            // throws UnknownSegmentIdException. The attach uses as, so an instrument segment that
            // is not an InstrumentItemSegment leaves InstrumentItemSegment set to null.
            Segment asg = CreateUiSegmentFromId(((IInstrumentItem)segment).Id, unitService, instrumentService);
            asg.InstrumentItemSegment = segment as InstrumentItemSegment;
            return asg;
        }

        /// <summary>
        /// Creates the ui segment from a segment id.
        /// </summary>
        /// <param name="id">The id of the segment.</param>
        /// <param name="unitService">The current unit service instance</param>
        /// <returns>The new segment</returns>
        public static Segment CreateUiSegmentFromId(uint id, IUnitsService unitService, IMercuryInstrument instrumentService)
        {
            // Each case compares the id with a MercuryProcedureSegmentType value cast to uint. A
            // few cases also choose the class or its constructor arguments from the current
            // instrument type, and ids with no case throw.
            switch (id)
            {
                case (uint)MercuryProcedureSegmentType.Repeat:
                    return new RepeatSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.DataONOFF:
                    return new DataOnOffSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.SampleInterval:
                    return new SampleIntervalSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.MarkData:
                    return new MarkDataSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Ramp:
                    return new RampSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Equilibrate:
                    return new EquilibrateSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.IsoTherm:
                    // For HAF750 the isothermal segment gets three fixed extra constructor
                    // arguments; every other type uses the default constructor.
                    return instrumentService.GetInstrumentType == MercuryInstrumentTypes.HAF750
                        ? new IsoThermalSegment(unitService, instrumentService, 60.0, 0.1, 100000.0)
                        : new IsoThermalSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.ModulatedTemp:
                    // For TMA450 a ModulateSegment with fixed arguments is created; every other
                    // type gets a ModulateTemperatureSegment. The cast to Segment gives both
                    // branches of the conditional a common type.
                    return instrumentService.GetInstrumentType == MercuryInstrumentTypes.TMA450
                        ? (Segment)new ModulateSegment(unitService, instrumentService, 01, 00, 10, 60, 00.0, 1000.0)
                        : new ModulateTemperatureSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Jump:
                    return new JumpSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Step:
                    return new StepSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.HeaterPID:
                    return new HeaterPIDSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.MassFlow:
                    return new MassFlowSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.SelectGas:
                    // hasAuxiliary is false only for the Sunrise type and true for every other
                    // type.
                    return new SelectGasSegment(unitService, instrumentService, hasAuxiliary: instrumentService.GetInstrumentType != MercuryInstrumentTypes.Sunrise);

                case (uint)MercuryProcedureSegmentType.AirCool:
                    return new AirCoolSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Event1:
                    return new Event1Segment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Event2:
                    return new Event2Segment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Abort:
                    // The Abort class depends on the instrument type: TMA450 and HSM100 share
                    // AbortTMASegment, and any type not listed gets AbortSegmentCombo.
                    switch (instrumentService.GetInstrumentType)
                    {
                        case MercuryInstrumentTypes.Sunrise:
                            return new AbortSegmentHeatFlow(unitService, instrumentService);
                        case MercuryInstrumentTypes.SDTQ600:
                            return new AbortSegmentWeight(unitService, instrumentService);
                        case MercuryInstrumentTypes.TMA450:
                        case MercuryInstrumentTypes.HSM100:
                            return new AbortTMASegment(unitService, instrumentService);
                        default:
                            return new AbortSegmentCombo(unitService, instrumentService);
                    }
                case (uint)MercuryProcedureSegmentType.AbortSA:
                    return new AbortSASegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.AbortTMA:
                    return new AbortTmaRHSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.MoveLid:
                    return new MoveLidSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.MovePan:
                    return new MovePanSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.InitialTemperature:
                    return new InitialTempSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Increment:
                    return new IncrementSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.RepeatUntilCondition:
                    return new RepeatUntilSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.BalanceFlow:
                    return new BalanceFlowSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.Electromagnet:
                    // The third constructor argument is 50 for SDTQ600 and 100 for every other
                    // type.
                    return new ElectroMagnetSegment(unitService, instrumentService, instrumentService.GetInstrumentType == MercuryInstrumentTypes.SDTQ600 ? 50 : 100);

                case (uint)MercuryProcedureSegmentType.HiResolution:
                    return new HiResSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.PunchPan:
                    return new PunchPanSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.BulbCheck:
                    return new BulbCheckSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.ShutterStop:
                    return new ShutterSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.PcaExposure:
                    return new PcaExposureSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.LnpTankRefill:
                    return new LnpTankRefillSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.LnpTankFill:
                    return new LnpTankFillSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.LnpPumpToggle:
                    return new LnpPumpToggleSegment(unitService, instrumentService);
                // BlendedGasFlow, Ramp, Step, Increment and Select use the non-aliased classes.
                // The SaBlendedGas ids further down use the aliases declared at the top of the
                // file, which point to the SA segment classes. BlendedStepSegment and
                // SaBlendedStepSegment are different types.
                case (uint)MercuryProcedureSegmentType.BlendedGasFlow:
                    return new BlendedGasFlowSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.BlendedGasRamp:
                    return new BlendedGasRampSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.BlendedGasStep:
                    return new BlendedStepSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.BlendedGasIncrement:
                    return new BlendedIncrementSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.BlendedGasSelect:
                    return new BlendedSelectTypeSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.Camera:
                    return new CameraSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.CceCameraVideo:
                    return new CameraVideoSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.DynamicVideo:
                    return new DynamicVideoSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.GasLine:
                    return new GasLineAndPressureSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.PrepEnd:
                    return new PrepEndSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.Measure1:
                    return new Measure1Segment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.Measure2:
                    return new Measure2Segment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.Measure3:
                    return new Measure3Segment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.CameraCheckPosition:
                    // CameraCheckPosition creates a LidBakeoutPositionSegment, so the id name and
                    // the class name do not match.
                    return new LidBakeoutPositionSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.PcaDynamicExposure:
                    return new CameraDynamicSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.EquilibratePressure:
                    return new EquilibratePressureSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.PressureIncrement:
                    return new IncrementPressureSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.PressureStep:
                    return new StepPressureSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.EquilibrateTemperaturePressure:
                    return new EquilibrateTPSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.Vacuum:
                    return new VacuumSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.FlexGasLine:
                    return new GasLineSegment750(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.FlexPressureEquilibration:
                    return new EquilibratePressureSegment750(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.FlexTempPresEquilibration:
                    return new EquilibrateTPSegment750(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.H2OInitialize:
                    return new EmptyH20Segment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.H2OFMFRamp:
                    return new H20FlowRampSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.H2OConcentrationRamp:
                    return new H20ConcentrationRampSegment(unitService, instrumentService);

                case (uint)MercuryProcedureSegmentType.SDTFixedPower:
                    return new SDTFixedPowerSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.FixedPower:
                    return new FixedPowerSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.OpenFurnace:
                    return new OpenFurnaceSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.CloseFurnace:
                    return new CloseFurnaceSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.GDMDefaults:
                    return new GDMDefaultsSegment(unitService, instrumentService);
                case (uint) MercuryProcedureSegmentType.Force:
                    return new ForceSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.RampForce:
                    return new RampForceSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.IncrementForce:
                    return new IncrementForceSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.IsoStrain:
                    return new IsoStrainSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.Stress:
                    return new StressSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.RampStress:
                    return new RampStressSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.ModulateForce:
                    return new ModulateForceSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.DisplaceRecover:
                    return new DisplaceRecoverSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.SetStrain:
                    return new SetStrainSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.RampStrain:
                    return new RampStrainSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.RampDisplacement:
                    return new RampDisplacementSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.ScreenForce:
                    // ScreenForce creates a MeasureSegment.
                    return new MeasureSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.ProbeUp:
                    return new ProbeUp(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.ProbeDown:
                    return new ProbeDown(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.PerformECal:
                    return new PerformEcalSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.Humidity:
                    return new MercuryHumiditySegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.IncrementHumidity:
                    return new MercuryIncrementHumiditySegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.StepHumidity:
                    return new MercuryStepHumiditySegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.RampHumidity:
                    return new MercuryRampHumiditySegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.DrySample:
                    return new MercuryDrySampleSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.RampBalanceFlow:
                    return new MercuryRampBalanceFlowSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.StepRelativeHumidityAbort:
                    return new SaStepHumidityAbortSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.SaBlendedGasFlow:
                    // BlendedGasSegment here is the alias for SABlendGasSegment, not
                    // BlendedGasFlowSegment.
                    return new BlendedGasSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.SaBlendedGasRamp:
                    return new BlendedRampSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.SaBlendedGasStep:
                    return new SaBlendedStepSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.SaBlendedGasIncrement:
                    return new SaBlendedIncrementSegment(unitService, instrumentService);
                case (uint)MercuryProcedureSegmentType.TmaStepRelativeHumidityAbort:
                    return new TmaRHStepHumidityAbortSegment(unitService, instrumentService);

                default:
                    // The exception carries the unmatched id, so loading a procedure with an
                    // unsupported segment fails here.
                    throw new UnknownSegmentIdException(id);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Gets Reference Pan indices for the current tray.
        /// </summary>
        public List<int> ReferencePans
        {
            get
            {
                // A null tray gives an empty list. Every call builds a new list, so changing the
                // result does not change the tray.
                if (Tray == null)
                    return new List<int>();
                // Pan numbers come back in tray order, one for each pan whose SensorPosition is
                // Reference.
                return Tray.Where(pan => pan.SensorPosition == MercurySensorLocation.Reference)
                    .Select(pan => pan.PanNumber).ToList();
            }
        }

        /// <summary>
        /// Gets Sample Pan indices for the current tray.
        /// </summary>
        public List<int> SamplePans
        {
            get
            {
                if (Tray == null)
                    return new List<int>();
                // Same as ReferencePans, but for pans whose SensorPosition is Sample.
                return Tray.Where(pan => pan.SensorPosition == MercurySensorLocation.Sample)
                    .Select(pan => pan.PanNumber).ToList();
            }
        }


        public List<MercuryTemperatureKCellStandard> TemperatureStandardList
        {
            // The table is loaded from the plugin delegate on the first get while the field is
            // null. Setting null makes the next get load it again.
            get => _temperatureStandardList ?? (_temperatureStandardList = TriosPluginDelegate.GetTemperatureStandardTable());
            set
            {
                _temperatureStandardList = value;
                RaisePropertyChanged(nameof(TemperatureStandardList));
            }
        }

        public List<MercuryCTEStandard> StandardCTEList
        {
            // Unlike the temperature and heat-capacity lists, this one is not loaded on demand and
            // stays null until it is set.
            get => _standardCTEList;
            set
            {
                _standardCTEList = value;
                RaisePropertyChanged(nameof(StandardCTEList));    
            }
        }

        public List<MercuryHumidityStandard> StandardHumidityVerificationList
        {
            get => _standardHumidityVerificationList;
            set
            {
                _standardHumidityVerificationList = value;
                RaisePropertyChanged(nameof(StandardHumidityVerificationList));
            }
        }

        public List<MercuryHeatCpStandard> HeatCpStandardsList
        {
            // Loaded on demand the same way as TemperatureStandardList, so a null assignment makes
            // the next get reload it.
            get => _heatCpStandardList ?? (_heatCpStandardList = TriosPluginDelegate.GetHeatCpStandards());
            set
            {
                _heatCpStandardList = value;
                RaisePropertyChanged(nameof(HeatCpStandardsList));
            }
        }

        /// <summary>
        /// Gets and sets the list of thermal pans (tray). 
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public List<IThermalPan> Tray
        {
            // Returns the stored list itself, so callers share it with the setter's event hooks.
            get => _tray;
            set
            {
                // unhook old events
                if (_tray != null)
                {
                    // Handlers are removed from the old pans so they stop calling
                    // PanOnPropertyChanged after being replaced. Setting the same list again
                    // unhooks and then rehooks, so no handler is attached twice.
                    foreach (IThermalPan pan in _tray)
                    {
                        pan.PropertyChanged -= PanOnPropertyChanged;
                    }
                }

                _tray = value;

                // hook new events
                if (_tray != null)
                {
                    // Only pans in the list at assignment time are hooked. Adding or removing pans
                    // in the existing list changes no subscriptions.
                    foreach (IThermalPan pan in _tray)
                    {
                        pan.PropertyChanged += PanOnPropertyChanged;
                    }
                }

                // Tests, ReferencePans and SamplePans are derived from the tray, so their change
                // notifications are raised with the tray's. "TrayPanLocationChanged" is a
                // string-only name that listeners must match exactly.
                RaisePropertyChanged(nameof(Tray));
                RaisePropertyChanged(nameof(Tests));
                RaisePropertyChanged(nameof(ReferencePans));
                RaisePropertyChanged(nameof(SamplePans));
                RaisePropertyChanged("TrayPanLocationChanged");
            }
        }

        /// <summary>
        /// The private setter means only TestService itself can assign this command.
        /// </summary>
        public ICommand EditTrayConfigurationCommand { get; private set; }

        #endregion Properties
    }

#pragma warning restore 1591
}
