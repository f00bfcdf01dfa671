/*
 * Keeps at most one modeless message dialog, owned by the main form, and reuses it for later
 * messages. ShowDialog creates and shows it on first use and afterwards only replaces its text. It
 * is torn down by CloseDialog, by the dialog's ScriptForceTerminated event, or by the
 * SH_ABOUTTOTERMINATE notification the constructor subscribes to. Teardown unsubscribes the event
 * and clears the field so a later ShowDialog builds a fresh dialog.
 */
using TANotificationCenter;
using System;
using static CalroVex.Utils.MainApp;
using System.Windows.Forms;

namespace Trios.PyThunkHelpers.UI
{
    public class ModelessMessageDialogHandler
    {
        /// <summary>
        /// Null means no dialog is held; every teardown path sets it back to null.
        /// </summary>
        private MessageDialog _messageDialog;

        public ModelessMessageDialogHandler()
        {
            NotificationCenter.Manager.addObserver("SH_ABOUTTOTERMINATE", this.ScriptEventHost_RunStateChanged);
        }

        public void ShowDialog(string title, string text)
        {
            // While a dialog is held, a later call ignores the new title and only updates the
            // text.
            if (_messageDialog == null)
            {
                _messageDialog = new MessageDialog(title, text);
                SubscribeEvents();

                _messageDialog.Show(App.MainForm);
            }
            else
            {
                _messageDialog.SetMessageText(text);
            }
        }

        private void MessageDialog_ScriptForceTerminated(object sender, EventArgs e)
        {
            CleanupDialog();
        }

        public void CloseDialog()
        {
            if ((_messageDialog != null) && (!_messageDialog.IsDisposed))
            {
                CleanupDialog();
            }
            else
            {
                _messageDialog = null;
            }
        }

        private void CleanupDialog()
        {
            UnsubscribeEvents();
            // Closing and clearing run through the dialog's Invoke, so they happen on the thread
            // that owns the dialog even when a notification arrives on another thread.
            _messageDialog.Invoke(new MethodInvoker(() =>
                {
                    if (_messageDialog.Visible)
                    {
                        _messageDialog?.Close();
                    }

                    _messageDialog = null;
                }
            ));
        }

        private void SubscribeEvents()
        {
            _messageDialog.ScriptForceTerminated += MessageDialog_ScriptForceTerminated;
        }
        private void UnsubscribeEvents()
        {
            _messageDialog.ScriptForceTerminated -= MessageDialog_ScriptForceTerminated;
        }

        private void ScriptEventHost_RunStateChanged(TANotificationCenter.INotification note)
        {
            if (note.name == "SH_ABOUTTOTERMINATE")
            {
                if (_messageDialog != null)
                {
                    if (!_messageDialog.IsDisposed)
                    {
                        CleanupDialog();
                    }
                    else
                    {
                        UnsubscribeEvents();

                        if (_messageDialog.Visible)
                        {
                            _messageDialog.Close();
                        }

                        _messageDialog = null;
                    }
                }
            }
        }
    }
}
