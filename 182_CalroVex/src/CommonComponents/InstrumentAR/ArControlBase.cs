using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The root handler of all instrument commands and calls.  Preprocessing of instructions takes
    /// place here and commands may be added to the scheduler to be sent at the next background
    /// refresh cycle of the instrument.  This object is inherited by all Ar programs.
    /// </summary>
    public class ArControlBase : InstrControlBase, IArControlBase, IDisposable
    {
        #region WaitForCompletion Enum

        /// <summary>
        /// Allow the caller to not wait
        /// </summary>
        public enum WaitForCompletion
        {
            /// <summary>
            /// No must stay first, because the default value of WaitForCompletion means do not
            /// wait.
            /// </summary>
            No,
            Yes
        }

        #endregion

        #region Fields

        /// <summary>
        /// Error code used for values out of range; errors with this code are not notified again
        /// </summary>
        private const ushort RangeCheckErrorCode = 33110;

        /// <summary>
        /// Error code used when the control object finds the instrument offline
        /// </summary>
        private const ushort ControlOfflineErrorCode = 35227;

        /// <summary>
        /// Error code used when sending a command failed
        /// </summary>
        private const ushort CommandFailedErrorCode = 35200;

        /// <summary>
        /// This stays null until AddBackgroundRefresh succeeds while the instrument is online.
        /// Every reader must tolerate null.
        /// </summary>
        private List<RefreshValueDefinition> _refreshDefinitions;

        /// <summary>
        /// This is created lazily through CommsSentEvent and is shared by all sends from this
        /// object.
        /// </summary>
        private ManualResetEvent _commsSentEvent;

        private bool _alreadyDisposed;
        /// <summary>
        /// This holds the result of the most recent send only; a later send overwrites it.
        /// </summary>
        private ActualCommsError _sendFailReason = ActualCommsError.NoError;

        #endregion

        #region Construction and Destruction

        public ArControlBase(ArInstrument instrument, Guid bucketId) :
            base(instrument, bucketId)
        {
            CheckParameter.ForNull(instrument);
            Instrument = instrument;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The instrument providing the communications
        /// </summary>
        public ArInstrument Instrument { get; private set; }

        /// <summary>
        /// If there is an error sending the command, the text is in this property.
        /// </summary>
        protected ActualCommsError SendFailReason
        {
            get { return _sendFailReason; }
        }

        /// <summary>
        /// Reference count the comms sent event
        /// </summary>
        protected ManualResetEvent CommsSentEvent
        {
            // The event starts unsignalled. Each send resets it and the send thread sets it once
            // finished.
            get { return _commsSentEvent ?? (_commsSentEvent = new ManualResetEvent(false)); }
        }

        /// <summary>
        /// Limits included in common options.
        /// </summary>
        public IList<ArInstrumentControlLimits> CommonOptionsControlUpdates { get; } = new List<ArInstrumentControlLimits>();

        /// <summary>
        /// Limits included in advanced options (dynamic limits)
        /// </summary>
        public IList<ArInstrumentControlLimits> AdvancedOptionsControlUpdates { get; } = new List<ArInstrumentControlLimits>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Remove the refreshing of the values from background refresh 
        /// </summary>
        public virtual void StopRefresh()
        {
            Trace.WriteLine("StopRefresh " + this);
            // The stored definitions are passed unchanged, including optional ones that
            // StartRefresh may have left out.
            Instrument.RemoveBackgroundRefresh(_refreshDefinitions, Bucket);
        }

        /// <summary>
        /// Start refreshing the values 
        /// </summary>
        public void StartRefresh()
        {
            Trace.WriteLine("StartRefresh " + this);
            if (_refreshDefinitions != null)
            {
                // This works on a copy so that removing optional entries never alters the stored
                // list. UpdateBackgroundRefreshOffset and later restarts still see every
                // definition.
                var definitions = new List<RefreshValueDefinition>(_refreshDefinitions);
                if (Instrument.DoDisableOptionalBackgroundRefresh)
                {
                    // The loop walks backwards so that RemoveAt does not shift entries that have
                    // not been visited yet.
                    for (var i = definitions.Count - 1; i >= 0; i--)
                    {
                        if (definitions[i].IsOptionalValue)
                        {
                            definitions.RemoveAt(i);
                        }
                    }
                }
                Instrument.AddBackgroundRefresh(definitions, Bucket);
                // This forces an immediate cycle so the values refresh now instead of waiting for
                // the next scheduled pass.
                Instrument.ForceBackgroundRefresh();
            }
        }

        /// <summary>
        /// Called at the end of the transition into idle mode.
        /// </summary>
        public void OnRunStateChanged()
        {
            // This can be called before any definitions exist, in which case the list passed is
            // null.
            Instrument.UpdateBackgroundRefreshOnRunState(_refreshDefinitions);
        }

        /// <summary>
        /// Update the offset of a refresh command when the geometry is changed by adding an offset using
        /// the geometry offset.
        /// </summary>
        public void UpdateBackgroundRefreshOffset(RefreshValueDefinition definition)
        {
            if (_refreshDefinitions != null)
            {
                for (var i = 0; i < _refreshDefinitions.Count; i++)
                {
                    // The match is by command text, ignoring case. Every stored entry with the
                    // same command is replaced, not just the first one.
                    if (string.Compare(definition.Command, _refreshDefinitions[i].Command, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // RefreshValueDefinition is a struct, so the element must be replaced;
                        // changing a copy would not reach the list.
                        _refreshDefinitions[i] = definition;
                    }
                }
            }
            // The instrument is updated even when this object has no stored definitions or nothing
            // matched.
            Instrument.UpdateBackgroundRefreshOffset(definition, definition.Offset);
        }

        /// <summary>
        /// Notification that the geometry has been changed, clients may need to update offsets etc.
        /// </summary>
        public virtual void OnSelectedGeometryChanged()
        {
            // For overriding
        }

        /// <summary>
        /// Dispose of any managed resources. Ensure that Suppress Finalisation is called for 
        /// classes with collection classes used to store objects that are derived from any IDisposable 
        /// (so that NVelocity/Fxcop does not complain).
        /// </summary>
        public virtual void Dispose()
        {
            // Dispose(true) runs first, then finalisation is suppressed, which is the standard
            // dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// For generic command handling.
        /// </summary>
        public virtual void DoCommand(string command)
        {
            // For overriding
        }

        /// <summary>
        /// Remove optional refresh items while a test is running.
        /// </summary>
        public virtual void DisableOptionalBackgroundRefresh()
        {
            if (_refreshDefinitions == null)
            {
                return;
            }

            // Only optional entries are removed. Mandatory ones keep refreshing, and the stored
            // list itself is left unchanged.
            var ungroup = new List<RefreshValueDefinition>();
            foreach (var definition in _refreshDefinitions)
            {
                if (definition.IsOptionalValue)
                {
                    ungroup.Add(definition);
                }
            }

            // This skips the instrument call when there is nothing optional to remove.
            if (ungroup.Count > 0)
            {
                Instrument.RemoveBackgroundRefresh(ungroup, Bucket);
            }
        }

        /// <summary>
        /// Gets a value from the bucket and converts it to a double
        /// </summary>
        protected double GetDouble(Guid scalarId)
        {
            // Each read runs inside a bucket transaction so that it does not interleave with
            // background refresh writes.
            using (Transaction.On(Bucket))
            {
                return Bucket[scalarId].GetDouble();
            }
        }

        /// <summary>
        /// Gets a value from the bucket and converts it to an integer
        /// </summary>
        protected int GetInt(Guid scalarId)
        {
            using (Transaction.On(Bucket))
            {
                return Bucket[scalarId].GetInt();
            }
        }

        /// <summary>
        /// Gets a value from the bucket and converts it to an boolean
        /// </summary>
        protected bool GetBool(Guid scalarId)
        {
            using (Transaction.On(Bucket))
            {
                return Bucket[scalarId].GetBool();
            }
        }

        /// <summary>
        /// Gets a value from the bucket and converts it to an string
        /// </summary>
        protected string GetString(Guid scalarId)
        {
            using (Transaction.On(Bucket))
            {
                return Bucket[scalarId].GetString();
            }
        }

        /// <summary>
        /// Get the value of the scalar as a numeric value, which may be a number or a scalar
        /// </summary>
        /// <param name="scalarId">The scalar to find</param>
        /// <param name="numericValue">The value found</param>
        /// <returns>True if the scalar is found in this control</returns>
        public bool TryGetNumericValue(Guid scalarId, out double numericValue)
        {
            using (Transaction.On(Bucket))
            {
                // A missing scalar returns false with NaN instead of throwing from the indexer.
                if (Bucket.Contains(scalarId))
                {
                    // The value is read inside the transaction; the out value is only assigned
                    // here or after the using block.
                    numericValue = Bucket[scalarId].GetNumericValue();
                    return true;
                }
            }
            // NaN marks the value as not found, so callers must test the return value rather than
            // compare the number.
            numericValue = double.NaN;
            return false;
        }

        /// <summary>
        /// Get the value lists marked as being <see cref="ValueList.IsNumeric"/> for the driver.
        /// Used by the data acquisition settings dialog to select values for a data group
        /// </summary>
        public List<string> GetNumericValueNames()
        {
            var dataSourceNames = new List<string>();
            // Only numeric scalars are listed, in bucket order. Names come from the global scalar
            // definitions, not from the bucket.
            foreach (Scalar scalar in Bucket)
            {
                if (scalar.IsNumeric)
                {
                    // Get the name from the scalars entry		
                    dataSourceNames.Add(ScalarManager2.Instance.GetScalarDefinition(scalar.Id).Name);
                }
            }
            return dataSourceNames;
        }

        /// <summary>
        /// Sets a value into the bucket
        /// </summary>
        protected void SetValue(Guid scalarId, double newValue)
        {
            // Writes use the same transaction as reads, so background refresh cannot interleave
            // with them.
            using (Transaction.On(Bucket))
            {
                Bucket[scalarId].SetValue(newValue);
            }
        }

        /// <summary>
        /// Sets a value into the bucket
        /// </summary>
        protected void SetValue(Guid scalarId, int newValue)
        {
            using (Transaction.On(Bucket))
            {
                Bucket[scalarId].SetValue(newValue);
            }
        }

        /// <summary>
        /// Sets a value into the bucket
        /// </summary>
        protected void SetValue(Guid scalarId, bool newValue)
        {
            using (Transaction.On(Bucket))
            {
                Bucket[scalarId].SetValue(newValue);
            }
        }

        /// <summary>
        /// Sets a value into the bucket
        /// </summary>
        protected void SetValue(Guid scalarId, string newValue)
        {
            using (Transaction.On(Bucket))
            {
                Bucket[scalarId].SetValue(newValue);
            }
        }

        /// <summary>
        /// Get the variable for the scalar which enables unit conversion for the value.
        /// </summary>
        public static IVariableDisplay GetVariable(Scalar scalar)
        {
            // Units are resolved through the variable. If it has no variable, the scalar's own ID
            // is used, so scalars defined as variables still convert.
            CheckParameter.ForNull(scalar, "scalar");
            var variableId = GetVariableIdForScalar(scalar);
            var info = ApplicationHelper.VariablesHandler.GetVariable(variableId);

            return info;
        }

        /// <summary>
        /// Gets the variable id of the scalar.  This may be a loop variable.  This allows the
        /// variable info to be found and referenced so that the values can be sent using the correct
        /// units.
        /// </summary>
        public static Guid GetVariableIdForScalar(Scalar scalar)
        {
            CheckParameter.ForNull(scalar, "scalar");
            // This guard only matters if the null check above returns instead of throwing; in that
            // case Guid.Empty is the result.
            if (scalar != null)
            {
                Guid variableId = scalar.VariableId;
                // Guid.Empty means no variable is linked, so the scalar ID is used as the variable
                // ID.
                if (scalar.VariableId == Guid.Empty)
                {
                    // Otherwise see if the variableId is set to the scalar.
                    variableId = scalar.Id;
                }
                return variableId;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// This is the main entry point for all commands being sent to the AR or MR instrument.
        /// </summary>
        /// <param name="command">The full text of the command</param>
        /// <param name="action">The Action that is preventing the command</param>
        /// <param name="wait">The action to take after the send depending on whether or not the 
        /// command to be sent is in a OnMaintain Action context.</param>
        public void SendCommand([Localizable(false)] string command, string action, WaitForCompletion wait)
        {
            // A plain request has no flags and uses the default timeout from CommsRequest.
            var request = new CommsRequest(command, CommsRequestFlags.None, Instrument);
            SendCommand(request, action, wait);
        }

        /// <summary>
        /// This is an alternate entry point for all commands being sent to the AR or MR instrument.
        /// </summary>
        /// <param name="command">The full text of the command</param>
        /// <param name="action">The Action that is preventing the command</param>
        /// <param name="wait">The action to take after the send depending on whether or not the 
        /// command to be sent is in a OnMaintain Action context.</param>
        /// <param name="timeoutTime">The time that the command needs to be sent.</param>
        protected void SendCommand(string command, string action, WaitForCompletion wait, int timeoutTime)
        {
            // The timeout is set on the request itself; the send thread does not time out on its
            // own.
            var request = new CommsRequest(command, CommsRequestFlags.None, Instrument) { TimeoutTime = timeoutTime };
            SendCommand(request, action, wait);
        }

        /// <summary>
        /// This is the main entry point for all commands being sent to the AR or MR instrument.
        /// </summary>
        /// <param name="sendCommsRequest">The comms request sent to the instrument</param>
        /// <param name="action">The Action that is preventing the command</param>
        /// <param name="wait">The action to take after the send depending on whether or not the 
        /// command to be sent is in a OnMaintain Action context.</param>
        protected void SendCommand(CommsRequest sendCommsRequest, string action, WaitForCompletion wait)
        {
            Trace.WriteLine("ArControlBase SendCommand " + sendCommsRequest.Command);
            // Every command gets its own thread, so the caller is never blocked by the comms
            // unless it chooses to wait.
            var sendThread = new Thread(Send) { Name = "AR Control send" };
            // The reset must happen before the thread starts. If it happened afterwards, a fast
            // send could set the event and then be cleared, and a waiting caller would block
            // forever.
            CommsSentEvent.Reset();
            var sendInformation = new SendInformation
            {
                CommsRequest = sendCommsRequest,
                Action = action
            };
            // Action travels with the request so that error reports carry the title of the
            // operation that started it.
            sendThread.Start(sendInformation);
            if (wait == WaitForCompletion.Yes)
            {
                // This waits without a timeout. It returns only when Send reaches its finally
                // block, after either success or an exception.
                CommsSentEvent.WaitOne();
            }
        }

        /// <summary>
        /// This function exists because we can be run within the context of an OnMaintain action
        /// where the instrument is busy. We need to post this to the main thread if our control code
        /// stuff to control the instrument fails.
        /// </summary>
        /// <param name="title">The title for the message box</param>
        /// <param name="failReason"> </param>
        protected void ShowErrorThreadSafe(string title, ActualCommsError failReason)
        {
            // Called from the send thread, this re-posts itself to the UI thread and returns at
            // once without waiting for the dialog.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new ShowErrorDelegate(ShowErrorThreadSafe), title, failReason);
            }
            else
            {
                // The dialog is always shown. The extra notification below is skipped only for
                // range check errors.
                TAMessageBox.ShowWithRequest(App.MainForm, 
                    title, failReason.DisplayText, MessageBoxIcon.Error);
                // Range errors are already shown to the user as a prompt to enter a valid value,
                // so they are not logged as notifications.
                if (failReason.ErrorCode != RangeCheckErrorCode)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, failReason.ErrorCode,
                                                 string.Format("{0}\n{1}", title, failReason.DisplayText), null);
                }
            }
        }

        /// <summary>
        /// The instrument specific code to update the scalar collection when the background
        /// code has returned a value.
        /// </summary>
        protected virtual void OnSendCompleted()
        {
            // For overriding
        }

        /// <summary>
        /// Adds a new property to the list of properties to be updated on the background thread on the
        /// instrument.
        /// </summary>
        protected void AddBackgroundRefresh(RefreshValueDefinition definition)
        {
            CheckParameter.ForNull(definition);
            // While the instrument is offline the definition is dropped rather than queued, so
            // calling StartRefresh later will not pick it up.
            if (Instr.IsOnline)
            {
                if (_refreshDefinitions == null)
                {
                    _refreshDefinitions = new List<RefreshValueDefinition>();
                }
                _refreshDefinitions.Add(definition);
                foreach (var scalarId in definition.ScalarIds)
                {
                    // Each result scalar gets a bucket entry starting at 0, so reads work before
                    // the first refresh arrives.
                    AddBucket(scalarId, 0);
                }
            }
        }

        #endregion

        /// <summary>
        /// Check that a specific value is in range.  Display the error on the main thread.
        /// </summary>
        /// <returns>No error if the value is OK.</returns>
        protected ActualCommsError CheckValueInRange(double value, Guid scalarId)
        {
            var failReason = ActualCommsError.NoError;

            double valueInTestUnits;
            // The value is checked against the instrument limits in the units set by the user's
            // variable preferences. The converted value is not used.
            var message = LimitsPool.CheckValueInRange(
                value, Bucket[scalarId], GetVariable(Bucket[scalarId]),
                ApplicationHelper.VariablePreferences,
                new List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool>
                {
                    Instrument.Limits
                },
                Resources.PleaseEnterValueInRange,
                out valueInTestUnits);
            // An empty message means the value is in range, and NoError is returned.
            if (!string.IsNullOrEmpty(message))
            {
                // This code makes ShowErrorThreadSafe show the message without also raising a
                // notification.
                failReason = new ActualCommsError(RangeCheckErrorCode, message, string.Empty);
            }

            return failReason;
        }

        /// <summary>
        /// End the control if the instrument is not on line
        /// </summary>
        /// <param name="controlObjectType">The object type loaded to silence feedback from CodeAnalysis</param>
        protected void CheckInstrumentOnline(string controlObjectType)
        {
            CheckParameter.ForNull(Instrument);
            // Going offline only produces a warning. Nothing here stops the control or throws,
            // despite the summary.
            if (!Instrument.IsOnline)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, ControlOfflineErrorCode,
                                             string.Format(Resources.ControlObjectOffline, controlObjectType));
            }
        }

        /// <summary>
        /// Specific dispose objects for this class - not to be used externally.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            // Check to see if Dispose has already been called.
            if (_alreadyDisposed) return;

            // If disposing equals true, dispose all managed and unmanaged resources.
            if (isDisposing)
            {
                // This closes the event only if it was created. A send thread still running then
                // finds a closed handle in its finally block and skips the signal.
                if (_commsSentEvent != null)
                {
                    _commsSentEvent.Close();
                }

                // We are being disposed so remove our instrument reference
                ClearInstrument();
            }

            // Note disposing has been done.
            _alreadyDisposed = true;
        }

        /// <summary>
        /// Call back from thread started to send hardware command
        /// </summary>
        private void Send(object command)
        {
            try
            {
                // Unpack data
                var sendInfo = command as SendInformation;
                // The thread is started with a SendInformation, so the cast only fails if that
                // contract is broken.
                CheckParameter.ForNull(sendInfo, "Send settings");
                if (sendInfo != null)
                {
                    var req = sendInfo.CommsRequest;
                    CheckParameter.ForNull(req);

                    // POST send the command to the EC3, if it fails report the error.
                    _sendFailReason = req.Request();
                    if (!_sendFailReason.IsNoError)
                    {
                        // Failures are reported asynchronously on the UI thread, so a waiting
                        // caller may resume before the dialog appears.
                        ShowErrorThreadSafe(sendInfo.Action, _sendFailReason);
                    }
                }
            }
            catch (Exception ex)
            {
                // This is recomputed because the variable from the try block is out of scope here.
                // The action falls back to a generic text.
                var sendInfo = command as SendInformation;
                var msg = string.Format(Resources.ControlSendFailed,
                    sendInfo != null ? sendInfo.Action : Resources.ControlSendUnknown);
                MainAppNotify.NotifyDialog(NotificationLevel.Error, CommandFailedErrorCode, msg, ex, true);
            }
            finally
            {
                // Fire the reset event to allow any process that was wait for send to complete to continue
                try
                {
                    CommsSentEvent.Set();
                }
                catch (ObjectDisposedException)
                {
                    // The control was disposed while this send was running; nobody is waiting.
                }
                // This runs after Set, so a caller waiting for completion may resume before the
                // overrides have updated their scalars.
                OnSendCompleted();
            }
        }

        /// <summary>
        /// Call back when showing error message
        /// </summary>
        private delegate void ShowErrorDelegate(string title, ActualCommsError failReason);

        #region SendInformation Class

        private class SendInformation
        {
            /// <summary>
            /// The comms request sent to the instrument
            /// </summary>
            public CommsRequest CommsRequest
            {
                // This wraps a single request in a list; the getter returns the first entry, or
                // null if nothing was set.
                get { return CommsRequests != null ? CommsRequests[0] : null; }
                set { CommsRequests = new List<CommsRequest> { value }; }
            }

            /// <summary>
            /// The action causing the send
            /// </summary>
            public string Action { get; set; }

            /// <summary>
            /// The comms request sent to the instrument
            /// </summary>
            private List<CommsRequest> CommsRequests { get; set; }
        }

        #endregion
    }

    /// <summary>
    /// Structure that pairs the hardware command for refreshing the control property with the scalar that contains or receives
    /// the resulting value.  These are grouped into common refresh collection synchronized for background refresh when a
    /// a control object is active.
    /// </summary>
    public struct RefreshValueDefinition
    {
        /// <summary>
        /// The hardware action string that gets the required value.
        /// </summary>
        private readonly string _command;

        /// <summary>
        /// The scalar or scalars where the results are stored.  Normally this is a single ID.  However, when
        /// multiple lvalues are expected these scalars test for the values in the result string.  Used by 
        /// the E4980AL to return Cp and Rp for example
        /// </summary>
        private readonly List<Guid> _scalarIds;

        /// <summary>
        /// The multiplier factor to apply as the result value is unpacked from the hardware string value
        /// </summary>
        private readonly double _factor;

        /// <summary>
        /// The multiplier factors to apply as the result values are unpacked from the hardware string value.
        /// </summary>
        private readonly double[] _factors;

        /// <summary>
        /// If true, this RefreshValueDefinition should be refreshed while a test is running.  Defaults to true.
        /// </summary>
        private readonly bool _refreshDuringTest;

        /// <summary>
        /// The value added or subtracted from the result after factor is applied before being stored.  Settable
        /// after instantiating.
        /// </summary>
        private double _offset;

        /// <summary>
        /// The priority given to this item being refreshed.  Defaults to zero which puts it in the normal, and
        /// codewise most common, priority.  Settable after instantiating.
        /// </summary>
        private int _priority;

        /// <summary>
        /// Whether or not the values associated with this refresh definition are optional.  Some values can be set to
        /// optional as an effort to replace the irregular "ScalarIsPredefined" flags.  Settable after instantiating.
        /// </summary>
        private bool _isOptionalValue;

        /// <summary>
        /// Construction and Destruction
        /// </summary> 
        public RefreshValueDefinition([Localizable(false)] string command, Guid scalarId)
            : this(command, scalarId, 1.0, true)
        {
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary>
        public RefreshValueDefinition(string command, Guid scalarId, double factor)
            : this(command, scalarId, factor, 0, true, 0)
        {
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary>
        public RefreshValueDefinition(string command, Guid scalarId, double factor, double offset = 0.0)
            : this(command, scalarId, factor, offset, true, 0)
        {
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary>
        /// <param name="command">The hardware command, not localised</param>
        public RefreshValueDefinition([Localizable(false)] string command, Guid scalarId, double factor, bool refreshDuringTest)
            : this(command, scalarId, factor, 0, refreshDuringTest, 0)
        {
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary> 
        /// <param name="command">The hardware command, not localised</param>
        public RefreshValueDefinition([Localizable(false)] string command, Guid scalarId, double factor, double offset, bool refreshDuringTest, int priority)
        {
            // Each single-scalar definition goes through this constructor or its chained
            // overloads. A null or empty command is rejected before any field is set.
            CheckParameter.ForNullOrEmpty(command);

            _command = command;
            // There is one scalar per result, with the scalar factor and no per-result factors.
            _scalarIds = new List<Guid> { scalarId }; // if you pass a command always assume single result.
            _factor = factor;
            _offset = offset;
            _refreshDuringTest = refreshDuringTest;
            _priority = priority;
            _isOptionalValue = false;

            _factors = null;
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary> 
        public RefreshValueDefinition(string command, IEnumerable<Guid> scalarIds)
            : this(command, scalarIds, 1.0, true)
        {
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary>
        public RefreshValueDefinition(string command, IEnumerable<Guid> scalarIds, double factor)
            : this(command, scalarIds, factor, true)
        {
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary> 
        public RefreshValueDefinition(string command, IEnumerable<Guid> scalarIds, double factor, bool refreshDuringTest)
            : this(command, scalarIds, factor, 0, refreshDuringTest, 0)
        {
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary> 
        /// <param name="command">The hardware command, not localised</param>
        public RefreshValueDefinition(string command, IEnumerable<Guid> scalarIds, double[] factors, bool refreshDuringTest = true, int priority = 0)
        {
            // Factors here apply per result scalar, while the single factor stays at 1.0 and the
            // offset at 0.
            CheckParameter.ForNullOrEmpty(command);
            foreach (var factor in factors)
            {
            }

            _command = command;
            // The IDs are copied, so later changes to the caller's sequence do not affect this
            // definition.
            _scalarIds = new List<Guid>(scalarIds);
            _factors = factors;
            _factor = 1.0;
            _offset = 0;
            _refreshDuringTest = refreshDuringTest;
            _priority = priority;
            _isOptionalValue = false;
        }

        /// <summary>
        /// Construction and Destruction
        /// </summary> 
        public RefreshValueDefinition(string command, IEnumerable<Guid> scalarIds, double factor, double offset, bool refreshDuringTest, int priority)
        {
            CheckParameter.ForNullOrEmpty(command);

            _command = command;
            _scalarIds = new List<Guid>(scalarIds);
            _factor = factor;
            _offset = offset;
            _refreshDuringTest = refreshDuringTest;
            _priority = priority;
            _isOptionalValue = false;

            _factors = null;
        }

        /// <summary>
        /// Public Properties
        /// </summary> 
        public string Command
        {
            get { return _command; }
        }

        /// <summary>
        /// Public Properties
        /// </summary> 
        public Guid[] ScalarIds
        {
            get
            {
                // This returns a copy, so callers cannot alter the stored IDs through the array.
                var result = new Guid[_scalarIds.Count];
                _scalarIds.CopyTo(result);
                return result;
            }
        }

        /// <summary>
        /// Public Properties
        /// </summary> 
        public Guid ScalarId
        {
            // This is the first scalar only, the one relevant for single-result definitions.
            get { return _scalarIds[0]; }
        }

        /// <summary>
        /// Public Properties
        /// </summary> 
        public double Factor
        {
            get { return _factor; }
        }

        /// <summary>
        /// Public Properties
        /// </summary> 
        public double[] Factors
        {
            // This is null for every constructor except the one that takes per-result factors.
            get { return _factors; }
        }

        /// <summary>
        /// Public Properties
        /// </summary> 
        public double Offset
        {
            get { return _offset; }
            // Because this is a struct, setting Offset on a copy does not change list entries.
            // UpdateBackgroundRefreshOffset replaces the whole element for that reason.
            set { _offset = value; }
        }

        /// <summary>
        /// Public Properties
        /// </summary> 
        public bool RefreshDuringTest
        {
            get { return _refreshDuringTest; }
        }

        /// <summary>
        /// Public Properties
        /// </summary> 
        public int Priority
        {
            get { return _priority; }
            set
            {
                // The setter accepts only 0 or 1, while constructors store whatever priority they
                // are given.
                CheckParameter.ForOutOfRange(value, 0, 1);
                _priority = value;
            }
        }

        /// <summary>
        /// Whether or not the values associated with this refresh definition are optional.  Some values can be set to
        /// optional as an effort to replace the irregular "ScalarIsPredefined" flags.
        /// </summary> 
        public bool IsOptionalValue
        {
            get { return _isOptionalValue; }
            // StartRefresh and DisableOptionalBackgroundRefresh leave out entries flagged here
            // while the instrument disables optional refresh.
            set { _isOptionalValue = value; }
        }
    }
}
