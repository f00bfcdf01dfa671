using System.IO;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.Utils.CommandLine;
using Xunit;

namespace CalroVex.Tests.ResultsHandler
{
    /// <summary>
    /// The start reads the instrument type from "--type", keeps the enum's own name of it and picks
    /// the instrument's factory by that name; a second name of the same value would be kept instead.
    /// </summary>
    public class InstrumentTypeNamesTests
    {
        [Fact]
        public void TypeGivenOnTheCommandLineIsKeptByItsOwnNameAndFindsItsFactory()
        {
            var options = new TRIOSCommandLineOptions();
            Assert.True(new CommandLineParser(new CommandLineParserSettings(TextWriter.Null)).ParseArguments(new[] { "--type", "ngtga", "--offline", "true" }, options));
            var startup = new StartupParametersBase();
            startup.SetArgumentsFromCommandLineOptions(options);

            Assert.Equal("NGTGA", startup.InstrumentType);
            var dlls = new InstrumentDlls(Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location));
            dlls.EnsureInitialized();
            Assert.Equal("CalroVex.Instruments.NGTGA.InstrumentFactory", dlls.GetInstrumentFactory(startup.InstrumentType)?.GetType().FullName);
        }
    }
}
