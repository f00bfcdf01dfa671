using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.Common.PublicInterfaces.PrismUtility;

using System.Windows.Forms;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryTGATestService;



namespace CalroVex.MercuryTGACalibrationService
{
  /// <summary>
  /// Implements the Temperature and DTA Tga calibration service.
  /// </summary>
  internal class TgaCalibrationService : MercuryCommonCalibrationService.CalibrationService, ITgaCalibrationService, RequestCenter.IRequestHandler
  {
    /// <summary>
    /// Backs CurieVerifyCalIfFail, which is saved to and restored from the last used file.
    /// </summary>
    private bool _doTemperature = false;
    private bool _doDta = false;
    private bool _curieVerifyCalIfFail = false;
    private IUnitsService _unitService = null;
    /// <summary>
    /// Format version written first in the last used file; the DTA test is read back only when the
    /// stored version is at least this value.
    /// </summary>
    private const int LastUsedVersion = 2;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="instrumentService">Instrument service to use for accessing the instrument.</param>
    /// <param name="testService">The test service to be queried.</param>
    /// <param name="executionService">The execution service to use for starting and stopping tests.</param>
    public TgaCalibrationService(IMercuryInstrument instrumentService, ITestService testService,
      IExecutionService executionService)
      : base(instrumentService, testService, executionService)
    {
      // Resolved once here and handed to every electromagnet segment inserted into a Curie test.
      _unitService = Resolve<IUnitsService>();
      // From here on, requests routed by the request center reach HandleRequest.
      RequestCenter.RequestCenter.Manager.RegisterHandler(this);
    }

    #region Implementation of IRequest

    /// <summary>
    /// Process a request from the request dispatching service.
    /// </summary>
    /// <param name="request">The request to process.</param>
    /// <returns>True if the request has been handled.</returns>
    public override bool HandleRequest(RequestCenter.IRequest request)
    {
      //Only applies to this module!
      if (!request.Facility.Equals("CalibrationService") && !request.Facility.Equals("AutoCalibrationTabView"))
        return false;
      // Set inside the UI delegate and read after InvokeForUI returns, so it only holds the
      // delegate's result if that call waits for the delegate to finish.
      bool handled = false;
      CalroVex.Utils.MainApp.App.InvokeForUI(new NoArgumentDelgate(() =>
      {   //Can be called by no window specific stuffs
        string strCommand = request.Command;

        switch (strCommand)
        {
          case "Temperature":
            // Only records the checkbox state; handled stays false so the base service also sees
            // the request.
            _doTemperature = request.Info["checked"].Equals("true");
            handled = false;
            break;
          case "CalibrationTgaDta":
            _doDta = request.Info["checked"].Equals("true");
            handled = true;
            break;
          case "OnQueueAllCommand":
            // Suppresses the confirmation prompt in OnQueueAllCommand while both queue calls run,
            // and is cleared again at the end of this case.
            _silentQueueAll = true; //APPLICATION_CLOSE - Silent
            if (_doTemperature)
            {
              //Queue up the proper temperature calibration
              OnQueueAllCommand("TempCal");
              // After the temperature queue, the current test is set to the standard named Alumel,
              // or null when no standard has that name.
              var standards = (IEnumerable<MercuryTemperatureKCellStandard>)TestService.TemperatureStandardList;
              TestService.Current.Standard = standards.Where(x => x.UserName == "Alumel").FirstOrDefault();
              TestService.Current.SampleName = "Alumel";
            }
            if (_doDta)
            {
              // DTA is queued only on this model; an empty argument sends OnQueueAllCommand down
              // the DTA path.
              if (Instrument.Cortex.Model == MercuryInstrumentModels.MercuryTGA2970)
              {
                //Also queue up the DTA
                OnQueueAllCommand("");
              }
            }
            _silentQueueAll = false;
            handled = true;
            break;
          case "SupportedCalibrations":
            // Adds nothing unless the caller supplies a SupportedCalibrations list, yet still
            // counts the request as handled. The Which value chooses between the Auto/Semi-Auto
            // set and the Temperature/DTA set.
            if (request.InfoEx.ContainsKey("SupportedCalibrations"))
            {
              if (request.InfoEx["Which"].Equals("2"))
              {
                if (Instrument.Cortex.Model != MercuryInstrumentModels.DscMC60)
                {
                  (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Auto");
                  (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Auto");
                }
                (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Semi-Auto");
                (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Semi-Auto");
              }
              else
              {
                (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Temperature");
                (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Temperature");
                (request.InfoEx["SupportedCalibrations"] as List<string>).Add("DTA");
                (request.InfoEx["SupportedCalibrations"] as List<string>).Add("CalibrationTgaDta");
                // Which equal to 1 additionally adds the Weight entries.
                if (request.InfoEx["Which"].Equals("1"))
                {
                  (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Weight");
                  (request.InfoEx["SupportedCalibrations"] as List<string>).Add("Weight");
                }
              }
            }
            handled = true;
            break;

          // Any other command stays unhandled here and goes to the base service.
          default:
            break;
        }
      }));

      //If not handled above, pass it on to the CalibrationModule for handling.
      return handled ? true : base.HandleRequest(request);
    }
    #endregion
    #region Overrides of CalibrationService

    /// <summary>
    /// Validate all tests and the Cal Sequence.
    /// </summary>
    protected override void ValidateAllTests()
    {
      // Each list may be null; ValidateListTests skips a null list.
      ValidateListTests(CurieCalTests);
      ValidateListTests(CurieVerifyTests);
    }

    /// <summary>
    /// This service has no per-type selection flags, so choosing a type changes nothing.
    /// </summary>
    public override void SelectCalibrationType(CalibrationTypes calibrationType)
    {
    }

    /// <summary>
    /// Validate the contained tests.
    /// </summary>
    /// <param name="tests"></param>
    private void ValidateListTests(List<ITest> tests)
    {
      if (tests == null)
        return;
      foreach (var test in tests)
      {
        test.ValidateTest();
      }
    }

    /// <summary>
    /// Loads the last used file
    /// </summary>
    public override void LoadLastUsedTests()
    {
      MercuryFile file = new MercuryFile(MercuryKnownFileType.LastUsedCalSequence);
      // A missing or unreadable file keeps the current tests, and LastUsedLoaded is not raised.
      if (!Instrument.Cortex.ReadFile(file, null))
        return;
      try
      {
        using (MemoryStream stream = new MemoryStream(file.Data.ToArray()))
        {
          // Fields are read in the exact order SaveTestsToLastUsedFile writes them, so both
          // methods must change together.
          BinaryReader reader = new BinaryReader(stream);
          //Read version
          int version = reader.ReadInt32();
          // Assigns through the property setters so bindings get notified.
          CurieCalVerifyAfterCal = reader.ReadBoolean();
          CurieVerifyCalIfFail = reader.ReadBoolean();
          int curieCalCount = reader.ReadInt32();
          // The old tests are disposed before being replaced, so no other list may still hold
          // them.
          if (CurieCalTests != null)
          {
            foreach (var test in CurieCalTests)
            {
              test.Dispose();
            }
          }
          CurieCalTests = new List<ITest>();
          for (int i = 0; i < curieCalCount; i++)
          {
            ITest test = ReadTestFromStream(reader);
            // Electromagnet segments are rebuilt to fit this instrument, since a stored file may
            // come from hardware with a different magnet setup.
            RemoveOrAddElectroSegment(test);
            test.UpdateTemplate = true;
            CurieCalTests.Add(test);
          }
          RaisePropertyChanged(nameof(CurieCalTests));
          int curieVerifyCount = reader.ReadInt32();
          if (CurieVerifyTests != null)
          {
            foreach (var test in CurieVerifyTests)
            {
              test.Dispose();
            }
          }
          CurieVerifyTests = new List<ITest>();
          for (int i = 0; i < curieVerifyCount; i++)
          {
            ITest test = ReadTestFromStream(reader);
            RemoveOrAddElectroSegment(test);
            test.UpdateTemplate = true;
            CurieVerifyTests.Add(test);
          }
          RaisePropertyChanged(nameof(CurieVerifyTests));
          // Version 1 files have no DTA test, so DtaTest keeps its previous value.
          if (version >= LastUsedVersion)
          {
            DtaTest = ReadTestFromStream(reader);
            RaisePropertyChanged(nameof(DtaTest));
          }
        }
      }
      catch (Exception e)
      {
        // A failure part way through can leave some lists already replaced; ReInitialize is raised
        // so the UI resets.
        NotificationService.LogDebugMessage("Could not load last used calibration file due to exception, defaulting to new experiments: " + e, false, null);
        //If this failed, invoke the re-initialize events, don't want for there to be 1/2 filled in values.
        RaisePropertyChanged("ReInitialize");
      }
      //We're done, notify that page is loaded, different then UI template updated, this is the file.
      RaisePropertyChanged("LastUsedLoaded");
    }

    /// <summary>
    /// Try to update all of the tests with a generated guid, or empty if the instrument is
    /// a 5500. This will allow future sequencing support on a per feature basis.
    /// </summary>
    /// <param name="tests">The list of tests to update</param>
    /// <returns>The provided list</returns>
    private List<ITest> ApplyGuidIf5500AndSequencing(List<ITest> tests)
    {
      // The 5500 always gets an empty Guid; other models go through the shared sequencing rule.
      if (Instrument.Cortex.Model == MercuryInstrumentModels.MercuryTGA5500)
      {
        foreach (var test in tests)
        {
          test.AutoCalibrationGuid = Guid.Empty;
        }
        return tests;
      }
      return ApplyGuidIfSequencing(tests);
    }
    /// <summary>
    /// Remove unsupported segments and add the needed one for Tcurie.
    /// </summary>
    /// <param name="test"></param>
    private void RemoveOrAddElectroSegment(ITest test)
    {
      // Removes every electromagnet segment, one per match, before deciding whether to add one
      // back.
      foreach (var segment in test.Procedure.Segments.Where(x => x is CalroVex.MercuryCommonTestService.Model.ElectroMagnetSegment).ToList())
      {
        test.Procedure.Segments.Remove(test.Procedure.Segments.FirstOrDefault(x => x is CalroVex.MercuryCommonTestService.Model.ElectroMagnetSegment));
      }
      // Without a Curie magnet the test keeps no electromagnet segment at all.
      if (!Instrument.PCU.HasCurieMagnet)
        return;
      // Assumes the standard is a MercuryTemperatureKCellStandard; any other type throws an
      // InvalidCastException here.
      if (((MercuryTemperatureKCellStandard)test.Standard).IsCurie)
      {
        if (test.TestType == MercuryProcedureType.TemperatureAutoCalibration | test.TestType == MercuryProcedureType.TemperatureSemiAutoCalibration)
        {
          if (!test.Procedure.Segments.Any(x => x is CalroVex.MercuryCommonTestService.Model.ElectroMagnetSegment))
          {
            //THe following is the 2nd index if the there is a carrier gas stabilization, or the 1st if there is not.
            test.Procedure.Segments.Insert(test.CheckBox1 ? 2 : 1, new MercuryCommonTestService.Model.ElectroMagnetSegment(_unitService, Instrument));
          }
        }
      }
    }
    /// <summary>
    /// Called to retrieve all of the tests that should be queued or scheduled for running.
    /// </summary>
    /// <returns>The list of tests.</returns>
    public override List<ITest> GatherTests()
    {
      List<ITest> tempList = new List<ITest>();
      // When both lists exist, CurieCalVerifyAfterCal decides which group runs first. An empty
      // list still takes this branch and simply adds nothing.
      if (CurieCalTests != null && CurieVerifyTests != null)
      {
        //This is a sequence of experiments, 2 groups, order matters, and
        //verify after is on for Cal, so combine appropriately
        if (CurieCalVerifyAfterCal)
        {
          //Cal first, accumulate all calibrate then all verify
          var calList = TestService.DeepCloneTests(CurieCalTests);
          calList.AddRange(TestService.DeepCloneTests(CurieVerifyTests));
          // The combined list gets its Guids applied and is cloned again, so queued tests never
          // share instances with the stored lists.
          tempList.AddRange(TestService.DeepCloneTests(ApplyGUID(calList)));
        }
        else
        {
          var verifyList = TestService.DeepCloneTests(CurieVerifyTests);
          verifyList.AddRange(TestService.DeepCloneTests(CurieCalTests));
          tempList.AddRange(TestService.DeepCloneTests(ApplyGUID(verifyList)));
        }

      }
      else if (CurieVerifyTests != null)
      {
        if (CurieVerifyTests.Count != 0)
          tempList.AddRange(TestService.DeepCloneTests(ApplyGUID(CurieVerifyTests)));
      }
      else if (CurieCalTests != null)
      {
        if (CurieCalTests.Count != 0)
          tempList.AddRange(TestService.DeepCloneTests(ApplyGUID(CurieCalTests)));
      }
      // Every gathered test takes the current directory and default tokens, and calibrations are
      // renamed after their standard.
      foreach (var test in tempList)
      {
        test.FileDirectory = FileDirectory;
        test.Tokens = ApplicationService.DefaultTokens;
        ReNameTempCalKCellSampleName(test);
      }
      return tempList;
    }
    private static void ReNameTempCalKCellSampleName(ITest test)
    {
      // Only temperature calibrations are renamed; the sample name becomes the standard's user
      // name.
      if (test.TestType == MercuryProcedureType.TemperatureAutoCalibration | test.TestType == MercuryProcedureType.TemperatureSemiAutoCalibration)
      {
        test.SampleName = test.Standard.UserName;
      }
    }

    /// <summary>
    /// Save the tests to last used file for recalling later.
    /// </summary>
    public override void SaveTestsToLastUsedFile()
    {
      try
      {
        List<byte> totalBytes = new List<byte>();
        using (MemoryStream stream = new MemoryStream())
        {
          using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
          {
            // Write order defines the file format read back by LoadLastUsedTests. A null list is
            // stored with a count of zero.
            writer.Write(LastUsedVersion);
            writer.Write(CurieCalVerifyAfterCal);
            writer.Write(CurieVerifyCalIfFail);
            writer.Write(CurieCalTests == null ? 0 : CurieCalTests.Count);
            if (CurieCalTests != null)
            {
              foreach (ITest test in CurieCalTests)
              {
                AddTestToStream(writer, test);
              }
            }
            writer.Write(CurieVerifyTests == null ? 0 : CurieVerifyTests.Count);
            if (CurieVerifyTests != null)
            {
              foreach (ITest test in CurieVerifyTests)
              {
                AddTestToStream(writer, test);
              }
            }
            // The DTA test is always written last, which is where a version 2 reader expects it.
            AddTestToStream(writer, DtaTest);
            // Copied while the writer is still open; BinaryWriter.Write on a MemoryStream goes
            // straight to the stream.
            totalBytes.AddRange(stream.ToArray());
          }
        }
        var command = new MercuryWriteFileCommand("LastUsedCalSequence.calseq");
        command.Data.AddRange(totalBytes);
        // The result is only reported to the user; nothing is retried.
        var result = Instrument.SendCommand(command, null);
        if (result.Result != CalroVex.MercuryDeviceSupport.InstrumentCommandResult.ResultOK)
        {
          MainAppNotify.NotifyNoDialog(NotificationLevel.SevereFault, 10000,
            "Failed uploading to instrument: " + result.Result, null, false);
        }
        else
        {
          MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 2020,
            ThermalResources.Properties.Resources.LastCalSequenceSaved, null, false);
        }
      }
      catch (Exception e)
      {
        MainAppNotify.NotifyNoDialog(NotificationLevel.SevereFault, 10000,
          "Failed to send last used cal to the instrument due to exception: " + e, null, false);
      }
    }

    /// <summary>
    /// Pseudo method that does not apply to this module.
    /// </summary>
    /// <param name="silent">Is a silent check requested?</param>
    /// <returns>True if test are ok to run.</returns>
    protected override bool CheckForInputs(bool silent = false)
    {//Tga has no attachments that are validated atm.
      return true;
    }
    /// <summary>
    /// Method that starts running the calibration
    /// </summary>
    /// 
    /// <param name="arg"></param>
    protected override void OnRunAllCommand(object arg)
    {
      // TempCal goes to the base handler; any other argument runs only the DTA test.
      if ((string)arg == "TempCal")
      {
        base.OnRunAllCommand(arg);
        return;
      }
      ExecutionService.Start.Execute(SendDtaToQueue());
      //Inform about starting
      TAMessageBox.Show(MainApp.App.MainForm, Resources.CalibrationStartTitle,
         Resources.CalitionStartedMessage, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Method to generate a run sequence and send it to the out going running queue.
    /// </summary>
    protected override void OnQueueAllCommand(object arg)
    {
      // Any argument other than TempCal queues just the DTA test.
      if ((string)arg == "TempCal")
      {
        base.OnQueueAllCommand(arg);
        return;
      }
      SendDtaToQueue();

      //let the user know that it worked
      string[] responseStr = ThermalResources.Properties.Resources.CalibrationSentToRunningQueueFormat.Split('|');
      // When silent, the prompt is skipped and the view still switches to Experiments.
      if (!_silentQueueAll)
      {
        if (TAMessageBox.Show(MainApp.App.MainForm, Resources.CalibrationGeneratedTitle,
          string.Format(responseStr[0], 1),
           MessageBoxButtons.YesNo, MessageBoxIcon.Information, () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tga_Model_CalibrationService_MercuryTGACalibrationService_ModalDialogDefaultResultProvider>().MercuryTGACalibrationService_TgaCalibrationService_PromptCalibrationGenerated()) != DialogResult.Yes) return;
      }

      ((IDocViewApp)MainApp.App).CurrentContext = "Experiments";
    }

    /// <summary>
    /// Sends the current test to the scheduling editor.
    /// </summary>
    protected override void OnSchedAllCommand(object arg)
    {
      if ((string)arg == "TempCal")
      {
        base.OnSchedAllCommand(arg);
        return;
      }
      // ApplyGUID is applied and then the test is cloned, so the scheduled copy is separate from
      // DtaTest.
      ITgaTest test = (ITgaTest)((ICloneable)ApplyGUID(DtaTest)).Clone();
      SaveTestsToLastUsedFile();
      SchedulingService.PopUpAddNewSchedule(new List<ITest>() { test });
    }

    /// <summary>
    /// Send the dta to queue, but not all of the other tests.
    /// </summary>
    /// <returns></returns>
    private ITest SendDtaToQueue()
    {
      // Queues a clone of DtaTest with current settings and saves the last used file first.
      // Returns the clone that was queued.
      ITgaTest calibrationTest = (ITgaTest)((ICloneable)ApplyGUID(DtaTest)).Clone();
      calibrationTest.FileDirectory = FileDirectory;
      calibrationTest.Tokens = ApplicationService.DefaultTokens;
      ReNameTempCalKCellSampleName(calibrationTest);
      SaveTestsToLastUsedFile();
      SendToRunningQueue(new List<ITest>() { calibrationTest });
      return calibrationTest;
    }
    #endregion

    #region Implementation of ITgaCalibrationService

    /// <summary>
    /// The list of experiments for the 300C calibration.
    /// </summary>
    public List<ITest> CurieCalTests
    {
      get { return _curieCalTests; }
      set
      {
        _curieCalTests = value;
        RaisePropertyChanged(nameof(CurieCalTests));
      }
    }

    private List<ITest> _curieCalTests;
    /// <summary>
    /// The list of experiments for the 300C verify.
    /// </summary>
    public List<ITest> CurieVerifyTests
    {
      get { return _curieVerifyTests; }
      set
      {
        _curieVerifyTests = value;
        RaisePropertyChanged(nameof(CurieVerifyTests));
      }
    }
    private bool _curieCalVerifyAfterCal = false;

    private List<ITest> _curieVerifyTests;
    /// <summary>
    /// Should the verify be sent after the calibration?
    /// </summary>
    public bool CurieCalVerifyAfterCal
    {
      get { return _curieCalVerifyAfterCal; }
      set
      {
        _curieCalVerifyAfterCal = value;
        RaisePropertyChanged(nameof(CurieCalVerifyAfterCal));
      }
    }
    /// <summary>
    /// THe Curie Runall functions were removed, however we need to know
    /// if the transition segment should be added during generate so it can be cloned
    /// </summary>
    public bool CurieVerifyCalIfFail
    {
      get { return _curieVerifyCalIfFail; }
      set
      {
        _curieVerifyCalIfFail = value;
        RaisePropertyChanged(nameof(CurieVerifyCalIfFail));
      }
    }

    private ITest _dtaTest;
    /// <summary>
    /// The Dta calibration experiment
    /// </summary>
    public ITest DtaTest
    {
      get { return _dtaTest; }
      set
      {
        _dtaTest = value;
        RaisePropertyChanged(nameof(DtaTest));
      }
    }
    #endregion

    /// <summary>
    /// Gives InvokeForUI a concrete delegate type for the lambda.
    /// </summary>
    private delegate void NoArgumentDelgate();
  }
}
