namespace CalroVex.CommonComponents.TartUI
{
	partial class RibbonFormDDMA
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			Divelements.SandRibbon.StatusBarStrip statusBarStrip1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonFormDDMA));
			Divelements.SandRibbon.StripLayout stripLayout1;
			this.button12 = new Divelements.SandRibbon.Button();
			this.checkBox1 = new Divelements.SandRibbon.CheckBox();
			this.menuItem15 = new Divelements.SandRibbon.MenuItem();
			this.menuItem1 = new Divelements.SandRibbon.MenuItem();
			this.menuItem24 = new Divelements.SandRibbon.MenuItem();
            this.menuItem3 = new Divelements.SandRibbon.MenuItem();
            this.menuItem2 = new Divelements.SandRibbon.MenuItem();
            this.menuItem5 = new Divelements.SandRibbon.MenuItem();
			this.menuItem17 = new Divelements.SandRibbon.MenuItem();
            this.menuItem16 = new Divelements.SandRibbon.MenuItem();
			this.menuItem34 = new Divelements.SandRibbon.MenuItem();
			this.menuItem4 = new Divelements.SandRibbon.MenuItem();
			this.menuItem6 = new Divelements.SandRibbon.MenuItem();
			this.menuItem13 = new Divelements.SandRibbon.MenuItem();
			this.menuItem11 = new Divelements.SandRibbon.MenuItem();
            this.menuItem10 = new Divelements.SandRibbon.MenuItem();
			this.menuItem12 = new Divelements.SandRibbon.MenuItem();
			this.menuItem9 = new Divelements.SandRibbon.MenuItem();
			this.menuItem8 = new Divelements.SandRibbon.MenuItem();
			this.menuItem7 = new Divelements.SandRibbon.MenuItem();
            this.menuItem14 = new Divelements.SandRibbon.MenuItem();
			this.menuItem30 = new Divelements.SandRibbon.MenuItem();
			this.button21 = new Divelements.SandRibbon.Button();
			this.ribbonDMA = new Divelements.SandRibbon.Ribbon();
			this.applicationMenu2 = new Divelements.SandRibbon.ApplicationMenu();
			this.mainMenuItem2 = new Divelements.SandRibbon.MainMenuItem();
			this.ribbonTabHome = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk10 = new Divelements.SandRibbon.RibbonChunk();
			this.button25 = new Divelements.SandRibbon.Button();
			this.button28 = new Divelements.SandRibbon.Button();
			this.ribbonChunk11 = new Divelements.SandRibbon.RibbonChunk();
			this.button23 = new Divelements.SandRibbon.Button();
			this.popup1 = new Divelements.SandRibbon.Popup();
			this.button24 = new Divelements.SandRibbon.Button();
			this.button5 = new Divelements.SandRibbon.Button();
			this.ribbonChunk1 = new Divelements.SandRibbon.RibbonChunk();
			this.button35 = new TRIOSStateButton();
            this.button34 = new TRIOSStateButton();
			this.ribbonTabInstrument = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk13 = new Divelements.SandRibbon.RibbonChunk();
			this.button27 = new Divelements.SandRibbon.Button();
			this.button31 = new Divelements.SandRibbon.Button();
            this.ribbonChunk8 = new Divelements.SandRibbon.RibbonChunk();
			this.button32 = new Divelements.SandRibbon.Button();
			this.button29 = new Divelements.SandRibbon.Button();
			this.button33 = new Divelements.SandRibbon.Button();
            this.ribbonChunk14 = new Divelements.SandRibbon.RibbonChunk();
			this.button30 = new Divelements.SandRibbon.Button();
			this.advancedRSAChunk = new Divelements.SandRibbon.RibbonChunk();
			this.button26 = new Divelements.SandRibbon.Button();
			this.popup2 = new Divelements.SandRibbon.Popup();
			this.button22 = new Divelements.SandRibbon.Button();
			this.button38 = new Divelements.SandRibbon.Button();
			this.ribbonTabEngineering = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk9 = new Divelements.SandRibbon.RibbonChunk();
			this.button16 = new Divelements.SandRibbon.Button();
			this.button17 = new Divelements.SandRibbon.Button();
			this.button18 = new Divelements.SandRibbon.Button();
			this.button3 = new Divelements.SandRibbon.Button();
			this.button19 = new Divelements.SandRibbon.Button();
			this.button4 = new Divelements.SandRibbon.Button();
			this.button20 = new Divelements.SandRibbon.Button();
            this.button2 = new Divelements.SandRibbon.Button();
			this.statusBar1 = new Divelements.SandRibbon.StatusBar();
			this.ribbonChunk5 = new Divelements.SandRibbon.RibbonChunk();
			this.button8 = new Divelements.SandRibbon.Button();
			this.comboBox1 = new Divelements.SandRibbon.ComboBox();
			this.ribbonChunk4 = new Divelements.SandRibbon.RibbonChunk();
			this.button6 = new Divelements.SandRibbon.Button();
			this.button7 = new Divelements.SandRibbon.Button();
			this.button9 = new Divelements.SandRibbon.Button();
            this.button10 = new Divelements.SandRibbon.Button();
			this.ribbonChunk7 = new Divelements.SandRibbon.RibbonChunk();
			this.button11 = new Divelements.SandRibbon.Button();
			this.button13 = new Divelements.SandRibbon.Button();
			this.button14 = new Divelements.SandRibbon.Button();
			this.button15 = new Divelements.SandRibbon.Button();
			this.quickAccessToolBar2 = new Divelements.SandRibbon.QuickAccessToolBar();
			this.ribbonChunk6 = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk17 = new Divelements.SandRibbon.RibbonChunk();
			this.button41 = new Divelements.SandRibbon.Button();
			statusBarStrip1 = new Divelements.SandRibbon.StatusBarStrip();
			stripLayout1 = new Divelements.SandRibbon.StripLayout();
			Divelements.SandRibbon.Menu menu1 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menu2 = new Divelements.SandRibbon.Menu();
			this.ribbonDMA.SuspendLayout();
			this.SuspendLayout();
			// 
			// stripLayout1
			// 
			stripLayout1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button12,
            this.checkBox1});
            stripLayout1.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			// 
			// button12
			// 
			this.button12.Image = ((System.Drawing.Image)(resources.GetObject("button12.Image")));
			this.button12.Tag = "ViewGeometryManager";
			resources.ApplyResources(this.button12, "button12");
            // 
            // checkBox1
            // 
			this.checkBox1.Tag = "SmartSwapEnabled";
			resources.ApplyResources(this.checkBox1, "checkBox1");
			// 
			// menu1
			// 
			menu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem15,
			this.menuItem1,
			this.menuItem24,
			this.menuItem3,
			this.menuItem2,
			this.menuItem5,
			this.menuItem17,
			this.menuItem16});
			// 
			// menuItem15
			// 
			this.menuItem15.Tag = "CalibratePhaseResults";
			resources.ApplyResources(this.menuItem15, "menuItem15");
            this.menuItem15.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem1
			// 
			this.menuItem1.Tag = "CalibrateFilterResults";
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem24
			// 
			this.menuItem24.Tag = "CalibrateADGainResults";
			resources.ApplyResources(this.menuItem24, "menuItem24");
			this.menuItem24.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem3
            // 
            this.menuItem3.Tag = "AnalyzeDMAForcePosData";
            resources.ApplyResources(this.menuItem3, "menuItem3");
            this.menuItem3.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem2
			// 
			this.menuItem2.Tag = "CalibrateMagTempResults";
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem5
			// 
			this.menuItem5.Tag = "AnalyzeDMAInertiaPhaseData";
			resources.ApplyResources(this.menuItem5, "menuItem5");
			this.menuItem5.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem17
			// 
			this.menuItem17.Tag = "AnalyzeDMAEncoderCorrData";
			resources.ApplyResources(this.menuItem17, "menuItem17");
			this.menuItem17.Activate += new System.EventHandler(this.item_Activate);
			// 
            // menuItem16
			// 
			this.menuItem16.Tag = "CalibrateSaveFile";
			resources.ApplyResources(this.menuItem16, "menuItem16");
			this.menuItem16.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menu2
			// 
			menu2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem34,
			this.menuItem4,
			this.menuItem6,
			this.menuItem13,
			this.menuItem11,
			this.menuItem10,
			this.menuItem12,
			this.menuItem9,
			this.menuItem8,
			this.menuItem7,
			this.menuItem14,
			this.menuItem30});
            // 
            // menuItem34
            // 
            this.menuItem34.Tag = "DMAClampWiz";
			resources.ApplyResources(this.menuItem34, "menuItem34");
			this.menuItem34.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem4
			// 
			this.menuItem4.Tag = "GeometryActivate0";
			resources.ApplyResources(this.menuItem4, "menuItem4");
			this.menuItem4.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem6
			// 
			this.menuItem6.Tag = "GeometryActivate1";
			resources.ApplyResources(this.menuItem6, "menuItem6");
			this.menuItem6.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem13
			// 
			this.menuItem13.Tag = "GeometryActivate2";
			resources.ApplyResources(this.menuItem13, "menuItem13");
			this.menuItem13.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem11
			// 
			this.menuItem11.Tag = "GeometryActivate3";
			resources.ApplyResources(this.menuItem11, "menuItem11");
			this.menuItem11.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem10
			// 
			this.menuItem10.Tag = "GeometryActivate4";
			resources.ApplyResources(this.menuItem10, "menuItem10");
			this.menuItem10.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem12
			// 
			this.menuItem12.Tag = "GeometryActivate5";
			resources.ApplyResources(this.menuItem12, "menuItem12");
			this.menuItem12.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem9
			// 
			this.menuItem9.Tag = "GeometryActivate6";
			resources.ApplyResources(this.menuItem9, "menuItem9");
			this.menuItem9.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem8
			// 
			this.menuItem8.Tag = "GeometryActivate7";
			resources.ApplyResources(this.menuItem8, "menuItem8");
			this.menuItem8.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem7
			// 
			this.menuItem7.Tag = "GeometryActivate8";
			resources.ApplyResources(this.menuItem7, "menuItem7");
			this.menuItem7.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem14
			// 
			this.menuItem14.Tag = "GeometryActivate9";
			resources.ApplyResources(this.menuItem14, "menuItem14");
			this.menuItem14.Activate += new System.EventHandler(this.item_Activate);
			// 
			// menuItem30
			// 
			this.menuItem30.Tag = "ActivateGeometryFromList";
			resources.ApplyResources(this.menuItem30, "menuItem30");
			this.menuItem30.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button21
			// 
			this.button21.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.media_end1;
			this.button21.QuickAccessKey = "G";
			this.button21.Tag = "DoSkip";
			resources.ApplyResources(this.button21, "button21");
			this.button21.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button21.Activate += new System.EventHandler(this.item_Activate);
			// 
			// ribbonDMA
			// 
			this.ribbonDMA.ApplicationMenu = this.applicationMenu2;
			this.ribbonDMA.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("File", "Click here to see everything you can do with your document.", null, true);
			this.ribbonDMA.ChunkAreaSize = 90;
			this.ribbonDMA.Controls.Add(this.ribbonTabHome);
			this.ribbonDMA.Controls.Add(this.ribbonTabInstrument);
			this.ribbonDMA.Controls.Add(this.ribbonTabEngineering);
			resources.ApplyResources(this.ribbonDMA, "ribbonDMA");
			this.ribbonDMA.Name = "ribbonDMA";
			this.ribbonDMA.ToolBar = null;
			// 
			// applicationMenu2
			// 
			this.applicationMenu2.ExitButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu2.ExitButtonImage")));
			this.applicationMenu2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.mainMenuItem2});
			this.applicationMenu2.OptionsButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu2.OptionsButtonImage")));
			resources.ApplyResources(this.mainMenuItem2, "mainMenuItem2");
			// 
			// ribbonTabHome
			// 
			this.ribbonTabHome.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk10,
			this.ribbonChunk11,
			this.ribbonChunk1});
			resources.ApplyResources(this.ribbonTabHome, "ribbonTabHome");
			this.ribbonTabHome.Name = "ribbonTabHome";
			this.ribbonTabHome.Tag = "HomeTab";
			// 
			// ribbonChunk10
			// 
			this.ribbonChunk10.FurtherOptions = false;
			this.ribbonChunk10.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button25,
			this.button28,
			this.button21});
			this.ribbonChunk10.Tag = "HomeTabExperimentChunk";
			resources.ApplyResources(this.ribbonChunk10, "ribbonChunk10");
			this.ribbonChunk10.Visible = false;
			// 
			// button25
			// 
			this.button25.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.Measure3Icon;
			this.button25.Stretch = true;
			this.button25.Tag = "ToggleDMAManual";
			resources.ApplyResources(this.button25, "button25");
			this.button25.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button25.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button28
			// 
			this.button28.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.SystemIcon;
			this.button28.Stretch = true;
			this.button28.Tag = "UpdateDMAManual";
			resources.ApplyResources(this.button28, "button28");
			this.button28.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button28.Activate += new System.EventHandler(this.item_Activate);
			// 
			// ribbonChunk11
			// 
			this.ribbonChunk11.FurtherOptions = false;
			this.ribbonChunk11.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button23,
			this.button24,
			this.button5});
			this.ribbonChunk11.Tag = "GeometryChunk";
			resources.ApplyResources(this.ribbonChunk11, "ribbonChunk11");
			this.ribbonChunk11.Visible = false;
			// 
			// button23
			// 
			this.button23.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.ParallelPlate21;
			this.button23.PopupWidget = this.popup1;
			this.button23.Tag = "ClampManager";
			resources.ApplyResources(this.button23, "button23");
			this.button23.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button23.Activate += new System.EventHandler(this.item_Activate);
			// 
			// popup1
			// 
			this.popup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu2});
			// 
			// button24
			// 
			this.button24.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.NewGeometryLarge;
			this.button24.Tag = "RibbonGeometryNew";
			resources.ApplyResources(this.button24, "button24");
			this.button24.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button24.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button5
			// 
			this.button5.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
			this.button5.Tag = "ClampChange";
			resources.ApplyResources(this.button5, "button5");
			this.button5.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button5.Activate += new System.EventHandler(this.item_Activate);
			// 
			// ribbonChunk1
			// 
			this.ribbonChunk1.FurtherOptions = false;
			this.ribbonChunk1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button35,
            this.button34});
			this.ribbonChunk1.Tag = "HomeTabProcedureChunk";
			resources.ApplyResources(this.ribbonChunk1, "ribbonChunk1");
			this.ribbonChunk1.Visible = false;
			// 
			// button35
			// 
			this.button35.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.ExpressDocument;
			this.button35.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
			this.button35.QuickAccessKey = "T";
			this.button35.Shortcut = System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control;
			this.button35.Stretch = true;
			this.button35.Tag = "FileSetupSingleStep";
			resources.ApplyResources(this.button35, "button35");
			this.button35.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button35.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button34
			// 
			this.button34.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.document_plain;
			this.button34.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
			this.button34.QuickAccessKey = "T";
			this.button34.Shortcut = System.Windows.Forms.Keys.U | System.Windows.Forms.Keys.Control;
			this.button34.Stretch = true;
			this.button34.Tag = "FileSetupMultiStep";
			resources.ApplyResources(this.button34, "button34");
			this.button34.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button34.Activate += new System.EventHandler(this.item_Activate);
			// 
			// ribbonTabInstrument
			// 
			this.ribbonTabInstrument.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk13,
			this.ribbonChunk8,
			this.ribbonChunk14,
			this.advancedRSAChunk});
			resources.ApplyResources(this.ribbonTabInstrument, "ribbonTabInstrument");
			this.ribbonTabInstrument.Name = "ribbonTabInstrument";
			this.ribbonTabInstrument.Tag = "InstrumentTab";
			// 
			// ribbonChunk13
			// 
			this.ribbonChunk13.FurtherOptions = false;
			this.ribbonChunk13.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button27,
			this.button31});
			resources.ApplyResources(this.ribbonChunk13, "ribbonChunk13");
			// 
			// button27
			// 
			this.button27.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
			this.button27.QuickAccessKey = "T";
			this.button27.Tag = "InstrumentCalPanel";
			resources.ApplyResources(this.button27, "button27");
			this.button27.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button27.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button31
			// 
			this.button31.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gears_large;
			this.button31.QuickAccessKey = "T";
			this.button31.Tag = "ShowDmaReboot";
			resources.ApplyResources(this.button31, "button31");
			this.button31.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button31.Activate += new System.EventHandler(this.item_Activate);
			// 
			// ribbonChunk8
			// 
			this.ribbonChunk8.FurtherOptions = false;
			this.ribbonChunk8.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button32,
			this.button29,
			this.button33});
			resources.ApplyResources(this.ribbonChunk8, "ribbonChunk8");
			// 
			// button32
			// 
			this.button32.DropDownStyle = Divelements.SandRibbon.DropDownStyle.Split;
			this.button32.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.plugreset;
			this.button32.QuickAccessKey = "S";
			this.button32.Tag = "ResetInstrument";
			resources.ApplyResources(this.button32, "button32");
			this.button32.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button32.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button29
			// 
			this.button29.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.document_chart;
			this.button29.Tag = "DownloadData";
			resources.ApplyResources(this.button29, "button29");
			this.button29.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button29.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button33
			// 
			this.button33.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
			this.button33.QuickAccessKey = "I";
			this.button33.Tag = "InstrumentSetup";
			resources.ApplyResources(this.button33, "button33");
			this.button33.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button33.Activate += new System.EventHandler(this.item_Activate);
			// 
			// ribbonChunk14
			// 
			this.ribbonChunk14.FurtherOptions = false;
			this.ribbonChunk14.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button30});
			resources.ApplyResources(this.ribbonChunk14, "ribbonChunk14");
			// 
			// button30
			// 
			this.button30.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.form_green2;
			this.button30.Tag = "ToolsOptions";
			this.button30.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button30.Activate += new System.EventHandler(this.item_Activate);
			// 
			// advancedRSAChunk
			// 
			this.advancedRSAChunk.FurtherOptions = false;
			this.advancedRSAChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button26,
			this.button22,
			this.button38});
			this.advancedRSAChunk.Tag = "advancedChunk";
			resources.ApplyResources(this.advancedRSAChunk, "advancedRSAChunk");
			// 
			// button26
			// 
			this.button26.DropDownStyle = Divelements.SandRibbon.DropDownStyle.Split;
			this.button26.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gear_view;
			this.button26.PopupWidget = this.popup2;
			this.button26.QuickAccessKey = "C";
			this.button26.Tag = "Undefined";
			resources.ApplyResources(this.button26, "button26");
			this.button26.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// popup2
			// 
			this.popup2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu1});
			// 
			// button22
			// 
			this.button22.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.notebook;
			this.button22.QuickAccessKey = "L";
			this.button22.Tag = "ViewDSPLog";
			resources.ApplyResources(this.button22, "button22");
			this.button22.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button22.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button38
			// 
			this.button38.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.data_disk;
			this.button38.QuickAccessKey = "D";
			this.button38.Tag = "ViewTDBSave";
			resources.ApplyResources(this.button38, "button38");
			this.button38.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button38.Activate += new System.EventHandler(this.item_Activate);
			// 
			// ribbonTabEngineering
			// 
			this.ribbonTabEngineering.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk9});
			resources.ApplyResources(this.ribbonTabEngineering, "ribbonTabEngineering");
			this.ribbonTabEngineering.Name = "ribbonTabEngineering";
			this.ribbonTabEngineering.Tag = "ribbonTabEngineering";
			// 
			// ribbonChunk9
			// 
			this.ribbonChunk9.FurtherOptions = false;
			this.ribbonChunk9.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button16,
			this.button17,
			this.button18,
			this.button3,
			this.button19,
			this.button4,
			this.button20,
			this.button2});
			this.ribbonChunk9.Tag = "EngGroup";
			resources.ApplyResources(this.ribbonChunk9, "ribbonChunk9");
			// 
			// button16
			// 
			this.button16.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.step;
			this.button16.QuickAccessKey = "T";
			this.button16.Tag = "ViewMacros";
			resources.ApplyResources(this.button16, "button16");
			this.button16.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button16.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button17
			// 
			this.button17.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
			this.button17.QuickAccessKey = "C";
			this.button17.Tag = "DataAppend";
			resources.ApplyResources(this.button17, "button17");
			this.button17.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button17.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button18
			// 
			this.button18.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button18.QuickAccessKey = "C";
			this.button18.Tag = "SetRealtimeVariables";
			resources.ApplyResources(this.button18, "button18");
			this.button18.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button18.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button3
			// 
			this.button3.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button3.QuickAccessKey = "C";
			this.button3.Tag = "AbortAcq";
			resources.ApplyResources(this.button3, "button3");
			this.button3.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// button19
			// 
			this.button19.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button19.QuickAccessKey = "C";
			this.button19.Tag = "StartDMAManual";
			resources.ApplyResources(this.button19, "button19");
			this.button19.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button19.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button4
			// 
			this.button4.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button4.QuickAccessKey = "C";
			this.button4.Tag = "UpdateDMAManual";
			resources.ApplyResources(this.button4, "button4");
			this.button4.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button4.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button20
			// 
			this.button20.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button20.QuickAccessKey = "C";
			this.button20.Tag = "EndDMAManual";
			resources.ApplyResources(this.button20, "button20");
			this.button20.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button20.Activate += new System.EventHandler(this.item_Activate);
			// 
			// button2
			// 
			this.button2.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gears_large;
			this.button2.Tag = "RunISEScript";
			resources.ApplyResources(this.button2, "button2");
			this.button2.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			this.button2.Activate += new System.EventHandler(this.item_Activate);
			// 
			// statusBar1
			// 
			this.statusBar1.ExtendedStrip = null;
			resources.ApplyResources(this.statusBar1, "statusBar1");
			this.statusBar1.MainStrip = statusBarStrip1;
			this.statusBar1.Name = "statusBar1";
			// 
			// ribbonChunk5
			// 
			this.ribbonChunk5.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button8,
			this.comboBox1,
          	stripLayout1});
			this.ribbonChunk5.Tag = "GeometryChunk";
			resources.ApplyResources(this.ribbonChunk5, "ribbonChunk5");
			// 
			// button8
			// 
			this.button8.Image = ((System.Drawing.Image)(resources.GetObject("button8.Image")));
			this.button8.Tag = "RibbonGeometryView";
			resources.ApplyResources(this.button8, "button8");
			this.button8.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownSize = new System.Drawing.Size(300, 400);
			this.comboBox1.Tag = "ActiveGeometry";
			// 
			// ribbonChunk4
			// 
			this.ribbonChunk4.FurtherOptions = false;
			this.ribbonChunk4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button6,
			this.button7,
			this.button9,
			this.button10});
			this.ribbonChunk4.Tag = "EngGroup";
			resources.ApplyResources(this.ribbonChunk4, "ribbonChunk4");
			// 
			// button6
			// 
			this.button6.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.step;
			this.button6.QuickAccessKey = "T";
			this.button6.Tag = "ViewTrace";
			resources.ApplyResources(this.button6, "button6");
			this.button6.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// button7
			// 
			this.button7.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
			this.button7.QuickAccessKey = "C";
			this.button7.Tag = "DataAppend";
			resources.ApplyResources(this.button7, "button7");
			this.button7.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// button9
			// 
			this.button9.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button9.QuickAccessKey = "C";
			this.button9.Tag = "ViewCompiler";
			resources.ApplyResources(this.button9, "button9");
			this.button9.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// button10
			// 
			this.button10.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button10.QuickAccessKey = "C";
			this.button10.Tag = "AbortAcq";
			resources.ApplyResources(this.button10, "button10");
			this.button10.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// ribbonChunk7
			// 
			this.ribbonChunk7.FurtherOptions = false;
			this.ribbonChunk7.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button11,
			this.button13,
			this.button14,
			this.button15});
			this.ribbonChunk7.Tag = "EngGroup";
			resources.ApplyResources(this.ribbonChunk7, "ribbonChunk7");
			// 
			// button11
			// 
			this.button11.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.step;
			this.button11.QuickAccessKey = "T";
			this.button11.Tag = "ViewTrace";
			resources.ApplyResources(this.button11, "button11");
			this.button11.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// button13
			// 
			this.button13.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
			this.button13.QuickAccessKey = "C";
			this.button13.Tag = "DataAppend";
			resources.ApplyResources(this.button13, "button13");
			this.button13.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// button14
			// 
			this.button14.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button14.QuickAccessKey = "C";
			this.button14.Tag = "ViewCompiler";
			resources.ApplyResources(this.button14, "button14");
			this.button14.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// button15
			// 
			this.button15.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
			this.button15.QuickAccessKey = "C";
			this.button15.Tag = "AbortAcq";
			resources.ApplyResources(this.button15, "button15");
			this.button15.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// ribbonChunk6
			// 
			resources.ApplyResources(this.ribbonChunk6, "ribbonChunk6");
			// 
			// ribbonChunk17
			// 
			this.ribbonChunk17.FurtherOptions = false;
			this.ribbonChunk17.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button41});
			resources.ApplyResources(this.ribbonChunk17, "ribbonChunk17");
			// 
			// button41
			// 
			this.button41.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gear_view;
			this.button41.QuickAccessKey = "C";
			this.button41.Tag = "ViewDSPLog";
			resources.ApplyResources(this.button41, "button41");
			this.button41.TextContentRelation = Divelements.SandRibbon.TextContentRelation.ImageAboveText;
			// 
			// RibbonFormDDMA
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.ribbonDMA);
			this.Name = "RibbonFormDDMA";
			this.Tag = "HomeTab";
			this.ribbonDMA.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		public Divelements.SandRibbon.Ribbon ribbonDMA;
		private Divelements.SandRibbon.RibbonTab ribbonTabHome;
		private Divelements.SandRibbon.StatusBar statusBar1;
		private Divelements.SandRibbon.RibbonTab ribbonTabInstrument;
		private Divelements.SandRibbon.RibbonTab ribbonTabEngineering;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk5;
		private Divelements.SandRibbon.Button button8;
		private Divelements.SandRibbon.ComboBox comboBox1;
		private Divelements.SandRibbon.Button button12;
		private Divelements.SandRibbon.CheckBox checkBox1;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk4;
		private Divelements.SandRibbon.Button button6;
		private Divelements.SandRibbon.Button button7;
		private Divelements.SandRibbon.Button button9;
		private Divelements.SandRibbon.Button button10;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk7;
		private Divelements.SandRibbon.Button button11;
		private Divelements.SandRibbon.Button button13;
		private Divelements.SandRibbon.Button button14;
		private Divelements.SandRibbon.Button button15;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk9;
		private Divelements.SandRibbon.Button button16;
		private Divelements.SandRibbon.Button button17;
		private Divelements.SandRibbon.Button button18;
        private Divelements.SandRibbon.Button button19;
		private Divelements.SandRibbon.ApplicationMenu applicationMenu2;
		private Divelements.SandRibbon.MainMenuItem mainMenuItem2;
		private Divelements.SandRibbon.QuickAccessToolBar quickAccessToolBar2;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk10;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk11;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk13;
		private Divelements.SandRibbon.Button button26;
		private Divelements.SandRibbon.Popup popup2;
		private Divelements.SandRibbon.MenuItem menuItem15;
		private Divelements.SandRibbon.MenuItem menuItem16;
		private Divelements.SandRibbon.MenuItem menuItem24;
		private Divelements.SandRibbon.Button button30;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk6;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk8;
		private Divelements.SandRibbon.Button button32;
		private Divelements.SandRibbon.Button button33;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk14;
		private Divelements.SandRibbon.MenuItem menuItem2;
		private Divelements.SandRibbon.Button button27;
		private Divelements.SandRibbon.RibbonChunk advancedRSAChunk;
		private Divelements.SandRibbon.Button button22;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk17;
		private Divelements.SandRibbon.Button button41;
		private Divelements.SandRibbon.Button button38;
		private Divelements.SandRibbon.MenuItem menuItem1;
		private Divelements.SandRibbon.Button button21;
		private Divelements.SandRibbon.RibbonChunk ribbonChunk1;
		private Divelements.SandRibbon.Button button23;
		private Divelements.SandRibbon.Popup popup1;
		private Divelements.SandRibbon.MenuItem menuItem34;
		private Divelements.SandRibbon.MenuItem menuItem4;
		private Divelements.SandRibbon.MenuItem menuItem6;
		private Divelements.SandRibbon.MenuItem menuItem13;
		private Divelements.SandRibbon.MenuItem menuItem11;
		private Divelements.SandRibbon.MenuItem menuItem10;
		private Divelements.SandRibbon.MenuItem menuItem12;
		private Divelements.SandRibbon.MenuItem menuItem9;
		private Divelements.SandRibbon.MenuItem menuItem8;
		private Divelements.SandRibbon.MenuItem menuItem7;
		private Divelements.SandRibbon.MenuItem menuItem14;
		private Divelements.SandRibbon.MenuItem menuItem30;
		private Divelements.SandRibbon.MenuItem menuItem3;
		private Divelements.SandRibbon.MenuItem menuItem5;
		private Divelements.SandRibbon.MenuItem menuItem17;
		private Divelements.SandRibbon.Button button2;
		private Divelements.SandRibbon.Button button5;
		private Divelements.SandRibbon.Button button3;
		private Divelements.SandRibbon.Button button4;
        private Divelements.SandRibbon.Button button20;
        private Divelements.SandRibbon.Button button24;
        private Divelements.SandRibbon.Button button25;
        private Divelements.SandRibbon.Button button28;
        private Divelements.SandRibbon.Button button29;
        private Divelements.SandRibbon.Button button31;
		private TRIOSStateButton button34;
		private TRIOSStateButton button35;
	}
}
