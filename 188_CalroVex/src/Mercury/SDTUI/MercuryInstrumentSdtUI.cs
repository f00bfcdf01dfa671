/*
 * Supplies SDT-specific UI glue on top of the general Mercury instrument UI. It registers an
 * options page with the host application once, creates its view factory on first use, and builds a
 * hidden ribbon form whose ribbon is handed out through the UI request queue. SdtRibbonForm lays
 * out a home tab and an instrument tab whose buttons and menu items carry string tags. Activating
 * a subscribed item with a tag passes it, wrapped, to the application's command handler, provided
 * the application implements ICmdConsumer.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.Mercury.SDTUI.CalibrationDocuments.Temperature_KCell;
using CalroVex.Mercury.SDTUI.Options;
using CalroVex.Mercury.SDTUI.ResultsFile;
using CalroVex.Utils;
using CalroVex.RibbonSupport;
using Divelements.SandRibbon;
using System.Windows.Forms;
using Prism;
using CalroVex.AppCommonContainer;
using CalroVex.ThermalResources;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalCommon;
using System.Windows.Shell;

#endregion

namespace CalroVex.Mercury.SDTUI
{
    /// <summary>
    /// glue to ui support for the sdt
    /// </summary>
    public class MercuryInstrumentSDTUI : MercuryInstrumentUI
    {
        /// <summary>
        /// Stays null until an options host is available. Once set, it stops the options page from
        /// being added twice.
        /// </summary>
        private MercurySdtOptionsItems _optionsItems;

        #region AddOptionsDialogItems

        public override void AddOptionsDialogItems()
        {
            // If the application is not an IOptionsHost, nothing is added and the field stays
            // null, so a later call can still register the page.
            if (_optionsItems == null && MainApp.App as IOptionsHost != null)
            {
                _optionsItems = new MercurySdtOptionsItems(Instrument);
                (MainApp.App as IOptionsHost).AddOptionItem(_optionsItems);
            }
        }

        #endregion AddOptionsDialogItems

        #region Calibration Tab

        private MercurySDTAppViewFactory _appViewFactory;
        /// <summary>
        /// Created on first access with the current Instrument and reused afterwards.
        /// </summary>
        public  override IAppViewFactory AppViewFactory { get { return _appViewFactory ?? (_appViewFactory = new MercurySDTAppViewFactory(Instrument)); } }

        #endregion
		
        public override object GetUIRequest()
        {
            // The queue is built only once; later calls go straight to the base implementation
            // with the existing queue.
            if (_uiRequestQueue == null)
            {
                // Create the form and run message loop.  We'll be using this form to add tabs to but never showing it.
                _dialogWithRibbonInst = new SdtRibbonForm { Opacity = 0 };    // everything defaults from App.Config
                // Showing the form at zero opacity and hiding it at once creates the window and
                // its controls without the form ever becoming visible.
                _dialogWithRibbonInst.Show();
                _dialogWithRibbonInst.Hide();

                // the querying object expects a list of one element with the dialog in it.... don't ask.....
                _uiRequestQueue = new List<object> { (_dialogWithRibbonInst as SdtRibbonForm).Ribbon };
            }

            // By this point the queue holds the hidden form's ribbon, which the base
            // implementation works from.
            return base.GetUIRequest();
        }
    }

    public class SdtRibbonForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Ribbon ribbon1;
        private RibbonTab ribbonTabInstrument;
        private RibbonChunk ribbonChunkOptions;
        private QuickAccessToolBar quickAccessToolBar1;
        private Divelements.SandRibbon.Button button1;
        private ApplicationMenu applicationMenu1;
        private MainMenuItem mainMenuItem1;
        private RibbonTab ribbonTabHome;
        private RibbonChunk ribbonChunkExperiment;
        private Divelements.SandRibbon.Button button4;
        private Popup popup1;
        private Divelements.SandRibbon.MenuItem menuItem1;
        private Divelements.SandRibbon.MenuItem menuItem2;
        private Divelements.SandRibbon.MenuItem menuItem3;
        private ButtonGroup buttonGroup1;
        private RibbonChunk TareChunk;
        private Divelements.SandRibbon.Button trayConfigurationButton;
        private RibbonChunk PreweighChunk;
        private Divelements.SandRibbon.Button preweighButton;
        private RibbonChunk ribbonChunkTestAutoCal;
        private Divelements.SandRibbon.Button autoCalTestButton;
        private RibbonChunk instrumentControlsChunk;
        private Divelements.SandRibbon.Button button2;
        private Divelements.SandRibbon.Button button3;

        /// <summary>
        /// Tooltips come from a file whose name is built from a resource prefix. The listed menu
        /// items and buttons all share the single ItemActivate handler.
        /// </summary>
        public SdtRibbonForm()
        {
            InitializeComponent();
            var toolTipLocalization = new ToolTipLocalization();
            toolTipLocalization.SetToolTips(this, toolTipLocalization.ConstructToolTipFullPathFileName(CalroVex.ThermalResources.Properties.Resources.ToolTipsFilenamePrefix));

            var itemActivate = new EventHandler(ItemActivate);
            menuItem1.Activate += itemActivate;
            menuItem2.Activate += itemActivate;
            menuItem3.Activate += itemActivate;
            button1.Activate += itemActivate;
            trayConfigurationButton.Activate += itemActivate;
            preweighButton.Activate += itemActivate;
            autoCalTestButton.Activate += itemActivate;
            button2.Activate += itemActivate;
            button3.Activate += itemActivate;
        }

        /// <summary>
        /// The actual ribbon object.  Create via DialogWithRibbon and poach for use elsewhere...
        /// </summary>
        public object Ribbon { get { return ribbon1; } }

        /// <summary>
        /// Silently ignores senders that are not widgets, widgets without a Tag, and applications
        /// that do not implement ICmdConsumer.
        /// </summary>
        static void ItemActivate(object sender, EventArgs e)
        {
            var item = sender as WidgetBase;

            if (item != null && item.Tag != null && MainApp.App as ICmdConsumer != null)
                (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemSandRibbonWrapper(item));
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each widget's Tag string is the value ItemActivate forwards as a command. The experiment
        /// chunk starts hidden, and button4 opens a popup menu holding the three stop items. Layout
        /// is suspended while the widgets are built and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SdtRibbonForm));
            this.menuItem1 = new Divelements.SandRibbon.MenuItem();
            this.menuItem2 = new Divelements.SandRibbon.MenuItem();
            this.menuItem3 = new Divelements.SandRibbon.MenuItem();
            this.ribbon1 = new Divelements.SandRibbon.Ribbon();
            this.applicationMenu1 = new Divelements.SandRibbon.ApplicationMenu();
            this.mainMenuItem1 = new Divelements.SandRibbon.MainMenuItem();
            this.ribbonTabHome = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunkExperiment = new Divelements.SandRibbon.RibbonChunk();
            this.buttonGroup1 = new Divelements.SandRibbon.ButtonGroup();
            this.button4 = new Divelements.SandRibbon.Button();
            this.popup1 = new Divelements.SandRibbon.Popup();
            this.ribbonTabInstrument = new Divelements.SandRibbon.RibbonTab();
            this.instrumentControlsChunk = new Divelements.SandRibbon.RibbonChunk();
            this.button2 = new Divelements.SandRibbon.Button();
            this.button3 = new Divelements.SandRibbon.Button();
            this.ribbonChunkOptions = new Divelements.SandRibbon.RibbonChunk();
            this.button1 = new Divelements.SandRibbon.Button();
            this.TareChunk = new Divelements.SandRibbon.RibbonChunk();
            this.trayConfigurationButton = new Divelements.SandRibbon.Button();
            this.PreweighChunk = new Divelements.SandRibbon.RibbonChunk();
            this.preweighButton = new Divelements.SandRibbon.Button();
            this.ribbonChunkTestAutoCal = new Divelements.SandRibbon.RibbonChunk();
            this.autoCalTestButton = new Divelements.SandRibbon.Button();
            this.quickAccessToolBar1 = new Divelements.SandRibbon.QuickAccessToolBar();
            Divelements.SandRibbon.Menu menu2;
            menu2 = new Divelements.SandRibbon.Menu();

            this.ribbon1.SuspendLayout();
            this.SuspendLayout();

            menu2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3});

            // 
            // menuItem1
            // 
            this.menuItem1.Image = ((System.Drawing.Image)(resources.GetObject("menuItem1.Image")));
            this.menuItem1.Tag = "ControlStop";
            resources.ApplyResources(this.menuItem1, "menuItem1");

            // 
            // menuItem2
            // 
            this.menuItem2.Image = ((System.Drawing.Image)(resources.GetObject("menuItem2.Image")));
            this.menuItem2.Tag = "StopAfterRun";
            resources.ApplyResources(this.menuItem2, "menuItem2");

            // 
            // menuItem3
            // 
            this.menuItem3.Image = ((System.Drawing.Image)(resources.GetObject("menuItem3.Image")));
            this.menuItem3.Tag = "StopAndContinueNext";
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // ribbon1
            // 
			this.ribbon1.ApplicationMenu = this.applicationMenu1;
            this.ribbon1.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("File", "Click here to see everything you can do with your document.", null, true);

            this.ribbon1.ChunkAreaSize = 90;
            this.ribbon1.Controls.Add(this.ribbonTabHome);
            this.ribbon1.Controls.Add(this.ribbonTabInstrument);
            resources.ApplyResources(this.ribbon1, "ribbon1");
            this.ribbon1.Name = "ribbon1";
            this.ribbon1.ToolBar = this.quickAccessToolBar1;
            // 
            // applicationMenu1
            // 
            this.applicationMenu1.ExitButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu1.ExitButtonImage")));
            this.applicationMenu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.mainMenuItem1});
            this.applicationMenu1.OptionsButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu1.OptionsButtonImage")));
            // 
            // mainMenuItem1
            // 
            resources.ApplyResources(this.mainMenuItem1, "mainMenuItem1");
            // 
            // ribbonTabHome
            // 
            this.ribbonTabHome.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunkExperiment});
            resources.ApplyResources(this.ribbonTabHome, "ribbonTabHome");
            this.ribbonTabHome.Name = "ribbonTabHome";
            this.ribbonTabHome.Tag = "HomeTab";
            // 
            // ribbonChunkExperiment
            // 
            this.ribbonChunkExperiment.FurtherOptions = false;
            this.ribbonChunkExperiment.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.buttonGroup1,
            this.button4});
            this.ribbonChunkExperiment.Tag = "HomeTabExperimentChunk";
            resources.ApplyResources(this.ribbonChunkExperiment, "ribbonChunkExperiment");
            this.ribbonChunkExperiment.Visible = false;
            this.buttonGroup1.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            this.button4.DropDownStyle = Divelements.SandRibbon.DropDownStyle.DropDown;
            this.button4.Image = ((System.Drawing.Image)(resources.GetObject("button4.Image")));
            this.button4.PopupWidget = this.popup1;
            this.button4.Tag = "ControlStop";
            resources.ApplyResources(this.button4, "button4");
            this.button4.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextBelowImage;
            // 
            // popup1
            // 
            this.popup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu2});
            // 
            // ribbonTabInstrument
            // 
            this.ribbonTabInstrument.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.instrumentControlsChunk,
            this.ribbonChunkOptions,
            this.TareChunk,
            this.PreweighChunk,
            this.ribbonChunkTestAutoCal});
            resources.ApplyResources(this.ribbonTabInstrument, "ribbonTabInstrument");
		    this.ribbonTabInstrument.Name = "ribbonTabInstrument";
            this.ribbonTabInstrument.Tag = "InstrumentTab";
            // 
            // instrumentControlsChunk
            // 
            this.instrumentControlsChunk.FurtherOptions = false;
            this.instrumentControlsChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button2,
            this.button3});
            this.instrumentControlsChunk.Tag = "InstrumentControlChunk";
            resources.ApplyResources(this.instrumentControlsChunk, "instrumentControlsChunk");
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.Tag = "FurnaceAction";
            resources.ApplyResources(this.button2, "button2");
            this.button2.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextBelowImage;
            this.button3.Image = ((System.Drawing.Image)(resources.GetObject("button3.Image")));
            this.button3.Tag = "InstrumentShutdown";
            resources.ApplyResources(this.button3, "button3");
            this.button3.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextBelowImage;
            //
            // ribbonChunkOptions
            //
            this.ribbonChunkOptions.FurtherOptions = false;
            this.ribbonChunkOptions.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button1});
            resources.ApplyResources(this.ribbonChunkOptions, "ribbonChunkOptions");
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Tag = "ToolsOptions|OptionsInformation";
            this.button1.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextBelowImage;
            resources.ApplyResources(this.button1, "button1");

            this.TareChunk.FurtherOptions = false;
            this.TareChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.trayConfigurationButton});
            this.TareChunk.Tag = "TareChunk";
            resources.ApplyResources(this.TareChunk, "TareChunk");
            this.trayConfigurationButton.Image = ((System.Drawing.Image)(resources.GetObject("trayConfigurationButton.Image")));
            this.trayConfigurationButton.Tag = "TareButton";
            resources.ApplyResources(this.trayConfigurationButton, "trayConfigurationButton");

            this.PreweighChunk.FurtherOptions = false;
            this.PreweighChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.preweighButton});
            this.PreweighChunk.Tag = "PreWeighChunk";
            resources.ApplyResources(this.PreweighChunk, "PreweighChunk");
            this.preweighButton.Image = ((System.Drawing.Image)(resources.GetObject("preweighButton.Image")));
            this.preweighButton.Tag = "PreweighButton";
            resources.ApplyResources(this.preweighButton, "preweighButton");

            this.ribbonChunkTestAutoCal.FurtherOptions = false;
            this.ribbonChunkTestAutoCal.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.autoCalTestButton});
            this.ribbonChunkTestAutoCal.Tag = "AutoCalTestButton";
            resources.ApplyResources(this.ribbonChunkTestAutoCal, "ribbonChunkTestAutoCal");
            this.autoCalTestButton.Image = ((System.Drawing.Image)(resources.GetObject("autoCalTestButton.Image")));
            this.autoCalTestButton.Padding = new Divelements.SandRibbon.WidgetEdges(30, 2, 4, 2);
            this.autoCalTestButton.Tag = "AutoCalTestButton";

            this.autoCalTestButton.TextSpace = 32;
            // 
            // SdtRibbonForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ribbon1);
            this.Name = "SdtRibbonForm";
            this.Tag = "HomeTab";
            this.ribbon1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
