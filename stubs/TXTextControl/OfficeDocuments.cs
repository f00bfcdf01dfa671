// Stand-in for TXTextControl (TX Text Control, a word-processing control): the Word and PDF
// formats of Load and Save, handed on to the DocumentFormat.OpenXml package (WordprocessingML;
// MSWord, the .doc the program names, is the same WordprocessingML package, which Word opens by
// its content) and to PDFsharp 6.2.4 (AdobePDF). Both keep the main text's paragraphs (with tabs,
// line and page breaks), its tables (rows, cells, column widths, header rows) and the first
// section's page size and margins. A PDF shows the text laid out on its pages and carries the
// whole document in the stand-in's own format as an embedded file, which Load reads back; a PDF
// without that file cannot be loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace TXTextControl
{
    internal static class OfficeDocuments
    {
        private const string EmbeddedName = "TextControlDocument.xml";
        private static readonly object FontLock = new object();

        internal static bool IsOfficeFormat(StreamType type) => type == StreamType.WordprocessingML || type == StreamType.MSWord || type == StreamType.AdobePDF;

        internal static void Save(TextDocument document, string path, StreamType type)
        {
            if (type == StreamType.AdobePDF)
                SavePdf(document, path);
            else
                SaveWord(document, path);
        }

        internal static void Load(TextDocument document, string path, StreamType type)
        {
            if (type == StreamType.AdobePDF)
                LoadPdf(document, path);
            else
                LoadWord(document, path);
        }

        /// <summary>A paragraph (Rows null) or a table of the main text.</summary>
        private sealed class Block
        {
            public string Paragraph;
            public List<List<string>> Rows;
            public List<int> Widths;
            public List<bool> Headers;
        }

        /// <summary>The main text as paragraphs and tables; the line end before a table belongs
        /// to the paragraph before it.</summary>
        private static List<Block> Blocks(TextPart part)
        {
            var blocks = new List<Block>();
            string text = part.Text;
            int pos = 0;
            foreach (var table in part.Tables.Items.OrderBy(t => t.Start0))
            {
                string before = text.Substring(pos, Math.Max(0, table.Start0 - pos));
                if (before.Length > 0)
                    blocks.AddRange(Paragraphs(before.EndsWith("\n") ? before.Substring(0, before.Length - 1) : before));
                blocks.Add(new Block
                {
                    Rows = table.RowList.Select(r => r.Cells.Select(c => c.Text).ToList()).ToList(),
                    Widths = table.ColumnList.Select(c => c.Width).ToList(),
                    Headers = table.RowList.Select(r => r.IsHeader).ToList(),
                });
                pos = Math.Max(pos, table.End0);
            }
            string rest = text.Substring(Math.Min(pos, text.Length));
            if (rest.Length > 0 || blocks.Count == 0)
                blocks.AddRange(Paragraphs(rest));
            return blocks;
        }

        private static IEnumerable<Block> Paragraphs(string text) => text.Split('\n').Select(p => new Block { Paragraph = p });

        /// <summary>Makes the main text from paragraphs and tables.</summary>
        private static void SetBlocks(TextDocument document, IEnumerable<Block> blocks)
        {
            document.Reset();
            var part = document.Main;
            var text = new StringBuilder();
            var tables = new List<Tuple<Block, List<List<int>>>>();
            bool started = false;
            bool afterTable = false;
            foreach (var block in blocks)
            {
                if (started && !afterTable)
                    text.Append('\n');
                started = true;
                afterTable = block.Rows != null;
                if (!afterTable)
                {
                    text.Append(block.Paragraph);
                    continue;
                }
                int columns = block.Rows.Max(r => r.Count);
                var starts = new List<List<int>>();
                foreach (var row in block.Rows)
                {
                    var cellStarts = new List<int>();
                    for (int c = 0; c < columns; c++)
                    {
                        cellStarts.Add(text.Length);
                        text.Append(c < row.Count ? TextPart.Normalize(row[c]) : string.Empty).Append(c == columns - 1 ? '\n' : '\t');
                    }
                    cellStarts.Add(text.Length);
                    starts.Add(cellStarts);
                }
                tables.Add(Tuple.Create(block, starts));
            }
            part.SetRawText(text.ToString());
            foreach (var entry in tables)
            {
                var table = new Table(part, 0);
                var starts = entry.Item2;
                for (int c = 0; c < starts[0].Count - 1; c++)
                    table.ColumnList.Add(new TableColumn(table) { Width = c < entry.Item1.Widths.Count && entry.Item1.Widths[c] > 0 ? entry.Item1.Widths[c] : 1440 });
                for (int r = 0; r < starts.Count; r++)
                {
                    var row = new TableRow(table) { IsHeader = entry.Item1.Headers[r] };
                    for (int c = 0; c < starts[r].Count - 1; c++)
                    {
                        var cell = new TableCell(table) { OwnerRow = row };
                        cell.Anchor.Start0 = starts[r][c];
                        cell.Anchor.End0 = starts[r][c + 1];
                        part.Add(cell.Anchor);
                        row.Cells.Add(cell);
                    }
                    table.RowList.Add(row);
                }
                part.Tables.Items.Add(table);
            }
        }

        /// <summary>
        /// Only plain runs are written. The document's fonts, character and paragraph formatting,
        /// images, and headers and footers are left out, whereas TX Text Control's Word export
        /// writes them.
        /// </summary>
        private static void SaveWord(TextDocument document, string path)
        {
            var format = DocumentMembers.FirstFormat(document);
            var body = new W.Body();
            foreach (var block in Blocks(document.Main))
                body.Append(block.Rows == null ? WordParagraph(block.Paragraph) : WordTable(block));
            body.Append(new W.SectionProperties(
                new W.PageSize
                {
                    Width = (uint)format.WidthTwips,
                    Height = (uint)format.HeightTwips,
                    Orient = format.Landscape ? W.PageOrientationValues.Landscape : W.PageOrientationValues.Portrait,
                },
                new W.PageMargin
                {
                    Left = (uint)format.MarginLeftTwips,
                    Top = format.MarginTopTwips,
                    Right = (uint)format.MarginRightTwips,
                    Bottom = format.MarginBottomTwips,
                }));
            using (var word = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
                word.AddMainDocumentPart().Document = new W.Document(body);
        }

        /// <summary>A paragraph of one run: tabs, line breaks (\v) and page breaks (\f) become
        /// their Word elements.</summary>
        private static W.Paragraph WordParagraph(string text)
        {
            var run = new W.Run();
            var piece = new StringBuilder();
            foreach (char c in text + "\0")
            {
                if (c != '\t' && c != '\v' && c != '\f' && c != '\0')
                {
                    piece.Append(c);
                    continue;
                }
                if (piece.Length > 0)
                    run.Append(new W.Text(piece.ToString()) { Space = SpaceProcessingModeValues.Preserve });
                piece.Clear();
                if (c == '\t')
                    run.Append(new W.TabChar());
                else if (c == '\v')
                    run.Append(new W.Break());
                else if (c == '\f')
                    run.Append(new W.Break { Type = W.BreakValues.Page });
            }
            return new W.Paragraph(run);
        }

        private static W.Table WordTable(Block block)
        {
            var border = new Func<W.BorderType, W.BorderType>(b => { b.Val = W.BorderValues.Single; b.Size = 4; return b; });
            var table = new W.Table(new W.TableProperties(new W.TableBorders(
                border(new W.TopBorder()), border(new W.LeftBorder()), border(new W.BottomBorder()),
                border(new W.RightBorder()), border(new W.InsideHorizontalBorder()), border(new W.InsideVerticalBorder()))));
            table.Append(new W.TableGrid(block.Widths.Select(w => new W.GridColumn { Width = w.ToString() })));
            for (int r = 0; r < block.Rows.Count; r++)
            {
                var row = new W.TableRow();
                if (block.Headers[r])
                    row.Append(new W.TableRowProperties(new W.TableHeader()));
                for (int c = 0; c < block.Rows[r].Count; c++)
                {
                    var cell = new W.TableCell(new W.TableCellProperties(new W.TableCellWidth
                    {
                        Width = (c < block.Widths.Count ? block.Widths[c] : 1440).ToString(),
                        Type = W.TableWidthUnitValues.Dxa,
                    }));
                    cell.Append(block.Rows[r][c].Split('\n').Select(WordParagraph));
                    row.Append(cell);
                }
                table.Append(row);
            }
            return table;
        }

        /// <summary>
        /// Only paragraphs and tables at the top level of the body are read, and from runs only
        /// their text, tabs and breaks. Formatting, images, and headers and footers are not taken
        /// into the document, whereas TX Text Control imports them from a Word file.
        /// </summary>
        private static void LoadWord(TextDocument document, string path)
        {
            var blocks = new List<Block>();
            W.SectionProperties section;
            using (var word = WordprocessingDocument.Open(path, false))
            {
                var body = word.MainDocumentPart.Document.Body;
                foreach (var element in body.Elements())
                {
                    if (element is W.Paragraph paragraph)
                    {
                        blocks.Add(new Block { Paragraph = ParagraphText(paragraph) });
                    }
                    else if (element is W.Table table)
                    {
                        var rows = table.Elements<W.TableRow>().ToList();
                        blocks.Add(new Block
                        {
                            Rows = rows.Select(r => r.Elements<W.TableCell>()
                                .Select(c => string.Join("\n", c.Elements<W.Paragraph>().Select(ParagraphText))).ToList()).ToList(),
                            Widths = table.Elements<W.TableGrid>().SelectMany(g => g.Elements<W.GridColumn>())
                                .Select(g => int.TryParse(g.Width?.Value, out int w) ? w : 0).ToList(),
                            Headers = rows.Select(r => r.GetFirstChild<W.TableRowProperties>()?.GetFirstChild<W.TableHeader>() != null).ToList(),
                        });
                    }
                }
                section = (W.SectionProperties)body.Elements<W.SectionProperties>().LastOrDefault()?.CloneNode(true);
            }
            blocks.RemoveAll(b => b.Rows != null && (b.Rows.Count == 0 || b.Rows.Max(r => r.Count) == 0));
            SetBlocks(document, blocks);

            var format = DocumentMembers.FirstFormat(document);
            var size = section?.GetFirstChild<W.PageSize>();
            var margin = section?.GetFirstChild<W.PageMargin>();
            if (size?.Width != null && size.Height != null)
            {
                format.WidthTwips = (int)size.Width.Value;
                format.HeightTwips = (int)size.Height.Value;
                format.SetLandscapeFlag(format.WidthTwips > format.HeightTwips);
            }
            if (margin != null)
            {
                format.MarginLeftTwips = (int)(margin.Left?.Value ?? (uint)format.MarginLeftTwips);
                format.MarginTopTwips = margin.Top?.Value ?? format.MarginTopTwips;
                format.MarginRightTwips = (int)(margin.Right?.Value ?? (uint)format.MarginRightTwips);
                format.MarginBottomTwips = margin.Bottom?.Value ?? format.MarginBottomTwips;
            }
        }

        /// <summary>The text of a paragraph's runs, with tabs and breaks as the text keeps them.</summary>
        private static string ParagraphText(W.Paragraph paragraph)
        {
            var text = new StringBuilder();
            foreach (var element in paragraph.Descendants())
            {
                if (element is W.Text t)
                    text.Append(t.Text);
                else if (element is W.TabChar)
                    text.Append('\t');
                else if (element is W.Break br)
                    text.Append(br.Type?.Value == W.BreakValues.Page ? '\f' : '\v');
                else if (element is W.CarriageReturn)
                    text.Append('\v');
            }
            return text.ToString();
        }

        private static void SavePdf(TextDocument document, string path)
        {
            UseFonts();
            var format = DocumentMembers.FirstFormat(document);
            double lineHeight = PageLayout.LineHeight / 20.0;
            double left = format.MarginLeftTwips / 20.0;
            double top = format.MarginTopTwips / 20.0;
            double width = (format.WidthTwips - format.MarginLeftTwips - format.MarginRightTwips) / 20.0;
            double bottom = (format.HeightTwips - format.MarginBottomTwips) / 20.0;
            // Every line is drawn in 10-point type with a fixed line height, whatever fonts and
            // formats the text carries. TX Text Control instead lays out a PDF with the text's own
            // formatting.
            var font = new XFont("Arial", 10);
            var pdf = new PdfDocument();
            XGraphics gfx = null;
            double y = 0;
            Action newPage = () =>
            {
                gfx?.Dispose();
                var page = pdf.AddPage();
                page.Width = XUnit.FromPoint(format.WidthTwips / 20.0);
                page.Height = XUnit.FromPoint(format.HeightTwips / 20.0);
                gfx = XGraphics.FromPdfPage(page);
                y = top;
            };
            newPage();
            foreach (var block in Blocks(document.Main))
            {
                if (block.Rows == null)
                {
                    string[] pages = block.Paragraph.Split('\f');
                    for (int p = 0; p < pages.Length; p++)
                    {
                        if (p > 0)
                            newPage();
                        foreach (string line in pages[p].Split('\v').SelectMany(l => Wrap(gfx, font, l, width)))
                        {
                            if (y + lineHeight > bottom)
                                newPage();
                            gfx.DrawString(line, font, XBrushes.Black, new XPoint(left, y), XStringFormats.TopLeft);
                            y += lineHeight;
                        }
                    }
                    continue;
                }
                // Column widths as the table keeps them, narrowed together to fit the page.
                double total = block.Widths.Sum() / 20.0;
                double scale = total > width ? width / total : 1;
                var columns = block.Widths.Select(w => w / 20.0 * scale).ToList();
                foreach (var row in block.Rows)
                {
                    var cells = row.Select((cell, c) => cell.Replace('\f', '\n').Split('\n', '\v')
                        .SelectMany(l => Wrap(gfx, font, l, columns[Math.Min(c, columns.Count - 1)] - 4)).ToList()).ToList();
                    double height = cells.Max(c => c.Count) * lineHeight + 4;
                    if (y + height > bottom && y > top)
                        newPage();
                    double x = left;
                    for (int c = 0; c < cells.Count; c++)
                    {
                        double w = columns[Math.Min(c, columns.Count - 1)];
                        gfx.DrawRectangle(XPens.Black, x, y, w, height);
                        for (int l = 0; l < cells[c].Count; l++)
                            gfx.DrawString(cells[c][l], font, XBrushes.Black, new XPoint(x + 2, y + 2 + l * lineHeight), XStringFormats.TopLeft);
                        x += w;
                    }
                    y += height;
                }
            }
            gfx.Dispose();
            using (var stream = new MemoryStream(DocumentStorage.Save(document)))
                pdf.AddEmbeddedFile(EmbeddedName, stream);
            pdf.Save(path);
        }

        /// <summary>The lines of a text broken at spaces to fit the width (a word wider than the
        /// width stands alone); a tab counts as four spaces.</summary>
        private static IEnumerable<string> Wrap(XGraphics gfx, XFont font, string text, double width)
        {
            var line = new StringBuilder();
            foreach (string word in text.Replace("\t", "    ").Split(' '))
            {
                string candidate = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > width)
                {
                    yield return line.ToString();
                    line.Clear().Append(word);
                }
                else
                {
                    line.Clear().Append(candidate);
                }
            }
            yield return line.ToString();
        }

        private static void LoadPdf(TextDocument document, string path)
        {
            byte[] data = null;
            using (var pdf = PdfReader.Open(path, PdfDocumentOpenMode.ReadOnly))
            {
                var names = pdf.Internals.Catalog.Elements.GetDictionary("/Names")?.Elements.GetDictionary("/EmbeddedFiles")?.Elements.GetArray("/Names");
                for (int i = 0; names != null && i + 1 < names.Elements.Count; i += 2)
                {
                    if (names.Elements.GetString(i) == EmbeddedName)
                        data = names.Elements.GetDictionary(i + 1).Elements.GetDictionary("/EF").Elements.GetDictionary("/F").Stream.UnfilteredValue;
                }
            }
            if (data == null)
                throw new FormatException("The PDF holds no document of this text control.");
            DocumentStorage.Load(document, data);
        }

        /// <summary>PDFsharp finds no fonts by itself outside Windows: every family is drawn with a
        /// sans-serif TrueType font of the system (Arial, DejaVu Sans or Liberation Sans).</summary>
        private static void UseFonts()
        {
            lock (FontLock)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new SystemFontResolver();
            }
        }

        private sealed class SystemFontResolver : IFontResolver
        {
            private static readonly string[] Files =
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf"),
                "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
                "/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf",
            };

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new FontResolverInfo("Sans");

            public byte[] GetFont(string faceName) => File.ReadAllBytes(Files.First(File.Exists));
        }
    }
}
