/*
 * Checks the program's start in a JobsHost's temporary folder. A key file written to the Keys
 * folder gives no local keys and no options. The Guardian's settings written to Guardian.txt are
 * read back by a new Byalah only until that file is changed.
 */
using System.IO;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Utils;
using Trios;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The main program's start (EuphylliaMainForm.Main): the key files read by the
    /// keyed options manager EuphylliaAppWrap keeps, then the Guardian made from its settings file.
    /// </summary>
    [Collection("MainApp")]
    public class JobsStartTests
    {
        [Fact]
        public void StartReadsNoKeyAndTheGuardianSettingsOnlyWhileTheirHashMatches()
        {
            using var host = new JobsHost();
            string keys = Path.Combine(host.Folder, "Keys");
            // This text-only key file is expected to give an empty key list, zero options and no
            // Guardian option for the demo key.
            File.WriteAllText(Path.Combine(keys, "all.takey"), "DEMOAPACCESS\n2099-12-31\n-1\n");

            var options = new KeyedOptionsManager(keys);
            Assert.Empty(options.GetLocalKeysFromFile());
            Assert.Equal(0, options.GetKeyedOptions());
            Assert.False(options.CanRunKeyedOptions(KeyedOptionsManager.DemoKey, (long)OptionalKeyBits.Guardian));

            var guardian = host.NewGuardian();
            Assert.True(guardian.GlobalSettings.ModifySetting(SettingConstants.ResultsLogEnabledSettingGuid, false));
            // Each NewGuardian builds a fresh Byalah over the same Guardian.txt and Guardian.hash,
            // so `read` sees only what WriteFile saved.
            Assert.True(guardian.WriteFile());
            var read = host.NewGuardian();
            Assert.False(read.GlobalSettings.IsEnabled(SettingConstants.ResultsLogEnabledSettingGuid));
            Assert.False(read.Active);

            // One appended space changes the file after it was written, and the next Guardian
            // reports the results log enabled again instead of the saved false.
            File.AppendAllText(Path.Combine(host.Folder, "Guardian.txt"), " ");
            Assert.True(host.NewGuardian().GlobalSettings.IsEnabled(SettingConstants.ResultsLogEnabledSettingGuid));
        }
    }
}
