using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;

namespace CalroVex.Common.PyThunk
{
    /// <summary>
    /// The application as scripts and the REST API see it: the active document, menu commands,
    /// the UI enable state, showing and hiding the main window, messages and notifications.
    /// </summary>
    public class AppProxy
    {
        /// <summary>
        /// The application's active document, or null when there is none.
        /// </summary>
        public static IAppDoc ActiveDoc
        {
            get { return (MainApp.App as IDocViewApp)?.ActiveDoc; }
        }

        /// <summary>
        /// The application's instrument with its proxies, or null when it has none.
        /// </summary>
        public CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy instrument
        {
            get { return (MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)?.Instrument as CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy; }
        }

        private static IAppHelper AppHelper
        {
            get { return (MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.AppHelper; }
        }

        public bool IsUIEnabled
        {
            get { return AppHelper.UIEnabled; }
        }

        public void SetUIEnabled(bool enabled)
        {
            AppHelper.SetUIEnabled(enabled);
        }

        /// <summary>
        /// Runs the named menu command through the application, on the UI thread; returns whether
        /// it was handled.
        /// </summary>
        public bool DoCommand(string command)
        {
            var consumer = MainApp.App as ICmdConsumer;
            if (consumer == null)
            {
                return false;
            }
            return MainApp.App.InvokeForUI(() => consumer.HandleCmd(new MenuItemWrapper(command)));
        }

        public void ShowTrios()
        {
            Form form = MainApp.App.MainForm;
            form.Show();
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Activate();
        }

        public void HideTrios()
        {
            MainApp.App.MainForm.Hide();
        }

        /// <summary>
        /// Shows a message box over the main window and returns the button the user chose.
        /// With topMost the box is kept above every other window.
        /// </summary>
        public MessageBoxResults ShowMessage(string title, string message, MessageBoxButtonType buttons,
            MessageBoxIconType icon, bool topMost)
        {
            DialogResult result;
            if (topMost)
            {
                using (var owner = new Form { TopMost = true })
                {
                    result = MessageBox.Show(owner, message, title, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
                }
            }
            else
            {
                result = MessageBox.Show(MainApp.App.MainForm, message, title, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
            }
            return (MessageBoxResults)result;
        }

        /// <summary>
        /// Posts a notification with the given level, code and text; with showDialog it is also
        /// shown in the notification dialog. NotifyType values are those of NotificationLevel.
        /// </summary>
        public void ShowNotification(NotifyType level, ushort code, string message, bool showDialog)
        {
            var notificationLevel = (NotificationLevel)(int)level;
            if (showDialog)
            {
                MainAppNotify.NotifyDialog(notificationLevel, code, message);
            }
            else
            {
                MainAppNotify.NotifyNoDialog(notificationLevel, code, message);
            }
        }
    }
}
