// Stand-in for TXTextControl (TX Text Control, a word-processing control): images and sub-text
// parts, and their collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace TXTextControl
{
    /// <summary>An image placed at a text position. Sizes and locations are in twips; scaling in percent.</summary>
    public class Image
    {
        private System.Drawing.Image _picture;
        private string _fileName;

        public Image()
        {
            Anchor = new Anchor(true, () => Collection?.Detach(this));
        }

        public Image(System.Drawing.Image image)
            : this()
        {
            _picture = image ?? throw new ArgumentNullException(nameof(image));
        }

        internal Anchor Anchor { get; }
        internal ImageCollection Collection { get; set; }

        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
        public int HorizontalScaling { get; set; } = 100;
        public int VerticalScaling { get; set; } = 100;
        public Point Location { get; set; }
        public ImageInsertionMode InsertionMode { get; set; } = ImageInsertionMode.AsCharacter;
        public ImageSaveMode SaveMode { get; set; } = ImageSaveMode.SaveAsData;
        public bool Sizeable { get; set; } = true;

        /// <summary>The file the picture is read from.</summary>
        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
                _picture = null;
            }
        }

        /// <summary>0-based text position, or -1 before the image is added.</summary>
        public int TextPosition => Collection != null ? Anchor.Start0 : -1;

        /// <summary>The size of the picture at 100 percent, in twips.</summary>
        public Size Size
        {
            get
            {
                var picture = Picture;
                if (picture == null)
                    return Size.Empty;
                float dpiX = picture.HorizontalResolution > 0 ? picture.HorizontalResolution : 96;
                float dpiY = picture.VerticalResolution > 0 ? picture.VerticalResolution : 96;
                return new Size((int)(picture.Width * 1440 / dpiX), (int)(picture.Height * 1440 / dpiY));
            }
        }

        internal System.Drawing.Image Picture
        {
            get
            {
                if (_picture == null && !string.IsNullOrEmpty(_fileName))
                {
                    using (var stream = new MemoryStream(File.ReadAllBytes(_fileName)))
                        _picture = new Bitmap(System.Drawing.Image.FromStream(stream));
                }
                return _picture;
            }
            set => _picture = value;
        }
    }

    public class ImageCollection : IEnumerable
    {
        internal readonly List<Image> Items = new List<Image>();
        private readonly TextPart _part;

        internal ImageCollection(TextPart part)
        {
            _part = part;
        }

        public int Count => Items.Count;

        public Image GetItem(int id) => Items.FirstOrDefault(i => i.ID == id);

        /// <summary>The image at the input position or in the selection, or null.</summary>
        public Image GetItem()
        {
            int start = _part.SelStart;
            int end = start + _part.SelLength;
            return Items.FirstOrDefault(i => _part.SelLength == 0 ? i.Anchor.Start0 == start : i.Anchor.Start0 >= start && i.Anchor.Start0 < end);
        }

        /// <summary>Adds an image at a location; textPosition -1 is the input position.</summary>
        public bool Add(Image image, Point location, int textPosition, ImageInsertionMode insertionMode)
        {
            if (!Attach(image, textPosition, insertionMode))
                return false;
            image.Location = location;
            return true;
        }

        /// <summary>Adds an image aligned in the line; textPosition -1 is the input position.</summary>
        public bool Add(Image image, HorizontalAlignment alignment, int textPosition, ImageInsertionMode insertionMode)
        {
            if (!Attach(image, textPosition, insertionMode))
                return false;
            if (alignment == HorizontalAlignment.Center)
            {
                var format = _part.Document.SectionOf(_part).Format;
                int width = format.WidthTwips - format.MarginLeftTwips - format.MarginRightTwips;
                image.Location = new Point(Math.Max(0, (width - image.Size.Width * image.HorizontalScaling / 100) / 2), image.Location.Y);
            }
            else
            {
                image.Location = new Point(0, image.Location.Y);
            }
            return true;
        }

        public bool Remove(Image image)
        {
            if (image == null || image.Collection != this)
                return false;
            Detach(image);
            return true;
        }

        public void CopyTo(Image[] array, int index) => Items.CopyTo(array, index);

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

        internal bool Attach(Image image, int textPosition, ImageInsertionMode insertionMode)
        {
            if (image == null || image.Collection != null || image.Picture == null)
                return false;
            image.Anchor.Start0 = image.Anchor.End0 = textPosition < 0 ? _part.Caret : _part.Clamp(textPosition);
            image.InsertionMode = insertionMode;
            image.Collection = this;
            _part.Add(image.Anchor);
            Items.Add(image);
            return true;
        }

        internal void Detach(Image image)
        {
            _part.Remove(image.Anchor);
            Items.Remove(image);
            image.Collection = null;
            _part.Host?.ImageDeleted(image);
        }
    }

    /// <summary>A named range of text. Start is 1-based.</summary>
    public class SubTextPart
    {
        private readonly int _start;
        private readonly int _length;

        public SubTextPart(string name, int id, int start, int length)
        {
            Name = name ?? string.Empty;
            ID = id;
            _start = start;
            _length = length;
            Anchor = new Anchor(false, () => Collection?.Detach(this));
        }

        internal Anchor Anchor { get; }
        internal SubTextPartCollection Collection { get; set; }

        public string Name { get; set; }
        public int ID { get; }
        public Color HighlightColor { get; set; } = Color.Empty;

        public int Start => Collection != null ? Anchor.Start0 + 1 : _start;
        public int Length => Collection != null ? Anchor.End0 - Anchor.Start0 : _length;
    }

    public class SubTextPartCollection : IEnumerable
    {
        /// <summary>The result of Add; OK, Successful and NoError are the same success value.</summary>
        public enum AddResult
        {
            OK = 0,
            Successful = OK,
            NoError = OK,
            InvalidRange,
            Overlapping,
            AlreadyAdded,
        }

        internal readonly List<SubTextPart> Items = new List<SubTextPart>();
        private readonly TextPart _part;

        internal SubTextPartCollection(TextPart part)
        {
            _part = part;
        }

        public int Count => Items.Count;

        /// <summary>1-based, in the order of the text.</summary>
        public SubTextPart this[int index] => Ordered()[index - 1];

        /// <summary>The innermost sub-text part at the input position, or null.</summary>
        public SubTextPart GetItem()
        {
            int caret = _part.Caret;
            return Items.Where(p => caret >= p.Anchor.Start0 && caret < p.Anchor.End0)
                        .OrderBy(p => p.Anchor.End0 - p.Anchor.Start0)
                        .FirstOrDefault();
        }

        /// <summary>Adds a part over its range. Parts may lie inside one another but not overlap.</summary>
        public AddResult Add(SubTextPart subTextPart)
        {
            if (subTextPart.Collection != null)
                return AddResult.AlreadyAdded;
            int start = subTextPart.Start - 1;
            int end = start + subTextPart.Length;
            if (start < 0 || subTextPart.Length <= 0 || end > _part.Length)
                return AddResult.InvalidRange;
            bool overlaps = Items.Any(p => start < p.Anchor.End0 && end > p.Anchor.Start0
                && !(start >= p.Anchor.Start0 && end <= p.Anchor.End0)
                && !(p.Anchor.Start0 >= start && p.Anchor.End0 <= end));
            if (overlaps)
                return AddResult.Overlapping;
            subTextPart.Anchor.Start0 = start;
            subTextPart.Anchor.End0 = end;
            subTextPart.Collection = this;
            _part.Add(subTextPart.Anchor);
            Items.Add(subTextPart);
            return AddResult.OK;
        }

        /// <summary>Removes the part. Callers pass false for both flags to delete its text with it
        /// (as when a table and its title are deleted) and true to keep the text.</summary>
        public bool Remove(SubTextPart subTextPart, bool removeInnerPageBreak, bool removeContent)
        {
            if (subTextPart == null || subTextPart.Collection != this)
                return false;
            int start = subTextPart.Anchor.Start0;
            int length = subTextPart.Anchor.End0 - start;
            Detach(subTextPart);
            if (!removeContent)
            {
                foreach (var table in _part.Tables.Items.Where(t => t.Start0 >= start && t.End0 <= start + length).ToList())
                    _part.Tables.Detach(table);
                _part.Replace(start, length, string.Empty);
            }
            return true;
        }

        public IEnumerator GetEnumerator() => Ordered().GetEnumerator();

        internal void Detach(SubTextPart subTextPart)
        {
            _part.Remove(subTextPart.Anchor);
            Items.Remove(subTextPart);
            subTextPart.Collection = null;
        }

        private List<SubTextPart> Ordered() => Items.OrderBy(p => p.Anchor.Start0).ThenByDescending(p => p.Anchor.End0).ToList();
    }

    public static class SubTextPartCollectionExtensions
    {
        /// <summary>The same removal, with the flags under the names some callers give them.</summary>
        public static bool Remove(this SubTextPartCollection collection, SubTextPart subTextPart, bool canDelete, bool throwError)
        {
            return collection.Remove(subTextPart, canDelete, throwError);
        }
    }
}
