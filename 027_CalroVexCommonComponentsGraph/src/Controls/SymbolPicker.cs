/*
 * Draws a grid of graph symbols between text buttons, lets the user pick a symbol by mouse or
 * keyboard, and reports the choice through the Symbol property and SelectedSymbolChanged.
 * Hit-testing, painting and keyboard moves all share one _buttons array. Slots 0 to 4 hold the
 * None, Standard, Digits, Letters and Custom text buttons, and slot 5 onward mirrors the entries
 * loaded into _symbolsComponent. ChangeSymbolType loads a type's symbols and rebuilds that array,
 * while Initialize and PositionButtons compute sizes and rectangles. Show runs those before
 * opening the picker in a ContextMenuForm, which picking None or a symbol, Return or Escape
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using System.Diagnostics;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.General;
using System.Drawing.Drawing2D;

namespace CalroVex.CommonComponents.Graph.Controls
{
    [
    DefaultEvent("SelectedSymbolChanged"),
    DefaultProperty("Symbol"),
    ToolboxItem(true),
    ToolboxBitmap(typeof(SymbolPicker), "SymbolPicker"),
    Description("Provides Symbol picker control that could be used in a modal or non-modal form.")
    ]
    public class SymbolPicker : UserControl
    {
        #region Public Events

        /// <summary>
        /// Occurs when the value of the Symbol property changes.
        /// </summary>
        [Category("Behavior"), Description("Occurs when the value of the Symbol property changes.")]
        public event EventHandler SelectedSymbolChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Symbol using the enumeration
        /// </summary>
        [Category("Data"), Description("The Symbol selected in the dialog")]
        public int Symbol
        {
            // Returns a symbol id, or -1 for None, not a _buttons slot.
            get { return _currentSelectedSymbolIndex; }
            set 
            {
                // Every assignment re-runs SetSymbol and raises SelectedSymbolChanged, even for
                // the current value. Keyboard moves onto symbols go through here, so listeners
                // hear each move.
                SetSymbol(value);
                OnSelectedSymbolChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the graph symbol currently selected
        /// </summary>
        [Browsable(false)]
        public GraphSymbol GraphSymbol
        {
            get
            {
                // A symbol is requested from GraphSymbol.GetGraphSymbol on each read, in dark blue
                // at SymbolSize with CustomSymbols; -1 gives null.
                return _currentSelectedSymbolIndex < 0
                    ? null
                    : GraphSymbol.GetGraphSymbol(
                        _currentSelectedSymbolIndex,
                        Color.DarkBlue,
                        CustomSymbols,
                        SymbolSize);

            }
        }

        /// <summary>
        /// Gets / sets the current default symbol type. 
        /// </summary>
        public GraphSymbol.GraphSymbolTypes DefaultSymbolType { get; set;}
        #endregion

        /// <summary>
        /// Passed to every GetSymbols and GetGraphSymbol call, so the Custom set loaded depends on
        /// its value when a type is loaded.
        /// </summary>
        [Browsable(false)]
        internal CustomSymbols CustomSymbols { get; set; }

        #region Protected Properties

        /// <summary>
        /// Gets whether or not default symbols should be used when selecting none via the 
        /// keyboard or mouse.  It may be that they should not yet so when opening the GraphSymbolPicker.
        /// </summary>
        private bool NoSetDefaultSymbolsForNone { get; set; }

        #endregion

        //  Symbol index that is currently selected or hot tracked.  
        //  Symbol selection of "none" is -1 but when painting the picker
        //  we consider it index 0.   It is treated the same as non-symbol selection buttons which 
        //  had lower index without it but since we don't combine symbols and non-symbols lists
        //  to simplify our code, we have to uses these constants.
        public const int PreferredHeight = 120;
        public const int PreferredWidth = 146;
        private const int SymbolSize = 10;
        private const int TextButtonNone = 0;
        private const int TextButtonStandard = 1;
        private const int TextButtonSetupCustom = 5;
        /// <summary>
        /// Slots below TextButtonCount are text buttons and slot TextButtonCount is the first
        /// symbol; TextButtonSetupCustom has the same value, so checks against 5 also match that
        /// first symbol slot.
        /// </summary>
        private const int TextButtonCount = 5;
        /// <summary>
        /// Added to the font height for each text button, and added twice to the widest label when
        /// sizing the width.
        /// </summary>
        private const int TextButtonBorder = 10;
        private const int DefaultNumberOfSymbolsAcross = 8;
        /// <summary>
        /// Gap between the separator line and the Standard button. Twice this, plus one pixel for
        /// the line, is also added to the preferred height.
        /// </summary>
        private const int OffsetToLine = 2;
        /// <summary>
        /// Padding added on each side of a glyph in GetSymbolSize; PaintSymbol insets by the same 3
        /// pixels to find the glyph center.
        /// </summary>
        private const int SymbolBorder = 3;
        private const int SymbolOffset = 1;


        #region Protected Member Variables
        /// <summary>
        /// Popup hosting the picker while shown; cleared when it is closed or this control is
        /// disposed.
        /// </summary>
        private ContextMenuForm _contextForm;
        private readonly GraphSymbolsComponent _symbolsComponent;
        /// <summary>
        /// Type whose symbols are loaded; ChangeSymbolType replaces a requested None with
        /// DefaultSymbolType before loading.
        /// </summary>
        private GraphSymbol.GraphSymbolTypes _displayedSymbolType;
        /// <summary>
        /// Selected symbol id, -1 for None, whereas _currentSelected holds a _buttons slot.
        /// </summary>
        private int _currentSelectedSymbolIndex;
        /// <summary>
        /// Size of one symbol slot in pixels, SymbolBorder padding included.
        /// </summary>
        private Size _symbolSize;
        private int _textButtonHeight;
        /// <summary>
        /// Rows needed by the largest symbol set at the current column count, so the picker height
        /// does not change when switching types.
        /// </summary>
        private int _symbolRowCount;
        /// <summary>
        /// Makes Initialize measure only once per control.
        /// </summary>
        private bool _alreadyInitialized;
        /// <summary>
        /// Static, so the left-button state tracked in WndProc is shared by every SymbolPicker
        /// instance.
        /// </summary>
        private static bool _mouseButtonDown;

        /// <summary>
        /// Indexed by text-button slot; only the first TextButtonCount entries are laid out,
        /// measured and painted.
        /// </summary>
        private readonly string[] _textButtonLabels = new string[] {
                                        Resources.SymbolPickerNoneLabel, 
                                        Resources.SymbolPickerStandardLabel, 
                                        Resources.SymbolPickerDigitsLabel, 
                                        Resources.SymbolPickerLettersLabel, 
                                        Resources.SymbolPickerCustomLabel,
                                        Resources.SymbolPickerSetupCustomLabel};

        private readonly string[] _textButtonTooltips = new string[]
                                          {
                                              Resources.SymbolPickerNoneToolTip,
                                              Resources.SymbolPickerStandardToolTip,
                                              Resources.SymbolPickerDigitsToolTip,
                                              Resources.SymbolPickerLettersToolTip,
                                              Resources.SymbolPickerCustomToolTip,
                                              Resources.SymbolPickerSetupCustomToolTip
                                          };

        /// <summary>
        /// Maps each text-button slot to the type it shows; a None entry makes ChangedDisplayedType
        /// do nothing.
        /// </summary>
        private readonly GraphSymbol.GraphSymbolTypes[]
                            _textButtonSymbolTypes = new[] {
                                    GraphSymbol.GraphSymbolTypes.None, 
                                    GraphSymbol.GraphSymbolTypes.Standard, 
                                    GraphSymbol.GraphSymbolTypes.Digit, 
                                    GraphSymbol.GraphSymbolTypes.Letter ,
                                    GraphSymbol.GraphSymbolTypes.Custom,
                                    GraphSymbol.GraphSymbolTypes.None};

        /// <summary>
        /// Hit and paint rectangles: text buttons first, then one per loaded symbol.
        /// ChangeSymbolType reallocates it to Count plus TextButtonCount, and keyboard navigation
        /// treats its last index as the last symbol.
        /// </summary>
        private Rectangle[] _buttons = new Rectangle[43];
        /// <summary>
        /// Slot under the pointer, or -1.
        /// </summary>
        private int _currentHotTrack = -1;
        /// <summary>
        /// Highlighted slot, or -1.
        /// </summary>
        private int _currentSelected = -1;
        /// <summary>
        /// Grid columns; GetPreferredSize may raise this so the longest label fits.
        /// </summary>
        private int _numberOfSymbolsAcross = DefaultNumberOfSymbolsAcross;
        #endregion
        #region Constructor/Destructor
        /// <summary>
        /// Initializes a new instance of the GraphSymbolPicker class.
        /// </summary>
        public SymbolPicker()
        {
            // Set before ChangeSymbolType below, which substitutes this type when asked for None.
            DefaultSymbolType = GraphSymbol.GraphSymbolTypes.Standard;
            InitializeComponent();

            _symbolsComponent = new GraphSymbolsComponent(components);
            // Resetting the displayed type to None makes the next call see either a different type
            // or the None-with-no-symbols case, so a symbol set is loaded and _buttons sized now.
            // Sizes are not measured yet, so the rectangles placed here are placed again when Show
            // runs Initialize and PositionButtons.
            var oldSymbolType = _displayedSymbolType;
            _displayedSymbolType = GraphSymbol.GraphSymbolTypes.None;
            ChangeSymbolType(oldSymbolType);
            // Buffered user painting that redraws on resize, since every mouse move calls Refresh.
            SetStyle(
                ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            Disposed += SymbolPickerDisposed;
        }

        /// <summary>
        /// Initializes a new instance of the GraphSymbolPicker class.
        /// </summary>
        public SymbolPicker(int startingSymbol)
            : this()
        {
            // Goes through the property, so SelectedSymbolChanged is raised, though no handler can
            // be attached yet.
            Symbol = startingSymbol;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Shows the picker as a non-modal dialog at the given screen location.
        /// </summary>
        /// <param name="parent">Control which should own the container</param>
        /// <param name="left">Used in positioning the top left corner of the container</param>
        /// <param name="top">Used in positioning the top left corner of the container</param>
        public void Show(Control parent, int left, int top)
        {
            Show(parent, new Point(left, top));
        }

        /// <summary>
        /// Shows the picker as a non-modal dialog at the given screen location.
        /// </summary>
        /// <param name="left">Used in positioning the top left corner of the container</param>
        /// <param name="top">Used in positioning the top left corner of the container</param>
        public void Show(int left, int top)
        {
            Show(new Point(left, top));
        }

        /// <summary>
        /// Shows the dialog as a non-modal dialog at the given screen location.
        /// </summary>
        /// <param name="startLocation">Positioning of the top left corner of the container</param>
        public void Show(Point startLocation)
        {
            // Uses the fixed PreferredHeight and PreferredWidth instead of GetPreferredSize, so
            // the column count is not recomputed and SetSymbol is not re-applied.
            Initialize();
            PositionButtons();
            _contextForm = new ContextMenuForm();
            _contextForm.SetContainingControl(this);
            _contextForm.Height = PreferredHeight;
            _contextForm.Show(this, startLocation, PreferredWidth);
        }
        /// <summary>
        /// Shows the dialog as a non-modal dialog at the given screen location.
        /// </summary>
        /// <param name="parent">Explicitly set the parent</param>
        /// <param name="startLocation">Positioning of the top left corner of the container</param>
        public void Show(Control parent, Point startLocation)
        {
            // Order matters. Initialize supplies the sizes GetPreferredSize checks, and
            // GetPreferredSize may change the column and row counts. PositionButtons therefore has
            // to follow it, and SetSymbol then recomputes the selected slot for the new layout.
            Initialize();
            var form = new ContextMenuForm();
            form.SetContainingControl(this);
            var preferredSize = GetPreferredSize();
            PositionButtons();
            SetSymbol(Symbol);
            form.Height = preferredSize.Height;
            _contextForm = form;
            form.Show(parent, startLocation, preferredSize.Width);
        }
        #endregion

        #region Private Methods
        private Size GetPreferredSize()
        {
            // Throws unless Initialize has already measured rows, symbol height and text height.
            CheckParameter.ForMinimum(_symbolRowCount, 1);
            CheckParameter.ForMinimum(_symbolSize.Height, 1);
            CheckParameter.ForMinimum(_textButtonHeight, 1);

            if (_symbolSize.Width == 0)
            {
                string message = string.Format(Resources.SymbolFailure, "The symbol width is 0");
                throw new ArgumentOutOfRangeException("symbolSize.Width", _symbolSize.Width, message);
            }

            using (Graphics graphics = CreateGraphics())
            {
                // Starts from the default each time so an earlier widening does not carry over.
                _numberOfSymbolsAcross = DefaultNumberOfSymbolsAcross;
                // Each column takes a slot plus a 1-pixel gap, plus 2 pixels of margin: 16-pixel
                // slots at 8 columns give 8 × 17 + 2 = 138.
                int defaultWidth = (_numberOfSymbolsAcross * (_symbolSize.Width + 1)) + 2;
                // Check the text buttons to verify they will fit.
                int textMinimumWidth = 0;
                for (int i = 0; i < TextButtonCount; i++)
                {
                    // Measured with the asterisk that PaintTextButton puts on the active type's
                    // label, so a marked label still fits.
                    SizeF textSize = graphics.MeasureString("*" + _textButtonLabels[i], Font);
                    textMinimumWidth = (int)Math.Max(textMinimumWidth, textSize.Width);
                }
                textMinimumWidth += 2 * TextButtonBorder;

                if (textMinimumWidth > defaultWidth)
                {
                    // Integer division gives the new count: a 170-pixel label width with 16-pixel
                    // slots gives 10 columns.
                    _numberOfSymbolsAcross = textMinimumWidth / _symbolSize.Width;

                    if (_numberOfSymbolsAcross != DefaultNumberOfSymbolsAcross)
                    { // Must recalculate row count to match # columns.
                        // A different column count changes the ceiling division in
                        // GetSymbolRowCount.
                        _symbolRowCount = GetSymbolRowCount();
                    }
                }
            }        

            // Stacks symbol rows, all text buttons and the separator margin: 3 rows of 16 with
            // text height 23 give 48 + 115 + 5 = 168.
            return new Size(
                (_numberOfSymbolsAcross * (_symbolSize.Width + 1)) + 2,
                (_symbolRowCount * _symbolSize.Height) + 
                (_textButtonHeight * TextButtonCount) + 
                2 * OffsetToLine+ 1); // Line offset.
        }

        private int GetSymbolRowCount()
        {
            // Takes the largest of the four sets so any type fits: 20 symbols at 8 columns give
            // ceil(2.5) = 3 rows.
            int maxSymbolCount = 0;
            maxSymbolCount = UpdateMaxSymbolCount(maxSymbolCount, GraphSymbol.GraphSymbolTypes.Standard);
            maxSymbolCount = UpdateMaxSymbolCount(maxSymbolCount, GraphSymbol.GraphSymbolTypes.Letter);
            maxSymbolCount = UpdateMaxSymbolCount(maxSymbolCount, GraphSymbol.GraphSymbolTypes.Digit);
            maxSymbolCount = UpdateMaxSymbolCount(maxSymbolCount, GraphSymbol.GraphSymbolTypes.Custom);
            return (int)Math.Ceiling((double)maxSymbolCount / (double)_numberOfSymbolsAcross);
        }

        private static int UpdateMaxSymbolCount(int maxSymbolCount, GraphSymbol.GraphSymbolTypes symbolType)
        {
            int symbolCount = GraphSymbol.GetSymbolCount(symbolType);
            return Math.Max(symbolCount, maxSymbolCount);
        }

        /// <summary>
        /// Raises the SelectedSymbolChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data. </param>
        public void OnSelectedSymbolChanged(EventArgs e)
        {
            // Repaints synchronously before handlers run.
            Refresh();
            if (SelectedSymbolChanged != null) SelectedSymbolChanged(this, e);
        }

        private void SetSymbol(int symbol)
        {
            // Clears hot tracking and selection; each branch below sets the selected slot again.
            _currentHotTrack = -1;
            _currentSelected = -1;
            //  Eventual default should be no symbol selected.
            if (symbol < 0)
            {
                // None switches the grid back to DefaultSymbolType unless SetSymbolNone has asked
                // to keep the set already shown.
                if (NoSetDefaultSymbolsForNone == false && _displayedSymbolType != DefaultSymbolType)
                {
                    ChangeSymbolType(DefaultSymbolType);
                }
                // Slot 0 is the None text button.
                _currentSelected = 0;
                _currentSelectedSymbolIndex = -1;
            }
            else
            {
                // The symbol's own type decides which set is shown, so setting a digit id switches
                // the grid to digits.
                var symbolType = GraphSymbol.GetSymbolType(symbol);
                ChangeSymbolType(symbolType);
                var index = GraphSymbol.GetSymbols(
                    symbolType, CustomSymbols,
                    SymbolSize).GetSymbolIndex(symbol);
                // Converts a position in the loaded set to a slot, so position 3 becomes slot 8; a
                // symbol not found falls back to slot 5.
                _currentSelected = index < 0 ? 5 : index + TextButtonCount;
                _currentSelectedSymbolIndex = symbol;
            }
            Refresh();
        }

        private void PositionButtons()
        {
            PositionTextButtons();
            // Symbols start directly below the None button, which sits at y 0.
            PositionSymbolButtons(_buttons[0].Height);
        }

        private void PositionTextButtons()
        {
            // None goes at the top, and the other buttons go below a gap of 5 pixels plus the
            // symbol grid height. With text height 23 and 3 rows of 16, Standard starts at 23 + 5
            // + 48 = 76.
            var y = PositionTextButton(0, 0);
            y += 5 + (_symbolRowCount * _symbolSize.Height);
            for (int i = 1; i < TextButtonCount; i++)
            {
                y = PositionTextButton(i, y);
            }
        }

        private void PositionSymbolButtons(int yPosition)
        {
            int x = 0;
            int y = yPosition;

            // Places symbols left to right with a 1-pixel gap between slots and between rows.
            for (int curSymbol = 0; curSymbol < _symbolsComponent.Count; curSymbol++)
            {
                _buttons[curSymbol + TextButtonCount] = new Rectangle(
                    x, y, _symbolSize.Width, _symbolSize.Height);
                if (curSymbol + 1 >= _symbolsComponent.Count)
                {   // Last symbol
                    break;
                }

                // With 8 columns the symbol at index 7 ends a row, so index 8 starts at x 0 one
                // row down.
                if ((curSymbol + 1) % _numberOfSymbolsAcross == 0)
                {
                    x = 0;
                    y += _symbolSize.Height + 1;
                }
                else
                {
                    x += _symbolSize.Width + 1;
                }
            }
        }

        private int PositionTextButton(int buttonIndex, int yPosition)
        {
            // Matches the grid width; PaintTextButton later stores a rectangle widened to the
            // control width.
            _buttons[buttonIndex] = new Rectangle(
                0, yPosition, (_numberOfSymbolsAcross * _symbolSize.Width) - 1, _textButtonHeight);
            // Returns the bottom edge so the next button stacks directly below.
            return _buttons[buttonIndex].Bottom;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Process mouse movement 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Every slot is checked and the last one containing the point wins. Over no slot, the
            // previous hot slot stays until OnMouseLeave clears it.
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i].Contains(e.Location))
                {
                    _currentHotTrack = i;
                    // Only text buttons get tooltip text; symbol slots set it empty.
                    symbolToolTip.SetToolTip(this,
                        i < TextButtonCount ? _textButtonTooltips[i] : string.Empty);
                }
            }
            Refresh();
        }

        /// <summary>
        /// Process mouse clicks
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // Slot 0 picks None and closes the popup, slots 1 to 4 only switch the displayed type
            // and leave it open, and symbol slots set Symbol and close.
            for (int i = 0; i < _buttons.Length; i++)
            {
                if (_buttons[i].Contains(e.Location))
                {
                    _currentSelected = i;
                    if (_currentSelected < TextButtonCount)
                    {
                        if(_currentSelected == 0)
                        {
                            SetSymbolNone();
                            CloseContextForm();
                        }
                        else if(_currentSelected == 5)
                        {
                            Trace.WriteLine("Mouse click setup custom");
                        }
                        else 
                        {
                            ChangedDisplayedType(_currentSelected);
                        }
                    }
                    else
                    {
                        // Converts the slot to a position in the loaded set and stores that
                        // symbol's id, which raises SelectedSymbolChanged.
                        Symbol = _symbolsComponent.GetSymbolId(i - TextButtonCount);
                        CloseContextForm();
                    }
                }
            }
            Refresh();
        }

        /// <summary>
        /// Hides the popup and forgets it; a second call finds null and only clears the field
        /// again.
        /// </summary>
        private void CloseContextForm()
        {
            if(_contextForm != null)
                _contextForm.Hide();
            _contextForm = null;
        }

        private void ChangedDisplayedType(int buttonSelected)
        {
            // A slot mapped to None leaves the displayed set unchanged.
            var symbolType = _textButtonSymbolTypes[buttonSelected];
            if(symbolType!= GraphSymbol.GraphSymbolTypes.None )
            {
                ChangeSymbolType(symbolType);
            }
        }

        /// <summary>
        /// Changes the type of the displayed symbol.
        /// </summary>
        /// <param name="symbolType">Type of the symbol.</param>
        private void ChangeSymbolType(GraphSymbol.GraphSymbolTypes symbolType)
        {
            if(_symbolsComponent != null)
            {
                // Reloads only when the type changes, or when None is asked for while None is
                // displayed and the component has no symbols yet, the case the constructor uses to
                // force the first load.
                if ( symbolType != _displayedSymbolType ||
                    (symbolType == GraphSymbol.GraphSymbolTypes.None 
                    && _displayedSymbolType == GraphSymbol.GraphSymbolTypes.None
                    && !_symbolsComponent.HasSymbols))
                {
                    if(symbolType == GraphSymbol.GraphSymbolTypes.None)
                    {
                        // None is not a loadable set, so the default type is shown instead.
                        symbolType = DefaultSymbolType;
                    }
                    using (Graphics graphics = CreateGraphics())
                    {
                        // The chosen type's symbols are handed over together with a Graphics from
                        // this control.
                        _symbolsComponent.SetSymbols(
                            GraphSymbol.GetSymbols(
                                symbolType,
                                CustomSymbols,
                                SymbolSize),
                            graphics);
                    }
                    // Rebuilding the array empties every rectangle, so PositionButtons has to run
                    // right after or hit-testing matches nothing.
                    _buttons = new Rectangle[_symbolsComponent.Count + TextButtonCount];
                    _displayedSymbolType = symbolType;
                    PositionButtons();
                }
            }
            else
            {
                // Without a symbols component only the type is recorded.
                _displayedSymbolType = symbolType;
            }
        }

        private void GetSymbolSize()
        {
            using (Graphics graphics = CreateGraphics())
            {
                // Pixel size of a SymbolSize glyph at scale 1 on this control's Graphics.
                _symbolSize = GraphSymbol.GetSize(
                    graphics,
                    SymbolSize,
                    RectangleUnits.Pixels,
                    1f);
            }

            CheckParameter.ForMinimum(_symbolSize.Height, 1);
            CheckParameter.ForMinimum(_symbolSize.Width, 1);

            // Adds SymbolBorder on each side: a 10 × 10 glyph gives a 16 × 16 slot.
            _symbolSize.Width += (2 * SymbolBorder);
            _symbolSize.Height += (2 * SymbolBorder);
        }

        /// <summary>
        /// Process mouse leaving the control
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Leaving the control is the only place hot tracking is cleared, since OnMouseMove
            // keeps the last hit.
            _currentHotTrack = -1;
            Refresh();
        }

        /// <summary>
        /// Paint the background
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(CustomColors.ColorPickerBackgroundDocked))
            {
                // Fills only the invalidated area.
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
        }

        /// <summary>
        /// Paint the symbols and links
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Symbol i is drawn in slot i + TextButtonCount, the same numbering used for
            // hit-testing and selection.
            for (int i = 0; i < _symbolsComponent.Count; i++)
            {
                bool hotTrackSymbol = (i + TextButtonCount) == _currentHotTrack;
                bool selectedSymbol = (i + TextButtonCount) == _currentSelected;
                PaintSymbol(e.Graphics, _buttons[i + TextButtonCount], 
                    _symbolsComponent.GetSymbol(i), hotTrackSymbol, selectedSymbol);
            }

            // Line between symbols and text selection
            int y = _buttons[TextButtonStandard].Top - OffsetToLine;
            e.Graphics.DrawLine(Pens.CornflowerBlue, new Point(2, y), new Point(Bounds.Width - 2, y));

            // Text buttons.
            for (int i = 0; i < TextButtonCount; i++)
            {
                PaintTextButton(e.Graphics, i);
            }
        }

        /// <summary>
        /// Paints a text selection button
        /// </summary>
        /// <param name="graphics">Graphics in which to paint</param>
        /// <param name="buttonIndex">Button index to paint</param>
        protected void PaintTextButton(Graphics graphics, int buttonIndex)
        {
            // Stretches the button to the full control width. The widened rectangle is stored back
            // at the end, so later clicks anywhere across the row hit it.
            Rectangle buttonRect = new Rectangle(_buttons[buttonIndex].X, _buttons[buttonIndex].Y, Bounds.Width, _buttons[buttonIndex].Height);

            bool selected = _currentSelected == buttonIndex;
            bool hotTrack = _currentHotTrack == buttonIndex;

            using (var hotTrackBrush = new SolidBrush(CustomColors.ButtonHoverLight))
            {
                using (var selectedBrush = new SolidBrush(CustomColors.ButtonHoverDark))
                {
                    using (var selectedBorder = new Pen(CustomColors.SelectedBorder))
                    {
                        // We want to paint either selected or hottracked, but not both.
                        if (hotTrack)
                        {
                            // Hot tracking takes precedence over selection.
                            graphics.FillRectangle(hotTrackBrush, buttonRect);
                            graphics.DrawRectangle(selectedBorder, buttonRect);
                        }
                        else if (selected)
                        {
                            graphics.FillRectangle(selectedBrush, buttonRect);
                            graphics.DrawRectangle(selectedBorder, buttonRect);
                        }
                    }
                }
            }

            using (var stringFormat = new StringFormat())
            {

                stringFormat.Alignment = StringAlignment.Center;
                stringFormat.LineAlignment = StringAlignment.Center;
                string textValue;
                // The active type's button gets an asterisk, the same prefix GetPreferredSize
                // measures.
                if (_displayedSymbolType == _textButtonSymbolTypes[buttonIndex])
                {
                    textValue = "*" + _textButtonLabels[buttonIndex];
                }
                else
                {
                    textValue = _textButtonLabels[buttonIndex];
                }

                graphics.DrawString(
                    textValue,
                    Font,
                    Brushes.Black,
                    new RectangleF(buttonRect.Location, buttonRect.Size),
                     stringFormat);
            }
            _buttons[buttonIndex] = buttonRect;
        }

        private static void PaintSymbol(Graphics graphics, Rectangle rect, GraphSymbol symbol, bool hotTrack, bool selected)
        {
            // Inset by 3 pixels per side to find the glyph center: slot (17, 23, 16, 16) gives
            // inset (20, 26, 10, 10) and center (25, 31).
            Rectangle symbolRect = new Rectangle(rect.X + 3, rect.Y + 3, rect.Width - 6, rect.Height - 6);

            // Highlights fill the whole slot, not the inset.
            Rectangle symbolRectangle = rect;

            bool selectedHotTrack = selected & hotTrack;
            using (var hotTrackBrush = new SolidBrush(CustomColors.ButtonHoverLight))
            {
                using (var selectedBrush = new SolidBrush(CustomColors.ButtonHoverDark))
                {
                    using (var selectedHotBrush = new SolidBrush(CustomColors.SelectedAndHover))
                    {
                        using (var selectedBorder = new Pen(CustomColors.SelectedBorder))
                        {
                            // Selected and hot tracked together get their own color.
                            if (selectedHotTrack)
                            {
                                graphics.FillRectangle(selectedHotBrush, symbolRectangle);
                                graphics.DrawRectangle(selectedBorder, symbolRectangle);
                            }
                            else if (hotTrack)
                            {
                                graphics.FillRectangle(hotTrackBrush, symbolRectangle);
                                graphics.DrawRectangle(selectedBorder, symbolRectangle);
                            }
                            else if (selected)
                            {
                                graphics.FillRectangle(selectedBrush, symbolRectangle);
                                graphics.DrawRectangle(selectedBorder, symbolRectangle);
                            }
                        }
                    }
                }
            }
            // Drawn after the highlight so the glyph sits on top.
            symbol.Draw(graphics, new PointF(symbolRect.Left + (symbolRect.Width / 2), symbolRect.Top + (symbolRect.Height / 2)),
                RectangleUnits.Pixels, 1f, true);
        }

        private void SymbolPickerDisposed(object sender, EventArgs e)
        {
            // Only drops the reference; the popup is neither hidden nor disposed here.
            _contextForm = null;
        }

        #endregion
        #region Helper Methods

        /// <summary>
        /// Perform size calculations
        /// </summary>
        private void Initialize()
        {
            // Runs once per control. Show calls it first because GetPreferredSize throws until
            // these sizes are at least 1.
            if( !_alreadyInitialized)
            {
                using (Graphics graphics = CreateGraphics())
                {
                    // Text button height is the font line height plus TextButtonBorder.
                    _textButtonHeight = (int)Font.GetHeight(graphics) + TextButtonBorder;
                }
                GetSymbolSize();
                _symbolRowCount = GetSymbolRowCount();

                // Only text buttons are placed here; PositionButtons in Show places the symbols.
                PositionTextButtons();
                _alreadyInitialized = true;
            }
        }
        #endregion Helper Methods

        protected override void WndProc(ref Message m)
        {
            /*
                WM_LBUTTONDOWN = 513;
                WM_LBUTTONUP = 514;

                 * Context forms do not take focus and so do not activate the 
                 * mouse to capture the client mouse up and so we could not click
                 * the mouse in before closing.  Similiar to what is needed as
                 * is needed for the custom color, make this context form take
                 * mouse clicks when not active.
             */
            if (m.Msg == 514 && _mouseButtonDown == false) // WM_LBUTTONUP
            {
                // A button-up with no tracked button-down is first passed through as a down, so
                // the control sees a full press and release and can raise its click.
                m.Msg = 513; // WM_LBUTTONDOWN
                base.WndProc(ref m);
                // Restores the up message for the base call below.
                m.Msg = 514; // WM_LBUTTONUP
            }

            // Tracks the pair so an up that follows a real down is not doubled.
            if (m.Msg == 513) _mouseButtonDown = true;
            if (m.Msg == 514) _mouseButtonDown = false;
            base.WndProc(ref m);
        }
        /// <summary>
        /// KeyDown Event to allow key selection of the symbols
        /// 
        /// Up = 38
        /// Down = 40
        /// Left = 37
        /// Right = 39
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Navigation works on _buttons slots. Moves onto symbols set Symbol at once, while
            // moves among text buttons only move the highlight.
            var selected = _currentSelected;
            bool nonSymbolSelected = _currentSelected < TextButtonCount;

            int symbolTopRow = -1;
            // Rows in the loaded set: 20 symbols at 8 columns give 2 full rows plus a partial one,
            // so 3.
            int symbolRows = (_buttons.Length - TextButtonCount) / _numberOfSymbolsAcross;
            // There is one more row if there are empty spaces left over
            if ((_buttons.Length - TextButtonCount) % _numberOfSymbolsAcross > 0)
            {
                symbolRows++;
            }
            if (!nonSymbolSelected)
            {
                // Row of the selected symbol, counted from 0; -1 for text buttons.
                symbolTopRow = (selected - TextButtonCount) / _numberOfSymbolsAcross;
            }


            switch (e.KeyCode)
            {
                case Keys.Up:
                    // From None, Up wraps to the Custom button at the bottom.
                    if (selected == TextButtonNone)
                    {
                        ChangeSelectedNonSymbol(TextButtonCount - 1);
                    }
                    // Wraps from Standard
                    else if (selected == TextButtonStandard)
                    {
                        // From Standard, Up goes to the last symbol slot.
                        ChangeSelectedSymbolIndex(_buttons.Length - 1);
                    }
                    // Non-Symbol so just go up ... there is no pseudo "None" row
                    else if (nonSymbolSelected)
                    {
                        ChangeSelectedNonSymbol(selected - 1);
                    }
                    else
                    {
                        // A symbol in the first row moves up to None.
                        if (selected - 5 < _numberOfSymbolsAcross)
                        {
                            SetSymbolNone();
                        }
                        else
                        {
                            ChangeSelectedSymbolIndex(selected - _numberOfSymbolsAcross);

                        }
                    }
                    break;
                case Keys.Down:
                    if (selected == TextButtonNone)
                    {
                        // From None, Down enters the first symbol slot.
                        ChangeSelectedSymbolIndex(5);
                    }
                    else if (selected == TextButtonCount - 1)
                    {
                        // No symbol for the "None"
                        SetSymbolNone();
                    }
                    else if (selected > TextButtonNone && 
                        selected < TextButtonCount - 1)
                    {
                        // Just go to the next option
                        ChangeSelectedNonSymbol(selected + 1);
                    }
                    else
                    {
                        // Symbol going down...
                        int newIndex = selected + _numberOfSymbolsAcross;
                        // When the move runs past the end from any row but the last, Down lands on
                        // the last symbol; from the last row it leaves the grid for Standard. With
                        // 20 symbols at 8 columns (length 25), slot 19 goes to 24 and slot 22 goes
                        // to Standard.
                        if (newIndex > _buttons.Length - 1)
                        {
                            if (symbolTopRow + 1 < symbolRows)
                            {
                                ChangeSelectedSymbolIndex(_buttons.Length - 1);
                            }
                            else
                            {
                                ChangeSelectedNonSymbol(TextButtonStandard);
                            }
                        }
                        else
                        {
                            ChangeSelectedSymbolIndex(newIndex);
                        }
                    }
                    break;
                case Keys.Left:
                    if (selected == TextButtonNone)
                    {
                        // From None, Left wraps to Custom.
                        ChangeSelectedNonSymbol(TextButtonCount - 1);
                    }
                    // Wraps
                    else if (selected == TextButtonStandard)
                    {
                        ChangeSelectedSymbolIndex(_buttons.Length - 1);
                    }
                    else if (selected == TextButtonSetupCustom)
                    {
                        // Slot 5 is also the first symbol, so Left from the first symbol goes to
                        // None.
                        SetSymbolNone();
                    }
                    else if (nonSymbolSelected)
                    {
                        ChangeSelectedNonSymbol(selected - 1);
                    }
                    else
                    {
                        ChangeSelectedSymbolIndex(selected - 1);
                    }
                    break;
                case Keys.Right:
                    if (selected == TextButtonNone)
                    {
                        // From None, Right enters the first symbol slot.
                        ChangeSelectedSymbolIndex(5);
                    }
                    else if (selected == TextButtonCount - 1)
                    {
                        // From Custom, Right wraps to None.
                        SetSymbolNone();
                    }
                    else if (nonSymbolSelected)
                    {
                        ChangeSelectedNonSymbol(selected + 1);
                    }
                    else if (selected == _buttons.Length - 1)
                    {
                        // Wraps
                        ChangeSelectedNonSymbol(TextButtonStandard);
                    }
                    else
                    {
                        ChangeSelectedSymbolIndex(selected + 1);
                    }
                    break;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Used to get notified of tab keys so that the KeyDown event fires
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Marking these as input keys keeps them from moving focus, so OnKeyDown receives
            // them.
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    e.IsInputKey = true;
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// KeyPress events to catch character entries
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case (char)Keys.Space:
                    // Space applies a highlighted type button from 1 to 4, since arrow keys over
                    // text buttons only move the highlight.
                    if (_currentSelected > 0 && _currentSelected < TextButtonCount)
                    {
                        ChangedDisplayedType(_currentSelected);
                        Refresh();
                    }
                    break;
                case (char)Keys.Return:
                    // The symbol was already set while navigating, so Return only closes the
                    // popup.
                    CloseContextForm();
                    break;
                case (char)Keys.Escape:
                    CloseContextForm();
                    break;
            }

            base.OnKeyPress(e);
        }

        private void ChangeSelectedNonSymbol(int symbolIndex)
        {
            // Moves the highlight only; the symbol and displayed type stay as they are until Space
            // or a click.
            _currentSelected = symbolIndex;
            Invalidate();
        }

        private void ChangeSelectedSymbolIndex(int symbolIndex)
        {
            // Converts a slot to a position in the loaded set, taking values below TextButtonCount
            // as they are. Setting Symbol re-runs SetSymbol, which recomputes _currentSelected
            // from the id.
            Symbol = _symbolsComponent.GetSymbolId(
                symbolIndex >= TextButtonCount ? symbolIndex - TextButtonCount : symbolIndex);
        }

        private void SetSymbolNone()
        {
            // Stops SetSymbol from switching the grid to DefaultSymbolType, so None leaves the
            // current set shown. The finally restores the flag even if a SelectedSymbolChanged
            // handler throws.
            NoSetDefaultSymbolsForNone = true;
            try
            {
                _currentSelectedSymbolIndex = -1;
                Symbol = -1;
            }
            finally
            {
                NoSetDefaultSymbolsForNone = false;
            }
        }

        #region Component Designer generated code

        private IContainer components = null;
        private ToolTip symbolToolTip;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip from InitializeComponent and was handed to the
            // GraphSymbolsComponent constructor.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container and tooltip and applies this control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(SymbolPicker));
            symbolToolTip = new ToolTip(components);
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "SymbolPicker";
            ResumeLayout(false);
        }

        #endregion
    }
}
