using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// The state of a rich text parse. The master buffer owns the records, the position, the line
    /// number, the extent and the tables of fonts and colours; each group {...} is parsed with a
    /// local copy, so that font, colour, rise and alignment changes inside the group end with it.
    /// </summary>
    public class RichTextBuffer
    {
        private const float DefaultFontSize = 10.0f;

        private RichTextProcessingStates _states;
        private readonly List<FontSettings> _fontTable = new List<FontSettings>();
        private readonly List<int> _colorTable = new List<int>();
        private Font _overrideFont;
        private bool _xRangeDefined;
        private bool _yRangeDefined;
        private float _minX;
        private float _maxX;
        private float _minY;
        private float _maxY;

        /// <summary>
        /// A master buffer with the given processing states, a one-entry default font table and an
        /// empty colour table.
        /// </summary>
        public RichTextBuffer(RichTextProcessingStates states)
        {
            _states = states;
            RichTextCollection = new RichTextRecordCollection();
            Buffer = new StringBuilder();
            FontSettings = FontSettings.GetDefaultFontSettings(DefaultFontSize);
            _fontTable.Add(new FontSettings(FontSettings));
            HorizontalAlignment = StringAlignment.Near;
            VerticalAlignment = StringAlignment.Near;
            ResetColors();
        }

        /// <summary>
        /// A local buffer for a group: a copy of the previous buffer's style and tables, sharing
        /// its records, with an empty text buffer.
        /// </summary>
        public RichTextBuffer(RichTextBuffer previous)
        {
            _states = previous._states;
            RichTextCollection = previous.RichTextCollection;
            Buffer = new StringBuilder();
            Angle = previous.Angle;
            CurrentPosition = previous.CurrentPosition;
            LineNumber = previous.LineNumber;
            Color0Override = previous.Color0Override;
            _overrideFont = previous._overrideFont;
            PictureDefinition = previous.PictureDefinition;
            Assign(previous);
        }

        #region Properties

        /// <summary>
        /// The records stored so far.
        /// </summary>
        public RichTextRecordCollection RichTextCollection { get; private set; }

        /// <summary>
        /// Text read but not yet stored as a record.
        /// </summary>
        public StringBuilder Buffer { get; private set; }

        /// <summary>
        /// The processing states the buffer was made with, plus the initializing states set while
        /// parsing.
        /// </summary>
        public RichTextProcessingStates ProcessingStates
        {
            get { return _states; }
        }

        public bool ColorInitializing
        {
            get { return (_states & RichTextProcessingStates.ColorInitializing) != 0; }
            set { SetState(RichTextProcessingStates.ColorInitializing, value); }
        }

        public bool FontInitializing
        {
            get { return (_states & RichTextProcessingStates.FontInitializing) != 0; }
            set { SetState(RichTextProcessingStates.FontInitializing, value); }
        }

        public bool SettingUpPicture
        {
            get { return (_states & RichTextProcessingStates.SettingUpPicture) != 0; }
            set { SetState(RichTextProcessingStates.SettingUpPicture, value); }
        }

        /// <summary>
        /// When true, the rest of the group is skipped.
        /// </summary>
        public bool IgnoreRemainder { get; set; }

        /// <summary>
        /// The clockwise rotation of the text in degrees.
        /// </summary>
        public int Angle { get; set; }

        public PointF CurrentPosition { get; set; }

        public int LineNumber { get; set; }

        public StringAlignment HorizontalAlignment { get; set; }

        public StringAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Replaces colour 0 of the colour table when it holds a colour.
        /// </summary>
        public ColorOverride Color0Override { get; set; }

        /// <summary>
        /// The index of the current font in the font table; -1 while a font table entry has no
        /// index yet.
        /// </summary>
        public int FontIndex { get; set; }

        /// <summary>
        /// The font being read from a font table, or the last font defined by one.
        /// </summary>
        public FontSettings FontSettings { get; set; }

        public int FontTableLength
        {
            get { return _fontTable.Count; }
        }

        public int ColorIndex { get; set; }

        /// <summary>
        /// The components of the colour being read from a colour table; -1 until read.
        /// </summary>
        public int Red { get; set; }

        public int Green { get; set; }

        public int Blue { get; set; }

        public int TabSize { get; set; }

        /// <summary>
        /// The move of the text from the base line: RiseY down (negative is up), RiseX across.
        /// </summary>
        public int RiseX { get; set; }

        public int RiseY { get; set; }

        /// <summary>
        /// The picture being read; null outside a picture.
        /// </summary>
        public PictureDefinition PictureDefinition { get; set; }

        /// <summary>
        /// The width covered by the positions recorded with UpdateRangeX and by the records; 0
        /// before any.
        /// </summary>
        public float XRange
        {
            get { return GetRange(_xRangeDefined, _minX, _maxX, true); }
        }

        /// <summary>
        /// The height covered by the positions recorded with UpdateRangeY and by the records, once
        /// positioned on their lines; 0 before any.
        /// </summary>
        public float YRange
        {
            get { return GetRange(_yRangeDefined, _minY, _maxY, false); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes on the style of the given buffer: its fonts, colours, current font and colour,
        /// alignment, rise and tab size.
        /// </summary>
        public void Assign(RichTextBuffer source)
        {
            _fontTable.Clear();
            foreach (FontSettings fontSettings in source._fontTable)
            {
                _fontTable.Add(new FontSettings(fontSettings));
            }

            _colorTable.Clear();
            _colorTable.AddRange(source._colorTable);

            FontSettings = source.FontSettings != null ? new FontSettings(source.FontSettings) : null;
            FontIndex = source.FontIndex;
            ColorIndex = source.ColorIndex;
            Red = source.Red;
            Green = source.Green;
            Blue = source.Blue;
            HorizontalAlignment = source.HorizontalAlignment;
            VerticalAlignment = source.VerticalAlignment;
            RiseX = source.RiseX;
            RiseY = source.RiseY;
            TabSize = source.TabSize;
        }

        /// <summary>
        /// Makes every font of the table the given font, and keeps its face for fonts defined
        /// later. A null font changes nothing.
        /// </summary>
        public void SetOverrideFont(Font font)
        {
            if (font == null)
            {
                return;
            }

            _overrideFont = font;
            for (int i = 0; i < _fontTable.Count; i++)
            {
                _fontTable[i] = new FontSettings(font);
            }

            FontSettings = new FontSettings(font);
        }

        /// <summary>
        /// The font table entry of the index, which callers may change in place. An index past the
        /// end grows the table with copies of the first entry; a negative index gives the font
        /// being read.
        /// </summary>
        public FontSettings GetFontSettings(int index)
        {
            if (index < 0)
            {
                return FontSettings;
            }

            EnsureFontTableLength(index + 1);
            return _fontTable[index];
        }

        /// <summary>
        /// Sets the font table entry of the index, growing the table as needed. With an override
        /// font, the entry keeps the override's face.
        /// </summary>
        public void SetFontSettings(int index, FontSettings fontSettings)
        {
            if (index < 0)
            {
                return;
            }

            EnsureFontTableLength(index + 1);
            FontSettings entry = new FontSettings(fontSettings);
            if (_overrideFont != null)
            {
                entry.FontName = _overrideFont.Name;
            }

            _fontTable[index] = entry;
        }

        /// <summary>
        /// Sets the colour of the index, growing the table with black as needed.
        /// </summary>
        public void SetColor(int index, Color color)
        {
            if (index < 0)
            {
                return;
            }

            while (_colorTable.Count <= index)
            {
                _colorTable.Add(Color.Black.ToArgb());
            }

            _colorTable[index] = color.ToArgb();
        }

        /// <summary>
        /// The ARGB value of the colour of the index; black for an index not in the table.
        /// </summary>
        public int GetColor(int index)
        {
            return index >= 0 && index < _colorTable.Count ? _colorTable[index] : Color.Black.ToArgb();
        }

        /// <summary>
        /// Clears the colour components being read, ready for the next colour table entry.
        /// </summary>
        public void ResetColors()
        {
            Red = -1;
            Green = -1;
            Blue = -1;
        }

        /// <summary>
        /// Widens the horizontal extent to include the position.
        /// </summary>
        public void UpdateRangeX(float x)
        {
            if (!_xRangeDefined)
            {
                _minX = _maxX = x;
                _xRangeDefined = true;
                return;
            }

            if (x < _minX)
            {
                _minX = x;
            }

            if (x > _maxX)
            {
                _maxX = x;
            }
        }

        /// <summary>
        /// Widens the vertical extent to include the position moved by the rise. The extent always
        /// starts at the top of the text, 0.
        /// </summary>
        public void UpdateRangeY(float y, float rise)
        {
            float value = y + rise;
            if (!_yRangeDefined)
            {
                _minY = _maxY = 0.0f;
                _yRangeDefined = true;
            }

            if (value < _minY)
            {
                _minY = value;
            }

            if (value > _maxY)
            {
                _maxY = value;
            }
        }

        private float GetRange(bool defined, float min, float max, bool horizontal)
        {
            foreach (RichTextRecord record in RichTextCollection)
            {
                float start = horizontal ? record.Position.X : record.Position.Y;
                float end = start + (horizontal ? record.Size.Width : record.Size.Height);
                if (!defined)
                {
                    min = start;
                    max = end;
                    defined = true;
                    continue;
                }

                if (start < min)
                {
                    min = start;
                }

                if (end > max)
                {
                    max = end;
                }
            }

            return defined ? max - min : 0.0f;
        }

        private void EnsureFontTableLength(int length)
        {
            while (_fontTable.Count < length)
            {
                _fontTable.Add(new FontSettings(_fontTable.Count > 0 ? _fontTable[0] : FontSettings.GetDefaultFontSettings(DefaultFontSize)));
            }
        }

        private void SetState(RichTextProcessingStates state, bool on)
        {
            if (on)
            {
                _states |= state;
            }
            else
            {
                _states &= ~state;
            }
        }

        #endregion
    }
}
