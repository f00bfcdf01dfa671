using System;

using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace Trios.DocTabs
{
  public class ExperimentTabEnableHelper
  {
    private readonly ResultsDoc _resultsDoc;

    // This is a copy of the process from Infrastructure\TriosUniqueIds.cpp.
    private Guid stepRepeatOn = new Guid(" C078562B-21A8-4145-B506-5743A8277ADD");

    public ExperimentTabEnableHelper(ResultsDoc resultsDoc)
    {
      _resultsDoc = resultsDoc;
    }

    // is document ran in the past and/or open with a run in the past?
    public bool DoEnableGeometryForm
    {
      get
      {
        bool doEnableGeometryForm = false;
        // A null document leaves the form disabled.
        if (_resultsDoc != null)
        {
          // This means an opened results document (doc open but not running, let them view conditions and allow reload analysis for current user)
          if (_resultsDoc.RunningState == RunningState.Open) // original file open doc enters with Open, "Stopped()" is not called.
          {
            // An open results document can edit geometry only while the instrument is idle and the
            // user may create geometries.
            doEnableGeometryForm = !EuphylliaAppWrap.Instance.Instrument.IsRunning &&
                                   !EuphylliaAppWrap.Instance.Instrument.IsBusy &&
                                   Trios.EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting);
          }
          else if (_resultsDoc.RunningState == RunningState.Running) // This means an opened results document that is running (other Trios has a document open that is running it)
          {
          }
          else
          {
            // Any other state needs both the geometry-create and the modify-experiment-params
            // rights.
            doEnableGeometryForm = Trios.EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting) &&
                                   MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.FileModifyExperimentParamsSetting);
          }
        }

        return doEnableGeometryForm;
      }
    }

    // is document ran in the past and is open (may be open/not running but done for example to reload analysis)
    public bool DoEnableSampleForm
    {
      get
      {
        bool doEnableSampleForm = false;
        if (_resultsDoc != null)
        {
          switch (_resultsDoc.RunningState)
          {
            case RunningState.Open:
              doEnableSampleForm = true;
              break;
            case RunningState.Running:
              doEnableSampleForm = false;
              break;
            default:
              // More commonly This is where we allow a reload of analysis is possible (though other things may get disabled)
              doEnableSampleForm = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.FileModifyExperimentParamsSetting);
              break;
          }
        }

        return doEnableSampleForm;
      }
    }

    // has the document completed a run?
    public bool IsDocumentRun
    {
      // These two properties do not check the document for null and throw if it is null.
      get { return _resultsDoc.RunningState == RunningState.RunCompleted; }
    }

    // is document actually running?
    public bool IsDocumentRunning
    {
      get { return _resultsDoc.RunningState == RunningState.Running; }
    }

    /// <summary>
    /// Only the auxiliary and hydraulic instrument types listed here can be read-only, and only
    /// when step repeat is on somewhere in the procedure. All other types, and a null instrument,
    /// give false.
    /// </summary>
    public bool IsReadOnly
    {
      get
      {
        // By design.
        IInstrument instr = _resultsDoc.Instrument;
        if (instr != null)
        {
          switch (instr.InstrumentType)
          {
            case InstrumentType.LightAux:
            case InstrumentType.ElectricAux:
            case InstrumentType.RheologyAux:
            case InstrumentType.LightSubAux:
            case InstrumentType.ElectricSubAux:
            case InstrumentType.MagneticSubAux:
            case InstrumentType.ElectricHydraulic:
              return ProcedureHasStepRepeatOn(_resultsDoc.Procedure);
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Depth-first search: true if this procedure or any step at any depth has the step-repeat
    /// scalar set to true.
    /// </summary>
    private bool ProcedureHasStepRepeatOn(IProcedure procedure)
    {
      if (procedure != null)
      {
        if (procedure.ScalarPool.ContainsScalar(stepRepeatOn) && procedure.ScalarPool.GetScalar(stepRepeatOn).GetBool())
          return true;

        for (int i = 0; i < procedure.StepCount; i++)
        {
          if (ProcedureHasStepRepeatOn(procedure.GetStep(i)))
            return true;
        }
      }

      return false;
    }
  }
}
