/*
 * Runs the Raman conditioning step. It reads the synchronize mode and event delay time from the
 * procedure and passes them to the selected Raman accessory. It starts the Raman experiment unless
 * the mode is SynchronizeBtwnSteps. It then records a trail item holding that choice and the
 * accessory. InitializeParameters declares both scalars with null defaults.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Raman;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning;

/// <summary>
/// Internal step implementation for conditioning raman step
/// </summary>
internal class ConditioningRamanStep : ProcedureNoDataStep {
    #region Constructors

    public ConditioningRamanStep(IProcedure stepToRun, ArInstrument instrumentToUse)
        : base(stepToRun, instrumentToUse) {
        // Like the conditioning options step, only a procedure whose type is ConditioningOptions
        // is accepted.
        CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.ConditioningOptions, nameof(stepToRun));
    }

    public ConditioningRamanStep() { }

    public ConditioningRamanStep(IProcedure stepToRun) : base(stepToRun) { }

    #endregion Constructors

    #region Overrides of BaseConditioningStep

    public override ProcedureType ProcedureType => ProcedureType.ConditioningOptions;

    public override int RampType => (int)RampTypeId.Raman;

    public override void InitializeParameters(IProcedure procedure, ArInstrument instrument) {
        AddScalar(procedure, ARScalarIds.ARRamanStepSynchronize, null);
        AddScalar(procedure, ARScalarIds.ARProcedureEventDelayTime, null);
    }

    #endregion Overrides of BaseConditioningStep


    protected int EventSynchronize => GetIntParameter(ARScalarIds.ARRamanStepSynchronize);

    protected double DelayTime => GetParameter(ARScalarIds.ARProcedureEventDelayTime);
    

    protected override InstrumentARComms.ActualCommsError PerformStep()
    {
        
        var error = InstrumentARComms.ActualCommsError.NoError;
        if (CheckContinue(error))
        {
            // The as cast gives null when no Raman accessory is selected or it is not a
            // RamanAccessory. In that case settings and start are skipped, but the trail item is
            // still added with a null accessory.
            var accessory = Accessories.GetSelectedAccessory(ArAccessoryType.Raman)
                                     as RamanAccessory;
            if (accessory != null)
            {
                accessory.SetSettings(EventSynchronize, DelayTime);
                // When synchronizing between steps the experiment is not started here; the trail
                // item's boolean records that case.
                if (EventSynchronize != (int)RamanStepSynchronize.SynchronizeBtwnSteps)
                {
                    accessory.StartRamanExperiment();
                }                
            }

            // The trail item is created with Enabled set to true for every synchronize mode.
            RunTrail?.AddTrailItem(new ConditioningRamanTrailItem(EventSynchronize==(int)RamanStepSynchronize.SynchronizeBtwnSteps, accessory) { Enabled = true });
        }

        return (error);
    }
}
