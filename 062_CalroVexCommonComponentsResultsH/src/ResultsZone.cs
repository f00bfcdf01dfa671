/*
 * Holds one step's results: a main ResultsMatrix of points by variables, a pool of scalars (name,
 * procedure type, ramp type, step index, procedure step id), comments, attachments, an optional
 * instrument-events matrix and an optional backup matrix. The backup matrix starts with one
 * placeholder row, so backup row k holds main point k-1; BackupPoint(s) append to it and
 * RestorePoints copies rows 1..N back into the main matrix. Most members lock on _key, which the
 * TransactionManager setter replaces with the manager's own Key, and the manager's start/end
 * notifications are forwarded to Events. Write and Read serialize the fields in a fixed order,
 * with reading gated by the stored version byte. GetText, WriteText and BuildLimsExportText render
 * the matrix as delimited text.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using VariableType = CalroVex.CommonComponents.Variables.VariableType;
using EntityId = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;
using TaPreferences = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetAndFormatPreferences;
using ValueStoredFlags = CalroVex.CommonComponents.ResultsHandler.ResultsValueStoredFlags;
using ValueFlags = CalroVex.CommonComponents.ResultsHandler.ResultsValueFlags;
using PointFlags = CalroVex.CommonComponents.ResultsHandler.ResultsPointFlags;
using Properties = CalroVex.Common.ResultsHandler.Properties;

#endregion /*Using Directives*/

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Acts as its own calculator factory when UseGenericCalculator is set, otherwise hands that
    /// role to the owning file through CalculatorFactory.
    /// </summary>
    public class ResultsZone : IResultsZone, IResultsZoneMain, ICloneable, IDeepCopyableFrom, IHasScalars, ITransactionable, IDisposable,
        IWritable, ILegacyFormatReadable, IResultsZoneEx, IAttachableTo, ICommentable, IHasInstrumentEvents,
        IResultsMatrixCalculatorFactory, ISummaryScalars, ILimsExportTextSource, IResultsPlottingDataHandler
    {
        #region Fields
        /// <summary>
        /// Stays null until SetOwningFile or ReinstateOwningFile is called; CalculatorFactory and
        /// PlottingDataSource read it, and copying a zone does not carry it over.
        /// </summary>
        private IResultsFile _resultsFile;
        /// <summary>
        /// Only FastReadContent assigns this, and FastWriteContent writes it back out; nothing else
        /// in the class sets it.
        /// </summary>
        private Guid _resultsFileId;
        /// <summary>
        /// Created once in the constructor and never replaced, so matrix references handed out by
        /// Matrix and MatrixView stay valid for the zone's lifetime.
        /// </summary>
        private readonly ResultsMatrix _matrix;
        /// <summary>
        /// Null until the first backup. When it exists, row 0 is the placeholder added by
        /// CreateBackupMatrix and rows 1..N mirror main points 0..N-1.
        /// </summary>
        private ResultsMatrix _backupMatrix;
        /// <summary>
        /// Optional; whenever it is assigned it is given the zone's transaction manager, and the
        /// previous matrix loses it.
        /// </summary>
        private ResultsMatrix _instrumentEvents;
        private readonly TransactedEventsManager _events;
        private ITransactionManager _transactionManager;
        /// <summary>
        /// Copied by CopyFrom and serialized, but has no public accessor in this class.
        /// </summary>
        private bool _forAnalysis;
        private bool _invisible;
        private bool _useGenericCalculator;
        private bool _canDelete;
        /// <summary>
        /// Each new zone gets a fresh random id; CopyFrom and Clone do not copy it, but
        /// FastReadContent overwrites it from the stream.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private readonly CommentList _comments = new CommentList();
        /// <summary>
        /// The scalar pool is built with the ResultsZoneScalars bucket id; Name, ProcedureType,
        /// RampType, StepIndex and ProcedureStepId all live here rather than in fields.
        /// </summary>
        private readonly ResultsScalars _scalars = new ResultsScalars(ScalarBucketIdsResults.ResultsZoneScalars);
        private readonly AttachmentList _attachments = new AttachmentList();
        /// <summary>
        /// This object is only the lock before the constructor assigns TransactionManager; from
        /// then on _key holds the manager's Key, so the zone locks on the object the manager
        /// exposes.
        /// </summary>
        private object _key = new object();
        #endregion /*Fields*/

        #region Behaviour
        public TransactedEventsManager Events
        {
            get
            {
                return _events;
            }
        }

        /// <summary>
        /// Serialized as the ZoneId field and restored by FastReadContent.
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }

            set
            {
                lock (_key)
                {
                    _id = value;
                }
            }
        }

        public ResultsMatrix Matrix
        {
            get
            {
                return _matrix;
            }
        }

        public IResultsMatrix MatrixView
        {
            get => Matrix;
        }

        public IResultsFile File
        {
            get
            {
                return _resultsFile;
            }
        }

        /// <summary>
        /// Reads and writes the ScalarIds.Name scalar instead of a field, so the name travels with
        /// the scalar pool when it is copied or serialized.
        /// </summary>
        public string Name
        {
            get
            {
                lock (_key)
                {
                    return (string)_scalars[ScalarIds.Name].GetString();
                }
            }

            set
            {
                lock (_key)
                {
                    _scalars[ScalarIds.Name].SetValue(value);
                }

                // The change event is raised after the lock is released, with the new value as its
                // argument.
                Events.Changed(new ResultsZoneNameChangedEventArgs(value));
            }
        }

        /// <summary>
        /// Kept in the scalar pool as a long and cast back to the enum on read.
        /// </summary>
        public ProcedureType ProcedureType
        {
            get
            {
                lock (_key)
                {
                    return (ProcedureType)_scalars[ScalarIds.ProcedureType].GetLong();
                }
            }

            set
            {
                lock (_key)
                {
                    _scalars[ScalarIds.ProcedureType].SetValue((long)value);
                }
            }
        }

        public int RampType
        {
            get
            {
                lock (_key)
                {
                    return _scalars[ScalarIds.RampType].GetInt();
                }
            }
            set
            {
                lock (_key)
                {
                    _scalars[ScalarIds.RampType].SetValue(value);
                }
            }
        }

        /// <summary>
        /// The ordinal index for this zone within the owning results file
        /// </summary>
        public int StepIndex
        {
            get
            {
                lock (_key)
                {
                    // Returns -1 when the step-index scalar is not present in the pool.
                    return
                        _scalars.ContainsScalar(ScalarIds.ResultZoneStepIndex)
                            ? _scalars[ScalarIds.ResultZoneStepIndex].GetInt()
                            : -1;
                }
            }
            set
            {
                lock (_key)
                {
                    // The step-index scalar is not part of the default pool, so the first set adds
                    // it to the main bucket before storing the value.
                    if (!_scalars.ContainsScalar(ScalarIds.ResultZoneStepIndex))
                        _scalars.MainBucket.Add(ScalarIds.ResultZoneStepIndex);
                    _scalars[ScalarIds.ResultZoneStepIndex].SetValue(value);
                }
            }
        }

        public Guid ProcedureStepId
        {
            get
            {
                lock (_key)
                {
                    return _scalars[ScalarIds.ProcedureStepId].GetGuid();
                }
            }
            set
            {
                lock (_key)
                {
                    _scalars[ScalarIds.ProcedureStepId].SetValue(value);
                }
            }
        }

        /// <summary>
        ///   Gets or sets a bool indicating whether this zone is a point for analysis zone or not.
        ///   A point for analysis zone is a zone inside of a result file that is
        ///   copied into a result file for analysis, only to be removed when the file is closed.
        ///   Defaults to false.
        /// </summary>
        public bool ForAnalysis
        {
            get
            {
                lock (_key)
                {
                    return _forAnalysis;
                }
            }

            set
            {
                lock (_key)
                {
                    _forAnalysis = value;
                }
            }
        }

        public bool UseGenericCalculator
        {
            get
            {
                lock (_key)
                {
                    return _useGenericCalculator;
                }
            }

            set
            {
                lock (_key)
                {
                    // Only an actual flip re-registers the zone with the matrix; assigning the
                    // current value leaves the matrix untouched.
                    bool changed = (value != _useGenericCalculator);
                    _useGenericCalculator = value;
                    if (changed)
                    {
                        _matrix.SetOwningZone(this);
                    }
                }
            }
        }

        /// <summary>
        /// Returns this zone, which supplies CreateCalculator below, when the generic calculator is
        /// selected; otherwise returns the owning file, which is null until SetOwningFile has been
        /// called.
        /// </summary>
        public virtual IResultsMatrixCalculatorFactory CalculatorFactory
        {
            get
            {
                if (_useGenericCalculator)
                {
                    return this;
                }
                return File;
            }
        }

        public ResultsMatrix BackupMatrix
        {
            get
            {
                return _backupMatrix;
            }
        }

        /// <summary>
        /// Unlocked; false for new zones and for streams older than version 6, and CopyFrom does
        /// not copy it.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                return _canDelete;
            }

            set
            {
                _canDelete = value;
            }
        }
        #endregion /*Behaviour*/

        #region Implementation: IResultsMatrixCalculatorFactory

        /// <summary>
        /// Builds a plain ResultsMatrixCalculator over whichever matrix is passed, not necessarily
        /// this zone's matrix.
        /// </summary>
        public virtual ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            return new ResultsMatrixCalculator(matrix);
        }
        #endregion /*Implementation: IResultsMatrixCalculatorFactory*/

        #region Life Cycle

        /// <summary>
        /// Order matters: _events must exist before TransactionManager is assigned, because that
        /// setter reads _events.TransactionActive, and before Name is set, because the Name setter
        /// raises Events.Changed. Assigning TransactionManager also replaces _key and wires the
        /// matrix and scalars to the manager.
        /// </summary>
        public ResultsZone()
        {
            _scalars.Owner = this;
            _matrix = new ResultsMatrix();
            _matrix.SetOwningZone(this);
            _events = new TransactedEventsManager(this);
            TransactionManager = new TransactionManager();

            // Defaults are applied through the property setters, so the name change is raised as
            // an event during construction.
            Name = CalroVex.Common.ResultsHandler.Properties.Resources.ResultsZoneDefaultName;
            ProcedureType = ProcedureType.Undefined;
            RampType = 0;
            ProcedureStepId = Guid.Empty;
        }

        /// <summary>
        /// Builds a default zone and then copies everything from source, including matrix data and
        /// any backup.
        /// </summary>
        public ResultsZone(IResultsZone source): this()
        {
            CopyFrom(source);
        }

        /// <summary>
        /// With keepMatrix false, the matrix structure is copied without its data and no backup
        /// matrix is kept.
        /// </summary>
        public ResultsZone(IResultsZone source, bool keepMatrix): this()
        {
            if (keepMatrix)
                CopyFrom(source);
            else
                CopyFromNoData(source);
        }
        #endregion /*Life Cycle*/

        #region Implementation: IResultsZoneEx

        /// <summary>
        /// Re-registering with the matrix after storing the file lets the matrix see the new owner.
        /// </summary>
        public void SetOwningFile(IResultsFile resultsFile)
        {
            _resultsFile = resultsFile;
            _matrix.SetOwningZone(this);
        }

        /// <summary>
        /// Calculated variables that have become available are added first, and then the ones no
        /// longer valid are removed, in that order, after the owner is set.
        /// </summary>
        public void ReinstateOwningFile(IResultsFile resultsFile)
        {
            SetOwningFile(resultsFile);
            _matrix.AddAvailableCalculatedVariables();
            _matrix.RemoveInvalidCalculatedVariables();
        }
        #endregion /*Implementation: IResultsZoneEx*/

        #region Backup

        /// <summary>
        /// If backup doesn't already contain data, perform automatic backup of all points in matrix
        /// </summary>
        public void PerformBackupIfNecessary()
        {
            // Backs up every main point without clearing. If the matrix has no points,
            // BackupPoints returns before creating a backup, so a later call tries again.
            if (_backupMatrix == null)
            {
                BackupPoints(0, _matrix.PointCount, false);
            }
        }

        /// <summary>
        /// Afterwards CanRestorePoints is false, and the next backup starts a fresh matrix with its
        /// own placeholder row.
        /// </summary>
        public void RemoveBackup()
        {
            if (_backupMatrix != null)
            {
                _backupMatrix.Dispose();
                _backupMatrix = null;
            }
        }

        /// <summary>
        /// Only the main matrix loses the column; a backup matrix that holds the same variable
        /// keeps it.
        /// </summary>
        internal void RemoveVariable(Guid variableId)
        {
            lock (_key)
            {
                if (_matrix.ContainsVariable(variableId))
                {
                    _matrix.RemoveVariable(variableId);
                }
            }
        }

        /// <summary>
        /// Back up a point, Creating a new Backup Matrix if it doesn't exist and zipping the points onto the end of the backup matrix
        /// </summary>
        public void BackupPoint(int pointNumber)
        {
            lock (_key)
            {
                // A point number at or past the end is ignored silently, and no backup matrix is
                // created in that case.
                if (pointNumber >= _matrix.PointCount)
                {
                    return;
                }

                //Create matrix if it doesn't exist yet
                CreateBackupMatrix(false);
                
                // The new row is appended at the end of the backup. With a freshly created backup
                // holding only the placeholder, the first point backed up lands at row 1.
                int newPointNumber = _backupMatrix.PointCount;
                _backupMatrix.AddPoint();

                // Only variables already in the backup are copied; columns added to the main
                // matrix after the backup was created are picked up by
                // RefreshBackupWithNewVariables.
                List<Guid> variables = _backupMatrix.GetVariables();
                foreach (Guid thisVariableId in variables)
                {
                    _backupMatrix.SetValue(thisVariableId, newPointNumber, _matrix.GetDouble(thisVariableId, pointNumber), FromExperiment.No);
                    _backupMatrix.SetValueFlags(thisVariableId, newPointNumber, _matrix.GetValueFlags(thisVariableId, pointNumber));
                }

                _backupMatrix.SetPointFlags(newPointNumber, _matrix.GetPointFlags(pointNumber));

                // Attachment backups are kept by the main matrix itself, per point, not in
                // _backupMatrix.
                _matrix.BackupPointAttachments(pointNumber);
            }
        }

        public void BackupPoints(int startPointNumber, int pointCount, bool forceClear = false)
        {
            lock (_key)
            {
                // Clamps the range to the end of the matrix. Example: with 10 points, start 8 and
                // count 5, the count becomes 2, so points 8 and 9 are copied.
                if (startPointNumber + pointCount > _matrix.PointCount)
                {
                    pointCount = _matrix.PointCount - startPointNumber;
                }

                // A start at or past the end makes the clamped count zero or negative, and nothing
                // is backed up.
                if (pointCount <= 0)
                {
                    return;
                }

                //Create matrix if it doesn't exist yet
                CreateBackupMatrix(forceClear);

                // The block is appended after whatever rows the backup already holds, so repeated
                // calls accumulate points in call order.
                int newStartPointNumber = _backupMatrix.PointCount;
                _backupMatrix.AddPoint(pointCount);

                List<Guid> variables = _backupMatrix.GetVariables();
                foreach (Guid thisVariableId in variables)
                {
                    // Column indexes are looked up separately in each matrix because the same
                    // variable can sit at a different position in the main and backup matrices.
                    var doubleValues = _matrix.GetDoubles(_matrix.GetVariableIndex(thisVariableId), startPointNumber, pointCount, true);
                    var valueFlags = _matrix.GetValueFlags(_matrix.GetVariableIndex(thisVariableId), startPointNumber, pointCount);
                    _backupMatrix.SetValues(_backupMatrix.GetVariableIndex(thisVariableId), newStartPointNumber, pointCount, doubleValues, FromExperiment.Yes);
                    _backupMatrix.SetValueFlags(_backupMatrix.GetVariableIndex(thisVariableId), newStartPointNumber, pointCount, valueFlags);
                }

                PointFlags[] pointFlags = _matrix.GetPointFlags(startPointNumber,pointCount);
                _backupMatrix.SetPointFlags(newStartPointNumber, pointCount, pointFlags);

                if (forceClear)
                {
                    // A forced clear also drops earlier attachment backups, so they match the
                    // rebuilt backup matrix.
                    _matrix.ClearPointAttachmentBackups();
                }

                for (int x = 0; x < pointCount; x++)
                {
                    _matrix.BackupPointAttachments(startPointNumber + x);
                }
            }
        }

        /// <summary>
        /// Replaces the backup matrix with the given matrix, which is appropriate only after all experiment data has been added to the matrix.
        /// This avoids a lot of unnecessary work adding points singly or in small groups.
        /// </summary>
        public void UnsafeBackupAfterAllExperimentDataAdded()
        {
            // caller must be sure that no other points will be added, nor must we ourselves, during this function
            var matrix = _matrix;
            // An empty matrix returns without touching an existing backup.
            if (matrix.PointCount <= 0)
            {
                return;
            }

            // Always starts a new backup matrix, discarding any earlier backed-up rows; no lock is
            // taken here.
            CreateBackupMatrix(true);
            var backupMatrix = _backupMatrix;

            var variables = backupMatrix.GetVariables();
            foreach (var variableId in variables)
            {
                var column = matrix[matrix.GetVariableIndex(variableId)];
                var backupColumn = backupMatrix[backupMatrix.GetVariableIndex(variableId)];
                // Each backup column is filled from the whole corresponding main column in one
                // call instead of point by point.
                backupColumn.InitializeAndAddAllValuesFrom(column);
            }
            backupMatrix.AddAllPointFlagsFrom(matrix);
            // Clear any point attachment backups in case of overwrite
            matrix.ClearPointAttachmentBackups();
            // Attachment backups are cleared first so the following call backs up every point,
            // rather than skipping points that already had a backup.
            matrix.BackupPointAttachmentsIfNotDone();
        }

        /// <summary>
        /// Takes the difference between the two matrices and adds any new variables
        /// to the backup matrix.
        /// </summary>
        public void RefreshBackupWithNewVariables()
        {
            // Requires that a backup matrix already exists.
            lock (_key)
            {
                // If there are new points for backup, we will deal with them when backup is performed
                int controlMsgPointCount = _matrix.PointCount;
                // New columns are filled in only when the backup holds exactly the placeholder
                // plus one row per main point. Example: 20 main points and 21 backup rows lets new
                // variables be copied from main points 0..19 into backup rows 1..20; any other
                // count skips the copy.
                if (controlMsgPointCount == _backupMatrix.PointCount - 1)
                {
                    // The variables are added to the backup even when the count check fails; only
                    // when it passes are their values filled in.
                    List<Guid> addedVariablesToBackup = AppendAnyNewVariablesToBackupMatrix();
                    foreach (Guid thisVariableId in addedVariablesToBackup)
                    {
                        var doubleValues = _matrix.GetDoubles(_matrix.GetVariableIndex(thisVariableId), 0, controlMsgPointCount, true);
                        var valueFlags = _matrix.GetValueFlags(_matrix.GetVariableIndex(thisVariableId), 0, controlMsgPointCount);
                        _backupMatrix.SetValues(_backupMatrix.GetVariableIndex(thisVariableId), 1, controlMsgPointCount, doubleValues,FromExperiment.Yes);
                        _backupMatrix.SetValueFlags(_backupMatrix.GetVariableIndex(thisVariableId), 1, controlMsgPointCount, valueFlags);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the non-short-circuit |, so both operands are evaluated, which has no side effect
        /// here. A new backup gets the eligible variables first and then the single placeholder
        /// row.
        /// </summary>
        private void CreateBackupMatrix(bool forceClear)
        {
            if (_backupMatrix == null | forceClear)
            {
                _backupMatrix = new ResultsMatrix();
                AppendAnyNewVariablesToBackupMatrix();
                _backupMatrix.AddPoint();
            }
        }

        /// <summary>
        /// Returns only the ids added by this call, so RefreshBackupWithNewVariables knows which
        /// columns still need values.
        /// </summary>
        private List<Guid> AppendAnyNewVariablesToBackupMatrix()
        {
            List<Guid> addedVariablesToBackup = new List<Guid>();

            // we only use non-derivative numeric Variables in the backup matrix
            var variablesToCheck = _matrix.GetVariables((ResultsVariableCriteria.IsData | ResultsVariableCriteria.IsCalculated | ResultsVariableCriteria.IsStored | ResultsVariableCriteria.IsAttribute | ResultsVariableCriteria.IsNumeric), true);
            foreach (var variableId in variablesToCheck)
            {
                if (!_backupMatrix.ContainsVariable(variableId))
                {
                    // Variables the VariablesManager cannot find are skipped.
                    var variable = VariablesManager.Instance.FindVariable(variableId);
                    if (variable != null)
                    {
                        // Only non-derivative, numeric columns whose variable type is not
                        // TimeSeconds are backed up.
                        if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(variableId) &&
                            _matrix.IsColumnNumeric(variableId) && variable.Type != VariableType.TimeSeconds)
                        {
                            // Backup columns are always added as not calculated, so they hold raw
                            // copied values.
                            _backupMatrix.AddVariable(variableId, _matrix.GetColumnStorageType(variableId),
                                ResultsColumn.IsCalculated.No);
                            addedVariablesToBackup.Add(variableId);
                        }
                    }
                }
            }
            return addedVariablesToBackup;
        }

        public void RestorePoints()
        {
            // Everything runs inside a transaction on the main matrix; with no backup, only the
            // transaction is opened and closed.
            using (var tran = Transaction.On(_matrix))
            {
                if (_backupMatrix != null)
                {
                    //Clear our the key Thermal scalars that lie within the subset of values stored in the backup files.
                    if (ScalarPool.ContainsScalar(ScalarIds.ThermalSampleSize))
                    {
                        // The thermal sample and reference sizes are reset to NaN when present,
                        // because restoring the backed-up values invalidates them.
                        ScalarPool[ScalarIds.ThermalSampleSize].SetValue(Double.NaN);
                    }
                    if (ScalarPool.ContainsScalar(ScalarIds.ThermalReferenceSize))
                    {
                        ScalarPool[ScalarIds.ThermalReferenceSize].SetValue(Double.NaN);
                    }

                    var bVariables = _backupMatrix.GetVariables();
                    _matrix.RemoveAllPoints();
                    // All points are removed first, and then the variables held in the backup are
                    // reset to calculated.
                    _matrix.ResetToCalculated(bVariables);

                    // Excluding the placeholder row gives the number of real backed-up points.
                    // Example: 11 backup rows restore 10 points, from backup rows 1..10 into main
                    // rows 0..9.
                    var startPoint = _backupMatrix.PointCount - 1;
                    _matrix.Capacity = startPoint;
                    _matrix.AddPoint(startPoint);
                    foreach (var variableId in bVariables)
                    {
                        // Backed-up variables no longer in the main matrix are skipped.
                        if (_matrix.ContainsVariable(variableId))
                        {
                            var doubleValues = _backupMatrix.GetDoubles(variableId, 1, startPoint, true);
                            var valueFlags = _backupMatrix.GetValueFlags(_backupMatrix.GetVariableIndex(variableId), 1, startPoint);
                            _matrix.SetValues(_matrix.GetVariableIndex(variableId), 0, startPoint, doubleValues, FromExperiment.Yes);
                            _matrix.SetValueFlags(_matrix.GetVariableIndex(variableId), 0, startPoint, valueFlags);
                        }
                    }

                    // Put back the point attachments and use them to set the point flags
                    // Other point flags are also handled here, in the same fashion
                    var indicesForPointsWithReinstatedAttachments = _matrix.RestorePointAttachments();
                    PointFlags[] pointFlags = _backupMatrix.GetPointFlags(1, startPoint);
                    foreach (int x in indicesForPointsWithReinstatedAttachments)
                    {
                        // Each flag is copied out, changed and written back, so the change lands
                        // in the array itself.
                        PointFlags tempFlag = pointFlags[x];
                        tempFlag.HasAttachments = true;
                        pointFlags[x] = tempFlag;
                    }

                    _matrix.SetPointFlags(0, startPoint, pointFlags);

                    // Clear the Point and Value modified flags
                    _matrix.ClearAllModifiedFlags(true);

                    // Listeners receive a reload event rather than per-point change events.
                    _matrix.Events.Changed(new ReloadedEventArgs());
                }
            }
        }

        public bool CanRestorePoints
        {
            // True whenever any backup matrix exists, even one holding only the placeholder row.
            get { return _backupMatrix != null; }
        }

        #endregion /*Backup*/

        public double GetCalculatedScalarValue(Guid scalarId)
        {
            lock (_key)
            {
                // Returns NaN when the matrix has no calculator.
                return _matrix.CalculatorPresent ? _matrix.Calculator.GetCalculatedScalarValue(scalarId) : double.NaN;
            }
        }

        /// <summary>
        /// Merges the results in the passed in result zone into this one,
        /// preserving the time and experiment time values in each. Note that
        /// it would not necessarily make sense to merge two zones that were
        /// not from the same overall experiment or step
        /// </summary>
        /// <param name="otherZone">The other zone to merge to this one</param>
        public void Merge(IResultsZone otherZone)
        {
            // otherZone must also implement IResultsZoneMain; the cast throws otherwise.
            var matrixToAdd = ((IResultsZoneMain)otherZone).Matrix;
            var pointCounts = ((IResultsZoneMain)otherZone).Matrix.PointCount;

            // have to pay attention to time
            List<Guid> variableToAdd = Matrix.GetVariables();

            // if it's not numeric we can't add it anyway and if we don't, we could
            // end up blowing out the number of Guids because because Matrix.GetVariables
            // will add stuff as attributes like we want to, but will ALSO add the variable
            // derivations, which is what this removes...
            for (int iCols = variableToAdd.Count - 1; iCols >= 0; iCols--)
            {
                if (!Matrix.IsColumnNumeric(variableToAdd[iCols]))
                {
                    variableToAdd.RemoveAt(iCols);
                }
            }

            int position;
            // Each time variable present in both zones is switched to stored, non-calculated data,
            // so the copied time values are kept as data instead of being recomputed from this
            // zone's points.
            if (Matrix.ContainsVariable(VariableConstants.ZoneTimeSeconds, out position) &&
                matrixToAdd.ContainsVariable(VariableConstants.ZoneTimeSeconds))
            {
                Matrix[position].Calculated = false;
                Matrix[position].StoredWithFile = true;
                if (!variableToAdd.Contains(VariableConstants.ZoneTimeSeconds))
                {
                    variableToAdd.Add(VariableConstants.ZoneTimeSeconds);
                }
            }

            if (Matrix.ContainsVariable(VariableConstants.TimeSeconds, out position) &&
                matrixToAdd.ContainsVariable(VariableConstants.TimeSeconds))
            {
                Matrix[position].Calculated = false;
                Matrix[position].StoredWithFile = true;
                if (!variableToAdd.Contains(VariableConstants.TimeSeconds))
                {
                    variableToAdd.Add(VariableConstants.TimeSeconds);
                }
            }

            if (Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds, out position) &&
                matrixToAdd.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
            {
                Matrix[position].Calculated = false;
                Matrix[position].StoredWithFile = true;
                if (!variableToAdd.Contains(VariableConstants.ExperimentTimeSeconds))
                {
                    variableToAdd.Add(VariableConstants.ExperimentTimeSeconds);
                }
            }

            // we suspend calculations during this performance
            int pointToCopyTo = _matrix.PointCount;
            // Calculations stay suspended while the points are copied and are switched back on
            // after the loop.
            _matrix.CalculationsSuspended = true;
            for (int pointToCopyFrom = 0; pointToCopyFrom < pointCounts; pointToCopyFrom++)
            {
                _matrix.AddPoint();
                _matrix.CopyPointFrom(matrixToAdd, pointToCopyFrom, pointToCopyTo, variableToAdd);
                pointToCopyTo++;
            }
            _matrix.CalculationsSuspended = false;
        }

        #region Implementation: IResultsZone

        /// <summary>
        /// Write the ResultsZone information to the text.
        /// Points are converted to display representation using the specified preferences.
        /// Points that exist but have all the ResultsValueStoredFlags flags set, i.e. are hidden, are not written, unless the includeHidden flag is true.
        /// Points that don't exist are never written.
        /// </summary>
        public string GetText(IVariablePreferences preferences, List<IVariableDisplay> variables, char separator, bool includeHidden, bool fullPrecision)
        {
            // Output layout: "[step]", the zone name, a header line of variable names, a line of
            // units, one line per shown point and a trailing blank line, all separated by CRLF.
            StringBuilder sb = new StringBuilder();

            // description
            sb.Append("[step]");
            sb.Append("\r\n");
            sb.Append(Name);
            sb.Append("\r\n");

            // first remove any stray variables, such as must be IVariableDisplays...
            for (int iVar = variables.Count - 1; iVar >= 0; iVar--)
            {
                // This removes nulls and variables not in the matrix from the caller's own list,
                // so the caller sees the filtered list afterwards.
                if (null == variables[iVar] || !Matrix.ContainsVariable(variables[iVar].Id))
                {
                    variables.RemoveAt(iVar);
                }
            }

            int totalVariables = variables.Count;

            // variables
            for (int iVariables = 0; iVariables != totalVariables; ++iVariables)
            {
                IVariableDisplay var = variables[iVariables];
                if (var != null)
                {
                    if (iVariables > 0)
                    {
                        sb.Append(separator);
                    }
                    // Column names and units come from the display variable and preferences, not
                    // from the matrix.
                    sb.Append(var.GetCurrentName(preferences, "{0}", null));
                }
            }
            sb.Append("\r\n");

            // units
            for (int iVariables = 0; iVariables != totalVariables; ++iVariables)
            {
                IVariableDisplay var = variables[iVariables];
                if (var != null)
                {
                    if (iVariables > 0)
                    {
                        sb.Append(separator);
                    }
                    sb.Append(var.GetCurrentUnits(preferences, null));
                }
            }
            sb.Append("\r\n");

            // data
            for (int iPoint = 0; iPoint != _matrix.PointCount; ++iPoint)
            {
                StringBuilder lineContent = new StringBuilder();
                // now per point, store whether there was at least 1 variable that really existed
                bool lineHasRead = false;
                for (int iVariables = 0; iVariables != totalVariables; ++iVariables)
                {
                    IVariableDisplay var = variables[iVariables];
                    if (var != null)
                    {
                        if (iVariables > 0)
                        {
                            lineContent.Append(separator);
                        }

                        // A hidden value leaves an empty cell but still keeps its separator, so
                        // columns stay aligned.
                        if (!_matrix.GetValueFlag(var.Id, iPoint, ValueStoredFlags.Hidden))
                        {
                            lineHasRead = true;
                            // Numeric columns are formatted through the display variable, at full
                            // precision when fullPrecision is set; other columns are written as
                            // their stored strings.
                            lineContent.Append(_matrix.IsColumnNumeric(var.Id)
                                ? (fullPrecision
                                    ? var.FormatFullPrecision(_matrix.GetDouble(var.Id, iPoint), preferences, null)
                                    : var.Format(_matrix.GetDouble(var.Id, iPoint), preferences, null))
                                : _matrix.GetString(var.Id, iPoint));
                        }
                    }
                }

                // A point whose values are all hidden is dropped unless includeHidden is set.
                // Example: with three variables, all hidden at one point, and a comma separator,
                // includeHidden writes the line ",,".
                if (lineHasRead || includeHidden)
                {
                    sb.Append(lineContent);
                    sb.Append("\r\n");
                }
            }
            sb.Append("\r\n");

            return sb.ToString();

        }

        /// <summary>
        /// Produces the same layout as GetText for the same inputs, written straight to writer,
        /// which is neither flushed nor closed here. It also filters the caller's list.
        /// </summary>
        public void WriteText(IVariablePreferences preferences, List<IVariableDisplay> variables, char separator, bool includeHidden, bool fullPrecision, StreamWriter writer)
        {
            // description
            writer.Write("[step]");
            writer.Write("\r\n");
            writer.Write(Name);
            writer.Write("\r\n");

            // first remove any stray variables, such as must be IVariableDisplays...
            for (int iVar = variables.Count - 1; iVar >= 0; iVar--)
            {
                if (null == variables[iVar] || !Matrix.ContainsVariable(variables[iVar].Id))
                {
                    variables.RemoveAt(iVar);
                }
            }

            int totalVariables = variables.Count;

            // variables
            for (int iVariables = 0; iVariables != totalVariables; ++iVariables)
            {
                IVariableDisplay var = variables[iVariables];
                if (var != null)
                {
                    if (iVariables > 0)
                    {
                        writer.Write(separator);
                    }
                    writer.Write(var.GetCurrentName(preferences, "{0}", null));
                }
            }
            writer.Write("\r\n");

            // units
            for (int iVariables = 0; iVariables != totalVariables; ++iVariables)
            {
                IVariableDisplay var = variables[iVariables];
                if (var != null)
                {
                    if (iVariables > 0)
                    {
                        writer.Write(separator);
                    }
                    writer.Write(var.GetCurrentUnits(preferences, null));
                }
            }
            writer.Write("\r\n");

            // data
            for (int iPoint = 0; iPoint != _matrix.PointCount; ++iPoint)
            {
                StringBuilder lineContent = new StringBuilder();
                // now per point, store whether there was at least 1 variable that really existed
                bool lineWasWritten = false; //If this stays false through a point, we won't write the line.
                for (int iVariables = 0; iVariables != totalVariables; ++iVariables)
                {
                    IVariableDisplay var = variables[iVariables];
                    if (var != null)
                    {
                        if (iVariables > 0)
                        {
                            lineContent.Append(separator);
                        }

                        if (!_matrix.GetValueFlag(var.Id, iPoint, ValueStoredFlags.Hidden))
                        {
                            lineWasWritten = true;
                            lineContent.Append(_matrix.IsColumnNumeric(var.Id)
                                ? (fullPrecision
                                    ? var.FormatFullPrecision(_matrix.GetDouble(var.Id, iPoint), preferences, null)
                                    : var.Format(_matrix.GetDouble(var.Id, iPoint), preferences, null))
                                : _matrix.GetString(var.Id, iPoint));
                        }
                    }
                }
                if (lineWasWritten || includeHidden)
                {
                    writer.Write(lineContent);
                    writer.Write("\r\n");
                }
            }
            writer.Write("\r\n");
        }
        #endregion /*Implementation: IResultsZone*/

        #region Implementation: IHasTransactionableEvents

        public ITransactionManager TransactionManager
        {
            get
            {
                lock (_key)
                {
                    return _transactionManager;
                }
            }

            set
            {
                lock (_key)
                {
                    // Rewiring happens only when the manager actually changes; reassigning the
                    // same manager still pushes it to the matrix, scalars and instrument events
                    // below.
                    if (_transactionManager != value ||
                        _transactionManager == null)
                    {
                        if (_transactionManager != null)
                        {
                            // Unsubscribes from the old manager first so it no longer drives this
                            // zone's event transactions.
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

                        // A null value is replaced by a new manager, so _transactionManager is
                        // never null after this setter runs.
                        _transactionManager = value ?? new TransactionManager();
                        // From here on, every lock in this zone uses the manager's Key.
                        _key = _transactionManager.Key;
                        // Brings the event manager's transaction state in line with the new
                        // manager, starting or ending an event transaction as needed.
                        if (_transactionManager.TransactionActive &&
                            !_events.TransactionActive)
                        {
                            _events.StartTransaction();
                        }
                        else if (!_transactionManager.TransactionActive && _events.TransactionActive)
                        {
                            _events.EndTransaction();
                        }

                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }

                    // The matrix, scalars and any instrument-events matrix share the zone's
                    // manager.
                    _matrix.TransactionManager = _transactionManager;
                    _scalars.TransactionManager = _transactionManager;
                    if (_instrumentEvents != null)
                    {
                        _instrumentEvents.TransactionManager = _transactionManager;
                    }
                }
            }
        }

        /// <summary>
        /// Event transactions follow the manager's transactions, so change events raised in between
        /// are handled by TransactedEventsManager.
        /// </summary>
        void OnStartTransaction(object sender, EventArgs args)
        {
            Events.StartTransaction();
        }

        void OnEndTransaction(object sender, EventArgs args)
        {
            Events.EndTransaction();
        }
        #endregion /*Implementation: IHasTransactionableEvents*/

        #region Implementation: ICommentable

        /// <summary>
        /// The comment members index into the list in insertion order; InsertComment shifts later
        /// comments up by one.
        /// </summary>
        public int CommentCount
        {
            get
            {
                lock (_key)
                {
                    return _comments.Count;
                }
            }
        }

        public void AddComment(string text)
        {
            lock (_key)
            {
                _comments.Add(new Comment(text));
            }
        }

        public void InsertComment(int insertAt, string text)
        {
            lock (_key)
            {
                _comments.Insert(insertAt, new Comment(text));
            }
        }

        public void RemoveComment(int index)
        {
            lock (_key)
            {
                _comments.RemoveAt(index);
            }
        }

        public void RemoveAllComments()
        {
            lock (_key)
            {
                _comments.Clear();
            }
        }

        public string GetComment(int index)
        {
            lock (_key)
            {
                return _comments[index].Text;
            }
        }

        public void SetComment(int index, string text)
        {
            lock (_key)
            {
                _comments[index].Text = text;
            }
        }

        public List<string> GetComments()
        {
            lock (_key)
            {
                return _comments.Select(comment => comment.Text).ToList();
            }
        }
        #endregion /*Implementation: ICommentable*/

        #region Implementation: IAttachableTo

        public void AddAttachment(Attachment attachment)
        {
            lock (_key)
            {
                // A null attachment is rejected before the list is touched.
                CheckParameter.ForNull(attachment, null);
                _attachments.Add(attachment);
            }
        }

        public void RemoveAttachment(int index)
        {
            lock (_key)
            {
                _attachments.RemoveAt(index);
            }
        }

        public void RemoveAllAttachments()
        {
            lock (_key)
            {
                _attachments.Clear();
            }
        }

        /// <summary>
        /// Returns the list's GetAttachments result, not the _attachments field itself.
        /// </summary>
        public AttachmentList GetAttachments()
        {
            lock (_key)
            {
                return _attachments.GetAttachments();
            }
        }

        public AttachmentList GetAttachments(AttachmentType type)
        {
            lock (_key)
            {
                return _attachments.GetAttachments(type);
            }
        }
        #endregion /*Implementation: IAttachableTo*/

        #region Implementation: ITransactionable

        /// <summary>
        /// Delegates to the shared manager; the returned int comes from it unchanged.
        /// </summary>
        public int StartTransaction()
        {
            return _transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return _transactionManager.EndTransaction();
        }
        #endregion /*Implementation: ITransactionable*/

        #region Serialization: IWritable

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (_key)
            {
                // Delegates to the generic writer with this class's type id and version, and uses
                // FastWriteContent as the callback for the body.
                return global::CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }
        #endregion /*Serialization: IWritable*/

        #region Fast serialization implementation (IWritable, IReadable)
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (_key)
            {
                FastSerializationReadHelper2 header = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                // PreRead yields the stored version; when it fails, nothing is read and false is
                // returned. PostRead runs only after the body has been read.
                if (header.PreRead(out byte version, out int size))
                {
                    FastReadContent(reader, log, version, o);
                    header.PostRead();
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The field order here must match what FastReadContent reads: ids, comments, scalars,
        /// attachments, main matrix, instrument-events flag and matrix, invisible, for-analysis,
        /// backup flag and matrix, generic-calculator flag and can-delete flag.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            lock (_key)
            {
                var id = entityId;
                var tf = TaPreferences.ForDatabase;

                writer.WriteField(id, Fields.ZoneId, _id, tf);
                writer.WriteField(id, Fields.ResultsFileId, _resultsFileId, tf);

                var commentsId = _comments.Write(writer, context);
                writer.WriteField(id, Fields.Comments, commentsId);

                var scalarsId = _scalars.Write(writer, context);
                writer.WriteField(id, Fields.ScalarPool, scalarsId);

                var attachmentsId = _attachments.Write(writer, context);
                writer.WriteField(id, Fields.Attachments, attachmentsId);

                var resultsMatrixId = _matrix.Write(writer, context);
                writer.WriteField(id, Fields.ResultsMatrix, resultsMatrixId);

                // note that we only serialize this for legacy format, because the new format will write out events matrices
                // without one.  This is because Config uses the new format and sets this matrix to null.
                // The net effect would be something like:
                //
                // 1) legacy format - writes the property
                // 2) to database - doesn't write the property (don't need it)
                // 3) from database to DataModel - property is 0 or null (because it wasn't written in #2)
                // 4) from DataModel to TriFile - writes the property as null (because it's null most of the time)
                bool hasInstrumentEvents = _instrumentEvents != null;
                // The presence flag goes only to the legacy format; the matrix itself is written
                // whenever it exists.
                writer.WriteLegacyFormatOnly(hasInstrumentEvents);
                if (hasInstrumentEvents)
                {
                    var instrumentEventsId = _instrumentEvents.Write(writer, context);
                    writer.WriteField(id, Fields.InstrumentEventsResultsMatrix, instrumentEventsId);
                }

                writer.WriteField(id, Fields.Invisible, _invisible, tf);
                writer.WriteField(id, Fields.ForAnalysis, _forAnalysis, tf);

                // see above.
                bool hasBackupMatrix = _backupMatrix != null;
                writer.WriteLegacyFormatOnly(hasBackupMatrix);
                if (hasBackupMatrix)
                {
                    // Backup Matrix doesn't contain any info not already present in the Control matrix, so we only save Point-Specific data
                    // 1) keys: VariableIds and ControlMatrixId will be written for new VariableColumns
                    // 1.5) keys: VariableIds and ControlMatrixId need to be condensed to number of points (we still compare these in memory)
                    // 2) One Array that holds the control matrix ids for each variable in order
                    // 3) (Terrible clumsy ids corresponding to (1))
                    // 4) #Points (arrays): Each Variable
                    // 5) #Points: BackupValueFlags
                    // 5.5: ResultsValueFlags will be converted to bytes
                    // 6) PointsFlags
                    List<Guid> variables = _backupMatrix.FindDifferentColumnsInBackupMatrix(_matrix);
                    var backupResultsMatrixId = _backupMatrix.Write(writer, variables);
                    writer.WriteField(id, Fields.BackupResultsMatrix, backupResultsMatrixId);
                }

                writer.WriteField(id, Fields.UseGenericCalculator, _useGenericCalculator, tf);
                writer.WriteField(id, Fields.CanDelete, _canDelete, tf);
            }
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Note that thisVersion here was read from the storage medium, e.g. the byte version in the Trifile
            lock (_key)
            {
                // Guids are stored as their raw 16-byte form.
                _id = new Guid(reader.ReadBytes(16));
                _resultsFileId = new Guid(reader.ReadBytes(16));
                _comments.Read(reader, log, o);
                _scalars.FastRead(reader, log, o);
                // Runs after the scalar pool has been read so that variables for its displayable
                // scalars exist.
                _scalars.CreateVariablesForDisplayable();
                _attachments.Read(reader, log, o);

                _matrix.Read(reader, log, o);
                // The freshly read matrix is bound to this zone before the backup is reinstated
                // against it.
                _matrix.ReinstateOwningZone(this);

                // Data missing from older versions is reset: instrument events and backup to null
                // and CanDelete to false, while _invisible, _forAnalysis and UseGenericCalculator
                // keep their current values when the version lacks them.
                _instrumentEvents = null;
                // Version gates: above 1 adds instrument events, above 2 the invisible and
                // for-analysis flags, above 3 the backup, above 4 the generic-calculator flag,
                // above 5 CanDelete.
                if (thisVersion > 1)
                {
                    bool set = reader.ReadBoolean();
                    if (set)
                    {
                        _instrumentEvents = new ResultsMatrix();
                        _instrumentEvents.Read(reader, log, o);
                    }
                }

                if (thisVersion > 2)
                {
                    _invisible = reader.ReadBoolean();
                    _forAnalysis = reader.ReadBoolean();
                }

                _backupMatrix = null;
                if (thisVersion > 3)
                {
                    bool set = reader.ReadBoolean();
                    if (set)
                    {
                        _backupMatrix = new ResultsMatrix();
                        _backupMatrix.Read(reader, log, o);
                        _backupMatrix.ReinstateBackupMatrix(_matrix);

                        // Attachment backups are filled in only when the backup covers every main
                        // point, that is, the placeholder plus one row per point.
                        if (_backupMatrix.PointCount - 1 == _matrix.PointCount)
                        {
                            // make sure all the points are marked as having backups if necessary
                            // (but don't change them if they've already got 'em)
                            _matrix.BackupPointAttachmentsIfNotDone();
                        }
                    }
                }

                if (thisVersion > 4)
                {
                    // Set through the property so that a change re-registers the zone with the
                    // matrix.
                    UseGenericCalculator = reader.ReadBoolean();
                }

                _canDelete = false;
                if (thisVersion > 5)
                {
                    _canDelete = reader.ReadBoolean();
                }
            }
        }

        /// <summary>
        /// A fixed type id passed to the serializer for this class.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                lock (_key)
                {
                    return 8451;
                }
            }
        }

        /// <summary>
        /// The version written with each zone. A new field needs a higher value here and a matching
        /// read guarded by the version check in FastReadContent.
        /// </summary>
        private byte Version
        {
            get
            {
                lock (_key)
                {
                    return 6;
                }
            }
        }

        #endregion

        #region Implementation: IHasScalars

        /// <summary>
        /// Returns the live pool; changes made through it alter this zone.
        /// </summary>
        public ScalarPool ScalarPool
        {
            get
            {
                lock (_key)
                {
                    return _scalars;
                }
            }
        }
        #endregion /*Implementation: IHasScalars*/

        #region Implementation: IDeepCopyableFrom

        /// <summary>
        /// Gives a full copy including matrix data and backup; the copy keeps its own new Id and
        /// has no owning file.
        /// </summary>
        public object Clone()
        {
            var other = new ResultsZone();
            other.CopyFrom(this);
            return other;
        }

        public void CopyFrom(object o)
        {
            CopyFrom(o, true);
        }

        public void CopyFromNoData(object o)
        {
            CopyFrom(o, false);
        }

        /// <summary>
        /// The source must be a ResultsZone. The Id, owning file, stored file id and CanDelete are
        /// not copied.
        /// </summary>
        private void CopyFrom(object o, bool withData)
        {
            lock (_key)
            {
                CheckParameter.ForNull(o, null);
                ResultsZone source = o as ResultsZone;
                CheckParameter.ForAsFailure(source, null);

                // A transaction is held on the source for the duration of the copy.
                using (var tran = Transaction.On(source))
                {
                    _comments.CopyFrom(source._comments);
                    _scalars.CopyFrom(source._scalars);
                    _attachments.CopyFrom(source._attachments);
                    if (withData)
                    {
                        _matrix.CopyFrom(source._matrix);
                    }
                    else
                    {
                        _matrix.CopyFromNoData(source._matrix);
                    }

                    if (source._instrumentEvents != null)
                    {
                        // Assigned through the property so the clone gets this zone's transaction
                        // manager and the change event is raised.
                        InstrumentEvents = (ResultsMatrix) source.InstrumentEvents.Clone();
                    }
                    else
                    {
                        InstrumentEvents = null;
                    }

                    _invisible = source._invisible;
                    _forAnalysis = source._forAnalysis;
                    // The backup is cloned only when data is copied; otherwise any existing backup
                    // is dropped without being disposed.
                    if (source._backupMatrix != null & withData)
                    {
                        _backupMatrix = (ResultsMatrix) source._backupMatrix.Clone();
                    }
                    else
                    {
                        _backupMatrix = null;
                    }

                    UseGenericCalculator = source._useGenericCalculator;
                }
            }
        }
        #endregion /*Implementation: IDeepCopyableFrom*/

        #region Implementation: IHasInstrumentEvents

        public bool InstrumentEventsPresent
        {
            get
            {
                lock (_key)
                {
                    return _instrumentEvents != null;
                }
            }
        }

        public ResultsMatrix InstrumentEvents
        {
            get
            {
                lock (_key)
                {
                    return _instrumentEvents;
                }
            }

            // The old matrix is detached from the transaction manager, the new one attached, and a
            // change event raised inside the lock; null detaches without attaching anything.
            set
            {
                lock (_key)
                {
                    DisconnectFromInstrumentEvents();
                    _instrumentEvents = value;
                    ConnectToInstrumentEvents();

                    Events.Changed(new ResultsZoneNewInstrumentEventsMatrixEventArgs());
                }
            }
        }

        private void DisconnectFromInstrumentEvents()
        {
            if (_instrumentEvents != null)
            {
                _instrumentEvents.TransactionManager = null;
            }
        }

        private void ConnectToInstrumentEvents()
        {
            if (_instrumentEvents != null)
            {
                _instrumentEvents.TransactionManager = _transactionManager;
            }
        }
        #endregion /*Implementation: IHasInstrumentEvents*/

        #region Implementation: IResultsPlottingDataHandler

        public IPlottingDataSource PlottingDataSource
        {
            get
            {
                // Returns null when the zone has no owning file; otherwise the file is cast to the
                // finder interface to look up this zone's source.
                return ((IResultsZonePlottingDataHandlerFinder) File)?.FindPlottingSourceForZone(this);
            }
        }

        #endregion /*Implementation: IResultsPlottingDataHandler*/

        #region Implementation: ISummaryScalars

        /// <summary>
        /// Builds a new bucket from the main scalars, renames Name to StepName and appends any user
        /// scalars; the context and the extra object argument are not used.
        /// </summary>
        public virtual ScalarBucket GetSummaryScalars(SummaryScalarsContext context, object o)
        {
            ScalarBucket result = new ScalarBucket();
            result.Merge(_scalars.MainBucket, false);
            if (result.Contains(ScalarIds.Name))
            {
                string name = result[ScalarIds.Name].GetString();
                result.Remove(ScalarIds.Name);
                // Moves the value to the StepName key so the summary reports it as the step name
                // rather than Name.
                result[ScalarIds.StepName].SetValue(name);
            }

            if (_scalars.HasUserScalars)
            {
                result.Merge(_scalars.UserScalars, false);
            }

            return result;
        }
        #endregion /*Implementation: ISummaryScalars*/

        public override string ToString()
        {
            return Name;
        }

        #region Implementation: IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the scalars and every matrix this zone owns, and unsubscribes from the
        /// transaction manager without disposing it.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_scalars != null)
                    _scalars.Dispose();
                if (_matrix != null)
                {
                    _matrix.Dispose();
                }

                if (_backupMatrix != null)
                {
                    _backupMatrix.Dispose();
                }

                if (_instrumentEvents != null)
                {
                    _instrumentEvents.Dispose();
                }

                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }
            }
        }
        #endregion /*Implementation: IDisposable*/

        #region Implementation: ILimsExportTextSource

        /// <summary>
        /// An iterator, so nothing is computed until it is enumerated. Lines come in a fixed order:
        /// section header, step name, point count, variable names, units, then one data line per
        /// point.
        /// </summary>
        public IEnumerable<string> BuildLimsExportText(string sectionText, ResultsDocLimsExportParameters parameters)
        {
            IVariablePreferences preferences = parameters.VariablePreferences;
            var textParameters = parameters.TextBuilderParameters;

            // The export variables are gathered once, when enumeration starts.
            var variables = GetLimsExportVariables();

            // if adding any item to this list, do not forget to increase InnerItemCount in ExportLimsDialog accordingly

            yield return SectionAndKeyValueTextBuilder.GetSection(sectionText, textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(CalroVex.Common.ResultsHandler.Properties.Resources.LimsExportKeyStepName, Name, textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(CalroVex.Common.ResultsHandler.Properties.Resources.LimsExportKeyNumberOfPoints, _matrix.PointCount.ToString(), textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(CalroVex.Common.ResultsHandler.Properties.Resources.LimsExportKeyVariables, GetUnitOrVariableLineValue(variables, v => v.GetCurrentName(preferences, "{0}", null)), textParameters);
            yield return SectionAndKeyValueTextBuilder.GetKeyValue(CalroVex.Common.ResultsHandler.Properties.Resources.LimsExportKeyUnits, GetUnitOrVariableLineValue(variables, v => v.GetCurrentUnits(preferences, null)), textParameters);
            // Data values are always written at full precision, and hidden values are not filtered
            // here, unlike in GetText.
            foreach (var pointLine in GetPointLineValues(variables, preferences))
            {
                yield return SectionAndKeyValueTextBuilder.GetKeyValue(CalroVex.Common.ResultsHandler.Properties.Resources.LimsExportKeyDataPoint, pointLine, textParameters);
            }
        }

        /// <summary>
        /// Takes the columns flagged for LIMS export and keeps only ids the VariablesManager can
        /// resolve.
        /// </summary>
        private List<IVariableDisplay> GetLimsExportVariables()
        {
            var variables = new List<IVariableDisplay>();
            var variableIDs = _matrix.GetVariables(ResultsVariableCriteria.LimsExportColumn, false);

            foreach (var id in variableIDs)
            {
                if (Matrix.ContainsVariable(id))
                {
                    var variable = VariablesManager.Instance.FindVariable(id);
                    if (variable != null)
                    {
                        variables.Add(VariablesManager.Instance.FindVariable(id) as IVariableDisplay);
                    }
                }
            }

            return variables;
        }

        /// <summary>
        /// Joins one string per variable with tabs and adds no tab after the last. Example: names
        /// A, B and C give "A\tB\tC".
        /// </summary>
        private string GetUnitOrVariableLineValue(List<IVariableDisplay> variables, Func<IVariableDisplay, string> getContent)
        {
            var valueBuilder = new StringBuilder();
            var isFirst = true;

            foreach (var variable in variables)
            {
                if (!isFirst)
                    valueBuilder.Append('\t');
                else
                    isFirst = false;

                valueBuilder.Append(getContent(variable));
            }

            return valueBuilder.ToString();
        }

        /// <summary>
        /// One builder is reused, and each point's line is produced only as the caller enumerates.
        /// The point count is read once at the start of the loop.
        /// </summary>
        private IEnumerable<string> GetPointLineValues(List<IVariableDisplay> variables, IVariablePreferences preferences)
        {
            var pointLineBuilder = new StringBuilder();

            for (int pointIndex = 0, pointCount = _matrix.PointCount; pointIndex < pointCount; pointIndex++)
            {
                pointLineBuilder.Clear();
                var isFirst = true;

                foreach (var variable in variables)
                {
                    if (!isFirst)
                    {
                        pointLineBuilder.Append('\t');
                    }
                    else
                    {
                        isFirst = false;
                    }

                    pointLineBuilder.Append(_matrix.IsColumnNumeric(variable.Id)
                        ? variable.FormatFullPrecision(_matrix.GetDouble(variable.Id, pointIndex), preferences, null)
                        : _matrix.GetString(variable.Id, pointIndex));
                }

                yield return pointLineBuilder.ToString();
            }
        }

        #endregion /*Implementation: ILimsExportTextSource*/
    }
}
