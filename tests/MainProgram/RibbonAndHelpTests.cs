using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CalroVex.InstrumentTriosJalraRix;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSCCoinCell;
using CalroVex.InstrumentTriosMercuryDSCMultiSample;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.InstrumentTriosSa;
using CalroVex.InstrumentTriosTma;
using CalroVex.InstrumentTriosTmaRH;
using CalroVex.RibbonSupport;
using CalroVex.Tests.AR;
using Divelements.SandRibbon;
using Trios;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The main form's ribbon as its constructor's first step, InitializeComponent, builds it (the rest of the
    /// constructor needs the running EuphylliaAppWrap and WPF), and the help topic F1 opens. The WPF types the form
    /// and EuphylliaAppWrap name are answered by the AR tests' stand-in, so the class runs in their process (tests/run).
    /// </summary>
    public class RibbonAndHelpTests
    {
        static RibbonAndHelpTests() { ArInstrumentTests.AnswerPresentationFramework(); }

        private static T Field<T>(EuphylliaMainForm form, string name) =>
            (T)typeof(EuphylliaMainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        private static IEnumerable<WidgetBase> Widgets(IEnumerable<WidgetBase> items) =>
            items.SelectMany(w => new[] { w }.Concat(Widgets(w is ParentWidgetBase p ? p.Items : Enumerable.Empty<WidgetBase>())));

        /// <summary>Checked as EuphylliaAppWrap.CheckRibbonWidget checks a drop-down button (the menu that is its
        /// popup's first item decides its state, else its own command), Arrange is enabled by its layout commands and Help by
        /// its help commands, though no consumer claims their own tags; the application menu's Save As holds its two items.</summary>
        [Fact]
        public void TheRibbonsDropDownsTakeTheirStateFromTheirMenusAndSaveAsHoldsItsItems()
        {
            var form = (EuphylliaMainForm)FormatterServices.GetUninitializedObject(typeof(EuphylliaMainForm));
            typeof(EuphylliaRibbonForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            typeof(EuphylliaMainForm).GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            using (form)
            {
                var ribbon = Field<Ribbon>(form, "ribbon1");
                bool Checked(string tag, params string[] enabled)
                {
                    var button = (Button)SandRibbonUtilities.FindControl(ribbon, tag);
                    return button.PopupWidget.Items[0] is Menu menu && menu.Items.Count > 0
                        ? menu.Items.Any(item => enabled.Contains(item.Tag as string) && item.Visible)
                        : enabled.Contains(button.Tag as string);
                }
                Assert.True(Checked("Arrangemenu", "LoadLayout", "SaveLayout", "TALayout", "NewReportTab"));
                Assert.True(Checked("HelpDmaClamps", "HelpHelp", "HelpKinetics"));
                // Every drop-down button of the ribbon holds its popup's commands in one menu.
                var dropDowns = Widgets(ribbon.Tabs.Cast<RibbonTab>().SelectMany(tab => tab.Chunks)).OfType<Button>().Where(b => b.PopupWidget != null).ToList();
                Assert.Equal(71, dropDowns.Count);
                Assert.All(dropDowns, b => Assert.NotEmpty(Assert.IsType<Menu>(Assert.Single(b.PopupWidget.Items)).Items));

                var saveAs = Field<MainMenuItem>(form, "mnuFileSaveAs");
                Assert.Equal(new[] { "FileSaveAsJellyTrios", "FileSaveAsOtherJelly" }, saveAs.Items.Select(item => item.Tag));
                Assert.DoesNotContain(Field<ApplicationMenu>(form, "applicationMenu1").Items, item => saveAs.Items.Contains(item));
            }
        }

        /// <summary>F1's help (EuphylliaAppWrap.HelpInstrumentName, the topic whose page the Help commands open):
        /// each Mercury instrument's reported type gets its own topic, a page the program ships.</summary>
        [Fact]
        public void EachMercuryInstrumentsReportedTypeOpensItsOwnHelpTopic()
        {
            var app = (EuphylliaAppWrap)FormatterServices.GetUninitializedObject(typeof(EuphylliaAppWrap));
            FieldInfo instance = typeof(EuphylliaAppWrap).GetField("LocalInstance", BindingFlags.Static | BindingFlags.NonPublic);
            object running = instance.GetValue(null);
            instance.SetValue(null, new Lazy<EuphylliaAppWrap>(() => app));
            try
            {
                string Topic(Type instrument)
                {
                    typeof(EuphylliaAppWrap).GetField("_instrument", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(app, FormatterServices.GetUninitializedObject(instrument));
                    return app.HelpInstrumentName;
                }
                var topics = new[]
                {
                    typeof(TriosMercuryDSCInstrument), typeof(TriosMercuryDSCMultiSampleInstrument), typeof(TriosCoinCellDSCInstrument),
                    typeof(TriosMercuryTgaInstrument), typeof(TriosJalraRixInstrument), typeof(TriosMercurySdtInstrument),
                    typeof(TriosTmaInstrument), typeof(TriosTmaRHInstrument), typeof(TriosSaInstrument),
                }.Select(Topic).ToList();
                Assert.Equal(new[] { "DSC 25 250 2500", "X3 DSC", "Coin Cell DSC", "TGA 55 550 5500", "HP-TGA", "SDT", "TMA", "TMA-RH", "SA" }, topics);
                string program = Path.GetDirectoryName(typeof(EuphylliaAppWrap).Assembly.Location);
                Assert.All(topics, topic => Assert.True(File.Exists(Path.Combine(program, "Help", topic, "TRIOS_Help_" + topic + ".htm")), topic));
            }
            finally
            {
                instance.SetValue(null, running);
            }
        }
    }
}
