/*
 * Keeps one shared bitmap for each of four ribbon color buttons in static fields, so every caller
 * reads and replaces the same instances. Each setter disposes the bitmap it is replacing before
 * storing the new one, so this class is the one that releases them.
 */
namespace CalroVex.CommonComponents.Graph
{
    internal class RibbonBitmaps
    {
        static private ColorButtonBitmap _bitmapTextColor;
        static private ColorButtonBitmap _bitmapBackgroundColor;
        static private ColorButtonBitmap _bitmapShapeOutlineColor;
        static private ColorButtonBitmap _bitmapShapeFillColor;

        internal static ColorButtonBitmap BitmapTextColor
        {
            get { return _bitmapTextColor; }
            set
            {
                // Assigning null disposes the current bitmap and leaves the slot empty. Each
                // getter returns null until a bitmap is first assigned.
                if (_bitmapTextColor != null) _bitmapTextColor.Dispose();
                _bitmapTextColor = value;
            }
        }
        internal static ColorButtonBitmap BitmapBackgroundColor
        {
            get { return _bitmapBackgroundColor; }
            set
            {
                if (_bitmapBackgroundColor != null) _bitmapBackgroundColor.Dispose();
                _bitmapBackgroundColor = value;
            }
        }
        internal static ColorButtonBitmap BitmapShapeOutlineColor
        {
            get { return _bitmapShapeOutlineColor; }
            set
            {
                if (_bitmapShapeOutlineColor != null) _bitmapShapeOutlineColor.Dispose();
                _bitmapShapeOutlineColor = value;
            }
        }
        internal static ColorButtonBitmap BitmapShapeFillColor
        {
            get { return _bitmapShapeFillColor; }
            set
            {
                if (_bitmapShapeFillColor != null) _bitmapShapeFillColor.Dispose();
                _bitmapShapeFillColor = value;
            }
        }
    }
}
