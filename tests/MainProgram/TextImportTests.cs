/*
 * Checks importing text files into results. The first test writes a CSV file, confirms that
 * Documents.CanLoad accepts it, and asks InstrumentFactory for a loader. When the TextLoadUI
 * dialog appears, the callback assigns each preview column a signal and clicks OK, and the test
 * then checks the matrix of the resulting ResultsDoc. The second test passes a Seiko-style text
 * file straight to the NGDSC ResultsFileFactory. ImportingHost and ImportingDsc give the program a
 * current DSC instrument, whose list of import variables and import results file the dialog uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Tests.DatabaseViewer;
using CalroVex.TextImport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using Trios;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// FileImportTextJelly: the text files Documents.OpenImportTextFile hands to LoadFiles pass CanLoad and
    /// get the loader ResultsDocBase.ReadFile asks the instrument catalogs for, whose text import dialog
    /// the user answers by naming each column's signal. The dialog imports for the program's current
    /// instrument; no DSC instrument that imports is made under Mono here (the Mercury DSC's start is
    /// WPF, the Discovery DSC's class a stand-in), so the test's stands in for it, with the Discovery
    /// DSC's signals and the text import results its catalog's results file factory makes.
    /// </summary>
    [Collection("MainApp")]
    public class TextImportTests
    {
        [Fact]
        public void ADscRunsTextFileImportsIntoAResultsDocumentWithItsSignals()
        {
            using var host = new ImportingHost();
            // The factory is built from the folder of the assembly that holds InstrumentDlls, and
            // the loader is later found through the static GetResultsFileLoader.
            new InstrumentFactory(new InstrumentDlls(Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location)));
            host.Instrument = new ImportingDsc();
            string file = Path.Combine(host.Folder, "dscrun.csv");
            // One header row and 40 data rows are written; for example, i = 3 gives "0.3,28,0.53".
            File.WriteAllLines(file, new[] { "Time,Temperature,Heat Flow" }
                .Concat(Enumerable.Range(0, 40).Select(i => $"{i * 0.1:0.0},{25 + i},{0.5 + i * 0.01:0.00}")));
            Assert.True(Documents.CanLoad(DocumentType.Results, file, null));

            // The order of the signals matches the CSV columns, because index i is assigned to
            // preview column i.
            var signals = new[] { VariableConstants.ExperimentTimeSeconds, VariableConstants.Temperature, VariableConstants.HeatFlow };
            IResultsFile results = null;
            // The sentinel is reset before the load opens its modal dialog.
            ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
            // The callback returns false for any form that is not TextLoadUI and true once it has
            // answered the import dialog; the test expects Answering to return 0.
            Assert.Equal(0, Programs.Answering(() => results = InstrumentFactory.GetResultsFileLoader(file).LoadResultsFile(file, new FastSerializationLog()),
                form =>
                {
                    if (!(form is TextLoadUI))
                        return false;
                    object columns = Programs.Get<object>(form, "dgPreview");
                    for (int i = 0; i < signals.Length; i++)
                        Programs.Call(columns, "SetColumnVariable", i, signals[i].ToString());
                    Programs.Get<Button>(form, "buttonOk").PerformClick();
                    return true;
                }));

            var doc = new ResultsDoc(results, host.Instrument);
            var matrix = doc.Results[0].Matrix;
            Assert.All(signals, signal => Assert.True(matrix.ContainsVariable(signal)));
            // PointCount is 40 because the header row is not a data point.
            Assert.Equal(40, matrix.PointCount);
        }

        [Fact]
        public void ASeikoDscFileImportsTheSignalOfItsLastColumn()
        {
            using var host = new ImportingHost();
            string file = Path.Combine(host.Folder, "seiko.txt");
            File.WriteAllLines(file, new[] { "<<<MAS-TA-DSC-1>", "<Raw Data>", "TIME TEMP DSC", "s C uW" }
                .Concat(Enumerable.Range(0, 5).Select(i => $"{i * 10} {25 + i} 2500000")));

            // The file's "uW" header row shows the unit of the DSC column.
            var matrix = new Instruments.NGDSC.ResultsFileFactory().LoadResultsFile(file, new FastSerializationLog())[0].Matrix;
            Assert.True(matrix.ContainsVariable(VariableConstants.HeatFlow));
            // The 2500000 in the row at index 4 must read back as 2.5, compared to 6 decimal
            // places.
            Assert.Equal(2.5, matrix.GetDouble(VariableConstants.HeatFlow, 4), 6);
        }

        // The program with a current instrument (the host of the other jobs has none).
        private sealed class ImportingHost : JobsHost, IHasInstrument
        {
            public IInstrument Instrument { get; set; }
            /// <summary>
            /// This returns false while Instrument is null, because null never equals an
            /// InstrumentType.
            /// </summary>
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
        }

        /// <summary>
        /// Only the three import members do any work; every other member returns a fixed value.
        /// </summary>
        private sealed class ImportingDsc : IInstrument, IInstrumentDataImportSupport
        {
            /// <summary>
            /// Each read returns a new list with the same three signals that the first test
            /// assigns.
            /// </summary>
            public List<Guid> AllowedVariablesForImport => new List<Guid> { VariableConstants.ExperimentTimeSeconds, VariableConstants.Temperature, VariableConstants.HeatFlow };
            /// <summary>
            /// The import file is created by its object type id, cast to short; both out values are
            /// discarded.
            /// </summary>
            public IResultsFile CreateResultsFileForImport() => new Instruments.NGDSC.ResultsFileFactory().CreateResultsFile((short)ObjectTypeIds.ResultsFileNGDSCDataImport, out _, out _);
            public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables) { }
#pragma warning disable 67
            /// <summary>
            /// The events are never raised, which is why warning 67 is turned off around them.
            /// </summary>
            public event EventHandler<NewResultsEventArgs> NewResults;
            public event EventHandler<RunStateEventArgs> RunStateChanged;
            public event EventHandler<EventArgs> MasterChanged;
#pragma warning restore 67
            public IResultsFile Results => null;
            public InstrumentType InstrumentType => InstrumentType.DiscoveryDSC;
            public string InstrumentTypeName => "NGDSC";
            public string Name => "DSC";
            public string SerialNumber => "DSC1-0042";
            public string ConnectionPoint => null;
            public bool CanCreateExperiments => false;
            public IAppViewFactory AppViewFactory => null;
            public bool CanRun => false;
            public bool IsRunning => false;
            public bool IsOnline => false;
            public bool IsMaster => false;
            public UserLevels UserLevel { get; set; }
            public RunState RunState => RunState.Idle;
            public bool IsBusy { get; set; }
            public bool SingleInstanceOnly => false;
            public object GetUIRequest() => null;
            public IResultsFile CreateExperiment() => null;
            public void CloseConnection() { }
            public bool RunTest(IAppDoc runDoc) => false;
            public bool StopTest(bool stopOnError = false) => false;
        }
    }
}
