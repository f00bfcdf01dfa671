using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Drawing.Text;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General.RichText
{
    public static class RichTextHandler
    {
        /// <summary>
        /// The maximum number of colors per package
        /// </summary>
        public static int MaxColorCount = 32;

        #region Private Fields

        // the header
        private const string RtfHeader = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033";

        // the preamble to start the document area
        private const string RtfDocumentPre = "\\viewkind4\\uc1\\pard\\cf1\\f0\\fs20";
        private const string RtfDocumentPreNoFont = "\\viewkind4\\uc1\\pard\\cf1\\fs20";

        // the postamble to close the document area
        private const string RtfDocumentPost = "\\cf0\\fs17}";

        // the marker for a color table label
        private const string ColorTableLabel = "{\\colortbl";

        // the font character set command
        private const string RtfCommandFontCharacterSet = "fcharset";

        // the reference font used while reading a font table
        private const int DefaultReferenceFont = 4;

        // the color index used for the highlight of a packaged document
        private const int BackgroundColorIndex = 2;

        // indexes of the commands in the command list
        private const int RtfCommandIndexHideTextAfter = 0;
        private const int RtfCommandIndexInBodyOfDocument = 1;
        private const int RtfCommandIndexShowTextAfter = 2;
        private const int RtfCommandIndexChangeTextAccordingToAlphabet = 3;
        private const int RtfCommandIndexFontSelect = 4;
        private const int RtfCommandIndexFontTable = 5;
        private const int RtfCommandIndexColorTable = 6;
        private const int RtfCommandIndexRedValue = 7;
        private const int RtfCommandIndexGreenValue = 8;
        private const int RtfCommandIndexBlueValue = 9;
        private const int RtfCommandIndexTabSize = 10;
        private const int RtfCommandIndexSuperscript = 11;
        private const int RtfCommandIndexSubscript = 12;
        private const int RtfCommandIndexNoSuperscript = 13;
        private const int RtfCommandIndexLineBreak = 14;
        private const int RtfCommandIndexIntegral = 15;
        private const int RtfCommandIndexOptionalPicture = 16;
        private const int RtfCommandIndexOptionalText = 17;
        private const int RtfCommandIndexFontCharacterSet = 18;
        private const int RtfCommandIndexLongForm = 20;
        private const int RtfCommandIndexInkLongForm = 21;
        private const int RtfCommandIndexRichText = 22;
        private const int RtfCommandIndexOptionalText2 = 23;
        private const int RtfCommandIndexHexadecimaleChar = 24;
        private const int RtfCommandIndexFontOutlineLine = 25;
        private const int RtfCommandIndexBoldOff = 26;
        private const int RtfCommandIndexItalicOff = 27;
        private const int RtfCommandIndexSubscriptHalf = 28;
        private const int RtfCommandIndexSuperscriptHalf = 29;
        private const int RtfCommandIndexAlignCenter = 30;
        private const int RtfCommandIndexAlignNear = 31;
        private const int RtfCommandIndexAlignFar = 32;
        private const int RtfCommandIndexParagraph = 33;
        private const int RtfCommandIndexItalicOn = 34;
        private const int RtfCommandIndexBoldOn = 35;
        private const int RtfCommandIndexTab = 36;
        private const int RtfCommandIndexFontSize = 37;
        private const int RtfCommandIndexColorIndex = 38;
        private const int RtfCommandIndexSymbolChar = 39;
        private const int RtfCommandIndexFontSelection = 40;
        private const int RtfCommandIndexPlot = 42;
        private const int RtfCommandIndexSymbol = 43;
        private const int RtfCommandIndexPicture = 45;
        private const int CommandsIndexImageTypeDeviceDependentBitmap = 46;
        private const int CommandsIndexBitmapBitsPerPixel = 47;
        private const int CommandsIndexBitmapPlanes = 48;
        private const int CommandsIndexBitmapWidthInBytes = 49;
        private const int CommandsIndexBitmapWidth = 50;
        private const int CommandsIndexBitmapHeight = 51;
        private const int CommandsIndexTaSymbol = 52;
        private const int RtfCommandUnderlineOn = 53;
        private const int RtfCommandUnderlineOff = 54;

        // reference fonts
        private static readonly FontSettings[] ReferenceFonts =
        {
            new FontSettings("Arial", 10.0f, FontStyle.Regular),
            new FontSettings("Times New Roman", 10.0f, FontStyle.Regular),
            new FontSettings("Symbol", 10.0f, FontStyle.Regular),
            new FontSettings("RheoPlotSym", 10.0f, FontStyle.Regular),
            new FontSettings("Arial", 10.0f, FontStyle.Regular)
        };

        private static readonly Color[] ColorTable =
        {
            Color.Black, Color.Blue, Color.Green, Color.Red, Color.FromArgb(0, 200, 255), //5
            Color.Magenta, Color.FromArgb(255, 200, 0), Color.FromArgb(0, 0, 128), Color.FromArgb(0, 128, 0), Color.FromArgb(128, 0, 0), //10
            Color.FromArgb(0, 128, 128), Color.FromArgb(128, 0, 128), Color.FromArgb(128, 128, 0), Color.DarkGray, Color.LightGray, //15
            Color.White
        };

        // characters that need escaping with "\"
        public static char[] EscapedCharacters = new char[] { '\\', '{', '}', ';', '|', ' ' };

        // terminating characters when reading a numeric value
        private static readonly char[] TerminatingCharacters = new char[] { '\\', '{', '}', ';', ' ', '\n', '\r' };

        #endregion //Private Fields

        #region Drawing Methods

        /// <summary>
        /// Draw a rich text string x pixels from the left (pixels)
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="startPosition">where to draw</param>
        /// <param name="text">the full rich text block</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="foregroundColor">foreground color so userr can override default</param>
        /// <param name="backgroundColor">background color so user can fill background</param>
        /// <param name="textBounds">the bounds of the text, to be filled with the background color, and for use with justification.</param>
        /// <param name="inFlag">whether to force special attributes.</param>
        /// <param name="overrideFont">select this font as the font to use.</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static SizeF Draw(
            Graphics graphics,
            PointF startPosition,
            string text,
            int rotate,
            ColorOverride foregroundColor,
            ColorOverride backgroundColor,
            RectangleF textBounds,
            RichTextProcessingStates inFlag,
            Font overrideFont)
        {
            return Draw(graphics, startPosition, text, rotate, foregroundColor, backgroundColor, textBounds, inFlag, overrideFont, StringAlignment.Near, StringAlignment.Near);
        }

        /// <summary>
        /// Draw a rich text string x pixels from the left (pixels)
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="startPosition">where to draw</param>
        /// <param name="text">the full rich text block</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="foregroundColor">foreground color so userr can override default</param>
        /// <param name="backgroundColor">background color so user can fill background</param>
        /// <param name="textBounds">the bounds of the text, to be filled with the background color, and for use with justification.</param>
        /// <param name="inFlag">whether to force special attributes.</param>
        /// <param name="overrideFont">select this font as the font to use.</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static SizeF Draw(
            Graphics graphics,
            PointF startPosition,
            string text,
            int rotate,
            ColorOverride foregroundColor,
            ColorOverride backgroundColor,
            Rectangle textBounds,
            RichTextProcessingStates inFlag,
            Font overrideFont)
        {
            return Draw(graphics, startPosition, text, rotate, foregroundColor, backgroundColor, new RectangleF(textBounds.X, textBounds.Y, textBounds.Width, textBounds.Height), inFlag, overrideFont, StringAlignment.Near, StringAlignment.Near);
        }

        /// <summary>
        /// Draw a rich text string x pixels from the left (pixels)
        /// Assume horizontal and vertical alignments are near
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="startPosition">where to draw</param>
        /// <param name="text">the full rich text block</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="foregroundColor">foreground color so user can override default</param>
        /// <param name="backgroundColor">background color so user can fill background</param>
        /// <param name="textBounds">the bounds of the text, to be filled with the background color, and for use with justification.</param>
        /// <param name="inFlag">whether to force special attributes.</param>
        /// <param name="overrideFont">select this font as the font to use.</param>
        /// <param name="horizontalAlignment">near, or center, or far</param>
        /// <param name="verticalAlignment">near, or center, or far</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static SizeF Draw(
            Graphics graphics,
            PointF startPosition,
            string text,
            int rotate,
            ColorOverride foregroundColor,
            ColorOverride backgroundColor,
            Rectangle textBounds,
            RichTextProcessingStates inFlag,
            Font overrideFont,
            StringAlignment horizontalAlignment,
            StringAlignment verticalAlignment)
        {
            return Draw(
                    graphics,
                    startPosition,
                    text,
                    rotate,
                    foregroundColor,
                    backgroundColor,
                    new RectangleF(textBounds.X, textBounds.Y, textBounds.Width, textBounds.Height),
                    inFlag,
                    overrideFont,
                    horizontalAlignment,
                    verticalAlignment);
        }

        /// <summary>
        /// Draw a rich text string x pixels from the left (pixels)
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="startPosition">where to draw</param>
        /// <param name="text">the full rich text block</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="foregroundColor">foreground color so userr can override default</param>
        /// <param name="backgroundColor">background color so user can fill background</param>
        /// <param name="textBounds">the bounds of the text, to be filled with the background color, and for use with justification.</param>
        /// <param name="inFlag">whether to force special attributes.</param>
        /// <param name="overrideFont">select this font as the font to use.</param>
        /// <param name="horizontalAlignment">near, or center, or far</param>
        /// <param name="verticalAlignment">near, or center, or far</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static SizeF Draw(
            Graphics graphics,
            PointF startPosition,
            String text,
            int rotate,
            ColorOverride foregroundColor,
            ColorOverride backgroundColor,
            RectangleF textBounds,
            RichTextProcessingStates inFlag,
            Font overrideFont,
            StringAlignment horizontalAlignment,
            StringAlignment verticalAlignment)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(text, "text");
            CheckAlignment(horizontalAlignment, verticalAlignment);

            // An empty string draws nothing and reports a zero size. Null throws instead.
            if (text.Length == 0)
            {
                return new SizeF(0.0f, 0.0f);
            }

            RichTextBuffer master = AllocateMasterBuffer(rotate, foregroundColor, inFlag, overrideFont, horizontalAlignment, verticalAlignment);

            // Wrapping and alignment use the bounds width only for unrotated text. Rotated text is
            // laid out with no width limit.
            ParseAndPosition(graphics, text, (rotate == 0) ? textBounds.Width : 0.0f, master);

            // With no bounds width, the background and justification use the measured size at the
            // start position.
            if (textBounds.Width.IsZeroish())
            {
                textBounds = new RectangleF(new PointF(startPosition.X, startPosition.Y), new SizeF(master.XRange, master.YRange));
            }

            DrawInternal(graphics, startPosition, master.RichTextCollection, backgroundColor, master.Angle, textBounds);

            return new SizeF(master.XRange, master.YRange);
        }

        /// <summary>
        /// Draw a rich text string x pixels from the left (pixels)
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="startPosition">where to draw</param>
        /// <param name="richTextRecords">the parsed objects to draw</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="backgroundColor">background color so user can fill background</param>
        /// <param name="textBounds">the bounds of the text, to be filled with the background color, and for use with justification.</param>
        public static void Draw(Graphics graphics, PointF startPosition, RichTextRecordCollection richTextRecords, int rotate, ColorOverride backgroundColor, RectangleF textBounds)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(richTextRecords, "richTextRecords");

            DrawInternal(graphics, startPosition, richTextRecords, backgroundColor, FixAngle(rotate), textBounds);
        }

        /// <summary>
        /// Measure a rich text string in pixels
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">the full rich text block</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="textBounds">if you want text to wrap, provide a bounds</param>
        /// <param name="inFlag">whether to force special attributes.</param>
        /// <param name="overrideFont">select this font as the font to use.</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static RichTextSizes Measure(Graphics graphics, String text, int rotate, RectangleF textBounds, RichTextProcessingStates inFlag)
        {
            return Measure(graphics, text, rotate, textBounds, inFlag, null, StringAlignment.Near, StringAlignment.Near);
        }

        /// <summary>
        /// Measure a rich text string in pixels with the reference fonts (no override font).
        /// </summary>
        public static RichTextSizes Measure(Graphics graphics, String text, int rotate, RectangleF textBounds, RichTextProcessingStates inFlag, Font overrideFont)
        {
            return Measure(graphics, text, rotate, textBounds, inFlag, overrideFont, StringAlignment.Near, StringAlignment.Near);
        }

        /// <summary>
        /// Measure a rich text string in pixels
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">the full rich text block</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="textBounds">if you want text to wrap, provide a bounds</param>
        /// <param name="inFlag">whether to force special attributes.</param>
        /// <param name="overrideFont">select this font as the font to use.</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static RichTextSizes Measure(Graphics graphics, String text, int rotate, Rectangle textBounds, RichTextProcessingStates inFlag, Font overrideFont)
        {
            return Measure(graphics, text, rotate, new RectangleF(textBounds.X, textBounds.Y, textBounds.Width, textBounds.Height), inFlag, overrideFont, StringAlignment.Near, StringAlignment.Near);
        }

        /// <summary>
        /// Measure a rich text string in pixels
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">the full rich text block</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="textBounds">if you want text to wrap, provide a bounds</param>
        /// <param name="inFlag">whether to force special attributes.</param>
        /// <param name="overrideFont">select this font as the font to use.</param>
        /// <param name="horizontalAlignment">near, or center, or far</param>
        /// <param name="verticalAlignment">near, or center, or far</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static RichTextSizes Measure(Graphics graphics, String text, int rotate, Rectangle textBounds, RichTextProcessingStates inFlag, Font overrideFont, StringAlignment horizontalAlignment, StringAlignment verticalAlignment)
        {
            return Measure(graphics, text, rotate, new RectangleF(textBounds.X, textBounds.Y, textBounds.Width, textBounds.Height), inFlag, overrideFont, horizontalAlignment, verticalAlignment);
        }

        /// <summary>
        /// Measure a rich text string in pixels
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">the full rich text block</param>
        /// <param name="rotate">rotation angle</param>
        /// <param name="textBounds">if you want text to wrap, provide a bounds</param>
        /// <param name="inFlag">whether to force special attributes.</param>
        /// <param name="overrideFont">select this font as the font to use.</param>
        /// <param name="horizontalAlignment">near, or center, or far</param>
        /// <param name="verticalAlignment">near, or center, or far</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static RichTextSizes Measure(Graphics graphics, String text, int rotate, RectangleF textBounds, RichTextProcessingStates inFlag, Font overrideFont, StringAlignment horizontalAlignment, StringAlignment verticalAlignment)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(text, "text");
            CheckAlignment(horizontalAlignment, verticalAlignment);

            if (text.Length == 0)
            {
                return new RichTextSizes();
            }

            RichTextBuffer master = AllocateMasterBuffer(rotate, new ColorOverride(), inFlag, overrideFont, horizontalAlignment, verticalAlignment);

            ParseAndPosition(graphics, text, (rotate == 0) ? textBounds.Width : 0.0f, master);

            return Measure(master.RichTextCollection, rotate);
        }

        /// <summary>
        /// Measure a rich text string in pixels
        /// </summary>
        /// <param name="richTextRecords">the parsed objects to count</param>
        /// <param name="rotate">rotation angle</param>
        /// <returns>the drawing size in pixels of the output string</returns>
        public static RichTextSizes Measure(RichTextRecordCollection richTextRecords)
        {
            CheckParameter.ForNull(richTextRecords, "richTextRecords");
            return Measure(richTextRecords, richTextRecords.Angle);
        }

        /// <summary>
        /// Measure parsed rich text records at the given rotation angle.
        /// </summary>
        public static RichTextSizes Measure(RichTextRecordCollection richTextRecords, int rotate)
        {
            CheckParameter.ForNull(richTextRecords, "richTextRecords");

            // The range covers every record's left, right, top and bottom edge. An empty
            // collection leaves both ranges undefined.
            DoubleRange x = DoubleRange.Undefined;
            DoubleRange y = DoubleRange.Undefined;
            foreach (RichTextRecord record in richTextRecords)
            {
                CheckParameter.ForNull(record, "record");

                x.Update(record.Position.X);
                x.Update(record.Position.X + record.Size.Width);
                y.Update(record.Position.Y);
                y.Update(record.Position.Y + record.Size.Height);
            }

            // The angle is converted to clockwise before the rotated extent is computed.
            return GetRichTextSize((float)x.Range, (float)y.Range, FixAngle(rotate));
        }

        #endregion //Drawing Methods

        #region Parsing Methods

        /// <summary>
        /// Parse with the reference fonts, the default colour, no bounds and no forced attributes.
        /// </summary>
        public static RichTextRecordCollection Parse(Graphics graphics, String text, int rotate)
        {
            return Parse(graphics, text, rotate, new ColorOverride(), RectangleF.Empty, RichTextProcessingStates.None, null, StringAlignment.Near, StringAlignment.Near);
        }

        /// <summary>
        /// Parse with near alignment.
        /// </summary>
        public static RichTextRecordCollection Parse(Graphics graphics, String text, int rotate, ColorOverride foregroundColor, RectangleF textBounds, RichTextProcessingStates inFlag, Font overrideFont)
        {
            return Parse(graphics, text, rotate, foregroundColor, textBounds, inFlag, overrideFont, StringAlignment.Near, StringAlignment.Near);
        }

        public static RichTextRecordCollection Parse(Graphics graphics, String text, int rotate, ColorOverride foregroundColor, Rectangle textBounds, RichTextProcessingStates inFlag, Font overrideFont, StringAlignment horizontalAlignment, StringAlignment verticalAlignment)
        {
            return Parse(graphics, text, rotate, foregroundColor, new RectangleF(textBounds.X, textBounds.Y, textBounds.Width, textBounds.Height), inFlag, overrideFont, horizontalAlignment, verticalAlignment);
        }

        public static RichTextRecordCollection Parse(Graphics graphics, String text, int rotate, ColorOverride foregroundColor, RectangleF textBounds, RichTextProcessingStates inFlag, Font overrideFont, StringAlignment horizontalAlignment, StringAlignment verticalAlignment)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(text, "text");
            CheckAlignment(horizontalAlignment, verticalAlignment);

            if (text.Length == 0)
            {
                return new RichTextRecordCollection { Angle = rotate };
            }

            RichTextBuffer master = AllocateMasterBuffer(rotate, foregroundColor, inFlag, overrideFont, horizontalAlignment, verticalAlignment);

            // Unlike Draw and Measure, the bounds width is used even when the text is rotated.
            ParseAndPosition(graphics, text, textBounds.Width, master);

            master.RichTextCollection.Angle = rotate;
            return master.RichTextCollection;
        }

        #endregion

        #region Public Static Helper Functions

        // Convert a double to a richtext string with a maximum number of significant figures which is different from Double.ToString(), escape characters are included
        public static string DoubleToRichText(double value, int numberOfSignificantFigures, IncludeFormatting includeFormatting)
        {
            double absoluteValue = Math.Abs(value);
            double smallDoubleValue = 1.0e-35;

            // maxDigits is the truncated base-10 exponent. 12345 gives 4 and 0.005 gives -2.
            // Values below 1e-35 in magnitude count as 0, which also avoids Log10(0).
            int maxDigits = (absoluteValue < smallDoubleValue) ? 0 : (int)Math.Log10(Math.Abs(value));

            char numberDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

            // Scientific form is used for exponents of 4 and above, or below -2. 12345 and 0.0009
            // use it, while 0.005 and 999 do not.
            if (maxDigits < -2 || maxDigits >= 4) // scienfitic representation
            {
                // The format has one digit before the point and numberOfSignificantFigures-1 after
                // it. With 3 figures, 12345 becomes "1.23E+004".
                string exponentialFormat = "E" + (numberOfSignificantFigures - 1).ToString(CultureInfo.InvariantCulture);
                string valueAsString = value.ToString(exponentialFormat, CultureInfo.CurrentCulture);

                int indexOfEChar = valueAsString.IndexOf('E');
                string val = valueAsString.Substring(0, indexOfEChar);
                string exponentVal = valueAsString.Substring(indexOfEChar + 1, valueAsString.Length - indexOfEChar - 1);

                if (val.IndexOf(numberDecimalSeparator) >= 0)
                {
                    int indexOfFirstZero = -1;

                    // Trailing zeros of the mantissa are removed, and then a dangling separator is
                    // removed too. "1.20" becomes "1.2", and "1.00" becomes "1".
                    for (int i = val.Length - 1; i > 0; i--)
                    {
                        if (val[i] == '0')
                        {
                            indexOfFirstZero = i;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (indexOfFirstZero > 0)
                    {
                        val = val.Substring(0, indexOfFirstZero);
                    }

                    if (val.Length > 0)
                    {
                        if (val[val.Length - 1] == numberDecimalSeparator)
                        {
                            val = val.Substring(0, val.Length - 1);
                        }
                    }
                }

                if (includeFormatting == IncludeFormatting.No)
                {
                    return string.Format(CultureInfo.CurrentCulture,
                                         "{0}x10{1}", 
                                         val, 
                                         Convert.ToInt32(exponentVal, CultureInfo.InvariantCulture));
                }
                else
                {
                    // The exponent is written inside a superscript group, for example
                    // "1.23x10\super {4}".
                    return string.Format(CultureInfo.CurrentCulture,
                                         "{0}x10{1}\\super {2}{3}",
                                         val,
                                         "{",
                                         Convert.ToInt32(exponentVal, CultureInfo.InvariantCulture),
                                         "}");
                }
            }
            else // fixed point representation
            {
                // The number of decimals is the number of figures minus the integer exponent. For
                // 12.5 with 4 figures this is F3, which gives "12.500".
                string fixedFormat = string.Format(CultureInfo.InvariantCulture, "F{0}", (numberOfSignificantFigures - maxDigits).ToString(CultureInfo.InvariantCulture));
                string valueAsString = value.ToString(fixedFormat, CultureInfo.CurrentCulture);

                if (valueAsString.IndexOf(numberDecimalSeparator) >= 0)
                {
                    int indexOfFirstZero = -1;

                    for (int i = valueAsString.Length - 1; i > 0; i--)
                    {
                        // Trailing zeros are trimmed but one digit after the separator is always
                        // kept. "12.500" becomes "12.5", and "3.000" becomes "3.0".
                        if (valueAsString[i] == '0' && valueAsString[i] != numberDecimalSeparator && valueAsString[i - 1] != numberDecimalSeparator)
                        {
                            indexOfFirstZero = i;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (indexOfFirstZero > 0)
                    {
                        return valueAsString.Substring(0, indexOfFirstZero);
                    }
                }

                return valueAsString;
            }
        }

        /// <summary>
        /// Measure the horizontal size of a string of text on a device graphics surface
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">text to measure</param>
        /// <param name="font">font/style to use</param>
        /// <param name="formatFlags">the string style to use (as applied to the display device only)</param>
        /// <returns>the displayed width, in pixels, of the chosen text</returns>
        public static float MeasureDisplayStringWidth(Graphics graphics, string text, Font font, StringFormatFlags formatFlags)
        {
            CheckParameter.ForNull(graphics, "graphics");
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(font, "font");

            Region[] stringRegions;
            float width;

            using (StringFormat format = new StringFormat(formatFlags))
            {
                CharacterRange[] characterRanges = { new CharacterRange(0, text.Length) };
                // The layout box is fixed at 1000×1000, so longer text can wrap inside it and the
                // result is the right edge of the first line region.
                RectangleF layoutRect = new RectangleF(0.0f, 0.0f, 1000.0f, 1000.0f);

                format.SetMeasurableCharacterRanges(characterRanges);
                stringRegions = graphics.MeasureCharacterRanges(text, font, layoutRect, format);
            }

            // Right is used rather than Width, so any leading offset of the range counts toward
            // the result.
            width = stringRegions[0].GetBounds(graphics).Right;
            stringRegions[0].Dispose();

            return width;
        }

        /// <summary>
        /// Transform an anti-clockwise angle to a clockwise angle
        /// </summary>
        /// <param name="rotate">rotation angle in degrees</param>
        /// <returns>the equivalent rotation angle in degrees, measured clockwise, between 0 and 359</returns>
        public static int FixAngle(int rotate)
        {
            // Negative angles are first made non-negative, then mirrored. -90 gives 270, which
            // maps to 90. 90 maps to 270, and 0 maps to 360, which wraps to 0.
            while (rotate < 0)
                rotate += 360;

            rotate = 360 - rotate;

            while (rotate >= 360)
                rotate -= 360;

            while (rotate < 0)
                rotate += 360;

            return rotate;
        }

        /// <summary>
        /// Make the color table string {\colortbl\red255\green0 \blue0;}
        /// </summary>
        /// <param name="colors">array of color values</param>
        /// <param name="firstEntryBlack">whether to write ;{\red0\green0\blue0} as the first entry</param>
        /// <returns>a color table string</returns>
        public static string MakeColorTableString(Color[] colors, AddInitialBlackEntry firstEntryBlack)
        {
            CheckParameter.ForNull(colors, "colors");
            StringBuilder colorTable = new StringBuilder();

            colorTable.Append(ColorTableLabel);
            colorTable.Append(" ");

            if (firstEntryBlack == AddInitialBlackEntry.Yes)
            {
                colorTable.Append(";");
            }

            foreach (Color color in colors)
            {
                colorTable.Append(MakeColorTableEntryString(color, true));
            }

            colorTable.Append("}");

            return colorTable.ToString();
        }

        /// <summary>
        /// Make the string "\red0\green0\blue0"
        /// </summary>
        /// <param name="color">the color to convert</param>
        /// <param name="doAppendSeparator">whether to append the trailing ; separator</param>
        /// <returns>a color string</returns>
        public static string MakeColorTableEntryString(Color color, bool doAppendSeparator)
        {
            // \red0\green0\blue0
            StringBuilder colorTablEntry = new StringBuilder();

            colorTablEntry.Append(@"\red");
            colorTablEntry.Append(color.R.ToString(CultureInfo.InvariantCulture));
            colorTablEntry.Append(@"\green");
            colorTablEntry.Append(color.G.ToString(CultureInfo.InvariantCulture));
            colorTablEntry.Append(@"\blue");
            colorTablEntry.Append(color.B.ToString(CultureInfo.InvariantCulture));

            if (doAppendSeparator)
            {
                colorTablEntry.Append(";");
            }

            return colorTablEntry.ToString();
        }

        /// <summary>
        /// Make a string "\cf10 " to select a color index in the text
        /// </summary>
        /// <param name="colorIndex">index 0 to N where N is the number of colors available in the color table</param>
        /// <returns>the embedded text to select a color</returns>
        public static string MakeColorSelectorString(int colorIndex)
        {
            // Indexes 0 to 32 are accepted here, although the parser later folds \cf values to
            // 0–15.
            CheckParameter.ForOutOfRange(colorIndex, 0, 32, "colorIndex");

            // " \cfN "
            return @"\cf" + colorIndex.ToString(CultureInfo.InvariantCulture) + " ";
        }

        /// <summary>
        /// Replace all colors with the one specified, other than Black used for symbols
        /// </summary>
        /// <param name="text">full real text</param>
        /// <param name="newColor">the replacement color for all colors</param>
        /// <returns>the modified text</returns>
        public static string ReplaceAllColors(string text, Color newColor)
        {
            if (IsRichTextPackage(text))
            {
                // Only the first colour table and its first closing brace are used, so the table
                // must not contain nested groups.
                int startsAt = text.IndexOf(ColorTableLabel, StringComparison.InvariantCultureIgnoreCase);
                if (startsAt >= 0)
                {
                    int endsAt = text.IndexOf("}", startsAt, StringComparison.InvariantCultureIgnoreCase);
                    if (endsAt > startsAt)
                    {
                        // strip out the color table
                        string colorTable = text.Substring(startsAt + ColorTableLabel.Length, endsAt - startsAt - ColorTableLabel.Length);
                        colorTable = colorTable.Trim();

                        int scanIndex = 0;
                        AddInitialBlackEntry addInitialBlackEntry;
                        // A leading ';' is the empty first entry. It is written back as-is so the
                        // existing index numbering stays the same.
                        if (colorTable.IndexOf(";", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            scanIndex = 1;
                            addInitialBlackEntry = AddInitialBlackEntry.Yes;
                        }
                        else
                        {
                            addInitialBlackEntry = AddInitialBlackEntry.No;
                        }

                        // Entries are counted by semicolons, so every entry must end with ';'.
                        // Text after the last ';' is not counted and is dropped.
                        int entries = 0;
                        while (scanIndex < colorTable.Length)
                        {
                            int semicolonAt = colorTable.IndexOf(";", scanIndex, StringComparison.InvariantCultureIgnoreCase);
                            if (semicolonAt >= 0)
                            {
                                scanIndex = semicolonAt + 1;
                                entries++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // Every counted entry becomes newColor. The leading empty entry, if any,
                        // stays in place and keeps its meaning.
                        Color[] newColorTable = new Color[entries];
                        for (int i = 0; i < entries; i++)
                        {
                            newColorTable[i] = newColor;
                        }

                        StringBuilder fixedText = new StringBuilder();
                        fixedText.Append(text.Substring(0, startsAt));
                        fixedText.Append(MakeColorTableString(newColorTable, addInitialBlackEntry));
                        if (endsAt < text.Length)
                        {
                            fixedText.Append(text.Substring(endsAt + 1, text.Length - endsAt - 1));
                        }

                        return fixedText.ToString();
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// Make a font table representing a single font {\fonttbl {\f0 \fnil Arial;}}
        /// </summary>
        /// <param name="font">the name of a single font to use as the first font</param>
        /// <returns>a font table string</returns>
        public static string MakeFontTable(FontSettings font)
        {
            CheckParameter.ForNull(font, "font");

            StringBuilder fontTable = new StringBuilder();

            // fonttable header
            AddFontTableHeader(fontTable);

            // add the entry
            AddFontTableEntry(font.FontName, 0, fontTable);

            // close the font table
            AddFontTableFooter(fontTable);

            return fontTable.ToString();
        }

        public static string MakeFontTable(Font font)
        {
            CheckParameter.ForNull(font, "font");

            StringBuilder fontTable = new StringBuilder();

            // fonttable header
            AddFontTableHeader(fontTable);

            // add the entry
            AddFontTableEntry(font.FontFamily.Name, 0, fontTable);

            // close the font table
            AddFontTableFooter(fontTable);

            return fontTable.ToString();
        }

        private static void AddFontTableHeader(StringBuilder fontTable)
        {
            fontTable.Append(@"{\fonttbl");
        }

        private static void AddFontTableFooter(StringBuilder fontTable)
        {
            fontTable.Append("}");
        }

        /// <summary>
        /// Make a font table string with 1 or more entries {\fonttbl {\f0 \fnil Arial;}}
        /// </summary>
        /// <param name="fonts">the list of fonts, where entry 0 is first</param>
        /// <returns>the font table string</returns>
        public static string MakeFontTable(FontSettings[] fonts)
        {
            CheckParameter.ForNull(fonts, "fonts");

            StringBuilder fontTable = new StringBuilder();

            // fonttable header
            AddFontTableHeader(fontTable);

            // add entries
            for (int i = 0; i < fonts.Length; i++)
            {
                AddFontTableEntry(fonts[i].FontName, i, fontTable);
            }

            // close the font table
            AddFontTableFooter(fontTable);

            return fontTable.ToString();
        }

        public static string MakeFontTable(Font[] fonts)
        {
            CheckParameter.ForNull(fonts, "fonts");

            StringBuilder fontTable = new StringBuilder();

            // fonttable header
            AddFontTableHeader(fontTable);

            // add entries
            for (int i = 0; i < fonts.Length; i++)
            {
                AddFontTableEntry(fonts[i].FontFamily.Name, i, fontTable);
            }

            // close the font table
            AddFontTableFooter(fontTable);

            return fontTable.ToString();
        }

        /// <summary>
        /// Make a font table string with 1 or more font names in simple string array {\fonttbl {\f0 \fnil Arial;}}
        /// </summary>
        /// <param name="fontNames">the list of font names, where entry 0 is first</param>
        /// <returns>the font table string</returns>
        public static string MakeFontTable(string[] fontNames)
        {
            CheckParameter.ForNull(fontNames, "fontNames");

            StringBuilder fontTable = new StringBuilder();

            // fonttable header
            AddFontTableHeader(fontTable);

            // add entries
            for (int i = 0; i < fontNames.Length; i++)
            {
                AddFontTableEntry(fontNames[i], i, fontTable);
            }

            // close the font table
            AddFontTableFooter(fontTable);

            return fontTable.ToString();
        }

        private static void AddFontTableEntry(string fontName, int index, StringBuilder fontTable)
        {
            fontTable.Append(@"{\f");
            fontTable.Append(index.ToString(CultureInfo.InvariantCulture));
            fontTable.Append(@"\fnil");

            // if the font is symbol, we'll denote the character set as 2
            if (string.Equals("symbol", fontName, StringComparison.InvariantCultureIgnoreCase)
                || string.Equals("TA symbol", fontName, StringComparison.InvariantCultureIgnoreCase))
            {
                fontTable.Append(@"\fcharset2 ");
            }
            else
            {
                fontTable.Append(@"\fcharset0 ");
            }

            fontTable.Append(fontName);
            fontTable.Append(";}");	// end the fontName
        }

        /// <summary>
        /// Put escape characters in place to avoid rich text engine treating reserved characters
        /// </summary>
        /// <param name="text">unescaped string</param>
        /// <returns>escaped string</returns>
        public static string FixNonRichText(string text)
        {
            CheckParameter.ForNull(text, "text");

            if (IsRichTextPackage(text))
            {
                return text;
            }

            StringBuilder fixedString = new StringBuilder();

            int index = 0;
            while (index < text.Length)
            {
                // Each reserved character, including plain spaces, gets a backslash. "a b;"
                // becomes "a\ b\;". A string that is already a package is returned unchanged.
                int escapeAt = text.IndexOfAny(EscapedCharacters, index);
                if (escapeAt >= 0)
                {
                    // copy the remainder up to the character we need to escape
                    if (escapeAt > 0)
                    {
                        fixedString.Append(text.Substring(index, escapeAt - index));
                    }

                    // write the escaped character
                    fixedString.Append('\\');
                    fixedString.Append(text[escapeAt]);

                    // start after the character
                    index = escapeAt + 1;
                }
                else
                {
                    // no more characters to fix
                    fixedString.Append(text.Substring(index));
                    break;
                }
            }

            return fixedString.ToString();
        }

        /// <summary>
        /// Remove leading \ from RichText escape sequences in text primarily for label calculations
        /// </summary>
        /// <param name="text">text with escape sequences</param>
        /// <returns>text without escape sequences</returns>
        public static string RemoveEscapedCharacters(string text)
        {
            CheckParameter.ForNull(text, "text");

            if (!text.Contains(@"\"))
            {
                return text;
            }

            StringBuilder clearedString = new StringBuilder();

            int index = 0;
            int copyStartingAt = 0;
            while (index < text.Length)
            {
                int escapeAt = text.IndexOf('\\', index);
                if (escapeAt >= 0)
                {
                    // A backslash is removed only when the next character is a reserved one.
                    // "a\{b" becomes "a{b", while "\b" is kept as written. A backslash at the very
                    // end is kept.
                    if (escapeAt < (text.Length - 1))
                    {
                        int foundAt = text.IndexOfAny(EscapedCharacters, escapeAt + 1, 1);
                        if (foundAt >= 0)
                        {
                            // copy the remainder up to the character we need to copy
                            if (escapeAt > copyStartingAt)
                            {
                                clearedString.Append(text.Substring(copyStartingAt, escapeAt - copyStartingAt));
                            }

                            copyStartingAt = escapeAt + 1;
                            index = copyStartingAt;
                        }
                        else
                        {
                            index += 1;
                        }
                    }
                    else
                    {
                        // no more characters to copy
                        clearedString.Append(text.Substring(copyStartingAt));
                        break;
                    }
                }
                else
                {
                    // no more characters to unescape
                    clearedString.Append(text.Substring(copyStartingAt));
                    break;
                }
            }

            return clearedString.ToString();
        }

        /// <summary>
        /// Remove leading \ from RichText escape sequences in text and \f0\r from end-of-line
        /// </summary>
        /// <param name="text">text with escape sequences</param>
        /// <returns>text without escape sequences</returns>
        public static string RemoveEscapedCharactersPlus(string text)
        {
            // remove ascii escape sequences
            text = RemoveEscapedCharacters(text);

            // remove unicode escape sequences
            return text.Replace(@"\f0\r", string.Empty);
        }

        /// <summary>
        /// Convert any unicode characters > 255 to richText notation
        /// </summary>
        /// <param name="text">text to convert</param>
        /// <returns>fixed text</returns>
        public static string ConvertUnicodeCharacters(string text)
        {
            CheckParameter.ForNull(text, "text");

            StringBuilder fixedString = new StringBuilder();

            int bufferStart = -1;
            for (int i = 0; i < text.Length; i++)
            {
                int index = text[i];
                if (index > 127)
                {
                    if (bufferStart >= 0 && i > bufferStart)
                    {
                        fixedString.Append(text.Substring(bufferStart, i - bufferStart));
                        bufferStart = -1;
                    }

                    string unicodeBlock = string.Format(@"\u{0}?", index);
                    fixedString.Append(unicodeBlock);
                }
                else
                {
                    if (bufferStart < 0)
                    {
                        bufferStart = i;
                    }
                }
            }

            // The trailing run of plain ASCII characters is copied after the loop ends.
            if (bufferStart >= 0 && bufferStart < text.Length)
            {
                fixedString.Append(text.Substring(bufferStart, text.Length - bufferStart));
            }

            return fixedString.ToString();
        }

        /// <summary>
        /// Check if string is an RTF package
        /// </summary>
        /// <param name="text">text to check</param>
        /// <returns>if string is an RTF package</returns>
        public static bool IsRichTextPackage(string text)
        {
            return !string.IsNullOrEmpty(text) && text.StartsWith(@"{\rtf", StringComparison.InvariantCultureIgnoreCase);
        }

        public static string MakeRichTextPackage(string text, FontSettings font, Color textColor, Color backColor)
        {
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(font, "font");

            if (IsRichTextPackage(text))
            {
                return text;
            }

            StringBuilder packagedText = new StringBuilder();

            packagedText.Append(RtfHeader);
            packagedText.Append(MakeFontTable(font));
            // With the leading empty entry, the text colour becomes index 1 and the back colour
            // becomes index 2. This matches \cf1 in the preamble and BackgroundColorIndex.
            packagedText.Append(MakeColorTableString(new[] {textColor, backColor},
                                                     AddInitialBlackEntry.Yes));
            packagedText.Append(MakeDocumentArea(ConvertUnicodeCharacters(text), font));

            return packagedText.ToString();
        }

        /// <summary>
        /// Package up a block of rich text with header, font, color, document area
        /// </summary>
        /// <param name="text">the text to package, should not already include header, font, colors</param>
        /// <param name="font">the default font</param>
        /// <param name="fontTable">pre-defined font table</param>
        /// <param name="colorTable">pre-defined color table</param>
        /// <returns>a package suitable for sending to the RichText display generator</returns>
        public static string MakeRichTextPackage(string text, FontSettings font, string fontTable, string colorTable)
        {
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(font, "font");

            if (IsRichTextPackage(text))
            {
                return text;
            }

            StringBuilder packagedText = new StringBuilder();

            packagedText.Append(RtfHeader);
            packagedText.Append(fontTable);
            packagedText.Append(colorTable);
            packagedText.Append(MakeDocumentArea(ConvertUnicodeCharacters(text), font));

            return packagedText.ToString();
        }

        public static string RichTextHeader { get { return RtfHeader; } }
        public static string StartDocumentAreaString { get { return RtfDocumentPre; } }
        public static string StartDocumentAreaStringNoFont { get { return RtfDocumentPreNoFont; } }
        public static string EndDocumentAreaString { get { return RtfDocumentPost; } }

        public static string GetHighlightString(int colorIndex)
        {
            return @"\highlight" + colorIndex.ToString(CultureInfo.InvariantCulture);
        }

        public static int GetSubscriptFontSize(float fontSize)
        {
            // Two thirds of the size, truncated and made non-negative. 12 gives 8 and 10 gives 6.
            return Math.Abs((int)(fontSize * 2.0 / 3.0));
        }

        public static int GetSuperscriptFontSize(float fontSize)
        {
            return Math.Abs((int)(fontSize * 2.0 / 3.0));
        }

        public static int GetSubscriptRise(float fontSize)
        {
            // The size divided by 1.4, truncated. 12 gives 8.
            return Math.Abs((int)(fontSize / 1.4));
        }

        public static int GetSuperscriptRise(float fontSize)
        {
            return Math.Abs((int)(fontSize / 1.4));
        }

        public static string GetFontSizeString(float fontSize)
        {
            // The size is doubled into half-points and rounded. 10.5 points gives \fs21.
            return @"\fs" + ((int)Math.Round(2 * fontSize)).ToString(CultureInfo.InvariantCulture);
        }

        private static string MakeDocumentArea(string text, FontSettings font)
        {
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(font, "font");

            StringBuilder document = new StringBuilder();

            document.Append(RtfDocumentPre);
            // The text is highlighted with colour 2 and the highlight is cleared again with index
            // 0 after the text.
            document.Append(GetHighlightString(BackgroundColorIndex));

            AppendFontStyle(font, document);

            document.Append(@"\f0");
            document.Append(@"\fs");
            document.Append((int)Math.Round(2 * font.Size));
            document.Append(" ");

            // Newlines become \par with a trailing space, so that the next character is not read
            // as part of the command.
            document.Append(text.Replace("\n", @"\par "));
            document.Append(GetHighlightString(0));
            // Every style opened by AppendFontStyle is closed in the same way, so the closing size
            // and font start from a plain state.
            AppendFontStyleClose(font, document);

            document.Append(@"\f0");
            document.Append(@"\fs20");

            document.Append(RtfDocumentPost);

            return document.ToString();
        }

        public static void AppendFontSelect(int fontIndex, float fontSize, StringBuilder text)
        {
            CheckParameter.ForNull(text, "text");

            text.Append(@"\f");
            text.Append(fontIndex.ToString(CultureInfo.InvariantCulture));
            text.Append(GetFontSizeString(fontSize));
        }

        public static void AppendFontSelect(int fontIndex, StringBuilder text)
        {
            CheckParameter.ForNull(text, "text");

            text.Append(@"\f");
            text.Append(fontIndex.ToString(CultureInfo.InvariantCulture));
        }

        public static void AppendFontStyle(FontSettings font, StringBuilder text)
        {
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(font, "font");

            if (font.Bold) text.Append(@"\b");
            if (font.Italic) text.Append(@"\i");
            if (font.Strikeout) text.Append(@"\strike");
            if (font.Underline) text.Append(@"\ul");
        }

        public static void AppendFontStyleClose(FontSettings font, StringBuilder builder)
        {
            CheckParameter.ForNull(builder, "builder");
            CheckParameter.ForNull(font, "font");

            if (font.Bold) builder.Append(@"\b0");
            if (font.Italic) builder.Append(@"\i0");
            if (font.Strikeout) builder.Append(@"\strike0");
            if (font.Underline) builder.Append(@"\ulnone");
        }

        /// <summary>
        /// Put the font (super or sub) scripters back in their normal spot in the richtext.
        /// </summary>
        /// <param name="font">the font settings.</param>
        /// <param name="richText">to be added to the end of the richtext stream.</param>
        public static void RevertSubOrSuperScript(FontSettings font, StringBuilder richText)
        {
            CheckParameter.ForNull(richText, "richText");
            CheckParameter.ForNull(font, "font");

            // go back to what was in place before my sub/superscript tags
            richText.Append(@"\up0"); 

            // scale back to the original font size in case I had downsized it.
            richText.Append(GetFontSizeString(font.Size)); 
            richText.Append(" "); 
        }

        public static string ExtractTextFromRichText(string richText, Graphics graphics)
        {
            // The text is parsed with no width and no override. Only text records are kept, and a
            // single space is placed between lines.
            RichTextRecordCollection parsedDataPoints = Parse(graphics, richText, 0, ColorOverride.None, Rectangle.Empty, RichTextProcessingStates.None, null, StringAlignment.Near, StringAlignment.Near);
            StringBuilder text = new StringBuilder();

            int lineNumber = 0;
            foreach (RichTextRecord t in parsedDataPoints)
            {
                RichTextRecordText tempData = t as RichTextRecordText;
                if (tempData != null)
                {
                    if (tempData.LineNumber > lineNumber)
                    {
                        text.Append(" ");
                        lineNumber = tempData.LineNumber;
                    }

                    text.Append(RemoveEscapedCharacters(tempData.Text));
                }
            }

            return text.ToString();
        }

        public static string ReplaceColor(int colorIndex, Color color, string text)
        {
            CheckParameter.ForNull(text, "text");

            RichTextSection textSection = new RichTextSection(text);
            RichTextSection sub = textSection.Find(RichTextCommands.ColorTableCommand);

            if (sub != null)
            {
                string table;
                bool before = true;
                if (!string.IsNullOrEmpty(sub.TextBefore))
                {
                    table = sub.GetTextBeforeExcludingCommand(RichTextCommands.ColorTableCommand);
                }
                else
                {
                    table = sub.GetTextAfterExcludingCommand(RichTextCommands.ColorTableCommand);
                    before = false;
                }

                string newColor = MakeColorTableEntryString(color, false);

                // Entries are split on ';', so a leading empty entry becomes colors[0]. Index
                // numbering therefore matches the table indexes used by \cf.
                string[] colors = table.Trim().Split(new[] { ';' });
                if (colorIndex >= 0)
                {
                    if (colors.Length > colorIndex)
                    {
                        colors[colorIndex] = newColor;
                    }
                }
                else
                {
                    // A negative index replaces every non-empty entry except index 2.
                    for (int i = colors.Length - 1; i >= 0; i--)
                    {
                        if (!string.IsNullOrEmpty(colors[i]) && i != 2)
                        {
                            colors[i] = newColor;
                        }
                    }
                }

                // The rebuilt table starts with a backslash, the command name and a space, and has
                // no trailing ';' after the last element.
                StringBuilder newColors = new StringBuilder("\\");
                newColors.Append(RichTextCommands.ColorTableCommand);
                newColors.Append(" ");
                for (int i = 0; i < colors.Length; i++)
                {
                    newColors.Append(colors[i]);
                    if (i < (colors.Length - 1))
                    {
                        newColors.Append(';');
                    }
                }

                if (before)
                {
                    sub.TextBefore = newColors.ToString();
                }
                else
                {
                    sub.TextAfter = newColors.ToString();
                }
            }

            return textSection.ToString();
        }

        /// <summary>
        /// Replace the first color entry with the specified color. If the first color is white, replace the second one instead.
        /// </summary>
        /// <param name="color">the specified new color</param>
        /// <param name="backgroundColor">the background color.</param>
        /// <param name="text">the current text to replace from</param>
        /// <returns>the new text with the color replaced.</returns>
        public static string ReplaceAllColors(Color color, Color backgroundColor, string text)
        {
            CheckParameter.ForNull(text, "text");
            RichTextSection textSection = new RichTextSection(text);
            RichTextSection sub = textSection.Find(RichTextCommands.ColorTableCommand);
            if (sub != null)
            {
                string table;
                bool before = true;
                if (!string.IsNullOrEmpty(sub.TextBefore))
                {
                    table = sub.GetTextBeforeExcludingCommand(RichTextCommands.ColorTableCommand);
                }
                else
                {
                    table = sub.GetTextAfterExcludingCommand(RichTextCommands.ColorTableCommand);
                    before = false;
                }

                string[] colors = table.Trim().Split(new[] { ';' });

                bool foundFirstNonEmptyColor = false;
                // Scanning goes from the end, so the last non-empty entry gets the background
                // colour and all earlier non-empty entries get the foreground colour. Empty
                // entries stay empty.
                for (int i = colors.Length - 1; i >= 0; i--)
                {
                    if (!string.IsNullOrEmpty(colors[i]))
                    {
                        if (foundFirstNonEmptyColor)
                        {
                            colors[i] = MakeColorTableEntryString(color, false);
                        }
                        else
                        {
                            foundFirstNonEmptyColor = true;

                            // set the background / highlight color.
                            // this is for backwards compatability.
                            // if we want to set plot background, set Color0Override.

                            colors[i] = MakeColorTableEntryString(backgroundColor, false);
                        }
                    }
                }

                StringBuilder newColors = new StringBuilder("\\");
                newColors.Append(RichTextCommands.ColorTableCommand);
                newColors.Append(" ");
                for (int i = 0; i < colors.Length; i++)
                {
                    newColors.Append(colors[i]);
                    if (i < (colors.Length - 1))
                    {
                        newColors.Append(';');
                    }
                }

                if (before)
                {
                    sub.TextBefore = newColors.ToString();
                }
                else
                {
                    sub.TextAfter = newColors.ToString();
                }
            }

            return textSection.ToString();
        }

        /// <summary>
        /// Replace a text label font definition
        /// </summary>
        /// <param name="fontTable">font table</param>
        /// <param name="text">text with \fonttbl</param>
        /// <returns>text with replaced font table entry</returns>
        public static string ReplaceFirstFontEntry(string fontTable, string text)
        {
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(fontTable, "fontTable");

            RichTextSection newText = new RichTextSection(text);
            RichTextSection fontTableSection = newText.Find(RichTextCommands.FontTableCommand);

            if (fontTableSection != null)
            {
                // Only the \f0 entry of the existing table is replaced, by the \f0 entry of the
                // given table. If either one is missing, the text is left as it is.
                RichTextSection firstCommand = fontTableSection.Find("f0");
                RichTextSection font = new RichTextSection(fontTable);
                RichTextSection firstFont = font.Find("f0");

                if (firstCommand != null && firstFont != null)
                {
                    firstCommand.Set(firstFont);
                }
            }

            return newText.ToString();
        }

        /// <summary>
        /// Swap font style commands
        /// </summary>
        /// <param name="oldFont">old font settings</param>
        /// <param name="newFont">new font settings</param>
        /// <param name="text">unedited text</param>
        /// <returns>edited text</returns>
        public static string ReplaceFontStyleInPseudoRichText(FontSettings oldFont, FontSettings newFont, string text)
        {
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(oldFont, "oldFont");
            CheckParameter.ForNull(newFont, "newFont");

            if (!string.IsNullOrEmpty(text))
            {
                var boldChanged = (newFont.Bold == oldFont.Bold) ? false : true;
                var italicChanged = (newFont.Italic == oldFont.Italic) ? false : true;
                var underlineChanged = (newFont.Underline == oldFont.Underline) ? false : true;

                // Text is split on backslashes and each command is tested in turn. Style commands
                // that contradict the new font are dropped, and the new style is prefixed once at
                // the start.
                string[] parts = text.Split(new[] { '\\' });
                StringBuilder newText = new StringBuilder();

                if (boldChanged)
                {
                    newText.Append(newFont.Bold ? @"\b" : @"\b0");
                }

                if (italicChanged)
                {
                    newText.Append(newFont.Italic ? @"\i" : @"\i0");
                }

                if (underlineChanged)
                {
                    newText.Append(newFont.Underline ? @"\ul" : @"\ulnone");
                }

                foreach (string part in parts)
                {
                    if (!string.IsNullOrEmpty(part))
                    {
                        bool skip = false;
                        string remainder = string.Empty;

                        // If several styles changed, the last test that finds a command decides
                        // skip for that part.
                        if (boldChanged)
                        {
                            string command = GetCommand("b", part, out remainder);
                            if (command.Length > 0)
                            {
                                skip = (command == "b" && !newFont.Bold) ||
                                       (command == "b0" && newFont.Bold) ? true : false;
                            }
                        }

                        if (italicChanged)
                        {
                            string command = GetCommand("i", part, out remainder);
                            if (command.Length > 0)
                            {
                                skip = (command == "i" && !newFont.Italic) ||
                                       (command == "i0" && newFont.Italic) ? true : false;
                            }
                        }

                        if (underlineChanged)
                        {
                            string command = GetCommand("ul", part, out remainder);
                            if (command.Length > 0)
                            {
                                skip = (command == "ul" && !newFont.Underline) ||
                                       (command == "ulnone" && newFont.Underline) ? true : false;
                            }
                        }

                        if (skip)
                        {
                            // When a command is dropped, the text after it is kept, preceded by a
                            // space.
                            if (!string.IsNullOrEmpty(remainder))
                            {
                                newText.Append(' ');
                                newText.Append(remainder);
                            }
                        }
                        else
                        {
                            newText.Append('\\');
                            newText.Append(part);
                        }
                    }
                }

                return newText.ToString();
            }
            else
            {
                return text;
            }
        }

        private static string GetCommand(string command, string part, out string remainder)
        {
            if (part.StartsWith(command))
            {
                var rest = part.Substring(command.Length);
                var space = rest.IndexOf(' ');
                // A command is only recognised when a space follows its name and value. "b0 x"
                // gives "b0", while "b0" at the end of a part gives nothing.
                if (space > 0)
                {
                    remainder = rest.Substring(space + 1);
                    return part.Substring(0, space + command.Length).Trim();
                }
            }

            remainder = part;
            return string.Empty;
        }

        /// <summary>
        /// Replace all font tables, not just the first
        /// </summary>
        /// <param name="fontTable">the replacement font table string</param>
        /// <param name="text">the current text to replace from</param>
        /// <returns>the new text with the font table replaced [This function is rarely necessary]</returns>
        public static string ReplaceAllFontEntriesFromFirst(string fontTable, string text)
        {
            CheckParameter.ForNull(text, "text");
            CheckParameter.ForNull(fontTable, "fontTable");

            RichTextSection newText = new RichTextSection(text);
            RichTextSection fontTableSection = newText.Find(RichTextCommands.FontTableCommand);

            RichTextSection newFontTable = new RichTextSection(fontTable);

            var fonts = new List<string>();

            int characterSet = -1;

            foreach (RichTextSection subSection in newFontTable.SubSections)
            {
                int dummy;
                int cs;

                fonts.Add(ExtractFontName(subSection, out dummy, out cs));

                if (characterSet < 0)
                {
                    characterSet = cs;
                }
            }

            if (fonts.Count > 0 && fontTableSection != null)
            {
                foreach (RichTextSection subSection in fontTableSection.SubSections)
                {
                    int fontIndex;
                    int cs;
                    var name = ExtractFontName(subSection, out fontIndex, out cs);
                    if (!string.IsNullOrEmpty(name))
                    {
                        bool match = false;
                        // The comparison starts at entry 1, so entry 0 of the replacement table
                        // never counts as a match. Any font whose name is not in entries 1 and up
                        // is renamed to entry 0's name, keeping its index.
                        for (int i = 1; i < fonts.Count; i++)
                        {
                            if (string.CompareOrdinal(name, fonts[i]) == 0)
                            {
                                match = true;
                                break;
                            }
                        }

                        if (!match)
                        {
                            var firstFont = fonts[0];
                            // Replacement entries use the character set of the first replacement
                            // entry.
                            RichTextSection newFont = new RichTextSection(string.Format(@"{0}\f{1}\fnil\fcharset{2} {3}{4}", "{", fontIndex, characterSet, firstFont, "}"));
                            subSection.Set(newFont);
                        }
                    }
                }
            }

            return newText.ToString();
        }

        public static string ExtractFontName(RichTextSection subSection, out int fontIndex, out int characterSet)
        {
            CheckParameter.ForNull(subSection, "subSection");

            var returnValue = string.Empty;
            fontIndex = -1;
            characterSet = 0;

            if (!string.IsNullOrEmpty(subSection.TextAfter))
            {
                string[] commands = subSection.TextAfter.Split(new[] { '\\' });
                // At least three backslash-separated parts are needed, such as "", "f0" and
                // "fcharset0 Arial;".
                if (commands.Length > 2)
                {
                    foreach (var command in commands)
                    {
                        if (command.StartsWith("f"))
                        {
                            // The font name is everything after the first space in the fcharset
                            // part. Parsing stops there, so commands after it are not read.
                            if (command.StartsWith(RtfCommandFontCharacterSet))
                            {
                                var space = command.IndexOf(' ');
                                if (space >= 0 && command.Length > space + 1)
                                {
                                    returnValue = command.Substring(space + 1);

                                    var cs = command.Substring(RtfCommandFontCharacterSet.Length, space - RtfCommandFontCharacterSet.Length);
                                    if (cs.Length > 0)
                                    {
                                        int index;
                                        if (int.TryParse(cs, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                                        {
                                            characterSet = index;
                                        }
                                    }

                                    break;
                                }
                            }
                            else
                            {
                                if (fontIndex < 0 && command.Length > 1)
                                {
                                    var hash = command.Substring(1);
                                    if (hash.Length > 0)
                                    {
                                        int index;
                                        if (int.TryParse(hash, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                                        {
                                            fontIndex = index;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Replace the font size with a new value
        /// </summary>
        /// <param name="oldSize">old font size</param>
        /// <param name="newSize">new font size</param>
        /// <param name="text">unedited text</param>
        /// <returns>edited text</returns>
        public static string ReplaceFontSize(int oldSize, int newSize, string text)
        {
            CheckParameter.ForNull(text, "text");
            RichTextSection section = new RichTextSection();

            section.Parse(text, 0);
            ReplaceFontSize(oldSize, newSize, section);

            return section.ToString();
        }

        public static void ReplaceFontSize(int oldSize, int newSize, RichTextSection section)
        {
            CheckParameter.ForNull(section, "section");
            if (!string.IsNullOrEmpty(section.TextBefore)) section.TextBefore = ReplaceFontSizeCommands(newSize, section.TextBefore);
            if (!string.IsNullOrEmpty(section.TextAfter)) section.TextAfter = ReplaceFontSizeCommands(newSize, section.TextAfter);
            if (!string.IsNullOrEmpty(section.TextAfterBrackets)) section.TextAfterBrackets = ReplaceFontSizeCommands(newSize, section.TextAfterBrackets);

            foreach (RichTextSection subSection in section.SubSections)
            {
                ReplaceFontSize(oldSize, newSize, subSection);
            }
        }

        /// <summary>
        /// Replace the font size with a new value
        /// </summary>
        /// <param name="newSize">new font size</param>
        /// <param name="text">unedited text</param>
        /// <returns>edited text</returns>
        public static string ReplaceFontSize(int newSize, string text)
        {
            CheckParameter.ForNull(text, "text");
            RichTextSection section = new RichTextSection();

            section.Parse(text, 0);
            ReplaceFontSize(newSize, section);

            return section.ToString();
        }

        public static void ReplaceFontSize(int newSize, RichTextSection section)
        {
            CheckParameter.ForNull(section, "section");
            if (!string.IsNullOrEmpty(section.TextBefore)) section.TextBefore = ReplaceFontSizeCommands(newSize, section.TextBefore);
            if (!string.IsNullOrEmpty(section.TextAfter)) section.TextAfter = ReplaceFontSizeCommands(newSize, section.TextAfter);
            if (!string.IsNullOrEmpty(section.TextAfterBrackets)) section.TextAfterBrackets = ReplaceFontSizeCommands(newSize, section.TextAfterBrackets);

            foreach (RichTextSection subSection in section.SubSections)
            {
                ReplaceFontSize(newSize, subSection);
            }
        }

        private static string ReplaceFontSizeCommands(int newSize, string text)
        {
            // Sizes are written in half-points. newSize 10 gives fs20, and the superscript size
            // gives fs12.
            string newFontSize = "fs" + (newSize * 2).ToString(CultureInfo.InvariantCulture);
            string newSuperscriptFontSize = "fs" + (GetSuperscriptFontSize(newSize) * 2).ToString(CultureInfo.InvariantCulture);

            // Empty pieces are removed. A leading backslash is added back only if the source began
            // with one, and the split is capped at 500 pieces.
            string[] parts = text.Split(new[] { @"\" }, 500, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder newCommand = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part.StartsWith("fs"))
                {
                    bool isSuperscript = false;
                    // is this a superscript/superscript command?
                    if (i > 0)
                    {
                        string last = parts[i - 1];
                        if (last.StartsWith("up"))
                        {
                            if (last != "up0")
                            {
                                isSuperscript = true;
                            }
                        }
                        else
                        {
                            if (last.StartsWith("dn"))
                            {
                                isSuperscript = true;
                            }
                        }
                    }

                    int space = part.IndexOf(' ');

                    string targetString = isSuperscript ? newSuperscriptFontSize : newFontSize;

                    if (space > 0)
                    {
                        // Any text after the value, starting with its space, is kept.
                        part = targetString + part.Substring(space);
                    }
                    else
                    {
                        part = targetString;
                    }
                }

                if (newCommand.Length > 0 || text.StartsWith(@"\"))
                {
                    newCommand.Append(@"\");
                }

                newCommand.Append(part);
            }

            return newCommand.ToString();
        }

        /// <summary>
        /// Replace the font size with a new value
        /// </summary>
        /// <param name="newFontSize">new font size</param>
        /// <param name="text">unedited text</param>
        /// <returns>edited text</returns>
        [Localizable(false)]
        public static string ReplaceFontSizeInPseudoRichText(int newFontSize, string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                string fsNew = "fs" + (newFontSize * 2).ToString(CultureInfo.InvariantCulture);
                string fsNewSuper = "fs" + (GetSuperscriptFontSize(newFontSize) * 2).ToString(CultureInfo.InvariantCulture);

                var changed = false;
                var parts = text.Split(new[] { '\\' });
                for (int i = 0; i < parts.Length; i++)
                {
                    string part = parts[i];
                    if (!string.IsNullOrEmpty(part))
                    {
                        // Only \fs followed by an integer is changed. A bare \fs or \fs with a
                        // non-number is kept.
                        if (part.StartsWith("fs") && part.Length > 2)
                        {
                            bool isSuperscript = false;
                            // is this a superscript/superscript command?
                            if (i > 0)
                            {
                                string last = parts[i - 1];
                                if (last.StartsWith("up"))
                                {
                                    if (last != "up0")
                                    {
                                        isSuperscript = true;
                                    }
                                }
                                else
                                {
                                    if (last.StartsWith("dn"))
                                    {
                                        isSuperscript = true;
                                    }
                                }
                            }

                            string fs = part.Substring(2);
                            int space = fs.IndexOf(' ');
                            if (space > 0)
                            {
                                fs = fs.Substring(0, space);
                            }

                            int dummy;
                            if (int.TryParse(fs, NumberStyles.Integer, CultureInfo.InvariantCulture, out dummy))
                            {
                                changed = true;
                                parts[i] = isSuperscript ? fsNewSuper : fsNew;
                                // The rest of the part after the old value is kept. Since space is
                                // never longer than the part, this always runs.
                                if (space < part.Length)
                                {
                                    parts[i] += part.Substring(fs.Length + 2);
                                }
                            }
                        }
                    }
                }

                if (changed)
                {
                    StringBuilder fixedText = new StringBuilder();
                    foreach (var part in parts)
                    {
                        if (!string.IsNullOrEmpty(part))
                        {
                            fixedText.Append('\\');
                            fixedText.Append(part);
                        }
                    }

                    return fixedText.ToString();
                }
            }

            return text;
        }

        /// <summary>
        /// Replace the font size with a new value
        /// </summary>
        /// <param name="fontRatio">ratio to increase (or decrease) the font size</param>
        /// <param name="text">unedited text</param>
        /// <returns>edited text</returns>
        public static string ReplaceFontSize(float fontRatio, string text)
        {
            CheckParameter.ForNull(text, "text");
            RichTextSection section = new RichTextSection();

            section.Parse(text, 0);
            ReplaceFontSize(fontRatio, section);

            return section.ToString();
        }

        public static void ReplaceFontSize(float fontRatio, RichTextSection section)
        {
            CheckParameter.ForNull(section, "section");
            if (!string.IsNullOrEmpty(section.TextBefore)) section.TextBefore = ReplaceFontSizeCommands(fontRatio, section.TextBefore);
            if (!string.IsNullOrEmpty(section.TextAfter)) section.TextAfter = ReplaceFontSizeCommands(fontRatio, section.TextAfter);
            if (!string.IsNullOrEmpty(section.TextAfterBrackets)) section.TextAfterBrackets = ReplaceFontSizeCommands(fontRatio, section.TextAfterBrackets);

            foreach (RichTextSection subSection in section.SubSections)
            {
                ReplaceFontSize(fontRatio, subSection);
            }
        }

        private static string ReplaceFontSizeCommands(float fontRatio, string text)
        {
            string[] parts = text.Split(new[] { @"\" }, 500, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder newCommand = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part.StartsWith("fs"))
                {
                    int fontSize = 0;

                    string temp = part.Substring(2);
                    if (!string.IsNullOrEmpty(temp))
                    {
                        int validFontSize;
                        if (ReadNumber(part, 2, false, out validFontSize))
                        {
                            fontSize = validFontSize;
                        }
                    }

                    if (fontSize > 0)
                    {
                        int space = part.IndexOf(' ');

                        // The size is scaled and rounded up. \fs20 at a ratio of 1.25 gives \fs25,
                        // and at 0.5 gives \fs10. Parts with a size of 0 or no readable size are
                        // unchanged.
                        int newFontSize = (int)Math.Ceiling(fontSize * fontRatio);
                        string fsNew = @"fs" + newFontSize.ToString(CultureInfo.InvariantCulture);

                        if (space > 0)
                        {
                            part = fsNew + part.Substring(space);
                        }
                        else
                        {
                            part = fsNew;
                        }
                    }
                }

                if (newCommand.Length > 0 || text.StartsWith(@"\"))
                {
                    newCommand.Append(@"\");
                }

                newCommand.Append(part);
            }

            return newCommand.ToString();
        }

        #endregion //Public Static Helper Functions

        #region Allocation Methods

        /// <summary>
        /// Create a buffer to use for rich text operations
        /// </summary>
        /// <param name="rotate">rotate angle</param>
        /// <param name="foregroundColor">foreground color (black by default)</param>
        /// <param name="inFlag">whether to do some special processing at the end of the calculation</param>
        /// <param name="overrideFont">whether to use a different font instead of those established in the body of the rich text</param>
        /// <param name="horizontalAlignment">near, or center, or far</param>
        /// <param name="verticalAlignment">near, or center, or far</param>
        /// <returns>A new buffer appropriate for rich text parsing</returns>
        private static RichTextBuffer AllocateMasterBuffer(int rotate, ColorOverride foregroundColor, RichTextProcessingStates inFlag, Font overrideFont, StringAlignment horizontalAlignment, StringAlignment verticalAlignment)
        {
            // Only these three processing flags are passed to the buffer. All other bits of inFlag
            // are discarded.
            RichTextBuffer master = new RichTextBuffer(inFlag & (RichTextProcessingStates.CalculateOverallRangeOnly | RichTextProcessingStates.StoreLineNumberOnly | RichTextProcessingStates.ExtractRawString))
                {
                    Angle = FixAngle(rotate)
                };

            SetMasterFontTable(master, overrideFont);

            // set color 0 override
            master.Color0Override = foregroundColor;

            // create main color table
            for (int i = 0; i < ColorTable.Length; i++)
            {
                master.SetColor(i, ColorTable[i]);
            }

            master.HorizontalAlignment = horizontalAlignment;
            master.VerticalAlignment = verticalAlignment;

            return master;
        }

        /// <summary>
        /// Fill the font table with reference fonts, or a user-defined override
        /// </summary>
        /// <param name="master">the buffer to use</param>
        /// <param name="overrideFont">the override font to use instead</param>
        private static void SetMasterFontTable(RichTextBuffer master, Font overrideFont)
        {
            master.SetOverrideFont(overrideFont);
        }

        #endregion //Allocation Methods

        #region Core Parsing Methods

        /// <summary>
        /// Core function to parse a full rich text expression and build a collection of drawable datapoints
        /// </summary>
        /// <param name="graphics">graphics to measure the strings on</param>
        /// <param name="text">full text block</param>
        /// <param name="textWidth">maximum width</param>
        /// <param name="master">the master buffer to use</param>
        private static void ParseAndPosition(Graphics graphics, String text, float textWidth, RichTextBuffer master)
        {
            // do the parse - first and only time
            Parse(graphics, text, master, master, textWidth);

            // now do positioning
            bool addFinalBlankText = false;
            // If text ends with a paragraph break, the last line number has no record. A blank is
            // added so that the empty final line keeps its height when positioned.
            if (master.RichTextCollection.Count == 0)
            {
                if (master.LineNumber > 0)
                {
                    addFinalBlankText = true;
                }
            }
            else
            {
                if (master.RichTextCollection[master.RichTextCollection.Count - 1].LineNumber < master.LineNumber)
                {
                    addFinalBlankText = true;
                }
            }

            // add a final blank to avoid a "return" consuming the last point
            if (addFinalBlankText)
            {
                StringBuilder buffer = new StringBuilder();
                buffer.Append(" ");
                StoreText(graphics, buffer, master, master, textWidth);
            }

            // Positioning runs only after the whole parse, because the baseline and alignment of a
            // line depend on every record on it.
            FixPositions(graphics, master, textWidth);
        }

        /// <summary>
        /// Process the raw datapoints to position all text correctly and find the true range
        /// </summary>
        /// <param name="graphics">the device graphics</param>
        /// <param name="master">the master buffer containing all the datapoints</param>
        /// <param name="textWidth">maximum text width to process to (for right/center justified strings)</param>
        private static void FixPositions(Graphics graphics, RichTextBuffer master, float textWidth)
        {
            int currentLineNumber = -1;
            int index = 0;
            int startOfLine = -1;
            int endOfLine = -1;
            master.CurrentPosition = new PointF(0f, 0f);

            while (index < master.RichTextCollection.Count)
            {
                // Records are grouped into lines by LineNumber. This assumes records of one line
                // are stored next to each other, which holds because line numbers only increase
                // while parsing.
                if (master.RichTextCollection[index].LineNumber != currentLineNumber)
                {
                    if (currentLineNumber >= 0)
                    {
                        FixLineInY(graphics, master, startOfLine, endOfLine);
                        FixLineInX(master, startOfLine, endOfLine, textWidth);
                    }

                    currentLineNumber = master.RichTextCollection[index].LineNumber;
                    startOfLine = index;
                    endOfLine = index;
                }
                else
                {
                    endOfLine = index;
                }

                index++;
            }

            // The last line is closed after the loop, because no following record triggers it.
            if (currentLineNumber >= 0)
            {
                FixLineInY(graphics, master, startOfLine, endOfLine);
                FixLineInX(master, startOfLine, endOfLine, textWidth);
            }
        }

        /// <summary>
        /// Position a line of text in the vertical
        /// </summary>
        /// <param name="graphics">the device graphics</param>
        /// <param name="master">the master buffer containing all the datapoints</param>
        /// <param name="startIndex">the start of the range to work on</param>
        /// <param name="endIndex">the end of the range to work on</param>
        private static void FixLineInY(Graphics graphics, RichTextBuffer master, int startIndex, int endIndex)
        {
            float normalMaxHeight = 0.0f;
            float pictureMaxHeight = 0.0f;

            int normalMaxIndex = -1;

            // find the max height in the line (not counting pictures)
            for (int i = startIndex; i <= endIndex; i++)
            {
                RichTextRecord target = master.RichTextCollection[i];
                // Raised or lowered text and pictures do not set the baseline. The tallest
                // unraised text record does, so a superscript does not push the line down.
                if (target.RiseY == 0) // not superscript or subscript
                {
                    if (target.IsPicture)
                    {
                        if (target.Size.Height > pictureMaxHeight)
                        {
                            pictureMaxHeight = target.Size.Height;
                        }
                    }
                    else
                    {
                        if (target.Size.Height > normalMaxHeight)
                        {
                            normalMaxHeight = target.Size.Height;
                            normalMaxIndex = i;
                        }
                    }
                }
            }

            // the final base line
            float lineBase = (normalMaxIndex < 0) ? pictureMaxHeight : master.RichTextCollection[normalMaxIndex].GetBaseLine(graphics);

            // the maximum height of the pictures and the text
            float finalMaxHeight = Math.Max(normalMaxHeight, pictureMaxHeight);

            // what was the most -Y adjust?
            float minY = 0.0f;

            // align everything according to the base (picture bottoms)
            for (int i = startIndex; i <= endIndex; i++)
            {
                RichTextRecord target = master.RichTextCollection[i];
                target.AlignToBase(graphics, master.CurrentPosition.Y, lineBase);

                if (target.Position.Y < master.CurrentPosition.Y)
                {
                    minY = Math.Max(master.CurrentPosition.Y - target.Position.Y, minY);
                }
            }

            // everything is based on the 0,0 point so everything should have a positive position
            // offset everything if one is too much at -y
            if (minY > 0.0f)
            {
                for (int i = startIndex; i <= endIndex; i++)
                {
                    RichTextRecord target = master.RichTextCollection[i];
                    target.Position = new PointF(
                        (float)Math.Ceiling(target.Position.X),
                        (float)Math.Ceiling(target.Position.Y + minY));
                }
            }

            // reset the current position to the beginning of next line
            master.CurrentPosition = new PointF(0.0f, (float)Math.Ceiling(finalMaxHeight + master.CurrentPosition.Y + minY));
        }

        /// <summary>
        /// Apply alignment algorithm to the line
        /// </summary>
        /// <param name="master">the master buffer</param>
        /// <param name="startIndex">starting index of the line</param>
        /// <param name="endIndex">ending index of the line</param>
        /// <param name="textWidth">the maximum horizontal width to work on</param>
        private static void FixLineInX(RichTextBuffer master, int startIndex, int endIndex, float textWidth)
        {
            // The alignment of the first record applies to the whole line.
            StringAlignment alignment = master.RichTextCollection[startIndex].HorizontalAlignment;
            if (textWidth > 0.0f && alignment != StringAlignment.Near)
            {
                FloatRange ranger = FloatRange.Undefined;

                for (int i = startIndex; i <= endIndex; i++)
                {
                    RichTextRecord data = master.RichTextCollection[i];
                    ranger.Update(data.Position.X);
                    ranger.Update(data.Position.X + data.Size.Width);
                }

                // Lines as wide as or wider than the width are left unmoved. For a width of 200
                // and a line of 120, centre moves it by 40 and far moves it by 80.
                if (ranger.Range < textWidth) // can't be wider than we can launch
                {
                    float amountToMove;
                    if (alignment == StringAlignment.Center)
                    {
                        amountToMove = (textWidth - ranger.Range) / 2.0f;
                    }
                    else
                    {
                        amountToMove = textWidth - ranger.Range;
                    }

                    for (int i = startIndex; i <= endIndex; i++)
                    {
                        RichTextRecord data = master.RichTextCollection[i];
                        // Both coordinates are rounded up to whole pixels after moving.
                        data.Position = new PointF((float)Math.Ceiling(data.Position.X + amountToMove), (float)Math.Ceiling(data.Position.Y));
                    }
                }
            }
        }

        public static string ReplaceUniccode(string text)
        {
            MatchCollection unicodeMatch = Regex.Matches(text, @"((?<=\\u)\d+)(?=\?)");

            if (unicodeMatch.Count > 0)
            {
                foreach (Match match in unicodeMatch)
                {
                    char c = (char)Convert.ToInt32(match.Value);
                    text = text.Replace(@"\u" + match.Value + "?", c.ToString(CultureInfo.InvariantCulture));
                }
            }

            return text;
        }

        /// <summary>
        /// Core function to parse a block of text. Can be run recursively.
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">text to parse</param>
        /// <param name="master">the main buffer</param>
        /// <param name="previous">previous definition (overrides will come out of this)</param>
        /// <param name="maxTextWidth">the immutable maximum width to enforce</param>
        private static void Parse(Graphics graphics, String text, RichTextBuffer master, RichTextBuffer previous, float maxTextWidth)
        {
            RichTextBuffer local;

            // are we doing a description of something? If so, use the previous list
            if (!(previous.ColorInitializing || previous.FontInitializing || previous.SettingUpPicture))
            {
                local = new RichTextBuffer(previous);
            }
            else
            {
                local = previous;
            }

            int index = 0;
            while (index < text.Length)
            {
                switch (text[index])
                {
                    case '\\':
                        // A backslash followed by a space is an escaped space. The pending buffer
                        // is deliberately not flushed here, so the space joins the same text run
                        // as the characters before it.
                        if (text.IndexOfAny(EscapedCharacters, index + 1, 1) >= 0 && text[index + 1] == ' ')
                        {
                            // a bit of a hack: if we are escaping a backslash, and it's the last followed by a space, drop the space
                            // don't store the text
                        }
                        else
                        {
                            if (local.Buffer.Length > 0)
                            {
                                StoreText(graphics, local.Buffer, master, local, maxTextWidth);
                            }
                        }

                        // If the next character is one of EscapedCharacters, it is taken as
                        // literal text. Otherwise the backslash starts a command word, and
                        // ParseOneCommand returns how many characters it used.
                        if (text.IndexOfAny(EscapedCharacters, index + 1, 1) >= 0)
                        {
                            // escaped character
                            index++;
                            index = ProcessCharacter(graphics, text, index, master, local, maxTextWidth);
                        }
                        else
                        {
                            // process a command
                            int skipCount = ParseOneCommand(graphics, text, index, master, local, maxTextWidth);
                            index += skipCount;
                        }
                        break;

                    // A group gets a fresh local buffer copied from the current one in the
                    // recursive Parse. Font, colour and rise changes inside the braces therefore
                    // stop at the closing brace, and text before the brace has to be flushed first
                    // with the old style.
                    case '{':
                        // groups allow for nesting. When they happen, we want to store what we got so far, process the group
                        // record everything found in the group, then continue.
                        StoreText(graphics, local.Buffer, master, local, maxTextWidth);
                        int skipTo;
                        string group = GetGroup(text, index, out skipTo);
                        Parse(graphics, group, master, local, maxTextWidth);
                        index += skipTo;
                        // A CR LF straight after a closing brace is swallowed, so that the usual
                        // line ending after a group does not start a new paragraph.
                        if ((index + 1) < text.Length)
                        {
                            if (text[index] == '\r' && text[index + 1] == '\n')
                            {
                                index += 2;
                            }
                        }
                        break;

                    default:
                        if (!local.IgnoreRemainder)
                        {
                            index = ProcessCharacter(graphics, text, index, master, local, maxTextWidth);
                        }
                        else
                        {
                            index++;
                        }

                        break;
                }
            }

            // Any text left in the buffer at the end of the block is stored with this block's
            // style before the local buffer is dropped.
            StoreText(graphics, local.Buffer, master, local, maxTextWidth);
        }

        /// <summary>
        /// Process a character found in the text
        /// </summary>
        /// <param name="graphics">device graphics to use to measure text</param>
        /// <param name="text">the entire text block</param>
        /// <param name="index">the start of the character to process</param>
        /// <param name="master">the master buffer</param>
        /// <param name="local">the local buffer</param>
        /// <param name="maxTextWidth">the maximum width to allow up to</param>
        /// <returns>index of the next start character after this one</returns>
        private static int ProcessCharacter(Graphics graphics, String text, int index, RichTextBuffer master, RichTextBuffer local, float maxTextWidth)
        {
            if (local.FontInitializing)
            {
                // this indicates we are processing a font name
                if (text[index] != ';')
                {
                    local.FontSettings.FontName = local.FontSettings.FontName + text[index];

                    // {\fonttbl{\f0\fswiss\fcharset2 Menlo-Bold;}{\f1\fnil\fcharset0 Menlo-Bold;}{\f2\fnil Menlo-Bold;}
                    var match = Regex.Match(text, @"(?<=fcharset\d\x20).+(?=;)");
                    if (match.Success)
                    {
                        local.FontSettings.FontName = match.Value;
                    }
                }
            }
            else
            {
                if (local.SettingUpPicture)
                {
                    // Characters are kept as picture data only once the picture definition is
                    // complete. Otherwise the rest of the block is ignored.
                    if (local.PictureDefinition.IsDefined)
                    {
                        local.Buffer.Append(text[index]);
                    }
                    else
                    {
                        // should not have a full picture definition, so this text shouldn't be here. IGNORE
                        local.IgnoreRemainder = true;
                    }
                }
                else
                {
                    // Inside a colour table, plain characters are dropped. Only the colour
                    // commands matter.
                    if (!local.ColorInitializing)
                    {
                        // Control characters other than CR, LF and tab are dropped without being
                        // stored.
                        if (text[index] < 0x20 && text[index] >= 0)
                        {
                            // special character
                            // standard controls get handled here such as \r, \t, 
                            switch (text[index])
                            {
                                case '\n':
                                case '\r':
                                    StoreText(graphics, local.Buffer, master, local, maxTextWidth);
                                    // CR LF counts as one break, and so does a lone CR or a lone
                                    // LF.
                                    if (text[index] == '\r')
                                    {
                                        if (text.Length > (index + 1))
                                        {
                                            if (text[index + 1] == '\n')
                                            {
                                                index++;
                                            }
                                        }
                                    }

                                    ProcessParagraph(graphics, master, local, maxTextWidth);
                                    break;

                                case '\t':
                                    StoreText(graphics, local.Buffer, master, local, maxTextWidth);
                                    ProcessTab(graphics, master, local);
                                    break;
                            }
                        }
                        else
                        {
                            local.Buffer.Append(text[index]);
                        }
                    }
                }
            }

            return index + 1;
        }

        /// <summary>
        /// get a group {STUFF}
        /// </summary>
        /// <param name="text">the full text</param>
        /// <param name="offset">the position of the {</param>
        /// <param name="skip">how many characters to skip in the string to get to the character after the matching }</param>
        /// <returns>the contents of the group</returns>
        private static string GetGroup(string text, int offset, out int skip)
        {
            // If the offset is not on a brace, everything to the end is returned and skip covers
            // the rest of the text.
            if (text[offset] != '{')
            {
                skip = text.Length - offset;
                return text.Substring(offset);
            }

            int absoluteIndex = 1;
            int groupCount = 0;
            int searchOffset = offset + 1;
            while (searchOffset < text.Length)
            {
                // A backslash skips the character after it, so \{ and \} never change the nesting
                // depth.
                if (text[searchOffset] == '\\' && searchOffset < (text.Length - 1))
                {
                    // \{ or \}
                    absoluteIndex++;
                    searchOffset++;
                }
                else
                {
                    if (text[searchOffset] == '{')
                    {
                        groupCount++;
                    }

                    if (text[searchOffset] == '}')
                    {
                        if (groupCount <= 0)
                        {
                            break;
                        }

                        groupCount--;
                    }
                }

                absoluteIndex++;
                searchOffset++;
            }

            // The returned skip covers the opening brace, the contents and the closing brace. For
            // "{ab}c" at offset 0, it returns "ab" with skip 4. With no matching brace, the
            // contents run to the end.
            if (searchOffset < text.Length)
            {
                skip = absoluteIndex + 1;
                return text.Substring(offset + 1, absoluteIndex - 1);
            }
            else
            {
                skip = absoluteIndex;
                return text.Substring(offset + 1);
            }
        }

        /// <summary>
        /// Store the text in the local buffer
        /// </summary>
        /// <param name="graphics">graphics to measure on</param>
        /// <param name="text">text to store</param>
        /// <param name="master">the main buffer where strings are stored</param>
        /// <param name="local">the local buffer containing style definitions</param>
        /// <param name="maxTextWidth">the maximum width to allow</param>
        private static void StoreText(Graphics graphics, StringBuilder text, RichTextBuffer master, RichTextBuffer local, float maxTextWidth)
        {
            if (text.Length == 0)
            {
                return;
            }

            // Inside a font table the buffered text is the font name. It updates the table rather
            // than becoming a drawable record.
            if (local.FontInitializing)
            {
                // this would indicate we are processing a font name
                InitializeFont(master, local);
            }
            else
            {
                if (!local.ColorInitializing)
                {
                    SizeF textSize;

                    // there is text in the local buffer. Alloc 
                    PointF position = CalculateTextPosition(master);

                    if (local.SettingUpPicture)
                    {
                        textSize = StorePicture(graphics, text.ToString(), master, local, position);
                    }
                    else
                    {
                        textSize = StoreNormalText(graphics, text.ToString(), master, local, position, maxTextWidth);
                    }

                    master.UpdateRangeX(master.CurrentPosition.X);
                    // The Y range uses the line top plus the text height. The rise is ignored, so
                    // raised text does not grow the range.
                    master.UpdateRangeY(master.CurrentPosition.Y + textSize.Height, 0); // don't rise up

                    // restore the original position after rise/offset for next character
                    if (local.RiseY > 0 || local.RiseX > 0)
                    {
                        position = master.CurrentPosition;
                        position.Y -= local.RiseY;
                        position.X -= local.RiseX;
                        master.CurrentPosition = position;
                    }
                }
            }

            // empty the local buffer now that the text is stored
            local.Buffer.Length = 0;
        }

        /// <summary>
        /// Store a picture's location and size in the master buffer
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">text for the symbol</param>
        /// <param name="master">the master buffer</param>
        /// <param name="local">the local buffer (containing the local picture definition)</param>
        /// <param name="position">where to put the picture</param>
        /// <returns>the width of the string</returns>
        private static SizeF StorePicture(Graphics graphics, string text, RichTextBuffer master, RichTextBuffer local, PointF position)
        {
            AddPictureRecord(graphics, text, master, local, position);
            return new SizeF(local.PictureDefinition.Width, local.PictureDefinition.Height);
        }

        /// <summary>
        /// Store a font's name and size, style in the master buffer
        /// </summary>
        /// <param name="master">the master buffer</param>
        /// <param name="local">the local buffer (containing the local font style)</param>
        private static void InitializeFont(RichTextBuffer master, RichTextBuffer local)
        {
            if (local.FontIndex >= 0)
            {
                master.SetFontSettings(local.FontIndex, local.FontSettings);
            }
        }

        /// <summary>
        /// Figure out where to put the text
        /// </summary>
        /// <param name="master">the master buffer containing the current position</param>
        /// <returns>the current position</returns>
        private static PointF CalculateTextPosition(RichTextBuffer master)
        {
            // update range
            PointF position = master.CurrentPosition;
            master.UpdateRangeX(position.X);

            return position;
        }

        /// <summary>
        /// Store a normal piece of text
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">text for normal text</param>
        /// <param name="master">the master buffer</param>
        /// <param name="local">the local buffer (containing the local picture definition)</param>
        /// <param name="position">where to put the picture</param>
        /// <param name="maxTextWidth">maximum allowable width of this return</param>
        /// <returns>the width of the string</returns>
        private static SizeF StoreNormalText(Graphics graphics, String text, RichTextBuffer master, RichTextBuffer local, PointF position, float maxTextWidth)
        {
            SizeF size = new SizeF();

            // actual rendering.
            // bad rendering will render a pure white on white image (although explicit letters are OK)
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            // save this data point
            var currentLocalFontStyle = new FontSettings(local.GetFontSettings(local.FontIndex));

            RichTextRecordText localData = new RichTextRecordText(
                    text,
                    position,
                    currentLocalFontStyle,
                    GetBrushColor(master, local),
                    SizeF.Empty,
                    master.LineNumber,
                    local.RiseY,
                    local.HorizontalAlignment);

            // find out the size
            localData.CalculateSize(graphics);

            // advance the position unless this would take us past the maximum width
            if (!(maxTextWidth > 0.0f && (localData.Size.Width + position.X) > maxTextWidth))
            {
                float width = localData.Size.Width;
                position.X += width;
                master.CurrentPosition = position;

                size.Height = size.Height + (int)Math.Ceiling(localData.Size.Height);
                size.Width += width;
            }

            master.RichTextCollection.Add(localData);// the combined data and size record
            master.CurrentPosition = position;

            return size;
        }

        /// <summary>
        /// Add a picture record
        /// </summary>
        /// <param name="graphics">the device graphics</param>
        /// <param name="text">The text used for the symbol</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        /// <param name="position">where to put it</param>
        private static void AddPictureRecord(Graphics graphics, string text, RichTextBuffer master, RichTextBuffer local, PointF position)
        {
            var localPictureData = new RichTextRecordPicture(
                    position,
                    new SizeF(local.PictureDefinition.Width, local.PictureDefinition.Height),
                    text,
                    local.PictureDefinition,
                    GetBrushColor(master, local),
                    master.LineNumber,
                    master.RiseY,
                    master.HorizontalAlignment,
                    graphics);

            master.RichTextCollection.Add(localPictureData);
            // The cursor advances by the declared picture width, so following text starts right
            // after it.
            position.X += local.PictureDefinition.Width;
            master.CurrentPosition = position;
        }

        /// <summary>
        /// Work on a single command
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="text">the complete text to parse</param>
        /// <param name="startAt">the backslash that starts the command</param>
        /// <param name="master">the master buffer</param>
        /// <param name="local">the local buffer that contains the full command definition</param>
        /// <param name="maxTextWidth">the maximum allowable width</param>
        /// <returns>how many characters to skip after part of a command</returns>
        private static int ParseOneCommand(Graphics graphics, string text, int startAt, RichTextBuffer master, RichTextBuffer local, float maxTextWidth)
        {
            // if true, will automatically advance 1 - stopping with "\loch " means we want "null" to show up
            bool doIncrementByOne = true;

            // The checks are evaluated left to right, so a startAt at or beyond the end throws on
            // the indexer before the last test is reached. Callers only pass the index of a
            // backslash.
            if (text == null || text[startAt] != '\\' || startAt >= text.Length)
            {
                return 1;
            }

            // isolate all text until a termination, leave \ in
            Command command = ExtractCommand(text, startAt);
            // The +1 accounts for the leading backslash, so skip counts from the backslash through
            // the end of the command word and its number.
            int skip = command.Length + 1;
            int truncatedStartAt = skip + startAt;

            switch (command.CommandId)
            {
                case RtfCommandIndexHideTextAfter:
                case RtfCommandIndexInBodyOfDocument:
                    local.Assign(master);
                    break;

                case RtfCommandIndexShowTextAfter:
                    break;

                case RtfCommandIndexChangeTextAccordingToAlphabet:
                    break;

                case RtfCommandIndexFontSelect:
                    master.FontIndex = command.Value;
                    break;

                case RtfCommandIndexFontTable:
                    skip += SetupFontTable(text.Substring(truncatedStartAt), graphics, master, local);
                    break;

                case RtfCommandIndexColorTable:
                    ProcessColorTable(text.Substring(truncatedStartAt), master, local);
                    break;

                case RtfCommandIndexRedValue:
                    local.Red = command.Value;
                    ProcessIndividualColor(master, local);
                    break;

                case RtfCommandIndexGreenValue:
                    local.Green = command.Value;
                    ProcessIndividualColor(master, local);
                    break;

                case RtfCommandIndexBlueValue:
                    local.Blue = command.Value;
                    ProcessIndividualColor(master, local);
                    break;

                case RtfCommandIndexTabSize:
                    master.TabSize = local.TabSize = command.Value;
                    break;

                case RtfCommandIndexSuperscript:
                    ProcessSuperscript(graphics, master, local);
                    break;

                case RtfCommandIndexSubscript:
                    ProcessSubscript(graphics, master, local);
                    break;

                case RtfCommandIndexNoSuperscript:
                    ProcessNoSubOrSuperscipt(master, local); // clear sub or superscript
                    break;

                case RtfCommandIndexLineBreak:
                    break;

                case RtfCommandIndexIntegral:
                    break;

                case RtfCommandIndexOptionalPicture:
                    break;

                case RtfCommandIndexOptionalText:
                    break;

                case RtfCommandIndexFontCharacterSet:
                    break;

                // A long-form or ink long-form command makes the rest of this block be skipped
                // entirely.
                case RtfCommandIndexLongForm:
                case RtfCommandIndexInkLongForm:
                    // Setting skip to the text length makes the caller's loop end. Whatever
                    // follows in this block is not drawn.
                    skip = text.Length;
                    break;

                case RtfCommandIndexRichText:
                    break;

                // The optional-text command hands the remainder of the block to
                // ProcessOptionalCommand and then ends this block.
                case RtfCommandIndexOptionalText2:
                    ProcessOptionalCommand(text.Substring(truncatedStartAt), graphics, master, local);
                    skip = text.Length;
                    break;

                case RtfCommandIndexHexadecimaleChar:
                    doIncrementByOne = false;
                    skip = ProcessHexadecimalCharacter(command.Name, local);
                    break;

                case RtfCommandIndexFontOutlineLine:
                    break;

                case RtfCommandIndexBoldOff:
                    ProcessUnbold(local);
                    break;

                case RtfCommandIndexItalicOff:
                    ProcessUnitalic(local);
                    break;

                case RtfCommandIndexSubscriptHalf:
                    ProcessSubscriptHalf(graphics, command.Value, local);
                    break;

                case RtfCommandIndexSuperscriptHalf:
                    ProcessSuperscriptHalf(graphics, command.Value, local);
                    break;

                case RtfCommandIndexAlignCenter:
                    local.HorizontalAlignment = StringAlignment.Center;
                    break;

                case RtfCommandIndexAlignNear:
                    local.HorizontalAlignment = StringAlignment.Near;
                    break;

                case RtfCommandIndexAlignFar:
                    local.HorizontalAlignment = StringAlignment.Far;
                    break;

                // A CR LF right after the paragraph command is consumed here. Otherwise
                // ProcessCharacter would see it and start a second, empty line.
                case RtfCommandIndexParagraph:
                    ProcessParagraph(graphics, master, local, maxTextWidth);
                    if ((truncatedStartAt + 1) < text.Length)
                    {
                        if (text[truncatedStartAt] == '\r' && text[truncatedStartAt + 1] == '\n')
                        {
                            skip += 2;
                        }
                    }
                    break;

                case RtfCommandIndexItalicOn:
                    ProcessItalic(local);
                    break;

                case RtfCommandIndexBoldOn:
                    ProcessBold(local);
                    break;

                case RtfCommandIndexTab:
                    ProcessTab(graphics, master, local);
                    break;

                case RtfCommandIndexFontSize:
                    ProcessFontSize(command.Value, master, local);
                    break;

                case RtfCommandIndexColorIndex:
                    local.ColorIndex = command.Value & 15;
                    break;

                case RtfCommandIndexSymbolChar:
                    break;

                case RtfCommandIndexFontSelection:
                    // The value is masked to its low four bits, so a \cfN index always lands in
                    // the 16-entry built-in table. For example, \cf17 selects entry 1 and \cf16
                    // selects entry 0.
                    ProcessFontSelection(command.Value, local);
                    break;

                case RtfCommandIndexPlot:
                    break;

                // The command value is used directly as a character code. It is fed through
                // ProcessCharacter so that the buffer, font-name and picture states treat it like
                // typed text.
                case RtfCommandIndexSymbol:
                    char symbolCharacter = ((char)command.Value).ToString(CultureInfo.CurrentCulture)[0];
                    ProcessCharacter(graphics, symbolCharacter.ToString(CultureInfo.InvariantCulture), 0, master, local, maxTextWidth);
                    break;

                case RtfCommandIndexPicture:
                    skip += ProcessPictureCommand(text.Substring(truncatedStartAt), graphics, master, local);
                    break;

                case CommandsIndexImageTypeDeviceDependentBitmap:
                    ProcessDeviceDependentBitmapCommand(local);
                    break;

                case CommandsIndexBitmapBitsPerPixel:
                    ProcessBitsPerPixel(command.Value, local);
                    break;

                case CommandsIndexBitmapPlanes:
                    ProcessBitmapPlanes(local);
                    break;

                case CommandsIndexBitmapWidthInBytes:
                    ProcessBitmapWidthInBytes(command.Value, local);
                    break;

                case CommandsIndexBitmapWidth:
                    ProcessBitmapWidth(command.Value, local);
                    break;

                case CommandsIndexBitmapHeight:
                    ProcessBitmapHeight(command.Value, local);
                    break;

                case CommandsIndexTaSymbol:
                    skip += ProcessTaSymbolCommand(text.Substring(truncatedStartAt), graphics, master, local);
                    break;

                case RtfCommandUnderlineOn:
                    ProcessUnderline(local);
                    break;

                case RtfCommandUnderlineOff:
                    ProcessUnUnderline(local);
                    break;
            }

            // sometimes TextBefore \ TextAfter needs an additional space to delimit 
            if ((skip + startAt) < text.Length)
            {
                if (text[skip + startAt] == ' ' || text[skip + startAt] == ';')
                {
                    if (doIncrementByOne) skip++;
                }
            }

            return skip;
        }

        /// <summary>
        /// Start after the \ character
        /// </summary>
        /// <param name="text">the text to isolate command</param>
        /// <param name="startAt">the actual start of the command including the backslash</param>
        /// <returns>the command with lead backslash</returns>
        private static Command ExtractCommand(string text, int startAt)
        {
            // The command word runs up to the first terminating character and still includes its
            // numeric value, for example "fs24".
            string command = ExtractStringUpToTerminatingCharacters(text, startAt + 1, false);

            int commandIndex = RichTextCommands.FindMatchingCommand(command);
            if (commandIndex >= 0)
            {
                // remove the command name from the command, -> now should start with numeric value or symbol
                int valueStart = RichTextCommands.CommandList[commandIndex].Name.Length + 1 + startAt;

                // convert the numeric value to an int
                if (RichTextCommands.CommandList[commandIndex].ExpectValue)
                {
                    int validValue;
                    if (!ReadNumber(text, valueStart, RichTextCommands.CommandList[commandIndex].TerminatedWithQuestionMark, out validValue))
                    {
                        // A command that expects a number but has none, or an unparsable one, is
                        // reported as unknown (index -1) and ignored by the switch.
                        commandIndex = -1;
                    }
                    else
                    {
                        // if this is a unicode character reference, read it
                        if (RichTextCommands.CommandList[commandIndex].TerminatedWithQuestionMark)
                        {
                            var indexOf = command.IndexOf('?');
                            if (indexOf >= 0)
                            {
                                command = command.Substring(0, indexOf + 1);
                            }
                        }
                    }

                    return new Command(commandIndex, command, validValue);
                }
            }

            return new Command(commandIndex, command);
        }

        /// <summary>
        /// Convert a numeric value that starts at "startAt" to an int
        /// </summary>
        /// <param name="text">full command string</param>
        /// <param name="startAt">potential start of numeric data</param>
        /// <param name="terminatedWithQuestionMark">whether terminating character is '?' and if the ? should be read in as well</param>
        /// <param name="value">the output value</param>
        /// <returns>true if it was a valid numeric value</returns>
        private static bool ReadNumber(string text, int startAt, bool terminatedWithQuestionMark, out int value)
        {
            if (text == null || startAt >= text.Length)
            {
                value = 0;
                return false;
            }

            // now numerically parse the remainder
            string numericPart = ExtractStringUpToTerminatingCharacters(text, startAt, terminatedWithQuestionMark);
            // Only invariant-culture integers are accepted, with an optional sign. "24" gives 24
            // and "-6" gives -6.
            return (int.TryParse(numericPart, NumberStyles.Integer, CultureInfo.InvariantCulture, out value));
        }

        /// <summary>
        /// Figure out what we are capturing within the \\
        /// </summary>
        /// <param name="text">text to search for terminating characters</param>
        /// <param name="startAt">starting offset</param>
        /// <param name="terminateWithQuestionMark">terminate on the question mark (such that the value is contained within text)</param>
        /// <returns>the text up to the terminating character</returns>
        private static string ExtractStringUpToTerminatingCharacters(string text, int startAt, bool terminateWithQuestionMark)
        {
            // If no terminator exists, the rest of the string is used. A '?' only ends the value
            // when it comes before the first ordinary terminator.
            int terminationIndex = text.IndexOfAny(TerminatingCharacters, startAt);

            if (terminateWithQuestionMark)
            {
                // also terminate on the question mark
                int questionIndex = text.IndexOfAny(new[] { '?' }, startAt);
                // When terminationIndex is -1 (no ordinary terminator), this comparison never
                // succeeds, so a trailing '?' is only honoured if some other terminator follows
                // it.
                if (questionIndex >= 0 && questionIndex < terminationIndex)
                {
                    terminationIndex = questionIndex;
                }
            }

            var command = (terminationIndex >= 0) ? text.Substring(startAt, terminationIndex - startAt) : text.Substring(startAt);
            return command;
        }

        /// <summary>
        /// Start up a color table and remove all the existing colors
        /// </summary>
        /// <param name="text">single command, should be empty now</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessColorTable(string text, RichTextBuffer master, RichTextBuffer local)
        {
            local.ColorInitializing = true;
            local.ColorIndex = 0;
            local.ResetColors();

            // earlier versions had " ;" first colors were blanks
            // later versions had ";" - first color is black
            for (int i = 0; i < 4 && i < text.Length; i++)
            {
                if (text[i] != ' ' && text[i] != ';')
                {
                    return;
                }

                if (text[i] == ';')
                {
                    // default color is black - no need to look for assignment
                    master.SetColor(local.ColorIndex, Color.Black);
                    local.SetColor(local.ColorIndex, Color.Black);
                    local.ColorIndex++;
                    local.ResetColors();
                    return ;
                }
            }
        }

        /// <summary>
        /// After loading up red, green, blue, set the color and move on
        /// </summary>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessIndividualColor(RichTextBuffer master, RichTextBuffer local)
        {
            // A colour is only committed once all three components have been read. The order of
            // \red, \green and \blue inside an entry does not matter, because ResetColors brings
            // the components back to -1 for the next entry.
            if (local.Red != -1 && local.Green != -1 && local.Blue != -1)
            {
                local.SetColor(local.ColorIndex, Color.FromArgb(local.Red, local.Green, local.Blue));
                master.SetColor(local.ColorIndex, Color.FromArgb(local.Red, local.Green, local.Blue));
                local.ColorIndex++;
                local.ResetColors();
            }
        }

        /// <summary>
        /// Figure out the font settings including the medium for all the local fonts
        /// </summary>
        /// <param name="text">text with font map</param>
        /// <param name="graphics">graphics engine to use</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        /// <returns>the number of characters the caller can skip since they were already processed within this function</returns>
        private static int SetupFontTable(String text, Graphics graphics, RichTextBuffer master, RichTextBuffer local)
        {
            local.FontInitializing = true;

            // start a group
            int scanOffset = 0;
            while (scanOffset < text.Length)
            {
                if (text[scanOffset] != '{')
                {
                    scanOffset++;
                }
                else
                {
                    // set local font to "invalid" to detect absence of font table
                    local.FontIndex = -1;
                    // The entry starts from the default reference font settings with an empty
                    // name, which the group's text then fills.
                    local.FontSettings = ReferenceFonts[DefaultReferenceFont];
                    local.FontSettings.FontName = string.Empty;

                    // flush the buffer
                    if (master.Buffer.Length > 0)
                    {
                        StoreText(graphics, master.Buffer, master, local, 0f);
                    }

                    int skip;
                    string group = GetGroup(text, scanOffset, out skip);
                    // process this group
                    Parse(graphics, group, master, local, 0f);

                    // start looking where the terminating } can be found
                    scanOffset += skip - 1; // for loop will advance this by 1

                    // set font
                    if (local.FontIndex >= 0)
                    {
                        // Spaces collected while reading the name are trimmed before the font is
                        // stored, so " Arial" and "Arial" are the same font.
                        local.FontSettings.FontName = local.FontSettings.FontName.Trim();
                        local.SetFontSettings(local.FontIndex, new FontSettings(local.FontSettings));
                        master.SetFontSettings(local.FontIndex, new FontSettings(local.FontSettings));

                        // The master's current font becomes the last entry defined in the table.
                        master.FontSettings = new FontSettings(local.FontSettings);
                    }
                }
            }

            // The return value is the length of the remaining text, so ParseOneCommand skips the
            // whole table rather than parsing its groups a second time.
            local.FontInitializing = false; // false at the end of the table
            return scanOffset;
        }

        /// <summary>
        /// Save the font size in the master and local buffers
        /// </summary>
        /// <param name="fontSize">font size</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessFontSize(int fontSize, RichTextBuffer master, RichTextBuffer local)
        {
            // \fs values are in half-points, so \fs24 sets a 12-point font. Only the currently
            // selected font entry changes.
            local.GetFontSettings(local.FontIndex).Size = Math.Abs(fontSize / 2.0f);
            master.GetFontSettings(local.FontIndex).Size = local.GetFontSettings(local.FontIndex).Size;
        }

        /// <summary>
        /// Select the current font to use, carrying over the size and style from the old font
        /// </summary>
        /// <param name="fontIndex">font index, may be higher than the length of the font table</param>
        /// <param name="local">local buffer</param>
        private static void ProcessFontSelection(int fontIndex, RichTextBuffer local)
        {
            int oldFontIndex = local.FontIndex;
            // The index is taken modulo the font table length, so \fN with N past the table end
            // wraps around. With 5 fonts, \f7 selects font 2. A zero-length table would make this
            // modulo throw.
            local.FontIndex = fontIndex % local.FontTableLength;

            if (oldFontIndex >= 0)
            {
                // keep the size of the old font
                local.GetFontSettings(local.FontIndex).Size = local.GetFontSettings(oldFontIndex).Size;

                // keep the style of the old font
                local.GetFontSettings(local.FontIndex).Style = local.GetFontSettings(oldFontIndex).Style;
            }
        }

        /// <summary>
        /// Set bold attribute
        /// </summary>
        /// <param name="local">local buffer</param>
        private static void ProcessBold(RichTextBuffer local)
        {
            local.GetFontSettings(local.FontIndex).Style |= FontStyle.Bold;
        }

        /// <summary>
        /// Undo bold attribute
        /// </summary>
        /// <param name="local">local buffer</param>
        private static void ProcessUnbold(RichTextBuffer local)
        {
            local.GetFontSettings(local.FontIndex).Style &= ~FontStyle.Bold;
        }

        /// <summary>
        /// Set italic attribute
        /// </summary>
        /// <param name="local">local buffer</param>
        private static void ProcessItalic(RichTextBuffer local)
        {
            local.GetFontSettings(local.FontIndex).Style |= FontStyle.Italic;
        }

        /// <summary>
        /// Undo italic attribute
        /// </summary>
        /// <param name="local">local buffer</param>
        private static void ProcessUnitalic(RichTextBuffer local)
        {
            local.GetFontSettings(local.FontIndex).Style &= ~FontStyle.Italic;
        }

        /// <summary>
        /// Turn on underline
        /// </summary>
        /// <param name="local">local buffer</param>
        private static void ProcessUnderline(RichTextBuffer local)
        {
            local.GetFontSettings(local.FontIndex).Style |= FontStyle.Underline;
        }

        /// <summary>
        /// Undo underline
        /// </summary>
        /// <param name="local">local buffer</param>
        private static void ProcessUnUnderline(RichTextBuffer local)
        {
            local.GetFontSettings(local.FontIndex).Style &= ~FontStyle.Underline;
        }

        /// <summary>
        /// Set superscript attributes
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessSuperscript(Graphics graphics, RichTextBuffer master, RichTextBuffer local)
        {
            int rise;

            using (Font currentFont = GetCurrentLocalFont(master, local))
            {
                // The rise is 62.5% of the current line height, measured before the size is
                // reduced. A 16-pixel line moves 10 pixels.
                rise = (int)Math.Abs(currentFont.GetHeight(graphics) * .625f);
            }

            local.RiseX = 0; // no offsetting
            // A negative RiseY moves text up. The rise is added to any existing rise, so nested
            // superscripts climb further.
            local.RiseY -= rise; // raise by 3/8 - after scaling to .5 this puts it inside

            // scale down
            local.GetFontSettings(local.FontIndex).Size = GetSuperscriptFontSize(local.GetFontSettings(local.FontIndex).Size);
        }

        /// <summary>
        /// Set subscript attributes
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessSubscript(Graphics graphics, RichTextBuffer master, RichTextBuffer local)
        {
            int rise;

            using (Font currentFont = GetCurrentLocalFont(master, local))
            {
                // The offset is a quarter of the line height, measured before the size is reduced.
                // A 16-pixel line gives 4 pixels.
                rise = (int)Math.Abs(currentFont.GetHeight(graphics) * .25f);
            }

            local.RiseX = 0; // no offsetting
            local.RiseY += rise; // lower below the baseline

            // scale down
            local.GetFontSettings(local.FontIndex).Size = GetSubscriptFontSize(local.GetFontSettings(local.FontIndex).Size);
        }

        /// <summary>
        /// Process the optional command to offset subscript text
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="offset">offset in device half-points</param>
        /// <param name="local">local buffer</param>
        private static void ProcessSubscriptHalf(Graphics graphics, int offset, RichTextBuffer local)
        {
            local.RiseX = 0; // no offsetting
            // The offset is in half-points, and 144 half-points make one inch. At 96 DPI an offset
            // of 6 gives ceil(6 × 96 / 144) = 4. The result is positive, which moves text down.
            local.RiseY = (int)Math.Ceiling(offset * graphics.DpiY / (72 * 2)); // raise by 3/8 - after scaling to .5 this puts it inside
            ConvertRiseToDeviceCoordinates(graphics, local);
        }

        /// <summary>
        /// Process the optional command to offset superscript text
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="offset">offset in device half-points</param>
        /// <param name="local">local buffer</param>
        private static void ProcessSuperscriptHalf(Graphics graphics, int offset, RichTextBuffer local)
        {
            local.RiseX = 0; // no offsetting
            // The result is negated so the text moves up. At 96 DPI an offset of 6 gives -4.
            local.RiseY = -(int)Math.Floor(offset * graphics.DpiY / (72 * 2)); // raise by 3/8 - after scaling to .5 this puts it inside
            ConvertRiseToDeviceCoordinates(graphics, local);
        }

        private static void ConvertRiseToDeviceCoordinates(Graphics graphics, RichTextBuffer local)
        {
            // The rise is mapped from page to device space, and the difference of two transformed
            // points is taken so that only the scale applies and not the translation.
            Point[] points =
                {
                    new Point(0, 0),
                    new Point(0, local.RiseY),
                };

            // convert to startPosition as function of target graphics device
            graphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, points);
            local.RiseY = points[1].Y - points[0].Y;
        }

        /// <summary>
        /// Set local rise/raise to 0, and size back to normal
        /// </summary>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessNoSubOrSuperscipt(RichTextBuffer master, RichTextBuffer local)
        {
            local.RiseX = 0;
            local.RiseY = 0;
            // The size is restored from the master table, which still holds the size set by the
            // last \fs command before scripts were applied.
            local.GetFontSettings(local.FontIndex).Size = Math.Abs(master.GetFontSettings(local.FontIndex).Size);
        }

        /// <summary>
        /// Paragraph barrier - reset the line and picture definition
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        /// <param name="maxTextWidth">maximum allowable width</param>
        private static void ProcessParagraph(Graphics graphics, RichTextBuffer master, RichTextBuffer local, float maxTextWidth)
        {
            // An empty line still needs a record so it gets a height. A single space is stored
            // when nothing has been stored yet on this line.
            if (master.RichTextCollection.Count == 0 || master.RichTextCollection[master.RichTextCollection.Count - 1].LineNumber < master.LineNumber)
            {
                // add a symbol to make the current line valid
                StringBuilder buffer = new StringBuilder();
                buffer.Append(" ");
                StoreText(graphics, buffer, master, local, maxTextWidth);
            }

            master.LineNumber++;
            // X goes back to zero. Y is also zero because FixPositions later computes the real
            // line offsets from the line numbers.
            master.CurrentPosition = new PointF(0f, 0f);
        }

        /// <summary>
        /// Tab could appear in certain limited situations. Move the cursor 4 times the average character width
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessTab(Graphics graphics, RichTextBuffer master, RichTextBuffer local)
        {
            using (Font font = GetCurrentLocalFont(master, local))
            {
                // A tab is four times the width of "x" in the current font. Integer truncation of
                // the offset drops fractional pixels.
                float characterWidth = MeasureDisplayStringWidth(graphics, "x", font, StringFormatFlags.MeasureTrailingSpaces);
                Size offset = new Size((int)(characterWidth * 4), 0);
                PointF position = master.CurrentPosition;
                position += offset;
                master.CurrentPosition = position;
            }
        }

        /// <summary>
        /// Process hexadecimal characters. The commands may come in single- or double-byte blocks
        /// </summary>
        /// <param name="text">command string beginning with \'</param>
        /// <param name="local">the local buffer</param>
        /// <returns>length of the hex command</returns>
        private static int ProcessHexadecimalCharacter(String text, RichTextBuffer local)
        {
            uint firstByte = 0;
            uint secondByte = 0;
            int length = 4;
            // The command name is expected to start with the quote, followed by two hex digits.
            // Only characters 1 and 2 are read. The return value of 4 or 8 is how far the caller
            // advances past the backslash, and the caller then skips its usual trailing-space
            // step.
            if (text.Length > 2)
            {
                // first two characters after \' are the hexadecimal code, 4 total characters processed
                string firstByteString = text.Substring(1, 2).ToLower();
                firstByte = Convert.ToUInt32(firstByteString, 16);

                // handle bi-byte
                if (text.Length > 3)
                {
                    if (text[3] == '\\' && text.Length > 4 && text[4] == '\'')
                    {
                        // read the next 8-bits, and we have now processed 8 characters
                        firstByteString = text.Substring(1, 2);
                        firstByteString = firstByteString.ToLower();
                        secondByte = Convert.ToUInt32(firstByteString, 16);
                        length = 8;
                    }
                    else
                    {
                        length = 4;
                    }
                }
            }

            // The second byte fills the high eight bits of the char. With only one byte the char
            // is simply that byte's value.
            local.Buffer.Append((char)((secondByte << 8) + firstByte));
            return length;
        }

        /// <summary>
        /// Process the command beginning "{\*"
        /// </summary>
        /// <param name="text">asterisk command starts with a backslash</param>
        /// <param name="graphics">device graphics</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessOptionalCommand(String text, Graphics graphics, RichTextBuffer master, RichTextBuffer local)
        {
            if (text.Length == 0)
            {
                return;
            }

            if (text[0] != '\\')
            {
                return;
            }

            //look for specific commands to parse out
            var workingText = text;

            Command command = ExtractCommand(workingText, 0);
            if (!command.KnownCommand)
            {
                return;
            }

            switch (command.CommandId)
            {
                // Only command 44 is handled. Pictures are read from the groups that follow the
                // command, and every other optional command is ignored.
                case 44:    //{\*\picres}               - picture resolution
                    ProcessPictures(text, command.Length + 1, graphics, master, local);
                    break;
            }
        }

        /// <summary>
        /// Process the pictures until the remaining brace
        /// </summary>
        /// <param name="text">text after {\*\pict</param>
        /// <param name="startAt">point to start scanning for embedded pictures</param>
        /// <param name="graphics">device graphics</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static void ProcessPictures(String text, int startAt, Graphics graphics, RichTextBuffer master, RichTextBuffer local)
        {
            local.SettingUpPicture = true;

            // start a group
            int scanOffset = startAt;
            while (scanOffset < text.Length)
            {
                if (text[scanOffset] != '{')
                {
                    scanOffset++;
                }
                else
                {
                    // flush the buffer
                    if (master.Buffer.Length > 0)
                    {
                        StoreText(graphics, master.Buffer, master, local, 0f);
                    }

                    // parse the group
                    int skip;
                    String group = GetGroup(text, scanOffset, out skip);

                    // process this group
                    Parse(graphics, group, master, local, 0f);

                    // start looking where the terminating } can be found
                    // for loop will advance this by 1
                    scanOffset += skip - 1;
                }
            }

            local.SettingUpPicture = false;
        }

        /// <summary>
        /// Parse a picture command
        /// </summary>
        /// <param name="text">text starting with {\pict\xxx</param>
        /// <param name="graphics">device graphics</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static int ProcessPictureCommand(String text, Graphics graphics, RichTextBuffer master, RichTextBuffer local)
        {
            local.SettingUpPicture = true;
            local.PictureDefinition = new PictureDefinition();

            //let it trickle down to parseonecommand
            Parse(graphics, text, master, local, 0f);

            local.PictureDefinition = null;
            local.SettingUpPicture = false;

            return text.Length;
        }

        /// <summary>
        /// Parse a symbol command
        /// </summary>
        /// <param name="text">text starting with {\pict\xxx</param>
        /// <param name="graphics">device graphics</param>
        /// <param name="master">master buffer</param>
        /// <param name="local">local buffer</param>
        private static int ProcessTaSymbolCommand(String text, Graphics graphics, RichTextBuffer master, RichTextBuffer local)
        {
            local.SettingUpPicture = true;
            local.PictureDefinition = new PictureDefinition(PictureType.TASymbol);

            //let it trickle down to the parseonecommand
            Parse(graphics, text, master, local, 0f);

            local.PictureDefinition = null;
            local.SettingUpPicture = false;

            return text.Length;
        }

        /// <summary>
        /// Indicate this is part of a device-dependent bitmap
        /// </summary>
        /// <param name="local">local buffer</param>
        private static void ProcessDeviceDependentBitmapCommand(RichTextBuffer local)
        {
            if (local.PictureDefinition != null)
            {
                local.PictureDefinition.PictureType = PictureType.DeviceDependentBitmap;
            }
        }

        /// <summary>
        /// Add number of bits per pixel defined in this picture definition
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="local">local buffer</param>
        private static void ProcessBitsPerPixel(int value, RichTextBuffer local)
        {
            if (local.PictureDefinition != null)
            {
                local.PictureDefinition.BitsPerPixel = value;
            }
        }

        /// <summary>
        /// Add number of planes to this picture definition
        /// </summary>
        /// <param name="local">local buffer</param>
        private static void ProcessBitmapPlanes(RichTextBuffer local)
        {
            if (local.PictureDefinition != null)
            {
                // The plane count is always 1, whatever value the command carries.
                local.PictureDefinition.NumberOfPlanes = 1;
            }
        }

        /// <summary>
        /// Add number of bytes wide to this picture definition
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="local">local buffer</param>
        private static void ProcessBitmapWidthInBytes(int value, RichTextBuffer local)
        {
            if (local.PictureDefinition != null)
            {
                local.PictureDefinition.WidthInBytes = value;
            }
        }

        /// <summary>
        /// Add picture width to this picture definition
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="local">local buffer</param>
        private static void ProcessBitmapWidth(int value, RichTextBuffer local)
        {
            if (local.PictureDefinition != null)
            {
                local.PictureDefinition.Width = value;
            }
        }

        /// <summary>
        /// Add picture height to this picture definition
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="local">local buffer</param>
        private static void ProcessBitmapHeight(int value, RichTextBuffer local)
        {
            if (local.PictureDefinition != null)
            {
                local.PictureDefinition.Height = value;
            }
        }

        #endregion // Core Parsing Methods

        #region Core Drawing Methods

        /// <summary>
        /// Fill the text bounds with the background color
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="backgroundColor">color to fill with</param>
        /// <param name="textBounds">the area to fill with the background color</param>
        private static void DrawBackground(Graphics graphics, ColorOverride backgroundColor, RectangleF textBounds)
        {
            // fill the background with a color
            if (backgroundColor.UseThisColor && !textBounds.IsEmpty)
            {
                using (Brush backgroundBrush = new SolidBrush(backgroundColor.Color))
                {
                    graphics.FillRectangle(backgroundBrush, textBounds);
                }
            }
        }

        /// <summary>
        /// Draw full string with specified rotate angle
        /// </summary>
        /// <param name="graphics">device graphics</param>
        /// <param name="startPosition">the start position in pixels</param>
        /// <param name="richTextRecords">records to draw</param>
        /// <param name="backgroundColor">background string</param>
        /// <param name="angle">rotation angle clockwise</param>
        /// <param name="rect">active bounds.</param>
        private static void DrawInternal(Graphics graphics, PointF startPosition, RichTextRecordCollection richTextRecords, ColorOverride backgroundColor, int angle, RectangleF rect)
        {
            // The background is filled before the transform is changed, so the fill is never
            // rotated.
            DrawBackground(graphics, backgroundColor, rect);

            // on the Windows XP Professional 2001 operating system, unless you save the high quality 
            // ieGraphics state, the Graphics will be degraded for subsequent calls to ieGraphics.
            // might be a MS defect with vertically written english
            GraphicsState state = graphics.Save();
            try
            {
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                //if rotate == 0 handle quick way
                if (angle == 0)
                {
                    for (int i = 0; i < richTextRecords.Count; i++)
                    {
                        try
                        {
                            richTextRecords[i].Draw(graphics, startPosition, rect);
                        }
                        catch (ArgumentException ex)
                        {
                            Trace.WriteLine("arg exception " + ex.ToString());
                            throw;
                        }
                    }
                }
                else
                {
                    using (Matrix translateMatrix = new Matrix())
                    {
                        // The rotation is about the start position, so that point stays fixed and
                        // the text turns around it. The angle is clockwise after FixAngle.
                        translateMatrix.RotateAt(angle, startPosition);
                        graphics.Transform = translateMatrix;

                        for (int i = 0; i < richTextRecords.Count; i++)
                        {
                            richTextRecords[i].Draw(graphics, startPosition, rect);
                        }
                    }
                }
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        #endregion // Core Drawing Methods

        #region Private helper methods

        private static Color GetBrushColor(RichTextBuffer master, RichTextBuffer local)
        {
            // Colour 0 can be replaced by the caller's foreground override. Other indexes always
            // come from the table.
            if (local.ColorIndex == 0 && master.Color0Override.UseThisColor)
            {
                return master.Color0Override.Color;
            }
            return Color.FromArgb(master.GetColor(local.ColorIndex));
        }

        private static Font GetCurrentLocalFont(RichTextBuffer master, RichTextBuffer local)
        {
            // The face name comes from master, which owns the font table. Size and style come from
            // local, so that group-scoped changes apply. The caller must dispose the Font.
            return new Font(master.GetFontSettings(local.FontIndex).FontName, local.GetFontSettings(local.FontIndex).Size, local.GetFontSettings(local.FontIndex).Style);
        }

        /// <summary>
        /// Extract size,length information
        /// </summary>
        /// <param name="width">graphics width</param>
        /// <param name="height">graphics height</param>
        /// <param name="angle">rotation angle in degrees</param>
        /// <returns>filled in xangle object</returns>
        private static RichTextSizes GetRichTextSize(float width, float height, int angle)
        {
            // For a non-zero angle, the four corners of the unrotated box are rotated about the
            // origin, so the caller can get the rotated extent. A width of 100 and height of 20 at
            // 90° puts the corners between x -20..0 and y 0..100.
            if (angle == 0)
            {
                return new RichTextSizes(width, height);
            }

            // path for 45 degree rotations
            PointF[] pathPoints =
                {
                    new PointF(0, 0),
                    new PointF(0, height),
                    new PointF(width, height),
                    new PointF(width, 0),
                };

            using (Matrix translateMatrix = new Matrix())
            {
                translateMatrix.Rotate(angle);
                translateMatrix.TransformPoints(pathPoints);
            }

            RichTextSizes returnValue = new RichTextSizes(width, height, pathPoints, angle);
            return returnValue;
        }

        private static void CheckAlignment(StringAlignment horizontalAlignment, StringAlignment verticalAlignment)
        {
            if (horizontalAlignment != StringAlignment.Near &&
                horizontalAlignment != StringAlignment.Center &&
                horizontalAlignment != StringAlignment.Far)
            {
                throw new ArgumentOutOfRangeException("horizontalAlignment", horizontalAlignment, ExceptionResources.RichTextHandler_CheckAlignment_Invalid_horizontal_alignment_);
            }

            // Only Near, Center and Far are valid. Values cast from other integers are rejected.
            if (verticalAlignment != StringAlignment.Near &&
                verticalAlignment != StringAlignment.Center &&
                verticalAlignment != StringAlignment.Far)
            {
                throw new ArgumentOutOfRangeException("verticalAlignment", verticalAlignment, ExceptionResources.RichTextHandler_CheckAlignment_Invalid_vertical_alignment_);
            }
        }

        #endregion //Private helper methods
    }
}
