/*
 * Rebuilds the palette of segment templates that procedures can be built from, and keeps existing
 * tests in step with changes on the instrument, gas modules, limits, application and calibration
 * services. Each property-change handler reacts only to the property names it checks and either
 * calls UpdateSegments, pushes new values into segments of existing tests, or revalidates tests.
 * Some handlers run their work on a background task, so UpdateSegments builds a new collection off
 * the UI thread and hands it to SegmentSource through the Dispatcher. The remaining helpers sum
 * remaining run time, filter tests by status for views, refresh editing-command enablement, and
 * map filter and status values to localized display text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Common;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
  public abstract partial class TestService : SelfService<ITestService>, ITestService, ITestsManagement
  {
    /// <summary>
    /// Work runs on a thread-pool task, so the handler returns to the raiser at once. An IsOnline
    /// change rebuilds the palette, because the gas segments depend on whether the gas modules are
    /// online. A Gas1Type or Gas2Type change pushes the new gas names into segments of every
    /// existing test, but only when a blending module exists.
    /// </summary>
    private void GdmOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      Task.Factory.StartNew((Action) (() =>
      {
        if (propertyChangedEventArgs.PropertyName == "IsOnline")
          this.UpdateSegments();
        if (!(propertyChangedEventArgs.PropertyName == "Gas2Type") && !(propertyChangedEventArgs.PropertyName == "Gas1Type"))
          return;
        if (this.InstrumentService.BlendingGdm == null)
          return;
        // The test list is copied under TestListLock so that the loops below walk a stable
        // snapshot and do not hold the lock while segments update.
        List<ITest> tests;
        lock (this.TestListLock)
          tests = this._tests.ToList<ITest>();
        // All segments of all tests that support channel selection get four gas names: gases 1 and
        // 2 come from the plain module and gases 3 and 4 come from the blending module.
        foreach (ISegment segment in tests.Select<ITest, IEnumerable<ISegment>>((Func<ITest, IEnumerable<ISegment>>) (test => test.Procedure.Segments.Where<ISegment>((Func<ISegment, bool>) (x => x is ISupportGdmChannelSelection)))).SelectMany<IEnumerable<ISegment>, ISegment>((Func<IEnumerable<ISegment>, IEnumerable<ISegment>>) (segments => segments)))
          ((ISupportGdmChannelSelection) segment).UpdateGasStrings(this.InstrumentService.GDM.Gas1Type, this.InstrumentService.GDM.Gas2Type, this.InstrumentService.BlendingGdm.Gas3Type, this.InstrumentService.BlendingGdm.Gas4Type);
        // Segments that show channel B get the blending module's channel B gas type.
        foreach (ISegment segment in tests.Select<ITest, IEnumerable<ISegment>>((Func<ITest, IEnumerable<ISegment>>) (test => test.Procedure.Segments.Where<ISegment>((Func<ISegment, bool>) (x => x is IShowGasTypeB)))).SelectMany<IEnumerable<ISegment>, ISegment>((Func<IEnumerable<ISegment>, IEnumerable<ISegment>>) (segments => segments)))
          ((IShowGasTypeB) segment).GasTypeForChannelB = this.InstrumentService.BlendingGdm.GasBType;
      }));
    }

    /// <summary>
    /// Any limits property change triggers a rebuild on a background task, since the Sta ramp
    /// template takes the minimum and maximum temperatures from Limits.
    /// </summary>
    private void LimitsOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      Task.Factory.StartNew(new Action(this.UpdateSegments));
    }

    /// <summary>
    /// Runs synchronously on the raising thread. A UserLevel change rebuilds the palette, because
    /// Observer users lose the lid, pan and fixed-power segments.
    /// </summary>
    private void ApplicationServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      if (propertyChangedEventArgs.PropertyName == "UserLevel")
        this.UpdateSegments();
      // After a resume completes, only tests returned by the Running filter whose own status is
      // not Running are brought up to current parameters.
      if (!(propertyChangedEventArgs.PropertyName == "ResumeCompleted") || !this.ApplicationService.ResumeCompleted)
        return;
      foreach (ITest test in this.GetListFilteredTests(FilterType.Running).Where<ITest>((Func<ITest, bool>) (test => test.Status != MercuryTestStatus.Running)))
        test.UpdateTestToCurrentParameters();
    }

    /// <summary>
    /// Property names other than the two cases are ignored.
    /// </summary>
    private void InstrumentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      switch (propertyChangedEventArgs.PropertyName)
      {
        case "AutoSampler":
          // ReferencePanTable is re-announced so that bindings reread it after the autosampler
          // changes.
          this.RaisePropertyChanged("ReferencePanTable");
          break;
        case "IsUpgrading":
          // Nothing happens while an upgrade starts; the first scheduled test is notified only
          // when IsUpgrading turns false.
          if (this.InstrumentService.IsUpgrading)
            break;
          this.NotifyFirstScheduledIfPresent();
          break;
      }
    }

    /// <summary>
    /// Two independent reactions. A change to the user calibration sets revalidates each test that
    /// uses run-based calibrations. A change to the default set replaces the applied calibrations
    /// of editable tests that do not use run-based calibrations.
    /// </summary>
    private void CalibrationServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      if (propertyChangedEventArgs.PropertyName == "UserCalibrationSets")
      {
        foreach (ITest test in this._tests)
        {
          if (test.UseRunBasedCalibrations)
            test.ValidateTest();
        }
      }
      // The second check is required because disposal may begin while this thread waits for
      // TestListLock.
      if (!(propertyChangedEventArgs.PropertyName == "DefaultCalibrationSet") || this._disposing)
        return;
      lock (this.TestListLock)
      {
        if (this._disposing)
          return;
        // Read-only tests and run-based tests keep their calibrations. Only tests that are both
        // editable and not run-based pass.
        foreach (ITest test in this._tests.Where((Func<ITest, bool>) (t =>
        {
          if (!t.ReadOnly)
            return !t.UseRunBasedCalibrations;
          return false;
        })))
        {
          // One debug line is logged for each updated test, not once per change.
          this.NotificationService.LogDebugMessage("Update Default Cal Set in Tests due to Defaults Changing");
          test.AppliedCalibrations = ((ICalibrationService) this.CalibrationService).GetCalSummariesFromCalSet(((ICalibrationService) this.CalibrationService).DefaultCalibrationSet);
        }
      }
    }

    /// <summary>
    /// Builds the full palette into a local collection and then swaps it into SegmentSource in a
    /// single assignment, so bindings never see a half-built list. Each candidate segment is built
    /// against the instrument service and is kept only when its InstrumentItemSegment is non-null.
    /// The order of the additions below sets the order of the resulting collection. If the
    /// instrument service is null, SegmentSource is left as it was.
    /// </summary>
    protected virtual void UpdateSegments()
    {
      ObservableCollection<ISegment> tempSegmentSource = new ObservableCollection<ISegment>();
      if (this.InstrumentService == null)
        return;
      Func<Segment, bool> hasInstrumentItem = (Func<Segment, bool>) (segment => segment.InstrumentItemSegment != null);
      Action<Segment> addSegment = (Action<Segment>) (segment => tempSegmentSource.Add((ISegment) segment));
      // The instrument type is read once and then drives most of the include and exclude choices
      // below.
      MercuryInstrumentTypes type = this._instrumentService.GetInstrumentType;
      JumpSegment jumpSegment;
      if (hasInstrumentItem((Segment) (jumpSegment = new JumpSegment(this.UnitsService, this._instrumentService))))
        addSegment((Segment) jumpSegment);
      EquilibrateSegment equilibrateSegment;
      if (hasInstrumentItem((Segment) (equilibrateSegment = new EquilibrateSegment(this.UnitsService, this._instrumentService, 50.0))))
        addSegment((Segment) equilibrateSegment);
      InitialTempSegment initialTempSegment;
      if (hasInstrumentItem((Segment) (initialTempSegment = new InitialTempSegment(this.UnitsService, this._instrumentService, 50.0))))
        addSegment((Segment) initialTempSegment);
      if (type == MercuryInstrumentTypes.Sta)
      {
        RampSegment rampSegment;
        // On Sta the ramp takes an explicit argument list whose last two values are the limits'
        // minimum and maximum temperatures. Other types use the default constructor.
        if (hasInstrumentItem((Segment) (rampSegment = new RampSegment(this.UnitsService, this._instrumentService, 0.1, 0.1, 1.0, Resources.SeparatorTo, 50.0, (double) this._instrumentService.Limits.MinTemperature, (double) this._instrumentService.Limits.MaxTemperature))))
          addSegment((Segment) rampSegment);
      }
      else
      {
        RampSegment rampSegment;
        if (hasInstrumentItem((Segment) (rampSegment = new RampSegment(this.UnitsService, this._instrumentService))))
          addSegment((Segment) rampSegment);
      }
      IsoThermalSegment isoThermalSegment;
      // Only the second numeric argument varies: 0.01 on Dsc and 0.1 on every other type.
      if (hasInstrumentItem((Segment) (isoThermalSegment = new IsoThermalSegment(this.UnitsService, this._instrumentService, 1.0, type == MercuryInstrumentTypes.Dsc ? 0.01 : 0.1, 100000.0))))
        addSegment((Segment) isoThermalSegment);
      StepSegment stepSegment;
      if (hasInstrumentItem((Segment) (stepSegment = new StepSegment(this.UnitsService, this._instrumentService))))
        addSegment((Segment) stepSegment);
      // Eos and Hybrid get no increment segment.
      if (type != MercuryInstrumentTypes.Eos && type != MercuryInstrumentTypes.Hybrid)
      {
        IncrementSegment incrementSegment;
        if (hasInstrumentItem((Segment) (incrementSegment = new IncrementSegment(this.UnitsService, this._instrumentService))))
          addSegment((Segment) incrementSegment);
      }
      // Auto gets a heater PID template with explicit values and ITerm/DTerm labels. Hybrid gets
      // no heater PID segment. All other types use the default constructor.
      switch (type)
      {
        case MercuryInstrumentTypes.Auto:
          HeaterPIDSegment customHeaterPidSegment;
          if (hasInstrumentItem((Segment) (customHeaterPidSegment = new HeaterPIDSegment(this.UnitsService, this._instrumentService, 400.0, 0.0, 100000.0, Resources.ITerm, 4.0, 0.0, 100000.0, Resources.DTerm, 0.0, 0.0, 100000.0))))
            addSegment((Segment) customHeaterPidSegment);
          break;
        case MercuryInstrumentTypes.Hybrid:
          break;
        default:
          HeaterPIDSegment heaterPidSegment;
          if (hasInstrumentItem((Segment) (heaterPidSegment = new HeaterPIDSegment(this.UnitsService, this._instrumentService))))
            addSegment((Segment) heaterPidSegment);
          break;
      }
      // Modulation segments are considered when the controller has modulation enabled or the
      // instance is offline. Even then, only Combo, Dsc and Tga get one, and Combo and Tga share
      // the same argument list.
      if (this._instrumentService.Cortex.IsModulationEnabled || this.ApplicationService.IsInstanceOffline)
      {
        switch (type)
        {
          case MercuryInstrumentTypes.Combo:
            ModulateTemperatureSegment comboModulateSegment;
            if (hasInstrumentItem((Segment) (comboModulateSegment = new ModulateTemperatureSegment(this.UnitsService, this._instrumentService, 1.0, 0.0, 100.0, Resources.SeparatorFor, 60.0, 10.0, 1000.0))))
              addSegment((Segment) comboModulateSegment);
            break;
          case MercuryInstrumentTypes.Dsc:
            ModulateTemperatureSegment dscModulateSegment;
            if (hasInstrumentItem((Segment) (dscModulateSegment = new ModulateTemperatureSegment(this.UnitsService, this._instrumentService))))
              addSegment((Segment) dscModulateSegment);
            break;
          case MercuryInstrumentTypes.Tga:
            ModulateTemperatureSegment tgaModulateSegment;
            if (hasInstrumentItem((Segment) (tgaModulateSegment = new ModulateTemperatureSegment(this.UnitsService, this._instrumentService, 1.0, 0.0, 100.0, Resources.SeparatorFor, 60.0, 10.0, 1000.0))))
              addSegment((Segment) tgaModulateSegment);
            break;
        }
      }
      // Gas segments need a gas module to be present and either online or the instance offline. If
      // GDM is null, none of the block's segments appear.
      if (this._instrumentService.GDM != null && (this._instrumentService.GDM.IsOnline || this.ApplicationService.IsInstanceOffline))
      {
        // Gas selection is offered only when no blending module is online; otherwise the blended
        // segments further down cover gas choice. The final flag is false for Eos and Dsc and true
        // for the rest.
        if (this._instrumentService.BlendingGdm == null || !this._instrumentService.BlendingGdm.IsOnline)
        {
          SelectGasSegment selectGasSegment;
          if (this.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.Eos)
            selectGasSegment = new SelectGasSegment(this.UnitsService, this.InstrumentService, false);
          else
            selectGasSegment = new SelectGasSegment(this.UnitsService, this.InstrumentService, this.InstrumentService.GetInstrumentType != MercuryInstrumentTypes.Dsc);
          if (hasInstrumentItem((Segment) selectGasSegment))
            addSegment((Segment) selectGasSegment);
        }
        // Dsc passes explicit values to the mass-flow template; the other types use the defaults.
        MassFlowSegment massFlowSegment = type == MercuryInstrumentTypes.Dsc ? new MassFlowSegment(this.UnitsService, this._instrumentService, 40.0, 0.0, 300.0) : new MassFlowSegment(this.UnitsService, this._instrumentService);
        if (hasInstrumentItem((Segment) massFlowSegment))
          addSegment((Segment) massFlowSegment);
        // Tga, Combo and Auto get the plain balance-flow segment and Sta gets the SA variant.
        // Other types get neither.
        switch (type)
        {
          case MercuryInstrumentTypes.Tga:
          case MercuryInstrumentTypes.Combo:
          case MercuryInstrumentTypes.Auto:
            BalanceFlowSegment balanceFlowSegment;
            if (hasInstrumentItem((Segment) (balanceFlowSegment = new BalanceFlowSegment(this.UnitsService, this._instrumentService))))
              addSegment((Segment) balanceFlowSegment);
            break;
          case MercuryInstrumentTypes.Sta:
            SABalanceFlowSegment saBalanceFlowSegment;
            if (hasInstrumentItem((Segment) (saBalanceFlowSegment = new SABalanceFlowSegment(this.UnitsService, this._instrumentService))))
              addSegment((Segment) saBalanceFlowSegment);
            break;
        }
        // Air cooling is offered for every type except Combo, and still only inside the gas-module
        // block.
        if (this.InstrumentService.GetInstrumentType != MercuryInstrumentTypes.Combo)
        {
          AirCoolSegment airCoolSegment;
          if (hasInstrumentItem((Segment) (airCoolSegment = new AirCoolSegment(this.UnitsService, this._instrumentService))))
            addSegment((Segment) airCoolSegment);
        }
      }
      // Blended gas segments are skipped on Dsc, and they need a blending module that is online or
      // an offline instance.
      if (this.InstrumentService.GetInstrumentType != MercuryInstrumentTypes.Dsc && this.InstrumentService.BlendingGdm != null && (this.InstrumentService.BlendingGdm.IsOnline || this.ApplicationService.IsInstanceOffline))
      {
        BlendedGasFlowSegment blendedGasFlowSegment;
        if (hasInstrumentItem((Segment) (blendedGasFlowSegment = new BlendedGasFlowSegment(this.UnitsService, this._instrumentService))))
        {
          // Channel A is preset to B3 before the segment enters the palette. This preset happens
          // only when the segment is included.
          blendedGasFlowSegment.ChannelA.SelectedChannel = BlendingChannelSelectionEnum.B3;
          addSegment((Segment) blendedGasFlowSegment);
        }
        BlendedGasRampSegment gasRampSegment;
        if (hasInstrumentItem((Segment) (gasRampSegment = new BlendedGasRampSegment(this.UnitsService, this._instrumentService))))
          addSegment((Segment) gasRampSegment);
        BlendedStepSegment blendedStepSegment;
        if (hasInstrumentItem((Segment) (blendedStepSegment = new BlendedStepSegment(this.UnitsService, this._instrumentService))))
          addSegment((Segment) blendedStepSegment);
        BlendedIncrementSegment incrementSegment;
        if (hasInstrumentItem((Segment) (incrementSegment = new BlendedIncrementSegment(this.UnitsService, this._instrumentService))))
          addSegment((Segment) incrementSegment);
      }
      // Event 1 is left out on Hybrid; Event 2 below has no type condition.
      if (type != MercuryInstrumentTypes.Hybrid)
      {
        Event1Segment event1Segment;
        if (hasInstrumentItem((Segment) (event1Segment = new Event1Segment(this.UnitsService, this._instrumentService))))
          addSegment((Segment) event1Segment);
      }
      Event2Segment event2Segment;
      if (hasInstrumentItem((Segment) (event2Segment = new Event2Segment(this.UnitsService, this._instrumentService))))
        addSegment((Segment) event2Segment);
      // Hardware-moving segments are withheld from Observer users and also whenever
      // ApplicationService is null.
      if (this.ApplicationService != null && this.ApplicationService.UserLevel != ApplicationUserLevel.Observer)
      {
        if (this._instrumentService.GetInstrumentType == MercuryInstrumentTypes.Dsc)
        {
          MoveLidSegment moveLidSegment;
          if (hasInstrumentItem((Segment) (moveLidSegment = new MoveLidSegment(this.UnitsService, this._instrumentService))))
            addSegment((Segment) moveLidSegment);
          LidBakeoutPositionSegment bakeoutPositionSegment;
          if (hasInstrumentItem((Segment) (bakeoutPositionSegment = new LidBakeoutPositionSegment(this.UnitsService, this._instrumentService))))
            addSegment((Segment) bakeoutPositionSegment);
        }
        // Eos and Hybrid get no move-pan segment.
        switch (type)
        {
          case MercuryInstrumentTypes.Eos:
            break;
          case MercuryInstrumentTypes.Hybrid:
            break;
          default:
            MovePanSegment movePanSegment;
            if (hasInstrumentItem((Segment) (movePanSegment = new MovePanSegment(this.UnitsService, this._instrumentService))))
              addSegment((Segment) movePanSegment);
            break;
        }
        if (this._instrumentService.GetInstrumentType == MercuryInstrumentTypes.Tga)
        {
          PunchPanSegment panSegment;
          if (hasInstrumentItem((Segment) (panSegment = new PunchPanSegment(this.UnitsService, this._instrumentService))))
            addSegment((Segment) panSegment);
        }
        if (this._instrumentService.GetInstrumentType == MercuryInstrumentTypes.Combo)
        {
          SDTFixedPowerSegment fixedPowerSegment;
          if (hasInstrumentItem((Segment) (fixedPowerSegment = new SDTFixedPowerSegment(this.UnitsService, this._instrumentService))))
            addSegment((Segment) fixedPowerSegment);
        }
      }
      RepeatSegment repeatSegment;
      if (hasInstrumentItem((Segment) (repeatSegment = new RepeatSegment(this.UnitsService, this._instrumentService))))
        addSegment((Segment) repeatSegment);
      RepeatUntilSegment repeatUntilSegment;
      if (hasInstrumentItem((Segment) (repeatUntilSegment = new RepeatUntilSegment(this.UnitsService, this._instrumentService))))
        addSegment((Segment) repeatUntilSegment);
      // Each of Dsc, Tga and Combo gets its own abort segment (heat flow, weight and combo). Other
      // types get none.
      if (this._instrumentService.GetInstrumentType == MercuryInstrumentTypes.Dsc)
      {
        AbortSegmentHeatFlow abortSegmentHeatFlow;
        if (hasInstrumentItem((Segment) (abortSegmentHeatFlow = new AbortSegmentHeatFlow(this.UnitsService, this._instrumentService))))
          addSegment((Segment) abortSegmentHeatFlow);
      }
      if (this._instrumentService.GetInstrumentType == MercuryInstrumentTypes.Tga)
      {
        AbortSegmentWeight abortSegmentWeight;
        if (hasInstrumentItem((Segment) (abortSegmentWeight = new AbortSegmentWeight(this.UnitsService, this._instrumentService))))
          addSegment((Segment) abortSegmentWeight);
      }
      if (this._instrumentService.GetInstrumentType == MercuryInstrumentTypes.Combo)
      {
        AbortSegmentCombo abortSegmentCombo;
        if (hasInstrumentItem((Segment) (abortSegmentCombo = new AbortSegmentCombo(this.UnitsService, this._instrumentService))))
          addSegment((Segment) abortSegmentCombo);
      }
      SampleIntervalSegment sampleIntervalSegment;
      if (hasInstrumentItem((Segment) (sampleIntervalSegment = new SampleIntervalSegment(this.UnitsService, this._instrumentService))))
        addSegment((Segment) sampleIntervalSegment);
      DataOnOffSegment dataOnOffSegment;
      if (hasInstrumentItem((Segment) (dataOnOffSegment = new DataOnOffSegment(this.UnitsService, this._instrumentService))))
        addSegment((Segment) dataOnOffSegment);
      MarkDataSegment markDataSegment;
      if (hasInstrumentItem((Segment) (markDataSegment = new MarkDataSegment(this.UnitsService, this._instrumentService))))
        addSegment((Segment) markDataSegment);
      // Only Tga and Auto get the electromagnet segment; its numeric argument is 50.0 on Tga and
      // 100.0 on Auto.
      if (type == MercuryInstrumentTypes.Tga || type == MercuryInstrumentTypes.Auto)
      {
        ElectroMagnetSegment magnetSegment;
        if (hasInstrumentItem((Segment) (magnetSegment = new ElectroMagnetSegment(this.UnitsService, this._instrumentService, type == MercuryInstrumentTypes.Tga ? 50.0 : 100.0))))
          addSegment((Segment) magnetSegment);
      }
      // HiRes is limited to Combo and Tga, and needs either an offline instance or HiRes enabled
      // on the controller.
      if ((type == MercuryInstrumentTypes.Combo || type == MercuryInstrumentTypes.Tga) && (this.ApplicationService.IsInstanceOffline || this._instrumentService.Cortex.IsHiResEnabled))
      {
        HiResSegment hiResSegment;
        if (hasInstrumentItem((Segment) (hiResSegment = new HiResSegment(this.UnitsService, this._instrumentService))))
          addSegment((Segment) hiResSegment);
      }
      // When offline, SegmentSource is set here on the calling thread, and the Dispatcher step
      // below then assigns the same collection again.
      if (this.ApplicationService.IsInstanceOffline)
        this.SegmentSource = tempSegmentSource;
      // SegmentSource feeds the UI, so a call from a background task marshals the assignment with
      // a blocking Invoke; a call already on the UI thread assigns directly.
      if (!this.Dispatcher.CheckAccess())
        this.Dispatcher.Invoke((Action) (() => this.SegmentSource = tempSegmentSource));
      else
        this.SegmentSource = tempSegmentSource;
    }

    /// <summary>
    /// Overridable hook that returns the current palette unchanged, so derived services can supply
    /// an adjusted list.
    /// </summary>
    public virtual ObservableCollection<ISegment> ModifiedSegmentSource()
    {
      return this.SegmentSource;
    }

    /// <summary>
    /// Adds up Procedure.RemainingTime over the tests that the filter returns. For example, tests
    /// with 5 and 12 minutes left give 17 minutes. An empty list returns TimeSpan.Zero.
    /// </summary>
    private TimeSpan GetRemainingTime(FilterType filter)
    {
      List<ITest> listFilteredTests = this.GetListFilteredTests(filter);
      TimeSpan timeSpan = new TimeSpan();
      if (listFilteredTests.Count == 0)
        return TimeSpan.Zero;
      foreach (ITest test in listFilteredTests)
        timeSpan += test.Procedure.RemainingTime;
      return timeSpan;
    }

    /// <summary>
    /// Takes an object so it can serve as a view filter predicate. Non-test items fail it.
    /// </summary>
    private bool DesignFilter(object value)
    {
      return value is ITest test && test.Status == MercuryTestStatus.Design;
    }

    /// <summary>
    /// The scheduled view accepts both Scheduled and Running tests, so a test stays visible there
    /// once it starts. Non-test items are rejected.
    /// </summary>
    private bool ScheduledFilter(object value)
    {
      if (!(value is ITest test))
        return false;
      if (test.Status != MercuryTestStatus.Scheduled)
        return test.Status == MercuryTestStatus.Running;
      return true;
    }

    /// <summary>
    /// Non-test items are rejected; only Incomplete tests pass.
    /// </summary>
    private bool IncompleteFilter(object value)
    {
      return value is ITest test && test.Status == MercuryTestStatus.Incomplete;
    }

    /// <summary>
    /// Posts the refresh to the Dispatcher with BeginInvoke and returns without waiting. Each
    /// command is refreshed only if it is a StrongDelegateCommand&lt;object&gt;; any other command
    /// type is skipped, so its CanExecute is not re-queried here.
    /// </summary>
    private void AssertCanExecuteChanges()
    {
      this.Dispatcher.BeginInvoke((Delegate) new Action(() =>
      {
        StrongDelegateCommand<object> appendCommand = this.AppendCommand as StrongDelegateCommand<object>;
        if (appendCommand != null)
          appendCommand.RaiseCanExecuteChanged();
        StrongDelegateCommand<object> deleteCommand = this.DeleteCommand as StrongDelegateCommand<object>;
        if (deleteCommand != null)
          deleteCommand.RaiseCanExecuteChanged();
        StrongDelegateCommand<object> insertCommand = this.InsertCommand as StrongDelegateCommand<object>;
        if (insertCommand != null)
          insertCommand.RaiseCanExecuteChanged();
        StrongDelegateCommand<object> downCommand = this.MoveDownCommand as StrongDelegateCommand<object>;
        if (downCommand != null)
          downCommand.RaiseCanExecuteChanged();
        StrongDelegateCommand<object> upCommand = this.MoveUpCommand as StrongDelegateCommand<object>;
        if (upCommand != null)
          upCommand.RaiseCanExecuteChanged();
        StrongDelegateCommand<object> copyCommand = this.CopyCommand as StrongDelegateCommand<object>;
        if (copyCommand == null)
          return;
        copyCommand.RaiseCanExecuteChanged();
      }));
    }

    /// <summary>
    /// Design, Incomplete and Running map to localized text; any other filter falls back to the
    /// enum name.
    /// </summary>
    private string GetLocalizedFilterName(FilterType type)
    {
      switch (type)
      {
        case FilterType.Design:
          return Resources.DesignQueue;
        case FilterType.Incomplete:
          return Resources.Incomplete;
        case FilterType.Running:
          return Resources.Running;
        default:
          return type.ToString();
      }
    }

    /// <summary>
    /// Design and Incomplete share resources with the filter names, but Running status maps to
    /// StringRunningQueue rather than the Running filter's text. Other statuses fall back to the
    /// enum name.
    /// </summary>
    private string GetLocalizedStatusName(MercuryTestStatus status)
    {
      switch (status)
      {
        case MercuryTestStatus.Design:
          return Resources.DesignQueue;
        case MercuryTestStatus.Incomplete:
          return Resources.Incomplete;
        case MercuryTestStatus.Running:
          return Resources.StringRunningQueue;
        default:
          return status.ToString();
      }
    }
  }
}
