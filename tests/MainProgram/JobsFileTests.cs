using System.IO;
using CalroVex.Common.JsonExport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios;
using Trios.LimsExport;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The main program's file jobs below its form and EuphylliaAppWrap: what the results manager's
    /// and the documents manager's commands hand on to, a results document (066 ResultsDoc) and the
    /// export classes the commands call. The README's table of the main program's jobs says where
    /// the rest of each job meets WPF.
    /// </summary>
    [Collection("MainApp")]
    public class JobsFileTests
    {
        static ResultsDoc RunResults(JobsHost host, string name)
        {
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            file.Name = name;
            file.InstrumentType = InstrumentType.DiscoveryDSC;
            file.AddZone(ProcedureType.TestOscillation);
            var doc = new ResultsDoc(file, null) { FileName = Path.Combine(host.Folder, name + ".tri") };
            doc.RunningState = RunningState.Run;
            return doc;
        }

        /// <summary>FileSave, FileSaveAs and FileSaveAll save each document through its own Save and SaveAs.</summary>
        [Fact]
        public void SavedAndSavedAsResultsFilesPassTheChecksumTheirOpeningChecks()
        {
            using var host = new JobsHost();
            var doc = RunResults(host, "run1");
            doc.Dirty = true;

            Assert.True(doc.Save(null));
            Assert.False(doc.Dirty);
            string copy = Path.Combine(host.Folder, "copy.tri");
            Assert.True(doc.SaveAs(copy, null));

            Assert.Equal(copy, doc.FileName);
            foreach (string saved in new[] { Path.Combine(host.Folder, "run1.tri"), copy })
            {
                ulong stored;
                Assert.Equal(FileCheckSum.CheckSumOfFile(saved, out stored), stored);
                Assert.NotEqual(0UL, stored);
            }
        }

        /// <summary>FileExportJson and FileExportFullText on a results document.</summary>
        [Fact]
        public void ResultsFileExportsToJsonAndFullText()
        {
            using var host = new JobsHost();
            var doc = RunResults(host, "run2");
            var preferences = host.VariablesHandler.VariablePreferences;

            var (json, written) = JsonWriter.TryWrite(host.Folder, doc, VariablesManager.Instance, preferences, action => action(), false);
            Assert.Equal(JsonExportResult.Succeeded, json);
            Assert.Contains(doc.Results[0].Id.ToString(), File.ReadAllText(Assert.Single(written)));

            Assert.True(ResultsDocLimsExport.ExportToFullText(doc, host.Folder, preferences), string.Join("\n", host.Notifications));
            Assert.Contains(doc.Id.ToString(), File.ReadAllText(Path.Combine(host.Folder, "run2.txt")));
        }
    }
}
