/*
 * Keeps a flow ramp procedure's end-value limits in step with its start values by listening to
 * procedure scalars. Each constructor serves one instrument interface family. It lets the base
 * class set up the shared state and then hooks SuperValueChanged on whichever of the shear rate,
 * angular velocity, stress and torque scalars the procedure bucket holds. A change to one of these
 * scalars calls the matching end-limit setter. Dispose removes the same handlers before handing
 * off to the base, so a disposed view model stops reacting to scalars it still shares with the
 * document.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using System.Linq;
using System.Collections.Generic;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
  /// <summary>
  /// The sweep view model derives from this class and adds a controlled-variable selector on top of
  /// these scalar hooks.
  /// </summary>
  public class AresFlowRampViewModel : BaseAresFlowViewModel
  {

    public AresFlowRampViewModel(
      IResultsDoc doc,
      ScalarBucket scalars,
      List<ILimitsPool> limits,
      ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
      // Runs only after the base constructor has finished, because the hooks read
      // ProcedureScalarBucket from the base.
      HookScalarHandlers();
    }

    public AresFlowRampViewModel(
      IResultsDoc doc,
      ScalarBucket scalars,
      List<ILimitsPool> limits,
      CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
      : base(doc, scalars, limits, instrument)
    {
      HookScalarHandlers();
    }

    private void HookScalarHandlers()
    {
      // Each scalar is hooked only if the bucket contains it. A procedure without, say, a torque
      // scalar gets no torque handler, and Get is never called for that id.
      if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureShearRate))
        ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureShearRate).SuperValueChanged += ProcedureShearRateChanged;

      if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureAngularVelocity))
        ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAngularVelocity).SuperValueChanged += ProcedureAngularVelocityChanged;

      if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureStress))
        ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureStress).SuperValueChanged += ProcedureStressChanged;

      if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureTorque))
        ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTorque).SuperValueChanged += ProcedureTorqueChanged;

    }

    private void ProcedureRampModeChanged(object sender, SuperValueChangedEventArgs e)
    {
      SetProcedureShearRateLimit();
      SetProcedureEndShearRateLimit();
      SetProcedureAngularVelocityLimit();
      SetProcedureEndAngularVelocityLimit();
      SetProcedureEndStressLimit();
      SetProcedureEndTorqueLimit();
    }

    /// <summary>
    /// Each of the four handlers maps one start scalar to its own end limit: shear rate to end
    /// shear rate, angular velocity to end angular velocity, stress to end stress, and torque to
    /// end torque.
    /// </summary>
    private void ProcedureShearRateChanged(object sender, SuperValueChangedEventArgs e)
    {
      SetProcedureEndShearRateLimit();
    }

    private void ProcedureAngularVelocityChanged(object sender, SuperValueChangedEventArgs e)
    {
      SetProcedureEndAngularVelocityLimit();
    }

    private void ProcedureStressChanged(object sender, SuperValueChangedEventArgs e)
    {
      SetProcedureEndStressLimit();
    }

    private void ProcedureTorqueChanged(object sender, SuperValueChangedEventArgs e)
    {
      SetProcedureEndTorqueLimit();
    }

    private void SetProcedureShearRateLimit()
    {
    }

    private void SetProcedureEndShearRateLimit()
    {
      var val = ValidatableProperties["ProcedureShearRate"].DoubleValue;
      var isStartStartPositive = val >= 0;
    }

    private void SetProcedureAngularVelocityLimit()
    {
    }

    private void SetProcedureEndAngularVelocityLimit()
    {
    }

    private void SetProcedureEndStressLimit()
    {
    }

    private void SetProcedureEndTorqueLimit()
    {
    }

    public override void Dispose()
    {
      // Uses the same Contains checks as HookScalarHandlers, so only scalars that could have been
      // hooked are touched. The handlers are removed before base.Dispose runs.
      if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureShearRate))
        ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureShearRate).SuperValueChanged -= ProcedureShearRateChanged;

      if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureAngularVelocity))
        ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureAngularVelocity).SuperValueChanged -= ProcedureAngularVelocityChanged;

      if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureStress))
        ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureStress).SuperValueChanged -= ProcedureStressChanged;

      if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureTorque))
        ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureTorque).SuperValueChanged -= ProcedureTorqueChanged;

      base.Dispose();
    }
  }
}
