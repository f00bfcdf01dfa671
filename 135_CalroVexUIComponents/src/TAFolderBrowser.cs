/*
 * Lets the user pick a folder through a CommonOpenFileDialog run by DialogWrapper, and stores the
 * chosen path in SelectedDirectory when the result is OK. Both public overloads lead into one
 * private method, which builds the dialog, lets the wrapper configure and show it, and keeps the
 * path it returns. The no-show callback is passed on to the wrapper unchanged.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;

using CalroVex.Common.General.ModalDialogSentinel.WinForms;

namespace CalroVex.UIComponents
{
    public sealed class TAFolderBrowser
    {
        public string InitialDirectory { get; set; } = string.Empty;
        public string SelectedDirectory { get; set; } = string.Empty;

        public TAFolderBrowser()
        {

        }
        
        public TAFolderBrowser(string initialDirectory)
        {
            InitialDirectory = initialDirectory;
        }

        public DialogResult ShowDialogTAFolderBrowser(
            Func<(DialogResult dialogResult, string filename)> getNoShowDialogResult)
            => ShowDialog(
                dialog => dialog.ShowDialog(),
                getNoShowDialogResult);

        public DialogResult ShowDialogTAFolderBrowser(
            IntPtr ownerWindowHandle,
            Func<(DialogResult dialogResult, string selectedDirectory)> getNoShowDialogResult)
            => ShowDialog(
                dialog => dialog.ShowDialog(ownerWindowHandle),
                getNoShowDialogResult);

        private DialogResult ShowDialog(
            Func<CommonOpenFileDialog, CommonFileDialogResult> showDialog,
            Func<(DialogResult dialogResult, string filename)> getNoShowDialogResult)
        {
            // The using block disposes the wrapper and its dialog once the result has been read.
            using (var dw = DialogWrapper.CreateFromCommonFileDialog(new CommonOpenFileDialog()))
            {
                // When the result is not OK, the path is null and SelectedDirectory keeps its
                // earlier value.
                var (dialogResult, filename) = dw.ShowDialog(
                    InitializeDialog,
                    (res, dlg) => res == DialogResult.OK ?
                        dlg.FileName :
                        null,
                    getNoShowDialogResult);

                if (dialogResult == DialogResult.OK)
                {
                    SelectedDirectory = filename;
                }

                return dialogResult;
            }
        }

        private void InitializeDialog(CommonOpenFileDialog dialog)
        {
            // An empty InitialDirectory leaves the dialog's own starting folder unchanged; only a
            // non-empty one is applied.
            if (!string.Empty.Equals(InitialDirectory, StringComparison.Ordinal))
            {
                dialog.InitialDirectory = InitialDirectory;
            }

            // Makes the dialog return folders instead of files.
            dialog.IsFolderPicker = true;
        }
    }
}
