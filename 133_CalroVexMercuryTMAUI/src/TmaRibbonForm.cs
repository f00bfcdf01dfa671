/*
 * Builds a ribbon in code: a Home tab with a hidden Experiment chunk whose Stop button opens a
 * three-entry stop menu, and an Instrument tab with Control, Options and Auto Calibration chunks.
 * Every button and menu item comes from CreateItem, which stores a command string in Tag and hooks
 * the shared ItemActivate handler. A click is then wrapped and passed to the main application's
 * HandleCmd.
 */
using System;
using System.Windows.Forms;
using Divelements.SandRibbon;
using CalroVex.RibbonSupport;
using CalroVex.Utils;

using Button = Divelements.SandRibbon.Button;
using Menu = Divelements.SandRibbon.Menu;
using MenuItem = Divelements.SandRibbon.MenuItem;

namespace CalroVex.Mercury.TmaUI
{
    /// <summary>
    /// Hidden form that only hosts the TMA ribbon; the instrument UI takes the ribbon from it
    /// through the Ribbon property and its commands are passed to the main application.
    /// </summary>
    public class TmaRibbonForm : Form
    {
        /// <summary>
        /// Filled in the constructor, added to this form's Controls and handed out by the Ribbon
        /// property.
        /// </summary>
        private readonly Ribbon ribbon1 = new Ribbon();

        public TmaRibbonForm()
        {
            // One handler instance serves every item, so items are told apart only by the command
            // in their Tag.
            EventHandler eh = new EventHandler(ItemActivate);

            // home: stop menu
            Popup stopPopup = new Popup();
            Menu stopMenu = new Menu();
            stopMenu.Items.Add(CreateItem(new MenuItem(), "Stop", "ControlStop", eh));
            stopMenu.Items.Add(CreateItem(new MenuItem(), "Stop After Run", "StopAfterRun", eh));
            stopMenu.Items.Add(CreateItem(new MenuItem(), "Stop and Continue Next", "StopAndContinueNext", eh));
            stopPopup.Items.Add(stopMenu);
            // The button sends the same ControlStop command as the first menu entry, and its popup
            // offers the other stop variants.
            Button stopButton = CreateItem(new Button(), "Stop", "ControlStop", eh);
            stopButton.PopupWidget = stopPopup;

            // Hidden when built, so the Stop button stays out of view until this chunk's Visible
            // is set to true.
            RibbonChunk experimentChunk = new RibbonChunk { Text = "Experiment", Tag = "HomeTabExperimentChunk", Visible = false };
            experimentChunk.Items.Add(stopButton);
            RibbonTab homeTab = new RibbonTab { Text = "Home", Name = "ribbonTabHome", Tag = "HomeTab" };
            homeTab.Chunks.Add(experimentChunk);

            // instrument: controls, options and the auto calibration test
            RibbonChunk controlsChunk = new RibbonChunk { Text = "Control", Tag = "InstrumentControlChunk" };
            controlsChunk.Items.Add(CreateItem(new Button(), "Shutdown", "InstrumentShutdown", eh));
            RibbonChunk optionsChunk = new RibbonChunk { Text = "Options" };
            // The two-part command is stored whole in Tag, and nothing in this class splits it.
            optionsChunk.Items.Add(CreateItem(new Button(), "Options", "ToolsOptions|OptionsInformation", eh));
            RibbonChunk autoCalChunk = new RibbonChunk { Text = "Auto Calibration", Tag = "AutoCalTestButton" };
            autoCalChunk.Items.Add(CreateItem(new Button(), "Test Auto Calibration", "AutoCalTestButton", eh));
            RibbonTab instrumentTab = new RibbonTab { Text = "Instrument", Name = "ribbonTabInstrument", Tag = "InstrumentTab" };
            instrumentTab.Chunks.Add(controlsChunk);
            instrumentTab.Chunks.Add(optionsChunk);
            instrumentTab.Chunks.Add(autoCalChunk);

            ribbon1.Name = "ribbon1";
            ribbon1.Controls.Add(homeTab);
            ribbon1.Controls.Add(instrumentTab);
            Controls.Add(ribbon1);
            Name = "TmaRibbonForm";
            Tag = "HomeTab";
        }

        public object Ribbon { get { return ribbon1; } }

        /// <summary>
        /// Generic so the caller gets back the concrete type, which lets the Stop button set
        /// PopupWidget on the result.
        /// </summary>
        private static T CreateItem<T>(T item, string text, string command, EventHandler handler) where T : WidgetBase
        {
            item.Text = text;
            item.Tag = command;
            item.Activate += handler;
            return item;
        }

        /// <summary>
        /// Items without a Tag, and hosts that are not an ICmdConsumer, are ignored.
        /// </summary>
        private static void ItemActivate(object sender, EventArgs e)
        {
            WidgetBase item = sender as WidgetBase;
            if (item != null && item.Tag != null && MainApp.App is ICmdConsumer)
            {
                MenuItemWrapper itemWrapper = new MenuItemSandRibbonWrapper(item);
                (MainApp.App as ICmdConsumer).HandleCmd(itemWrapper);
            }
        }
    }
}
