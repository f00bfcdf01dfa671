/*
 * Starts the Windows Forms application: turns on visual styles and default text rendering, then
 * runs the firmware installer form until it closes.
 */
using System;
using System.Windows.Forms;
using DiscoveryThermalFirmwareInstaller;

namespace DiscoveryThermalFirmwareInstaller
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ThermalFirmwareInstallerForm());
        }
    }
}
