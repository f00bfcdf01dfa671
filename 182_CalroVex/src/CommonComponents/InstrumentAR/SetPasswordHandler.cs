/*
 * Sends a new password to an AR instrument on a background thread and reports the result through
 * the activity-state properties and one state-changed event. Perform resets the result, records
 * the start time in UTC, clears the comms last error and starts the thread. The thread trims the
 * password and rejects null or more than 64 characters. Otherwise it sends the request with comms
 * display buffer updates off and treats a reply of "0" at index 0 as success. PasswordSent and
 * FailReason together give IsCompleted, IsFailed and IsCompletedSuccessfully. Initialize and
 * Cancel do nothing.
 */
using System;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class SetPasswordHandler : ISetPasswordHandler
    {
        public SetPasswordHandler(ArInstrument instrument)
        {
            Instrument = instrument;
        }

        #region ISetPasswordHandler Implementation

        public ArInstrument Instrument { get; private set; }
        public string Password { get; set; }
        /// <summary>
        /// True only while the request is in flight. A password rejected before sending never sets
        /// it.
        /// </summary>
        private bool Sending { get; set; }
        private bool PasswordSent { get; set; }

        public bool IsIdle
        {
            get { return !Sending; }
        }

        public bool IsRunning
        {
            get { return Sending; }
        }

        public bool IsCompletedSuccessfully
        {
            // For example, after a reply of "0", Sending is false, PasswordSent is true and there
            // is no error, so this is true. After a rejected password PasswordSent is true but
            // FailReason is 32073, so IsFailed is true instead.
            get { return !IsRunning && PasswordSent && FailReason.IsNoError; }
        }

        public bool IsWaitingForAccept
        {
            get { return false; }
        }

        public bool IsAborted
        {
            get { return false; }
        }

        public bool IsFailed
        {
            get { return PasswordSent && !FailReason.IsNoError; }
        }

        public bool IsCompleted
        {
            get { return PasswordSent; }
        }

        public virtual bool IsWaitingForMsgAck
        {
            get;
            set;
        }

        public bool AllowCancel
        {
            get { return true; }
        }

        IInstrumentAr IActivityHandler.Instrument               
        {
            get
            {
                return Instrument;
            }
        }

        public ActualCommsError FailReason { get; private set; }

        /// <summary>
        /// This returns the time Perform was last called.
        /// </summary>
        public DateTime TimeStarted
        {
            get;
            private set;
        }


        public event EventHandler<ActivityStateChangedEventArgs> ActivityStateChanged;

        public void Initialize()
        {
        }

        public void Perform()
        {
            // Resets the result, so IsCompleted and IsFailed read false until the new attempt
            // ends.
            FailReason = ActualCommsError.NoError;
            PasswordSent = false;
            TimeStarted = DateTime.UtcNow;
            Instrument.Comms.ClearLastError();
            // Perform returns at once. The result arrives through ActivityStateChanged, which is
            // raised on this new thread, not the caller's.
            var performThread = new Thread(PerformBackground) { Name = "AR Set password" };
            performThread.Start();
        }

        public void Cancel()
        {
        }

        #endregion

        private void PerformBackground()
        {
            try
            {
                if (Password != null)
                {
                    // The trimmed value replaces Password before the length test, so surrounding
                    // spaces do not count: 66 characters with one leading and one trailing space
                    // pass as 64.
                    Password = Password.Trim();
                    if (Password.Length <= 64)
                    {
                        Sending = true;
                        // The previous setting is saved so the finally block restores it whether
                        // the request succeeds, fails or throws.
                        bool previous = Instrument.Comms.CommsDisplayBufferUpdateEnabled;
                        Instrument.Comms.CommsDisplayBufferUpdateEnabled = false;
                        try
                        {
                            var request = new SetPasswordCommsRequest(Password, CommsRequestFlags.None, Instrument);
                            FailReason = request.Request();
                            
                            if (FailReason.IsNoError)
                            {
                                // Any reply other than "0" becomes failure 32074, even though the
                                // comms request itself reported no error.
                                if (request.GetReply(0) == "0")
                                {
                                    MainAppNotify.NotifyNoDialog(NotificationLevel.Information,
                                                                                  33102,
                                                                                  Resources.PasswordChanged);                                                          
                                }
                                else
                                {
                                    FailReason = new ActualCommsError(32074,
                                                                      Resources.SetPasswordFailed,
                                                                      string.Empty);
                                }
                            }
                        }
                        finally
                        {
                            Instrument.Comms.CommsDisplayBufferUpdateEnabled = previous;
                            // Cleared before PasswordSent is set, so briefly IsRunning and
                            // IsCompleted are both false.
                            Sending = false;
                        }
                    }
                    else
                    {
                        FailReason = new ActualCommsError(32073,
                                                          Resources.InvalidPassword,
                                                          string.Empty);
                    }
                }
                else
                {
                    FailReason = new ActualCommsError(32073,
                                                      Resources.InvalidPassword,
                                                      string.Empty);
                }
                // This is set on every path that returns normally, including local rejection, so
                // IsCompleted and IsFailed turn true together. When an exception is thrown it
                // is set in the catch block.
                PasswordSent = true;
            }
            catch(Exception e)
            {
                // Any exception, including one from the comms request, becomes failure 32074. It
                // still counts as completed and is notified with the exception attached.
                FailReason = new ActualCommsError(32074,
                                                                      Resources.SetPasswordFailed,
                                                                      string.Empty);
                PasswordSent = true;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                                                                              32074,
                                                                              Resources.SetPasswordFailed,
                                                                              e);                                                          
            }
            finally
            {
                // Raised in finally, so listeners hear exactly once per attempt on every path.
                OnActivityStateChanged();
            }
        }

        private void OnActivityStateChanged()
        {
            EventHandler<ActivityStateChangedEventArgs> copy = ActivityStateChanged;
            if (copy != null)
            {
                copy(this, new ActivityStateChangedEventArgs());
            }
        }
    }
}
