using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsHandler.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.Utils;
using Resources = CalroVex.Common.ResultsHandler.Properties.Resources;
using CalroVex.Common.RenmeDor.BatchProcessing;
using System.Runtime.CompilerServices;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class Procedure : IProcedure, IAnalysisAndReportingSelectionsLocal, ICloneable, IWritable, ILegacyFormatReadable, IHasScalars, IDisposable, IDeepCopyableFrom, ITransactionable, IFormattable, INotifyPropertyChanged, IVersionable
    {
        #region Member variables

        /// <summary>
        /// _key is the reference to the object that will be used if the object that uses this class does not share its own key.
        /// </summary>
        private object _key = new object();

        protected TransactedEventsManager events;
        protected ITransactionManager transactionManager;
        private ScalarPool _scalars;

        private bool _usesExternalScalars;
        #endregion

        #region Properties

        #region IEvents Members

        // Will use the object with key "_key" for TransactionManager (which is already instnatiated to a TransactionManager)
        public TransactedEventsManager Events { get { return events; } }
        #endregion

        public bool HasBatching
        {
            get { return _scalars.MainBucket[ScalarIds.HasBatching].GetBool(); }
            set { _scalars.MainBucket[ScalarIds.HasBatching].SetValue(value); }
        }


        #region ITransferFunctionStep Members

        public Guid Id { get { lock (_key) { return ScalarPool.MainBucket.Id; } } }

        public bool Disabled
        {
            get { lock (_key) { return ScalarPool[ScalarIds.Disabled].GetBool(); } }
            set { lock (_key) { ScalarPool[ScalarIds.Disabled].SetValue(value); } }
        }

        public string Name
        {
            get { lock (_key) { return ScalarPool[ScalarIds.Name].GetString(); } }
            set { lock (_key) { ScalarPool[ScalarIds.Name].SetValue(value); } }
        }

        public string Summary
        {
            get { lock (_key) { return ScalarPool[ScalarIds.Summary].GetString(); } }
            set { lock (_key) { ScalarPool[ScalarIds.Summary].SetValue(value); } }
        }

        public string Notes
        {
            get { lock (_key) { return ScalarPool[ScalarIds.Notes].GetString(); } }
            set { lock (_key) { ScalarPool[ScalarIds.Notes].SetValue(value); } }
        }
        private int ProcType
        {
            get { lock (_key) { return ScalarPool[ScalarIds.ProcedureType].GetInt(); } }
            set { lock (_key) { ScalarPool[ScalarIds.ProcedureType].SetValue(value); } }
        }

        /// <summary>
        /// Used to set/get the procedure type
        /// </summary>
        /// <value>Procedure Type Enumeration</value>
        public ProcedureType ProcedureType
        {
            // The type is stored as an int scalar. Values outside the enum still cast without
            // error.
            get { lock (_key) { return (ProcedureType)ProcType; } }
            set { lock (_key) { ProcType = (int)value; } }
        }
        private int InstrType
        {
            get { lock (_key) { return ScalarPool[ScalarIds.InstrumentType].GetInt(); } }
            set { lock (_key) { ScalarPool[ScalarIds.InstrumentType].SetValue(value); } }
        }

        /// <summary>
        /// Sets the type of instrument that this procedure is for FlowThru or VTHR
        /// </summary>
        /// <value>Instrument type Enumeration</value>
        public InstrumentType InstrumentType
        {
            // The type is stored as an int scalar. IsDHRInstrument and IsExpress compare against
            // this value.
            get { lock (_key) { return (InstrumentType)InstrType; } }
            set { lock (_key) { InstrType = (int)value; } }
        }
        /// <summary>
        /// Used to get and set the type of Ramp this procedure uses.
        /// </summary>
        /// <value>Ramp Type Enumeration</value>
        public int RampType
        {
            get { lock (_key) { return ScalarPool[ScalarIds.RampType].GetInt(); } }
            set { lock (_key) { ScalarPool[ScalarIds.RampType].SetValue(value); } }
        }
        /// <summary>
        /// Doesn't really do anything unless the instrument overrides this method to be meaningful.  Some of the other components use this to display the data.  ie. seamgraph
        /// </summary>
        public int StepCount
        {
            // This is recounted from the pool on every call, so it always reflects inserts and
            // removals made through the pool.
            get { lock (_key) { return ProcedureChildren.Count; } }
        }

        /// <summary>
        /// Doesn't really do anything unless the instrument overrides this method to be meaningful.
        /// This is primarily for two programs trying to determine what they are reading from a .tri file.
        /// </summary>
        [Localizable(false)]
        public virtual string TypeName
        {
            get
            {
                lock (_key)
                {
                    string[] typeNames = TypeNames();
                    int testType = this.ProcType;
                    // The value is used as a position in Enum.GetNames, which lists names in value
                    // order. The name matches only when the enum values run 0, 1, 2 and so on
                    // without gaps. Anything outside the array gives "Unknown".
                    return (((testType < typeNames.GetLowerBound(0)) || (testType > typeNames.GetUpperBound(0))) ? "Unknown" : typeNames[testType]);
                }
            }
        }

        /// <summary>
        /// Doesn't really do anything unless the instrument overrides this method to be meaningful.
        /// This is primarily for two programs trying to determine what they are reading from a .tri file.
        /// </summary>
        [Localizable(false)]
        public virtual string RampTypeName
        {
            get
            {
                lock (_key)
                {
                    string[] typeNames = RampTypeNames(this.ProcType);
                    int testType = this.RampType;
                    // When RampTypeNames returns an empty array, the upper bound is -1, so every
                    // ramp value gives "Unknown".
                    return (((testType < typeNames.GetLowerBound(0)) || (testType > typeNames.GetUpperBound(0))) ? "Unknown" : typeNames[testType]);
                }
            }
        }

        public static string[] TypeNames()
        {
            return Enum.GetNames(typeof(ProcedureType));
        }

        public static string[] RampTypeNames(int procedureType)
        {
            Type enumType = null;
            switch (procedureType)
            {
                case (int)ProcedureType.Flow:
                    {
                        enumType = typeof(FlowRampType);
                        break;
                    }
                case (int)ProcedureType.Oscillation:
                    {
                        enumType = typeof(OscillationRampType);
                        break;
                    }
                case (int)ProcedureType.Step:
                    {
                        enumType = typeof(StepRampType);
                        break;
                    }
                case (int)ProcedureType.Other:
                    {
                        enumType = typeof(OtherRampType);
                        break;
                    }
                case (int)ProcedureType.Conditioning:
                    {
                        enumType = typeof(ConditioningCntrlType);
                        break;
                    }
                case (int)ProcedureType.OrthogonalOsc:
                    {
                        enumType = typeof(OrthogonalOscRampType);
                        break;
                    }
                case (int)ProcedureType.Script:
                    {
                        enumType = typeof(ScriptRampType);
                        break;
                    }
                case (int)ProcedureType.PoreSizeAnalyzerFill:
                case (int)ProcedureType.PoreSizeAnalyzerLookForDryingExit:
                case (int)ProcedureType.PoreSizeAnalyzerFlowTest:
                    {
                        enumType = typeof(StepRampType);
                        break;
                    }
                case (int)ProcedureType.EndOfTest:
                    {
                        enumType = typeof(EndOfTestType);
                        break;
                    }
                case (int)ProcedureType.Powder:
                    {
                        enumType = typeof(PowderRampType);
                        break;
                    }
                case (int)ProcedureType.Dielectric:
                    {
                        enumType = typeof(DielectricRampType);
                        break;
                    }
            }

            // Procedure types not listed above get an empty array rather than an exception.
            return enumType != null ?
                Enum.GetNames(enumType) : new string[0];
        }
        #region Children



        /// <summary>
        /// This is queried on each access and holds only child buckets of the LegacyProcedure type
        /// id. Its order is the step order.
        /// </summary>
        protected List<ScalarBucket> ProcedureChildren
        {
            get { return ScalarPool.GetChildBuckets(ScalarPool.MainBucket, this.ObjectTypeId); }
        }
        #endregion

        public bool UsesExternalScalars
        {
            get { return _usesExternalScalars; }
            set
            {
                _usesExternalScalars = value;
                if (_scalars != null)
                {
                    _scalars.UsesExternalScalars = _usesExternalScalars;
                }
            }
        }


        public bool IsExpress
        {
            get
            {
                // Express here means an NGDMA procedure with exactly one step, where that step is
                // not Conditioning. Any other instrument, or any other step count, gives false.
                if (this.InstrumentType == InstrumentType.NGDMA && this.StepCount == 1)
                {
                    // Procedure is Express for NGDMA if Step#1 is not conditioning step.
                    IProcedure step1 = this.GetStep(0);
                    return step1.ProcedureType != ProcedureType.Conditioning;
                }
                return false;
            }
        }

        public string DefaultAnalysisPath { get; set; } = "";

        public string DefaultReportPath { get; set; } = "";

        public string DefaultControlPath { get; set; } = "";
        #endregion
        #region Constructors

        public Procedure()
        {
            _scalars = new ScalarPool();
            events = new TransactedEventsManager(this);
            this.TransactionManager = new TransactionManager();

            Name = string.Empty;
            Notes = ExceptionResources.Procedure_Procedure_Procedure_notes;
            Summary = string.Empty;
            ProcedureType = ProcedureType.Undefined;
            RampType = 0;
            InstrumentType = InstrumentType.Undefined;
            // This tags the pool with the type id that ProcedureChildren filters on, so this
            // procedure is found when inserted as a step.
            _scalars.ObjectType = ObjectTypeId;
        }

        /// <summary>
        /// This wraps an existing pool without setting defaults. It takes the pool's transaction
        /// manager, so the wrapper locks on the same key as its owner.
        /// </summary>
        private Procedure(ScalarPool scalars)
        {
            _scalars = scalars;
            events = new TransactedEventsManager(this);
            this.TransactionManager = scalars.TransactionManager;
        }
        #endregion

        #region ITransferFunctionStep Members

        /// <summary>
        /// Used to add an existing step to the procedure.  The step will be added to the list
        /// after the current last step.
        /// </summary>
        /// <param name="step">Step to add</param>
        /// <exception cref="UnexpectedNullException">Thrown if step is null</exception>
        public void AddStep(IProcedure step)
        {
            lock (_key)
            {
                // Appending is an insert at StepCount, so the express-mode handling in InsertStep
                // applies here too.
                this.InsertStep(StepCount, step);
            }
        }

        /// <summary>
        /// Used to insert an existing step into the procedure.  The step will be inserted in the list
        /// at the given index.
        /// </summary>
        /// <param name="index">index to insert at</param>
        /// <param name="step">Step to insert</param>
        /// <exception cref="UnexpectedNullException">Thrown if step is null</exception>
        /// <exception cref="SwitchUnexpectedValueException"><c>SwitchUnexpectedValueException</c>.</exception>
        public void InsertStep(int index, IProcedure step)
        {
            lock (_key)
            {
                CheckParameter.ForNull(step, null);
                // The upper bound is StepCount, not StepCount - 1, so index == StepCount appends.
                // AddStep relies on this.
                CheckParameter.ForOutOfRange(index, 0, StepCount, null);

                // Need to Add the IsExpressMode Scalar if it doesn't already exist.
                // Note: InsertPool automatically copies all child buckets and scalars.
                if (!step.ScalarPool.ContainsScalar(ScalarIds.ProcedureExpressMode))
                {
                    step.ScalarPool.MainBucket.Add(ScalarIds.ProcedureExpressMode);
                }

                // Need to add ProcedureExpressState scalar to procedure if it doesn't already exist.
                if (!ScalarPool.ContainsScalar(ScalarIds.ProcedureExpressMode))
                {
                    ScalarPool.MainBucket.Add(ScalarIds.ProcedureExpressMode);
                    ScalarPool.GetScalar(ScalarIds.ProcedureExpressMode).SetValue(false);
                }

                // All procedure Steps follow the SAME ProcedureExpressMode as the Procedure object in which they are being inserted into.
                // Get & Set ProcedureExpressState.
                bool value = (bool)ScalarPool.GetScalar(ScalarIds.ProcedureExpressMode).GetBool();
                step.ScalarPool.GetScalar(ScalarIds.ProcedureExpressMode).SetValue(value);

                // The step's pool is merged here together with its child buckets. Any step set-up
                // has to happen before this line to reach the procedure.
                this.ScalarPool.InsertPool(ScalarPool.MainBucket, step.ScalarPool, index);
            }
        }

        /// <summary>
        /// Used to remove a step from the procedure.
        /// </summary>
        /// <param name="index">index to remove</param>
        /// <exception cref="ArgumentOutOfRangeException"/>
        public void RemoveStep(int index)
        {
            lock (_key)
            {
                List<ScalarBucket> procChildren = this.ProcedureChildren;
                // On an empty procedure the range is 0..-1, so every index is rejected.
                CheckParameter.ForOutOfRange(index, 0, procChildren.Count - 1,
                                                            null);
                this.ScalarPool.RemoveBucket(procChildren[index]);
            }
        }

        /// <summary>
        /// Findes out if the procedure contains the given step.
        /// </summary>
        /// <param name="stepId">id of the step to determine existance of</param>
        /// <returns>True if step is in this procedure</returns>
        public bool ContainsStep(Guid stepId)
        {
            lock (_key)
            {
                bool found = false;
                List<ScalarBucket> procChildren = this.ProcedureChildren;
                // Every child is checked. The result is true if any id matches.
                foreach (ScalarBucket child in procChildren)
                {
                    if (child.Id == stepId)
                    {
                        found = true;
                    }
                }
                return found;
            }
        }

        /// <summary>
        /// This does not take the lock itself. GetStep calls it while holding it. The scan does not
        /// stop early, so repeated ids yield the last match.
        /// </summary>
        public bool ContainsStep(Guid stepId, out ScalarBucket step)
        {
            bool found = false;
            step = null;
            List<ScalarBucket> procChildren = this.ProcedureChildren;
            foreach (ScalarBucket child in procChildren)
            {
                if (child.Id == stepId)
                {
                    found = true;
                    step = child;
                }
            }
            return found;
        }

        /// <summary>
        /// Gets an existing step given its id.  This is a copy of the step so any
        /// modifications will not be reflected in the procedure.
        /// </summary>
        /// <param name="stepId">Id of step to retrieve</param>
        /// <returns>Reference to the step so that it can be modified</returns>
        public IProcedure GetStep(Guid stepId)
        {
            lock (_key)
            {
                ScalarBucket step;
                if (!this.ContainsStep(stepId, out step))
                {
                    throw new ArgumentException("ProcedureStepNotFound");
                }

                // The step is returned as a Procedure over the pool that GetPool gives for that
                // bucket. This step's transaction manager comes from that pool.
                ScalarPool kidScalars = ScalarPool.GetPool(step);

                IProcedure procStep = new Procedure(kidScalars);

                return procStep;
            }
        }

        /// <summary>
        /// Gets an existing step given its index.  This is a copy of the step so any
        /// modifications will not be reflected in the procedure.
        /// </summary>
        /// <param name="index">Index of step to retrieve</param>
        /// <returns>Reference to the step so that it can be modified</returns>
        /// <exception cref="ArgumentOutOfRangeException"/>
        public IProcedure GetStep(int index)
        {
            lock (_key)
            {
                List<ScalarBucket> procChildren = this.ProcedureChildren;
                CheckParameter.ForOutOfRange(index, 0, procChildren.Count - 1, null);
                Procedure theStep = new Procedure(ScalarPool.GetPool(procChildren[index]));
                return theStep;
            }
        }

        /// <summary>
        /// Gets the index of the step given the step.
        /// </summary>
        /// <param name="step">Step to get index of</param>
        /// <returns>Index of the step</returns>
        public int GetStepIndex(IProcedure step)
        {
            lock (_key)
            {
                return GetStepIndex(step.Id);
            }
        }

        /// <summary>
        /// Gets the index of the step given the step id
        /// </summary>
        /// <param name="stepId">step id</param>
        /// <returns>index of the step or -1 if not found</returns>
        public int GetStepIndex(Guid stepId)
        {
            lock (_key)
            {
                int index = -1;
                int curIndex = 0;

                List<ScalarBucket> procChildren = this.ProcedureChildren;

                // The scan stops at the first match. It gives -1 when there is no match or no
                // steps.
                foreach (ScalarBucket child in procChildren)
                {
                    if (child.Id == stepId)
                    {
                        index = curIndex;
                        break;
                    }
                    curIndex++;
                }

                return index;
            }
        }
        /// <summary>
        /// Moves the step up in the procedure one position
        /// </summary>
        /// <param name="index"></param>
        /// <exception cref="SwitchUnexpectedValueException">Thrown if unexpected procedure/ramp type is used</exception>
        /// <exception cref="ArgumentOutOfRangeException"/>
        /// <exception cref="InvalidOperationException">Thrown if the specified step cannot be moved or if the procedure is null</exception>
        public void MoveStepUp(int index)
        {
            lock (_key)
            {
                // Step 0 cannot move up, so the lower bound is 1. CanMoveStepUp may still refuse
                // index 1.
                CheckParameter.ForOutOfRange(index, 1, StepCount - 1, null);

                if (CanMoveStepUp(index))
                {
                    SwapSteps(index, index - 1);
                }
                else
                {
                    throw new InvalidOperationException(string.Format(ExceptionResources.Procedure_MoveStepUp_Invalid_attempt_to_move_step__0__up_, index));
                }
            }
        }

        ///<summary>
        /// Moves the given step downdown in the procedure one position
        /// </summary>
        ///<param name="index"></param>
        /// <exception cref="ArgumentOutOfRangeException"/>
        /// <exception cref="InvalidOperationException">Thrown if the specified step cannot be moved or if the procedure is null</exception>
        public void MoveStepDown(int index)
        {
            lock (_key)
            {
                // The last step cannot move down, so the upper bound is StepCount - 2.
                CheckParameter.ForOutOfRange(index, 0, StepCount - 2, null);

                if (CanMoveStepDown(index))
                {
                    SwapSteps(index, index + 1);
                }
                else
                {
                    throw new InvalidOperationException(string.Format(ExceptionResources.Procedure_MoveStepDown_Invalid_attempt_to_move_step__0__down_, index));
                }
            }
        }

        /// <summary>
        /// Gets the state of the step specified by id.
        /// </summary>
        /// <param name="index">step index</param>
        /// <exception cref="ArgumentOutOfRangeException"/>
        /// <exception cref="UnexpectedNullException">Thrown if step is null</exception>
        public void ChangeStepDisabledState(int index)
        {
            lock (_key)
            {
                CheckParameter.ForOutOfRange(index, 0, StepCount - 1, null);

                if (CanChangeStepDisabledState(index))
                {
                    // This toggles the flag: a disabled step becomes enabled and an enabled one
                    // disabled.
                    bool disabled = GetStepDisabledState(index);

                    SetStepDisabledState(index, !disabled);
                }
                else
                {
                    throw new InvalidOperationException(string.Format(ExceptionResources.Procedure_ChangeStepDisabledState_Invalid_attempt_to_change_step__0__enable_state_, index));
                }
            }
        }

        /// <summary>
        /// Gets the state of the step specified by id.
        /// </summary>
        /// <param name="index">step index</param>
        /// <returns>disabled state(true) for the specified step</returns>
        public bool GetStepDisabledState(int index)
        {
            lock (_key)
            {
                CheckParameter.ForOutOfRange(index, 0, StepCount - 1, null);

                return ProcedureChildren[index][ScalarIds.Disabled].GetBool();
            }
        }

        /// <summary>
        /// Sets the state for the step specified by id.
        /// </summary>
        /// <param name="index">step index</param>
        /// <param name="disabled">True if disabled</param>
        /// <exception cref="ArgumentOutOfRangeException"/>
        /// <exception cref="UnexpectedNullException">Thrown if step is null</exception>
        public void SetStepDisabledState(int index, bool disabled)
        {
            lock (_key)
            {
                CheckParameter.ForOutOfRange(index, 0, StepCount - 1, null);

                ProcedureChildren[index][ScalarIds.Disabled].SetValue(disabled);
            }
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Swaps two step as specified by their indices.
        /// </summary>
        /// <param name="index1">first step index</param>
        /// <param name="index2">second step index</param>
        /// <exception cref="ArgumentOutOfRangeException"/>
        private void SwapSteps(int index1, int index2)
        {
            if (_scalars != null)
            {
                List<ScalarBucket> procChildren = this.ProcedureChildren;
                CheckParameter.ForOutOfRange(index1, 0, procChildren.Count - 1, null);
                CheckParameter.ForOutOfRange(index2, 0, procChildren.Count - 1, null);


                // Only the order of the two buckets changes. Ids and contents stay with their
                // steps.
                _scalars.SwapBucketOrder(procChildren[index1], procChildren[index2]);
            }
        }
        #endregion

        #region ICapabilityMethods

        #region Boolean

        /// <summary>
        /// Returns true if the index is within the range of existing steps and index is greater than zero.
        /// </summary>
        /// <returns>true if remove step is valid; otherwise false</returns>
        public bool CanRemoveStep(int index)
        {
            lock (_key) { return true; }
        }

        /// <summary>
        /// Returns true if the range is less than or equal to StepCount.
        /// </summary>
        /// <returns>true if add step is valid; otherwise false</returns>
        public bool CanAddStep(int index)
        {
            lock (_key) { return true; }
        }

        public bool CanMoveStepUp(int index)
        {
            lock (_key)
            {
                if (ProcedureChildren.Count > 0)
                {
                    var rampType = ProcedureChildren[0][ScalarIds.RampType].GetInt();
                    var procType = ProcedureChildren[0][ScalarIds.ProcedureType].GetInt();

                    // When step 0 is a Conditioning step with an ImplantationBFD ramp, step 1 may
                    // not move up. This keeps that conditioning step first.
                    if (rampType == (int)(ConditioningCntrlType.ImplantationBFD) && procType == (int)(ProcedureType.Conditioning))
                        return index > 1;
                }

                return index > 0;
            }
        }

        public bool CanMoveStepDown(int index)
        {
            lock (_key) { return index < StepCount - 1; }
        }
        public bool CanChangeStepDisabledState(int index)
        {
            lock (_key) { return true; }
        }
        #endregion

        #region Other

        #endregion

        #endregion ICapabilityMethods

        /// <summary>
        /// Sets the specified mode on the procedure and all procedure steps.
        /// </summary>
        /// <param name="expressMode">Flag to set check if procedure is in express mode or not</param>
        public void SetProcedureMode(bool expressMode)
        {
            // Set Procedure Mode on procedure.
            if (!ScalarPool.ContainsScalar(ScalarIds.ProcedureExpressMode))
                ScalarPool.MainBucket.Add(ScalarIds.ProcedureExpressMode);

            ScalarPool.GetScalar(ScalarIds.ProcedureExpressMode).SetValue(expressMode);

            // Set Procedure Mode on all procedure steps.
            for (int i = 0; i < StepCount; ++i)
                GetStep(i).SetProcedureMode(expressMode);
        }

        /// <summary>
        /// Checks if procedure is in express mode or not.
        /// </summary>
        /// <returns>True if in express mode, otherwise false</returns>
        public bool IsExpressMode()
        {
            // A missing scalar reads as false, so procedures loaded from files without it are not
            // express.
            if (ScalarPool.ContainsScalar(ScalarIds.ProcedureExpressMode))
                return ScalarPool.MainBucket.Get(ScalarIds.ProcedureExpressMode).GetBool();

            return false;
        }
        #region ITransactionable  Members
        public ITransactionManager TransactionManager
        {
            get
            {
                lock (_key)
                {
                    return this.transactionManager;
                }
            }
            set
            {
                lock (_key)
                {
                    // The block runs when a different manager is given, or when none is set yet,
                    // which is the case on first assignment from a constructor. Handlers are moved
                    // off the old manager before the swap so its transactions no longer drive this
                    // object's events.
                    if (transactionManager != value || transactionManager == null)
                    {
                        if (transactionManager != null)
                        {
                            transactionManager.OnStartTransaction -= OnStartTransaction;
                            transactionManager.OnEndTransaction -= OnEndTransaction;
                        }
                        // A null value is replaced by a fresh TransactionManager, so
                        // transactionManager is never null after this line.
                        this.transactionManager = value ?? new TransactionManager();
                        // From here on every lock in this class uses the manager's key, so all
                        // objects sharing one manager also share one lock.
                        _key = transactionManager.Key;

                        // This brings the events manager into the same transaction state as the
                        // new manager. If a transaction is already open on the new manager, events
                        // start one here; otherwise the end event would come without a matching
                        // start.
                        if (transactionManager.TransactionActive && !events.TransactionActive)
                        {
                            events.StartTransaction();
                        }
                        else if (!transactionManager.TransactionActive && events.TransactionActive)
                        {
                            events.EndTransaction();
                        }
                        transactionManager.OnStartTransaction += OnStartTransaction;
                        transactionManager.OnEndTransaction += OnEndTransaction;
                    }


                    // This runs even when the manager did not change, so the scalar pool is always
                    // pointed at the current manager again.
                    this.SetTransactionManagerSubObjects(transactionManager);
                }
            }
        }

        protected virtual void SetTransactionManagerSubObjects(ITransactionManager manager)
        {
            if (_scalars != null)
            {
                _scalars.TransactionManager = manager;
            }
        }

        private void OnStartTransaction(object sender,EventArgs args)
        {
            this.Events.StartTransaction();
        }

        private void OnEndTransaction(object sender,EventArgs args)
        {
            this.Events.EndTransaction();
        }

        #endregion

        #region IProcedure Members
        public ScalarBucket GetStepInfo(int stepIndex, out ProcedureType procType, out int rampType, out Guid id)
        {
            // There is no range check here. A bad index fails in the list indexer with
            // ArgumentOutOfRangeException.
            ScalarBucket child = this.ProcedureChildren[stepIndex];
            procType = (ProcedureType)child[ScalarIds.ProcedureType].GetInt();
            rampType = child[ScalarIds.RampType].GetInt();
            id = child.Id;
            return child;
        }

        public Guid GetStepId(int index)
        {
            lock (_key)
            {
                return this.ProcedureChildren[index].Id;
            }
        }
        #endregion

        #region Serialization

        public ScalarPool ScalarPool
        {
            get { lock (_key) { return _scalars; } }
        }

        private bool FastReadContent(BinaryReader reader,IFastSerializationLog log,object o)
        {
            _scalars.FastRead(reader, log, o);
            return true;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            // The pool is written first so that its entity id can be stored in the ScalarPool
            // field of this entity.
            EntityId? scalarPoolId = _scalars.Write(writer, o);
            writer.WriteField(entityId, Fields.ScalarPool, scalarPoolId);
        }

        private short ObjectTypeId
        {
            get { return (short)ResultsHandlerInstrumentGeneralObjectTypeIds.Procedure; }
        }

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (_key)
            {
                // The helper checks the object type id and version in the stream before the
                // content is read.
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte readVersion;
                int readElementCount;
                bool read = helper.PreRead(out readVersion, out readElementCount);
                if (read)
                {
                    read = FastReadContent(reader, log, o);
                    helper.PostRead();
                }

                // readVersion comes from PreRead even when read is false. This check and the
                // fix-ups below therefore run whether or not the content was read.
                if (readVersion > Version && IsDHRInstrument)
                {
                    // display warning message due to read too new tri file version.
                    TAMessageBox.Show(MainApp.App.MainForm,
                        Resources.FileVersionCompatibilityWarning,
                        Resources.FileVersionCompatibilityWarningContent,
                        MessageBoxIcon.Warning);
                }
                // IsDHRInstrument reads InstrumentType from the pool just loaded, so these fix-ups
                // must stay after FastReadContent. For files older than version 3, each
                // Step/CreepRecovery step takes the value of the first scalar into the second.
                if (readVersion < 3 && IsDHRInstrument) //for steps version 2, don't copy sequence duration when it's creep recovery (is the creep recovery duration right?)  
                {
                    Guid timeGuid = new Guid("2CFD83D7-C419-417d-9A2C-6529A6C50079");
                    Guid recoveryGuid = new Guid("43f0e640-159e-4a91-9c01-468ca224f12f");
                    foreach (ScalarBucket step in this.ProcedureChildren)
                    {
                        ProcedureType procType = (ProcedureType)step.Get(ScalarIds.ProcedureType).GetInt();
                        StepRampType rampType = (StepRampType)step.Get(ScalarIds.RampType).GetInt();
                        if (procType == ProcedureType.Step && rampType == StepRampType.CreepRecovery)
                        {
                            double timeValue = step.Get(timeGuid).GetDouble();
                            step[recoveryGuid].SetValue(timeValue);
                        }
                    }
                }

                // For files older than version 4, a step whose first scalar equals 1 has its
                // boolean second scalar forced to false. Steps lacking either scalar are left
                // alone.
                if (readVersion < 4 && IsDHRInstrument)
                {
                    Guid orientationGuid = new Guid("DB78A06A-FE6A-41e1-B195-DEC901A05BBA");
                    Guid autoOrientationGuid = new Guid(" 11CED7B5-BE22-4325-8E65-7E6B03189F4B");
                    foreach (ScalarBucket step in this.ProcedureChildren)
                    {
                        Scalar scaOrientation = null;
                        Scalar scaAutoOrientation = null;
                        if (step.TryGetScalar(orientationGuid, out scaOrientation) && scaOrientation.GetInt() == 1)
                        {
                            if (step.TryGetScalar(autoOrientationGuid, out scaAutoOrientation) && scaAutoOrientation.GetBool())
                            {
                                //off the auto orientation
                                scaAutoOrientation.SetValue(false);
                            }
                        }
                    }
                }

                // This rewrite ignores readVersion and instrument type, so it runs on every load.
                // Any step stored with ProcedureType.Other and ramp 13 becomes
                // Oscillation with ramp 41.
                foreach (ScalarBucket child in this.ProcedureChildren)
                {
                    if (child.Contains(ScalarIds.ProcedureType) && child.Contains(ScalarIds.RampType))
                    {
                        Scalar procedureType = child[ScalarIds.ProcedureType];
                        Scalar rampType = child[ScalarIds.RampType];
                        if (procedureType.GetInt() == (int)ProcedureType.Other &&
                            rampType.GetInt() == 13)
                        {
                            procedureType.SetValue((int)ProcedureType.Oscillation);
                            rampType.SetValue(41);
                        }
                    }
                }
                return read;
            }
        }

        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            return FastRead(reader, log, context);
        }

        private bool IsDHRInstrument
        {
            get 
            { 
                return this.InstrumentType == InstrumentType.DHR1 || 
                    this.InstrumentType == InstrumentType.DHR2 || 
                    this.InstrumentType == InstrumentType.DHR3 || 
                    this.InstrumentType == InstrumentType.HR10 ||
                    this.InstrumentType == InstrumentType.HR20 ||
                    this.InstrumentType == InstrumentType.HR30; }
        }
        public EntityId? Write(IWriter writer, object context,
                               EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (_key)
            {
                EntityId entityId = writer.GetNextEntityId(entityIdToUse);

                FastSerializationWriteHelperV2.Write(writer,
                                                     entityId,
                                                     ObjectTypeId,
                                                     Version,
                                                     FastWriteContent,
                                                     context);
                return entityId;
            }
        }

        /// <summary>
        /// Every Write stamps this value. The fix-ups in FastRead key on it, so a new fix-up needs
        /// this number raised and a "readVersion &lt; new" branch added.
        /// </summary>
        public byte Version
        {
            get { return 4; }
        }

        /// <summary>
        /// Gets / Sets the global Batch Analysis and Batch Reporting active state flag (exversion 2.9.3). 
        /// </summary>
        public bool ApplyAnalysisTemplate
        {
            get { return _scalars.MainBucket[ScalarIds.ApplyAnalysisTemplate].GetBool(); }
            set 
            { 
                _scalars.MainBucket[ScalarIds.ApplyAnalysisTemplate].SetValue(value); 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets / Sets the global Batch Analysis and Batch Reporting active state flag (exversion 2.9.3). 
        /// </summary>
        public bool ApplyReportTemplate
        {
            get { return _scalars.MainBucket[ScalarIds.ApplyReportTemplate].GetBool(); }
            set 
            { 
                _scalars.MainBucket[ScalarIds.ApplyReportTemplate].SetValue(value); 
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets / Sets the global Batch Analysis and Batch Reporting active state flag (exversion 2.9.3). 
        /// </summary>
        public bool SendResultsToControlChart
        {
            get { return _scalars.MainBucket[ScalarIds.SendResultsToControlChart].GetBool(); }
            set 
            { 
                _scalars.MainBucket[ScalarIds.SendResultsToControlChart].SetValue(value); 
                RaisePropertyChanged();
            }
        }

        public string AnalysisTemplatePath
        {
            get { return _scalars.MainBucket[ScalarIds.AnalysisTemplatePath].GetString(); }
            set 
            { 
                _scalars.MainBucket[ScalarIds.AnalysisTemplatePath].SetValue(value);
                RaisePropertyChanged();
            }
        }

        public string ReportTemplatePath
        {
            get { return _scalars.MainBucket[ScalarIds.ReportTemplatePath].GetString(); }
            set
            {
                _scalars.MainBucket[ScalarIds.ReportTemplatePath].SetValue(value);
                RaisePropertyChanged();
            }
        }

        public string ControlChartPath
        {
            get { return _scalars.MainBucket[ScalarIds.ControlChartPath].GetString(); }
            set
            {
                _scalars.MainBucket[ScalarIds.ControlChartPath].SetValue(value);
                RaisePropertyChanged();
            }
        }

        public bool EnableAnalysisTemplate
        {
            // This is always true, and the setter ignores the value.
            get { return true; }
            set { }
        }

        public bool EnableReportTemplate
        {
            get { return true; }
            set { }
        }

        public bool EnableControlChart
        {
            get { return true; }
            set { }
        }

        public bool AnalysisTemplatePathValid
        {
            // When the template is not applied, the path counts as valid whatever it holds. For
            // example, an empty path with ApplyAnalysisTemplate false gives true.
            get { return !ApplyAnalysisTemplate || AnalysisAndReportingSelectionsHelper.IsAnalysisTemplatePathValid(AnalysisTemplatePath); }
        }

        public bool ReportTemplatePathValid
        {
            // This is valid when reporting is off. Otherwise the helper decides.
            get { return !ApplyReportTemplate || AnalysisAndReportingSelectionsHelper.IsReportTemplatePathValid(ReportTemplatePath); }
        }

        public bool ControlChartPathValid
        {
            // This is valid when results are not sent to the control chart. Otherwise the helper
            // decides.
            get { return !SendResultsToControlChart || AnalysisAndReportingSelectionsHelper.IsControlChartPathValid(ControlChartPath); }
        }
        #endregion

        public virtual object Clone()
        {
            lock (_key)
            {
                Procedure tempProcedure = new Procedure();
                tempProcedure.CopyFrom(this);
                // The copy gets a new main-bucket id. Without it, the clone and the source would
                // compare equal by Id in ContainsStep and GetStepIndex.
                tempProcedure.ScalarPool.MainBucket.Id = Guid.NewGuid();
                return tempProcedure;
            }
        }

        public virtual void CopyFrom(object o)
        {
            lock (_key)
            {
                CheckParameter.ForNull(o, null);
                Procedure proc = o as Procedure;
                // After ForNull, a non-Procedure object leaves proc null. The guard below means
                // nothing is copied in that case.
                CheckParameter.ForAsFailure(proc, null);

                if (proc != null)
                {
                    this.ScalarPool.CopyFrom(proc.ScalarPool);
                }
            }
        }

        #region ITransactionable Members

        public int StartTransaction()
        {
            // This is passed straight to the shared manager. Its OnStartTransaction handler then
            // starts the events transaction.
            return transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return transactionManager.EndTransaction();
        }

        #endregion

        public override string ToString()
        {
            return ToString(FileExportDetails.Minimum.ToString(), System.Globalization.CultureInfo.CurrentCulture);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // A format starting with the None name produces an empty string, whatever else it
            // contains.
            if (format.StartsWith(FileExportDetails.None.ToString()))
            {
                return string.Empty;
            }

            // Any format containing the comma separator name uses commas. All other formats use
            // tabs.
            char separator = format.Contains(TextColumnSeparator.Comma.ToString()) ? ',' : '\t';

            StringBuilder export = new StringBuilder();
            export.Append(Resources.ProcedureName);

            List<ScalarBucket> procChildren = this.ProcedureChildren;
            // The first step name follows the header on the same line, and later names start a new
            // line with a leading separator. With tab separator and steps "A" and "B", the output
            // is header, tab, "A", CRLF, tab, "B", CRLF.
            foreach (ScalarBucket child in procChildren)
            {
                export.Append(separator);
                export.Append(child[ScalarIds.Name].GetString());
                export.Append("\r\n");
            }

            return export.ToString();
        }

        #region IDispose Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_scalars != null)
                    _scalars.Dispose();

                // Children are read through ProcedureChildren, which goes to ScalarPool again
                // after the pool's Dispose call above.
                if (ProcedureChildren != null)
                    foreach (ScalarBucket child in ProcedureChildren)
                        child.Dispose();

                if (UsesExternalScalars)
                {
                    _scalars = null;
                    // This goes through the setter, so the object ends up with a fresh, unshared
                    // TransactionManager rather than null. Because _scalars is already null, the
                    // pool is skipped.
                    TransactionManager = null;
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The property name comes from CallerMemberName, so each setter raises the event under
            // its own name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
    #endregion
}
