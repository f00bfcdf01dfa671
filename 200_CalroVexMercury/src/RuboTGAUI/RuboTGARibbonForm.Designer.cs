using System.Collections.Generic;
using System.Drawing;
using CalroVex.RibbonSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using Divelements.SandRibbon;

namespace CalroVex.Mercury.RuboTGAUI
{
    partial class RuboTGARibbonForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        private RibbonChunk tareChunk;
        private Button tareButton;
        private RibbonChunk PreweighChunk;
        private Button preweighButton;
        private RibbonChunk ribbonChunkTestAutoCal;
        private Button autoCalTestButton;
        private RibbonChunk instrumentControlsChunk;
        private Button button3;
        private Button button2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuboTGARibbonForm));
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
            this.tareChunk = new Divelements.SandRibbon.RibbonChunk();
            this.tareButton = new Divelements.SandRibbon.Button();
            this.PreweighChunk = new Divelements.SandRibbon.RibbonChunk();
            this.preweighButton = new Divelements.SandRibbon.Button();
            this.ribbonChunkTestAutoCal = new Divelements.SandRibbon.RibbonChunk();
            this.autoCalTestButton = new Divelements.SandRibbon.Button();
            this.quickAccessToolBar1 = new Divelements.SandRibbon.QuickAccessToolBar();
            Menu menu1 = new Divelements.SandRibbon.Menu();
            this.ribbon1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu1
            // 
            menu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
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
            this.buttonGroup1});
            this.ribbonChunkExperiment.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button4});
            this.ribbonChunkExperiment.Tag = "HomeTabExperimentChunk";
            resources.ApplyResources(this.ribbonChunkExperiment, "ribbonChunkExperiment");
            this.ribbonChunkExperiment.Visible = false;
            // 
            // buttonGroup1
            // 
            this.buttonGroup1.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // button4
            // 
            this.button4.DropDownStyle = Divelements.SandRibbon.DropDownStyle.PopupOnly;
            this.button4.Image = ((System.Drawing.Image)(resources.GetObject("button4.Image")));
            this.button4.PopupWidget = this.popup1;
            this.button4.Tag = "ControlStop";
            resources.ApplyResources(this.button4, "button4");
            this.button4.TextContentRelation = Divelements.SandRibbon.TextContentRelation.CenterAlignLargeIcon;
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
            this.tareChunk,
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
            // 
            // button2
            // 
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.Tag = "FurnaceAction";
            resources.ApplyResources(this.button2, "button2");
            this.button2.TextContentRelation = Divelements.SandRibbon.TextContentRelation.CenterAlignLargeIcon;
            // 
            // button3
            // 
            this.button3.Image = ((System.Drawing.Image)(resources.GetObject("button3.Image")));
            this.button3.Tag = "InstrumentShutdown";
            resources.ApplyResources(this.button3, "button3");
            this.button3.TextContentRelation = Divelements.SandRibbon.TextContentRelation.CenterAlignLargeIcon;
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
            this.button1.TextContentRelation = Divelements.SandRibbon.TextContentRelation.CenterAlignLargeIcon;
            resources.ApplyResources(this.button1, "button1");
            // 
            // tareChunk
            // 
            this.tareChunk.FurtherOptions = false;
            this.tareChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.tareButton});
            this.tareChunk.Tag = "TareChunk";
            resources.ApplyResources(this.tareChunk, "tareChunk");
            // 
            // tareButton
            // 
            this.tareButton.Image = ((System.Drawing.Image)(resources.GetObject("tareButton.Image")));
            this.tareButton.Tag = "TareButton";
            resources.ApplyResources(this.tareButton, "tareButton");
            // 
            // PreweighChunk
            // 
            this.PreweighChunk.FurtherOptions = false;
            this.PreweighChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.preweighButton});
            this.PreweighChunk.Tag = "PreWeighChunk";
            resources.ApplyResources(this.PreweighChunk, "PreweighChunk");
            // 
            // preweighButton
            // 
            this.preweighButton.Image = ((System.Drawing.Image)(resources.GetObject("preweighButton.Image")));
            this.preweighButton.Tag = "PreweighButton";
            resources.ApplyResources(this.preweighButton, "preweighButton");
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
            // RuboTGARibbonForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ribbon1);
            this.Name = "RuboTGARibbonForm";
            this.Tag = "HomeTab";
            this.ribbon1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
