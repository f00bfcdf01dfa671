/*
 * Declares a results zone, a named unit that holds a ResultsMatrix along with its procedure type,
 * ramp type and step index, and belongs to an IResultsFile. IResultsZone adds nothing of its own:
 * it joins IResultsZoneMain (matrix, backup, text export, ownership, transactions) and
 * IResultsZoneEx (attachments, comments, instrument events, summary scalars, text-source export
 * and calculator creation). Next to the live matrix a zone keeps a BackupMatrix, and the backup,
 * restore and removal methods work against it, with CanRestorePoints reporting whether a restore
 * is possible. Zones can also be merged with another zone and written out as separated text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IResultsZone : IResultsZoneMain, IResultsZoneEx
    {
    }

    /// <summary>
    /// NewInstrumentEventsMatrix is 0 and NameChanged 1 by position, so a default-initialised value
    /// reads as NewInstrumentEventsMatrix.
    /// </summary>
    public enum ResultsZoneEventType
    {
        NewInstrumentEventsMatrix                                           = 0
        ,NameChanged,
        // Members the main program's callers use.
        IsReferenceZoneChanged = 1001,
    }

    public interface IResultsZoneMain : ICloneable, IDeepCopyableFrom, IHasScalars, ITransactionable,
        IDisposable, IWritable, ILegacyFormatReadable
    {
        Guid                    Id                                          { get; set; }
        /// <summary>
        /// Matrix returns the concrete ResultsMatrix and MatrixView the IResultsMatrix interface;
        /// both are get-only, so a zone's matrix cannot be replaced through this interface.
        /// </summary>
        ResultsMatrix           Matrix                                      { get; }
        IResultsMatrix          MatrixView                                  { get; }
        IResultsFile            File                                        { get; }
        string                  Name                                        { get; set; }
        ProcedureType           ProcedureType                               { get; set; }
        int                     RampType                                    { get; set; }
        int                     StepIndex                                   { get; set; }

        double                  GetCalculatedScalarValue                    ( Guid scalarId                             );
        TransactedEventsManager Events                                      { get; }
        ResultsMatrix           BackupMatrix                                { get; }
        void                    Merge                                       ( IResultsZone otherZone                    );
        /// <summary>
        /// Covers pointCount points starting at startPointNumber; forceClear defaults to false.
        /// </summary>
        void                    BackupPoints                                ( int startPointNumber, int pointCount, bool forceClear = false );
        void                    BackupPoint                                 ( int pointNumber                           );
        void                    UnsafeBackupAfterAllExperimentDataAdded     ( );
        /// <summary>
        /// GetText returns a string, while WriteText takes the same parameters plus a StreamWriter,
        /// so a caller can choose between building one string and writing to a stream.
        /// </summary>
        string                  GetText                                     ( IVariablePreferences preferences, List<IVariableDisplay> variables, char separator, bool includeHidden, bool fullPrecision    );
        void                    WriteText                                   ( IVariablePreferences preferences, List<IVariableDisplay> variables, char separator, bool includeHidden, bool fullPrecision, StreamWriter writer );
        void                    RestorePoints                               ( );
        /// <summary>
        /// SetOwningFile and ReinstateOwningFile are the only zone members here that accept a file,
        /// since File itself is get-only.
        /// </summary>
        void                    SetOwningFile                               ( IResultsFile resultsFile                  );
        /// <summary>
        /// Settable, unlike the File and Matrix references.
        /// </summary>
        ITransactionManager    TransactionManager                          { get; set; }
        void                    ReinstateOwningFile                         ( IResultsFile resultsFile );
        void                    RemoveBackup();
        void                    PerformBackupIfNecessary();
        void                    RefreshBackupWithNewVariables();

        bool                    CanRestorePoints                            { get; }
    }

    /// <summary>
    /// Extension side of a zone: besides inheriting IResultsMatrixCalculatorFactory it exposes
    /// CalculatorFactory, so callers can take either the zone or the returned factory as the thing
    /// that creates calculators.
    /// </summary>
    public interface IResultsZoneEx : IAttachableTo, ICommentable, IHasInstrumentEvents, IResultsMatrixCalculatorFactory, ISummaryScalars, ILimsExportTextSource
    {
        Guid                    ProcedureStepId                             { get; set; }
        bool                    ForAnalysis                                 { get; set; }
        bool                    UseGenericCalculator                        { get; set; }
        IResultsMatrixCalculatorFactory     CalculatorFactory               { get; }
        bool                    CanDelete                                   { get; set; }
    }
}
