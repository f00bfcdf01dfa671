/*
 * Decides when a running procedure step should end and why. Settings are read through from the
 * step, and UpdateStepTerminationType turns them into flag bits in one field. CreateResults then
 * builds a scratch results file whose matrix is used to compute values. CheckStepEnded is polled
 * during the step: it tests maximum time first, then bounds and equilibrium against a value taken
 * from the live matrix, the instrument or the step. Each test that fires records a
 * TerminationReason, which DetermineTerminationReason later combines with the comms outcome and
 * the copy methods write into results zones; Dispose releases the scratch file.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    class StepTerminationChecker : IDisposable
    {
        public StepTerminationChecker(ProcedureStep step)
        {
            Step = step;
        }

        public ProcedureStep Step { get; private set; }
        /// <summary>
        /// Holds the most recent reason set by a firing test or a copy method; it starts at the
        /// enum's default value, and DetermineTerminationReason uses it as its starting point.
        /// </summary>
        public StepTerminationReason TerminationReason { get; set; }
        /// <summary>
        /// Milliseconds spent reading and comparing the last non-NaN bounds value; it is not
        /// updated when the value read is NaN or when only equilibrium is tested.
        /// </summary>
        public double TimeToReadLastTerminationValue { get; private set; }

        public bool StepTerminationBoundsCheckEnabled
        {
            get { return Step.StepTerminationBoundsCheckEnabled; }
        }

        public StepTerminationBoundsCheckType StepTerminationBoundsCheckType
        {
            get { return Step.StepTerminationBoundsCheckType; }
        }

        public Guid StepTerminationBoundsCheckVariableId
        {
            get { return Step.StepTerminationBoundsCheckVariableId; }
        }

        public double StepTerminationBoundsCheckValue
        {
            get { return Step.StepTerminationBoundsCheckValue; }
        }

        public bool StepTerminationEquilibriumEnabled
        {
            get { return Step.StepTerminationEquilibriumEnabled; }
        }

        public Guid StepTerminationEquilibriumVariableId
        {
            get { return Step.StepTerminationEquilibriumVariableId; }
        }

        /// <summary>
        /// The equilibrium tester takes this tolerance when UpdateStepTerminationType builds it,
        /// and a derived checker can return another value.
        /// </summary>
        public virtual double StepTerminationPercentTolerance
        {
            get { return Step.StepTerminationPercentTolerance; }
        }

        public int StepTerminationConsecutiveWithin
        {
            get { return Step.StepTerminationConsecutiveWithin; }
        }

        #region Termination types

        /// <summary>
        /// UpdateStepTerminationType never touches this bit, so it keeps whatever a caller last
        /// set, while the other three bits are rebuilt from the step's settings.
        /// </summary>
        public bool TerminateOnMaxTime
        {
            get { return GetTerminationType(_terminationType, StepTerminationTypes.MaxTime); }
            set { SetTerminationType(ref _terminationType, StepTerminationTypes.MaxTime, value); }
        }

        protected bool TerminateOnEquilibrium
        {
            get { return GetTerminationType(_terminationType, StepTerminationTypes.Equilibrium); }
            set { SetTerminationType(ref _terminationType, StepTerminationTypes.Equilibrium, value); }
        }

        protected bool TerminateOnGreaterThanBounds
        {
            get { return GetTerminationType(_terminationType, StepTerminationTypes.GreaterThanBound); }
            set { SetTerminationType(ref _terminationType, StepTerminationTypes.GreaterThanBound, value); }
        }

        protected bool TerminateOnLessThanBounds
        {
            get { return GetTerminationType(_terminationType, StepTerminationTypes.LessThanBound); }
            set { SetTerminationType(ref _terminationType, StepTerminationTypes.LessThanBound, value); }
        }

        /// <summary>
        /// Bit set of the enabled tests, read and written only through the four properties above;
        /// setting MaxTime and then Equilibrium leaves both bits on, and clearing MaxTime
        /// afterwards leaves Equilibrium on.
        /// </summary>
        private StepTerminationTypes _terminationType;
        #endregion

        /// <summary>
        /// Created by UpdateStepTerminationType only when equilibrium is enabled; it keeps its
        /// history of values across CheckStepEnded calls.
        /// </summary>
        StepTerminationEquilibrium EquilibriumTester { get; set; }
        /// <summary>
        /// Scratch results file and the matrix of its first zone, both built by CreateResults; the
        /// matrix is reused for every calculated or instrument value, so CreateResults must run
        /// before such a value is tested.
        /// </summary>
        IResultsFile ResultsFile { get; set; }
        ResultsMatrix Matrix { get; set; }

        /// <summary>
        /// Pairs a variable to test with the variables that must be written into the scratch matrix
        /// before it can be read back.
        /// </summary>
        class RequiredVariables
        {
            public RequiredVariables(Guid variableBeingCalculated, List<Guid> baseVariables)
            {
                VariableBeingCalculated = variableBeingCalculated;
                BaseVariables = baseVariables;
            }
            public Guid VariableBeingCalculated { get; private set; }
            public List<Guid> BaseVariables { get; private set; }
        }
        /// <summary>
        /// Filled by FindRequiredVariables with one entry per variable tested, so the lookup rules
        /// run once per variable.
        /// </summary>
        readonly List<RequiredVariables> _requiredVariablesList = new List<RequiredVariables>();
        /// <summary>
        /// Variables already reported as missing from the live matrix, so each one warns at most
        /// once per checker.
        /// </summary>
        readonly List<Guid> _missingVariables = new List<Guid>();

        /// <summary>
        /// Registers the termination and repeat scalars on a procedure with null values; the caller
        /// passes step-specific ids for the comparison, equilibrium and repeat variable lists and
        /// variables.
        /// </summary>
        public static void AddStepTerminationScalars(IProcedure procedure,
            Guid comparisonVariablesId, Guid comparisonVariableId,
            Guid equilibriumVariablesId, Guid equilibriumVariableId,
            Guid repeatVariablesId, Guid repeatVariableId)
        {
            // Step termination checking
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTerminationComparisonEnabled, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTerminationComparisonType, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTerminationComparisonValue, null);
            ProcedureStep.AddScalar(procedure, comparisonVariablesId, null);
            ProcedureStep.AddScalar(procedure, comparisonVariableId, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTerminationEquilibriumEnabled, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTerminationEquilibriumTolerance, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin, null);
            ProcedureStep.AddScalar(procedure, equilibriumVariablesId, null);
            ProcedureStep.AddScalar(procedure, equilibriumVariableId, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureStepRepeatOn, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureStepRepeatCnt, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.TartProcRepeatOpType, null);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.TartProcRepeatOpValue, null);
            // The repeat pair is optional: an empty repeat list id adds neither it nor
            // repeatVariableId.
            if (repeatVariablesId != Guid.Empty)
            {
                ProcedureStep.AddScalar(procedure, repeatVariablesId, null);
                ProcedureStep.AddScalar(procedure, repeatVariableId, null);
            }
        }

        /// <summary>
        /// Records the reason and stamps its integer value into the step-termination scalar of
        /// every zone; an empty list only updates TerminationReason.
        /// </summary>
        public void CopyTerminationReasonToAllZones(StepTerminationReason reason, List<IResultsZone> zones)
        {
            TerminationReason = reason;
            foreach (IResultsZone zone in zones)
            {
                ((SuperValue)zone.ScalarPool[ARScalarIds.StepTermination]).SetValue((int)reason);
            }
        }

        /// <summary>
        /// Stamps only the final zone, leaving earlier zones as they were; with no zones only
        /// TerminationReason changes.
        /// </summary>
        public void CopyTerminationReasonToLastZone(StepTerminationReason reason, List<IResultsZone> zones)
        {
            TerminationReason = reason;
            if (zones.Count > 0)
            {
                ((SuperValue)zones[zones.Count - 1].ScalarPool[ARScalarIds.StepTermination]).SetValue((int)reason);
            }
        }

        /// <summary>
        /// Gives the final reason once the step has finished. A user abort, or a step flagged to
        /// abort, wins over any test result. Otherwise a clean finish keeps the reason a test
        /// recorded and turns a still-Unknown reason into Normal. A comms error replaces the
        /// reason: codes 30002 to 30999 inclusive give ProgramAborted and any other code gives
        /// CommunicationsError, so 30500 is ProgramAborted while 30001 or 31000 is
        /// CommunicationsError.
        /// </summary>
        public StepTerminationReason DetermineTerminationReason(ActualCommsError commsError)
        {
            var reason = TerminationReason;
            if (commsError.IsNoError || commsError.IsUserAborted)
            {
                if (Step.RequireAbortStep || commsError.IsUserAborted)
                {
                    reason = StepTerminationReason.UserAborted;
                }
                else
                {
                    reason = UpdateTerminationReasonAtEndOfStep(reason);
                }
            }
            else
            {
                reason = commsError.ErrorCode >= 30002
                    && commsError.ErrorCode <= 30999
                    ? StepTerminationReason.ProgramAborted
                    : StepTerminationReason.CommunicationsError;
            }
            return reason;
        }

        /// <summary>
        /// Each GetDoTest method needs both the configured bit and the same bit in the caller's
        /// mask, so a caller can skip a test for one poll; with Equilibrium configured and a mask
        /// of MaxTime only, GetDoTestEquilibrium is false.
        /// </summary>
        public bool GetDoTestMaxTime(StepTerminationTypes mask)
        {
            return TerminateOnMaxTime && GetTerminationType(mask, StepTerminationTypes.MaxTime);
        }

        public bool GetDoTestEquilibrium(StepTerminationTypes mask)
        {
            return TerminateOnEquilibrium && GetTerminationType(mask, StepTerminationTypes.Equilibrium);
        }

        public bool GetDoTestGreaterThanBounds(StepTerminationTypes mask)
        {
            return TerminateOnGreaterThanBounds && GetTerminationType(mask, StepTerminationTypes.GreaterThanBound);
        }

        public bool GetDoTestLessThanBounds(StepTerminationTypes mask)
        {
            return TerminateOnLessThanBounds && GetTerminationType(mask, StepTerminationTypes.LessThanBound);
        }

        public bool GetDoTestBoundsCheck(StepTerminationTypes mask)
        {
            return GetDoTestGreaterThanBounds(mask) || GetDoTestLessThanBounds(mask);
        }

        /// <summary>
        /// Any overlap of the two flag sets counts as true, so a flagToGet with several bits is
        /// true if any one of them is set.
        /// </summary>
        private static bool GetTerminationType(StepTerminationTypes terminationFlags, StepTerminationTypes flagToGet)
        {
            return (terminationFlags & flagToGet) is not 0;
        }

        /// <summary>
        /// Setting ORs the bits in; clearing ANDs with the complement, so other bits are left
        /// unchanged.
        /// </summary>
        private static void SetTerminationType(ref StepTerminationTypes terminationFlags, StepTerminationTypes flagToSet, bool value)
        {
            if (value)
            {
                terminationFlags |= flagToSet;
            }
            else
            {
                terminationFlags &= ~flagToSet;
            }
        }

        /// <summary>
        /// True when the mask leaves any value-based test active, meaning a value will have to be
        /// read.
        /// </summary>
        public bool GetTerminateOnValue(StepTerminationTypes mask)
        {
            return GetDoTestBoundsCheck(mask) || GetDoTestEquilibrium(mask);
        }

        /// <summary>
        /// Returns true as soon as one test fires, and the firing test has already set
        /// TerminationReason. Elapsed time runs from the step's start time in UTC.
        /// </summary>
        public bool CheckStepEnded(TerminationValue valueSource, StepTerminationTypes terminationTypeMask, ResultsMatrix matrix)
        {
            bool ended = false;
            var timeDifference = DateTime.UtcNow - Step.StepStartTime;
            if (GetDoTestMaxTime(terminationTypeMask))
            {
                // Max time is tried first, so when it fires the value tests are not run on that
                // poll.
                ended = CheckStepTime(ref timeDifference);
            }
            if (!ended)
            {
                // Value tests wait until about two seconds into the step; the threshold is 1.99999
                // s, so a reading a hair under 2 s still counts.
                if (timeDifference.TotalSeconds > 2 - .00001)
                {
                    if (GetDoTestBoundsCheck(terminationTypeMask))
                    {
                        ended = CheckValueInBounds(valueSource, terminationTypeMask, matrix);
                    }
                    // Equilibrium runs only if the bounds test did not end the step, so the tester
                    // gets no sample on a poll where the bound was crossed.
                    if (!ended && GetDoTestEquilibrium(terminationTypeMask))
                    {
                        ended = CheckEquilibrium(valueSource, matrix);
                    }
                }
            }
            return ended;
        }

        /// <summary>
        /// Rebuilds the three value-based bits from the step's current settings; call it before
        /// CreateResults, which only builds its scratch file when one of them is set.
        /// </summary>
        public void UpdateStepTerminationType()
        {
            TerminateOnGreaterThanBounds = false;
            TerminateOnLessThanBounds = false;
            TerminateOnEquilibrium = false;
            // A bounds test needs the check enabled and a real variable: an empty id or the None
            // variable leaves both bounds bits off.
            if (StepTerminationBoundsCheckEnabled
                && StepTerminationBoundsCheckVariableId != Guid.Empty
                && StepTerminationBoundsCheckVariableId != RheologyScalarIds.NoneVariable)
            {
                // Only GreaterThan selects the upper bound; every other check type is treated as a
                // lower bound.
                if (StepTerminationBoundsCheckType == StepTerminationBoundsCheckType.GreaterThan)
                {
                    TerminateOnGreaterThanBounds = true;
                }
                else
                {
                    TerminateOnLessThanBounds = true;
                }
            }
            if (StepTerminationEquilibriumEnabled
                && StepTerminationEquilibriumVariableId != Guid.Empty
                && StepTerminationEquilibriumVariableId != RheologyScalarIds.NoneVariable)
            {
                TerminateOnEquilibrium = true;
                // A new tester is made on each call, so samples gathered before a later update are
                // discarded.
                EquilibriumTester = new StepTerminationEquilibrium(StepTerminationPercentTolerance, StepTerminationConsecutiveWithin);
            }
        }

        /// <summary>
        /// Only Unknown is rewritten; a reason already set by a test, such as MaxTime, passes
        /// through.
        /// </summary>
        protected static StepTerminationReason UpdateTerminationReasonAtEndOfStep(StepTerminationReason reason)
        {
            StepTerminationReason result = reason;
            if (result == StepTerminationReason.Unknown)
            {
                result = StepTerminationReason.Normal;
            }
            return result;
        }

        #region private

        /// <summary>
        /// A MaxTime of zero or less disables the limit; with MaxTime 30 the step ends once 30000
        /// ms have passed.
        /// </summary>
        private bool CheckStepTime(ref TimeSpan timeDifference)
        {
            var ended = false;
            var seconds = Step.MaxTime;
            if (seconds > 0)
            {
                if (timeDifference.TotalMilliseconds >= seconds * 1000)
                {
                    ended = true;
                    TerminationReason = StepTerminationReason.MaxTime;
                }
            }

            return ended;
        }

        /// <summary>
        /// Compares strictly, so a value equal to the bound does not end the step: with a
        /// GreaterThan bound of 100, a reading of 100 keeps running and 100.1 ends with
        /// BoundExceeded. A NaN reading skips the comparison. Greater-than is checked first, and
        /// less-than runs only when greater-than is not active.
        /// </summary>
        private bool CheckValueInBounds(TerminationValue valueSource, StepTerminationTypes terminationTypeMask, ResultsMatrix matrix)
        {
            var ended = false;
            var startReadBounds = DateTime.UtcNow;
            double value = GetValueToTest(StepTerminationBoundsCheckVariableId, valueSource, matrix);
            if (!double.IsNaN(value))
            {
                if (GetDoTestGreaterThanBounds(terminationTypeMask))
                {
                    if (value > StepTerminationBoundsCheckValue)
                    {
                        ended = true;
                        TerminationReason = StepTerminationReason.BoundExceeded;
                    }
                }
                else if (GetDoTestLessThanBounds(terminationTypeMask))
                {
                    if (value < StepTerminationBoundsCheckValue)
                    {
                        ended = true;
                        TerminationReason = StepTerminationReason.BoundExceeded;
                    }
                }

                TimeToReadLastTerminationValue = (DateTime.UtcNow - startReadBounds).TotalMilliseconds;
            }

            return ended;
        }

        /// <summary>
        /// Only non-NaN values reach the tester, so a missing reading leaves the tester's state
        /// unchanged.
        /// </summary>
        private bool CheckEquilibrium(TerminationValue valueSource, ResultsMatrix matrix)
        {
            var ended = false;
            double value = GetValueToTest(StepTerminationEquilibriumVariableId, valueSource, matrix);
            if (!double.IsNaN(value))
            {
                if (EquilibriumTester.Test(value))
                {
                    ended = true;
                    TerminationReason = StepTerminationReason.Equilibrium;
                }
            }
            return ended;
        }

        /// <summary>
        /// FromMatrix reads the last point of the live matrix and gives NaN when it has no points
        /// or lacks the variable. Calculated and FromInstrument compute the value in the scratch
        /// matrix. Any other source gives NaN, which every test treats as no reading.
        /// </summary>
        private double GetValueToTest(Guid variableId, TerminationValue valueSource, ResultsMatrix matrix)
        {
            double result = double.NaN;
            switch (valueSource)
            {
                case TerminationValue.FromMatrix:
                    if (matrix.PointCount > 0)
                    {
                        if (matrix.ContainsVariable(variableId))
                        {
                            result = matrix.GetDouble(variableId, matrix.PointCount - 1);
                        }
                        else if (!_missingVariables.Contains(variableId))
                        {
                            // The first miss of a variable is remembered and, when the step has an
                            // instrument, reported as a warning naming the variable and step;
                            // later misses stay silent.
                            _missingVariables.Add(variableId);
                            if (Step.Instrument is not null)
                            {
                                string message = string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.NotifyMissingStepTerminationVariable, variableId, Step.Name);
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 33204, message);
                            }
                        }
                    }
                    break;
                case TerminationValue.Calculated:
                case TerminationValue.FromInstrument:
                    result = GetValueToTestWithCalculation(variableId, valueSource);
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Clears the scratch matrix to a single point, writes each base variable for the target at
        /// index 0, then reads the target back from that point; for shear rate the values written
        /// are velocity and gap. Depends on CreateResults having set Matrix.
        /// </summary>
        private double GetValueToTestWithCalculation(Guid variableId, TerminationValue valueSource)
        {
            double result = double.NaN;
            var required = FindRequiredVariables(variableId);
            if (required is not null)
            {
                Matrix.RemoveAllPoints();
                Matrix.AddPoint();
                foreach (var intermediate in required.BaseVariables)
                {
                    var intermediateValue = GetIntermediateValue(intermediate, valueSource);
                    Matrix.SetValue(intermediate, 0, intermediateValue, 0);
                }
                result = Matrix.GetDouble(variableId, 0);
            }
            return result;
        }

        /// <summary>
        /// FromInstrument reads live values except elapsed time, which is the seconds since the
        /// step's start time, e.g. 12.5 for a step started 12.5 s ago; Calculated asks the step for
        /// the value instead.
        /// </summary>
        private double GetIntermediateValue(Guid variableId, TerminationValue valueSource)
        {
            double result;
            if (valueSource == TerminationValue.FromInstrument)
                if (variableId == VariableConstants.TimeSeconds)
                    result = (DateTime.UtcNow - Step.StepStartTime).TotalSeconds;
                else
                    result = Step.Instrument.GetValue(variableId);
            else
                result = Step.GetStepTerminationValueToTest(variableId);
            return result;
        }

        /// <summary>
        /// Returns the cached entry for a variable; the first time a variable is seen a new entry
        /// is stored and returned, and later reads find the cached entry.
        /// </summary>
        private RequiredVariables FindRequiredVariables(Guid variableId)
        {
            RequiredVariables result = null;
            foreach (RequiredVariables required in _requiredVariablesList)
            {
                if (required.VariableBeingCalculated == variableId)
                {
                    result = required;
                    break;
                }
            }
            // On a miss the base list is chosen by variable: each raw measured variable needs only
            // itself, shear rate needs velocity and gap, time and zone time need elapsed seconds,
            // and any other variable gets all eight raw variables.
            if (result is null)
            {
                if (variableId == VariableConstants.Gap
                        || variableId == VariableConstants.Temperature
                        || variableId == VariableConstants.Torque
                        || variableId == VariableConstants.OscillatoryTorque
                        || variableId == VariableConstants.Displacement
                        || variableId == VariableConstants.OscillatoryDisplacement
                        || variableId == VariableConstants.Velocity
                        || variableId == VariableConstants.NormalForce)
                {
                    _requiredVariablesList.Add(new RequiredVariables(variableId, new List<Guid>
                                    {variableId}));
                }
                else if (variableId == VariableConstants.ShearRate)
                {
                    _requiredVariablesList.Add(new RequiredVariables(variableId, new List<Guid>
                                    {VariableConstants.Velocity,
                                    VariableConstants.Gap}));
                }
                else if (variableId == VariableConstants.TimeSeconds || variableId == VariableConstants.ZoneTimeSeconds)
                {
                    _requiredVariablesList.Add(new RequiredVariables(variableId, new List<Guid>
                                    {VariableConstants.TimeSeconds}));
                }
                else
                {
                    _requiredVariablesList.Add(new RequiredVariables(variableId,
                        new List<Guid>{   VariableConstants.Gap,
                                            VariableConstants.Temperature,
                                            VariableConstants.Torque,
                                            VariableConstants.OscillatoryTorque,
                                            VariableConstants.Displacement,
                                            VariableConstants.OscillatoryDisplacement,
                                            VariableConstants.Velocity,
                                            VariableConstants.NormalForce} ));
                }
                // The entry just added is last in the list, so it is returned now and found in the
                // cache on later calls.
                result = _requiredVariablesList[_requiredVariablesList.Count - 1];
            }
            return result;
        }

        /// <summary>
        /// Builds the scratch results file only if a value-based test is on and the step has an
        /// instrument; otherwise Matrix stays unset.
        /// </summary>
        public void CreateResults()
        {
            if (TerminateOnEquilibrium || TerminateOnGreaterThanBounds || TerminateOnLessThanBounds)
            {
                if (Step.Instrument is not null)
                {
                    ResultsFile = new ResultsFileAr(true, "");
                    var geometryManager = Step.Instrument.GeometryManager;
                    if (geometryManager is not null)
                    {
                        // The selected geometry is passed to the scratch file as a clone, and only
                        // when it implements ICloneable.
                        if(geometryManager.SelectedGeometry is ICloneable geometry)
                        {
                            ResultsFile.SetGeometry(geometry.Clone() as IGeometry);
                        }
                    }
                    // The zone takes its procedure and ramp type from the step's results zone when
                    // results exist, otherwise from the step itself; either way Matrix becomes
                    // that zone's matrix.
                    if (Step.Results is not null)
                    {
                        IResultsZone zone = ResultsFile.InsertZone(0, Step.ResultsZone.ProcedureType, Step.ResultsZone.RampType,
                            CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, FromExperiment.SetUpdateFromMemory,
                            false, false, false, false);
                        Matrix = zone.Matrix;
                    }
                    else
                    {
                        IResultsZone zone = ResultsFile.InsertZone(0, Step.ProcedureType, Step.RampType,
                            CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, FromExperiment.SetUpdateFromMemory,
                            false, false, false, false);
                        Matrix = zone.Matrix;
                    }
                }
            }
        }

        /// <summary>
        /// This method determines whether to record for future display, the variable name used to terminate the step or reach equilibrium.
        /// This method sets ARScalarIds.ArStepTerminationAsRun and ARScalarIds.ArStepEquilibriumAsRun.
        /// </summary>
        public void MakeTerminationAsRunScalars()
        {
            StoreVariableName(StepTerminationBoundsCheckEnabled, StepTerminationBoundsCheckVariableId, ARScalarIds.ArStepTerminationAsRun);
            // After both names are stored, the step's has-been-run scalar is set to true.
            StoreVariableName(StepTerminationEquilibriumEnabled, StepTerminationEquilibriumVariableId, ARScalarIds.ArStepEquilibriumAsRun);
            ((SuperValue)Step.GetScalar(ARScalarIds.ArStepHasBeenRun)).SetValue(true);
        }

        /// <summary>
        /// Writes an empty string when the check is off, the id is empty or the variable is not
        /// found, so an earlier name is replaced rather than left in place.
        /// </summary>
        private void StoreVariableName(bool enabled, Guid testVariableId, Guid targetScalarId)
        {
            var scalarText = string.Empty;
            if (enabled && testVariableId != Guid.Empty)
            {
                var terminationVariable = ApplicationHelper.VariablesHandler.GetVariable(testVariableId);
                if (terminationVariable is not null)
                {
                    // Format with no "{0}" (i.e. omit any prefixes like unit names), no override ("locked in").
                    scalarText = terminationVariable.GetCurrentName(ApplicationHelper.VariablePreferences, "{0}", null);
                }
            }
            ((SuperValue)Step.GetScalar(targetScalarId)).SetValue(scalarText);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the scratch results file; the null assignment makes a second Dispose a no-op
        /// for it.
        /// </summary>
        virtual protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ResultsFile is not null)
                {
                    ResultsFile.Dispose();
                    ResultsFile = null;
                }
            }
        }

        #endregion
    }
}
