/*
 * Tests the thermal firmware installer against a cabinet brought up by shell scripts, plus one
 * test of the installer form. The Cabinet fixture runs its start script when a test class begins
 * and its stop script when the class ends. The shared Cabinet collection keeps the two cabinet
 * classes from running at the same time. Each cabinet test connects, calls CheckUpgrade as the
 * form does, then reads versions or upgrades, and disconnects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DiscoveryThermalFirmwareDLL;
using DiscoveryThermalFirmwareInstaller;
using Xunit;
using InstallationErrors = DiscoveryThermalFirmwareDLL.DiscoveryThermalFirmware.InstallationErrors;

namespace CalroVex.Tests.FirmwareInstaller
{
    /// <summary>
    /// Starts the stand-in cabinet (stubs/Cabinet/start, as root) afresh, at 127.0.0.2, and stops it after.
    /// </summary>
    public sealed class Cabinet : IDisposable
    {
        /// <summary>
        /// The address every cabinet test passes to Connect.
        /// </summary>
        public const string Address = "127.0.0.2";

        public Cabinet() { Run("start"); }

        public void Dispose() { Run("stop"); }

        static void Run(string script)
        {
            // Walks up from the test output folder one parent at a time until it finds the script
            // under stubs/Cabinet. Path.GetDirectoryName returns null above the root, and
            // Path.Combine then throws, so a missing script fails the fixture.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "stubs", "Cabinet", script))) folder = Path.GetDirectoryName(folder);
            // UseShellExecute is false so bash starts directly and its exit code can be read.
            // Waiting for the exit and asserting zero makes a failed start or stop fail the test
            // class.
            using (Process process = Process.Start(new ProcessStartInfo("bash", Path.Combine(folder, "stubs", "Cabinet", script)) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        /// <summary>
        /// Makes an empty folder with a random name under the temp folder and writes each named
        /// file into it, using the file's own name as its contents. The installer can then find
        /// every listed file, and the versions are carried only by the names.
        /// </summary>
        public static string Folder(params string[] files)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            foreach (string file in files) File.WriteAllText(Path.Combine(folder, file), file);
            return folder;
        }
    }

    [Collection("Cabinet")]
    public class CabinetConnectionTests : IClassFixture<Cabinet>
    {
        [Fact]
        public void ConnectReadsTheInstalledVersionsAndDisconnects()
        {
            var firmware = new DiscoveryThermalFirmware();
            Assert.Equal(InstallationErrors.None, firmware.Connect(Cabinet.Address));
            // As the form does once connected, before any file is selected.
            firmware.CheckUpgrade(null, new List<string>(), out InstallationErrors error);

            // bootscript, flash and dsc show the versions the cabinet starts with; sa, which the
            // cabinet lacks, shows Not Installed.
            Dictionary<string, string> versions = firmware.FirmwareVersions();
            Assert.Equal("3.2.0", versions["bootscript"]);
            Assert.Equal("2.3.0", versions["flash"]);
            Assert.Equal("1.2.0", versions["dsc"]);
            Assert.Equal("Not Installed", versions["sa"]);
            firmware.Disconnect();
            // Disconnect is expected to close the SSH session the firmware object exposes as ssh.
            Assert.False(firmware.ssh.IsConnected);
        }

        [Fact]
        public void OnlyFilesNewerThanTheInstalledVersionsAreUpgrades()
        {
            var firmware = new DiscoveryThermalFirmware();
            firmware.Connect(Cabinet.Address);
            // Only the DSC file at 1.3.0 and the flash file at 2.4.0 are newer than the installed
            // 1.2.0 and 2.3.0. The bootscript equals its installed 3.2.0, and the TGA file at
            // 1.1.0 is older than the cabinet's tga 1.2.0. The list is expected to hold dsc then
            // flash, in that order.
            var files = new List<string> { "MSDSC-Inst-1.3.0.tar.gz", "MSTGA-Inst-1.1.0.tar.gz", "Flash.2.4.0.air", "bootscript-3.2.0.sh" };

            List<string> upgrades = firmware.CheckUpgrade(Cabinet.Folder(files.ToArray()), files, out InstallationErrors error);

            Assert.Equal(InstallationErrors.None, error);
            Assert.Equal(new[] { "dsc", "flash" }, upgrades);
            firmware.Disconnect();
        }

        [Fact]
        public void ACabinetWithoutABootscriptShowsItAsNotInstalled()
        {
            var firmware = new DiscoveryThermalFirmware();
            firmware.Connect(Cabinet.Address);
            // Removing the version file on the cabinet makes the bootscript read as not installed.
            // The finally block writes 3.2.0 back, so the class's other tests, which share the
            // cabinet, still see the starting version.
            firmware.ssh.RunCommand("rm /TAStart/version");
            try
            {
                firmware.CheckUpgrade(null, new List<string>(), out InstallationErrors error);

                Assert.Equal("Not Installed", firmware.FirmwareVersions()["bootscript"]);
            }
            finally
            {
                firmware.ssh.RunCommand("echo 3.2.0 > /TAStart/version");
                firmware.Disconnect();
            }
        }
    }

    [Collection("Cabinet")]
    public class CabinetUpgradeTests : IClassFixture<Cabinet>
    {
        [Fact]
        public void UpgradeInstallsTheNewerFilesAndReadsThemBackAfterTheReboot()
        {
            var firmware = new DiscoveryThermalFirmware();
            firmware.Connect(Cabinet.Address);
            // The bootscript, DSC and flash files are newer and get installed. The TGA file is
            // older, so tga still reads 1.2.0 afterwards.
            var files = new List<string> { "bootscript-3.3.0.sh", "MSDSC-Inst-1.3.0.tar.gz", "Flash.2.4.0.air", "MSTGA-Inst-1.1.0.tar.gz" };
            string folder = Cabinet.Folder(files.ToArray());
            firmware.CheckUpgrade(folder, files, out InstallationErrors error);

            Assert.Equal(InstallationErrors.None, firmware.UpgradeFirmware(folder, files));

            Dictionary<string, string> versions = firmware.FirmwareVersions();
            Assert.Equal("3.3.0", versions["bootscript"]);
            Assert.Equal("1.3.0", versions["dsc"]);
            Assert.Equal("2.4.0", versions["flash"]);
            Assert.Equal("1.2.0", versions["tga"]);
            // status holds the installer's last progress text, expected to be the completion
            // message once the upgrade has returned.
            Assert.Equal("Firmware Install Complete", firmware.status);
            firmware.Disconnect();
        }
    }

    public class InstallerFormTests
    {
        [Fact]
        public void HelpAboutShowsTheAboutPanel()
        {
            using (var form = new ThermalFirmwareInstallerForm())
            {
                form.Show();
                // Reads a private instance field of the form by name. GetField returns null for an
                // unknown name, so a renamed control makes the test fail with a null reference.
                Control Field(string name) => (Control)typeof(ThermalFirmwareInstallerForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

                ((Button)Field("helpAboutButton")).PerformClick();

                // Clicking the help-about button is expected to show the about panel, with a text
                // box that starts with the installer's description.
                Assert.True(Field("homeAboutPanel").Visible);
                Assert.StartsWith("Installs and upgrades the firmware", Field("textBox1").Text);
            }
        }
    }
}
