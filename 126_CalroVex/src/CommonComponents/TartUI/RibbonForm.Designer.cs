using System;

namespace CalroVex.CommonComponents.TartUI.G3
{
    public class RibbonForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Divelements.SandRibbon.Ribbon ribbonRSAG2;
        private Divelements.SandRibbon.RibbonTab ribbonTabHome;
        private Divelements.SandRibbon.RibbonChunk ribbonChunkExperiment;
        private Divelements.SandRibbon.QuickAccessToolBar quickAccessToolBar1;
        private Divelements.SandRibbon.StatusBar statusBar1;
        private Divelements.SandRibbon.RibbonTab ribbonTabInstrument;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk2;
        private Divelements.SandRibbon.Button button57;
        private Divelements.SandRibbon.Popup calibrationPopup;
        private Divelements.SandRibbon.MenuItem menuItem46;
        private Divelements.SandRibbon.MenuItem menuItem78;
        private Divelements.SandRibbon.MenuItem menuItem39;
        private Divelements.SandRibbon.RibbonTab ribbonTabEngineering;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk3;
        private Divelements.SandRibbon.Button button71;
        private Divelements.SandRibbon.Button button67;
        private Divelements.SandRibbon.Button button1;
        private Divelements.SandRibbon.Button button52;
        private Divelements.SandRibbon.Button button2;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk1;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk5;
        private Divelements.SandRibbon.Button button8;
        private Divelements.SandRibbon.ComboBox comboBox1;
        private Divelements.SandRibbon.Button button12;
        private Divelements.SandRibbon.CheckBox checkBox1;
        private Divelements.SandRibbon.Button button3;
        public Divelements.SandRibbon.Ribbon ribbonARESG2;
        private Divelements.SandRibbon.RibbonTab ribbonTab1;
        private Divelements.SandRibbon.RibbonTab ribbonTab2;
        private Divelements.SandRibbon.RibbonTab ribbonTab3;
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
        private Divelements.SandRibbon.ApplicationMenu applicationMenu1;
        private Divelements.SandRibbon.MainMenuItem mainMenuItem1;
        private Divelements.SandRibbon.QuickAccessToolBar quickAccessToolBar2;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk10;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk11;
        private Divelements.SandRibbon.Button button23;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk13;
        private Divelements.SandRibbon.Button button26;
        private Divelements.SandRibbon.Popup popup2;
        private Divelements.SandRibbon.MenuItem menuItem15;
        private Divelements.SandRibbon.MenuItem menuItem16;
        private Divelements.SandRibbon.MenuItem menuItem24;
        private Divelements.SandRibbon.Button button30;
        private Divelements.SandRibbon.Button button31;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk6;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk8;
        private Divelements.SandRibbon.Button button32;
        private Divelements.SandRibbon.Button button33;
        private Divelements.SandRibbon.Popup popup4;
        private Divelements.SandRibbon.MenuItem menuItem21;
        private Divelements.SandRibbon.MenuItem menuItem22;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk12;
        private Divelements.SandRibbon.Button button34;
        private Divelements.SandRibbon.Button button35;
        private Divelements.SandRibbon.Popup popup5;
        private Divelements.SandRibbon.MenuItem menuItem49;
        private Divelements.SandRibbon.MenuItem menuItem50;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk14;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk15;
        private Divelements.SandRibbon.MenuItem menuItem2;
        private Divelements.SandRibbon.Button button27;
        private Divelements.SandRibbon.Button button28;
        private Divelements.SandRibbon.RibbonChunk advancedRSAChunk;
        private Divelements.SandRibbon.Button button22;
        private Divelements.SandRibbon.RibbonChunk advancedARESChunk;
        private Divelements.SandRibbon.Button button40;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk17;
        private Divelements.SandRibbon.Button button41;
        private Divelements.SandRibbon.Button button38;
        private Divelements.SandRibbon.Button button39;
        private Divelements.SandRibbon.Button button29;
        private Divelements.SandRibbon.Button button43;
        private Divelements.SandRibbon.MenuItem menuItem1;
        private Divelements.SandRibbon.MenuItem menuItem3;
        private Divelements.SandRibbon.Button button21;
        private Divelements.SandRibbon.Popup popup1;
        private Divelements.SandRibbon.Popup popup3;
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
        private Divelements.SandRibbon.MenuItem menuItem5;
        private Divelements.SandRibbon.MenuItem menuItem17;
        private Divelements.SandRibbon.MenuItem menuItem19;
        private Divelements.SandRibbon.MenuItem menuItem20;
        private Divelements.SandRibbon.MenuItem menuItem23;
        private Divelements.SandRibbon.MenuItem menuItem25;
        private Divelements.SandRibbon.MenuItem menuItem26;
        private Divelements.SandRibbon.MenuItem menuItem27;
        private Divelements.SandRibbon.MenuItem menuItem28;
        private Divelements.SandRibbon.MenuItem menuItem29;
        private Divelements.SandRibbon.Button button5;
        private Divelements.SandRibbon.Button button4;
        private Divelements.SandRibbon.MenuItem menuItem30;
        private Divelements.SandRibbon.MenuItem menuItem31;
        private Divelements.SandRibbon.MenuItem menuItem32;
        private Divelements.SandRibbon.MenuItem menuItem18;
        private Divelements.SandRibbon.MenuItem menuItem34;
        private Divelements.SandRibbon.MenuItem menuItem35;
        private Divelements.SandRibbon.Button button20;
        private Divelements.SandRibbon.Button button24;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk16;
        private Divelements.SandRibbon.Button button36;
        private Divelements.SandRibbon.Button button37;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk18;
        private Divelements.SandRibbon.Button button44;
        private Divelements.SandRibbon.Button button45;
        private Divelements.SandRibbon.Button button46;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk19;
        private Divelements.SandRibbon.Button button47;
        private Divelements.SandRibbon.Button button48;
        private Divelements.SandRibbon.Button button25;

        public RibbonForm()
        {
            InitializeComponent();

            // Load tooltips
            CalroVex.RibbonSupport.ToolTipLocalization toolTipLocalization = new CalroVex.RibbonSupport.ToolTipLocalization();
            toolTipLocalization.SetToolTips(this, toolTipLocalization.ConstructToolTipFullPathFileName("TartUIToolTips"));

            ribbonARESG2.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip(CalroVex.CommonComponents.TartUI.Properties.Resources.RibbonFileToolTipFeature, CalroVex.CommonComponents.TartUI.Properties.Resources.RibbonFileToolTipDescription, null, true);
            ribbonRSAG2.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip(CalroVex.CommonComponents.TartUI.Properties.Resources.RibbonFileToolTipFeature, CalroVex.CommonComponents.TartUI.Properties.Resources.RibbonFileToolTipDescription, null, true);

            //Hard-coded tags
            object dummyTag;

            button30.Tag = dummyTag = "ToolsOptions" + global::CalroVex.Utils.MenuItemWrapper.ParameterSeperator + CalroVex.CommonComponents.TartUI.G3.Options.AresMainOptions.PanelName;
            button31.Tag = dummyTag;
        }

        private void item_Activate(object sender, EventArgs e)
        {
            Divelements.SandRibbon.WidgetBase widget = sender as Divelements.SandRibbon.WidgetBase;
            if (widget != null && widget.Tag != null)
            {
                (global::CalroVex.Utils.MainApp.App as global::CalroVex.Utils.ICmdConsumer).HandleCmd(new global::CalroVex.RibbonSupport.MenuItemSandRibbonWrapper(widget));
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonForm));
            this.menuItem46 = new Divelements.SandRibbon.MenuItem();
            this.menuItem18 = new Divelements.SandRibbon.MenuItem();
            this.menuItem32 = new Divelements.SandRibbon.MenuItem();
            this.menuItem39 = new Divelements.SandRibbon.MenuItem();
            this.menuItem3 = new Divelements.SandRibbon.MenuItem();
            this.menuItem78 = new Divelements.SandRibbon.MenuItem();
            this.button52 = new Divelements.SandRibbon.Button();
            this.button12 = new Divelements.SandRibbon.Button();
            this.checkBox1 = new Divelements.SandRibbon.CheckBox();
            this.button21 = new Divelements.SandRibbon.Button();
            this.menuItem15 = new Divelements.SandRibbon.MenuItem();
            this.menuItem1 = new Divelements.SandRibbon.MenuItem();
            this.menuItem24 = new Divelements.SandRibbon.MenuItem();
            this.menuItem2 = new Divelements.SandRibbon.MenuItem();
            this.menuItem16 = new Divelements.SandRibbon.MenuItem();
            this.menuItem21 = new Divelements.SandRibbon.MenuItem();
            this.menuItem22 = new Divelements.SandRibbon.MenuItem();
            this.menuItem49 = new Divelements.SandRibbon.MenuItem();
            this.menuItem50 = new Divelements.SandRibbon.MenuItem();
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
            this.menuItem35 = new Divelements.SandRibbon.MenuItem();
            this.menuItem5 = new Divelements.SandRibbon.MenuItem();
            this.menuItem17 = new Divelements.SandRibbon.MenuItem();
            this.menuItem19 = new Divelements.SandRibbon.MenuItem();
            this.menuItem20 = new Divelements.SandRibbon.MenuItem();
            this.menuItem23 = new Divelements.SandRibbon.MenuItem();
            this.menuItem25 = new Divelements.SandRibbon.MenuItem();
            this.menuItem26 = new Divelements.SandRibbon.MenuItem();
            this.menuItem27 = new Divelements.SandRibbon.MenuItem();
            this.menuItem28 = new Divelements.SandRibbon.MenuItem();
            this.menuItem29 = new Divelements.SandRibbon.MenuItem();
            this.menuItem31 = new Divelements.SandRibbon.MenuItem();
            this.ribbonRSAG2 = new Divelements.SandRibbon.Ribbon();
            this.applicationMenu2 = new Divelements.SandRibbon.ApplicationMenu();
            this.mainMenuItem2 = new Divelements.SandRibbon.MainMenuItem();
            this.ribbonTabHome = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk10 = new Divelements.SandRibbon.RibbonChunk();
            this.ribbonChunk11 = new Divelements.SandRibbon.RibbonChunk();
            this.button23 = new Divelements.SandRibbon.Button();
            this.popup1 = new Divelements.SandRibbon.Popup();
            this.button5 = new Divelements.SandRibbon.Button();
            this.ribbonChunk16 = new Divelements.SandRibbon.RibbonChunk();
            this.button36 = new Divelements.SandRibbon.Button();
            this.button37 = new Divelements.SandRibbon.Button();
            this.ribbonTabInstrument = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk13 = new Divelements.SandRibbon.RibbonChunk();
            this.button27 = new Divelements.SandRibbon.Button();
            this.ribbonChunk8 = new Divelements.SandRibbon.RibbonChunk();
            this.button32 = new Divelements.SandRibbon.Button();
            this.button20 = new Divelements.SandRibbon.Button();
            this.button33 = new Divelements.SandRibbon.Button();
            this.popup4 = new Divelements.SandRibbon.Popup();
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
            this.button19 = new Divelements.SandRibbon.Button();
            this.quickAccessToolBar1 = new Divelements.SandRibbon.QuickAccessToolBar();
            this.ribbonChunkExperiment = new Divelements.SandRibbon.RibbonChunk();
            this.ribbonChunk1 = new Divelements.SandRibbon.RibbonChunk();
            this.button3 = new Divelements.SandRibbon.Button();
            this.popup3 = new Divelements.SandRibbon.Popup();
            this.button4 = new Divelements.SandRibbon.Button();
            this.ribbonChunk2 = new Divelements.SandRibbon.RibbonChunk();
            this.button28 = new Divelements.SandRibbon.Button();
            this.button57 = new Divelements.SandRibbon.Button();
            this.calibrationPopup = new Divelements.SandRibbon.Popup();
            this.button31 = new Divelements.SandRibbon.Button();
            this.ribbonChunk3 = new Divelements.SandRibbon.RibbonChunk();
            this.button71 = new Divelements.SandRibbon.Button();
            this.button1 = new Divelements.SandRibbon.Button();
            this.button2 = new Divelements.SandRibbon.Button();
            this.button29 = new Divelements.SandRibbon.Button();
            this.button43 = new Divelements.SandRibbon.Button();
            this.button67 = new Divelements.SandRibbon.Button();
            this.statusBar1 = new Divelements.SandRibbon.StatusBar();
            this.ribbonChunk5 = new Divelements.SandRibbon.RibbonChunk();
            this.button8 = new Divelements.SandRibbon.Button();
            this.comboBox1 = new Divelements.SandRibbon.ComboBox();
            this.ribbonARESG2 = new Divelements.SandRibbon.Ribbon();
            this.applicationMenu1 = new Divelements.SandRibbon.ApplicationMenu();
            this.mainMenuItem1 = new Divelements.SandRibbon.MainMenuItem();
            this.ribbonTab1 = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk19 = new Divelements.SandRibbon.RibbonChunk();
            this.button47 = new Divelements.SandRibbon.Button();
            this.button48 = new Divelements.SandRibbon.Button();
            this.ribbonTab2 = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk12 = new Divelements.SandRibbon.RibbonChunk();
            this.button34 = new Divelements.SandRibbon.Button();
            this.button24 = new Divelements.SandRibbon.Button();
            this.button35 = new Divelements.SandRibbon.Button();
            this.popup5 = new Divelements.SandRibbon.Popup();
            this.ribbonChunk15 = new Divelements.SandRibbon.RibbonChunk();
            this.advancedARESChunk = new Divelements.SandRibbon.RibbonChunk();
            this.button40 = new Divelements.SandRibbon.Button();
            this.button39 = new Divelements.SandRibbon.Button();
            this.button25 = new Divelements.SandRibbon.Button();
            this.ribbonTab3 = new Divelements.SandRibbon.RibbonTab();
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
            this.ribbonChunk18 = new Divelements.SandRibbon.RibbonChunk();
            this.button44 = new Divelements.SandRibbon.Button();
            this.button45 = new Divelements.SandRibbon.Button();
            this.button46 = new Divelements.SandRibbon.Button();
            global::Divelements.SandRibbon.StatusBarStrip statusBarStrip1 = new global::Divelements.SandRibbon.StatusBarStrip();
            global::Divelements.SandRibbon.Menu menu1 = new global::Divelements.SandRibbon.Menu();
            global::Divelements.SandRibbon.StripLayout stripLayout3 = new global::Divelements.SandRibbon.StripLayout();
            global::Divelements.SandRibbon.StripLayout stripLayout1 = new global::Divelements.SandRibbon.StripLayout();
            global::Divelements.SandRibbon.StripLayout stripLayout2 = new global::Divelements.SandRibbon.StripLayout();
            global::Divelements.SandRibbon.Menu menu2 = new global::Divelements.SandRibbon.Menu();
            global::Divelements.SandRibbon.Menu menu3 = new global::Divelements.SandRibbon.Menu();
            global::Divelements.SandRibbon.Menu menu4 = new global::Divelements.SandRibbon.Menu();
            global::Divelements.SandRibbon.Menu menu5 = new global::Divelements.SandRibbon.Menu();
            global::Divelements.SandRibbon.Menu menu6 = new global::Divelements.SandRibbon.Menu();
            this.ribbonRSAG2.SuspendLayout();
            this.ribbonARESG2.SuspendLayout();
            this.SuspendLayout();
            // 
            // menu1
            // 
            menu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem46,
            this.menuItem18,
            this.menuItem32,
            this.menuItem39,
            this.menuItem3,
            this.menuItem78});
            // 
            // menuItem46
            // 
            this.menuItem46.Tag = "CalibratePhaseResults";
            resources.ApplyResources(this.menuItem46, "menuItem46");
            this.menuItem46.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem18
            // 
            this.menuItem18.Tag = "CalibrateOSPForcePos";
            resources.ApplyResources(this.menuItem18, "menuItem18");
            this.menuItem18.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem32
            // 
            this.menuItem32.Tag = "CalibrateOSPPhaseResults";
            resources.ApplyResources(this.menuItem32, "menuItem32");
            this.menuItem32.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem39
            // 
            this.menuItem39.Tag = "CalibrateFilterResults";
            resources.ApplyResources(this.menuItem39, "menuItem39");
            this.menuItem39.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem3
            // 
            this.menuItem3.Tag = "CalibrateADGainResults";
            resources.ApplyResources(this.menuItem3, "menuItem3");
            this.menuItem3.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem78
            // 
            this.menuItem78.Tag = "CalibrateSaveFile";
            resources.ApplyResources(this.menuItem78, "menuItem78");
            this.menuItem78.Activate += new System.EventHandler(this.item_Activate);
            // 
            // stripLayout3
            // 
            stripLayout3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button52});
            stripLayout3.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // button52
            // 
            this.button52.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.media_end1;
            this.button52.QuickAccessKey = "G";
            this.button52.Tag = "GotoNext";
            resources.ApplyResources(this.button52, "button52");
            this.button52.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button52.Activate += new System.EventHandler(this.item_Activate);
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
            // stripLayout2
            // 
            stripLayout2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button21});
            stripLayout2.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // button21
            // 
            this.button21.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.media_end1;
            this.button21.QuickAccessKey = "G";
            this.button21.Tag = "GotoNext";
            resources.ApplyResources(this.button21, "button21");
            this.button21.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button21.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menu2
            // 
            menu2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem15,
            this.menuItem1,
            this.menuItem24,
            this.menuItem2,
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
            // menuItem2
            // 
            this.menuItem2.Tag = "CalibrateMagTempResults";
            resources.ApplyResources(this.menuItem2, "menuItem2");
            this.menuItem2.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem16
            // 
            this.menuItem16.Tag = "CalibrateSaveFile";
            resources.ApplyResources(this.menuItem16, "menuItem16");
            this.menuItem16.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menu3
            // 
            menu3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem21,
            this.menuItem22});
            // 
            // menuItem21
            // 
            this.menuItem21.QuickAccessKey = "D";
            this.menuItem21.Tag = "InstrumentSetup";
            resources.ApplyResources(this.menuItem21, "menuItem21");
            this.menuItem21.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem22
            // 
            this.menuItem22.QuickAccessKey = "R";
            this.menuItem22.Tag = "CreepPreTest";
            resources.ApplyResources(this.menuItem22, "menuItem22");
            this.menuItem22.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menu4
            // 
            menu4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem49,
            this.menuItem50});
            // 
            // menuItem49
            // 
            this.menuItem49.QuickAccessKey = "D";
            this.menuItem49.Tag = "InstrumentSetup";
            resources.ApplyResources(this.menuItem49, "menuItem49");
            this.menuItem49.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem50
            // 
            this.menuItem50.QuickAccessKey = "R";
            this.menuItem50.Tag = "CreepPreTest";
            resources.ApplyResources(this.menuItem50, "menuItem50");
            this.menuItem50.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menu5
            // 
            menu5.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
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
            this.menuItem34.Tag = "GeometryNew";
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
            // menu6
            // 
            menu6.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.menuItem35,
            this.menuItem5,
            this.menuItem17,
            this.menuItem19,
            this.menuItem20,
            this.menuItem23,
            this.menuItem25,
            this.menuItem26,
            this.menuItem27,
            this.menuItem28,
            this.menuItem29,
            this.menuItem31});
            // 
            // menuItem35
            // 
            this.menuItem35.Tag = "GeometryNew";
            resources.ApplyResources(this.menuItem35, "menuItem35");
            this.menuItem35.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem5
            // 
            this.menuItem5.Tag = "GeometryActivate0";
            resources.ApplyResources(this.menuItem5, "menuItem5");
            this.menuItem5.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem17
            // 
            this.menuItem17.Tag = "GeometryActivate1";
            resources.ApplyResources(this.menuItem17, "menuItem17");
            this.menuItem17.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem19
            // 
            this.menuItem19.Tag = "GeometryActivate2";
            resources.ApplyResources(this.menuItem19, "menuItem19");
            this.menuItem19.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem20
            // 
            this.menuItem20.Tag = "GeometryActivate3";
            resources.ApplyResources(this.menuItem20, "menuItem20");
            this.menuItem20.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem23
            // 
            this.menuItem23.Tag = "GeometryActivate4";
            resources.ApplyResources(this.menuItem23, "menuItem23");
            this.menuItem23.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem25
            // 
            this.menuItem25.Tag = "GeometryActivate5";
            resources.ApplyResources(this.menuItem25, "menuItem25");
            this.menuItem25.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem26
            // 
            this.menuItem26.Tag = "GeometryActivate6";
            resources.ApplyResources(this.menuItem26, "menuItem26");
            this.menuItem26.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem27
            // 
            this.menuItem27.Tag = "GeometryActivate7";
            resources.ApplyResources(this.menuItem27, "menuItem27");
            this.menuItem27.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem28
            // 
            this.menuItem28.Tag = "GeometryActivate8";
            resources.ApplyResources(this.menuItem28, "menuItem28");
            this.menuItem28.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem29
            // 
            this.menuItem29.Tag = "GeometryActivate9";
            resources.ApplyResources(this.menuItem29, "menuItem29");
            this.menuItem29.Activate += new System.EventHandler(this.item_Activate);
            // 
            // menuItem31
            // 
            this.menuItem31.Tag = "ActivateGeometryFromList";
            resources.ApplyResources(this.menuItem31, "menuItem31");
            this.menuItem31.Activate += new System.EventHandler(this.item_Activate);
            // 
            // ribbonRSAG2
            // 
            this.ribbonRSAG2.ApplicationMenu = this.applicationMenu2;
            this.ribbonRSAG2.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("File", "Click here to see everything you can do with your document.", null, true);
            this.ribbonRSAG2.ChunkAreaSize = 90;
            this.ribbonRSAG2.Controls.Add(this.ribbonTabHome);
            this.ribbonRSAG2.Controls.Add(this.ribbonTabInstrument);
            this.ribbonRSAG2.Controls.Add(this.ribbonTabEngineering);
            resources.ApplyResources(this.ribbonRSAG2, "ribbonRSAG2");
            this.ribbonRSAG2.Name = "ribbonRSAG2";
            this.ribbonRSAG2.ToolBar = this.quickAccessToolBar1;
            // 
            // applicationMenu2
            // 
            this.applicationMenu2.ExitButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu2.ExitButtonImage")));
            this.applicationMenu2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.mainMenuItem2});
            this.applicationMenu2.OptionsButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu2.OptionsButtonImage")));
            // 
            // mainMenuItem2
            // 
            resources.ApplyResources(this.mainMenuItem2, "mainMenuItem2");
            // 
            // ribbonTabHome
            // 
            this.ribbonTabHome.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk10,
            this.ribbonChunk11,
            this.ribbonChunk16});
            resources.ApplyResources(this.ribbonTabHome, "ribbonTabHome");
            this.ribbonTabHome.Name = "ribbonTabHome";
            this.ribbonTabHome.Tag = "HomeTab";
            // 
            // ribbonChunk10
            // 
            this.ribbonChunk10.FurtherOptions = false;
            this.ribbonChunk10.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            stripLayout2});
            this.ribbonChunk10.Tag = "HomeTabExperimentChunk";
            resources.ApplyResources(this.ribbonChunk10, "ribbonChunk10");
            this.ribbonChunk10.Visible = false;
            // 
            // ribbonChunk11
            // 
            this.ribbonChunk11.FurtherOptions = false;
            this.ribbonChunk11.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button23,
            this.button5});
            this.ribbonChunk11.Tag = "GeometryChunk";
            resources.ApplyResources(this.ribbonChunk11, "ribbonChunk11");
            this.ribbonChunk11.Visible = false;
            // 
            // button23
            // 
            this.button23.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.ParallelPlate21;
            this.button23.PopupWidget = this.popup1;
            this.button23.Tag = "RibbonGeometryView";
            resources.ApplyResources(this.button23, "button23");
            this.button23.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button23.Activate += new System.EventHandler(this.item_Activate);
            // 
            // popup1
            // 
            this.popup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu5});
            // 
            // button5
            // 
            this.button5.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.NewGeometryLarge;
            this.button5.Tag = "RibbonGeometryNew";
            resources.ApplyResources(this.button5, "button5");
            this.button5.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button5.Activate += new System.EventHandler(this.item_Activate);
            // 
            // ribbonChunk16
            // 
            this.ribbonChunk16.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button36,
            this.button37});
            this.ribbonChunk16.Tag = "HomeTabProcedureChunk";
            resources.ApplyResources(this.ribbonChunk16, "ribbonChunk16");
            // 
            // button36
            // 
            this.button36.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.ExpressDocument;
            this.button36.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
            this.button36.Tag = "FileSetupExpress";
            resources.ApplyResources(this.button36, "button36");
            this.button36.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button36.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button37
            // 
            this.button37.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.document_plain;
            this.button37.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
            this.button37.Tag = "FileSetupUnlimitied";
            resources.ApplyResources(this.button37, "button37");
            this.button37.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button37.Activate += new System.EventHandler(this.item_Activate);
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
            this.button27});
            resources.ApplyResources(this.ribbonChunk13, "ribbonChunk13");
            // 
            // button27
            // 
            this.button27.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.TorqueNormal1;
            this.button27.QuickAccessKey = "T";
            this.button27.Tag = "CalibrateTqNormal";
            resources.ApplyResources(this.button27, "button27");
            this.button27.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button27.Activate += new System.EventHandler(this.item_Activate);
            // 
            // ribbonChunk8
            // 
            this.ribbonChunk8.FurtherOptions = false;
            this.ribbonChunk8.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button32,
            this.button20,
            this.button33,
            this.button25});
            resources.ApplyResources(this.ribbonChunk8, "ribbonChunk8");
            // 
            // button32
            // 
            this.button32.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.button32.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.plugreset;
            this.button32.QuickAccessKey = "S";
            this.button32.Tag = "ResetInstrument";
            resources.ApplyResources(this.button32, "button32");
            this.button32.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button32.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button20
            // 
            this.button20.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.document_chart;
            this.button20.Tag = "DownloadData";
            resources.ApplyResources(this.button20, "button20");
            this.button20.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button20.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button33
            // 
            this.button33.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.button33.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
            this.button33.PopupWidget = this.popup4;
            this.button33.QuickAccessKey = "I";
            this.button33.Tag = "Undefined";
            resources.ApplyResources(this.button33, "button33");
            this.button33.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button25
            // 
            this.button25.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.notebook;
            this.button25.Tag = "ConvertG2";
            resources.ApplyResources(this.button25, "button25");
            this.button25.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button25.Activate += new System.EventHandler(this.item_Activate);
            // 
            // popup4
            // 
            this.popup4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu3});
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
            this.button30.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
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
            this.button26.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.button26.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gear_view;
            this.button26.PopupWidget = this.popup2;
            this.button26.QuickAccessKey = "C";
            this.button26.Tag = "Undefined";
            resources.ApplyResources(this.button26, "button26");
            this.button26.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // popup2
            // 
            this.popup2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu2});
            // 
            // button22
            // 
            this.button22.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.notebook;
            this.button22.QuickAccessKey = "L";
            this.button22.Tag = "ViewDSPLog";
            resources.ApplyResources(this.button22, "button22");
            this.button22.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button22.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button38
            // 
            this.button38.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.data_disk;
            this.button38.QuickAccessKey = "D";
            this.button38.Tag = "ViewTDBSave";
            resources.ApplyResources(this.button38, "button38");
            this.button38.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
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
            this.button19});
            this.ribbonChunk9.Tag = "EngGroup";
            resources.ApplyResources(this.ribbonChunk9, "ribbonChunk9");
            // 
            // button16
            // 
            this.button16.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.document_chart;
            this.button16.QuickAccessKey = "T";
            this.button16.Tag = "BulkTransfer";
            resources.ApplyResources(this.button16, "button16");
            this.button16.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button16.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button17
            // 
            this.button17.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
            this.button17.QuickAccessKey = "C";
            this.button17.Tag = "DataAppend";
            resources.ApplyResources(this.button17, "button17");
            this.button17.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button17.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button18
            // 
            this.button18.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
            this.button18.QuickAccessKey = "D";
            this.button18.Tag = "ToggleDataMode";
            resources.ApplyResources(this.button18, "button18");
            this.button18.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button18.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button19
            // 
            this.button19.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
            this.button19.QuickAccessKey = "C";
            this.button19.Tag = "AbortAcq";
            resources.ApplyResources(this.button19, "button19");
            this.button19.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button19.Activate += new System.EventHandler(this.item_Activate);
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
            // ribbonChunk1
            // 
            this.ribbonChunk1.FurtherOptions = false;
            this.ribbonChunk1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button3,
            this.button4});
            this.ribbonChunk1.Tag = "GeometryChunk";
            resources.ApplyResources(this.ribbonChunk1, "ribbonChunk1");
            this.ribbonChunk1.Visible = false;
            // 
            // button3
            // 
            this.button3.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.ParallelPlate21;
            this.button3.PopupWidget = this.popup3;
            this.button3.Tag = "RibbonGeometryView";
            resources.ApplyResources(this.button3, "button3");
            this.button3.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button3.Activate += new System.EventHandler(this.item_Activate);
            // 
            // popup3
            // 
            this.popup3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu6});
            // 
            // button4
            // 
            this.button4.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.NewGeometryLarge;
            this.button4.Tag = "RibbonGeometryNew";
            resources.ApplyResources(this.button4, "button4");
            this.button4.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button4.Activate += new System.EventHandler(this.item_Activate);
            // 
            // ribbonChunk2
            // 
            this.ribbonChunk2.FurtherOptions = false;
            this.ribbonChunk2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button28});
            resources.ApplyResources(this.ribbonChunk2, "ribbonChunk2");
            // 
            // button28
            // 
            this.button28.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.TorqueNormal;
            this.button28.Tag = "CalibrateTqNormal";
            resources.ApplyResources(this.button28, "button28");
            this.button28.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button28.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button57
            // 
            this.button57.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.button57.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gear_view;
            this.button57.PopupWidget = this.calibrationPopup;
            this.button57.QuickAccessKey = "C";
            this.button57.Tag = "Undefined";
            resources.ApplyResources(this.button57, "button57");
            this.button57.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // calibrationPopup
            // 
            this.calibrationPopup.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu1});
            // 
            // button31
            // 
            this.button31.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.form_green2;
            this.button31.Tag = "ToolsOptions";
            this.button31.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button31.Activate += new System.EventHandler(this.item_Activate);
            // 
            // ribbonChunk3
            // 
            this.ribbonChunk3.FurtherOptions = false;
            this.ribbonChunk3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button71,
            this.button1,
            this.button2,
            this.button29,
            this.button43,
            this.button67});
            this.ribbonChunk3.Tag = "EngGroup";
            resources.ApplyResources(this.ribbonChunk3, "ribbonChunk3");
            // 
            // button71
            // 
            this.button71.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.step;
            this.button71.QuickAccessKey = "T";
            this.button71.Tag = "ViewMacros";
            resources.ApplyResources(this.button71, "button71");
            this.button71.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button71.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button1
            // 
            this.button1.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
            this.button1.QuickAccessKey = "C";
            this.button1.Tag = "DataAppend";
            resources.ApplyResources(this.button1, "button1");
            this.button1.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button1.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button2
            // 
            this.button2.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
            this.button2.QuickAccessKey = "C";
            this.button2.Tag = "ViewCompiler";
            resources.ApplyResources(this.button2, "button2");
            this.button2.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button2.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button29
            // 
            this.button29.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
            this.button29.QuickAccessKey = "C";
            this.button29.Tag = "AbortAcq";
            resources.ApplyResources(this.button29, "button29");
            this.button29.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button29.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button43
            // 
            this.button43.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gear_view;
            this.button43.QuickAccessKey = "C";
            this.button43.Tag = "IsePause";
            resources.ApplyResources(this.button43, "button43");
            this.button43.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button43.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button67
            // 
            this.button67.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gear_view;
            this.button67.QuickAccessKey = "C";
            this.button67.Tag = "IseResume";
            resources.ApplyResources(this.button67, "button67");
            this.button67.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button67.Activate += new System.EventHandler(this.item_Activate);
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
            this.button8.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownSize = new System.Drawing.Size(300, 400);
            this.comboBox1.Tag = "ActiveGeometry";
            // 
            // ribbonARESG2
            // 
            this.ribbonARESG2.ApplicationMenu = this.applicationMenu1;
            this.ribbonARESG2.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("File", "Click here to see everything you can do with your document.", null, true);
            this.ribbonARESG2.ChunkAreaSize = 90;
            this.ribbonARESG2.Controls.Add(this.ribbonTab1);
            this.ribbonARESG2.Controls.Add(this.ribbonTab2);
            this.ribbonARESG2.Controls.Add(this.ribbonTab3);
            resources.ApplyResources(this.ribbonARESG2, "ribbonARESG2");
            this.ribbonARESG2.Name = "ribbonARESG2";
            this.ribbonARESG2.ToolBar = this.quickAccessToolBar1;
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
            // ribbonTab1
            // 
            this.ribbonTab1.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunkExperiment,
            this.ribbonChunk1,
            this.ribbonChunk19});
            resources.ApplyResources(this.ribbonTab1, "ribbonTab1");
            this.ribbonTab1.Name = "ribbonTab1";
            this.ribbonTab1.Tag = "HomeTab";
            // 
            // ribbonChunk19
            // 
            this.ribbonChunk19.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button47,
            this.button48});
            this.ribbonChunk19.Tag = "HomeTabProcedureChunk";
            resources.ApplyResources(this.ribbonChunk19, "ribbonChunk19");
            // 
            // button47
            // 
            this.button47.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.ExpressDocument;
            this.button47.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
            this.button47.Tag = "FileSetupExpress";
            resources.ApplyResources(this.button47, "button47");
            this.button47.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button47.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button48
            // 
            this.button48.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.document_plain;
            this.button48.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
            this.button48.Tag = "FileSetupUnlimitied";
            resources.ApplyResources(this.button48, "button48");
            this.button48.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button48.Activate += new System.EventHandler(this.item_Activate);
            // 
            // ribbonTab2
            // 
            this.ribbonTab2.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk2,
            this.ribbonChunk12,
            this.ribbonChunk15,
            this.advancedARESChunk});
            resources.ApplyResources(this.ribbonTab2, "ribbonTab2");
            this.ribbonTab2.Name = "ribbonTab2";
            this.ribbonTab2.Tag = "InstrumentTab";
            // 
            // ribbonChunk12
            // 
            this.ribbonChunk12.FurtherOptions = false;
            this.ribbonChunk12.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button34,
            this.button24,
            this.button35,
            this.button25,
            this.button39});
            resources.ApplyResources(this.ribbonChunk12, "ribbonChunk12");
            // 
            // button34
            // 
            this.button34.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.button34.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.plugreset;
            this.button34.QuickAccessKey = "S";
            this.button34.Tag = "ResetInstrument";
            resources.ApplyResources(this.button34, "button34");
            this.button34.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button34.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button24
            // 
            this.button24.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.document_chart;
            this.button24.Tag = "DownloadData";
            resources.ApplyResources(this.button24, "button24");
            this.button24.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button24.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button35
            // 
            this.button35.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.button35.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
            this.button35.PopupWidget = this.popup5;
            this.button35.QuickAccessKey = "I";
            this.button35.Tag = "Undefined";
            resources.ApplyResources(this.button35, "button35");
            this.button35.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // popup5
            // 
            this.popup5.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            menu4});
            // 
            // ribbonChunk15
            // 
            this.ribbonChunk15.FurtherOptions = false;
            this.ribbonChunk15.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button31});
            resources.ApplyResources(this.ribbonChunk15, "ribbonChunk15");
            // 
            // advancedARESChunk
            // 
            this.advancedARESChunk.FurtherOptions = false;
            this.advancedARESChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button57,
            this.button40});
            this.advancedARESChunk.Tag = "advancedChunk";
            resources.ApplyResources(this.advancedARESChunk, "advancedARESChunk");
            // 
            // button40
            // 
            this.button40.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.notebook;
            this.button40.QuickAccessKey = "L";
            this.button40.Tag = "ViewDSPLog";
            resources.ApplyResources(this.button40, "button40");
            this.button40.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button40.Activate += new System.EventHandler(this.item_Activate);
            // 
            // button39
            // 
            this.button39.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.data_disk;
            this.button39.QuickAccessKey = "D";
            this.button39.Tag = "DownloadLogArchive";
            resources.ApplyResources(this.button39, "button39");
            this.button39.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            this.button39.Activate += new System.EventHandler(this.item_Activate);
            // 
            // ribbonTab3
            // 
            this.ribbonTab3.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk3});
            resources.ApplyResources(this.ribbonTab3, "ribbonTab3");
            this.ribbonTab3.Name = "ribbonTab3";
            this.ribbonTab3.Tag = "ribbonTabEngineering";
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
            this.button6.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button7
            // 
            this.button7.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
            this.button7.QuickAccessKey = "C";
            this.button7.Tag = "DataAppend";
            resources.ApplyResources(this.button7, "button7");
            this.button7.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button9
            // 
            this.button9.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
            this.button9.QuickAccessKey = "C";
            this.button9.Tag = "ViewCompiler";
            resources.ApplyResources(this.button9, "button9");
            this.button9.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button10
            // 
            this.button10.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
            this.button10.QuickAccessKey = "C";
            this.button10.Tag = "AbortAcq";
            resources.ApplyResources(this.button10, "button10");
            this.button10.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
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
            this.button11.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button13
            // 
            this.button13.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.instrumentsetup;
            this.button13.QuickAccessKey = "C";
            this.button13.Tag = "DataAppend";
            resources.ApplyResources(this.button13, "button13");
            this.button13.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button14
            // 
            this.button14.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
            this.button14.QuickAccessKey = "C";
            this.button14.Tag = "ViewCompiler";
            resources.ApplyResources(this.button14, "button14");
            this.button14.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button15
            // 
            this.button15.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.text_binary;
            this.button15.QuickAccessKey = "C";
            this.button15.Tag = "AbortAcq";
            resources.ApplyResources(this.button15, "button15");
            this.button15.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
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
            this.button41.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // ribbonChunk18
            // 
            this.ribbonChunk18.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button44,
            this.button45,
            this.button46});
            this.ribbonChunk18.Tag = "HomeTabProcedureChunk";
            resources.ApplyResources(this.ribbonChunk18, "ribbonChunk18");
            // 
            // button44
            // 
            this.button44.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.ExpressDocument;
            this.button44.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
            this.button44.Tag = "FileSetupExpress";
            resources.ApplyResources(this.button44, "button44");
            this.button44.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button45
            // 
            this.button45.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.document_plain;
            this.button45.Padding = new Divelements.SandRibbon.WidgetEdges(13, 2, 14, 2);
            this.button45.Tag = "FileSetupUnlimitied";
            resources.ApplyResources(this.button45, "button45");
            this.button45.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // button46
            // 
            this.button46.Image = ((System.Drawing.Image)(resources.GetObject("button46.Image")));
            this.button46.Tag = "ToggleXamlTaf";
            resources.ApplyResources(this.button46, "button46");
            this.button46.TextContentRelation = Divelements.SandRibbon.TextContentRelation.TextUnderImage;
            // 
            // RibbonForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ribbonARESG2);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.ribbonRSAG2);
            this.Name = "RibbonForm";
            this.Tag = "HomeTab";
            this.ribbonRSAG2.ResumeLayout(false);
            this.ribbonARESG2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
