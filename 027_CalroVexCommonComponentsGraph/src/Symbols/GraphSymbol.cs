/*
 * Describes a graph marker by a numeric id and draws it either straight onto a Graphics or through
 * a cached bitmap sized from a point size and the target DPI. Ids fall into fixed ranges: standard
 * ids use a table of point outlines or circles, digit and letter ids render one character in a
 * default font, and custom ids render a character taken from a CustomSymbols set in that set's
 * font. GenerateBitmap fills the private _bitmap cache. Draw creates the cache on first use, and
 * ClearCache, the Color setter and Dispose discard it. An optional horizontal line, controlled by
 * LineSettings, widens each symbol by LineExtra pixels on each side and runs through its middle.
 * Static helpers list ids and symbols per category, compute sizes and bounds, and build symbols
 * from display settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace CalroVex.CommonComponents.Graph.Symbols
{
    /// <summary>
    /// Once a bitmap or a text font has been generated, the instance owns a Bitmap and possibly a
    /// Font, which ClearCache and Dispose release; None is a single static instance shared by every
    /// caller.
    /// </summary>
    public class GraphSymbol : IDisposable
    {
        #region constants

        /// <summary>
        /// Ids are grouped in disjoint inclusive ranges with gaps between them; an id in a gap, or
        /// a negative id, is undefined and draws nothing but the optional line.
        /// </summary>
        public const int StandardSymbolStart = 0;
        public const int StandardSymbolEnd = 199;

        /// <summary>
        /// Ten digit ids: 200 renders "0" and 209 renders "9".
        /// </summary>
        public const int DigitSymbolStart = 200;
        public const int DigitSymbolEnd = 209;

        /// <summary>
        /// Twenty-six letter ids: 300 renders "a" and 325 renders "z", always lower case.
        /// </summary>
        public const int LetterSymbolStart = 300;
        public const int LetterSymbolEnd = 325;

        /// <summary>
        /// Any id up to 2800 counts as custom, but GetSymbols, GetSymbolIds and GetSymbolCount only
        /// cover the first twenty, 400 through 419.
        /// </summary>
        public const int CustomSymbolStart = 400; 
        public const int CustomSymbolEnd = 2800; 
        #endregion

        #region enums

        /// <summary>
        /// Bits can be combined to request several categories at once; GetSymbols, GetSymbolIds and
        /// GetSymbolCount test each bit on its own, while GetStartSymbolIndex takes the first set
        /// bit in order Standard, Digit, Letter, Custom.
        /// </summary>
        [Flags]
        public enum GraphSymbolTypes : int
        {
            None = 0,
            Standard = 1,
            Digit = 2,
            Letter = 4,
            Custom = 8,
            All = Standard | Digit | Letter | Custom,
            /// <summary>
            /// These aliases reuse the Standard and Digit values, so they add no new bits.
            /// </summary>
            RegularSymbol = Standard,
            ExtraSymbol = Digit,
        }

        /// <summary>
        /// Selects how DrawStandardSymbol renders a table entry; the three circle kinds ignore the
        /// point list and use the requested size instead.
        /// </summary>
        internal enum GraphSymbolDrawType
        {
            Polygon,
            FilledPolygon,
            Lines,
            Circle,
            FilledCircle,
            ShadedCircle,
            ShadedPolygon
        }
        #endregion

        /// <summary>
        /// Point size given to the shared None instance.
        /// </summary>
        public static readonly int DefaultSymbolSize = 8;

        /// <summary>
        /// Id -1 lies in no range, so this placeholder draws nothing unless its line is displayed.
        /// </summary>
        public static readonly GraphSymbol None = new GraphSymbol(-1, Color.Black, (int)GraphSymbol.DefaultSymbolSize);

        // these are drawn inside a rectangle -10,-10 and 10, 10
        static readonly Point[] PointsTriangleUp = new Point[] { new Point(0,-10), new Point( -10,10), new Point( 10,10), new Point(0,-10) };
        /// <summary>
        /// The two triangles and the square span -10 to 10, while the remaining outlines span -5 to
        /// 5; Resize scales each outline by its own extent, so both spans end up at the same drawn
        /// size.
        /// </summary>
        static readonly Point[] PointsTriangleDown = new Point[] { new Point(0,10), new Point(-10,-10), new Point(10,-10), new Point(0,10) };
        /// <summary>
        /// Polygon outlines repeat their first vertex at the end to close the shape.
        /// </summary>
        static readonly Point[] PointsSquare = new Point[] {new Point(10,-10), new Point(10,10), new Point(-10,10), new Point(-10,-10), new Point(10,-10) };
        /// <summary>
        /// Line shapes hold points in pairs, one pair per segment, so DrawLinesSymbol needs an even
        /// count in each such array.
        /// </summary>
        static readonly Point[] PointsX = new Point[] {new Point(-5,-5), new Point(5,5) , new Point( -5,5), new Point(5,-5) };
        static readonly Point[] PointsPlus = new Point[] { new Point(0,-5), new Point(0,5), new Point(-5,0), new Point(5,0) };
        /// <summary>
        /// Twelve corners of a plus whose arms are 4 units thick, closed by repeating the first
        /// corner.
        /// </summary>
        static readonly Point[] PointsThickPlus = new Point[] { new Point(-2, 5), new Point(2, 5), new Point(2, 2), new Point(5, 2), new Point(5, -2), new Point(2, -2), new Point(2,-5), new Point( -2,-5), new Point(-2,-2), new Point(-5,-2), new Point(-5,2), new Point(-2,2), new Point(-2,5) };
        static readonly Point[] PointsDiamond = new Point[] { new Point(0,-5), new Point(-5,0), new Point(0,5), new Point(5,0), new Point(0,-5) };
        /// <summary>
        /// Three segments: horizontal bars at y 5 and y -5 and the vertical stem between them.
        /// </summary>
        static readonly Point[] PointsI = new Point[] { new Point( -5,5), new Point( 5,5), new Point(-5,-5), new Point(5,-5), new Point(0,5), new Point(0,-5) };              
        /// <summary>
        /// Three segments: vertical sides at x -5 and x 5 and a crossbar at y 0.
        /// </summary>
        static readonly Point[] PointsH = new Point[] {new Point( -5,5), new Point(-5,-5), new Point(5,5), new Point(5,-5), new Point(-5,0), new Point(5,0) };              
        /// <summary>
        /// Four segments: vertical strokes at x -2 and 2 and horizontal strokes at y 2 and -2.
        /// </summary>
        static readonly Point[] PointsHash = new Point[] { new Point(-2,5), new Point(-2,-5), new Point(2,5), new Point(2,-5), new Point(-5,2), new Point(5,2), new Point(-5,-2), new Point(5,-2) };
        /// <summary>
        /// Three segments: the shaft, then each barb from the tip at (0,5). The shared tip point
        /// appears once per segment because every pair is drawn on its own.
        /// </summary>
        static readonly Point[] PointsDownArrow = new Point[] { new Point(0, 5), new Point(0, -5), new Point(0,5), new Point(-3,2), new Point(0,5), new Point(3, 2) };
        /// <summary>
        /// Mirror of the down arrow: the barbs start from the tip at (0,-5), the top when y grows
        /// downward.
        /// </summary>
        static readonly Point[] PointsUpArrow = new Point[] { new Point(0, 5), new Point(0, -5), new Point(0,-5), new Point(-3,-2), new Point(0,-5), new Point(3, -2) };

        /// <summary>
        /// Pairs a GraphSymbolId with an outline and a draw type, and scales the outline to a
        /// requested size.
        /// </summary>
        private class GraphSymbolDefinition
        {
            private readonly GraphSymbolId _symbolId;
            private readonly GraphSymbol.GraphSymbolDrawType _drawType;
            private readonly Point[] _points;

            public GraphSymbolDefinition(GraphSymbolId symbolId, Point[] points, GraphSymbol.GraphSymbolDrawType drawType)
            {
                // Rejects negative ids.
                CheckParameter.ForMinimum((int)symbolId, 0, "symbolId");
                _points = points;
                _drawType = drawType;
                _symbolId = symbolId;
            }

            public GraphSymbolId SymbolId { get { return _symbolId; } }
            public GraphSymbol.GraphSymbolDrawType SymbolDrawType { get { return _drawType; } }

            /// <summary>
            /// Extent of the outline as IntRange's span plus one on each axis; a null outline, as
            /// used by the circle entries, gives Size.Empty, which GetActualSymbolSize replaces
            /// with the requested size.
            /// </summary>
            public Size Size
            {
                get
                {
                    if (_points != null)
                    {
                        IntRange xRange = new IntRange();
                        IntRange yRange = new IntRange();

                        foreach (Point currentPoint in _points)
                        {
                            xRange.Update(currentPoint.X);
                            yRange.Update(currentPoint.Y);
                        }

                        return new Size(xRange.Range + 1, yRange.Range + 1);
                    }
                    else
                        return Size.Empty;
                }
            }

            /// <summary>
            /// Returns a new array and leaves _points unchanged, so one definition serves every
            /// size; the outline must not be null, which holds because circle entries are
            /// dispatched before this is called.
            /// </summary>
            public Point[] Resize(SizeF newSize)
            {
                Point[] newPoints = new Point[_points.Length];
                Size originalSize = Size;
                // Example: a Size width of 11 and a target width of 10 give a scale of about
                // 0.909, so x = 5 becomes 4.5 and truncates toward zero to 4.
                float scaleX = newSize.Width / originalSize.Width;
                float scaleY = newSize.Height / originalSize.Height;

                for (int i = 0; i < _points.Length; i++)
                {
                    // Coordinates stay relative to the origin; DrawStandardSymbol translates to
                    // the symbol centre before drawing.
                    int newX = (int)(_points[i].X * scaleX);
                    int newY = (int)(_points[i].Y * scaleY);
                    // do not resize to zero length lines
                    if ((newX == 0) && (_points[i].X != 0))
                    {
                        // Example: with a scale of 0.4 a coordinate of 2 becomes 0.8 and truncates
                        // to 0, so it is pushed back to 1 and the segment keeps its direction and
                        // a non-zero length.
                        newX = _points[i].X > 0 ? 1 : -1;
                    }
                    if ((newY == 0) && (_points[i].Y != 0))
                    {
                        newY = _points[i].Y > 0 ? 1 : -1;
                    }
                    newPoints[i] = new Point(newX, newY);
                }

                return newPoints;
            }

            public override string ToString()
            {
                return string.Concat("DrawType=", _drawType.ToString(), ",Points=", _points.ToString());
            }
        }

        /// <summary>
        /// Table order fixes the order of standard symbols in GetSymbols and GetSymbolIds, and its
        /// 25 entries are the standard count in GetSymbolCount; FindStandardSymbol searches it by
        /// id.
        /// </summary>
        private static readonly GraphSymbolDefinition[] StandardSymbols = new GraphSymbolDefinition[]
        {
            new GraphSymbolDefinition(GraphSymbolId.FilledTriangleUp, PointsTriangleUp, GraphSymbolDrawType.FilledPolygon),
            new GraphSymbolDefinition(GraphSymbolId.FilledTriangleDown, PointsTriangleDown, GraphSymbolDrawType.FilledPolygon),
            new GraphSymbolDefinition(GraphSymbolId.FilledSquare, PointsSquare, GraphSymbolDrawType.FilledPolygon),
            new GraphSymbolDefinition(GraphSymbolId.FilledDiamond, PointsDiamond, GraphSymbolDrawType.FilledPolygon),
            new GraphSymbolDefinition(GraphSymbolId.FilledThickPlus, PointsThickPlus, GraphSymbolDrawType.FilledPolygon),
            new GraphSymbolDefinition(GraphSymbolId.FilledCircle, null, GraphSymbolDrawType.FilledCircle),
            new GraphSymbolDefinition(GraphSymbolId.TriangleUp, PointsTriangleUp, GraphSymbolDrawType.Polygon),
            new GraphSymbolDefinition(GraphSymbolId.TriangleDown, PointsTriangleDown, GraphSymbolDrawType.Polygon), 
            new GraphSymbolDefinition(GraphSymbolId.Square, PointsSquare, GraphSymbolDrawType.Polygon), 
            new GraphSymbolDefinition(GraphSymbolId.Diamond, PointsDiamond, GraphSymbolDrawType.Polygon), 
            new GraphSymbolDefinition(GraphSymbolId.ThickPlus, PointsThickPlus, GraphSymbolDrawType.Polygon), 
            new GraphSymbolDefinition(GraphSymbolId.X, PointsX, GraphSymbolDrawType.Lines), 
            new GraphSymbolDefinition(GraphSymbolId.Plus, PointsPlus, GraphSymbolDrawType.Lines), 
            new GraphSymbolDefinition(GraphSymbolId.IBar, PointsI, GraphSymbolDrawType.Lines), 
            new GraphSymbolDefinition(GraphSymbolId.HBar, PointsH, GraphSymbolDrawType.Lines), 
            new GraphSymbolDefinition(GraphSymbolId.Hash, PointsHash, GraphSymbolDrawType.Lines), 
            new GraphSymbolDefinition(GraphSymbolId.Circle, null, GraphSymbolDrawType.Circle),
            new GraphSymbolDefinition(GraphSymbolId.ShadedTriangleUp, PointsTriangleUp, GraphSymbolDrawType.ShadedPolygon),
            new GraphSymbolDefinition(GraphSymbolId.ShadedTriangleDown, PointsTriangleDown, GraphSymbolDrawType.ShadedPolygon), 
            new GraphSymbolDefinition(GraphSymbolId.ShadedSquare, PointsSquare, GraphSymbolDrawType.ShadedPolygon), 
            new GraphSymbolDefinition(GraphSymbolId.ShadedDiamond, PointsDiamond, GraphSymbolDrawType.ShadedPolygon), 
            new GraphSymbolDefinition(GraphSymbolId.ShadedThickPlus, PointsThickPlus, GraphSymbolDrawType.ShadedPolygon), 
            new GraphSymbolDefinition(GraphSymbolId.ShadedCircle, null, GraphSymbolDrawType.ShadedCircle),
            new GraphSymbolDefinition(GraphSymbolId.UpArrow, PointsUpArrow, GraphSymbolDrawType.Lines),
            new GraphSymbolDefinition(GraphSymbolId.DownArrow, PointsDownArrow, GraphSymbolDrawType.Lines)
        };

        /// <summary>
        /// Both counts follow from the inclusive ranges: 209 - 200 + 1 = 10 digits and 325 - 300 +
        /// 1 = 26 letters.
        /// </summary>
        private const int DigitCount = DigitSymbolEnd - DigitSymbolStart + 1;
        public const int LetterCount = LetterSymbolEnd - LetterSymbolStart + 1;

        // used to make the line look a little bit better
        private const int LineExtra = 3;

        /// <summary>
        /// Selects the category and, for standard ids, the entry in StandardSymbols.
        /// </summary>
        private readonly int _symbolId;
        /// <summary>
        /// Created by the first text generation or text draw and reused afterwards, so whichever of
        /// those runs first fixes its size until Dispose.
        /// </summary>
        private Font _symbolFont;
        /// <summary>
        /// Needed only for custom ids; the public constructors leave it null.
        /// </summary>
        private readonly CustomSymbols _customSymbols;
        private readonly int _sizeInPoints;
        private Color _color;
        /// <summary>
        /// GetSize divides points by this value to get inches.
        /// </summary>
        public const float PointsPerInch = 72.0f;
        /// <summary>
        /// Pixel format of the cached bitmap; with the default 32-bit ARGB format, areas that are
        /// never filled stay transparent.
        /// </summary>
        private readonly PixelFormat _pixelFormat = PixelFormat.Format32bppArgb;
        /// <summary>
        /// Read by every drawing path and by the instance size methods; when displayed it widens
        /// the symbol by 2 * LineExtra.
        /// </summary>
        private LineSettings _lineSettings = LineSettings.NoLine;
        /// <summary>
        /// Cached rendering; null until GenerateBitmap produces one, and again after ClearCache or
        /// Dispose.
        /// </summary>
        private Bitmap _bitmap;
        /// <summary>
        /// Lets Dispose return at once on later calls.
        /// </summary>
        private bool _alreadyDisposed = false;

        /// <summary>
        /// Public symbols carry no custom set, so custom ids need the internal overloads, which
        /// pass a CustomSymbols set for GetSymbolCharacter to read.
        /// </summary>
        public GraphSymbol(int symbolId, Color color, int sizeInPoints)
            : this(symbolId, color, sizeInPoints, null)
        {
        }

        internal GraphSymbol(int symbolId, Color color, int sizeInPoints, CustomSymbols customSymbols)
        {
            // The id is not validated, so undefined ids are accepted and draw only the optional
            // line.
            CheckParameter.ForMinimum(sizeInPoints, 1, "sizeInPoints"); // non zero or negative values

            _symbolId = symbolId;
            _customSymbols = customSymbols;
            _color = color;
            _sizeInPoints = sizeInPoints;
        }

        public GraphSymbol(int symbolId, Color color, int sizeInPoints, PixelFormat pixelFormat)
            : this(symbolId, color, sizeInPoints, null, pixelFormat)
        {
        }

        /// <summary>
        /// Same as the other internal constructor, but also chooses the pixel format of the cached
        /// bitmap.
        /// </summary>
        internal GraphSymbol(int symbolId, Color color, int sizeInPoints, CustomSymbols customSymbols, PixelFormat pixelFormat)
        {
            CheckParameter.ForMinimum(sizeInPoints, 1, "sizeInPoints"); // non zero or negative values

            _symbolId = symbolId;
            _customSymbols = customSymbols;
            _color = color;
            _sizeInPoints = sizeInPoints;
            _pixelFormat = pixelFormat;
        }

        /// <summary>
        /// Leaves every field at its default: id 0, size 0, no custom set and the default pixel
        /// format.
        /// </summary>
        protected GraphSymbol()
        {
        }

        public int SymbolId
        {
            get { return _symbolId; }
        }

        /// <summary>
        /// Setting the colour drops the cached bitmap, so the next Draw regenerates it in the new
        /// colour.
        /// </summary>
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                ClearCache();
            }
        }

        public int SizeInPoints
        {
            get { return _sizeInPoints; }
        }

        /// <summary>
        /// Assigning new settings keeps the cached bitmap, so its width and line change only after
        /// GenerateBitmap runs again or ClearCache lets Draw regenerate it.
        /// </summary>
        public LineSettings LineSettings
        {
            get
            {
                return _lineSettings;
            }
            set
            {
                _lineSettings = value;
            }
        }

        /// <summary>
        /// Null until generated; this instance disposes it on ClearCache, on regeneration and on
        /// Dispose, so callers must not keep it past those calls.
        /// </summary>
        public Bitmap Bitmap
        {
            get { return _bitmap; }
        }

        /// <summary>
        /// With useBitmap, renders the cached bitmap stretched to the size for fontRatio, while the
        /// cache itself is generated in pixels at ratio 1 whatever units and fontRatio are passed;
        /// without useBitmap it draws the shape straight onto graphics.
        /// </summary>
        public void Draw(Graphics graphics, PointF center, RectangleUnits units = RectangleUnits.Pixels, float fontRatio = 1.0f, bool useBitmap = true)
        {
            if (useBitmap)
            {
                if (_bitmap == null)
                    GenerateBitmap(graphics, RectangleUnits.Pixels, 1.0f);

                // it might still be null if there was an exception
                if (_bitmap != null)
                {
                    // The state is saved before PageUnit and the quality modes change, so the
                    // finally block hands graphics back unchanged even if DrawImage throws.
                    GraphicsState state = graphics.Save();
                    try
                    {
                        PointF[] point = new PointF[] { center };
                        // Converts the centre from page to device coordinates, so the image can be
                        // placed in pixels once PageUnit changes below.
                        graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, point);
                        InitializeGraphics(graphics);
                        graphics.PageUnit = GraphicsUnit.Pixel;
                        int midPointX, midPointY;
                        // Example: 96 DPI, 8 points, ratio 1 and a displayed line give 10 + 6 = 16
                        // by 10 pixels and a midpoint of (7, 4), so the image's top-left sits 7
                        // pixels left of and 4 above the centre.
                        SizeF symbolSize = GetSizeAndMidPoint(graphics, out midPointX, out midPointY, RectangleUnits.Pixels, fontRatio);
                        graphics.DrawImage(_bitmap, point[0].X - midPointX  /* left */, point[0].Y - midPointY /* top */, symbolSize.Width, symbolSize.Height);
                    }
                    finally
                    {
                        graphics.Restore(state);
                    }
                }
            }
            else
                DrawSymbol(graphics, center, units, fontRatio);
        }

        /// <summary>
        /// Batch variant of Draw: the caller passes a size and midpoint from GetSizeAndMidPoint and
        /// sets quality modes itself, for example with InitializeGraphics; only PageUnit is saved
        /// and restored here.
        /// </summary>
        public void DrawWithoutInitialize(Graphics graphics, PointF center, SizeF symbolSize, int midPointX, int midPointY, RectangleUnits units, float fontRatio, bool useBitmap)
        {
            if (useBitmap)
            {
                if (_bitmap == null)
                    GenerateBitmap(graphics, RectangleUnits.Pixels, 1.0f);

                // it might still be null if there was an exception
                if (_bitmap != null)
                {
                    PointF[] point = new PointF[] { center };
                    graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, point);
                    GraphicsUnit transformUnit = graphics.PageUnit;
                    graphics.PageUnit = GraphicsUnit.Pixel;
                    graphics.DrawImage(_bitmap, point[0].X - midPointX  /* left */, point[0].Y - midPointY /* top */, symbolSize.Width, symbolSize.Height);
                    // Puts back the caller's page unit; no other graphics state is touched on this
                    // path.
                    graphics.PageUnit = transformUnit;
                }
            }
            else
                DrawSymbol(graphics, center, units, fontRatio);
        }

        /// <summary>
        /// Includes the line extension when it is displayed, so the midpoint is the centre of the
        /// whole bitmap; integer division places an even width left of true centre, so a width of
        /// 16 gives 7.
        /// </summary>
        public SizeF GetSizeAndMidPoint(Graphics graphics, out int midPointX, out int midPointY, RectangleUnits units, float fontRatio)
        {
            SizeF symbolSize = GetSizeWithLine(graphics.DpiX, graphics.DpiY, SizeInPoints, units, fontRatio);
            midPointX = ((int)symbolSize.Width - 1) / 2;
            midPointY = ((int)symbolSize.Height - 1) / 2;
            return symbolSize;
        }

        /// <summary>
        /// used when not batching symbols
        /// see also in SeriesCurveDrawerxx
        /// </summary>
        /// <param name="graphics"></param>
        public static void InitializeGraphics(Graphics graphics)
        {
            // These modes stay set on graphics after return; Draw wraps its call in Save and
            // Restore.
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
        }

        /// <summary>
        /// Skips drawing when the clip rectangle misses the symbol; the test uses GetBounds, which
        /// sizes from monospace font height and leaves out the line extension.
        /// </summary>
        public void DrawIfRequired(Graphics graphics, PointF center, RectangleF clipRectangle, bool useBitmap, RectangleUnits units, float fontRatio)
        {
            if (clipRectangle.IntersectsWith(GetBounds(graphics, center, SizeInPoints, units, fontRatio)))
                Draw(graphics, center, units, fontRatio, useBitmap);
        }

        /// <summary>
        /// Convenience overload that never fills the background.
        /// </summary>
        public void GenerateBitmap(Graphics graphics, RectangleUnits units = RectangleUnits.Pixels, float fontRatio = 1.0f)
        {
            GenerateBitmap(graphics, false, units, fontRatio);
        }

        /// <summary>
        /// Discards any previous bitmap first, then builds a new one for the id's category and
        /// returns its pixel size; an undefined id with no displayed line leaves the cache empty
        /// and returns SizeF.Empty.
        /// </summary>
        public SizeF GenerateBitmap(Graphics graphics, bool doFillBackground, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");

            // clear the old bitmap
            ClearCache();

            if (IsStandardSymbol(_symbolId))
                GenerateStandardSymbolBitmap(graphics, doFillBackground, units, fontRatio);
            else if (IsTextSymbol(_symbolId)
                || IsCustomSymbol(_symbolId))
                GenerateTextSymbolBitmap(graphics, doFillBackground, units, fontRatio);
            else
            {
                // An undefined id gets a bitmap that holds only the line, and only when that line
                // is displayed.
                if (_lineSettings.Displayed)
                    GenerateEmptySymbolWithLine(graphics, units, fontRatio);
            }

            return (_bitmap != null) ? _bitmap.Size : SizeF.Empty;
        }

        /// <summary>
        /// Needs a bitmap from GenerateBitmap first and returns an empty string otherwise; the
        /// result is one brace group holding the bitmap size, a colour-table index and every pixel
        /// in hex.
        /// </summary>
        public string MakeRichTextBlock(Graphics graphics, int colorIndex)
        {
            CheckParameter.ForNull(graphics, "graphics");

            if (_bitmap != null)
            {
                // returns a string containing the hex values of the symbol for the rich text box to use
                StringBuilder symbolString = new StringBuilder();
                symbolString.Append(@"{\tasymbol");
                // store the width, making sure it uses culture invariant numbers
                symbolString.Append(@"\picw");
                symbolString.Append(_bitmap.Width.ToString(CultureInfo.InvariantCulture));

                // store the height, making sure it uses culture invariant numbers
                symbolString.Append(@"\pich");
                symbolString.Append(_bitmap.Height.ToString(CultureInfo.InvariantCulture));

                // point to the color index in the color table
                symbolString.Append(@"\cf");
                symbolString.Append(colorIndex.ToString(CultureInfo.InvariantCulture));

                // add a 'new line' for easier reading
                symbolString.Append(" ");

                // use GetPixel - which is significantly slower than using 
                // any alternative but it's the only API available on BitMaps
                for (int x = 0; x < _bitmap.Width; x++)
                {
                    // Pixels are written column by column, x outer and y inner, each as eight
                    // lower-case hex digits in A, R, G, B order, so opaque red becomes ffff0000.
                    for (int y = 0; y < _bitmap.Height; y++)
                    {
                        Color color = _bitmap.GetPixel(x, y);
                        symbolString.Append(color.A.ToString("x2"));
                        symbolString.Append(color.R.ToString("x2"));
                        symbolString.Append(color.G.ToString("x2"));
                        symbolString.Append(color.B.ToString("x2"));
                    }
                }
                // A 16 by 10 bitmap yields 160 pixels of 8 digits each after the header.
                symbolString.Append("}");
                return symbolString.ToString();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Disposes and forgets the cached bitmap, and does nothing when there is none.
        /// </summary>
        public void ClearCache()
        {
            if (_bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }
        }

        #region static methods

        /// <summary>
        /// Inclusive range checks; the ranges do not overlap, so at most one category test is true
        /// for any id.
        /// </summary>
        public static bool IsStandardSymbol(int symbolId)
        {
            return (symbolId >= StandardSymbolStart && symbolId <= StandardSymbolEnd);
        }

        public static bool IsDigitSymbol(int symbolId)
        {
            return (symbolId >= DigitSymbolStart && symbolId <= DigitSymbolEnd);
        }

        public static bool IsLetterSymbol(int symbolId)
        {
            return (symbolId >= LetterSymbolStart && symbolId <= LetterSymbolEnd);
        }

        public static bool IsCustomSymbol(int symbolId)
        {
            return (symbolId >= CustomSymbolStart && symbolId <= CustomSymbolEnd);
        }

        /// <summary>
        /// True for any id inside one of the four ranges, including standard ids with no table
        /// entry.
        /// </summary>
        public static bool IsDefinedSymbol(int symbolId)
        {
            return IsStandardSymbol(symbolId) || IsDigitSymbol(symbolId) || IsLetterSymbol(symbolId) || IsCustomSymbol(symbolId);
        }

        /// <summary>
        /// Instance form of the static check, applied to this symbol's id.
        /// </summary>
        public bool IsDefinedSymbol()
        {
            return IsDefinedSymbol(_symbolId);
        }

        /// <summary>
        /// Undefined ids, such as -1 used by None, map to GraphSymbolTypes.None.
        /// </summary>
        public static GraphSymbolTypes GetSymbolType(int symbolId)
        {
            if (IsStandardSymbol(symbolId))
                return GraphSymbolTypes.Standard;
            else if (IsDigitSymbol(symbolId))
                return GraphSymbolTypes.Digit;
            else if (IsLetterSymbol(symbolId))
                return GraphSymbolTypes.Letter;
            else if (IsCustomSymbol(symbolId))
                return GraphSymbolTypes.Custom;
            else
                return (GraphSymbolTypes)0;
        }

        /// <summary>
        /// With several flags set, the first match in order Standard, Digit, Letter, Custom wins,
        /// so All gives 0; only a value with none of the four bits reaches the final branch and
        /// gets -1.
        /// </summary>
        public static int GetStartSymbolIndex(GraphSymbolTypes symbolType)
        {
            if ((symbolType & GraphSymbolTypes.Standard) != 0)
                return GraphSymbol.StandardSymbolStart;
            else if ((symbolType & GraphSymbolTypes.Digit) != 0)
                return GraphSymbol.DigitSymbolStart;
            else if ((symbolType & GraphSymbolTypes.Letter) != 0)
                return GraphSymbol.LetterSymbolStart;
            else if ((symbolType & GraphSymbolTypes.Custom) != 0)
                return GraphSymbol.CustomSymbolStart;
            else
                // never reached
                return -1;
        }

        /// <summary>
        /// Covers digit and letter ids only; the generate and draw paths test IsCustomSymbol as
        /// well to send custom ids down the same text route.
        /// </summary>
        public static bool IsTextSymbol(int symbolId)
        {
            return IsDigitSymbol(symbolId) || IsLetterSymbol(symbolId);
        }
        #endregion

        /// <summary>
        /// Builds one DarkBlue symbol per id in each requested category, in order standard, digit,
        /// letter, custom; requesting Custom needs a non-null customSymbols, and only the custom
        /// symbols keep a reference to it.
        /// </summary>
        internal static GraphSymbolCollection GetSymbols(GraphSymbolTypes symbolType, CustomSymbols customSymbols, int sizeInPoints)
        {
            GraphSymbolCollection graphSymbols = new GraphSymbolCollection();

            if ((symbolType & GraphSymbolTypes.Standard) != 0)
                AddStandardSymbols(graphSymbols, customSymbols, sizeInPoints);

            if ((symbolType & GraphSymbolTypes.Digit) != 0)
                AddSymbols(graphSymbols, DigitSymbolStart, DigitSymbolEnd, customSymbols, sizeInPoints);
 
            if ((symbolType & GraphSymbolTypes.Letter) != 0)
                AddSymbols(graphSymbols, LetterSymbolStart, LetterSymbolEnd, customSymbols, sizeInPoints);

            if ((symbolType & GraphSymbolTypes.Custom) != 0)
            {
                CheckParameter.ForNull(customSymbols, "customSymbols");
                // Only ids 400 to 419 are listed, matching the 20 counted in GetSymbolCount.
                AddSymbols(graphSymbols, CustomSymbolStart, CustomSymbolStart + 19, customSymbols, sizeInPoints);
            }

            return graphSymbols;
        }

        private static void AddSymbols(GraphSymbolCollection graphSymbols, int startSymbolId, int endSymbolId, CustomSymbols customSymbols, int sizeInPoints)
        {
            for (int id = startSymbolId; id <= endSymbolId; id++)
            {
                graphSymbols.Add(GetGraphSymbol(id, Color.DarkBlue, customSymbols, sizeInPoints));
            }
        }

        private static void AddStandardSymbols(GraphSymbolCollection graphSymbols, CustomSymbols customSymbols, int sizeInPoints)
        {
            foreach (GraphSymbolDefinition symbolDefinition in StandardSymbols)
            {
                graphSymbols.Add(GetGraphSymbol((int) symbolDefinition.SymbolId, Color.DarkBlue, customSymbols, sizeInPoints));
            }
        }

        /// <summary>
        /// Returns the same ids in the same order as GetSymbols without creating any symbols;
        /// customSymbols is only null-checked, and only when Custom is requested.
        /// </summary>
        internal static int[] GetSymbolIds(GraphSymbolTypes symbolType, CustomSymbols customSymbols)
        {
            List<int> graphSymbols = new List<int>();

            if ((symbolType & GraphSymbolTypes.Standard) != 0)
                AddStandardSymbolIds(graphSymbols);

            if ((symbolType & GraphSymbolTypes.Digit) != 0)
                AddSymbolIds(graphSymbols, DigitSymbolStart, DigitSymbolEnd);

            if ((symbolType & GraphSymbolTypes.Letter) != 0)
                AddSymbolIds(graphSymbols, LetterSymbolStart, LetterSymbolEnd);

            if ((symbolType & GraphSymbolTypes.Custom) != 0)
            {
                CheckParameter.ForNull(customSymbols, "customSymbols");
                AddSymbolIds(graphSymbols, CustomSymbolStart, CustomSymbolStart + 19);
            }

            return graphSymbols.ToArray();
        }

        private static void AddSymbolIds(List<int> graphSymbols, int startSymbolId, int endSymbolId)
        {
            for (int id = startSymbolId; id <= endSymbolId; id++)
            {
                graphSymbols.Add(id);
            }
        }

        private static void AddStandardSymbolIds(List<int> graphSymbols)
        {
            foreach (GraphSymbolDefinition symbolDefinition in StandardSymbols)
            {
                graphSymbols.Add((int)symbolDefinition.SymbolId);
            }
        }

        /// <summary>
        /// Example: All gives 25 + 10 + 26 + 20 = 81, the length GetSymbols and GetSymbolIds
        /// produce for All.
        /// </summary>
        public static int GetSymbolCount(GraphSymbolTypes symbolType)
        {
            int symbolCount = 0;
            if ((symbolType & GraphSymbolTypes.Standard) != 0)
                symbolCount += StandardSymbols.Length;

            if ((symbolType & GraphSymbolTypes.Digit) != 0)
                symbolCount += DigitCount;

            if ((symbolType & GraphSymbolTypes.Letter) != 0)
                symbolCount += LetterCount;

            if ((symbolType & GraphSymbolTypes.Custom) != 0)
                symbolCount += 20;

            return symbolCount;
        }

        /// <summary>
        /// Only custom ids receive customSymbols; other ids go through the public constructor and
        /// do not keep it.
        /// </summary>
        internal static GraphSymbol GetGraphSymbol(int symbolId, Color color, CustomSymbols customSymbols, int sizeInPoints)
        {
            if (IsCustomSymbol(symbolId))
                return new GraphSymbol(symbolId, color, sizeInPoints, customSymbols);
            else
                return new GraphSymbol(symbolId, color, sizeInPoints);
        }

        /// <summary>
        /// Takes the custom set and the point size from the display settings.
        /// </summary>
        internal static GraphSymbol GetGraphSymbol(int symbolId, Color color, CurvesDisplaySettings settingsManager)
        {
            CheckParameter.ForNull(settingsManager, "settingsManager");

            return GetGraphSymbol(symbolId, color, settingsManager.CustomSymbols, settingsManager.SymbolSize);
        }

        /// <summary>
        /// Checks the settings before their SymbolSize is read.
        /// </summary>
        internal static GraphSymbol GetGraphSymbol(int symbolId, Color color, CurvesDisplaySettings settingsManager, PixelFormat pixelFormat)
        {
            CheckParameter.ForNull(settingsManager, "settingsManager");

            return GetGraphSymbol(symbolId, color, settingsManager, settingsManager.SymbolSize, pixelFormat);
        }

        /// <summary>
        /// Uses the given size rather than the settings' SymbolSize; the settings are null-checked
        /// and read only for custom ids.
        /// </summary>
        internal static GraphSymbol GetGraphSymbol(int symbolId, Color color, CurvesDisplaySettings settingsManager, int sizeInPoints, PixelFormat pixelFormat)
        {
            if (IsCustomSymbol(symbolId))
            {
                CheckParameter.ForNull(settingsManager, "settingsManager");

                return new GraphSymbol(symbolId, color, sizeInPoints, settingsManager.CustomSymbols, pixelFormat);
            }
            else
                return new GraphSymbol(symbolId, color, sizeInPoints, pixelFormat);
        }

        /// <summary>
        /// Draws the shape centred in a bitmap sized for the symbol plus any line extension, so the
        /// line runs LineExtra pixels beyond the shape on each side; at 96 DPI, 8 points, ratio 1
        /// and with a line, a 10-pixel shape sits in a 16 by 10 bitmap centred at (7, 4).
        /// </summary>
        private void GenerateStandardSymbolBitmap(Graphics graphics, bool doFillBackground, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");
            SizeF symbolSize = GetSize(graphics.DpiX, graphics.DpiY, SizeInPoints, units, fontRatio);
            SizeF symbolSizeWithLine = GetSizeWithLine(symbolSize);
            // Sizes are truncated to whole pixels, and Bitmap rejects a zero dimension, which
            // GetSize returns when points times DPI is under 72 and no line widens the width.
            _bitmap = new Bitmap((int)symbolSizeWithLine.Width, (int)symbolSizeWithLine.Height, _pixelFormat);
            _bitmap.SetResolution(graphics.DpiX, graphics.DpiY);

            using (Graphics imageGraphics = Graphics.FromImage(_bitmap))
            {
                // so the center can be on a point
                int symbolCenterX = ((int)symbolSizeWithLine.Width - 1) / 2;
                int symbolCenterY = ((int)symbolSizeWithLine.Height - 1) / 2;
                imageGraphics.SmoothingMode = SmoothingMode.AntiAlias;

                // Any background fill comes first, so the shape is painted over it.
                FillBackgroundIfRequired(imageGraphics, symbolSizeWithLine, doFillBackground);

                // very small sizes blank the shape
                if (symbolSizeWithLine.Width > 1.1 && symbolSizeWithLine.Height > 1.1)
                {
                    // The shape is drawn at its size without the line, so only the bitmap is
                    // widened by the extension.
                    DrawStandardSymbol(imageGraphics, new PointF(symbolCenterX, symbolCenterY), symbolSize);
                }
                
                // The line is drawn last, over the shape.
                DrawHorizontalLine(imageGraphics, symbolSizeWithLine);
            }
        }

        /// <summary>
        /// Direct-drawing counterpart of GenerateStandardSymbolBitmap: same sizes, but drawn at
        /// center on the caller's graphics, where the smoothing mode set below stays in effect
        /// after return.
        /// </summary>
        private void DrawStandardSymbol(Graphics graphics, PointF center, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");
            SizeF symbolSize = GetSize(graphics.DpiX, graphics.DpiY, SizeInPoints, units, fontRatio);
            SizeF symbolSizeWithLine = GetSizeWithLine(symbolSize);
            
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // very small sizes blank the shape
            if (symbolSizeWithLine.Width > 1.1 && symbolSizeWithLine.Height > 1.1)
            {
                DrawStandardSymbol(graphics, center, symbolSize);
            }

            DrawHorizontalLine(graphics, symbolSizeWithLine, center);
        }

        /// <summary>
        /// Runs across the full bitmap width at half the height; for a height of 10 that is y 5,
        /// one row below the shape's centre row 4, and the pen uses the Color property with the
        /// line's width and dash style.
        /// </summary>
        private void DrawHorizontalLine(Graphics imageGraphics, SizeF bitmapSize)
        {
            CheckParameter.ForNull(imageGraphics, "imageGraphics");
            if (_lineSettings.Displayed)
            {
                using (Pen linePen = new Pen(Color, _lineSettings.Width))
                {
                    linePen.DashStyle = GraphLineStyleConverter.ToDashStyle(_lineSettings.LineStyle);
                    imageGraphics.DrawLine(linePen, 0, bitmapSize.Height / 2, bitmapSize.Width - 1, bitmapSize.Height / 2);
                }
            }
        }

        /// <summary>
        /// Direct-drawing version: reaches half the truncated width minus one on each side of
        /// center, for example 7 pixels each way for a width of 16.
        /// </summary>
        private void DrawHorizontalLine(Graphics imageGraphics, SizeF bitmapSize, PointF center)
        {
            CheckParameter.ForNull(imageGraphics, "imageGraphics");
            if (_lineSettings.Displayed)
            {
                using (Pen linePen = new Pen(Color, _lineSettings.Width))
                {
                    linePen.DashStyle = GraphLineStyleConverter.ToDashStyle(_lineSettings.LineStyle);
                    int halfWidth = (int)((bitmapSize.Width - 1) / 2);
                    imageGraphics.DrawLine(linePen, center.X - halfWidth, center.Y, center.X + halfWidth, center.Y);
                }
            }
        }

        /// <summary>
        /// for an empty symbol that needs a line, use the MakeEmptySymbolWithLine and generate the size as that required for undefined symbols with width = 10 pixels 
        /// </summary>
        /// <param name="graphics"></param>
        private void GenerateEmptySymbolWithLine(Graphics graphics, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");
            // The bitmap gets the size of a symbol plus its line extension and holds only the
            // line.
            SizeF symbolSizeWithLine = GetSizeWithLine(graphics.DpiX, graphics.DpiY, SizeInPoints, units, fontRatio);
            _bitmap = new Bitmap((int)symbolSizeWithLine.Width, (int)symbolSizeWithLine.Height, _pixelFormat);
            _bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
            
            using (Graphics imageGraphics = Graphics.FromImage(_bitmap))
            {
                DrawHorizontalLine(imageGraphics, symbolSizeWithLine);
            }
        }

        /// <summary>
        /// for an empty symbol that needs a line, use the MakeEmptySymbolWithLine and generate the size as that required for undefined symbols with width = 10 pixels 
        /// </summary>
        /// <param name="graphics"></param>
        private void DrawEmptySymbolWithLine(Graphics graphics, PointF center, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");
            // Uses the same size as a standard symbol, so the line is as long as the line of a
            // standard symbol of this size.
            SizeF symbolSizeWithLine = GetSizeWithLine(graphics.DpiX, graphics.DpiY, SizeInPoints, units, fontRatio);

            DrawHorizontalLine(graphics, symbolSizeWithLine, center);
        }

        /// <summary>
        /// Circle entries have no outline, so their empty definition Size is replaced by the
        /// requested size truncated to whole units; the ref parameter is only read.
        /// </summary>
        private static Size GetActualSymbolSize(ref SizeF symbolSize, GraphSymbolDefinition standardSymbol)
        {
            CheckParameter.ForNull(standardSymbol, "standardSymbol");
            // have to take the smaller size from the  symbol size if using the circle object
            Size actualSymbolSize = standardSymbol.Size;
            if ((actualSymbolSize.Width == 0) || (actualSymbolSize.Height == 0))
                actualSymbolSize = new Size((int)symbolSize.Width, (int)symbolSize.Height);
            return actualSymbolSize;
        }

        private void DrawStandardSymbol(Graphics graphics, PointF center, SizeF symbolSize)
        {
            // Both dimensions must be positive.
            CheckParameter.ForPositive(symbolSize.Width, "symbolWidth");
            CheckParameter.ForPositive(symbolSize.Height, "symbolHeight");

            // A standard-range id with no table entry gives null, so nothing is drawn.
            GraphSymbolDefinition standardSymbol = FindStandardSymbol(_symbolId);

            if (standardSymbol != null)
            {
                // circles are stored as arcs not as points
                if (standardSymbol.SymbolDrawType == GraphSymbolDrawType.Circle)
                    DrawCircleSymbol(graphics, GetActualSymbolSize(ref symbolSize, standardSymbol), center);
                else if (standardSymbol.SymbolDrawType == GraphSymbolDrawType.FilledCircle)
                    DrawFilledCircleSymbol(graphics, GetActualSymbolSize(ref symbolSize, standardSymbol), center);
                else if (standardSymbol.SymbolDrawType == GraphSymbolDrawType.ShadedCircle)
                    DrawShadedCircleSymbol(graphics, GetActualSymbolSize(ref symbolSize, standardSymbol), center);
                else
                {
                    // Circles are drawn in place around center, while outlines are drawn around
                    // the origin after a translation to center; the saved state lets that
                    // translation be undone.
                    GraphicsState state = graphics.Save();
                    try
                    {
                        // The matrix is needed only for the multiply and is disposed right after.
                        using (Matrix lastMatrix = new Matrix())
                        {
                            // translate the center to draw the bitmap correctly                     
                            lastMatrix.Translate(center.X, center.Y);                            
                            // This is combined with any world transform on the target. The saved
                            // state restores it below.
                            graphics.MultiplyTransform(lastMatrix);
                        }
                       
                        // resize the point array
                        Point[] points = standardSymbol.Resize(symbolSize);

                        // draw the curve
                        switch (standardSymbol.SymbolDrawType)
                        {
                            // Circle types were handled above, so only the four outline types
                            // reach this switch.
                            case GraphSymbolDrawType.FilledPolygon:
                                DrawFilledPolygonSymbol(graphics, points);
                                break;
                            case GraphSymbolDrawType.ShadedPolygon:
                                DrawShadedPolygonSymbol(graphics, points);
                                break;
                            case GraphSymbolDrawType.Polygon:
                                DrawPolygonSymbol(graphics, points);
                                break;
                            case GraphSymbolDrawType.Lines:
                                DrawLinesSymbol(graphics, points);
                                break;
                        }
                    }
                    finally
                    {
                        // Restores the transform even if a draw call throws.
                        graphics.Restore(state);
                    }
                }
            }
        }

        /// <summary>
        /// Searches all 25 entries in order and returns the first matching id.
        /// </summary>
        private GraphSymbolDefinition FindStandardSymbol(int standardSymbolId)
        {
            foreach (GraphSymbolDefinition standardSymbol in StandardSymbols)
            {
                if ((int)standardSymbol.SymbolId == standardSymbolId)
                    return standardSymbol;
            }
            return null;
        }

        /// <summary>
        /// The outline and the fill share the symbol colour; a pen of width 0 always draws one
        /// pixel wide, whatever the transform.
        /// </summary>
        private void DrawFilledPolygonSymbol(Graphics graphics, Point[] points)
        {
            CheckParameter.ForNull(points, "points");
            CheckParameter.ForNull(graphics, "graphics");

            using (Pen pen = new Pen(_color, 0))
            {
                graphics.DrawPolygon(pen, points);
            }

            using (Brush brush = new SolidBrush(_color))
            {
                graphics.FillPolygon(brush, points, FillMode.Alternate);
            }
        }

        /// <summary>
        /// The fill is a gradient from the colour lightened by half at the brush's default centre
        /// point to the symbol colour at the outline, keeping the symbol's alpha.
        /// </summary>
        private void DrawShadedPolygonSymbol(Graphics graphics, Point[] points)
        {
            CheckParameter.ForNull(points, "points");
            CheckParameter.ForNull(graphics, "graphics");

            using (Pen pen = new Pen(_color, 0))
            {
                graphics.DrawPolygon(pen, points);
            }

            using (PathGradientBrush brush = new PathGradientBrush(points))
            {
                brush.CenterColor = TAColor.LightenColor(_color, 0.5f, _color.A);
                brush.SurroundColors = new Color[] { _color };
                graphics.FillPolygon(brush, points, FillMode.Alternate);
            }
        }

        private void DrawPolygonSymbol(Graphics graphics, Point[] points)
        {
            CheckParameter.ForNull(points, "points");
            CheckParameter.ForNull(graphics, "graphics");

            using (Pen pen = new Pen(_color, 0))
            {
                graphics.DrawPolygon(pen, points);
            }
        }

        /// <summary>
        /// Joins points in pairs, 0 to 1, 2 to 3 and so on; an odd count would read past the end of
        /// the array.
        /// </summary>
        private void DrawLinesSymbol(Graphics graphics, Point[] points)
        {
            CheckParameter.ForNull(points, "points");
            CheckParameter.ForNull(graphics, "graphics");

            using (Pen pen = new Pen(_color, 0))
            {
                for (int i = 0; i < points.Length; i += 2)
                {
                    graphics.DrawLine(pen, points[i], points[i + 1]);
                }
            }
        }

        private void DrawCircleSymbol(Graphics graphics, Size size, PointF center)
        {
            CheckParameter.ForNull(graphics, "graphics");

            using (Pen pen = new Pen(_color, 0))
            {
                graphics.DrawEllipse(pen, GetCircleBounds(size, center));
            }
        }

        /// <summary>
        /// Builds a box one pixel smaller than size on each axis, with left and top at center minus
        /// half the size rounded down and clamped at zero; size 10 at (7, 4) gives left 2, top -1
        /// clamped to 0, and a 9 by 9 box.
        /// </summary>
        private Rectangle GetCircleBounds(Size size, PointF center)
        {
            int left = (int)(center.X - Math.Floor(size.Width / 2.0));
            if (left < 0)
                left = 0;
            int top = (int)(center.Y - Math.Floor(size.Height / 2.0));
            if (top < 0)
                top = 0;
            return new Rectangle(left, top, size.Width - 1, size.Height - 1);
        }

        /// <summary>
        /// The outline and the fill use the same box, so the disc and its edge line up.
        /// </summary>
        private void DrawFilledCircleSymbol(Graphics graphics, Size size, PointF center)
        {
            CheckParameter.ForNull(graphics, "graphics");

            Rectangle bounds = GetCircleBounds(size, center);
            using (Pen pen = new Pen(_color, 0))
            {
                graphics.DrawEllipse(pen, bounds);
            }

            using (Brush brush = new SolidBrush(_color))
            {
                graphics.FillEllipse(brush, bounds);
            }
        }

        private void DrawShadedCircleSymbol(Graphics graphics, Size size, PointF center)
        {
            CheckParameter.ForNull(graphics, "graphics");

            Rectangle bounds = GetCircleBounds(size, center);
            using (Pen pen = new Pen(_color, 0))
            {
                graphics.DrawEllipse(pen, bounds);
            }

            using (GraphicsPath gp = new GraphicsPath())
            {
                gp.AddEllipse(bounds);

                using (PathGradientBrush brush = new PathGradientBrush(gp))
                {
                    brush.WrapMode = WrapMode.Tile;

                    // calculate the percentage to shift the highlight, a third is a good figure, which is a quarter of the width times 
                    // 4 to give the offset from the center corresponding to the 45 degree offset in the equation used to lighten the
                    // color to create the highlight, the percentage intensity in this case
                    float shiftOffset = (float)Math.Sin(Math.PI / 4) * size.Width / 4;
                    // For a width of 10 the offset is about 0.707 * 10 / 4 = 1.77 pixels, which
                    // moves the light centre up and to the left of the box centre.
                    brush.CenterPoint = new PointF((bounds.Left + bounds.Right) / 2f - shiftOffset, (bounds.Top + bounds.Bottom) / 2f - shiftOffset);

                    brush.CenterColor = TAColor.LightenColor(_color, 0.5f, _color.A);

                    brush.SurroundColors = new Color[] { _color };

                    // Fills the bounding rectangle with the ellipse-shaped gradient brush, over
                    // the outline drawn above.
                    graphics.FillRectangle(brush, bounds);
                }
            }
        }

        /// <summary>
        /// White fill only when requested; otherwise the bitmap background is left as it is.
        /// </summary>
        private static void FillBackgroundIfRequired(Graphics graphics, SizeF size, bool doFillBackground)
        {
            if (doFillBackground)
            {
                FillBackground(graphics, size, Brushes.White);
            }
        }

        /// <summary>
        /// to make the bitmap more visible, make it beige
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="size"></param>
        [Conditional("SAVESYMBOL")]
        private static void FillBackgroundForSave(Graphics graphics, SizeF size)
        {
            FillBackground(graphics, size, Brushes.Beige);
        }

        private static void FillBackground(Graphics graphics, SizeF size, Brush brush)
        {
            graphics.FillRectangle(brush, 0, 0, size.Width, size.Height);
        }

        /// <summary>
        /// Resolves the id to its character, creates the cached font once (custom ids use the set's
        /// font name and style, others the default font at SizeInPoints) and renders the character
        /// into the bitmap.
        /// </summary>
        private void GenerateTextSymbolBitmap(Graphics graphics, bool doFillBackground, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");
            // The character is resolved before the font is chosen, so a custom id without a custom
            // set fails here first.
            string symbolText = GetSymbolCharacter(_symbolId);

            // An existing font is reused even if DrawTextSymbol created it, and that method also
            // scales its font size by fontRatio.
            if (_symbolFont == null)
            {
                if (IsCustomSymbol(_symbolId))
                    _symbolFont = new Font(_customSymbols.Font.FontName, SizeInPoints, _customSymbols.Font.Style);
                else
                    _symbolFont = FontSettings.GetDefaultFont(SizeInPoints);
            }
            GenerateTextSymbolBitmap(graphics, symbolText, _symbolFont, doFillBackground, units, fontRatio);
        }

        /// <summary>
        /// Renders in three stages: black text on white in a scratch bitmap to find the inked
        /// pixels, coloured text in a second scratch bitmap of the same size, then a copy of just
        /// the inked rectangle centred in the final cached bitmap with the line on top.
        /// </summary>
        private void GenerateTextSymbolBitmap(Graphics graphics, string text, Font font, bool doFillBackground, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(font, "font");

            // Save and Restore limit the pixel page unit to this measurement and leave the
            // caller's graphics unchanged.
            GraphicsState state = graphics.Save();
            SizeF symbolSize;

            try
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                symbolSize = graphics.MeasureString(@"M", font);
            }
            finally
            {
                graphics.Restore(state);
            }

            // Scratch size is the measured box of a capital M plus 4 pixels each way, with
            // resolution taken from graphics.
            using (Bitmap monoBitmap = new Bitmap((int)symbolSize.Width + 4, (int)symbolSize.Height + 4, graphics))
            {
                // draw the text symbol to the top left corner of the bitmap
                using (Graphics imageGraphics = Graphics.FromImage(monoBitmap))
                {
                    imageGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                    // An opaque white background lets GetActualTextSize tell inked pixels from
                    // empty ones.
                    imageGraphics.FillRectangle(Brushes.White, 0, 0, monoBitmap.Width, monoBitmap.Height);
                    imageGraphics.DrawString(text, font, Brushes.Black, new PointF(0, 0));
                }

                // find where the drawn text symbol actually needs to be drawn, as some extra spaces have been added to this 
                IntRange symbolRangeX, symbolRangeY;
                // The inked columns and rows found here become the source rectangle of the copy
                // below.
                GetActualTextSize(monoBitmap, out symbolRangeX, out symbolRangeY);

                using (Bitmap bitmap = new Bitmap(monoBitmap.Width, monoBitmap.Height, graphics))
                {

                    using (Graphics imageGraphics = Graphics.FromImage(bitmap))
                    {
                        imageGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                        using (SolidBrush brush = new SolidBrush(Color))
                        {
                            FillBackgroundIfRequired(imageGraphics, new Size(monoBitmap.Width, monoBitmap.Height), doFillBackground);
                            // Drawn at the same origin with the same font as the black pass, so
                            // the ink ranges found there index the same pixels here.
                            imageGraphics.DrawString(text, font, brush, new PointF(0, 0));
                        }
                    }

                    // drawn size
                    SizeF sizeToDrawText = GetSize(graphics.DpiX, graphics.DpiY, SizeInPoints, units, fontRatio);

                    // bitmap size from symbol plus line
                    SizeF symbolSizeWithLine = GetSizeWithLine(sizeToDrawText);
                    // The final size comes from points and DPI rather than from the glyph, so
                    // every text symbol of one size gets the same bitmap size however wide its
                    // character is.
                    _bitmap = new Bitmap((int)symbolSizeWithLine.Width, (int)symbolSizeWithLine.Height, _pixelFormat);
                    _bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
                    using (Graphics imageGraphics = Graphics.FromImage(_bitmap))
                    {
                        // stops continuous lines looking odd
                        imageGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                        // make it the white of the resolution we are using and is used to ensure that a file that is too small is centered rather than 
                        // leaving a blank strip at the end
                        FillBackgroundIfRequired(imageGraphics, symbolSizeWithLine, doFillBackground);

                        // coordinates to put the text actually in the center
                        int left = (int)((symbolSizeWithLine.Width - symbolRangeX.Range - 1) / 2);
                        // Example: a 16 by 10 bitmap with ink spans of 3 and 6 gives left (16 - 3
                        // - 1) / 2 = 6 and top (10 - 6 - 1) / 2 = 1.
                        int top = (int)((symbolSizeWithLine.Height - symbolRangeY.Range - 1) / 2);

                        try
                        {
                            // Copies the ink rectangle one to one without scaling, so a glyph
                            // larger than the bitmap is cut off at its edges.
                            imageGraphics.DrawImage(bitmap, new Rectangle(left, top, symbolRangeX.Range + 1, symbolRangeY.Range + 1), new Rectangle(symbolRangeX.Min, symbolRangeY.Min, symbolRangeX.Range + 1, symbolRangeY.Range + 1), GraphicsUnit.Pixel);

                            // The line is drawn over the glyph, through the bitmap's middle row.
                            DrawHorizontalLine(imageGraphics, symbolSizeWithLine);
                        }
                        catch (OverflowException)
                        {
                            // On overflow the bitmap keeps only its background and gets no line,
                            // and the id and measurements go to the trace and to
                            // MainAppNotify.NotifyNoDialog.
                            string message = string.Format("Symbol id {0} start x {1} y {2} range x {3} y {4} min x {5} y {6} symbolSize {7} Text {8}", _symbolId, left, top, symbolRangeX.Range, symbolRangeY.Range, symbolRangeX.Min, symbolRangeY.Min, sizeToDrawText, text);
                            System.Diagnostics.Trace.WriteLine(message);
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Unknown, 13005 /* ID_DLG_INTERNAL_FIX_Msg*/, message);
                        }
                    }
               }
            }
        }

        /// <summary>
        /// Draws the character straight onto graphics, centred on the M box rather than on the
        /// glyph's ink, then draws the line through center.
        /// </summary>
        private void DrawTextSymbol(Graphics graphics, PointF center, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");
            string symbolText = GetSymbolCharacter(_symbolId);

            if (_symbolFont == null)
            {
                if (IsCustomSymbol(_symbolId))
                    _symbolFont = new Font(_customSymbols.Font.FontName, SizeInPoints * fontRatio, _customSymbols.Font.Style);
                else
                    _symbolFont = FontSettings.GetDefaultFont(SizeInPoints * fontRatio);
            }
            DrawTextSymbol(graphics, symbolText, center, _symbolFont);
            // The line is sized from points and DPI, as on the bitmap path, independent of the
            // font.
            SizeF sizeToDrawText = GetSize(graphics.DpiX, graphics.DpiY, SizeInPoints, units, fontRatio);
            SizeF symbolSizeWithLine = GetSizeWithLine(sizeToDrawText);
            DrawHorizontalLine(graphics, symbolSizeWithLine, center);
        }

        private void DrawTextSymbol(Graphics graphics, string text, PointF center, Font font)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(font, "font");

            GraphicsState state = graphics.Save();
            try
            {
                // center the text
                SizeF symbolSize = graphics.MeasureString(@"M", font);

                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                using (Brush brush = new SolidBrush(Color))
                {
                    // Offsetting by half the M box places a narrow glyph left of center, because
                    // its ink starts at the left of that box.
                    graphics.DrawString(text, font, brush, new PointF(center.X - symbolSize.Width / 2, center.Y - symbolSize.Height / 2));
                }
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        /// <summary>
        /// Scans every pixel and widens the ranges to cover each pixel that differs from white at
        /// the alpha of pixel (0, 0), so anti-aliased grey edges count as ink; with no ink at all,
        /// both ranges stay Undefined.
        /// </summary>
        private static void GetActualTextSize(Bitmap monoBitmap, out IntRange xRange, out IntRange yRange)
        {
            xRange = IntRange.Undefined;
            yRange = IntRange.Undefined;

            // Pixel (0, 0) supplies only the alpha; the colour channels are forced to white.
            System.Drawing.Color monoBitMapPixel = System.Drawing.Color.FromArgb(monoBitmap.GetPixel(0, 0).A, System.Drawing.Color.White.R, System.Drawing.Color.White.G, System.Drawing.Color.White.B);

            for (int x = 0; x < monoBitmap.Width; x++)
            {
                for (int y = 0; y < monoBitmap.Height; y++)
                {
                    if (monoBitmap.GetPixel(x, y) != monoBitMapPixel)
                    {
                        xRange.Update(x);
                        yRange.Update(y);
                    }
                }

            }
        }

        /// <summary>
        /// Maps an id to a one-character string: 203 gives "3", 302 gives "c", and a custom id
        /// indexes the custom set at id - 400 and casts that entry to a char; any other id gives an
        /// empty string.
        /// </summary>
        private string GetSymbolCharacter(int symbolIdToFInd)
        {
            if (IsDigitSymbol(symbolIdToFInd))
            {
                int digit = symbolIdToFInd - GraphSymbol.DigitSymbolStart;
                if (digit >= 0 && digit < GraphSymbol.DigitCount)
                    return digit.ToString(CultureInfo.InvariantCulture);
                else
                    return string.Empty;
            }
            else if (IsLetterSymbol(symbolIdToFInd))
            {
                int letter = symbolIdToFInd - LetterSymbolStart;
                if (letter >= 0 && letter < LetterCount)
                {
                    char index = (char)((int)'a' + letter);
                    return new string(index, 1);
                }
                else
                    return string.Empty;
            }
            else if (IsCustomSymbol(symbolIdToFInd))
            {
                // Custom ids need a set passed through an internal constructor.
                CheckParameter.ForNull(_customSymbols, "_customSymbols");
                int symbolIndex = symbolIdToFInd - GraphSymbol.CustomSymbolStart;
                char character = (char)_customSymbols[symbolIndex];
                return new string(character, 1);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Sizes from the height of a generic monospace font at sizeInPoints on this graphics,
        /// multiplied by fontRatio and rounded up; the width scales that height by dpiX / dpiY, so
        /// the box is square in physical units.
        /// </summary>
        public static Size GetSize(Graphics graphics, int sizeInPoints, RectangleUnits units = RectangleUnits.Pixels, float fontRatio = 1.0f)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForMinimum(sizeInPoints, 1, "sizeInPoints");

            // The family and the font are both disposed once the height has been read.
            using (FontFamily genericFontFamily = new FontFamily(GenericFontFamilies.Monospace))
            {
                using (Font drawFont = new Font(genericFontFamily, sizeInPoints))
                {
                    double fontHeight = Math.Ceiling(drawFont.GetHeight(graphics) * fontRatio);

                    // ensure that the size that can be drawn mandates the fontRatio, fonts don't all have the same aspect ratio
                    return new Size((int)(fontHeight * graphics.DpiX / graphics.DpiY), (int)fontHeight);
                }
            }
        }

        /// <summary>
        /// Example: 8 points at 96 DPI and ratio 1 give 8 / 72 = 0.111 inches, so 10.67 truncates
        /// to 10 pixels; any other units give hundredths of an inch, 11 by 11, without using DPI.
        /// </summary>
        public static Size GetSize(float dpiX, float dpiY, int sizeInPoints, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForMinimum(sizeInPoints, 1, "sizeInPoints");

            float sizeInInches = (sizeInPoints / PointsPerInch) * fontRatio;
            if (units == RectangleUnits.Pixels)
                return new Size((int)(dpiX * sizeInInches), (int)(dpiY * sizeInInches));
            else
            {
                float size = sizeInInches * 100;
                return new Size((int)size, (int)size);
            }
           
        }

        /// <summary>
        /// Uses this symbol's own line settings.
        /// </summary>
        public Size GetSizeWithLine(Graphics graphics, int sizeInPointsToUse, RectangleUnits units, float fontRatio)
        {
            return GetSizeWithLine(graphics, sizeInPointsToUse, _lineSettings, units, fontRatio);
        }

        /// <summary>
        /// Converts LineExtra device pixels to page units for this graphics, rounds up and adds the
        /// result on both sides; with pixel page units that adds 6.
        /// </summary>
        public static Size GetSizeWithLine(Graphics graphics, int sizeInPoints, LineSettings lineSettings, RectangleUnits units, float fontRatio)
        {
            Size symbolSize = GetSize(graphics, sizeInPoints, units, fontRatio);
            if (lineSettings.Displayed)
            {
                // normalize line extra based on the dpi
                PointF[] device = new PointF[] { new PointF(LineExtra, 0) };
                // Example: with millimetre page units at 96 DPI, 3 pixels become about 0.79, which
                // rounds up to 1 and adds 2 in all.
                graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, device);
                // no change needed to height
                symbolSize.Width += (int)Math.Ceiling(device[0].X) * 2;
            }


            return symbolSize;
        }

        /// <summary>
        /// Adds 2 * LineExtra = 6 to the width in whichever units GetSize returned, so in
        /// hundredths of an inch the extension is also 6.
        /// </summary>
        public Size GetSizeWithLine(float dpiX, float dpiY, int sizeInPointstoUse, RectangleUnits units, float fontRatio)
        {
            Size symbolSize = GetSize(dpiX, dpiY, sizeInPointstoUse, units, fontRatio);
            if (_lineSettings.Displayed)
            {               
                symbolSize.Width += 2 * LineExtra;
            }
            return symbolSize;

        }

        /// <summary>
        /// Builds a rectangle centred on center from the font-based size, truncating each value
        /// toward zero; a centre at 7.5 with width 10 gives left 2.
        /// </summary>
        public static Rectangle GetBounds(Graphics graphics, PointF center, int sizeInPoints, RectangleUnits units, float fontRatio)
        {
            SizeF symbolSize = GetSize(graphics, sizeInPoints, units, fontRatio);
            return new Rectangle((int)(center.X - (symbolSize.Width / 2)), (int)(center.Y - (symbolSize.Height / 2)), (int)symbolSize.Width, (int)symbolSize.Height);
        }

        private static Rectangle GetBounds(PointF center, SizeF symbolSize)
        {
            return new Rectangle((int)(center.X - (symbolSize.Width / 2)), (int)(center.Y - (symbolSize.Height / 2)), (int)symbolSize.Width, (int)symbolSize.Height);
        }

        /// <summary>
        /// Direct-drawing dispatch in the same order as GenerateBitmap, used by Draw and
        /// DrawWithoutInitialize when useBitmap is false.
        /// </summary>
        private void DrawSymbol(Graphics graphics, PointF center, RectangleUnits units, float fontRatio)
        {
            CheckParameter.ForNull(graphics, "graphics");

            if (IsStandardSymbol(_symbolId))
                DrawStandardSymbol(graphics, center, units, fontRatio);
            else if (IsTextSymbol(_symbolId)
                  || IsCustomSymbol(_symbolId))
                DrawTextSymbol(graphics, center, units, fontRatio);
            else
            {
                // used for Latest to draw multiple lines with undefined symbols
                if (_lineSettings.Displayed)
                    DrawEmptySymbolWithLine(graphics, center, units, fontRatio);
            }
        }

        /// <summary>
        /// Truncates both values to whole units before widening by 2 * LineExtra, so a 10 by 10
        /// symbol with a line becomes 16 by 10.
        /// </summary>
        private Size GetSizeWithLine(SizeF symbolSize)
        {
            Size symbolSizeWithLine = new Size((int)symbolSize.Width, (int)symbolSize.Height);
            if (_lineSettings.Displayed)
            {
                symbolSizeWithLine.Width += 2 * LineExtra;
            }
            return symbolSizeWithLine;
        }

        /// <summary>
        /// The cast does not check that the id names a GraphSymbolId member.
        /// </summary>
        protected GraphSymbolId InternalSymbolId
        {
            get
            {
                return (GraphSymbolId)_symbolId;
            }
        }

        /// <summary>
        /// An id that matches no named GraphSymbolId member prints as its number.
        /// </summary>
        public override string ToString()
        {
            return ((GraphSymbolId)_symbolId).ToString();
        }

        #region IDisposable Members

        /// <summary>
        /// GC.SuppressFinalize follows the release so the runtime does not finalize this instance
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a true argument releases the font and the bitmap; either way the instance is marked
        /// disposed and later calls return at once.
        /// </summary>
        public virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
                return;

            if (isDisposing)
            {
                // The font and the bitmap are the only resources released; the custom set and the
                // colour are left alone.
                if (_symbolFont != null)
                {
                    _symbolFont.Dispose();
                    _symbolFont = null;
                }

                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }
            _alreadyDisposed = true;
        }

        #endregion

        /// <summary>
        /// Calls to the SAVESYMBOL-conditional methods are removed at compile time unless that
        /// symbol is defined.
        /// </summary>
        [Conditional("SAVESYMBOL")]
        internal void SaveBitmap(Bitmap bitmapToSaveSaveBitmap, string baseFileName, float fontRatio)
        {
            SaveBitmap(bitmapToSaveSaveBitmap, baseFileName, 96f, fontRatio);
        }

        [Conditional("SAVESYMBOL")]
        internal void SaveBitmap(Bitmap bitmapToSaveSaveBitmap, string baseFileName, float dpi, float fontRatio)
        {
        }

        /// <summary>
        /// Writes the bitmap as filename plus .bmp and traces the name; a null bitmap is ignored.
        /// </summary>
        [Conditional("SAVESYMBOL")]
        internal void SaveBitmap(Bitmap bitmapToSave, string filename)
        {
            if (bitmapToSave != null)
            {
                Trace.WriteLine("SaveBitmap " + filename + ".bmp");
                bitmapToSave.Save(filename + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }
    }
}
