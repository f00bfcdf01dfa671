/*
 * Handles monotonic LS1 data on top of ApexDataProcessor: each record goes to the base monotonic
 * processing, and Finish signals the data router complete. EnsureResultsCreated builds results at
 * most once. It creates the results object and the reducer, fills name, path, run info, procedure,
 * geometry, specimen and steps inside a transaction, then wires data router events and creates the
 * graph data provider. Last, it hands the results to the initialization and save callbacks,
 * schedules an autosave, and pushes the test setup and clamp constants to the router.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
  using CommonComponents.InstrumentElectroForce;
  using CommonComponents.InstrumentElectroForce.Geometry;
  using CommonComponents.ResultsHandler;
  using CommonComponents.ResultsHandler.InstrumentGeneral;
  using ElectroForceData.Data;
  using ElectroForceData.Data.Readers;
  using ElectroForceData.Ls1Events;
  using System;
  using System.IO;
  using CalroVex.Common.Variables;
  using CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction;
  using CalroVex.Utils;
  using CommonComponents.General;

  public class MonotonicDataProcessor : ApexDataProcessor, IApexDataProcessor
  {
    public MonotonicDataProcessor(
      ApexTestSetup apexTestSetup,
      IVariablesManager variablesManager,
      Action<IResultsFile> onResultsInitialized,
      INotifyable2 logger,
      Func<(string, string, string)> getInstrumentInfo,
      CreateGraphDataProvider createGraphDataProvider,
      Func<ApexTestSetup, double, IDataReducer> reducerFactory,
      IDocViewApp docViewApp,
      Action<IResultsFile> saveResults,
      bool loadedFromFile = false)
      : base(apexTestSetup, variablesManager, onResultsInitialized, logger, getInstrumentInfo, createGraphDataProvider, reducerFactory, docViewApp, saveResults, null, loadedFromFile)
    {
    }

    public void ProcessData(Ls1Data data, long currentDataLength)
    {
      this.ProcessMonotonicData(data, currentDataLength);
    }

    public void Finish()
    {
      this.SignalDataRouterComplete();
    }

    /// <summary>
    /// Returns true right away when results already exist. When CanCreateResults rejects the setup
    /// it returns false, and _results stays null.
    /// </summary>
    public bool EnsureResultsCreated(ApexTestSetup testSetup, string fullFileName)
    {
      if (_results != null)
        return true;

      if (CanCreateResults(testSetup))
      {
        _results = new ResultsFileLS1(_logger);
        // This reducer is chosen from the test setup alone.
        _dataReducer = DataReducerFactory.SelectReducerByTestSetup(testSetup);

        SetUpMonotonicResults(testSetup, _results, fullFileName);

        return true;
      }

      return false;
    }

    private void SetUpMonotonicResults(ApexTestSetup testSetup, IResultsFileLS1 results, string fullFileName)
    {
      // Only the object setup runs inside the transaction. Event wiring and callbacks happen after
      // it closes.
      using (var transaction = Transaction.On(results))
      {
        results.CreateDefaultObjects();

        var testName = SelectTestName(testSetup);
        var fileDirectory = Path.GetDirectoryName(fullFileName);
        // The path is the loaded file's directory joined with the test name. For example,
        // "data\run.dat" and test name "T1" give "data\T1".
        results.FullFileName = Path.Combine(fileDirectory, SelectTestName(testSetup));
        results.Name = testName;

        // The tuple order is name, serial number, then user. When loaded through Ls1ResultsLoader,
        // all three are empty strings.
        var (instrumentName, serialNumber, loggedInUserAtRunStart) = _getInstrumentInfo();

        results.RunDateTime = testSetup.RunDateTime;
        results.InstrumentName = instrumentName;
        results.LoggedInUserAtRunStart = loggedInUserAtRunStart;
        results.InstrumentSerialNumber = serialNumber;

        CreateMonotonicProcedureAndGeometry(results, testSetup);
      }

      results.DataRouter.UiRequestDataProvider += OnUiRequestDataProvider;

      this.CreateGraphDataProvider(testSetup);

      results.DataRouter.ActiveDocumentChanged += OnActiveDocumentChanged;

      // The loader's local resultsFile is assigned here, before the save callback runs.
      _onResultsInitialized(results);

      _saveResults(results);

      _docViewApp.ScheduleAutoSave(60);

      // This must follow CreateGraphDataProvider so that the router receives the provider created
      // for this setup.
      results.DataRouter.RaiseLs1GraphDataProviderChanged(_ls1GraphDataProvider);

      results.DataRouter.HandleTestSetup(testSetup);

      // Stress and strain constants are raised only when clamp geometry exists.
      if (results.ClampGeometry != null)
      {
        var ls = results.ClampGeometry.LinearStressConstant;
        var le = results.ClampGeometry.LinearStrainConstant;
        results.DataRouter.RaiseStressStrainConstantsChangedEvent(ls, le);
      }
    }

    private void CreateMonotonicProcedureAndGeometry(IResultsFileLS1 results, ApexTestSetup testSetup)
    {
      var procedure = new Procedure
      {
        InstrumentType = InstrumentType.LS1,
        ProcedureType = ProcedureType.Monotonic
      };
      results.SetProcedure(procedure);

      var clampGeometry = CreateGeometry(testSetup.Specimen);
      results.SetClampGeometry(clampGeometry);
      results.SetSpecimen(testSetup.Specimen);

      // The monotonic test from the setup supplies the steps, after the procedure, geometry and
      // specimen are set.
      results.SetMonotonicSteps(testSetup.MonotonicTest);
    }
  }
}
