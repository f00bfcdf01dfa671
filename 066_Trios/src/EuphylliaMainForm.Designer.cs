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
			this.popupHeading2 = new Divelements.SandRibbon.PopupHeading();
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
			this.button99 = new Divelements.SandRibbon.Button();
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
			this.popupHeading16 = new Divelements.SandRibbon.PopupHeading();
			this.colorPicker5 = new Divelements.SandRibbon.ColorPicker();
			this.menuItem117 = new Divelements.SandRibbon.MenuItem();
			this.menuItem118 = new Divelements.SandRibbon.MenuItem();
			this.popup41 = new Divelements.SandRibbon.Popup();
			this.menuItem120 = new Divelements.SandRibbon.MenuItem();
			this.popupHeading20 = new Divelements.SandRibbon.PopupHeading();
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
			this.popupHeading23 = new Divelements.SandRibbon.PopupHeading();
			this.popupHeading22 = new Divelements.SandRibbon.PopupHeading();
			this.mainMenuItemExport = new Divelements.SandRibbon.MainMenuItem();
			this.popupHeading4 = new Divelements.SandRibbon.PopupHeading();
			this.mainMenuItemMSWord = new Divelements.SandRibbon.MainMenuItem();
			this.button4 = new Divelements.SandRibbon.Button();
			this.popup35 = new Divelements.SandRibbon.Popup();
			this.menuItem119 = new Divelements.SandRibbon.MenuItem();
			this.menuItem135 = new Divelements.SandRibbon.MenuItem();
			this.menuItem140 = new Divelements.SandRibbon.MenuItem();
			this.menuItem141 = new Divelements.SandRibbon.MenuItem();
			this.mainMenuItemPrint = new Divelements.SandRibbon.MainMenuItem();
			this.popupHeading17 = new Divelements.SandRibbon.PopupHeading();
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
			this.menuItem139 = new Divelements.SandRibbon.MenuItem();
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
			this.label3 = new Divelements.SandRibbon.Label();
			this.ribbonTab2 = new Divelements.SandRibbon.RibbonTab();
			this.ribbonChunk76 = new Divelements.SandRibbon.RibbonChunk();
			this.btnBQRTestForm = new Divelements.SandRibbon.Button();
			this.button132 = new Divelements.SandRibbon.Button();
			this.connectedBalanceButton = new Divelements.SandRibbon.Button();
			this.mainMenuItemJson = new Divelements.SandRibbon.MainMenuItem();
			this.ribbonChunk77 = new Divelements.SandRibbon.RibbonChunk();
			this.button133 = new Divelements.SandRibbon.Button();
			this.stripLayout6 = new Divelements.SandRibbon.StripLayout();
			this.menuItem88 = new Divelements.SandRibbon.MenuItem();
			Divelements.SandRibbon.Popup contextEdit = new Divelements.SandRibbon.Popup();
			this.SuspendLayout();
			// 
			// contextEdit
			// 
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
			// 
			// dockManager1
			// 
			this.dockManager1.WindowActivated += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.DockManager1WindowActivated);
			this.dockManager1.WindowFocused += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.OnWindowFocused);
			this.dockManager1.WindowClosing += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowClosingEventHandler(this.DockManager1WindowClosing);
			this.dockManager1.WindowClosed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.OnDockWindowClosed);
			this.dockManager1.SelectedDocumentChanged += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.OnSelectedDocumentChanged);
			// 
			// ribbonManager1
			// 
			this.ribbonManager1.LivePreview += new System.EventHandler<Divelements.SandRibbon.LivePreviewEventArgs>(this.RibbonManager1LivePreview);
			// 
			// ribbon1
			// 
			this.ribbon1.ApplicationMenu = this.applicationMenu1;
			this.ribbon1.ContextPopup = contextEdit;
			this.ribbon1.Manager = this.ribbonManager1;
			this.ribbon1.ToolBar = this.quickAccessToolBar1;
			this.ribbon1.SelectedTabChanged += new System.EventHandler(this.Ribbon1SelectedTabChanged);
			this.ribbon1.VisibleChanged += new System.EventHandler(this.Ribbon1VisibleChanged);
			// 
			// applicationMenu1
			// 
			this.applicationMenu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
			this.mnuFileNew,
			this.mnuFileOpen,
			this.mnuFileImportText,
			this.mnuFileSave,
			this.mnuFileSaveAs,
			this.mnuFileSaveAll,
			this.mnuFileCloseDoc});
			this.applicationMenu1.BeforePopup += new System.EventHandler<Divelements.SandRibbon.BeforePopupEventArgs>(this.ApplicationMenuBeforePopup);
			this.applicationMenu1.OptionsButtonActivate += new System.EventHandler(this.JellyShowOptions);
			this.applicationMenu1.ExitButtonActivate += new System.EventHandler(this.JellyExit);
			this.applicationMenu1.LoadDocument += new System.EventHandler<Divelements.SandRibbon.DocumentInformationEventArgs>(this.JellyBeanMenuLoadDocument);
			// 
			// quickAccessToolBar1
			// 
			this.quickAccessToolBar1.ConfigureCustomizePopup += new System.EventHandler<Divelements.SandRibbon.CustomizePopupEventArgs>(this.quickAccessToolBar1_ConfigureCustomizePopup);
			// 
			// cmbFontFamily
			// 
			this.cmbFontFamily.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.cmbFontFamily.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.cmbFontFamily.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// cmbFontSize
			// 
			this.cmbFontSize.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.cmbFontSize.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.cmbFontSize.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// comboBox9
			// 
			this.comboBox9.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox9.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox9.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// comboBox10
			// 
			this.comboBox10.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox10.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox10.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// colorPicker5
			// 
			this.colorPicker5.ColorPicked += new System.EventHandler<Divelements.SandRibbon.ColorPickedEventArgs>(this.PickerColorPicked);
			// 
			// colorPicker8
			// 
			this.colorPicker8.ColorPicked += new System.EventHandler<Divelements.SandRibbon.ColorPickedEventArgs>(this.PickerColorPicked);
			// 
			// comboBox1
			// 
			this.comboBox1.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox1.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox1.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// comboBox3
			// 
			this.comboBox3.SelectedItemChanged += new System.EventHandler(this.comboBox3_SelectedItemChanged);
			this.comboBox3.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox3.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// comboBox2
			// 
			this.comboBox2.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox2.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox2.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// checkBox27
			// 
			this.checkBox27.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox28
			// 
			this.checkBox28.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox29
			// 
			this.checkBox29.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox1
			// 
			this.checkBox1.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox2
			// 
			this.checkBox2.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox3
			// 
			this.checkBox3.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox4
			// 
			this.checkBox4.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox5
			// 
			this.checkBox5.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox6
			// 
			this.checkBox6.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox9
			// 
			this.checkBox9.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox12
			// 
			this.checkBox12.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// checkBox13
			// 
			this.checkBox13.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// comboBoxFontSize
			// 
			this.comboBoxFontSize.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBoxFontSize.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBoxFontSize.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// checkBox7
			// 
			this.checkBox7.CheckedChanged += new System.EventHandler(this.RibbonCheckboxClick);
			// 
			// comboBoxKineticsPlots
			// 
			this.comboBoxKineticsPlots.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBoxKineticsPlots.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBoxKineticsPlots.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// comboBox4
			// 
			this.comboBox4.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox4.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox4.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// comboBox5
			// 
			this.comboBox5.SelectedItemChanged += new System.EventHandler(this.ComboboxSelectedItemChanged);
			this.comboBox5.BeforeDropDown += new System.EventHandler(this.ComboboxBeforeDropDown);
			this.comboBox5.ValueEdited += new System.EventHandler(this.ComboboxValueEdited);
			// 
			// menuItemMinimizeRibbon
			// 
			this.menuItemMinimizeRibbon.Activate += new System.EventHandler(this.menuItemMinimizeRibbon_Activate);
			// 
			// m_beginInvokeTimer
			// 
			this.m_beginInvokeTimer.Enabled = true;
			this.m_beginInvokeTimer.Interval = 10;
			this.m_beginInvokeTimer.Tick += new System.EventHandler(this.m_beginInvokeTimer_Tick);
			this.clientPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dockManager1.HostContainerControl = this.clientPanel1;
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
			this.ribbon1.Dock = System.Windows.Forms.DockStyle.Top;
			this.statBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.Controls.Add(this.clientPanel1);
			this.Controls.Add(this.statBar1);
			this.Controls.Add(this.ribbon1);
			// 
			// EuphylliaMainForm
			// 
			this.AllowDrop = true;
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
