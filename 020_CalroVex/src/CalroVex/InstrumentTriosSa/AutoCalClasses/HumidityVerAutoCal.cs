/*
 * Runs the humidity verification auto-calibration. It collects the documents behind the results
 * files held by the AutoCal base and asks the registered "HumidityVerSetTransformation" whether
 * those files can be transformed. It then applies that transformation's commit step through the
 * document manager and reports the outcome as notifications. IsReadyToAnalyze decides when
 * DoCalibration should run, based on the execution service's next test and on whether any results
 * files are held. Failures are reported as notifications rather than thrown, except when the
 * transformation is not registered.
 */
using System;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.Mercury.General.Transformations;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosSa.AutoCalClasses
{
  public class HumidityVerAutoCal : AutoCal
  {
    public HumidityVerAutoCal(
      IMercuryInstrument instrument,
      IExecutionService executionService,
      Guid guid,
      INotificationService logger = null)
      : base(instrument, executionService, guid, logger)
    {
    }

    public override bool CancelOnError => false;

    public override void DoCalibration()
    {
      MainAppNotify.NotifyNoDialog(NotificationLevel.Info, (ushort) 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Analyzing, Resources.HumidityVerification)), (Exception) null, false);
      // Only an application implementing IDocViewApp exposes the document manager needed to apply
      // the transformation; otherwise a debug notification is logged and the method returns
      // without doing anything else.
      if (!(MainApp.App is IDocViewApp app))
      {
        MainAppNotify.NotifyNoDialogDebug("MainApp as IDocViewApp is null! Not completing AutoCalibration", (Exception) null, false);
      }
      else
      {
        IDocumentManager documentManager = app.DocumentManager;
        // Each results file's Doc is cast to IAppDoc because the document manager transforms
        // documents, while CanTransform below works on the results files themselves.
        System.Collections.Generic.List<IAppDoc> appDocList = new System.Collections.Generic.List<IAppDoc>();
        foreach (IResultsFile resultsFile in (System.Collections.Generic.IEnumerable<IResultsFile>) this.ResultsFiles)
          appDocList.Add(( IAppDoc) resultsFile.Doc);
        AutoCalResult autoCalResult = new AutoCalResult();
        // With no results files, the transformation is never looked up and only an informational
        // notice is raised.
        if ( appDocList.Count > 0 )
        {
        // The lookup is cast with as, so a transformation registered under this name that does not
        // implement IMercuryAutoCalSupportedTransformation throws the same exception as a missing
        // one.
        IMercuryAutoCalSupportedTransformation transformationBase = AnalysisManager.Instance.GetTransformation("HumidityVerSetTransformation") as IMercuryAutoCalSupportedTransformation;
        if (transformationBase == null)
          throw new Exception("No Humidity Verification Transformation registered with plugin instrument");
        // CanTransform fills autoCalResult, but both failure messages take their localized reason
        // from transformationBase.LastResult.
        if (transformationBase.CanTransform(this.ResultsFiles, out autoCalResult))
        {
          // The "#CommitApply" suffix selects the transformation's commit step; a non-empty
          // returned list counts as success, and an empty one is reported as an error with a
          // dialog.
          if (documentManager.Transform(appDocList, "HumidityVerSetTransformation#CommitApply").Count > 0)
          {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, (ushort) 10834, string.Format(Resources.AutoCalibration, string.Format(Resources.Successfull, Resources.HumidityVerification)), (Exception) null, false);
          }
          else
          {
            MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort) 10830, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(transformationBase.LastResult)), (Exception) null, false, false);
          }
        }
        else
        {
            MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort) 10834, string.Format(Resources.AutoCalFailed, AutoCalStates.GetLocalizedAutoCalResult(transformationBase.LastResult)), (Exception) null, false, false);
        }
       }
        else
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, (ushort) 10834, "Auto Humidity Verification  \"No results found!\"", (Exception) null, false);
        }
      }
    }

    public override bool DoValidation() => throw new NotImplementedException();

    public override bool IsReadyToAnalyze
    {
      get
      {
        // PeekTest looks at the upcoming test; each of the three checks below also requires at
        // least one results file, so with none the calibration is never ready.
        var testThatWillBeExecuted = ExecutionService.PeekTest();
        //if there isn't a test executing, but we have a results file, then start autocal
        if (testThatWillBeExecuted == null && ResultsFiles.Count > 0) return true;
        // if there is a test executing but it isn't a autocal test, and we have a results file, go head and process
        if (testThatWillBeExecuted != null && testThatWillBeExecuted.AutoCalibrationGuid != Guid && ResultsFiles.Count > 0) return true;
        //if we are a validation test and we have a resultsfile, we want to analyze this too
        return IsValidationTest(testThatWillBeExecuted) && ResultsFiles.Count > 0;
      }
    }
  }
}
