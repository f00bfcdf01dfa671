/*
 * Holds the Mercury DSC ribbon in a form whose ribbon object is handed out through the Ribbon
 * property. The constructor builds the widgets, applies localized tooltips, and then subscribes
 * eight widgets to a single handler. ItemActivate wraps a widget that has a Tag and passes it to
 * the application's command consumer, so each Tag string acts as the command. Widgets without a
 * Tag do nothing, and nothing happens when the app is not an ICmdConsumer.
 */
namespace CalroVex.Mercury.DSCUI
{
    using System;
    using System.Windows.Forms;

    using CalroVex.Utils;
    using CalroVex.RibbonSupport;

    using Divelements.SandRibbon;

    using Button = Divelements.SandRibbon.Button;
    using Menu = Divelements.SandRibbon.Menu;
    using MenuItem = Divelements.SandRibbon.MenuItem;

    public class DscRibbonForm : Form
    {
        #region Constructor
        public DscRibbonForm()
        {
            InitializeComponent();

            // set the tooltips
            ToolTipLocalization toolTip = new ToolTipLocalization();
            // Runs after InitializeComponent, because the widgets must exist before their tooltips
            // are set from the prefixed tooltip file.
            toolTip.SetToolTips(this, toolTip.ConstructToolTipFullPathFileName(CalroVex.ThermalResources.Properties.Resources.ToolTipsFilenamePrefix));

            // set the tooltip for the "SandRibbon File" button.
            ribbon1.ApplicationToolTip = new SuperToolTip(
                CalroVex.ThermalResources.Properties.Resources.RibbonFileToolTipFeature,
                CalroVex.ThermalResources.Properties.Resources.RibbonFileToolTipDescription,
                null,
                true);

            // button4 gets no subscription. It opens popup1, and the three menu items inside that
            // popup are subscribed instead.
            EventHandler eventHandler = new EventHandler(ItemActivate);
            menuItem1.Activate += eventHandler;
            menuItem2.Activate += eventHandler;
            menuItem3.Activate += eventHandler;
            button1.Activate += eventHandler;
            button2.Activate += eventHandler;
            button3.Activate += eventHandler;
            trayConfigButton.Activate += eventHandler;
            autoCalTestButton.Activate += eventHandler;            
        }
        #endregion

        #region members
        private System.ComponentModel.IContainer components;
        private RibbonChunk ribbonChunkTestAutoCal;
        private RibbonTab ribbonTabInstrument;
        private RibbonChunk ribbonChunkOptions;
        private RibbonChunk ribbonChunkTrayConfig;
        private RibbonChunk ribbonChunkExperiment;
        private RibbonChunk instrumentControlsChunk;
        private Ribbon ribbon1;
        /// <summary>
        /// Exposed as object. MercuryInstrumentDSCUI.GetUIRequest takes the ribbon from here and
        /// queues it.
        /// </summary>
        public  object Ribbon { get { return ribbon1; } }
        private RibbonTab ribbonTabHome;
        private QuickAccessToolBar quickAccessToolBar1;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Button trayConfigButton;
        private Button autoCalTestButton;
        private ApplicationMenu applicationMenu1;
        private MainMenuItem mainMenuItem1;
        private Popup popup1;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        #endregion

        #region methods
        /// <summary>
        /// Static, because it needs only the sender's Tag and the global app.
        /// </summary>
        private static void ItemActivate(object sender, EventArgs e)
        {
            WidgetBase widget = sender as WidgetBase;
            if ((widget != null) && (widget.Tag != null))
            {
                // handle the message.
                if ((MainApp.App is ICmdConsumer))
                {
                    MenuItemWrapper wrapper = new MenuItemSandRibbonWrapper(widget);
                    (MainApp.App as ICmdConsumer).HandleCmd(wrapper);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed - otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so the null check is what keeps
            // Dispose from failing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Menu menu1 = new Menu();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DscRibbonForm));
            this.menuItem1 = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.menuItem3 = new MenuItem();          
            this.ribbon1 = new Ribbon();
            this.applicationMenu1 = new ApplicationMenu();
            this.mainMenuItem1 = new MainMenuItem();
            this.ribbonTabHome = new RibbonTab();
            this.ribbonChunkExperiment = new RibbonChunk();
            this.button4 = new Button();
            this.popup1 = new Popup();
            this.ribbonTabInstrument = new RibbonTab();
            this.instrumentControlsChunk = new RibbonChunk();
            this.button2 = new Button();
            this.button3 = new Button();
            this.ribbonChunkOptions = new RibbonChunk();
            this.button1 = new Button();
            this.ribbonChunkTrayConfig = new RibbonChunk();
            this.trayConfigButton = new Button();
            this.ribbonChunkTestAutoCal = new RibbonChunk();
            this.autoCalTestButton = new Button();
            this.quickAccessToolBar1 = new QuickAccessToolBar();
            this.ribbon1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuItem1
            // 
            menu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3});            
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
            this.button4});
            this.ribbonChunkExperiment.Tag = "HomeTabExperimentChunk";
            resources.ApplyResources(this.ribbonChunkExperiment, "ribbonChunkExperiment");
            this.ribbonChunkExperiment.Visible = false;
            // 
            // button4
            // 
            this.button4.DropDownStyle = Divelements.SandRibbon.DropDownStyle.Menu;
            this.button4.Image = ((System.Drawing.Image)(resources.GetObject("button4.Image")));
            this.button4.PopupWidget = this.popup1;
            this.button4.Tag = "ControlStop";
            resources.ApplyResources(this.button4, "button4");
            this.button4.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ElementBelow;
            // 
            // popup1
            // 
            this.popup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu1});
            // 
            // ribbonTabInstrument
            // 
            this.ribbonTabInstrument.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.instrumentControlsChunk,
            this.ribbonChunkOptions,
            this.ribbonChunkTrayConfig,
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
            // 
            // button2
            // 
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.Tag = "LidAction";
            resources.ApplyResources(this.button2, "button2");
            this.button2.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ElementBelow;
            // 
            // button3
            // 
            this.button3.Image = ((System.Drawing.Image)(resources.GetObject("button3.Image")));
            this.button3.Tag = "InstrumentShutdown";
            resources.ApplyResources(this.button3, "button3");
            this.button3.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ElementBelow;
            // 
            // ribbonChunkOptions
            // 
            this.ribbonChunkOptions.FurtherOptions = false;
            this.ribbonChunkOptions.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button1});
            resources.ApplyResources(this.ribbonChunkOptions, "ribbonChunkOptions");
            // 
            // button1
            // 
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Tag = "ToolsOptions|OptionsInformation";
            this.button1.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ElementBelow;
            resources.ApplyResources(this.button1, "button1");
            // 
            // ribbonChunkTrayConfig
            // 
            this.ribbonChunkTrayConfig.FurtherOptions = false;
            this.ribbonChunkTrayConfig.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.trayConfigButton});
            this.ribbonChunkTrayConfig.Tag = "TrayConfigChunk";
            resources.ApplyResources(this.ribbonChunkTrayConfig, "ribbonChunkTrayConfig");
            // 
            // trayConfigButton
            // 
            this.trayConfigButton.Image = ((System.Drawing.Image)(resources.GetObject("trayConfigButton.Image")));
            this.trayConfigButton.Tag = "TrayConfigButton";
            resources.ApplyResources(this.trayConfigButton, "trayConfigButton");
            // 
            // ribbonChunkTestAutoCal
            // 
            this.ribbonChunkTestAutoCal.FurtherOptions = false;
            this.ribbonChunkTestAutoCal.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.autoCalTestButton});
            this.ribbonChunkTestAutoCal.Tag = "AutoCalTestButton";
            resources.ApplyResources(this.ribbonChunkTestAutoCal, "ribbonChunkTestAutoCal");
            // 
            // autoCalTestButton
            // 
            this.autoCalTestButton.Image = ((System.Drawing.Image)(resources.GetObject("autoCalTestButton.Image")));
            this.autoCalTestButton.Padding = new Divelements.SandRibbon.WidgetEdges(30, 2, 4, 2);
            this.autoCalTestButton.Tag = "AutoCalTestButton";
            this.autoCalTestButton.TextSpace = 32;
            // 
            // DscRibbonForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ribbon1);
            this.Name = "DscRibbonForm";
            this.Tag = "HomeTab";
            this.ribbon1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
