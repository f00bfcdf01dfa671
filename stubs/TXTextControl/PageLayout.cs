// Stand-in for TXTextControl (TX Text Control, a word-processing control): page layout. Page
// counts, page numbers and positions are estimated from a fixed line height and the average
// character width of the 12 point default font; printing lays the main text out with the real
// font measures, page by page, with the images and the header and footer of each page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace TXTextControl
{
    internal static class PageLayout
    {
        internal static readonly char[] LineBreaks = { '\n', '\v', '\f' };

        /// <summary>Twips: 12 points with line spacing.</summary>
        internal const int LineHeight = 276;

        private static int? _charWidth;
        private static readonly object MeasureLock = new object();

        /// <summary>The average character width of the default font, in twips.</summary>
        internal static int CharWidth
        {
            get
            {
                if (_charWidth == null)
                {
                    const string sample = "The quick brown fox jumps over the lazy dog 0123456789";
                    int width = MeasureTwips(sample);
                    _charWidth = width > 0 ? Math.Max(1, width / sample.Length) : 110;
                }
                return _charWidth.Value;
            }
        }

        /// <summary>The width of a text in the default font, in twips (0 where nothing can measure).</summary>
        internal static int MeasureTwips(string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            try
            {
                lock (MeasureLock)
                {
                    using (var bitmap = new Bitmap(1, 1))
                    using (var graphics = Graphics.FromImage(bitmap))
                    using (var font = DefaultFont())
                    {
                        graphics.PageUnit = GraphicsUnit.Point;
                        return (int)Math.Ceiling(graphics.MeasureString(text.Replace('\t', ' '), font, PointF.Empty, StringFormat.GenericTypographic).Width * 20);
                    }
                }
            }
            catch (Exception)
            {
                return text.Length * 110;
            }
        }

        internal static Font DefaultFont() => new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Regular, GraphicsUnit.Point);

        /// <summary>Pages, and where each position falls, of the main text.</summary>
        internal sealed class Estimation
        {
            internal int Pages = 1;
            internal readonly List<int> PageStarts = new List<int> { 0 };
            internal readonly List<int> LineStarts = new List<int> { 0 };
            internal readonly List<int> LineTops = new List<int> { 0 };

            internal int PageOf(int position)
            {
                int page = 0;
                while (page + 1 < PageStarts.Count && PageStarts[page + 1] <= position)
                    page++;
                return page + 1;
            }

            internal Point LocationOf(int position)
            {
                int line = 0;
                while (line + 1 < LineStarts.Count && LineStarts[line + 1] <= position)
                    line++;
                return new Point((position - LineStarts[line]) * CharWidth, LineTops[line]);
            }
        }

        /// <summary>
        /// Every page here is sized by the first section's format, and lines break after a fixed
        /// count of characters of average width rather than at words; TX Text Control wraps at
        /// words with each run's own font and gives each section its own page format, so pages and
        /// locations from this estimate can differ from the real control's.
        /// </summary>
        internal static Estimation Estimate(TextDocument document)
        {
            var result = new Estimation();
            var main = document.Main;
            string text = main.Text;
            var format = document.Sections.List[0].Format;
            int width = Math.Max(CharWidth, format.WidthTwips - format.MarginLeftTwips - format.MarginRightTwips);
            int height = Math.Max(LineHeight, format.HeightTwips - format.MarginTopTwips - format.MarginBottomTwips);
            int charsPerLine = Math.Max(1, width / CharWidth);
            var imageHeights = main.Images.Items.GroupBy(i => i.Anchor.Start0)
                                    .ToDictionary(g => g.Key, g => g.Sum(i => i.Size.Height * i.VerticalScaling / 100));
            int y = 0;
            int column = 0;
            int top = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (imageHeights.TryGetValue(i, out int imageHeight))
                    y += imageHeight;
                if (i == text.Length)
                    break;
                char c = text[i];
                bool newPage = c == '\f';
                bool newLine = c == '\n' || c == '\v' || newPage || ++column >= charsPerLine;
                if (!newLine)
                    continue;
                column = 0;
                y += LineHeight;
                if (newPage || y + LineHeight > height)
                {
                    result.Pages++;
                    result.PageStarts.Add(i + 1);
                    top += height;
                    y = 0;
                }
                result.LineStarts.Add(i + 1);
                result.LineTops.Add(top + y);
            }
            return result;
        }

        /// <summary>The bounds of the line at the position (a table cell is its own line), in twips.</summary>
        internal static Rectangle LineBounds(TextPart part, int position)
        {
            position = part.Clamp(position);
            string text = part.Text;
            var cell = part.Tables.Items.SelectMany(t => t.AllCells)
                           .FirstOrDefault(c => position >= c.Anchor.Start0 && position < c.Anchor.End0);
            int lineStart = position == 0 ? 0 : text.LastIndexOfAny(LineBreaks, position - 1) + 1;
            int line = CountBreaks(text, position);
            string lineText;
            if (cell != null)
            {
                lineText = cell.Text;
            }
            else
            {
                int lineEnd = text.IndexOfAny(LineBreaks, lineStart);
                lineText = text.Substring(lineStart, (lineEnd < 0 ? text.Length : lineEnd) - lineStart);
            }
            return new Rectangle(0, line * LineHeight, MeasureTwips(lineText), LineHeight);
        }

        /// <summary>The top left of the character at the position, in twips from the top of the part.</summary>
        internal static Point LocationInPart(TextPart part, int position)
        {
            position = part.Clamp(position);
            string text = part.Text;
            int lineStart = position == 0 ? 0 : text.LastIndexOfAny(LineBreaks, position - 1) + 1;
            return new Point(MeasureTwips(text.Substring(lineStart, position - lineStart)), CountBreaks(text, position) * LineHeight);
        }

        private static int CountBreaks(string text, int end)
        {
            int count = 0;
            for (int i = 0; i < end && i < text.Length; i++)
            {
                if (Array.IndexOf(LineBreaks, text[i]) >= 0)
                    count++;
            }
            return count;
        }

        /// <summary>Prints the main text of the document on the print document's pages.</summary>
        internal static void Print(TextDocument document, PrintDocument printDocument)
        {
            // Only the main text is printed here, in the one default font with no character or
            // paragraph formatting, using the first section's page format, headers and footers for
            // every page; TX Text Control prints the document with its formatting and the format
            // of each section.
            List<List<Action<Graphics>>> pages = null;
            int next = 0;
            PrintPageEventHandler printPage = null;
            printPage = (sender, e) =>
            {
                if (pages == null)
                    pages = LayOut(document, e.Graphics);
                var settings = printDocument.PrinterSettings;
                int first = settings.PrintRange == PrintRange.SomePages ? Math.Max(1, settings.FromPage) : 1;
                int last = settings.PrintRange == PrintRange.SomePages ? Math.Min(pages.Count, settings.ToPage) : pages.Count;
                if (next < first - 1)
                    next = first - 1;
                if (next < pages.Count && next < last)
                {
                    var state = e.Graphics.Save();
                    e.Graphics.PageUnit = GraphicsUnit.Point;
                    foreach (var draw in pages[next])
                        draw(e.Graphics);
                    e.Graphics.Restore(state);
                }
                next++;
                e.HasMorePages = next < last;
                if (!e.HasMorePages)
                {
                    printDocument.PrintPage -= printPage;
                    pages = null;
                    next = 0;
                }
            };
            printDocument.PrintPage += printPage;
            printDocument.Print();
        }

        /// <summary>Lays the main text out in points: the drawing steps of each page.</summary>
        private static List<List<Action<Graphics>>> LayOut(TextDocument document, Graphics graphics)
        {
            var state = graphics.Save();
            graphics.PageUnit = GraphicsUnit.Point;
            var pages = new List<List<Action<Graphics>>>();
            try
            {
                var format = document.Sections.List[0].Format;
                float left = format.MarginLeftTwips / 20f;
                float top = format.MarginTopTwips / 20f;
                float width = Math.Max(10, (format.WidthTwips - format.MarginLeftTwips - format.MarginRightTwips) / 20f);
                float bottom = (format.HeightTwips - format.MarginBottomTwips) / 20f;
                var font = DefaultFont();
                var stringFormat = new StringFormat(StringFormat.GenericTypographic);
                stringFormat.FormatFlags |= StringFormatFlags.LineLimit;
                stringFormat.SetTabStops(0, new[] { 72f });
                var main = document.Main;
                string text = main.Text;
                var images = main.Images.Items.OrderBy(i => i.Anchor.Start0).ToList();

                var page = new List<Action<Graphics>>();
                pages.Add(page);
                float y = top;
                void NewPage()
                {
                    page = new List<Action<Graphics>>();
                    pages.Add(page);
                    y = top;
                }

                // The text is cut at page breaks and at images; each piece flows in lines.
                int position = 0;
                while (true)
                {
                    int pageBreak = text.IndexOf('\f', position);
                    var image = images.FirstOrDefault();
                    int end = text.Length;
                    if (pageBreak >= 0)
                        end = pageBreak;
                    if (image != null && image.Anchor.Start0 < end)
                        end = Math.Max(position, image.Anchor.Start0);
                    string piece = text.Substring(position, end - position);
                    while (piece.Length > 0)
                    {
                        var area = new SizeF(width, Math.Max(1, bottom - y));
                        graphics.MeasureString(piece, font, area, stringFormat, out int fitted, out int lines);
                        if (fitted == 0 && y > top)
                        {
                            NewPage();
                            continue;
                        }
                        if (fitted == 0)
                            fitted = piece.Length;
                        string part = piece.Substring(0, fitted);
                        float height = graphics.MeasureString(part, font, new SizeF(width, float.MaxValue), stringFormat).Height;
                        var box = new RectangleF(left, y, width, height);
                        page.Add(g => g.DrawString(part, font, Brushes.Black, box, stringFormat));
                        y += height;
                        piece = piece.Substring(fitted);
                        if (piece.Length > 0)
                            NewPage();
                    }
                    position = end;
                    if (image != null && image.Anchor.Start0 <= end)
                    {
                        PlaceImage(image);
                        images.Remove(image);
                        continue;
                    }
                    if (pageBreak < 0)
                        break;
                    NewPage();
                    position = pageBreak + 1;
                }

                void PlaceImage(Image image)
                {
                    var picture = image.Picture;
                    if (picture == null)
                        return;
                    float w = image.Size.Width * image.HorizontalScaling / 100f / 20f;
                    float h = image.Size.Height * image.VerticalScaling / 100f / 20f;
                    if (w > width)
                    {
                        h *= width / w;
                        w = width;
                    }
                    if (y + h > bottom && y > top)
                        NewPage();
                    var box = new RectangleF(left + Math.Min(image.Location.X / 20f, width - w), y, w, h);
                    page.Add(g => g.DrawImage(picture, box));
                    y += h;
                }

                // Headers and footers, with page number fields showing each page's numbers.
                var section = document.Sections.List[0];
                for (int index = 0; index < pages.Count; index++)
                {
                    bool firstPage = index == 0;
                    var header = (firstPage ? section.HeadersAndFooters.GetItem(HeaderFooterType.HeaderFirstPage) : null)
                                 ?? section.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                    var footer = (firstPage ? section.HeadersAndFooters.GetItem(HeaderFooterType.FooterFirstPage) : null)
                                 ?? section.HeadersAndFooters.GetItem(HeaderFooterType.Footer);
                    if (header != null)
                    {
                        string headerText = WithPageNumbers(header, index + 1, pages.Count);
                        var box = new RectangleF(left, header.Distance / 20f, width, top - header.Distance / 20f);
                        pages[index].Add(g => g.DrawString(headerText, font, Brushes.Black, box, stringFormat));
                    }
                    if (footer != null)
                    {
                        string footerText = WithPageNumbers(footer, index + 1, pages.Count);
                        float height = graphics.MeasureString(footerText, font, new SizeF(width, float.MaxValue), stringFormat).Height;
                        float footerTop = (format.HeightTwips - footer.Distance) / 20f - height;
                        var box = new RectangleF(left, footerTop, width, height);
                        pages[index].Add(g => g.DrawString(footerText, font, Brushes.Black, box, stringFormat));
                    }
                }
            }
            finally
            {
                graphics.Restore(state);
            }
            return pages;
        }

        private static string WithPageNumbers(HeaderFooter headerFooter, int page, int pages)
        {
            string text = headerFooter.Text;
            foreach (PageNumberField field in headerFooter.PageNumberFields.Items.OrderByDescending(f => f.Anchor.Start0))
            {
                string number = (field.ShowNumberOfPages ? pages : field.StartNumber - 1 + page).ToString();
                text = text.Remove(field.Anchor.Start0, field.Anchor.End0 - field.Anchor.Start0).Insert(field.Anchor.Start0, number);
            }
            return text;
        }
    }
}
