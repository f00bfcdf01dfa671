/*
 * Part of an abstract instrument base class. It copies a test out of a results file into the test
 * list, and runs an autocalibration or validation across the selected result documents. It saves
 * and reloads the temperature and CTE standards tables as binary files in a Misc folder. It also
 * answers navigator, document-close and editor questions for the host application. Each standards
 * file holds an Int32 count followed by that many records, written with the instrument's protocol
 * version. The loaders add any missing default standards and fall back to the defaults when the
 * file is absent or unreadable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Drawing;
using System.IO;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonHistoryService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using ITest = CalroVex.MercuryCommonTestService.ITest;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// This class provides implementation that is common to all Mercury-like instruments,
    /// such as Mercury, Q20, Q2kS.
    /// </summary>
    public abstract partial class TriosMercuryCommonInstrument : AppCommonInstrument, INavigationProvider, IInstrumentDocumentSupport,
        IExecutionServiceErrorDelegate, IExecutionServiceInstrumentDelegate, ITestServiceTriosPluginDelegate, IApplicationServiceTriosPluginDelegate,
        ICalibrationSummaryManagement, ISupportsInstrumentCalibration, IInstrumentDataSupport, IInstrControlProxy,
        ICalibrationServiceTriosPluginDelegate
    {
        #region TestList

        /// <summary>
        /// Add a test specified in the given results file to the test queue.
        /// </summary>
        /// <param name="status">The test status.</param>
        /// <param name="resultsFile"> the result file cotains the test</param>
        /// <param name="keepSampleInfo">If true, the user will not get new pans messages and CTE standards selections.</param>
        /// <returns>True if the test was successfully added.</returns>
        protected bool SendTestFromResultsFileToQueue(MercuryTestStatus status, ResultsFileMercury resultsFile, bool keepSampleInfo = true)
        {
            // The source test is OriginalTestObject when present, otherwise TestObject. If the
            // results file has neither, a debug message is logged and false is returned without
            // adding anything.
            var newTest = TheTestService.CreateNew();
            ITest sourceTest;
            if (resultsFile.OriginalTestObject != null)
            {
                sourceTest = resultsFile.OriginalTestObject;
            }
            else if (resultsFile.TestObject != null)
            {
                sourceTest = resultsFile.TestObject;
            }
            else
            {
                TheNotificationService.LogDebugMessage("SendTestFromResultsFileToQueue: Did not find a test object in the results file!");
                return false;
            }
            // Procedures that contain an EquilibratePressure or EquilibrateTP segment are refused
            // with a message box and false. A null procedure or segment list skips this check and
            // is copied as is.
            if (sourceTest.Procedure != null && sourceTest.Procedure.Segments != null)
            {
                var segments = sourceTest.Procedure.Segments;
                if (segments.Any(x => x is EquilibratePressureSegment) || segments.Any(x => x is EquilibrateTPSegment))
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.SendHistoryTitle, Resources.SkipCopyingDueToDeprecatedSegments, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            ((IDeepCopyableFrom)newTest).CopyFrom(sourceTest);
            // With keepSampleInfo false, the copy loses its sample identity. The text fields
            // become empty strings, both pan and sample masses become 0, and the save directory
            // becomes the application default.
            if (!keepSampleInfo)
            {
                newTest.FileDirectory = TheApplicationService.DefaultSavePath;
                newTest.SampleName = "";
                newTest.Comments = "";
                newTest.Operator = "";
                newTest.Project = "";
                newTest.Tokens = "";
                newTest.SamplePan.PanMass.DoubleValue = 0;
                newTest.SamplePan.SampleMass.DoubleValue = 0;
                ClearTestsSampleInfo(newTest);
            }
            // The status is set before the import call. The object added to the list is the one
            // UpdateImportedTest returns, so every later change is made on addedTest rather than
            // newTest.
            newTest.Status = status;
            var addedTest = (TheTestService).UpdateImportedTest(newTest, false);
            // These two user settings override what was copied even when keepSampleInfo is true. A
            // user without the file-path setting always gets the default save path, and a user
            // without the template setting always gets the default tokens.
            if (!TheApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.SetFilePathInExperimentFormSettingGuid))
                addedTest.FileDirectory = TheApplicationService.DefaultSavePath;
            if (!TheApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.SetTemplateInExperimentFormSettingGuid))
                addedTest.Tokens = TheApplicationService.DefaultTokens;
            (TheTestService).Add(addedTest);
            addedTest.IsSelected = true;
            // Queued tests switch the list filter to Sent and History tests switch it to History.
            // Any other status leaves the current filter as it was.
            if (status == MercuryTestStatus.Queued)
            {
                addedTest.TestService.FilterType = FilterType.Sent;
            }
            if (status == MercuryTestStatus.History)
            {
                addedTest.TestService.FilterType = FilterType.History;
            }
            return true;
        }

        protected void SendTestFromHistory(MercuryTestStatus queue, ResultsFileMercury resultFile, bool populateSample = true)
        {
        }

        #endregion

        /// <summary>
        /// Alarm id reported when a standards table cannot be saved or loaded.
        /// </summary>
        private const ushort StandardsTableAlarmId = 1174;

        protected virtual bool OverrideAutosamplerAvailableWhenOffline()
        {
            //If a derived class wants an autosampler and only allows it in online mode, override this
            //If a derived class wants an autosampler and allows it in online or offline mode, don't override this
            return true;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Performs an autocal
        /// </summary>
        private void PerformTestAutoCal()
        {
            // Works on whatever documents are currently selected in the document manager. An empty
            // selection shows an error and does nothing else.
            List<IAppDoc> results = (MainApp.App as IDocViewApp).DocumentManager.GetSelectedDocuments();
            if (results.Count == 0)
            {
                TAMessageBox.Show("No result files are selected", "Error", MessageBoxIcon.Error, "");
                return;
            }

            //Make sure all selected autocal unknowns are the same type
            MercuryProcedureType myType = MercuryProcedureType.None;
            // Guid.Empty here means no autocal GUID has been taken yet. The next document that is
            // checked sets it.
            Guid autoCalGuid = new Guid();
            foreach (var doc in results)
            {
                if (!(doc is IResults))
                {
                    TAMessageBox.Show("Selected doc was null when casting to IResults", "Error", MessageBoxIcon.Error, "");
                    return;
                }
                var resultsFile = (doc as IResults).Results as ResultsFileMercury;
                if (resultsFile == null)
                {
                    TAMessageBox.Show("Selected doc was null when casting to ResultsFileMercury", "Error", MessageBoxIcon.Error, "");
                    return;
                }

                var test = resultsFile.TestObject;
                var itsType = test.TestType;
                // While no GUID is held, a document must carry a GUID unless it is a
                // CorrectionPlate test. Example: a CorrectionPlate with an empty GUID leaves
                // autoCalGuid empty, so the second document is treated as the first and supplies
                // the GUID.
                if (autoCalGuid == Guid.Empty)
                {
                    if (test.TestType != MercuryProcedureType.CorrectionPlate && test.AutoCalibrationGuid == Guid.Empty)
                    {
                        TAMessageBox.Show("Selected doc had an empty autocal GUID", "Error", MessageBoxIcon.Error, doc.FileName);
                        return;
                    }
                    autoCalGuid = test.AutoCalibrationGuid;
                }
                else if (autoCalGuid != test.AutoCalibrationGuid &&
                    test.TestType != MercuryProcedureType.GainCalibrationSpring)
                {
                    // Once a GUID is held, every later document must match it, except
                    // GainCalibrationSpring tests, which may carry any GUID.
                    TAMessageBox.Show("Result doc had a different autocal GUID than previous", "Error", MessageBoxIcon.Error,
                                      "Guid looking for: " + autoCalGuid + " Guid found: " + test.AutoCalibrationGuid + " On doc: " + doc.FileName);
                    return;
                }

                // The first document fixes the procedure type, and every later document must have
                // the same type. A mismatch aborts before any autocal object is created or any
                // results are added.
                if (myType == MercuryProcedureType.None) myType = itsType;
                if (myType != itsType)
                {
                    TAMessageBox.Show("Selected Files Procedure Types do not match", "Error", MessageBoxIcon.Error,
                                      "Looking for: " + myType + " Found: " + itsType);
                    return;
                }
            }


            // An empty autocal shows a message and stops; no results are added and no calibration
            // runs.
            IAutoCalInterface autoCal = CreateAutoCalFromProcedureType(myType, autoCalGuid);
            if (autoCal is EmptyAutoCal)
            {
                TAMessageBox.Show("Cannot perform autocal as returned autocal type for the procedure was empty", "Error", MessageBoxIcon.Error, "Procedure Type: " + myType);
                return;
            }
            // The first loop already confirmed that every selected document converts to
            // ResultsFileMercury, so this direct cast matches those checks. IsValidation is
            // overwritten on each pass, so the value from the last document decides the branch
            // below.
            foreach (IResults result in results)
            {
                var resultsFile = (ResultsFileMercury)result.Results;
                autoCal.IsValidation = autoCal.IsValidationTest(resultsFile.TestObject);
                autoCal.AddResults(result.Results, true);
            }

            // The whole batch runs either as a validation or as a calibration, never as both.
            if (autoCal.IsValidation)
                autoCal.DoValidation();
            else autoCal.DoCalibration();
        }



        /// <summary>
        /// Saves the temperature standards table to file.
        /// </summary>
        /// <returns>true if the file is saved successfully</returns>
        public bool SaveTempStandardTableToFile()
        {
            // Writes an Int32 count and then each standard in list order, which is the layout the
            // loader expects. File.Create replaces any existing file, and any exception is logged
            // at debug level with the standards alarm id and returns false.
            var returnValue = true;
            try
            {
                var m_Path = TheApplicationService.AllUsersInstrumentPath + "\\Misc\\TemperatureStandards.std";

                // CreateDirectory does nothing when the folder already exists. It is needed so
                // File.Create does not fail on the first save.
                Directory.CreateDirectory(TheApplicationService.AllUsersInstrumentPath + "\\Misc");
                using (var m_FStream = File.Create(m_Path))
                {
                    var m_BinaryWriter = new BinaryWriter(m_FStream);

                    m_BinaryWriter.Write(TemperatureStandardsList.Count);
                    foreach (var m_Standard in TemperatureStandardsList)
                    {
                        m_Standard.WriteToBinary(m_BinaryWriter, TheMercuryInstrument.InstrumentProtocolVersion);
                    }

                    // Closing the writer also closes the stream it wraps, and the using block then
                    // disposes that stream again.
                    m_BinaryWriter.Close();
                    m_FStream.Close();
                }
            }
            catch (Exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, StandardsTableAlarmId,
                                                          String.Format(Resources.FailedToSaveTempStandards, TheApplicationService.AllUsersInstrumentPath + "\\Misc\\TemperatureStandards.std"));
                returnValue = false;
            }
            return returnValue;
        }


        /// <summary>
        /// Reads the count, then that many records, from the file the temperature save writes.
        /// Stored entries are kept in file order, and default standards that are missing are
        /// appended after them.
        /// </summary>
        protected virtual List<MercuryTemperatureKCellStandard> GetTemperatureStandardsList()
        {
            var tempList = new List<MercuryTemperatureKCellStandard>();
            if (File.Exists(TheApplicationService.AllUsersInstrumentPath + "\\Misc\\TemperatureStandards.std"))
            {
                try
                {
                    using (var m_FStream = new FileStream(TheApplicationService.AllUsersInstrumentPath + "\\Misc\\TemperatureStandards.std", FileMode.Open,
                                                          FileAccess.Read))
                    {
                        var m_BinaryReader = new BinaryReader(m_FStream);
                        var m_Count = m_BinaryReader.ReadInt32();
                        for (int i = 0; i < m_Count; i++)
                        {
                            var m_Standard = new MercuryTemperatureKCellStandard();
                            m_Standard.ReadFromBinary(m_BinaryReader, TheMercuryInstrument.InstrumentProtocolVersion);
                            var standardType = m_Standard.Standard;
                            // For a non-Curie standard that also appears in the defaults, the
                            // default enthalpy and temperature are refreshed from the default
                            // list. A user value stored as NaN takes that default. Example: a
                            // saved entry with UserEnthalpy NaN leaves here with UserEnthalpy
                            // equal to its DefaultEnthalpy. Curie entries keep exactly what was
                            // read.
                            if (standardType != DefaultStandardsEnum.Curie && DefaultTemperatureKCellStandards.Any(x => x.Standard == standardType))
                            {
                                m_Standard.DefaultEnthalpy = DefaultTemperatureKCellStandards.FirstOrDefault(x => x.Standard == standardType).DefaultEnthalpy;
                                if (float.IsNaN(m_Standard.UserEnthalpy))
                                {
                                    m_Standard.UserEnthalpy = m_Standard.DefaultEnthalpy;
                                }
                                m_Standard.DefaultTemperature = DefaultTemperatureKCellStandards.FirstOrDefault(x => x.Standard == standardType).DefaultTemperature;
                                if (float.IsNaN(m_Standard.UserTemperature))
                                {
                                    m_Standard.UserTemperature = m_Standard.DefaultTemperature;
                                }
                            }
                            tempList.Add(m_Standard);
                        }

                        m_BinaryReader.Close();
                        m_FStream.Close();
                    }

                    //make sure all default standards are in the table
                    foreach (var defaultStandard in (DefaultTemperatureKCellStandards.Where(item => tempList.All(x => x.Standard != item.Standard))))
                    {
                        // Each default whose Standard does not match any loaded entry is appended,
                        // so deleted defaults reappear on the next load.
                        tempList.Add(defaultStandard);
                    }
                    // A Q2K-series instrument without DTA keeps only Curie standards. This filter
                    // applies only on this file-read path; the default fallback at the end returns
                    // the full default list.
                    if (!TheMercuryInstrument.Cortex.IsDtaEnabled && TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.Q2KSeries)
                    {
                        tempList.RemoveAll(x => !x.IsCurie);
                    }
                    return tempList;
                }
                catch (Exception)
                {
                    // Any read error, such as a truncated file, drops the partly built list, and
                    // the method goes on to return the defaults.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, StandardsTableAlarmId,
                                                              Resources.FailedToLoadTempStandards);
                }
            }
            // A missing file and a failed read both end here. The result is a new list filled from
            // the defaults, so adding to or removing from it leaves the default collection
            // unchanged.
            tempList = new List<MercuryTemperatureKCellStandard>(DefaultTemperatureKCellStandards);
            return tempList;
        }

        /// <summary>
        /// Saves the CTE standards table to file.
        /// </summary>
        /// <returns>true if the file is saved successfully</returns>
        public bool SaveCTEStandardTableToFile()
        {
            // Uses the same count-then-records layout as the temperature save, with the same alarm
            // id. The failure message reuses the temperature-standards resource text.
            var returnValue = true;
            try
            {
                var m_Path = TheApplicationService.AllUsersInstrumentPath + "\\Misc\\CTEStandards.std";

                Directory.CreateDirectory(TheApplicationService.AllUsersInstrumentPath + "\\Misc");
                using (var m_FStream = File.Create(m_Path))
                {
                    var m_BinaryWriter = new BinaryWriter(m_FStream);
                    
                    m_BinaryWriter.Write(CTEStandardList.Count);
                    foreach (var m_Standard in CTEStandardList)
                    {
                        m_Standard.WriteToBinary(m_BinaryWriter, TheMercuryInstrument.InstrumentProtocolVersion);
                    }

                    m_BinaryWriter.Close();
                    m_FStream.Close();
                }
            }
            catch (Exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, StandardsTableAlarmId,
                                                          String.Format(Resources.FailedToSaveTempStandards, TheApplicationService.AllUsersInstrumentPath + "\\Misc\\CTEStandards.std"));
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Builds the CTE file path from the application-data path for all users and this
        /// instrument type name. Entries are read as stored, with no refresh of default values, and
        /// missing defaults are appended by Standard.
        /// </summary>
        protected virtual List<MercuryCTEStandard> GetCTEStandardsList()
        {
            var tempList = new List<MercuryCTEStandard>();
            if (File.Exists(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, new[] { InstrumentTypeName })+ "\\Misc\\CTEStandards.std"))
            {
                try
                {
                    using (var m_FStream = new FileStream(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, new[] { InstrumentTypeName }) + "\\Misc\\CTEStandards.std", FileMode.Open,
                                                          FileAccess.Read))
                    {
                        var m_BinaryReader = new BinaryReader(m_FStream);
                        var m_Count = m_BinaryReader.ReadInt32();
                        for (int i = 0; i < m_Count; i++)
                        {
                            var m_Standard = new MercuryCTEStandard();
                            m_Standard.ReadFromBinary(m_BinaryReader, TheMercuryInstrument.InstrumentProtocolVersion);
                            tempList.Add(m_Standard);
                        }

                        m_BinaryReader.Close();
                        m_FStream.Close();
                    }

                    //make sure all default CTEs are in the table
                    foreach (var defaultStandard in (DefaultCTEStandards.Where(item => tempList.All(x => x.Standard != item.Standard))))
                    {
                        tempList.Add(defaultStandard);
                    }
                    return tempList;
                }
                catch (Exception)
                {
                    // On any read error, the partial list is dropped and a new list copied from
                    // DefaultCTEStandards is returned.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, StandardsTableAlarmId,
                                                              Resources.FailedToLoadTempStandards);
                }
            }
            tempList = new List<MercuryCTEStandard>(DefaultCTEStandards);
            return tempList;
        }


        #region INavigationProvider Members

        /// <summary>
        /// This method will determine whether or not a pane should be shown in the editors navigator
        /// </summary>
        /// <param name="contextKey">title of the pane</param>
        /// <returns>true if the navigator should be visible; false otherwise</returns>
        public bool ShouldShowContext(string contextKey)
        {
            // Experiments and History are always shown, and Script follows SupportsAutoPilot. Any
            // key without a case, including null, gives false.
            bool result = false;

            switch (contextKey)
            {
                case "Experiments":
                case "History":

                    result = true;
                    break;

                    // The SuperUser level is checked first, so it sees Calibration even when
                    // offline. Otherwise offline hides it. Online, it is shown when no Guardian
                    // exists or when the current user has the calibrate setting.
                    case "Calibration":
                        {
                            if (InstAccess.userLevel == "SuperUser")
                            {
                                result = true;
                            }
                            else if (( InstAccess.offline==true))
                            {
                                result = false;
                            }
                            else
                            {
                                result = MainApp.App.Guardian == null || MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting);
                            }
                            break;
                        }
                case "Script":
                    result = SupportsAutoPilot;
                    break;
            }

            return result;
        }

        /// <summary>
        /// This method determines whether an pane is owner drawn
        /// </summary>
        /// <param name="contextKey">name of the tab</param>
        /// <returns>true if it is owner drawn; false otherwise</returns>
        public bool IsPaneOwnerDrawn(string contextKey)
        {
            // A pane is owner drawn exactly when it is shown, so both answers change together.
            bool result = ShouldShowContext(contextKey);

            return result;
        }

        /// <summary>
        /// This method gets the owner drawn pane from a container and returns
        /// rather or not it is already user controlled and its tool strip
        /// </summary>
        /// <param name="container">container contact switch navigator</param>
        /// <param name="contextKey">name of the tab</param>
        /// <param name="addedByOwner">user controlled</param>
        /// <param name="toolStrip">tool strip that goes with tab</param>
        /// <returns></returns>
        public object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip)
        {
            // The pane, addedByOwner and the tool strip all come from the base UIHandler without
            // change.
            object result = base.UIHandler.GetOwnerDrawnPane(container, contextKey, out addedByOwner, out toolStrip);

            return result;
        }

        /// <summary>
        /// A results document that is running, or that has DeferDispose set, vetoes the close.
        /// Every other document may close.
        /// </summary>
        public virtual bool BeforeCloseDocument(IAppDoc document)
        {
            bool result = true;

            if (document is IResultsDoc)
            {
                IResultsDoc resultsDoc = document as IResultsDoc;
                if (resultsDoc.RunningState == RunningState.Running || document.DeferDispose)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Experiment results documents are never allowed to close through this check, while all
        /// other documents are.
        /// </summary>
        public virtual bool AllowCloseDocument(IAppDoc document)
        {
            bool result = true;

            if ((document is IResultsDoc) && ((document as IResultsDoc).IsExperimentDoc))
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// The base class never blocks the application from closing.
        /// </summary>
        public virtual bool CanCloseApp()
        {
            var result = true;
            return result;
        }

        /// <summary>
        /// Reads the named log from the instrument through Cortex and writes its bytes to a text
        /// file. Returns false if the read reports failure or any step throws. The name is savePath
        /// plus the enum name plus ".txt" with no separator added, so savePath must end in one.
        /// Example: "C:\Logs\" gives "C:\Logs\&lt;name&gt;.txt".
        /// </summary>
        private bool SaveFirmwareLogFile(MercuryKnownFileType file, string savePath)
        {
            try
            {
                Directory.CreateDirectory(savePath);
                var firmwareLogFile = new MercuryFile(TheMercuryInstrument, file);
                if (!TheMercuryInstrument.Cortex.ReadFile(firmwareLogFile, null))
                {
                    return false;
                }

                // FileMode.Create overwrites a log saved earlier under the same name.
                using (var fs = new FileStream(savePath + file + ".txt", FileMode.Create))
                {
                    var ms = new MemoryStream(firmwareLogFile.Data.ToArray());
                    ms.CopyTo(fs);
                }
            }
            catch (Exception ex)
            {
                TheNotificationService.LogDebugMessage("Failed to save at least one firmware log: " + ex.Message);
                return false;
            }

            return true;
        }

        public virtual void BeforeSaveDocument(IAppDoc document)
        {
        }

        public virtual void AfterSaveDocument(IAppDoc document)
        {
        }


        #endregion

        #region ITEditorInterface Members

        public virtual void SetInstrumentVariablePreferences(IVariablePreferences preferences)
        {
            // After the null check, the Time variable is set to display in minutes.
            CheckParameter.ForNull(preferences, null);
            preferences["Time"] = "minutes";
        }

        /// <summary>
        /// Each read builds a new LimitsPool, so changes made to one instance do not carry over to
        /// the next read.
        /// </summary>
        public ILimitsPool Limits => new LimitsPool();

        //On scalar changed
        public void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
        }

        public void OnFileLoaded(IResultsDoc document)
        { }

        /// <summary>
        /// Shows a small window listing the errors of the node held in the clicked MenuItem's Tag.
        /// The window closes itself once it loses focus. If the sender is not a MenuItem or its Tag
        /// is not a node, the method returns and the form is never shown.
        /// </summary>
        protected virtual void OnMenuClick(object o, EventArgs eventArgs)
        {
            var form = new Form();
            form.Deactivate += (sender, args) =>
            {
                form.Close();
            };
            // Only the width is doubled, so long error lines fit. The height keeps the form's
            // default.
            form.Size = new System.Drawing.Size(form.Size.Width * 2, form.Size.Height);
            if (o is MenuItem == false) return;
            var target = (o as MenuItem).Tag as IMercuryNode;
            if (target == null) return;
            form.Text = $"{target.Role} errors";
            var listbox = new ListBox();
            listbox.Dock = DockStyle.Fill;
            // A not-ready node gets a leading not-ready line, followed by one "Level:Message" line
            // per error. When neither applies, a single none-found line is shown instead.
            if (!target.IsReadyForExperiment)
                listbox.Items.Add(Resources.InstrumentNotReadyTitle);
            foreach (var message in target.Errors)
            {
                listbox.Items.Add($"{message.Level}:{message.FormattedMessage}");
            }

            if (listbox.Items.Count == 0)
                listbox.Items.Add(Resources.NoneFound);
            form.Controls.Add(listbox);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Show();
            // TopMost is set after Show, so the window stays above other windows once it appears.
            form.TopMost = true;
        }

        #endregion

        /// <summary>
        /// Each read of this property returns a new MercuryFileTokenHelper.
        /// </summary>
        public virtual FileTokenHelper TokenHelper { get => new MercuryFileTokenHelper(); }
    }
}
