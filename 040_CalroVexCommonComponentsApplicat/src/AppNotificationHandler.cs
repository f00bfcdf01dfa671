/*
 * Routes application notifications to a dockable notifications tool window, a fallback logger and
 * a modal message box. Every public Notify method funnels into PushNotification. PushNotification
 * moves itself onto the main form's UI thread, checks the level and code, and builds a
 * NotifyRecord stamped with this instance's id, the instrument name and the user name. It then
 * decides whether a dialog appears. The tool control is created lazily and rebuilt after disposal,
 * while the message box is one shared instance that queues messages while it is open. The same
 * object hands the tool control to the host through IToolWindowProvider under the key
 * Notifications.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.UI;
using CalroVex.Common.General;
using CalroVex.Common.TAXmlRpcLib;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ApplicationSupport
{

    public class AppNotificationHandler : INotifyable2, IToolWindowProvider
    {

        /// <summary>
        /// Per-instance id written into every NotifyRecord this handler creates.
        /// </summary>
        private readonly Guid _applicationNotificationGuid;
        /// <summary>
        /// Backing field for NotificationTool; it may be null or hold a disposed control, so code
        /// that needs a usable control goes through the property.
        /// </summary>
        private INotificationControl _notificationTool;

        /// <summary>
        /// Created on first use and then reused, so every dialog notification, SendRequest flag and
        /// Show/Hide call acts on the same box and its queue.
        /// </summary>
        private NotificationMessageBox _notificationMessageBox;

        /// <summary>
        /// Query source registered before the tool control existed; CreateNotificationControl hands
        /// it to the control it builds.
        /// </summary>
        private IQueryNotifications _query;

        /// <summary>
        /// Volatile because EnableLogStorage and DisableLogStorage may run on another thread than
        /// PushNotification; when false, no record is stored, but dialogs are still shown.
        /// </summary>
        private volatile bool _logStorageEnabled;
        /// <summary>
        /// Fallback control that stores records while there is no main form; it is dropped as soon
        /// as a record goes to the real tool control.
        /// </summary>
        private INotificationControl _headlessLogger;

        public AppNotificationHandler(IPdfPrinter pdfPrinter )
        {
            // Cuts the first four characters from a fresh GUID string and puts a fixed
            // four-character hex prefix in their place, so the text is still 36 characters long,
            // parses as a Guid, and only its leading characters are constant.
            string appNotification = "bead" + Guid.NewGuid().ToString().Substring(4);
            _applicationNotificationGuid = new Guid(appNotification);
            OutOfMemoryMessage = "TRIOS has run out of memory - please either close one or more results files or close TRIOS and restart.";
            ApplicationName = "TRIOS";
            PdfPrinter = pdfPrinter;
            _logStorageEnabled = true;
        }

        public string OutOfMemoryMessage { get; set; }
        public string ApplicationName { get; set; }

        private string InstrumentName
        {
            get
            {
                // Falls back to a resource text when the app does not implement IHasInstrument or
                // has no instrument attached.
                var iApp = MainApp.App as IHasInstrument;
                if(iApp != null && iApp.Instrument != null)
                    return iApp.Instrument.Name;

                return Properties.Resources.InstrumentNotConnected;
            }
        }

        private string UserName
        {
            get
            {
                return MainApp.App.GetCurrentUserName();
            }
        }

        private IPdfPrinter PdfPrinter { get; set; }

        private INotificationControl NotificationTool
        {
            get
            {
                // The cast assumes the control is a UserControl; a disposed one is replaced. If
                // CreateNotificationControl fails, the field stays null and this property returns
                // null.
                if (_notificationTool == null || ((UserControl)_notificationTool).IsDisposed)
                    CreateNotificationControl();
                return _notificationTool;
            }
        }

        private NotificationMessageBox NotificationMessageBox
        {
            get
            {
                return _notificationMessageBox ?? (_notificationMessageBox = new NotificationMessageBox());
            }
        }

        public void DisableLogStorage()
        {
            _logStorageEnabled = false;
        }

        public void EnableLogStorage()
        {
            _logStorageEnabled = true;
        }

        public void NotifyDialog(NotificationLevel level, ushort notificationCode, string message,
            Exception e = null, bool addPleaseContactTa = false, bool waitForUserResponseIfNonUiThread = false,
            System.Collections.Generic.List<ushort> clearingCodes = null)
        {
            // SendRequest is set on the single shared box, on the calling thread, before
            // PushNotification may queue the real work onto the UI thread.
            NotificationMessageBox.SendRequest = false;
            // The record time is taken here, on the caller's thread, not when a marshaled call
            // finally runs.
            PushNotification(true, level, notificationCode, message, DateTime.Now, e, addPleaseContactTa, waitForUserResponseIfNonUiThread, false, clearingCodes);
        }

        public void NotifyDialogWithRequest(NotificationLevel level, ushort notificationCode, string message,
            Exception e = null, bool addPleaseContactTa = false, bool waitForUserResponseIfNonUiThread = false,
            System.Collections.Generic.List<ushort> clearingCodes = null)
        {
            NotificationMessageBox.SendRequest = true;
            PushNotification(true, level, notificationCode, message, DateTime.Now, e, addPleaseContactTa, waitForUserResponseIfNonUiThread, false, clearingCodes);
        }

        public void NotifyNoDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool ensureControlVisible = false)
        {
            // No dialog is asked for, but an OutOfMemoryException still forces one inside
            // PushNotification.
            PushNotification(false, level, notificationCode, message, DateTime.Now, e, false, false, ensureControlVisible, null);
        }

        public void NotifyNoDialogDebug(string message, Exception e = null, bool ensureControlVisible = false)
        {
            // The fixed code 10000 passes the minimum-code check; Debug level is recorded but
            // never shown in a dialog.
            PushNotification(false, NotificationLevel.Debug, 10000, message, DateTime.Now, e, false, false, ensureControlVisible);
        }

        /// <summary>
        /// Set true just before a dialog message is queued, and cleared once the box has emptied or
        /// reports the code as received.
        /// </summary>
        public bool NotificationDialogDisplayed { get; protected set; }

        public void RegisterNotificationsQuerySource(IQueryNotifications query)
        {
            // If the control already exists, the source goes straight to it and _query is left as
            // it was; otherwise the source is kept until the control is built.
            if (_notificationTool != null)
                _notificationTool.RegisterNotificationsQuerySource(query);
            else
                _query = query;
        }

        /// <summary>
        /// Matches PushNotification's parameters so the method can be passed to Invoke or
        /// BeginInvoke with its argument list.
        /// </summary>
        private delegate void ThreadSafePushNotification(bool displayDialog, NotificationLevel level, ushort notificationCode, string message, DateTime time, Exception e = null, bool addPleaseContactTa = false, bool waitForUserResponseIfNonUiThread = false, bool ensureControlVisible = false, System.Collections.Generic.List<ushort> clearingCodes = null);

        private void PushNotification(bool displayDialog, NotificationLevel level, ushort notificationCode, string message, DateTime time, Exception e = null, bool addPleaseContactTa = false, bool waitForUserResponseIfNonUiThread = false,
             bool ensureControlVisible = false, System.Collections.Generic.List<ushort> clearingCodes = null)
        {
            // Read once so that marshaling, the tool lookup and the dialog all use the same form
            // reference.
            Form mainForm = MainApp.App.MainForm;
            try
            {
                INotificationControl toolInstance = null;

                // Success notifications are dropped entirely: nothing is logged and no dialog
                // appears.
                if (level != NotificationLevel.Success)
                {
                    #region Notification Control
                    if (mainForm != null)
                    {
                        // Off the UI thread the call is re-queued on the form's thread with the
                        // same arguments, and this invocation ends; the re-entered call then sees
                        // InvokeRequired as false.
                        if (mainForm.InvokeRequired)
                        {
                            // Invoke blocks the caller until the UI thread has handled the
                            // notification, including any modal dialog; BeginInvoke returns at
                            // once.
                            if (waitForUserResponseIfNonUiThread)
                                ((Form)mainForm).Invoke(new ThreadSafePushNotification(PushNotification), displayDialog, level, notificationCode, message, time, e, addPleaseContactTa, waitForUserResponseIfNonUiThread, ensureControlVisible, clearingCodes);
                            else
                                ((Form)mainForm).BeginInvoke(new ThreadSafePushNotification(PushNotification), displayDialog, level, notificationCode, message, time, e, addPleaseContactTa, waitForUserResponseIfNonUiThread, ensureControlVisible, clearingCodes);
                            return;
                        }

                        // Reached only on the UI thread; with no main form, toolInstance stays
                        // null and records go to the headless logger.
                        toolInstance = NotificationTool;
                    }
                    #endregion

                    // Any level other than these four is rejected here; the exception is caught by
                    // the general handler below, so it is only traced.
                    if (!(level == NotificationLevel.Debug ||
                        level == NotificationLevel.Information ||
                        level == NotificationLevel.Warning ||
                        level == NotificationLevel.Error))
                        throw new InvalidEnumArgumentException("level", (int)level, typeof(NotificationLevel));

                    // Codes must be at least 1, so 0 is rejected; like the level check, the
                    // exception ends in the general catch below.
                    CheckParameter.ForMinimum(notificationCode, 1);
                    CheckParameter.ForNull(message);

                    if (_logStorageEnabled)
                    {
                        // The exception text is appended after a marker, and Environment.NewLine
                        // sequences become spaces so the record reads as one line; where NewLine
                        // is \r\n, the bare \n around the marker are not replaced.
                        NotifyRecord record = new NotifyRecord((byte)level, notificationCode, (message +
                            (e == null ? String.Empty : "\n#Exception#\n" + e)).Replace(Environment.NewLine, " "), 0,
                            _applicationNotificationGuid, time, InstrumentName, UserName);

                        if (toolInstance != null)
                        {
                            // Once the real tool control is available, the fallback logger is
                            // released.
                            if (_headlessLogger != null)
                                _headlessLogger = null;
                            toolInstance.AddNotificationRecord(record, true, true, true);

                            // The Notifications window is brought forward only when the caller
                            // asked for it and the app can host tool windows.
                            if (ensureControlVisible && MainApp.App is IToolWindowHost)
                                ((IToolWindowHost)MainApp.App).ShowToolWindow("Notifications");
                        }
                        else
                        {
                            // Built lazily with a fixed application name; it is not docked or
                            // shown here.
                            if (_headlessLogger == null)
                                _headlessLogger = new NotificationControl2("TRIOS");
                            _headlessLogger.AddNotificationRecord(record, true, false, false);
                        }
                    }

                    //It is not possible to easily tell in many circumstances if there is a problem, so if there is an OutOfMemoryException, always bring up a dialog. 
                    if (e is OutOfMemoryException)
                        displayDialog = true;

                    //The sentinel will prevent two dialogs from coming up at the same time when on different threads that both need to invoke the message pump. 
                    if (displayDialog && !ModalDialogSentinel.ModalDialogSentinelSingleton.Sentinel.Get().CheckIfShouldShowDialog())
                    {
                        displayDialog = false;
                    }

                    if (mainForm != null)
                    {
                        #region Notification Dialog
                        // Debug notifications never get a dialog, even when one was requested or
                        // forced.
                        if (displayDialog && level != NotificationLevel.Debug)
                        {
                            // Defaults to the information icon and title; Warning and Error
                            // replace both.
                            MessageBoxIcon messageIcon = MessageBoxIcon.Asterisk;
                            string title = Properties.Resources.NotificationInformation;

                            if (level == NotificationLevel.Warning)
                            {
                                messageIcon = MessageBoxIcon.Exclamation;
                                title = Properties.Resources.NotificationWarning;
                            }
                            else if (level == NotificationLevel.Error)
                            {
                                messageIcon = MessageBoxIcon.Error;
                                title = Properties.Resources.NotificationError;
                            }

                            NotificationDialogDisplayed = true;

                            // A form that is being torn down gets no dialog, although
                            // NotificationDialogDisplayed has already been set.
                            if (!mainForm.IsDisposed)
                            {
                                if (e is OutOfMemoryException)
                                {
                                    // The caller's text is replaced by OutOfMemoryMessage, and the
                                    // contact suffix is suppressed.
                                    message = OutOfMemoryMessage;
                                    addPleaseContactTa = false;
                                }

                                // For a warning with code 10407 the title reads "<warning title>
                                // (10407) <current time>"; the title uses the current time, not
                                // the record's time.
                                NotificationMessageBox.AddMessage(
                                    string.Format("{0} ({1}) {2}", title, notificationCode, DateTime.Now),
                                    message + (addPleaseContactTa ? "\r\n\r\n" + Properties.Resources.PleaseContactTA : string.Empty),
                                    null,
                                    messageIcon,
                                    clearingCodes
                                );

                                // Only the first queued message opens the modal box; while it is
                                // open, later calls arrive through the message pump and just add
                                // to its queue.
                                if (NotificationMessageBox.Count == 1)
                                {
                                    NotificationMessageBox.StartPosition = FormStartPosition.CenterScreen;
                                    NotificationMessageBox.ShowDialog(mainForm);
                                }

                                // After ShowDialog returns, an empty queue means every message was
                                // dismissed.
                                if (NotificationMessageBox.Count == 0)
                                    NotificationDialogDisplayed = false;
                            }
                        }
                        #endregion

                        // Checked on every non-Success call that has a main form, whether or not a
                        // dialog was shown, so a code the box reports as received clears the flag.
                        if (NotificationMessageBox.CodeReceived(notificationCode))
                            NotificationDialogDisplayed = false;
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // Don't crash the UI if, e.g., a methengine process sent us a notification
                // after we unloaded the document.
                if (mainForm != null && !mainForm.IsDisposed)
                {
#pragma warning disable 4014
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
#pragma warning restore 4014
                    {
                    });
                }
            }
            catch (Exception ex)
            {
                // Don't crash the UI if exceptions arise, e.g. while parsing uploaded procedures
                // or displaying error messages that contain unusual characters.
                Trace.WriteLine(ex.ToString());
#pragma warning disable 4014
                System.Threading.Tasks.Task.Factory.StartNew(() =>
#pragma warning restore 4014
                {
                });
            }
        }

        private delegate void CreateNotificationControlCallback();
        private void CreateNotificationControl()
        {
            try
            {
                // Creation is sent to the UI thread, where the re-entered call builds the control;
                // the callback delegate only wraps this method.
                if (MainApp.App.InvokeRequiredForUI)
                {
                    MainApp.App.InvokeForUI(new CreateNotificationControlCallback(CreateNotificationControl));
                }
                else
                {
                    // The query source is passed both to the constructor and through
                    // RegisterNotificationsQuerySource.
                    _notificationTool = new NotificationControl2(_query, ApplicationName, PdfPrinter);
                    _notificationTool.RegisterNotificationsQuerySource(_query);
                }
            }
            catch (Exception e)
            {
                // On failure the error is traced and the field left null, so NotificationTool
                // returns null and PushNotification uses the headless logger.
                Trace.WriteLine(e.Message);
                _notificationTool = null;
            }
        }

        /// <summary>
        /// Only the Notifications key is claimed, restored and created by this provider; any other
        /// key gets false or null.
        /// </summary>
        public bool HandlesToolWindow(string key)
        {
            return key == "Notifications";
        }

        public bool ShouldRestoreToolWindow(string key)
        {
            return key == "Notifications";
        }

        public IDockCntrl CreateToolWindow(string key)
        {
            // Goes through NotificationTool, so asking for the window creates the control, or
            // rebuilds it if it was disposed.
            return (key == "Notifications") ? NotificationTool : null;
        }

        public bool CanCloseToolWindow(IDockCntrl control)
        {
            // Closing is never refused; if closing disposes the control, NotificationTool builds a
            // new one on next use.
            return true;
        }

        /// <summary>
        /// This method, ShowNext and ShowPrevious may be called from any thread; each runs on the
        /// UI thread through InvokeForUI and acts on the same shared message box.
        /// </summary>
        public void CloseDialog()
        {
            if (MainApp.App.InvokeRequiredForUI)
                MainApp.App.InvokeForUI(new MethodInvoker(() => { NotificationMessageBox.HideDialog(); }));
            else
                NotificationMessageBox.HideDialog();
        }

        public void ShowNext()
        {
            if (MainApp.App.InvokeRequiredForUI)
                MainApp.App.InvokeForUI(new MethodInvoker(() => { NotificationMessageBox.ShowNext(); }));
            else
                NotificationMessageBox.ShowNext();
        }

        public void ShowPrevious()
        {
            if (MainApp.App.InvokeRequiredForUI)
                MainApp.App.InvokeForUI(new MethodInvoker(() => { NotificationMessageBox.ShowPrevious(); }));
            else
                NotificationMessageBox.ShowPrevious();
        }
    }
}
