/*
 * Checks that BlocklyCopySingleton writes out the Blockly page and its scripts, the Python module,
 * the settings and an example. It also checks that the browser is made on that page, with the
 * message script of the UI language. The factory passed in records the path it is given and
 * returns a ChromiumWebBrowser with automatic creation turned off.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using CalroVex.CommonComponents.UI;
using CefSharp.OffScreen;
using Xunit;

namespace CalroVex.Tests.VisualMethodBuilder
{
    /// <summary>
    /// The method builder's page (191): the browser that turns a block script into Python is made
    /// on the page that BlocklyCopySingleton writes out, beside Blockly, the Python module that
    /// the blocks call and the settings.
    /// </summary>
    public class MethodBuilderPageTests
    {
        [Fact]
        public void BrowserIsMadeOnTheWrittenPageWithTheMessagesOfTheLanguage()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // en-US makes the page point at en.js. The previous culture is restored in finally, so
            // other code on this thread keeps its own.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            string page = null;
            try
            {
                // The using block disposes the returned object at once; only the recorded path and
                // the written files are checked afterwards.
                using (BlocklyCopySingleton.CreateAndInitializeWebBrowser(() => { }, path => { page = path; return new ChromiumWebBrowser(path, automaticallyCreateBrowser: false); }))
                {
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }

            Assert.Equal(Path.Combine(BlocklyCopySingleton.BlocklyRoot, "index.html.html"), page);
            string[] lines = File.ReadAllLines(page);
            int marker = Array.FindIndex(lines, line => line.Contains("INSERT MESSAGES FILE HERE"));
            // The line after the marker is the script tag chosen for the UI language.
            Assert.Equal("<script src='en.js'></script>", lines[marker + 1]);
            foreach (string file in new[] { "blockly_compressed.js", "blocks_compressed.js", "python_compressed.js", "en.js", "autopilot_blocks.js", "quick_steps_category" })
                Assert.True(File.Exists(Path.Combine(BlocklyCopySingleton.BlocklyRoot, file)), file);
            Assert.True(File.Exists(Path.Combine(BlocklyCopySingleton.TAPyRoot, "autopilot.py")));
            Assert.True(File.Exists(Path.Combine(BlocklyCopySingleton.SettingsRoot, "ButtonData.xml")));
            Assert.True(File.Exists(Path.Combine(BlocklyCopySingleton.ExamplesRoot, "RunProcedure.tpy")));
        }
    }
}
