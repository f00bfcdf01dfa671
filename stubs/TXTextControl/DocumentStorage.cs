// Stand-in for TXTextControl (TX Text Control, a word-processing control): the stand-in's own
// document format, an XML document with the text of every part and the objects placed in it
// (fields, tables, images as PNG, sub-text parts), the sections with their page format and
// headers and footers, and the text frames. Used for InternalUnicodeFormat and XMLFormat.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace TXTextControl
{
    /// <summary>
    /// Turns a TextDocument into XML bytes and back. Save writes the page unit, the sections with
    /// their page format and headers and footers, the main text part and the text frames, and each
    /// text part goes through SavePart. Load first calls Reset on the document and then rebuilds it
    /// from those elements. InternalUnicodeFormat and XMLFormat both use this one XML layout, so
    /// data saved as either loads as the other, whereas TX Text Control keeps them as two separate
    /// formats. Positions read back are clamped to the part's length, and control characters in the
    /// text are stored as \xHH escapes.
    /// </summary>
    internal static class DocumentStorage
    {
        private const string Root = "TextControlDocument";

        internal static bool IsOwnFormat(StreamType type) => type == StreamType.InternalUnicodeFormat || type == StreamType.XMLFormat;

        internal static NotSupportedException Unsupported(StreamType type)
        {
            return new NotSupportedException($"The {type} format cannot be read or written here.");
        }

        internal static byte[] Save(TextDocument document)
        {
            var root = new XElement(Root,
                new XAttribute("version", 1),
                new XAttribute("pageUnit", document.PageUnit),
                new XElement("Sections", document.Sections.List.Select(SaveSection)),
                new XElement("Main", SavePart(document.Main)),
                new XElement("TextFrames", document.TextFrames.List.Select(f => new XElement("TextFrame",
                    new XAttribute("width", f.Size.Width),
                    new XAttribute("height", f.Size.Height),
                    new XAttribute("alignment", f.Alignment),
                    new XAttribute("position", f.Position),
                    SavePart(f)))));
            using (var stream = new MemoryStream())
            {
                new XDocument(root).Save(stream, SaveOptions.DisableFormatting);
                return stream.ToArray();
            }
        }

        internal static void Load(TextDocument document, byte[] data)
        {
            XElement root;
            using (var stream = new MemoryStream(data))
                root = XDocument.Load(stream, LoadOptions.PreserveWhitespace).Root;
            if (root == null || root.Name != Root)
                throw new FormatException("The data is not a document of this text control.");

            document.Reset();
            document.PageUnit = (MeasuringUnit)Enum.Parse(typeof(MeasuringUnit), (string)root.Attribute("pageUnit"));
            LoadPart(document.Main, root.Element("Main"));
            document.Sections.ClearForLoad();
            foreach (var element in root.Element("Sections").Elements("Section"))
            {
                var section = document.Sections.AddForLoad(Int(element, "position"));
                var format = section.Format;
                format.WidthTwips = Int(element, "width");
                format.HeightTwips = Int(element, "height");
                format.MarginLeftTwips = Int(element, "left");
                format.MarginTopTwips = Int(element, "top");
                format.MarginRightTwips = Int(element, "right");
                format.MarginBottomTwips = Int(element, "bottom");
                format.SetLandscapeFlag((bool)element.Attribute("landscape"));
                format.Columns = Int(element, "columns");
                foreach (var hf in element.Elements("HeaderFooter"))
                {
                    var type = (HeaderFooterType)Enum.Parse(typeof(HeaderFooterType), (string)hf.Attribute("type"));
                    section.HeadersAndFooters.Add(type);
                    var headerFooter = section.HeadersAndFooters.GetItem(type);
                    headerFooter.Distance = Int(hf, "distance");
                    LoadPart(headerFooter, hf);
                }
            }
            foreach (var element in root.Element("TextFrames").Elements("TextFrame"))
            {
                var frame = new TextFrame(new Size(Int(element, "width"), Int(element, "height")));
                document.TextFrames.Add(frame, (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), (string)element.Attribute("alignment")),
                    Int(element, "position"), TextFrameInsertionMode.MoveWithText);
                LoadPart(frame, element);
            }
        }

        private static XElement SaveSection(Section section)
        {
            var format = section.Format;
            return new XElement("Section",
                new XAttribute("position", section.Position),
                new XAttribute("width", format.WidthTwips),
                new XAttribute("height", format.HeightTwips),
                new XAttribute("left", format.MarginLeftTwips),
                new XAttribute("top", format.MarginTopTwips),
                new XAttribute("right", format.MarginRightTwips),
                new XAttribute("bottom", format.MarginBottomTwips),
                new XAttribute("landscape", format.Landscape),
                new XAttribute("columns", format.Columns),
                section.HeadersAndFooters.List.Select(h => new XElement("HeaderFooter",
                    new XAttribute("type", h.Type),
                    new XAttribute("distance", h.Distance),
                    SavePart(h))));
        }

        private static IEnumerable<XElement> SavePart(TextPart part)
        {
            yield return new XElement("Text", Escape(part.Text));
            yield return new XElement("Selection", new XAttribute("start", part.SelStart), new XAttribute("length", part.SelLength));
            var fields = part.TextFields.Items.Select(f => SaveField("Text", f))
                .Concat(part.ApplicationFields.Items.Select(f => SaveField("Application", f)));
            if (part is HeaderFooter headerFooter)
                fields = fields.Concat(headerFooter.PageNumberFields.Items.Select(f => SaveField("PageNumber", f)));
            yield return new XElement("Fields", fields);
            yield return new XElement("Tables", part.Tables.Items.Select(t => new XElement("Table",
                new XAttribute("id", t.ID),
                t.ColumnList.Select(c => new XElement("Column", new XAttribute("width", c.Width))),
                t.RowList.Select(r => new XElement("Row",
                    new XAttribute("header", r.IsHeader),
                    r.Cells.Select(c => new XElement("Cell", new XAttribute("start", c.Anchor.Start0), new XAttribute("end", c.Anchor.End0))))))));
            yield return new XElement("Images", part.Images.Items.Select(SaveImage));
            yield return new XElement("SubTextParts", part.SubTextParts.Items.Select(p => new XElement("SubTextPart",
                new XAttribute("name", p.Name),
                new XAttribute("id", p.ID),
                new XAttribute("start", p.Anchor.Start0),
                new XAttribute("end", p.Anchor.End0),
                new XAttribute("highlight", p.HighlightColor.ToArgb()))));
        }

        private static XElement SaveField(string kind, TextField field)
        {
            var element = new XElement("Field",
                new XAttribute("kind", kind),
                new XAttribute("id", field.ID),
                new XAttribute("name", field.Name ?? string.Empty),
                new XAttribute("start", field.Anchor.Start0),
                new XAttribute("end", field.Anchor.End0),
                new XAttribute("editable", field.Editable),
                new XAttribute("doubled", field.DoubledInputPosition),
                new XAttribute("highlight", field.HighlightMode));
            if (field is PageNumberField pageNumber)
            {
                element.Add(new XAttribute("numberOfPages", pageNumber.ShowNumberOfPages),
                            new XAttribute("startNumber", pageNumber.StartNumber),
                            new XAttribute("showActivated", pageNumber.ShowActivated));
            }
            return element;
        }

        private static XElement SaveImage(Image image)
        {
            string data;
            using (var stream = new MemoryStream())
            {
                using (var bitmap = new Bitmap(image.Picture))
                    bitmap.Save(stream, ImageFormat.Png);
                data = Convert.ToBase64String(stream.ToArray());
            }
            return new XElement("Image",
                new XAttribute("id", image.ID),
                new XAttribute("name", image.Name ?? string.Empty),
                new XAttribute("position", image.Anchor.Start0),
                new XAttribute("horizontalScaling", image.HorizontalScaling),
                new XAttribute("verticalScaling", image.VerticalScaling),
                new XAttribute("x", image.Location.X),
                new XAttribute("y", image.Location.Y),
                new XAttribute("mode", (int)image.InsertionMode),
                new XAttribute("sizeable", image.Sizeable),
                new XAttribute("dpiX", image.Picture.HorizontalResolution.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("dpiY", image.Picture.VerticalResolution.ToString(CultureInfo.InvariantCulture)),
                data);
        }

        private static void LoadPart(TextPart part, XElement element)
        {
            part.Clear();
            part.SetRawText(Unescape((string)element.Element("Text")));
            foreach (var field in element.Element("Fields").Elements("Field"))
            {
                string kind = (string)field.Attribute("kind");
                TextField textField;
                TextFieldCollectionBase collection;
                if (kind == "PageNumber" && part is HeaderFooter headerFooter)
                {
                    textField = new PageNumberField
                    {
                        ShowNumberOfPages = (bool)field.Attribute("numberOfPages"),
                        StartNumber = Int(field, "startNumber"),
                        ShowActivated = (bool)field.Attribute("showActivated"),
                    };
                    collection = headerFooter.PageNumberFields;
                }
                else if (kind == "Application")
                {
                    textField = new ApplicationField();
                    collection = part.ApplicationFields;
                }
                else
                {
                    textField = new TextField();
                    collection = part.TextFields;
                }
                textField.ID = Int(field, "id");
                textField.Name = (string)field.Attribute("name");
                textField.Editable = (bool)field.Attribute("editable");
                textField.DoubledInputPosition = (bool)field.Attribute("doubled");
                textField.HighlightMode = (HighlightMode)Enum.Parse(typeof(HighlightMode), (string)field.Attribute("highlight"));
                Place(part, textField.Anchor, field);
                textField.Collection = collection;
                collection.Items.Add(textField);
            }
            foreach (var tableElement in element.Element("Tables").Elements("Table"))
            {
                var table = new Table(part, Int(tableElement, "id"));
                foreach (var column in tableElement.Elements("Column"))
                    table.ColumnList.Add(new TableColumn(table) { Width = Int(column, "width") });
                foreach (var rowElement in tableElement.Elements("Row"))
                {
                    var row = new TableRow(table) { IsHeader = (bool)rowElement.Attribute("header") };
                    foreach (var cellElement in rowElement.Elements("Cell"))
                    {
                        var cell = new TableCell(table) { OwnerRow = row };
                        Place(part, cell.Anchor, cellElement);
                        row.Cells.Add(cell);
                    }
                    table.RowList.Add(row);
                }
                part.Tables.Items.Add(table);
            }
            foreach (var imageElement in element.Element("Images").Elements("Image"))
            {
                Bitmap picture;
                using (var stream = new MemoryStream(Convert.FromBase64String(imageElement.Value)))
                    picture = new Bitmap(System.Drawing.Image.FromStream(stream));
                float dpiX = Float(imageElement, "dpiX"), dpiY = Float(imageElement, "dpiY");
                if (dpiX > 0 && dpiY > 0)
                    picture.SetResolution(dpiX, dpiY);
                var image = new Image(picture)
                {
                    ID = Int(imageElement, "id"),
                    Name = (string)imageElement.Attribute("name"),
                    HorizontalScaling = Int(imageElement, "horizontalScaling"),
                    VerticalScaling = Int(imageElement, "verticalScaling"),
                    Location = new Point(Int(imageElement, "x"), Int(imageElement, "y")),
                    Sizeable = (bool)imageElement.Attribute("sizeable"),
                };
                part.Images.Attach(image, Int(imageElement, "position"), (ImageInsertionMode)Int(imageElement, "mode"));
            }
            foreach (var subElement in element.Element("SubTextParts").Elements("SubTextPart"))
            {
                var subTextPart = new SubTextPart((string)subElement.Attribute("name"), Int(subElement, "id"), 0, 0)
                {
                    HighlightColor = Color.FromArgb(Int(subElement, "highlight")),
                };
                Place(part, subTextPart.Anchor, subElement);
                subTextPart.Collection = part.SubTextParts;
                part.SubTextParts.Items.Add(subTextPart);
            }
            var selection = element.Element("Selection");
            part.SelStart = part.Clamp(Int(selection, "start"));
            part.SelLength = Math.Max(0, Math.Min(Int(selection, "length"), part.Length - part.SelStart));
        }

        private static void Place(TextPart part, Anchor anchor, XElement element)
        {
            anchor.Start0 = part.Clamp(Int(element, "start"));
            anchor.End0 = Math.Max(anchor.Start0, part.Clamp(Int(element, "end")));
            part.Add(anchor);
        }

        private static int Int(XElement element, string name) => int.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture);

        private static float Float(XElement element, string name) => float.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture);

        /// <summary>Control characters (page and line breaks, other than tab and line feed) are
        /// not allowed in XML; they are kept as \xHH, and a backslash as \\.</summary>
        private static string Escape(string text)
        {
            var result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '\\')
                    result.Append("\\\\");
                else if (c < 0x20 && c != '\t' && c != '\n')
                    result.Append("\\x").Append(((int)c).ToString("X2"));
                else
                    result.Append(c);
            }
            return result.ToString();
        }

        private static string Unescape(string text)
        {
            var result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length && text[i + 1] == '\\')
                {
                    result.Append('\\');
                    i++;
                }
                else if (c == '\\' && i + 3 < text.Length && text[i + 1] == 'x')
                {
                    result.Append((char)int.Parse(text.Substring(i + 2, 2), NumberStyles.HexNumber));
                    i += 3;
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
