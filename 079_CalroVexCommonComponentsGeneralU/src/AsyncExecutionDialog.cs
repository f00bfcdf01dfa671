using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// Modal wait dialog: runs a piece of work on a background thread while showing a message,
    /// and closes itself when the work ends.
    /// </summary>
    public static class AsyncExecutionDialog
    {
        /// <summary>
        /// Shows the dialog until work has finished and returns its result. An exception thrown by
        /// work is thrown again to the caller once the dialog has closed.
        /// </summary>
        public static T ShowDialogAndWait<T>(Func<T> work, string title, string message)
        {
            T result = default(T);
            ExceptionDispatchInfo error = null;
            using (Form form = new Form
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterScreen,
                ControlBox = false,
                ShowInTaskbar = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(20)
            })
            {
                form.Controls.Add(new Label { Text = message, AutoSize = true });
                form.Shown += (sender, e) =>
                {
                    Task.Run(work).ContinueWith(task =>
                    {
                        if (task.IsFaulted)
                        {
                            error = ExceptionDispatchInfo.Capture(task.Exception.InnerException);
                        }
                        else
                        {
                            result = task.Result;
                        }
                        form.BeginInvoke(new Action(form.Close));
                    });
                };
                form.ShowDialog();
            }
            error?.Throw();
            return result;
        }
    }
}
