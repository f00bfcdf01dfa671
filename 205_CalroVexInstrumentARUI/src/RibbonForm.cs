/*
 * Builds a ribbon-style window and turns clicks on its tabs, chunks, buttons, menu items and one
 * check box into application commands. Each of these widgets carries a string Tag. The constructor
 * first lays out the widgets, then applies localized tooltips, then replaces the application
 * tooltip with resource text. Activation events, and the check box's change event, all go through
 * ItemActivate. ItemActivate wraps the widget and hands it to the application's command consumer.
 * Two drop-down buttons have no handler of their own and only open menus whose items raise
 * commands.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.RibbonSupport;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI
{
	public class RibbonForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Root control holding the Home, Instrument and Engineering tabs; the Ribbon property
		/// exposes it to other code.
		/// </summary>
		private Divelements.SandRibbon.Ribbon ribbon1;
		private Divelements.SandRibbon.RibbonTab ribbonTabHome;
		private Divelements.SandRibbon.RibbonChunk ribbonChunkExperiment;
		private Divelements.SandRibbon.QuickAccessToolBar quickAccessToolBar1;
		private Divelements.SandRibbon.StatusBar statusBar1;
		private Divelements.SandRibbon.RibbonTab ribbonTabInstrument;
		private Divelements.SandRibbon.RibbonTab ribbonTabEngineering;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk3;
		private Divelements.SandRibbon.RibbonChunk ribbonChunkCalibrate;
		private Divelements.SandRibbon.Button button1;
		private Divelements.SandRibbon.Popup popup1;
		private Divelements.SandRibbon.MenuItem menuItem2;
		private Divelements.SandRibbon.MenuItem menuItem3;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk4;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk5;
		private Divelements.SandRibbon.Button button8;
		private Divelements.SandRibbon.Button button52;
		private Divelements.SandRibbon.MenuItem menuItem15;
		private Divelements.SandRibbon.MenuItem menuItem16;
		private Divelements.SandRibbon.MenuItem menuItem17;
		private Divelements.SandRibbon.Button button17;
		private Divelements.SandRibbon.Button button13;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk8;
		private Divelements.SandRibbon.Button button14;
		private Divelements.SandRibbon.Button button4;
		private Divelements.SandRibbon.Popup popup2;
		private Divelements.SandRibbon.MenuItem menuItem4;
		private Divelements.SandRibbon.Button button7;
		private Divelements.SandRibbon.Button button12;
		private Divelements.SandRibbon.Button button2;
		private Divelements.SandRibbon.Button button3;
		private Divelements.SandRibbon.Popup popup3;
		private Divelements.SandRibbon.MenuItem menuItem1;
		private Divelements.SandRibbon.MenuItem menuItem5;
		private Divelements.SandRibbon.MenuItem menuItem6;
		private Divelements.SandRibbon.MenuItem menuItem13;
		private Divelements.SandRibbon.MenuItem menuItem11;
		private Divelements.SandRibbon.MenuItem menuItem12;
		private Divelements.SandRibbon.MenuItem menuItem10;
		private Divelements.SandRibbon.MenuItem menuItem9;
		private Divelements.SandRibbon.MenuItem menuItem8;
		private Divelements.SandRibbon.MenuItem menuItem7;
		private Divelements.SandRibbon.Button button5;
		private Divelements.SandRibbon.MenuItem menuItem14;
		private Divelements.SandRibbon.Button button6;
		private Divelements.SandRibbon.MenuItem menuItem18;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk1;
		private Divelements.SandRibbon.Button button9;
		private Divelements.SandRibbon.Button button10;
		private Divelements.SandRibbon.Button button11;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk2;
		private Divelements.SandRibbon.Button button15;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk6;
		private Divelements.SandRibbon.CheckBox checkBox1;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk7;
		/// <summary>
		/// One chunk holds checked, unchecked and grey variants of two mode buttons, each with its
		/// own image and Tag, so all six raise separate commands.
		/// </summary>
		private Divelements.SandRibbon.Button rheoGuideUncheckedButton;
		private Divelements.SandRibbon.Button triosModeUncheckedButton;
		private Divelements.SandRibbon.Button rheoGuideCheckedButton;
		private Divelements.SandRibbon.Button RheoGuideGreyButton;
		private Divelements.SandRibbon.Button triosModeCheckedButton;
		private Divelements.SandRibbon.Button triosModeGrayButton;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk9;
		private Divelements.SandRibbon.Button button16;
		private Divelements.SandRibbon.Button button18;
		private Divelements.SandRibbon.Button button19;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public RibbonForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This runs after InitializeComponent because the tooltips are attached to widgets
			// that must already exist.
			CalroVex.RibbonSupport.ToolTipLocalization localization = new CalroVex.RibbonSupport.ToolTipLocalization();

			localization.SetToolTips(this, 
				localization.ConstructToolTipFullPathFileName("InstrumentARUIToolTips"));

			// Overwrites the fixed English tooltip set during layout with resource strings, so
			// this line must stay after InitializeComponent.
			ribbon1.ApplicationToolTip=new Divelements.SandRibbon.SuperToolTip(Resources.RibbonFileToolTipFeature,Resources.RibbonFileToolTipDescription,null,true);
		}

		/// <summary>
		/// Returns the ribbon instance built in InitializeComponent, through which outside code
		/// reaches every tab and widget.
		/// </summary>
		public Divelements.SandRibbon.Ribbon Ribbon
		{
			get { return ribbon1; }
		}

		/// <summary>
		/// Shared handler for every wired widget, including checkBox1's CheckedChanged, so toggling
		/// the check box either way raises the same command as a click.
		/// </summary>
		void ItemActivate(object sender, EventArgs e)
		{
			Divelements.SandRibbon.WidgetBase theItem = sender as Divelements.SandRibbon.WidgetBase;
			// A sender that is not a ribbon widget, or a widget with no Tag, is ignored without
			// error.
			if ((theItem != null) && (theItem.Tag != null))
			{
				// The widget is wrapped rather than passed directly, so the command consumer sees
				// a menu-item style object whatever the widget type.
				ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemSandRibbonWrapper(theItem));
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here; the base Form disposes its child
			// controls, including the ribbon and status bar.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    Divelements.SandRibbon.StatusBarStrip statusBarStrip1;
		    Divelements.SandRibbon.Menu menu2;
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonForm));
		    this.menuItem2 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem3 = new Divelements.SandRibbon.MenuItem();
		    this.button3 = new Divelements.SandRibbon.Button();
		    this.button7 = new Divelements.SandRibbon.Button();
		    this.button52 = new Divelements.SandRibbon.Button();
		    this.menuItem4 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem15 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem16 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem17 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem18 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem5 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem6 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem13 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem11 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem12 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem10 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem9 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem8 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem7 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem1 = new Divelements.SandRibbon.MenuItem();
		    this.menuItem14 = new Divelements.SandRibbon.MenuItem();
		    this.ribbon1 = new Divelements.SandRibbon.Ribbon();
		    this.ribbonTabHome = new Divelements.SandRibbon.RibbonTab();
		    this.ribbonChunkExperiment = new Divelements.SandRibbon.RibbonChunk();
		    this.ribbonChunk5 = new Divelements.SandRibbon.RibbonChunk();
		    this.button8 = new Divelements.SandRibbon.Button();
		    this.popup3 = new Divelements.SandRibbon.Popup();
		    this.button6 = new Divelements.SandRibbon.Button();
		    this.button5 = new Divelements.SandRibbon.Button();
		    this.ribbonChunk1 = new Divelements.SandRibbon.RibbonChunk();
		    this.button9 = new Divelements.SandRibbon.Button();
		    this.button10 = new Divelements.SandRibbon.Button();
		    this.button11 = new Divelements.SandRibbon.Button();
		    this.ribbonChunk7 = new Divelements.SandRibbon.RibbonChunk();
		    this.button16 = new Divelements.SandRibbon.Button();
		    this.button19 = new Divelements.SandRibbon.Button();
		    this.button18 = new Divelements.SandRibbon.Button();
		    this.ribbonTabInstrument = new Divelements.SandRibbon.RibbonTab();
		    this.ribbonChunkCalibrate = new Divelements.SandRibbon.RibbonChunk();
		    this.button4 = new Divelements.SandRibbon.Button();
		    this.popup2 = new Divelements.SandRibbon.Popup();
		    this.button17 = new Divelements.SandRibbon.Button();
		    this.button1 = new Divelements.SandRibbon.Button();
		    this.popup1 = new Divelements.SandRibbon.Popup();
		    this.ribbonChunk4 = new Divelements.SandRibbon.RibbonChunk();
		    this.button13 = new Divelements.SandRibbon.Button();
		    this.button2 = new Divelements.SandRibbon.Button();
		    this.ribbonChunk8 = new Divelements.SandRibbon.RibbonChunk();
		    this.button14 = new Divelements.SandRibbon.Button();
		    this.ribbonChunk9 = new Divelements.SandRibbon.RibbonChunk();
		    this.rheoGuideUncheckedButton = new Divelements.SandRibbon.Button();
		    this.rheoGuideCheckedButton = new Divelements.SandRibbon.Button();
		    this.RheoGuideGreyButton = new Divelements.SandRibbon.Button();
		    this.triosModeUncheckedButton = new Divelements.SandRibbon.Button();
		    this.triosModeCheckedButton = new Divelements.SandRibbon.Button();
		    this.triosModeGrayButton = new Divelements.SandRibbon.Button();
		    this.ribbonTabEngineering = new Divelements.SandRibbon.RibbonTab();
		    this.ribbonChunk3 = new Divelements.SandRibbon.RibbonChunk();
		    this.button12 = new Divelements.SandRibbon.Button();
		    this.ribbonChunk2 = new Divelements.SandRibbon.RibbonChunk();
		    this.button15 = new Divelements.SandRibbon.Button();
		    this.ribbonChunk6 = new Divelements.SandRibbon.RibbonChunk();
		    this.checkBox1 = new Divelements.SandRibbon.CheckBox();
		    this.quickAccessToolBar1 = new Divelements.SandRibbon.QuickAccessToolBar();
		    this.statusBar1 = new Divelements.SandRibbon.StatusBar();
		    statusBarStrip1 = new Divelements.SandRibbon.StatusBarStrip();
		    menu2 = new Divelements.SandRibbon.Menu();
		    Divelements.SandRibbon.StripLayout stripLayout2 = new Divelements.SandRibbon.StripLayout();
		    Divelements.SandRibbon.StripLayout stripLayout4 = new Divelements.SandRibbon.StripLayout();
		    Divelements.SandRibbon.StripLayout stripLayout3 = new Divelements.SandRibbon.StripLayout();
		    Divelements.SandRibbon.Menu menu3 = new Divelements.SandRibbon.Menu();
		    Divelements.SandRibbon.Menu menu1 = new Divelements.SandRibbon.Menu();
		    this.ribbon1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // menu2
		    // 
		    menu2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem2,
            this.menuItem3});
		    // 
		    // menuItem2
		    // 
		    this.menuItem2.Tag = "AROscillatoryMapping";
		    resources.ApplyResources(this.menuItem2, "menuItem2");
		    this.menuItem2.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem3
		    // 
		    this.menuItem3.Tag = "ARGoToReferencePosition";
		    resources.ApplyResources(this.menuItem3, "menuItem3");
		    this.menuItem3.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // stripLayout2
		    // 
		    stripLayout2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            stripLayout4});
		    // 
		    // stripLayout4
		    // 
		    stripLayout4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button3,
            this.button7});
		    stripLayout4.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
		    // 
		    // button3
		    // 
		    this.button3.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gear_preferences;
		    this.button3.Tag = "GeometryShowCalibrations";
		    resources.ApplyResources(this.button3, "button3");
		    this.button3.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // button7
		    // 
		    this.button7.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.SmartSwapOff;
		    this.button7.Tag = "SmartSwapEnabled";
		    resources.ApplyResources(this.button7, "button7");
		    this.button7.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // stripLayout3
		    // 
		    stripLayout3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button52});
		    stripLayout3.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
		    // 
		    // button52
		    // 
		    this.button52.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.media_end;
		    this.button52.QuickAccessKey = "G";
		    this.button52.Tag = "GotoNext";
		    resources.ApplyResources(this.button52, "button52");
		    this.button52.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button52.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menu3
		    // 
		    menu3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem4,
            this.menuItem15,
            this.menuItem16,
            this.menuItem17});
		    // 
		    // menuItem4
		    // 
		    this.menuItem4.Tag = "ShowInstrumentCalibrations";
		    resources.ApplyResources(this.menuItem4, "menuItem4");
		    this.menuItem4.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem15
		    // 
		    this.menuItem15.Tag = "GeometryShowCalibrations";
		    resources.ApplyResources(this.menuItem15, "menuItem15");
		    this.menuItem15.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem16
		    // 
		    this.menuItem16.Tag = "ShowTemperatureSystemCalibrations";
		    resources.ApplyResources(this.menuItem16, "menuItem16");
		    this.menuItem16.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem17
		    // 
		    this.menuItem17.Tag = "ShowAccessoriesCalibrations";
		    resources.ApplyResources(this.menuItem17, "menuItem17");
		    this.menuItem17.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menu1
		    // 
		    menu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem18,
            this.menuItem5,
            this.menuItem6,
            this.menuItem13,
            this.menuItem11,
            this.menuItem12,
            this.menuItem10,
            this.menuItem9,
            this.menuItem8,
            this.menuItem7,
            this.menuItem1,
            this.menuItem14});
		    // 
		    // menuItem18
		    // 
		    this.menuItem18.Tag = "GeometryNew";
		    resources.ApplyResources(this.menuItem18, "menuItem18");
		    this.menuItem18.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem5
		    // 
		    this.menuItem5.Tag = "GeometryActivate0";
		    resources.ApplyResources(this.menuItem5, "menuItem5");
		    this.menuItem5.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem6
		    // 
		    this.menuItem6.Tag = "GeometryActivate1";
		    resources.ApplyResources(this.menuItem6, "menuItem6");
		    this.menuItem6.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem13
		    // 
		    this.menuItem13.Tag = "GeometryActivate2";
		    resources.ApplyResources(this.menuItem13, "menuItem13");
		    this.menuItem13.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem11
		    // 
		    this.menuItem11.Tag = "GeometryActivate3";
		    resources.ApplyResources(this.menuItem11, "menuItem11");
		    this.menuItem11.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem12
		    // 
		    this.menuItem12.Tag = "GeometryActivate4";
		    resources.ApplyResources(this.menuItem12, "menuItem12");
		    this.menuItem12.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem10
		    // 
		    this.menuItem10.Tag = "GeometryActivate5";
		    resources.ApplyResources(this.menuItem10, "menuItem10");
		    this.menuItem10.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem9
		    // 
		    this.menuItem9.Tag = "GeometryActivate6";
		    resources.ApplyResources(this.menuItem9, "menuItem9");
		    this.menuItem9.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem8
		    // 
		    this.menuItem8.Tag = "GeometryActivate7";
		    resources.ApplyResources(this.menuItem8, "menuItem8");
		    this.menuItem8.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem7
		    // 
		    this.menuItem7.Tag = "GeometryActivate8";
		    resources.ApplyResources(this.menuItem7, "menuItem7");
		    this.menuItem7.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem1
		    // 
		    this.menuItem1.Tag = "GeometryActivate9";
		    resources.ApplyResources(this.menuItem1, "menuItem1");
		    this.menuItem1.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // menuItem14
		    // 
		    this.menuItem14.Tag = "ActivateGeometryFromList";
		    resources.ApplyResources(this.menuItem14, "menuItem14");
		    this.menuItem14.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbon1
		    // 
		    this.ribbon1.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("File", "Click here to see everything you can do with your document.", null, true);
		    this.ribbon1.ChunkAreaSize = 90;
		    this.ribbon1.Controls.Add(this.ribbonTabHome);
		    this.ribbon1.Controls.Add(this.ribbonTabInstrument);
		    this.ribbon1.Controls.Add(this.ribbonTabEngineering);
		    resources.ApplyResources(this.ribbon1, "ribbon1");
		    this.ribbon1.Name = "ribbon1";
		    this.ribbon1.ToolBar = this.quickAccessToolBar1;
		    // 
		    // ribbonTabHome
		    // 
		    this.ribbonTabHome.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunkExperiment,
            this.ribbonChunk5,
            this.ribbonChunk1,
            this.ribbonChunk9});
		    resources.ApplyResources(this.ribbonTabHome, "ribbonTabHome");
		    this.ribbonTabHome.Name = "ribbonTabHome";
		    this.ribbonTabHome.Tag = "HomeTab";
		    // 
		    // ribbonChunkExperiment
		    // 
		    this.ribbonChunkExperiment.FurtherOptions = false;
		    this.ribbonChunkExperiment.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            stripLayout3});
		    this.ribbonChunkExperiment.Tag = "HomeTabExperimentChunk";
		    resources.ApplyResources(this.ribbonChunkExperiment, "ribbonChunkExperiment");
		    this.ribbonChunkExperiment.Visible = false;
		    // 
		    // ribbonChunk5
		    // 
		    this.ribbonChunk5.FurtherOptions = false;
		    this.ribbonChunk5.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button8,
            this.button6,
            this.button5,
            stripLayout2});
		    this.ribbonChunk5.Tag = "GeometryChunk";
		    resources.ApplyResources(this.ribbonChunk5, "ribbonChunk5");
		    this.ribbonChunk5.Visible = false;
		    // 
		    // button8
		    // 
		    this.button8.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.ParallelPlate2;
		    this.button8.PopupWidget = this.popup3;
		    this.button8.Tag = "RibbonGeometryView";
		    resources.ApplyResources(this.button8, "button8");
		    this.button8.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button8.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // popup3
		    // 
		    this.popup3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu1});
		    // 
		    // button6
		    // 
		    this.button6.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.ParallelPlate2;
		    this.button6.Tag = "RibbonGeometryViewNoList";
		    resources.ApplyResources(this.button6, "button6");
		    this.button6.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button6.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // button5
		    // 
		    this.button5.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.NewGeometryLarge;
		    this.button5.Tag = "RibbonGeometryNew";
		    resources.ApplyResources(this.button5, "button5");
		    this.button5.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button5.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbonChunk1
		    // 
		    this.ribbonChunk1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button9,
            this.button10,
            this.button11});
		    this.ribbonChunk1.Tag = "HomeTabProcedureChunk";
		    resources.ApplyResources(this.ribbonChunk1, "ribbonChunk1");
		    // 
		    // button9
		    // 
		    this.button9.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.ExpressDocument;
		    this.button9.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
		    this.button9.Tag = "FileSetupExpress";
		    resources.ApplyResources(this.button9, "button9");
		    this.button9.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button9.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // button10
		    // 
		    this.button10.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.document_plain;
		    this.button10.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
		    this.button10.Tag = "FileSetupUnlimitied";
		    resources.ApplyResources(this.button10, "button10");
		    this.button10.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button10.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // button11
		    // 
		    this.button11.Image = ((System.Drawing.Image)(resources.GetObject("button11.Image")));
		    this.button11.Tag = "ToggleXamlTaf";
		    resources.ApplyResources(this.button11, "button11");
		    this.button11.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button11.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbonChunk9
		    // 
		    this.ribbonChunk9.FurtherOptions = false;
		    this.ribbonChunk9.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button16,
            this.button19,
            this.button18});
		    this.ribbonChunk9.Tag = "OWChChunk";
		    resources.ApplyResources(this.ribbonChunk9, "ribbonChunk9");
		    // 
		    // button16
		    // 
		    this.button16.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Osc_mapping;
		    this.button16.Tag = "OWChDesignAndLoad";
		    resources.ApplyResources(this.button16, "button16");
		    this.button16.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button16.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // button19
		    // 
		    this.button19.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.form_green_large;
		    this.button19.Tag = "OWChConfigureAnalysis";
		    resources.ApplyResources(this.button19, "button19");
		    this.button19.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button19.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // button18
		    // 
		    this.button18.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.nav_right_green32;
		    this.button18.Tag = "OWChPlay";
		    resources.ApplyResources(this.button18, "button18");
		    this.button18.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button18.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbonTabInstrument
		    // 
		    this.ribbonTabInstrument.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunkCalibrate,
            this.ribbonChunk4,
            this.ribbonChunk8,
            this.ribbonChunk7});
		    resources.ApplyResources(this.ribbonTabInstrument, "ribbonTabInstrument");
		    this.ribbonTabInstrument.Name = "ribbonTabInstrument";
		    this.ribbonTabInstrument.Tag = "InstrumentTab";
		    // 
		    // ribbonChunkCalibrate
		    // 
		    this.ribbonChunkCalibrate.FurtherOptions = false;
		    this.ribbonChunkCalibrate.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button4,
            this.button17,
            this.button1});
		    this.ribbonChunkCalibrate.Tag = "InstrumentCalibrateChunk";
		    resources.ApplyResources(this.ribbonChunkCalibrate, "ribbonChunkCalibrate");
		    // 
		    // button4
		    // 
		    this.button4.DropDownStyle = Divelements.SandRibbon.DropDownStyle.List;
		    this.button4.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gear_view;
		    this.button4.PopupWidget = this.popup2;
		    this.button4.QuickAccessKey = "C";
		    this.button4.Tag = "Undefined";
		    resources.ApplyResources(this.button4, "button4");
		    this.button4.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    // 
		    // popup2
		    // 
		    this.popup2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu3});
		    // 
		    // button17
		    // 
		    this.button17.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Rot_Map;
		    this.button17.Tag = "ARRotationalMapping";
		    resources.ApplyResources(this.button17, "button17");
		    this.button17.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button17.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // button1
		    // 
		    this.button1.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Osc_mapping;
		    this.button1.PopupWidget = this.popup1;
		    this.button1.Tag = "AROscillatoryMapping";
		    resources.ApplyResources(this.button1, "button1");
		    this.button1.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    // 
		    // popup1
		    // 
		    this.popup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu2});
		    this.popup1.Tag = "AROscillatoryMappingButton";
		    // 
		    // ribbonChunk4
		    // 
		    this.ribbonChunk4.FurtherOptions = false;
		    this.ribbonChunk4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button13,
            this.button2});
		    resources.ApplyResources(this.ribbonChunk4, "ribbonChunk4");
		    // 
		    // button13
		    // 
		    this.button13.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.form_green_large;
		    this.button13.Tag = "ToolsOptions|ArInfoOptions";
		    resources.ApplyResources(this.button13, "button13");
		    this.button13.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button13.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // button2
		    // 
		    this.button2.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.solidsample_rect_submersed;
		    this.button2.Tag = "ARSampleLoad";
		    resources.ApplyResources(this.button2, "button2");
		    this.button2.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button2.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbonChunk8
		    // 
		    this.ribbonChunk8.FurtherOptions = false;
		    this.ribbonChunk8.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button14});
		    resources.ApplyResources(this.ribbonChunk8, "ribbonChunk8");
		    // 
		    // button14
		    // 
		    this.button14.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.toolbox;
		    this.button14.Tag = "ShowService";
		    resources.ApplyResources(this.button14, "button14");
		    this.button14.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button14.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbonChunk7
		    // 
		    this.ribbonChunk7.FurtherOptions = false;
		    this.ribbonChunk7.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rheoGuideUncheckedButton,
            this.rheoGuideCheckedButton,
            this.RheoGuideGreyButton,
            this.triosModeUncheckedButton,
            this.triosModeCheckedButton,
            this.triosModeGrayButton});
		    this.ribbonChunk7.Tag = "RheoGuideRibbonChunk";
		    resources.ApplyResources(this.ribbonChunk7, "ribbonChunk7");
		    this.ribbonChunk7.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // rheoGuideUncheckedButton
		    // 
		    this.rheoGuideUncheckedButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.RheoGuideModeUnchecked;
		    this.rheoGuideUncheckedButton.Tag = "RheoGuideMode";
		    resources.ApplyResources(this.rheoGuideUncheckedButton, "rheoGuideUncheckedButton");
		    this.rheoGuideUncheckedButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.rheoGuideUncheckedButton.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // rheoGuideCheckedButton
		    // 
		    this.rheoGuideCheckedButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.RheoGuideModeChecked;
		    this.rheoGuideCheckedButton.Tag = "RheoGuideModeChecked";
		    resources.ApplyResources(this.rheoGuideCheckedButton, "rheoGuideCheckedButton");
		    this.rheoGuideCheckedButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.rheoGuideCheckedButton.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // RheoGuideGreyButton
		    // 
		    this.RheoGuideGreyButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.RheoGuideModeGray;
		    this.RheoGuideGreyButton.Tag = "RheoGuideModeGray";
		    resources.ApplyResources(this.RheoGuideGreyButton, "RheoGuideGreyButton");
		    this.RheoGuideGreyButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.RheoGuideGreyButton.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // triosModeUncheckedButton
		    // 
		    this.triosModeUncheckedButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.TriosModeUnchecked;
		    this.triosModeUncheckedButton.Tag = "TriosMode";
		    resources.ApplyResources(this.triosModeUncheckedButton, "triosModeUncheckedButton");
		    this.triosModeUncheckedButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.triosModeUncheckedButton.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // triosModeCheckedButton
		    // 
		    this.triosModeCheckedButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.TriosModeChecked;
		    this.triosModeCheckedButton.Tag = "TriosModeChecked";
		    resources.ApplyResources(this.triosModeCheckedButton, "triosModeCheckedButton");
		    this.triosModeCheckedButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.triosModeCheckedButton.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // triosModeGrayButton
		    // 
		    this.triosModeGrayButton.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.TriosModeGray;
		    this.triosModeGrayButton.Tag = "TriosModeGray";
		    resources.ApplyResources(this.triosModeGrayButton, "triosModeGrayButton");
		    this.triosModeGrayButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.triosModeGrayButton.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbonTabEngineering
		    // 
		    this.ribbonTabEngineering.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk3,
            this.ribbonChunk2,
            this.ribbonChunk6});
		    resources.ApplyResources(this.ribbonTabEngineering, "ribbonTabEngineering");
		    this.ribbonTabEngineering.Name = "ribbonTabEngineering";
		    this.ribbonTabEngineering.Tag = "ribbonTabEngineering";
		    // 
		    // ribbonChunk3
		    // 
		    this.ribbonChunk3.FurtherOptions = false;
		    this.ribbonChunk3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button12});
		    this.ribbonChunk3.Tag = "EngineeringARChunk";
		    resources.ApplyResources(this.ribbonChunk3, "ribbonChunk3");
		    // 
		    // button12
		    // 
		    this.button12.Image = ((System.Drawing.Image)(resources.GetObject("button12.Image")));
		    this.button12.Tag = "ARViewComms";
		    resources.ApplyResources(this.button12, "button12");
		    this.button12.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button12.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbonChunk2
		    // 
		    this.ribbonChunk2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button15});
		    resources.ApplyResources(this.ribbonChunk2, "ribbonChunk2");
		    // 
		    // button15
		    // 
		    this.button15.Image = ((System.Drawing.Image)(resources.GetObject("button15.Image")));
		    this.button15.Tag = "ARDeleteInstKeys";
		    resources.ApplyResources(this.button15, "button15");
		    this.button15.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
		    this.button15.Activate += new System.EventHandler(this.ItemActivate);
		    // 
		    // ribbonChunk6
		    // 
		    this.ribbonChunk6.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.checkBox1});
		    resources.ApplyResources(this.ribbonChunk6, "ribbonChunk6");
		    // 
		    // checkBox1
		    // 
		    this.checkBox1.Tag = "ARIncludeAllSteps";
		    resources.ApplyResources(this.checkBox1, "checkBox1");
		    this.checkBox1.CheckedChanged += new System.EventHandler(this.ItemActivate);
		    // 
		    // statusBar1
		    // 
		    this.statusBar1.ExtendedStrip = null;
		    resources.ApplyResources(this.statusBar1, "statusBar1");
		    this.statusBar1.MainStrip = statusBarStrip1;
		    this.statusBar1.Name = "statusBar1";
		    // 
		    // RibbonForm
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.statusBar1);
		    this.Controls.Add(this.ribbon1);
		    this.Name = "RibbonForm";
		    this.ribbon1.ResumeLayout(false);
		    this.ResumeLayout(false);

		}
		#endregion
	}
}
