using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Curves
{
        /// <summary>
        /// A store for curve settings. The graph uses a copy of stored settings to recreate settings that a graph curve
        /// can use.
        /// </summary>
        internal class CurveSettingsStore : IVersionable, IVeryFastSerializable
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CurveSettingsStore"/> class.
            /// Does not contain a valid data, and thus can only be used as basis for
            /// a real store by assigning values to its items.
            /// </summary>
            /// <seealso cref="Name"/>
            /// <seealso cref="AutomaticCurveSettings"/>
            /// <seealso cref="ColorScheme"/>
            /// <seealso cref="SymbolScheme"/>
            /// <seealso cref="ExtraSymbolScheme"/>
            /// <seealso cref="LineStyleScheme"/>
            /// <seealso cref="AutoGenerateStyle"/>
            /// <seealso cref="ManualSettings"/>
            /// <seealso cref="IsDefault"/>
            public CurveSettingsStore()
            {
                // The blank schemes keep every scheme non-null, so serialization and the copy
                // constructor can read their Name and contents without null checks.
                Name = String.Empty;
                autoCurveSettings = new AutomaticCurveSettings();
                ColorScheme = new StyleScheme<Color>(" ", new Color[0]); // blank
                SymbolScheme = new StyleScheme<int>(" ", new int[0]); // blank
                ExtraSymbolScheme = new StyleScheme<int>(" ", new int[0]); // blank
                LineStyleScheme = new StyleScheme<LineSettings>(" ", new LineSettings[0]); // blank
                IsDefault = false;
                AutoGenerateStyle = true;
                // FastRead reads into the existing ManualSettings, AutomaticCurveSettings and
                // overallSymbolSettings objects rather than creating new ones, so each constructor
                // must leave them non-null before a read.
                ManualSettings = new ManualSettings();
                LineThicknessMultiplier = 1;
            }
        
            /// <summary>
            /// Initializes a new instance of the <see cref="CurveSettingsStore"/> class.
            /// </summary>
            /// <param name="name">The name.</param>
            /// <param name="autoCurveSettings">The auto curve settings.</param>
            /// <param name="colorScheme">The color scheme.</param>
            /// <param name="symbolScheme">The symbol scheme.</param>
            /// <param name="extraSymbolScheme">The extra symbol scheme.</param>
            /// <param name="lineStyleScheme">The line style scheme.</param>
            /// <param name="isDefault">if set to <c>true</c> [is default].</param>
            /// <seealso cref="Name"/>
            /// <seealso cref="AutomaticCurveSettings"/>
            /// <seealso cref="ColorScheme"/>
            /// <seealso cref="SymbolScheme"/>
            /// <seealso cref="ExtraSymbolScheme"/>
            /// <seealso cref="LineStyleScheme"/>
            /// <seealso cref="AutoGenerateStyle"/>
            /// <seealso cref="ManualSettings"/>
            /// <seealso cref="IsDefault"/>
            public CurveSettingsStore(string name, AutomaticCurveSettings autoCurveSettings, StyleScheme<Color> colorScheme,
                                      StyleScheme<int> symbolScheme, StyleScheme<int> extraSymbolScheme,
                                      StyleScheme<LineSettings> lineStyleScheme, bool isDefault = false)
            {
                Name = name;
                this.autoCurveSettings = autoCurveSettings;
                // Each scheme is rebuilt from the argument's name and contents rather than
                // assigned directly, so later changes to this store's scheme objects do not reach
                // the caller's scheme objects.
                ColorScheme = new StyleScheme<Color>(colorScheme.Name, colorScheme);
                SymbolScheme = new StyleScheme<int>(symbolScheme.Name, symbolScheme);
                ExtraSymbolScheme = new StyleScheme<int>(extraSymbolScheme.Name, extraSymbolScheme);
                LineStyleScheme = new StyleScheme<LineSettings>(lineStyleScheme.Name, lineStyleScheme);
                IsDefault = isDefault;
                AutoGenerateStyle = true;
                ManualSettings = new ManualSettings();
                LineThicknessMultiplier = 1;
            }
        
            /// <summary>
            /// Initializes a new instance of the <see cref="CurveSettingsStore"/> class.
            /// </summary>
            /// <param name="source">The source.</param>
            public CurveSettingsStore(CurveSettingsStore source)
            {
                Name = source.Name;
                // Rebuilt from the source like the schemes and ManualSettings below;
                // overallSymbolSettings is a value and is copied as it is assigned.
                autoCurveSettings = new AutomaticCurveSettings(source.AutomaticCurveSettings);
                ColorScheme = new StyleScheme<Color>(source.ColorScheme.Name, source.ColorScheme);
                SymbolScheme = new StyleScheme<int>(source.SymbolScheme.Name, source.SymbolScheme);
                ExtraSymbolScheme = new StyleScheme<int>(source.ExtraSymbolScheme.Name, source.ExtraSymbolScheme);
                LineStyleScheme = new StyleScheme<LineSettings>(source.LineStyleScheme.Name, source.LineStyleScheme);
                IsDefault = source.IsDefault;
                AutoGenerateStyle = source.AutoGenerateStyle;
                ManualSettings = new ManualSettings(source.ManualSettings);
                // The field is read directly, so the value moves over without going through the
                // property.
                overallSymbolSettings = source.overallSymbolSettings;
                LineThicknessMultiplier = source.LineThicknessMultiplier;
            }
        
            /// <summary>
            /// Gets and sets the name.
            /// </summary>
            /// <value>The name.</value>
            public string Name { get; set; }
        
            /// <summary>
            /// Gets or sets the auto curve settings.
            /// </summary>
            /// <value>The auto curve settings.</value>
            public AutomaticCurveSettings AutomaticCurveSettings
            {
                get { return autoCurveSettings; }
                set { autoCurveSettings = value; }
            }
        
            /// <summary>
            /// Gets the color scheme.
            /// </summary>
            /// <value>The color scheme.</value>
            public StyleScheme<Color> ColorScheme
            {
                get { return colorScheme; }
                set { colorScheme = value; }
            }
        
            /// <summary>
            /// Gets the symbol scheme.
            /// </summary>
            /// <value>The symbol scheme.</value>
            public StyleScheme<int> SymbolScheme
            {
                get { return symbolScheme; }
                set { symbolScheme = value; }
            }
        
            /// <summary>
            /// Gets the extra symbol scheme.
            /// </summary>
            /// <value>The extra symbol scheme.</value>
            public StyleScheme<int> ExtraSymbolScheme
            {
                get { return extraSymbolScheme; }
                set { extraSymbolScheme = value; }
            }
        
            /// <summary>
            /// Line style scheme to use to automatically create styles.
            /// </summary>
            /// <value>The line style scheme.</value>
            public StyleScheme<LineSettings> LineStyleScheme
            {
                get { return lineStyleScheme; }
                set { lineStyleScheme = value; }
            }
        
            /// <summary>
            /// Gets or sets a value indicating whether [auto generate style].
            /// </summary>
            /// <value><c>true</c> if [auto generate style]; otherwise, <c>false</c>.</value>
            public bool AutoGenerateStyle { get; set; }
        
            /// <summary>
            /// Manual settings for line color and style per point/variable.
            /// </summary>
            /// <value>The manual settings.</value>
            internal ManualSettings ManualSettings { get; set; }
        
            /// <summary>
            /// Used to see if this one is part of the standard list.
            /// </summary>
            /// <value><c>true</c> if this instance is default; otherwise, <c>false</c>.</value>
            public bool IsDefault { get; set; }
        
            /// <summary>
            /// Gets or sets the content type.
            /// </summary>
            /// <value>The content type.</value>
            public GraphCurveContentType CurveContentType { get; set; }
        
            /// <summary>
            /// The Styles that are used for a manual configuration
            /// </summary>
            public CurveStyleSettings ManualUsingStyles
            {
                get { return ManualSettings.ManualUsingStyles; }
            }
        
            /// <summary>
            /// Gets or sets the line thickness multiplier.
            /// </summary>
            /// <value>The line thickness multiplier.</value>
            public int LineThicknessMultiplier { get; set; }
        
            /// <summary>
            /// Gets or sets the overall symbol settings.
            /// </summary>
            /// <value>The overall symbol settings.</value>
            public SymbolSettings OverallSymbolSettings
            {
                get { return overallSymbolSettings; }
                set { overallSymbolSettings = value; }
            }
        
            #region IVeryFastSerializable Members
        
            private StyleScheme<Color> colorScheme;
            private StyleScheme<int> symbolScheme;
            private StyleScheme<int> extraSymbolScheme;
            private StyleScheme<LineSettings> lineStyleScheme;
        
            private AutomaticCurveSettings autoCurveSettings;
            /// <summary>
            /// The written layout is shown by Version, which returns the literal 4. Readers check
            /// fields against the version number written in the stream, so this value and Version
            /// must stay equal and must rise together whenever FastWriteContent changes.
            /// </summary>
            private const int SerializationVersion = 4;
            private SymbolSettings overallSymbolSettings = new SymbolSettings(GraphSymbol.DefaultSymbolSize, SymbolDensity.Fine, 3);
        
            /// <summary>
            /// Gets the version number for this implementation.
            /// </summary>
            public byte Version
            {
                // This value is written into every stream and later passed to FastReadContent as
                // thisVersion. Fields added after version 2 or 3 are only read when the stream's
                // version is high enough.
                get { return 4; }
            }
        
            /// <summary>
            /// The read order must match FastWriteContent field for field. Each step runs only if
            /// every earlier step succeeded, so a failure stops reading partway and returns false,
            /// leaving this store partly updated.
            /// </summary>
            private bool FastReadContent(BinaryReader reader, byte thisVersion, IFastSerializationLog log, object o)
            {
                CheckParameter.ForNull(reader, "reader");
        
                Name = reader.ReadString();
                // This string is read and discarded. The slot stays in the layout so older streams
                // still line up, and FastWriteContent always writes an empty string here.
                string oldString = reader.ReadString();
                // This reads into the existing instance, so autoCurveSettings must not be null
                // here.
                bool hresult = autoCurveSettings.FastRead(reader, log, o);
                if (hresult)
                {
                    // A scheme is replaced only when its wrapper reads successfully. On failure
                    // the previous scheme stays in place.
                    var wrapper = new ColorSchemeWrapper();
                    hresult = wrapper.FastRead(reader, log, o);
                    if (hresult)
                        colorScheme = wrapper.Scheme;
                }
                if (hresult)
                {
                    var wrapper = new SymbolSchemeWrapper();
                    hresult = wrapper.FastRead(reader, log, o);
                    if (hresult)
                        symbolScheme = wrapper.Scheme;
                }
                if (hresult)
                {
                    // The extra symbol scheme uses the same wrapper type as the symbol scheme,
                    // because both store int symbol ids.
                    var wrapper = new SymbolSchemeWrapper();
                    hresult = wrapper.FastRead(reader, log, o);
                    if (hresult)
                        extraSymbolScheme = wrapper.Scheme;
                }
                if (hresult)
                {
                    var wrapper = new LineStyleSchemeWrapper();
                    hresult = wrapper.FastRead(reader, log, o);
                    if (hresult)
                        lineStyleScheme = wrapper.Scheme;
                }
                if (hresult)
                {
                    AutoGenerateStyle = reader.ReadBoolean();
                    hresult = ManualSettings.FastRead(reader, log, o);
                    // Streams of version 1 or 2 have no content type, so CurveContentType keeps
                    // its current value.
                    if (hresult && thisVersion > 2)
                        CurveContentType = (GraphCurveContentType)reader.ReadInt32();
                    // Streams from version 4 onwards add the overall symbol settings, the
                    // thickness multiplier and one unused flag. Older streams leave those three
                    // values unchanged.
                    if (hresult && thisVersion > 3)
                    {
                        hresult = overallSymbolSettings.FastRead(reader, log, o);
                        if (hresult)
                        {
                            LineThicknessMultiplier = reader.ReadInt32();
                            // The flag must still be read to use up its byte, even though its
                            // value is ignored.
                            reader.ReadBoolean();   // Not used
                        }
                    }
                }
                return hresult;
            }
        
            private void FastWriteContent(BinaryWriter writer, object o)
            {
                CheckParameter.ForNull(writer, "writer");
        
                // A null Name is written as an empty string, so reading it back gives "" rather
                // than null.
                writer.Write(Name ?? String.Empty);
                writer.Write(String.Empty);
                autoCurveSettings.FastWrite(writer, o);
                new ColorSchemeWrapper(colorScheme).FastWrite(writer, o);
                new SymbolSchemeWrapper(symbolScheme).FastWrite(writer, o);
                new SymbolSchemeWrapper(extraSymbolScheme).FastWrite(writer, o);
                new LineStyleSchemeWrapper(lineStyleScheme).FastWrite(writer, o);
                writer.Write(AutoGenerateStyle);
                ManualSettings.FastWrite(writer, o);
                // These fields are always written because Version is 4, which makes the reader's
                // version checks pass for them.
                writer.Write((int)CurveContentType);
                overallSymbolSettings.FastWrite(writer, o);
                writer.Write(LineThicknessMultiplier);
                // This placeholder keeps the layout in line with the ReadBoolean in
                // FastReadContent.
                writer.Write(true);      // Not used
            }
        
            /// <summary>
            /// Gets the type of the object.
            /// </summary>
            /// <value>The type of the object.</value>
            public short ObjectTypeId
            {
                // This type id is written with the version by the helper and checked on read, so
                // it must stay fixed for existing streams to load.
                get { return 8714; }
            }
        
            /// <summary>
            /// Fasts the deserilaization.
            /// </summary>
            /// <param name="reader">The reader.</param>
            /// <param name="log">The log.</param>
            /// <param name="o">The handler.</param>
            /// <returns>
            /// True if this entry could be deserialized, or false otherwise.
            /// </returns>
            public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
            {
                CheckParameter.ForNull(reader, "reader");
        
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
        
                byte thisVersion;
                int streamObjectCount;
                bool hresult = readHelper.PreRead(out thisVersion, out streamObjectCount);
                // PostRead is only called after PreRead has succeeded. A failed header means
                // nothing else is read.
                if (hresult)
                {
                    hresult = FastReadContent(reader, thisVersion, log, o);
                    readHelper.PostRead();
                }
                return hresult;
            }
        
            /// <summary>
            /// Fasts the serilaization.
            /// </summary>
            /// <param name="writer">The writer.</param>
            /// <param name="o">The handler.</param>
            public void FastWrite(BinaryWriter writer, Object o)
            {
                CheckParameter.ForNull(writer, "writer");
        
                FastSerializationWriteHelper2 writeHelper
                    = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
        
                // The content must sit between PreWrite and PostWrite so the helper can frame it
                // with the type id and version.
                writeHelper.PreWrite();
                FastWriteContent(writer, o);
                writeHelper.PostWrite();
            }
        
            #endregion IVeryFastSerializable Members
        
            /// <inheritdoc />
            [Localizable(false)]
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(autoCurveSettings);
                sb.Append(", IsDefault= ");
                sb.Append(IsDefault.ToString());
                sb.Append(", AutoGenerateStyle = ");
                sb.Append(AutoGenerateStyle.ToString());
                return sb.ToString();
            }
        }
    
} // end of namespace CalroVex.CommonComponents.Graph.Curves
