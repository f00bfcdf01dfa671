namespace CalroVex.CommonComponents.UI
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Utils;

    /// <summary>
    /// Asks whether a changed script is saved before it is closed. Besides Yes, No and Cancel the
    /// user may answer for every remaining document of a batch: Yes to All saves them without
    /// asking, No to All closes them without saving.
    /// </summary>
    public class CheckSavedScriptForm : Form
    {
        /// <summary>
        /// How the documents of a close batch are handled: Ask prompts for each changed one,
        /// SaveAll saves them, Hide closes them unsaved, Cancel stops the batch.
        /// </summary>
        public enum CloseAllAction
        {
            Ask,
            SaveAll,
            Hide,
            Cancel
        }

        private bool _save;
        private CloseAllAction _closeAllAction = CloseAllAction.Cancel;

        /// <summary>
        /// Returns true when the document is to be saved; the "to all" answers and Cancel are
        /// passed back in closeAllMode. When dialogs are not shown, the answer is Cancel.
        /// </summary>
        public static bool CheckSaved(IAppDoc doc, ref CloseAllAction closeAllMode)
        {
            using (var wrapper = Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new CheckSavedScriptForm(doc)))
            {
                var (_, answer) = wrapper.ShowDialog(
                    MainApp.App.MainForm as Form,
                    (dialogResult, dlg) => (dlg._save, dlg._closeAllAction),
                    () => (DialogResult.Cancel, (false, CloseAllAction.Cancel)));
                closeAllMode = answer.Item2;
                return answer.Item1;
            }
        }

        private CheckSavedScriptForm(IAppDoc doc)
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(430, 100);

            var message = new Label
            {
                Text = string.Format("Save changes to {0}?", Path.GetFileName(doc.FileName)),
                AutoSize = false,
                Location = new Point(12, 12),
                Size = new Size(406, 40),
            };
            Controls.Add(message);

            AddButton("Yes", 12, true, CloseAllAction.Ask);
            AddButton("No", 96, false, CloseAllAction.Ask);
            AddButton("Yes to All", 180, true, CloseAllAction.SaveAll);
            AddButton("No to All", 264, false, CloseAllAction.Hide);
            CancelButton = AddButton("Cancel", 348, false, CloseAllAction.Cancel);
        }

        private Button AddButton(string text, int left, bool save, CloseAllAction closeAllAction)
        {
            var button = new Button
            {
                Text = text,
                Location = new Point(left, 64),
                Size = new Size(75, 23),
            };
            button.Click += (sender, e) =>
            {
                _save = save;
                _closeAllAction = closeAllAction;
                DialogResult = closeAllAction == CloseAllAction.Cancel ? DialogResult.Cancel : DialogResult.OK;
            };
            Controls.Add(button);
            return button;
        }
    }
}
