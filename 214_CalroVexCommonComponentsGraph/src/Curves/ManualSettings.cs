using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// This class proxies the list of Curve Settings schemes, plus
    /// the things like fall back color and line style, and which settings
    /// to actually use.
    /// </summary>
    internal class ManualSettings : IVeryFastSerializable, IVersionable
    {
        #region Version History

        // version history:
        // 1: Initial version

        #endregion Version History

        #region Constants

        /// <summary>
        /// Current serialization version.
        /// </summary>
        private const int SerializationVersion = 1;

        #endregion Constants

        #region Fields

        /// <summary>
        /// List of manual schemes.
        /// </summary>
        private StyleSchemeList<CurveSettings> _manualSchemes = new StyleSchemeList<CurveSettings>();

        /// <summary>
        /// Defines the style components we are going to use
        /// </summary>
        private CurveStyleSettings _usingStyles =
            CurveStyleSettings.Color | CurveStyleSettings.Symbol;

        #endregion Fields

        #region Construction

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public ManualSettings()
        {
            // The list always starts with one scheme named "Default", built from copies so later
            // edits do not touch the shared defaults.
            InitializeManualSchemes();
            // Startup fallback to black, thin, solid.
            FallBackColor = Color.Black;
            FallBackLineStyle = LineSettings.ThinSolid;
        }

        /// <summary>
        /// Creates a deep copy of the given instance
        /// </summary>
        /// <param name="source"></param>
        public ManualSettings(ManualSettings source)
        {
            // Schemes are cloned item by item so the copy and the source never share CurveSettings
            // instances.
            CopyManualSchemes(source);
            _usingStyles = source._usingStyles;
            FallBackColor = source.FallBackColor;
            FallBackLineStyle = source.FallBackLineStyle;
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets or sets the manual using styles.
        /// </summary>
        public CurveStyleSettings ManualUsingStyles
        {
            get
            {
                return _usingStyles;
            }

            set
            {
                // None is never kept: at least the Color component is always in use.
                _usingStyles = value == CurveStyleSettings.None ? CurveStyleSettings.Color : value;
            }
        }

        /// <summary>
        /// Gets or sets the fall back color.
        /// </summary>
        public Color FallBackColor { get; set; }

        /// <summary>
        /// Gets or sets the fall back line style.
        /// </summary>
        public LineSettings FallBackLineStyle { get; set; }

        /// <summary>
        /// Gets the number of manual schemes.
        /// </summary>
        public int Count => _manualSchemes.Count;

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Initializes the manual schemes.
        /// </summary>
        private void InitializeManualSchemes()
        {
            // add a new (first) scheme to the list, dublicating from the default
            _manualSchemes.Clear();
            _manualSchemes.Insert(0, new StyleScheme<CurveSettings>(
                "Default", CloneCurveSettings(DefaultManualScheme)));
        }

        /// <summary>
        /// Copies schemes from another ManualSettings instance.
        /// </summary>
        /// <param name="source">Reference settings instance</param>
        private void CopyManualSchemes(ManualSettings source)
        {
            _manualSchemes.Clear();
            for (var i = 0; i < source.Count; ++i)
            {
                var scheme = source.GetManualScheme(i);
                _manualSchemes.Add(new StyleScheme<CurveSettings>(
                    scheme.Name, CloneCurveSettings(scheme.Values), scheme.Id));
            }

            _manualSchemes.ActiveIndex = source._manualSchemes.ActiveIndex;
        }

        /// <summary>
        /// Clones an array of curve settings.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static List<CurveSettings> CloneCurveSettings(CurveSettings[] values)
        {
            var clones = new List<CurveSettings>(values.Length);
            foreach (var value in values)
            {
                clones.Add(new CurveSettings(value));
            }

            return clones;
        }

        /// <summary>
        /// Gets the "default" scheme.
        /// </summary>
        public static CurveSettings[] DefaultManualScheme
        {
            get
            {
                var settings = new List<CurveSettings>();
                var defaultColors = CurvesDisplaySettings.DefaultColorScheme;
                var defaultSymbols = CurvesDisplaySettings.DefaultSymbolScheme;
                var defaultStyles = CurvesDisplaySettings.DefaultLineStyleScheme;
                // Only as many entries as the shorter of the colour and symbol arrays are built;
                // the line style array must be at least that long or indexing it throws.
                for (var i = 0; i < Math.Min(defaultColors.Length, defaultSymbols.Length); ++i)
                {
                    // -1 is passed as the third value for every default entry.
                    settings.Add(new CurveSettings(defaultColors[i], defaultSymbols[i], -1, defaultStyles[i]));
                }

                return settings.ToArray();
            }
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Returns the manual scheme at the given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public StyleScheme<CurveSettings> GetManualScheme(int index)
        {
            // Valid indices are 0 to Count - 1.
            CheckParameter.ForOutOfRange(index, 0, _manualSchemes.Count - 1);
            return _manualSchemes[index];
        }

        /// <summary>
        /// Gets or sets a list of schemes.
        /// </summary>
        public StyleSchemeList<CurveSettings> ManualSchemes
        {
            get
            {
                return _manualSchemes;
            }

            set
            {
                CheckParameter.ForNull(value);
                _manualSchemes = value;
            }
        }

        #endregion Public Methods

        #region IVeryFastSerializable Members

        /// <summary>
        /// Version of the serialized object
        /// </summary>
        public byte Version => 1;

        /// <summary>
        /// Unique identifier of the serialized object. Must be < short.MaxValue.
        /// </summary>
        public short ObjectTypeId => 8716;

        /// <summary>
        /// Already read in common stuff, such as version and ObjectTypeId.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Assigning through the property maps a stored None to Color rather than keeping it.
            ManualUsingStyles = (CurveStyleSettings)reader.ReadInt32();
            var color = new TAColor();
            color.FastRead(reader, log, o);
            FallBackColor = color.Color;
            var lineSettings = new LineSettings();
            lineSettings.FastRead(reader, log, o);
            FallBackLineStyle = lineSettings;
            // Order is styles, fallback colour, fallback line style, then schemes;
            // FastWriteContent must write in exactly this order.
            return ReadManualSchemes(reader, log, o);
        }

        /// <summary>
        /// Writes only the content.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            writer.Write((int)ManualUsingStyles);
            var tac = new TAColor(FallBackColor);
            tac.FastWrite(writer, o);
            FallBackLineStyle.FastWrite(writer, o);
            WriteManualSchemes(writer, o);
        }

        /// <summary>
        /// Writes the manual schemes.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        private void WriteManualSchemes(BinaryWriter writer, object o)
        {
            writer.Write(_manualSchemes.Count);
            foreach (var scheme in _manualSchemes)
            {
                var wrapper = new ManualSchemeWrapper(scheme);
                wrapper.FastWrite(writer, o);
            }

            // The active index is written after all schemes, so the reader must consume every
            // scheme before reading it.
            writer.Write(_manualSchemes.ActiveIndex);
        }

        /// <summary>
        /// Reads a list of manual schemes.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private bool ReadManualSchemes(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var readSucceeded = true;
            _manualSchemes.Clear();
            var size = reader.ReadInt32();
            // A failed scheme is skipped but the loop continues; only the result of the last
            // scheme decides the return value.
            for (var i = 0; i < size; ++i)
            {
                var wrapper = new ManualSchemeWrapper();
                readSucceeded = wrapper.FastRead(reader, log, o);
                if (readSucceeded)
                {
                    _manualSchemes.Add(wrapper.Scheme);
                }
            }

            // An empty list is never left behind: it is refilled with the single default scheme.
            if (_manualSchemes.Count == 0)
            {
                InitializeManualSchemes();
            }

            var activeScheme = reader.ReadInt32();
            // An out-of-range stored index is ignored and the list keeps its current active index.
            if (activeScheme >= 0 && activeScheme < _manualSchemes.Count)
            {
                _manualSchemes.ActiveIndex = activeScheme;
            }

            return readSucceeded;
        }

        /// <summary>
        /// Reads from the stream.
        /// </summary>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(
                ObjectTypeId, Version, reader, log, this);
            var readSucceeded = helper.PreRead(out var version, out _);
            if (readSucceeded)
            {
                readSucceeded = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return readSucceeded;
        }

        /// <summary>
        /// Writes to the stream.
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            var helper = new FastSerializationWriteHelper2(
                ObjectTypeId, Version, writer);
            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        #endregion IVeryFastSerializable Members

        #region Object Overrides

        /// <summary>
        /// Compares two instances of a ManualSettings object for equality.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ManualSettings left, ManualSettings right)
        {
            // Casting to object avoids recursing into this operator when testing for null.
            return (object)left == null ? (object)right == null : left.Equals(right);
        }

        /// <summary>
        /// Compares two instances of a ManualSettings object for inequality.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ManualSettings left, ManualSettings right)
        {
            return !((object)left == null ? (object)right == null : left.Equals(right));
        }

        /// <summary>
        /// Overrides object.Equals()
        /// Tests for equality
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var right = obj as ManualSettings;
            if (right != null)
            {
                if (right._usingStyles == _usingStyles &&
                    right.FallBackColor == FallBackColor &&
                    right.FallBackLineStyle == FallBackLineStyle &&
                    right.Count == Count)
                {
                    // Schemes are compared in order, so the same schemes in a different order are
                    // not equal.
                    for (var i = 0; i < Count; ++i)
                    {
                        var otherScheme = right.GetManualScheme(i);
                        var thisScheme = GetManualScheme(i);
                        if (!otherScheme.Matches(thisScheme))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Overrides object.GetHashCode()
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is per instance, so two instances that Equals reports equal can hash
            // differently; avoid using them as dictionary keys.
            return base.GetHashCode();
        }

        #endregion Object Overrides
    }
}
