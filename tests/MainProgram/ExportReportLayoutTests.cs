/*
 * Exercises, outside any WPF class, the main program's exports and report view: an Excel interop
 * application and the process that hosts it, a TX Text Control report exported to Word, .doc and
 * PDF and imported back, the report's element tree and sub-text part lookup, and a dock manager
 * loading the shipped tool window layout. The tests share no state. Each report test builds its
 * own view through NewReport and disposes it, and the files each test writes go into fresh
 * temporary names that it deletes again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.ReportViews.Classes.Views;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Other;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Interop.Excel;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Trios.Reports.Enums;
using TXTextControl;
using Unity;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The Excel export's application, the report view's Word and PDF documents and element tree,
    /// and the tool window layouts, each as the main program's code uses it below its WPF classes.
    /// </summary>
    public class ExportReportLayoutTests
    {
        /// <summary>
        /// Builds a report view with an empty image list and null for its three other
        /// collaborators; callers own it and dispose it with using.
        /// </summary>
        static ReportView<ElementType, ReportElementType, PreviewGraphControl, GraphPresentationLoadInformation> NewReport() =>
            new ReportView<ElementType, ReportElementType, PreviewGraphControl, GraphPresentationLoadInformation>("Report", new ImageList(), null, null, null);

        /// <summary>The Excel export (ResultsManager.FileExportToExcel) starts a hidden application, saves its
        /// workbook and ends the process that owns the application's window.</summary>
        [Fact]
        public void ExcelApplicationHasAWindowOfAProcessOfItsOwnWhichEnds()
        {
            // Under Mono user32 (GetWindowThreadProcessId) is missing, and the host runs as mono-sgen:
            // the host process is found by its command line.
            IEnumerable<int> Hosts() => Process.GetProcesses().Select(p => p.Id)
                .Where(id => File.Exists("/proc/" + id + "/cmdline") && File.ReadAllText("/proc/" + id + "/cmdline").Contains("ExcelHost.exe"));
            // The host processes are listed before the application starts, so the one it starts is
            // the only new entry; Assert.Single fails if none or more than one appeared meanwhile.
            var before = Hosts().ToList();
            var xlApp = new ApplicationClass();
            xlApp.Visible = false;
            Workbook wb = xlApp.Workbooks.Add(XlWBATemplate.xlWBATWorksheet);
            string file = Path.Combine(Path.GetTempPath(), "export" + Guid.NewGuid().ToString("N") + ".xlsx");
            // The two false arguments are ReadOnlyRecommended and CreateBackup, and Type.Missing
            // keeps Excel's defaults; the file is deleted at once because only a successful save
            // is checked.
            wb.SaveAs(file, XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, false, false, XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            File.Delete(file);

            Assert.NotEqual(0, xlApp.Hwnd);
            Process proc = Process.GetProcessById(Assert.Single(Hosts().Except(before)));
            // Killing the host must not end the test runner itself, so the host has to be a
            // process of its own.
            Assert.NotEqual(Process.GetCurrentProcess().Id, proc.Id);
            proc.Kill();
            // WaitForExit returns false if the host is still running after ten seconds.
            Assert.True(proc.WaitForExit(10000));
        }

        /// <summary>The report's Word, .doc and PDF exports (058 Exporter.Export) write documents their
        /// packages read, holding the report's text and table; importing each (Exporter.Import, as
        /// ReportTab.LoadTextTemplate does) gives the report its text and table back.</summary>
        [Fact]
        public void ReportExportsWordAndPdfDocumentsThatHoldItsTextAndImportBack()
        {
            // The "N" format gives a name of 32 hex digits; the folder and everything exported
            // into it are removed in finally, even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "report" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var source = new ServerTextControl();
                source.Create();
                source.Selection.Text = "Sample report\nDSC run of 12 May\n";
                // The arguments are rows, columns and the table id, and GetItem(10) looks the
                // table up by that id; cells are addressed from 1 as row, column.
                source.Tables.Add(2, 2, 10);
                var table = source.Tables.GetItem(10);
                table.Cells.GetItem(1, 1).Text = "Temperature";
                table.Cells.GetItem(1, 2).Text = "Heat flow";
                table.Cells.GetItem(2, 1).Text = "25.0";
                table.Cells.GetItem(2, 2).Text = "1.5";
                string native = Path.Combine(folder, "report.tx");
                source.Save(native, StreamType.InternalUnicodeFormat);

                using var report = NewReport();
                // Importing the native file gives the report its starting content; each later
                // import replaces it.
                report.Document.Exporter.Import(ExportType.Native, native);
                // The same export type and file name pairs drive the exports and then the
                // round-trip imports below.
                var files = new Dictionary<ExportType, string> { [ExportType.Docx] = "report.docx", [ExportType.Doc] = "report.doc", [ExportType.Pdf] = "report.pdf" };
                foreach (var file in files)
                    report.Document.Exporter.Export(file.Key, Path.Combine(folder, file.Value));

                using (var word = WordprocessingDocument.Open(Path.Combine(folder, "report.docx"), false))
                {
                    var body = word.MainDocumentPart.Document.Body;
                    // Only the first two paragraphs are compared; the table's text is checked
                    // through its cells instead.
                    Assert.Equal(new[] { "Sample report", "DSC run of 12 May" }, body.Elements<W.Paragraph>().Select(p => p.InnerText).Take(2));
                    // Descendants yields cells in document order, row by row, so row 1's two cells
                    // come before row 2's.
                    Assert.Equal(new[] { "Temperature", "Heat flow", "25.0", "1.5" }, body.Elements<W.Table>().Single().Descendants<W.TableCell>().Select(c => c.InnerText));
                }
                using (var pdf = PdfReader.Open(Path.Combine(folder, "report.pdf"), PdfDocumentOpenMode.ReadOnly))
                {
                    // All six strings must come from the first page, in reading order, each as a
                    // separate string operand.
                    var strings = Strings(ContentReader.ReadContent(pdf.Pages[0])).ToList();
                    Assert.Equal(new[] { "Sample report", "DSC run of 12 May", "Temperature", "Heat flow", "25.0", "1.5" }, strings);
                }

                foreach (var file in files)
                {
                    report.Document.Exporter.Import(file.Key, Path.Combine(folder, file.Value));
                    // The same back.tx is overwritten on each pass of the loop.
                    string back = Path.Combine(folder, "back.tx");
                    report.Document.Exporter.Export(ExportType.Native, back);
                    var loaded = new ServerTextControl();
                    loaded.Load(back, StreamType.InternalUnicodeFormat);
                    // Cells come back tab-separated with a newline after each row, so the table's
                    // text follows the two paragraphs.
                    Assert.Equal("Sample report\nDSC run of 12 May\nTemperature\tHeat flow\n25.0\t1.5\n", TextOf(loaded));
                    // Finding cell (2, 2) shows that a real table survived the round trip, not
                    // just its text.
                    Assert.Equal("1.5", loaded.Tables.Cast<Table>().Single().Cells.GetItem(2, 2).Text);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Walks a PDF content stream and yields every string literal: an operator recurses into
        /// its operands, a sequence is flattened, and numbers, names and anything else yield
        /// nothing, so a Tj with one string operand yields just that string.
        /// </summary>
        static IEnumerable<string> Strings(CObject content) => content switch
        {
            CString s => new[] { s.Value },
            COperator op => Strings(op.Operands),
            CSequence sequence => sequence.SelectMany(Strings),
            _ => Enumerable.Empty<string>(),
        };

        /// <summary>
        /// Reads the whole text by selecting all of it, which leaves the control's selection
        /// changed.
        /// </summary>
        static string TextOf(ServerTextControl control)
        {
            control.SelectAll();
            return control.Selection.Text;
        }

        /// <summary>The report's element tree (058 TokenView) shows the token tree's rows by parent and
        /// follows their changes.</summary>
        [Fact]
        public void ReportElementTreeShowsTheTokenRowsAsATreeAndFollowsThem()
        {
            using var report = NewReport();
            // Depends on the view's control layout: the tree is the first child of the first
            // control in the split container's first panel, so rearranging those controls breaks
            // this cast.
            var tree = (TreeView)((SplitContainer)report.Controls[0]).Panel1.Controls[0].Controls[0];
            // Resolves a new node definition from the report's container, fills it in and adds it
            // to the token tree; a parent id of -1 marks a root.
            INodeDefinition<ElementType> Node(ElementType type, string text, long parentId)
            {
                var node = report.Utility.Resolve<INodeDefinition<ElementType>>();
                node.ElementType = type;
                node.Text = text;
                node.ParentId = parentId;
                report.Tree.Nodes.Add(node);
                return node;
            }

            var file = Node(ElementType.File, "run1.tri", -1);
            var field = Node(ElementType.Field, "Sample name", file.Id);
            Node(ElementType.Field, "Operator", file.Id);

            // Both fields name the file as their parent, so the tree has a single root whose Tag
            // holds its node id as a long.
            TreeNode fileNode = Assert.Single(tree.Nodes.Cast<TreeNode>());
            Assert.Equal(("run1.tri", file.Id), (fileNode.Text, (long)fileNode.Tag));
            Assert.Equal(new[] { "Sample name", "Operator" }, fileNode.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(field.Id, (long)fileNode.Nodes[0].Tag);

            // The tree is not refreshed explicitly; removing the row by id must be enough to
            // update it.
            report.Tree.Nodes.Remove(field.Id);
            Assert.Equal(new[] { "Operator" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        /// <summary>A table's part of the report (058 SubTextManipulator.FindSubTextPart, which deleting, saving and refreshing
        /// a table ask) is its own, not that of a table whose id starts with the same digits, and a table list's part is found
        /// by its id.</summary>
        [Fact]
        public void ATablesPartIsItsOwnAndATableListsIsFoundByItsId()
        {
            using var report = NewReport();
            // Reads the private _container field by reflection; if the field is renamed, GetField
            // returns null and the test fails with a NullReferenceException.
            var container = (IUnityContainer)report.GetType().GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report);
            Type Internal(string name) => report.GetType().Assembly.GetType("CalroVex.Common.ReportViews.Interfaces." + name);
            // The named "Back" registration of ICommonText is cast to ServerTextControl so that
            // sub-text parts can be added to it directly.
            var text = (ServerTextControl)container.Resolve(Internal("ICommonText"), "Back");
            text.Create();
            text.Selection.Text = "Results 1\nResults 2\nGrouped results\n";
            // Each part is name, id, start and length, with positions counted from 1: 1 and 9
            // cover "Results 1", 11 and 9 "Results 2", and 21 and 15 "Grouped results".
            foreach (var part in new[] { new SubTextPart("txmb_Results-120", 120, 1, 9), new SubTextPart("txmb_Results-12", 12, 11, 9), new SubTextPart("TableList_Grouped:15-40-41", 15, 21, 15) })
                Assert.Equal(SubTextPartCollection.AddResult.OK, text.SubTextParts.Add(part));
            var manipulator = container.Resolve(Internal("ISubTextManipulator"));
            // Invokes the named lookup with the (ICommonText, int) signature and returns the found
            // part's name, or null when none matches.
            string Find(string method, int id) => ((SubTextPart)manipulator.GetType().GetMethod(method, new[] { Internal("ICommonText"), typeof(int) }).Invoke(manipulator, new object[] { text, id }))?.Name;

            // The part with id 120 was added first and its name starts with that of part 12, yet
            // the lookup must return the part whose id is exactly 12.
            Assert.Equal("txmb_Results-12", Find("FindSubTextPart", 12));
            Assert.Equal("TableList_Grouped:15-40-41", Find("FindSubTextPartTableList", 15));
        }

        /// <summary>Loading the shipped default layout (as EuphylliaAppWrap.LoadLayout does) places the
        /// tool windows already open again, as the layout says.</summary>
        [Fact]
        public void LoadingTheDefaultLayoutPlacesOpenToolWindowsAgain()
        {
            using var form = new Form();
            var dock = new DockManager { HostContainerControl = form };
            var results = new ToolWindow(dock, "Results", "Results", null, null);
            results.DockTo(dock, DockOperationType.Float);
            var notifications = new ToolWindow(dock, "Notifications", "Notifications", null, null);
            // Both windows start somewhere other than where the layout puts them, so the
            // assertions show that loading moved them.
            notifications.DockTo(dock, DockOperationType.Left);

            // DefaultLayout.xml has to be present in the test's base directory.
            dock.LoadToolWindowLayoutFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DefaultLayout.xml"));

            // Properties was never created here, so loading the layout adds it; the keys are
            // compared in order.
            Assert.Equal(new[] { "Results", "Notifications", "Properties" }, dock.ToolWindows.Select(w => w.Key));
            Assert.Equal((ToolWindowState.Visible, form, DockStyle.Left, 260), (results.State, results.Parent, results.Dock, results.Width));
            Assert.Equal((form, DockStyle.Bottom, 150), (notifications.Parent, notifications.Dock, notifications.Height));
            Assert.Equal(DockStyle.Right, dock.ToolWindows["Properties"].Dock);
        }
    }
}
