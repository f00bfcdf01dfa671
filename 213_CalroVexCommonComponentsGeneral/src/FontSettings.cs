using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    ///   This class encapsulates font information.
    /// </summary>
    public class FontSettings : IVersionable, IVeryFastSerializable
    {
        #region Data members

        /// <summary>
        /// This is the stored name. The FontName getter may return a different name under a zh-CN
        /// interface, so the raw value is read only through this field.
        /// </summary>
        private string _fontName;

        /// <summary>
        /// This is the stored size without the zh-CN adjustment. ToString and FastWriteContent use
        /// it so that the adjustment is never written back.
        /// </summary>
        private float _size;

        #endregion Data members

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="FontSettings" /> class.
        /// </summary>
        public FontSettings() { FontName = string.Empty; }

        /// <summary>
        ///   Initializes a new instance of the <see cref="FontSettings" /> class.
        /// </summary>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="size">The size of the font, must not be less than 0.</param>
        [ExcludeFromCodeCoverage]
        public FontSettings([Localizable(false)] string fontName, float size, FontStyle style)
        {
            // The size is validated before any field is assigned, so a negative size leaves no
            // partly built state behind.
            CheckSize(size);
            FontName = fontName;
            Style = style;
            _size = size;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="FontSettings" /> class.
        /// </summary>
        /// <param name="fontName">Name of the font.</param>
        /// <param name="size">The size of the font, must not be less than 0.</param>
        [ExcludeFromCodeCoverage]
        public FontSettings([Localizable(false)] string fontName, float size)
            : this(fontName, size, FontStyle.Regular) { }

        /// <summary>
        ///   Initializes a new instance of the <see cref="FontSettings" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        [ExcludeFromCodeCoverage]
        public FontSettings(FontSettings source)
            : this(source._fontName, source._size, source.Style) { }

        /// <summary>
        ///   Initializes a new instance of the <see cref="FontSettings" /> class.
        /// </summary>
        /// <param name="font">The source.</param>
        [ExcludeFromCodeCoverage]
        public FontSettings(Font font)
            : this(font.FontFamily.Name, font.Size, font.Style) { }

        #endregion Constructors

        #region Properties

        /// <summary>
        ///   Gets or sets the name of the font.
        /// </summary>
        /// <value>The name of the font.</value>
        [ExcludeFromCodeCoverage]
        public string FontName
        {
            // Under a zh-CN UI culture every non-symbol font reports SimSun. Symbol fonts keep
            // their own name because their glyphs are mapped to their own characters.
            get => IsSymbol() || !IsChinese() ? _fontName : "SimSun";
            set => _fontName = value;
        }

        /// <summary>
        /// Gets or sets the font style.
        /// </summary>
        /// <value>The font style.</value>
        [ExcludeFromCodeCoverage]
        public FontStyle Style { get; set; }

        private bool IsSymbol()
        {
            // The symbol check ignores case, so "Symbol" and "TA Symbol" both match.
            return _fontName.ToLower() == "ta symbol" || _fontName.ToLower() == "symbol";
        }

        private bool IsAsian()
        {
            return IsChinese();
        }

        private bool IsChinese()
        {
            // This is read from the calling thread on every access, so the same instance can
            // report different names and sizes on threads with different UI cultures.
            return (Thread.CurrentThread.CurrentUICulture.Name == "zh-CN");
        }

        /// <summary>
        /// Check whether the font style is bold.
        /// </summary>
        /// <value>true if the font style is bold; otherwise, false.</value>
        [ExcludeFromCodeCoverage]
        public bool Bold
        {
            // Under a zh-CN interface this reads false even when Style has the bold flag set. The
            // flag is still kept in Style and written out.
            get => (Style & FontStyle.Bold) == FontStyle.Bold && !IsAsian();
            set
            {
                if (value)
                {
                    Style |= FontStyle.Bold;
                }
                else
                {
                    Style &= ~FontStyle.Bold;
                }
            }
        }

        /// <summary>
        /// Check whether the font style is italic.
        /// </summary>
        /// <value>true if the font style is italic; otherwise, false.</value>
        [ExcludeFromCodeCoverage]
        public bool Italic
        {
            // Under a zh-CN interface this reads false even when Style has the italic flag, which
            // stays stored in Style.
            get => (Style & FontStyle.Italic) == FontStyle.Italic && !IsAsian();
            set
            {
                if (value)
                {
                    Style |= FontStyle.Italic;
                }
                else
                {
                    Style &= ~FontStyle.Italic;
                }
            }
        }

        /// <summary>
        /// Check whether the font style is underline.
        /// </summary>
        /// <value>true if the font style is underline; otherwise, false.</value>
        [ExcludeFromCodeCoverage]
        public bool Underline
        {
            get => (Style & FontStyle.Underline) == FontStyle.Underline;
            set
            {
                if (value)
                {
                    Style |= FontStyle.Underline;
                }
                else
                {
                    Style &= ~FontStyle.Underline;
                }
            }
        }

        /// <summary>
        /// Check whether the font style is strikeout.
        /// </summary>
        /// <value>true if the font style is strikeout; otherwise, false.</value>
        [ExcludeFromCodeCoverage]
        public bool Strikeout
        {
            get => (Style & FontStyle.Strikeout) == FontStyle.Strikeout;
            set
            {
                if (value)
                {
                    Style |= FontStyle.Strikeout;
                }
                else
                {
                    Style &= ~FontStyle.Strikeout;
                }
            }
        }

        /// <summary>
        ///   Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        public float Size
        {
            get
            {
                // Under a zh-CN interface a non-symbol font reports 0.75 more than stored: a
                // stored 9 reads back as 9.75. The stored value itself is unchanged.
                if (IsAsian() && !IsSymbol())
                    return _size + 0.75f;
                else return _size;
            }

            set
            {
                // Zero is accepted and only negative values throw. The 8 to 72 range in
                // IsValidFontSize is not applied here.
                CheckSize(value);
                _size = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the font of this setting with the current size.
        /// </summary>
        /// <returns>Font of current size.</returns>
        [ExcludeFromCodeCoverage]
        public Font GetFont() { return GetFontOfSize(Size); }

        /// <summary>
        /// Gets a font scaled by the specified ratio.
        /// </summary>
        /// <param name="fontRatio">The font ratio.</param>
        /// <returns>Font of the scaled size.</returns>
        [ExcludeFromCodeCoverage]
        public Font GetFont(float fontRatio) { return GetFontOfSize(Size * fontRatio); }

        /// <summary>Determines whether [is valid font size] [the specified font size].</summary>
        /// <param name="fontSize">Size of the font.</param>
        /// <returns>Whether the specified font size lies within the valid range of the font size.</returns>
        [ExcludeFromCodeCoverage]
        public static bool IsValidFontSize(int fontSize)
        {
            // Both bounds are inclusive, so 8 and 72 are valid, and 7 and 73 are not.
            return fontSize >= 8 && fontSize <= 72;
        }

        /// <summary>
        /// Provides a string representation of instance.
        /// </summary>
        /// <returns>string value.</returns>
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            // This uses the raw size, so the text does not include the zh-CN adjustment, while
            // FontName does reflect it.
            return "{FontName=" + FontName + ",Size=" + _size.ToString(CultureInfo.CurrentCulture) + ",Style=" +
                   Style + "}";
        }

        /// <summary>
        /// Gets the default font settings.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static FontSettings GetDefaultFontSettings(float fontSize)
        {
            return new FontSettings("Arial", fontSize);
        }

        /// <summary>
        /// Gets the default font.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static Font GetDefaultFont(float fontSize)
        {
            return new Font("Arial", fontSize);
        }

        /// <summary>
        ///   Checks the size.
        /// </summary>
        /// <param name="value">The value.</param>
        private static void CheckSize(float value)
        {
            if (value < 0)
            {
                // ArgumentOutOfRangeException carries the rejected value for diagnostics.
                throw new ArgumentOutOfRangeException("value", value, ExceptionResources.FontSizeOutOfRange);
            }
        }

        #region IVersionable Members

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <remarks>This member is required from the IVersionable interface. This value is checked against
        /// the value buried within the serialized signature.</remarks>
        /// <value>The version.</value>
        public byte Version => 1;

        #endregion IVersionable Members

        #region IVeryFastSerializable Members

        /// <summary>
        /// Reads this object from the buffer.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private bool FastReadContent(BinaryReader reader)
        {
            // The read order must match FastWriteContent: name, then style as Int32, then size as
            // Single.
            FontName = reader.ReadString();
            Style = (FontStyle) reader.ReadInt32();
            // This goes through the setter, so a negative size in the stream throws instead of
            // being stored.
            Size = reader.ReadSingle();
            return true;
        }

        private void FastWriteContent(BinaryWriter writer)
        {
            // This writes the stored name, so the zh-CN display name is never written back.
            writer.Write(_fontName);
            writer.Write((int) Style);
            // The raw size is written so that reading it back and applying the 0.75 adjustment on
            // display does not add it twice.
            writer.Write(_size);
        }

        /// <summary>
        /// Gets a constant number unique to this class. The fast serialization architecture uses
        /// the object type id value to match code to the serialized data at the correct location.
        /// </summary>
        /// <value>The object type id.</value>
        public short ObjectTypeId => 0x2013;

        /// <summary>
        /// Reads this object from the buffer.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log interface obtained externally.</param>
        /// <param name="o">The object.</param>
        /// <returns>true if successful, false otherwise.</returns>
        [ExcludeFromCodeCoverage]
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(
                ObjectTypeId,
                Version,
                reader,
                log,
                this);

            byte readVersion;
            int readObjectTypeId;
            // The content is read only when the header matches this type id and version. Otherwise
            // the fields are left as they were and false is returned.
            bool didRead = helper.PreRead(out readVersion, out readObjectTypeId);
            if (didRead)
            {
                didRead = FastReadContent(reader);
                // PostRead runs only after a successful PreRead, so the header and the closing
                // steps stay paired.
                helper.PostRead();
            }

            return didRead;
        }

        /// <summary>
        /// Writes this object to the data buffer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="o">The object.</param>
        [ExcludeFromCodeCoverage]
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(
                ObjectTypeId,
                Version,
                writer);

            // The header is written first and the closing step last, around content in the order
            // FastReadContent expects.
            helper.PreWrite();
            FastWriteContent(writer);
            helper.PostWrite();
        }

        /// <summary>
        /// Reads this object from the buffer, in the layout FastRead reads.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return FastRead(reader, log, o);
        }

        /// <summary>
        /// Writes this object as its own entity: name, style as Int32, then the stored size, the
        /// order Read expects.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, (w, e, ctx) =>
            {
                w.WriteField(e, CalroVex.Common.LegacyTriFileFormat.Fields.Name, _fontName);
                w.WriteField(e, CalroVex.Common.LegacyTriFileFormat.Fields.FontStyle, (int) Style);
                w.WriteField(e, CalroVex.Common.LegacyTriFileFormat.Fields.FontSize, _size);
            }, context);
            return entityId;
        }

        #endregion IVeryFastSerializable Members

        /// <summary>
        /// Compares the specified left.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>true if equals, false otherwise.</returns>
        [ExcludeFromCodeCoverage]
        public static bool operator ==(FontSettings left, FontSettings right)
        {
            // Two null references are equal, and null is never equal to an instance.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        /// <summary>
        /// Returns the inverse of the equality operator.
        /// </summary>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        public static bool operator !=(FontSettings left, FontSettings right)
        {
            return ReferenceEquals(left, null) ? !ReferenceEquals(right, null) : !left.Equals(right);
        }

        /// <summary>
        /// Checks for equality on attributes like the font name and size. If the objects being compared are
        /// the same instance then the method returns true.
        /// </summary>
        /// <param name="obj">The object being tested against.</param>
        /// <returns>true if equal, false otherwise.</returns>
        [ExcludeFromCodeCoverage]
        public override bool Equals(object obj)
        {
            if (obj is FontSettings fs)
            {
                // The name comparison ignores case, and the name and size are compared as the
                // getters report them, including the zh-CN adjustments.
                return string.Equals(fs.FontName, FontName, StringComparison.InvariantCultureIgnoreCase) &&
                       fs.Style == Style && FloatRange.AreValuesEqual(fs.Size, Size);
            }

            return false;
        }

        /// <summary>
        /// Serves as the hash function.
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
        [ExcludeFromCodeCoverage]
        public override int GetHashCode()
        {
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(FontName ?? string.Empty) ^ (int) Style;
        }

        /// <summary>
        /// Gets the font of specified size.
        /// </summary>
        /// <param name="fontSize">Font size.</param>
        /// <returns>Font of specified size.</returns>
        [ExcludeFromCodeCoverage]
        private Font GetFontOfSize(float fontSize)
        {
            Font retVal = null;
            try
            {
                // try to create a new font of requested style at the specified size
                retVal = new Font(FontName, fontSize, Style);
            }
            catch (ArgumentException)
            {
                // ignore, the exception means the font and/or font style is not available
            }

            // A null result here means the requested name and style combination could not be
            // created. A fallback style is tried before Arial.
            if (retVal == null)
            {
                // try fall backfont of requested style
                try
                {
                    if (Style == FontStyle.Regular)
                    {
                        retVal = new Font(FontName, fontSize, FontStyle.Italic);
                    }
                    else
                    {
                        if ((Style & FontStyle.Italic) == FontStyle.Italic)
                        {
                            retVal = new Font(FontName, fontSize, FontStyle.Regular);
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // last resort use the corresponding Arial font
                    retVal = new Font("Arial", fontSize, FontStyle.Regular);
                }
            }

            return retVal;
        }

        #endregion Methods
    }
}
