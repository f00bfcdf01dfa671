/*
 * Shows up to 26 graph symbols of one type as clickable picture boxes, plus a none button, and
 * tracks which symbol id is selected. Setting SymbolType or SettingsManager runs ChangeSymbolType,
 * which fetches a symbol collection, sizes every box from the largest defined symbol bitmap and
 * hands the collection to a GraphSymbolsComponent that owns the bitmaps. A box's position in
 * _symbolControls equals its symbol's index in that collection, which is how clicks map to ids and
 * ids map back to boxes. Selecting swaps a box's image for a cached bordered copy and restores the
 * plain bitmap on the previously selected box. Only clicks raise SymbolSelected.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// A control to display the available symbols and allow selection of one.
    /// </summary>
    internal class SymbolsControl : UserControl
    {
        /// <summary>
        /// The size of the symbols in points.
        /// </summary>
        public const int SymbolSizeInPoints = 10;

        //--------------------------------------------------------------------------
        #region Fields

        private GraphSymbol.GraphSymbolTypes _symbolType = GraphSymbol.GraphSymbolTypes.Standard;

        /// <summary>
        /// Largest width and height among the defined symbol bitmaps, as found by
        /// CalculateSymbolSize; each box is 5 pixels larger in both directions.
        /// </summary>
        private Size _symbolSize;

        /// <summary>
        /// Boxes in the order symbol1 to symbol26, so list index i shows symbol index i of the
        /// loaded collection.
        /// </summary>
        private readonly List<PictureBox> _symbolControls = new List<PictureBox>(26);

        /// <summary>
        /// Id of the selected symbol, or -1 when none is selected.
        /// </summary>
        private int _currentSelectedSymbolId;

        private readonly GraphSymbolsComponent _symbolsComponent;

        /// <summary>
        /// Type whose symbols are loaded in the grid; ChangeSymbolType compares it with the
        /// requested type so that it can skip reloading.
        /// </summary>
        private GraphSymbol.GraphSymbolTypes _displayedSymbolType;

        private CurvesDisplaySettings _settingsManager;

        private IContainer components = null;

        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel symbolsPanel;
        private PictureBox symbol1;
        private PictureBox symbol2;
        private PictureBox symbol3;
        private PictureBox symbol4;
        private PictureBox symbol5;
        private PictureBox symbol6;
        private PictureBox symbol7;
        private PictureBox symbol8;
        private PictureBox symbol9;
        private PictureBox symbol10;
        private PictureBox symbol11;
        private PictureBox symbol12;
        private PictureBox symbol13;
        private PictureBox symbol14;
        private PictureBox symbol15;
        private PictureBox symbol16;
        private PictureBox symbol17;
        private PictureBox symbol18;
        private PictureBox symbol19;
        private PictureBox symbol20;
        private PictureBox symbol21;
        private PictureBox symbol22;
        private PictureBox symbol23;
        private PictureBox symbol24;
        private PictureBox symbol25;
        private PictureBox symbol26;
        private Button noneButton;

        #endregion // Fields
        //--------------------------------------------------------------------------
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SymbolsControl class.
        /// </summary>
        public SymbolsControl()
        {
            InitializeComponent();
            // The designer code does not create the container, so it is made here before the
            // symbols component is registered in it.
            if (components == null)
            {
                components = new Container();
            }
            // Registering the component in the container lets components.Dispose in Dispose free
            // the symbol collection and its cached selected bitmaps.
            _symbolsComponent = new GraphSymbolsComponent(components);
            // Has to follow InitializeComponent, because the symbol box fields are null until that
            // method creates them.
            InitializeSymbolsList();
        }

        #endregion // Constructors
        //--------------------------------------------------------------------------
        #region Public Properties

        /// <summary>
        /// Gets or sets the symbol on which this control is focused.
        /// </summary>
        [Category("Data")]
        [Description("The Symbol selected in the dialog")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SymbolId
        {
            get { return _currentSelectedSymbolId; }
            // A programmatic set updates the highlight but does not raise SymbolSelected; only the
            // click handlers do.
            set { SetSymbol(value); }
        }
        /// <summary>
        /// Gets or sets the display settings that provide the custom symbols.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CurvesDisplaySettings SettingsManager
        {
            get { return _settingsManager; }
            set
            {
                _settingsManager = value;
                // The grid only depends on the settings when it shows custom symbols.
                if (_symbolType == GraphSymbol.GraphSymbolTypes.Custom)
                {
                    if (value != null)
                    {
                        // Marking the display as Standard forces a mismatch, so ChangeSymbolType
                        // reloads the custom symbols from the new settings rather than keeping the
                        // old ones.
                        _displayedSymbolType = GraphSymbol.GraphSymbolTypes.Standard;
                    }
                    // With null settings ChangeSymbolType returns early and the grid keeps what it
                    // showed.
                    ChangeSymbolType(_symbolType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of symbols to display.
        /// </summary>
        public GraphSymbol.GraphSymbolTypes SymbolType
        {
            get { return _symbolType; }
            set
            {
                // Only these four types are accepted; any other enum value is rejected before the
                // field changes.
                if (value != GraphSymbol.GraphSymbolTypes.Standard && value != GraphSymbol.GraphSymbolTypes.Digit &&
                    value != GraphSymbol.GraphSymbolTypes.Letter && value != GraphSymbol.GraphSymbolTypes.Custom)
                {
                    throw new System.ArgumentOutOfRangeException("value", value, string.Format(Resources.SymbolFailure, 
                        "Symbols control: Invalid symbol type."));
                }
                _symbolType = value;
                // Reloads the grid only when the new type differs from the one displayed, or when
                // no symbols are loaded yet.
                ChangeSymbolType(_symbolType);
            }
        }

        /// <summary>
        /// Gets or sets the size of symbols in the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size SymbolSize
        {
            get { return _symbolSize; }
            set { _symbolSize = value; }
        }

        #endregion // Public Properties
        //--------------------------------------------------------------------------
        #region Public Events

        /// <summary>
        /// Raised when a symbol is selected.
        /// </summary>
        public event System.EventHandler SymbolSelected;

        /// <summary>
        /// Raises the SymbolSelected event if the SymbolSelected is not null.
        /// </summary>
        private void OnSymbolSelected()
        {
            // Without subscribers the event field is null, so the check avoids a null call.
            if (SymbolSelected != null)
            {
                SymbolSelected(this, System.EventArgs.Empty);
            }
        }

        #endregion // Public Events
        //--------------------------------------------------------------------------
        #region Private Methods

        private void SizeSymbolControls()
        {
            foreach (var symbolControl in _symbolControls)
            {
                // Adds 5 pixels to each side length. A 12 by 12 symbol gets a 17 by 17 box, which
                // leaves room for the dotted selection border drawn in the box's outermost pixels.
                symbolControl.Size = new Size(_symbolSize.Width + 5, _symbolSize.Height + 5);
            }
        }

        /// <summary>
        /// Determines the largest width and height in a collection of graph symbol bitmaps.
        /// </summary>
        /// <param name="symbols">Collection of symbols whose dimensions are to be determined.</param>
        private void CalculateSymbolSize(IEnumerable<GraphSymbol> symbols)
        {
            float maxWidth = 0f;
            float maxHeight = 0f;
            // Bitmaps are generated against this control's graphics in graph pixels at scale 1,
            // the same arguments GraphSymbolsComponent uses later.
            using (Graphics graphics = CreateGraphics())
            {
                foreach (var symbol in symbols)
                {
                    symbol.GenerateBitmap(graphics, RectangleUnits.GraphPixels, 1f);
                    // Undefined symbols still get a bitmap but do not widen the boxes.
                    if (symbol.IsDefinedSymbol())
                    {
                        if (symbol.Bitmap.Width > maxWidth)
                        {
                            maxWidth = symbol.Bitmap.Width;
                        }
                        if (symbol.Bitmap.Height > maxHeight)
                        {
                            maxHeight = symbol.Bitmap.Height;
                        }
                    }
                }
            }
            // Widths and heights are compared separately. Defined bitmaps of 9x14 and 12x10 give a
            // size of 12x14. With no defined symbols the size is 0x0.
            _symbolSize = new Size((int)maxWidth, (int)maxHeight);
        }

        /// <summary>
        /// Initializes the symbols list, building the list of symbol controls
        /// </summary>
        private void InitializeSymbolsList()
        {
            _symbolControls.Add(symbol1);
            _symbolControls.Add(symbol2);
            _symbolControls.Add(symbol3);
            _symbolControls.Add(symbol4);
            _symbolControls.Add(symbol5);
            _symbolControls.Add(symbol6);
            _symbolControls.Add(symbol7);
            _symbolControls.Add(symbol8);
            _symbolControls.Add(symbol9);
            _symbolControls.Add(symbol10);
            _symbolControls.Add(symbol11);
            _symbolControls.Add(symbol12);
            _symbolControls.Add(symbol13);
            _symbolControls.Add(symbol14);
            _symbolControls.Add(symbol15);
            _symbolControls.Add(symbol16);
            _symbolControls.Add(symbol17);
            _symbolControls.Add(symbol18);
            _symbolControls.Add(symbol19);
            _symbolControls.Add(symbol20);
            _symbolControls.Add(symbol21);
            _symbolControls.Add(symbol22);
            _symbolControls.Add(symbol23);
            _symbolControls.Add(symbol24);
            _symbolControls.Add(symbol25);
            _symbolControls.Add(symbol26);

            // Each box shares one handler, which identifies the clicked box by its position in the
            // list.
            foreach (var symbolControl in _symbolControls)
            {
                symbolControl.Click += SymbolClick;
            }
        }

        /// <summary>
        /// Detaches every image from the boxes without disposing it, because the bitmaps belong to
        /// the symbols component.
        /// </summary>
        private void ClearBitmaps()
        {
            foreach (var symbolControl in _symbolControls)
            {
                symbolControl.Image = null;
            }
        }

        /// <summary>
        /// Finds the symbol that corresponds to the symbolControlToFind
        /// </summary>
        /// <param name="symbolControlToFind">The symbol</param>
        /// <returns>The symbol id or -1 if no match was found.</returns>
        private int FindSymbolId(Control symbolControlToFind)
        {
            for (int i = 0; i < _symbolControls.Count; i++)
            {
                // Matches by reference to find the box's position, then turns that position into
                // the id of the symbol at that index.
                if (_symbolControls[i] == symbolControlToFind)
                {
                    // For a box beyond the loaded symbols, GetSymbolId returns -1, which SetSymbol
                    // treats as no selection.
                    return _symbolsComponent.GetSymbolId(i);
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds the index of the symbol control that corresponds to the symbol
        /// </summary>
        /// <param name="symbolId">The id of the symbol to find.</param>
        /// <returns>The control index or -1 if the symbol is not found.</returns>
        private int FindControlIndex(int symbolId)
        {
            // Searches the loaded collection linearly; ids need not match positions, so the index
            // is found by comparing each id.
            for (int i = 0; i < _symbolsComponent.Count; i++)
            {
                if (_symbolsComponent.GetSymbolId(i) == symbolId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Handles the Click event of the NoneButton control.
        /// </summary>
        private void NoneButtonClick(object sender, System.EventArgs e)
        {
            // Clears the selection and reports it, just like a click on a symbol.
            SetSymbol(-1);
            OnSymbolSelected();
        }

        /// <summary>
        /// Handles the Click event of the symbol controls.
        /// </summary>
        private void SymbolClick(object sender, System.EventArgs e)
        {
            // A sender that is not one of the boxes gives -1 and so clears the selection.
            SetSymbol(FindSymbolId(sender as Control));
            OnSymbolSelected();
        }

        /// <summary>
        /// Sets the current symbol.
        /// </summary>
        /// <param name="symbolId">The id to focus on.</param>
        private void SetSymbol(int symbolId)
        {
            if (symbolId < 0)
            {
                // Must run while the old id is still stored, since ClearSelection uses it to find
                // the box to restore.
                ClearSelection();
                _currentSelectedSymbolId = -1;
            }
            else
            {
                ClearSelection();
                _currentSelectedSymbolId = symbolId;
                ShowSelection();
            }
            // Repaints at once so the changed images show without waiting for the next paint.
            Refresh();
        }

        /// <summary>
        /// Restores the plain bitmap on the box of the current id. An id absent from the loaded
        /// collection, or an empty component, leaves every box untouched.
        /// </summary>
        private void ClearSelection()
        {
            if (_currentSelectedSymbolId >= 0 && _symbolsComponent.HasSymbols)
            {
                int controlIndex = FindControlIndex(_currentSelectedSymbolId);
                if (controlIndex >= 0)
                {
                    Bitmap unselectedBitmap = _symbolsComponent.GetBitmap(controlIndex);
                    _symbolControls[controlIndex].Image = unselectedBitmap;
                }
            }
        }

        /// <summary>
        /// Puts the bordered version on the box of the current id. GetSelectedBitmap builds it at
        /// that box's size on first use and then reuses it.
        /// </summary>
        private void ShowSelection()
        {
            if (_currentSelectedSymbolId >= 0 && _symbolsComponent.HasSymbols)
            {
                int controlIndex = FindControlIndex(_currentSelectedSymbolId);
                if (controlIndex >= 0)
                {
                    // The selected bitmap is sized to the box, for example 17x17, with a dotted
                    // border on its edge pixels and the symbol drawn at offset (2, 2).
                    _symbolControls[controlIndex].Image = _symbolsComponent.GetSelectedBitmap(controlIndex,
                        _symbolControls[controlIndex].Size,
                        this);
                }
            }
        }

        /// <summary>
        /// Frees resources used by the component.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaches images before the container disposes the symbols component, so that no box
            // is left holding a bitmap that has been disposed.
            ClearBitmaps();

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads and shows the symbols of the requested type; other selection state is left as it
        /// is.
        /// </summary>
        private void ChangeSymbolType(GraphSymbol.GraphSymbolTypes symbolTypeToChange)
        {
            // Custom symbols cannot be loaded without settings. In that case the grid is left as
            // it was, and the displayed type keeps matching it.
            if (_symbolsComponent == null || symbolTypeToChange == GraphSymbol.GraphSymbolTypes.Custom && SettingsManager == null)
            {
                return;
            }
            // The second condition covers a grid that already reads Standard but has never been
            // loaded, so that a first request for Standard still fills it.
            if (symbolTypeToChange != _displayedSymbolType ||
                (symbolTypeToChange == GraphSymbol.GraphSymbolTypes.Standard && _displayedSymbolType == GraphSymbol.GraphSymbolTypes.Standard && !_symbolsComponent.HasSymbols))
            {
                if (symbolTypeToChange == GraphSymbol.GraphSymbolTypes.Standard)
                {
                    symbolTypeToChange = GraphSymbol.GraphSymbolTypes.Standard;
                }
                // Custom settings are passed whenever they exist; symbols are requested at
                // SymbolSizeInPoints, which is 10.
                GraphSymbolCollection symbols = GraphSymbol.GetSymbols(symbolTypeToChange,
                    _settingsManager != null ? _settingsManager.CustomSymbols : null, SymbolSizeInPoints);
                // Sizes are computed before the boxes are resized, since SizeSymbolControls reads
                // _symbolSize.
                CalculateSymbolSize(symbols);
                SizeSymbolControls();
                using (Graphics graphics = CreateGraphics())
                {
                    // Replacing the collection makes the component dispose the previous symbols
                    // and their cached selected bitmaps, then regenerate bitmaps for the new set.
                    _symbolsComponent.SetSymbols(symbols, graphics);
                    for (int i = 0; i < _symbolsComponent.Count; i++)
                    {
                        _symbolControls[i].Image = _symbolsComponent.GetBitmap(i);
                        _symbolControls[i].Visible = true;
                    }
                }
                // Boxes past the loaded count are hidden and emptied. With 10 symbols, boxes 10 to
                // 25 disappear.
                for (int i = _symbolsComponent.Count; i < 26; i++)
                {
                    _symbolControls[i].Visible = false;
                    _symbolControls[i].Image = null;
                }
                // Recorded only after a successful load, so an early return leaves the previous
                // type in place.
                _displayedSymbolType = symbolTypeToChange;
            }
        }

        #endregion // Private Methods
        //--------------------------------------------------------------------------
        #region Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SymbolsControl));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.symbolsPanel = new FlowLayoutPanel();
            this.symbol1 = new PictureBox();
            this.symbol2 = new PictureBox();
            this.symbol3 = new PictureBox();
            this.symbol4 = new PictureBox();
            this.symbol5 = new PictureBox();
            this.symbol6 = new PictureBox();
            this.symbol7 = new PictureBox();
            this.symbol8 = new PictureBox();
            this.symbol9 = new PictureBox();
            this.symbol10 = new PictureBox();
            this.symbol11 = new PictureBox();
            this.symbol12 = new PictureBox();
            this.symbol13 = new PictureBox();
            this.symbol14 = new PictureBox();
            this.symbol15 = new PictureBox();
            this.symbol16 = new PictureBox();
            this.symbol17 = new PictureBox();
            this.symbol18 = new PictureBox();
            this.symbol19 = new PictureBox();
            this.symbol20 = new PictureBox();
            this.symbol21 = new PictureBox();
            this.symbol22 = new PictureBox();
            this.symbol23 = new PictureBox();
            this.symbol24 = new PictureBox();
            this.symbol25 = new PictureBox();
            this.symbol26 = new PictureBox();
            this.noneButton = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.symbolsPanel.SuspendLayout();
            ((ISupportInitialize)(this.symbol1)).BeginInit();
            ((ISupportInitialize)(this.symbol2)).BeginInit();
            ((ISupportInitialize)(this.symbol3)).BeginInit();
            ((ISupportInitialize)(this.symbol4)).BeginInit();
            ((ISupportInitialize)(this.symbol5)).BeginInit();
            ((ISupportInitialize)(this.symbol6)).BeginInit();
            ((ISupportInitialize)(this.symbol7)).BeginInit();
            ((ISupportInitialize)(this.symbol8)).BeginInit();
            ((ISupportInitialize)(this.symbol9)).BeginInit();
            ((ISupportInitialize)(this.symbol10)).BeginInit();
            ((ISupportInitialize)(this.symbol11)).BeginInit();
            ((ISupportInitialize)(this.symbol12)).BeginInit();
            ((ISupportInitialize)(this.symbol13)).BeginInit();
            ((ISupportInitialize)(this.symbol14)).BeginInit();
            ((ISupportInitialize)(this.symbol15)).BeginInit();
            ((ISupportInitialize)(this.symbol16)).BeginInit();
            ((ISupportInitialize)(this.symbol17)).BeginInit();
            ((ISupportInitialize)(this.symbol18)).BeginInit();
            ((ISupportInitialize)(this.symbol19)).BeginInit();
            ((ISupportInitialize)(this.symbol20)).BeginInit();
            ((ISupportInitialize)(this.symbol21)).BeginInit();
            ((ISupportInitialize)(this.symbol22)).BeginInit();
            ((ISupportInitialize)(this.symbol23)).BeginInit();
            ((ISupportInitialize)(this.symbol24)).BeginInit();
            ((ISupportInitialize)(this.symbol25)).BeginInit();
            ((ISupportInitialize)(this.symbol26)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.symbolsPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.noneButton, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // symbolsPanel
            // 
            this.symbolsPanel.Controls.Add(this.symbol1);
            this.symbolsPanel.Controls.Add(this.symbol2);
            this.symbolsPanel.Controls.Add(this.symbol3);
            this.symbolsPanel.Controls.Add(this.symbol4);
            this.symbolsPanel.Controls.Add(this.symbol5);
            this.symbolsPanel.Controls.Add(this.symbol6);
            this.symbolsPanel.Controls.Add(this.symbol7);
            this.symbolsPanel.Controls.Add(this.symbol8);
            this.symbolsPanel.Controls.Add(this.symbol9);
            this.symbolsPanel.Controls.Add(this.symbol10);
            this.symbolsPanel.Controls.Add(this.symbol11);
            this.symbolsPanel.Controls.Add(this.symbol12);
            this.symbolsPanel.Controls.Add(this.symbol13);
            this.symbolsPanel.Controls.Add(this.symbol14);
            this.symbolsPanel.Controls.Add(this.symbol15);
            this.symbolsPanel.Controls.Add(this.symbol16);
            this.symbolsPanel.Controls.Add(this.symbol17);
            this.symbolsPanel.Controls.Add(this.symbol18);
            this.symbolsPanel.Controls.Add(this.symbol19);
            this.symbolsPanel.Controls.Add(this.symbol20);
            this.symbolsPanel.Controls.Add(this.symbol21);
            this.symbolsPanel.Controls.Add(this.symbol22);
            this.symbolsPanel.Controls.Add(this.symbol23);
            this.symbolsPanel.Controls.Add(this.symbol24);
            this.symbolsPanel.Controls.Add(this.symbol25);
            this.symbolsPanel.Controls.Add(this.symbol26);
            resources.ApplyResources(this.symbolsPanel, "symbolsPanel");
            this.symbolsPanel.Name = "symbolsPanel";
            // 
            // symbol1
            // 
            resources.ApplyResources(this.symbol1, "symbol1");
            this.symbol1.Name = "symbol1";
            this.symbol1.TabStop = false;
            // 
            // symbol2
            // 
            resources.ApplyResources(this.symbol2, "symbol2");
            this.symbol2.Name = "symbol2";
            this.symbol2.TabStop = false;
            // 
            // symbol3
            // 
            resources.ApplyResources(this.symbol3, "symbol3");
            this.symbol3.Name = "symbol3";
            this.symbol3.TabStop = false;
            // 
            // symbol4
            // 
            resources.ApplyResources(this.symbol4, "symbol4");
            this.symbol4.Name = "symbol4";
            this.symbol4.TabStop = false;
            // 
            // symbol5
            // 
            resources.ApplyResources(this.symbol5, "symbol5");
            this.symbol5.Name = "symbol5";
            this.symbol5.TabStop = false;
            // 
            // symbol6
            // 
            resources.ApplyResources(this.symbol6, "symbol6");
            this.symbol6.Name = "symbol6";
            this.symbol6.TabStop = false;
            // 
            // symbol7
            // 
            resources.ApplyResources(this.symbol7, "symbol7");
            this.symbol7.Name = "symbol7";
            this.symbol7.TabStop = false;
            // 
            // symbol8
            // 
            resources.ApplyResources(this.symbol8, "symbol8");
            this.symbol8.Name = "symbol8";
            this.symbol8.TabStop = false;
            // 
            // symbol9
            // 
            resources.ApplyResources(this.symbol9, "symbol9");
            this.symbol9.Name = "symbol9";
            this.symbol9.TabStop = false;
            // 
            // symbol10
            // 
            resources.ApplyResources(this.symbol10, "symbol10");
            this.symbol10.Name = "symbol10";
            this.symbol10.TabStop = false;
            // 
            // symbol11
            // 
            resources.ApplyResources(this.symbol11, "symbol11");
            this.symbol11.Name = "symbol11";
            this.symbol11.TabStop = false;
            // 
            // symbol12
            // 
            resources.ApplyResources(this.symbol12, "symbol12");
            this.symbol12.Name = "symbol12";
            this.symbol12.TabStop = false;
            // 
            // symbol13
            // 
            resources.ApplyResources(this.symbol13, "symbol13");
            this.symbol13.Name = "symbol13";
            this.symbol13.TabStop = false;
            // 
            // symbol14
            // 
            resources.ApplyResources(this.symbol14, "symbol14");
            this.symbol14.Name = "symbol14";
            this.symbol14.TabStop = false;
            // 
            // symbol15
            // 
            resources.ApplyResources(this.symbol15, "symbol15");
            this.symbol15.Name = "symbol15";
            this.symbol15.TabStop = false;
            // 
            // symbol16
            // 
            resources.ApplyResources(this.symbol16, "symbol16");
            this.symbol16.Name = "symbol16";
            this.symbol16.TabStop = false;
            // 
            // symbol17
            // 
            resources.ApplyResources(this.symbol17, "symbol17");
            this.symbol17.Name = "symbol17";
            this.symbol17.TabStop = false;
            // 
            // symbol18
            // 
            resources.ApplyResources(this.symbol18, "symbol18");
            this.symbol18.Name = "symbol18";
            this.symbol18.TabStop = false;
            // 
            // symbol19
            // 
            resources.ApplyResources(this.symbol19, "symbol19");
            this.symbol19.Name = "symbol19";
            this.symbol19.TabStop = false;
            // 
            // symbol20
            // 
            resources.ApplyResources(this.symbol20, "symbol20");
            this.symbol20.Name = "symbol20";
            this.symbol20.TabStop = false;
            // 
            // symbol21
            // 
            resources.ApplyResources(this.symbol21, "symbol21");
            this.symbol21.Name = "symbol21";
            this.symbol21.TabStop = false;
            // 
            // symbol22
            // 
            resources.ApplyResources(this.symbol22, "symbol22");
            this.symbol22.Name = "symbol22";
            this.symbol22.TabStop = false;
            // 
            // symbol23
            // 
            resources.ApplyResources(this.symbol23, "symbol23");
            this.symbol23.Name = "symbol23";
            this.symbol23.TabStop = false;
            // 
            // symbol24
            // 
            resources.ApplyResources(this.symbol24, "symbol24");
            this.symbol24.Name = "symbol24";
            this.symbol24.TabStop = false;
            // 
            // symbol25
            // 
            resources.ApplyResources(this.symbol25, "symbol25");
            this.symbol25.Name = "symbol25";
            this.symbol25.TabStop = false;
            // 
            // symbol26
            // 
            resources.ApplyResources(this.symbol26, "symbol26");
            this.symbol26.Name = "symbol26";
            this.symbol26.TabStop = false;
            // 
            // noneButton
            // 
            resources.ApplyResources(this.noneButton, "noneButton");
            this.noneButton.Name = "noneButton";
            this.noneButton.UseVisualStyleBackColor = true;
            this.noneButton.Click += new System.EventHandler(this.NoneButtonClick);
            // 
            // SymbolsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SymbolsControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.symbolsPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.symbol1)).EndInit();
            ((ISupportInitialize)(this.symbol2)).EndInit();
            ((ISupportInitialize)(this.symbol3)).EndInit();
            ((ISupportInitialize)(this.symbol4)).EndInit();
            ((ISupportInitialize)(this.symbol5)).EndInit();
            ((ISupportInitialize)(this.symbol6)).EndInit();
            ((ISupportInitialize)(this.symbol7)).EndInit();
            ((ISupportInitialize)(this.symbol8)).EndInit();
            ((ISupportInitialize)(this.symbol9)).EndInit();
            ((ISupportInitialize)(this.symbol10)).EndInit();
            ((ISupportInitialize)(this.symbol11)).EndInit();
            ((ISupportInitialize)(this.symbol12)).EndInit();
            ((ISupportInitialize)(this.symbol13)).EndInit();
            ((ISupportInitialize)(this.symbol14)).EndInit();
            ((ISupportInitialize)(this.symbol15)).EndInit();
            ((ISupportInitialize)(this.symbol16)).EndInit();
            ((ISupportInitialize)(this.symbol17)).EndInit();
            ((ISupportInitialize)(this.symbol18)).EndInit();
            ((ISupportInitialize)(this.symbol19)).EndInit();
            ((ISupportInitialize)(this.symbol20)).EndInit();
            ((ISupportInitialize)(this.symbol21)).EndInit();
            ((ISupportInitialize)(this.symbol22)).EndInit();
            ((ISupportInitialize)(this.symbol23)).EndInit();
            ((ISupportInitialize)(this.symbol24)).EndInit();
            ((ISupportInitialize)(this.symbol25)).EndInit();
            ((ISupportInitialize)(this.symbol26)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion // Component Designer generated code
    }
}
