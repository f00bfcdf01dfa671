// Stands in for Ookii.Dialogs.Wpf (VistaFolderBrowserDialog), which no package registry serves
// for this project: a folder picker, here the Windows Forms folder browser.
namespace Ookii.Dialogs.Wpf
{
    /// <summary>Lets the user pick a folder, starting at SelectedPath.</summary>
    public class VistaFolderBrowserDialog
    {
        public string SelectedPath { get; set; }

        /// <summary>True when the user picked a folder; SelectedPath then holds it.</summary>
        public bool? ShowDialog()
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = SelectedPath ?? string.Empty })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
