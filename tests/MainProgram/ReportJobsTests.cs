using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.ReportViews.Classes.Views;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ElsaFen.NGDSC;
using CalroVex.ThermalGeneral;
using CalroVex.Utils;
using Trios;
using Trios.DocumentManagers;
using Trios.Reports.Classes.Settings;
using Trios.Reports.Enums;
using Xunit;
using ReportElementType = CalroVex.Common.LegacyTriFileFormat.ReportElementType;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The main program's report documents, overlays, report templates and report token trees, as far as Mono loads
    /// (the WPF GraphTab, and EuphylliaAppWrap's window manager).
    /// </summary>
    [Collection("MainApp")]
    public class ReportJobsTests
    {
        static readonly Assembly Trios = typeof(ResultsDoc).Assembly;

        // The WPF tab class Mono stops at, asked until its answer repeats (as OpenedFileViewsTests.Reached).
        static string StopsAt(Func<object> create)
        {
            string last = null;
            for (int i = 0; i < 20; i++)
            {
                string now = Assert.Throws<TypeLoadException>(() => create()).TypeName;
                if (now == last)
                    return now;
                last = now;
            }
            return last;
        }

        /// <summary>A new report (ReportMenuHelper.GenerateNewReport), a report file's document (Documents.LoadReportDocument)
        /// and File > New Overlay: ResultsManager.Create makes their default views (the results manager's constructor
        /// meets EuphylliaAppWrap, so the manager is made without it).</summary>
        [Fact]
        public void ANewReportOrOverlayDocumentGetsItsView()
        {
            using var host = new JobsHost();
            var manager = (ResultsManager)FormatterServices.GetUninitializedObject(typeof(ResultsManager));
            typeof(ResultsManager).GetField("_modelData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, new ResultsManagerModel());

            // A report's views are made (ReportTab loads) and the document is added and shown: Mono stops at the window manager.
            Assert.Equal("Trios.EuphylliaAppWrap", StopsAt(() => manager.Create(ResultsDocType.Report, ResultsDocCreationType.ExportReport)));
            Assert.Equal("Trios.EuphylliaAppWrap", StopsAt(() => manager.Create(ResultsDocType.Report, ResultsDocCreationType.FromFile)));
            Assert.Equal("Trios.DocTabs.GraphTab", StopsAt(() => manager.Create(ResultsDocType.Overlay, ResultsDocCreationType.Manual)));
        }

        /// <summary>A report template's report tab (ReportTemplateLoadHelper.AddNewTab's ReportDisplay) gets the
        /// report settings, also on a Discovery DSC file, whose factory is asked first and keeps its history tab for the
        /// history view; a report tab takes a template, and the template's text copied into it reloads an open tab.</summary>
        [Fact]
        public void AReportTemplatesTabGetsTheReportSettingsAndItsContent()
        {
            using var host = new JobsHost();
            var dsc = new DSCAppViewFactory();
            Assert.Null(dsc.CreateViewSettings(AppViewType.Report));
            Assert.IsType<SyteRobleViewSettings>(dsc.CreateViewSettings(AppViewType.ThermalHistoryView));
            var report = new ResultsDoc(ResultsDocType.Report);
            // The program's view factory makes them; Mono's first tries at it stop at its WPF tabs, one at a time.
            object settings = null;
            for (int i = 0; i < 20 && settings == null; i++)
                try { settings = report.CreateViewSettings(AppViewType.ReportDisplay); } catch (TypeLoadException) { }
            Assert.IsType<ReportViewSettings>(settings);

            var helper = Trios.GetType("Trios.Reports.Classes.Helpers.ReportTemplateLoadHelper");
            var tab = new ReportViewSettings();
            report.AddView(tab);
            report.ActiveView = tab;
            Assert.True((bool)helper.GetMethod("CanLoadReportTemplateForDocument").Invoke(null, new object[] { report }));

            // ReportTab reloads its content on a Presentation change (a Data change only updates a report's files).
            var parts = new List<AppViewSettingsPart>();
            tab.Events.OnChanged += (sender, e) => parts.Add(((AppViewSettingsEventArgs)e[0]).Part);
            helper.GetMethod("CopySettings").Invoke(null, new object[] { new ReportViewSettings(), tab });
            Assert.Contains(AppViewSettingsPart.Presentation, parts);
        }

        /// <summary>A results file's experiment view, added to its document, adds the experiment's tokens to a report
        /// document's tree (ResultsDocReportService, as ReportDocReportService makes it).</summary>
        [Fact]
        public void AFilesExperimentViewAddsItsExperimentTokensToTheReportTree()
        {
            using var host = new JobsHost();
            var file = new ResultsFileAr();
            file.CreateDefaultObjects();
            file.InstrumentType = InstrumentType.DHR;
            var doc = new ResultsDoc(file, null) { RunningState = RunningState.Run };
            using var view = new ReportView<ElementType, ReportElementType, PreviewGraphControl, GraphPresentationLoadInformation>("Report", new ImageList(), null, null, null);
            var builder = Activator.CreateInstance(Trios.GetType("Trios.Reports.Classes.Elements.ElementBuilder"), true);
            Activator.CreateInstance(Trios.GetType("Trios.Reports.Services.ResultsDocReportService"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { view, builder, doc, new ResultsDoc(ResultsDocType.Report), Guid.NewGuid() }, null);

            doc.AddView(new ExperimentDetailsViewSettings());
            Assert.Equal(new[] { ElementType.Experiment, ElementType.Sample, ElementType.Procedure },
                new[] { view.Tree.Nodes.Find(0L).ElementType, view.Tree.Nodes.Find(1L).ElementType, view.Tree.Nodes.Find(2L).ElementType });
            Assert.Equal(0L, view.Tree.Nodes.Find(1L).ParentId);
        }

        /// <summary>A report's table of a file's visible parameters (ReportViewService's ParametersVisibleAdapter)
        /// keeps its row count while the report reads its cells, so no row is left out when the table is filled again.</summary>
        [Fact]
        public void AVisibleParametersTableKeepsAllItsRowsWhileItsCellsAreRead()
        {
            using var host = new JobsHost();
            var file = new ResultsFileAr();
            file.CreateDefaultObjects();
            var info = Activator.CreateInstance(Trios.GetType("Trios.Reports.Classes.ViewSupport.ViewInformation"), null, Guid.NewGuid(), null, new ResultsDoc(file, null));
            var parameters = new ParameterInformationList(ParameterInformationExportMode.All,
                ParameterInformation.CreateSection("Sample", isVisible: true), ParameterInformation.CreateString("A", name: "Name"), ParameterInformation.CreateString("1 mg", name: "Mass"));
            var table = (ITableAdapter<ElementType>)Activator.CreateInstance(Trios.GetType("Trios.Reports.Classes.Adapters.ParametersVisibleAdapter"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { info, parameters }, null);

            var names = new List<string>();
            for (int row = 0; row < table.NumRows; row++)
                names.Add(table.Cell(row, 0));
            Assert.Equal(new[] { "Sample", "Name", "Mass" }, names);
            Assert.Equal(3, table.NumRows);
        }
    }
}
