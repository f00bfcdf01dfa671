/*
 * Runs a creep test in two stages on one step object: a creep stage and then a recovery stage.
 * After the first run ends, OnStepEnded clears IsFirstStage. The next InitializeForPerform then
 * rewrites the procedure parameters for recovery and resets the step before handing over to the
 * base creep initialization. Zone names and displacement zeroing follow IsRecoveryStep, and the
 * zone name also carries a running number.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
using System.Globalization;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Properties;

class CreepRecoveryStep : CreepStep, IMultiStageStep
{
    public CreepRecoveryStep(IProcedure stepToRun, ArInstrument instrumentToUse)
        : base(stepToRun, instrumentToUse)
    {
        // Only this constructor starts the object in the creep stage.
        this.IsFirstStage = true;
    }

    public CreepRecoveryStep()
        : base()
    {
    }

    public CreepRecoveryStep(IProcedure stepToRun)
        : base(stepToRun)
    {
    }

    public override int RampType
    {
        get
        {
            return 34;
        }
    }

    public override int DataRampType
    {
        get
        {
            return 1;
        }
    }

    protected override ActualCommsError InitializeForPerform()
    {
        // For the second stage the procedure is turned into a recovery run. Torque and stress are
        // set to zero, and the total time is taken from the single recovery time. The temperature
        // wait and equilibration are switched off. ResetStep runs only after these writes and
        // before the base initialization.
        if (this.IsFirstStage == false)
        {
            this.SetParameter(RheologyScalarIds.ProcedureTorque, 0);
            this.SetParameter(RheologyScalarIds.ProcedureStress, 0);
            this.SetParameter(RheologyScalarIds.ProcedureTotalTime, this.GetParameter(ARScalarIds.ARProcedureSingleRecoveryTime));
            this.SetBoolParameter(RheologyScalarIds.ProcedureWaitForTemperature, false);
            this.SetParameter(RheologyScalarIds.ProcedureEquilibrationTime, 0);

            this.ResetStep();
        }

        return base.InitializeForPerform();
    }

    protected override void OnStepEnded()
    {
        base.OnStepEnded();
        // The flag is cleared after the base handling, so that the next InitializeForPerform sees
        // the second stage.
        this.IsFirstStage = false;
    }

    protected override bool GetDoZeroDisplacement()
    {
        // During recovery the displacement is left as it is rather than zeroed. Every other case
        // follows the base rule.
        if (this.IsRecoveryStep)
        {
            return false;
        }

        return base.GetDoZeroDisplacement();
    }

    protected override string GetUniqueStepName(string stepName)
    {
        // With a results file, the name passed in is replaced by the stage's zone name and
        // numbered one past the file's count. For example, a count of 2 gives "name - 3". Without
        // a file, the name is returned unchanged.
        if (this.ResultsFile != null)
        {
            stepName = this.IsRecoveryStep ? Resources.CreepRecoveryStep2ZoneName : Resources.CreepRecoveryStep1ZoneName;
            return string.Format(CultureInfo.CurrentCulture, "{0} - {1}", stepName, ((IResultsFileMain)this.ResultsFile).Count + 1);
        }
        return stepName;

    }

    public bool IsFirstStage { get; private set; }

    /// <summary>
    /// Declares two stages and that a next stage is always needed after the first.
    /// </summary>
    public int MaxStageCount
    {
        get { return 2; }
    }

    public bool NextStageRequired
    {
        get { return true; }
    }
}
}
