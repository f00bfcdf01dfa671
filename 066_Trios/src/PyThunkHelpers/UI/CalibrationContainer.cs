using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using static CalroVex.Utils.MainApp;

namespace Trios.PyThunkHelpers.UI
{
    /// <summary>
    /// Hosts an instrument calibration control from a script in a modal window; the window closes
    /// when the user closes it.
    /// </summary>
    public class CalibrationContainer : Form
    {
        public CalibrationContainer(string title, UserControl calibrationForm)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;

            if (calibrationForm != null)
            {
                ClientSize = calibrationForm.Size;
                calibrationForm.Dock = DockStyle.Fill;
                Controls.Add(calibrationForm);
            }
        }

        /// <summary>Shows the calibration control modally over the main form.</summary>
        public static DialogResult ShowCalibrationForm(string formTitle, UserControl calibrationForm)
        {
            using (var wrapper = DialogWrapper.CreateFromForm(new CalibrationContainer(formTitle, calibrationForm)))
            {
                return wrapper.ShowDialog(
                    App.MainForm,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().UI_CalibrationContainer_PromptShowCalibrationForm(formTitle));
            }
        }
    }
}
