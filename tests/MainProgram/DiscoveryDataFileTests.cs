using System;
using System.IO;
using System.Text;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Tests.Discovery;
using CalroVex.ThermalGeneral;
using CalroVex.Utils;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// A Discovery data file, its header written by NGDataFileInfo as a run saves it, opens offline:
    /// its type gets its instrument from the catalogs, and its header is read through the interface
    /// classes compiled for that type where the data file accessor looks for them.
    /// </summary>
    [Collection("MainApp")]
    public class DiscoveryDataFileTests
    {
        [Theory]
        [InlineData(InstrumentType.DiscoveryTGA, "TGA", "NGTGA")]
        [InlineData(InstrumentType.DiscoveryDSC, "DSC", "NGDSC")]
        public void ADiscoveryDataFileGetsItsOfflineInstrumentAndHeader(InstrumentType type, string model, string instrument)
        {
            using var discovery = new DiscoveryInstrumentTests(); // the program's form and the instrument stand-in Connect starts
            string file = Path.Combine(discovery.host.Folder, "run.dsk");
            File.Delete(iiAccessor.GetAssemblyPath(type.ToString(), "Offline-" + type)); // as on a new machine
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalroVex", "InstrumentInfoCache", instrument + "_RpcOfflineObjectCache.xml")); // recorded afresh on connecting
            string header = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<DataFileHeader xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" HeaderBytes=\"{0:D10}\" TypeID=\"CalroVex Thermal Experiment File\" FileID=\"" + Guid.NewGuid() +
                "\" FileState=\"CLOSED\" Language=\"en-US\" InstrumentModel=\"" + model + ".InstrumentType.Discovery\" InstrumentSerialNumber=\"" + model +
                "1-0042\" ExperimentTimeStamp=\"2026-12-14 09:00:00\">\r\n  <ExperimentProcedure />\r\n  <Preferences />\r\n  <Configuration />\r\n</DataFileHeader>";
            header = string.Format(header, Encoding.UTF8.GetByteCount(string.Format(header, 0)));

            var written = new NGDataFileInfo { DataHeader = header };
            Assert.False(written.LoadFailed);
            written.SaveHeaderToFile(file);
            written.Clear();

            var read = new NGDataFileInfo(file, true);
            Assert.False(read.LoadFailed);
            Assert.Equal(model + "1-0042", iiAccessor.GetObjectField("InstrumentSerialNumber", read.Header));
            Assert.Equal(type, read.GetFileInstrumentType(file, out bool _));

            // The offline instrument ResultsDocBase asks for (GetOfflineInstrument) is its factory's. It
            // replays what the instrument answered while this machine was connected to it (recorded
            // then, when no recording is there).
            var dlls = new InstrumentDlls(Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location));
            dlls.EnsureInitialized();
            IInstrumentFactory factory = dlls.GetInstrumentFactory(type.ToString());
            Assert.Equal("CalroVex.Instruments." + instrument + ".InstrumentFactory", factory?.GetType().FullName);
            discovery.Connect(factory, instrument, "SN-" + instrument).CloseConnection();
            new InstrumentFactory(dlls);
            IInstrument offline = InstrumentFactory.CreateInstrument(type);
            Assert.True(offline != null && !offline.IsOnline);

            // Opened, its document (ResultsDoc.CreateDefaultViews) asks this owner-drawn instrument's view factory for the
            // experiment view (ExperimentDetails) of a file with a header. The answer is the thermal run view's settings (its tab
            // is ThermalRunTab); they carry the type a re-opened file's first view is to have (ResultsDoc.AddMissingRequiredViews), so
            // re-opening adds no second one.
            var opened = new ResultsFileThermalNG(read);
            Assert.True(opened.ShouldAddExperimentView() && offline is IOwnerDrawInstrument);
            Assert.Equal("CalroVex.ThermalGeneral.ThermalRunViewSettings", OpenedFileViewsTests.Reached(offline.AppViewFactory.CreateViewSettings, new ExperimentDetailsViewSettings()));
            Assert.Equal((int)AppViewType.ExperimentDetails, new ThermalRunViewSettings().Type);
        }

        /// <summary>
        /// A data file with a plain-text header (its status line, then its key and value lines) and no form feed
        /// after it gets the loader of the instrument that its header names.
        /// </summary>
        [Fact]
        public void ADataFileWithAPlainTextHeaderAndNoFormFeedGetsItsInstrumentsLoader()
        {
            string file = Path.Combine(Path.GetTempPath(), "PlainHeader" + Guid.NewGuid() + ".001");
            File.WriteAllText(file, "CLOSED\r\nInstrument TGA Q500\r\nSample Calcium oxalate\r\n");
            try
            {
                var dlls = new InstrumentDlls(Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location));
                dlls.EnsureInitialized();
                Assert.Equal("CalroVex.Instruments.NGTGA.ResultsFileLoaderFactory", dlls.GetResultsFileLoader(file)?.GetType().FullName);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The parameters of an opened Discovery data file list its procedure's test information, each
        /// field under the test prefix (T), as the results' parameter view and export show them.
        /// </summary>
        [Fact]
        public void ADiscoveryDataFilesParametersListItsTestInformation()
        {
            using var discovery = new DiscoveryInstrumentTests();
            string file = Path.Combine(discovery.host.Folder, "test.dsk");
            string header = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<DataFileHeader xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" HeaderBytes=\"{0:D10}\" TypeID=\"CalroVex Thermal Experiment File\" FileID=\"" + Guid.NewGuid() +
                "\" FileState=\"CLOSED\" Language=\"en-US\" InstrumentModel=\"DSC.InstrumentType.Discovery\" InstrumentSerialNumber=\"DSC1-0042\" " +
                "ExperimentTimeStamp=\"2026-12-14 09:00:00\">\r\n  <ExperimentProcedure>\r\n    <TestInfo>\r\n      <Name>\r\n        <value>Indium melt</value>\r\n      </Name>\r\n" +
                "    </TestInfo>\r\n  </ExperimentProcedure>\r\n  <Preferences />\r\n  <Configuration />\r\n</DataFileHeader>";
            header = string.Format(header, Encoding.UTF8.GetByteCount(string.Format(header, 0)));
            var written = new NGDataFileInfo { DataHeader = header };
            written.SaveHeaderToFile(file);
            written.Clear();

            var opened = new ResultsFileThermalNG(new NGDataFileInfo(file, true));
            var parameters = opened.GetListOfParameters(new Trios.ResultsDoc(opened, null), ParameterInformationExportMode.All);
            Assert.Contains(parameters, parameter => parameter.ResourceId == "TName" && parameter.Value == "Indium melt");
        }
    }
}
