using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Bitmap that is resized based on the dpi
    /// </summary>
    class SymbolButtonBitmap : IDisposable
    {
        #region Data

        private readonly Bitmap _originalBitmap;
        private Bitmap _currentBitmap;
        private GraphSymbol _currentSymbol;
        private int _sizeInPoints;


        // For help implementing IDisposable, see: http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.80).aspx
        private bool _alreadyDisposed;
        #endregion

        #region Construction
        /// <summary>
        /// Simple constructor
        /// </summary>
        /// <param name="originalBitmap"></param>
        public SymbolButtonBitmap(Bitmap originalBitmap)
        {
            CheckParameter.ForNull(originalBitmap, null);
            _originalBitmap = originalBitmap;
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// Bitmap without chart button
        /// </summary>
        public Bitmap OriginalBitmap
        {
            get { return _originalBitmap; }
        }

        /// <summary>
        /// Bitmap with chart button
        /// </summary>
        public Bitmap Bitmap
        {
            get { return _currentBitmap; }
        }

        /// <summary>
        /// Current Symbol
        /// </summary>
        public GraphSymbol CurrentSymbol
        {
            get { return _currentSymbol; }
        }

        /// <summary>
        /// Set the current symbol
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="customSymbols"></param>
        /// <returns>Whether the image was recreated</returns>
        public bool SetCurrentSymbol(GraphSymbol symbol, CustomSymbols customSymbols)
        {
            var needToCreateImage = false;
            
            // The first call always draws; after that only a different SymbolId redraws, so a
            // symbol with the same id keeps the old image.
            if (_currentSymbol == null)
            {
                needToCreateImage = true;
            }
            else
            {
                if (_currentSymbol.SymbolId != symbol.SymbolId)
                {
                    needToCreateImage = true;
                }
            }

            if (needToCreateImage)
            {
                var imageSize = _originalBitmap.Size;
                // Each redraw creates a new bitmap the size of the original, replacing the
                // previous one.
                _currentBitmap = new Bitmap(imageSize.Width, imageSize.Height);
                // Leaves a 2-pixel margin on every side; the symbol is centred at half the area
                // plus 2. E.g. 16x16 gives a 12x12 area centred at (8,8).
                var symbolWidth = imageSize.Width - 4;
                var symbolHeight = imageSize.Height - 4;

				using (Graphics g = Graphics.FromImage(_currentBitmap))
				{
					// Must run before the GraphSymbol is built, since it sets _sizeInPoints.
					CalculateSymbolSize(g, symbolHeight);
					// A new DarkBlue symbol is kept with the passed id, not the passed instance,
					// so the button colour never follows the caller's symbol.
					_currentSymbol = new GraphSymbol(symbol.SymbolId, Color.DarkBlue, _sizeInPoints, customSymbols);


					if (_currentSymbol != null)
					{
						g.FillRectangle(Brushes.Transparent, 0, 0, imageSize.Width, imageSize.Height);
						_currentSymbol.Draw(g, new PointF(symbolWidth / 2.0f + 2.0f, symbolHeight / 2.0f + 2.0f));
					}
				}
                return true;
            }

            return false;
        }
        #endregion

        private void CalculateSymbolSize(Graphics graphics, int symbolHeight)
        {
            //This calculation/assumption is not complete, but works for our current button images
            _sizeInPoints = (int) ((symbolHeight * 72) / graphics.DpiY);
        }

        #region IDisposable

        /// <summary>
        /// Dispose of any unmanaged handles (other instances) that are out of the scope of the garbage collector
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // We are explicitly cleaning up, let's not finalize
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///  Handle disposing correctly. Dispose is not normally a virtual function, so it is 
        ///  necessary to call out the type explicitly in the destructor through Dispose(bool) 
        ///  and then in the derived types through their overriden Dispose(bool).
        /// </summary>
        public virtual void Dispose( bool isDisposing )
        {
            // Nothing is released here; only the flag is set.
            if ( _alreadyDisposed )
            {
                return;
            }

            _alreadyDisposed = true;
        }
        #endregion

    }
}
