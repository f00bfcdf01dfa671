namespace Trios
{
	public partial class EuphylliaMainForm
	{
		/// <summary>
		/// Creates the form's controls: the ribbon and its items, the client panel that hosts the
		/// dock manager's windows, and the status bar. The ribbon items get their commands and
		/// tags from the ribbon setup code that runs after this.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dockManager1 = new ActiproSoftware.UIStudio.Dock.DockManager();
			this.ribbonManager1 = new Divelements.SandRibbon.RibbonManager();
			this.ribbon1 = new Divelements.SandRibbon.Ribbon();
			this.ribbonTabHome = new Divelements.SandRibbon.RibbonTab();
			this.clientPanel1 = new Divelements.SandRibbon.ClientPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rtb = new System.Windows.Forms.RichTextBox();
			this.label1 = new Divelements.SandRibbon.Label();
			this.buttonGroup1 = new Divelements.SandRibbon.ButtonGroup();
			this.button5 = new Divelements.SandRibbon.Button();
			this.button6 = new Divelements.SandRibbon.Button();
			this.button7 = new Divelements.SandRibbon.Button();
			this.lnkChangeColorScheme = new Divelements.SandRibbon.Hyperlink();
			this.menuItem2 = new Divelements.SandRibbon.MenuItem();
			this.menuItem3 = new Divelements.SandRibbon.MenuItem();
			this.menuItem4 = new Divelements.SandRibbon.MenuItem();
			this.menuItem8 = new Divelements.SandRibbon.MenuItem();
			this.menuItem9 = new Divelements.SandRibbon.MenuItem();
			this.menuItem10 = new Divelements.SandRibbon.MenuItem();
			this.menuItem11 = new Divelements.SandRibbon.MenuItem();
			this.menuItem12 = new Divelements.SandRibbon.MenuItem();
			this.menuItem13 = new Divelements.SandRibbon.MenuItem();
			this.label2 = new Divelements.SandRibbon.Label();
			this.popupInstrument = new Divelements.SandRibbon.Popup();
			this.menuItemInstrument1 = new Divelements.SandRibbon.MenuItem();
			this.lnkSwitchDirection = new Divelements.SandRibbon.Hyperlink();
			this.applicationMenu1 = new Divelements.SandRibbon.ApplicationMenu();
			this.mnuFileNew = new Divelements.SandRibbon.MainMenuItem();
			this.mnuFileOpen = new Divelements.SandRibbon.MainMenuItem();
			this.mnuFileImportText = new Divelements.SandRibbon.MainMenuItem();
			this.mnuFileSave = new Divelements.SandRibbon.MainMenuItem();
			this.mnuFileSaveAs = new Divelements.SandRibbon.MainMenuItem();
			this.menuItem17 = new Divelements.SandRibbon.MenuItem();
			this.mnuFileSaveAll = new Divelements.SandRibbon.MainMenuItem();
			this.popup18 = new Divelements.SandRibbon.Popup();
			this.mainMenuItem4 = new Divelements.SandRibbon.MainMenuItem();
			this.quickAccessToolBar1 = new Divelements.SandRibbon.QuickAccessToolBar();
			this.cmbFontFamily = new Divelements.SandRibbon.ComboBox();
			this.cmbFontSize = new Divelements.SandRibbon.ComboBox();
			this.ribbonTabTable = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk4 = new Divelements.SandRibbon.RibbonChunk();
			this.button28 = new Divelements.SandRibbon.Button();
			this.button29 = new Divelements.SandRibbon.Button();
			this.ribbonTabAnalysis = new Divelements.SandRibbon.RibbonTab();
			this.ribbonTabAnalysisTools = new Divelements.SandRibbon.RibbonTab();
			this.ribbonTabGraph = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk10 = new Divelements.SandRibbon.RibbonChunk();
			this.button36 = new Divelements.SandRibbon.Button();
			this.button48 = new Divelements.SandRibbon.Button();
			this.button75 = new Divelements.SandRibbon.Button();
			this.button74 = new Divelements.SandRibbon.Button();
			this.ribbonChunk13 = new Divelements.SandRibbon.RibbonChunk();
			this.button76 = new Divelements.SandRibbon.Button();
			this.button80 = new Divelements.SandRibbon.Button();
			this.button79 = new Divelements.SandRibbon.Button();
			this.button679 = new Divelements.SandRibbon.Button();
			this.button86 = new Divelements.SandRibbon.Button();
			this.button96 = new Divelements.SandRibbon.Button();
			this.button93 = new Divelements.SandRibbon.Button();
			this.button100 = new Divelements.SandRibbon.Button();
			this.button101 = new Divelements.SandRibbon.Button();
			this.ribbonChunk16 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup7 = new Divelements.SandRibbon.ButtonGroup();
			this.popup9 = new Divelements.SandRibbon.Popup();
			this.menuItem21 = new Divelements.SandRibbon.MenuItem();
			this.menuItem33 = new Divelements.SandRibbon.MenuItem();
			this.menuItem35 = new Divelements.SandRibbon.MenuItem();
			this.button40 = new Divelements.SandRibbon.Button();
			this.button43 = new Divelements.SandRibbon.Button();
			this.button54 = new Divelements.SandRibbon.Button();
			this.ribbonChunkExperiment = new Divelements.SandRibbon.RibbonChunk();
			this.buttonExplorer = new Divelements.SandRibbon.Button();
			this.button9 = new Divelements.SandRibbon.Button();
			this.popup6 = new Divelements.SandRibbon.Popup();
			this.menuItem25 = new Divelements.SandRibbon.MenuItem();
			this.menuItem30 = new Divelements.SandRibbon.MenuItem();
			this.button19 = new Divelements.SandRibbon.Button();
			this.menuItem34 = new Divelements.SandRibbon.MenuItem();
			this.comboBox9 = new Divelements.SandRibbon.ComboBox();
			this.comboBox10 = new Divelements.SandRibbon.ComboBox();
			this.ribbonChunk5 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup13 = new Divelements.SandRibbon.ButtonGroup();
			this.button39 = new Divelements.SandRibbon.Button();
			this.menuItem103 = new Divelements.SandRibbon.MenuItem();
			this.button104 = new Divelements.SandRibbon.Button();
			this.popup24 = new Divelements.SandRibbon.Popup();
			this.menuItem112 = new Divelements.SandRibbon.MenuItem();
			this.menuItem113 = new Divelements.SandRibbon.MenuItem();
			this.buttonGroup14 = new Divelements.SandRibbon.ButtonGroup();
			this.ribbonTabGraphFormat = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk18 = new Divelements.SandRibbon.RibbonChunk();
			this.button106 = new Divelements.SandRibbon.Button();
			this.button110 = new Divelements.SandRibbon.Button();
			this.popup40 = new Divelements.SandRibbon.Popup();
			this.menuItem116 = new Divelements.SandRibbon.MenuItem();
			this.colorPicker5 = new Divelements.SandRibbon.ColorPicker();
			this.menuItem117 = new Divelements.SandRibbon.MenuItem();
			this.menuItem118 = new Divelements.SandRibbon.MenuItem();
			this.popup41 = new Divelements.SandRibbon.Popup();
			this.menuItem120 = new Divelements.SandRibbon.MenuItem();
			this.colorPicker8 = new Divelements.SandRibbon.ColorPicker();
			this.menuItem123 = new Divelements.SandRibbon.MenuItem();
			this.menuItem121 = new Divelements.SandRibbon.MenuItem();
			this.menuItem122 = new Divelements.SandRibbon.MenuItem();
			this.gallery17 = new CalroVex.TriosUI.TriosGallery();
			this.menuItem124 = new Divelements.SandRibbon.MenuItem();
			this.gallery18 = new CalroVex.TriosUI.TriosGallery();
			this.ribbonChunk24 = new Divelements.SandRibbon.RibbonChunk();
			this.button94 = new Divelements.SandRibbon.Button();
			this.buttonGroup15 = new Divelements.SandRibbon.ButtonGroup();
			this.button116 = new Divelements.SandRibbon.Button();
			this.button117 = new Divelements.SandRibbon.Button();
			this.button118 = new Divelements.SandRibbon.Button();
			this.button119 = new Divelements.SandRibbon.Button();
			this.button120 = new Divelements.SandRibbon.Button();
			this.buttonGroup17 = new Divelements.SandRibbon.ButtonGroup();
			this.button122 = new Divelements.SandRibbon.Button();
			this.popup37 = new Divelements.SandRibbon.Popup();
			this.gallery12 = new CalroVex.TriosUI.TriosGallery();
			this.popup44 = new Divelements.SandRibbon.Popup();
			this.button123 = new Divelements.SandRibbon.Button();
			this.button124 = new Divelements.SandRibbon.Button();
			this.button125 = new Divelements.SandRibbon.Button();
			this.comboBox1 = new Divelements.SandRibbon.ComboBox();
			this.button128 = new Divelements.SandRibbon.Button();
			this.ribbonChunk27 = new Divelements.SandRibbon.RibbonChunk();
			this.button126 = new Divelements.SandRibbon.Button();
			this.ribbonChunk28 = new Divelements.SandRibbon.RibbonChunk();
			this.button127 = new Divelements.SandRibbon.Button();
			this.ribbonChunk26 = new Divelements.SandRibbon.RibbonChunk();
			this.menuInstrument = new Divelements.SandRibbon.Menu();
			this.menuItem128 = new Divelements.SandRibbon.MenuItem();
			this.menuItem129 = new Divelements.SandRibbon.MenuItem();
			this.menuItem130 = new Divelements.SandRibbon.MenuItem();
			this.button92 = new Divelements.SandRibbon.Button();
			this.popup42 = new Divelements.SandRibbon.Popup();
			this.menuItem131 = new Divelements.SandRibbon.MenuItem();
			this.menuItem132 = new Divelements.SandRibbon.MenuItem();
			this.menuItem133 = new Divelements.SandRibbon.MenuItem();
			this.ribbonChunk30 = new Divelements.SandRibbon.RibbonChunk();
			this.comboBox3 = new Divelements.SandRibbon.ComboBox();
			this.ribbonChunk31 = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk32 = new Divelements.SandRibbon.RibbonChunk();
			this.button134 = new Divelements.SandRibbon.Button();
			this.button135 = new Divelements.SandRibbon.Button();
			this.mnuFileCloseDoc = new Divelements.SandRibbon.MainMenuItem();
			this.menuItem76 = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItem5 = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemExport = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemMSWord = new Divelements.SandRibbon.MainMenuItem();
			this.button4 = new Divelements.SandRibbon.Button();
			this.popup35 = new Divelements.SandRibbon.Popup();
			this.menuItem119 = new Divelements.SandRibbon.MenuItem();
			this.menuItem135 = new Divelements.SandRibbon.MenuItem();
			this.menuItem140 = new Divelements.SandRibbon.MenuItem();
			this.menuItem141 = new Divelements.SandRibbon.MenuItem();
			this.mainMenuItemPrint = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemPrintView = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemPrintPreviewView = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemPrintPDF = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemSavePDF = new Divelements.SandRibbon.MainMenuItem();
			this.button44 = new Divelements.SandRibbon.Button();
			this.ribbonTabTTS = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk34 = new Divelements.SandRibbon.RibbonChunk();
			this.button45 = new Divelements.SandRibbon.Button();
			this.button46 = new Divelements.SandRibbon.Button();
			this.button64 = new Divelements.SandRibbon.Button();
			this.button136 = new Divelements.SandRibbon.Button();
			this.ribbonChunk36 = new Divelements.SandRibbon.RibbonChunk();
			this.button138 = new Divelements.SandRibbon.Button();
			this.button139 = new Divelements.SandRibbon.Button();
			this.buttonGroup10 = new Divelements.SandRibbon.ButtonGroup();
			this.button140 = new Divelements.SandRibbon.Button();
			this.button141 = new Divelements.SandRibbon.Button();
			this.button142 = new Divelements.SandRibbon.Button();
			this.button143 = new Divelements.SandRibbon.Button();
			this.button144 = new Divelements.SandRibbon.Button();
			this.button145 = new Divelements.SandRibbon.Button();
			this.button146 = new Divelements.SandRibbon.Button();
			this.button147 = new Divelements.SandRibbon.Button();
			this.button148 = new Divelements.SandRibbon.Button();
			this.button149 = new Divelements.SandRibbon.Button();
			this.buttonGroup22 = new Divelements.SandRibbon.ButtonGroup();
			this.buttonGroup23 = new Divelements.SandRibbon.ButtonGroup();
			this.explorerChunk = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk35 = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk37 = new Divelements.SandRibbon.RibbonChunk();
			this.button50 = new Divelements.SandRibbon.Button();
			this.popup8 = new Divelements.SandRibbon.Popup();
			this.button58 = new Divelements.SandRibbon.Button();
			this.mainMenuItemPlainCSV = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemPlainFull = new Divelements.SandRibbon.MainMenuItem();
			this.buttonGroup26 = new Divelements.SandRibbon.ButtonGroup();
			this.button137 = new Divelements.SandRibbon.Button();
			this.button150 = new Divelements.SandRibbon.Button();
			this.popup33 = new Divelements.SandRibbon.Popup();
			this.menuItem125 = new Divelements.SandRibbon.MenuItem();
			this.menuItem127 = new Divelements.SandRibbon.MenuItem();
			this.button67 = new Divelements.SandRibbon.Button();
			this.ribbonChunk3 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup27 = new Divelements.SandRibbon.ButtonGroup();
			this.button98 = new Divelements.SandRibbon.Button();
			this.button151 = new Divelements.SandRibbon.Button();
			this.popup36 = new Divelements.SandRibbon.Popup();
			this.menuItem134 = new Divelements.SandRibbon.MenuItem();
			this.menuItem136 = new Divelements.SandRibbon.MenuItem();
			this.ribbonChunk41 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup29 = new Divelements.SandRibbon.ButtonGroup();
			this.button158 = new Divelements.SandRibbon.Button();
			this.ribbonChunk12 = new Divelements.SandRibbon.RibbonChunk();
			this.button69 = new Divelements.SandRibbon.Button();
			this.statBar1 = new Divelements.SandRibbon.StatusBar();
			this.mainMenuItemImage = new Divelements.SandRibbon.MainMenuItem();
			this.ribbonChunk33 = new Divelements.SandRibbon.RibbonChunk();
			this.button14 = new Divelements.SandRibbon.Button();
			this.popup13 = new Divelements.SandRibbon.Popup();
			this.button24 = new Divelements.SandRibbon.Button();
			this.button52 = new Divelements.SandRibbon.Button();
			this.ribbonTabFTRheology = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk40 = new Divelements.SandRibbon.RibbonChunk();
			this.button53 = new Divelements.SandRibbon.Button();
			this.button152 = new Divelements.SandRibbon.Button();
			this.button153 = new Divelements.SandRibbon.Button();
			this.popup49 = new Divelements.SandRibbon.Popup();
			this.menuItem73 = new Divelements.SandRibbon.MenuItem();
			this.menuItem77 = new Divelements.SandRibbon.MenuItem();
			this.menuItem94 = new Divelements.SandRibbon.MenuItem();
			this.menuItem96 = new Divelements.SandRibbon.MenuItem();
			this.menuItem97 = new Divelements.SandRibbon.MenuItem();
			this.menuItem98 = new Divelements.SandRibbon.MenuItem();
			this.menuItem99 = new Divelements.SandRibbon.MenuItem();
			this.menuItem105 = new Divelements.SandRibbon.MenuItem();
			this.menuItem106 = new Divelements.SandRibbon.MenuItem();
			this.ribbonTabMWD = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk43 = new Divelements.SandRibbon.RibbonChunk();
			this.button159 = new Divelements.SandRibbon.Button();
			this.button160 = new Divelements.SandRibbon.Button();
			this.button161 = new Divelements.SandRibbon.Button();
			this.buttonGroup19 = new Divelements.SandRibbon.ButtonGroup();
			this.button162 = new Divelements.SandRibbon.Button();
			this.button163 = new Divelements.SandRibbon.Button();
			this.popup64 = new Divelements.SandRibbon.Popup();
			this.menuItem211 = new Divelements.SandRibbon.MenuItem();
			this.menuItem212 = new Divelements.SandRibbon.MenuItem();
			this.menuItem213 = new Divelements.SandRibbon.MenuItem();
			this.menuItem214 = new Divelements.SandRibbon.MenuItem();
			this.menuItem215 = new Divelements.SandRibbon.MenuItem();
			this.menuItem216 = new Divelements.SandRibbon.MenuItem();
			this.menuItem217 = new Divelements.SandRibbon.MenuItem();
			this.menuItem218 = new Divelements.SandRibbon.MenuItem();
			this.menuItem219 = new Divelements.SandRibbon.MenuItem();
			this.menuItem220 = new Divelements.SandRibbon.MenuItem();
			this.menuItem221 = new Divelements.SandRibbon.MenuItem();
			this.menuItem222 = new Divelements.SandRibbon.MenuItem();
			this.menuItem223 = new Divelements.SandRibbon.MenuItem();
			this.menuItem224 = new Divelements.SandRibbon.MenuItem();
			this.menuItem225 = new Divelements.SandRibbon.MenuItem();
			this.menuItem226 = new Divelements.SandRibbon.MenuItem();
			this.menuItem227 = new Divelements.SandRibbon.MenuItem();
			this.menuItem228 = new Divelements.SandRibbon.MenuItem();
			this.menuItem229 = new Divelements.SandRibbon.MenuItem();
			this.menuItem230 = new Divelements.SandRibbon.MenuItem();
			this.menuItem231 = new Divelements.SandRibbon.MenuItem();
			this.menuItem232 = new Divelements.SandRibbon.MenuItem();
			this.menuItem233 = new Divelements.SandRibbon.MenuItem();
			this.menuItem234 = new Divelements.SandRibbon.MenuItem();
			this.menuItem235 = new Divelements.SandRibbon.MenuItem();
			this.menuItem236 = new Divelements.SandRibbon.MenuItem();
			this.menuItem237 = new Divelements.SandRibbon.MenuItem();
			this.menuItem238 = new Divelements.SandRibbon.MenuItem();
			this.menuItem239 = new Divelements.SandRibbon.MenuItem();
			this.menuItem240 = new Divelements.SandRibbon.MenuItem();
			this.menuItem241 = new Divelements.SandRibbon.MenuItem();
			this.menuItem242 = new Divelements.SandRibbon.MenuItem();
			this.menuItem243 = new Divelements.SandRibbon.MenuItem();
			this.menuItem244 = new Divelements.SandRibbon.MenuItem();
			this.menuItem245 = new Divelements.SandRibbon.MenuItem();
			this.ribbonChunk44 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup28 = new Divelements.SandRibbon.ButtonGroup();
			this.button164 = new Divelements.SandRibbon.Button();
			this.button165 = new Divelements.SandRibbon.Button();
			this.buttonGroup30 = new Divelements.SandRibbon.ButtonGroup();
			this.button166 = new Divelements.SandRibbon.Button();
			this.ribbonChunk49 = new Divelements.SandRibbon.RibbonChunk();
			this.button173 = new Divelements.SandRibbon.Button();
			this.ribbonChunk45 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup31 = new Divelements.SandRibbon.ButtonGroup();
			this.button169 = new Divelements.SandRibbon.Button();
			this.button170 = new Divelements.SandRibbon.Button();
			this.popup54 = new Divelements.SandRibbon.Popup();
			this.menuItem104 = new Divelements.SandRibbon.MenuItem();
			this.menuItem109 = new Divelements.SandRibbon.MenuItem();
			this.ribbonChunk48 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup32 = new Divelements.SandRibbon.ButtonGroup();
			this.button171 = new Divelements.SandRibbon.Button();
			this.button172 = new Divelements.SandRibbon.Button();
			this.popup55 = new Divelements.SandRibbon.Popup();
			this.menuItem146 = new Divelements.SandRibbon.MenuItem();
			this.menuItem147 = new Divelements.SandRibbon.MenuItem();
			this.button178 = new Divelements.SandRibbon.Button();
			this.button180 = new Divelements.SandRibbon.Button();
			this.button181 = new Divelements.SandRibbon.Button();
			this.buttonGroup36 = new Divelements.SandRibbon.ButtonGroup();
			this.button177 = new Divelements.SandRibbon.Button();
			this.button179 = new Divelements.SandRibbon.Button();
			this.button22 = new Divelements.SandRibbon.Button();
			this.menuItem14 = new Divelements.SandRibbon.MenuItem();
			this.buttonGroup18 = new Divelements.SandRibbon.ButtonGroup();
			this.button20 = new Divelements.SandRibbon.Button();
			this.mainMenuItemExcelExport = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemXmlExport = new Divelements.SandRibbon.MainMenuItem();
			this.ribbonChunk8 = new Divelements.SandRibbon.RibbonChunk();
			this.button77 = new Divelements.SandRibbon.Button();
			this.buttonGroup24 = new Divelements.SandRibbon.ButtonGroup();
			this.button97 = new Divelements.SandRibbon.Button();
			this.button111 = new Divelements.SandRibbon.Button();
			this.button183 = new Divelements.SandRibbon.Button();
			this.menuItem26 = new Divelements.SandRibbon.MenuItem();
			this.button184 = new Divelements.SandRibbon.Button();
			this.popup16 = new Divelements.SandRibbon.Popup();
			this.ribbonChunk51 = new Divelements.SandRibbon.RibbonChunk();
			this.menuItem152 = new Divelements.SandRibbon.MenuItem();
			this.menuItem153 = new Divelements.SandRibbon.MenuItem();
			this.menuItem154 = new Divelements.SandRibbon.MenuItem();
			this.menuItem155 = new Divelements.SandRibbon.MenuItem();
			this.buttonGroup38 = new Divelements.SandRibbon.ButtonGroup();
			this.button188 = new Divelements.SandRibbon.Button();
			this.button189 = new Divelements.SandRibbon.Button();
			this.popup17 = new Divelements.SandRibbon.Popup();
			this.menuItem156 = new Divelements.SandRibbon.MenuItem();
			this.menuItem157 = new Divelements.SandRibbon.MenuItem();
			this.menuItem158 = new Divelements.SandRibbon.MenuItem();
			this.menuItem159 = new Divelements.SandRibbon.MenuItem();
			this.menuItem160 = new Divelements.SandRibbon.MenuItem();
			this.button190 = new Divelements.SandRibbon.Button();
			this.popup19 = new Divelements.SandRibbon.Popup();
			this.menuItem161 = new Divelements.SandRibbon.MenuItem();
			this.menuItem162 = new Divelements.SandRibbon.MenuItem();
			this.menuItem163 = new Divelements.SandRibbon.MenuItem();
			this.menuItem164 = new Divelements.SandRibbon.MenuItem();
			this.button191 = new Divelements.SandRibbon.Button();
			this.popup20 = new Divelements.SandRibbon.Popup();
			this.menuItem166 = new Divelements.SandRibbon.MenuItem();
			this.menuItem167 = new Divelements.SandRibbon.MenuItem();
			this.menuItem168 = new Divelements.SandRibbon.MenuItem();
			this.menuItem169 = new Divelements.SandRibbon.MenuItem();
			this.menuItem170 = new Divelements.SandRibbon.MenuItem();
			this.button193 = new Divelements.SandRibbon.Button();
			this.popup57 = new Divelements.SandRibbon.Popup();
			this.menuItem176 = new Divelements.SandRibbon.MenuItem();
			this.menuItem177 = new Divelements.SandRibbon.MenuItem();
			this.menuItem178 = new Divelements.SandRibbon.MenuItem();
			this.menuItem179 = new Divelements.SandRibbon.MenuItem();
			this.button194 = new Divelements.SandRibbon.Button();
			this.ribbonChunk53 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup42 = new Divelements.SandRibbon.ButtonGroup();
			this.buttonGroup39 = new Divelements.SandRibbon.ButtonGroup();
			this.button195 = new Divelements.SandRibbon.Button();
			this.button196 = new Divelements.SandRibbon.Button();
			this.button197 = new Divelements.SandRibbon.Button();
			this.button198 = new Divelements.SandRibbon.Button();
			this.menuItem180 = new Divelements.SandRibbon.MenuItem();
			this.menuItem181 = new Divelements.SandRibbon.MenuItem();
			this.buttonGroup40 = new Divelements.SandRibbon.ButtonGroup();
			this.buttonGroup41 = new Divelements.SandRibbon.ButtonGroup();
			this.buttonSpeedTest = new Divelements.SandRibbon.Button();
			this.buttonSpeedTestStop = new Divelements.SandRibbon.Button();
			this.buttonGroup43 = new Divelements.SandRibbon.ButtonGroup();
			this.button103 = new Divelements.SandRibbon.Button();
			this.button199 = new Divelements.SandRibbon.Button();
			this.button200 = new Divelements.SandRibbon.Button();
			this.menuItem200 = new Divelements.SandRibbon.MenuItem();
			this.menuItem201 = new Divelements.SandRibbon.MenuItem();
			this.ribbonChunk55 = new Divelements.SandRibbon.RibbonChunk();
			this.comboBox2 = new Divelements.SandRibbon.ComboBox();
			this.button205 = new Divelements.SandRibbon.Button();
			this.button206 = new Divelements.SandRibbon.Button();
			this.checkBox27 = new Divelements.SandRibbon.CheckBox();
			this.checkBox28 = new Divelements.SandRibbon.CheckBox();
			this.button204 = new Divelements.SandRibbon.Button();
			this.button203 = new Divelements.SandRibbon.Button();
			this.ribbonChunk56 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup45 = new Divelements.SandRibbon.ButtonGroup();
			this.button209 = new Divelements.SandRibbon.Button();
			this.button210 = new Divelements.SandRibbon.Button();
			this.button211 = new Divelements.SandRibbon.Button();
			this.button212 = new Divelements.SandRibbon.Button();
			this.buttonGroup47 = new Divelements.SandRibbon.ButtonGroup();
			this.button214 = new Divelements.SandRibbon.Button();
			this.button213 = new Divelements.SandRibbon.Button();
			this.ribbonChunk57 = new Divelements.SandRibbon.RibbonChunk();
			this.button215 = new Divelements.SandRibbon.Button();
			this.ribbonTab1 = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk69 = new Divelements.SandRibbon.RibbonChunk();
			this.button253 = new Divelements.SandRibbon.Button();
			this.ribbonChunk70 = new Divelements.SandRibbon.RibbonChunk();
			this.button254 = new Divelements.SandRibbon.Button();
			this.button255 = new Divelements.SandRibbon.Button();
			this.ribbonChunk71 = new Divelements.SandRibbon.RibbonChunk();
			this.button256 = new Divelements.SandRibbon.Button();
			this.button257 = new Divelements.SandRibbon.Button();
			this.button258 = new Divelements.SandRibbon.Button();
			this.ribbonChunk72 = new Divelements.SandRibbon.RibbonChunk();
			this.button269 = new Divelements.SandRibbon.Button();
			this.buttonGroup55 = new Divelements.SandRibbon.ButtonGroup();
			this.button261 = new Divelements.SandRibbon.Button();
			this.button262 = new Divelements.SandRibbon.Button();
			this.button263 = new Divelements.SandRibbon.Button();
			this.button264 = new Divelements.SandRibbon.Button();
			this.buttonGroup56 = new Divelements.SandRibbon.ButtonGroup();
			this.button265 = new Divelements.SandRibbon.Button();
			this.button266 = new Divelements.SandRibbon.Button();
			this.button267 = new Divelements.SandRibbon.Button();
			this.button268 = new Divelements.SandRibbon.Button();
			this.buttonGroup54 = new Divelements.SandRibbon.ButtonGroup();
			this.button259 = new Divelements.SandRibbon.Button();
			this.button260 = new Divelements.SandRibbon.Button();
			this.ribbonChunk73 = new Divelements.SandRibbon.RibbonChunk();
			this.button270 = new Divelements.SandRibbon.Button();
			this.ribbonChunk58 = new Divelements.SandRibbon.RibbonChunk();
			this.button216 = new Divelements.SandRibbon.Button();
			this.ribbonChunk59 = new Divelements.SandRibbon.RibbonChunk();
			this.button217 = new Divelements.SandRibbon.Button();
			this.buttonGroup48 = new Divelements.SandRibbon.ButtonGroup();
			this.button218 = new Divelements.SandRibbon.Button();
			this.button219 = new Divelements.SandRibbon.Button();
			this.button220 = new Divelements.SandRibbon.Button();
			this.button221 = new Divelements.SandRibbon.Button();
			this.buttonGroup49 = new Divelements.SandRibbon.ButtonGroup();
			this.button222 = new Divelements.SandRibbon.Button();
			this.button223 = new Divelements.SandRibbon.Button();
			this.button224 = new Divelements.SandRibbon.Button();
			this.button225 = new Divelements.SandRibbon.Button();
			this.buttonGroup50 = new Divelements.SandRibbon.ButtonGroup();
			this.button226 = new Divelements.SandRibbon.Button();
			this.button227 = new Divelements.SandRibbon.Button();
			this.ribbonChunk60 = new Divelements.SandRibbon.RibbonChunk();
			this.button228 = new Divelements.SandRibbon.Button();
			this.button229 = new Divelements.SandRibbon.Button();
			this.button230 = new Divelements.SandRibbon.Button();
			this.ribbonChunk61 = new Divelements.SandRibbon.RibbonChunk();
			this.button231 = new Divelements.SandRibbon.Button();
			this.button232 = new Divelements.SandRibbon.Button();
			this.ribbonChunk62 = new Divelements.SandRibbon.RibbonChunk();
			this.button233 = new Divelements.SandRibbon.Button();
			this.ribbonChunk63 = new Divelements.SandRibbon.RibbonChunk();
			this.button234 = new Divelements.SandRibbon.Button();
			this.ribbonChunk64 = new Divelements.SandRibbon.RibbonChunk();
			this.button235 = new Divelements.SandRibbon.Button();
			this.button236 = new Divelements.SandRibbon.Button();
			this.ribbonChunk65 = new Divelements.SandRibbon.RibbonChunk();
			this.button237 = new Divelements.SandRibbon.Button();
			this.button238 = new Divelements.SandRibbon.Button();
			this.button239 = new Divelements.SandRibbon.Button();
			this.ribbonChunk66 = new Divelements.SandRibbon.RibbonChunk();
			this.button240 = new Divelements.SandRibbon.Button();
			this.buttonGroup51 = new Divelements.SandRibbon.ButtonGroup();
			this.button241 = new Divelements.SandRibbon.Button();
			this.button242 = new Divelements.SandRibbon.Button();
			this.button243 = new Divelements.SandRibbon.Button();
			this.button244 = new Divelements.SandRibbon.Button();
			this.buttonGroup52 = new Divelements.SandRibbon.ButtonGroup();
			this.button245 = new Divelements.SandRibbon.Button();
			this.button246 = new Divelements.SandRibbon.Button();
			this.button247 = new Divelements.SandRibbon.Button();
			this.button248 = new Divelements.SandRibbon.Button();
			this.buttonGroup53 = new Divelements.SandRibbon.ButtonGroup();
			this.button249 = new Divelements.SandRibbon.Button();
			this.button250 = new Divelements.SandRibbon.Button();
			this.ribbonChunk67 = new Divelements.SandRibbon.RibbonChunk();
			this.button251 = new Divelements.SandRibbon.Button();
			this.ribbonChunk68 = new Divelements.SandRibbon.RibbonChunk();
			this.button252 = new Divelements.SandRibbon.Button();
			this.ribbonChunk75 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup57 = new Divelements.SandRibbon.ButtonGroup();
			this.button272 = new Divelements.SandRibbon.Button();
			this.popup61 = new Divelements.SandRibbon.Popup();
			this.menuItem202 = new Divelements.SandRibbon.MenuItem();
			this.menuItem203 = new Divelements.SandRibbon.MenuItem();
			this.menuItem204 = new Divelements.SandRibbon.MenuItem();
			this.button273 = new Divelements.SandRibbon.Button();
			this.popup62 = new Divelements.SandRibbon.Popup();
			this.menuItem205 = new Divelements.SandRibbon.MenuItem();
			this.menuItem206 = new Divelements.SandRibbon.MenuItem();
			this.menuItem207 = new Divelements.SandRibbon.MenuItem();
			this.button274 = new Divelements.SandRibbon.Button();
			this.popup63 = new Divelements.SandRibbon.Popup();
			this.menuItem208 = new Divelements.SandRibbon.MenuItem();
			this.menuItem209 = new Divelements.SandRibbon.MenuItem();
			this.checkBox29 = new Divelements.SandRibbon.CheckBox();
			this.button156 = new Divelements.SandRibbon.Button();
			this.button280 = new Divelements.SandRibbon.Button();
			this.popup11 = new Divelements.SandRibbon.Popup();
			this.menuItem28 = new Divelements.SandRibbon.MenuItem();
			this.menuItem29 = new Divelements.SandRibbon.MenuItem();
			this.menuItem107 = new Divelements.SandRibbon.MenuItem();
			this.menuItem110 = new Divelements.SandRibbon.MenuItem();
			this.menuItem111 = new Divelements.SandRibbon.MenuItem();
			this.button157 = new Divelements.SandRibbon.Button();
			this.popup47 = new Divelements.SandRibbon.Popup();
			this.menuItem115 = new Divelements.SandRibbon.MenuItem();
			this.menuItem142 = new Divelements.SandRibbon.MenuItem();
			this.menuItem143 = new Divelements.SandRibbon.MenuItem();
			this.ribbonChunk79 = new Divelements.SandRibbon.RibbonChunk();
			this.button32 = new Divelements.SandRibbon.Button();
			this.button33 = new Divelements.SandRibbon.Button();
			this.buttonGroup6 = new Divelements.SandRibbon.ButtonGroup();
			this.buttonGroup60 = new Divelements.SandRibbon.ButtonGroup();
			this.button11 = new Divelements.SandRibbon.Button();
			this.ribbonChunk1 = new Divelements.SandRibbon.RibbonChunk();
			this.button8 = new Divelements.SandRibbon.Button();
			this.button56 = new Divelements.SandRibbon.Button();
			this.button271 = new Divelements.SandRibbon.Button();
			this.ribbonChunk19 = new Divelements.SandRibbon.RibbonChunk();
			this.apexRibbonChunk = new Divelements.SandRibbon.RibbonChunk();
			this.button62 = new Divelements.SandRibbon.Button();
			this.apexGraph = new Divelements.SandRibbon.Button();
			this.button61 = new Divelements.SandRibbon.Button();
			this.button25 = new Divelements.SandRibbon.Button();
			this.button281 = new Divelements.SandRibbon.Button();
			this.ribbonChunk11 = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk100 = new Divelements.SandRibbon.RibbonChunk();
			this.button57 = new Divelements.SandRibbon.Button();
			this.button1000 = new Divelements.SandRibbon.Button();
			this.button3 = new Divelements.SandRibbon.Button();
			this.ribbonChunk74 = new Divelements.SandRibbon.RibbonChunk();
			this.popup5 = new Divelements.SandRibbon.Popup();
			this.menuItem27 = new Divelements.SandRibbon.MenuItem();
			this.menuItem31 = new Divelements.SandRibbon.MenuItem();
			this.menuItem36 = new Divelements.SandRibbon.MenuItem();
			this.menuItem37 = new Divelements.SandRibbon.MenuItem();
			this.menuItem47 = new Divelements.SandRibbon.MenuItem();
			this.menuItem48 = new Divelements.SandRibbon.MenuItem();
			this.menuItem51 = new Divelements.SandRibbon.MenuItem();
			this.menuItem54 = new Divelements.SandRibbon.MenuItem();
			this.menuItem55 = new Divelements.SandRibbon.MenuItem();
			this.menuItem56 = new Divelements.SandRibbon.MenuItem();
			this.menuItem57 = new Divelements.SandRibbon.MenuItem();
			this.menuItem49 = new Divelements.SandRibbon.MenuItem();
			this.menuItem52 = new Divelements.SandRibbon.MenuItem();
			this.menuItem50 = new Divelements.SandRibbon.MenuItem();
			this.menuItem53 = new Divelements.SandRibbon.MenuItem();
			this.menuItem58 = new Divelements.SandRibbon.MenuItem();
			this.menuItem59 = new Divelements.SandRibbon.MenuItem();
			this.menuItem60 = new Divelements.SandRibbon.MenuItem();
			this.menuItem62 = new Divelements.SandRibbon.MenuItem();
			this.menuItem63 = new Divelements.SandRibbon.MenuItem();
			this.menuItem64 = new Divelements.SandRibbon.MenuItem();
			this.menuItem65 = new Divelements.SandRibbon.MenuItem();
			this.legendTextColorGallery = new CalroVex.TriosUI.TriosGallery();
			this.shortcut2 = new Divelements.SandRibbon.Shortcut();
			this.shortcut3 = new Divelements.SandRibbon.Shortcut();
			this.shortcut4 = new Divelements.SandRibbon.Shortcut();
			this.menuItem1 = new Divelements.SandRibbon.MenuItem();
			this.menuItem210 = new Divelements.SandRibbon.MenuItem();
			this.menuItem7 = new Divelements.SandRibbon.MenuItem();
			this.menuItem66 = new Divelements.SandRibbon.MenuItem();
			this.menuItem67 = new Divelements.SandRibbon.MenuItem();
			this.menuItem68 = new Divelements.SandRibbon.MenuItem();
			this.ribbonChunk9 = new Divelements.SandRibbon.RibbonChunk();
			this.button2 = new Divelements.SandRibbon.Button();
			this.button10 = new Divelements.SandRibbon.Button();
			this.ribbonChunk2 = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk6 = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk7 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup2 = new Divelements.SandRibbon.ButtonGroup();
			this.ribbonChunk14 = new Divelements.SandRibbon.RibbonChunk();
			this.checkBox1 = new Divelements.SandRibbon.CheckBox();
			this.checkBox2 = new Divelements.SandRibbon.CheckBox();
			this.checkBox3 = new Divelements.SandRibbon.CheckBox();
			this.checkBox4 = new Divelements.SandRibbon.CheckBox();
			this.checkBox5 = new Divelements.SandRibbon.CheckBox();
			this.checkBox6 = new Divelements.SandRibbon.CheckBox();
			this.menuItem5 = new Divelements.SandRibbon.MenuItem();
			this.button1 = new Divelements.SandRibbon.Button();
			this.menuItemAddToQuickAccessToolbar = new Divelements.SandRibbon.MenuItem();
			this.menuItemRemoveFromQuickAccessToolbar = new Divelements.SandRibbon.MenuItem();
			this.menuItemShowQuickAccessToolbarBelowRibbon = new Divelements.SandRibbon.MenuItem();
			this.menuItemShowQuickAccessToolbarAboveRibbon = new Divelements.SandRibbon.MenuItem();
			this.menuItemMinimizeRibbon = new Divelements.SandRibbon.MenuItem();
			this.button13 = new Divelements.SandRibbon.Button();
			this.triosGallery1 = new CalroVex.TriosUI.TriosGallery();
			this.popup1 = new Divelements.SandRibbon.Popup();
			this.button12 = new Divelements.SandRibbon.Button();
			this.menuItem6 = new Divelements.SandRibbon.MenuItem();
			this.menuItem15 = new Divelements.SandRibbon.MenuItem();
			this.button16 = new Divelements.SandRibbon.Button();
			this.mainMenuItemParameter = new Divelements.SandRibbon.MainMenuItem();
			this.button15 = new Divelements.SandRibbon.Button();
			this.mainMenuItemPageSetup = new Divelements.SandRibbon.MainMenuItem();
			this.ribbonTab3 = new Divelements.SandRibbon.RibbonTab();
			this.button18 = new Divelements.SandRibbon.Button();
			this.button21 = new Divelements.SandRibbon.Button();
			this.button26 = new Divelements.SandRibbon.Button();
			this.button31 = new Divelements.SandRibbon.Button();
			this.button34 = new Divelements.SandRibbon.Button();
			this.mainMenuItemPrintPDFAllViews = new Divelements.SandRibbon.MainMenuItem();
			this.menuItem16 = new Divelements.SandRibbon.MenuItem();
			this.menuItem18 = new Divelements.SandRibbon.MenuItem();
			this.menuItem19 = new Divelements.SandRibbon.MenuItem();
			this.menuItem20 = new Divelements.SandRibbon.MenuItem();
			this.button17 = new Divelements.SandRibbon.Button();
			this.ribbonTabReportFormat = new Divelements.SandRibbon.RibbonTab();
			this.ribbonTabReportGraphFormat = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk38 = new Divelements.SandRibbon.RibbonChunk();
			this.checkBox9 = new Divelements.SandRibbon.CheckBox();
			this.ribbonChunk47 = new Divelements.SandRibbon.RibbonChunk();
			this.button49 = new Divelements.SandRibbon.Button();
			this.ribbonChunk39 = new Divelements.SandRibbon.RibbonChunk();
			this.checkBox12 = new Divelements.SandRibbon.CheckBox();
			this.ribbonChunk46 = new Divelements.SandRibbon.RibbonChunk();
			this.checkBox13 = new Divelements.SandRibbon.CheckBox();
			this.ribbonChunk82 = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk80 = new Divelements.SandRibbon.RibbonChunk();
			this.ribbonChunk81 = new Divelements.SandRibbon.RibbonChunk();
			this._btnPaste = new Divelements.SandRibbon.Button();
			this._btnCut = new Divelements.SandRibbon.Button();
			this._btnCopy = new Divelements.SandRibbon.Button();
			this.button41 = new Divelements.SandRibbon.Button();
			this.comboBoxFontSize = new Divelements.SandRibbon.ComboBox();
			this.buttonGroup4 = new Divelements.SandRibbon.ButtonGroup();
			this._btnFontBold = new Divelements.SandRibbon.Button();
			this._btnFontItalic = new Divelements.SandRibbon.Button();
			this._btnFontUnderline = new Divelements.SandRibbon.Button();
			this._btnFontStrikethrough = new Divelements.SandRibbon.Button();
			this._btnFontSubScript = new Divelements.SandRibbon.Button();
			this._btnFontSuperScript = new Divelements.SandRibbon.Button();
			this.buttonGroup5 = new Divelements.SandRibbon.ButtonGroup();
			this.button68 = new Divelements.SandRibbon.Button();
			this.button70 = new Divelements.SandRibbon.Button();
			this.popup3 = new Divelements.SandRibbon.Popup();
			this.gallery1 = new CalroVex.TriosUI.TriosGallery();
			this.button85 = new Divelements.SandRibbon.Button();
			this.button87 = new Divelements.SandRibbon.Button();
			this.popup10 = new Divelements.SandRibbon.Popup();
			this.button88 = new Divelements.SandRibbon.Button();
			this.popup12 = new Divelements.SandRibbon.Popup();
			this.button89 = new Divelements.SandRibbon.Button();
			this.popup14 = new Divelements.SandRibbon.Popup();
			this.button35 = new Divelements.SandRibbon.Button();
			this.ribbonChunk22 = new Divelements.SandRibbon.RibbonChunk();
			this.button37 = new Divelements.SandRibbon.Button();
			this.userScriptButtonTab = new CalroVex.TriosUI.SerializableRibbonTab();
			this.ribbonChunk23 = new Divelements.SandRibbon.RibbonChunk();
			this.button38 = new Divelements.SandRibbon.Button();
			this.mainMenuItemNewReportDocument = new Divelements.SandRibbon.MainMenuItem();
			this.ribbonChunk25 = new Divelements.SandRibbon.RibbonChunk();
			this.button42 = new Divelements.SandRibbon.Button();
			this.popup2 = new Divelements.SandRibbon.Popup();
			this.button47 = new Divelements.SandRibbon.Button();
			this.popup4 = new Divelements.SandRibbon.Popup();
			this.button55 = new Divelements.SandRibbon.Button();
			this.popup7 = new Divelements.SandRibbon.Popup();
			this.ribbonChunk29 = new Divelements.SandRibbon.RibbonChunk();
			this.button59 = new Divelements.SandRibbon.Button();
			this.popup15 = new Divelements.SandRibbon.Popup();
			this.menuItem22 = new Divelements.SandRibbon.MenuItem();
			this.menuItem23 = new Divelements.SandRibbon.MenuItem();
			this.menuItem24 = new Divelements.SandRibbon.MenuItem();
			this.button63 = new Divelements.SandRibbon.Button();
			this.button65 = new Divelements.SandRibbon.Button();
			this.button66 = new Divelements.SandRibbon.Button();
			this.button72 = new Divelements.SandRibbon.Button();
			this.button73 = new Divelements.SandRibbon.Button();
			this.button81 = new Divelements.SandRibbon.Button();
			this.button82 = new Divelements.SandRibbon.Button();
			this.button83 = new Divelements.SandRibbon.Button();
			this.button90 = new Divelements.SandRibbon.Button();
			this.button91 = new Divelements.SandRibbon.Button();
			this.popup21 = new Divelements.SandRibbon.Popup();
			this.gallery5 = new CalroVex.TriosUI.TriosGallery();
			this.popup22 = new Divelements.SandRibbon.Popup();
			this.gallery10 = new CalroVex.TriosUI.TriosGallery();
			this.mainMenuItemTextExport = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItemCSV = new Divelements.SandRibbon.MainMenuItem();
			this.menuItem43 = new Divelements.SandRibbon.MenuItem();
			this.menuItem44 = new Divelements.SandRibbon.MenuItem();
			this.menuItem45 = new Divelements.SandRibbon.MenuItem();
			this.menuItem46 = new Divelements.SandRibbon.MenuItem();
			this.menuItem61 = new Divelements.SandRibbon.MenuItem();
			this.menuItem69 = new Divelements.SandRibbon.MenuItem();
			this.menuItem70 = new Divelements.SandRibbon.MenuItem();
			this.menuItem75 = new Divelements.SandRibbon.MenuItem();
			this.menuItem78 = new Divelements.SandRibbon.MenuItem();
			this.menuItem79 = new Divelements.SandRibbon.MenuItem();
			this.menuItem71 = new Divelements.SandRibbon.MenuItem();
			this.menuItem72 = new Divelements.SandRibbon.MenuItem();
			this.menuItem74 = new Divelements.SandRibbon.MenuItem();
			this.menuItem32 = new Divelements.SandRibbon.MenuItem();
			this.menuItem38 = new Divelements.SandRibbon.MenuItem();
			this.menuItem39 = new Divelements.SandRibbon.MenuItem();
			this.menuItem40 = new Divelements.SandRibbon.MenuItem();
			this.menuItem41 = new Divelements.SandRibbon.MenuItem();
			this.menuItem42 = new Divelements.SandRibbon.MenuItem();
			this.menuItem81 = new Divelements.SandRibbon.MenuItem();
			this.menuItem80 = new Divelements.SandRibbon.MenuItem();
			this.button60 = new Divelements.SandRibbon.Button();
			this.popup23 = new Divelements.SandRibbon.Popup();
			this.menuItem82 = new Divelements.SandRibbon.MenuItem();
			this.menuItem83 = new Divelements.SandRibbon.MenuItem();
			this.mainMenuItemSaveAsReportView = new Divelements.SandRibbon.MainMenuItem();
			this.mainMenuItem1 = new Divelements.SandRibbon.MainMenuItem();
			this.ribbonChunk50 = new Divelements.SandRibbon.RibbonChunk();
			this.button71 = new Divelements.SandRibbon.Button();
			this.ribbonChunk52 = new Divelements.SandRibbon.RibbonChunk();
			this.button84 = new Divelements.SandRibbon.Button();
			this.button814 = new Divelements.SandRibbon.Button();
			this.button8114 = new Divelements.SandRibbon.Button();
			this.popup25 = new Divelements.SandRibbon.Popup();
			this.menuItem84 = new Divelements.SandRibbon.MenuItem();
			this.menuItem85 = new Divelements.SandRibbon.MenuItem();
			this.menuItem86 = new Divelements.SandRibbon.MenuItem();
			this.menuItem87 = new Divelements.SandRibbon.MenuItem();
			this.ribbonChunkAllText = new Divelements.SandRibbon.RibbonChunk();
			this.buttonReportTextUp = new Divelements.SandRibbon.Button();
			this.buttonReportTextDown = new Divelements.SandRibbon.Button();
			this.ribbonChunkSelectedText = new Divelements.SandRibbon.RibbonChunk();
			this.buttonSelectedTextUp = new Divelements.SandRibbon.Button();
			this.buttonSelectedTextDown = new Divelements.SandRibbon.Button();
			this.button27 = new Divelements.SandRibbon.Button();
			this.menuItemAddScriptButton = new Divelements.SandRibbon.MenuItem();
			this.menuItemEditScriptButtonToolbar = new Divelements.SandRibbon.MenuItem();
			this.menuItemDeleteScriptButtonToolbar = new Divelements.SandRibbon.MenuItem();
			this.menuItem89 = new Divelements.SandRibbon.MenuItem();
			this.menuItem90 = new Divelements.SandRibbon.MenuItem();
			this.menuItem91 = new Divelements.SandRibbon.MenuItem();
			this.menuItem92 = new Divelements.SandRibbon.MenuItem();
			this.menuItem93 = new Divelements.SandRibbon.MenuItem();
			this.button23 = new Divelements.SandRibbon.Button();
			this.button51 = new Divelements.SandRibbon.Button();
			this.mainMenuItem2 = new Divelements.SandRibbon.MainMenuItem();
			this.button105 = new Divelements.SandRibbon.Button();
			this.button107 = new Divelements.SandRibbon.Button();
			this.checkBox7 = new Divelements.SandRibbon.CheckBox();
			this.button108 = new Divelements.SandRibbon.Button();
			this.button78 = new Divelements.SandRibbon.Button();
			this.buttonGroup8 = new Divelements.SandRibbon.ButtonGroup();
			this.buttonGroup9 = new Divelements.SandRibbon.ButtonGroup();
			this.buttonGroup3 = new Divelements.SandRibbon.ButtonGroup();
			this.ribbonTabKinetics = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk15 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonKineticsConversionStart = new Divelements.SandRibbon.Button();
			this.ribbonChunk20 = new Divelements.SandRibbon.RibbonChunk();
			this.comboBoxKineticsPlots = new Divelements.SandRibbon.ComboBox();
			this.buttonKineticsPlotStart = new Divelements.SandRibbon.Button();
			this.button95 = new Divelements.SandRibbon.Button();
			this.button102 = new Divelements.SandRibbon.Button();
			this.buttonKineticsConversionMatch = new Divelements.SandRibbon.Button();
			this.ribbonChunk17 = new Divelements.SandRibbon.RibbonChunk();
			this.buttonGroup11 = new Divelements.SandRibbon.ButtonGroup();
			this.button30 = new Divelements.SandRibbon.Button();
			this.button109 = new Divelements.SandRibbon.Button();
			this.button112 = new Divelements.SandRibbon.Button();
			this.ribbonChunk42 = new Divelements.SandRibbon.RibbonChunk();
			this.button114 = new Divelements.SandRibbon.Button();
			this.ribbonChunk21 = new Divelements.SandRibbon.RibbonChunk();
			this.button113 = new Divelements.SandRibbon.Button();
			this.comboBox4 = new Divelements.SandRibbon.ComboBox();
			this.menuItemSendToLims = new Divelements.SandRibbon.MainMenuItem();
			this.shortcut5 = new Divelements.SandRibbon.Shortcut();
			this.PowderTab = new Divelements.SandRibbon.RibbonTab();
			this.powderAnalysisChunk = new Divelements.SandRibbon.RibbonChunk();
			this.button115 = new Divelements.SandRibbon.Button();
			this.ribbonChunk54 = new Divelements.SandRibbon.RibbonChunk();
			this.button121 = new Divelements.SandRibbon.Button();
			this.button129 = new Divelements.SandRibbon.Button();
			this.m_beginInvokeTimer = new System.Windows.Forms.Timer();
			this.button130 = new Divelements.SandRibbon.Button();
			this.button131 = new Divelements.SandRibbon.Button();
			this.buttonCompressibilityAnalysis = new Divelements.SandRibbon.Button();
			this.button167 = new Divelements.SandRibbon.Button();
			this.comboBox5 = new Divelements.SandRibbon.ComboBox();
			this.ribbonTab2 = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk76 = new Divelements.SandRibbon.RibbonChunk();
			this.btnBQRTestForm = new Divelements.SandRibbon.Button();
			this.button132 = new Divelements.SandRibbon.Button();
			this.connectedBalanceButton = new Divelements.SandRibbon.Button();
			this.mainMenuItemJson = new Divelements.SandRibbon.MainMenuItem();
			this.ribbonChunk77 = new Divelements.SandRibbon.RibbonChunk();
			this.button133 = new Divelements.SandRibbon.Button();
			this.menuItem88 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup contextEdit = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.MenuItem menuItemLocal1 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal2 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal1 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal1 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal3 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal2 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal2 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal4 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal3 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal3 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal5 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal4 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal4 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal6 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal5 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal5 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal7 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal6 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal6 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal8 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal7 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal7 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal9 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal8 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal8 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal10 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal9 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal9 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal11 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal10 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal10 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal12 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal11 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal11 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal13 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal12 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal12 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal14 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal13 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal13 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal15 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal14 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal14 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal16 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal17 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal18 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal19 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal20 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal21 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal22 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal15 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal15 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal23 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal24 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal25 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal26 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal27 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal28 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal29 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal16 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal16 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal30 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal31 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal32 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal33 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal34 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal17 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal17 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal35 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal36 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal37 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal38 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal18 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal18 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal39 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal40 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal41 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal42 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal19 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal19 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal43 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal44 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal45 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal20 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal20 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal46 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal47 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal48 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal21 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal21 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal49 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal22 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal22 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal50 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal51 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal52 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal23 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal23 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal53 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal54 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal55 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal56 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal57 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal24 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal24 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal58 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal59 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal60 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal61 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal62 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal25 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal25 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal63 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal64 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal65 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal66 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal67 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal26 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal26 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal68 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal69 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.MenuItem menuItemLocal70 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal27 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal27 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal71 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup popupLocal28 = new Divelements.SandRibbon.Popup();
			Divelements.SandRibbon.Menu menuPopupLocal28 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.MenuItem menuItemLocal72 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Menu menuPopup18 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup9 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup6 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup24 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup40 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup41 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup37 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup44 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup42 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup35 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup8 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup33 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup36 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup13 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup49 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup54 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup55 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup16 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup17 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup19 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup20 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup57 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup61 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup62 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup63 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup64 = new Divelements.SandRibbon.Menu();
			System.ComponentModel.ComponentResourceManager resultsManagerResources = new System.ComponentModel.ComponentResourceManager(typeof(Trios.DocumentManagers.ResultsManager));
			Divelements.SandRibbon.Menu menuPopup11 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup47 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup5 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup1 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup3 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup10 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup12 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup14 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup2 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup4 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup7 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup15 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup21 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup22 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup23 = new Divelements.SandRibbon.Menu();
			Divelements.SandRibbon.Menu menuPopup25 = new Divelements.SandRibbon.Menu();
			this.SuspendLayout();
			this.dockManager1.HostContainerControl = this.clientPanel1;
			this.dockManager1.WindowActivated += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.DockManager1WindowActivated);
			this.dockManager1.WindowFocused += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.OnWindowFocused);
			this.dockManager1.WindowClosing += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventHandler(this.DockManager1WindowClosing);
			this.dockManager1.WindowClosed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.OnDockWindowClosed);
			this.dockManager1.SelectedDocumentChanged += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.OnSelectedDocumentChanged);
			this.ribbonManager1.LivePreview += new System.EventHandler<Divelements.SandRibbon.LivePreviewEventArgs>(this.RibbonManager1LivePreview);
			this.ribbon1.ApplicationMenu = this.applicationMenu1;
			this.ribbon1.ContextPopup = contextEdit;
			this.ribbon1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ribbon1.Manager = this.ribbonManager1;
			this.ribbon1.ToolBar = this.quickAccessToolBar1;
			this.ribbon1.Tabs.Add(this.ribbonTabHome);
			this.ribbon1.Tabs.Add(this.ribbonTabTable);
			this.ribbon1.Tabs.Add(this.ribbonTabAnalysis);
			this.ribbon1.Tabs.Add(this.ribbonTabAnalysisTools);
			this.ribbon1.Tabs.Add(this.ribbonTabGraph);
			this.ribbon1.Tabs.Add(this.ribbonTabGraphFormat);
			this.ribbon1.Tabs.Add(this.ribbonTabTTS);
			this.ribbon1.Tabs.Add(this.ribbonTabFTRheology);
			this.ribbon1.Tabs.Add(this.ribbonTabMWD);
			this.ribbon1.Tabs.Add(this.ribbonTab1);
			this.ribbon1.Tabs.Add(this.ribbonTab3);
			this.ribbon1.Tabs.Add(this.ribbonTabReportFormat);
			this.ribbon1.Tabs.Add(this.ribbonTabReportGraphFormat);
			this.ribbon1.Tabs.Add(this.userScriptButtonTab);
			this.ribbon1.Tabs.Add(this.ribbonTabKinetics);
			this.ribbon1.Tabs.Add(this.PowderTab);
			this.ribbon1.Tabs.Add(this.ribbonTab2);
			this.ribbon1.SelectedTabChanged += new System.EventHandler(this.Ribbon1SelectedTabChanged);
			this.ribbon1.VisibleChanged += new System.EventHandler(this.Ribbon1VisibleChanged);
			contextEdit.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItemAddToQuickAccessToolbar,
			this.menuItemRemoveFromQuickAccessToolbar,
			this.menuItemShowQuickAccessToolbarAboveRibbon,
			this.menuItemShowQuickAccessToolbarBelowRibbon,
			this.menuItemMinimizeRibbon,
			this.menuItemAddScriptButton,
			this.menuItemEditScriptButtonToolbar,
			this.menuItemDeleteScriptButtonToolbar});
			contextEdit.BeforePopup += new System.EventHandler<Divelements.SandRibbon.BeforePopupEventArgs>(this.contextEdit_BeforePopup);
			this.menuItemAddToQuickAccessToolbar.Text = "Add to Quick Access Toolbar";
			this.menuItemRemoveFromQuickAccessToolbar.Text = "Remove from Quick Access Toolbar";
			this.menuItemShowQuickAccessToolbarAboveRibbon.Text = "Show Quick Access Toolbar Above the Ribbon";
			this.menuItemShowQuickAccessToolbarBelowRibbon.Text = "Show Quick Access Toolbar Below the Ribbon";
			this.menuItemMinimizeRibbon.Text = "Minimize the Ribbon";
			this.menuItemMinimizeRibbon.Activate += new System.EventHandler(this.menuItemMinimizeRibbon_Activate);
			this.menuItemAddScriptButton.Tag = "AddUserScriptButton";
			this.menuItemAddScriptButton.Text = "Add Script Button";
			this.menuItemAddScriptButton.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItemEditScriptButtonToolbar.Text = "Edit Script Button";
			this.menuItemDeleteScriptButtonToolbar.Text = "Delete Script Button";
			this.applicationMenu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.mnuFileNew,
			this.mnuFileOpen,
			this.mnuFileImportText,
			this.mnuFileSave,
			this.mnuFileSaveAs,
			this.mnuFileSaveAll,
			this.mainMenuItemNewReportDocument,
			this.mainMenuItemSaveAsReportView,
			this.mainMenuItem1,
			this.mainMenuItemExport,
			this.mainMenuItemPrint,
			this.menuItemSendToLims,
			this.mnuFileCloseDoc,
			this.menuItem76});
			this.applicationMenu1.BeforePopup += new System.EventHandler<Divelements.SandRibbon.BeforePopupEventArgs>(this.ApplicationMenuBeforePopup);
			this.applicationMenu1.OptionsButtonActivate += new System.EventHandler(this.JellyShowOptions);
			this.applicationMenu1.ExitButtonActivate += new System.EventHandler(this.JellyExit);
			this.applicationMenu1.LoadDocument += new System.EventHandler<Divelements.SandRibbon.DocumentInformationEventArgs>(this.JellyBeanMenuLoadDocument);
			this.mnuFileNew.Tag = "FileNewJelly";
			this.mnuFileNew.Text = "New";
			this.mnuFileNew.Activate += new System.EventHandler(this.RibbonClick);
			this.mnuFileOpen.Shortcut = System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control;
			this.mnuFileOpen.Tag = "FileOpen";
			this.mnuFileOpen.Text = "Open";
			this.mnuFileOpen.Activate += new System.EventHandler(this.RibbonClick);
			this.mnuFileImportText.Tag = "FileImportTextJelly";
			this.mnuFileImportText.Text = "Import Text";
			this.mnuFileImportText.Activate += new System.EventHandler(this.RibbonClick);
			this.mnuFileSave.Tag = "FileSaveJelly";
			this.mnuFileSave.Text = "Save";
			this.mnuFileSave.Activate += new System.EventHandler(this.RibbonClick);
			this.mnuFileSaveAs.Tag = "FileSaveAsJelly";
			this.mnuFileSaveAs.Text = "Save As";
			this.mnuFileSaveAs.Activate += new System.EventHandler(this.RibbonClick);
			this.mnuFileSaveAs.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.mainMenuItem5,
			this.mainMenuItem4});
			this.mainMenuItem5.Tag = "FileSaveAsJellyTrios";
			this.mainMenuItem5.Text = "Save As";
			this.mainMenuItem5.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItem4.Tag = "FileSaveAsOtherJelly";
			this.mainMenuItem4.Text = "Save As Other";
			this.mainMenuItem4.Activate += new System.EventHandler(this.RibbonClick);
			this.mnuFileSaveAll.Tag = "FileSaveAll";
			this.mnuFileSaveAll.Text = "Save All";
			this.mnuFileSaveAll.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemNewReportDocument.Tag = "FileNewReport";
			this.mainMenuItemNewReportDocument.Text = "New Report";
			this.mainMenuItemNewReportDocument.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemSaveAsReportView.Tag = "SaveAsReportView";
			this.mainMenuItemSaveAsReportView.Text = "Save As Report View";
			this.mainMenuItemSaveAsReportView.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItem1.Tag = "FileDocumentTemplatesRoot";
			this.mainMenuItem1.Text = "Document Templates Root";
			this.mainMenuItem1.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemExport.Tag = "FileExportJelly";
			this.mainMenuItemExport.Text = "Export";
			this.mainMenuItemExport.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemExport.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.mainMenuItemTextExport,
			this.mainMenuItemPlainFull,
			this.mainMenuItemCSV,
			this.mainMenuItemPlainCSV,
			this.mainMenuItemExcelExport,
			this.mainMenuItemXmlExport,
			this.mainMenuItemJson,
			this.mainMenuItemMSWord,
			this.mainMenuItem2,
			this.mainMenuItemParameter,
			this.mainMenuItemImage});
			this.mainMenuItemTextExport.Tag = "FileExportTextJelly";
			this.mainMenuItemTextExport.Text = "Export Text";
			this.mainMenuItemTextExport.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemPlainFull.Tag = "FileExportFullTextJelly";
			this.mainMenuItemPlainFull.Text = "Export Full Text";
			this.mainMenuItemPlainFull.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemCSV.Tag = "FileExportCSVJelly";
			this.mainMenuItemCSV.Text = "Export CSV";
			this.mainMenuItemCSV.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemPlainCSV.Tag = "FileExportCSV";
			this.mainMenuItemPlainCSV.Text = "Export CSV";
			this.mainMenuItemPlainCSV.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemExcelExport.Tag = "FileExportExcelJelly";
			this.mainMenuItemExcelExport.Text = "Export Excel";
			this.mainMenuItemExcelExport.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemXmlExport.Tag = "FileExportXmlJelly";
			this.mainMenuItemXmlExport.Text = "Export Xml";
			this.mainMenuItemXmlExport.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemJson.Tag = "FileExportJsonJelly";
			this.mainMenuItemJson.Text = "Export Json";
			this.mainMenuItemJson.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemMSWord.Tag = "FileExportMSWordJelly";
			this.mainMenuItemMSWord.Text = "Export MS Word";
			this.mainMenuItemMSWord.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItem2.Tag = "FileExportReportTextJelly";
			this.mainMenuItem2.Text = "Export Report Text";
			this.mainMenuItem2.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemParameter.Tag = "ParameterExportTextJelly";
			this.mainMenuItemParameter.Text = "Parameter Export Text";
			this.mainMenuItemParameter.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemImage.Tag = "FileSendImage";
			this.mainMenuItemImage.Text = "Send Image";
			this.mainMenuItemImage.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemPrint.Shortcut = System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control;
			this.mainMenuItemPrint.Tag = "FilePrint";
			this.mainMenuItemPrint.Text = "Print";
			this.mainMenuItemPrint.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemPrint.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.mainMenuItemPrintView,
			this.mainMenuItemPrintPreviewView,
			this.mainMenuItemPageSetup,
			this.mainMenuItemPrintPDF,
			this.mainMenuItemSavePDF,
			this.mainMenuItemPrintPDFAllViews});
			this.mainMenuItemPrintView.Tag = "FilePrintNoDialog";
			this.mainMenuItemPrintView.Text = "Print No Dialog";
			this.mainMenuItemPrintView.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemPrintPreviewView.Tag = "FilePrintPreview";
			this.mainMenuItemPrintPreviewView.Text = "Print Preview";
			this.mainMenuItemPrintPreviewView.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemPageSetup.Tag = "FilePrintPageSetup";
			this.mainMenuItemPageSetup.Text = "Print Page Setup";
			this.mainMenuItemPageSetup.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemPrintPDF.Tag = "FilePrintPDF";
			this.mainMenuItemPrintPDF.Text = "Print PDF";
			this.mainMenuItemPrintPDF.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemSavePDF.Tag = "FilePrintPDFCurrentName";
			this.mainMenuItemSavePDF.Text = "Print PDF Current Name";
			this.mainMenuItemSavePDF.Activate += new System.EventHandler(this.RibbonClick);
			this.mainMenuItemPrintPDFAllViews.Tag = "FilePrintPDFAllViews";
			this.mainMenuItemPrintPDFAllViews.Text = "Print PDF All Views";
			this.mainMenuItemPrintPDFAllViews.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItemSendToLims.Tag = "FileExportLimsJelly";
			this.menuItemSendToLims.Text = "Export Lims";
			this.menuItemSendToLims.Activate += new System.EventHandler(this.RibbonClick);
			this.mnuFileCloseDoc.Tag = "FileCloseJelly";
			this.mnuFileCloseDoc.Text = "Close";
			this.mnuFileCloseDoc.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem76.Tag = "FileCloseAll";
			this.menuItem76.Text = "Close All";
			this.menuItem76.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabHome.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk4,
			this.ribbonChunk10,
			this.ribbonChunk13,
			this.ribbonChunk16,
			this.ribbonChunk5,
			this.ribbonChunk18,
			this.explorerChunk,
			this.ribbonChunkExperiment,
			this.ribbonChunk24,
			this.ribbonChunk27});
			this.ribbonTabHome.Name = "ribbonTabHome";
			this.ribbonTabHome.TabIndex = 0;
			this.ribbonTabHome.Tag = "HomeTab";
			this.ribbonTabHome.Text = "Experiment";
			this.ribbonChunk4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button5,
			this.buttonGroup1});
			this.ribbonChunk4.Tag = "GeometryChunk";
			this.ribbonChunk4.Text = "Geometry";
			this.button5.Tag = "ActivateGeometryFromList";
			this.button5.Text = "Activate Geometry From List";
			this.button5.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button6,
			this.button7,
			this.button28});
			this.buttonGroup1.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button6.Tag = "ChangeGeometryDirectory";
			this.button6.Text = "Change Geometry Directory";
			this.button6.Activate += new System.EventHandler(this.RibbonClick);
			this.button7.Tag = "GeometryDelete";
			this.button7.Text = "Delete";
			this.button7.Activate += new System.EventHandler(this.RibbonClick);
			this.button28.Tag = "GeometryNew";
			this.button28.Text = "New";
			this.button28.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button28.PopupWidget = this.popupInstrument;
			this.button28.Activate += new System.EventHandler(this.RibbonClick);
			this.popupInstrument.Items.Add(this.menuInstrument);
			this.menuInstrument.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem2,
			this.menuItem3,
			this.menuItem4,
			this.menuItem8,
			this.menuItem9});
			this.menuItem2.Tag = "GeometryShowCalibrations";
			this.menuItem2.Text = "Show Calibrations";
			this.menuItem2.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem3.Tag = "GeometryView";
			this.menuItem3.Text = "View";
			this.menuItem3.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem4.Tag = "RibbonGeometryNew";
			this.menuItem4.Text = "Geometry New";
			this.menuItem4.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem8.Tag = "RibbonGeometryView";
			this.menuItem8.Text = "Geometry View";
			this.menuItem8.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem9.Tag = "ViewGeometryManager";
			this.menuItem9.Text = "Geometry Manager";
			this.menuItem9.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk10.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button29,
			this.buttonGroup7});
			this.ribbonChunk10.Text = "Templates";
			this.button29.Tag = "ApplyAnalysisTemplateActive";
			this.button29.Text = "Apply Analysis Template Active";
			this.button29.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup7.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button36,
			this.button48,
			this.button75});
			this.buttonGroup7.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button36.Tag = "ApplyBatchProcessingActive";
			this.button36.Text = "Apply Batch Processing Active";
			this.button36.Activate += new System.EventHandler(this.RibbonClick);
			this.button48.Tag = "DocumentTemplateActiveMRU";
			this.button48.Text = "Document Template Active MRU";
			this.button48.Activate += new System.EventHandler(this.RibbonClick);
			this.button75.Tag = "DocumentTemplateActiveMRU1";
			this.button75.Text = "Document Template Active MRU 1";
			this.button75.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button75.PopupWidget = this.popup18;
			this.button75.Activate += new System.EventHandler(this.RibbonClick);
			this.popup18.Items.Add(menuPopup18);
			menuPopup18.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem10,
			this.menuItem11,
			this.menuItem12,
			this.menuItem13,
			this.menuItemInstrument1,
			this.menuItem17,
			this.menuItem21,
			this.menuItem33,
			this.menuItem35});
			this.menuItem10.Tag = "DocumentTemplateActiveMRU2";
			this.menuItem10.Text = "Document Template Active MRU 2";
			this.menuItem10.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem11.Tag = "DocumentTemplateActiveMRU3";
			this.menuItem11.Text = "Document Template Active MRU 3";
			this.menuItem11.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem12.Tag = "DocumentTemplateActiveMRU4";
			this.menuItem12.Text = "Document Template Active MRU 4";
			this.menuItem12.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem13.Tag = "DocumentTemplateMRU1";
			this.menuItem13.Text = "Document Template MRU 1";
			this.menuItem13.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItemInstrument1.Tag = "DocumentTemplateMRU2";
			this.menuItemInstrument1.Text = "Document Template MRU 2";
			this.menuItemInstrument1.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem17.Tag = "DocumentTemplateMRU3";
			this.menuItem17.Text = "Document Template MRU 3";
			this.menuItem17.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem21.Tag = "DocumentTemplateMRU4";
			this.menuItem21.Text = "Document Template MRU 4";
			this.menuItem21.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem33.Tag = "LoadDocumentTemplateActive";
			this.menuItem33.Text = "Load Document Template Active";
			this.menuItem33.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem35.Tag = "SaveDocumentTemplateActive";
			this.menuItem35.Text = "Save Document Template Active";
			this.menuItem35.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk13.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button74,
			this.buttonGroup13});
			this.ribbonChunk13.Text = "Window";
			this.button74.Tag = "NewGraphTab";
			this.button74.Text = "New Graph Tab";
			this.button74.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup13.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button76,
			this.button80,
			this.button79});
			this.buttonGroup13.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button76.Tag = "NewSpreadsheetTab";
			this.button76.Text = "New Spreadsheet Tab";
			this.button76.Activate += new System.EventHandler(this.RibbonClick);
			this.button80.Tag = "Arrangeall";
			this.button80.Text = "Arrangeall";
			this.button80.Activate += new System.EventHandler(this.RibbonClick);
			this.button79.Tag = "Arrangemenu";
			this.button79.Text = "Arrangemenu";
			this.button79.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button79.PopupWidget = this.popup9;
			this.button79.Activate += new System.EventHandler(this.RibbonClick);
			this.popup9.Items.Add(menuPopup9);
			menuPopup9.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem25,
			this.menuItem30,
			this.menuItem34,
			this.menuItem103,
			this.menuItem112,
			this.menuItem113,
			this.menuItem116,
			this.menuItem117,
			this.menuItem118,
			this.menuItem120,
			this.menuItem123,
			this.menuItem121,
			this.menuItem122,
			this.menuItem124,
			this.menuItem128,
			this.menuItem129,
			this.menuItem130,
			this.menuItem131,
			this.menuItem132,
			this.menuItem133,
			this.menuItem119,
			this.menuItem135,
			this.menuItem140,
			this.menuItem141,
			this.menuItem125,
			this.menuItem127,
			this.menuItem134,
			this.menuItem136});
			this.menuItem25.Tag = "GotoActiveDocument";
			this.menuItem25.Text = "Goto Active Document";
			this.menuItem25.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem30.Tag = "LayoutAutoScale";
			this.menuItem30.Text = "Layout Auto Scale";
			this.menuItem30.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem34.Tag = "LayoutColOrg";
			this.menuItem34.Text = "Layout Col Org";
			this.menuItem34.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem103.Tag = "LayoutOverLayLegend";
			this.menuItem103.Text = "Layout Over Lay Legend";
			this.menuItem103.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem112.Tag = "LayoutPlot";
			this.menuItem112.Text = "Layout Plot";
			this.menuItem112.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem113.Tag = "LoadLayout";
			this.menuItem113.Text = "Load Layout";
			this.menuItem113.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem116.Tag = "NewReportTab";
			this.menuItem116.Text = "New Report Tab";
			this.menuItem116.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem117.Tag = "NewReportTabFromAllGraphViewsActive";
			this.menuItem117.Text = "New Report Tab From All Graph Views Active";
			this.menuItem117.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem118.Tag = "NewReportTabFromCurrentViewActive";
			this.menuItem118.Text = "New Report Tab From Current View Active";
			this.menuItem118.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem120.Tag = "SaveLayout";
			this.menuItem120.Text = "Save Layout";
			this.menuItem120.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem123.Tag = "TALayout";
			this.menuItem123.Text = "TA Layout";
			this.menuItem123.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem121.Tag = "WindowDocument1";
			this.menuItem121.Text = "Document 1";
			this.menuItem121.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem122.Tag = "WindowDocument10";
			this.menuItem122.Text = "Document 10";
			this.menuItem122.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem124.Tag = "WindowDocument2";
			this.menuItem124.Text = "Document 2";
			this.menuItem124.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem128.Tag = "WindowDocument3";
			this.menuItem128.Text = "Document 3";
			this.menuItem128.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem129.Tag = "WindowDocument4";
			this.menuItem129.Text = "Document 4";
			this.menuItem129.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem130.Tag = "WindowDocument5";
			this.menuItem130.Text = "Document 5";
			this.menuItem130.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem131.Tag = "WindowDocument6";
			this.menuItem131.Text = "Document 6";
			this.menuItem131.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem132.Tag = "WindowDocument7";
			this.menuItem132.Text = "Document 7";
			this.menuItem132.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem133.Tag = "WindowDocument8";
			this.menuItem133.Text = "Document 8";
			this.menuItem133.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem119.Tag = "WindowDocument9";
			this.menuItem119.Text = "Document 9";
			this.menuItem119.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem135.Tag = "WindowMoveToNextTabGroup";
			this.menuItem135.Text = "Move To Next Tab Group";
			this.menuItem135.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem140.Tag = "WindowMoveToPreviousTabGroup";
			this.menuItem140.Text = "Move To Previous Tab Group";
			this.menuItem140.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem141.Tag = "WindowNewHorizontal";
			this.menuItem141.Text = "New Horizontal";
			this.menuItem141.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem125.Tag = "WindowNewHorizontalTabGroup";
			this.menuItem125.Text = "New Horizontal Tab Group";
			this.menuItem125.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem127.Tag = "WindowNewVertical";
			this.menuItem127.Text = "New Vertical";
			this.menuItem127.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem134.Tag = "WindowNewVerticalTabGroup";
			this.menuItem134.Text = "New Vertical Tab Group";
			this.menuItem134.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem136.Tag = "WindowWindows";
			this.menuItem136.Text = "Windows";
			this.menuItem136.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk16.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.gallery10,
			this.button679,
			this.buttonGroup14});
			this.ribbonChunk16.Text = "Data";
			this.gallery10.Tag = "DocumentTemplateMRU";
			this.button679.Shortcut = System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control;
			this.button679.Tag = "FileSave";
			this.button679.Text = "Save";
			this.button679.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup14.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button86,
			this.button96,
			this.button93});
			this.buttonGroup14.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button86.Tag = "FileClose";
			this.button86.Text = "Close";
			this.button86.Activate += new System.EventHandler(this.RibbonClick);
			this.button96.Tag = "FileNewAnalysis";
			this.button96.Text = "New Analysis";
			this.button96.Activate += new System.EventHandler(this.RibbonClick);
			this.button93.Tag = "FileNewOverlay";
			this.button93.Text = "New Overlay";
			this.button93.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button93.PopupWidget = this.popup6;
			this.button93.Activate += new System.EventHandler(this.RibbonClick);
			this.popup6.Items.Add(menuPopup6);
			menuPopup6.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem73,
			this.menuItem77,
			this.menuItem94,
			this.menuItem96,
			this.menuItem97,
			this.menuItem98,
			this.menuItem99,
			this.menuItem105,
			this.menuItem106,
			this.menuItem104,
			this.menuItem109});
			this.menuItem73.Tag = "FileOpenLocation";
			this.menuItem73.Text = "Open Location";
			this.menuItem73.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem77.Tag = "FileSaveAs";
			this.menuItem77.Text = "Save As";
			this.menuItem77.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem94.Tag = "FileSaveAsOther";
			this.menuItem94.Text = "Save As Other";
			this.menuItem94.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem96.Tag = "Automate";
			this.menuItem96.Text = "Automate";
			this.menuItem96.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem97.Tag = "FileShowScalars";
			this.menuItem97.Text = "Show Scalars";
			this.menuItem97.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem98.Tag = "FileViewExperimentDetails";
			this.menuItem98.Text = "View Experiment Details";
			this.menuItem98.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem99.Tag = "FileViewGraph";
			this.menuItem99.Text = "View Graph";
			this.menuItem99.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem105.Tag = "FileViewSpreadsheet";
			this.menuItem105.Text = "View Spreadsheet";
			this.menuItem105.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem106.Tag = "ReloadData";
			this.menuItem106.Text = "Reload Data";
			this.menuItem106.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem104.Tag = "Sample1";
			this.menuItem104.Text = "Sample 1";
			this.menuItem104.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem109.Tag = "Sample2";
			this.menuItem109.Text = "Sample 2";
			this.menuItem109.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk5.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button100,
			this.buttonGroup15});
			this.ribbonChunk5.Text = "Export";
			this.button100.Tag = "FileExportExcel";
			this.button100.Text = "Export Excel";
			this.button100.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup15.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button101,
			this.button40,
			this.button43});
			this.buttonGroup15.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button101.Tag = "FileExportFullText";
			this.button101.Text = "Export Full Text";
			this.button101.Activate += new System.EventHandler(this.RibbonClick);
			this.button40.Tag = "FileExportJson";
			this.button40.Text = "Export Json";
			this.button40.Activate += new System.EventHandler(this.RibbonClick);
			this.button43.Tag = "FileExportText";
			this.button43.Text = "Export Text";
			this.button43.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button43.PopupWidget = this.popup24;
			this.button43.Activate += new System.EventHandler(this.RibbonClick);
			this.popup24.Items.Add(menuPopup24);
			menuPopup24.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem146,
			this.menuItem147,
			this.menuItem14,
			this.menuItem26});
			this.menuItem146.Tag = "FileExportXml";
			this.menuItem146.Text = "Export Xml";
			this.menuItem146.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem147.Tag = "ParameterExportText";
			this.menuItem147.Text = "Parameter Export Text";
			this.menuItem147.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem14.Tag = "BulkSaveAsUA";
			this.menuItem14.Text = "Bulk Save As UA";
			this.menuItem14.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem26.Tag = "FileExport";
			this.menuItem26.Text = "Export";
			this.menuItem26.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk18.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.checkBox27,
			this.checkBox28,
			this.button54,
			this.buttonGroup17});
			this.ribbonChunk18.Text = "View";
			this.checkBox27.Tag = "ShowStatistics";
			this.checkBox27.Text = "Show Statistics";
			this.checkBox27.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.checkBox28.Tag = "ShowEvents";
			this.checkBox28.Text = "Show Events";
			this.checkBox28.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.button54.Tag = "ViewProperties";
			this.button54.Text = "Properties";
			this.button54.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup17.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button9,
			this.button19,
			this.button39});
			this.buttonGroup17.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button9.Tag = "ButtonlessNotification";
			this.button9.Text = "Buttonless Notification";
			this.button9.Activate += new System.EventHandler(this.RibbonClick);
			this.button19.Tag = "HelpAutoPilot";
			this.button19.Text = "Help Auto Pilot";
			this.button19.Activate += new System.EventHandler(this.RibbonClick);
			this.button39.Tag = "HelpDmaClamps";
			this.button39.Text = "Help Dma Clamps";
			this.button39.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button39.PopupWidget = this.popup40;
			this.button39.Activate += new System.EventHandler(this.RibbonClick);
			this.popup40.Items.Add(menuPopup40);
			menuPopup40.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem152,
			this.menuItem153,
			this.menuItem154,
			this.menuItem155,
			this.menuItem156,
			this.menuItem157,
			this.menuItem158,
			this.menuItem159,
			this.menuItem160,
			this.menuItem161,
			this.menuItem162,
			this.menuItem163,
			this.menuItem164,
			this.menuItem166,
			this.menuItem167,
			this.menuItem168,
			this.menuItem169,
			this.menuItem170,
			this.menuItem176,
			this.menuItem177,
			this.menuItem178,
			this.menuItem179});
			this.menuItem152.Tag = "HelpHelp";
			this.menuItem152.Text = "Help Help";
			this.menuItem152.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem153.Tag = "HelpKinetics";
			this.menuItem153.Text = "Help Kinetics";
			this.menuItem153.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem154.Tag = "HideStatistics";
			this.menuItem154.Text = "Hide Statistics";
			this.menuItem154.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem155.Tag = "ShowOutputWindow";
			this.menuItem155.Text = "Show Output Window";
			this.menuItem155.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem156.Tag = "ShowScalars";
			this.menuItem156.Text = "Show Scalars";
			this.menuItem156.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem157.Tag = "ToggleMinimizeTrios";
			this.menuItem157.Text = "Toggle Minimize Trios";
			this.menuItem157.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem158.Tag = "ToggleXamlTaf";
			this.menuItem158.Text = "Toggle Xaml Taf";
			this.menuItem158.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem159.Tag = "ToolsOptions";
			this.menuItem159.Text = "Tools Options";
			this.menuItem159.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem160.Tag = "UserDefinedVariables";
			this.menuItem160.Text = "User Defined Variables";
			this.menuItem160.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem161.Tag = "UserScalarsAdd";
			this.menuItem161.Text = "User Scalars Add";
			this.menuItem161.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem162.Tag = "UserScalarsEditValue";
			this.menuItem162.Text = "User Scalars Edit Value";
			this.menuItem162.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem163.Tag = "UserScalarsLoad";
			this.menuItem163.Text = "User Scalars Load";
			this.menuItem163.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem164.Tag = "UserScalarsRemove";
			this.menuItem164.Text = "User Scalars Remove";
			this.menuItem164.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem166.Tag = "UserScalarsRemoveAll";
			this.menuItem166.Text = "User Scalars Remove All";
			this.menuItem166.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem167.Tag = "UserScalarsSave";
			this.menuItem167.Text = "User Scalars Save";
			this.menuItem167.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem168.Tag = "Utilities";
			this.menuItem168.Text = "Utilities";
			this.menuItem168.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem169.Tag = "ViewAnalysisToolWindow";
			this.menuItem169.Text = "Analysis Tool Window";
			this.menuItem169.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem170.Tag = "ViewContextManager";
			this.menuItem170.Text = "Context Manager";
			this.menuItem170.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem176.Tag = "ViewHistoryManager";
			this.menuItem176.Text = "History Manager";
			this.menuItem176.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem177.Tag = "ViewNotifications";
			this.menuItem177.Text = "Notifications";
			this.menuItem177.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem178.Tag = "ViewParameters";
			this.menuItem178.Text = "Parameters";
			this.menuItem178.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem179.Tag = "ViewResultsManager";
			this.menuItem179.Text = "Results Manager";
			this.menuItem179.Activate += new System.EventHandler(this.RibbonClick);
			this.explorerChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.buttonExplorer,
			this.connectedBalanceButton,
			this.buttonGroup10});
			this.explorerChunk.Tag = "ConnectInstrumentChunk";
			this.explorerChunk.Text = "Instrument";
			this.buttonExplorer.Tag = "ViewInstrumentExplorer";
			this.buttonExplorer.Text = "Instrument Explorer";
			this.buttonExplorer.Activate += new System.EventHandler(this.RibbonClick);
			this.connectedBalanceButton.Tag = "ConnectBalance";
			this.connectedBalanceButton.Text = "Connect Balance";
			this.connectedBalanceButton.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup10.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button104,
			this.button106});
			this.buttonGroup10.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button104.Tag = "ViewCamera";
			this.button104.Text = "Camera";
			this.button104.Activate += new System.EventHandler(this.RibbonClick);
			this.button106.Tag = "ViewScope";
			this.button106.Text = "Scope";
			this.button106.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunkExperiment.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button110,
			this.buttonGroup22});
			this.ribbonChunkExperiment.Tag = "HomeTabExperimentChunk";
			this.ribbonChunkExperiment.Text = "Experiment";
			this.button110.Shortcut = System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control;
			this.button110.Tag = "FileNewExperiment";
			this.button110.Text = "New Experiment";
			this.button110.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup22.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button94,
			this.button116,
			this.button117});
			this.buttonGroup22.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button94.Tag = "ControlStart";
			this.button94.Text = "Start";
			this.button94.Activate += new System.EventHandler(this.RibbonClick);
			this.button116.Tag = "FileCloneLast";
			this.button116.Text = "Clone Last";
			this.button116.Activate += new System.EventHandler(this.RibbonClick);
			this.button117.Tag = "ControlHold";
			this.button117.Text = "Hold";
			this.button117.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button117.PopupWidget = this.popup41;
			this.button117.Activate += new System.EventHandler(this.RibbonClick);
			this.popup41.Items.Add(menuPopup41);
			menuPopup41.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem180,
			this.menuItem181,
			this.menuItem200,
			this.menuItem201,
			this.menuItem202,
			this.menuItem203,
			this.menuItem204,
			this.menuItem205,
			this.menuItem206,
			this.menuItem207,
			this.menuItem208,
			this.menuItem209,
			this.menuItem28,
			this.menuItem29,
			this.menuItem107});
			this.menuItem180.Tag = "ControlResume";
			this.menuItem180.Text = "Resume";
			this.menuItem180.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem181.Tag = "ControlStartRemote";
			this.menuItem181.Text = "Start Remote";
			this.menuItem181.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem200.Tag = "ControlStop";
			this.menuItem200.Text = "Stop";
			this.menuItem200.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem201.Tag = "FileSetupExperiment";
			this.menuItem201.Text = "Setup Experiment";
			this.menuItem201.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem202.Tag = "FileSetupExpress";
			this.menuItem202.Text = "Setup Express";
			this.menuItem202.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem203.Tag = "FileSetupUnlimitied";
			this.menuItem203.Text = "Setup Unlimitied";
			this.menuItem203.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem204.Tag = "FromSimpleStep";
			this.menuItem204.Text = "From Simple Step";
			this.menuItem204.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem205.Tag = "GotoNext";
			this.menuItem205.Text = "Goto Next";
			this.menuItem205.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem206.Tag = "GuidedMethods";
			this.menuItem206.Text = "Guided Methods";
			this.menuItem206.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem207.Tag = "InstrumentSetup";
			this.menuItem207.Text = "Instrument Setup";
			this.menuItem207.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem208.Tag = "Override";
			this.menuItem208.Text = "Override";
			this.menuItem208.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem209.Tag = "ResetInstrument";
			this.menuItem209.Text = "Reset Instrument";
			this.menuItem209.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem28.Tag = "ToSimpleStep";
			this.menuItem28.Text = "To Simple Step";
			this.menuItem28.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem29.Tag = "ToggleQC";
			this.menuItem29.Text = "Toggle QC";
			this.menuItem29.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem107.Tag = "ViewVisualMethodBuilder";
			this.menuItem107.Text = "Visual Method Builder";
			this.menuItem107.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk24.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button118,
			this.buttonGroup23});
			this.ribbonChunk24.Text = "Clipboard";
			this.button118.Shortcut = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
			this.button118.Tag = "EditCopy";
			this.button118.Text = "Copy";
			this.button118.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup23.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button119,
			this.button120,
			this.button122});
			this.buttonGroup23.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button119.Shortcut = System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control;
			this.button119.Tag = "EditPaste";
			this.button119.Text = "Paste";
			this.button119.Activate += new System.EventHandler(this.RibbonClick);
			this.button120.Shortcut = System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control;
			this.button120.Tag = "EditCut";
			this.button120.Text = "Cut";
			this.button120.Activate += new System.EventHandler(this.RibbonClick);
			this.button122.Shortcut = System.Windows.Forms.Keys.Delete;
			this.button122.Tag = "EditDelete";
			this.button122.Text = "Delete";
			this.button122.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button122.PopupWidget = this.popup37;
			this.button122.Activate += new System.EventHandler(this.RibbonClick);
			this.popup37.Items.Add(menuPopup37);
			menuPopup37.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem110,
			this.menuItem111,
			this.menuItem115});
			this.menuItem110.Shortcut = System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control;
			this.menuItem110.Tag = "EditRedo";
			this.menuItem110.Text = "Redo";
			this.menuItem110.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem111.Shortcut = System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control;
			this.menuItem111.Tag = "EditUndo";
			this.menuItem111.Text = "Undo";
			this.menuItem111.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem115.Tag = "EditSelectAll";
			this.menuItem115.Text = "Select All";
			this.menuItem115.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk27.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button123,
			this.buttonGroup26});
			this.ribbonChunk27.Text = "Tabs";
			this.button123.Tag = "TabSelect1";
			this.button123.Text = "Tab Select 1";
			this.button123.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup26.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button124,
			this.button125,
			this.button128});
			this.buttonGroup26.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button124.Tag = "TabSelect10";
			this.button124.Text = "Tab Select 10";
			this.button124.Activate += new System.EventHandler(this.RibbonClick);
			this.button125.Tag = "TabSelect2";
			this.button125.Text = "Tab Select 2";
			this.button125.Activate += new System.EventHandler(this.RibbonClick);
			this.button128.Tag = "TabSelect3";
			this.button128.Text = "Tab Select 3";
			this.button128.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button128.PopupWidget = this.popup44;
			this.button128.Activate += new System.EventHandler(this.RibbonClick);
			this.popup44.Items.Add(menuPopup44);
			menuPopup44.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem142,
			this.menuItem143,
			this.menuItem27,
			this.menuItem31,
			this.menuItem36,
			this.menuItem37,
			this.menuItem47,
			this.menuItem48,
			this.menuItem51,
			this.menuItem54});
			this.menuItem142.Tag = "TabSelect4";
			this.menuItem142.Text = "Tab Select 4";
			this.menuItem142.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem143.Tag = "TabSelect5";
			this.menuItem143.Text = "Tab Select 5";
			this.menuItem143.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem27.Tag = "TabSelect6";
			this.menuItem27.Text = "Tab Select 6";
			this.menuItem27.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem31.Tag = "TabSelect7";
			this.menuItem31.Text = "Tab Select 7";
			this.menuItem31.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem36.Tag = "TabSelect8";
			this.menuItem36.Text = "Tab Select 8";
			this.menuItem36.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem37.Tag = "TabSelect9";
			this.menuItem37.Text = "Tab Select 9";
			this.menuItem37.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem47.Tag = "TabsGroupingNone";
			this.menuItem47.Text = "Tabs Grouping None";
			this.menuItem47.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem48.Tag = "TabsGroupingType";
			this.menuItem48.Text = "Tabs Grouping Type";
			this.menuItem48.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem51.Tag = "TabsGroupingZone";
			this.menuItem51.Text = "Tabs Grouping Zone";
			this.menuItem51.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem54.Tag = "TabsTabs";
			this.menuItem54.Text = "Tabs Tabs";
			this.menuItem54.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabTable.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk28,
			this.ribbonChunk26,
			this.ribbonChunk30,
			this.ribbonChunk31,
			this.ribbonChunk32,
			this.ribbonChunk34,
			this.ribbonChunk36,
			this.ribbonChunk35,
			this.ribbonChunk37});
			this.ribbonTabTable.EditingContextReference = "SPREADSHEET";
			this.ribbonTabTable.Name = "ribbonTabTable";
			this.ribbonTabTable.TabIndex = 1;
			this.ribbonTabTable.Tag = "Table";
			this.ribbonTabTable.Text = "Table";
			this.ribbonChunk28.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button126,
			this.buttonGroup27});
			this.ribbonChunk28.Tag = "SpreadsheetMarkersChunk";
			this.ribbonChunk28.Text = "Markers";
			this.button126.Tag = "ClearAllBookmarks";
			this.button126.Text = "Clear All Bookmarks";
			this.button126.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup27.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button127,
			this.button92,
			this.button134});
			this.buttonGroup27.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button127.Tag = "ClearBookmark";
			this.button127.Text = "Clear Bookmark";
			this.button127.Activate += new System.EventHandler(this.RibbonClick);
			this.button92.Tag = "ClearComment";
			this.button92.Text = "Clear Comment";
			this.button92.Activate += new System.EventHandler(this.RibbonClick);
			this.button134.Tag = "ClearInvalid";
			this.button134.Text = "Clear Invalid";
			this.button134.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button134.PopupWidget = this.popup42;
			this.button134.Activate += new System.EventHandler(this.RibbonClick);
			this.popup42.Items.Add(menuPopup42);
			menuPopup42.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem55,
			this.menuItem56,
			this.menuItem57});
			this.menuItem55.Tag = "EditComments";
			this.menuItem55.Text = "Comments";
			this.menuItem55.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem56.Tag = "GoToPoint";
			this.menuItem56.Text = "Go To Point";
			this.menuItem56.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem57.Tag = "MarkInvalid";
			this.menuItem57.Text = "Mark Invalid";
			this.menuItem57.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk26.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button135,
			this.buttonGroup29});
			this.ribbonChunk26.Text = "Markers";
			this.button135.Tag = "NextBookmark";
			this.button135.Text = "Next Bookmark";
			this.button135.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup29.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button4,
			this.button44,
			this.button45});
			this.buttonGroup29.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button4.Tag = "NextComment";
			this.button4.Text = "Next Comment";
			this.button4.Activate += new System.EventHandler(this.RibbonClick);
			this.button44.Tag = "PreviousBookmark";
			this.button44.Text = "Previous Bookmark";
			this.button44.Activate += new System.EventHandler(this.RibbonClick);
			this.button45.Tag = "PreviousComment";
			this.button45.Text = "Previous Comment";
			this.button45.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button45.PopupWidget = this.popup35;
			this.button45.Activate += new System.EventHandler(this.RibbonClick);
			this.popup35.Items.Add(menuPopup35);
			menuPopup35.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem49,
			this.menuItem52});
			this.menuItem49.Tag = "SetBookmark";
			this.menuItem49.Text = "Set Bookmark";
			this.menuItem49.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem52.Tag = "ShowNearestPreviousEvent";
			this.menuItem52.Text = "Show Nearest Previous Event";
			this.menuItem52.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk30.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.comboBox9,
			this.comboBox10,
			this.comboBox1,
			this.button46,
			this.buttonGroup19});
			this.ribbonChunk30.Tag = "SpreadsheetColumnPropertiesChunk";
			this.ribbonChunk30.Text = "Columns";
			this.comboBox9.Tag = "NumericalFormat";
			this.comboBox9.Text = "Numerical Format";
			this.comboBox9.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox9.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox9.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.comboBox10.Tag = "NumericalPrecision";
			this.comboBox10.Text = "Numerical Precision";
			this.comboBox10.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox10.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox10.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.comboBox1.Tag = "ColumnUnitsList";
			this.comboBox1.Text = "Column Units List";
			this.comboBox1.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox1.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox1.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.button46.Tag = "ColumnUnits";
			this.button46.Text = "Column Units";
			this.button46.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup19.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button64,
			this.button136,
			this.button138});
			this.buttonGroup19.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button64.Tag = "ColumnUnitsItem";
			this.button64.Text = "Column Units Item";
			this.button64.Activate += new System.EventHandler(this.RibbonClick);
			this.button136.Tag = "CreateDataTable";
			this.button136.Text = "Create Data Table";
			this.button136.Activate += new System.EventHandler(this.RibbonClick);
			this.button138.Tag = "DeleteUserColumn";
			this.button138.Text = "Delete User Column";
			this.button138.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button138.PopupWidget = this.popup8;
			this.button138.Activate += new System.EventHandler(this.RibbonClick);
			this.popup8.Items.Add(menuPopup8);
			menuPopup8.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem50,
			this.menuItem53,
			this.menuItem58});
			this.menuItem50.Tag = "EditUserColumn";
			this.menuItem50.Text = "User Column";
			this.menuItem50.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem53.Tag = "ResetColumnsToFactoryDefaults";
			this.menuItem53.Text = "Reset Columns To Factory Defaults";
			this.menuItem53.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem58.Tag = "ResetColumnsToUserDefaults";
			this.menuItem58.Text = "Reset Columns To User Defaults";
			this.menuItem58.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk31.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button139,
			this.buttonGroup28});
			this.ribbonChunk31.Tag = "SpreadsheetViewsChunk";
			this.ribbonChunk31.Text = "Point Data";
			this.button139.Tag = "NextImage";
			this.button139.Text = "Next Image";
			this.button139.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup28.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button140,
			this.button141,
			this.button142});
			this.buttonGroup28.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button140.Tag = "NextPointGraph";
			this.button140.Text = "Next Point Graph";
			this.button140.Activate += new System.EventHandler(this.RibbonClick);
			this.button141.Tag = "PointAbandon";
			this.button141.Text = "Point Abandon";
			this.button141.Activate += new System.EventHandler(this.RibbonClick);
			this.button142.Tag = "PointAccept";
			this.button142.Text = "Point Accept";
			this.button142.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button142.PopupWidget = this.popup33;
			this.button142.Activate += new System.EventHandler(this.RibbonClick);
			this.popup33.Items.Add(menuPopup33);
			menuPopup33.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem59,
			this.menuItem60,
			this.menuItem62});
			this.menuItem59.Tag = "PointDataVariablesSelection1";
			this.menuItem59.Text = "Point Data Variables Selection 1";
			this.menuItem59.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem60.Tag = "PointDataVariablesSelection2";
			this.menuItem60.Text = "Point Data Variables Selection 2";
			this.menuItem60.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem62.Tag = "PointDataVariablesSelection3";
			this.menuItem62.Text = "Point Data Variables Selection 3";
			this.menuItem62.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk32.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button143,
			this.buttonGroup30});
			this.ribbonChunk32.Text = "Point Data";
			this.button143.Tag = "PointDataVariablesSelection4";
			this.button143.Text = "Point Data Variables Selection 4";
			this.button143.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup30.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button144,
			this.button145,
			this.button146});
			this.buttonGroup30.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button144.Tag = "PointDataVariablesSelection5";
			this.button144.Text = "Point Data Variables Selection 5";
			this.button144.Activate += new System.EventHandler(this.RibbonClick);
			this.button145.Tag = "PointDataVariablesSelection6";
			this.button145.Text = "Point Data Variables Selection 6";
			this.button145.Activate += new System.EventHandler(this.RibbonClick);
			this.button146.Tag = "PreviousImage";
			this.button146.Text = "Previous Image";
			this.button146.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button146.PopupWidget = this.popup36;
			this.button146.Activate += new System.EventHandler(this.RibbonClick);
			this.popup36.Items.Add(menuPopup36);
			menuPopup36.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem63,
			this.menuItem64,
			this.menuItem65});
			this.menuItem63.Tag = "PreviousPointGraph";
			this.menuItem63.Text = "Previous Point Graph";
			this.menuItem63.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem64.Tag = "RevertAllPoints";
			this.menuItem64.Text = "Revert All Points";
			this.menuItem64.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem65.Tag = "RevertPoint";
			this.menuItem65.Text = "Revert Point";
			this.menuItem65.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk34.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button147,
			this.buttonGroup31});
			this.ribbonChunk34.Tag = "SpreadsheetHideChunk";
			this.ribbonChunk34.Text = "Hide";
			this.button147.Tag = "SpreadsheetHideSelected";
			this.button147.Text = "Hide Selected";
			this.button147.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup31.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button148,
			this.button149});
			this.buttonGroup31.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button148.Tag = "SpreadsheetUnhideAll";
			this.button148.Text = "Unhide All";
			this.button148.Activate += new System.EventHandler(this.RibbonClick);
			this.button149.Tag = "SpreadsheetUnhideSelected";
			this.button149.Text = "Unhide Selected";
			this.button149.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk36.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button50,
			this.buttonGroup32});
			this.ribbonChunk36.Tag = "SpreadsheetPresentationChunk";
			this.ribbonChunk36.Text = "Presentation";
			this.button50.Tag = "SpreadsheetLoadPresentation";
			this.button50.Text = "Load Presentation";
			this.button50.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup32.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button58,
			this.button137,
			this.button150});
			this.buttonGroup32.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button58.Tag = "SpreadsheetPresentationTemplateMRU1";
			this.button58.Text = "Presentation Template MRU 1";
			this.button58.Activate += new System.EventHandler(this.RibbonClick);
			this.button137.Tag = "SpreadsheetPresentationTemplateMRU2";
			this.button137.Text = "Presentation Template MRU 2";
			this.button137.Activate += new System.EventHandler(this.RibbonClick);
			this.button150.Tag = "SpreadsheetPresentationTemplateMRU3";
			this.button150.Text = "Presentation Template MRU 3";
			this.button150.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button150.PopupWidget = this.popup13;
			this.button150.Activate += new System.EventHandler(this.RibbonClick);
			this.popup13.Items.Add(menuPopup13);
			menuPopup13.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem1});
			this.menuItem1.Tag = "SpreadsheetPresentationTemplateMRU4";
			this.menuItem1.Text = "Presentation Template MRU 4";
			this.menuItem1.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk35.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button67,
			this.buttonGroup36});
			this.ribbonChunk35.Text = "Presentation";
			this.button67.Tag = "SpreadsheetResetToFactoryDefaultPresentation";
			this.button67.Text = "Reset To Factory Default Presentation";
			this.button67.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup36.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button98,
			this.button151,
			this.button158});
			this.buttonGroup36.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button98.Tag = "SpreadsheetResetToUserDefaultPresentation";
			this.button98.Text = "Reset To User Default Presentation";
			this.button98.Activate += new System.EventHandler(this.RibbonClick);
			this.button151.Tag = "SpreadsheetSaveAsPresentation";
			this.button151.Text = "Save As Presentation";
			this.button151.Activate += new System.EventHandler(this.RibbonClick);
			this.button158.Tag = "SpreadsheetSetAsDefaultPresentation";
			this.button158.Text = "Set As Default Presentation";
			this.button158.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk37.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button69,
			this.buttonGroup18});
			this.ribbonChunk37.Tag = "SpreadsheetVariablesChunk";
			this.ribbonChunk37.Text = "Variables";
			this.button69.Tag = "SpreadsheetLoadVariables";
			this.button69.Text = "Load Variables";
			this.button69.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup18.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button14,
			this.button24,
			this.button52});
			this.buttonGroup18.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button14.Tag = "SpreadsheetSaveAsVariables";
			this.button14.Text = "Save As Variables";
			this.button14.Activate += new System.EventHandler(this.RibbonClick);
			this.button24.Tag = "SpreadsheetSetAsDefaultVariables";
			this.button24.Text = "Set As Default Variables";
			this.button24.Activate += new System.EventHandler(this.RibbonClick);
			this.button52.Tag = "SpreadsheetVariablesTemplateMRU1";
			this.button52.Text = "Variables Template MRU 1";
			this.button52.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button52.PopupWidget = this.popup49;
			this.button52.Activate += new System.EventHandler(this.RibbonClick);
			this.popup49.Items.Add(menuPopup49);
			menuPopup49.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem7,
			this.menuItem66,
			this.menuItem67,
			this.menuItem68,
			this.menuItem5});
			this.menuItem7.Tag = "SpreadsheetVariablesTemplateMRU2";
			this.menuItem7.Text = "Variables Template MRU 2";
			this.menuItem7.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem66.Tag = "SpreadsheetVariablesTemplateMRU3";
			this.menuItem66.Text = "Variables Template MRU 3";
			this.menuItem66.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem67.Tag = "SpreadsheetVariablesTemplateMRU4";
			this.menuItem67.Text = "Variables Template MRU 4";
			this.menuItem67.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem68.Tag = "Variable_DefaultsDropDown_RibbonButton";
			this.menuItem68.Text = "Variable Defaults Drop Down Ribbon Button";
			this.menuItem68.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem5.Tag = "Variable_LoadDropDown_RibbonButton";
			this.menuItem5.Text = "Variable Load Drop Down Ribbon Button";
			this.menuItem5.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabAnalysis.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.apexRibbonChunk,
			this.ribbonChunk3});
			this.ribbonTabAnalysis.EditingContextReference = "PLOT";
			this.ribbonTabAnalysis.Name = "ribbonTabAnalysis";
			this.ribbonTabAnalysis.TabIndex = 2;
			this.ribbonTabAnalysis.Tag = "AnalysisTab";
			this.ribbonTabAnalysis.Text = "Analysis";
			this.apexRibbonChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.apexGraph,
			this.comboBox3,
			this.button53,
			this.buttonGroup24});
			this.apexRibbonChunk.Text = "Analysis";
			this.apexGraph.Tag = "ApexGraph";
			this.apexGraph.Text = "Apex Graph";
			this.apexGraph.Activate += new System.EventHandler(this.RibbonClick);
			this.comboBox3.Tag = "AnalysisModel";
			this.comboBox3.Text = "Model";
			this.comboBox3.SelectedItemChanged += new System.EventHandler(this.comboBox3_SelectedItemChanged);
			this.comboBox3.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox3.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.button53.Tag = "AnalysisAnalyze";
			this.button53.Text = "Analyze";
			this.button53.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup24.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button152,
			this.button153,
			this.button159});
			this.buttonGroup24.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button152.Tag = "AnalysisAnalyzeRepeatLast";
			this.button152.Text = "Analyze Repeat Last";
			this.button152.Activate += new System.EventHandler(this.RibbonClick);
			this.button153.Tag = "AnalysisDelete";
			this.button153.Text = "Delete";
			this.button153.Activate += new System.EventHandler(this.RibbonClick);
			this.button159.Tag = "AnalysisDeleteAll";
			this.button159.Text = "Delete All";
			this.button159.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button160,
			this.buttonGroup38});
			this.ribbonChunk3.Text = "Analysis";
			this.button160.Tag = "AnalysisEdit";
			this.button160.Text = "Edit";
			this.button160.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup38.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button161,
			this.button162});
			this.buttonGroup38.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button161.Tag = "AnalysisHideAll";
			this.button161.Text = "Hide All";
			this.button161.Activate += new System.EventHandler(this.RibbonClick);
			this.button162.Tag = "AnalysisStart";
			this.button162.Text = "Start";
			this.button162.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabAnalysisTools.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk41,
			this.ribbonChunk12,
			this.ribbonChunk33,
			this.ribbonChunk40,
			this.ribbonChunk43,
			this.ribbonChunk44,
			this.ribbonChunk49,
			this.ribbonChunk45,
			this.ribbonChunk48});
			this.ribbonTabAnalysisTools.EditingContextReference = "PLOT";
			this.ribbonTabAnalysisTools.Name = "ribbonTabAnalysisTools";
			this.ribbonTabAnalysisTools.TabIndex = 3;
			this.ribbonTabAnalysisTools.Tag = "AnalysisTools";
			this.ribbonTabAnalysisTools.Text = "Analysis Tools";
			this.ribbonChunk41.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button163,
			this.buttonGroup42});
			this.ribbonChunk41.Text = "Transformations";
			this.button163.Tag = "AnalysisAllTransformations";
			this.button163.Text = "All Transformations";
			this.button163.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button163.PopupWidget = this.popup64;
			this.button163.Activate += new System.EventHandler(this.RibbonClick);
			this.popup64.Items.Add(menuPopup64);
			menuPopup64.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem211,
			this.menuItem212,
			this.menuItem213,
			this.menuItem214,
			this.menuItem215,
			this.menuItem216,
			this.menuItem217,
			this.menuItem218,
			this.menuItem219,
			this.menuItem220,
			this.menuItem221,
			this.menuItem222,
			this.menuItem223,
			this.menuItem224,
			this.menuItem225,
			this.menuItem226,
			this.menuItem227,
			this.menuItem228,
			this.menuItem229,
			this.menuItem230,
			this.menuItem231,
			this.menuItem232,
			this.menuItem233,
			this.menuItem234,
			this.menuItem235,
			this.menuItem236,
			this.menuItem237,
			this.menuItem238,
			this.menuItem239,
			this.menuItem240,
			this.menuItem241,
			this.menuItem242,
			this.menuItem243,
			this.menuItem244,
			this.menuItem245});
			this.menuItem211.Tag = "AnalysisManagerSplitTransformation";
			resultsManagerResources.ApplyResources(this.menuItem211, "splitToolStripMenuItem");
			this.menuItem211.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem212.Tag = "AnalysisManagerMergeStepsTransformation";
			resultsManagerResources.ApplyResources(this.menuItem212, "toolStripMenuItem28");
			this.menuItem212.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem213.Tag = "AnalysisManagerRearrangeFreqSweepsToTempRampsTransformation";
			resultsManagerResources.ApplyResources(this.menuItem213, "rearrangeFreqSweepsToTempRamps");
			this.menuItem213.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem214.Tag = "AnalysisManagerCoxMerzTransformation";
			resultsManagerResources.ApplyResources(this.menuItem214, "toolStripMenuItem25");
			this.menuItem214.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem215.Tag = "AnalysisManagerFluidInertiaTransformation";
			resultsManagerResources.ApplyResources(this.menuItem215, "toolStripMenuItem33");
			this.menuItem215.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem216.Tag = "AnalysisManagerParallelPlateCorrectionTransformation";
			resultsManagerResources.ApplyResources(this.menuItem216, "toolStripMenuItem30");
			this.menuItem216.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem217.Tag = "AnalysisManagerToOscillationTransformation";
			resultsManagerResources.ApplyResources(this.menuItem217, "toolStripMenuItem18");
			this.menuItem217.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem218.Tag = "AnalysisManagerToOscillationDFTTransformation";
			resultsManagerResources.ApplyResources(this.menuItem218, "toolStripMenuItem41");
			this.menuItem218.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem219.Tag = "AnalysisManagerToDFTTransformation";
			resultsManagerResources.ApplyResources(this.menuItem219, "toolStripMenuItem42");
			this.menuItem219.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem220.Tag = "AnalysisManagerToCreepTransformation";
			resultsManagerResources.ApplyResources(this.menuItem220, "toolStripMenuItem19");
			this.menuItem220.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem221.Tag = "AnalysisManagerToStressRelaxationTransformation";
			resultsManagerResources.ApplyResources(this.menuItem221, "toolStripMenuItem23");
			this.menuItem221.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem222.Tag = "AnalysisManagerToStressGrowthTransformation";
			resultsManagerResources.ApplyResources(this.menuItem222, "toolStripMenuItem29");
			this.menuItem222.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem223.Tag = "AnalysisManagerToMemoryFunctionTransformation";
			resultsManagerResources.ApplyResources(this.menuItem223, "toolStripMenuItem27");
			this.menuItem223.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem224.Tag = "AnalysisManagerToRelaxationSpectrumTransformation";
			resultsManagerResources.ApplyResources(this.menuItem224, "toolStripMenuItem24");
			this.menuItem224.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem225.Tag = "AnalysisManagerToRetardationSpectrumTransformation";
			resultsManagerResources.ApplyResources(this.menuItem225, "toolStripMenuItem26");
			this.menuItem225.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem226.Tag = "AnalysisManagerFTToPowerSpectrumTransformation";
			resultsManagerResources.ApplyResources(this.menuItem226, "toolStripMenuItem32");
			this.menuItem226.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem227.Tag = "AnalysisManagerFTToOscillationTransformation";
			resultsManagerResources.ApplyResources(this.menuItem227, "toolStripMenuItem31");
			this.menuItem227.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem228.Tag = "AnalysisManagerFTRecastHarmonicsTransformation";
			resultsManagerResources.ApplyResources(this.menuItem228, "toolStripMenuItem43");
			this.menuItem228.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem229.Tag = "AnalysisManagerFTToTransientTransformation";
			resultsManagerResources.ApplyResources(this.menuItem229, "toolStripMenuItem34");
			this.menuItem229.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem230.Tag = "AnalysisManagerGeneralFFTTransformation";
			resultsManagerResources.ApplyResources(this.menuItem230, "GeneralFFTTransform");
			this.menuItem230.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem231.Tag = "AnalysisManagerHeatCapacityThreeRunsTransformation";
			resultsManagerResources.ApplyResources(this.menuItem231, "toolStripMenuItem49");
			this.menuItem231.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem232.Tag = "AnalysisManagerTempLagTransformation";
			resultsManagerResources.ApplyResources(this.menuItem232, "toolStripMenuItem38");
			this.menuItem232.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem233.Tag = "AnalysisManagerModelFreeKineticsTransformation";
			resultsManagerResources.ApplyResources(this.menuItem233, "toolStripMenuItem39");
			this.menuItem233.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem234.Tag = "AnalysisManagerAddTGATemperatureTransformation";
			resultsManagerResources.ApplyResources(this.menuItem234, "toolStripMenuItem47");
			this.menuItem234.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem235.Tag = "AnalysisManagerMergePotentiostatDataTransformationDsc";
			resultsManagerResources.ApplyResources(this.menuItem235, "mergePotentiostatDataToolStripMenuItem");
			this.menuItem235.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem236.Tag = "AnalysisManagerDscMultiSampleFileSplitterTransformation";
			resultsManagerResources.ApplyResources(this.menuItem236, "multiSampleFileSplitTransformationItem");
			this.menuItem236.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem237.Tag = "AnalysisManagerDscMultiSampleZoneSplitterTransformation";
			resultsManagerResources.ApplyResources(this.menuItem237, "multiSampleZoneSplitTransformationItem");
			this.menuItem237.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem238.Tag = "AnalysisManagerToTemperatureRampTransformation";
			resultsManagerResources.ApplyResources(this.menuItem238, "convertToTempRampMenuItem");
			this.menuItem238.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem239.Tag = "AnalysisManagerToFrequencyRampTransformation";
			resultsManagerResources.ApplyResources(this.menuItem239, "convertToFreqRampMenuItem");
			this.menuItem239.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem240.Tag = "AnalysisManagerRuboWeightSubtractionTransformation";
			resultsManagerResources.ApplyResources(this.menuItem240, "HPTGABuoyancyCorrection");
			this.menuItem240.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem241.Tag = "AnalysisManagerSorptionIsothermSaTransformation";
			resultsManagerResources.ApplyResources(this.menuItem241, "SorptionIsothermSaTransformation");
			this.menuItem241.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem242.Tag = "AnalysisManagerSorptionIsothermTmaRHTransformation";
			resultsManagerResources.ApplyResources(this.menuItem242, "SorptionIsothermTmaRHTransformation");
			this.menuItem242.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem243.Tag = "AnalysisManagerSorptionIsothermGas4Transformation";
			resultsManagerResources.ApplyResources(this.menuItem243, "SorptionIsothermGas4Transformation");
			this.menuItem243.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem244.Tag = "AnalysisManagerOWCh_OscDFTTransFreqCorrTransformation";
			resultsManagerResources.ApplyResources(this.menuItem244, "OWChToOscillation");
			this.menuItem244.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem245.Tag = "AnalysisManagerSineStrain_OscDFTTransformation";
			resultsManagerResources.ApplyResources(this.menuItem245, "SineStrainToOscillation");
			this.menuItem245.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup42.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button164,
			this.button165,
			this.button166});
			this.buttonGroup42.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button164.Tag = "AnalysisAutoDSCBaselines";
			this.button164.Text = "Auto DSC Baselines";
			this.button164.Activate += new System.EventHandler(this.RibbonClick);
			this.button165.Tag = "AnalysisAutoShiftRotate";
			this.button165.Text = "Auto Shift Rotate";
			this.button165.Activate += new System.EventHandler(this.RibbonClick);
			this.button166.Tag = "AnalysisBaselineSubtraction";
			this.button166.Text = "Baseline Subtraction";
			this.button166.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button166.PopupWidget = this.popup54;
			this.button166.Activate += new System.EventHandler(this.RibbonClick);
			this.popup54.Items.Add(menuPopup54);
			menuPopup54.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem6});
			this.menuItem6.Tag = "AnalysisDesmear";
			this.menuItem6.Text = "Desmear";
			this.menuItem6.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk12.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button173,
			this.buttonGroup39});
			this.ribbonChunk12.Text = "Transformations";
			this.button173.Tag = "AnalysisForceFit";
			this.button173.Text = "Force Fit";
			this.button173.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup39.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button169,
			this.button170,
			this.button171});
			this.buttonGroup39.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button169.Tag = "AnalysisLinearTransform";
			this.button169.Text = "Linear Transform";
			this.button169.Activate += new System.EventHandler(this.RibbonClick);
			this.button170.Tag = "AnalysisLinearTransformX";
			this.button170.Text = "Linear Transform X";
			this.button170.Activate += new System.EventHandler(this.RibbonClick);
			this.button171.Tag = "AnalysisLinearTransformY";
			this.button171.Text = "Linear Transform Y";
			this.button171.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button171.PopupWidget = this.popup55;
			this.button171.Activate += new System.EventHandler(this.RibbonClick);
			this.popup55.Items.Add(menuPopup55);
			menuPopup55.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem15});
			this.menuItem15.Tag = "AnalysisReduceData";
			this.menuItem15.Text = "Reduce Data";
			this.menuItem15.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk33.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button172,
			this.buttonGroup40});
			this.ribbonChunk33.Text = "Transformations";
			this.button172.Tag = "AnalysisShiftRotate";
			this.button172.Text = "Shift Rotate";
			this.button172.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup40.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button178,
			this.button180,
			this.button181});
			this.buttonGroup40.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button178.Tag = "AnalysisSmooth";
			this.button178.Text = "Smooth";
			this.button178.Activate += new System.EventHandler(this.RibbonClick);
			this.button180.Tag = "AnalysisTransform";
			this.button180.Text = "Transform";
			this.button180.Activate += new System.EventHandler(this.RibbonClick);
			this.button181.Tag = "AnalysisTrimData";
			this.button181.Text = "Trim Data";
			this.button181.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button181.PopupWidget = this.popup16;
			this.button181.Activate += new System.EventHandler(this.RibbonClick);
			this.popup16.Items.Add(menuPopup16);
			menuPopup16.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem16});
			this.menuItem16.Tag = "GraphAddDerivative";
			this.menuItem16.Text = "Add Derivative";
			this.menuItem16.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk40.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button177,
			this.buttonGroup41});
			this.ribbonChunk40.Text = "Transformations";
			this.button177.Tag = "GraphAddDerivativeTemperature";
			this.button177.Text = "Add Derivative Temperature";
			this.button177.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup41.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button179,
			this.button22});
			this.buttonGroup41.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button179.Tag = "GraphAddDerivativeTime";
			this.button179.Text = "Add Derivative Time";
			this.button179.Activate += new System.EventHandler(this.RibbonClick);
			this.button22.Tag = "GraphAddSecondDerivative";
			this.button22.Text = "Add Second Derivative";
			this.button22.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button22.PopupWidget = this.popup17;
			this.button22.Activate += new System.EventHandler(this.RibbonClick);
			this.popup17.Items.Add(menuPopup17);
			menuPopup17.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem18,
			this.menuItem19});
			this.menuItem18.Tag = "GraphAddSecondDerivativeTemperature";
			this.menuItem18.Text = "Add Second Derivative Temperature";
			this.menuItem18.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem19.Tag = "GraphAddSecondDerivativeTime";
			this.menuItem19.Text = "Add Second Derivative Time";
			this.menuItem19.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk43.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button20,
			this.buttonGroup43});
			this.ribbonChunk43.Text = "Transformations";
			this.button20.Tag = "GraphDerivative";
			this.button20.Text = "Derivative";
			this.button20.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup43.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button77,
			this.button97});
			this.buttonGroup43.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button77.Tag = "GraphMergeByTime";
			this.button77.Text = "Merge By Time";
			this.button77.Activate += new System.EventHandler(this.RibbonClick);
			this.button97.Tag = "GraphRemoveAllDerivatives";
			this.button97.Text = "Remove All Derivatives";
			this.button97.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button97.PopupWidget = this.popup19;
			this.button97.Activate += new System.EventHandler(this.RibbonClick);
			this.popup19.Items.Add(menuPopup19);
			menuPopup19.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem20,
			this.menuItem22});
			this.menuItem20.Tag = "GraphRemoveDerivativePopup";
			this.menuItem20.Text = "Remove Derivative Popup";
			this.menuItem20.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem22.Tag = "GraphSecondDerivative";
			this.menuItem22.Text = "Second Derivative";
			this.menuItem22.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk44.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.comboBox2,
			this.comboBox5,
			this.button111,
			this.buttonGroup45});
			this.ribbonChunk44.Text = "Analysis Tools";
			this.comboBox2.Tag = "AnalysisDatabase";
			this.comboBox2.Text = "Database";
			this.comboBox2.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox2.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox2.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.comboBox5.Tag = "LS1ModeSelect";
			this.comboBox5.Text = "LS 1 Mode Select";
			this.comboBox5.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox5.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox5.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.button111.Tag = "AnalysisCreateSummaryResultsFile";
			this.button111.Text = "Create Summary Results File";
			this.button111.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup45.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button183,
			this.button184});
			this.buttonGroup45.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button183.Tag = "AnalysisDatabaseAppendOnly";
			this.button183.Text = "Database Append Only";
			this.button183.Activate += new System.EventHandler(this.RibbonClick);
			this.button184.Tag = "AnalysisDatabaseCreateFromResults";
			this.button184.Text = "Database Create From Results";
			this.button184.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button184.PopupWidget = this.popup20;
			this.button184.Activate += new System.EventHandler(this.RibbonClick);
			this.popup20.Items.Add(menuPopup20);
			menuPopup20.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem23});
			this.menuItem23.Tag = "AnalysisDatabaseMirror";
			this.menuItem23.Text = "Database Mirror";
			this.menuItem23.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk49.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button188,
			this.buttonGroup47});
			this.ribbonChunk49.Text = "Analysis Tools";
			this.button188.Tag = "AnalysisDatabaseRemoveAll";
			this.button188.Text = "Database Remove All";
			this.button188.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup47.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button189,
			this.button190});
			this.buttonGroup47.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button189.Tag = "AnalysisDatabaseSend";
			this.button189.Text = "Database Send";
			this.button189.Activate += new System.EventHandler(this.RibbonClick);
			this.button190.Tag = "AnalysisDatabaseSendAll";
			this.button190.Text = "Database Send All";
			this.button190.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button190.PopupWidget = this.popup57;
			this.button190.Activate += new System.EventHandler(this.RibbonClick);
			this.popup57.Items.Add(menuPopup57);
			menuPopup57.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem24});
			this.menuItem24.Tag = "AnalysisLibraryManage";
			this.menuItem24.Text = "Library Manage";
			this.menuItem24.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk45.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button191,
			this.buttonGroup55});
			this.ribbonChunk45.Text = "Analysis Tools";
			this.button191.Tag = "AnalysisLibrarySave";
			this.button191.Text = "Library Save";
			this.button191.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup55.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button193,
			this.button194});
			this.buttonGroup55.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button193.Tag = "AnalysisMatchVariables";
			this.button193.Text = "Match Variables";
			this.button193.Activate += new System.EventHandler(this.RibbonClick);
			this.button194.Tag = "AnalysisModelDialog";
			this.button194.Text = "Model Dialog";
			this.button194.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button194.PopupWidget = this.popup61;
			this.button194.Activate += new System.EventHandler(this.RibbonClick);
			this.popup61.Items.Add(menuPopup61);
			menuPopup61.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem43});
			this.menuItem43.Tag = "AnalysisOptions";
			this.menuItem43.Text = "Options";
			this.menuItem43.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk48.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button195,
			this.buttonGroup56});
			this.ribbonChunk48.Text = "Analysis Tools";
			this.button195.Tag = "AnalysisSensitivity";
			this.button195.Text = "Sensitivity";
			this.button195.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup56.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button196,
			this.button197});
			this.buttonGroup56.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button196.Tag = "AnalysisUserModels";
			this.button196.Text = "User Models";
			this.button196.Activate += new System.EventHandler(this.RibbonClick);
			this.button197.Tag = "IntelligentAnalysis";
			this.button197.Text = "Intelligent Analysis";
			this.button197.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button197.PopupWidget = this.popup62;
			this.button197.Activate += new System.EventHandler(this.RibbonClick);
			this.popup62.Items.Add(menuPopup62);
			menuPopup62.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem44});
			this.menuItem44.Tag = "LS1Mode";
			this.menuItem44.Text = "LS 1 Mode";
			this.menuItem44.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabGraph.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk8,
			this.ribbonChunk51,
			this.ribbonChunk53,
			this.ribbonChunk55,
			this.ribbonChunk56,
			this.ribbonChunk57,
			this.ribbonChunk69,
			this.ribbonChunk70,
			this.ribbonChunk71});
			this.ribbonTabGraph.EditingContextReference = "PLOT";
			this.ribbonTabGraph.Name = "ribbonTabGraph";
			this.ribbonTabGraph.TabIndex = 4;
			this.ribbonTabGraph.Tag = "Graph";
			this.ribbonTabGraph.Text = "Graph";
			this.ribbonChunk8.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button198,
			this.buttonGroup54});
			this.ribbonChunk8.Text = "Insert";
			this.button198.Tag = "GraphAddAnnotation";
			this.button198.Text = "Add Annotation";
			this.button198.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup54.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button103,
			this.button199});
			this.buttonGroup54.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button103.Tag = "GraphAddInsetGraph";
			this.button103.Text = "Add Inset Graph";
			this.button103.Activate += new System.EventHandler(this.RibbonClick);
			this.button199.Tag = "GraphDeleteAllAnnotations";
			this.button199.Text = "Delete All Annotations";
			this.button199.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button199.PopupWidget = this.popup63;
			this.button199.Activate += new System.EventHandler(this.RibbonClick);
			this.popup63.Items.Add(menuPopup63);
			menuPopup63.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem45,
			this.menuItem46});
			this.menuItem45.Tag = "GraphDraw";
			this.menuItem45.Text = "Draw";
			this.menuItem45.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem46.Tag = "GraphDrawArrow";
			this.menuItem46.Text = "Draw Arrow";
			this.menuItem46.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk51.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button200,
			this.buttonGroup48});
			this.ribbonChunk51.Text = "Insert";
			this.button200.Tag = "GraphDrawEllipse";
			this.button200.Text = "Draw Ellipse";
			this.button200.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup48.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button205,
			this.button206});
			this.buttonGroup48.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button205.Tag = "GraphDrawLine";
			this.button205.Text = "Draw Line";
			this.button205.Activate += new System.EventHandler(this.RibbonClick);
			this.button206.Tag = "GraphDrawRectangle";
			this.button206.Text = "Draw Rectangle";
			this.button206.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button206.PopupWidget = this.popup11;
			this.button206.Activate += new System.EventHandler(this.RibbonClick);
			this.popup11.Items.Add(menuPopup11);
			menuPopup11.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem61,
			this.menuItem69});
			this.menuItem61.Tag = "GraphStampMenu";
			this.menuItem61.Text = "Stamp Menu";
			this.menuItem61.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem69.Tag = "GraphStampPoints";
			this.menuItem69.Text = "Stamp Points";
			this.menuItem69.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk53.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.checkBox5,
			this.checkBox6,
			this.button204,
			this.buttonGroup49});
			this.ribbonChunk53.Text = "Zoom";
			this.checkBox5.Tag = "GraphStackAxes";
			this.checkBox5.Text = "Stack Axes";
			this.checkBox5.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.checkBox6.Tag = "GraphStackCurves";
			this.checkBox6.Text = "Stack Curves";
			this.checkBox6.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.button204.Tag = "GraphFirst";
			this.button204.Text = "First";
			this.button204.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup49.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button203,
			this.button209});
			this.buttonGroup49.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button203.Tag = "GraphFullScaleAll";
			this.button203.Text = "Full Scale All";
			this.button203.Activate += new System.EventHandler(this.RibbonClick);
			this.button209.Tag = "GraphFullScaleAxis";
			this.button209.Text = "Full Scale Axis";
			this.button209.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button209.PopupWidget = this.popup47;
			this.button209.Activate += new System.EventHandler(this.RibbonClick);
			this.popup47.Items.Add(menuPopup47);
			menuPopup47.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem70,
			this.menuItem75});
			this.menuItem70.Tag = "GraphHide";
			this.menuItem70.Text = "Hide";
			this.menuItem70.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem75.Tag = "GraphLast";
			this.menuItem75.Text = "Last";
			this.menuItem75.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk55.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button210,
			this.buttonGroup50});
			this.ribbonChunk55.Text = "Zoom";
			this.button210.Tag = "GraphScaling";
			this.button210.Text = "Scaling";
			this.button210.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup50.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button211,
			this.button212});
			this.buttonGroup50.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button211.Tag = "GraphUnhideAll";
			this.button211.Text = "Unhide All";
			this.button211.Activate += new System.EventHandler(this.RibbonClick);
			this.button212.Tag = "GraphZoom";
			this.button212.Text = "Zoom";
			this.button212.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button212.PopupWidget = this.popup5;
			this.button212.Activate += new System.EventHandler(this.RibbonClick);
			this.popup5.Items.Add(menuPopup5);
			menuPopup5.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem78,
			this.menuItem79});
			this.menuItem78.Tag = "GraphZoomAll";
			this.menuItem78.Text = "Zoom All";
			this.menuItem78.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem79.Tag = "GraphZoomExactScalingX";
			this.menuItem79.Text = "Zoom Exact Scaling X";
			this.menuItem79.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk56.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button214,
			this.buttonGroup51});
			this.ribbonChunk56.Text = "Zoom";
			this.button214.Tag = "GraphZoomExactScalingY";
			this.button214.Text = "Zoom Exact Scaling Y";
			this.button214.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup51.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button213,
			this.button215});
			this.buttonGroup51.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button213.Tag = "GraphZoomIn";
			this.button213.Text = "Zoom In";
			this.button213.Activate += new System.EventHandler(this.RibbonClick);
			this.button215.Tag = "GraphZoomOut";
			this.button215.Text = "Zoom Out";
			this.button215.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button215.PopupWidget = this.popup1;
			this.button215.Activate += new System.EventHandler(this.RibbonClick);
			this.popup1.Items.Add(menuPopup1);
			menuPopup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem71});
			this.menuItem71.Tag = "GraphZoomUndo";
			this.menuItem71.Text = "Zoom Undo";
			this.menuItem71.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk57.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.gallery12,
			this.gallery5,
			this.button253,
			this.buttonGroup52});
			this.ribbonChunk57.Text = "Variables";
			this.gallery12.Tag = "GraphPresentationTemplateMRU";
			this.gallery5.Tag = "GraphVariablesTemplateMRU";
			this.button253.Tag = "GraphLoadPresentation";
			this.button253.Text = "Load Presentation";
			this.button253.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup52.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button254,
			this.button255});
			this.buttonGroup52.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button254.Tag = "GraphLoadVariables";
			this.button254.Text = "Load Variables";
			this.button254.Activate += new System.EventHandler(this.RibbonClick);
			this.button255.Tag = "GraphMatchVariables";
			this.button255.Text = "Match Variables";
			this.button255.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button255.PopupWidget = this.popup3;
			this.button255.Activate += new System.EventHandler(this.RibbonClick);
			this.popup3.Items.Add(menuPopup3);
			menuPopup3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem72,
			this.menuItem74});
			this.menuItem72.Tag = "GraphOptions";
			this.menuItem72.Text = "Options";
			this.menuItem72.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem74.Tag = "GraphPredefinedVariables";
			this.menuItem74.Text = "Predefined Variables";
			this.menuItem74.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk69.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button256,
			this.buttonGroup53});
			this.ribbonChunk69.Text = "Variables";
			this.button256.Tag = "GraphSaveAsPresentation";
			this.button256.Text = "Save As Presentation";
			this.button256.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup53.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button257,
			this.button258});
			this.buttonGroup53.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button257.Tag = "GraphSaveAsVariables";
			this.button257.Text = "Save As Variables";
			this.button257.Activate += new System.EventHandler(this.RibbonClick);
			this.button258.Tag = "GraphVariablesApplySettingsToAllGraphs";
			this.button258.Text = "Variables Apply Settings To All Graphs";
			this.button258.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button258.PopupWidget = this.popup10;
			this.button258.Activate += new System.EventHandler(this.RibbonClick);
			this.popup10.Items.Add(menuPopup10);
			menuPopup10.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem32,
			this.menuItem38});
			this.menuItem32.Tag = "GraphVariablesExportSettings";
			this.menuItem32.Text = "Variables Export Settings";
			this.menuItem32.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem38.Tag = "GraphVariablesImportSettings";
			this.menuItem38.Text = "Variables Import Settings";
			this.menuItem38.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk70.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button269,
			this.buttonGroup57});
			this.ribbonChunk70.Text = "Variables";
			this.button269.Tag = "GraphVariablesResetToFactoryDefaults";
			this.button269.Text = "Variables Reset To Factory Defaults";
			this.button269.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup57.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button261,
			this.button262});
			this.buttonGroup57.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button261.Tag = "GraphVariablesResetToUserDefaults";
			this.button261.Text = "Variables Reset To User Defaults";
			this.button261.Activate += new System.EventHandler(this.RibbonClick);
			this.button262.Tag = "GraphVariablesSaveAsDefaults";
			this.button262.Text = "Variables Save As Defaults";
			this.button262.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button262.PopupWidget = this.popup12;
			this.button262.Activate += new System.EventHandler(this.RibbonClick);
			this.popup12.Items.Add(menuPopup12);
			menuPopup12.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem39});
			this.menuItem39.Tag = "GraphVariablesSetup";
			this.menuItem39.Text = "Variables Setup";
			this.menuItem39.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk71.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.checkBox1,
			this.checkBox2,
			this.checkBox3,
			this.checkBox4});
			this.ribbonChunk71.Text = "Show";
			this.checkBox1.Tag = "GraphShowLegend";
			this.checkBox1.Text = "Show Legend";
			this.checkBox1.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.checkBox2.Tag = "GraphShowTitle";
			this.checkBox2.Text = "Show Title";
			this.checkBox2.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.checkBox3.Tag = "GraphShowHeader";
			this.checkBox3.Text = "Show Header";
			this.checkBox3.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.checkBox4.Tag = "GraphShowEvents";
			this.checkBox4.Text = "Show Events";
			this.checkBox4.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.ribbonTabGraphFormat.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk72,
			this.ribbonChunk73,
			this.ribbonChunk58,
			this.ribbonChunk59,
			this.ribbonChunk60,
			this.ribbonChunk61,
			this.ribbonChunk62,
			this.ribbonChunk63,
			this.ribbonChunk64});
			this.ribbonTabGraphFormat.EditingContextReference = "PLOT";
			this.ribbonTabGraphFormat.Name = "ribbonTabGraphFormat";
			this.ribbonTabGraphFormat.TabIndex = 5;
			this.ribbonTabGraphFormat.Tag = "GraphFormat";
			this.ribbonTabGraphFormat.Text = "Format";
			this.ribbonChunk72.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.cmbFontFamily,
			this.cmbFontSize,
			this.triosGallery1,
			this.colorPicker5,
			this.colorPicker8,
			this.button263,
			this.buttonGroup6});
			this.ribbonChunk72.Text = "Text";
			this.cmbFontFamily.Tag = "FontFamily";
			this.cmbFontFamily.Text = "Font Family";
			this.cmbFontFamily.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.cmbFontFamily.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.cmbFontFamily.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.cmbFontSize.Tag = "FontSize";
			this.cmbFontSize.Text = "Font Size";
			this.cmbFontSize.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.cmbFontSize.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.cmbFontSize.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.triosGallery1.Tag = "FontFamilyItems";
			this.colorPicker5.Tag = "TextColorPicker";
			this.colorPicker5.ColorPicked += new System.EventHandler<Divelements.SandRibbon.ColorPickedEventArgs>(this.PickerColorPicked);
			this.colorPicker8.Tag = "BackgroundColorPicker";
			this.colorPicker8.ColorPicked += new System.EventHandler<Divelements.SandRibbon.ColorPickedEventArgs>(this.PickerColorPicked);
			this.button263.Tag = "FontLarger";
			this.button263.Text = "Font Larger";
			this.button263.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup6.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button264,
			this.button265});
			this.buttonGroup6.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button264.Tag = "FontSmaller";
			this.button264.Text = "Font Smaller";
			this.button264.Activate += new System.EventHandler(this.RibbonClick);
			this.button265.Tag = "TextColor";
			this.button265.Text = "Text Color";
			this.button265.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button265.PopupWidget = this.popup14;
			this.button265.Activate += new System.EventHandler(this.RibbonClick);
			this.popup14.Items.Add(menuPopup14);
			menuPopup14.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem40,
			this.menuItem41});
			this.menuItem40.Tag = "AlignCenter";
			this.menuItem40.Text = "Align Center";
			this.menuItem40.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem41.Tag = "AlignLeft";
			this.menuItem41.Text = "Align Left";
			this.menuItem41.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk73.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button266,
			this.buttonGroup60});
			this.ribbonChunk73.Text = "Text";
			this.button266.Tag = "AlignRight";
			this.button266.Text = "Align Right";
			this.button266.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup60.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button267,
			this.button268});
			this.buttonGroup60.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button267.Tag = "BackgroundColor";
			this.button267.Text = "Background Color";
			this.button267.Activate += new System.EventHandler(this.RibbonClick);
			this.button268.Tag = "FontFamilyItem";
			this.button268.Text = "Font Family Item";
			this.button268.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button268.PopupWidget = this.popup2;
			this.button268.Activate += new System.EventHandler(this.RibbonClick);
			this.popup2.Items.Add(menuPopup2);
			menuPopup2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem42});
			this.menuItem42.Tag = "TextColorPickerMenu";
			this.menuItem42.Text = "Text Color Picker Menu";
			this.menuItem42.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk58.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.checkBox13,
			this.button259,
			this.buttonGroup2});
			this.ribbonChunk58.Text = "Axes";
			this.checkBox13.Tag = "GraphAxisGrid";
			this.checkBox13.Text = "Axis Grid";
			this.checkBox13.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.button259.Tag = "GraphAxisAbsolute";
			this.button259.Text = "Axis Absolute";
			this.button259.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button260,
			this.button270});
			this.buttonGroup2.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button260.Tag = "GraphAxisInvert";
			this.button260.Text = "Axis Invert";
			this.button260.Activate += new System.EventHandler(this.RibbonClick);
			this.button270.Tag = "GraphAxisLog";
			this.button270.Text = "Axis Log";
			this.button270.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button270.PopupWidget = this.popup4;
			this.button270.Activate += new System.EventHandler(this.RibbonClick);
			this.popup4.Items.Add(menuPopup4);
			menuPopup4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem81,
			this.menuItem80});
			this.menuItem81.Tag = "GraphAxisNormalize";
			this.menuItem81.Text = "Axis Normalize";
			this.menuItem81.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem80.Tag = "GraphAxisTickMarkSettingsToAllAxes";
			this.menuItem80.Text = "Axis Tick Mark Settings To All Axes";
			this.menuItem80.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk59.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.legendTextColorGallery,
			this.menuItem210,
			this.checkBox9,
			this.checkBox12,
			this.button216,
			this.buttonGroup4});
			this.ribbonChunk59.Text = "Legend";
			this.legendTextColorGallery.Tag = "GraphLegendTextColorPickerGallery";
			this.menuItem210.Tag = "GraphLegendMaxDisplayedLegendItems";
			this.menuItem210.Text = "Legend Max Displayed Legend Items";
			this.menuItem210.Activate += new System.EventHandler(this.RibbonClick);
			this.checkBox9.Tag = "GraphLegendShowTitle";
			this.checkBox9.Text = "Legend Show Title";
			this.checkBox9.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.checkBox12.Tag = "GraphLegendUseCurveColor";
			this.checkBox12.Text = "Legend Use Curve Color";
			this.checkBox12.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.button216.Tag = "GraphLegendDisplayItems";
			this.button216.Text = "Legend Display Items";
			this.button216.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button217,
			this.button218});
			this.buttonGroup4.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button217.Tag = "GraphLegendEntryType";
			this.button217.Text = "Legend Entry Type";
			this.button217.Activate += new System.EventHandler(this.RibbonClick);
			this.button218.Tag = "GraphLegendEveryCurve";
			this.button218.Text = "Legend Every Curve";
			this.button218.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button218.PopupWidget = this.popup7;
			this.button218.Activate += new System.EventHandler(this.RibbonClick);
			this.popup7.Items.Add(menuPopup7);
			menuPopup7.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem82,
			this.menuItem83,
			this.menuItem84});
			this.menuItem82.Tag = "GraphLegendFileName";
			this.menuItem82.Text = "Legend File Name";
			this.menuItem82.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem83.Tag = "GraphLegendOnePerFile";
			this.menuItem83.Text = "Legend One Per File";
			this.menuItem83.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem84.Tag = "GraphLegendOnePerStep";
			this.menuItem84.Text = "Legend One Per Step";
			this.menuItem84.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk60.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button219,
			this.buttonGroup5});
			this.ribbonChunk60.Text = "Legend";
			this.button219.Tag = "GraphLegendSampleName";
			this.button219.Text = "Legend Sample Name";
			this.button219.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup5.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button220,
			this.button221});
			this.buttonGroup5.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button220.Tag = "GraphLegendStepName";
			this.button220.Text = "Legend Step Name";
			this.button220.Activate += new System.EventHandler(this.RibbonClick);
			this.button221.Tag = "GraphLegendTextColor";
			this.button221.Text = "Legend Text Color";
			this.button221.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button221.PopupWidget = this.popup15;
			this.button221.Activate += new System.EventHandler(this.RibbonClick);
			this.popup15.Items.Add(menuPopup15);
			menuPopup15.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem85,
			this.menuItem86,
			this.menuItem87});
			this.menuItem85.Tag = "GraphLegendTextColorPicker";
			this.menuItem85.Text = "Legend Text Color Picker";
			this.menuItem85.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem86.Tag = "GraphLegendTitleJustifyCenter";
			this.menuItem86.Text = "Legend Title Justify Center";
			this.menuItem86.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem87.Tag = "GraphLegendTitleJustifyLeft";
			this.menuItem87.Text = "Legend Title Justify Left";
			this.menuItem87.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk61.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button222,
			this.buttonGroup8});
			this.ribbonChunk61.Text = "Legend";
			this.button222.Tag = "GraphLegendTitleJustifyRight";
			this.button222.Text = "Legend Title Justify Right";
			this.button222.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup8.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button223,
			this.button224});
			this.buttonGroup8.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button223.Tag = "GraphLegendUnits";
			this.button223.Text = "Legend Units";
			this.button223.Activate += new System.EventHandler(this.RibbonClick);
			this.button224.Tag = "GraphLegendUseCurveColorMenu";
			this.button224.Text = "Legend Use Curve Color Menu";
			this.button224.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button224.PopupWidget = this.popup21;
			this.button224.Activate += new System.EventHandler(this.RibbonClick);
			this.popup21.Items.Add(menuPopup21);
			menuPopup21.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem89});
			this.menuItem89.Tag = "GraphLegendVariable";
			this.menuItem89.Text = "Legend Variable";
			this.menuItem89.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk62.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.gallery17,
			this.gallery18,
			this.button225,
			this.buttonGroup9});
			this.ribbonChunk62.Text = "Shape";
			this.gallery17.Tag = "GraphShapeOutlineLineStyles";
			this.gallery18.Tag = "GraphShapeOutlineLineWidths";
			this.button225.Tag = "GraphShapeFill";
			this.button225.Text = "Shape Fill";
			this.button225.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup9.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button226,
			this.button227});
			this.buttonGroup9.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button226.Tag = "GraphShapeFillAutomatic";
			this.button226.Text = "Shape Fill Automatic";
			this.button226.Activate += new System.EventHandler(this.RibbonClick);
			this.button227.Tag = "GraphShapeFillGradients";
			this.button227.Text = "Shape Fill Gradients";
			this.button227.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button227.PopupWidget = this.popup22;
			this.button227.Activate += new System.EventHandler(this.RibbonClick);
			this.popup22.Items.Add(menuPopup22);
			menuPopup22.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem90,
			this.menuItem91,
			this.menuItem92});
			this.menuItem90.Tag = "GraphShapeFillMoreColors";
			this.menuItem90.Text = "Shape Fill More Colors";
			this.menuItem90.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem91.Tag = "GraphShapeFillNone";
			this.menuItem91.Text = "Shape Fill None";
			this.menuItem91.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem92.Tag = "GraphShapeFillRecentColors";
			this.menuItem92.Text = "Shape Fill Recent Colors";
			this.menuItem92.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk63.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button228,
			this.buttonGroup3});
			this.ribbonChunk63.Text = "Shape";
			this.button228.Tag = "GraphShapeFillStandardColors";
			this.button228.Text = "Shape Fill Standard Colors";
			this.button228.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button229,
			this.button230});
			this.buttonGroup3.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button229.Tag = "GraphShapeFillThemeColors";
			this.button229.Text = "Shape Fill Theme Colors";
			this.button229.Activate += new System.EventHandler(this.RibbonClick);
			this.button230.Tag = "GraphShapeMenu";
			this.button230.Text = "Shape Menu";
			this.button230.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button230.PopupWidget = this.popup23;
			this.button230.Activate += new System.EventHandler(this.RibbonClick);
			this.popup23.Items.Add(menuPopup23);
			menuPopup23.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.menuItem93,
			this.menuItem88,
			menuItemLocal1});
			this.menuItem93.Tag = "GraphShapeOutline";
			this.menuItem93.Text = "Shape Outline";
			this.menuItem93.Activate += new System.EventHandler(this.RibbonClick);
			this.menuItem88.Tag = "GraphShapeOutlineAutomatic";
			this.menuItem88.Text = "Shape Outline Automatic";
			this.menuItem88.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal1.Tag = "GraphShapeOutlineMoreColors";
			menuItemLocal1.Text = "Shape Outline More Colors";
			menuItemLocal1.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk64.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button231,
			this.buttonGroup11});
			this.ribbonChunk64.Text = "Shape";
			this.button231.Tag = "GraphShapeOutlineNone";
			this.button231.Text = "Shape Outline None";
			this.button231.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonGroup11.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button232,
			this.button233});
			this.buttonGroup11.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
			this.button232.Tag = "GraphShapeOutlineRecentColors";
			this.button232.Text = "Shape Outline Recent Colors";
			this.button232.Activate += new System.EventHandler(this.RibbonClick);
			this.button233.Tag = "GraphShapeOutlineStandardColors";
			this.button233.Text = "Shape Outline Standard Colors";
			this.button233.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button233.PopupWidget = this.popup25;
			this.button233.Activate += new System.EventHandler(this.RibbonClick);
			this.popup25.Items.Add(menuPopup25);
			menuPopup25.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal2});
			menuItemLocal2.Tag = "GraphShapeOutlineThemeColors";
			menuItemLocal2.Text = "Shape Outline Theme Colors";
			menuItemLocal2.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabTTS.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk65,
			this.ribbonChunk66,
			this.ribbonChunk67,
			this.ribbonChunk68,
			this.ribbonChunk75});
			this.ribbonTabTTS.EditingContextReference = "PLOT";
			this.ribbonTabTTS.Name = "ribbonTabTTS";
			this.ribbonTabTTS.TabIndex = 6;
			this.ribbonTabTTS.Tag = "TTS";
			this.ribbonTabTTS.Text = "TTS";
			this.ribbonChunk65.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.lnkSwitchDirection,
			this.button234,
			this.button235,
			this.button236});
			this.ribbonChunk65.Text = "TTS";
			this.lnkSwitchDirection.Tag = "TTSToggleShiftDirection";
			this.lnkSwitchDirection.Text = "Toggle Shift Direction";
			this.lnkSwitchDirection.Activate += new System.EventHandler(this.RibbonClick);
			this.button234.Tag = "TTSBeginSession";
			this.button234.Text = "Begin Session";
			this.button234.Activate += new System.EventHandler(this.RibbonClick);
			this.button235.Tag = "TTSDown";
			this.button235.Text = "Down";
			this.button235.Activate += new System.EventHandler(this.RibbonClick);
			this.button236.Tag = "TTSEndSession";
			this.button236.Text = "End Session";
			this.button236.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button236.PopupWidget = popupLocal1;
			this.button236.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal1.Items.Add(menuPopupLocal1);
			menuPopupLocal1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal3});
			menuItemLocal3.Tag = "TTSGenerateMasterCurve";
			menuItemLocal3.Text = "Generate Master Curve";
			menuItemLocal3.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk66.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button237,
			this.button238,
			this.button239});
			this.ribbonChunk66.Text = "TTS";
			this.button237.Tag = "TTSLargeDown";
			this.button237.Text = "Large Down";
			this.button237.Activate += new System.EventHandler(this.RibbonClick);
			this.button238.Tag = "TTSLargeLeft";
			this.button238.Text = "Large Left";
			this.button238.Activate += new System.EventHandler(this.RibbonClick);
			this.button239.Tag = "TTSLargeRight";
			this.button239.Text = "Large Right";
			this.button239.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button239.PopupWidget = popupLocal2;
			this.button239.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal2.Items.Add(menuPopupLocal2);
			menuPopupLocal2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal4});
			menuItemLocal4.Tag = "TTSLargeUp";
			menuItemLocal4.Text = "Large Up";
			menuItemLocal4.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk67.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button240,
			this.button241,
			this.button242});
			this.ribbonChunk67.Text = "TTS";
			this.button240.Tag = "TTSLeft";
			this.button240.Text = "Left";
			this.button240.Activate += new System.EventHandler(this.RibbonClick);
			this.button241.Tag = "TTSOptions";
			this.button241.Text = "Options";
			this.button241.Activate += new System.EventHandler(this.RibbonClick);
			this.button242.Tag = "TTSQuickWizard";
			this.button242.Text = "Quick Wizard";
			this.button242.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button242.PopupWidget = popupLocal3;
			this.button242.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal3.Items.Add(menuPopupLocal3);
			menuPopupLocal3.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal5});
			menuItemLocal5.Tag = "TTSResetFactors";
			menuItemLocal5.Text = "Reset Factors";
			menuItemLocal5.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk68.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button243,
			this.button244,
			this.button245});
			this.ribbonChunk68.Text = "TTS";
			this.button243.Tag = "TTSResetYFactors";
			this.button243.Text = "Reset Y Factors";
			this.button243.Activate += new System.EventHandler(this.RibbonClick);
			this.button244.Tag = "TTSRight";
			this.button244.Text = "Right";
			this.button244.Activate += new System.EventHandler(this.RibbonClick);
			this.button245.Tag = "TTSSetReferenceCurve";
			this.button245.Text = "Set Reference Curve";
			this.button245.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button245.PopupWidget = popupLocal4;
			this.button245.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal4.Items.Add(menuPopupLocal4);
			menuPopupLocal4.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal6});
			menuItemLocal6.Tag = "TTSShiftAllCurves";
			menuItemLocal6.Text = "Shift All Curves";
			menuItemLocal6.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk75.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button246});
			this.ribbonChunk75.Text = "TTS";
			this.button246.Tag = "TTSUp";
			this.button246.Text = "Up";
			this.button246.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabFTRheology.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk79});
			this.ribbonTabFTRheology.EditingContextReference = "PLOT";
			this.ribbonTabFTRheology.Name = "ribbonTabFTRheology";
			this.ribbonTabFTRheology.TabIndex = 7;
			this.ribbonTabFTRheology.Tag = "FT";
			this.ribbonTabFTRheology.Text = "FT Rheology";
			this.ribbonChunk79.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.checkBox29,
			this.button247});
			this.ribbonChunk79.Text = "FT Rheology";
			this.checkBox29.Tag = "FTShowEvenHarmonics";
			this.checkBox29.Text = "Show Even Harmonics";
			this.checkBox29.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.button247.Tag = "FTHideEvenHarmonics";
			this.button247.Text = "Hide Even Harmonics";
			this.button247.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabMWD.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk1,
			this.ribbonChunk19});
			this.ribbonTabMWD.EditingContextReference = "PLOT";
			this.ribbonTabMWD.Name = "ribbonTabMWD";
			this.ribbonTabMWD.TabIndex = 8;
			this.ribbonTabMWD.Tag = "MWD";
			this.ribbonTabMWD.Text = "MWD";
			this.ribbonChunk1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button248,
			this.button249,
			this.button250});
			this.ribbonChunk1.Text = "MWD";
			this.button248.Tag = "MWDDelete";
			this.button248.Text = "Delete";
			this.button248.Activate += new System.EventHandler(this.RibbonClick);
			this.button249.Tag = "MWDDeleteAll";
			this.button249.Text = "Delete All";
			this.button249.Activate += new System.EventHandler(this.RibbonClick);
			this.button250.Tag = "MWDMatchVariables";
			this.button250.Text = "Match Variables";
			this.button250.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk19.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button251,
			this.button252});
			this.ribbonChunk19.Text = "MWD";
			this.button251.Tag = "MWDStart";
			this.button251.Text = "Start";
			this.button251.Activate += new System.EventHandler(this.RibbonClick);
			this.button252.Tag = "MWDTransform";
			this.button252.Text = "Transform";
			this.button252.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTab1.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk11,
			this.ribbonChunk100,
			this.ribbonChunk74,
			this.ribbonChunk9,
			this.ribbonChunk2,
			this.ribbonChunk6,
			this.ribbonChunk7,
			this.ribbonChunk14,
			this.ribbonChunk38});
			this.ribbonTab1.Name = "ribbonTab1";
			this.ribbonTab1.TabIndex = 9;
			this.ribbonTab1.Tag = "TriosScripting";
			this.ribbonTab1.Text = "Scripting";
			this.ribbonChunk11.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button272,
			this.button273,
			this.button274});
			this.ribbonChunk11.Text = "Script Files";
			this.button272.Tag = "OpenScriptLocation";
			this.button272.Text = "Open Script Location";
			this.button272.Activate += new System.EventHandler(this.RibbonClick);
			this.button273.Tag = "ScriptCreatePackage";
			this.button273.Text = "Create Package";
			this.button273.Activate += new System.EventHandler(this.RibbonClick);
			this.button274.Tag = "ScriptExampleOpen";
			this.button274.Text = "Example Open";
			this.button274.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button274.PopupWidget = popupLocal5;
			this.button274.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal5.Items.Add(menuPopupLocal5);
			menuPopupLocal5.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal7});
			menuItemLocal7.Tag = "ScriptExportPackage";
			menuItemLocal7.Text = "Export Package";
			menuItemLocal7.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk100.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button156,
			this.button280,
			this.button157});
			this.ribbonChunk100.Text = "Script Files";
			this.button156.Tag = "ScriptFileCloseAll";
			this.button156.Text = "File Close All";
			this.button156.Activate += new System.EventHandler(this.RibbonClick);
			this.button280.Tag = "ScriptFileNew";
			this.button280.Text = "File New";
			this.button280.Activate += new System.EventHandler(this.RibbonClick);
			this.button157.Tag = "ScriptFileOpenPython";
			this.button157.Text = "File Open Python";
			this.button157.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button157.PopupWidget = popupLocal6;
			this.button157.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal6.Items.Add(menuPopupLocal6);
			menuPopupLocal6.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal8});
			menuItemLocal8.Tag = "ScriptFileSave";
			menuItemLocal8.Text = "File Save";
			menuItemLocal8.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk74.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button32,
			this.button33,
			this.button11});
			this.ribbonChunk74.Text = "Script Files";
			this.button32.Tag = "ScriptFileSaveAll";
			this.button32.Text = "File Save All";
			this.button32.Activate += new System.EventHandler(this.RibbonClick);
			this.button33.Tag = "ScriptFileSaveAs";
			this.button33.Text = "File Save As";
			this.button33.Activate += new System.EventHandler(this.RibbonClick);
			this.button11.Tag = "ScriptPackageExtract";
			this.button11.Text = "Package Extract";
			this.button11.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button11.PopupWidget = popupLocal7;
			this.button11.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal7.Items.Add(menuPopupLocal7);
			menuPopupLocal7.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal9});
			menuItemLocal9.Tag = "ScriptPythonNew";
			menuItemLocal9.Text = "Python New";
			menuItemLocal9.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk9.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button8,
			this.button56});
			this.ribbonChunk9.Text = "Script Files";
			this.button8.Tag = "ScriptSaveAsBlockly";
			this.button8.Text = "Save As Blockly";
			this.button8.Activate += new System.EventHandler(this.RibbonClick);
			this.button56.Tag = "ScriptSaveAsPython";
			this.button56.Text = "Save As Python";
			this.button56.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button271,
			this.button62,
			this.button61});
			this.ribbonChunk2.Text = "Script Buttons";
			this.button271.Tag = "ScriptActivate|" + System.IO.Path.Combine(CalroVex.CommonComponents.UI.BlocklyCopySingleton.ExamplesRoot, "RunProcedure.tpy");
			this.button271.Text = "Activate";
			this.button271.Activate += new System.EventHandler(this.RibbonClick);
			this.button62.Tag = "ScriptActivateFromQC|" + System.IO.Path.Combine(CalroVex.CommonComponents.UI.BlocklyCopySingleton.ExamplesRoot, "RunProcedure.tpy");
			this.button62.Text = "Activate From QC";
			this.button62.Activate += new System.EventHandler(this.RibbonClick);
			this.button61.Tag = "ScriptActivateFromQCGuidedMethods";
			this.button61.Text = "Activate From QC Guided Methods";
			this.button61.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button61.PopupWidget = popupLocal8;
			this.button61.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal8.Items.Add(menuPopupLocal8);
			menuPopupLocal8.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal10});
			menuItemLocal10.Tag = "ScriptRibbon";
			menuItemLocal10.Text = "Ribbon";
			menuItemLocal10.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk6.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button25,
			this.button281,
			this.button57});
			this.ribbonChunk6.Text = "Run";
			this.button25.Tag = "ScriptBreak";
			this.button25.Text = "Break";
			this.button25.Activate += new System.EventHandler(this.RibbonClick);
			this.button281.Tag = "ScriptDisableUI";
			this.button281.Text = "Disable UI";
			this.button281.Activate += new System.EventHandler(this.RibbonClick);
			this.button57.Tag = "ScriptEnableUI";
			this.button57.Text = "Enable UI";
			this.button57.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button57.PopupWidget = popupLocal9;
			this.button57.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal9.Items.Add(menuPopupLocal9);
			menuPopupLocal9.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal11});
			menuItemLocal11.Tag = "ScriptEventStop";
			menuItemLocal11.Text = "Event Stop";
			menuItemLocal11.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk7.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button1000,
			this.button3,
			this.button2});
			this.ribbonChunk7.Text = "Run";
			this.button1000.Tag = "ScriptLoadDebug";
			this.button1000.Text = "Load Debug";
			this.button1000.Activate += new System.EventHandler(this.RibbonClick);
			this.button3.Tag = "ScriptLoadRun";
			this.button3.Text = "Load Run";
			this.button3.Activate += new System.EventHandler(this.RibbonClick);
			this.button2.Tag = "ScriptResume";
			this.button2.Text = "Resume";
			this.button2.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button2.PopupWidget = popupLocal10;
			this.button2.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal10.Items.Add(menuPopupLocal10);
			menuPopupLocal10.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal12});
			menuItemLocal12.Tag = "ScriptShowCodeView";
			menuItemLocal12.Text = "Show Code View";
			menuItemLocal12.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk14.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button10,
			this.button1,
			this.button13});
			this.ribbonChunk14.Text = "Run";
			this.button10.Tag = "ScriptShowDevTools";
			this.button10.Text = "Show Dev Tools";
			this.button10.Activate += new System.EventHandler(this.RibbonClick);
			this.button1.Tag = "ScriptShowOutput";
			this.button1.Text = "Show Output";
			this.button1.Activate += new System.EventHandler(this.RibbonClick);
			this.button13.Tag = "ScriptShowPython";
			this.button13.Text = "Show Python";
			this.button13.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button13.PopupWidget = popupLocal11;
			this.button13.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal11.Items.Add(menuPopupLocal11);
			menuPopupLocal11.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal13});
			menuItemLocal13.Tag = "ScriptShowVariables";
			menuItemLocal13.Text = "Show Variables";
			menuItemLocal13.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk38.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button12,
			this.button16,
			this.button15});
			this.ribbonChunk38.Text = "Run";
			this.button12.Tag = "ScriptStep";
			this.button12.Text = "Step";
			this.button12.Activate += new System.EventHandler(this.RibbonClick);
			this.button16.Tag = "ScriptStop";
			this.button16.Text = "Stop";
			this.button16.Activate += new System.EventHandler(this.RibbonClick);
			this.button15.Tag = "ScriptStopInstrument";
			this.button15.Text = "Stop Instrument";
			this.button15.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button15.PopupWidget = popupLocal12;
			this.button15.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal12.Items.Add(menuPopupLocal12);
			menuPopupLocal12.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal14});
			menuItemLocal14.Tag = "ScriptToggleEvents";
			menuItemLocal14.Text = "Toggle Events";
			menuItemLocal14.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTab3.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk47});
			this.ribbonTab3.EditingContextReference = "RHEOIMPEDANCE";
			this.ribbonTab3.Name = "ribbonTab3";
			this.ribbonTab3.TabIndex = 10;
			this.ribbonTab3.Tag = "RheoImpedanceFlowSweepTransformation";
			this.ribbonTab3.Text = "RheoImpedance";
			this.ribbonChunk47.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button18});
			this.ribbonChunk47.Text = "RheoImpedance";
			this.button18.Tag = "RheoImpedanceFlowSweepTransformation";
			this.button18.Text = "Rheo Impedance Flow Sweep Transformation";
			this.button18.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabReportFormat.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk39,
			this.ribbonChunk46,
			this.ribbonChunk82,
			this.ribbonChunk80,
			this.ribbonChunk81,
			this.ribbonChunk22,
			this.ribbonChunk23,
			this.ribbonChunkAllText,
			this.ribbonChunkSelectedText});
			this.ribbonTabReportFormat.EditingContextReference = "REPORT";
			this.ribbonTabReportFormat.Name = "ribbonTabReportFormat";
			this.ribbonTabReportFormat.TabIndex = 11;
			this.ribbonTabReportFormat.Tag = "ReportCmdTabHome";
			this.ribbonTabReportFormat.Text = "Report";
			this.ribbonChunk39.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button21,
			this.button26,
			this.button31});
			this.ribbonChunk39.Tag = "ReportCmdGrpEditing";
			this.ribbonChunk39.Text = "Editing";
			this.button21.Tag = "ReportCmdBtnFind";
			this.button21.Text = "Find";
			this.button21.Activate += new System.EventHandler(this.RibbonClick);
			this.button26.Tag = "ReportCmdBtnGoTo";
			this.button26.Text = "Go To";
			this.button26.Activate += new System.EventHandler(this.RibbonClick);
			this.button31.Tag = "ReportCmdBtnReplace";
			this.button31.Text = "Replace";
			this.button31.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button31.PopupWidget = popupLocal13;
			this.button31.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal13.Items.Add(menuPopupLocal13);
			menuPopupLocal13.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal15});
			menuItemLocal15.Tag = "ReportCmdBtnSelectAll";
			menuItemLocal15.Text = "Select All";
			menuItemLocal15.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk46.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.checkBox7,
			this.button34,
			this.button17,
			this.button49});
			this.ribbonChunk46.Tag = "ReportCmdGrpParagraph";
			this.ribbonChunk46.Text = "Paragraph";
			this.checkBox7.Tag = "ReportCmdTglBtnCntrlChar";
			this.checkBox7.Text = "Cntrl Char";
			this.checkBox7.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			this.button34.Tag = "ReportCmdBtnFmtBullets";
			this.button34.Text = "Fmt Bullets";
			this.button34.Activate += new System.EventHandler(this.RibbonClick);
			this.button17.Tag = "ReportCmdBtnFmtMultiLvl";
			this.button17.Text = "Fmt Multi Lvl";
			this.button17.Activate += new System.EventHandler(this.RibbonClick);
			this.button49.Tag = "ReportCmdBtnFmtNumbering";
			this.button49.Text = "Fmt Numbering";
			this.button49.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button49.PopupWidget = popupLocal14;
			this.button49.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal14.Items.Add(menuPopupLocal14);
			menuPopupLocal14.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal16,
			menuItemLocal17,
			menuItemLocal18,
			menuItemLocal19,
			menuItemLocal20,
			menuItemLocal21,
			menuItemLocal22});
			menuItemLocal16.Tag = "ReportCmdBtnIndDecr";
			menuItemLocal16.Text = "Ind Decr";
			menuItemLocal16.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal17.Tag = "ReportCmdBtnIndIncr";
			menuItemLocal17.Text = "Ind Incr";
			menuItemLocal17.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal18.Tag = "ReportCmdBtnLstMultiLvl";
			menuItemLocal18.Text = "Lst Multi Lvl";
			menuItemLocal18.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal19.Tag = "ReportCmdBtnLstOrdered";
			menuItemLocal19.Text = "Lst Ordered";
			menuItemLocal19.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal20.Tag = "ReportCmdBtnLstUnordered";
			menuItemLocal20.Text = "Lst Unordered";
			menuItemLocal20.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal21.Tag = "ReportCmdBtnParFormat";
			menuItemLocal21.Text = "Par Format";
			menuItemLocal21.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal22.Tag = "ReportCmdBtnTabPos";
			menuItemLocal22.Text = "Tab Pos";
			menuItemLocal22.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk82.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button41,
			this.button68,
			this.button70});
			this.ribbonChunk82.Text = "Paragraph";
			this.button41.Tag = "ReportCmdChkBoxLnSpace_1_00";
			this.button41.Text = "Ln Space 1 00";
			this.button41.Activate += new System.EventHandler(this.RibbonClick);
			this.button68.Tag = "ReportCmdChkBoxLnSpace_1_15";
			this.button68.Text = "Ln Space 1 15";
			this.button68.Activate += new System.EventHandler(this.RibbonClick);
			this.button70.Tag = "ReportCmdChkBoxLnSpace_1_50";
			this.button70.Text = "Ln Space 1 50";
			this.button70.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button70.PopupWidget = popupLocal15;
			this.button70.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal15.Items.Add(menuPopupLocal15);
			menuPopupLocal15.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal23,
			menuItemLocal24,
			menuItemLocal25,
			menuItemLocal26,
			menuItemLocal27,
			menuItemLocal28,
			menuItemLocal29});
			menuItemLocal23.Tag = "ReportCmdChkBoxLnSpace_2_00";
			menuItemLocal23.Text = "Ln Space 2 00";
			menuItemLocal23.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal24.Tag = "ReportCmdChkBoxLnSpace_2_50";
			menuItemLocal24.Text = "Ln Space 2 50";
			menuItemLocal24.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal25.Tag = "ReportCmdChkBoxLnSpace_3_00";
			menuItemLocal25.Text = "Ln Space 3 00";
			menuItemLocal25.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal26.Tag = "ReportCmdDrpDnBtnLnSpace";
			menuItemLocal26.Text = "Ln Space";
			menuItemLocal26.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal27.Tag = "ReportCmdTglBtnHorAlignCenter";
			menuItemLocal27.Text = "Hor Align Center";
			menuItemLocal27.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal28.Tag = "ReportCmdTglBtnHorAlignJust";
			menuItemLocal28.Text = "Hor Align Just";
			menuItemLocal28.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal29.Tag = "ReportCmdTglBtnHorAlignLeft";
			menuItemLocal29.Text = "Hor Align Left";
			menuItemLocal29.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk80.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button85,
			this.button87,
			this.button88});
			this.ribbonChunk80.Text = "Paragraph";
			this.button85.Tag = "ReportCmdTglBtnHorAlignRight";
			this.button85.Text = "Hor Align Right";
			this.button85.Activate += new System.EventHandler(this.RibbonClick);
			this.button87.Tag = "ReportCmdTglBtnTextDirLTR";
			this.button87.Text = "Text Dir LTR";
			this.button87.Activate += new System.EventHandler(this.RibbonClick);
			this.button88.Tag = "ReportCmdTglBtnTextDirRTL";
			this.button88.Text = "Text Dir RTL";
			this.button88.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button88.PopupWidget = popupLocal16;
			this.button88.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal16.Items.Add(menuPopupLocal16);
			menuPopupLocal16.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal30,
			menuItemLocal31,
			menuItemLocal32,
			menuItemLocal33,
			menuItemLocal34});
			menuItemLocal30.Tag = "ReportCmdTglBtnULArrow";
			menuItemLocal30.Text = "UL Arrow";
			menuItemLocal30.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal31.Tag = "ReportCmdTglBtnULAsterisk";
			menuItemLocal31.Text = "UL Asterisk";
			menuItemLocal31.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal32.Tag = "ReportCmdTglBtnULBullet";
			menuItemLocal32.Text = "UL Bullet";
			menuItemLocal32.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal33.Tag = "ReportCmdTglBtnULDash";
			menuItemLocal33.Text = "UL Dash";
			menuItemLocal33.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal34.Tag = "ReportCmdTglBtnULDiamond";
			menuItemLocal34.Text = "UL Diamond";
			menuItemLocal34.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk81.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.gallery1,
			this.button89});
			this.ribbonChunk81.Tag = "ReportCmdGrpStyles";
			this.ribbonChunk81.Text = "Styles";
			this.gallery1.Tag = "ReportCmdSpltBtnGlryStyles";
			this.button89.Tag = "ReportCmdBtnManageStyles";
			this.button89.Text = "Manage Styles";
			this.button89.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk22.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this._btnPaste,
			this._btnCut,
			this._btnCopy,
			this.button35,
			this.button37});
			this.ribbonChunk22.Tag = "ReportCmdGrpClipboard";
			this.ribbonChunk22.Text = "Clipboard";
			this._btnPaste.Tag = "ReportCmdBtnPaste";
			this._btnPaste.Text = "Paste";
			this._btnPaste.Activate += new System.EventHandler(this.RibbonClick);
			this._btnCut.Tag = "ReportCmdBtnCut";
			this._btnCut.Text = "Cut";
			this._btnCut.Activate += new System.EventHandler(this.RibbonClick);
			this._btnCopy.Tag = "ReportCmdBtnCopy";
			this._btnCopy.Text = "Copy";
			this._btnCopy.Activate += new System.EventHandler(this.RibbonClick);
			this.button35.Tag = "ReportCmdBtnPasteSpecial";
			this.button35.Text = "Paste Special";
			this.button35.Activate += new System.EventHandler(this.RibbonClick);
			this.button37.Tag = "ReportCmdSpltBtnPaste";
			this.button37.Text = "Paste";
			this.button37.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk23.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.comboBoxFontSize,
			this._btnFontBold,
			this._btnFontItalic,
			this._btnFontUnderline,
			this._btnFontStrikethrough,
			this._btnFontSubScript,
			this._btnFontSuperScript,
			this.button38,
			this.button42,
			this.button47});
			this.ribbonChunk23.Tag = "ReportCmdGrpFont";
			this.ribbonChunk23.Text = "Font";
			this.comboBoxFontSize.Tag = "FontSize";
			this.comboBoxFontSize.Text = "Font Size";
			this.comboBoxFontSize.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBoxFontSize.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBoxFontSize.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this._btnFontBold.Tag = "FontBold";
			this._btnFontBold.Text = "Font Bold";
			this._btnFontBold.Activate += new System.EventHandler(this.RibbonClick);
			this._btnFontItalic.Tag = "FontItalic";
			this._btnFontItalic.Text = "Font Italic";
			this._btnFontItalic.Activate += new System.EventHandler(this.RibbonClick);
			this._btnFontUnderline.Tag = "FontUnderline";
			this._btnFontUnderline.Text = "Font Underline";
			this._btnFontUnderline.Activate += new System.EventHandler(this.RibbonClick);
			this._btnFontStrikethrough.Tag = "ReportCmdFontStrikethrough";
			this._btnFontStrikethrough.Text = "Font Strikethrough";
			this._btnFontStrikethrough.Activate += new System.EventHandler(this.RibbonClick);
			this._btnFontSubScript.Tag = "Subscript";
			this._btnFontSubScript.Text = "Subscript";
			this._btnFontSubScript.Activate += new System.EventHandler(this.RibbonClick);
			this._btnFontSuperScript.Tag = "Superscript";
			this._btnFontSuperScript.Text = "Superscript";
			this._btnFontSuperScript.Activate += new System.EventHandler(this.RibbonClick);
			this.button38.Tag = "ReportCmdFntCntrol";
			this.button38.Text = "Cntrol";
			this.button38.Activate += new System.EventHandler(this.RibbonClick);
			this.button42.Tag = "ReportTextColor";
			this.button42.Text = "Text Color";
			this.button42.Activate += new System.EventHandler(this.RibbonClick);
			this.button47.Tag = "ReportTextColorPickerMenu";
			this.button47.Text = "Text Color Picker Menu";
			this.button47.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button47.PopupWidget = popupLocal17;
			this.button47.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal17.Items.Add(menuPopupLocal17);
			menuPopupLocal17.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal35,
			menuItemLocal36,
			menuItemLocal37,
			menuItemLocal38});
			menuItemLocal35.Tag = "ReportTextColorPickerMenuItem";
			menuItemLocal35.Text = "Text Color Picker Menu Item";
			menuItemLocal35.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal36.Tag = "ReportTextHighlightColor";
			menuItemLocal36.Text = "Text Highlight Color";
			menuItemLocal36.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal37.Tag = "ReportTextHighlightColorPickerMenu";
			menuItemLocal37.Text = "Text Highlight Color Picker Menu";
			menuItemLocal37.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal38.Tag = "ReportTextHighlightColorPickerMenuItem";
			menuItemLocal38.Text = "Text Highlight Color Picker Menu Item";
			menuItemLocal38.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunkAllText.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.buttonReportTextUp,
			this.buttonReportTextDown});
			this.ribbonChunkAllText.Text = "All Text";
			this.buttonReportTextUp.Tag = "ReportCmdBtnSizeTextUp";
			this.buttonReportTextUp.Text = "Size Text Up";
			this.buttonReportTextUp.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonReportTextDown.Tag = "ReportCmdBtnSizeTextDown";
			this.buttonReportTextDown.Text = "Size Text Down";
			this.buttonReportTextDown.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunkSelectedText.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.buttonSelectedTextUp,
			this.buttonSelectedTextDown});
			this.ribbonChunkSelectedText.Text = "Selected Text";
			this.buttonSelectedTextUp.Tag = "ReportCmdBtnSizeSelectedTextUp";
			this.buttonSelectedTextUp.Text = "Size Selected Text Up";
			this.buttonSelectedTextUp.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonSelectedTextDown.Tag = "ReportCmdBtnSizeSelectedTextDown";
			this.buttonSelectedTextDown.Text = "Size Selected Text Down";
			this.buttonSelectedTextDown.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTabReportGraphFormat.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk25,
			this.ribbonChunk29,
			this.ribbonChunk50,
			this.ribbonChunk52,
			this.ribbonChunk15,
			this.ribbonChunk20,
			this.ribbonChunk17,
			this.ribbonChunk42,
			this.ribbonChunk21});
			this.ribbonTabReportGraphFormat.EditingContextReference = "REPORT";
			this.ribbonTabReportGraphFormat.Name = "ribbonTabReportGraphFormat";
			this.ribbonTabReportGraphFormat.TabIndex = 12;
			this.ribbonTabReportGraphFormat.Tag = "ReportGraphFormat";
			this.ribbonTabReportGraphFormat.Text = "Report Layout";
			this.ribbonChunk25.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button55,
			this.button59,
			this.button63});
			this.ribbonChunk25.Text = "Report";
			this.button55.Tag = "GenerateNewReport";
			this.button55.Text = "Generate New Report";
			this.button55.Activate += new System.EventHandler(this.RibbonClick);
			this.button59.Tag = "CreateReport";
			this.button59.Text = "Create Report";
			this.button59.Activate += new System.EventHandler(this.RibbonClick);
			this.button63.Tag = "GenerateNewReportActive";
			this.button63.Text = "Generate New Report Active";
			this.button63.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button63.PopupWidget = popupLocal18;
			this.button63.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal18.Items.Add(menuPopupLocal18);
			menuPopupLocal18.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal39,
			menuItemLocal40,
			menuItemLocal41,
			menuItemLocal42});
			menuItemLocal39.Tag = "GenerateNewReportFromTemplateActive";
			menuItemLocal39.Text = "Generate New Report From Template Active";
			menuItemLocal39.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal40.Tag = "SaveNonEmbeddedReports";
			menuItemLocal40.Text = "Save Non Embedded Reports";
			menuItemLocal40.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal41.Tag = "SaveReportTemplateActive";
			menuItemLocal41.Text = "Save Report Template Active";
			menuItemLocal41.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal42.Tag = "SaveReportView";
			menuItemLocal42.Text = "Save Report View";
			menuItemLocal42.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk29.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button65,
			this.button66,
			this.button72});
			this.ribbonChunk29.Text = "Insert";
			this.button65.Tag = "ReportCmdBtnDateInsert";
			this.button65.Text = "Date Insert";
			this.button65.Activate += new System.EventHandler(this.RibbonClick);
			this.button66.Tag = "ReportCmdBtnDateTime";
			this.button66.Text = "Date Time";
			this.button66.Activate += new System.EventHandler(this.RibbonClick);
			this.button72.Tag = "ReportCmdBtnPageNum";
			this.button72.Text = "Page Num";
			this.button72.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button72.PopupWidget = popupLocal19;
			this.button72.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal19.Items.Add(menuPopupLocal19);
			menuPopupLocal19.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal43,
			menuItemLocal44,
			menuItemLocal45});
			menuItemLocal43.Tag = "ReportCmdBtnPgNumInsert";
			menuItemLocal43.Text = "Pg Num Insert";
			menuItemLocal43.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal44.Tag = "ReportCmdBtnPgNumRemove";
			menuItemLocal44.Text = "Pg Num Remove";
			menuItemLocal44.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal45.Tag = "ReportCmdBtnTimeInsert";
			menuItemLocal45.Text = "Time Insert";
			menuItemLocal45.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk50.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button73,
			this.button81,
			this.button82});
			this.ribbonChunk50.Text = "Insert";
			this.button73.Tag = "ReportCmdDrawingFrameLayout";
			this.button73.Text = "Drawing Frame Layout";
			this.button73.Activate += new System.EventHandler(this.RibbonClick);
			this.button81.Tag = "ReportCmdInsertArrow";
			this.button81.Text = "Insert Arrow";
			this.button81.Activate += new System.EventHandler(this.RibbonClick);
			this.button82.Tag = "ReportCmdInsertEllipse";
			this.button82.Text = "Insert Ellipse";
			this.button82.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button82.PopupWidget = popupLocal20;
			this.button82.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal20.Items.Add(menuPopupLocal20);
			menuPopupLocal20.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal46,
			menuItemLocal47,
			menuItemLocal48});
			menuItemLocal46.Tag = "ReportCmdInsertImage";
			menuItemLocal46.Text = "Insert Image";
			menuItemLocal46.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal47.Tag = "ReportCmdInsertLine";
			menuItemLocal47.Text = "Insert Line";
			menuItemLocal47.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal48.Tag = "ReportCmdInsertRectangle";
			menuItemLocal48.Text = "Insert Rectangle";
			menuItemLocal48.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk52.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button83,
			this.button90,
			this.button91});
			this.ribbonChunk52.Text = "Insert";
			this.button83.Tag = "ReportCmdInsertTable";
			this.button83.Text = "Insert Table";
			this.button83.Activate += new System.EventHandler(this.RibbonClick);
			this.button90.Tag = "ReportCmdInsertTextFrame";
			this.button90.Text = "Insert Text Frame";
			this.button90.Activate += new System.EventHandler(this.RibbonClick);
			this.button91.Tag = "ReportCmdInsertToken";
			this.button91.Text = "Insert Token";
			this.button91.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button91.PopupWidget = popupLocal21;
			this.button91.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal21.Items.Add(menuPopupLocal21);
			menuPopupLocal21.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal49});
			menuItemLocal49.Tag = "ReportCmdShapeDefault";
			menuItemLocal49.Text = "Shape Default";
			menuItemLocal49.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk15.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button60,
			this.button71,
			this.button84});
			this.ribbonChunk15.Text = "Header and Footer";
			this.button60.Tag = "ReportCmdBtnEditFooter";
			this.button60.Text = "Edit Footer";
			this.button60.Activate += new System.EventHandler(this.RibbonClick);
			this.button71.Tag = "ReportCmdBtnEditHeader";
			this.button71.Text = "Edit Header";
			this.button71.Activate += new System.EventHandler(this.RibbonClick);
			this.button84.Tag = "ReportCmdBtnFooter";
			this.button84.Text = "Footer";
			this.button84.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button84.PopupWidget = popupLocal22;
			this.button84.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal22.Items.Add(menuPopupLocal22);
			menuPopupLocal22.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal50,
			menuItemLocal51,
			menuItemLocal52});
			menuItemLocal50.Tag = "ReportCmdBtnHeader";
			menuItemLocal50.Text = "Header";
			menuItemLocal50.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal51.Tag = "ReportCmdBtnRemoveFooter";
			menuItemLocal51.Text = "Remove Footer";
			menuItemLocal51.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal52.Tag = "ReportCmdBtnRemoveHeader";
			menuItemLocal52.Text = "Remove Header";
			menuItemLocal52.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk20.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button814,
			this.button8114,
			this.button27});
			this.ribbonChunk20.Text = "Page Layout";
			this.button814.Tag = "ReportCmdPageBreaks";
			this.button814.Text = "Page Breaks";
			this.button814.Activate += new System.EventHandler(this.RibbonClick);
			this.button8114.Tag = "ReportCmdPageLayoutBreakColumn";
			this.button8114.Text = "Page Layout Break Column";
			this.button8114.Activate += new System.EventHandler(this.RibbonClick);
			this.button27.Tag = "ReportCmdPageLayoutBreakContinuous";
			this.button27.Text = "Page Layout Break Continuous";
			this.button27.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button27.PopupWidget = popupLocal23;
			this.button27.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal23.Items.Add(menuPopupLocal23);
			menuPopupLocal23.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal53,
			menuItemLocal54,
			menuItemLocal55,
			menuItemLocal56,
			menuItemLocal57});
			menuItemLocal53.Tag = "ReportCmdPageLayoutBreakNextPage";
			menuItemLocal53.Text = "Page Layout Break Next Page";
			menuItemLocal53.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal54.Tag = "ReportCmdPageLayoutBreakPage";
			menuItemLocal54.Text = "Page Layout Break Page";
			menuItemLocal54.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal55.Tag = "ReportCmdPageLayoutBreakPageBorders";
			menuItemLocal55.Text = "Page Layout Break Page Borders";
			menuItemLocal55.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal56.Tag = "ReportCmdPageLayoutBreakTextWrap";
			menuItemLocal56.Text = "Page Layout Break Text Wrap";
			menuItemLocal56.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal57.Tag = "ReportCmdPageLayoutBreaks";
			menuItemLocal57.Text = "Page Layout Breaks";
			menuItemLocal57.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk17.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button23,
			this.button51,
			this.button105});
			this.ribbonChunk17.Text = "Page Layout";
			this.button23.Tag = "ReportCmdPageLayoutColumns";
			this.button23.Text = "Page Layout Columns";
			this.button23.Activate += new System.EventHandler(this.RibbonClick);
			this.button51.Tag = "ReportCmdPageLayoutMarginsPaper";
			this.button51.Text = "Page Layout Margins Paper";
			this.button51.Activate += new System.EventHandler(this.RibbonClick);
			this.button105.Tag = "ReportCmdPageLayoutMoreColumns";
			this.button105.Text = "Page Layout More Columns";
			this.button105.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button105.PopupWidget = popupLocal24;
			this.button105.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal24.Items.Add(menuPopupLocal24);
			menuPopupLocal24.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal58,
			menuItemLocal59,
			menuItemLocal60,
			menuItemLocal61,
			menuItemLocal62});
			menuItemLocal58.Tag = "ReportCmdPageLayoutOneColumn";
			menuItemLocal58.Text = "Page Layout One Column";
			menuItemLocal58.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal59.Tag = "ReportCmdPageLayoutThreeColumns";
			menuItemLocal59.Text = "Page Layout Three Columns";
			menuItemLocal59.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal60.Tag = "ReportCmdPageLayoutTwoColumns";
			menuItemLocal60.Text = "Page Layout Two Columns";
			menuItemLocal60.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal61.Tag = "ReportCmdSectionBreaks";
			menuItemLocal61.Text = "Section Breaks";
			menuItemLocal61.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal62.Tag = "ReportCmdSpltBtnBorders";
			menuItemLocal62.Text = "Borders";
			menuItemLocal62.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk42.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button107,
			this.button108,
			this.button78});
			this.ribbonChunk42.Text = "Page Layout";
			this.button107.Tag = "ReportCmdTglBtnBorderAll";
			this.button107.Text = "Border All";
			this.button107.Activate += new System.EventHandler(this.RibbonClick);
			this.button108.Tag = "ReportCmdTglBtnBorderBottom";
			this.button108.Text = "Border Bottom";
			this.button108.Activate += new System.EventHandler(this.RibbonClick);
			this.button78.Tag = "ReportCmdTglBtnBorderInsideHor";
			this.button78.Text = "Border Inside Hor";
			this.button78.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button78.PopupWidget = popupLocal25;
			this.button78.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal25.Items.Add(menuPopupLocal25);
			menuPopupLocal25.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal63,
			menuItemLocal64,
			menuItemLocal65,
			menuItemLocal66,
			menuItemLocal67});
			menuItemLocal63.Tag = "ReportCmdTglBtnBorderInsideVert";
			menuItemLocal63.Text = "Border Inside Vert";
			menuItemLocal63.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal64.Tag = "ReportCmdTglBtnBorderLeft";
			menuItemLocal64.Text = "Border Left";
			menuItemLocal64.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal65.Tag = "ReportCmdTglBtnBorderOutside";
			menuItemLocal65.Text = "Border Outside";
			menuItemLocal65.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal66.Tag = "ReportCmdTglBtnBorderRight";
			menuItemLocal66.Text = "Border Right";
			menuItemLocal66.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal67.Tag = "ReportCmdTglBtnBorderTop";
			menuItemLocal67.Text = "Border Top";
			menuItemLocal67.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk21.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button95,
			this.button102,
			this.button30});
			this.ribbonChunk21.Text = "Page Layout";
			this.button95.Tag = "ReportLandscape";
			this.button95.Text = "Landscape";
			this.button95.Activate += new System.EventHandler(this.RibbonClick);
			this.button102.Tag = "ReportOrientation";
			this.button102.Text = "Orientation";
			this.button102.Activate += new System.EventHandler(this.RibbonClick);
			this.button30.Tag = "ReportPaperSize";
			this.button30.Text = "Paper Size";
			this.button30.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button30.PopupWidget = popupLocal26;
			this.button30.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal26.Items.Add(menuPopupLocal26);
			menuPopupLocal26.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal68,
			menuItemLocal69,
			menuItemLocal70});
			menuItemLocal68.Tag = "ReportPaperSizeA4";
			menuItemLocal68.Text = "Paper Size A 4";
			menuItemLocal68.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal69.Tag = "ReportPaperSizeLetter";
			menuItemLocal69.Text = "Paper Size Letter";
			menuItemLocal69.Activate += new System.EventHandler(this.RibbonClick);
			menuItemLocal70.Tag = "ReportPortrait";
			menuItemLocal70.Text = "Portrait";
			menuItemLocal70.Activate += new System.EventHandler(this.RibbonClick);
			this.userScriptButtonTab.Name = "userScriptButtonTab";
			this.userScriptButtonTab.TabIndex = 13;
			this.userScriptButtonTab.Tag = "TriosUserScripting";
			this.userScriptButtonTab.Text = "Script Buttons";
			this.ribbonTabKinetics.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk54});
			this.ribbonTabKinetics.EditingContextReference = "PLOT";
			this.ribbonTabKinetics.Name = "ribbonTabKinetics";
			this.ribbonTabKinetics.TabIndex = 14;
			this.ribbonTabKinetics.Tag = "KineticsChunkFunctions";
			this.ribbonTabKinetics.Text = "Kinetics";
			this.ribbonChunk54.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.comboBoxKineticsPlots,
			this.buttonKineticsConversionStart,
			this.buttonKineticsPlotStart,
			this.buttonKineticsConversionMatch,
			this.comboBox4,
			this.button109,
			this.button112,
			this.button114});
			this.ribbonChunk54.Text = "Kinetics";
			this.comboBoxKineticsPlots.Tag = "KineticsPlots";
			this.comboBoxKineticsPlots.Text = "Plots";
			this.comboBoxKineticsPlots.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBoxKineticsPlots.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBoxKineticsPlots.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.buttonKineticsConversionStart.Tag = "KineticsConversionStart";
			this.buttonKineticsConversionStart.Text = "Conversion Start";
			this.buttonKineticsConversionStart.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonKineticsPlotStart.Tag = "KineticsPlotStart";
			this.buttonKineticsPlotStart.Text = "Plot Start";
			this.buttonKineticsPlotStart.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonKineticsConversionMatch.Tag = "KineticsMatchConversionVariables";
			this.buttonKineticsConversionMatch.Text = "Match Conversion Variables";
			this.buttonKineticsConversionMatch.Activate += new System.EventHandler(this.RibbonClick);
			this.comboBox4.Tag = "KineticsModel";
			this.comboBox4.Text = "Model";
			this.comboBox4.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox4.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox4.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			this.button109.Tag = "KineticsModelStart";
			this.button109.Text = "Model Start";
			this.button109.Activate += new System.EventHandler(this.RibbonClick);
			this.button112.Tag = "KineticsSetASTMKineticsTransformation";
			this.button112.Text = "ASTM Kinetics Transformation";
			this.button112.Activate += new System.EventHandler(this.RibbonClick);
			this.button114.Tag = "KineticsSetIsoKineticsSetTransformation";
			this.button114.Text = "Iso Kinetics Set Transformation";
			this.button114.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button114.PopupWidget = popupLocal27;
			this.button114.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal27.Items.Add(menuPopupLocal27);
			menuPopupLocal27.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal71});
			menuItemLocal71.Tag = "KineticsSetTGAKineticsIsoConvTransformation";
			menuItemLocal71.Text = "TGA Kinetics Iso Conv Transformation";
			menuItemLocal71.Activate += new System.EventHandler(this.RibbonClick);
			this.PowderTab.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.powderAnalysisChunk});
			this.PowderTab.EditingContextReference = "PLOT";
			this.PowderTab.Name = "PowderTab";
			this.PowderTab.TabIndex = 15;
			this.PowderTab.Tag = "PowderAnalysisTab";
			this.PowderTab.Text = "Powder Analysis";
			this.powderAnalysisChunk.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.buttonCompressibilityAnalysis,
			this.button113,
			this.button115,
			this.button121});
			this.powderAnalysisChunk.Text = "Powder";
			this.buttonCompressibilityAnalysis.Tag = "PowderCompressibilityAnalysis";
			this.buttonCompressibilityAnalysis.Text = "Compressibility Analysis";
			this.buttonCompressibilityAnalysis.Activate += new System.EventHandler(this.RibbonClick);
			this.button113.Tag = "PowderFlowabilityAnalysis";
			this.button113.Text = "Flowability Analysis";
			this.button113.Activate += new System.EventHandler(this.RibbonClick);
			this.button115.Tag = "PowderShearAnalysis";
			this.button115.Text = "Shear Analysis";
			this.button115.Activate += new System.EventHandler(this.RibbonClick);
			this.button121.Tag = "PowderWallFrictionAnalysis";
			this.button121.Text = "Wall Friction Analysis";
			this.button121.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonTab2.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.ribbonChunk76,
			this.ribbonChunk77});
			this.ribbonTab2.Name = "ribbonTab2";
			this.ribbonTab2.TabIndex = 16;
			this.ribbonTab2.Tag = "Development";
			this.ribbonTab2.Text = "Development";
			this.ribbonChunk76.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.buttonSpeedTest,
			this.buttonSpeedTestStop,
			this.btnBQRTestForm,
			this.button129,
			this.button130,
			this.button131});
			this.ribbonChunk76.Text = "Development";
			this.buttonSpeedTest.Tag = "SpeedTestStart";
			this.buttonSpeedTest.Text = "Speed Test Start";
			this.buttonSpeedTest.Activate += new System.EventHandler(this.RibbonClick);
			this.buttonSpeedTestStop.Tag = "SpeedTestStop";
			this.buttonSpeedTestStop.Text = "Speed Test Stop";
			this.buttonSpeedTestStop.Activate += new System.EventHandler(this.RibbonClick);
			this.btnBQRTestForm.Tag = "BQRCommunicationTestForm";
			this.btnBQRTestForm.Text = "BQR Communication Test Form";
			this.btnBQRTestForm.Activate += new System.EventHandler(this.RibbonClick);
			this.button129.Tag = "BqrMethodOpenEditor";
			this.button129.Text = "Method Open Editor";
			this.button129.Activate += new System.EventHandler(this.RibbonClick);
			this.button130.Tag = "BqrMethodRefreshDirectory";
			this.button130.Text = "Method Refresh Directory";
			this.button130.Activate += new System.EventHandler(this.RibbonClick);
			this.button131.Tag = "DataFileObjectBrowser";
			this.button131.Text = "Data File Object Browser";
			this.button131.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButtonDropDown;
			this.button131.PopupWidget = popupLocal28;
			this.button131.Activate += new System.EventHandler(this.RibbonClick);
			popupLocal28.Items.Add(menuPopupLocal28);
			menuPopupLocal28.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			menuItemLocal72});
			menuItemLocal72.Tag = "DebugTesting";
			menuItemLocal72.Text = "Debug Testing";
			menuItemLocal72.Activate += new System.EventHandler(this.RibbonClick);
			this.ribbonChunk77.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.button167,
			this.button132,
			this.button133});
			this.ribbonChunk77.Text = "Development";
			this.button167.Tag = "DebugViewMode";
			this.button167.Text = "Debug View Mode";
			this.button167.Activate += new System.EventHandler(this.RibbonClick);
			this.button132.Tag = "DumpVariables";
			this.button132.Text = "Dump Variables";
			this.button132.Activate += new System.EventHandler(this.RibbonClick);
			this.button133.Tag = "FormsTesterStart";
			this.button133.Text = "Forms Tester Start";
			this.button133.Activate += new System.EventHandler(this.RibbonClick);
			this.quickAccessToolBar1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.shortcut2,
			this.shortcut3,
			this.shortcut4,
			this.shortcut5});
			this.quickAccessToolBar1.ConfigureCustomizePopup += new System.EventHandler<Divelements.SandRibbon.CustomizePopupEventArgs>(this.quickAccessToolBar1_ConfigureCustomizePopup);
			this.shortcut2.Target = this.mnuFileOpen;
			this.shortcut3.Target = this.button679;
			this.shortcut4.Target = this.menuItem111;
			this.shortcut5.Target = this.menuItem110;
			this.m_beginInvokeTimer.Enabled = true;
			this.m_beginInvokeTimer.Interval = 10;
			this.m_beginInvokeTimer.Tick += new System.EventHandler(this.m_beginInvokeTimer_Tick);
			this.clientPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.AllowDrop = true;
			this.Controls.Add(this.clientPanel1);
			this.Controls.Add(this.statBar1);
			this.Controls.Add(this.ribbon1);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.onClosing);
			this.Closed += new System.EventHandler(this.onClosed);
			this.Load += new System.EventHandler(this.EuphylliaMainFormLoad);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.EuphylliaMainFormDragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.EuphylliaMainFormDragEnter);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EuphylliaMainFormHelpRequested);
			this.ResumeLayout(false);
		}
	}
}
