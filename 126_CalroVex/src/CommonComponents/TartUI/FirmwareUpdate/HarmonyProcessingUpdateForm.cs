using System.Windows.Forms;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.FirmwareUpdate
{
    /// <summary>
    /// Small window shown over the update form while the instrument applies one firmware
    /// component; one at a time, closed when the component has been applied.
    /// </summary>
    public sealed class HarmonyProcessingUpdateForm : Form
    {
        private static HarmonyProcessingUpdateForm _current;

        private HarmonyProcessingUpdateForm(string fileName)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(16);
            Text = fileName;
            Controls.Add(new Label
            {
                AutoSize = true,
                Text = Resources.TartEmbeddedUpdateForm_onUpdateProgressChng_Active_File__ + fileName
            });
        }

        /// <summary>
        /// Shows the window for the component file being applied, replacing one already shown.
        /// </summary>
        public static void ShowComponentUpdate(Form owner, string fileName)
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke((MethodInvoker)(() => ShowComponentUpdate(owner, fileName)));
                return;
            }

            HideComponentUpdate();
            _current = new HarmonyProcessingUpdateForm(fileName);
            _current.Show(owner);
        }

        /// <summary>
        /// Closes the window, if one is shown.
        /// </summary>
        public static void HideComponentUpdate()
        {
            var form = _current;
            if (form == null)
            {
                return;
            }

            if (form.InvokeRequired)
            {
                form.BeginInvoke((MethodInvoker)HideComponentUpdate);
                return;
            }

            _current = null;
            form.Close();
            form.Dispose();
        }
    }
}
