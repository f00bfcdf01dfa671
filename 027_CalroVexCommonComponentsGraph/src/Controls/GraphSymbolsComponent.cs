using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Controls
{
    /// <summary>
    /// Contains a collection of symbols and bitmaps.
    /// </summary>
    internal class GraphSymbolsComponent : Component
    {
        //Field holds the graph symbol collection
        private GraphSymbolCollection _symbols;

        //Field holds the selected bitmaps.
        private List<Bitmap> _selectedSymbolBitmaps;

        /// <summary>
        /// This container is created in InitializeComponent and disposed together with this
        /// component.
        /// </summary>
        private IContainer components = null;

        //--------------------------------------------------------------------------
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GraphSymbolsComponent class.
        /// </summary>
        public GraphSymbolsComponent()
        {
            InitializeComponent();
            Disposed += GraphSymbolsComponentDisposed;
        }

        /// <summary>
        /// Initializes a new instance of the GraphSymbolsComponent class.
        /// </summary>
        /// <param name="container">The <see cref="IContainer"/> to use to aggregate this control.</param>
        public GraphSymbolsComponent(IContainer container)
        {
            // Once registered in the container, this component is disposed when the owning control
            // disposes its components.
            container.Add(this);
            InitializeComponent();
            Disposed += GraphSymbolsComponentDisposed;
        }

        #endregion // Constructors
        //--------------------------------------------------------------------------
        #region Public Properties

        /// <summary>
        /// Gets the number of symbols in the collection.
        /// </summary>
        public int Count
        {
            // Reading this before any symbols are set throws, because the collection is null;
            // callers check HasSymbols first.
            get { return Symbols.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has symbols.
        /// </summary>
        public bool HasSymbols
        {
            get { return Symbols != null; }
        }

        #endregion // Public Properties
        //--------------------------------------------------------------------------
        #region Private Properties

        /// <summary>
        /// Gets or sets the symbol collection for the component.
        /// </summary>
        private GraphSymbolCollection Symbols
        {
            get { return _symbols; }
            set
            {
                // Assigning the same collection again keeps its cached framed bitmaps. A new
                // collection disposes the old symbols and their framed bitmaps.
                if (_symbols != value)
                {
                    DisposeSymbols();
                    _symbols = value;
                    // Fills one null slot per symbol, so framed bitmaps are built lazily and
                    // cached by index. A null collection here would throw.
                    _selectedSymbolBitmaps = new List<Bitmap>(_symbols.Count);
                    for (int i = 0; i < _symbols.Count; i++)
                    {
                        _selectedSymbolBitmaps.Add(null);
                    }
                }
            }
        }

        #endregion // Private Properties
        //--------------------------------------------------------------------------
        #region Public Methods
        
        /// <summary>
        /// Sets the symbols for the component.
        /// </summary>
        /// <param name="symbols">The symbols to use.</param>
        /// <param name="graphics">The graphics to use to generate the bitmaps.</param>
        public void SetSymbols(GraphSymbolCollection symbols, Graphics graphics)
        {
            Symbols = symbols;
            // The bitmaps are generated again after every assignment, even when the collection is
            // unchanged.
            GenerateSymbolBitmaps(graphics);
        }

        /// <summary>
        /// Gets the symbol from the collection given an index.
        /// </summary>
        /// <param name="index">The index of the symbol.</param>
        /// <returns>The desired symbol</returns>
        public GraphSymbol GetSymbol(int index)
        {
            if (index >= 0 && index < Symbols.Count)
            {
                return Symbols[index];
            }
            return null;
        }

        /// <summary>
        /// Gets the symbol id from the collection given an index.
        /// </summary>
        /// <param name="index">The index of the symbol.</param>
        /// <returns>The desired symbol Id</returns>
        public int GetSymbolId(int index)
        {
            if (index >= 0 && index < Symbols.Count)
            {
                return Symbols[index].SymbolId;
            }
            return -1;
        }

        /// <summary>
        /// Generates the bitmaps of the symbols in the collection.
        /// </summary>
        /// <param name="graphics">The graphics to use while generating the bitmaps.</param>
        public void GenerateSymbolBitmaps(Graphics graphics)
        {
            if (Symbols != null)
            {
                for (int i = 0; i < Symbols.Count; i++)
                {
                    Symbols[i].GenerateBitmap(graphics, RectangleUnits.GraphPixels, 1f);
                }
            }
        }

        /// <summary>
        /// Gets the specified symbol bitmap.
        /// </summary>
        /// <param name="index">Bitmap index</param>
        /// <returns>A GraphSymbol bitmap.</returns>
        public Bitmap GetBitmap(int index)
        {
            if (index >= 0 && index < Symbols.Count)
            {
                return Symbols[index].Bitmap;
            }
            return null;
        }

        /// <summary>
        /// Returns the symbol bitmap drawn inside a dotted frame, or null for an index out of
        /// range. The bitmap is built on first request and cached, so later calls ignore the size
        /// given, and the component owns and disposes it.
        /// </summary>
        public Bitmap GetSelectedBitmap(int index, Size bitmapSize, Control parentControl)
        {
            Bitmap selectedBitmap = null;
            if (index >= 0 && index < _selectedSymbolBitmaps.Count)
            {
                if (_selectedSymbolBitmaps[index] == null)
                {
                    _selectedSymbolBitmaps[index] = MakeSelectedBitmap(index, bitmapSize, parentControl);
                }
                selectedBitmap = _selectedSymbolBitmaps[index];
            }
            return selectedBitmap;
        }

        #endregion // Public Methods
        //--------------------------------------------------------------------------
        #region Private Methods

        private Bitmap MakeSelectedBitmap(int index, Size bitmapSize, Control parentControl)
        {
            Bitmap unselectedBitmap = Symbols[index].Bitmap;
            using (Graphics graphics = parentControl.CreateGraphics())
            {
                // The new bitmap takes its resolution from the parent control's screen graphics,
                // so it matches the display it is shown on.
                Bitmap selectedBitmap = new Bitmap(bitmapSize.Width, bitmapSize.Height, graphics);
                using (Graphics selectedGraphics = Graphics.FromImage(selectedBitmap))
                {
                    using (Pen pen = new Pen(Color.DarkBlue))
                    {
                        pen.DashStyle = DashStyle.Dot;
                        // The frame is drawn one pixel in from the right and bottom edges because
                        // DrawRectangle strokes its full width and height; without this those
                        // edges would fall outside the bitmap.
                        selectedGraphics.DrawRectangle(pen, 0, 0, bitmapSize.Width - 1, bitmapSize.Height - 1);
                    }
                    // The offset of 2 leaves the symbol centered inside the 5 pixels of padding
                    // that SizeSymbolControls adds.
                    selectedGraphics.DrawImage(unselectedBitmap, new Point(2, 2));
                }
                return selectedBitmap;
            }
        }

        private void GraphSymbolsComponentDisposed(object sender, System.EventArgs e)
        {
            // Runs from the Disposed event so that both the symbols and the cached framed bitmaps
            // are released.
            DisposeSymbols();
        }

        private void DisposeSymbols()
        {
            if (_symbols != null)
            {
                _symbols.Dispose();
                _symbols = null;
            }
            if (_selectedSymbolBitmaps != null)
            {
                foreach (var bitmap in _selectedSymbolBitmaps)
                {
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                    }
                }
                // Setting this to null makes HasSymbols and the cache consistent with the empty
                // state until new symbols are assigned.
                _selectedSymbolBitmaps = null;
            }
        }

        /// <summary>
        /// Frees resources used by the component.
        /// </summary>
        /// <param name="disposing">Indicates whether the method is being called because of an explicit dispose request.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && _symbols != null)
            {
                _symbols.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion // Private Methods
    }
}
