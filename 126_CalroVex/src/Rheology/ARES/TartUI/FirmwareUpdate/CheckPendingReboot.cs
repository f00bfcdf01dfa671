using Microsoft.Win32;

namespace CalroVex.Rheology.ARES.TartUI.FirmwareUpdate
{
    /// <summary>
    /// Tells whether Windows waits for a restart (servicing, Windows Update or file renames that
    /// run at boot), so a firmware update is not started on a computer about to reboot.
    /// </summary>
    internal static class CheckPendingReboot
    {
        internal static bool IsPendingReboot()
        {
            return keyExists(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Component Based Servicing\RebootPending")
                || keyExists(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired")
                || valueExists(@"SYSTEM\CurrentControlSet\Control\Session Manager", "PendingFileRenameOperations");
        }

        private static bool keyExists(string path)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
            {
                return key != null;
            }
        }

        private static bool valueExists(string path, string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
            {
                return key?.GetValue(name) != null;
            }
        }
    }
}
