/*
 * Stores and serializes manual curve style settings. A ManualSettings object keeps an ordered list
 * of named CurveSettings schemes with an active index, plus a fallback color, a fallback line
 * style and flags for which style properties the manual manager applies. Each scheme is written as
 * a ManualSchemeWrapper child entity, and LineStyleSchemeWrapper does the same for a scheme of
 * LineSettings. Every Read wraps its content in FastSerializationReadHelper2's PreRead/PostRead,
 * and every Write goes through FastSerializationWriteHelperV2 with the class's own
 * FastWriteContent, so each FastReadContent must consume fields in the order its FastWriteContent
 * emits them. When schemes fail to read they are skipped, and if none remain the list falls back
 * to one default scheme.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using System.IO;
using Math = System.Math;
using Immutable2;
using IWriter = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter;


namespace CalroVex.CommonComponents.Graph.Curves
{
    #region ManualSchemeWrapper Class

    /// <summary>
    /// Wraps a StyleScheme of CurveSettings so one manual scheme can be written and read as its own
    /// entity. The scheme's name, settings and id travel together.
    /// </summary>
    public class ManualSchemeWrapper : IWritable, ILegacyFormatReadable, IVersionable
    {
        #region Public Properties

        /// <summary>
        /// Null after a failed read, and also before one when the parameterless constructor is
        /// used; FastWriteContent dereferences it, so it must be set before writing.
        /// </summary>
        public StyleScheme<CurveSettings> Scheme { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ManualSchemeWrapper class.
        /// </summary>
        public ManualSchemeWrapper()
        {
        }

        /// <summary>
        /// Keeps the given scheme by reference, so the wrapper writes the live scheme rather than a
        /// snapshot.
        /// </summary>
        public ManualSchemeWrapper(StyleScheme<CurveSettings> scheme)
        {
            Scheme = scheme;
        }

        #endregion

        #region IFastSerialization Implementation

        #region ILegacyFormatReadable Implementation

        public byte Version
        {
            get { return SerializationVersion; }
        }

        public short ObjectTypeId
        {
            get { return 8752; }
        }

        /// <summary>
        /// Consumes the stream in the same order FastWriteContent writes it: name, element count,
        /// each CurveSettings, then the 16-byte scheme id.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object context)
        {
            // Clearing first means a reader that stops part-way never sees the previously held
            // scheme.
            Scheme = null;

            string name = reader.ReadString();
            // The count exists in the stream only because the writer emits it through
            // WriteLegacyFormatOnly; it sizes the array that is filled in order.
            int count = reader.ReadInt32();
            CurveSettings[] values = new CurveSettings[count];
            for (int i = 0; i < count; i++)
            {
                CurveSettings val = new CurveSettings();
                // A failed element stops the read and leaves Scheme null.
                if (!val.Read(reader, log, context))
                {
                    return false;
                }

                values[i] = val;
            }
            // Guid's byte-array constructor needs exactly 16 bytes, so a stream that ends early
            // makes this line throw instead of returning false.
            Guid id = new Guid(reader.ReadBytes(16));
            // The scheme is built only after every element and the id are read, so Scheme is
            // either complete or null.
            Scheme = new StyleScheme<CurveSettings>(name, values, id);
            return true;
        }
        #endregion

        #region ILegacyFormatWritable Implementation

        /// <summary>
        /// Emits name, legacy-only count, each settings entity linked to this entity, then the
        /// scheme id; the order matches FastReadContent.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.Name, Scheme.Name);
            CurveSettings[] curveSettingsCollection = Scheme.Values;
            int count = curveSettingsCollection.Length;
            // The count exists only in the legacy format; the entity/attribute/value format rebuilds the
            // order from PositionInParent.
            writer.WriteLegacyFormatOnly(count);

            for (int i = 0; i < count; i++)
            {
                // Each CurveSettings is written as its own entity first, and its id is then
                // attached to this entity as a child reference.
                EntityId? curveSettingsEntityId = curveSettingsCollection[i].Write(writer, context);
                // The index goes only into the non-legacy format, where it stands in for the
                // legacy count to keep the elements in order.
                writer.WriteField(curveSettingsEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.CurveSettings, curveSettingsEntityId);
            }

            // The id is written after the settings, matching the reader, which takes the Guid only
            // after the last element.
            writer.WriteField(entityId, Fields.SchemeId, Scheme.Id);
        }

        #endregion

        #region IWritable Implementation

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            // The helper is given this object's type id and version; PreRead must succeed before
            // any content is consumed, and PostRead runs only after a successful PreRead.
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte version;
            int length;
            bool success = readHelper.PreRead(out version, out length);
            if (success)
            {
                success = FastReadContent(reader, log, context);
                readHelper.PostRead();
            }
            return success;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The entity id obtained here is the one FastWriteContent hangs its fields and
            // children on, and it is returned so a parent can link to this wrapper.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        #endregion
        #endregion

        private const int SerializationVersion = 1;                 // Used to read/write FastSerialization objects
    }
    #endregion

    #region LineStyleSchemeWrapper Class

    /// <summary>
    /// Same pattern as ManualSchemeWrapper, but for a scheme of LineSettings, with its own object
    /// type id and child field name.
    /// </summary>
    public class LineStyleSchemeWrapper : IWritable, ILegacyFormatReadable, IVersionable
    {
        #region Public Properties

        public StyleScheme<LineSettings> Scheme { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the LineStyleSchemeWrapper class.
        /// </summary>
        public LineStyleSchemeWrapper()
        {
        }

        /// <summary>
        /// Keeps the given scheme by reference; Scheme must be non-null before FastWriteContent
        /// runs.
        /// </summary>
        public LineStyleSchemeWrapper(StyleScheme<LineSettings> scheme)
        {
            Scheme = scheme;
        }

        #endregion

        #region IFastSerialization Implementation

        #region ILegacyFormatReadable Implementation

        public byte Version
        {
            get { return SerializationVersion; }
        }

        public short ObjectTypeId
        {
            get { return 8751; }
        }

        /// <summary>
        /// Reads name, count, each LineSettings and then the 16-byte id, in the order
        /// FastWriteContent writes them.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object context)
        {
            bool success = true;              // Until proven otherwise

            Scheme = null;
            string name = reader.ReadString();
            int count = reader.ReadInt32();
            LineSettings[] values = new LineSettings[count];
            // The loop stops at the first element that fails; the later elements and the id are
            // then left unread and Scheme stays null.
            for (int i = 0; i < count && success; i++)
            {
                LineSettings val = new LineSettings();
                success = val.Read(reader, log, context);

                if (success)
                {
                    values[i] = val;
                }
            }
            // Just in case ... although non-optional
            if (success)
            {
                // Reached only when every element read, so the id is taken from the position right
                // after the last LineSettings.
                Guid id = new Guid(reader.ReadBytes(16));
                Scheme = new StyleScheme<LineSettings>(name, values, id);
            }
            return success;
        }

        #endregion

        #region ILegacyFormatWritable Implementation

        /// <summary>
        /// Mirrors ManualSchemeWrapper's writer: name, legacy-only count, each LineSettings as a
        /// child entity with its position, then the scheme id.
        /// </summary>
        public void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.Name, Scheme.Name);
            LineSettings[] lineSettingsCollection = Scheme.Values;
			int count = lineSettingsCollection.Length;
			writer.WriteLegacyFormatOnly(count);

			for (int i = 0; i < count; i++)
            {
                EntityId? lineSettingsEntityId = lineSettingsCollection[i].Write(writer, context);
                // The position lets the non-legacy format restore the element order that the
                // legacy format gets from the count.
                writer.WriteField(lineSettingsEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.LineSettings, lineSettingsEntityId);
            }

            writer.WriteField(entityId, Fields.SchemeId, Scheme.Id);
        }

        #endregion

        #region IWritable Implementation

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte version;
            int length;
            bool success = readHelper.PreRead(out version, out length);
            if (success)
            {
                success = FastReadContent(reader, log, context);
                readHelper.PostRead();
            }
            return success;
        }

		public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);
			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
			return entityId;
		}

        #endregion
        #endregion

        private const int SerializationVersion = 1;                 // Used to read/write FastSerialization objects
    }
    #endregion

    #region ManualSettings Class

    /// <summary>
    /// Holds the settings for the manually selected curve override settings.
    /// </summary>
    public class ManualSettings : IWritable, ILegacyFormatReadable, IVersionable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManualSettings"/> class.
        /// </summary>
        public ManualSettings()
        {
            InitializeManualSchemes();

            FallBackColor = Color.Black;
            // These fallbacks are overwritten by FastReadContent when the object is loaded from a
            // stream.
            FallBackLineStyle = LineSettings.ThinSolid;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualSettings"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public ManualSettings(ManualSettings source)
        {
            // Deep-copies each scheme's settings so editing the copy does not change the source.
            // Scheme ids and the active index are passed on.
            CopyManualSchemes(source);

            // Copies the field directly rather than through ManualUsingStyles, so the source's
            // flags pass over unchanged.
            _usingStyles = source._usingStyles;
            FallBackColor = source.FallBackColor;
            FallBackLineStyle = source.FallBackLineStyle;
        }

        /// <summary>
        /// Sets or gets which style settings are used by manual color manager.
        /// </summary>
        /// <value>The manual using styles.</value>
        public CurveStyleSettings ManualUsingStyles 
        { 
            get { return _usingStyles; } 
            // None is turned into Color, so a manual manager always applies at least one style;
            // for example, setting None stores Color, while Color|Symbol is stored as given.
            set { _usingStyles = value == CurveStyleSettings.None ? CurveStyleSettings.Color : value; } 
        }

        /// <summary>
        /// Gets or sets the color of the fall back.
        /// </summary>
        /// <value>The color of the fall back.</value>
        public Color FallBackColor { get; set; }

        /// <summary>
        /// Gets or sets the fall back line style.
        /// </summary>
        /// <value>The fall back line style.</value>
        public LineSettings FallBackLineStyle { get; set; }

        /// <summary>
        /// Gets the count of manual styles.
        /// </summary>
        /// <value>The count.</value>
        public int Count { get { return _manualSchemes.Count; } }

        /// <summary>
        /// Initializes the manual schemes.
        /// </summary>
        private void InitializeManualSchemes()
        {
            // Clearing before inserting leaves exactly one scheme, whatever the list held before.
            _manualSchemes.Clear();

            // DefaultManualScheme already returns a new array, and the entries are cloned again,
            // so the Default scheme shares no CurveSettings instances with other callers.
            _manualSchemes.Insert(0, new StyleScheme<CurveSettings>("Default", CloneCurveSettings(DefaultManualScheme)));
        }

        /// <summary>
        /// Copies the manual schemes.
        /// </summary>
        /// <param name="source">The source.</param>
        private void CopyManualSchemes(ManualSettings source)
        {
            _manualSchemes.Clear();
            // Each scheme is rebuilt with cloned settings but the same name and id, so the copy
            // still matches the source scheme by id.
            for (int index = 0; index < source.Count; index++)
            {
                StyleScheme<CurveSettings> manualScheme = source.GetManualScheme(index);
                _manualSchemes.Add(new StyleScheme<CurveSettings>(manualScheme.Name, CloneCurveSettings(manualScheme.Values), manualScheme.Id));
            }
            // The active index is set after all schemes are added, so it refers to an entry that
            // already exists.
            _manualSchemes.ActiveIndex = source._manualSchemes.ActiveIndex;
        }

        /// <summary>
        /// Clones a list of CurveSettings
        /// </summary>
        public static List<CurveSettings> CloneCurveSettings(CurveSettings[] values)
        {
            // The list is presized to the input length; each element is copied through the
            // CurveSettings copy constructor.
            List<CurveSettings> clonedValues = new List<CurveSettings>(values.Length);

            foreach (CurveSettings cs in values)
            {
                clonedValues.Add(new CurveSettings(cs));
            }

            return clonedValues;
        }

        /// <summary>
        /// Gets the default manual scheme, combining the default colors, symbols and line styles.
        /// For the time being, this method is ultra-inefficient as we create a new list whenever it's called.
        /// </summary>
        public static CurveSettings[] DefaultManualScheme
        {
            get
            {
                List<CurveSettings> values = new List<CurveSettings>();

                Color[] defaultColors = CurvesDisplaySettings.DefaultColorScheme;
                int[] defaultSymbols = CurvesDisplaySettings.DefaultSymbolScheme;
                LineSettings[] defaultLines = CurvesDisplaySettings.DefaultLineStyleScheme;

                for (int i = 0; i < Math.Min(defaultColors.Length, defaultSymbols.Length); i++)
                {
                    values.Add(new CurveSettings(defaultColors[i], defaultSymbols[i], -1, defaultLines[i]));
                }

                // A new array is built on every get, so callers may change the result freely.
                return values.ToArray();
            }
        }

        /// <summary>
        /// Gets the requested manual scheme.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The specified scheme.</returns>
        public StyleScheme<CurveSettings> GetManualScheme(int index)
        {
            // The index is checked against 0 and Count-1 before the list is indexed.
            CheckParameter.ForOutOfRange(index, 0, _manualSchemes.Count-1);
            return _manualSchemes[index];
        }

        /// <summary>
        /// Gets or sets the manual schemes.
        /// </summary>
        /// <value>The manual schemes.</value>
        public StyleSchemeList<CurveSettings> ManualSchemes
        {
            get
            {
                return _manualSchemes;
            }
            set
            {
                CheckParameter.ForNull(value);
                // Null is rejected; the list is stored by reference, so later changes through the
                // caller's reference show up here.
                _manualSchemes = value;
            }
        }


		#region ILegacyFormatReadable Implementation

	    public byte Version
	    {
		    get { return SerializationVersion; }
	    }

	    public Int16 ObjectTypeId
        {
            get { return 8716; }
        }

        /// <summary>
        /// Reads the content.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="context">The context.</param>
        /// <returns>Whether it succeeded.</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object context)
        {
            // The stored integer passes through the ManualUsingStyles setter, so a stored None
            // comes back as Color.
            ManualUsingStyles = (CurveStyleSettings)reader.ReadInt32();

            // The order here (flags, fallback color, fallback line, schemes) must stay in step
            // with FastWriteContent.
            TAColor color = new TAColor();
            color.Read(reader, log, context);
            FallBackColor = color.Color;

            LineSettings lineSettings = new LineSettings();
            lineSettings.Read(reader, log, context);
            FallBackLineStyle = lineSettings;
            
            // The method's result is the result of reading the schemes.
            return ReadManualSchemes(reader, log, context);                
        }

        #endregion

        #region ILegacyFormatWritable Implementation

        /// <summary>
        /// Writes the content.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="context">The context.</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Writes the flags, the fallback color, the fallback line and then the schemes, the
            // same order FastReadContent reads them.
            writer.WriteField(entityId, Fields.ManualUsingStyles, (int)ManualUsingStyles);

            EntityId? colorEntityId, lineStyleEntityId;

            // The fallback Color is wrapped in a TAColor so it can be written as its own entity
            // and linked by the FallBackColor field.
            TAColor col = new TAColor(FallBackColor);
            colorEntityId = col.Write(writer, context);
            writer.WriteField(entityId, Fields.FallBackColor, colorEntityId);

            LineSettings line = FallBackLineStyle;
            lineStyleEntityId = line.Write(writer, context);
            writer.WriteField(entityId, Fields.FallBackLineStyle, lineStyleEntityId);

            WriteManualSchemes(writer, entityId, context);
        }

        /// <summary>
        /// Writes the manual schemes.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="context">The context.</param>
        private void WriteManualSchemes(IWriter writer, EntityId entityId, object context)
        {
            StyleSchemeList<CurveSettings> manualStyleSchemes = _manualSchemes;
            int count = manualStyleSchemes.Count;
            // The scheme count goes only into the legacy format; in the other format, scheme order
            // comes from each wrapper's PositionInParent.
            writer.WriteLegacyFormatOnly(count);

            for (int i = 0; i < count; i++)
            {
                // Write a wrapper object with the Name and CurveSettings
                EntityId? entityIdManualScheme = new ManualSchemeWrapper(manualStyleSchemes[i]).Write(writer, context);
                writer.WriteField(entityIdManualScheme.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.ManualSchemeCurveSettings, entityIdManualScheme);
            }
            // The active index follows the schemes because ReadManualSchemes reads it only after
            // the last wrapper.
            writer.WriteField(entityId, Fields.IndexInt32, manualStyleSchemes.ActiveIndex);
        }

        private bool ReadManualSchemes(BinaryReader reader, IFastSerializationLog log, object context)
        {
            bool success = true;
            // Existing schemes are dropped before reading, so the result holds only schemes from
            // this stream, or the default.
            _manualSchemes.Clear();
            int count = reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                ManualSchemeWrapper schemeWrapper = new ManualSchemeWrapper();
                // Any failed wrapper makes the whole read report failure. Failed schemes are
                // skipped, so later indices shift down.
                bool schemeRead = schemeWrapper.Read(reader, log, context);
                success &= schemeRead;

                if (schemeRead)
                {
                    _manualSchemes.Add(schemeWrapper.Scheme);
                }
            }

            // An empty result, from a count of zero or from every wrapper failing, is replaced by
            // the single Default scheme, so the list is never left empty.
            if (_manualSchemes.Count == 0)
            {
                InitializeManualSchemes();
            }

            // The index is read even when some schemes failed, because it always follows the
            // wrappers in the stream.
            int activeIndex = reader.ReadInt32();

            // An index outside the kept schemes is ignored. For example, if 3 schemes were stored,
            // one failed and 2 were kept, a stored index of 2 is not applied and ActiveIndex keeps
            // its current value.
            if (activeIndex >= 0 && activeIndex < _manualSchemes.Count)
            {
                _manualSchemes.ActiveIndex = activeIndex;
            }

            return success;
        }

        #endregion

        #region IWritable Implementation

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte version;
            int length;
            bool success = readHelper.PreRead(out version, out length);
            if (success)
            {
                success = FastReadContent(reader, log, context);
                readHelper.PostRead();
            }
            return success;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        #endregion //IWritable Implementation


        #region Operator Overloading

        public static bool operator ==(ManualSettings left, ManualSettings right)
        {
            // A null left operand is equal only to a null right operand; a null right operand with
            // a non-null left reaches Equals, where the as-cast yields null and the result is
            // false.
            return (object)left == null ? (object)right == null : left.Equals(right);
        }

        public static bool operator !=(ManualSettings left, ManualSettings right)
        {
            return (object)left == null ? (object)right != null : !left.Equals(right);
        }

        /// <summary>
        /// Two instances are equal when their style flags, fallback color, fallback line style and
        /// scheme count agree and each scheme matches the one at the same index in the other.
        /// </summary>
        public override bool Equals(object obj)
        {
            ManualSettings s = obj as ManualSettings;
            if (s != null)
            {
                if (s._usingStyles == _usingStyles &&
                    s.FallBackColor == FallBackColor &&
                    s.FallBackLineStyle == FallBackLineStyle &&
                    s.Count == this.Count)
                {
                    for (int index = 0; index < this.Count; index++)
                    {
                        StyleScheme<CurveSettings> scheme0 = s.GetManualScheme(index);
						StyleScheme<CurveSettings> scheme1 = this.GetManualScheme(index);
                        // Schemes are compared pairwise by position, so the same schemes in a
                        // different order are not equal.
                        if (scheme0.Matches(scheme1) == false)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }


		public override int GetHashCode()
		{
			// Built from values that Equals compares, so equal instances give equal hashes.
			return ((int)_usingStyles * 397) ^ Count;
		}

        #endregion Operator Overloading

        /// <summary>
        /// A new instance applies both color and symbol until the setter or a read changes it.
        /// </summary>
        CurveStyleSettings _usingStyles = CurveStyleSettings.Color | CurveStyleSettings.Symbol;
        /// <summary>
        /// Always non-null: it starts as an empty list and the ManualSchemes setter rejects null.
        /// </summary>
        StyleSchemeList<CurveSettings> _manualSchemes = new StyleSchemeList<CurveSettings>();
        private const int SerializationVersion = 1;                 // Used to read/write FastSerialization objects
    }
    #endregion ManualSettings
}
