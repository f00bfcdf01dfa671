/*
 * Computes and paints border and shadow decoration around a graph element with GDI+. DrawBorder is
 * the main entry: it grows the element rectangle by an amount set by the border style, paints any
 * shadow, fills the background and strokes the thin, thick or double border on top, then returns a
 * content rectangle. Shadows go outside the rectangle, extending it by the shadow width on the
 * flagged sides, or inside it as filled strips plus fading one-pixel lines; the Inner flag of
 * ShadowStyle picks which. The size and docking-offset helpers report unscaled widths for a given
 * style. No state is kept between calls, so every method depends only on its arguments and the
 * constants.
 */
namespace CalroVex.CommonComponents.Graph
{
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using CalroVex.CommonComponents.General;

    /// <summary>
    /// Static helper with no instances; all scaled drawing multiplies its constants by the caller's
    /// fontRatio, while the size and docking helpers return the raw constant values.
    /// </summary>
    internal static class Border
    {
        /// <summary>
        /// Unscaled; it is the per-side growth applied for the Thick style, both in DrawBorder and
        /// in GetDockingOffsetAny.
        /// </summary>
        private const int ThinBorderWidth = 1;
        /// <summary>
        /// Multiplied by fontRatio to give the pen width of the thick border, e.g. 4.5 at a ratio
        /// of 1.5.
        /// </summary>
        private const int ThickBorderWidth = 3;
        /// <summary>
        /// Full pen width of the double border before scaling; integer half of it (4) is the
        /// per-side growth used by DrawBorder and the docking offsets.
        /// </summary>
        private const int DoubleBorderWidth = 9;
        /// <summary>
        /// Amount cut from the two sides next to a corner when an outer shadow covers only some
        /// edges, so the shadow looks offset from the element rather than wrapped around it.
        /// </summary>
        private const int ShadowOffset = 3;
        private const int AllowedBorderWidth = 5;

        /// <summary>
        /// Returns a square of 10 * fontRatio on both axes whatever the graphics and settings
        /// passed in, e.g. 15 x 15 at a ratio of 1.5.
        /// </summary>
        public static SizeF GetBorderSize(Graphics graphics, BorderSettings borderSettings, float fontRatio)
        {
            return new SizeF(10 * fontRatio, 10 * fontRatio);
        }

        /// <summary>
        /// Convenience overload that takes the shadow style and width from the settings object.
        /// </summary>
        public static RectangleF GetShadowBounds(BorderSettings borderSettings, RectangleF objectLocation)
        {
            return GetShadowBounds(borderSettings.ShadowStyle, borderSettings.ShadowWidth, objectLocation);
        }

        /// <summary>
        /// Outer shadows extend the rectangle by shadowWidth on each flagged edge; inner shadows
        /// fall inside the element, so for them the input rectangle comes back unchanged.
        /// </summary>
        public static RectangleF GetShadowBounds(ShadowStyle shadowStyle, int shadowWidth, RectangleF objectLocation)
        {
            // Work on the four edges separately so each flagged side can move on its own before
            // the rectangle is rebuilt.
            float left = objectLocation.Left;
            float right = objectLocation.Right;
            float top = objectLocation.Top;
            float bottom = objectLocation.Bottom;

            // Only outer shadows change the bounds; with the Inner bit set every adjustment below
            // is skipped.
            if ((shadowStyle & ShadowStyle.Inner) == ShadowStyle.None)
            {
                // Each flagged edge moves outward by the full, unscaled shadow width.
                if ((shadowStyle & ShadowStyle.Left) == ShadowStyle.Left)
                {
                    left -= shadowWidth;
                }
                if ((shadowStyle & ShadowStyle.Right) == ShadowStyle.Right)
                {
                    right += shadowWidth;
                }
                if ((shadowStyle & ShadowStyle.Top) == ShadowStyle.Top)
                {
                    top -= shadowWidth;
                }
                if ((shadowStyle & ShadowStyle.Bottom) == ShadowStyle.Bottom)
                {
                    bottom += shadowWidth;
                }

                // When all four edges are flagged the shadow surrounds the element evenly and
                // nothing is trimmed; a single edge matches none of the corner pairs below, so it
                // also stays untrimmed.
                if ((shadowStyle & (ShadowStyle.Top | ShadowStyle.Right | ShadowStyle.Left | ShadowStyle.Bottom)) != (ShadowStyle.Top | ShadowStyle.Right | ShadowStyle.Left | ShadowStyle.Bottom))
                {
                    // Left plus Bottom: pull the top down and the right in, so the shadow sits
                    // toward the lower left.
                    if ((shadowStyle & (ShadowStyle.Left | ShadowStyle.Bottom)) == (ShadowStyle.Left | ShadowStyle.Bottom))
                    {
                        top += ShadowOffset;
                        right -= ShadowOffset;
                    }

                    // Right plus Bottom, e.g. rect (0,0,100,50) with width 5: right 105, bottom
                    // 55, then top and left move in by 3, giving (3,3,102,52).
                    if ((shadowStyle & (ShadowStyle.Right | ShadowStyle.Bottom)) == (ShadowStyle.Right | ShadowStyle.Bottom))
                    {
                        top += ShadowOffset;
                        left += ShadowOffset;
                    }

                    // Top plus Right: shorten the bottom and move the left in, leaving the shadow
                    // toward the upper right.
                    if ((shadowStyle & (ShadowStyle.Top | ShadowStyle.Right)) == (ShadowStyle.Top | ShadowStyle.Right))
                    {
                        bottom -= ShadowOffset;
                        left += ShadowOffset;
                    }

                    // Top plus Left: shorten the bottom and the right, leaving the shadow toward
                    // the upper left.
                    if ((shadowStyle & (ShadowStyle.Top | ShadowStyle.Left)) == (ShadowStyle.Top | ShadowStyle.Left))
                    {
                        bottom -= ShadowOffset;
                        right -= ShadowOffset;
                    }
                }
            }

            // Width and height come from the adjusted edges, so sides that moved outward widen the
            // result and trimmed corners narrow it.
            return new RectangleF(left, top, right - left, bottom - top);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the top left border size.
        /// </summary>
        /// <param name="graphics">The graphics object.</param>
        /// <param name="borderSettings">The border styling.</param>
        /// <returns>The size of the top left border.</returns>
        public static SizeF GetBorderSizeTopLeft(Graphics graphics, BorderSettings borderSettings)
        {
            // The graphics argument is not consulted; the size depends on the style alone and is
            // not scaled by any font ratio.
            switch (borderSettings.BorderStyle)
            {
                case BorderStyle.Thin:
                    return new SizeF(ThinBorderWidth, ThinBorderWidth);

                case BorderStyle.Thick:
                    return new SizeF(ThickBorderWidth, ThickBorderWidth);

                case BorderStyle.Double:
                    return new SizeF(DoubleBorderWidth, DoubleBorderWidth);
            }
            // None and any unlisted style have no border size.
            return SizeF.Empty;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the bottom right border size.
        /// </summary>
        /// <param name="graphics">The graphics object.</param>
        /// <param name="borderSettings">The border styling.</param>
        /// <returns>The size of the bottom right border.</returns>
        public static SizeF GetBorderSizeBottomRight(Graphics graphics, BorderSettings borderSettings)
        {
            // Same values as the top-left case, so the border is treated as symmetric.
            switch (borderSettings.BorderStyle)
            {
                case BorderStyle.Thin:
                    return new SizeF(ThinBorderWidth, ThinBorderWidth);

                case BorderStyle.Thick:
                    return new SizeF(ThickBorderWidth, ThickBorderWidth);

                case BorderStyle.Double:
                    return new SizeF(DoubleBorderWidth, DoubleBorderWidth);
            }
            // Styles without a border contribute no size.
            return SizeF.Empty;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Draws the border.
        /// </summary>
        /// <param name="graphics">The graphics object.</param>
        /// <param name="borderSettings">The border styling.</param>
        /// <param name="objectRectangle">The object (inner) size.</param>
        /// <param name="backgroundColor">The backgound color.</param>
        public static RectangleF DrawBorder(Graphics graphics, BorderSettings borderSettings, Color backgroundColor, RectangleF objectRectangle, float fontRatio)
        {
            // Only graphics is checked; borderSettings is dereferenced directly below.
            CheckParameter.ForNull(graphics, "graphics");

            RectangleF innerRectangle;
            // With BorderStyle.None no shadow, background or stroke is drawn, but the content
            // rectangle is still computed below.
            if (borderSettings.BorderStyle != BorderStyle.None)
            {
                RectangleF borderRectangle = objectRectangle;
                // Grow the stroke rectangle so the border surrounds the object: Thick adds 1 *
                // fontRatio per side, Double adds 4 * fontRatio (integer 9 / 2), Thin adds
                // nothing.
                if (borderSettings.BorderStyle == BorderStyle.Thick)
                {
                    borderRectangle.Inflate(ThinBorderWidth * fontRatio, ThinBorderWidth * fontRatio);
                }
                else if (borderSettings.BorderStyle == BorderStyle.Double)
                {
                    // DoubleBorderWidth / 2 is integer division done before the multiply, so at
                    // ratio 1 the growth is 4, not 4.5.
                    borderRectangle.Inflate(DoubleBorderWidth / 2 * fontRatio, DoubleBorderWidth / 2 * fontRatio);
                }

                // The shadow is painted first so the background fill and the border stroke cover
                // its overlap with the element.
                if (borderSettings.ShadowStyle != ShadowStyle.None)
                {
                    DrawShadow(graphics, borderRectangle, borderSettings, fontRatio);
                }
                // Color.Empty means no background fill; otherwise the fill takes its alpha from
                // the border's transparency setting.
                if (backgroundColor != Color.Empty)
                {
                    // The brush keeps the RGB of backgroundColor but replaces its alpha with the
                    // one derived from Transparency.
                    using (Brush brush = new SolidBrush(Color.FromArgb(TAColor.TransparencyToAlpha(borderSettings.Transparency), backgroundColor)))
                    {
                        graphics.FillRectangle(brush, borderRectangle);
                    }
                }

                // Each style helper receives the grown rectangle, so the stroke lands on the
                // enlarged outline.
                switch (borderSettings.BorderStyle)
                {
                    case BorderStyle.Thin:
                        DrawThinBorder(graphics, borderRectangle, borderSettings, fontRatio);
                        break;

                    case BorderStyle.Thick:
                        DrawThickBorder(graphics, borderRectangle, borderSettings, fontRatio);
                        break;

                    case BorderStyle.Double:
                        DrawDoubleBorder(graphics, borderRectangle, borderSettings, fontRatio);
                        break;
                }
            }

            // The content rectangle comes from the original object rectangle, not the grown one,
            // and shrinks by 4 * fontRatio per side for every style, e.g. (0,0,100,50) at ratio 1
            // becomes (4,4,92,42).
            innerRectangle = objectRectangle;
            innerRectangle.Inflate(-4 * fontRatio, -4 * fontRatio);

            return innerRectangle;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the offset required on the left for docking.
        /// </summary>
        /// <param name="borderSettings"></param>
        /// <returns></returns>
        public static int GetDockingOffsetLeft(BorderSettings borderSettings)
        {
            // Starts from the per-side border growth, then adds the shadow width only when that
            // side carries a shadow; e.g. Double with a Left shadow of width 5 yields 4 + 5 = 9.
            int result = GetDockingOffsetAny(borderSettings);

            // Only the flagged edge adds shadow width; the ShadowOffset trimming of
            // GetShadowBounds is not subtracted here.
            if ((borderSettings.ShadowStyle & ShadowStyle.Left) == ShadowStyle.Left)
            {
                result += borderSettings.ShadowWidth;
            }

            return result;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the offset required on the right for docking.
        /// </summary>
        /// <param name="borderSettings"></param>
        /// <returns></returns>
        public static int GetDockingOffsetRight(BorderSettings borderSettings)
        {
            // Same rule as the left offset, checked against the Right edge.
            int result = GetDockingOffsetAny(borderSettings);

            if ((borderSettings.ShadowStyle & ShadowStyle.Right) == ShadowStyle.Right)
            {
                result += borderSettings.ShadowWidth;
            }

            return result;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the offset required on the top for docking.
        /// </summary>
        /// <param name="borderSettings"></param>
        /// <returns></returns>
        public static int GetDockingOffsetTop(BorderSettings borderSettings)
        {
            // Same rule as the left offset, checked against the Top edge.
            int result = GetDockingOffsetAny(borderSettings);

            if ((borderSettings.ShadowStyle & ShadowStyle.Top) == ShadowStyle.Top)
            {
                result += borderSettings.ShadowWidth;
            }

            return result;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the offset required on the bottom for docking.
        /// </summary>
        /// <param name="borderSettings"></param>
        /// <returns></returns>
        public static int GetDockingOffsetBottom(BorderSettings borderSettings)
        {
            // Same rule as the left offset, checked against the Bottom edge.
            int result = GetDockingOffsetAny(borderSettings);
            if ((borderSettings.ShadowStyle & ShadowStyle.Bottom) == ShadowStyle.Bottom)
            {
                result += borderSettings.ShadowWidth;
            }

            return result;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Draws a thin border.
        /// </summary>
        /// <param name="graphics">The graphics object.</param>
        /// <param name="borderSettings">The border styling.</param>
        /// <param name="objectRectangle">The object (inner) size.</param>
        /// <param name="fontRatio">The font scaling ratio.</param>
        /// <returns>The inner rectangle of the border.</returns>
        private static RectangleF DrawThinBorder(Graphics graphics, RectangleF objectRectangle,
            BorderSettings borderSettings, float fontRatio)
        {
            // Copy made before drawing; it is shrunk by the pen width to give the area inside the
            // stroke.
            RectangleF result = objectRectangle;

            using (Pen pen = new Pen(borderSettings.BorderColor))
            {
                // The thin pen is exactly fontRatio wide and uses the default centre alignment, so
                // half of it falls outside the rectangle.
                pen.Width = fontRatio;
                graphics.DrawRectangle(pen, objectRectangle.X, objectRectangle.Y,
                    objectRectangle.Width, objectRectangle.Height);
                // Shrinks by the full pen width on each side, e.g. (0,0,100,50) at ratio 1 becomes
                // (1,1,98,48).
                result.Inflate(-pen.Width, -pen.Width);
            }

            return result;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Draws a thick border.
        /// </summary>
        /// <param name="graphics">The graphics object.</param>
        /// <param name="borderSettings">The border styling.</param>
        /// <param name="objectRectangle">The object (inner) size.</param>
        /// <param name="fontRatio">The font scaling ratio.</param>
        /// <returns>The inner rectangle of the border.</returns>
        private static RectangleF DrawThickBorder(Graphics graphics, RectangleF objectRectangle, 
            BorderSettings borderSettings, float fontRatio)
        {
            RectangleF result = objectRectangle;

            // Pen width is 3 * fontRatio, e.g. 3 at ratio 1.
            using (Pen pen = new Pen(borderSettings.BorderColor, ThickBorderWidth * fontRatio))
            {
                // Inset alignment keeps the whole stroke inside the rectangle, so it never spills
                // past the grown border bounds.
                pen.Alignment = PenAlignment.Inset;
                graphics.DrawRectangle(pen, objectRectangle.X, objectRectangle.Y,
                    objectRectangle.Width, objectRectangle.Height);
                // Removing the full pen width per side leaves exactly the area the inset stroke
                // does not cover.
                result.Inflate(-pen.Width, -pen.Width);
            }

            return result;
        }

        /// <summary>
        /// Shrinks by half the pen width so a centre-aligned pen of borderWidth lies entirely
        /// within the passed rectangle; the ref argument is read but not modified.
        /// </summary>
        private static RectangleF GetBorderRectangle(ref RectangleF objectRectangle, float borderWidth)
        {
            RectangleF result = objectRectangle;

            // E.g. a 9-wide pen gives a 4.5 inset per side, so the stroke's outer edge meets the
            // original outline.
            float borderOffset = borderWidth / 2.0f;
            result.Inflate(-borderOffset, -borderOffset);

            return result;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Draws a double border.
        /// </summary>
        /// <param name="graphics">The graphics object.</param>
        /// <param name="borderSettings">The border styling.</param>
        /// <param name="objectRectangle">The object (inner) size.</param>
        /// <param name="fontRatio">The font scaling ratio.</param>
        /// <returns>The inner rectangle of the border.</returns>
        private static RectangleF DrawDoubleBorder(Graphics graphics, RectangleF objectRectangle, 
            BorderSettings borderSettings, float fontRatio)
        {
            RectangleF result = objectRectangle;
            // Double pens cannot use inset alignment, so the rectangle is pulled in by half the
            // pen width instead.
            RectangleF borderRectangle = GetBorderRectangle(ref objectRectangle, DoubleBorderWidth * fontRatio);

            using (Pen pen = new Pen(borderSettings.BorderColor, DoubleBorderWidth * fontRatio))
            {
                // Splits the pen into two bands, each 40 % of its width, with a 20 % gap; at width
                // 9 that is two 3.6 bands around a 1.8 gap.
                pen.CompoundArray = new float[] { 0.0f, 0.4f, 0.6f, 1.0f };
                graphics.DrawRectangle(pen, borderRectangle.X, borderRectangle.Y,
                    borderRectangle.Width, borderRectangle.Height);
                // The inside rectangle drops the full pen width from the unshrunk input, matching
                // the inner edge of the inner band.
                result.Inflate(-pen.Width, -pen.Width);
            }

            return result;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Draws a graph object shadow.
        /// </summary>
        /// <param name="graphics">The drawing context.</param>
        /// <param name="objectRectangle">The outer bounds of the shadow.</param>
        /// <param name="borderSettings">The border styling.</param>
        private static void DrawShadow(Graphics graphics, RectangleF objectRectangle, BorderSettings borderSettings, float fontRatio)
        {
            // Settings-based shadows always use BorderColor2 and a fixed transparency of 50.
            DrawShadow(graphics, objectRectangle, borderSettings.BorderColor2, borderSettings.ShadowStyle,
                borderSettings.ShadowWidth, 50, fontRatio);
        }

        /// <summary>
        /// Dispatches on the Inner bit alone; the edge bits are interpreted by the chosen outer or
        /// inner routine.
        /// </summary>
        public static void DrawShadow(Graphics graphics, RectangleF objectRectangle, Color color, 
            ShadowStyle shadowStyle, int shadowWidth, int transparency, float fontRatio)
        {
            // No Inner bit: the shadow is painted outside objectRectangle, in the area
            // GetShadowBounds adds.
            if ((shadowStyle & ShadowStyle.Inner) == ShadowStyle.None)
            {
                DrawOuterShadow(graphics, objectRectangle, color, shadowStyle, shadowWidth, transparency, fontRatio);
            }
            else
            {
                DrawInnerShadow(graphics, objectRectangle, color, shadowStyle, shadowWidth, transparency, fontRatio);
            }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Draws a graph object outer shadow.
        /// </summary>
        /// <param name="graphics">The drawing context.</param>
        /// <param name="objectRectangle">The outer bounds of the shadow.</param>
        /// <param name="color">The shadow color.</param>
        /// <param name="shadowStyle">The shadow edges.</param>
        /// <param name="shadowWidth">The shadow width.</param>
        /// <param name="transparency">The shadow transparency.</param>
        /// <param name="fontRatio">The font scaling ratio.</param>
        public static void DrawOuterShadow(Graphics graphics, RectangleF objectRectangle, Color color,
            ShadowStyle shadowStyle, int shadowWidth, int transparency, float fontRatio)
        {
            // Outer extent of the shadow, including the corner trimming by ShadowOffset.
            RectangleF fullShadowRect = GetShadowBounds(shadowStyle, shadowWidth, objectRectangle);
            RectangleF innerControlRect = objectRectangle;
            // Pulled in by fontRatio so the solid shadow reaches slightly under the element's
            // edge, leaving no seam.
            innerControlRect.Inflate(-1 * fontRatio, -1 * fontRatio);

            // Blur band of 4 * fontRatio, halved when twice that exceeds shadowWidth; e.g. ratio 1
            // and width 5 gives 8 > 5, so blur becomes 2.
            float blur = 4 * fontRatio;
            if ((blur * 2) > shadowWidth)
            {
                blur /= 2;
            }

            // The solid part of the shadow stops blur short of the full bounds; the rest is
            // covered by the fading outlines below.
            RectangleF innerRect = fullShadowRect;
            innerRect.Inflate(-blur, -blur);
            // Copied before the +1 growth, so the outlines start from the exact solid boundary.
            RectangleF bgDrawRect = innerRect;
            // The extra pixel on width and height lets the solid fill meet the first outline
            // without a gap on the right and bottom.
            innerRect.Height += 1;
            innerRect.Width += 1;

            // One brush at the base transparency serves the solid part of the shadow.
            using (Brush brush = new SolidBrush(Color.FromArgb(TAColor.TransparencyToAlpha(transparency), color)))
            {
                // With the path's default alternate fill mode, the part where the two rectangles
                // overlap is left unfilled, so the shadow does not paint across the element
                // itself.
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddRectangle(innerRect);
                    path.AddRectangle(innerControlRect);
                    graphics.FillPath(brush, path);
                }
            }

            // Spreads the remaining range up to 100 over blur + 1 steps; e.g. transparency 50 and
            // blur 2 gives a step of about 16.7, so the outlines sit at about 66 and 83.
            float transparencyStep = (100.0f - transparency) / (blur + 1);
            float blurTransparency = transparency;

            // Each pass grows the outline by one unscaled pixel while blur drops by one, so a
            // fractional blur such as 2.5 still yields three outlines.
            while (blur > 0)
            {
                // Inflate by 1 moves every side out one pixel, giving successive rings around the
                // solid area.
                bgDrawRect.Inflate(1, 1);

                blurTransparency += transparencyStep;
                using (Pen pen2 = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                {
                    graphics.DrawRectangle(pen2, bgDrawRect.Left, bgDrawRect.Top, bgDrawRect.Width, bgDrawRect.Height);
                }
                blur -= 1;
            }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Draws a graph object inner shadow.
        /// </summary>
        /// <param name="graphics">The drawing context.</param>
        /// <param name="objectRectangle">The outer bounds of the shadow.</param>
        /// <param name="color">The shadow color.</param>
        /// <param name="shadowStyle">The shadow edges.</param>
        /// <param name="shadowWidth">The shadow width.</param>
        /// <param name="transparency">The shadow transparency.</param>
        /// <param name="fontRatio">The font scaling ratio.</param>
        public static void DrawInnerShadow(Graphics graphics, RectangleF objectRectangle, Color color,
            ShadowStyle shadowStyle, int shadowWidth, int transparency, float fontRatio)
        {
            // Inner shadows are drawn within the element, starting from its own rectangle rather
            // than from GetShadowBounds.
            RectangleF fullShadowRect = objectRectangle;
            // The number of flagged edges selects between a full frame, opposite strips, corner
            // shapes or a single strip.
            int numOfEdges = CountEdges(shadowStyle);

            // Shifts the shadow area right and down by fontRatio while keeping its size.
            fullShadowRect.X += fontRatio;
            fullShadowRect.Y += fontRatio;
            RectangleF innerRect = fullShadowRect;

            // Same blur rule as the outer shadow: 4 * fontRatio, halved when twice that exceeds
            // shadowWidth.
            float blur = 4 * fontRatio;
            if ((blur * 2) > shadowWidth)
            {
                blur /= 2;
            }

            // Fade step as in the outer shadow; blurTransparency carries the running value through
            // the loops.
            float transparencyStep = (100.0f - transparency) / (blur + 1);
            float blurTransparency = transparency;

            // The solid band is shadowWidth minus blur, so solid plus fading lines together span
            // shadowWidth; e.g. width 5 and blur 2 gives a 3-pixel solid band.
            float blurOffset = (shadowWidth - blur);
            innerRect.Inflate(-blurOffset, -blurOffset);

            using (Brush brush = new SolidBrush(Color.FromArgb(TAColor.TransparencyToAlpha(transparency), color)))
            {
                // All four edges: fill the frame between the shifted rectangle and its inset copy,
                // then draw fading outlines further inward.
                if (numOfEdges == 4)
                {
                    // Alternate fill of the two rectangles paints only the band between them.
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddRectangle(fullShadowRect);
                        path.AddRectangle(innerRect);
                        graphics.FillPath(brush, path);
                    }

                    // Each pass draws the current inner outline and then shrinks it by fontRatio;
                    // it stops after blur passes or once the rectangle is 2 wide or high.
                    while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
                    {
                        blurTransparency += transparencyStep;
                        using (Pen pen2 = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                        {
                            graphics.DrawRectangle(pen2, innerRect.Left, innerRect.Top, innerRect.Width, innerRect.Height);
                        }
                        innerRect.Inflate(-fontRatio, -fontRatio);
                        blur--;
                    }
                }
                else
                {
                    // For two-edge corners the start edge picks which L shape is drawn; for a
                    // single edge it is that edge.
                    ShadowStyle startEdge = GetStartEdge(shadowStyle);
                    switch (numOfEdges)
                    {
                        case 3:
                            break;

                        case 2:
                            int pen = 0;
                            Color[] penColor = new Color[] { Color.Blue, Color.Red, Color.Green, Color.Yellow, Color.Teal };

                            // Opposite edges are two separate strips; the helpers receive copies
                            // of blur and innerRect, so the second strip starts with the same
                            // values as the first.
                            if ((shadowStyle & (ShadowStyle.Left | ShadowStyle.Right)) == (ShadowStyle.Left | ShadowStyle.Right))
                            {
                                DrawInnerShadowLeft(graphics, color, transparencyStep, blur, blurTransparency, blurOffset, fullShadowRect, innerRect, brush);
                                DrawInnerShadowRight(graphics, color, transparencyStep, blur, blurTransparency, blurOffset, fullShadowRect, innerRect, brush);
                                break;
                            }
                            // Top plus bottom, handled the same way as left plus right.
                            if ((shadowStyle & (ShadowStyle.Top | ShadowStyle.Bottom)) == (ShadowStyle.Top | ShadowStyle.Bottom))
                            {
                                DrawInnerShadowTop(graphics, color, transparencyStep, blur, blurTransparency, blurOffset, fullShadowRect, innerRect, brush);
                                DrawInnerShadowBottom(graphics, color, transparencyStep, blur, blurTransparency, blurOffset, fullShadowRect, innerRect, brush);
                                break;
                            }

                            // Adjacent edges: GetStartEdge returns Left for Left+Top, Top for
                            // Top+Right, Right for Right+Bottom and Bottom for Bottom+Left, and
                            // each case covers that pair.
                            switch (startEdge)
                            {
                                case ShadowStyle.Left:
                                    // Six-point polygon tracing an L covering the left and top
                                    // strips, blurOffset thick, plus one extra pixel.
                                    PointF[] points = new PointF[6];

                                    // E.g. full (1,1,100,50) with blurOffset 3 gives
                                    // (1,51),(1,1),(101,1),(101,5),(4,5),(5,51).
                                    points[0] = new PointF(fullShadowRect.Left, fullShadowRect.Bottom);
                                    points[1] = new PointF(fullShadowRect.Left, fullShadowRect.Top);
                                    points[2] = new PointF(fullShadowRect.Right, fullShadowRect.Top);
                                    points[3] = new PointF(fullShadowRect.Right, fullShadowRect.Top + blurOffset + 1);
                                    points[4] = new PointF(fullShadowRect.Left + blurOffset, fullShadowRect.Top + blurOffset + 1);
                                    points[5] = new PointF(fullShadowRect.Left + blurOffset + 1, fullShadowRect.Bottom);
                                    graphics.FillPolygon(brush, points);

                                    // In these corner branches innerTop and innerBottom carry x
                                    // coordinates and innerLeft and innerRight carry y coordinates
                                    // of the fading polyline.
                                    float innerTop = fullShadowRect.Left + blurOffset;
                                    float innerBottom = fullShadowRect.Right;
                                    float innerLeft = fullShadowRect.Top + blurOffset;
                                    float innerRight = fullShadowRect.Bottom;

                                    // Per-pass deltas: here the vertical leg moves right and the
                                    // horizontal leg moves down one pixel, following the L inward.
                                    float leftOffset = 1;
                                    float topOffset = 1;
                                    float rightOffset = 0;
                                    float bottomOffset = 0;

                                    // innerRect is shrunk only as a stop condition, ending the
                                    // fade if the element is too small.
                                    while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
                                    {
                                        innerTop += leftOffset;
                                        innerBottom += rightOffset;
                                        innerLeft += topOffset;
                                        innerRight += bottomOffset;

                                        // Each pass sends the polyline coordinates to the
                                        // System.Diagnostics trace listeners.
                                        Trace.WriteLine("Draw lines left " + innerTop + " top " + innerLeft + " right " + innerBottom + " bottom " + innerRight);
                                        blurTransparency += transparencyStep;
                                        using (Pen pen2 = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                                        {
                                            points = new PointF[3];
                                            points[0] = new PointF(innerTop, innerRight);
                                            points[1] = new PointF(innerTop, innerLeft);
                                            points[2] = new PointF(innerBottom, innerLeft);
                                            graphics.DrawLines(pen2, points);
                                        }
                                        // Steps by one unscaled pixel, matching the one-pixel
                                        // moves of the polyline.
                                        innerRect.Inflate(-1, -1);
                                        blur--;
                                        pen++;
                                    }
                                    break;

                                // Top plus Right: the L covers the top strip and the right strip.
                                case ShadowStyle.Top:
                                    points = new PointF[6];

                                    points[0] = new PointF(fullShadowRect.Left, fullShadowRect.Top);
                                    points[1] = new PointF(fullShadowRect.Right, fullShadowRect.Top);
                                    points[2] = new PointF(fullShadowRect.Right, fullShadowRect.Bottom);
                                    points[3] = new PointF(fullShadowRect.Right - blurOffset, fullShadowRect.Bottom);
                                    points[4] = new PointF(fullShadowRect.Right - blurOffset, fullShadowRect.Top + blurOffset + 1);
                                    points[5] = new PointF(fullShadowRect.Left, fullShadowRect.Top + blurOffset + 1);
                                    graphics.FillPolygon(brush, points);

                                    // Horizontal leg runs from the left edge at y = Top +
                                    // blurOffset; vertical leg sits at x = Right - blurOffset and
                                    // runs down to the bottom.
                                    innerTop = fullShadowRect.Left;
                                    innerBottom = fullShadowRect.Right - blurOffset;
                                    innerLeft = fullShadowRect.Top + blurOffset;
                                    innerRight = fullShadowRect.Bottom;

                                    // Horizontal leg moves down and vertical leg moves left one
                                    // pixel per pass.
                                    leftOffset = 0;
                                    topOffset = 1;
                                    rightOffset = -1;
                                    bottomOffset = 0;

                                    while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
                                    {
                                        innerTop += leftOffset;
                                        innerBottom += rightOffset;
                                        innerLeft += topOffset;
                                        innerRight += bottomOffset;

                                        Trace.WriteLine("Draw lines left " + innerTop + " top " + innerLeft + " right " + innerBottom + " bottom " + innerRight);
                                        blurTransparency += transparencyStep;
                                        using (Pen pen2 = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                                        {
                                            points = new PointF[3];
                                            points[0] = new PointF(innerTop, innerLeft);
                                            points[1] = new PointF(innerBottom, innerLeft);
                                            points[2] = new PointF(innerBottom, innerRight);
                                            graphics.DrawLines(pen2, points);
                                        }
                                        innerRect.Inflate(-1, -1);
                                        blur--;
                                        pen++;
                                    }

                                    break;

                                // Bottom plus Left: the L covers the left strip and the bottom
                                // strip.
                                case ShadowStyle.Bottom:
                                    points = new PointF[6];

                                    points[0] = new PointF(fullShadowRect.Left, fullShadowRect.Top);
                                    points[1] = new PointF(fullShadowRect.Left + blurOffset, fullShadowRect.Top);
                                    points[2] = new PointF(fullShadowRect.Left + blurOffset, fullShadowRect.Bottom - blurOffset + 1);
                                    points[3] = new PointF(fullShadowRect.Right, fullShadowRect.Bottom - blurOffset + 1);
                                    points[4] = new PointF(fullShadowRect.Right, fullShadowRect.Bottom);
                                    points[5] = new PointF(fullShadowRect.Left, fullShadowRect.Bottom);
                                    graphics.FillPolygon(brush, points);

                                    // Vertical leg at x = Left + blurOffset from the top;
                                    // horizontal leg at y = Bottom - blurOffset to the right edge.
                                    innerTop = fullShadowRect.Left + blurOffset;
                                    innerBottom = fullShadowRect.Right;
                                    innerLeft = fullShadowRect.Top;
                                    innerRight = fullShadowRect.Bottom - blurOffset;

                                    leftOffset = 1;
                                    topOffset = 0;
                                    rightOffset = 0;
                                    bottomOffset = -1;

                                    while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
                                    {
                                        innerTop += leftOffset;
                                        innerBottom += rightOffset;
                                        innerLeft += topOffset;
                                        innerRight += bottomOffset;

                                        Trace.WriteLine("Draw lines left " + innerTop + " top " + innerLeft + " right " + innerBottom + " bottom " + innerRight);
                                        blurTransparency += transparencyStep;
                                        using (Pen pen2 = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                                        {
                                            points = new PointF[3];
                                            points[0] = new PointF(innerTop, innerLeft);
                                            points[1] = new PointF(innerTop, innerRight);
                                            points[2] = new PointF(innerBottom, innerRight);
                                            graphics.DrawLines(pen2, points);
                                        }
                                        innerRect.Inflate(-1, -1);
                                        blur--;
                                        pen++;
                                    }
                                    break;

                                // Right plus Bottom: the L covers the right strip and the bottom
                                // strip.
                                case ShadowStyle.Right:
                                    points = new PointF[6];

                                    points[0] = new PointF(fullShadowRect.Left, fullShadowRect.Bottom - blurOffset);
                                    points[1] = new PointF(fullShadowRect.Right - blurOffset, fullShadowRect.Bottom - blurOffset);
                                    points[2] = new PointF(fullShadowRect.Right - blurOffset, fullShadowRect.Top);
                                    points[3] = new PointF(fullShadowRect.Right, fullShadowRect.Top);
                                    points[4] = new PointF(fullShadowRect.Right, fullShadowRect.Bottom);
                                    points[5] = new PointF(fullShadowRect.Left, fullShadowRect.Bottom);
                                    graphics.FillPolygon(brush, points);

                                    // Vertical leg at x = Right - blurOffset, horizontal leg at y
                                    // = Bottom - blurOffset; both move up and left one pixel per
                                    // pass.
                                    innerTop = fullShadowRect.Left;
                                    innerBottom = fullShadowRect.Right - blurOffset;
                                    innerLeft = fullShadowRect.Top;
                                    innerRight = fullShadowRect.Bottom - blurOffset;

                                    leftOffset = 0;
                                    topOffset = 0;
                                    rightOffset = -1;
                                    bottomOffset = -1;

                                    while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
                                    {
                                        innerTop += leftOffset;
                                        innerBottom += rightOffset;
                                        innerLeft += topOffset;
                                        innerRight += bottomOffset;

                                        Trace.WriteLine("Draw lines left " + innerTop + " top " + innerLeft + " right " + innerBottom + " bottom " + innerRight);
                                        blurTransparency += transparencyStep;
                                        using (Pen pen2 = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                                        {
                                            points = new PointF[3];
                                            points[0] = new PointF(innerTop, innerRight);
                                            points[1] = new PointF(innerBottom, innerRight);
                                            points[2] = new PointF(innerBottom, innerLeft);
                                            graphics.DrawLines(pen2, points);
                                        }
                                        innerRect.Inflate(-1, -1);
                                        blur--;
                                        pen++;
                                    }
                                    break;
                            }
                            break;

                        // A single edge is drawn by the matching strip helper.
                        case 1:
                            switch (startEdge)
                            {
                                case ShadowStyle.Left:
                                    DrawInnerShadowLeft(graphics, color, transparencyStep, blur, blurTransparency, blurOffset, fullShadowRect, innerRect, brush);
                                    break;

                                case ShadowStyle.Top:
                                    DrawInnerShadowTop(graphics, color, transparencyStep, blur, blurTransparency, blurOffset, fullShadowRect, innerRect, brush);
                                    break;

                                case ShadowStyle.Bottom:
                                    DrawInnerShadowBottom(graphics, color, transparencyStep, blur, blurTransparency, blurOffset, fullShadowRect, innerRect, brush);
                                    break;

                                case ShadowStyle.Right:
                                    DrawInnerShadowRight(graphics, color, transparencyStep, blur, blurTransparency, blurOffset, fullShadowRect, innerRect, brush);
                                    break;
                            }

                            break;
                    }
                }
                if (numOfEdges != 4 && (shadowStyle & (ShadowStyle.Top | ShadowStyle.Right | ShadowStyle.Left | ShadowStyle.Bottom)) == (ShadowStyle.Top | ShadowStyle.Right | ShadowStyle.Left | ShadowStyle.Bottom))
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddRectangle(fullShadowRect);
                        path.AddRectangle(innerRect);
                        graphics.FillPath(brush, path);
                    }
                }
            }
        }

        /// <summary>
        /// Fills a solid strip of initialShadowWidth along the right edge, then draws fading
        /// vertical lines moving left one pixel per pass from the strip's inner edge.
        /// </summary>
        private static void DrawInnerShadowRight(Graphics graphics, Color color, float transparencyStep, float blur, float blurTransparency, float initialShadowWidth, RectangleF fullShadowRect, RectangleF innerRect, Brush brush)
        {
            // Strip spans the full height, from Right - initialShadowWidth to Right.
            RectangleF shadowRect = new RectangleF(fullShadowRect.Right - initialShadowWidth, fullShadowRect.Top, initialShadowWidth, fullShadowRect.Height);

            graphics.FillRectangle(brush, shadowRect);

            // The first fading line lies on the strip's inner edge.
            PointF pt1 = new PointF(fullShadowRect.Right - initialShadowWidth, fullShadowRect.Top);
            PointF pt2 = new PointF(fullShadowRect.Right - initialShadowWidth, fullShadowRect.Bottom);

            // Per-pass move: one pixel left, no vertical change.
            int mod1 = -1;
            int mod2 = 0;

            // blur and innerRect are value copies, so counting them down here does not affect the
            // caller.
            while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
            {
                blurTransparency += transparencyStep;
                using (Pen pen = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                {
                    graphics.DrawLine(pen, pt1, pt2);
                }
                innerRect.Inflate(-1, -1);
                blur--;
                pt1 = new PointF(pt1.X + mod1, pt1.Y + mod2);
                pt2 = new PointF(pt2.X + mod1, pt2.Y + mod2);
            }
        }

        /// <summary>
        /// Same pattern as the right strip, along the bottom edge with lines moving up.
        /// </summary>
        private static void DrawInnerShadowBottom(Graphics graphics, Color color, float transparencyStep, float blur, float blurTransparency, float initialShadowWidth, RectangleF fullShadowRect, RectangleF innerRect, Brush brush)
        {
            RectangleF shadowRect = new RectangleF(fullShadowRect.Left, fullShadowRect.Bottom - initialShadowWidth, fullShadowRect.Width, initialShadowWidth);

            graphics.FillRectangle(brush, shadowRect);

            // Horizontal line across the full width at the strip's top edge.
            PointF pt1 = new PointF(fullShadowRect.Left, fullShadowRect.Bottom - initialShadowWidth);
            PointF pt2 = new PointF(fullShadowRect.Right, fullShadowRect.Bottom - initialShadowWidth);

            int mod1 = 0;
            int mod2 = -1;

            while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
            {
                blurTransparency += transparencyStep;
                using (Pen pen = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                {
                    graphics.DrawLine(pen, pt1, pt2);
                }
                innerRect.Inflate(-1, -1);
                blur--;
                pt1 = new PointF(pt1.X + mod1, pt1.Y + mod2);
                pt2 = new PointF(pt2.X + mod1, pt2.Y + mod2);
            }
        }

        /// <summary>
        /// Same pattern along the top edge; lines start below the strip and move down.
        /// </summary>
        private static void DrawInnerShadowTop(Graphics graphics, Color color, float transparencyStep, float blur, float blurTransparency, float initialShadowWidth, RectangleF fullShadowRect, RectangleF innerRect, Brush brush)
        {
            RectangleF shadowRect = new RectangleF(fullShadowRect.Left, fullShadowRect.Top, fullShadowRect.Width, initialShadowWidth);

            graphics.FillRectangle(brush, shadowRect);

            // Starts at Top + initialShadowWidth, the lower edge of the solid strip.
            PointF pt1 = new PointF(fullShadowRect.Left, fullShadowRect.Top + initialShadowWidth);
            PointF pt2 = new PointF(fullShadowRect.Right, fullShadowRect.Top + initialShadowWidth);

            int mod1 = 0;
            int mod2 = 1;

            while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
            {
                blurTransparency += transparencyStep; 
                using (Pen pen = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                {
                    graphics.DrawLine(pen, pt1, pt2);
                }
                innerRect.Inflate(-1, -1);
                blur--;
                pt1 = new PointF(pt1.X + mod1, pt1.Y + mod2);
                pt2 = new PointF(pt2.X + mod1, pt2.Y + mod2);
            }
        }

        /// <summary>
        /// Same pattern along the left edge; lines start right of the strip and move right.
        /// </summary>
        private static void DrawInnerShadowLeft(Graphics graphics, Color color, float transparencyStep, float blur, float blurTransparency, float initialShadowWidth, RectangleF fullShadowRect, RectangleF innerRect, Brush brush)
        {
            RectangleF shadowRect = new RectangleF(fullShadowRect.Left, fullShadowRect.Top, initialShadowWidth, fullShadowRect.Height);

            graphics.FillRectangle(brush, shadowRect);

            // Starts at Left + initialShadowWidth, the right edge of the solid strip.
            PointF pt1 = new PointF(fullShadowRect.Left + initialShadowWidth, fullShadowRect.Top);
            PointF pt2 = new PointF(fullShadowRect.Left + initialShadowWidth, fullShadowRect.Bottom);

            int mod1 = 1;
            int mod2 = 0;

            while (blur > 0 && innerRect.Width > 2 && innerRect.Height > 2)
            {
                blurTransparency += transparencyStep;
                using (Pen pen = new Pen(Color.FromArgb(TAColor.TransparencyToAlpha((int)blurTransparency), color)))
                {
                    graphics.DrawLine(pen, pt1, pt2);
                }
                innerRect.Inflate(-1, -1);
                blur--;
                pt1 = new PointF(pt1.X + mod1, pt1.Y + mod2);
                pt2 = new PointF(pt2.X + mod1, pt2.Y + mod2);
            }
        }

        /// <summary>
        /// Counts the four edge flags set in the style, 0 to 4; the Inner bit is not counted.
        /// </summary>
        private static int CountEdges(ShadowStyle shadowStyle)
        {
            int result = 0;

            if ((shadowStyle & ShadowStyle.Top) == ShadowStyle.Top)
            {
                result += 1;
            }
            if ((shadowStyle & ShadowStyle.Bottom) == ShadowStyle.Bottom)
            {
                result += 1;
            }
            if ((shadowStyle & ShadowStyle.Left) == ShadowStyle.Left)
            {
                result += 1;
            }
            if ((shadowStyle & ShadowStyle.Right) == ShadowStyle.Right)
            {
                result += 1;
            }

            return result;
        }

        /// <summary>
        /// Searches Left, Top, Right, Bottom for the first set edge; if that is Left it walks
        /// backward through Bottom, Right, Top while those are set, e.g. Left+Bottom gives Bottom
        /// and Left+Top gives Left.
        /// </summary>
        private static ShadowStyle GetStartEdge(ShadowStyle shadowStyle)
        {
            ShadowStyle result = ShadowStyle.None;

            // Search starts at Left, the point where the clockwise cycle wraps.
            ShadowStyle shadowStyle2 = ShadowStyle.Left;

            // Stops when the cycle returns to Left after Bottom, so each edge is tested at most
            // once.
            while (shadowStyle2 != ShadowStyle.None)
            {
                if ((shadowStyle & shadowStyle2) != ShadowStyle.None)
                {
                    result = shadowStyle2;
                    break;
                }
                shadowStyle2 = NextEdge(shadowStyle2);
                // Reaching Left again means every edge was tested without a match, leaving the
                // result None.
                if ((shadowStyle2 & ShadowStyle.Left) == ShadowStyle.Left)
                {
                    shadowStyle2 = ShadowStyle.None;
                }
            }

            // The backward walk ends only at an unset edge, so a style with all four edges would
            // not terminate; DrawInnerShadow calls this only when fewer than four are set.
            if (result == ShadowStyle.Left)
            {
                shadowStyle2 = PreviousEdge(ShadowStyle.Left);
                // E.g. Left+Bottom: Bottom is set so the result becomes Bottom, then Right is
                // unset and the walk stops.
                while (shadowStyle2 != ShadowStyle.None)
                {
                    if ((shadowStyle & shadowStyle2) != ShadowStyle.None)
                    {
                        result = shadowStyle2;
                        shadowStyle2 = PreviousEdge(shadowStyle2);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Clockwise step Top to Right to Bottom to Left to Top; the Top bit is tested first when
        /// several are set, and a value with no edge bit comes back unchanged.
        /// </summary>
        private static ShadowStyle NextEdge(ShadowStyle edge)
        {
            if ((edge & ShadowStyle.Top) == ShadowStyle.Top)
            {
                return ShadowStyle.Right;
            }
            else if ((edge & ShadowStyle.Right) == ShadowStyle.Right)
            {
                return ShadowStyle.Bottom;
            }
            else if ((edge & ShadowStyle.Bottom) == ShadowStyle.Bottom)
            {
                return ShadowStyle.Left;
            }
            else if ((edge & ShadowStyle.Left) == ShadowStyle.Left)
            {
                return ShadowStyle.Top;
            }
            return edge;
        }

        /// <summary>
        /// Counter-clockwise step, the inverse of NextEdge, with the same test order and fallback.
        /// </summary>
        private static ShadowStyle PreviousEdge(ShadowStyle edge)
        {
            if ((edge & ShadowStyle.Top) == ShadowStyle.Top)
            {
                return ShadowStyle.Left;
            }
            else if ((edge & ShadowStyle.Right) == ShadowStyle.Right)
            {
                return ShadowStyle.Top;
            }
            else if ((edge & ShadowStyle.Bottom) == ShadowStyle.Bottom)
            {
                return ShadowStyle.Right;
            }
            else if ((edge & ShadowStyle.Left) == ShadowStyle.Left)
            {
                return ShadowStyle.Bottom;
            }
            return edge;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the inside rectangle of a border.
        /// </summary>
        /// <param name="graphics">The drawing context.</param>
        /// <param name="borderSettings">The border styling.</param>
        /// <param name="objectRectangle">The object (inner) size.</param>
        /// <returns>The inside rectangle of the border.</returns>
        public static RectangleF GetInsideRectangle(Graphics graphics, BorderSettings borderSettings,
            RectangleF objectRectangle)
        {
            // An empty rectangle is returned as is rather than shrunk.
            if (objectRectangle.IsEmpty)
            {
                return objectRectangle;
            }
            RectangleF result = objectRectangle;
            // Fixed 4-pixel inset per side, unscaled and independent of the border style.
            result.Inflate(-4, -4);
            return result;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Gets the offset required for docking.
        /// </summary>
        /// <param name="borderSettings"></param>
        /// <returns></returns>
        private static int GetDockingOffsetAny(BorderSettings borderSettings)
        {
            // Extra space per side taken by the border outside the object rectangle, matching
            // DrawBorder's growth at fontRatio 1.
            int doubleThickBorderWidth = 0;

            if (borderSettings.BorderStyle == BorderStyle.Thick)
            {
                doubleThickBorderWidth = ThinBorderWidth;
            }
            else if (borderSettings.BorderStyle == BorderStyle.Double)
            {
                // Integer division gives 4, the same value DrawBorder uses before scaling.
                doubleThickBorderWidth = DoubleBorderWidth / 2;
            }

            return doubleThickBorderWidth;
        }
    }
}
