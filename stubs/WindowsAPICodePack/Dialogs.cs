// Stand-in for the Windows API Code Pack's common file dialogs (Microsoft.WindowsAPICodePack.Dialogs):
// the open dialog shows the WinForms folder browser when it picks folders, else the WinForms open
// file dialog, and reports the chosen path through FileName.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>How a common file dialog was closed; the numbers match DialogResult's OK and Cancel.</summary>
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
    }

    /// <summary>Base of the common file dialogs.</summary>
    public abstract class CommonFileDialog : IDisposable
    {
        /// <summary>The folder the dialog starts in.</summary>
        public string InitialDirectory { get; set; }

        /// <summary>The path chosen, after ShowDialog returned Ok.</summary>
        public string FileName { get; protected set; }

        public CommonFileDialogResult ShowDialog()
        {
            return ShowDialog(IntPtr.Zero);
        }

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            IWin32Window owner = ownerWindowHandle == IntPtr.Zero ? null : new OwnerWindow(ownerWindowHandle);
            return Show(owner);
        }

        protected abstract CommonFileDialogResult Show(IWin32Window owner);

        public virtual void Dispose()
        {
        }

        private sealed class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }

    /// <summary>Chooses an existing file, or a folder when <see cref="IsFolderPicker"/> is set.</summary>
    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool IsFolderPicker { get; set; }

        protected override CommonFileDialogResult Show(IWin32Window owner)
        {
            if (IsFolderPicker)
            {
                using (var dialog = new FolderBrowserDialog())
                {
                    if (!string.IsNullOrEmpty(InitialDirectory))
                        dialog.SelectedPath = InitialDirectory;
                    if (dialog.ShowDialog(owner) != DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    FileName = dialog.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }
            }

            using (var dialog = new OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(InitialDirectory))
                    dialog.InitialDirectory = InitialDirectory;
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;
                FileName = dialog.FileName;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
