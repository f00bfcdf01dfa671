/*
 * Measures one point of a steady-state flow sweep. DoPoint sends the point's controlled value and
 * zeroes displacement. It then waits briefly and reads data in repeated sample periods until the
 * point reaches equilibrium, is accepted or abandoned, runs out of time, the step ends or comms
 * fail. Each reading feeds a steady-state handler chosen by control mode. Each reading is also
 * added as a row to a per-point matrix, which is published as the instrument's last waveform, and
 * it refreshes the real-time zone. TerminationReason is the shared state: DoPoint resets it, and
 * the loops, the user calls and CopyTerminationReason set it. StoreData then saves the point,
 * attaches its thinned data and mirrors the stored row into the real-time zone.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
using System;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

class SteadyStateFlowPoint : FlowPoint
{
    /// <summary>
    /// One request serves every point. DoPoint drives its hooks in order: AtStartOfPoint, then
    /// AtStartOfSamplePeriod and AtEndOfSamplePeriod for each period, then CompleteRequestForPoint.
    /// </summary>
    SteadyStateFlowRequest DataRequest { get; set; }

    FlowSweepHandler SweepHandler { get; set; }

    /// <summary>
    /// Replaced for every point inside DoPoint. It is null until the first point reaches
    /// measurement, so the mean updates must not run before that.
    /// </summary>
    SteadyState _steadyState = null;

    /// <summary>
    /// Replaced at the start of every sample period and used to decide when that period's reading
    /// loop stops.
    /// </summary>
    StepTime _samplePeriodTime;

    FlowSweepStep SweepStep
    {
        get { return this.Step as FlowSweepStep; }
    }

    public StepTime PointTime { get; set; }

    PointTerminationReason TerminationReason { get; set; }

    /// <summary>
    /// A point that ended with no data, or was abandoned by the user, is neither completed nor
    /// stored. Any other reason is stored, including TimeExpired, UserAccepted and Not.
    /// </summary>
    public bool DoStorePoint
    {
        get
        {
            return !(this.TerminationReason == PointTerminationReason.NoData || this.TerminationReason == PointTerminationReason.UserAbandoned);
        }
    }

    /// <summary>
    /// Not means that no reason has been recorded yet. Any other value ends both the sample-period
    /// loop and the point loop.
    /// </summary>
    bool PointStillRunning
    {
        get
        {
            return this.TerminationReason == PointTerminationReason.Not;
        }
    }

    private ResultsMatrix _pointDataResultsMatrix = null;
    /// <summary>
    /// Point data with more rows than this is thinned before it is attached to the results.
    /// </summary>
    private const int MaxPointDataResultsPoints = 100;

    public SteadyStateFlowPoint(FlowSweepHandler sweepHandler, FlowSweepStep step)
        : base(step)
    {
        CheckParameter.ForNull(sweepHandler);
        this.SweepHandler = sweepHandler;
        this.DataRequest = new SteadyStateFlowRequest(step, CommsRequestFlags.ForceReadTransEnd, step.Instrument, this);
    }

    protected SteadyStateFlowPoint()
    {
    }

    public override ActualCommsError DoPoint(int pointNumber, double timeOfPoint, double timeOfLastPoint, StepTime stepTime)
    {
        // Requires the step to have at least one point.
        CheckParameter.ForMinimum(this.Step.PointCount, 1);
        // Reset first, so that an accept, an abandon or a reason left from the previous point does
        // not end this one.
        this.TerminationReason = PointTerminationReason.Not;
        this.DataRequest.AtStartOfPoint();

        ActualCommsError failReason = this.SweepHandler.SendPointValue(pointNumber);

        if (this.Step.CheckContinue(failReason))
        {
            // Shows the newly applied value and blanks the measured fields before any data
            // arrives.
            this.UpdateRealTimeAppliedValue();

            failReason = this.Step.ZeroDisplacement();

            if (this.Step.CheckContinue(failReason))
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();

                // The status display is saved and restored around the fixed, non-overridable
                // equilibrating wait of 1.
                StatusControlDisplayItems statusDisplaySettings = this.Step.StatusDisplay;
                using (var waiter = new WaitTimeHandler(1, Properties.Resources.Equilibrating, AllowUserOverride.No, this.Step.Instrument))
                {
                    failReason = waiter.Wait();
                }

                this.Step.StatusDisplay = statusDisplaySettings;

                if (this.Step.CheckContinue(failReason))
                {
                    this.Step.StatusText1 = Properties.Resources.PerformingPoint;

                    // The point's time limit is this point's maximum time.
                    // CheckMaxPointTimeExceeded tests it, and the readout reports the time taken
                    // against it.
                    this.PointTime = new StepTime() { Duration = this.SweepStep.GetMaxPointTime(pointNumber) };

                    // Must run before the reading loop, because UpdatePointDataResults writes into
                    // the matrix created here.
                    this.InitializePointDataResults();

                    // Under stress control a stress-flow handler judges steadiness; otherwise a
                    // rate-flow handler does. Both use the sweep's percent tolerance, its count of
                    // consecutive readings within tolerance, and this request.
                    if (this.Step.ControllingStress)
                    {
                        this._steadyState = new SteadyStateFlowStressHandler(this.SweepStep.PercentTolerance, this.SweepStep.ConsecutiveWithinTolerance, this.DataRequest);
                    }
                    else
                    {
                        this._steadyState = new SteadyStateFlowRateHandler(this.SweepStep.PercentTolerance, this.SweepStep.ConsecutiveWithinTolerance, this.DataRequest);
                    }

                    double samplePeriod = this.SweepStep.GetSamplePeriod(pointNumber);

                    // Each pass reads one full sample period and tests equilibrium only if the
                    // point is still live. CheckMaxPointTimeExceeded comes last in the loop
                    // condition, so short-circuiting means it sets TimeExpired only when nothing
                    // else has already stopped the point.
                    bool loop = false;
                    do
                    {
                        failReason = this.ReadDataForSamplePeriod(samplePeriod);

                        if ((this.Step.CheckContinue(failReason) && this.PointStillRunning) && !this.Step.HasStepEnded)
                        {
                            if (this._steadyState.TestEquilibrium())
                            {
                                this.TerminationReason = PointTerminationReason.Equilibrium;
                            }

                            this.UpdateRealTimeMeans();

                            this.DataRequest.AtEndOfSamplePeriod();
                        }

                        loop = ((((this.Step.CheckContinue(failReason) && !this.Step.HasStepEnded) && this.PointStillRunning) && !this.CheckMaxPointTimeExceeded()));
                    } while (loop);

                    // If the step itself ended while the point had no reason, the step's reason is
                    // copied onto the point.
                    this.CopyTerminationReason();

                    // The request is completed with the final reason only when comms succeeded and
                    // the point is to be stored.
                    if ((this.Step.CheckContinue(failReason) && this.DoStorePoint))
                    {
                        failReason = this.DataRequest.CompleteRequestForPoint(this.TerminationReason);
                    }
                }
            }
        }
        return failReason;
    }

    public override ActualCommsError SendInitialValues()
    {
        return this.DataRequest.SendInitialValues();
    }

    /// <summary>
    /// The measured quantity is the one not controlled. Under stress control the velocity means are
    /// shown as shear rate; otherwise the torque means are shown as stress. Percent change is shown
    /// as it is.
    /// </summary>
    void UpdateRealTimeMeans()
    {
        using (Transaction zoneTransaction = Transaction.On(this.SweepStep.RealTimeResultsZone))
        {
            if (this.SweepStep.ControllingStress)
            {
                this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARMeanShearRate, this.Step.Instrument.VelocityToShearRate(this._steadyState.Mean));
                this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARLastMeanShearRate, this.Step.Instrument.VelocityToShearRate(this._steadyState.LastMean));
            }
            else
            {
                this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARMeanShearStress, this.Step.Instrument.TorqueToStress(this._steadyState.Mean));
                this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARLastMeanShearStress, this.Step.Instrument.TorqueToStress(this._steadyState.LastMean));
            }

            this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARPercentChange, this._steadyState.PercentChange);
        }
    }

    /// <summary>
    /// The applied value is shown in the controlled variable's own terms. Torque and velocity are
    /// shown raw, while stress and rate are converted from the instrument's torque or velocity. The
    /// measured means, percent change, sample time left and point time taken are set to NaN until
    /// the first reading.
    /// </summary>
    void UpdateRealTimeAppliedValue()
    {
        using (Transaction zoneTransaction = Transaction.On(this.SweepStep.RealTimeResultsZone))
        {
            switch (this.SweepStep.Controlling)
            {
                case ControlledFlowVariable.Torque:
                    this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARAppliedTorque, this.SweepHandler.CurrentControlledValue);
                    break;
                case ControlledFlowVariable.Stress:
                    this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARAppliedShearStress, this.Step.Instrument.TorqueToStress(this.SweepHandler.CurrentControlledValue));
                    break;
                case ControlledFlowVariable.Velocity:
                    this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARAppliedAngularVelocity, this.SweepHandler.CurrentControlledValue);
                    break;
                case ControlledFlowVariable.Rate:
                    this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARAppliedShearRate, this.Step.Instrument.VelocityToShearRate(this.SweepHandler.CurrentControlledValue));
                    break;
            }

            if (this.SweepStep.ControllingStress)
            {
                this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARMeanShearRate, double.NaN);
                this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARLastMeanShearRate, double.NaN);
            }
            else
            {
                this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARMeanShearStress, double.NaN);
                this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARLastMeanShearStress, double.NaN);
            }

            this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARPercentChange, double.NaN);

            this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARSampleTimeLeft, double.NaN);
            this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARPointTimeTaken, double.NaN);
        }
    }

    bool CheckMaxPointTimeExceeded()
    {
        // Zero time left counts as expired, and it also records TimeExpired as the reason.
        bool exceeded = this.PointTime.TimeLeft <= 0;

        if (exceeded)
        {
            this.TerminationReason = PointTerminationReason.TimeExpired;
        }
        return exceeded;
    }

    protected ActualCommsError ReadDataForSamplePeriod(double time)
    {
        // A new timer of the given length starts now for this period. The length comes from
        // GetSamplePeriod for the point.
        this._samplePeriodTime = new StepTime(time, DateTime.UtcNow);

        this.DataRequest.AtStartOfSamplePeriod();

        ActualCommsError failReason;
        bool loop = false;
        do
        {
            // Each pass makes one request, recalculates the steady state, adds a row of point data
            // and refreshes the means.
            failReason = this.DataRequest.Request();

            if (this.Step.CheckContinue(failReason))
            {
                this._steadyState.Calculate();

                this.UpdatePointDataResults(this.DataRequest);

                this.UpdateRealTimeMeans();

                // The times are divided by 1000 for display, so 2500 left shows as 2.5. They are
                // written only while the period has not overrun.
                if (this._samplePeriodTime.TimeLeft >= 0)
                {
                    using (Transaction zoneTransaction = Transaction.On(this.Step.RealTimeResultsZone))
                    {
                        this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARSampleTimeLeft, this._samplePeriodTime.TimeLeft / 1000);
                        this.SweepStep.SetCurrentPointRealTimeValue(ARVariableConstants.ARPointTimeTaken, this.PointTime.TimeTaken / 1000);
                    }
                }

                if (this.PointStillRunning)
                {
                    // Step termination conditions other than equilibrium are checked against the
                    // step's own values. If the step has ended, the period stops at once.
                    if (this.Step.CheckStepEnded(TerminationValue.FromStep, StepTerminationTypes.AllExceptEquilibrium))
                    {
                        break;
                    }
                }
            }

            // The period keeps reading while strictly positive time remains, the point is live,
            // comms succeed and the step has not ended.
            loop = ((this._samplePeriodTime.TimeLeft > 0) && this.PointStillRunning && this.SweepStep.CheckContinue(failReason) && !this.Step.HasStepEnded);
        } while (loop);

        // Set after every period, so it is false for every period except the first of each point.
        this._steadyState.FirstSamplePeriod = false;
        return failReason;
    }

    public override string StoreData(int pointNumber)
    {
        string errorMessage = string.Empty;

        // Abandoned and no-data points return an empty message without writing anything.
        if (this.DoStorePoint)
        {
            using (Transaction resultsTransaction = Transaction.On(this.Step.Results))
            {
                // Store the point in the results.
                errorMessage = this.Step.StoreData(new SteadyStateFlowDataWrapper(DataRequest));

                // An empty message means the point was stored, and only then are the attachment
                // and the real-time copy made.
                if (errorMessage.Length == 0)
                {
                    if (this.SweepStep.DoSavePointData)
                    {
                        this.StorePointDataResults();
                    }
                    this.StorePointToRealTimeResults();
                }
            }
        }
        return errorMessage;
    }

    /// <summary>
    /// Copies the last row of the step results into row 0 of the real-time zone matrix for each
    /// variable that the zone contains. Each value is copied as a string or a double to match its
    /// column's storage type. Variables missing from the zone are skipped.
    /// </summary>
    protected void StorePointToRealTimeResults()
    {
        IResultsZone realTimeResults = this.Step.RealTimeResultsZone;

        using (Transaction zoneTransaction = Transaction.On(realTimeResults))
        {
            using (Transaction transaction = Transaction.On(this.Step.Results))
            {
                // This is the row that StoreData has just added.
                int lastPoint = this.Step.Results.PointCount - 1;

                for (int i = 0; i < this.Step.Results.VariableCount; i++)
                {
                    Guid variableId = this.Step.Results.GetVariable(i);

                    if (((IResultsZoneMain)realTimeResults).Matrix.ContainsVariable(variableId))
                    {
                        if (this.Step.Results.GetColumnStorageType(i) == ValueStorageType.String)
                        {
                            ((IResultsZoneMain)realTimeResults).Matrix.SetValue(variableId, 0, this.Step.Results.GetString(i, lastPoint));
                        }
                        else
                        {
                            ((IResultsZoneMain)realTimeResults).Matrix.SetValue(variableId, 0, this.Step.Results.GetDouble(i, lastPoint));
                        }
                    }
                }
            }
        }
    }

    public override void AllPointsCompleted()
    {
        // Clears the waveform matrix that InitializePointDataResults published.
        this.Step.Instrument.LastWaveformMatrix = null;
    }

    public override bool IsStepComplete(StepTime stepTime)
    {
        // The end of the step is not decided by this point type.
        return false;
    }

    /// <summary>
    /// Sets the point's reason to UserAccepted. The loops see it at their next check, and the point
    /// is then stored. Because DoPoint resets the reason, this only has effect while a point is
    /// running.
    /// </summary>
    public void AcceptPoint()
    {
        this.TerminationReason = PointTerminationReason.UserAccepted;
    }

    /// <summary>
    /// Stops the point at the loops' next check. The request is not completed and nothing is
    /// stored.
    /// </summary>
    public void AbandonPoint()
    {
        this.TerminationReason = PointTerminationReason.UserAbandoned;
    }

    protected void InitializePointDataResults()
    {
        // The new matrix becomes the instrument's last waveform, tagged with a graph type that
        // matches the control mode.
        this._pointDataResultsMatrix = this.CreatePointDataResults();
        this.Step.Instrument.LastPointGraphType = this.Step.ControllingStress ? ArPointDataDefinitions.PointGraphTypeSteadyStateTorqueFlowInformation : ArPointDataDefinitions.PointGraphTypeSteadyStateVelocityFlowInformation;
        this.Step.Instrument.LastWaveformMatrix = this._pointDataResultsMatrix;
    }

    private ResultsMatrix CreatePointDataResults()
    {
        // Stress control records time, strain, displacement and percent strain. Other modes record
        // time, torque and shear stress.
        Guid[] variableList = this.Step.ControllingStress ? TorquePointDataVariables : VelocityPointDataVariables;

        ResultsMatrix resultsMatrix = new ResultsMatrix();

        foreach (var variableId in variableList)
        {
            resultsMatrix.AddVariable(variableId, ValueStorageType.Double);
        }
        return resultsMatrix;
    }

    static readonly Guid[] TorquePointDataVariables = new Guid[]{ARVariableConstants.ARPointDataTimeSeconds,
                                                    ARVariableConstants.ARPointDataStrain, ARVariableConstants.ARPointDataDisplacement, ARVariableConstants.ARPointDataPercentStrain
                                                   };

    static readonly Guid[] VelocityPointDataVariables = new Guid[]{ARVariableConstants.ARPointDataTimeSeconds,
                                                     ARVariableConstants.ARPointDataTorque, ARVariableConstants.ARPointDataShearStress
                                                    };

    protected void UpdatePointDataResults(CalroVex.Rheology.AR.InstrumentAR.Flow.IFlowData data)
    {
        using (Transaction t = Transaction.On(this._pointDataResultsMatrix))
        {
            // The index of the row about to be added, because it is taken before AddPoint.
            int pointNumber = this._pointDataResultsMatrix.PointCount;
            this._pointDataResultsMatrix.AddPoint();

            this._pointDataResultsMatrix.SetValue(ARVariableConstants.ARPointDataTimeSeconds, pointNumber, data.Time);

            // The reading's gap is used for the strain and stress conversions.
            GapValue gapValue = new GapValue(data.Gap);

            if (this.Step.ControllingStress)
            {
                this._pointDataResultsMatrix.SetValue(ARVariableConstants.ARPointDataDisplacement, pointNumber, data.Displacement);
                this._pointDataResultsMatrix.SetValue(ARVariableConstants.ARPointDataStrain, pointNumber, this.Step.Instrument.DisplacementToStrain(data.Displacement, gapValue));
                this._pointDataResultsMatrix.SetValue(ARVariableConstants.ARPointDataPercentStrain, pointNumber, this.Step.Instrument.DisplacementToPercentStrain(data.Displacement, gapValue));
            }
            else
            {
                this._pointDataResultsMatrix.SetValue(ARVariableConstants.ARPointDataTorque, pointNumber, data.Torque);
                this._pointDataResultsMatrix.SetValue(ARVariableConstants.ARPointDataShearStress, pointNumber, this.Step.Instrument.TorqueToStress(data.Torque, gapValue));
            }
        }
    }

    protected void StorePointDataResults()
    {
        using (Transaction t = Transaction.On(this._pointDataResultsMatrix))
        {
            ResultsMatrix results = this._pointDataResultsMatrix;
            // Only more than 100 rows are thinned, so exactly 100 rows are attached as they are.
            if (results.PointCount > MaxPointDataResultsPoints)
            {
                results = this.ReducePointDataResults();
            }

            // The attachment goes on the last row of the step results, which is the point that
            // StoreData just stored.
            int lastPointNo = this.Step.Results.PointCount - 1;

            Guid attachmentType = this.Step.ControllingStress ? ArPointDataDefinitions.PointGraphTypeSteadyStateTorqueFlowInformation : ArPointDataDefinitions.PointGraphTypeSteadyStateVelocityFlowInformation;

            this.Step.Results.AddPointAttachment(lastPointNo, new Attachment(
                                                 AttachmentType.TextFile,
                                                 results,
                                                 AttachmentVisualNotification.ShowGraphType,
                                                 attachmentType
                                             ));
        }
    }

    ResultsMatrix ReducePointDataResults()
    {
        // Builds an empty matrix with the same columns, then steps through the source by a
        // fractional stride of rows/100, truncated to a row index. For example, 250 rows give a
        // stride of 2.5 and pick rows 0, 2, 5, 7, 10 and so on: 100 rows in total.
        ResultsMatrix newResults = this.CreatePointDataResults();

        using (Transaction t = Transaction.On(this._pointDataResultsMatrix))
        {
            double factor = this._pointDataResultsMatrix.PointCount / (double)MaxPointDataResultsPoints;
            double nextPoint = 0;
            for (int srcPointNumber = 0; srcPointNumber < this._pointDataResultsMatrix.PointCount; srcPointNumber = (int)nextPoint)
            {
                newResults.AddPoint();
                for (int j = 0; j < newResults.VariableCount; j++)
                {
                    newResults.SetValue(j, newResults.PointCount - 1, this._pointDataResultsMatrix.GetDouble(newResults.GetVariable(j), srcPointNumber));
                }

                nextPoint += factor;
            }
        }
        return newResults;
    }

    public double GetStepTerminationValueToTest(Guid variableId)
    {
        // Delegates to the request, which holds the readings.
        return this.DataRequest.GetStepTerminationValueToTest(variableId);
    }

    void CopyTerminationReason()
    {
        // Only a step end with no point reason is mapped: BoundExceeded, Equilibrium and MaxTime
        // get their point counterparts. Any other step reason leaves Not, which DoStorePoint still
        // treats as storable.
        if (this.Step.HasStepEnded && this.TerminationReason == PointTerminationReason.Not)
        {
            switch (this.Step.TerminationReason)
            {
                case StepTerminationReason.BoundExceeded:
                    this.TerminationReason = PointTerminationReason.BoundExceeded;
                    break;
                case StepTerminationReason.Equilibrium:
                    this.TerminationReason = PointTerminationReason.Equilibrium;
                    break;
                case StepTerminationReason.MaxTime:
                    this.TerminationReason = PointTerminationReason.TimeExpired;
                    break;
            }
        }
    }
}
}
