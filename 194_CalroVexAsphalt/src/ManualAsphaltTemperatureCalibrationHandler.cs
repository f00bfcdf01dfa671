/*
 * Runs either a manual multi-point asphalt temperature calibration or a single-point temperature
 * check. The calibration type given to the constructor decides which one runs and on which range.
 * PerformCalibration starts temperature monitoring and, if CanRun allows it, goes down one of two
 * paths. The calibration path fits a straight line through operator-entered readings taken at a
 * series of set temperatures and turns it into a span and offset. The check path compares one
 * entered reading with CheckTemperature and may adjust the offset. Operator input arrives through
 * ActionYes/ActionNo and the scalar pool while the handler waits, and per-range settings are kept
 * in user preferences under keys ending in Range1 or Range2.
 */
namespace CalroVex.Asphalt;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using static CalroVex.Utils.MainApp;

internal partial class ManualAsphaltTemperatureCalibrationHandler : AsphaltTemperatureCalibrationHandlerBase, IYesNoHandler, IWaitHandler
{
    /// <summary>
    /// Fallbacks that LoadPreviousSettingsForRange uses for range 1 when no preference has been
    /// stored yet.
    /// </summary>
    private const double DefaultStartTemperatureRange1 = 46;
    private const double DefaultTemperatureStepRange1 = 6;
    private const double DefaultNumberOfPointsRange1 = 7;

    /// <summary>
    /// Range-2 counterparts of the defaults above.
    /// </summary>
    private const double DefaultStartTemperatureRange2 = 4;
    private const double DefaultTemperatureStepRange2 = 6;
    private const double DefaultNumberOfPointsRange2 = 7;

    /// <summary>
    /// Scalars this handler adds to the base set. CheckTemperature is the target of a check.
    /// UpdateOffsetIfInRange decides whether a passing check writes the corrected offset to the
    /// instrument.
    /// </summary>
    private static readonly Guid CheckTemperatureId = AsphaltScalarIds.AsphaltCheckTemperature;
    private static readonly Guid UpdateOffsetIfInRangeId = AsphaltScalarIds.AsphaltUpdateOffsetIfInRange;

    private static readonly Guid EquilibrationTimeId = AsphaltScalarIds.AsphaltCheckEquilibrationTime;

    /// <summary>
    /// Double-valued scalars registered in the constructor and appended to the base definitions.
    /// The second argument is a name, and the check temperature entry passes null for it.
    /// </summary>
    private static readonly CalibrationScalarDefinition[] DoubleScalars =
    [
        new(CheckTemperatureId, null!),
        new(EquilibrationTimeId, "EquilibrationTime")
    ];

    /// <summary>
    /// Stored with the integer scalars but read back as a bool through GetBool in
    /// UpdateOffsetIfInRange.
    /// </summary>
    private static readonly CalibrationScalarDefinition[] IntScalars =
    [
        new(UpdateOffsetIfInRangeId, "UpdateOffsetIfInRange")
    ];

    /// <summary>
    /// The calibration type is kept because CheckingTemperature and RangeType are derived from it
    /// on every access. Both scalar sets must be added before OnFinishInitializingScalars is
    /// called.
    /// </summary>
    public ManualAsphaltTemperatureCalibrationHandler(IInstrumentAr instrument, AsphaltCalibrationType calibrationType) : base(instrument)
    {
        this.CalibrationType = calibrationType;

        this.AddScalars(DoubleScalars);
        this.AddScalars(IntScalars);

        this.OnFinishInitializingScalars();
    }

    /// <summary>
    /// Preferences section shared by the static and instance save and load helpers below.
    /// </summary>
    public override string CalibrationSettingsKey => "ARAutoAsphaltTemperature";

    public override CalibrationRequiredState CalibrationRequiredState => CalibrationRequiredState.ChecksAndCalibration;

    public override ArInstrumentDocumentType DocumentType => ArInstrumentDocumentType.AsphaltTemperatureHandler;

    /// <summary>
    /// When true, the operator enters a resistance that is converted to a temperature, rather than
    /// entering the temperature directly.
    /// </summary>
    public bool UsingCannonThermistor => this.ScalarPool[AsphaltScalarIds.AsphaltUseCannonThermistor].GetBool();

    public double CheckTemperature => this.ScalarPool[CheckTemperatureId].GetDouble();

    public double EquilibrationTime => this.ScalarPool[EquilibrationTimeId].GetDouble();

    public bool UpdateOffsetIfInRange => this.ScalarPool[UpdateOffsetIfInRangeId].GetBool();

    /// <summary>
    /// Read from application configuration on every access. BeforeZeroGap uses it to decide whether
    /// an immersion cell is filled before the gap is zeroed.
    /// </summary>
    public static bool ZeroGapImmersed
        => AsphaltApp.Instance.Configuration.GetConfigurationBooleanValue(AsphaltScalarIds.AsphaltZeroGapWithGeometryImmersed);

    /// <summary>
    /// Without the thermistor, the handler can always run. With it, the coefficients A0, A1 and A2
    /// must all be non-zero.
    /// </summary>
    public override bool CanRun => !this.UsingCannonThermistor || (!this.A0.IsZeroish()
                                                                   && !this.A1.IsZeroish()
                                                                   && !this.A2.IsZeroish());

    /// <summary>
    /// A check measures one point, whatever NumberOfPoints is stored for calibration.
    /// </summary>
    public override int NumberOfPoints
    {
        get => this.CheckingTemperature ? 1 : base.NumberOfPoints;
        protected set => base.NumberOfPoints = value;
    }

    protected override string PreRampPrompt => string.Empty;

    protected override double NormalForce => 5;

    protected override double NormalForceTolerance => 1;

    protected override double GapChangeLimitDown => 0.0005;

    protected override double GapChangeLimitUp => 0.0005;

    /// <summary>
    /// A non-empty local message takes priority. Otherwise the text depends on check versus
    /// calibration, and the range is shown as its enum value plus one, followed by the formatted
    /// range.
    /// </summary>
    protected override string NotificationMessageCalibrated
    {
        get
        {
            if (!string.IsNullOrEmpty(this.LocalNotificationMessage))
            {
                return this.LocalNotificationMessage;
            }

            return this.CheckingTemperature
                ? string.Format(Properties.Resources.TemperatureCheckNotificaton,
                    (int)this.RangeType + 1,
                    TemperatureCalibrationWrapper.FormatTemperatureRange(this.RangeType, this.Instrument),
                    AsphaltVariableSupport.Instance.FormatValueOnly(this.CheckTemperature, AsphaltScalarIds.AsphaltTestTemperature))
                : string.Format(Properties.Resources.TemperatureCalibrationNotificationManual,
                    (int)this.RangeType + 1,
                    TemperatureCalibrationWrapper.FormatTemperatureRange(this.RangeType, this.Instrument));
        }
    }

    /// <summary>
    /// A non-zero local number takes priority. Otherwise one of four fixed numbers is returned, one
    /// for each pairing of check or calibration with Range1 or any other range.
    /// </summary>
    protected override ushort NotificationNumberCalibrated
    {
        get
        {
            if (this.LocalNotificationNumber != 0)
            {
                return this.LocalNotificationNumber;
            }

            return this.CheckingTemperature
                ? this.RangeType == SpanAndOffsetType.Range1 ? (ushort)34010 : (ushort)34011
                : this.RangeType == SpanAndOffsetType.Range1 ? (ushort)34008 : (ushort)34009;
        }
    }

    protected override string CalibrationName => this.CheckingTemperature ? "Asphalt Temperature Check" : "Asphalt Temperature Manual";

    /// <summary>
    /// Operator-entered temperature, exchanged through the scalar pool. PromptForReading clears it
    /// to 0 before waiting and reads it after the operator continues.
    /// </summary>
    protected double TemperatureReading
    {
        get => this.ScalarPool[AsphaltScalarIds.AsphaltTemperatureReading].GetDouble();
        set => this.ScalarPool[AsphaltScalarIds.AsphaltTemperatureReading].SetNumericValue(value);
    }

    /// <summary>
    /// Resistance entered by the operator in thermistor mode, also cleared before each prompt.
    /// </summary>
    protected double ResistanceReading
    {
        get => this.ScalarPool[AsphaltScalarIds.AsphaltResistanceReading].GetDouble();
        set => this.ScalarPool[AsphaltScalarIds.AsphaltResistanceReading].SetNumericValue(value);
    }

    /// <summary>
    /// Base definitions first, then this handler's double scalars.
    /// </summary>
    protected override CalibrationScalarDefinition[] DoubleScalarDefinitions => [.. base.DoubleScalarDefinitions, .. DoubleScalars];

    /// <summary>
    /// Base integer definitions followed by this handler's. A null base list is treated as empty.
    /// </summary>
    protected override CalibrationScalarDefinition[] IntScalarDefinitions
    {
        get
        {
            var intScalars = new List<CalibrationScalarDefinition>();

            var baseScalars = base.IntScalarDefinitions;
            if (baseScalars != null)
            {
                intScalars.AddRange(baseScalars);
            }

            intScalars.AddRange(IntScalars);
            return intScalars.ToArray();
        }
    }

    private AsphaltCalibrationType CalibrationType { get; set; }

    private bool YesNoResult { get; set; }

    /// <summary>
    /// Derived from CalibrationType each time, so it cannot drift out of step with RangeType.
    /// </summary>
    public override bool CheckingTemperature => TemperatureCalibrationWrapper.GetIsTemperatureCheckFromCalibrationType(this.CalibrationType);

    private SpanAndOffsetType RangeType => TemperatureCalibrationWrapper.GetRangeTypeFromCalibrationType(this.CalibrationType);

    /// <summary>
    /// A check equilibrates at CheckTemperature. A calibration uses the base loading temperature.
    /// </summary>
    protected override double LoadingTemperature => this.CheckingTemperature ? this.CheckTemperature : base.LoadingTemperature;

    protected override string LoadingTemperaturePrompt => this.CheckingTemperature ? Properties.Resources.WaitingForTemperatureNoValue : base.LoadingTemperaturePrompt;

    /// <summary>
    /// The instrument is cast on every access and checked with CheckParameter.ForAsFailure before
    /// use.
    /// </summary>
    private IArInstrumentControllers InstrumentControllers
    {
        get
        {
            var result = this.Instrument as IArInstrumentControllers;
            CheckParameter.ForAsFailure(result, "Instrument as IArInstrumentControllers");

            return result;
        }
    }

    /// <summary>
    /// Operator answers recorded here are read after WaitForYesNo returns.
    /// </summary>
    public void ActionYes() => this.YesNoResult = true;

    public void ActionNo() => this.YesNoResult = false;

    /// <summary>
    /// Resets the accept and reject flags for this run. Monitoring is stopped in the finally block
    /// even if a step throws. When CanRun is false, only the monitor start and stop take place.
    /// </summary>
    protected override void PerformCalibration()
    {
        this.CalibrationAccepted = false;
        this.CalibrationRejected = false;

        try
        {
            this.StartMonitorTemperature();

            if (this.CanRun)
            {
                if (!this.CheckingTemperature)
                {
                    // The results file must exist first, because each collected point is written
                    // into ResultsFile[0].
                    this.CreateResults();
                    this.PerformManualCalibration();
                }
                else
                {
                    this.PerformTemperatureCheck();
                }
            }
        }
        finally
        {
            this.StopMonitorTemperature();
        }
    }

    /// <summary>
    /// Saves settings, remembers the instrument state, initializes with span 1 and offset 0, and
    /// loads the probe. The data is collected only if no error has occurred by then. The finally
    /// block always restores the instrument and reports completion.
    /// </summary>
    protected void PerformManualCalibration()
    {
        var commsError = ActualCommsError.NoError;

        try
        {
            this.SaveSettings();

            this.SetSubState(AsphaltTemperatureCalibrationSubState.Idle, 0);

            this.OnCalibrationStarted();
            // Each step takes the previous commsError, so one error is passed along to the later
            // steps.
            commsError = this.RememberInstrumentSettings();

            commsError = this.InitializeInstrumentForCalibration(1.0, 0.0, commsError);

            commsError = this.LoadProbe(commsError);

            if (CalibrationBase.CheckContinue(commsError))
            {
                commsError = this.PerformTemperatureCalibration();
            }
        }
        finally
        {
            // Runs even on an exception, so the instrument settings are reinstated and the
            // completion state is always reported.
            this.ShowStatus(string.Empty);
            this.CalibratingState = CalibratingState.CalibrationIgnored;
            commsError = this.ReinstateInstrumentSettings(commsError);

            var displayItems = 0;
            if (commsError.IsNoError)
            {
                // With only two points the line passes through both exactly, so the regression
                // test only applies to more than two. For example, 7 points with a regression of
                // 0.995 shows the error status.
                if ((this.NumberOfPoints > 2) && (this.NewRegression < 0.999))
                {
                    this.ShowStatus(Properties.Resources.TemperatureCalibrationInError);
                    displayItems |= 32; // PromptShowStatus
                }

                displayItems |= 16 | 128; // PromptDisplaySpanAndOffset | PromptCompleteOnly
            }

            this.SetSubState(AsphaltTemperatureCalibrationSubState.Idle, displayItems);
            // FailReason is set last, after the completion callback, from the error returned by
            // reinstating settings.
            this.OnCalibrationCompletedIdleForAbort(commsError, CalibratingState.CalibrationFailed);

            this.FailReason = commsError;
        }
    }

    /// <summary>
    /// Switches gap control to decompress and moves to a gap of 0.001 with a wait. Failure of the
    /// gap move is reported through the parameters' FailReason rather than the return value.
    /// </summary>
    protected override ActualCommsError BeforeZeroGap()
    {
        var commsError = this.InstrumentControllers.GapControlBackground.SendSampleCompressionMode(SampleCompressionMode.Decompress);

        if (CalibrationBase.CheckContinue(commsError))
        {
            var sendGapParameters = new SendGapParameters(0.001);
            this.InstrumentControllers.GapControlBackground.SendGapAndWait(ref sendGapParameters);

            if (sendGapParameters.FailReason.IsNoError)
            {
                // Fills the cell unless it is an immersion cell and the configuration says not to
                // zero with the geometry immersed.
                if ((this.InstrumentControllers.TemperatureControl.CurrentTemperatureSystem != TemperatureSystem.ImmersionCell)
                    || ZeroGapImmersed)
                {
                    commsError = AsphaltUtilities.FillCell(this.InstrumentControllers, this, -1);
                }
            }
            else
            {
                commsError = sendGapParameters.FailReason;
            }
        }

        return commsError;
    }

    /// <summary>
    /// Reverses BeforeZeroGap: drains the cell, moves modally to a gap of 0.003, and restores
    /// compress mode. Each step runs only if the previous one succeeded.
    /// </summary>
    protected override ActualCommsError AfterZeroGap()
    {
        var commsError = AsphaltUtilities.DrainCell(this.InstrumentControllers, this, -1);
        if (CalibrationBase.CheckContinue(commsError))
        {
            commsError = this.InstrumentControllers.GapControlBackground.SendGap(0.003, CommsRequestFlags.Modal);
        }

        if (CalibrationBase.CheckContinue(commsError))
        {
            commsError = this.InstrumentControllers.GapControlBackground.SendSampleCompressionMode(SampleCompressionMode.Compress);
        }

        // Cleared whatever the outcome of the steps above.
        this.DoAllowContinue = false;

        return commsError;
    }

    /// <summary>
    /// Check flow. DoSaveSettings starts false and is set back to true only when a passing check
    /// writes a new offset to the instrument.
    /// </summary>
    protected void PerformTemperatureCheck()
    {
        var commsError = ActualCommsError.NoError;
        string? acceptPrompt = null;

        try
        {
            this.DoSaveSettings = false;
            this.SaveSettings();

            this.SetSubState(AsphaltTemperatureCalibrationSubState.Idle, 0);

            this.OnCalibrationStarted();

            if (CalibrationBase.CheckContinue(commsError))
            {
                commsError = this.RememberInstrumentSettings();
            }

            var doRun = true;
            if (CalibrationBase.CheckContinue(commsError))
            {
                // If the range has no stored calibration, span 1 and offset 0 are used, and the
                // operator is asked whether to continue. A No answer or an error skips the check.
                if (!this.GetSpanAndOffsetForRange(
                        out var span,
                        out var offset))
                {
                    this.SetGeneralPrompt(Properties.Resources.TemperatureRangeNotCalibrated, Properties.Resources.PromptContinueWithCheck, 0);
                    this.WaitForYesNo();

                    commsError = this.FailReason;
                    doRun = CalibrationBase.CheckContinue(commsError) && this.YesNoResult;
                }
                else
                {
                    // The handler's Span and Offset are only assigned when stored values were
                    // actually loaded.
                    this.Span = span;
                    this.Offset = offset;
                }

                if (CalibrationBase.CheckContinue(commsError) && doRun)
                {
                    commsError = this.InitializeInstrumentForCalibration(span, offset, commsError);

                    commsError = this.LoadProbe(commsError);

                    if (CalibrationBase.CheckContinue(commsError))
                    {
                        this.OnPointStarted(0);
                        commsError = this.PerformSingleTemperatureCheck(span, offset, out acceptPrompt);
                    }
                }
            }
        }
        finally
        {
            this.ShowStatus(string.Empty);

            this.CalibratingState = CalibratingState.CalibrationIgnored;
            commsError = this.ReinstateInstrumentSettings(commsError);

            // A non-empty acceptPrompt, which is set only on the in-range path without offset
            // update, passes CalibrationFailed as the state for this call. Otherwise None is
            // passed.
            this.OnCalibrationCompletedIdleForAbort(commsError,
                string.IsNullOrEmpty(acceptPrompt) ? CalibratingState.None : CalibratingState.CalibrationFailed);

            var displayItems = 0;
            // The accept prompt is shown only when there was no error and the offset was not
            // already written to the instrument.
            if (commsError.IsNoError && !this.UpdateOffsetIfInRange && (string.IsNullOrEmpty(acceptPrompt) == false))
            {
                this.ShowStatus(acceptPrompt);
                displayItems |= 32; // Prompt show status
            }
            else
            {
                displayItems = 0;
            }

            this.SetSubState(AsphaltTemperatureCalibrationSubState.Idle, displayItems);

            this.FailReason = commsError;
        }
    }

    /// <summary>
    /// Returns the stored span and offset for the current range. When loading fails, it returns
    /// false and the neutral values 1 and 0.
    /// </summary>
    private bool GetSpanAndOffsetForRange(out double span, out double offset)
    {
        var result = TemperatureCalibrationWrapper.LoadSpanAndOffset(this.ArInstrument, this.RangeType, out span, out offset);
        if (!result)
        {
            span = 1.0;
            offset = 0.0;
        }

        return result;
    }

    protected override ActualCommsError DrainBathIfRequired() => AsphaltUtilities.DrainCell(this.InstrumentControllers, this, -1);

    /// <summary>
    /// Fits the entered reading (y) against the set temperature (x), then inverts the line. For
    /// example, with slope 1.02 and fit.Yield 0.5, span = 1/1.02 ≈ 0.9804 and offset = -0.5/1.02 ≈
    /// -0.4902. That maps a reading back to the set temperature. A zero slope gives span 1 and
    /// offset fit.Yield.
    /// </summary>
    protected virtual ActualCommsError PerformTemperatureCalibration()
    {
        IArTemperatureControlBackground? temperature = this.TemperatureControlBackground;
        // With no temperature control, nothing is collected and success is returned.
        if (temperature == null)
        {
            return ActualCommsError.NoError;
        }

        var fit = new RollingStraightLineFit();

        const int ProgressItems = 8;
        this.SetSubState(AsphaltTemperatureCalibrationSubState.CollectingData, ProgressItems);

        this.InitializeProgressBar();

        var commsError = this.PerformTemperaturePoints(temperature, ProgressItems, fit);

        if (CalibrationBase.CheckContinue(commsError))
        {
            var regression = fit.Regression;

            var zone = this.AddZone("Fit");
            base.AddFitLineToZone(this.ResultsFile[0], fit, zone);

            var span = DoubleRange.IsValueZero(fit.Slope) ? 1.0 : 1.0 / fit.Slope;
            var offset = DoubleRange.IsValueZero(fit.Slope) ? fit.Yield : (-fit.Yield) / fit.Slope;

            // The regression, span and offset are written together inside one transaction on the
            // scalar pool.
            using (Transaction.On(this.ScalarPool))
            {
                this.NewRegression = regression;
                this.Span = span;
                this.Offset = offset;
            }

            commsError = this.CheckSpanAndOffset(span, offset);
        }

        return commsError;
    }

    /// <summary>
    /// Stops at the first point that leaves an error. Each point sets and waits for its
    /// temperature, then asks the operator for the reading.
    /// </summary>
    private ActualCommsError PerformTemperaturePoints(IArTemperatureControlBackground temperatureControlBackground, int displayItems, RollingStraightLineFit lineFit)
    {
        var commsError = ActualCommsError.NoError;
        for (var index = 0; (index < this.NumberOfPoints) && CalibrationBase.CheckContinue(commsError); index++)
        {
            this.OnPointStarted(index);
            this.UpdateProgressBar(index);

            string settingTemperature;
            // A two-point run labels its points as low and high. Longer runs use a generic label.
            if (this.NumberOfPoints > 2)
            {
                settingTemperature = Properties.Resources.SettingTemperature;
            }
            else
            {
                settingTemperature = index == 0 ? Properties.Resources.SettingLowTemperature : Properties.Resources.SettingHighTemperature;
            }

            var temperature = this.SetTemperature(index, temperatureControlBackground, settingTemperature, displayItems, ref commsError);

            this.OnPointCompleted();

            if (CalibrationBase.CheckContinue(commsError))
            {
                commsError = this.PromptForReading(temperature, displayItems, lineFit);
            }
        }

        return commsError;
    }

    /// <summary>
    /// The matrix row is the point count taken before AddPoint, so the first reading goes in row 0,
    /// the next in row 1, and so on.
    /// </summary>
    private ActualCommsError PromptForReading(double temperature, int displayItems, RollingStraightLineFit lineFit)
    {
        var commsError = this.PromptForReading(displayItems, out var enteredTemperature);
        if (CalibrationBase.CheckContinue(commsError))
        {
            lineFit.AddPoint(temperature, enteredTemperature);
            var matrix = this.ResultsFile[0].Matrix;
            var pointIndex = matrix.PointCount;
            matrix.AddPoint();
            matrix.SetValue(VariableConstants.Temperature, pointIndex, temperature);
            matrix.SetValue(ARVariableConstants.UHPAdjustmentTemperature, pointIndex, enteredTemperature);
        }

        return commsError;
    }

    /// <summary>
    /// In thermistor mode, the loop repeats until the operator confirms a converted temperature
    /// with Yes, or CheckContinue rejects the error. A No answer prompts again with the resistance
    /// cleared. A NaN or infinite conversion sets an error with code 34029 instead of asking for
    /// confirmation. enteredTemperature stays NaN unless a reading was taken.
    /// </summary>
    private ActualCommsError PromptForReading(int displayItems, out double enteredTemperature)
    {
        enteredTemperature = double.NaN;
        ActualCommsError commsError;

        var doRun = false;
        if (this.UsingCannonThermistor)
        {
            do
            {
                this.ResistanceReading = 0.0;
                this.SetSubState(AsphaltTemperatureCalibrationSubState.TemperatureReading, displayItems | 1024);

                commsError = this.WaitToContinue();
                if (CalibrationBase.CheckContinue(commsError))
                {
                    enteredTemperature = this.ConvertResistanceToTemperature(this.ResistanceReading);
                    if (double.IsNaN(enteredTemperature) || double.IsInfinity(enteredTemperature))
                    {
                        commsError = new ActualCommsError(34029, Properties.Resources.TemperatureCalibrationInvalidCalculatedTemperature, string.Empty);
                    }
                    else
                    {
                        this.TemperatureReading = enteredTemperature;

                        this.SetSubState(AsphaltTemperatureCalibrationSubState.Yes_NoConfirmation, displayItems | 4096);
                        this.WaitForYesNo();
                        commsError = this.FailReason;

                        if (CalibrationBase.CheckContinue(commsError) && this.YesNoResult)
                        {
                            doRun = true;
                        }
                    }
                }

                if (doRun)
                {
                    break;
                }
            }
            while (CalibrationBase.CheckContinue(commsError));
        }
        else
        {
            // In direct entry mode, the operator types the temperature once, with no confirmation
            // step.
            this.TemperatureReading = 0.0;
            this.SetSubState(AsphaltTemperatureCalibrationSubState.TemperatureReading, displayItems | 2048);

            commsError = this.WaitToContinue();
            if (CalibrationBase.CheckContinue(commsError))
            {
                enteredTemperature = this.TemperatureReading;
            }
        }

        return commsError;
    }

    /// <summary>
    /// Equilibrates at CheckTemperature, reads one value, and accepts it if it lies within 0.5 of
    /// the target. For example, target 25 and reading 24.7 give a difference of 0.3, so newOffset =
    /// initialOffset + 0.3. When UpdateOffsetIfInRange is set, that offset is sent to the
    /// instrument. Otherwise it is only reported through acceptPrompt.
    /// </summary>
    protected virtual ActualCommsError PerformSingleTemperatureCheck(double span, double initialOffset, out string? acceptPrompt)
    {
        // Stays empty on every path except the in-range path without offset update.
        acceptPrompt = string.Empty;

        var temperature = this.TemperatureControlBackground;
        if (temperature == null)
        {
            return ActualCommsError.NoError;
        }

        const int DisplayItems = 0;
        this.SetSubState(AsphaltTemperatureCalibrationSubState.CollectingData, DisplayItems);

        var commsError = this.SetTemperatureForCheck(
            temperature,
            Properties.Resources.WaitingForTemperatureNoValue);

        if (CalibrationBase.CheckContinue(commsError))
        {
            this.OnPointCompleted();

            commsError = this.PromptForReading(0, out var enteredTemperature);
            if (CalibrationBase.CheckContinue(commsError))
            {
                var different = Math.Abs(this.CheckTemperature - enteredTemperature);
                if (this.UpdateOffsetIfInRange)
                {
                    if (different < 0.5)
                    {
                        // Results are created only for a passing check, as a single row at index
                        // 0.
                        this.CreateResults();
                        var matrix = this.ResultsFile[0].Matrix;
                        matrix.AddPoint();
                        matrix.SetValue(VariableConstants.Temperature, 0, this.CheckTemperature);
                        matrix.SetValue(ARVariableConstants.UHPAdjustmentTemperature, 0, enteredTemperature);
                        var newOffset = initialOffset + (this.CheckTemperature - enteredTemperature);
                        // Sent modally with the same span and the compensation from
                        // OriginalTemperatureSettings, so only the offset differs from what was
                        // loaded.
                        commsError = this.SendTemperatureCalibrationValues(
                            newOffset,
                            span,
                            this.OriginalTemperatureSettings!.Compensation,
                            CommsRequestFlags.Modal,
                            commsError);

                        if (CalibrationBase.CheckContinue(commsError))
                        {
                            this.Offset = newOffset;
                            // Marks the settings for saving, since a new offset is now in effect.
                            this.DoSaveSettings = true;

                            this.SetGeneralPrompt(Properties.Resources.TemperatureOffsetUpdated, Properties.Resources.PromptCompleteCheck, 0);
                            this.CalibrationAccepted = true;
                            commsError = this.WaitToContinue();
                        }
                    }
                    else
                    {
                        // Restores the instrument settings before telling the operator that the
                        // offset was not updated.
                        this.ReinstateInstrumentSettings(commsError);

                        this.SetGeneralPrompt(Properties.Resources.TemperatureOffsetNotUpdated, Properties.Resources.PromptCompleteCheck, 0);
                        commsError = this.WaitToContinue();
                    }
                }
                else if (different < 0.5)
                {
                    // Same offset correction as above, but only stored on the handler and shown to
                    // the operator, not sent to the instrument.
                    var newOffset = initialOffset + (this.CheckTemperature - enteredTemperature);
                    this.Offset = newOffset;

                    this.CreateResults();
                    var matrix = this.ResultsFile[0].Matrix;
                    matrix.AddPoint();
                    matrix.SetValue(VariableConstants.Temperature, 0, this.CheckTemperature);
                    matrix.SetValue(ARVariableConstants.UHPAdjustmentTemperature, 0, enteredTemperature);

                    // Formatted with the invariant culture, using the offset's value and units.
                    acceptPrompt = string.Format(
                        CultureInfo.InvariantCulture,
                        Properties.Resources.TemperatureOffsetPrompt,
                        AsphaltVariableSupport.Instance.FormatValueAndUnits(this.Offset, ARScalarIds.ARTemperatureOffset));
                }
                else
                {
                    // Difference of 0.5 or more: the instrument is restored and the operator is
                    // told the offset is too large.
                    this.ReinstateInstrumentSettings(commsError);

                    this.SetGeneralPrompt(Properties.Resources.TemperatureOffsetTooLarge, Properties.Resources.PromptCompleteCheck, 0);
                    commsError = this.WaitToContinue();
                }
            }
        }
        return commsError;
    }

    /// <summary>
    /// Reads the temperature first only to confirm communication. On an error, the read's error is
    /// returned without setting anything. On success, the handler equilibrates at CheckTemperature
    /// for EquilibrationTime and then returns to the data-collection state.
    /// </summary>
    private ActualCommsError SetTemperatureForCheck(IArTemperatureControlBackground temperatureControlBackground, string statusText)
    {
        var originalTemperature = this.CheckTemperature;

        var currentTemperature = temperatureControlBackground.ReadTemperature();
        if (currentTemperature.CommsError.IsNoError)
        {
            this.ShowStatus(statusText);
            this.SetSubState(AsphaltTemperatureCalibrationSubState.EquilibrateTemperature, 32);

            Trace.WriteLine("Set temperature " + originalTemperature);
            var retCode = this.SetTemperatureAndWait(originalTemperature, this.EquilibrationTime);

            this.SetSubState(AsphaltTemperatureCalibrationSubState.CollectingData, 0);

            return retCode;
        }

        return currentTemperature.CommsError;
    }

    /// <summary>
    /// Fixes the tolerance at 0.1 and the final flag at true for every call from this handler.
    /// </summary>
    private ActualCommsError SetTemperatureAndWait(double temperature, double timeToWait) => base.SetTemperatureAndWait(temperature, timeToWait, 0.1, true);

    /// <summary>
    /// Static entry point for callers holding only the interface. Values are saved only when the
    /// handler derives from the base class and has a scalar pool.
    /// </summary>
    public static void SaveSettingsForRange(SpanAndOffsetType rangeType, IAsphaltTemperatureCalibration? calibrationHandler)
    {
        CheckParameter.ForNull(calibrationHandler, null!);
        if ((calibrationHandler is AsphaltTemperatureCalibrationHandlerBase handler) && handler.ScalarPool != null)
        {
            SaveValue(StartTemperatureId, "StartTemperature", rangeType, handler);
            SaveValue(TemperatureStepId, "TemperatureStep", rangeType, handler);
            SaveValue(NumberOfPointsId, "NumberOfPoints", rangeType, handler);
            SaveValue(ManualAsphaltTemperatureCalibrationHandler.CheckTemperatureId, "CheckTemperature", rangeType, handler);
        }
    }

    /// <summary>
    /// Stores the scalar as an invariant-culture double string under a range-specific key, for
    /// example StartTemperatureRange1. Integer-valued scalars such as the point count are saved
    /// through GetDouble as well.
    /// </summary>
    private static void SaveValue(
        Guid scalarId,
        string keyName,
        SpanAndOffsetType rangeType,
        AsphaltTemperatureCalibrationHandlerBase handler)
    {
        App.Prefs.SetUserSetting(handler.CalibrationSettingsKey,
            GetKeyName(keyName, rangeType),
            handler.ScalarPool[scalarId].GetDouble().ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Range 1 falls back to the class constants. Any other range uses the literals 4, 6 and 7. The
    /// check temperature is loaded last because its default is the start temperature just loaded.
    /// </summary>
    public static void LoadPreviousSettingsForRange(SpanAndOffsetType rangeType, IAsphaltTemperatureCalibration? calibrationHandler)
    {
        CheckParameter.ForNull(calibrationHandler, null!);
        CheckParameter.ForNull(calibrationHandler.ScalarPool, null!);
        if (calibrationHandler is AsphaltTemperatureCalibrationHandlerBase handler)
        {
            LoadPreviousValue(
                StartTemperatureId,
                "StartTemperature",
                rangeType == SpanAndOffsetType.Range1 ? ManualAsphaltTemperatureCalibrationHandler.DefaultStartTemperatureRange1 : 4.0,
                rangeType,
                handler);

            LoadPreviousValue(
                TemperatureStepId,
                "TemperatureStep",
                rangeType == SpanAndOffsetType.Range1 ? ManualAsphaltTemperatureCalibrationHandler.DefaultTemperatureStepRange1 : 6.0,
                rangeType,
                handler);

            LoadPreviousValue(
                NumberOfPointsId,
                "NumberOfPoints",
                rangeType == SpanAndOffsetType.Range1 ? ManualAsphaltTemperatureCalibrationHandler.DefaultNumberOfPointsRange1 : 7.0,
                rangeType,
                handler);

            LoadPreviousValue(
                ManualAsphaltTemperatureCalibrationHandler.CheckTemperatureId,
                "CheckTemperature",
                handler.ScalarPool[AsphaltTemperatureCalibrationHandlerBase.StartTemperatureId].GetDouble(),
                rangeType,
                handler);
        }
    }

    /// <summary>
    /// The stored string, or the invariant-culture default, is assigned to the scalar as text
    /// through SetValue.
    /// </summary>
    private static void LoadPreviousValue(
        Guid scalarId,
        string keyName,
        double defaultValue,
        SpanAndOffsetType rangeType,
        AsphaltTemperatureCalibrationHandlerBase handler)
    {
        var value = (string)App.Prefs.GetUserSetting(handler.CalibrationSettingsKey,
            GetKeyName(keyName, rangeType),
            defaultValue.ToString(CultureInfo.InvariantCulture));

        handler.ScalarPool[scalarId].SetValue(value);
    }

    /// <summary>
    /// Instance form of the key builder, using this handler's own RangeType.
    /// </summary>
    private string GetKeyName(string keyName) => keyName + "Range" + (this.RangeType == SpanAndOffsetType.Range1 ? "1" : "2");

    /// <summary>
    /// Any range other than Range1 maps to suffix 2, so "CheckTemperature" with Range2 becomes
    /// "CheckTemperatureRange2".
    /// </summary>
    private static string GetKeyName(string keyName, SpanAndOffsetType rangeType)
        => keyName + "Range" + (rangeType == SpanAndOffsetType.Range1 ? "1" : "2");

    private void SaveValue(Guid scalarId, string keyName)
    {
        App.Prefs.SetUserSetting(this.CalibrationSettingsKey,
            this.GetKeyName(keyName),
            this.ScalarPool[scalarId].GetDouble().ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Saves the four per-range values for the current range. In check mode it also passes this
    /// handler's integer and double scalars to the base save.
    /// </summary>
    protected override void SaveSettings()
    {
        if (this.ScalarPool != null)
        {
            this.SaveValue(StartTemperatureId, "StartTemperature");
            this.SaveValue(TemperatureStepId, "TemperatureStep");
            this.SaveValue(NumberOfPointsId, "NumberOfPoints");
            this.SaveValue(CheckTemperatureId, "CheckTemperature");

            if (this.CheckingTemperature)
            {
                base.SaveSettings(IntScalars, DoubleScalars);
            }
        }
    }
}
