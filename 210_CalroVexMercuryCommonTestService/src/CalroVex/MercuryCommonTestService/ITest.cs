/*
 * Describes a test as the test service handles it: the sample, pan, standard, calibration and
 * template settings around a procedure, plus its status in the queue. A test converts both ways
 * with the instrument's procedure through FromInstrument, ToInstrument and
 * CreateInstrumentProcedureFromUiProcedure. It is saved with Write and FastWriteData and read back
 * with Read and FastReadData. Edits follow BeginEdit, then ApplyEdit or CancelEdit. Change
 * notification, cloning and disposal come from the inherited interfaces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A test: a procedure with its sample, pan and calibration settings, designed, queued, run
    /// or loaded from a file.
    /// </summary>
    public interface ITest : INotifyPropertyChanged, ICloneable, IDisposable
    {
        string AbsoluteFilePath { get; set; }
        List<ICalibrationSummaryBase> AppliedCalibrations { get; set; }
        void ApplyEdit();
        Guid AutoCalibrationGuid { get; set; }
        /// <summary>
        /// An edit started here ends with ApplyEdit or CancelEdit; the flag, false by default,
        /// chooses whether unique tags are preserved.
        /// </summary>
        void BeginEdit(bool preserveUniqueTags = false);
        void CancelEdit();
        bool CheckBox1 { get; set; }
        bool CheckBox2 { get; set; }
        bool CheckBox3 { get; set; }
        bool CheckBox4 { get; set; }
        object ClonePreserveGuid();
        string Comments { set; get; }
        bool EndOfTestuseStandby { get; set; }
        /// <summary>
        /// FastReadData takes a plain BinaryReader, while FastWriteData writes under an entity id
        /// that the caller supplies.
        /// </summary>
        bool FastReadData(BinaryReader reader);
        bool FastWriteData(IWriter writer, EntityId entityId, object context);
        string FileDirectory { get; set; }
        void FromInstrument(IMercuryProcedure instrumentProcedure, IMercuryInstrument instrument = null);
        void FromLoadProcedure(ITest test);
        MercuryTestStatus GetPreviousStatus();
        uint Id { get; set; }
        IMercuryInstrument InstrumentService { get; set; }
        bool IsBeingReadFromDisk { get; set; }
        bool IsCurrent { get; set; }
        bool IsEditing { get; set; }
        bool IsRunning { get; }
        bool IsSelected { get; set; }
        bool IsValid { get; set; }
        string IsValidInfo { get; }
        bool LoadWindowUseStandby { get; set; }
        string Operator { get; set; }
        IProcedure Procedure { get; set; }
        Guid ProcedureId { get; set; }
        string ProcedureName { get; set; }
        string Project { get; set; }
        void ReAdjustProcedureLimits();
        /// <summary>
        /// Read also takes a fast serialization log and a context object, in the same form as the
        /// results file Read.
        /// </summary>
        bool Read(BinaryReader reader, IFastSerializationLog log, object o);
        bool ReadOnly { get; }
        ICommand RecalculateTemplateParams { get; set; }
        bool ResetRunNumberAtEnd { get; set; }
        Guid RestExperimentId { get; }
        string SampleName { get; set; }
        IThermalPan SamplePan { get; }
        int SamplePanNumber { get; set; }
        ICalSet SelectedCalSet { get; set; }
        MercuryPanType SelectedPanType { get; set; }
        void SerializeTo(ITest test);
        MercuryStandard Standard { get; set; }
        void StandardField(MercuryStandard standard);
        List<MercuryStandard> StandardList { set; get; }
        MercuryTestStatus Status { get; set; }
        IAnalysisAndReportingSelectionsLocal Templates { get; }
        MercuryTestMode TestMode { get; set; }
        ITestService TestService { get; set; }
        MercuryProcedureType TestType { get; set; }
        /// <summary>
        /// StandardField and TestTypeField take the same types as the Standard and TestType
        /// properties.
        /// </summary>
        void TestTypeField(MercuryProcedureType testType);
        string TestTypeName { get; }
        float UpperLimit { get; }
        float LowerLimit { get; }
        void RefreshValidationFlags();
        /// <summary>
        /// Builds a file path from the tokens string; unique is true unless the caller passes
        /// false.
        /// </summary>
        string GetFilePathFromTokens(string tokens, bool unique = true);
        /// <summary>
        /// The flag decides whether the instrument's values may override the values the UI
        /// procedure provides. ToInstrument takes the same flag for this test's own procedure.
        /// </summary>
        IMercuryProcedure CreateInstrumentProcedureFromUiProcedure(IMercuryInstrument instrument, IProcedure fromUiProcedure, bool allowInstrumentValuesToOverrideProvidedValues);
        /// <summary>
        /// Works in the opposite direction: the setup section of an instrument procedure request is
        /// loaded into the given UI procedure.
        /// </summary>
        void LoadInstrumentProcedureSetupSectionIntoTest(IMercuryProcedure fromProcedureRequest, IProcedure toUiProcedure, IMercuryInstrument instrument);
        IMercuryProcedure ToInstrument(bool allowInstrumentValuesToOverrideProvidedValues);
        string Tokens { get; set; }
        bool UpdateTemplate { get; set; }
        void UpdateTestToCurrentParameters();
        bool UseRunBasedCalibrations { get; set; }
        void ValidateConfiguration();
        void ValidateTest();
        float VerificationCriteriaEnthalpy { get; set; }
        float VerificationCriteriaTemperature { get; set; }
        /// <summary>
        /// The entity id and the keyword are both optional and null by default.
        /// </summary>
        EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null);
    }
}
