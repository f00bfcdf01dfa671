using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Properties;
using CalroVex.Asphalt.Reports;
using CalroVex.Asphalt.Tests.CannonStandard;
using CalroVex.Asphalt.Tests.LAS;
using CalroVex.Asphalt.Tests.OriginalBinder;
using CalroVex.Asphalt.Tests.PavResidue;
using CalroVex.Asphalt.Tests.RepeatedCreep;
using CalroVex.Asphalt.Tests.RtfoResidue;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// Class to help with a test.
    /// </summary>
    public class TestHelper : IReportHandler, IDisposable
    {

        #region Private fields

        private ScalarHelper _runDefinitionScalarsHelper;               // Run definition scalars

        // Scalars that are always part of the run definition.
        private static readonly Guid[] StandardRunDefinitionScalars =
        {
            AsphaltScalarIds.AsphaltSampleName,
            AsphaltScalarIds.AsphaltOperator,
            AsphaltScalarIds.AsphaltFileName,
            AsphaltScalarIds.AsphaltProject,
            AsphaltScalarIds.AsphaltNotes
        };

        #endregion Private fields

        #region Constructors / destructors / Finalize.

        /// <summary>
        /// Initializes a new instance of the TestHelper class.
        /// </summary>
        /// <param name="test">Test definition.</param>
        public TestHelper(TestDefinition test)
        {
            Test = test;
            // The configuration must exist before IsDisposed is set and before
            // RunDefinitionScalars is first read, because that read copies from it.
            InitializeConfigurationScalars();
            IsDisposed = false;
        }

        /// <summary>
        /// Initializes a new instance of the TestHelper class, as a copy.
        /// </summary>
        /// <param name="source">Test helper to copy from.</param>
        public TestHelper(TestHelper source)
        {
            Test = source.Test;
            // The pool is cloned so that disposing either helper leaves the other's configuration
            // intact. Run definition scalars are not copied; they are rebuilt lazily from the
            // cloned configuration.
            ConfigurationScalars = new ScalarHelper(source.ConfigurationScalars.ScalarPool.Clone() as ScalarPool);
            IsDisposed = false;
        }

        #endregion Constructors / destructors / Finalize.

        #region Public properties

        /// <summary>
        /// Gets the path to test form files.
        /// </summary>
        public static string FormsPath
        {
            get
            {
                return Path.Combine(Application.StartupPath, "FastTrack\\Forms");
            }
        }

        /// <summary>
        /// Gets the path to report page files.
        /// </summary>
        public static string ReportsPath
        {
            get
            {
                return Path.Combine(Application.StartupPath, "FastTrack\\Reports");
            }
        }

        /// <summary>
        /// Gets test definition for this helper.
        /// </summary>
        public TestDefinition Test
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the test has been selected.
        /// </summary>
        public bool IsDefined
        {
            get
            {
                return Test != null;
            }
        }

        /// <summary>
        /// Gets the configuration scalars.
        /// </summary>
        public ScalarHelper ConfigurationScalars
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the run definition scalars.
        /// </summary>
        public ScalarHelper RunDefinitionScalars
        {
            get
            {
                if (_runDefinitionScalarsHelper == null)
                {
                    InitializeRunDefinitionScalars();
                }
                return _runDefinitionScalarsHelper;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all of the calibrations done.
        /// </summary>
        public bool AllCalibrationsDone
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether the main graph is defined.
        /// </summary>
        public bool IsMainGraphDefined
        {
            get
            {
                return IsGraphDefined(Test.Graph);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the optional procedure graph is defined.
        /// </summary>
        public bool IsOptionalProcedureGraphDefined
        {
            get
            {
                return Test.OptionalProcedure != null && IsGraphDefined(Test.OptionalProcedure.Graph);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the report graph is defined.
        /// </summary>
        public bool IsReportGraphDefined
        {
            get
            {
                return Test.Report != null && IsGraphDefined(Test.Report.Graph);
            }
        }

        #endregion Public properties

        #region Protected properties

        /// <summary>
        /// Gets The instrument full instrument.
        /// </summary>
        protected IInstrument Instrument
        {
            get
            {
                IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
                return hasInstrument?.Instrument;
            }
        }

        /// <summary>
        /// Gets the instrument as an AR instrument.
        /// </summary>
        protected IInstrumentAr InstrumentAr
        {
            get
            {
                return Instrument as IInstrumentAr;
            }
        }

        /// <summary>
        /// Gets the instrument controllers.
        /// </summary>
        protected IArInstrumentControllers InstrumentControllers
        {
            get
            {
                // ReSharper disable SuspiciousTypeConversion.Global
                IArInstrumentControllers instrumentControllers = Instrument as IArInstrumentControllers;
                // ReSharper restore SuspiciousTypeConversion.Global
                CheckParameter.ForAsFailure(instrumentControllers, "Instrument as IArInstrumentControllers");
                return instrumentControllers;
            }
        }

        /// <summary>
        /// Gets the name of the file that contains configuration settings for the current test.
        /// </summary>
        private string TestConfigurationFileName
        {
            get
            {
                return Path.Combine(AsphaltActivities.AllUsersDirectory, Test.Name + "Configure.sca");
            }
        }

        /// <summary>
        /// Gets the name of the file that contains run definition settings for the current test.
        /// </summary>
        private string TestRunDefinitionFileName
        {
            get
            {
                return Path.Combine(AsphaltActivities.CurrentUserDirectory, Test.Name + "Run.sca");
            }
        }

        private bool SettingFileName { get; set; }

        public bool IsDisposed { get; set; }
        #endregion Protected properties

        #region Public methods

        /// <summary>
        /// Determines whether a configuration form exists for the specified definition.
        /// </summary>
        /// <param name="definition">Definition to query for.</param>
        /// <returns>True if it has a configuration form, false if not.</returns>
        public static bool HasConfigurationForm(TestDefinition definition)
        {
            return HasForm(definition);
        }

        /// <summary>
        /// Determines whether the specified definition has a run definition form.
        /// </summary>
        /// <param name="definition">Definition to query for.</param>
        /// <returns>True if it has a run definition form, false if not.</returns>
        public static bool HasRunDefinitionForm(TestDefinition definition)
        {
            return HasForm(definition);
        }

        /// <summary>
        /// Gets the configuration form.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <returns>Control containing the test configuration form.</returns>
        public static Control GetConfigurationForm(TestDefinition definition)
        {
            // An unknown test name returns null. Callers should check HasConfigurationForm first.
            Control form = null;
            switch (definition.Name)
            {
                case "OriginalBinder":
                    form = new OriginalBinderConfigure();
                    break;
                case "PAVResidue":
                    form = new PavResidueConfigure();
                    break;
                case "RTFOResidue":
                    form = new RtfoResidueConfigure();
                    break;
                case "CannonStandard":
                    form = new CannonStandardConfigure();
                    break;
                case "MSCR":
                // Compare RepeatedCreep to its old definition.
                case "HighStressRepeatedCreep":
                    form = new RepeatedCreepConfigure();
                    break;
                case "LASTest":
                    form = new LasTestConfigure();
                    break;
            }
            return form;
        }

        /// <summary>
        /// Gets the run definition form.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <returns>Control containing the test run form.</returns>
        public static Control GetRunForm(TestDefinition definition)
        {
            Control form = null;
            switch (definition.Name)
            {
                case "OriginalBinder":
                // RTFO residue uses the original binder run screen, although it has its own
                // configuration screen.
                case "RTFOResidue":
                    form = new OriginalBinderRun();
                    break;
                case "CannonStandard":
                    form = new CannonStandardRun();
                    break;
                case "PAVResidue":
                    form = new PavResidueRun();
                    break;
                case "MSCR":
                // Compare RepeatedCreep to its old definition.
                case "HighStressRepeatedCreep":
                    form = new RepeatedCreepRun();
                    break;
                case "LASTest":
                    form = new LasTestRun();
                    break;
            }
            return form;
        }

        /// <summary>
        /// Determines whether [compare values] [the specified criteria].
        /// </summary>
        /// <param name="value">Value to compare.</param>
        /// <param name="parameter">Compare paramater.</param>
        /// <returns>True if they compare.</returns>
        public static bool CompareValues(double value, ParameterTest parameter)
        {
            bool result = false;
            // A NaN value always gives false, whatever the comparison. Equals and NotEquals are
            // both false for NaN.
            if (double.IsNaN(value))
            {
                // Pass/fail results are not calculated for tests that are deferred at a higher level.
                // The only way to know this is to test for NaN.
            }
            else
            {
                double right = parameter.Value;
                // A TestComparison value not listed here leaves result false, so it reads as a
                // fail.
                switch (parameter.Test)
                {
                    case TestComparison.Equals:
                        result = DoubleRange.AreValuesEqual(value, right);
                        break;
                    case TestComparison.NotEquals:
                        result = !DoubleRange.AreValuesEqual(value, right);
                        break;
                    case TestComparison.GreaterThan:
                        result = DoubleRange.ValueGreaterThan(value, right);
                        break;
                    case TestComparison.GreaterThanOrEqual:
                        result = DoubleRange.ValueGreaterThanOrEqual(value, right);
                        break;
                    case TestComparison.LessThan:
                        // Only LessThan passes an explicit tolerance (1e-35). The other
                        // comparisons use the DoubleRange defaults. Changing this value changes
                        // which values near the limit count as pass.
                        result = DoubleRange.ValueLessThan(value, right, 1e-35);
                        break;
                    case TestComparison.LessThanOrEqual:
                        result = DoubleRange.ValueLessThanOrEqual(value, right);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether the specified results document is a main test results document (not optional procedure).
        /// </summary>
        /// <param name="resultsDocument">Document to test.</param>
        /// <returns>True if it is, false if not.</returns>
        public static bool IsMainTestFile(IResultsDoc resultsDocument)
        {
            bool isMain = false;
            // A document without the AdditionalFileInformation2 scalar counts as neither a main
            // file here nor an additional file below. Only an empty or null value marks a main
            // file.
            if (((IHasScalars)resultsDocument.Results).ScalarPool.ContainsScalar(ScalarIds.AdditionalFileInformation2))
            {
                string additionalName = ((IHasScalars)resultsDocument.Results).ScalarPool[ScalarIds.AdditionalFileInformation2].GetString();
                isMain = string.IsNullOrEmpty(additionalName);
            }
            return isMain;
        }

        /// <summary>
        /// Determines whether the specified results document is an additional (optional procedure) test results document.
        /// </summary>
        /// <param name="resultsDocument">Document to test.</param>
        /// <param name="additionalName">Name of the document to test.</param>
        /// <returns>True if it is, false if not.</returns>
        public static bool IsAdditionalTestFile(IResultsDoc resultsDocument, string additionalName)
        {
            if (((IHasScalars)resultsDocument.Results).ScalarPool.ContainsScalar(ScalarIds.AdditionalFileInformation2))
            {
                string realAdditionalName = ((IHasScalars)resultsDocument.Results).ScalarPool[ScalarIds.AdditionalFileInformation2].GetString();
                // ReSharper disable once ArrangeRedundantParentheses
                return (string.CompareOrdinal(additionalName, realAdditionalName) == 0);
            }
            return false;
        }

        /// <summary>
        /// Attempt to save configuration settings scalar pool to the currently selected test.
        /// </summary>
        /// <returns>true if successful, false if not.</returns>
        public bool SaveConfigurationSettings()
        {
            string configureFileName = TestConfigurationFileName;
            // Configuration goes to the all-users directory, while run settings go to the per-user
            // directory. So configuration is shared between users and run values are not.
            bool result = ConfigurationScalars.ScalarPool.WriteToFile(configureFileName);
            if (!result)
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.TestHelper_SaveConfigurationSettings_Failed_to_Save_Settings, string.Format(CultureInfo.CurrentCulture, Resources.FailSaveConfigurationSettings, configureFileName), MessageBoxIcon.Warning);
            }
            return result;
        }

        /// <summary>
        /// Attempt to save run definition settings scalar pool to the currently selected test.
        /// </summary>
        public void SaveRunDefinitionSettings()
        {
            string runFileName = TestRunDefinitionFileName;
            // Only the standard scalars that exist in the run definition are written. The
            // parameter values shown in the run screen are not saved to this file.
            using (ScalarPool scalarPool = new ScalarPool())
            {
                // Copy standard scalars.
                foreach (Guid scalarId in StandardRunDefinitionScalars)
                {
                    if (RunDefinitionScalars.ContainsScalar(scalarId))
                    {
                        // The scalar is read through the pool indexer before any AddScalar call,
                        // so the pool must create it on first access.
                        scalarPool[scalarId].CopyValueFrom(RunDefinitionScalars.ScalarPool[scalarId]);
                    }
                }
                bool result = scalarPool.WriteToFile(runFileName);
                if (!result)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.TestHelper_SaveConfigurationSettings_Failed_to_Save_Settings, string.Format(CultureInfo.CurrentCulture, Resources.FailSaveRunDefinitionSettings, runFileName), MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Gets the common parameters used by this test.
        /// </summary>
        /// <returns>Test parameters used for the list of common parameters.</returns>
        public List<TestParameter> GetUsedCommonParameters()
        {
            List<TestParameter> result = new List<TestParameter>();
            foreach (TestParameter parameter in Test.Parameters)
            {
                // A parameter counts as common only if it names a common parameter and the
                // configuration says to use it.
                if (!string.IsNullOrEmpty(parameter.UseCommonParameter) && AsphaltBase.GetDoUseCommon(parameter, ConfigurationScalars))
                {
                    result.Add(parameter);
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the file name scalar for the result file.
        /// </summary>
        [Localizable(false)]
        public void SetFileNameScalar()
        {
            // SettingFileName guards against re-entry. A call made while a name is already being
            // built does nothing. The finally block restores the earlier flag, so nested calls
            // never clear the outer call's guard.
            bool wasSettingFileName = SettingFileName;
            try
            {
                if (!SettingFileName)
                {
                    SettingFileName = true;
                    // The template is joined to the default path with a backslash. Tokens can hold
                    // path text, so the name is only known after expansion.
                    string fileName = AsphaltSettings.DefaultPath + @"\" + AsphaltSettings.FileTemplate;
                    //Added for HD-284
                    if (fileName.Contains("%AppData%"))
                    {
                        fileName = fileName.Replace("%AppData%", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                    }
                    // Only the lowered name is compared with the extension. The ordinal test
                    // therefore matches only if ResultsDocConstants.FileExtension is itself lower
                    // case.
                    if (!fileName.ToLower().EndsWith(ResultsDocConstants.FileExtension, StringComparison.Ordinal))
                    {
                        fileName += ResultsDocConstants.FileExtension;
                    }
                    // Each pass resolves one <token> or drops one stray bracket. Both IndexOf
                    // calls find the first occurrence. If either bracket is missing, or the first
                    // '>' comes before the first '<', the bracket characters are removed, so the
                    // loop always ends.
                    while (fileName.Contains("<") || fileName.Contains(">"))
                    {
                        int start = fileName.IndexOf('<');
                        int end = fileName.IndexOf('>');
                        if (end == -1 || start == -1 || end <= start)
                        {
                            if (end != -1)
                            {
                                // Replace removes every occurrence of that character, not only the
                                // one at the index. This clears all remaining '>' characters in
                                // one step.
                                fileName = fileName.Replace(fileName.Substring(end, 1), string.Empty);
                            }
                            if (start != -1)
                            {
                                // This also strips every '<', so any later text such as "<a>"
                                // loses its brackets and stays as literal text.
                                fileName = fileName.Replace("<", string.Empty);
                            }
                        }
                        else
                        {
                            // Tokens are matched in lower case, so "<SampleName>" and
                            // "<samplename>" give the same value. Text inside the brackets is used
                            // as is, with no trimming.
                            string token = fileName.Substring(start + 1, end - start - 1).ToLower();
                            string tokenValue = GetTokenReplacement(token);
                            
                            //remove invalid chars for current value of token
                            if (!string.IsNullOrEmpty(tokenValue))
                            {
                                // Invalid path characters are removed from the token value only,
                                // never from the template. A sample name such as "A/B" cannot then
                                // add a folder level.
                                tokenValue = FileUtils.RemoveInvalidPathChars(tokenValue, false);
                            }
                            
                            //replace current token in filename with removed invalid chars tokenvalue
                            fileName = fileName.Replace(fileName.Substring(start, end - start + 1), tokenValue);
                        }
                    }
                    // This runs after all tokens are replaced, so the existence check sees the
                    // final path. An unknown token becomes empty text and still takes part in the
                    // check.
                    fileName = MakeFileNameUnique(fileName);
                    RunDefinitionScalars.SetString(AsphaltScalarIds.AsphaltFileName, fileName);
                }
            }
            finally
            {
                SettingFileName = wasSettingFileName;
            }
        }

        /// <summary>
        /// Makes the file name unique.
        /// </summary>
        /// <param name="realizedFileName">The given filename</param>
        /// <returns>Parameter string unique filename, derived from it</returns>
        /// <remarks>
        /// Added this function to check if the there is already a file with same filename. This function
        /// will add increamental numbers after filename until it find a file name that doesnt exist in the same folder. 
        /// This is to prevent the current file from overwriting the perivious one as we cannot guarantee that all test
        /// scalars will ensure unique filenames. (HYP-657
        /// </remarks>
        public static string MakeFileNameUnique(string realizedFileName)
        {
            // If the name has no directory part, only the extension is changed and File.Exists is
            // never checked.
            string newFileName = realizedFileName;
            string fileBaseName = Path.GetFileNameWithoutExtension(realizedFileName);
            string directoryName = Path.GetDirectoryName(realizedFileName);
            if (!string.IsNullOrEmpty(directoryName))
            {
                // HD-14518: incremental files via common filenames cause duplicates
                int lastNum = 1;

                // The name is rebuilt from the base name plus the results extension. Any other
                // extension on the input is dropped here.
                newFileName = Path.Combine(directoryName, fileBaseName + ResultsDocConstants.FileExtension);
                while (File.Exists(newFileName))
                {
                    // HD-14518: source of incremental files for each series of tests with an operator reused the same filename.
                    newFileName = Path.Combine(directoryName, fileBaseName + @" (" + (lastNum++).ToString(CultureInfo.CurrentCulture) + @")" + ResultsDocConstants.FileExtension);
                }
            }
            else
            {
                newFileName = Path.ChangeExtension(newFileName, ResultsDocConstants.FileExtension);
            }
            return newFileName;
        }

        /// <summary>
        /// Gets the value that replaces a file name template token.
        /// </summary>
        /// <param name="token">Lower case token name, without the angle brackets.</param>
        /// <returns>The replacement text, or an empty string if the token is unknown.</returns>
        private string GetTokenReplacement(string token)
        {
            string result = string.Empty;
            switch (token)
            {
                case "instrumentname":
                    result = Instrument.Name;
                    break;
                case "instrumenttype":
                    result = Instrument.InstrumentType.ToString();
                    break;
                case "instrumentserialnumber":
                    result = Instrument.SerialNumber;
                    break;
                case "rundate":
                    result = DateTime.Now.ToShortDateString();
                    break;
                case "project":
                    result = RunDefinitionScalars.GetString(AsphaltScalarIds.AsphaltProject);
                    break;
                case "holder":
                    result = GetGeometryName();
                    break;
                case "operator":
                    result = RunDefinitionScalars.GetString(AsphaltScalarIds.AsphaltOperator);
                    break;
                case "procedurename":
                    result = Test.DisplayName;
                    break;
                case "samplename":
                    result = RunDefinitionScalars.GetString(AsphaltScalarIds.AsphaltSampleName);
                    break;
                case "runnumber":
                    result = AsphaltSettings.RunNumber.ToString(CultureInfo.CurrentCulture);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Determines whether a particular test has the named parameter.
        /// </summary>
        /// <param name="scalarId">The scalar id of the parameter.</param>
        /// <returns>true whether the parameter is used in the test, false if not.</returns>
        public bool ContainsParameter(Guid scalarId)
        {
            bool contains = false;
            foreach (TestParameter testParameter in Test.Parameters)
            {
                // Names that are not registered scalars give Guid.Empty and are skipped, so they
                // never match.
                Guid paramID = ScalarHelper.GetScalarId(testParameter.Name);
                if (paramID != Guid.Empty)
                {
                    if (paramID == scalarId)
                    {
                        contains = true;
                        break;
                    }
                }
            }
            return contains;
        }

        /// <summary>
        /// Determines whether the specified graph definition is defined.
        /// </summary>
        /// <param name="graphDefinition">The graph definition to query.</param>
        /// <returns>If true, the graph is defined with at least one axis.</returns>
        public bool IsGraphDefined(GraphDefinition graphDefinition)
        {
            // Only zone graph 0 is checked. A null definition returns false.
            return graphDefinition?.GetZoneGraph(0) != null;
        }

        /// <summary>
        /// Gets the report page count.
        /// </summary>
        /// <returns>The total of report pages for this test.</returns>
        public int GetReportPageCount()
        {
            if (Test != null && Test.Report != null && Test.Report.Pages != null)
            {
                return Test.Report.Pages.Count;
            }
            return 0;
        }

        /// <summary>
        /// Gets the report page.
        /// </summary>
        /// <param name="index">Index of the page file name to get.</param>
        /// <param name="pageIndex">Index of page being viewed.  This is to support having a different page first. E.g. mscr 24 hour procedure being page 0.</param>
        /// <param name="pageSize">The size of a page.</param>
        /// <param name="reportScalars">Test report scalars.</param>
        /// <param name="dpiX">The horizontal resolution of a printer in dots per inch, for word processing associated with pagination.</param>
        /// <param name="dpiY">The vertical resolution of a printer in dots per inch, for word processing associated with pagination.</param>
        /// <param name="heading">Report heading tooltip and text.</param>
        /// <param name="errorMessage">Error message if the report page failed to load.</param>
        /// <returns>The report page.</returns>
        public System.Windows.Controls.Panel GetReportPage(int index, int pageIndex, System.Windows.Size pageSize, ScalarHelper reportScalars, int dpiX, int dpiY, out string heading, out string errorMessage)
        {
            errorMessage = string.Empty;
            heading = string.Empty;
            // An index out of range returns null with empty heading and error text. Negative
            // indexes are not checked.
            if (Test != null && Test.Report != null && Test.Report.Pages != null && Test.Report.Pages.Count > index)
            {
                heading = Test.Report.Heading;

                System.Windows.Controls.Panel result = null;
                ReportPage page = Test.Report.Pages[index];
                // The lower-cased name is what gets loaded. Page files must therefore be found
                // under their lower-case name.
                string fileName = page.FileName.ToLower();
                if (!string.IsNullOrEmpty(fileName))
                {
                    // A page that is hidden returns null with no error text, the same as a page
                    // that failed to load.
                    if (GetDoShowReportPage(page, reportScalars))
                    {
                        result = XamlFormHelper.LoadXamlFormNoDialog(MakeFullReportPageName(fileName), out errorMessage) as System.Windows.Controls.Panel;
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Test {0} has a blank report page (index {1})", Test.Name, index));
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether to show a given report page.
        /// </summary>
        /// <param name="index">Index of the page file name to get.</param>
        /// <param name="reportScalars">Test report scalars.</param>
        /// <returns>If true have a canvas.</returns>
        public bool GetDoShowReportPage(int index, ScalarHelper reportScalars)
        {
            bool result = false;
            if (Test != null && Test.Report != null && Test.Report.Pages != null && Test.Report.Pages.Count > index)
            {
                ReportPage page = Test.Report.Pages[index];
                if (!string.IsNullOrEmpty(page.FileName.ToLower()))
                {
                    if (GetDoShowReportPage(page, reportScalars))
                    {
                        result = true;
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Test {0} has a blank report page (index {1})", Test.Name, index));
                }
            }
            return result;
        }

        /// <summary>
        /// Adds scalars required by report to report scalars.
        /// </summary>
        /// <param name="scalars">Report scalars to add to.</param>
        /// <param name="resultsFiles">Results results used to calculate additional scalars.</param>
        public void AddReportScalars(ScalarHelper scalars, List<IResultsDoc> resultsFiles)
        {
            AddReportScalars(scalars, resultsFiles, null);
        }

        private bool GetDoShowReportPage(ReportPage pageDefinition, ScalarHelper reportScalars)
        {
            bool result = true;
            // A page with no controlling scalar, or with an unknown scalar name, is always shown.
            if (!string.IsNullOrEmpty(pageDefinition.Scalar))
            {
                Guid scalarId = ScalarHelper.GetScalarId(pageDefinition.Scalar);
                if (scalarId != Guid.Empty)
                {
                    // An optional procedure page is shown only when the test has an optional
                    // procedure and the report has its file name string set.
                    if (pageDefinition.OptionalProcedure)
                    {
                        if (Test.OptionalProcedure != null)
                        {
                            result = !string.IsNullOrEmpty(reportScalars.GetString(scalarId));
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = reportScalars.GetBool(scalarId);
                    }
                }
            }
            return result;
        }

        internal void AddReportScalars(ScalarHelper scalars, List<IResultsDoc> resultsFiles, AnalysisHandler analysisHandler)
        {
            // Nothing is added without a test and a file list.
            if (Test != null && resultsFiles != null)
            {
                scalars.SetString(AsphaltScalarIds.AsphaltTestName, Test.DisplayName);
                Test.AddReportScalars(scalars, resultsFiles);
                if (Test.GetIsFailureTest())
                {
                    // The fail graph scalar is reset to empty before the other report values are
                    // added.
                    scalars.SetString(AsphaltScalarIds.AsphaltFailGraph, string.Empty);
                }
                // Repeat tests get the per-zone table rows. Other tests get only the scalars the
                // report definition asks for.
                if (Test.GetIsRepeatTest())
                {
                    AddRepeatTestScalars(scalars, resultsFiles, analysisHandler);
                }
                else
                {
                    AddScalars(scalars, resultsFiles);
                }
                if (Test.OptionalProcedure != null)
                {
                    AddOptionalProcedureScalars(scalars, resultsFiles);
                }
            }
        }

        #endregion Public function

        #region Dispose pattern

        /// <summary>
        /// Dispose code
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }


        /// <summary>
        /// Source for the Dispose pattern
        /// </summary>
        /// <param name="isDisposing">If true we are disposing the object</param>
        protected void Dispose(bool isDisposing)
        {
            // Both helpers are set to null after disposal. A later read of RunDefinitionScalars
            // would then start rebuilding from a null configuration.
            if (isDisposing)
            {
                if (ConfigurationScalars != null)
                {
                    ConfigurationScalars.Dispose();
                    ConfigurationScalars = null;
                }
                if (_runDefinitionScalarsHelper != null)
                {
                    _runDefinitionScalarsHelper.Dispose();
                    _runDefinitionScalarsHelper = null;
                }
                this.IsDisposed = true;
            }
        }
        #endregion Dispose pattern

        #region Private methods.

        /// <summary>
        /// Determines whether the specified definition has a configuration or run definition form.
        /// </summary>
        /// <param name="definition">Definition to query for.</param>
        /// <returns>True if it has a configuration or run definition form, false if not.</returns>
        private static bool HasForm(TestDefinition definition)
        {
            // This list must stay in step with the names in GetConfigurationForm and GetRunForm.
            return string.CompareOrdinal(definition.Name, "OriginalBinder") == 0 ||
                string.CompareOrdinal(definition.Name, "PAVResidue") == 0 ||
                string.CompareOrdinal(definition.Name, "RTFOResidue") == 0 ||
                string.CompareOrdinal(definition.Name, "CannonStandard") == 0 ||
                string.CompareOrdinal(definition.Name, "MSCR") == 0 ||
                // Compare RepeatedCreep to its old definition.
                string.CompareOrdinal(definition.Name, "HighStressRepeatedCreep") == 0 ||
                string.CompareOrdinal(definition.Name, "LASTest") == 0;
        }

        /// <summary>
        /// Makes the full name of the report page, with the reports folder pathname prepended.
        /// </summary>
        /// <param name="reportPageName">Name of report page file only.</param>
        /// <returns>Full pathname of report page.</returns>
        private static string MakeFullReportPageName(string reportPageName)
        {
            return Path.Combine(ReportsPath, reportPageName);
        }

        /// <summary>
        /// Initializes the configuration scalars.
        /// </summary>
        private void InitializeConfigurationScalars()
        {
            ConfigurationScalars = new ScalarHelper();
            // With no test selected, the helper still holds an empty, usable scalar set.
            if (Test != null)
            {
                // The transaction wraps every change to the pool, including the file merge and the
                // common overrides that follow.
                using (Transaction.On(ConfigurationScalars.ScalarPool))
                {
                    // Create scalars for all of the test parameters.
                    foreach (TestParameter parameter in Test.Parameters)
                    {
                        // Parameters whose names are not registered scalars give Guid.Empty. These
                        // get no scalar and no default value.
                        Guid scalarId = ConfigurationScalars.AddScalar(parameter.Name);
                        if (scalarId != Guid.Empty)
                        {
                            SetDefaultScalarValue(parameter, scalarId);
                        }
                    }

                    // Ad scalars that always are included in run definition.
                    ConfigurationScalars.AddScalar(AsphaltScalarIds.AsphaltSampleName);
                    // The default sample name is set before the saved settings load, so a saved
                    // value wins over it.
                    if (!string.IsNullOrEmpty(Test.DefaultSampleName))
                    {
                        ConfigurationScalars.SetString(AsphaltScalarIds.AsphaltSampleName, Test.DefaultSampleName);
                    }
                    ConfigurationScalars.AddScalar(AsphaltScalarIds.AsphaltProject);
                    ConfigurationScalars.AddScalar(AsphaltScalarIds.AsphaltNotes);
                    ConfigurationScalars.AddScalar(AsphaltScalarIds.AsphaltFileName);

                    // Load previously saved configuration settings into the scalar cache.
                    LoadConfigurationSettings();

                    // The temperature range text comes from the instrument, not the saved file, so
                    // it is refreshed on every load.
                    LoadTemperatureRanges();

                    // Use common configuration values to override user changeable configuration values (this must be done after loading)
                    CopyCommonParametersToConfiguration();
                }
            }
        }

        /// <summary>
        /// Loads the temperature ranges.
        /// </summary>
        private void LoadTemperatureRanges()
        {
            LoadTemperatureRange(SpanAndOffsetType.TemperatureRange1, AsphaltScalarIds.AsphaltTemperatureRange1);
            LoadTemperatureRange(SpanAndOffsetType.TemperatureRange2, AsphaltScalarIds.AsphaltTemperatureRange2);
        }

        /// <summary>
        /// Loads the temperature range.
        /// </summary>
        /// <param name="rangeType">Type of the range.</param>
        /// <param name="rangeTextScalarId">The range text scalar identifier.</param>
        private void LoadTemperatureRange(SpanAndOffsetType rangeType, Guid rangeTextScalarId)
        {
            // If the range cannot be read, the scalar gets the "unknown" resource text instead of
            // numbers.
            if (TemperatureCalibrationWrapper.LoadTemperatureRange(InstrumentAr, rangeType, out double lo, out double hi))
            {
                Variable temperature = GetTemperatureVariable();
                // ReSharper disable once LocalizableElement
                // Since FormatValueOnly localizes this string, it is not translatable.
                string rangeText = string.Format(CultureInfo.CurrentCulture, "({0} - {1})", FormatValue(temperature, lo, false), FormatValue(temperature, hi, true));
                ConfigurationScalars.SetString(rangeTextScalarId, rangeText);
            }
            else
            {
                ConfigurationScalars.SetString(rangeTextScalarId, Resources.UnknownTemperatureRange);
            }
        }

        /// <summary>
        /// Copies the common parameters used by this test to the configuration scalars.
        /// </summary>
        private void CopyCommonParametersToConfiguration()
        {
            List<TestParameter> commonParameters = GetUsedCommonParameters();
            if (commonParameters.Count > 0)
            {
                AsphaltConfigure configure = AsphaltApp.Instance.Configuration;
                if (configure != null)
                {
                    foreach (TestParameter parameter in commonParameters)
                    {
                        Guid scalarId = ScalarHelper.GetScalarId(parameter.Name);
                        if (scalarId != Guid.Empty)
                        {
                            // A NaN value means the common setting is not available. The
                            // configured value is then left as it was loaded and a trace line is
                            // written.
                            double value = configure.GetConfigurationDoubleValue(scalarId);
                            if (!double.IsNaN(value))
                            {
                                ConfigurationScalars.SetDouble(scalarId, value);
                            }
                            else
                            {
                                Trace.WriteLine("Use common scalar " + parameter.UseCommonParameter + " not found in all tests parameters");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads configuration settings for the currently selected test, sets it into the scalar pool.
        /// </summary>
        private void LoadConfigurationSettings()
        {
            string configureFileName = TestConfigurationFileName;
            if (File.Exists(configureFileName))
            {
                using (ScalarPool scalars = new ScalarPool())
                {
                    // Read the configuration file in into the generic scalar bucket and merge that bucket with the main scalar bucket.
                    bool result = scalars.ReadFromFile(configureFileName, out string failureMessage);
                    // If the read fails, the error is reported without a dialog and the defaults
                    // already set are kept. Nothing is merged in that case.
                    if (!result)
                    {
                        string message = string.Format(CultureInfo.CurrentCulture, Resources.FailLoadConfigurationSettings, configureFileName, failureMessage);
                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34000,
                            message);
                        return;
                    }
                    // Add any scalars from the generic scalar bucket.
                    ConfigurationScalars.ScalarPool.MainBucket.Merge(scalars.MainBucket);
                }
            }
        }

        /// <summary>
        /// Initializes the run definition scalars.
        /// </summary>
        private void InitializeRunDefinitionScalars()
        {
            // The helper is set before the guard below. Even with no test or configuration,
            // RunDefinitionScalars returns an empty helper and is not rebuilt on every access.
            _runDefinitionScalarsHelper = new ScalarHelper();
            if (Test != null && ConfigurationScalars != null && ConfigurationScalars.ScalarPool != null)
            {
                using (Transaction.On(_runDefinitionScalarsHelper.ScalarPool))
                {
                    using (Transaction.On(ConfigurationScalars.ScalarPool))
                    {
                        // Add standard scalars.
                        foreach (Guid scalarId in StandardRunDefinitionScalars)
                        {
                            // This goes through the property, which is safe because the field was
                            // already assigned above and no second initialization can run.
                            RunDefinitionScalars.AddScalar(scalarId);
                        }

                        // Add scalar for every parameter that is displayed in run definition and its lock state if applicable.
                        foreach (TestParameter parameter in Test.Parameters)
                        {
                            // Only parameters shown in the run screen are copied. The lock
                            // parameter comes along, so the lock state matches its value.
                            if (parameter.DisplayInRun != DisplayParameterInRun.No)
                            {
                                CopyConfigurationScalarToRunDefinition(parameter.Name);
                                if (!string.IsNullOrEmpty(parameter.LockParameter))
                                {
                                    CopyConfigurationScalarToRunDefinition(parameter.LockParameter);
                                }
                            }
                        }

                        foreach (Guid scalarId in StandardRunDefinitionScalars)
                        {
                            // The standard strings from configuration are copied first. The saved
                            // run file loaded next then overrides them.
                            CopyStringScalarToRunDefinition(scalarId, ConfigurationScalars.ScalarPool);
                        }

                        // Now read (or re-read) values saved by user.
                        LoadRunDefinitionSettings();
                    }
                }
            }
        }

        private void CopyConfigurationScalarToRunDefinition(string scalarName)
        {
            Guid newScalarId = _runDefinitionScalarsHelper.AddScalar(scalarName);
            if (newScalarId != Guid.Empty)
            {
                // Values are copied as doubles, so a string parameter shown in the run screen is
                // not carried over here.
                double value = ConfigurationScalars.GetDouble(newScalarId);
                _runDefinitionScalarsHelper.SetDouble(newScalarId, value);
            }
        }

        /// <summary>
        /// Loads run definition settings for the currently selected test, sets it into the scalar pool.
        /// </summary>
        private void LoadRunDefinitionSettings()
        {
            string runFileName = TestRunDefinitionFileName;
            if (File.Exists(runFileName))
            {
                using (ScalarPool scalars = new ScalarPool())
                {
                    // Read the run definition file in into the generic scalar bucket and merge that bucket with the main scalar bucket.
                    bool result = scalars.ReadFromFile(runFileName, out string failureMessage);
                    if (!result)
                    {
                        string message = string.Format(CultureInfo.CurrentCulture, Resources.FailLoadRunDefinitionSettings, runFileName, failureMessage);
                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34004,
                            message);
                        return;
                    }

                    // Copy a standard set of scalars from the generic bucket to the run definition scalars.
                    foreach (Guid scalarId in StandardRunDefinitionScalars)
                    {
                        // Only the five standard string scalars are taken from the run file. Other
                        // content in the file is ignored.
                        CopyStringScalarToRunDefinition(scalarId, scalars);
                    }
                }
            }
        }

        private void CopyStringScalarToRunDefinition(Guid scalarId, ScalarPool scalars)
        {
            // A scalar missing from the source leaves the current run value unchanged.
            if (scalars.ContainsScalar(scalarId))
            {
                string value = scalars[scalarId].GetString();
                _runDefinitionScalarsHelper.SetString(scalarId, value);
            }
        }

        /// <summary>
        /// Sets the default scalar value from a definition.
        /// </summary>
        /// <param name="parameter">Definition parameter with a default value to use.</param>
        /// <param name="scalarId">Scalar Id of scalar being initialized.</param>
        private void SetDefaultScalarValue(TestParameter parameter, Guid scalarId)
        {
            if (!string.IsNullOrEmpty(parameter.Default))
            {
                // A default made only of whitespace is treated as no default.
                string stringValue = parameter.Default.Trim();
                if (!string.IsNullOrEmpty(stringValue))
                {
                    ScalarBucketXmlSerializer.SetScalarValueFromString(ConfigurationScalars.ScalarPool.MainBucket, scalarId, stringValue);
                }
            }
        }

        /// <summary>
        /// Gets the variable temperature.
        /// </summary>
        /// <returns>The temperature variable reference.</returns>
        private static Variable GetTemperatureVariable()
        {
            return VariablesManager.Instance.FindVariable(AsphaltVariableConstants.AsphaltTestTemperature);
        }

        /// <summary>
        /// Wrapper function for FormatValueAndUnits.
        /// </summary>
        /// <param name="variable">The variable to format.</param>
        /// <param name="value">The value to format.</param>
        /// <param name="includeUnits">True if units are to be included.</param>
        /// <returns>Formatted variable and possibly units.</returns>
        private static string FormatValue(IVariableDisplay variable, double value, bool includeUnits)
        {
            return includeUnits ? AsphaltVariableSupport.Instance.FormatValueAndUnits(value, variable) : AsphaltVariableSupport.Instance.FormatValueOnly(value, variable);
        }

        /// <summary>
        /// Gets the name of the geometry.
        /// </summary>
        /// <returns>Name of geometry used for test.</returns>
        private string GetGeometryName()
        {
            string result = string.Empty;
            if (Test != null)
            {
                AsphaltGeometryHelper geometryHelper = new AsphaltGeometryHelper();
                // This needs a connected instrument with controllers. A missing interface fails
                // inside InstrumentControllers, not here.
                IGeometryDoc geometry = geometryHelper.FindGeometry(Test.Geometry, InstrumentControllers.TemperatureControl.CurrentTemperatureSystem, out _);
                if (geometry != null)
                {
                    result = geometry.Geometry.Name;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds report scalars for repeat tests (Repeat test are like LAS, MSCR and RepStressRelax).
        /// </summary>
        /// <param name="scalars">Scalars to add to.</param>
        /// <param name="resultsFiles">The results files.</param>
        /// <param name="analysisHandler">Handler for analysis.</param>
        private void AddRepeatTestScalars(ScalarHelper scalars, IEnumerable<IResultsDoc> resultsFiles, AnalysisHandler analysisHandler)
        {
            scalars.AddScalar(AsphaltScalarIds.AsphaltTemperatureValues);
            // The list is fixed at eight rows. The loop below stops at eight zones counted across
            // all main files, not eight per file.
            scalars.ScalarPool[AsphaltScalarIds.AsphaltTemperatureValues].Count = 8; // We want only eight repeats.
            int repeatCount = 0;
            foreach (IResultsDoc resultsDocument in resultsFiles)
            {
                // Optional procedure files are skipped here, so their zones never count toward the
                // eight repeats.
                if (resultsDocument != null && resultsDocument.Results != null && IsMainTestFile(resultsDocument))
                {
                    // The counter walks zones, not points. Each zone gives one report row, read
                    // from point 0 only (see AppendValue below).
                    for (int fileIndex = 0; fileIndex < resultsDocument.Results.Count && repeatCount < 8; ++fileIndex)
                    {
                        IResultsZone zone = resultsDocument.Results[fileIndex];
                        if (zone != null)
                        {
                            // A row is "n\t" and then each table column followed by a tab. For
                            // example, two columns give "1\tA\tB\t". A zone with no points or no
                            // table still makes a row holding only the number.
                            StringBuilder builder = new StringBuilder((repeatCount + 1).ToString(CultureInfo.CurrentCulture));
                            builder.Append('\t');
                            ResultsMatrix matrix = zone.Matrix;
                            // Test.Report is used here without a null check. The caller relies on
                            // Test.Report being set for repeat tests.
                            if (matrix.PointCount > 0 && Test.Report.Table != null)
                            {
                                foreach (string name in Test.Report.Table)
                                {
                                    if (!string.IsNullOrEmpty(name))
                                    {
                                        // "PassFail" is a reserved table column name, matched
                                        // ignoring case. It is filled from the analysis handler
                                        // rather than from a variable.
                                        if (string.Compare(name, "PassFail", StringComparison.InvariantCultureIgnoreCase) == 0)
                                        {
                                            AppendPassOrFail(matrix, builder, analysisHandler);
                                        }
                                        else
                                        {
                                            // Unknown table names are skipped without a column,
                                            // which shifts the columns after them to the left.
                                            IVariable variable = AsphaltVariableSupport.Instance.FindVariable(name) as IVariable;

                                            // Only add this if it is a valid variable.
                                            if (variable != null)
                                            {
                                                // Repeat rows always read point 0 of each zone.
                                                AppendValue(matrix, 0, variable.Id, builder);
                                            }
                                            else
                                            {
                                                Trace.WriteLine("Failed to find report table variable " + name);
                                            }
                                        }
                                    }
                                }
                            }
                            // A zone that is null is skipped without using a row, so row numbers
                            // stay continuous.
                            scalars.SetString(AsphaltScalarIds.AsphaltTemperatureValues, repeatCount, builder.ToString());
                            repeatCount++;
                        }
                    }
                }
            }
            // The count holds only the rows actually filled, between 0 and 8. The rest of the
            // eight slots in the list are left unset.
            scalars.SetInt(AsphaltScalarIds.AsphaltRepeatCount, repeatCount);
        }

        private static void AppendPassOrFail(ResultsMatrix resultsMatrix, StringBuilder builder, AnalysisHandler analysisHandler)
        {
            // With no handler, as from the public AddReportScalars overload, the PassFail cell is
            // empty, but its tab is still added so later columns stay aligned.
            if (analysisHandler != null)
            {
                builder.Append(analysisHandler.GetFailureAnalysis(resultsMatrix));
            }
            builder.Append('\t');
        }

        private void AddOptionalProcedureScalars(ScalarHelper scalars, IEnumerable<IResultsDoc> resultsFiles)
        {
            foreach (IResultsDoc resultsDocument in resultsFiles)
            {
                if (resultsDocument != null && resultsDocument.Results != null && !IsMainTestFile(resultsDocument))
                {
                    scalars.SetString(AsphaltScalarIds.AsphaltOptionalProcedureFileName, resultsDocument.FileName);

                    // Calculate the values for the subgrid.
                    AddOptionalProcedureValues(scalars, resultsDocument);
                    // Only the first non-main document is reported. Any further optional procedure
                    // files are ignored.
                    return;
                }
            }
        }

        private void AddOptionalProcedureValues(ScalarHelper scalars, IResultsDoc document)
        {
            scalars.AddScalar(AsphaltScalarIds.AsphaltOptionalProcedureValues);
            // The subgrid has exactly six rows. Extra points are cut off, and any shortfall is
            // filled with empty strings further down.
            scalars.ScalarPool[AsphaltScalarIds.AsphaltOptionalProcedureValues].Count = 6;

            // Return only six results.
            int recordCount = 0;
            if (document.Results.Count > 0)
            {
                IResultsZone zone = document.Results[0];
                if (zone != null)
                {
                    ResultsMatrix matrix = zone.Matrix;
                    // The columns come from the axes of zone graph 0 of the optional procedure. An
                    // axis whose variable cannot be found is left out, not shown as an empty
                    // column.
                    if (matrix.PointCount > 0 && Test.OptionalProcedure.Graph != null && Test.OptionalProcedure.Graph.GetZoneGraphCount() > 0)
                    {
                        List<IVariable> variables = new List<IVariable>();

                        foreach (GraphAxisDefinition axisDefinition in Test.OptionalProcedure.Graph.GetZoneGraph(0).Axes)
                        {
                            string axisName = axisDefinition.Variable;
                            if (!string.IsNullOrEmpty(axisName))
                            {
                                IVariable variable = AsphaltVariableSupport.Instance.FindVariable(axisName) as IVariable;
                                if (variable != null)
                                {
                                    variables.Add(variable);
                                }
                            }
                        }

                        for (int pointIndex = 0; pointIndex < matrix.PointCount && pointIndex < 6; pointIndex++)
                        {
                            StringBuilder builder = new StringBuilder((recordCount + 1).ToString(CultureInfo.CurrentCulture));
                            builder.Append('\t');
                            foreach (IVariable variable in variables)
                            {
                                AppendValue(matrix, pointIndex, variable.Id, builder);
                            }
                            scalars.SetString(AsphaltScalarIds.AsphaltOptionalProcedureValues, recordCount, builder.ToString());
                            recordCount++;
                        }
                    }
                }
            }
            // The loop fills the empty rows that remain. For example, 4 points give rows 0 to 3
            // with data and rows 4 and 5 empty.
            for (; recordCount < 6; ++recordCount)
            {
                scalars.SetString(AsphaltScalarIds.AsphaltOptionalProcedureValues, recordCount, string.Empty);
            }

            // Determine the check results are pass or fail?
            bool check = AnalysisHandler.CheckOptionalProcedureFailureState(document, scalars, out string failureAnalysis);
            // A non-empty failure analysis text takes priority over the pass/fail flag.
            if (!string.IsNullOrEmpty(failureAnalysis))
            {
                scalars.SetString(AsphaltScalarIds.AsphaltOptionalProcedureResult, failureAnalysis);
            }
            else
            {
                scalars.SetString(AsphaltScalarIds.AsphaltOptionalProcedureResult, check ? Resources.LinearityCheckPass : Resources.LinearityCheckFail);
            }
        }

        private void AddScalars(ScalarHelper scalars, IList<IResultsDoc> resultsFiles)
        {
            foreach (ReportScalar reportScalar in Test.Report.Scalars)
            {
                Guid scalarId = ScalarHelper.GetScalarId(reportScalar.Name);
                if (scalarId != Guid.Empty)
                {
                    // HD-14122: Switch to AsphaltTemperatureInformation requires special conversion.
                    if (scalarId == AsphaltScalarIds.AsphaltTestTemperatureInformation)
                    {
                        // Only the first zone of the first results file is read. The stored
                        // temperature is then formatted with units and placed in the report
                        // resource text.
                        AddTestTemperatureInformation(scalars, resultsFiles, scalarId);
                    }
                    else if (scalarId == AsphaltScalarIds.AsphaltMSCRValueTable)
                    {
                        // The MSCR table is created with 20 entries. Its values are filled
                        // elsewhere.
                        scalars.AddListScalar(scalarId, 20);
                    }

                    // All other cases are converted by XamlFormUtils.
                }
            }
        }

        /// <summary>
        /// Adds the test temperature information.
        /// </summary>
        /// <param name="scalars">Scalars to add to.</param>
        /// <param name="resultsFiles">List of results files to get value from.</param>
        /// <param name="scalarId">The scalar Id.</param>
        private static void AddTestTemperatureInformation(ScalarHelper scalars, IList<IResultsDoc> resultsFiles, Guid scalarId)
        {
            // With no file, no zones, or no stored temperature, the scalar is left unset.
            if (resultsFiles.Count > 0)
            {
                IResultsDoc resultsDocument = resultsFiles[0];
                if (resultsDocument.Results.Count > 0)
                {
                    IResultsZone zone = resultsDocument.Results[0];
                    if (zone.ScalarPool.ContainsScalar(AsphaltScalarIds.AsphaltTestTemperatureInformation))
                    {
                        double value = zone.ScalarPool.GetScalar(AsphaltScalarIds.AsphaltTestTemperatureInformation).GetDouble();
                        string valueText = AsphaltVariableSupport.Instance.FormatValueAndUnits(value, scalarId);
                        string reportText = string.Format(CultureInfo.CurrentCulture, Resources.ReportTestTemperature, valueText);
                        scalars.SetString(AsphaltScalarIds.AsphaltTestTemperatureInformation, reportText);
                    }
                }
            }
        }

        private static void AppendValue(ResultsMatrix resultsMatrix, int pointIndex, Guid variableId, StringBuilder builder)
        {
            // If the variable is missing or the point is out of range, the cell is empty. Its tab
            // is still added, so the column count stays fixed.
            string valueOnly = string.Empty;
            if (resultsMatrix.ContainsVariable(variableId) && pointIndex < resultsMatrix.PointCount)
            {
                double value = resultsMatrix.GetDouble(variableId, pointIndex);
                valueOnly = AsphaltVariableSupport.Instance.FormatValueOnly(value, variableId);
            }
            builder.Append(valueOnly);
            builder.Append('\t');
        }
        #endregion Private methods.
    }
}
