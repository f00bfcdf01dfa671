using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Immutable2;
using Prism.Commands;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.VelroLio.Controls.BatchProcessing;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using LegacyFormatFields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.MercuryCommonTestService.Model
{
    using ThermalResources = global::CalroVex.ThermalResources.Properties.Resources;

    /// <summary>
    /// An instance of a procedure/method that has been configured on its
    /// hardware parameters but has not been run or executed yet.
    /// A test is modelled here closely to a multiThermal.Tri file because those files must be able to be
    /// loaded and saved.
    /// Members are primarily exposed as properties and other TAObjects.  We allow ourselves the flexibility
    /// to not inherit 'current state' (like current cursor position) in the case of a run of a method, since we generally
    /// play it safe and load the method and start at cursor* 0.
    /// </summary>
    public abstract class Test : ValidatableNotificationObject, ITest, IRestStableExperimentId, ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable, IDisposable, ITestTemplateSupport, ITestProperties
    {
        /// <summary>Used in legacy serialization scope to assign ids</summary>
        public static uint IdNumber = 0;

        /// <summary>
        /// Version number used for serialization
        /// </summary>
        public const int Version = 13;

        /// <summary>
        /// Version number when coin cell support added
        /// </summary>
        public const int CoinCellSerializationVersion = 14;

        /// <summary>Hold the version of the data we are
        /// reading in the case that is differ from the current SerializationVersion.</summary>
        protected int readVersion = 0;

        /// <summary>
        /// Use to manage setting the default ToString format to current time.
        /// </summary>
        protected bool _useDefaultTokens = false;

        /// <summary>
        /// User for locking notation of ui thread
        /// </summary>
        protected Dispatcher _dispatcher;

        /// <summary>
        /// Use to hold the procedure in case it is ever cancelled before applying
        /// </summary>
        protected IProcedure _procedureBackup = null;

        /// <summary>
        /// Use to manage setting the default save path and ToString format to the last selected save folder.
        /// </summary>
        protected bool _useDefaultFilePath = false;

        private bool _isSelected;

        ///<summary>
        /// Use this bool to signal whether the test's procedure guid should be regenerated.
        ///</summary>
        protected bool _updateProcedureGuid = false;

        ///<summary>
        /// Test id.
        ///</summary>
        protected uint _id = 0;

        /// <summary>
        /// Test is currently running.
        /// </summary>
        protected bool _isCurrent = false;

        /// <summary>
        /// For types which inherit from this, _procedure should only manipulated via the 
        /// 'SetProcedure' member.  This is a protected member to ensure we know who manipulates the queue.
        /// </summary>
        protected IProcedure _procedure = null;

        ///<summary>
        /// Unique guid of the procedure. When a change is made to the procedure, the guid is changed.
        ///</summary>
        protected Guid _procedureId;
        ///<summary>
        /// Unique GUID for this experiment. Does not change if the procedure ID changes.
        /// Used to uniquely identify an experiment through its lifecycle.
        ///</summary>
        public Guid RestExperimentId
        {
            // This uses double-checked locking. The unlocked check avoids the lock on every read
            // once the id exists, and the second check inside the lock ensures that only one
            // thread assigns the GUID on first access.
            get
            {
                // we don't want to pay the performance penalty of a lock statement unless the
                // RestExperimentId is accessed.
                if (_restExperimentId == Guid.Empty)
                {
                    lock (_restExperimentIdLock)
                    {
                        // must check again, to avoid race condition between threads. Only one thread should set the id at first access
                        if (_restExperimentId == Guid.Empty)
                        {
                            // The id is created lazily and is never regenerated afterwards.
                            // Procedure changes alter ProcedureId but leave this id alone.
                            _restExperimentId = Guid.NewGuid();
                        }
                    }
                }
                return _restExperimentId;
            }
        }
        private Guid _restExperimentId;
        private readonly object _restExperimentIdLock = new object();

        ///<summary>
        /// Used to track if a procedure is currently being edited
        /// </summary>
        private bool _isEditing;

        /// <summary>
        /// Units guid identifying temperature variables.
        /// </summary>
        protected Guid TemperatureVariable = Segment.TemperatureVariable;

        /// <summary>
        /// Lock used while the checkbox settings manipulate the procedure.
        /// </summary>
        private object _lockObject = new object();

        #region INSTRUMENT VALUES SECTION: Set of properties which effect the instrument configuration of the procedure
        /// <summary>
        /// A temperature standard calibration used for specifying the reference thermocouple for temperature calibration
        /// </summary>
        protected MercuryStandard _standard = null;
        /// <summary>
        /// The list of Temperature standards available to users to choose from.
        /// </summary>
        protected List<MercuryStandard> _standardList = null;
        ///<summary>
        /// Member variables for current test status which test is returning MercuryTestStatus member Status
        ///</summary> 
        protected MercuryTestStatus _status = MercuryTestStatus.Design;

        /// <summary>
        /// The status the test had before the current one.
        /// </summary>
        private MercuryTestStatus _previousStatus = MercuryTestStatus.Design;

        /// <summary>
        /// The test type.
        /// </summary>
        protected MercuryProcedureType _testType = MercuryProcedureType.NotSet;
        /// <summary>
        /// Determines wether the method performs a measurement, calibration, or compensation
        /// </summary>
        private MercuryTestMode _testMode = MercuryTestMode.NotSet;

        /// <summary>
        /// Three different check boxes used to control options in the test
        /// </summary>
        protected bool _checkBox1 = false;
        /// <summary>
        /// Three different check boxes used to control options in the test
        /// </summary>      
        protected bool _checkBox2 = false;
        /// <summary>
        /// Three different check boxes used to control options in the test
        /// </summary>
        protected bool _checkBox3 = false;
        /// <summary>
        /// Three different check boxes used to control options in the test
        /// </summary>
        protected bool _checkBox4 = false;
        #endregion

        #region METHOD DEFINITION SECTION: Set of properties which effect the algorithm behavior of the instrument during run time
        /// <summary>
        /// Sample Name that is used in the TestFile and .Tri file
        /// </summary>
        protected string _sampleName = "";
        /// <summary>
        /// Procedure name 
        /// </summary>
        protected string _procedureName = "";
        /// <summary>
        /// (see interface description)
        /// </summary>
        protected bool _isValid = true;
        /// <summary>
        /// String used when IsValid is false to describe the reason.
        /// For instance, set to the displayed exception/error data, such as when a
        /// procedure cannot be run because of some calibration issue.
        /// </summary>
        private string _isValidInfo;
        /// <summary>
        /// Sample pan
        /// </summary>
        private IThermalPan _samplePan = null;
        /// <summary>
        /// Pan number of sample pan
        /// </summary>
        protected int _samplePanNumber = 0;
        /// <summary>
        /// Absolute file path where we save the result of the run to
        /// </summary>
        protected string _absoluteFilePath = null;
        /// <summary>
        /// Internal file path representation
        /// </summary>
        protected string _fileDirectory = null;
        /// <summary>
        /// String which is used to compute the file path of the run
        /// </summary>
        protected string _tokens;  // string which is used to compute file path
        /// <summary>
        /// Use this bool to control whether the segment created from the selected standard is kept in the test Segments collection
        /// </summary>
        protected bool _updateTemplate = true;
        /// <summary>
        /// Project test property.
        /// </summary>
        protected string _project = "";
        /// <summary>
        /// Operator test property.
        /// </summary>
        protected string _operator = "";
        /// <summary>
        /// Sets whether the operator field is enabled or not
        /// </summary>
        bool _canEditOperator = true;
        /// <summary>
        /// comment test property.
        /// </summary>
        protected string _comments = "";
        ///<summary>
        /// Test's selected option for performing verification during Coin Cell.
        ///</summary>
        protected Guid _autoCalibrationGuid = Guid.Empty;
        ///<summary>
        /// Known value of temperature material to be measured back during Coin Cell verification.
        ///</summary>
        protected float _verificationCriteriaEnthalpy;
        ///<summary>
        /// Known value of temperature material to be measured back during Coin Cell verification.
        ///</summary>
        protected float _verificationCriteriaTemperature;
        ///<summary>
        /// A list of the currently applied calibrations specified by the test
        ///</summary>
        protected List<ICalibrationSummaryBase> _appliedCalibrations = new List<ICalibrationSummaryBase>();
        /// <summary>
        /// Whether custom, run based calibrations are used.
        /// </summary>
        protected bool _useRunBasedCalibrations;
        /// <summary>
        /// The instrument this test runs on.
        /// </summary>
        private IMercuryInstrument _instrumentService;
        /// <summary>
        /// The owning test service.
        /// </summary>
        private ITestService _testService;
        /// <summary>
        /// The analysis and reporting selections.
        /// </summary>
        private IAnalysisAndReportingSelectionsLocal _templates;
        /// <summary>
        /// Whether the run number is reset at the end of the test.
        /// </summary>
        protected bool _resetRunNumberAtEnd;
        /// <summary>
        /// Set once Dispose has started.
        /// </summary>
        protected bool isDisposing;
        /// <summary>
        /// Backing member of ReadOnly.
        /// </summary>
        private bool _readOnly = true;
        /// <summary>
        /// Backing member of LoadWindowUseStandby.
        /// </summary>
        protected bool _loadWindowUseStandby = true;
        /// <summary>
        /// Backing member of EndOfTestuseStandby.
        /// </summary>
        protected bool _endOfTestuseStandby = true;

        /// <summary>
        /// The model this test represents. Settable as User or above please.
        /// </summary>
        public abstract MercuryPanType SelectedPanType { get; set; }

        /// <summary>
        /// Creates a procedure from the ui we can send to the instrument. Required for Run and Write commands likewise.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="fromUiProcedure">The procedure from the ui.</param>
        /// <param name="allowInstrumentValuesToOverrideProvidedValues">if set to <c>true</c> [allow instrument values to override provided values].</param>
        /// <returns>IMercuryProcedure representing the procedure configured in the UI.</returns>
        public abstract IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues);

        /// <summary>
        /// Loads the instrument procedure setup section into test.
        /// </summary>
        /// <param name="fromProcedureRequest">The procedure selected by the user, coming from the instrument</param>
        /// <param name="toUiProcedure">The procedure shown in the UI</param>
        /// <param name="instrument">The instrument</param>
        public abstract void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest, IProcedure toUiProcedure, IMercuryInstrument instrument);

        /// <summary>
        /// Determines whether this test can be run based on the current Test Type. If it cannot, the reason will
        /// be filled in the reason output parameter.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns></returns>
        protected abstract bool CanRunTestType(out string reason);

        /// <summary>
        /// Derived classes override this to provide the typed internal version of procedure.
        /// </summary>
        public abstract IProcedure CreateDerivedProcedure();

        /// <summary>
        /// Return true if the pan numbers are valid, otherwise false.
        /// </summary>
        /// <returns></returns>
        protected abstract bool PanNumbersValid();
        /// <summary>
        /// Returns a copy of the test.
        /// </summary>
        /// <returns>The test.</returns>
        public abstract object Clone();

        #endregion

        #region SERIALIZATION MEMBERS SECTION

        /// <summary>
        /// Tells us what serialization format we are using - allows overriding per derived type where serialization version differs
        /// </summary>
        protected virtual int SerializationVersion
        {
            get { return Version; }
        }

        /// <summary>
        /// If this test reads a version prior to when it started using
        /// a uniqueTag we will set it. 
        /// </summary>
        public bool IsBeingReadFromDisk { get; set; }

        /// <summary>
        /// Serialize this test to and from memory
        /// 
        /// This was used when you needed to serialize someone else's test to yourself.
        /// Then you could copy that test.  This allows you to replace your own test
        /// with someone else's test and maintain your reference to the object, while
        /// filling in with the values from someone else's test
        /// </summary>
        /// <param name="test">The test.</param>
        public void SerializeTo(ITest test)
        {
            // Round-trips this test through an in-memory legacy stream into another instance. The
            // target keeps its own object identity but takes on every serialized value.
            using (var memStream = new MemoryStream())
            {
                // The writer and reader are created with leaveOpen set to true so that disposing
                // them does not close the memory stream before it is rewound and read.
                using (var memBinaryWriter = new BinaryWriter(memStream, new UTF8Encoding(), true))
                using (var testWriter = new LegacyTriFileFormatWriter(memBinaryWriter, true))
                {
                    Write(testWriter, null);
                }

                // The stream is rewound so that the reader starts at the version field written
                // first.
                memStream.Seek(0, SeekOrigin.Begin);
                using (var memBinaryReader = new BinaryReader(memStream, new UTF8Encoding(), true))
                {
                    ((ILegacyFormatReadable)test).Read(memBinaryReader, null, null);
                }
            }
        }

        /// <summary>
        /// Write the test to an abstract IWriter object given to us.
        /// </summary>
        /// <param name="writer">The IWriter to write the test out to.</param>
        /// <param name="context">The context.</param>
        /// <param name="entityIdToUse">An ID to tie to this entity.</param>
        /// <param name="elementKeyword">The element keyword.</param>
        /// <returns>System.Nullable{EntityId}.</returns>
        public virtual EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return _testService.WriteTest(this, writer, context);
        }

        /// <summary>
        /// Optional Checkbox 4 that can be written to a test.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity id.</param>
        protected virtual void WriteOptionalCheckBox4(IWriter writer, EntityId entityId)
        {

        }

        /// <summary>
        /// Writes the data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="context">The context.</param>
        /// <returns>bool.</returns>
        public virtual bool FastWriteData(IWriter writer, EntityId entityId, object context)
        {
            try
            {
                writer.WriteField(entityId, LegacyFormatFields.TestVersion, SerializationVersion, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);

                writer.WriteField(entityId, LegacyFormatFields.CheckBox1Checked, CheckBox1, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.CheckBox2Checked, CheckBox2, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.CheckBox3Checked, CheckBox3, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);

                WriteOptionalCheckBox4(writer, entityId);

                //if standard exists in any way we write it
                if (Standard != null)
                {
                    // This bool tells the reader whether a standard type and standard body follow.
                    // When it is false, nothing else about the standard is in the stream.
                    writer.WriteLegacyFormatOnly(true);
                    writer.WriteEnumField(entityId, LegacyFormatFields.MercuryStandardType, typeof(MercuryStandardType), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryStandardType),
                        (int)Standard.StandardType, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                    
                    var standardEntityId = Standard.Write(writer, 0);
                    writer.WriteField<Field<long>>(entityId, LegacyFormatFields.MercuryStandard, standardEntityId);
                }
                else
                {
                    writer.WriteLegacyFormatOnly(false);
                }

                writer.WriteField(entityId, LegacyFormatFields.SampleName, SampleName, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.Operator, Operator, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.Project, Project, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.CommentText, Comments, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.Tokens, Tokens, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);

                writer.WriteField(entityId, LegacyFormatFields.ProcedureName, ProcedureName, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);

                // the id is serialized as a 32 bit unsigned int
                writer.WriteField(entityId, LegacyFormatFields.MercuryTestId, Id, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);


                writer.WriteEnumField(entityId, LegacyFormatFields.MercuryTestMode, typeof(MercuryTestMode), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryTestMode), (int)_testMode, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                var type = TestType;
                writer.WriteEnumField(entityId, LegacyFormatFields.ProcedureType, typeof(MercuryProcedureType), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryProcedureType), (int)type, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                // Verification criteria are written only for these three calibration types.
                // FastReadData reads the two floats only for the same three types, so the two
                // lists must stay identical.
                if (type == MercuryProcedureType.CalibrationTemperature
                    || type == MercuryProcedureType.C_pCalibration
                    || type == MercuryProcedureType.CalibrationCTE)
                {
                    writer.WriteField(entityId, LegacyFormatFields.VerificationCriteriaTemperature, VerificationCriteriaTemperature, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                    writer.WriteField(entityId, LegacyFormatFields.VerificationCriteriaEnthalpy, VerificationCriteriaEnthalpy, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                }

                // legacy format only placeholders
                writer.WriteLegacyFormatOnly(0);

                writer.WriteLegacyFormatOnly(0);


                writer.WriteLegacyFormatOnly(0.0);
                writer.WriteLegacyFormatOnly(0.0);

                var format = writer.CurrentTargetFormatFlags;
                if ((format & TargetFormatFlags.LegacyTargetFormatFlag) == TargetFormatFlags.LegacyTargetFormatFlag)
                {
                    // The text form of the GUID goes to the legacy stream, as the reader reads it.
                    // The field write below masks the legacy bit off so that the id is emitted
                    // once per format.
                    writer.WriteLegacyFormatOnly(AutoCalibrationGuid.ToString());
                }
                // Clearing the legacy bit restricts the following field write to the remaining
                // formats for the duration of the scope.
                var flags = format & (~TargetFormatFlags.LegacyTargetFormatFlag);
                using (writer.BeginTargetFormatRestrictionScope(flags))
                {
                    writer.WriteField(entityId, LegacyFormatFields.AutoCalibrationId, AutoCalibrationGuid, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                }

                writer.WriteField(entityId, LegacyFormatFields.LoadWindowUseStandby, LoadWindowUseStandby, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.EndOfTestuseStandby, EndOfTestuseStandby, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                var panType = SelectedPanType;
                if (panType == null)
                {
                    writer.WriteLegacyFormatOnly(0);
                }
                else
                {
                    writer.WriteEnumField(entityId, LegacyFormatFields.PanType, typeof(MercuryPanTypesEnum), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryPanType), (int)panType.PanType, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                }
                writer.WriteField(entityId, LegacyFormatFields.DirectoryPath, FileDirectory ?? "", TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                // These four placeholders are two uint, a float and a uint, 4 + 4 + 4 + 4 = 16
                // bytes. FastReadData skips exactly 16 bytes at version 5 and above, so their
                // count and sizes must not change.
                writer.WriteLegacyFormatOnly(0u);
                writer.WriteLegacyFormatOnly(0u);
                writer.WriteLegacyFormatOnly(40.0f);
                writer.WriteLegacyFormatOnly(0u);

                writer.WriteField(entityId, LegacyFormatFields.AbsoluteFilePath, AbsoluteFilePath ?? "", TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                var appliedCalibrations = AppliedCalibrations;
                var appliedCalibrationsCount = appliedCalibrations.Count;
                // The count is followed, for each summary, by its calibration type as an int and
                // then the summary itself. FastReadData reads the same pair per entry to pick the
                // derived summary type.
                writer.WriteLegacyFormatOnly(appliedCalibrationsCount);
                for (var i = 0; i < appliedCalibrationsCount; ++i)
                {
                    var appliedCalibration = appliedCalibrations[i];
                    var calType = appliedCalibration.InstrumentResponse.CalibrationType;
                    var calTypeInt = (int)calType;
                    writer.WriteLegacyFormatOnly(calTypeInt);
                    var ciEntityId = appliedCalibration.Write(writer, context);
                    writer.WriteField(ciEntityId.Value, LegacyFormatFields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField<Field<long>>(entityId, LegacyFormatFields.CalibrationSummary, ciEntityId);
                    writer.WriteConstantField(ciEntityId.Value, LegacyFormatFields.CalibrationType, calTypeInt, CalibrationTypesToKeyword.Mapping[calType], TargetFormatFlags.NonLegacyOnly);
                }

                writer.WriteLegacyFormatOnly(UseRunBasedCalibrations ? 1u : 0u);
                writer.WriteField(entityId, LegacyFormatFields.UseRunBasedCalibrations, UseRunBasedCalibrations, TargetFormatFlags.NonLegacyOnly);

                // This int and the two doubles that follow are 4 + 8 + 8 = 20 bytes. FastReadData
                // skips exactly 20 bytes at version 8 and above, so the widths matter even though
                // the values are never read.
                writer.WriteLegacyFormatOnly(0); // no longer used
                writer.WriteLegacyFormatOnly(0.0); //this doesn't exist anymore.
                writer.WriteLegacyFormatOnly(0.0); //this doesn't exist anymore.

                writer.WriteField(entityId, LegacyFormatFields.ResetRunNumberAtEnd, ResetRunNumberAtEnd, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);

                var templates = Templates;
                writer.WriteField(entityId, LegacyFormatFields.ApplyAnalysisTemplate, templates.ApplyAnalysisTemplate, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.AnalysisTemplatePath, templates.AnalysisTemplatePath, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.ApplyReportTemplate, templates.ApplyReportTemplate, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.ReportTemplatePath, templates.ReportTemplatePath, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.SendResultsToControlChart, templates.SendResultsToControlChart, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                writer.WriteField(entityId, LegacyFormatFields.ControlChartPath, templates.ControlChartPath, TargetFormatFlags.NewFormat | TargetFormatFlags.LegacyFormat);
                
            }
            catch (Exception ex)
            {
                // Any failure while writing is logged and reported as false rather than thrown. A
                // partially written stream can therefore exist when this returns false.
                _testService.NotificationService.LogDebugMessage("Failed to write test: " + ex.InnerException, false, null);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The o.</param>
        /// <returns>bool.</returns>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return _testService.ReadTest(this, reader);
        }

        /// <summary>
        /// Fasts the read data.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>bool.</returns>
        public virtual bool FastReadData(BinaryReader reader)
        {
            // The reader consumes fields in the same order FastWriteData emits them in legacy
            // form. Every version gate below must stay in step with what a writer of that version
            // produced, or later strings and counts are read from the wrong offset.
            readVersion = reader.ReadInt32();

            _checkBox1 = reader.ReadBoolean();
            _checkBox2 = reader.ReadBoolean();
            _checkBox3 = reader.ReadBoolean();
            // CheckBox4 is present only from CoinCellSerializationVersion (14) on. Version is 13,
            // so a stream carries it only when a derived type overrides SerializationVersion and
            // WriteOptionalCheckBox4 to match.
            if (readVersion >= CoinCellSerializationVersion)
            {
                _checkBox4 = reader.ReadBoolean();
            }
            // The flag is the bool written by WriteLegacyFormatOnly(Standard != null), followed by
            // the standard type as a uint. If CreateInstrumentStandard returns null for an unknown
            // type, the next line dereferences null.
            if (reader.ReadBoolean())
            {
                var type = (MercuryStandardType)(int)reader.ReadUInt32();
                _standard = CreateInstrumentStandard(type);
                _standard.ReadFromBinary(reader, 0);
                RaisePropertyChanged("Standard");
            }

            SampleName = reader.ReadString();
            Operator = reader.ReadString();
            Project = reader.ReadString();
            Comments = reader.ReadString();
            _tokens = reader.ReadString();

            if (readVersion >= 1)
            {
                ProcedureName = reader.ReadString();
                Id = reader.ReadUInt32();
            }

            if (readVersion >= 2)
            {

                reader.ReadInt32(); //segment count unused
                TestTypeField((MercuryProcedureType)(int)reader.ReadUInt32());
                if (!ReadOnly)
                {
                    SetStandardList(false);
                }
                if (TestType == MercuryProcedureType.CalibrationTemperature
                    || TestType == MercuryProcedureType.C_pCalibration
                    || TestType == MercuryProcedureType.CalibrationCTE)
                {
                    VerificationCriteriaTemperature = reader.ReadSingle();
                    VerificationCriteriaEnthalpy = reader.ReadSingle();
                }

                reader.ReadInt32(); // not used
                reader.ReadBytes(20); // not used
                AutoCalibrationGuid = new Guid(reader.ReadString());
            }

            if (readVersion >= 3)
            {
                _loadWindowUseStandby = reader.ReadBoolean();
                RaisePropertyChanged("LoadWindowUseStandby");
                _endOfTestuseStandby = reader.ReadBoolean();
                RaisePropertyChanged("EndOfTestuseStandby");

            }

            if (readVersion >= 4)
            {
                var type = (MercuryPanTypesEnum)reader.ReadInt32();

                // MVM has only 1 pan type so we can go ahead and hand assign the SelectedPanType 
                if (_instrumentService.GetInstrumentType == MercuryInstrumentTypes.MvM)
                {
                    SelectedPanType = new MercuryPanType(type, MercuryPanTypes.GetName(type));
                }
                _fileDirectory = reader.ReadString();
                // An empty directory in the stream is turned into null through the property. The
                // getter then falls back to the application's default save path, and the setter
                // re-resolves the file path.
                if (_fileDirectory == "")
                    FileDirectory = null;
            }

            if (readVersion >= 5)
            {
                reader.ReadBytes(16); // not used
            }

            if (readVersion >= 6)
            {
                AbsoluteFilePath = reader.ReadString();
            }

            if (readVersion >= 7)
            {
                // The old summaries are disposed before the list is cleared, so reading into an
                // existing test does not leak their resources. A summary that the plug-in cannot
                // read (null) is skipped, so the list can end up shorter than the stored count.
                DisposeAppliedCalibrations();
                AppliedCalibrations.Clear();
                var size = reader.ReadInt32();
                for (var i = 0; i < size; ++i)
                {
                    var type = (CalibrationTypes)reader.ReadInt32();
                    var summary = _testService.TriosPluginDelegate.ReadDerivedCalSummary(type, reader, _testService);
                    if (summary != null)
                    {
                        AppliedCalibrations.Add(summary);
                    }
                }

                // Only the exact value 1 turns run-based calibrations on, which mirrors the 1u/0u
                // written by FastWriteData.
                UseRunBasedCalibrations = reader.ReadUInt32() == 1;
            }
            if (readVersion >= 8)
            {
                reader.ReadBytes(20); // no longer used
            }

            if (readVersion >= 9)
            {
                ResetRunNumberAtEnd = reader.ReadBoolean();
            }

            (Templates as IDisposable)?.Dispose();
            Templates = new GuardianAnalysisAndReportingSelections(ApplicationService.Guardian);
            // Templates are replaced with fresh defaults before the version check. A stream older
            // than Version therefore leaves all analysis and report selections at their defaults
            // rather than at whatever the object held before the read.
            if (readVersion >= Version)
            {
                Templates.ApplyAnalysisTemplate = reader.ReadBoolean();
                Templates.AnalysisTemplatePath = reader.ReadString();
                Templates.ApplyReportTemplate = reader.ReadBoolean();
                Templates.ReportTemplatePath = reader.ReadString();
                Templates.SendResultsToControlChart = reader.ReadBoolean();
                Templates.ControlChartPath = reader.ReadString();
            }

            return true;
        }

        /// <summary>
        /// We created this overridable method so tests can potentially handle MTO and GDSC standard types.
        /// Creates the instrument standard.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>MercuryStandard.</returns>
        protected virtual MercuryStandard CreateInstrumentStandard(MercuryStandardType type)
        {
            switch (type)
            {
                case MercuryStandardType.Temperature:
                    return new MercuryTemperatureKCellStandard();
                case MercuryStandardType.HeatCapacity:
                    return new MercuryHeatCpStandard();
                case MercuryStandardType.CTE:
                    return new MercuryCTEStandard();
                default:
                    return null;
            }
        }

        #endregion

        #region CTor
        /// <summary>
        /// Create a Test object
        /// </summary>
        /// <param name="testService">The test service.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="unitsService">The units service.</param>
        /// <param name="instrumentService">The instrument service.</param>
        /// <param name="applicationService">The application service.</param>
        /// <param name="status">The status.</param>
        /// <exception cref="Exception">Reference to unitsService is null.</exception>
        protected Test(ITestService testService, Dispatcher dispatcher, IUnitsService unitsService, IMercuryInstrument instrumentService, IApplicationService applicationService, MercuryTestStatus status = MercuryTestStatus.Design)
        {
            // Order matters here. Services must be set before the sample pan and the procedure are
            // created, because both read the instrument service.
            _updateProcedureGuid = false;
            _procedureId = Guid.NewGuid();
            _dispatcher = dispatcher;
            ApplicationService = applicationService ?? testService.ApplicationService;
            ApplicationService.Guardian.GlobalStringSettings.PropertyChanged += VersionExtChanged;
            InstrumentService = instrumentService ?? testService.TriosPluginDelegate.TheMercuryInstrument;
            TestService = testService;
            Status = status;

            if (unitsService != null)
            {
                UnitsService = unitsService;
            }
            else { throw new Exception("Reference to unitsService is null."); }

            SamplePan = CreateSamplePanObject();
            if (_instrumentService.AutoSampler != null && InstrumentService.AutoSampler.IsAvailable)
            {
                SamplePanNumber = 1;
            }
            Procedure = CreateDerivedProcedure();
            Procedure.TestStatus = Status;
            Tokens = applicationService != null ? applicationService.DefaultTokens : "";

            // Create an ICommand for our RecalculateTemplateParams property, only if we possess a valid instrument service (else we must be in abstract test type,
            // which doesn't need this ICommand.
            if (instrumentService != null && UnitsService != null)
            {
                // Hook in the event handler delegate we will use to handle called when our 'Recalculate Template Params' button is clicked on our UI page.
                RecalculateTemplateParams = new DelegateCommand<object>(OnRecalculate);
            }
            // For abstract tests, a null instrument falls back to the plug-in's instrument before
            // the event subscriptions below.
            InstrumentService = instrumentService ?? testService.TriosPluginDelegate.TheMercuryInstrument; // for abstract tests

            testService.PropertyChanged += TestServiceOnPropertyChanged;
            ApplicationService.PropertyChanged += ApplicationServiceOnPropertyChanged;
            InstrumentService.PropertyChanged += InstrumentServiceOnPropertyChanged;

            // monitor all pans for property changed events
            foreach (IThermalPan pan in TestService.Tray)
            {
                pan.PropertyChanged += pan_PropertyChanged;
            }

            unitsService.PropertyChanged += UnitsService_PropertyChanged;
            Templates = new GuardianAnalysisAndReportingSelections(ApplicationService.Guardian);

            // With auto-fill on, the operator is locked to the current user. CopyFrom then leaves
            // the operator unchanged.
            if (IsAutoFillActive())
            {
                CanEditOperator = false;
                Operator = ApplicationService.Guardian.CurrentUser.Name;
            }
        }

        /// <summary>
        /// User defined units convert any variable they want.
        /// </summary>
        /// <value>The units service.</value>
        public IUnitsService UnitsService { get; protected set; }

        /// <summary>
        /// Subscribe to properties be notified when to update Units.
        /// </summary>
        /// <value>The application service.</value>
        public IApplicationService ApplicationService { get; protected set; }
        #endregion

        #region Properties Section
        ///<summary>
        /// Used by UI callback to autofill the extra signal parameter in the real time signal
        ///  data requests, to what the test is currently going to generate.
        ///</summary>
        public List<KeyValuePair<int, string>> ExtraSignals
        {
            get
            {
                var instrumentTest = _instrumentService.GetProcedureOfType(TestType, UpperLimit, LowerLimit);
                var extraSignals = new List<KeyValuePair<int, string>>();
                foreach (var signal in instrumentTest.SignalSection)
                {
                    if (!Procedure.Signals.Contains(new KeyValuePair<int, string>(signal, _instrumentService.SignalIdToName(signal))))
                        extraSignals.Add(new KeyValuePair<int, string>(signal, _instrumentService.SignalIdToName(signal)));
                }
                return extraSignals;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// See ITest interface.
        /// </summary>
        public bool IsCurrent
        {
            get { return _isCurrent; }
            set
            {
                _isCurrent = value;

                // We want to update the SelectedPanType property so the tests grid updates in the UI since
                // the running test needs to be expandable for viewing progress
                if (_isCurrent)
                {
                    RaisePropertyChanged("SelectedPanType");
                }
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Used to determine if the test is currently running.
        /// </summary>
        public bool IsRunning
        {
            get { return Status == MercuryTestStatus.Running; }
        }

        /// <summary>
        /// Tells us what the current status of the run is, which is set by the queue and its processors.
        /// </summary>
        public virtual MercuryTestStatus Status
        {
            get { return _status; }
            set
            {
                // Setting the same status does nothing, so _previousStatus always holds a
                // genuinely different earlier status.
                if (_status == value) { return; }
                _previousStatus = _status;
                _status = value;
   
                // The test becomes editable only in Stopped, Preparing, Completed or Canceled.
                // Every other status makes it read-only, which turns off procedure validation.
                switch (_status)
                {
                    case MercuryTestStatus.Stopped:
                    case MercuryTestStatus.Preparing:
                    case MercuryTestStatus.Completed:
                    case MercuryTestStatus.Canceled:
                        ReadOnly = false;
                        // update resolved path since test can be edited manually
                        SetResolvedPath();
                        break;
                    default:
                        // once the test has started, make it readonly since we can't guarantee the state of the ui that is shared
                        // for multiple tests anyway it would be weird to edit a running test
                        ReadOnly = true;
                        break;

                }

                if (Procedure != null)
                {
                    Procedure.TestStatus = value;
                }
                
                // Notifications are raised on the dispatcher thread. From another thread they are
                // queued asynchronously, so they can arrive after this setter returns.
                if (_dispatcher.CheckAccess())
                {
                    RaisePropertyChanged();
                    RaisePropertyChanged("IsRunning");
                }
                else
                {
                    Action setStatusAction = () =>
                    {
                        RaisePropertyChanged();
                        RaisePropertyChanged("IsRunning");
                    };
                    _dispatcher.BeginInvoke(setStatusAction, null);
                }
                // When the selected test completes, the owning service's filter is switched to the
                // run queue.
                if (_status == MercuryTestStatus.Completed && IsSelected)
                {
                    _testService.FilterType = FilterType.RunQueue;
                }
                
                RegenerateProcedureGuidIfAllowed("Status");
            }
        }
        #region Procedure Section
        /// <summary>
        /// Used to send the procedure to the UI, derived type overrides, handles the event for UI changed values
        /// This binds our procedures to a specific Unit of Measure.
        /// </summary>
        public virtual IProcedure Procedure
        {
            get
            {
                return _procedure;
            }
            // The old procedure is unhooked and disposed before the new one is stored. A procedure
            // kept elsewhere, such as the edit backup, must not be the same instance as the
            // current one.
            set
            {
                if (_procedure != null)
                {
                    _procedure.PropertyChanged -= _procedure_PropertyChanged;
                    // base Test can be disposed
                    _procedure.Dispose();
                }
                // If setting the procedure to NULL, we cleanup the old procedure (it's released)
                // but never set our member procedure to NULL, as it breaks WPF event handling bindings
                // that we have hooked into.
                _procedure = value;
                if (_procedure != null)
                {
                    ValidateTest();
                    _procedure.PropertyChanged += _procedure_PropertyChanged;
                }
                RaisePropertyChanged();
                RegenerateProcedureGuidIfAllowed("Procedure");
            }
        }

        /// <summary>
        /// Handles property changes of the procedure.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void _procedure_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Procedure events that arrive during Dispose are ignored, so they cannot run against
            // services that are already released.
            if (isDisposing) return;

            switch (e.PropertyName)
            {
                case "EstimatedSegmentTimes":
                    RaisePropertyChanged("ProcedureEstimatedSegmentTimes");
                    break;
                case "Segments":
                    // While editing, segment changes only refresh the bindings. Validation and a
                    // new ProcedureId wait until the edit is applied.
                    if (IsEditing)
                    {
                        RaisePropertyChanged("Procedure");
                    }
                    else
                    {
                        ValidateTest();
                        RegenerateProcedureGuidIfAllowed("ProcedureProperty: " + e.PropertyName);
                    }

                    break;
                case "IsValid":
                    break;
                case "InvalidText":
                    break;
                case "SegmentsAreValid":
                    break;
                case "TemperatureUnits":
                    break;
                case "BuoyancySegmentsAreSelected":
                    break;
                default:
                    ValidateTest();
                    // Raising "Procedure" drives the changed-segment indicator in the UI.
                    RaisePropertyChanged("Procedure");  // this is needed to generate the 'dirty' or changed segment indicator.
                    if (!IsEditing) RegenerateProcedureGuidIfAllowed("ProcedureProperty: " + e.PropertyName);
                    break;
            }

            RaisePropertyChanged("ShortDescription");
        }
        ///<summary>
        /// Unique guid of the procedure. When a change is made to the procedure, the guid is changed.
        ///</summary>
        public Guid ProcedureId
        {
            get { return _procedureId; }
            set
            {
                _procedureId = value;

                RaisePropertyChanged("ProcedureId");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editing.
        /// </summary>
        /// <value><c>true</c> if this instance is editing; otherwise, <c>false</c>.</value>
        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                if (_isEditing == value)
                {
                    return;
                }
                _isEditing = value;
                RaisePropertyChanged("IsEditing");
                RaisePropertyChanged("ProcedureEditingSegments");
                RegenerateProcedureGuidIfAllowed("IsEditing");
            }
        }
        #endregion
        #region Instrument Values Section
        /// <summary>
        /// Test ID.
        /// </summary>
        public uint Id
        {
            get { return _id; }
            set
            {
                RaisePropertyChanged(value, ref _id, () => Id);
            }
        }

        /// <summary>
        /// The user string of the test type.
        /// </summary>
        public string TestTypeName
        {
            get { return _testService.TriosPluginDelegate.GetTestTypeName(TestType); }

        }

        private void setTestType(MercuryProcedureType testType)
        {
            if (_testType == testType)
                return;

            // The flag is cleared while the test type is switched so that the many nested property
            // changes do not each produce a new ProcedureId. It is restored just before the single
            // regeneration at the end.
            var updateProcedureGuid = _updateProcedureGuid;
            _updateProcedureGuid = false;
            // If we're currently editing, we must end edit mode first.
            if (IsEditing)
            {
                _testService.CancelEdit(SegmentCollection.Procedure);
            }

            // if heat only is the current type then unhook the recalculation handlers so the
            // related segments can be manipulated
            if (_testType == MercuryProcedureType.ModulatedHeatOnly)
            {
                UnHookModulatedHeatOnlyRecalculate();
            }

            _testType = testType;
            Procedure.ProcedureType = _testType;
            RaisePropertyChanged("TestTypeName");
            RaisePropertyChanged("ShortDescription");
            if (_testType != MercuryProcedureType.C_pCalibration
                && _testType != MercuryProcedureType.CalibrationTemperature
                && _testType != MercuryProcedureType.CteVerification
                && _testType != MercuryProcedureType.DSCVerification
                && _testType != MercuryProcedureType.C_pVerification
                && _testType != MercuryProcedureType.DSCCalibration
                && _testType != MercuryProcedureType.CalibrationCTE
                && _testType != MercuryProcedureType.TemperatureModulatedMetalAndAl2O3Cell
                && _testType != MercuryProcedureType.MoistureVerification
                && _testType != MercuryProcedureType.DSC
                && _testType != MercuryProcedureType.MoistureMeasurement)
            {
                Standard = null;
            }
            AutoCalibrationGuid = Guid.Empty;

            // Get the full signal list from the procedure.
            var signals = new List<KeyValuePair<int, string>>(Procedure.Signals);
            if (_testType != MercuryProcedureType.NotSet && _testType != MercuryProcedureType.StandardCustom)
            {
                // Return the associated IMercuryTest for each standard type accordingly (Thermal, Heat Flow, or CTE).
                var instrumentTest = _instrumentService.GetProcedureOfType(_testType, UpperLimit, LowerLimit);

                // Create an IMercuryProcedure wrapper around our UI relevant IProcedure.
                var uiProcedure = CreateInstrumentProcedureFromUiProcedure(_instrumentService, _procedure, true);

                // Translate our returned IMercuryTest instance and populate our Test members accordingly.
                FromInstrument(instrumentTest);

                // Populate the instrument setup section of our instrument procedure.
                LoadInstrumentProcedureSetupSectionIntoTest(uiProcedure, _procedure, InstrumentService);
                UpdateProcedureFromTestType();
            }
            else
            {
                // For NotSet and Custom, a clone is used to fetch the instrument's signal set.
                // That keeps FromInstrument from replacing this test's own segments.
                var clonedTest = Clone() as Test;
                // we normally just ignore 'notset' or 'custom' but if modulated temp is around, we need its signals.
                var instrumentTest = _instrumentService.GetProcedureOfType(clonedTest.TestType, clonedTest.UpperLimit, clonedTest.LowerLimit);
                clonedTest.FromInstrument(instrumentTest);
                var sigList = new List<KeyValuePair<int, string>>(clonedTest.Procedure.Signals);
                if (Procedure.Segments.Any(x => x is ModulateTemperatureSegment))
                {
                    foreach (var sig in _instrumentService.Cortex.GetModulatedBasicSignals())
                    {
                        var val = new KeyValuePair<int, string>(sig, _instrumentService.SignalIdToName(sig));
                        if (!sigList.Contains(val))
                        {
                            sigList.Add(val);
                        }
                    }
                }
                // The signal list is reassigned only when the count differs. Assigning it raises
                // change notifications and can trigger validation again.
                if (sigList.Count != Procedure.Signals.Count())
                {
                    Procedure.Signals = sigList.ToArray();
                }

                RefreshSegments();
            }
            // we now want to bring signals up to a minimum level for normal user.

            if (ApplicationService.UserLevel >= ApplicationUserLevel.Advanced)
            {
                // we are going to see if there are signals previously there that were controlled by Advanced user
                // and preserve them if user has at least advanced user level. We would not want to overwrite these
                // here.
                var newValues = new List<KeyValuePair<int, string>>(Procedure.Signals);


                // get signals we just set out
                // Remove any accessory signals as they're only needed for real-time signals
                foreach (var signal in signals.Where(signal => _instrumentService.Cortex.GetExtendedSignals().Contains(signal.Key) || _instrumentService.Cortex.GetDefaultProcedureSignals(TestType).Contains(signal.Key)))
                {
                    if (!newValues.Contains(signal))
                    {
                        newValues.Add(signal);
                    }
                }

                if (newValues.Count != Procedure.Signals.Count())
                {
                    Procedure.Signals = newValues.ToArray();
                }
            }
            else
            {
                // Below the Advanced level, every signal that was present before the switch is
                // appended to the new type's signals, so nothing is lost.
                var newValues = new List<KeyValuePair<int, string>>(Procedure.Signals);
                newValues.AddRange(signals.Where(signal => !Procedure.Signals.Contains(signal)));

                // got new values to set in our procedure
                if (newValues.Count != Procedure.Signals.Count())
                {
                    Procedure.Signals = newValues.ToArray();
                }

            }

            // set checkbox defaults based on test type
            _checkBox1 = false;
            _checkBox2 = false;
            _checkBox3 = false;
            _checkBox4 = false;
            switch (testType)
            {
                case MercuryProcedureType.Composition:
                case MercuryProcedureType.Customer:
                case MercuryProcedureType.CalibrationCheck:
                case MercuryProcedureType.OpticalDSC:
                case MercuryProcedureType.StepandEQTMDSC:
                case MercuryProcedureType.StandbyDSC:
                case MercuryProcedureType.Standard:
                    CheckBox1 = true;
                    break;
            }

            if (testType == MercuryProcedureType.StandbyDSC)
            {
                CheckBox2 = false;
            }

            if (testType == MercuryProcedureType.StandbyDSC)
            {
                CheckBox3 = false;
            }
            ProcedureName = _testService.TriosPluginDelegate.GetTestTypeName(_testType);
            RaisePropertyChanged(new List<string>() {
                "CheckBox1",
                "CheckBox2",
                "CheckBox3",
                "CheckBox4",
            });

            // Autoapply and CoinCell get a fresh auto-calibration id after it was cleared above.
            // Every other type ends up with Guid.Empty.
            if (_testType == MercuryProcedureType.Autoapply
                || _testType == MercuryProcedureType.IsothermalCoinCell)
            {
                AutoCalibrationGuid = Guid.NewGuid();
            }

            RaisePropertyChanged("TestType");

            RefreshSignalList();
            ValidateTest();
            _updateProcedureGuid = updateProcedureGuid;
            RegenerateProcedureGuidIfAllowed("TestType");
        }

        /// <summary>
        /// Switching the test type always runs on the dispatcher thread while holding a lock on
        /// this object. A call from a worker thread blocks until the UI thread has finished the
        /// switch.
        /// </summary>
        private void setTestTypeSafely(MercuryProcedureType testType)
        {

            // if we are in the gui thread we can just run the call
            if (_dispatcher.CheckAccess())
            {
                lock (this)
                {
                    setTestType(testType);
                }
            }
            else
            {
                var that = this;
                using (ManualResetEvent done = new ManualResetEvent(false))
                {
                    Action action = () =>
                    {
                        lock (that)
                        {
                            try
                            {
                                // if we were not in the gui thread, we try again in the gui thread
                                setTestType(testType);
                            }
                            finally
                            {
                                // The event is signalled inside the lock, after setTestType
                                // returns or throws, so the waiting thread is always released.
                                done.Set();
                            }
                        }
                    };
                    _dispatcher.BeginInvoke(action, null);
                    // This wait blocks the calling thread until the dispatcher runs the action. If
                    // the dispatcher thread is itself waiting on this thread, neither can proceed.
                    done.WaitOne();
                }
            }
        }

        /// <summary>
        /// The type of test.
        /// 
        /// See ITest interface.
        /// </summary>
        public virtual MercuryProcedureType TestType
        {
            get { return _testType; }
            set
            {
                setTestTypeSafely(value);
            }
        }

        /// <summary>
        /// See ITest interface.
        /// </summary>
        public virtual MercuryProcedureType TestTypeX
        {
            set
            {
                if (_testType == value)
                    return;

                // This setter repeats setTestType, but with a shorter list of types that keep
                // their standard. Moisture, DSC and similar types lose their standard here but
                // keep it through TestType.
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;
                // If we're currently editing, we must end edit mode first.
                if (IsEditing)
                {
                    _testService.CancelEdit(SegmentCollection.Procedure);
                }

                // if heat only is the current type then unhook the recalculation handlers so the
                // related segments can be manipulated
                if (_testType == MercuryProcedureType.ModulatedHeatOnly)
                {
                    UnHookModulatedHeatOnlyRecalculate();
                }

                _testType = value;
                Procedure.ProcedureType = _testType;
                RaisePropertyChanged("TestTypeName");
                RaisePropertyChanged("ShortDescription");
                if (_testType != MercuryProcedureType.C_pCalibration
                    && _testType != MercuryProcedureType.CalibrationTemperature
                    && _testType != MercuryProcedureType.CteVerification
                    && _testType != MercuryProcedureType.DSCVerification
                    && _testType != MercuryProcedureType.C_pVerification
                    && _testType != MercuryProcedureType.DSCCalibration
                    && _testType != MercuryProcedureType.CalibrationCTE
                    && _testType != MercuryProcedureType.TemperatureModulatedMetalAndAl2O3Cell)
                {
                    Standard = null;
                }
                AutoCalibrationGuid = Guid.Empty;

                // Get the full signal list from the procedure.
                var signals = new List<KeyValuePair<int, string>>(Procedure.Signals);
                if (_testType != MercuryProcedureType.NotSet && _testType != MercuryProcedureType.StandardCustom)
                {
                    // Return the associated IMercuryTest for each standard type accordingly (Thermal, Heat Flow, or CTE).
                    var instrumentTest = _instrumentService.GetProcedureOfType(_testType, UpperLimit, LowerLimit);

                    // Create an IMercuryProcedure wrapper around our UI relevant IProcedure.
                    var uiProcedure = CreateInstrumentProcedureFromUiProcedure(_instrumentService, _procedure, true);

                    // Translate our returned IMercuryTest instance and populate our Test members accordingly.
                    FromInstrument(instrumentTest);

                    // Populate the instrument setup section of our instrument procedure.
                    LoadInstrumentProcedureSetupSectionIntoTest(uiProcedure, _procedure, InstrumentService);
                    UpdateProcedureFromTestType();
                }
                else
                {
                    var clonedTest = Clone() as Test;
                    // we normally just ignore 'notset' or 'custom' but if modulated temp is around, we need its signals.
                    var instrumentTest = _instrumentService.GetProcedureOfType(clonedTest.TestType, clonedTest.UpperLimit, clonedTest.LowerLimit);
                    clonedTest.FromInstrument(instrumentTest);
                    var sigList = new List<KeyValuePair<int, string>>(clonedTest.Procedure.Signals);
                    if (Procedure.Segments.Any(x => x is ModulateTemperatureSegment))
                    {
                        foreach (var sig in _instrumentService.Cortex.GetModulatedBasicSignals())
                        {
                            var val = new KeyValuePair<int, string>(sig, _instrumentService.SignalIdToName(sig));
                            if (!sigList.Contains(val))
                            {
                                sigList.Add(val);
                            }
                        }
                    }
                    if (sigList.Count != Procedure.Signals.Count())
                    {
                        Procedure.Signals = sigList.ToArray();
                    }

                    RefreshSegments();
                }
                // we now want to bring signals up to a minimum level for normal user.

                if (ApplicationService.UserLevel >= ApplicationUserLevel.Advanced)
                {
                    // we are going to see if there are signals previously there that were controlled by Advanced user
                    // and preserve them if user has at least advanced user level. We would not want to overwrite these
                    // here.
                    var newValues = new List<KeyValuePair<int, string>>(Procedure.Signals);


                    // get signals we just set out
                    // Remove any accessory signals as they're only needed for real-time signals
                    foreach (var signal in signals.Where(signal => _instrumentService.Cortex.GetExtendedSignals().Contains(signal.Key) || _instrumentService.Cortex.GetDefaultProcedureSignals(TestType).Contains(signal.Key)))
                    {
                        if (!newValues.Contains(signal))
                        {
                            newValues.Add(signal);
                        }
                    }


                    if (newValues.Count != Procedure.Signals.Count())
                    {
                        Procedure.Signals = newValues.ToArray();
                    }
                }
                else
                {
                    var newValues = new List<KeyValuePair<int, string>>(Procedure.Signals);
                    newValues.AddRange(signals.Where(signal => !Procedure.Signals.Contains(signal)));


                    // got new values to set in our procedure
                    if (newValues.Count != Procedure.Signals.Count())
                    {
                        Procedure.Signals = newValues.ToArray();
                    }

                }

                // set checkbox defaults based on test type
                _checkBox1 = false;
                _checkBox2 = false;
                _checkBox3 = false;
                _checkBox4 = false;
                switch (value)
                {
                    case MercuryProcedureType.Composition:
                    case MercuryProcedureType.Customer:
                    case MercuryProcedureType.CalibrationCheck:
                    case MercuryProcedureType.OpticalDSC:
                    case MercuryProcedureType.StepandEQTMDSC:
                    case MercuryProcedureType.StandbyDSC:
                    case MercuryProcedureType.Standard:
                        CheckBox1 = true;
                        break;
                }

                if (value == MercuryProcedureType.StandbyDSC)
                {
                    CheckBox2 = false;
                }

                if (value == MercuryProcedureType.StandbyDSC)
                {
                    CheckBox3 = false;
                }
                ProcedureName = _testService.TriosPluginDelegate.GetTestTypeName(_testType);
                RaisePropertyChanged(new List<string>() {
                    "CheckBox1",
                    "CheckBox2",
                    "CheckBox3",
                    "CheckBox4",
                });

                if (_testType == MercuryProcedureType.Autoapply
                    || _testType == MercuryProcedureType.IsothermalCoinCell)
                {
                    AutoCalibrationGuid = Guid.NewGuid();
                }

                RaisePropertyChanged("TestTypeX");

                RefreshSignalList();
                ValidateTest();
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("TestType");
            }
            get { return _testType; }
        }

        /// <summary>
        /// The set of possible test mode selections.
        /// </summary>
        public List<KeyValuePair<MercuryProcedureType, string>> TestTypeList
        {
            get
            {
                if (ReadOnly)
                {
                    if (_testService == null)
                        return new List<KeyValuePair<MercuryProcedureType, string>>();

                    return _testService.TriosPluginDelegate.GetTestList();
                }

                if (_testService == null)
                        return new List<KeyValuePair<MercuryProcedureType, string>>();

                return _testService.TriosPluginDelegate.GetTestList(_testMode, ApplicationService.UserLevel);
            }
        }

        /// <summary>
        /// Whether the run number is reset at the end of the test.
        /// </summary>
        public bool ResetRunNumberAtEnd
        {
            get { return _resetRunNumberAtEnd; }
            set
            {
                _resetRunNumberAtEnd = value;
                RaisePropertyChanged("ResetRunNumberAtEnd");
                RegenerateProcedureGuidIfAllowed("ResetRunNumberAtEnd Property");
            }
        }

        /// <summary>
        /// Field denoting the use of what tests are available (Run or calibration/compensation)
        /// </summary>
        public MercuryTestMode TestMode
        {
            get { return _testMode; }
            set
            {
            }
        }
        /// <summary>
        /// A standard wrapper object around an instrument standard object, used for calibration purposes
        /// </summary>
        public MercuryStandard Standard
        {
            get { return _standard; }
            set
            {
                _standard = value;
                if (value != null)
                {
                    RecalculateTemplate();
                    var updateProcedureGuid = _updateProcedureGuid;
                    _updateProcedureGuid = false;
                    UpdateTestFromStandard();
                    _updateProcedureGuid = updateProcedureGuid;
                }
                RaisePropertyChanged("Standard");
                RegenerateProcedureGuidIfAllowed("Standard");

            }
        }

        /// <summary>
        /// The list of Temperature standards available to users to choose from.
        /// </summary>
        public List<MercuryStandard> StandardList
        {
            set { RaisePropertyChanged(value, ref _standardList, () => StandardList); }
            get { return _standardList; }
        }

        /// <summary>
        /// Either user sets this themselves, or it gets set by the automaton chaged of sample autofilling
        /// We split this out from the other test description settings as it has a specific meaning in our
        /// app used to compute resolved paths, etc.
        /// </summary>
        public string SampleName
        {
            get { return _sampleName; }
            set
            {
                if (_sampleName == value)
                    return;
                _sampleName = value;
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                RaisePropertyChanged("SampleName");
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("SampleName");
            }
        }

        /// <summary>
        /// Tells what type of method we are using in the instrument, will normally be one of the set defined in
        /// TestType.
        /// </summary>
        public string ProcedureName
        {
            get { return _procedureName; }
            set
            {
                if (_procedureName == value)
                    return;
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;
                _procedureName = value;
                SetResolvedPath();
                RaisePropertyChanged("ProcedureName");
                RaisePropertyChanged("ShortDescription");
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("ProcedureName");
            }
        }

        /// <summary>
        /// This method will handle any change in the procedure when the checkbox1 value is changed.
        /// </summary>
        /// <param name="checkBox1Value">if set to <c>true</c> [check box1 value].</param>
        protected virtual void Checkbox1ProcedureHandling(bool checkBox1Value)
        {
            var type = TestType;

            switch (type)
            {
                case MercuryProcedureType.C_pCalibration:
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.CteVerification:
                case MercuryProcedureType.DSCVerification:
                    if (checkBox1Value)
                    {
                        // On FC, a Curie temperature standard gets no extra equilibrate. Only a
                        // change notification is raised.
                        if (_instrumentService.GetInstrumentType == MercuryInstrumentTypes.FC && 
                            Standard != null && Standard.StandardType == MercuryStandardType.Temperature &&
                            (Standard as MercuryTemperatureKCellStandard).IsCurie)
                        {
                            RaisePropertyChanged("Checkbox1ProcedureHandling");
                            return;
                        }

                        // Two equilibrates mean the extra one is already present, so it is not
                        // inserted twice.
                        if (Procedure.Segments.Count(x => x is EquilibrateSegment) == 2)
                            return;

                        var eqSeg = Procedure.Segments.FirstOrDefault(x => x is EquilibrateSegment) as EquilibrateSegment;

                        // insert new EquilibrateSegment at the beginning of the procedure
                        if (eqSeg == null) return;
                        var rampSeg = Procedure.Segments.FirstOrDefault(x => x is RampSegment) as RampSegment;
                        // The extra equilibrate is set to the first ramp's end temperature, with
                        // the limits of the existing equilibrate.
                        if (rampSeg != null)
                            Procedure.Segments.Insert(0, new EquilibrateSegment(UnitsService, _instrumentService, Convert.ToDouble(rampSeg.Value2),
                                eqSeg.MinValue, eqSeg.MaxValue));
                    }

                    // remove the first Equilibrate if the extra segment is not needed
                    if (!checkBox1Value && Procedure.Segments.Count(x => x is EquilibrateSegment) == 2)
                    {
                        Procedure.Segments.Remove(Procedure.Segments.First(x => x is EquilibrateSegment));
                    }


                    break;
                case MercuryProcedureType.Composition:
                case MercuryProcedureType.Customer:
                case MercuryProcedureType.CalibrationCheck:
                case MercuryProcedureType.OpticalDSC:
                case MercuryProcedureType.StepandEQTMDSC:
                case MercuryProcedureType.StandbyDSC:
                case MercuryProcedureType.Standard:
                    // For these types the checkbox means the leading equilibrate is not wanted.
                    // Checked removes it; unchecked inserts one at 35 with the range −90 to 400.
                    if (checkBox1Value && Procedure.Segments[0] is EquilibrateSegment)
                    {
                        Procedure.Segments.RemoveAt(0);
                    }
                    if (!checkBox1Value && !(Procedure.Segments[0] is EquilibrateSegment))
                    {
                        Procedure.Segments.Insert(0, new EquilibrateSegment(UnitsService, _instrumentService, 35, -90, 400));
                    }

                    break;
                case MercuryProcedureType.MultiGas:
                    if (checkBox1Value)
                    {
                        // With an online blending gas device, no gas-switch segment is inserted.
                        if (InstrumentService.BlendingGdm != null && InstrumentService.BlendingGdm.IsOnline)
                        {
                            return;
                        }
                        var gasSegment1 = new SelectGasSegment(UnitsService, _instrumentService, _instrumentService.GetInstrumentType != MercuryInstrumentTypes.FEP)
                        {
                            Value = ThermalResources.Gas2
                        };
                        Procedure.Segments.Insert(1, gasSegment1);
                    }
                    else
                    {
                        if (Procedure.Segments[1] is SelectGasSegment)
                        {
                            Procedure.Segments.RemoveAt(1);
                        }
                    }
                    break;
                case MercuryProcedureType.Sawtooth:

                    if (checkBox1Value)
                    {
                        if (InstrumentService.BlendingGdm != null && InstrumentService.BlendingGdm.IsOnline)
                        {
                            return;
                        }

                        var ramp1 = Procedure.Segments[0] as RampSegment;
                        var gasSegment2 = new SelectGasSegment(UnitsService, _instrumentService, true)
                        {
                            Value = ThermalResources.Gas2
                        };
                        Procedure.Segments.Add(gasSegment2);
                        var ramp2 = new RampSegment(UnitsService, _instrumentService, 10, 600);

                        if (ramp1 != null)
                        {
                            // The original ramp takes the new ramp's default end of 600. The added
                            // ramp is a clone of the original with a fresh unique tag, so the
                            // instrument sees two distinct segments.
                            var value = ramp2.Value2;
                            ramp2 = ramp1.Clone() as RampSegment;
                            ramp1.Value2 = value;
                            var rampUniqueTag = new RampSegment(UnitsService, InstrumentService);
                            if (ramp2 != null) ramp2.InstrumentItemSegment.UniqueTag = rampUniqueTag.InstrumentItemSegment.UniqueTag;
                        }

                        Procedure.Segments.Add(ramp2);

                    }
                    else
                    {
                        var ramp1 = Procedure.Segments[0] as RampSegment;
                        var ramp2 = Procedure.Segments[2] as RampSegment;

                        if (ramp1 != null && ramp2 != null)
                        {
                            ramp1.Value2 = ramp2.Value2;
                        }

                        // The gas segment and the second ramp are removed only when exactly three
                        // segments exist, since removal is by fixed positions.
                        if (Procedure.Segments.Count == 3)
                        {
                            Procedure.Segments.RemoveAt(1);
                            Procedure.Segments.RemoveAt(1);
                        }
                    }
                    break;
                case MercuryProcedureType.TemperatureModTMDSC:
                    if (!checkBox1Value)
                    {
                        var rampTemp1 = Procedure.Segments[0] as HiResSegment;
                        var rampTemp2 = Procedure.Segments[2] as HiResSegment;


                        if (rampTemp1 != null && rampTemp2 != null)
                        {
                            rampTemp1.Value2 = rampTemp2.Value2;
                        }
                        if (Procedure.Segments.Count == 3)
                        {
                            Procedure.Segments.RemoveAt(1);
                            Procedure.Segments.RemoveAt(1);
                        }

                    }
                    if (checkBox1Value)
                    {
                        if (InstrumentService.BlendingGdm != null && InstrumentService.BlendingGdm.IsOnline)
                        {
                            return;
                        }


                        var rampTemp1 = Procedure.Segments[0] as HiResSegment;
                        var gasSegment2 = new SelectGasSegment(UnitsService, _instrumentService, true)
                        {
                            Value = ThermalResources.Gas2
                        };
                        Procedure.Segments.Add(gasSegment2);
                        var rampTemp2 = new HiResSegment(UnitsService, _instrumentService, 10, 600);

                        if (rampTemp1 != null)
                        {
                            var value = rampTemp2.Value2;

                            rampTemp2 = rampTemp1.Clone() as HiResSegment;
                            var rampUniqueTag = new HiResSegment(UnitsService, InstrumentService);
                            if (rampTemp2 != null) rampTemp2.InstrumentItemSegment.UniqueTag = rampUniqueTag.InstrumentItemSegment.UniqueTag;
                            rampTemp1.Value2 = value;
                        }

                        Procedure.Segments.Add(rampTemp2);

                    }
                    break;

                case MercuryProcedureType.WeightLossCCA:
                    if (!checkBox1Value)
                    {
                        if (Procedure.Segments.Count == 3)
                        {
                            Procedure.Segments.RemoveAt(1);
                        }
                    }
                    if (checkBox1Value)
                        Procedure.Segments.Insert(1, new AbortSegmentWeight(UnitsService, _instrumentService, 1, 0.2));

                    break;
                case MercuryProcedureType.CalibrationCTE:
                case MercuryProcedureType.TemperatureModulatedMetalAndAl2O3Cell:

                    if (!checkBox1Value)
                    {
                        var results = Procedure.Segments.OfType<IsoThermalSegment>().ToArray();

                        foreach (var result in results)
                        {
                            Procedure.Segments.Remove(result);
                        }

                    }
                    if (checkBox1Value)
                    {
                        Procedure.Segments.Insert(1, new IsoThermalSegment(UnitsService, _instrumentService, 1.0));
                    }
                    break;
                case MercuryProcedureType.IsothermalCoinCell:
                case MercuryProcedureType.CellCalibration:
                    var instrument = _instrumentService;
                    var isCoinCellModel = instrument != null && instrument.Cortex?.Model == MercuryInstrumentModels.CoinCell;
                    if (!isCoinCellModel)
                    {
                        if (checkBox1Value)
                        {
                            // Inserting at 0 twice and then once more gives the order equilibrate
                            // at 40, lid, lid with the second lid set to true.
                            Procedure.Segments.Insert(0, new MoveLidSegment(UnitsService, _instrumentService));
                            Procedure.Segments.Insert(0, new MoveLidSegment(UnitsService, _instrumentService));
                            var moveLidSegment1 = Procedure.Segments[1] as MoveLidSegment;
                            if (moveLidSegment1 != null) moveLidSegment1.ValueAsBool = true;
                            Procedure.Segments.Insert(0, new EquilibrateSegment(UnitsService, _instrumentService, 40));
                        }

                        if (checkBox1Value == false)
                        {
                            // remove the leading equilibrate and all MoveLidSegments
                            if (Procedure.Segments[0] is EquilibrateSegment)
                            {
                                Procedure.Segments.RemoveAt(0);

                            }
                            foreach (var moveLidSegment in Procedure.Segments.OfType<MoveLidSegment>().ToArray())
                            {
                                Procedure.Segments.Remove(moveLidSegment);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Test specific setting - typically Only finished porcelain types will use this, which means: Init, Temp, and Omni.
        /// </summary>
        public bool CheckBox1
        {
            get { return _checkBox1; }
            set
            {
                if (value == _checkBox1)
                    return;
                lock (_lockObject)
                {
                    var updateProcedureGuid = _updateProcedureGuid;
                    _updateProcedureGuid = false;
                    // UpdateTemplate is cleared while segments are added or removed, so no
                    // standard-driven template regeneration runs in the middle. The backing field
                    // is set only after the handler has run.
                    UpdateTemplate = false;
                    Checkbox1ProcedureHandling(value);
                    _checkBox1 = value;
                    UpdateTemplate = true;
                    RaisePropertyChanged("TestType");
                    RaisePropertyChanged("CheckBox1");
                    ValidateTest();
                    _updateProcedureGuid = updateProcedureGuid;
                    RegenerateProcedureGuidIfAllowed("CheckBox1");
                }
            }
        }


        /// <summary>
        /// This method handles any changes in the procedure when the checkbox 2 value in the test is set.
        /// </summary>
        /// <param name="checkBox2Value">if set to <c>true</c> [check box2 value].</param>
        protected virtual void Checkbox2ProcedureHandling(bool checkBox2Value)
        {
            var type = TestType;
            if (type == MercuryProcedureType.C_pCalibration || type == MercuryProcedureType.CalibrationTemperature
                || type == MercuryProcedureType.CteVerification || type == MercuryProcedureType.DSCVerification)
            {
                if (checkBox2Value)
                {

                    if (Procedure.Segments.Any(x => x is IsoThermalSegment))
                        return;

                    if (Procedure.Segments.Any(x => x is EquilibrateSegment))
                    {
                        if (!Procedure.Segments.Any(x => x is MeasureSegment))
                        {
                            // The isothermal goes right after the last equilibrate when there is
                            // no measure segment, and right after the last measure segment
                            // otherwise.
                            Procedure.Segments.Insert(
                                Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is EquilibrateSegment)) + 1,
                                new IsoThermalSegment(UnitsService, _instrumentService, 1.0));
                            return;
                        }
                    }
                    Procedure.Segments.Insert(Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is MeasureSegment)) + 1, new IsoThermalSegment(UnitsService, _instrumentService, 1.0));
                }
                if (!checkBox2Value)
                {
                    // remove first IsoThermalSegment
                    var segment = Procedure.Segments.FirstOrDefault(x => x is IsoThermalSegment);
                    if (segment != null)
                    {
                        Procedure.Segments.Remove(segment);
                    }

                }
            }
        }

        /// <summary>
        /// Test specific setting - typically Only finished porcelain types will use this, which means: Init, Temp, and Omni.
        /// </summary>
        public bool CheckBox2
        {
            get { return _checkBox2; }
            set
            {
                if (value == _checkBox2)
                    return;
                lock (_lockObject)
                {
                    var updateProcedureGuid = _updateProcedureGuid;
                    _updateProcedureGuid = false;
                    UpdateTemplate = false;
                    Checkbox2ProcedureHandling(value);
                    _checkBox2 = value;
                    UpdateTemplate = true;
                    RaisePropertyChanged("TestType");
                    RaisePropertyChanged("CheckBox2");
                    ValidateTest();
                    _updateProcedureGuid = updateProcedureGuid;
                    RegenerateProcedureGuidIfAllowed("CheckBox2");
                }
            }
        }

        /// <summary>
        /// Test specific setting - typically Only finished porcelain types will use this, which means: Init, Temp, and Omni.
        /// </summary>
        public bool CheckBox3
        {
            get { return _checkBox3; }
            set
            {
                if (value == _checkBox3)
                    return;
                lock (_lockObject)
                {
                    var updateProcedureGuid = _updateProcedureGuid;
                    _updateProcedureGuid = false;
                    UpdateTemplate = false;

                    var type = TestType;
                    switch (type)
                    {
                        case MercuryProcedureType.StandbyDSC:
                            if (value)
                            {
                                if (!Procedure.Segments.OfType<IsoThermalSegment>().Any())
                                {
                                    Procedure.Segments.Add(new IsoThermalSegment(UnitsService, _instrumentService)
                                    {
                                        Value = "5"
                                    });
                                }
                            }
                            else if (Procedure.Segments.OfType<IsoThermalSegment>().Any())
                            {
                                Procedure.Segments.Remove(Procedure.Segments.OfType<IsoThermalSegment>().First());
                            }


                            break;
                        case MercuryProcedureType.DSC:
                            // An isothermal is added after the last ramp only while at most one
                            // exists already. Unchecking removes the last one.
                            if (value && Procedure.Segments.OfType<IsoThermalSegment>().Count() <= 1)
                            {
                                if (Procedure.Segments.Any(x => x is RampSegment))
                                    Procedure.Segments.Insert(
                                        Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is RampSegment)) + 1,
                                        new IsoThermalSegment(UnitsService, _instrumentService, 1.0));

                            }

                            if (!value)
                            {
                                var results = Procedure.Segments.LastOrDefault(x => x is IsoThermalSegment);
                                if (results != null)
                                {
                                    Procedure.Segments.Remove(results);
                                }
                            }
                            break;
                        case MercuryProcedureType.C_pCalibration:
                        case MercuryProcedureType.CteVerification:
                            if (value)
                            {
                                if (!Procedure.Segments.Any(x => x is MeasureSegment))
                                {
                                    if (Procedure.Segments.Any(x => x is EquilibrateSegment))
                                        Procedure.Segments.Insert(
                                            Procedure.Segments.IndexOf(Procedure.Segments.Last(x => x is EquilibrateSegment)) + 1,
                                            new MeasureSegment(UnitsService, _instrumentService));
                                }
                            }

                            if (!value)
                            {
                                var results = Procedure.Segments.LastOrDefault(x => x is MeasureSegment);
                                if (results != null)
                                {
                                    Procedure.Segments.Remove(results);
                                }
                            }
                            break;

                    }
                    Checkbox3ProcedureHandling(value);
                    _checkBox3 = value;
                    UpdateTemplate = true;
                    RaisePropertyChanged("TestType");
                    RaisePropertyChanged("CheckBox3");
                    ValidateTest();
                    _updateProcedureGuid = updateProcedureGuid;
                    RegenerateProcedureGuidIfAllowed("CheckBox3");
                }
            }
        }

        /// <summary>
        /// Test specific setting - typically Only finished porcelain types will use this, which means: Init, Temp, and Omni.
        /// </summary>
        public bool CheckBox4
        {
            get { return _checkBox4; }
            set
            {
                if (value == _checkBox4)
                    return;
                lock (_lockObject)
                {
                    var updateProcedureGuid = _updateProcedureGuid;
                    _updateProcedureGuid = false;
                    UpdateTemplate = false;
                    Checkbox4ProcedureHandling(value);
                    _checkBox4 = value;
                    UpdateTemplate = true;
                    RaisePropertyChanged("TestType");
                    RaisePropertyChanged("CheckBox4");
                    ValidateTest();
                    _updateProcedureGuid = updateProcedureGuid;
                    RegenerateProcedureGuidIfAllowed("CheckBox4");
                }
            }
        }

        /// <summary>
        /// Called when one of the test checkboxes changes.
        /// </summary>
        /// <param name="checkBox3Value">if set to <c>true</c> [check box3 value].</param>
        protected virtual void Checkbox3ProcedureHandling(bool checkBox3Value)
        {
        }

        /// <summary>
        /// Called when one of the test checkboxes changes.
        /// </summary>
        /// <param name="checkBox4Value">if set to <c>true</c> [check box4 value].</param>
        protected virtual void Checkbox4ProcedureHandling(bool checkBox4Value)
        {
        }
        /// <summary>
        /// A field which is useful only at run-time.  
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                if (_isValid == value)
                    return;
                RaisePropertyChanged(value, ref _isValid, () => IsValid);
                RegenerateProcedureGuidIfAllowed("IsValid");
            }
        }

        /// <summary>
        /// Used internally to set why a segment or test is invalid. Not necessarily serialized.
        /// </summary>
        public string IsValidInfo
        {
            get { return _isValidInfo; }
            protected set
            {
                if (_isValidInfo == value)
                    return;
                _isValidInfo = value;
                RaisePropertyChanged("IsValidInfo");
            }
        }

        /// <summary>
        /// UpperLimit in user display units.
        /// </summary>
        public virtual float UpperLimit
        {
            get
            {
                // The service maximum applies at or below the service user level, and the normal
                // maximum otherwise. The result is then capped by the selected pan type's own
                // maximum.
                var maxTemperature = 0.0f;
                maxTemperature = (ApplicationService.UserLevel <= ApplicationUserLevel.ServicePasswordRequired)
                    ? InstrumentService.Limits.MaxServiceTemperature
                    : InstrumentService.Limits.MaxTemperature;
                if (SelectedPanType == null) return maxTemperature;
                return Math.Min(maxTemperature, PanTypeLimitsNames.GetMaxLimit(SelectedPanType.PanType));
            }
        }
        /// <summary>
        /// LowerLimit in user display units.
        /// </summary>
        public virtual float LowerLimit {
            get
            {
                if (SelectedPanType == null)
                    return InstrumentService.Limits.MinTemperature;
                // The lower limit is the larger of the instrument minimum and the pan's minimum,
                // so the usable range is always the tighter of the two.
                return Math.Max(InstrumentService.Limits.MinTemperature, PanTypeLimitsNames.GetMinLimit(SelectedPanType.PanType));
            }
        }
        /// <summary>
        /// Allows reconfiguration of a test without regenerating the temperate standard segment
        /// </summary>
        public bool UpdateTemplate
        {
            get { return _updateTemplate; }
            set { RaisePropertyChanged(value, ref _updateTemplate, () => UpdateTemplate); }
        }

        /// <summary>
        /// The sample pan.
        /// </summary>
        public IThermalPan SamplePan
        {
            get { return _samplePan; }
            protected set
            {               
                if (_samplePan != null)
                { 
                    _samplePan.PropertyChanged -= SamplePanOnPropertyChanged;
                    _samplePan.Dispose();
                    _samplePan = null;
                }

                _samplePan = value;

                if (_samplePan != null)
                {
                    _samplePan.PropertyChanged += SamplePanOnPropertyChanged;
                    ValidateTest();
                    var updateProcedureGuid = _updateProcedureGuid;
                    _updateProcedureGuid = false;
                    SetResolvedPath();
                    _updateProcedureGuid = updateProcedureGuid;
                }
                RaisePropertyChanged("SamplePan");
                RegenerateProcedureGuidIfAllowed("SamplePan");
            }
        }

        /// <summary>
        /// Only used for setting the sample pan, and only used when we know this is a by-hand test.  This data, since 
        /// we already know the hardware, is only required in the case of:
        ///   1. By-hand testing
        /// </summary>
        [SampleRefPanValidator("MinPanNumber", "MaxPanNumber")]
        public virtual int SamplePanNumber
        {
            get { return _samplePanNumber; }
            set
            {
                if (_samplePanNumber == value)
                    return;
                SetProperty(ref _samplePanNumber, value);
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;

                // Set our underlying pan's position to reflect the new value here.
                if (SamplePan != null)
                {
                    SamplePan.PanNumber = value;
                }

                ValidateTest();
                RaisePropertyChanged("SamplePanNumber");
                RaisePropertyChanged("ShortDescription");
                SetResolvedPath();
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("SamplePanNumber");
            }
        }

        /// <summary>
        /// Computed based on user tokens preferences.  Defaults to Tokens = AppInfo.DefaultTokens (settable in AppMercury.UserSettings)
        /// ==  "<DATE><TIME><INSTRUMENTS TYPE><INSTRUMENT SERIAL#><Operator><Project><Cell SERIAL#><Sample Name>"
        ///
        /// Always replaces those symbols that are there, with blank if the associated parameters are not set.  Any unrecognized
        /// tokens do not have < and > chars removed.
        /// </summary>
        public string AbsoluteFilePath
        {
            get { return _absoluteFilePath; }
            set
            {
                if (_absoluteFilePath == value)
                    return;
                _absoluteFilePath = value;
                RaisePropertyChanged("AbsoluteFilePath");
                RegenerateProcedureGuidIfAllowed("AbsoluteFilePath");
            }
        }

        /// <summary>
        /// File directory path.
        /// </summary>
        public string FileDirectory
        {
            // The first read with no directory stores the default save path.
            get { return _fileDirectory ?? (_fileDirectory = ApplicationService.DefaultSavePath); }
            set
            {
                _fileDirectory = value;
                // A directory equal to the default save path keeps following later changes to that
                // default.
                _useDefaultFilePath = value == ApplicationService.DefaultSavePath;
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                RaisePropertyChanged("FileDirectory");
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("FileDirectory");
            }
        }
        /// <summary>
        /// See AbsoluteFilePath above.
        /// </summary>
        public string Tokens
        {
            // set a default
            get
            {
                if (String.IsNullOrEmpty(_tokens))
                {
                    // Empty tokens default to the sample-name token, for example "<SAMPLENAME>",
                    // and the file path is resolved again.
                    _tokens = "<" + ThermalResources.SampleName.Replace(" ", "").ToUpper() + ">";
                    SetResolvedPath();
                }
                return _tokens;
            }
            set
            {
                _tokens = value;
                // Tokens that equal the application default keep following later changes to that
                // default.
                _useDefaultTokens = value == ApplicationService.DefaultTokens;
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                RaisePropertyChanged("Tokens");
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("Tokens");
            }
        }

        /// <summary>
        /// Tokenizing value, set by User, used in the test file, for instance.
        /// </summary>
        public string Project
        {
            get { return _project; }
            set
            {
                if (_project == value)
                    return;
                _project = value;
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                RaisePropertyChanged("Project");
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("Project");
            }
        }

        /// <summary>
        /// Tokenizing value, set by User, user in the test file.
        /// </summary>
        public string Operator
        {
            get { return _operator; }
            set
            {
                if (_operator == value)
                    return;
                _operator = value;
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                RaisePropertyChanged("Operator");
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("Operator");
            }
        }

        /// <summary>
        /// Sets whether the operator field is enabled or not
        /// </summary>
        public bool CanEditOperator
        {
            get { return _canEditOperator; }
            protected set { _canEditOperator = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// General comments that can be stored with a test
        /// </summary>
        public string Comments 
        { 
            set
            {
                if (_comments == value)
                    return;
                RaisePropertyChanged(value, ref _comments, () => Comments);
                //setting comments isn't a procedure change, it's a test property change
                RegenerateProcedureGuidIfAllowed("Comments");
            }
            get
            {
                return _comments;
            }
        }

        /// <summary>
        /// The auto calibration identifier in Coin Cell specifies whether to perform a measured HoP and Cp after the CalibrationAndVerification phase.
        /// </summary>
        public Guid AutoCalibrationGuid
        {
            get { return _autoCalibrationGuid; }
            set { RaisePropertyChanged(value, ref _autoCalibrationGuid, () => AutoCalibrationGuid); }
        }

        /// <summary>
        /// The desired verification criteria temperature for specified calibration phase.
        /// </summary>
        [DynamicRangeVariableValidator("MinTempVerification", "MaxTempVerification", ErrorMessageResourceName = "RangeError")]
        public float VerificationCriteriaTemperature
        {
            get { return _verificationCriteriaTemperature; }
            set { SetProperty(ref _verificationCriteriaTemperature, value); }
        }
        /// <summary>
        /// The desired verification criteria enthalpy for specified calibration phase in J/g
        /// </summary>
        /// <value>The verification criteria enthalpy.</value>
        [DynamicRangeVariableValidator("MinEnthalpyVerification", "MaxEnthalpyVerification", ErrorMessageResourceName = "RangeError")]
        public float VerificationCriteriaEnthalpy
        {
            get { return _verificationCriteriaEnthalpy; }
            set { SetProperty(ref _verificationCriteriaEnthalpy, value); }
        }

        /// <summary>
        /// A list of the currently applied calibrations specified by the test
        /// </summary>
        public virtual List<ICalibrationSummaryBase> AppliedCalibrations
        {
            get { return _appliedCalibrations; }
            set
            {
                // The old summaries are disposed and cleared before the new list is stored.
                if (_appliedCalibrations != null)
                {
                    foreach (var calib in _appliedCalibrations)
                    {
                        calib.Dispose();
                    }
                    _appliedCalibrations.Clear();
                }
                RaisePropertyChanged(value, ref _appliedCalibrations, () => AppliedCalibrations);
                RegenerateProcedureGuidIfAllowed("AppliedCalibrations");
                RaisePropertyChanged("SelectedCalSet");
            }
        }

        /// <summary>
        /// Special accessor for using run based/custom calibrations
        /// </summary>
        public ICalSet SelectedCalSet
        {
            get
            {
                if (TestService == null || TestService.CalibrationService == null)
                    return null;

                // First, we determine our test's applied calibration set.
                var testAppliedCalSet = AppliedCalibrations.ToDictionary(
                    cal => cal.InstrumentResponse.CalibrationType,
                    cal => cal.InstrumentResponse.GUID
                );

                // Now return the first calibration set which has all its constituent calibrations matching our test's.
                return TestService.CalibrationService.UserCalibrationSets
                    .Where(set => set.AreCalibrationsEqual(testAppliedCalSet))
                    .Select(set => TestService.CalibrationService.UserCalibrationSets[TestService.CalibrationService.UserCalibrationSets.IndexOf(set)])
                    .FirstOrDefault();
            }
            set
            {
                // A calibration set can be chosen only on editable tests that use run-based
                // calibrations. Otherwise the value is ignored.
                if (ReadOnly || !UseRunBasedCalibrations)
                {
                    return;
                }
                AppliedCalibrations = TestService.CalibrationService.GetCalSummariesFromCalSet(value);
                ValidateTest();
                RaisePropertyChanged("SelectedCalSet");
            }
        }

        /// <summary>
        /// Custom user defined Calibrations.
        /// </summary>
        public bool UseRunBasedCalibrations
        {
            get { return _useRunBasedCalibrations; }
            set
            {
                if (_useRunBasedCalibrations == value)
                    return;

                // Unlike the other setters, this one does not restore the previous value of
                // _updateProcedureGuid. It sets the flag to true afterwards whatever it was
                // before.
                _updateProcedureGuid = false;
                // Turning run-based calibrations off on an editable test loads the default
                // calibration set.
                if (!ReadOnly && !value)
                {
                    AppliedCalibrations = TestService.CalibrationService.GetCalSummariesFromCalSet(TestService.CalibrationService.DefaultCalibrationSet);
                }
                RaisePropertyChanged(value, ref _useRunBasedCalibrations, () => UseRunBasedCalibrations);
                ValidateTest();
                _updateProcedureGuid = true;
                RegenerateProcedureGuidIfAllowed("UseRunBasedCalibrations");
            }
        }
        #endregion
        #endregion

        #region Meta Section
        /// <summary>
        /// The instrument this test runs on.
        /// </summary>
        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }

        /// <summary>
        /// The owning test service.
        /// </summary>
        public ITestService TestService
        {
            get { return _testService; }
            set
            {
                _testService = value;
                RaisePropertyChanged("TestService");
            }
        }

        /// <summary>
        /// Signals to the UI (and the derived test) that the 'Test' which owns the UI is read-only, possible fields are not
        /// editable.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            private set
            {
                _readOnly = value;
                // FYI: If a procedure is running, don't allow the user to make changes to the procedure 
                if (_procedure != null)
                    _procedure.ValidateEnabled = !value;

                // Becoming editable rebuilds the standard list without recalculating the template.
                if (!value)
                {
                    SetStandardList(false);
                }
            }

        }


        /// <summary>
        /// SamplePanNumber
        /// </summary>
        public virtual int MinPanNumber
        {
            get { return InstrumentService.MinPanNumber; }
        }

        /// <summary>
        /// SamplePanNumber
        /// </summary>
        public int MaxPanNumber
        {
            get { return InstrumentService.MaxPanNumber; }
        }

        /// <summary>
        /// VerificationCriteriaTemperature
        /// </summary>
        public virtual float MinTempVerification
        {
            get { return 0.01f; }
        }

        /// <summary>
        /// VerificationCriteriaTemperature
        /// </summary>
        public float MaxTempVerification
        {
            get { return 100.0f; }
        }

        /// <summary>
        /// VerificationCriteriaEnthalpy
        /// </summary>
        public virtual float MinEnthalpyVerification
        {
            get { return 0.01f; }
        }

        /// <summary>
        /// VerificationCriteriaEnthalpy
        /// </summary>
        public float MaxEnthalpyVerification
        {
            get { return 100.0f; }
        }

        /// <summary>
        /// Private member that will be serialized if Procedure is set to load a standby node.
        /// </summary>
        public virtual bool LoadWindowUseStandby
        {
            get
            {
                return _loadWindowUseStandby;
            }
            set
            {
                _loadWindowUseStandby = value;
                RaisePropertyChanged("LoadWindowUseStandby");
                RegenerateProcedureGuidIfAllowed("LoadWindowUsesStandby");
            }
        }

        /// <summary>
        /// Private member that will be serialized if Procedure is set to go to standby after completed.
        /// </summary>
        /// <value><c>true</c> if [end of testuse standby]; otherwise, <c>false</c>.</value>
        public virtual bool EndOfTestuseStandby
        {
            get { return _endOfTestuseStandby; }
            set
            {
                _endOfTestuseStandby = value;
                RaisePropertyChanged("EndOfTestuseStandby");
                RegenerateProcedureGuidIfAllowed("EndOfTestUsesStandby");
            }
        }

        /// <summary>
        /// A command delegate for recalculating template params.
        /// </summary>
        public System.Windows.Input.ICommand RecalculateTemplateParams { get; set; }

        /// <summary>
        /// For cumbersome queues to load, this tells the UI
        /// how to show that you're in the middle of an editing function.
        /// </summary>
        public virtual string ShortDescription
        {
            get
            {
                if ((InstrumentService.AutoSampler != null) && InstrumentService.AutoSampler.CanEditPanLocations)
                {
                    return string.Format(ThermalResources.Pan1 + " {0} - {1}", SamplePanNumber, String.IsNullOrEmpty(ProcedureName) == false ? ProcedureName : TestTypeName);
                }
                return String.IsNullOrEmpty(ProcedureName) == false ? ProcedureName : TestTypeName;
            }
        }

        /// <summary>
        /// The operational analysis and reporting selections for the test.
        /// </summary>
        public IAnalysisAndReportingSelectionsLocal Templates
        {
            get { return _templates; }
            private set
            {
                _templates = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is the machine test parameter list.
        /// </summary>
        public Dictionary<string, Type> TestProperties { get; }

        /// <summary>
        /// Loads just the method parameter portions from the passed in test.
        /// </summary>
        /// <param name="test">The test.</param>
        public virtual void FromLoadProcedure(ITest test)
        {
            TestType = test.TestType;
            ProcedureName = test.ProcedureName;
            Procedure = (IProcedure)((ICloneable)test.Procedure).Clone();
            UseRunBasedCalibrations = test.UseRunBasedCalibrations;
            SelectedCalSet = test.SelectedCalSet;
            Templates.ApplyAnalysisTemplate = test.Templates.ApplyAnalysisTemplate;
            Templates.AnalysisTemplatePath = test.Templates.AnalysisTemplatePath;
            Templates.ApplyReportTemplate = test.Templates.ApplyReportTemplate;
            Templates.ReportTemplatePath = test.Templates.ReportTemplatePath;
            Templates.SendResultsToControlChart = test.Templates.SendResultsToControlChart;
            Templates.ControlChartPath = test.Templates.ControlChartPath;
            if (_checkBox1 != test.CheckBox1)
            {
                _checkBox1 = test.CheckBox1;
                RaisePropertyChanged("CheckBox1");
            }

            if (_checkBox2 != test.CheckBox2)
            {
                _checkBox2 = test.CheckBox2;
                RaisePropertyChanged("CheckBox2");
            }
            if (_checkBox3 != test.CheckBox3)
            {
                _checkBox3 = test.CheckBox3;
                RaisePropertyChanged("CheckBox3");
            }

            if (_checkBox4 != test.CheckBox4)
            {
                _checkBox4 = test.CheckBox4;
                RaisePropertyChanged("CheckBox4");
            }

            VerificationCriteriaTemperature = test.VerificationCriteriaTemperature;
            VerificationCriteriaEnthalpy = test.VerificationCriteriaEnthalpy;
        }

        /// <summary>
        /// Creates the instrument object based on the the state of the test.
        /// </summary>
        /// <returns>IMercuryProcedure.</returns>
        public virtual IMercuryProcedure ToInstrument(bool allowInstrumentValuesToOverrideProvidedValues)
        {
            // The path is resolved with regeneration suppressed, so sending to the instrument does
            // not change the ProcedureId. The flag is then set to true whatever it was before.
            _updateProcedureGuid = false;
            SetResolvedPath();
            _updateProcedureGuid = true;
            var procedure = CreateInstrumentProcedureFromUiProcedure(InstrumentService, _procedure, allowInstrumentValuesToOverrideProvidedValues);

            // figure out if this is a calibration type, and set the calibration flag based on that
            procedure.IsCalibration = TestService.TriosPluginDelegate.GetTestList(MercuryTestMode.CalibrationAndCompensation, ApplicationUserLevel.Advanced).Any(x => x.Key == TestType);
            procedure.TemplateType = TestType;

            // add the instrument segments
            foreach (var segment in _procedure.Segments)
            {
                procedure.Add(segment.InstrumentItemSegment);
            }

            // add in the signals
            // if we are running, we need to use the full set of extended signals,
            // otherwise use what we set
            if (!allowInstrumentValuesToOverrideProvidedValues
                || InstrumentService.Cortex.RealTimeSignalsStatus != null)
            {
                foreach (var signal in _procedure.Signals)
                {
                    if (allowInstrumentValuesToOverrideProvidedValues &&
                        (Status == MercuryTestStatus.Preparing || Status == MercuryTestStatus.Running))
                    {
                        var realTimeSignals = (InstrumentService.Cortex.RealTimeSignalsStatus.Clone() as MercuryRealTimeSignalsStatus);
                        // While preparing or running, signal ids beyond the live signal count are
                        // skipped, so the instrument is not asked for signals it does not report.
                        if (realTimeSignals.SignalList.Count < signal.Key)
                        {
                            continue;
                        }
                        procedure.SignalSection.Add(signal.Key);
                    }
                    else
                    {
                        procedure.SignalSection.Add(signal.Key);
                    }
                }
            }

            // although its okay if the guid is off if not locked, the procedure only accepts procedures with the proper guid
            procedure.ProcedureGuid = ProcedureId;
            return procedure;
        }

        /// <summary>
        /// Load method parameters from the instrument.
        /// </summary>
        /// <param name="instrumentProcedure">The instrument procedure.</param>
        /// <param name="instrument">The instrument.</param>
        public virtual void FromInstrument(IMercuryProcedure instrumentProcedure, IMercuryInstrument instrument = null)
        {
            FromInstrumentImpl(instrumentProcedure, instrument);

            // Define this in your derived classes to load any ADDITIONAL things your UIMercury needs from the instrument
            if (_updateProcedureGuid)
            {

                ProcedureId = instrumentProcedure.ProcedureGuid;

            }
            else
            {
                _procedureId = instrumentProcedure.ProcedureGuid;
            }
        }

        /// <summary>
        /// Sets the method without revalidating the test following.
        /// </summary>
        /// <param name="instrumentProcedure">The instrument procedure.</param>
        public virtual void SetMethod(IMercuryProcedure instrumentProcedure)
        {
            FromInstrumentImpl(instrumentProcedure, null);
            // Define this in your derived classes to load any ADDITIONAL things your UIMercury needs from the instrument
            if (_updateProcedureGuid)
            {
                ProcedureId = instrumentProcedure.ProcedureGuid;
            }
            else
            {
                _procedureId = instrumentProcedure.ProcedureGuid;
            }
        }

        /// <summary>
        /// Loads the method from instrument.
        /// </summary>
        /// <param name="instrumentProcedure">The instrument procedure.</param>
        /// <param name="instrument">The instrument.</param>
        public virtual void FromInstrumentImpl(IMercuryProcedure instrumentProcedure, IMercuryInstrument instrument)
        {
            var instService = instrument ?? InstrumentService;

            // Clear out all of our segments 
            _procedure.ValidateEnabled = false;
            _procedure.ClearSegments();
            _procedure.ProcedureType = TestType;
            // Translate our Test's Segments from our IMercuryTest's IMercurySegments.
            foreach (IMercurySegment instSegment in instrumentProcedure)
            {
                var segment = Model.TestService.GetUiSegmentFromInstrument(instSegment, UnitsService, InstrumentService);
                if (segment != null)
                {
                    // Each UI segment is cloned and bound to the incoming instrument segment, so
                    // it reflects that instrument segment's values.
                    var clonedSegment = segment.Clone() as Segment;
                    if (clonedSegment != null)
                    {
                        clonedSegment.InstrumentItemSegment = instSegment as InstrumentItemSegment;
                        _procedure.Segments.Add(clonedSegment);
                    }
                }
            }
            // set procedure validation back on
            if (!ReadOnly)
            {
                _procedure.ValidateEnabled = true;
                _procedure.Validate(false);
                if (Status == MercuryTestStatus.Stopped || Status == MercuryTestStatus.Running || Status == MercuryTestStatus.Preparing)
                {
                    _procedure.ForceRemainingTimeRefresh();
                }
            }
            
            // now we add the signals that are supposed to be there
            instrumentProcedure.SignalSection.AddList(_testService.TriosPluginDelegate.GetUserLevelSignals(ApplicationService.UserLevel));

            Procedure.Signals = instrumentProcedure.SignalSection.Select(signal => new KeyValuePair<int, string>(signal, instService.SignalIdToName(signal))).ToArray();
            LoadInstrumentProcedureSetupSectionIntoTest(instrumentProcedure, _procedure, instService);
        }

        /// <summary>
        /// Sets the Test and its Procedure to no longer be in edit mode
        /// Note that this causes the Segments to 'Save'
        /// </summary>
        public virtual void ApplyEdit()
        {
            for (var i = 0; i < Procedure.Segments.Count; ++i)
            {
                (Procedure.Segments[i] as IEditableObject).EndEdit();
            }
            ValidateTest();
            IsEditing = false;
            _procedureBackup = null;
            try
            {
                // Status re-evaluation is pushed only for a running, valid test. Failures here are
                // deliberately ignored.
                if (IsRunning && IsValid)
                {
                    RaisePropertyChanged("EditApplied");
                    Procedure.ReEvaluateStatuses();
                    Procedure.ForceRemainingTimeRefresh();
                }
            }
            catch (Exception)
            {                
                // we just need to get out if this fails as we are intentionally canceling the running editing procedure.
            }
        }

        /// <summary>
        /// Cancels the editing of the procedure
        /// </summary>
        public virtual void CancelEdit()
        {
            try
            {
                // note canceling edit causes canceling of selected segments this way !
                if (Procedure != null && Procedure.Segments != null)
                {
                    for (var i = 0; i < Procedure.Segments.Count; ++i)
                    {
                        (Procedure.Segments[i] as IEditableObject).CancelEdit();
                    }
                }
            }
            catch (Exception)
            {                
                //we just need to get out if this fails since these are errors during canceling test cancel.
            }
            // Restoring the backup goes through the Procedure setter, which disposes the edited
            // procedure.
            if (_procedureBackup != null) Procedure = _procedureBackup;

            IsEditing = false;
            _procedureBackup = null;
            // To ensure we have proper time schedules if we cancel and has hitParent set, the ReEvaluateStatuses is here
            if (IsRunning && Procedure!=null)
            {
                Procedure.ReEvaluateStatuses();
            }
        }

        /// <summary>
        /// TestType property helper function to remove the need for a backing object and still be able to use the setter without a recursive references to the same property.
        /// </summary>
        /// <param name="testType">The test.</param>
        public virtual void TestTypeField(MercuryProcedureType testType)
        {
            if (_testType == MercuryProcedureType.ModulatedHeatOnly)
            {
                UnHookModulatedHeatOnlyRecalculate();
            }
            _testType = testType;
            if (_testType == MercuryProcedureType.ModulatedHeatOnly)
            {
                HookUpModulatedHeatOnlyRecalculate();
            }
            Procedure.ProcedureType = _testType;
            RaisePropertyChanged("TestType");
        }

        /// <summary>
        /// Used to support deserialization, since for instance name, operator, comment, etc. are private member storage, we conform 
        /// this technique system wide..
        /// </summary>
        /// <param name="standard">The standard.</param>
        public void StandardField(MercuryStandard standard)
        {
            _standard = standard;
            UpdateTestFromStandard();
            RaisePropertyChanged("Standard");
        }
        /// <summary>
        /// Validates the configuration.
        /// </summary>
        public void ValidateConfiguration()
        {
        }

        /// <summary>
        /// Refreshes the signal list.
        /// </summary>
        protected virtual void RefreshSignalList()
        {
            if (ReadOnly) { return; }
            if (_instrumentService == null || Procedure == null) return;
            IMercuryProcedure m;
            try
            {
                // A type the instrument does not know throws UnknownProcedureTypeException. That
                // is treated as having no signals to add.
                m = _instrumentService.GetProcedureOfType(TestType, 0, 0);
            }
            catch (UnknownProcedureTypeException)
            {
                // we get this if we are creating a new procedure type that is not on the instrument.
                return;
            }
            if (m?.SignalSection == null)
                return;
            var signalo = m.SignalSection.ToList();

            var signals = new List<KeyValuePair<int, string>>(Procedure.Signals);
            foreach (var signal in signalo)
            {
                if (Procedure.Signals.All(x => x.Key != signal))
                {
                    signals.Add(new KeyValuePair<int, string>(signal, InstrumentService.GetSignalEnumToString((int)signal)));
                }
            }

            foreach (var signal in InstrumentService.GetAccessoryBasedSignals())
            {
                if (Procedure.Signals.All(x => x.Key != signal))
                {
                    signals.Add(new KeyValuePair<int, string>(signal, InstrumentService.GetSignalEnumToString((int)signal)));
                }
            }

            if (ApplicationService != null && ApplicationService.UserLevel <= ApplicationUserLevel.ServicePasswordRequired)
            {
                foreach (var signal in InstrumentService.MfgSignals.Where(signal => Procedure.Signals.All(x => x.Key != signal)))
                {
                    signals.Add(new KeyValuePair<int, string>(signal, InstrumentService.GetSignalEnumToString((int)signal)));
                }
            }
            else
            {
                signals = AdjustSignalsForNormalUser(signals);
            }

            // in case there is duplication in what we add back, we cannot use setprop since SetProp
            // will crash on collection with duplicate entries, rather, we count up the signal values
            var distinctOld = Procedure.Signals.Distinct().Count();
            var distinctNew = signals.Distinct().Count();
            if (!(distinctOld == distinctNew) || !(Procedure.Signals.Intersect(signals).Count() == distinctOld))
            {
                Procedure.Signals = signals.ToArray();
            }
        }

        /// <summary>
        /// Removes the signals a normal user cannot set.
        /// </summary>
        /// <param name="signalsToSet"></param>
        /// <returns></returns>
        protected virtual List<KeyValuePair<int, string>> AdjustSignalsForNormalUser(List<KeyValuePair<int, string>> signalsToSet)
        {
            // look for signals that are not extended, accessory, default or segment signals and remove them for normal user.
            List<KeyValuePair<int, string>> set = new List<KeyValuePair<int, string>>(signalsToSet);


            // Normal users keep only extended, accessory, default-for-type or segment-driven
            // signals. Every other signal is dropped from the copy.
            foreach (var signal in signalsToSet.Where(signal => !(_instrumentService.Cortex.GetExtendedSignals().Contains(signal.Key) ||
                                                                  _instrumentService.GetAccessoryBasedSignals().Contains(signal.Key) ||
                                                                  _instrumentService.Cortex.GetDefaultProcedureSignals(TestType).Contains(signal.Key) ||
                                                                  _instrumentService.Cortex.GetProcedureSegmentSignals(Procedure.Segments.Select(segment => segment.InstrumentItemSegment).ToList()).Contains(signal.Key))))
            {
                set.Remove(signal);
            }


            return set;
        }

        /// <summary>
        /// Marks the procedure as being edited and takes a 'snapshot' of the procedure, in case Cancel is pressed.
        /// <param name="preserveUniqueTags">Add segments unique tags from edited procedure to cloned one</param>
        /// </summary>
        /// <returns></returns>
        public virtual void BeginEdit(bool preserveUniqueTags = false)
        {
            // The backup is a deep clone restored by CancelEdit. It must be taken before any
            // segment edits begin.
            _procedureBackup = (IProcedure)((ICloneable)Procedure).Clone();
            if (preserveUniqueTags)
            {
                //we need to readd unique ids missed in cloned procedure
                for (int i = 0; i < Procedure.Segments.Count; ++i)
                {
                    (Procedure.Segments[i] as IEditableObject).BeginEdit();
                    // Cloning does not copy unique tags, so they are copied back by index. This
                    // assumes the clone has the same segment order and count.
                    _procedureBackup.Segments[i].InstrumentItemSegment.UniqueTag = Procedure.Segments[i].InstrumentItemSegment.UniqueTag;
                }
            }
            IsEditing = true;
            if (IsRunning) Procedure.ReEvaluateStatuses();
        }


        #region Validation Section

        /// <summary>
        /// This is a catch all that can be overridden in the derived class
        /// </summary>
        public virtual void ValidateTest()
        {
            // Validation stops at the first failure, which sets IsValid and IsValidInfo. IsValid
            // is set back to true, with empty info, only after every check passes.
            if (ReadOnly || isDisposing) return;

            if (InstrumentService == null) return;

            if (!PanNumbersValid())
            {
                IsValid = false;
                return;
            }
            if (SelectedPanType != null)
            {
                if (InstrumentService.PanTypesList.All(x => x.PanType != SelectedPanType.PanType))
                {
                    IsValid = false;
                    IsValidInfo = ThermalResources.InvalidPanTypeSelected;
                    return;
                }
            }

            if (UseRunBasedCalibrations && SelectedCalSet == null)
            {
                IsValid = false;

                IsValidInfo = ThermalResources.CalibrationSetNotFound;
                return;
            }

            string reason = null;
            if (_procedure != null)
            {
                // ValidateProcedure sets IsValid and IsValidInfo itself before returning false, so
                // there is nothing to set here.
                if (!ValidateProcedure())
                {
                    return;
                }

                foreach (var segment in _procedure.Segments)
                {
                    if (!InstrumentService.CanRunSegment(segment.InstrumentItemSegment, out reason))
                    {
                        IsValid = false;
                        IsValidInfo = reason;
                        return;
                    }
                }
            }

            // test mode configuration
            if (!InstrumentService.CanRunMode(_testMode, out reason))
            {
                IsValid = false;
                IsValidInfo = reason;
                return;
            }

            //test pan type configuration
            if (SelectedPanType != null)
            {
                if (!InstrumentService.CanRunPanType(SelectedPanType.PanType, out reason))
                {
                    IsValid = false;
                    IsValidInfo = reason;
                    return;
                }
            }

            // test type configuration
            if (!CanRunTestType(out reason))
            {
                IsValid = false;
                IsValidInfo = reason;
                return;
            }

            if (!IsValid)
            {
                IsValid = true;
                IsValidInfo = "";
            }
        }
        #endregion

        #region Support Functions
        /// <summary>
        /// This function will make it so the tests retrieves real-time values from the instrument if set to, and will determine if the test
        /// is currently in the calibration mode
        /// </summary>
        public virtual void UpdateTestToCurrentParameters()
        {
            RefreshSignalList();
            RefreshSegments();
        }

        /// <summary>
        /// Determines and enables/disables user autofill if set to in Guardian
        /// </summary>
        private bool IsAutoFillActive()
        {
            return ApplicationService.Guardian != null &&
                ApplicationService.Guardian.CurrentUser
                    .IsEnabled((SettingConstants.AutoFillOperatorNameSettingGuid));
        }

        /// <summary>
        /// Adds all signals to procedure.
        /// </summary>
        protected void AddAllSignalsToProcedure()
        {
            var signals = new List<KeyValuePair<int, string>>();

            var status = _instrumentService.GetStateItem("MercuryRealTimeSignalsStatus") as MercuryRealTimeSignalsStatus;
            if (status != null)
            {
                // -> Add all available signals (Instrument was connected)
                for (var i = 1; i <= status.SignalList.Count; ++i)
                {
                    // Connected instruments supply signal ids from 1 to the live signal count.
                    signals.Add(new KeyValuePair<int, string>(i, InstrumentService.SignalIdToName(i)));
                }
            }
            else
            {
                // -> Disconnected Instrument ---> Only added needed signals.
                var index = 1;
                while (index <= _testService.TriosPluginDelegate.ExtraSignalList(Procedure.Segments.Any(x => x.Type == SegmentType.ModulateTemperature)).Count)
                {
                    signals.Add(new KeyValuePair<int, string>(index, InstrumentService.SignalIdToName(index)));
                    ++index;
                }

            }
            Procedure.Signals = signals.ToArray();
        }

        /// <summary>
        /// Gets the procedures target value (value that the instrument should go to)
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="path">The path.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="ArgumentNullException">
        /// obj
        /// or
        /// path
        /// </exception>
        public virtual object GetObject(object obj, string path)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (path == null) throw new ArgumentNullException("path");
            // Walks a dotted property path. For example, "A.B" reads obj.A.B, and a missing name
            // throws a NullReferenceException.
            return path.Split(new char[] { '.' }).Aggregate(obj, (current, pathElement) => current.GetType().GetProperty(pathElement).GetValue(current));
        }

        /// <summary>
        /// Sets the object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="path">The path.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">
        /// obj
        /// or
        /// path
        /// </exception>
        public virtual void SetObject(object obj, string path, object value)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (path == null) throw new ArgumentNullException("path");
            var splits = path.Split(new char[] { '.' });
            var curObj = obj;
            for (var i = 0; i < splits.Count(); i++)
            {
                if (i == splits.Count() - 1)
                {
                    curObj.GetType().GetProperty(splits[i]).SetValue(curObj, value);
                }
                else
                {
                    curObj = curObj.GetType().GetProperty(splits[i]).GetValue(curObj);
                }
            }
        }


        /// <summary>
        /// Re adjust procedure limits.
        /// </summary>
        public virtual void ReAdjustProcedureLimits()
        {
            AdjustSegmentRanges(Procedure.Segments);
            // Set our limits.
            Procedure.MinValue = LowerLimit;

            // RCS2 keeps its procedure maximum as it is; only the minimum is taken from the test
            // limits.
            if (_instrumentService.GetInstrumentType != MercuryInstrumentTypes.RCS2)
            {
                Procedure.MaxValue = UpperLimit;
            }
        }

        /// <summary>
        /// When the user changes series procedures it should call this to setup default values that are controlled through the Instrument
        /// setup properties.  A derived test type will override this function to use different values if they apply to that procedure.
        /// This is bad since the Test object will have knowledge of the procedures.
        /// </summary>
        protected virtual void AdjustSegmentRanges(ObservableCollection<ISegment> segments)
        {
            foreach (var segment in segments)
            {
                if (segment != null)
                {
                    if (segment.AdjustableLimits)
                    {
                        var segBase = _testService.SegmentSource.FirstOrDefault(x => x.Type == segment.Type);
                        if (segBase != null)
                        {
                            var type1 = segment as SegmentType1;
                            if (type1 != null)
                            {
                                if (type1.UnitsGuid == TemperatureVariable)
                                {
                                    if (!(segment is StepSegment))
                                    {
                                        // The equilibrate in CalibrationCheck is capped at 100
                                        // instead of the pan and instrument upper limit.
                                        if (TestType == MercuryProcedureType.CalibrationCheck && segment is EquilibrateSegment)
                                            type1.MaxValue = 100.0;
                                        else
                                            type1.MaxValue = UpperLimit;
                                        type1.MinValue = LowerLimit;
                                    }
                                }
                                else if ((segment is RepeatSegment) || (segment is RepeatUntilSegment))
                                {
                                    // A repeat segment may refer back at most to its own position.
                                    // At index 3 the allowed range is 1..4.
                                    type1.MaxValue = segments.IndexOf(segment) + 1;
                                    type1.MinValue = 1;
                                }
                                else
                                {
                                    type1.MinValue = ((SegmentType1)segBase).MinValue;
                                    type1.MaxValue = ((SegmentType1)segBase).MaxValue;
                                }
                            }

                            var type2 = segment as SegmentType2;
                            if (type2 != null)
                            {
                                if (type2.UnitsGuid2 == TemperatureVariable)
                                {
                                    if (!(segment is StepSegment))
                                    {
                                        type2.MaxValue2 = UpperLimit;
                                        type2.MinValue2 = LowerLimit;
                                    }
                                }
                                else
                                {
                                    type2.MinValue2 = ((SegmentType2)segBase).MinValue2;
                                    type2.MaxValue2 = ((SegmentType2)segBase).MaxValue2;
                                }
                            }

                            var type3 = segment as SegmentType3;
                            if (type3 != null)
                            {
                                if (type3.UnitsGuid3 == TemperatureVariable)
                                {
                                    type3.MaxValue3 = UpperLimit;
                                    type3.MinValue3 = LowerLimit;
                                }
                                else
                                {
                                    type3.MinValue3 = ((SegmentType3)segBase).MinValue3;
                                    type3.MaxValue3 = ((SegmentType3)segBase).MaxValue3;
                                }
                            }

                            var type4 = segment as SegmentType4;
                            if (type4 != null)
                            {
                                if (type4.UnitsGuid4 == TemperatureVariable)
                                {
                                    type4.MaxValue4 = UpperLimit;
                                    type4.MinValue4 = LowerLimit;
                                }
                                else
                                {
                                    type4.MinValue4 = ((SegmentType4)segBase).MinValue4;
                                    type4.MaxValue4 = ((SegmentType4)segBase).MaxValue4;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clones the the current object and preserves the procedure GUID. Used back and forth between instrument and UI to render segments correctly.
        /// </summary>
        /// <returns>a clone of the object with identical procedure guid</returns>
        public object ClonePreserveGuid()
        {
            var guid = ProcedureId;
            var o = Clone();
            ((ITest)o).ProcedureId = guid;
            return o;
        }

        /// <summary>
        /// Adds a count number to the absolute file path of a file until it is unique in our
        /// current directory
        /// </summary>
        /// <param name="filename">The filename.</param>
        protected virtual string UniqueAbsoluteFileName(String filename)
        {
            // With versioning enforced under the default folder, the versioning suffix plus "1" is
            // inserted before ".tri". If that name exists, "(n)" is inserted ahead of the suffix,
            // counting up from 1.
            if (App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioning) 
                && App is IDocViewApp 
                && (App as IDocViewApp).IsUnderDefaultFolder(Path.GetDirectoryName(filename)))
            {
                // The index is that of the first ".tri" in the whole path. A directory name
                // containing ".tri" would receive the insertion there.
                var extensionIndex = filename.IndexOf(".tri", 0, StringComparison.Ordinal);
                var firstExtension = ApplicationService.Guardian.GlobalStringSettings
                                         .GetValue(SettingConstants
                                             .FileVersioningExtenstionStringSetting) +
                                     "1";
                var valToReturn = filename.Insert(extensionIndex, firstExtension);
                if (File.Exists(valToReturn))
                {
                    var count = 0;

                    do
                    {
                        count++;
                        extensionIndex = filename.IndexOf(".tri", 0, StringComparison.Ordinal);
                        valToReturn = filename.Insert(extensionIndex, "(" + count + ")" + firstExtension);
                    } while (File.Exists(valToReturn));
                }
                return valToReturn;
            }
            else
            {

                var valToReturn = filename;
                // A numbered copy is tried only if the plain name already exists. For example,
                // "run.tri" becomes "run(1).tri", then "run(2).tri", until a name is free.
                if (File.Exists(filename))
                {
                    var count = 0;
                    // Only loop while there are no files with the current name
                    do
                    {
                        count++;
                        var extensionIndex = filename.IndexOf(".tri", 0, StringComparison.Ordinal);
                        valToReturn = filename.Insert(extensionIndex, "(" + count + ")");
                    } while (File.Exists(valToReturn));
                }
                return valToReturn;
            }
        }

        /// <summary>
        /// Sets the resolved path.
        /// </summary>
        protected void SetResolvedPath()
        {
            if (ReadOnly) return;
            AbsoluteFilePath = GetFilePathFromTokens(Tokens);
        }

        /// <summary>
        /// Resolves the given tokens into a file path.
        /// </summary>
        public string GetFilePathFromTokens(string tokens, bool unique = true)
        {
            return ResolveTokens(tokens, unique);
        }

        /// <summary>
        /// Resolves the tokens.
        /// </summary>
        /// <param name="tokens">The tokens.</param>
        /// <param name="unique">if set to <c>true</c> [unique].</param>
        /// <returns>System.String.</returns>
        private String ResolveTokens(String tokens, bool unique)
        {
            // Each pass replaces the first '<' ... '>' pair with its value. For example, with
            // tokens "<Operator>_<SampleName>", operator "ann" and sample "s1", the result is
            // "ann_s1", and the directory plus ".tri" is then added.
            var tokensToResolve = string.Copy(tokens);
            while (tokensToResolve.Contains("<") || tokensToResolve.Contains(">"))
            {
                var openIndex = tokensToResolve.IndexOf('<');
                var closeIndex = tokensToResolve.IndexOf('>');
                // A stray or reversed bracket is dropped. Because Replace removes every occurrence
                // of that character, one bad '>' removes all '>' characters. This keeps the loop
                // moving toward a string with no brackets.
                if (closeIndex == -1 || openIndex == -1 || closeIndex <= openIndex)
                {
                    // malformed in some way so remove tags as best as possible.
                    if (closeIndex != -1)
                        tokensToResolve = tokensToResolve.Replace(tokensToResolve.Substring(closeIndex, 1), "");
                    if (openIndex != -1)
                        tokensToResolve = tokensToResolve.Replace(tokensToResolve.Substring(openIndex, 1), "");
                }
                else
                {
                    // we have a reasonable bracket set
                    var bracketContents = tokensToResolve.Substring(openIndex + 1, closeIndex - openIndex - 1).ToLower();
                    var tokenResult = "";

                    // we search for recognized tokens
                    if (bracketContents == ThermalResources.Holder.Replace(" ", "").ToLower())
                    {
                        tokenResult = GetResolvedPanTypeNameForToken();
                    }
                    else if (bracketContents == ThermalResources.InstrumentType.Replace(" ", "").ToLower())
                    {
                        tokenResult = _instrumentService.GetInstrumentTypeUserString;
                    }
                    else if (bracketContents == ThermalResources.InstrumentSerialNumber.Replace(" ", "").ToLower())
                    {
                        tokenResult = _instrumentService.SerialNumber;
                    }
                    else if (bracketContents == ThermalResources.Operator.Replace(" ", "").ToLower())
                    {
                        tokenResult = Operator;
                    }
                    else if (bracketContents == ThermalResources.project.Replace(" ", "").ToLower())
                    {
                        tokenResult = Project;
                    }
                    else if (bracketContents == ThermalResources.CellSerialNumber1.Replace(" ", "").ToLower())
                    {
                        if (_instrumentService.GetInstrumentType == MercuryInstrumentTypes.FEP)
                        {
                            tokenResult = _instrumentService.FEP.CellSerialNumber;
                        }
                    }
                    else if (bracketContents == ThermalResources.SampleName.Replace(" ", "").ToLower())
                    {
                        tokenResult = GetResolvedSampleNameForToken(bracketContents);
                    }
                    else if (bracketContents == ThermalResources.rundate.Replace(" ", "").ToLower())
                    {
                        // Separators are removed from the short date pattern so that the date is
                        // usable in a file name. For example, "M/d/yyyy" becomes "Mdyyyy" and
                        // gives "3142024".
                        var dateFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                        dateFormat = dateFormat.Replace("/", "");
                        dateFormat = dateFormat.Replace(".", "");
                        dateFormat = dateFormat.Replace("-", "");
                        tokenResult = DateTime.Now.ToString(dateFormat, CultureInfo.CurrentCulture);
                    }
                    else if (bracketContents == ThermalResources.runtime.Replace(" ", "").ToLower())
                    {
                        // The short time pattern can contain ':'. The token value is cleaned of
                        // invalid characters before it is substituted.
                        var dateFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
                        tokenResult = DateTime.Now.ToString(dateFormat, CultureInfo.CurrentCulture);
                    }
                    else if (bracketContents == ThermalResources.InstrumentName.Replace(" ", "").ToLower())
                    {
                        tokenResult = _instrumentService.Cortex.Name;
                    }
                    else if (bracketContents == ThermalResources.runnumber.Replace(" ", "").ToLower())
                    {
                        tokenResult = _testService.TriosPluginDelegate.GetRunNumberToken();
                    }else if (bracketContents == ThermalResources.ProcedureName.Replace(" ", "").ToLower())
                    {
                        tokenResult = ProcedureName;
                    }

                    // Inside a token value, backslash and colon are stripped as well. A value
                    // therefore cannot introduce extra directory levels.
                    if (!string.IsNullOrEmpty(tokenResult))
                    {
                        tokenResult = RemoveInvalidPathChars(tokenResult, false);
                    }

                    // replace the brackets and their contents with computed token
                    tokensToResolve = tokensToResolve.Replace(tokensToResolve.Substring(openIndex, closeIndex - openIndex + 1), tokenResult);
                }
            }

            tokensToResolve = RemoveInvalidPathChars(tokensToResolve, true);

            // A template ending in a backslash names a folder. The sample name, or the default
            // file name when the sample name is empty, is used as the file name inside it.
            if (tokensToResolve.Length >= 1 && tokensToResolve.Substring(tokensToResolve.Length - 1, 1) == @"\")
            {
                // sample name comes back empty
                if (string.IsNullOrEmpty(GetResolvedSampleNameForToken(ThermalResources.SampleName)))
                {
                    tokensToResolve = tokensToResolve + ThermalResources.DefaultFileName + ".tri";
                    if (unique)
                        return UniqueAbsoluteFileName(FileDirectory + @"\" + tokensToResolve);
                    return FileDirectory + @"\" + tokensToResolve;
                }
                tokensToResolve = tokensToResolve + GetResolvedSampleNameForToken(ThermalResources.SampleName) + ".tri";
                if (unique)
                    return UniqueAbsoluteFileName(FileDirectory + @"\" + tokensToResolve);
                return FileDirectory + @"\" + tokensToResolve;
            }

            // An all-blank result falls back to the default file name, so the path never ends in a
            // bare ".tri".
            if (string.IsNullOrEmpty(tokensToResolve.Trim()))
            {
                tokensToResolve = ThermalResources.DefaultFileName;
            }
            if (unique)
                return UniqueAbsoluteFileName(FileDirectory + @"\" + tokensToResolve + ".tri");
            return FileDirectory + @"\" + tokensToResolve + ".tri";
        }

        /// <summary>
        /// Sometimes we need to look up a user defined variable, especially in a derived class
        /// returns resolved pan name
        /// </summary>
        /// <returns>System.String.</returns>
        protected virtual string GetResolvedPanTypeNameForToken()
        {
            return SelectedPanType?.UserDescription ?? "";
        }

        /// <summary>
        /// returns resolved sample name
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>System.String.</returns>
        protected virtual string GetResolvedSampleNameForToken(string token)
        {
            return SampleName;
        }

        /// <summary>
        /// Gets the previous status.
        /// </summary>
        /// <returns>Previous test status.</returns>
        public MercuryTestStatus GetPreviousStatus()
        {
            return _previousStatus;
        }

        /// <summary>
        /// Removes the invalid path chars.
        /// </summary>
        /// <param name="inString">The in string.</param>
        /// <param name="filePath">if set to <c>true</c> [file path].</param>
        /// <returns>System.String.</returns>
        public static string RemoveInvalidPathChars(string inString, bool filePath)
        {
            var outString = inString;
            // Replace illegal characters with empty strings. 
            var invalids = Path.GetInvalidFileNameChars();
            foreach (var invalidChar in invalids)
            {
                // For full paths, backslash and colon are kept so that the drive and folders
                // survive. Every other invalid file-name character is removed.
                if (!filePath || (invalidChar != '\\' && invalidChar != ':'))
                {
                    outString = outString.Replace(invalidChar.ToString(CultureInfo.InvariantCulture), "");
                }
            }
            // remove any weird dot movement (for instance C:..\\Test would succeed in saving a path through the description as C:\\Test)
            outString = outString.Replace("..", "");
            return outString;
        }

        /// <summary>
        /// Recalculates the template by converting instrument standard temperature to User temperature.
        /// </summary>
        protected virtual void RecalculateTemplate()
        {
            if (Procedure == null) return;
            if (Procedure.Segments == null) return;

            // Special logic to deal with modulated heat only
            switch (TestType)
            {
                case MercuryProcedureType.ModulatedHeatOnly:
                    if (!Procedure.Segments.Any(x => x is RampSegment)) return;
                    if (!Procedure.Segments.Any(x => x is ModulateTemperatureSegment)) return;
                    // We have at least 1 ramp, and 1 modulation segment, so we can recalculate the heatonly value
                    var heatOnlyRampSegment = Procedure.Segments.OfType<RampSegment>().First();
                    var heatOnlyModSegment = Procedure.Segments.OfType<ModulateTemperatureSegment>().First();
                    // The heat-only amplitude is the ramp rate times the period divided by 120π.
                    // For example, 5 °C/min with a 60 s period gives 5 × 60 / 376.99 ≈ 0.80.
                    var result = (heatOnlyRampSegment.InstrumentItemSegment["DegreesPerMinute"]) *
                                 (((ModulateTemperatureSegment)heatOnlyModSegment).InstrumentItemSegment["ModulationPeriod"] / (120.0 * Math.PI));
                    heatOnlyModSegment.Value = UnitsService.ConvertToDisplay(heatOnlyModSegment.UnitsGuid, result);
                    break;
                case MercuryProcedureType.Cell:
                    if (!Procedure.Segments.Any(x => x is IsoThermalSegment)) return;
                    if (!Procedure.Segments.Any(x => x is ModulateTemperatureSegment)) return;
                    var isoSegment = Procedure.Segments.OfType<IsoThermalSegment>().First();
                    var modulation = Procedure.Segments.OfType<ModulateTemperatureSegment>().First().InstrumentItemSegment;
                    // The isothermal time is 2.5 modulation periods, converted from seconds to
                    // minutes. For example, a 60 s period gives 150 s, which is 2.5 min.
                    var period = (modulation["ModulationPeriod"] * 2.5);
                    // period in second but iso needs minutes
                    period /= 60.0;
                    isoSegment.Value = UnitsService.ConvertToDisplay(isoSegment.UnitsGuid, period);
                    break;
                default:
                    if (Standard != null)
                    {
                        if (Standard is MercuryTemperatureKCellStandard)
                        {
                            if (!Procedure.Segments.Any(x=>x is RampSegment)) return;
                            UpdateTestBasedOnTemperatureStandard();
                        }
                        if (Standard is MercuryCTEStandard)
                        {
                            if (!Procedure.Segments.Any(x => x is RampSegment)) return;
                            UpdateTestBasedOnCTEStandard();
                            
                        }
                        if (Standard is MercuryHeatCpStandard)
                        {
                            if (!Procedure.Segments.Any(x => x is RampSegment)) return;
                            UpdateTestBasedOnHeatCapacityStandard();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Updates the test (procedure) based off the selected CTE Standard
        /// </summary>
        protected virtual void UpdateTestBasedOnCTEStandard()
        {
            if (!(Standard is MercuryCTEStandard)) return;

            // CTE mode with forced ramp Value1
            Procedure.Segments.OfType<RampSegment>().First().SetBackingDouble1(2);

            // If there is a modulate segment, we need to update it according to the standard.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.ModulateTemperature))
            {
                // CTE Amplitude = 5.0C
                var modulateSegment = Procedure.Segments.OfType<ModulateTemperatureSegment>().First();
                modulateSegment.SetBackingDouble1(5.0);
                // CTE Period = 300 sec
                modulateSegment.SetBackingDouble2(300);
            }
            SetRecalculatedUpperLowerTemplateValues(300, 25);
        }

        /// <summary>
        /// Updates the test (procedure) based off the selected Temperature Standard
        /// </summary>
        protected virtual void UpdateTestBasedOnTemperatureStandard()
        {
            if (!(Standard is MercuryTemperatureKCellStandard)) return;
            float upperLimit;
            float lowerLimit;
            var rampT = Procedure.Segments.OfType<RampSegment>().First();
            NumberParseErrorCode resultCode = default(NumberParseErrorCode);
            var val = UnitsService.ConvertFromDisplay(rampT.UnitsGuid, rampT.Value, out resultCode);
            // At ramp rates up to 0.5 the window is a fixed offset around the standard's
            // temperature. For example, 156.6 gives 154.1 to 159.1 (158.1 on FEP).
            if (val <= 0.5)
            {
                // cutoff for using absolute temperature offset

                if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.FEP)
                {
                    upperLimit = Convert.ToSingle((Standard as MercuryTemperatureKCellStandard).UserTemperature + 1.5);
                }
                else
                {
                    upperLimit = Convert.ToSingle((Standard as MercuryTemperatureKCellStandard).UserTemperature + 2.5);
                }

                lowerLimit = Convert.ToSingle((Standard as MercuryTemperatureKCellStandard).UserTemperature - 2.5);
            }
            else
            {
                // Above 0.5 the window scales with the rate. For example, a standard at 156.6 with
                // a rate of 10 gives an upper limit of 156.6 + 3 × 10 = 186.6 by default and a
                // lower limit of 156.6 − 5 × 10 = 106.6.
                switch (InstrumentService.GetInstrumentType)
                {
                    // offset based on instrument type
                    case MercuryInstrumentTypes.RCS2:
                    case MercuryInstrumentTypes.MvM:
                        upperLimit = Convert.ToSingle((Standard as MercuryTemperatureKCellStandard).UserTemperature + 5.0 * val);
                        break;
                    case MercuryInstrumentTypes.FC:
                        if (Standard.Standard == DefaultStandardsEnum.Water)
                        {
                            upperLimit = Convert.ToSingle((Standard as MercuryTemperatureKCellStandard).UserTemperature + 6.0 * val);
                        }
                        else
                        {
                            upperLimit = Convert.ToSingle((Standard as MercuryTemperatureKCellStandard).UserTemperature + 7.0 * val);
                        }
                        break;
                    default:
                        upperLimit = Convert.ToSingle((Standard as MercuryTemperatureKCellStandard).UserTemperature + 3.0 * val);
                        break;
                }
                lowerLimit = Convert.ToSingle((Standard as MercuryTemperatureKCellStandard).UserTemperature - 5.0 * val);
            }
            if (InstrumentService.GetInstrumentType == MercuryInstrumentTypes.FC)
            {
                // On FC both limits are rounded half away from zero. For example, 186.5 becomes
                // 187.
                lowerLimit = (float)Math.Round(lowerLimit, MidpointRounding.AwayFromZero);
                upperLimit = (float)Math.Round(upperLimit, MidpointRounding.AwayFromZero);
            }
            SetRecalculatedUpperLowerTemplateValues(upperLimit, lowerLimit);
        }

        /// <summary>
        /// Sets the recalculated upper lower template values.
        /// </summary>
        /// <param name="upperLimit">The upper limit.</param>
        /// <param name="lowerLimit">The lower limit.</param>
        protected virtual void SetRecalculatedUpperLowerTemplateValues(float upperLimit, float lowerLimit)
        {
            // The template needs both an equilibrate and a ramp. The first ramp receives the upper
            // limit, the last equilibrate the lower limit and, when CheckBox1 is set, the first
            // equilibrate the upper limit too.
            if (Procedure.Segments.Any(x => x.Type == SegmentType.Equilibrate)
                && Procedure.Segments.Any(x => x.Type == SegmentType.Ramp))
            {
                Procedure.Segments.OfType<RampSegment>().First().Value2 = upperLimit.ToString("G");

                if (CheckBox1)// -> Clean Cell check
                {
                    Procedure.Segments.OfType<EquilibrateSegment>().First().Value = upperLimit.ToString("G");
                }

                Procedure.Segments.OfType<EquilibrateSegment>().Last().Value = lowerLimit.ToString("G");

            }
            else
            {
                _testService.NotificationService.LogDebugMessage(
                    "Failed to adjust upper and lower limit of template in test due to missing segments", false, null);
            }
        }

        /// <summary>
        /// Updates the test (procedure) based off the selected Heat Capacity Standard
        /// </summary>
        private void UpdateTestBasedOnHeatCapacityStandard()
        {
            var standard = Standard as MercuryHeatCpStandard;
        }

        /// <summary>
        /// Sets the standard list.
        /// </summary>
        /// <param name="refreshTemplate">if set to <c>true</c> [refresh template].</param>
        protected virtual void SetStandardList(bool refreshTemplate = true)
        {
            bool prefDSCOrCell = false;

            switch (TestType)
            {
                case MercuryProcedureType.C_pVerification:
                case MercuryProcedureType.DSCCalibration:
                    _standardList = new List<MercuryStandard>(TestService.HeatCpStandardsList);
                    prefDSCOrCell = true;
                    break;
                case MercuryProcedureType.C_pCalibration:
                case MercuryProcedureType.CalibrationTemperature:
                case MercuryProcedureType.CteVerification:
                case MercuryProcedureType.DSCVerification:
                case MercuryProcedureType.CalibrationCTE:
                case MercuryProcedureType.TemperatureModulatedMetalAndAl2O3Cell:
                case MercuryProcedureType.Manual:
                    _standardList = new List<MercuryStandard>(TestService.TemperatureStandardList);
                    break;
                default:
                    _standardList = null;
                    _standard = null;
                    break;
            }
            if (_standard != null)
            {
                if (_standardList != null)
                {
                    // The standard is matched by user name. If it is missing from the new list it
                    // is appended, so the current selection survives a list refresh.
                    var indexOfSamePointer = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    if (indexOfSamePointer < 0)
                    {
                        _standardList.Add(_standard);
                        RaisePropertyChanged("StandardList");
                    }
                    indexOfSamePointer = _standardList.FindIndex(item => item.UserName == Standard.UserName);
                    _standard = indexOfSamePointer >= 0 ? _standardList[indexOfSamePointer] : _standardList[0];
                }
            }
            else
            {
                if (_standardList != null)
                {
                    // With no standard selected, a default is chosen by instrument type. An
                    // instrument type not listed leaves it null.
                    switch (_instrumentService.GetInstrumentType)
                    {
                        case MercuryInstrumentTypes.FEP:
                            Standard = prefDSCOrCell
                                ? StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Indium)
                                : StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Teos);
                            break;
                        case MercuryInstrumentTypes.RCS2:
                        case MercuryInstrumentTypes.MvM:
                            Standard = prefDSCOrCell
                                ? StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Indium)
                                : StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Sapphire);
                            break;
                        case MercuryInstrumentTypes.FC:
                            Standard = prefDSCOrCell
                                ? StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Indium)
                                : StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Water);
                            break;
                        case MercuryInstrumentTypes.Umbrella:
                            {
                                if (TestType == MercuryProcedureType.CteVerification ||
                                    TestType == MercuryProcedureType.C_pCalibration)
                                {
                                    Standard = StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Teos);
                                }
                                else
                                {
                                    Standard =
                                        StandardList.FirstOrDefault(x => x.Standard == DefaultStandardsEnum.Kapton);
                                }
                            }
                            break;
                    }
                }
            }
            RaisePropertyChanged("StandardList");
            RaisePropertyChanged("Standard");
            if (refreshTemplate)
                RecalculateTemplate();
        }

        /// <summary>
        /// Only used legacy support function to refresh the red/normal visual features of the test.
        /// </summary>
        public virtual void RefreshValidationFlags()
        {
            ValidateProperty("SamplePanNumber");
        }

        /// <summary>
        /// Validates the procedure
        /// </summary>
        /// <returns>bool.</returns>
        protected bool ValidateProcedure()
        {
            if (isDisposing) return false;

            ReAdjustProcedureLimits();

            // For FEP-stuff
            if (_instrumentService.GetInstrumentType == MercuryInstrumentTypes.FEP)
            {
                Procedure.Validate(LoadWindowUseStandby && EndOfTestuseStandby);
            }
            else
            {
                Procedure.Validate(false);
            }

            if (!Procedure.IsValid)
            {
                IsValid = false;
                IsValidInfo = Procedure.InvalidText;
                return false;
            }

            if (Procedure.Segments.OfType<MassFlowSegment>().Any() || Procedure.Segments.OfType<AirCoolSegment>().Any())
            {
                // An offline gas device marks the test invalid and stops validation.
                if (!InstrumentService.GDM.IsOnline)
                {
                    IsValid = false;
                    IsValidInfo = ThermalResources.GDMOffline;
                    return false;
                }
            }

            // test for the proper states of repeat/repeat until segments and their subsegments

            if (Procedure.Segments.OfType<RepeatSegment>().Any())
            {
                if (Procedure.Segments.OfType<RepeatSegment>().Count() > 1)
                {
                    foreach (var repeatSegment in Procedure.Segments.OfType<RepeatSegment>().ToList())
                    {
                        // SegmentIndexRepeatingBackTo is used as an index into Segments. A segment
                        // that repeats back to another repeat segment makes the procedure invalid.
                        if (Procedure.Segments[repeatSegment.SegmentIndexRepeatingBackTo] is RepeatSegment)
                        {
                            IsValid = false;
                            IsValidInfo = "Repeating segment cannot be Repeat segment itself";
                            return false;
                        }
                    }
                }
                else
                {
                    var repeatSegment = Procedure.Segments.OfType<RepeatSegment>().FirstOrDefault();
                    if (repeatSegment != null)
                    {
                        if (Procedure.Segments[repeatSegment.SegmentIndexRepeatingBackTo] is RepeatSegment)
                        {
                            IsValid = false;
                            IsValidInfo = "Repeating segment cannot be Repeat segment itself";
                            return false;
                        }
                    }
                }
            }
            if (Procedure.Segments.OfType<RepeatUntilSegment>().Any())
            {
                if (Procedure.Segments.OfType<RepeatUntilSegment>().Count() > 1)
                {
                    foreach (var repeatUntilSegment in Procedure.Segments.OfType<RepeatUntilSegment>().ToList())
                    {
                        if (Procedure.Segments[repeatUntilSegment.SegmentIndexRepeatingBackTo] is RepeatUntilSegment)
                        {
                            IsValid = false;
                            IsValidInfo = "Repeating segment cannot be Repeat Until segment itself";
                            return false;
                        }
                    }
                }
                else
                {
                    var repeatUntilSegment = Procedure.Segments.OfType<RepeatUntilSegment>().FirstOrDefault();
                    if (repeatUntilSegment != null)
                    {
                        if (Procedure.Segments[repeatUntilSegment.SegmentIndexRepeatingBackTo] is RepeatUntilSegment)
                        {
                            IsValid = false;
                            IsValidInfo = "Repeating segment cannot be Repeat Until segment itself";
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// This function hooks up the modulated heat only checkbox to the appropriate events to
        /// trigger the recalculation of the modulated heat value depending on the modulated heat
        /// only setting
        /// </summary>
        protected void HookUpModulatedHeatOnlyRecalculate()
        {
            RampSegment rampSegment = Procedure.Segments.FirstOrDefault(x => x is RampSegment) as RampSegment;
            if (rampSegment != null)
                rampSegment.PropertyChanged += HeatOnlySegmentChange;
            ModulateTemperatureSegment modSegment = Procedure.Segments.FirstOrDefault(x => x is ModulateTemperatureSegment) as ModulateTemperatureSegment;
            if (modSegment != null)
                modSegment.PropertyChanged += HeatOnlySegmentChange;
        }

        /// <summary>
        /// This function unhooks the events for the ramp segment and modulate segment. This is needed whenever
        /// we switch tests away from modulated heat only
        /// </summary>
        private void UnHookModulatedHeatOnlyRecalculate()
        {
            // This assumes a ramp and a modulate segment exist. First() throws on a procedure that
            // has neither.
            Procedure.Segments.OfType<RampSegment>().First().PropertyChanged -= HeatOnlySegmentChange;
            Procedure.Segments.OfType<ModulateTemperatureSegment>().First().PropertyChanged -= HeatOnlySegmentChange;
        }

        /// <summary>
        /// Truncates to n decimal for a given string
        /// </summary>
        /// <param name="value"> String to be truncated</param>
        /// <param name="numberOfDecimal">Number of decimal to be retained</param>
        /// <returns> Truncated string </returns>
        protected string TruncateStringMassValue(string value, int numberOfDecimal)
        {
            var returnValue = value;
            // For example, "1.23456" truncated to 2 decimals becomes "1.23". A value without the
            // culture's decimal separator is returned unchanged.
            var decimalLocation =
                value.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            if (decimalLocation > 0 && value.Length - (decimalLocation + 1) > numberOfDecimal)
            {
                returnValue = value.Remove(decimalLocation + 1 + numberOfDecimal);
            }
            return returnValue;
        }

        /// <summary>
        /// Creates a sample pan object.
        /// </summary>
        /// <returns>IThermalPan.</returns>
        protected virtual IThermalPan CreateSamplePanObject()
        {
            return new ThermalPan(0, InstrumentService.GetDefaultPanType().PanType, MercurySensorLocation.Sample, 0, 0);
        }
        #endregion

        /// <summary>
        /// Updates the procedure after the test type changed.
        /// </summary>
        protected virtual void UpdateProcedureFromTestType()
        {
            // The old standard belongs to the previous type, so it is dropped before the list is
            // rebuilt.
            _standard = null; // FYI: The old standard points to a different test type, so it wouldn't make any sense to change the type and keep the standard
            SetStandardList();

            if (TestType == MercuryProcedureType.ModulatedHeatOnly)
                HookUpModulatedHeatOnlyRecalculate();
        }

        /// <summary>
        /// This function takes our standard and forces appropriate updates to the UI (ideally bindings should pick this up), such
        /// as default settings to other Temperature variable objects, based off the currently selected temperature standard service.
        /// </summary>
        protected virtual void UpdateTestFromStandard()
        {
            // Implemented in derived classes
        }

        /// <summary>
        /// This should be called for most setters on our main test class, to indicate when they shouldn't
        /// regenerate the guid (and thus trigger a sendstartup command to the instrument). While regenerating
        /// the procedure id, the downsides are: (i) we should keep the rest of the procedure to use the same 
        /// instrument state and (ii) using inspector or 'unsharing' the queue will cause trouble for new
        /// users. A chunk of the setters can trigger update procedure guids, but we've identified their
        /// values to not effect the actual state of the instrument.
        /// </summary>
        protected void RegenerateProcedureGuidIfAllowed(string namePropertyTriggering = "Unknown")
        {
            // A new ProcedureId is generated only when the test is editable, is not being loaded
            // from disk and the caller has not suppressed regeneration. Each setter saves
            // _updateProcedureGuid, clears it around its inner calls and restores it afterwards,
            // so one user change yields at most one new GUID.
            if (!ReadOnly && !IsBeingReadFromDisk && _updateProcedureGuid)
            {
                ProcedureId = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Runs the given action without regenerating the procedure guid.
        /// </summary>
        /// <param name="action">The action.</param>
        public void SuppressProcedureGuidRegenerationWhile(Action action)
        {
            if (action == null)
            {
                return;
            }

            // The previous flag is restored in finally, so an exception thrown by the action
            // cannot leave regeneration switched off.
            var updateProcedureGuid = _updateProcedureGuid;
            _updateProcedureGuid = false;
            try
            {
                action();
            }
            finally
            {
                _updateProcedureGuid = updateProcedureGuid;
            }
        }

        /// <summary>
        /// call the defined segment sources and get latest values that are allowed to change based on current
        /// instrument, these new values then override what the segment provided us initially.
        /// </summary>
        protected void RefreshSegments()
        {
            try
            {
                if (ReadOnly || Procedure == null || Procedure.Segments == null || TestService.SegmentSource == null || isDisposing) return;
                // fix all the segments that say they can be set but that are not really there.
                if (!InstrumentService.IsConnected)
                {
                    foreach (var segment in Procedure.Segments.Where(x => x.IsAvailableToUser == false))
                    {
                        segment.IsAvailableToUser = true;
                    }
                }
                else
                {
                    foreach (var segment in Procedure.Segments)
                    {
                        segment.IsAvailableToUser = TestService.SegmentSource.Any(x => x.Type == segment.Type);
                    }
                }

                // add necessary signals
                var signals = new List<KeyValuePair<int, string>>(Procedure.Signals);
                //for now we will not remove signals.
                var modTemp = Procedure.Segments.Any(x => x is ModulateTemperatureSegment);
                if (modTemp)
                {
                    foreach (var sig in _instrumentService.Cortex.GetModulatedBasicSignals())
                    {
                        var val = new KeyValuePair<int, string>(sig, _instrumentService.SignalIdToName(sig));
                        if (!Procedure.Signals.Contains(val))
                        {
                            signals.Add(val);
                        }
                    }
                }
                if (signals.Count != Procedure.Signals.Count())
                {
                    Procedure.Signals = signals.ToArray();
                }

                foreach (var segment in Procedure.Segments)
                {
                    var segBase = TestService.SegmentSource.FirstOrDefault(x => x.Type == segment.Type);

                    if (segBase != null)
                    {
                        var st1 = segment as SegmentType1;
                        if (st1 != null)
                        {
                            st1.MinValue = ((SegmentType1)segBase).MinValue;
                            st1.MaxValue = ((SegmentType1)segBase).MaxValue;
                        }
                        var st2 = segment as SegmentType2;
                        if (st2 != null)
                        {
                            st2.MinValue2 = ((SegmentType2)segBase).MinValue2;
                            st2.MaxValue2 = ((SegmentType2)segBase).MaxValue2;
                        }
                        var st3 = segment as SegmentType3;
                        if (st3 != null)
                        {
                            st3.MinValue3 = ((SegmentType3)segBase).MinValue3;
                            st3.MaxValue3 = ((SegmentType3)segBase).MaxValue3;
                        }
                        var st4 = segment as SegmentType4;
                        if (st4 != null)
                        {
                            st4.MinValue4 = ((SegmentType4)segBase).MinValue4;
                            st4.MaxValue4 = ((SegmentType4)segBase).MaxValue4;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (TestService != null)
                    TestService.NotificationService.LogDebugMessage("Exception occured while refreshing test segment list: " + e.InnerException, false, null);
            }
        }

        /// <summary>
        /// Used when the applied calibrations are either changed or the test is being disposed so that we don't leak memory
        /// </summary>
        protected void DisposeAppliedCalibrations()
        {
            if (AppliedCalibrations != null)
            {
                foreach (var calib in AppliedCalibrations)
                {
                    calib.Dispose();
                }
                AppliedCalibrations.Clear();
            }
        }

        /// <summary>
        /// Samples the pan on property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void SamplePanOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (isDisposing) return;

            // Changes to the user string of the pan type do not affect the path or the procedure.
            if (propertyChangedEventArgs.PropertyName != "UserStringPanType")
            {
                RaisePropertyChanged("SamplePan");
                var updateProcedureGuid = _updateProcedureGuid;
                _updateProcedureGuid = false;
                SetResolvedPath();
                _updateProcedureGuid = updateProcedureGuid;
                RegenerateProcedureGuidIfAllowed("SamplePan Property: " + propertyChangedEventArgs.PropertyName);
                ValidateTest();
            }
        }
        /// <summary>
        /// Heats the only segment change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void HeatOnlySegmentChange(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (sender is RampSegment && propertyChangedEventArgs.PropertyName == "Value")
            {
                RecalculateTemplate();
            }
            if (sender is ModulateTemperatureSegment && propertyChangedEventArgs.PropertyName == "Value2")
            {
                RecalculateTemplate();
            }
        }

        /// <summary>
        /// Tests the service on property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected void TestServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (isDisposing) return;

            if (propertyChangedEventArgs.PropertyName == "TemperatureStandardList" || propertyChangedEventArgs.PropertyName == "HeatCpStandardsList")
            {
                if (!ReadOnly)
                {
                    SetStandardList(true);
                }
            }
            if (propertyChangedEventArgs.PropertyName == "StandardCTEList")
            {
                if (!ReadOnly)
                {
                    SetStandardList(true);
                }
            }
            if (propertyChangedEventArgs.PropertyName == "SegmentSource")
            {
                RefreshSegments();
                ValidateTest();
            }
            if (propertyChangedEventArgs.PropertyName == "Tray")
            {
                ValidateTest();
            }
        }

        /// <summary>
        /// Applications the service on property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="propertyChangedEventArgs">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected void ApplicationServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (isDisposing) return;

            if (propertyChangedEventArgs.PropertyName == "DefaultTokens" || propertyChangedEventArgs.PropertyName == "DefaultSavePath")
            {
                if (!_readOnly)
                {
                    if (_useDefaultTokens)
                    {
                        Tokens = ApplicationService.DefaultTokens;
                    }
                    if (_useDefaultFilePath)
                    {
                        FileDirectory = ApplicationService.DefaultSavePath;
                    }
                }

            }


        }

        /// <summary>
        /// Called on recalculate condition.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnRecalculate(object obj)
        {
            if (isDisposing) return;
            RecalculateTemplate();
        }

        /// <summary>
        /// Ensures test is valid if the desired sample pan is changed elsewhere.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void pan_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (isDisposing) return;
            var pan = sender as IThermalPan;

            // sample pan location, sample pan number changes
            if (pan.SensorPosition == MercurySensorLocation.Sample && SamplePan != null && SamplePan.PanNumber == pan.PanNumber)
            {
                ValidateTest();
                ValidateProperty("SamplePanNumber");
            }
        }

        /// <summary>
        /// Instruments the service on property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected virtual void InstrumentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (isDisposing) return;

            // re-evaluate our validation status when the tray presence changes
            if (args.PropertyName == "TrayPresent")
            {
                ValidateTest();
            }
        }

        /// <summary>
        /// Panning units service on property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void UnitsService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (isDisposing) return;
            if (e.PropertyName == "VariablesHandler")
            {
                RaisePropertyChanged(new List<string>() { "Procedure", "SamplePan", "ReferencePan" });

            }
        }

        /// <summary>
        /// Versions the ext changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected void VersionExtChanged(object sender, PropertyChangedEventArgs e)
        {
            if (isDisposing) return;

            if (e.PropertyName == SettingConstants.FileVersioningExtenstionStringSetting &&
                Status != MercuryTestStatus.Running)
            {
                SetResolvedPath();
            }
        }

        /// <summary>
        /// Copies the properties from object o which should contain the members of this type of test object into 'this'
        /// first we do a shallow copy using the normal generic listing of properties, and then we do a deep copy
        /// of all our members.
        /// </summary>
        /// <param name="o">The o.</param>
        public virtual void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            var quickTest = o as Test;
            
            CheckParameter.ForAsFailure(quickTest);

            // members directly copied over, references immediately used
            IsSelected = quickTest.IsSelected;
            _checkBox1 = quickTest.CheckBox1;
            _checkBox2 = quickTest.CheckBox2;
            _checkBox3 = quickTest.CheckBox3;
            _checkBox4 = quickTest.CheckBox4;
            _standardList = quickTest.StandardList;
            // A CTE standard is cloned. Other standards are shared by reference with the source
            // test.
            if (quickTest.Standard != null && quickTest.Standard.StandardType == MercuryStandardType.CTE)
            {
                _standard = (MercuryCTEStandard)quickTest.Standard.Clone();
            }
            else
            {
                _standard = quickTest.Standard;
            }
            _testMode = quickTest._testMode;
            _id = quickTest.Id;
            _status = quickTest.Status;
            _sampleName = quickTest.SampleName;
            _procedureName = quickTest.ProcedureName;
            // The source pan is cloned rather than shared, and the old pan is unhooked and
            // disposed first.
            _samplePan.PropertyChanged -= SamplePanOnPropertyChanged;
            _samplePan.Dispose();
            _samplePan = null;
            _samplePan = (IThermalPan)quickTest.SamplePan.Clone();
            _samplePan.PropertyChanged += SamplePanOnPropertyChanged;

            _samplePanNumber = quickTest.SamplePanNumber;
            _absoluteFilePath = quickTest.AbsoluteFilePath;
            _fileDirectory = quickTest.FileDirectory;
            _tokens = quickTest.Tokens;
            _project = quickTest.Project;

            // If the autofill setting is turned on don't let deserialization overwrite the operator field
            if (!IsAutoFillActive())
            {
                _operator = quickTest.Operator;
            }
            _comments = quickTest.Comments;
            _loadWindowUseStandby = quickTest.LoadWindowUseStandby;
            _endOfTestuseStandby = quickTest.EndOfTestuseStandby;
            _dispatcher = quickTest._dispatcher;
            _autoCalibrationGuid = quickTest.AutoCalibrationGuid;
            _verificationCriteriaTemperature = quickTest.VerificationCriteriaTemperature;
            _verificationCriteriaEnthalpy = quickTest.VerificationCriteriaEnthalpy;
            _updateTemplate = quickTest.UpdateTemplate;
            _useRunBasedCalibrations = quickTest.UseRunBasedCalibrations;
            // The calibrations are deep-cloned, so disposing the source does not affect this test.
            DisposeAppliedCalibrations();
            _appliedCalibrations = new List<ICalibrationSummaryBase>();
            foreach (var calibrationSummary in quickTest.AppliedCalibrations)
            {
                _appliedCalibrations.Add((ICalibrationSummaryBase)calibrationSummary.Clone());
            }

            _resetRunNumberAtEnd = quickTest.ResetRunNumberAtEnd;
            _isEditing = quickTest.IsEditing;
            _isValid = quickTest.IsValid;
            _isValidInfo = quickTest.IsValidInfo;

            _readOnly = quickTest.ReadOnly;
            (Templates as IDisposable)?.Dispose();
            Templates = new GuardianAnalysisAndReportingSelections(ApplicationService.Guardian);
            Templates.ApplyAnalysisTemplate = quickTest.Templates.ApplyAnalysisTemplate;
            Templates.AnalysisTemplatePath = quickTest.Templates.AnalysisTemplatePath;
            Templates.ApplyReportTemplate = quickTest.Templates.ApplyReportTemplate;
            Templates.ReportTemplatePath = quickTest.Templates.ReportTemplatePath;
            Templates.SendResultsToControlChart = quickTest.Templates.SendResultsToControlChart;
            Templates.ControlChartPath = quickTest.Templates.ControlChartPath;
        }

        /// <summary>
        /// Cleans-up any C# hooks we added to global objects to support this test.
        /// </summary>
        public virtual void Dispose()
        {
            // isDisposing is set first, so event handlers fired during teardown return early.
            isDisposing = true;
            _updateProcedureGuid = false;
            RecalculateTemplateParams = null;

            if (InstrumentService != null) InstrumentService.PropertyChanged -= InstrumentServiceOnPropertyChanged;

            if (UnitsService != null)
            {
                UnitsService.PropertyChanged -= UnitsService_PropertyChanged;
                UnitsService = null;
            }

            if (_testService != null)
            {
                _testService.PropertyChanged -= TestServiceOnPropertyChanged;
                foreach (IThermalPan pan in TestService.Tray)
                {
                    pan.PropertyChanged -= pan_PropertyChanged;
                }
                _testService = null;
            }
            if (ApplicationService != null)
            {
                ApplicationService.PropertyChanged -= ApplicationServiceOnPropertyChanged;
                if (ApplicationService.Guardian != null)
                {
                    ApplicationService.Guardian.GlobalStringSettings.PropertyChanged -= VersionExtChanged;
                }
                ApplicationService = null;
            }

            _instrumentService = null;
            _testService = null;
            if (_procedure != null)
            {
                _procedure.PropertyChanged -= _procedure_PropertyChanged;
                _procedure.Dispose();
                _procedure = null;
            }

            // SamplePan is set to null through its setter, which unhooks and disposes the pan.
            SamplePan = null;
            DisposeAppliedCalibrations();
            ((GuardianAnalysisAndReportingSelections)Templates).Dispose();
        }
        #endregion

        #region ITestProperties members
        public virtual void setTestProperty(string propertyKey, Object o)
        {
            throw new NotSupportedException();
        }

        public virtual object getTestProperty(string propertyKey)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
