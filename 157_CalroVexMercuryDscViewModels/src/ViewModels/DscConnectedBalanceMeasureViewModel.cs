/*
 * Runs a connected balance through a per-row weighing workflow and shows each step's progress
 * through bindable properties. StartWeighing reads both weight thresholds from preferences,
 * creates a new stop trigger and launches WeighRowsAsync. WeighRowsAsync requires exactly one
 * balance, attaches two message channels whose traffic a background loop writes to Trace, and then
 * runs PerformMeasureProcessForRowsAsync over the rows. For each row that loop tares, prompts for
 * the pan and lid mass, sets it as tare, prompts for the sample mass and writes the results back
 * to the row, keeping the view model's state and the row's state equal. StopWeighing completes the
 * trigger, which cancels the token that every balance command receives, so it depends on the
 * trigger and task that StartWeighing sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using CalroVex.Common.General;
using CalroVex.Common.MettlerToledoBalance;
using CalroVex.Common.BalanceContracts;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using Immutable2;

using Channels;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    //========================================================================================                        
    /// <summary>
    /// ViewModel class for the DSC Connected Balance Control.
    /// </summary>
    public class DscConnectedBalanceMeasureViewModel : ViewModelBase
    {
        //========================================================================================
        //                              START OF MEMBER VARIABLES                            
        //========================================================================================
        public event EventHandler<int> RowMeasuringStarted;
        /// <summary>
        /// Raised when WeighRowsAsync ends: on the early return for too many or no balances, after
        /// normal completion, after a reported error, or after an exception caught in
        /// WeighRowsAsync.
        /// </summary>
        public event EventHandler RowMeasuringCompleted;

        /// <summary>
        /// Backing field for PanLidMass. It follows live readings while the pan is being weighed,
        /// ends on the final reading, and is reset to 0 at the start of each row.
        /// </summary>
        private double _panLidMass;

        /// <summary>
        /// Replaced by each StartWeighing call. Completing it runs the continuation in
        /// WeighRowsAsync that cancels that run's token source.
        /// </summary>
        private TaskCompletionSource<EmptyType> _stopWeighingTrigger;
        /// <summary>
        /// The run started by StartWeighing, which StopWeighing awaits.
        /// </summary>
        private Task _weighingTask;

        /// <summary>
        /// Chooses whether the completion line in a tare prompt includes the pan number.
        /// </summary>
        private bool _showPanNumbers;
        #region UI Properties

        private string _currentSampleName;
        private double _sampleMass;
        /// <summary>
        /// The row being measured. SetRowMeasureState writes to it, so it must be assigned before
        /// ResetAllSteps or any state change for a new row.
        /// </summary>
        private DscConnectedBalanceRowViewModel _currentRow;
        private DscConnectedBalanceRowMeasureState _rowMeasureState;
        /// <summary>
        /// The four step flags are cleared at the start of each row and set in the order tare, pan
        /// and lid, sample, then place pan.
        /// </summary>
        private bool _isTareStepComplete;
        private bool _isWeighPanAndLidStepComplete;
        private bool _isWeighSampleStepComplete;
        private bool _isPlacePanStepComplete;
        private bool _isReferencePanRow;
        private string _placePanPrompt;
        /// <summary>
        /// Chosen for each row in PerformMeasureProcessForRowsAsync from the pan-weighing flag and
        /// the row's reference-pan flag.
        /// </summary>
        private DscConnectedBalanceRowMeasureWorkflowMode _workflowMode;

        public string CurrentSampleName
        {
            get { return _currentSampleName; }
            set
            {
                SetProperty(ref _currentSampleName, value, nameof(CurrentSampleName));
            }
        }

        /// <summary>
        /// Written both by the live-reading callback in GetPanMassAsync and by the final reading
        /// after the pan prompt.
        /// </summary>
        public double PanLidMass
        {
            get { return _panLidMass; }
            set
            {
                SetProperty(ref _panLidMass, value, nameof(PanLidMass));
            }
        }

        /// <summary>
        /// Written by the live-reading callback in GetSampleMassAsync and by the final sample
        /// reading, and reset to 0 for each row.
        /// </summary>
        public double SampleMass
        {
            get { return _sampleMass; }
            set
            {
                SetProperty(ref _sampleMass, value, nameof(SampleMass));
            }
        }

        /// <summary>
        /// Set through SetRowMeasureState so that the current row's own state stays the same as
        /// this value.
        /// </summary>
        public DscConnectedBalanceRowMeasureState RowMeasureState
        {
            get { return _rowMeasureState; }
            set
            {
                SetProperty(ref _rowMeasureState, value, nameof(RowMeasureState));
            }
        }

        public bool IsTareStepComplete
        {
            get { return _isTareStepComplete; }
            set
            {
                SetProperty(ref _isTareStepComplete, value, nameof(IsTareStepComplete));
            }
        }

        public bool IsWeighPanAndLidStepComplete
        {
            get { return _isWeighPanAndLidStepComplete; }
            set
            {
                SetProperty(ref _isWeighPanAndLidStepComplete, value, nameof(IsWeighPanAndLidStepComplete));
            }
        }

        public bool IsWeighSampleStepComplete
        {
            get { return _isWeighSampleStepComplete; }
            set
            {
                SetProperty(ref _isWeighSampleStepComplete, value, nameof(IsWeighSampleStepComplete));
            }
        }

        public bool IsPlacePanStepComplete
        {
            get { return _isPlacePanStepComplete; }
            set
            {
                SetProperty(ref _isPlacePanStepComplete, value, nameof(IsPlacePanStepComplete));
            }
        }

        /// <summary>
        /// Copied from the row at the start of each row, before any balance command runs.
        /// </summary>
        public bool IsReferencePanRow
        {
            get { return _isReferencePanRow; }
            set
            {
                SetProperty(ref _isReferencePanRow, value, nameof(IsReferencePanRow));
            }
        }

        /// <summary>
        /// Built as the place-in-position prefix followed by the row's pan number; for pan 3 this
        /// gives "Place in Position 3".
        /// </summary>
        public string PlacePanPrompt
        {
            get { return _placePanPrompt; }
            set
            {
                SetProperty(ref _placePanPrompt, value, nameof(PlacePanPrompt));
            }
        }

        /// <summary>
        /// Fixed by the constructor, with no setter.
        /// </summary>
        public bool ShowPanNumbers => _showPanNumbers;

        /// <summary>
        /// WeighSampleOnly when pan weighing is off; otherwise WeighPanAndLidOnly for a reference
        /// pan and WeighPanLidAndSample for all other rows.
        /// </summary>
        public DscConnectedBalanceRowMeasureWorkflowMode WorkflowMode
        {
            get { return _workflowMode; }
            set
            {
                SetProperty(ref _workflowMode, value, nameof(WorkflowMode));
            }
        }

        #endregion
        //========================================================================================
        //                              END OF MEMBER VARIABLES                              
        //========================================================================================

        //========================================================================================
        //                              START OF CONSTRUCTORS                                
        //========================================================================================
        public DscConnectedBalanceMeasureViewModel(bool isPanWeighingEnabled, bool showPanNumbersr)
        {
            // Kept for StartWeighing, which passes it to WeighRowsAsync for every run.
            _isPanWeighingEnabled = isPanWeighingEnabled;
            _showPanNumbers = showPanNumbersr;
        }
        //========================================================================================
        //                               END OF CONSTRUCTORS                                 
        //========================================================================================

        //========================================================================================
        //                               START OF PUBLIC METHODS                             
        //========================================================================================
        /// <summary>
        /// Connects to the balance and perform the measurement process, e.g. T -> Prompt for Pan -> Get Pan Mass -> Prompt for Sample -> Get Sample Mass.
        /// </summary>
        private async Task WeighRowsAsync(IReadOnlyList<DscConnectedBalanceRowViewModel> rows, bool isPanWeighingEnabled, double sampleWeightThreshold, double panWeightThreshold)
        {
            // Any exception from discovery, balance creation or measuring lands in the outer
            // catch, which shows a dialog; the completion event is then raised once at the end.
            try
            {
                // The factory reports its warnings as notifications without a dialog and works in
                // milligrams, the same unit as the threshold preferences read by StartWeighing.
                var balanceFactory = new BalanceFactory(new WindowsComPortDescriptorEnumerableFactory(),
                    (message, exception) => MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10440, message, exception, false),
                    4096, 1, 2000, 500, 2000, MassUnit.Milligrams);

                // This using declaration disposes cts when the outer try block exits. A
                // continuation that fires after that point calls Cancel on a disposed source,
                // and that error is caught there.
                using var cts = new CancellationTokenSource();
                // This continuation runs when StopWeighing completes the trigger. Cancelling cts
                // then cancels the token given to discovery and to each balance command.
                _stopWeighingTrigger.Task.ContinueWith(_ =>
                {
                    try { cts.Cancel(); }
                    catch (ObjectDisposedException) { }
                }); // Registers cts to call cancel after the task is triggered

                CancellationToken cancellationToken = cts.Token;

                // Discovery receives the token, so a stop requested at this point reaches it as
                // well.
                var availableBalances = await balanceFactory.GetAvailableBalanceInstanceDescriptorsAsync(cancellationToken).ConfigureAwait(false);

                // Exactly one balance is required. The completion event is raised here because the
                // return skips the raise at the end of the method.
                if (availableBalances.Count > 1)
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10442, Strings.MultipleBalancesFoundMessage); // that returns ok, and causes function to return, does not try balance setting
                    RowMeasuringCompleted?.Invoke(this, EventArgs.Empty);
                    return;
                }
                else if (availableBalances.Count == 0)
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10441, Strings.NoBalancesFound); // that returns ok, and causes function to return, does not try balance setting
                    RowMeasuringCompleted?.Invoke(this, EventArgs.Empty);
                    return;
                }

                // Each channel buffers at most 50 messages and drops the oldest message when full,
                // so a slow tracing loop loses old lines instead of holding up the balance.
                IChannel<string> inputMessageChannel = Channel.CreateBuffered<string>(50, BufferFullBehavior.DropOldest);
                IChannel<string> outputMessageChannel = Channel.CreateBuffered<string>(50, BufferFullBehavior.DropOldest);

                // Takes the single descriptor and adds entries for the raw input and output
                // channels, so the balance created from it reports its traffic through these
                // channels.
                var instanceDescriptor = ((IAssociative<IImmutableDictionary>)availableBalances.Cast<IImmutableDictionary>().First()).Associate(
                    InstanceDescriptorFields.RawInputMessageChannel.CreateEntry(inputMessageChannel),
                    InstanceDescriptorFields.RawOutputMessageChannel.CreateEntry(outputMessageChannel)
                    );

                var displayBalanceCommunicationsCompletionTrigger = new TaskCompletionSource<EmptyType>();
                // The tracing loop starts before the balance is created and runs until the finally
                // block completes its trigger.
                var balanceCommunicationDisplayTask = DisplayBalanceCommunicationsAsync(inputMessageChannel, outputMessageChannel, displayBalanceCommunicationsCompletionTrigger.Task);
                try
                {
                    var balance = balanceFactory.CreateBalanceInstance(instanceDescriptor);
                    // The balance is disposed asynchronously when measuring returns or throws.
                    await using (balance.ConfigureAwait(false))
                    {
                        // A null error means every row finished or the loop stopped at a
                        // cancellation check.
                        Keyword error = await PerformMeasureProcessForRowsAsync(balance, rows, isPanWeighingEnabled, sampleWeightThreshold, panWeightThreshold, cancellationToken).ConfigureAwait(false);

                        // A Cancelled error comes from a stopped run, so it is neither logged nor
                        // shown; every other error is logged with its text and followed by a user
                        // dialog.
                        if (error != null && error != WellKnownErrors.Cancelled)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10440,
                                string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.BalanceLoggingErrorMessage, error.ToString())); // errors are logged, and if the weighing was not cancelled show an error dialog to the users
                            MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10440, Strings.BalanceUserErrorMessage);
                        }
                    }
                }
                finally
                {
                    // Runs even when balance creation or measuring throws, so the tracing loop
                    // always ends and is awaited before the outer catch handles the exception.
                    displayBalanceCommunicationsCompletionTrigger.TrySetResult(default);
                    await balanceCommunicationDisplayTask.ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Warning, 10440, Strings.ExceptionDuringWeighing, ex);
            }
            RowMeasuringCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes raw balance traffic to Trace until completionTrigger completes. The array holds
        /// the trigger and one pending read per channel, and after each wake-up only the read that
        /// finished is replaced, so the other channel's read stays pending. Input lines are
        /// prefixed "&lt;&lt; " and output lines "&gt;&gt; ".
        /// </summary>
        private static async Task DisplayBalanceCommunicationsAsync(IChannel<string> inputChannel, IChannel<string> outputChannel, Task completionTrigger)
        {
            Trace.WriteLine("Starting balance communication capture");
            Task[] tasks = { completionTrigger, inputChannel.ReadAsync(CancellationToken.None).AsTask(), outputChannel.ReadAsync(CancellationToken.None).AsTask() };
            // Kept separately so the finished task can be matched to the input channel by
            // reference.
            Task inputReadTask = tasks[1];

            while (true)
            {
                var result = await Task.WhenAny(tasks).ConfigureAwait(false);

                // Messages still buffered in either channel when the trigger completes are not
                // traced.
                if (result == completionTrigger)
                {
                    Trace.WriteLine("Stopping balance communication capture");
                    return;
                }
                if (inputReadTask == result)
                {
                    Trace.Write("<< ");
                    // Replaces the input read in both the array and the reference used for
                    // matching, so the next comparison still finds it.
                    inputReadTask = tasks[1] = inputChannel.ReadAsync(CancellationToken.None).AsTask();
                }
                else
                {
                    Trace.Write(">> ");
                    // Any finished task that is neither the trigger nor the input read must be the
                    // output read.
                    tasks[2] = outputChannel.ReadAsync(CancellationToken.None).AsTask();
                }

                // Both kinds of read task carry a result of type (ChannelOperationResult, string),
                // so this cast holds, and Result does not block because WhenAny returned this task
                // already completed.
                var (readResult, message) = ((Task<(ChannelOperationResult, string)>)result).Result;
                if (readResult == ChannelOperationResult.Succeeded)
                {
                    Trace.WriteLine(message);
                }
                else
                {
                    Trace.WriteLine("Calance communication channel reported unexpected result: " + readResult);
                }
            }
        }

        public void StartWeighing(List<DscConnectedBalanceRowViewModel> rows)
        {
            // Both preferences are cast straight to double; they set how many milligrams the
            // sample and pan prompts use as their threshold.
            var sampleWeightThreshold = (double)((IDocViewApp)MainApp.App).Settings.GetPreferenceValue("ConnectedBalanceSampleWeightThresholdInMilligrams");
            var panWeightThreshold = (double)((IDocViewApp)MainApp.App).Settings.GetPreferenceValue("ConnectedBalancePanWeightThresholdInMilligrams");

            // Must be assigned before WeighRowsAsync starts, because that method attaches its
            // cancel continuation to this field in the synchronous part that runs before its first
            // await.
            _stopWeighingTrigger = new TaskCompletionSource<EmptyType>();
            // WeighRowsAsync runs synchronously only up to its first await on discovery, so this
            // call returns while the weighing is still in progress.
            _weighingTask = WeighRowsAsync(rows, _isPanWeighingEnabled, sampleWeightThreshold, panWeightThreshold);
        }

        /// <summary>
        /// Completing the trigger a second time has no effect because TrySetResult is used. The
        /// await lets the rest of this method run after the current run has finished.
        /// </summary>
        public async void StopWeighing()
        {
            _stopWeighingTrigger.TrySetResult(default);
            await _weighingTask;
        }

        /// <summary>
        /// Updates the displayed state and the current row's state together, so _currentRow must
        /// already point at the row being measured.
        /// </summary>
        private void SetRowMeasureState(DscConnectedBalanceRowMeasureState rowMeasureState)
        {
            RowMeasureState = rowMeasureState;
            _currentRow.RowMeasureState = rowMeasureState;
        }

        /// <summary>
        /// Clears every step flag and both masses, then marks the current row NotMeasured. It is
        /// called at the start of each row.
        /// </summary>
        private void ResetAllSteps()
        {
            IsTareStepComplete = false;
            IsWeighPanAndLidStepComplete = false;
            IsWeighSampleStepComplete = false;
            IsPlacePanStepComplete = false;

            SampleMass = 0;
            PanLidMass = 0;

            SetRowMeasureState(DscConnectedBalanceRowMeasureState.NotMeasured);
        }

        /// <summary>
        /// Returns null when all rows finish or when a cancellation check sees a stop; otherwise it
        /// returns the first error reported by a balance command and leaves the remaining rows
        /// unmeasured. The tare for every row after the first is done at the end of the row before
        /// it.
        /// </summary>
        private async Task<Keyword> PerformMeasureProcessForRowsAsync(IBalance balance, IReadOnlyList<DscConnectedBalanceRowViewModel> rows, bool isPanWeighingEnabled, double sampleWeightThreshold, double panWeightThreshold, CancellationToken cancellationToken)
        {
            // Never reassigned, so the first tare always gets the single-line first prompt.
            int? previousPanNumber = null;
            for (int i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                PlacePanPrompt = Strings.PlacePanPrefixPrompt + row.PanNumber;

                // Set before ResetAllSteps because that call writes the NotMeasured state to this
                // row.
                _currentRow = row;
                ResetAllSteps();
                IsReferencePanRow = row.IsReferencePan;
                RowMeasuringStarted?.Invoke(this, row.RowId);

                CurrentSampleName = row.SampleName;

                // One of several cancellation checks that stop the loop between balance commands
                // without an error.
                if (cancellationToken.IsCancellationRequested) { return null; }

                if (isPanWeighingEnabled)
                {
                    WorkflowMode = row.IsReferencePan ?
                                        DscConnectedBalanceRowMeasureWorkflowMode.WeighPanAndLidOnly :
                                        DscConnectedBalanceRowMeasureWorkflowMode.WeighPanLidAndSample;
                }
                else
                {
                    WorkflowMode = DscConnectedBalanceRowMeasureWorkflowMode.WeighSampleOnly;
                }

                // only weigh the tare on the first row
                if (i == 0)
                {
                    SetRowMeasureState(DscConnectedBalanceRowMeasureState.NotMeasured);
                    // previousPanNumber is null here, so TareBalanceAsync ignores the next-row
                    // flag; the returned mass is discarded.
                    var (_, error) = await TareBalanceAsync(balance, previousPanNumber, isPanWeighingEnabled, CheckIfNextRowIsReferencePan(i, rows), cancellationToken).ConfigureAwait(false);
                    if (error != null)
                    {
                        return error;
                    }
                }
                // For rows after the first, the tare already ran at the end of the previous row,
                // so the step is marked complete without a new command.
                IsTareStepComplete = true;
                // With pan weighing off, this state is replaced by WeighSample a few lines further
                // down, with no balance command in between.
                SetRowMeasureState(DscConnectedBalanceRowMeasureState.WeighPanAndLid);

                if (cancellationToken.IsCancellationRequested) { return null; }


                if (isPanWeighingEnabled)
                {
                    // The prompt uses panWeightThreshold, and the live readings update PanLidMass
                    // while the command waits.
                    var (panLidMass, tareError) = await GetPanMassAsync(balance, panWeightThreshold, cancellationToken).ConfigureAwait(false);

                    if (tareError != null)
                    {
                        return tareError;
                    }
                    IsWeighPanAndLidStepComplete = true;
                    SetRowMeasureState(DscConnectedBalanceRowMeasureState.WeighSample);


                    // The final reading replaces the last live value shown; GetMassAsync has
                    // already stopped its display loop, so nothing overwrites it afterwards.
                    PanLidMass = panLidMass;
                    row.PanMass = panLidMass;

                    if (cancellationToken.IsCancellationRequested) { return null; }

                    // Sets the pan and lid mass as the tare value, so the next reading is the
                    // sample mass alone. A reference pan has no sample, so this step is skipped
                    // for it. Any error returned by this call ends the measuring.
                    if (!row.IsReferencePan)
                    {
                        var setTareError = await SetTareMassAsync(balance, panLidMass, cancellationToken).ConfigureAwait(false);
                        if (setTareError != null)
                        {
                            return setTareError;
                        }
                    }
                }
                else
                {
                    IsWeighPanAndLidStepComplete = true;
                    SetRowMeasureState(DscConnectedBalanceRowMeasureState.WeighSample);
                }
                // A reference pan has no sample, so the sample step is marked complete without
                // prompting.
                if (row.IsReferencePan)
                {
                    IsWeighSampleStepComplete = true;
                }
                else
                {
                    // The balance receives two prompt lines, the add-sample line and "ID: "
                    // followed by the sample name.
                    var (sampleMass, sampleError) = await GetSampleMassAsync(balance, row.SampleName, sampleWeightThreshold, cancellationToken).ConfigureAwait(false);
                    if (sampleError != null)
                    {
                        return sampleError;
                    }
                    IsWeighSampleStepComplete = true;

                    // The displayed mass is set before the cancellation check, while the row only
                    // receives the mass when no stop was requested.
                    SampleMass = sampleMass;

                    if (cancellationToken.IsCancellationRequested) { return null; }

                    row.SampleMass = sampleMass;
                }

                // For every row but the last, the row is marked complete and set to PlacePan, and
                // the tare for the next row runs now with this row's pan number. For example, with
                // pan weighing on, pan numbers shown and a reference pan next, pan 4 gives "Pan 4
                // Completed" and "[T] for Next Pan".
                if (i + 1 < rows.Count)
                {
                    row.IsRowComplete = true;
                    SetRowMeasureState(DscConnectedBalanceRowMeasureState.PlacePan);

                    var (_, error) = await TareBalanceAsync(balance, row.PanNumber, isPanWeighingEnabled, CheckIfNextRowIsReferencePan(i, rows), cancellationToken).ConfigureAwait(false);
                    if (error != null)
                    {
                        return error;
                    }
                }
                else
                {
                    // Only the last row sets IsPlacePanStepComplete; for the other rows that flag
                    // is cleared again by ResetAllSteps.
                    row.IsRowComplete = true;
                    SetRowMeasureState(DscConnectedBalanceRowMeasureState.Complete);
                    IsPlacePanStepComplete = true;
                }
            }

            // After the last row, return is held off for five seconds, which delays
            // RowMeasuringCompleted; a stop cuts the wait short through the token, and the
            // resulting exception is ignored.
            if (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(5000, cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the two-line prompt shown after a pan. For pan 7 the first line is "Pan 7
        /// Completed" when pan numbers are shown, otherwise "Pan Completed"; the second line comes
        /// from GetTarePrompt.
        /// </summary>
        private string[] CreateOtherTarePrompt(int panNumber, bool isWeighPanStepRequired, bool nextRowIsReferenceRow)
        {
            return new string[] {
                _showPanNumbers ? string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.PanCompletedWithNumberFormatText, panNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)) : Strings.PanCompleted,
                GetTarePrompt(isWeighPanStepRequired, nextRowIsReferenceRow)
            };
        }

        /// <summary>
        /// With pan weighing on, the next-pan text is used when the next row is a reference pan and
        /// the next-sample text otherwise. With pan weighing off, the empty-pan tare text is used
        /// whatever the next row is.
        /// </summary>
        private static string GetTarePrompt(bool isWeighPanStepRequired, bool nextRowIsReferenceRow)
        {
            if (isWeighPanStepRequired)
            {
                return nextRowIsReferenceRow ? Strings.TareForNextPanPrompt : Strings.TareForNextSamplePrompt;
            }
            else
            {
                return Strings.TarePromptWhenNotWeighingPanMass; // w/Empty Pan
            }
        }

        /// <summary>
        /// Returns false for the last row, since no row follows it.
        /// </summary>
        private static bool CheckIfNextRowIsReferencePan(int currentIndex, IReadOnlyList<DscConnectedBalanceRowViewModel> rows)
        {
            var nextIndex = currentIndex + 1;
            return nextIndex < rows.Count && rows[nextIndex].IsReferencePan;
        }

        /// <summary>
        /// Uses the single-line first prompt when previousPanNumber is null and the two-line
        /// completion prompt otherwise. If the response has a mass it is returned with a null
        /// error; otherwise the result is 0 together with the response's error.
        /// </summary>
        private async ValueTask<(double mass, Keyword error)> TareBalanceAsync(IBalance balance, int? previousPanNumber, bool isWeighPanStepRequired, bool nextRowIsReferenceRow, CancellationToken cancellationToken)
        {
            var tarePrompt = new string[] { isWeighPanStepRequired ? Strings.FirstTarePromptWhenWeighingPanMass : Strings.TarePromptWhenNotWeighingPanMass };
            var commandResult = await balance.ExecuteCommandAsync(CommandFactory.CreatePromptForTare(previousPanNumber.HasValue ? CreateOtherTarePrompt(previousPanNumber.Value, isWeighPanStepRequired, nextRowIsReferenceRow) : tarePrompt), cancellationToken)
                .ConfigureAwait(false);

            if (CommandResponseFields.Mass.TryGet(commandResult, out var mass))
            {
                return (mass, default);
            }
            else
            {
                return (0, CommandResponseFields.Error.Get(commandResult));
            }
        }

        private ValueTask<(double mass, Keyword error)> GetPanMassAsync(IBalance balance, double weightThreshold, CancellationToken cancellationToken)
        {
            // The prompt is the single place-pan line, and each live reading goes into PanLidMass.
            return GetMassAsync(balance, weightThreshold, new[] { Strings.PlacePanAndPlusPrompt }, realTimeMass => PanLidMass = realTimeMass, cancellationToken);
        }

        /// <summary>
        /// Shared by the pan and sample prompts. A one-slot channel that drops the oldest reading
        /// means the display only sees the newest reading. The display loop starts before the
        /// command and is stopped and awaited in the finally block, so the callback can no longer
        /// run once this method returns or throws.
        /// </summary>
        private static async ValueTask<(double mass, Keyword error)> GetMassAsync(IBalance balance, double weightThreshold, string[] prompts, Action<double> updateDisplayValueWithRealTimeMass, CancellationToken cancellationToken)
        {
            var realTimeMassChannel = Channel.CreateBuffered<double>(1, BufferFullBehavior.DropOldest);

            var cts = new TaskCompletionSource<EmptyType>();
            var displayMassTask = StartDisplayingRealTimeMassAsync(realTimeMassChannel, cts.Task, updateDisplayValueWithRealTimeMass);

            // If ExecuteCommandAsync throws, the exception propagates after the finally block, so
            // the TryGet below only runs with a real response.
            IImmutableDictionary commandResult = null;
            try
            {
                commandResult = await balance.ExecuteCommandAsync(CommandFactory.CreatePromptForMass(weightThreshold, prompts, realTimeMassChannel), cancellationToken)
                    .ConfigureAwait(false);
            }
            finally
            {
                cts.TrySetResult(default);
                await displayMassTask.ConfigureAwait(false);
            }

            // A response with a mass is a success; otherwise the error field is returned with a
            // mass of 0.
            if (CommandResponseFields.Mass.TryGet(commandResult, out var mass))
            {
                return (mass, default);
            }
            else
            {
                return (0, CommandResponseFields.Error.Get(commandResult));
            }
        }

        /// <summary>
        /// Calls updateUIWithMass for each successful read until stopTrigger completes. Reads that
        /// do not succeed are skipped without being traced.
        /// </summary>
        private static async Task StartDisplayingRealTimeMassAsync(IChannel<double> realTimeMassChannel, Task stopTrigger, Action<double> updateUIWithMass)
        {
            Task[] tasks = { stopTrigger, realTimeMassChannel.ReadAsync(CancellationToken.None).AsTask() };
            while (true)
            {
                var result = await Task.WhenAny(tasks).ConfigureAwait(false);

                if (result == stopTrigger)
                {
                    return;
                }

                var (readResult, mass) = ((Task<(ChannelOperationResult, double)>)result).Result;
                if (readResult == ChannelOperationResult.Succeeded)
                {
                    updateUIWithMass(mass);
                }

                // Replaces only the read slot; the trigger stays at index 0 for the next WhenAny.
                tasks[1] = realTimeMassChannel.ReadAsync(CancellationToken.None).AsTask();
            }
        }

        /// <summary>
        /// Sends the measured pan and lid mass as the tare value. An empty response means success;
        /// a response with any entries is read as an error.
        /// </summary>
        private async ValueTask<Keyword> SetTareMassAsync(IBalance balance, double mass, CancellationToken cancellationToken)
        {
            var commandResult = await balance.ExecuteCommandAsync(CommandFactory.CreateSetTareValue(mass), cancellationToken)
                .ConfigureAwait(false);

            if (commandResult.Count == 0)
            {
                return null;
            }
            else
            {
                return CommandResponseFields.Error.Get(commandResult);
            }
        }

        /// <summary>
        /// For a sample named S1 the two prompt lines are "Add Sample and [+]" and "ID: S1"; live
        /// readings go into SampleMass.
        /// </summary>
        private ValueTask<(double mass, Keyword error)> GetSampleMassAsync(IBalance balance, string sampleName, double sampleWeightThreshold, CancellationToken cancellationToken)
        {
            return GetMassAsync(balance, sampleWeightThreshold, new string[] { Strings.AddSampleAndPlusPrompt, Strings.SampleIdPrefixPrompt + sampleName }, mass => SampleMass = mass, cancellationToken);
        }

        /// <summary>
        /// Set only in the constructor and passed into every run by StartWeighing.
        /// </summary>
        private bool _isPanWeighingEnabled;

        //========================================================================================
        //                               END OF PUBLIC METHODS                               
        //========================================================================================

        /// <summary>
        ///     Strings for the balance connection control.
        /// </summary>
        private static class Strings
        {
            /// <summary>
            /// Texts for user dialogs and notifications, and the prompt lines passed to balance
            /// commands.
            /// </summary>
            public const string MultipleBalancesFoundMessage = "Multiple balances found. Please ensure only one balance is connected";
            /// <summary>
            /// {0} receives the error keyword's text, formatted with the invariant culture.
            /// </summary>
            public const string BalanceLoggingErrorMessage = "The balance reported the following error '{0}'";
            public const string BalanceUserErrorMessage = "The balance reported an error. This is often due to it not being able to establish a stable weight as a result of vibrations or other environmental effects. If this error persists please contact Example Support (support@vendor.example) and provide the Trios log file.";
            public const string ExceptionDuringWeighing = "An unexpected error occurred while attempting to weigh.";

            public const string NoBalancesFound = "No supported balances were found. Make sure the balance is connected to a USB port on this computer, that it's turned on, and that the driver is installed.";

            public const string FirstTarePromptWhenWeighingPanMass = "Clear and Tare [T]";
            public const string TarePromptWhenNotWeighingPanMass = "[T] w/Empty Pan";
            public const string PlacePanPrefixPrompt = "Place in Position ";
            public const string AddSampleAndPlusPrompt = "Add Sample and [+]";
            public const string SampleIdPrefixPrompt = "ID: ";
            public const string PlacePanAndPlusPrompt = "Place Pan and [+]";

            /// <summary>
            /// {0} receives the pan number, formatted with the invariant culture in
            /// CreateOtherTarePrompt.
            /// </summary>
            public const string PanCompletedWithNumberFormatText = "Pan {0} Completed";
            public const string PanCompleted = "Pan Completed";

            public const string TareForNextSamplePrompt = "[T] for Next Sample";
            public const string TareForNextPanPrompt = "[T] for Next Pan";
        }
    }
}
