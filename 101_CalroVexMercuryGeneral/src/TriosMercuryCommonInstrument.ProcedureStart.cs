/*
 * Works out which instrument model is connected, builds a procedure preamble from the user's test
 * before a run, and at procedure start creates or resumes the results file, fills its header and
 * scalars, and hooks a one-time save on its first change. AboutToStartTest must run before
 * ProcedureStart, because ProcedureStart reads _procedurePreamble.Test and the _filename and
 * _procedureEpilogue it sets, with no null check. The fields _resultsFile, _zone, _dataCount and
 * _offset are shared with the data-handling code of the class. Clearing calibration summaries
 * reloads the service's list from the instrument so the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using CalroVex.AppCommonContainer;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalCommon;
using System.Collections.Immutable;



namespace CalroVex.Mercury.General
{
    public abstract partial class TriosMercuryCommonInstrument : 
        AppCommonInstrument, 
        INavigationProvider, 
        IInstrumentDocumentSupport,
        IExecutionServiceErrorDelegate, 
        IExecutionServiceInstrumentDelegate,
        ITestServiceTriosPluginDelegate,
        IApplicationServiceTriosPluginDelegate,
        ICalibrationSummaryManagement,
        ISupportsInstrumentCalibration,
        ICalibrationServiceTriosPluginDelegate

    {
        #region properties
        #region InstrumentProperties

        /// <summary>
        /// The model comes from Cortex.Model when it is known; the InstAccess.type string is
        /// consulted only when Cortex reports Unknown, and any value matched by neither switch
        /// yields Invalid.
        /// </summary>
        public InstrumentModels Model
        {
            get
            {
                if(TheMercuryInstrument.Cortex.Model != MercuryInstrumentModels.Unknown) 
                {
                    switch (TheMercuryInstrument.Cortex.Model)
                    {
                        case MercuryInstrumentModels.DSC2500:
                            return InstrumentModels.DSC2500;
                        case MercuryInstrumentModels.DSC250:
                            return InstrumentModels.DSC250;
                        case MercuryInstrumentModels.DSC25:
                            return InstrumentModels.DSC25;
                        // The two enums spell this model differently: DSC25JPN on the Mercury side
                        // maps to JPNDSC25.
                        case MercuryInstrumentModels.DSC25JPN:
                            return InstrumentModels.JPNDSC25;
                        case MercuryInstrumentModels.DSC25L:
                            return InstrumentModels.DSC25L;
                        case MercuryInstrumentModels.SDT650:
                            return InstrumentModels.SDT650;
                        case MercuryInstrumentModels.TGA5500:
                            return InstrumentModels.TGA5500;
                        case MercuryInstrumentModels.TGA550:
                            return InstrumentModels.TGA550;
                        case MercuryInstrumentModels.TGA55:
                            return InstrumentModels.TGA55;
                        case MercuryInstrumentModels.SDT650LT:
                            return InstrumentModels.SDT650LT;
                        case MercuryInstrumentModels.SDT65:
                            return InstrumentModels.SDT65;
                        case MercuryInstrumentModels.DSC25P:
                            return InstrumentModels.DSC25P;
                        case MercuryInstrumentModels.HPTGA75:
                            return InstrumentModels.HPTGA75;
                        case MercuryInstrumentModels.HPTGA750:
                            return InstrumentModels.HPTGA750;
                        case MercuryInstrumentModels.HPTGA7500:
                            return InstrumentModels.HPTGA7500;
                        case MercuryInstrumentModels.DSC25M:
                            return InstrumentModels.DSC25M;
                        case MercuryInstrumentModels.DSC250M:
                            return InstrumentModels.DSC250M;
                        // The Mercury name DSCMulti2500 maps to DSC2500M.
                        case MercuryInstrumentModels.DSCMulti2500:
                            return InstrumentModels.DSC2500M;
                        case MercuryInstrumentModels.TMA450:
                            return InstrumentModels.TMA450;
                        case MercuryInstrumentModels.TMA450EM:
                            return InstrumentModels.TMA450EM;
                        case MercuryInstrumentModels.TMARH:
                            return InstrumentModels.TMARH;
                        case MercuryInstrumentModels.SA:
                            return InstrumentModels.SA;
                        // A Cortex model not listed here leaves the switch and returns Invalid;
                        // the type-string fallback is not tried in that case.
                        case MercuryInstrumentModels.CoinCellDSC:
                            return InstrumentModels.COINCELLDSC;
                    }
                }
                else
                {
                    // Several type strings map to the same model, including older names such as
                    // MercuryDSC and MercuryTGA. Multi-sample DSC strings map to their own model.
                    switch (InstAccess.type)
                    {
                        // String cases match exactly, including case, so "dsc2500" would return
                        // Invalid.
                        case @"DSC2500":
                        case @"MercuryDSC":
                            return InstrumentModels.DSC2500;
                        case @"DSC250":
                            return InstrumentModels.DSC250;
                        case @"DSC25":
                            return InstrumentModels.DSC25;
                        case @"DSC25JPN":
                            return InstrumentModels.JPNDSC25;
                        case @"DSC25L":
                            return InstrumentModels.DSC25L;
                        case @"SDT650":
                            return InstrumentModels.SDT650;
                        case @"TGA5500":
                        case @"MercuryTGA":
                            return InstrumentModels.TGA5500;
                        case @"TGA550":
                            return InstrumentModels.TGA550;
                        case @"TGA55":
                            return InstrumentModels.TGA55;
                        case @"SDT650LT":
                            return InstrumentModels.SDT650LT;
                        case @"SDT65":
                            return InstrumentModels.SDT65;
                        case @"DSC25P":
                            return InstrumentModels.DSC25P;
                        case @"HPTGA75":
                            return InstrumentModels.HPTGA75;
                        // A bare "HPTGA" is treated as the 750 model.
                        case @"HPTGA":
                        case @"HPTGA750":
                            return InstrumentModels.HPTGA750;
                        case @"HPTGA7500":
                            return InstrumentModels.HPTGA7500;
                        case @"DSC250M":
                            return InstrumentModels.DSC250M;
                        case @"DSC2500M":
                            return InstrumentModels.DSC2500M;
                        case @"DSC25M":
                        case @"X3DSC":
                        case @"MercuryDSCMultiSample":
                            return InstrumentModels.DSC25M;
                        case @"TMA450":
                            return InstrumentModels.TMA450;
                        case @"TMA450EM":
                            return InstrumentModels.TMA450EM;
                        case @"TMARH":
                            return InstrumentModels.TMARH;
                        // Both "MercurySA" and "SA" give SA.
                        case @"MercurySA":
                        case @"SA":
                            return InstrumentModels.SA;
                        case @"COINCELLDSC":
                            return InstrumentModels.COINCELLDSC;

                    }
                }
                // Reached when no case matched, for example an empty or unrecognised type string
                // while Cortex reports Unknown.
                return InstrumentModels.Invalid;
            }
        }


        #endregion
        #endregion

        #region common methods

        /// <summary>
        /// Empty virtual hook; only an override does anything.
        /// </summary>
        public virtual void SwapViewsInRegions()
        {

        }

        /// <summary>
        /// Gets the service from CreateSpecificTestService and registers this instrument as its
        /// TriosPluginDelegate, so callers receive a service already wired back to the instrument.
        /// </summary>
        public ITestService CreateInstrumentSpecificTestService()
        {
            ITestService service = CreateSpecificTestService();

            
            service.TriosPluginDelegate = this;


            return service;
        }

        /// <summary>
        /// Constant protocol version, always 1.
        /// </summary>
        public int TriosCommonInstrumentprotocolVersion
        {
            get
            {
                return 1;
            }
        }
        #region CalibrationServiceICalibrationSummaryManagement



        /// <summary>
        /// Returns true only when ClearCalibrationSummaries succeeds; the service list is then
        /// replaced with what LoadCalibrationSummaries("") returns, or an empty list if that is
        /// null, so AllCalibrations is never left null. Applied flags are refreshed after the list
        /// is replaced so they refer to the new entries. On failure the list is left untouched and
        /// false is returned.
        /// </summary>
        public bool AppServiceClearCalibrationSummaries()
        {
            //clear the calibration summary files
            if (this.ClearCalibrationSummaries())
            {
                //now clear our emtire list update our list
                TheCalibrationService.AllCalibrations = LoadCalibrationSummaries("") ?? new List<ICalibrationSummaryBase>();

                //update all flags
                UpdateCalibrationSummaryAppliedFlags();

                this.TheNotificationService.LogDebugMessage("Successfully cleared instrument and our calibration list.  Recreated cal summaries from instrument");


                return true;
            }

            TheNotificationService.LogDebugMessage("Failed to clear cal summaries file");

            return false;
        }

        #endregion


        /// <summary>
        /// The epilogue is recreated on every call, but the preamble is built only when none exists
        /// yet; if one is already present, the new test's values, including its file path for
        /// _filename, are not copied.
        /// </summary>
        protected virtual void AboutToStartTest(ITest test)
        {
            /*ITest = the ui item to execute... simple values
             Here we snapshot the user desired into a procedure,
             
             */
            _procedureEpilogue = new MercuryProcedureEpilogue();

            if (_procedurePreamble == null)
            {
                _procedurePreamble = CreateProcedurePreamble();

                _procedurePreamble.CheckBox1 = test.CheckBox1;
                _procedurePreamble.CheckBox2 = test.CheckBox2;
                _procedurePreamble.CheckBox3 = test.CheckBox3;
                _procedurePreamble.CheckBox4 = test.CheckBox4;

                // Pan type always starts as Unknown here, whatever the test holds.
                _procedurePreamble.Test_PanType = MercuryPanTypesEnum.Unknown;
                _procedurePreamble.Test_TestType = test.TestType;

                _procedurePreamble.Test_TestMode = test.TestMode;
                _procedurePreamble.Test_Standard = test.Standard; // standard used during test.... 
                // The test name is set to a fixed placeholder text, not taken from the test.
                _procedurePreamble.Test_Name = "PLACEHOLDER_NAME";
                _procedurePreamble.Test_SampleName = test.SampleName;
                _procedurePreamble.Test_ProcedureName = test.ProcedureName;
                _procedurePreamble.Test_Id = test.Id;
                // Null when the test has no standard or its standard is not a
                // MercuryTemperatureKCellStandard.
                _procedurePreamble.Test_TemperatureStandard = test.Standard as MercuryTemperatureKCellStandard;


                ITestService service = TheTestService;

                // Two separate copies are made so Test and OriginalTest are distinct objects;
                // FromInstrument later rewrites Test during a fresh start while OriginalTest keeps
                // the values as the user entered them.
                ITest test1 = service.CreateNew(null); //used for procedure and results file
                ITest test2 = service.CreateNew(null); //used for procedure and results file

                test.SerializeTo(test1);
                test.SerializeTo(test2);

                _procedurePreamble.Test = test1;
                _procedurePreamble.OriginalTest = test2;


                // _filename is what the fresh-start path in ProcedureStart uses as the results
                // file name.
                _filename = test.AbsoluteFilePath;
                _procedurePreamble.AbsoluteFilePath = test.AbsoluteFilePath;
            }

        }

        // Results file that already has the change handler below attached.
        private object _changeHandlerFile;

        /// <summary>
        /// Hook that runs only on a fresh start, after the test scalars are copied and before the
        /// file name and run date are set.
        /// </summary>
        public virtual void ProcedureStartSpecific(IMercuryProcedure procedure, ITest test, bool resume)
        {
        }

        /// <summary>
        /// Three paths: a resume that keeps the existing results file, a resume with no results
        /// file that builds a new one, and a fresh start; each ends with RunState set to Running.
        /// </summary>
        protected virtual void ProcedureStart(IMercuryProcedure procedure, bool resume)
        {
            TheNotificationService.LogDebugMessage("TriosDSCInstrument: ProcedureStart");
            // Images from any earlier run are dropped before new ones are collected.
            _images.Clear();

            if (TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.DSC)
            {
                // Only DSC instruments turn on frame buffering in the camera control.
                _cameraForm.VideoCaptureControl.BufferFrames = true;
                
            }

           // Re-armed on every start so the change handler below performs its one initial save for
           // this run.
           _initialFileSave = true;


            _procedure = procedure;

            if (resume)
            {
                // Resuming with an existing file continues from its last zone rather than creating
                // a new file.
                if (_resultsFile != null)
                {
                    if (_resultsFile.ZoneIds.Count > 0)
                    {
                        // The last zone is the one at index Count - 1; with 100 points in its
                        // matrix, _dataCount becomes 99, the index of the last stored point. With
                        // no zones, _zone and _dataCount keep their current values.
                        _zone = _resultsFile[_resultsFile.ZoneIds.Count - 1];
                        _dataCount = _zone.Matrix.PointCount - 1;                       
                        // The resumed zone is mapped to its segment unique tag read from its own
                        // scalars.
                        _zoneToUniqueTag[_zone] = _zone.ScalarPool[ThermalScalarIds.SegmentUniqueTag].GetUInt();
                    }

                    // The resumed file takes the current preamble and the epilogue freshly created
                    // by AboutToStartTest.
                    _resultsFile.ProcedurePreamble = _procedurePreamble;
                    _resultsFile.ProcedureEpilogue = _procedureEpilogue;

                    RunState = RunState.Running;
                }
                else
                {
                    // Unlike a fresh start, this path does not reset _zone, _offset or _dataCount,
                    // does not call FromInstrument or ProcedureStartSpecific, sets no run date or
                    // user, and names the file from the preamble's path rather than _filename.
                    Results = CreateNewResultsFile();

                    PopulateResultsHeader(_resultsFile, procedure);

                    _resultsFile.BackupObjects();

                    _resultsFile.InstrumentLayerProcedure = procedure;
                    // The clone keeps a copy of the procedure as started; the as-cast yields null
                    // if the clone is not an IMercuryProcedure.
                    _resultsFile.OriginalInstrumentLayerProcedure = _resultsFile.InstrumentLayerProcedure.Clone() as IMercuryProcedure;

                    _resultsFile.ProcedurePreamble = _procedurePreamble;
                    _resultsFile.ProcedureEpilogue = _procedureEpilogue;

                    // Scalars are taken from a fresh copy of the preamble's test.
                    ITest iTest = TheTestService.CreateNew(null);
                    _procedurePreamble.Test.SerializeTo(iTest);

                    UpdateResultFileScalarsFromTest(iTest);

                    _resultsFile.FullFileName = _procedurePreamble.AbsoluteFilePath;
                    _resultsFile.Name = _procedurePreamble.AbsoluteFilePath;

                    _resultsFile.Sample.SampleAutoSave = true;

                    RunState = RunState.Running;
                }
            }
            else
            {
                Results = CreateNewResultsFile();

                PopulateResultsHeader(_resultsFile, procedure);

                _resultsFile.BackupObjects();

                // A fresh run starts with no current zone, and -1 means no data points stored yet.
                _zone = null;
                _offset = 0;
                _dataCount = -1;


                _resultsFile.InstrumentLayerProcedure = _procedure;
                _resultsFile.OriginalInstrumentLayerProcedure = _resultsFile.InstrumentLayerProcedure.Clone() as IMercuryProcedure;

                _resultsFile.ProcedurePreamble = _procedurePreamble;
                _resultsFile.ProcedureEpilogue = _procedureEpilogue;



                // This is the preamble's own Test object, so FromInstrument updates the preamble's
                // test with the running procedure's values; OriginalTest is unaffected.
                ITest test = _procedurePreamble.Test;
                test.FromInstrument(_procedure, null);

                UpdateResultFileScalarsFromTest(test);

                ProcedureStartSpecific(procedure, test, resume);

                _resultsFile.FullFileName = _filename;
                _resultsFile.Name = _filename;
                // Local machine time, taken at procedure start.
                _resultsFile.RunDateTime = DateTime.Now;
                _resultsFile.LoggedInUserAtRunStart = MainApp.App.GetCurrentUserName();

                _resultsFile.Sample.SampleAutoSave = true;

                RunState = RunState.Running;
            }

            // The handler is attached only once per results file, so a resume that keeps the same
            // file does not add a second subscription that would fire the save twice per change.
            if (ReferenceEquals(_changeHandlerFile, _resultsFile))
                return;
            _changeHandlerFile = _resultsFile;

            // The handler body runs under _resultsFileEventLock so that concurrent change events
            // cannot both see _initialFileSave as true and save twice.
            _resultsFile.Events.OnChanged += (sender, args) =>
                {
                    lock (_resultsFileEventLock)
                    {
                        IResultsDoc doc = (sender as ResultsFileMercury).Doc;
                        IDocViewApp app = MainApp.App as IDocViewApp;
                        
                        if (doc != null)
                        {
                            // The first change triggers a save only while the current user does
                            // not have file-versioning enforcement enabled; with it enabled, this
                            // handler never saves and the flag stays true.
                            if (_initialFileSave && !MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.EnforceFileVersioningGuid))
                            {
                                _initialFileSave = false;


                                // The schedule is passed the value 60 before the immediate save
                                // below.
                                app.ScheduleAutoSave(60);

                                        // These document flags are set before SaveFile so that the
                                        // save made here sees them.
                                        doc.NextSaveAutoSave = true;
                                        doc.MustSaveAs = false;

                                    bool saved = app.SaveFile(doc, true);
                            }

                        }
                    }
                };
        }

        /// <summary>
        /// Copies the test's template options, test type and standard onto the results main bucket,
        /// overwriting any values already there.
        /// </summary>
        private void UpdateResultFileScalarsFromTest(ITest test)
        {
            // Copy the Advanced Tab parameters to the results so
            //      we have them
            _resultsFile.ScalarPool.MainBucket[ScalarIds.ApplyAnalysisTemplate].SetValue(test.Templates.ApplyAnalysisTemplate);
            _resultsFile.ScalarPool.MainBucket[ScalarIds.ApplyReportTemplate].SetValue(test.Templates.ApplyReportTemplate);
            _resultsFile.ScalarPool.MainBucket[ScalarIds.SendResultsToControlChart].SetValue(test.Templates.SendResultsToControlChart);
            _resultsFile.ScalarPool.MainBucket[ScalarIds.AnalysisTemplatePath].SetValue(test.Templates.AnalysisTemplatePath);
            _resultsFile.ScalarPool.MainBucket[ScalarIds.ReportTemplatePath].SetValue(test.Templates.ReportTemplatePath);
            _resultsFile.ScalarPool.MainBucket[ScalarIds.ControlChartPath].SetValue(test.Templates.ControlChartPath);
            // The test type is stored as its enum name text, not its number.
            _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.TestType].SetValue(test.TestType.ToString());

            //save specific properties
            if (test.Standard != null)
            {
                // The standard is stored both as its name and, in the next line, as its integer
                // value, along with the user's name for it as the material.
                _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.Standard].SetValue(test.Standard.Standard.ToString());
                _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.StandardType].SetValue((int)test.Standard.Standard);
                _resultsFile.ScalarPool.MainBucket[ScalarIds.Material].SetValue(test.Standard.UserName);

                // Only a K-cell temperature standard also records its user enthalpy and melt
                // temperature.
                if (test.Standard is MercuryTemperatureKCellStandard)
                {
                    _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.StandardEnthalpy].SetValue((test.Standard as MercuryTemperatureKCellStandard).UserEnthalpy);
                    _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.StandardMeltTemp].SetValue((test.Standard as MercuryTemperatureKCellStandard).UserTemperature);

                }
            }
            else
            {
                // With no standard only this literal marker is written; StandardType, Material and
                // the K-cell values are left as they were.
                _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.Standard].SetValue("NO STANDARD");
            }
        }

        /// <summary>
        /// Sample details come from the execution service's current test, not from the procedure;
        /// the procedure only decides whether they are filled in. The calibration set id is written
        /// in every case.
        /// </summary>
        protected virtual void PopulateResultsHeader(IResultsFile resultsFile, IInstrumentItem procedure)
        {
            if (procedure != null)
            {
                // Determine sample properties
                SampleThermal sample = (resultsFile as ResultsFileMercury).Sample as SampleThermal;

                sample.Name = TheExecutionService.CurrentTest.SampleName;
                sample.Operator = TheExecutionService.CurrentTest.Operator;
                sample.Project = TheExecutionService.CurrentTest.Project;
                sample.Notes = TheExecutionService.CurrentTest.Comments;

                sample.UseSampleName = true;

                sample.PanType = TheExecutionService.CurrentTest.SelectedPanType.UserDescription;
                sample.PanTypeId = TheExecutionService.CurrentTest.SelectedPanType.PanType.ToString();
            }

            ScalarBucket bucket = resultsFile.ScalarPool.MainBucket;

            // The CalSetId scalar is added when missing so the writes below have an entry to set.
            if (!bucket.Contains(ThermalScalarIds.CalSetId))
            {
                bucket.Add(ThermalScalarIds.CalSetId);
            }

            // Add in Calibration Set Id to the Header
            ICalSet foundCalSet = null;
            // Keys are the calibration types, so ToDictionary throws if two applied calibrations
            // share a type.
            Dictionary<CalibrationTypes, Guid> testAppliedCalSet = TheExecutionService.CurrentTest.AppliedCalibrations.ToDictionary(cal => (cal.InstrumentResponse as IMercuryCalibration).CalibrationType, cal => (cal.InstrumentResponse as IMercuryCalibration).GUID);
            // Takes the first user calibration set whose calibrations equal the applied ones,
            // resolved back to the list element at that set's index, or null when none match.
            foundCalSet = TheCalibrationService.UserCalibrationSets.Where(set => set.AreCalibrationsEqual(testAppliedCalSet)).Select(set => TheCalibrationService.UserCalibrationSets[TheCalibrationService.UserCalibrationSets.IndexOf(set)]).FirstOrDefault();

            // Lookup order: a matching user set, then the default set, otherwise the localized
            // Unknown text.
            if (foundCalSet == null)
            {
                if (TheCalibrationService.DefaultCalibrationSet.AreCalibrationsEqual(testAppliedCalSet))
                {
                    bucket[ThermalScalarIds.CalSetId].SetValue(TheCalibrationService.DefaultCalibrationSet.Name);
                }
                else
                {
                    bucket[ThermalScalarIds.CalSetId].SetValue(CalroVex.ThermalResources.Properties.Resources.Unknown);
                }
            }
            else
            {
                bucket[ThermalScalarIds.CalSetId].SetValue(foundCalSet.Name);
            }
        }

        /// <summary>
        /// Empty virtual hook with no default behaviour.
        /// </summary>
        protected virtual void ProcessAttachment()
        {

        }

        /// <summary>
        /// By default no empty zones are added and false is returned.
        /// </summary>
        public virtual bool AddEmptyZones(IResultsFile file)
        {
            return false;
        }

        #endregion
    }
}
