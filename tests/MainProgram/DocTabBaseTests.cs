using System.Collections.Generic;
using ActiproSoftware.UIStudio.TabStrip;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Trios;
using Trios.DocTabs;
using Trios.ResultsLogView;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// A document's tabs (039's DocTabBase, through 066's ResultsLogTab, a tab Mono loads) are their view
    /// settings' physical views, become the active view as the tab host activates them, and claim the print
    /// commands.
    /// </summary>
    [Collection("MainApp")]
    public class DocTabBaseTests
    {
        // The log tab, telling which of its activation calls ran.
        private sealed class LogTab : ResultsLogTab
        {
            public readonly List<string> Calls = new List<string>();
            public LogTab(IAppDoc document, IAppViewSettings settings) : base(document, settings) { }
            public override void OnViewActivated(bool viewTypeChanged) { Calls.Add("activated"); base.OnViewActivated(viewTypeChanged); }
            public override void OnViewDeactivated(bool viewTypeChanged) { Calls.Add("deactivated"); base.OnViewDeactivated(viewTypeChanged); }
        }

        static ResultsDoc Results()
        {
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            file.InstrumentType = InstrumentType.MercuryDSC;
            return new ResultsDoc(file, null);
        }

        static LogTab Tab(ResultsDoc doc)
        {
            var settings = new ResultsLogViewSettings();
            doc.AddView(settings);
            return new LogTab(doc, settings);
        }

        /// <summary>A tab made for a view is the document's ActivePhysicalView (which opening a report file and
        /// Start read) while its view is active, until it is disposed.</summary>
        [Fact]
        public void ATabIsItsViewsPhysicalViewUntilItIsDisposed()
        {
            using var host = new JobsHost();
            var doc = Results();
            var tab = Tab(doc);
            doc.ActiveView = tab.Settings;
            Assert.Same(tab, doc.ActivePhysicalView);
            tab.Dispose();
            Assert.Null(doc.ActivePhysicalView);
        }

        /// <summary>A tab clicked in the tab host becomes the active view, the old tab is told once that it is deactivated
        /// and the new one that it is activated; asked as AppDocWindow asks the active view, it claims the print commands
        /// AppPrintingHelper.HandleCmd carries out, enabled as it can print.</summary>
        [Fact]
        public void ATabClickedBecomesTheActiveViewAndClaimsThePrintCommands()
        {
            using var host = new JobsHost();
            var doc = Results();
            var first = Tab(doc);
            var second = Tab(doc);
            using var tabs = new DocTabHost();
            tabs.Add(first);
            tabs.Add(second);
            // As AppDocWindow (whose constructor reads EuphylliaAppWrap) hands the document's active view change to its host.
            doc.Events.OnChanged += (sender, e) =>
            {
                if (e[0] is AppDocActiveViewChangedEventArgs change)
                    tabs.MakeActive((IDocTab)change.To.PhysicalView, false, change.From?.PhysicalView as IDocTab);
            };
            tabs.MakeActive(first, true);
            // A click on the second tab: the strip's selection change (DocTabHost.onSelectionChanged).
            ((TabStrip)tabs.Controls[0]).SelectedIndex = 1;

            Assert.Same(second.Settings, doc.ActiveView);
            Assert.Equal(new[] { "activated", "deactivated" }, first.Calls);
            Assert.Equal(new[] { "activated" }, second.Calls);
            foreach (string cmd in new[] { "FilePrint", "FilePrintPreview", "FilePrintPDF", "FilePrintPDFAllViews" })
            {
                var mi = new MenuItemWrapper(cmd) { Enabled = false };
                Assert.True(doc.ActivePhysicalView.TweakMenuItem(mi));
                Assert.Equal(second.CanPrint, mi.Enabled);
            }
        }
    }
}
