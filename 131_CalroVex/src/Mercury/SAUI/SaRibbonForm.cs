/*
 * Hosts a SandRibbon with Home and Instrument tabs in a WinForms form and turns clicks on its
 * items into application commands. The constructor builds the widgets, applies localized tooltips
 * from a file, and hooks the command items to one static handler. That handler passes any widget
 * carrying a Tag to the application's command consumer, so each item's Tag string serves as its
 * command name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Markup;
using CalroVex.Mercury.GeneralUI;
using CalroVex.Utils;

namespace CalroVex.Mercury.SAUI
{
    public class SaRibbonForm : Form
    {
        private IContainer components;

        /// <summary>
        /// Returned by the Ribbon property; holds the Home and Instrument tabs and the quick access
        /// toolbar.
        /// </summary>
        private Divelements.SandRibbon.Ribbon ribbon1;
        private Divelements.SandRibbon.RibbonTab ribbonTabInstrument;
        private Divelements.SandRibbon.RibbonChunk ribbonChunkOptions;
        private Divelements.SandRibbon.QuickAccessToolBar quickAccessToolBar1;
        private Divelements.SandRibbon.Button button1;
        private Divelements.SandRibbon.ApplicationMenu applicationMenu1;
        private Divelements.SandRibbon.MainMenuItem mainMenuItem1;
        private Divelements.SandRibbon.RibbonTab ribbonTabHome;
        private Divelements.SandRibbon.RibbonChunk ribbonChunkExperiment;
        private Divelements.SandRibbon.Button button4;
        private Divelements.SandRibbon.Popup popup1;
        private Divelements.SandRibbon.MenuItem menuItem1;
        private Divelements.SandRibbon.MenuItem menuItem2;
        private Divelements.SandRibbon.MenuItem menuItem3;
        private Divelements.SandRibbon.ButtonGroup buttonGroup1;
        private Divelements.SandRibbon.RibbonChunk tareChunk;
        private Divelements.SandRibbon.Button tareButton;
        private Divelements.SandRibbon.RibbonChunk PreweighChunk;
        private Divelements.SandRibbon.Button preweighButton;
        private Divelements.SandRibbon.RibbonChunk ribbonChunkTestAutoCal;
        private Divelements.SandRibbon.Button autoCalTestButton;
        private Divelements.SandRibbon.RibbonChunk instrumentControlsChunk;
        private Divelements.SandRibbon.Button button3;
        private Divelements.SandRibbon.Button button2;

        public SaRibbonForm()
        {
            InitializeComponent();

            // Tooltips are applied after InitializeComponent because they are matched against
            // widgets that must already exist; the file path is built from a resource prefix.
            RibbonSupport.ToolTipLocalization toolTipLocalization = new RibbonSupport.ToolTipLocalization();
            toolTipLocalization.SetToolTips(this, toolTipLocalization.ConstructToolTipFullPathFileName(ThermalResources.Properties.Resources.ToolTipsFilenamePrefix));

            // One shared handler serves every item; a new button needs both a Tag and a
            // subscription here before it issues any command.
            EventHandler handler = ItemActivate;
            // Popup menu items under button4, tagged ControlStop, StopAfterRun and
            // StopAndContinueNext.
            menuItem1.Activate += handler;
            menuItem2.Activate += handler;
            menuItem3.Activate += handler;

            button1.Activate += handler;
            button2.Activate += handler;
            button3.Activate += handler;

            // button4's main part and its popup items all route through ItemActivate.
            button4.Activate += handler;
            tareButton.Activate += handler;
            preweighButton.Activate += handler;
            autoCalTestButton.Activate += handler;
        }

        /// <summary>
        /// Typed as object, so callers must cast it to use it as a ribbon.
        /// </summary>
        public object Ribbon
        {
            get { return ribbon1; }
        }

        /// <summary>
        /// Static and stateless; it does nothing unless the sender is a widget with a non-null Tag
        /// and MainApp.App implements ICmdConsumer.
        /// </summary>
        private static void ItemActivate(object sender, EventArgs e)
        {
            if (sender is Divelements.SandRibbon.WidgetBase)
            {
                if ((sender as Divelements.SandRibbon.WidgetBase).Tag != null)
                {
                    // The consumer receives a MenuItemSandRibbonWrapper around the clicked widget,
                    // not the widget itself.
                    if (MainApp.App is ICmdConsumer)
                        (MainApp.App as ICmdConsumer).HandleCmd(
                            new RibbonSupport.MenuItemSandRibbonWrapper(sender as Divelements.SandRibbon.WidgetBase));
                }
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit Dispose call, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Divelements.SandRibbon.Menu menu1;
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof (SaRibbonForm));
            menuItem1 = new Divelements.SandRibbon.MenuItem();
            menuItem2 = new Divelements.SandRibbon.MenuItem();
            menuItem3 = new Divelements.SandRibbon.MenuItem();
            ribbon1 = new Divelements.SandRibbon.Ribbon();
            applicationMenu1 = new Divelements.SandRibbon.ApplicationMenu();
            mainMenuItem1 = new Divelements.SandRibbon.MainMenuItem();
            ribbonTabHome = new Divelements.SandRibbon.RibbonTab();
            ribbonChunkExperiment = new Divelements.SandRibbon.RibbonChunk();
            buttonGroup1 = new Divelements.SandRibbon.ButtonGroup();
            button4 = new Divelements.SandRibbon.Button();
            popup1 = new Divelements.SandRibbon.Popup();
            ribbonTabInstrument = new Divelements.SandRibbon.RibbonTab();
            instrumentControlsChunk = new Divelements.SandRibbon.RibbonChunk();
            button2 = new Divelements.SandRibbon.Button();
            button3 = new Divelements.SandRibbon.Button();
            ribbonChunkOptions = new Divelements.SandRibbon.RibbonChunk();
            button1 = new Divelements.SandRibbon.Button();
            tareChunk = new Divelements.SandRibbon.RibbonChunk();
            tareButton = new Divelements.SandRibbon.Button();
            PreweighChunk = new Divelements.SandRibbon.RibbonChunk();
            preweighButton = new Divelements.SandRibbon.Button();
            ribbonChunkTestAutoCal = new Divelements.SandRibbon.RibbonChunk();
            autoCalTestButton = new Divelements.SandRibbon.Button();
            quickAccessToolBar1 = new Divelements.SandRibbon.QuickAccessToolBar();
            menu1 = new Divelements.SandRibbon.Menu();
            ribbon1.SuspendLayout();
            SuspendLayout();

            menu1.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    menuItem1,
                    menuItem2,
                    menuItem3
                });

            menuItem1.Image =
                ((System.Drawing.Image)(resources.GetObject("menuItem1.Image")));
            menuItem1.Tag = "ControlStop";
            resources.ApplyResources(menuItem1, "menuItem1");

            menuItem2.Image =
                ((System.Drawing.Image)(resources.GetObject("menuItem2.Image")));
            menuItem2.Tag = "StopAfterRun";
            resources.ApplyResources(menuItem2, "menuItem2");

            menuItem3.Image =
                ((System.Drawing.Image)(resources.GetObject("menuItem3.Image")));
            menuItem3.Tag = "StopAndContinueNext";
            resources.ApplyResources(menuItem3, "menuItem3");

            ribbon1.ApplicationMenu = applicationMenu1;
            ribbon1.ApplicationToolTip =
                new Divelements.SandRibbon.SuperToolTip(
                    "File", "Click here to see everything you can do with your document.", null,
                    true);
            ribbon1.ChunkAreaSize = 90;
            ribbon1.Controls.Add(ribbonTabHome);
            ribbon1.Controls.Add(ribbonTabInstrument);
            resources.ApplyResources(ribbon1, "ribbon1");
            ribbon1.Name = "ribbon1";
            ribbon1.ToolBar = quickAccessToolBar1;

            applicationMenu1.ExitButtonImage =
                ((System.Drawing.Image)(resources.GetObject("applicationMenu1.ExitButtonImage")));
            applicationMenu1.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    mainMenuItem1
                });
            applicationMenu1.OptionsButtonImage =
                ((System.Drawing.Image)(resources.GetObject("applicationMenu1.OptionsButtonImage")));


            resources.ApplyResources(mainMenuItem1, "mainMenuItem1");

            ribbonTabHome.Chunks.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    ribbonChunkExperiment
                });
            resources.ApplyResources(ribbonTabHome, "ribbonTabHome");
            ribbonTabHome.Name = "ribbonTabHome";
            ribbonTabHome.Tag = "HomeTab";

            ribbonChunkExperiment.FurtherOptions = false;
            ribbonChunkExperiment.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    buttonGroup1,
                    button4
                });
            ribbonChunkExperiment.Tag = "HomeTabExperimentChunk";
            resources.ApplyResources(ribbonChunkExperiment, "ribbonChunkExperiment");
            ribbonChunkExperiment.Visible = false;


            buttonGroup1.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;

            button4.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
            button4.Image =
                ((System.Drawing.Image)(resources.GetObject("button4.Image")));
            button4.PopupWidget = popup1;
            button4.Tag = "ControlStop";
            resources.ApplyResources(button4, "button4");
            button4.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;

            popup1.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    menu1,
                });

            ribbonTabInstrument.Chunks.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    instrumentControlsChunk,
                    ribbonChunkOptions,
                    tareChunk,
                    PreweighChunk,
                    ribbonChunkTestAutoCal
                });
            resources.ApplyResources(ribbonTabInstrument, "ribbonTabInstrument");
            ribbonTabInstrument.Name = "ribbonTabInstrument";
            ribbonTabInstrument.Tag = "InstrumentTab";

            instrumentControlsChunk.FurtherOptions = false;
            instrumentControlsChunk.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    button2,
                    button3
                });
            instrumentControlsChunk.Tag = "InstrumentControlChunk";
            resources.ApplyResources(instrumentControlsChunk, "instrumentControlsChunk");

            button2.Image =
                ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            button2.Tag = "FurnaceAction";
            resources.ApplyResources(button2, "button2");
            button2.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;

            button3.Image =
                ((System.Drawing.Image)(resources.GetObject("button3.Image")));
            button3.Tag = "InstrumentShutdown";
            resources.ApplyResources(button3, "button3");
            button3.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;

            ribbonChunkOptions.FurtherOptions = false;
            ribbonChunkOptions.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    button1
                });
            resources.ApplyResources(ribbonChunkOptions, "ribbonChunkOptions");


            button1.Image =
                ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            button1.Tag = "ToolsOptions|OptionsInformation";
            button1.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
            resources.ApplyResources(button1, "button1");

            tareChunk.FurtherOptions = false;
            tareChunk.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    tareButton
                });
            tareChunk.Tag = "TareChunk";
            resources.ApplyResources(tareChunk, "tareChunk");

            tareButton.Image =
                ((System.Drawing.Image)(resources.GetObject("tareButton.Image")));
            tareButton.Tag = "TareButton";
            resources.ApplyResources(tareButton, "tareButton");

            PreweighChunk.FurtherOptions = false;
            PreweighChunk.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    preweighButton
                });
            PreweighChunk.Tag = "PreWeighChunk";
            resources.ApplyResources(PreweighChunk, "PreweighChunk");

            preweighButton.Image =
                ((System.Drawing.Image)(resources.GetObject("preweighButton.Image")));
            preweighButton.Tag = "PreweighButton";
            resources.ApplyResources(preweighButton, "preweighButton");

            ribbonChunkTestAutoCal.FurtherOptions = false;
            ribbonChunkTestAutoCal.Items.AddRange(
                new Divelements.SandRibbon.WidgetBase[] {
                    autoCalTestButton
                });
            ribbonChunkTestAutoCal.Tag = "AutoCalTestButton";
            resources.ApplyResources(ribbonChunkTestAutoCal, "ribbonChunkTestAutoCal");

            autoCalTestButton.Image =
                ((System.Drawing.Image)(resources.GetObject("autoCalTestButton.Image")));
            autoCalTestButton.Padding = new Divelements.SandRibbon.WidgetEdges(30, 2, 4, 2);
            autoCalTestButton.Tag = "AutoCalTestButton";
            autoCalTestButton.TextSpace = 32;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ribbon1);
            Name = "SaRibbonForm";
            Tag = "HomeTab";
            ribbon1.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
