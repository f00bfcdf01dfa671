/*
 * Lays out graph symbols in one panel, one section per symbol group, each under a text header, and
 * lets the user pick one by clicking. The constructor measures the font and the symbols to fix the
 * cell size, the column count and the control size. The per-section symbol components and the
 * button rectangles are built lazily by Initialize on the first paint or the first SymbolId
 * assignment. They therefore use whatever CustomSymbols holds at that moment. Mouse moves set the
 * hot-tracked button index and clicks set the selected index and the symbol id. Painting compares
 * both indexes with each entry of _buttons.
 */
namespace CalroVex.CommonComponents.Graph.Controls
{
	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Graph.Symbols;

    /// <summary>
	/// Symbol picker showing all symbols at once
	/// </summary>
	[System.ComponentModel.DefaultEvent("SelectedSymbolChanged")]
	[DefaultProperty("Symbol")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(SymbolPickerAll), "SymbolPickerAll")]
    [Description("Provides Symbol picker control showing all symbols at the same time that could be used in a modal or non-modal form.")]
	public class SymbolPickerAll : System.Windows.Forms.UserControl
	{
		#region Structs (1) 

		/// <summary>
		/// One clickable cell. It holds the symbol's index within its section's component, the
		/// section index, and the cell rectangle in client coordinates.
		/// </summary>
		private struct SymbolButtonDefinition
		{
            #region Instance Variables (2) 

            private readonly int _symbolIndex;
            private readonly Rectangle _location;
            private readonly int _sectionIndex;
            /// <summary>
            /// The Symbol Definition Constructor
            /// </summary>
            public SymbolButtonDefinition(int symbolIndex, int sectionIndex, Rectangle location)
            {
                _location = location;
                _symbolIndex = symbolIndex;
                _sectionIndex = sectionIndex;
            }

            #endregion Instance Variables 

            #region Properties (3) 

            public Rectangle Location
            {
                get { return _location; }
            }

            public int SymbolIndex
            {
                get { return _symbolIndex; }
            }

            public int SectionIndex
            {
                get { return _sectionIndex; }
            }

            #endregion Properties 
		}	
		#endregion Structs 

        #region Constants (7) 

        /// <summary>
        /// Size passed to the GraphSymbol factory and measuring calls.
        /// </summary>
        private const int SymbolSize = 10;
        private const int SectionCount = 3;
        /// <summary>
        /// Added once to the text height, and twice to the widest label width.
        /// </summary>
        private const int TextButtonBorder = 10;
        private const int DefaultNumberOfSymbolsAcross = 8;
        /// <summary>
        /// Added once to the control width, and twice per section to its height.
        /// </summary>
        private const int OffsetToLine = 2;
        /// <summary>
        /// Padding on each side of a symbol inside its cell. PaintSymbolButton uses the same inset
        /// to find the symbol's centre.
        /// </summary>
        private const int SymbolBorder = 3;
        /// <summary>
        /// Gap in pixels between neighbouring cells.
        /// </summary>
        private const int SymbolOffset = 1;

        #endregion Constants 

        #region Instance Variables (12) 

        /// <summary>
        /// Entry i labels section i in _symbolTypes. Every loop runs to SectionCount, so only the
        /// first three entries of this array and of _symbolTypes are used.
        /// </summary>
        private readonly string[] _textLabels =  {
                                                     Properties.Resources.SymbolPickerStandardLabel,
                                                     Properties.Resources.SymbolPickerDigitsLabel,
                                                     Properties.Resources.SymbolPickerLettersLabel,
                                                     Properties.Resources.SymbolPickerCustomLabel
                                                 };        //Define the labels

        readonly GraphSymbol.GraphSymbolTypes[] _symbolTypes = new []{
                                                                     GraphSymbol.GraphSymbolTypes.Standard,
                                                                     GraphSymbol.GraphSymbolTypes.Digit,
                                                                     GraphSymbol.GraphSymbolTypes.Letter,
                                                                     GraphSymbol.GraphSymbolTypes.Custom
                                                                 };

        /// <summary>
        /// One component per section, created in Initialize and indexed by
        /// SymbolButtonDefinition.SectionIndex.
        /// </summary>
        private GraphSymbolsComponent[] _symbolsComponents; //Each section of the Symbol picker has a its own symbol components

        /// <summary>
        /// Filled once by PositionButtons. _currentHotTrack and _currentSelected are indexes into
        /// this list, with -1 meaning none.
        /// </summary>
        private readonly List<SymbolButtonDefinition> _buttons = new List<SymbolButtonDefinition>();
        private readonly Rectangle[] _textItems = new Rectangle[SectionCount];
        private int _currentHotTrack = -1;
        private int _currentSelected = -1;
        private int _currentSelectedSymbolId;
        /// <summary>
        /// Starts at the default and may be widened by GetPreferredSize when a header label is
        /// wider than the grid.
        /// </summary>
        private int _numberOfSymbolsAcross = DefaultNumberOfSymbolsAcross;
        private Size _symbolSize;
        private readonly int _textHeight;
        private int _totalSymbolRowCount;
        /// <summary>
        /// Set after the first Initialize, so the components and the layout are never rebuilt.
        /// </summary>
        private bool _alreadyInitialized;
        /// <summary>
        /// Static, so every SymbolPickerAll instance shares this one flag.
        /// </summary>
        private static bool _mouseButtonDown;

		private System.Windows.Forms.ToolTip symbolToolTip;
		private System.ComponentModel.IContainer components = null;
        #endregion Instance Variables 

        #region Events (1) 

        /// <summary>
		/// Event for when the selected symbol has changed.
		/// </summary>
		[Category("Behavior"), Description("Occurs when the value of the Symbol property changes.")]
		public event EventHandler SelectedSymbolChanged;

		#endregion Events 
     
        #region Constructors (1) 

        /// <summary>
		/// Symbol Picker Constructor
		/// </summary>
		public SymbolPickerAll()
		{
            //Startup the Initialize Component
			InitializeComponent();

            //Get the text Height based on the current settings
            using (Graphics graphics = CreateGraphics())
            {
                // Header height is the font line height plus the border. For example, 13 + 10 =
                // 23. The symbol size, then the row count, must be known before GetPreferredSize
                // runs, because it reads both.
                _textHeight = (int)Font.GetHeight(graphics) + TextButtonBorder;
            }

		    //Get the Symbol Size
            GetSymbolSize();
            //Get the total number of symbols bassed on the symbol size
            _totalSymbolRowCount = GetTotalSymbolRowCount();
            //Set the size of the control bassed on the symbol size/total symbol row count and text height
            Size = GetPreferredSize();

            //Set the rendering styles
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Repaint the whole control after a resize, not just the newly exposed area.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
		}

		#endregion Constructors 

        #region Properties (3) 

        /// <summary>
        /// Determin the currently selected Symbol's Picture (Generated from the Symbol's Id)
        /// </summary>
        [Browsable(false)]
        public GraphSymbol GraphSymbol
        {
            get
            {
                // A new symbol object is built on every read, in dark blue at SymbolSize, using
                // the current CustomSymbols.
                return _currentSelectedSymbolId >= 0 ? GraphSymbol.GetGraphSymbol(_currentSelectedSymbolId, Color.DarkBlue, CustomSymbols, SymbolSize) : null;
            }
        }

        /// <summary>
        /// Determines the currently selected symbol
        /// </summary>
        [Category("Data"), Description("The Symbol selected in the dialog")]
        public int SymbolId
        {
            get { return _currentSelectedSymbolId; }
            set
            {
                // The change event is raised on every assignment, even when the value is unchanged
                // or no button matches the id.
                SetSymbol(value);
                OnSelectedSymbolChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Read by Initialize and by the GraphSymbol getter. Because Initialize runs only once, a
        /// value set after the first paint does not change the sections' symbols.
        /// </summary>
        [Browsable(false)]
        internal CustomSymbols CustomSymbols { get; set; }

        #endregion Properties 

        #region Methods (18) 

        // Public Methods (1) 

        public void OnSelectedSymbolChanged(EventArgs e)
        {
            // Refresh repaints synchronously, so the new selection is already visible when the
            // handlers run.
            Refresh();

            if (SelectedSymbolChanged != null)
                SelectedSymbolChanged(this, e);
        }
        // Private Methods (17) 

        private Size GetPreferredSize()
        {
            CheckParameter.ForMinimum(_totalSymbolRowCount, 1, null);
            CheckParameter.ForMinimum(_symbolSize.Height, 1, null);
            CheckParameter.ForMinimum(_textHeight, 1, null);

            // A zero width would cause a division by zero when the column count is recomputed
            // below.
            if (_symbolSize.Width == 0)
                throw new ArgumentOutOfRangeException("symbolSize.Width", _symbolSize.Width, string.Format(Properties.Resources.SymbolFailure, "The symbol width is 0"));

            //If the text is wider than the symbol, increase the width of the control

            using (Graphics graphics = CreateGraphics())
            {
                // Width is columns × (cell width + gap) + OffsetToLine. For example, 8 × (16 + 1)
                // + 2 = 138.
                _numberOfSymbolsAcross = DefaultNumberOfSymbolsAcross;
                int width = _numberOfSymbolsAcross * (_symbolSize.Width + SymbolOffset) + OffsetToLine;

                int textWidth = 0;
                // Only the labels of the shown sections are measured.
                for (int i = 0; i < SectionCount; ++i)
                {
                    SizeF size = graphics.MeasureString(_textLabels[i], Font);
                    textWidth = (int)Math.Max(textWidth, size.Width);
                }
                textWidth += 2 * TextButtonBorder;

                if (textWidth > width)
                {
                    // Widens the grid to fit the widest padded label. For example, textWidth 170
                    // with cell width 16 gives 10 columns.
                    _numberOfSymbolsAcross = textWidth / _symbolSize.Width;
                        
                    if (_numberOfSymbolsAcross != DefaultNumberOfSymbolsAcross)
                    {
                        // The rows per section depend on the column count, so the total row count
                        // is recomputed. The returned height is rows × cell height + (header
                        // height + 4) × sections + 1.
                        _totalSymbolRowCount = GetTotalSymbolRowCount();
                    }
                }
            }

            //Return the total control height be symbols/text height
            return new Size(_numberOfSymbolsAcross * (_symbolSize.Width + SymbolOffset) + OffsetToLine, 
                            _totalSymbolRowCount * _symbolSize.Height + (_textHeight + OffsetToLine * 2) * SectionCount + 1);
        }

        /// <summary>
        /// Sums, over the shown sections, the ceiling of symbol count divided by columns. For
        /// example, 20 symbols with 8 across need 3 rows.
        /// </summary>
        private int GetTotalSymbolRowCount()
        {
            int returnValue = 0;
            for (int i = 0; i < SectionCount; ++i)
            {
                var type = _symbolTypes[i];
                GraphSymbol.GraphSymbolTypes sectionSymbol = type;
                // The division is done in double so Math.Ceiling can round a partial row up.
                returnValue += (int)Math.Ceiling(GraphSymbol.GetSymbolCount(sectionSymbol) / (double)_numberOfSymbolsAcross);
            }
            return returnValue;
        }

        /// <summary>
        /// Clears the hot and selected indexes, then looks for the button whose section type
        /// matches the id's type and whose component maps to the id. If none matches,
        /// _currentSelected stays -1 and _currentSelectedSymbolId keeps its previous value. A
        /// negative id only clears the indexes.
        /// </summary>
        private void SetSymbol(int symbolId)
        {
            _currentHotTrack = -1;
            _currentSelected = -1;

            if (symbolId >= 0)
            {
                // _buttons and _symbolsComponents may not exist yet if the control has not been
                // painted.
                Initialize();
                GraphSymbol.GraphSymbolTypes symbol = GraphSymbol.GetSymbolType(symbolId);
                for (int i = 0; i < _buttons.Count; ++i)
                {
                    SymbolButtonDefinition button = _buttons[i];
                    if (_symbolTypes[button.SectionIndex] == symbol)
                    {
                        if (_symbolsComponents[button.SectionIndex].GetSymbolId(button.SymbolIndex) == symbolId)
                        {
                            _currentSelectedSymbolId = symbolId;
                            _currentSelected = i;
                            break;
                        }
                    }
                }
            }
            Refresh();
        }

        private void PositionButtons()
        {
            // Layout runs only once; an empty list means it has not been built yet.
            if (_buttons.Count == 0)
            {
                int yOffset = 0; // After position _text1, _text2, _text3)

                for (int i = 0; i < SectionCount; ++i)
                {
                    // Each section stacks a header and then its symbol rows, and each call returns
                    // the y where the next part starts.
                    yOffset = PositionTextItem(i, yOffset);
                    yOffset = AddSymbolButtonsForSection(i, yOffset);
                }
            }
        }

        private int AddSymbolButtonsForSection(int sectionIndex, int yPosition)
        {
            int xPosition = 0;
            int yOffset = yPosition;

            for (int i = 0; i < _symbolsComponents[sectionIndex].Count; i++)
            {
                Rectangle rectangle = new Rectangle(xPosition, yOffset, _symbolSize.Width, _symbolSize.Height);
                _buttons.Add(new SymbolButtonDefinition(i, sectionIndex, rectangle));

                // x or y advances only if another symbol follows, so yOffset ends on the last row.
                // For example, 10 symbols, 8 across, cell height 16: the second row starts at y +
                // 17, and the method returns y + 34.
                if (i + 1 < _symbolsComponents[sectionIndex].Count)
                {
                    if ((i + 1) % _numberOfSymbolsAcross == 0)
                    {
                        xPosition = 0;
                        yOffset += _symbolSize.Height + SymbolOffset;
                    }
                    else
                    {
                        xPosition += _symbolSize.Width + SymbolOffset;
                    }
                }
            }

            return yOffset + _symbolSize.Height + SymbolOffset;
        }

        private int PositionTextItem(int buttonIndex, int yPosition)
        {
            // This rectangle sets only the header's position and height; PaintTextItem widens it
            // to the full control width.
            _textItems[buttonIndex] = new Rectangle(0, 
                                                    yPosition, 
                                                    _numberOfSymbolsAcross * _symbolSize.Width - SymbolOffset, 
                                                    _textHeight);
            return _textItems[buttonIndex].Bottom;
        }

		/// <summary>
		/// Window message callback for the control.
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m)
		{
			//A left button up that arrives without a preceding left button down is
			//preceded by a synthesized left button down so the click is still handled.
			if (m.Msg == 0x0202 /* WM_LBUTTONUP */ && !_mouseButtonDown)
			{
				//Wrap the base/original message
				m.Msg = 0x0201 /* WM_LBUTTONDOWN */;
				// The synthesized down passes through the base handling. The message is then
				// turned back into an up, and the flag updates below see it as one.
				base.WndProc(ref m);
				m.Msg = 0x0202 /* WM_LBUTTONUP */;
			}
			if (m.Msg == 0x0201 /* WM_LBUTTONDOWN */)
				_mouseButtonDown = true;
			if (m.Msg == 0x0202 /* WM_LBUTTONUP */)
				_mouseButtonDown = false;
			base.WndProc(ref m);
		}

		/// <summary>
		/// Measures a symbol at SymbolSize and then pads each side by SymbolBorder. For example, 10
		/// × 10 becomes 16 × 16.
		/// </summary>
		private void GetSymbolSize()
		{
			using (Graphics g = CreateGraphics())
				_symbolSize = GraphSymbol.GetSize(g, SymbolSize);
		    CheckParameter.ForMinimum(_symbolSize.Height, 1, null);
            CheckParameter.ForMinimum(_symbolSize.Width, 1, null);
            //Add in a border to give space around teh symbol
            _symbolSize.Width += SymbolBorder * 2;
            _symbolSize.Height += SymbolBorder * 2;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The last button containing the point wins. If no button contains it, the previous
			// hot index is kept until the mouse leaves the control.
			for (int i = 0; i < _buttons.Count; i++)
			{
				if (_buttons[i].Location.Contains(e.Location))
				{
					_currentHotTrack = i;
				} 		
			}
			// Repaints synchronously on every mouse move.
			Refresh();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);

			for (int i = 0; i < _buttons.Count; i++)
			{
				SymbolButtonDefinition button = _buttons[i];
				if (button.Location.Contains(e.Location))
				{
					// The SymbolId setter on the next line calls SetSymbol, which clears this
					// index and finds the matching button again.
					_currentSelected = i;
					SymbolId = _symbolsComponents[button.SectionIndex].GetSymbolId(button.SymbolIndex);
				}
			}
			Refresh();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			//Reset if leaving the client area
			_currentHotTrack = -1;
			Refresh();
		}

		/// <summary>
		/// Custom rendering for the control.
		/// </summary>
		/// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Fills only the invalidated area, using the docked color picker background color.
            using (Brush brush = new SolidBrush(CustomColors.ColorPickerBackgroundDocked))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
        }


		protected override void OnPaint(PaintEventArgs pe)
		{
            // The first paint builds the components and the layout that the loops below read.
            Initialize();
            //Only 3 Buttons
            for (int i = 0; i < _textItems.Length; i++)
                PaintTextItem(pe.Graphics, i);

            for (int i = 0; i < _buttons.Count; i++)
            {
                bool hotTrack = i == _currentHotTrack;
                bool selected = i == _currentSelected;
                PaintSymbolButton(pe.Graphics, _buttons[i].Location, _symbolsComponents[_buttons[i].SectionIndex].GetSymbol(_buttons[i].SymbolIndex), hotTrack, selected);
            }
        }

        protected void PaintTextItem(Graphics graphics, int index)
        {
            // Spans the control's full width, not the grid width computed in PositionTextItem.
            Rectangle rect = new Rectangle(_textItems[index].X, _textItems[index].Y, 
                                            Bounds.Width, _textItems[index].Height);
            graphics.FillRectangle(SystemBrushes.InactiveCaption, rect);

            using (StringFormat stringFormat = new StringFormat())
            {
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;
                graphics.DrawString(_textLabels[index], Font, Brushes.DarkBlue, rect, stringFormat);
            }
        }

	    /// <summary>
	    /// Fill priority: selected and hot first, then hot, then selected. Other cells get no fill.
	    /// The symbol is drawn at the centre of the inner rectangle. For example, rect (0, 0, 16,
	    /// 16) gives inner (3, 3, 10, 10) and centre (8, 8).
	    /// </summary>
	    private static void PaintSymbolButton(Graphics graphics, Rectangle rect, GraphSymbol symbol, bool hotTrack, bool selected)
		{
			Rectangle innerRect = new Rectangle(rect.X + SymbolBorder, rect.Y + SymbolBorder, rect.Width - 2 * SymbolBorder, rect.Height - 2 * SymbolBorder);
			Rectangle outerRect = rect; 
            // Non-short-circuit And on two bools, which gives the same result as &&.
            bool selectedAndHot = selected & hotTrack;

			using (Brush hoverBrush = new SolidBrush(CustomColors.ButtonHoverLight))
			using (Brush selectedBrush = new SolidBrush(CustomColors.ButtonHoverDark))
			using (Brush selectedAndHoverBrush = new SolidBrush(CustomColors.SelectedAndHover))
			using (Pen selectedPen = new Pen(CustomColors.SelectedBorder))
			{
				if (selectedAndHot)
				{
                    graphics.FillRectangle(selectedAndHoverBrush, outerRect);
                    graphics.DrawRectangle(selectedPen, outerRect);
				}
                else if (hotTrack)
                {
                    graphics.FillRectangle(hoverBrush, outerRect);
                    graphics.DrawRectangle(selectedPen, outerRect);
                }
                else if (selected)
                {
                    graphics.FillRectangle(selectedBrush, outerRect);
                    graphics.DrawRectangle(selectedPen, outerRect);
                }

			}
            symbol.Draw(graphics, new PointF(innerRect.Left + innerRect.Width / 2,
                            innerRect.Top + innerRect.Height / 2));
        }

        /// <summary>
        /// Perform the Initialization - once everything is loaded we can initialize
        /// this will create the graph symbols components - one for each section
        /// </summary>
        private void Initialize()
        {
            if (!_alreadyInitialized)
            {
                // The components hold the symbols built from the current CustomSymbols, so later
                // changes to CustomSymbols are not picked up.
                int sectionCount = SectionCount;
                _symbolsComponents = new GraphSymbolsComponent[sectionCount];
                using (Graphics graphics = CreateGraphics())
                {
                    for (int i = 0; i < sectionCount; ++i)
                    {
                        _symbolsComponents[i] = new GraphSymbolsComponent(components);
                        _symbolsComponents[i].SetSymbols(GraphSymbol.GetSymbols(_symbolTypes[i], CustomSymbols, SymbolSize), graphics);
                    }
                }
                // Must follow component creation, because the layout reads each component's Count.
                PositionButtons();
                _alreadyInitialized = true;
            }
        }

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components holds the tooltip created in InitializeComponent.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolPickerAll));
            this.symbolToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // SymbolPicker
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SymbolPickerAll";
            this.ResumeLayout(false);

		}
		#endregion
    }
}
