/*
 * Holds the style state for a set of graph curves and turns it into the color, line style, symbol
 * id and extra symbol id of each curve. That state is four lists of named schemes, each with one
 * active scheme, plus a list of manual schemes of per-curve entries, automatic selection rules,
 * fallback values, special-curve settings and per-curve overrides. GetCurveDisplaySettings
 * resolves a curve in order: its special-curve entry, then a matching override, then either
 * automatic indexing into the active schemes or its entry in the active manual scheme. Most
 * setters wrap a change between StartChangeSettings and CompleteChangeSettings. That pair stores
 * an undo memento, raises SettingsChanged and reports the action to the main graph, unless
 * IgnoreSettingsChanged is set. Read and Write move the state through a versioned binary layout,
 * and FinishLoad, which LoadMemento runs after restoring a memento, clears the loaded-settings
 * flag and may convert automatic styling to manual.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;

using Immutable2;

using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Contains all of the general settings relevant to the appearence of a set of curves.
    /// </summary>
    public class CurvesDisplaySettings : IWritable, ILegacyFormatReadable, ICurvesDisplaySettings, IVersionable, IGraphObjectUndo, IGraphObjectUndo2, ICurvesManualSettings
    {
        #region Fields

        /// <summary>
        /// The index for this display settings object.
        /// </summary>
        public int ThisObjectIndex;

        /// <summary>
        /// Shared by every instance. Each constructor copies the current value into ThisObjectIndex
        /// and then increments it, so the first object created gets 0, the next 1, and so on,
        /// across both constructors.
        /// </summary>
        private static int _objectCount;

        #region Predefined color schemes

        /// <summary>
        /// The default line width multipier.
        /// </summary>
        public const int DefaultLineThicknessMultiplier = 1;

        /// <summary>
        /// Number of symbol ids, extra symbol ids and line styles that ReadVersion1PredefinedValues
        /// consumes from the version-1 block. WriteVersion1PredefinedValues writes the lengths of
        /// the built-in arrays, which are 16 each, so this value must stay equal to them or every
        /// later read in the stream lands on the wrong bytes.
        /// </summary>
        private const int PredefinedSettingsCount = 16;

        /// <summary>
        /// Predefined color scheme count
        /// </summary>
        public const int PredefinedColorSchemeCount = 5;

        /// <summary>
        /// Predefined symbol scheme count
        /// </summary>
        public const int PredefinedSymbolSchemeCount = 3;

        /// <summary>
        /// Predefined extra symbol scheme count
        /// </summary>
        public const int PredefinedExtraSymbolSchemeCount = 2;

        /// <summary>
        /// Predefined line style scheme count
        /// </summary>
        private const int PredefinedLineStyleSchemeCount = 1;

        /// <summary>
        /// The default <see cref="SymbolDensity"/>.
        /// </summary>
        public const SymbolDensity DefaultSymbolDensity = SymbolDensity.Fine;

        /// <summary>
        /// The default value for AutoGenerate.
        /// </summary>
        private const bool DefaultAutoGenerateStyle = true;

        private const int SerializationVersion = 7;

        /// <summary>
        /// Built-in 16-color list. It backs predefined color scheme index 0 and any index
        /// GetPredefinedColorScheme does not name, and it is also read by GetUniqueManualSettings
        /// and WriteVersion1PredefinedValues. It is a public, non-readonly static field, so a
        /// change made to it is seen by every instance.
        /// </summary>
        public static System.Drawing.Color[] DefaultColorScheme = new System.Drawing.Color[] { System.Drawing.Color.Blue, System.Drawing.Color.Green, System.Drawing.Color.Red,
                                                                                 System.Drawing.Color.Brown, System.Drawing.Color.Magenta, System.Drawing.Color.Chocolate,
                                                                                 System.Drawing.Color.DarkBlue, System.Drawing.Color.DarkGreen, System.Drawing.Color.Cyan,
                                                                                 System.Drawing.Color.Teal, System.Drawing.Color.Purple, System.Drawing.Color.BlueViolet,
                                                                                 System.Drawing.Color.Gray, System.Drawing.Color.Maroon, System.Drawing.Color.YellowGreen,
                                                                                 System.Drawing.Color.Black, };

        /// <summary>
        /// The default gray scale color scheme.
        /// </summary>
        public static readonly System.Drawing.Color[] GrayScaleColorScheme = new System.Drawing.Color[] { System.Drawing.Color.Black, System.Drawing.Color.DarkGray, System.Drawing.Color.Gray, System.Drawing.Color.Silver,
                                                                                               System.Drawing.Color.SlateGray, System.Drawing.Color.DimGray, System.Drawing.Color.LightSlateGray,
                                                                                               System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
                                                                                               System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,
                                                                                               System.Drawing.Color.Black };

        /// <summary>
        /// Color list for predefined color scheme index 2; its last four entries repeat Black.
        /// </summary>
        private static readonly System.Drawing.Color[] MutedColorScheme = new System.Drawing.Color[] { System.Drawing.Color.Pink, System.Drawing.Color.PeachPuff, System.Drawing.Color.PaleTurquoise, System.Drawing.Color.PaleVioletRed,
                                                                                             System.Drawing.Color.PapayaWhip, System.Drawing.Color.Orchid, System.Drawing.Color.PowderBlue, System.Drawing.Color.Salmon,
                                                                                             System.Drawing.Color.SpringGreen, System.Drawing.Color.Wheat, System.Drawing.Color.LightSlateGray, System.Drawing.Color.Beige,
                                                                                             System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black, System.Drawing.Color.Black,};

        /// <summary>
        /// Color list for predefined color scheme index 1.
        /// </summary>
        private static readonly System.Drawing.Color[] BluesColorScheme = new System.Drawing.Color[] { System.Drawing.Color.Blue, System.Drawing.Color.Cyan,
                                                                                             System.Drawing.Color.Turquoise, System.Drawing.Color.DarkBlue, System.Drawing.Color.DarkCyan,
                                                                                             System.Drawing.Color.DarkTurquoise, System.Drawing.Color.AliceBlue,
                                                                                             System.Drawing.Color.Azure, System.Drawing.Color.Aquamarine, System.Drawing.Color.CadetBlue,
                                                                                             System.Drawing.Color.DeepSkyBlue, System.Drawing.Color.LightBlue, System.Drawing.Color.LightSlateGray,
                                                                                             System.Drawing.Color.MediumBlue, System.Drawing.Color.MidnightBlue, System.Drawing.Color.Navy, };

        /// <summary>
        /// Color list for predefined color scheme index 4. It ends with White, which GetUniqueColor
        /// never hands out to a new manual entry.
        /// </summary>
        private static readonly System.Drawing.Color[] WinUaColorScheme = new System.Drawing.Color[] { System.Drawing.Color.Green, System.Drawing.Color.Blue, System.Drawing.Color.Maroon, System.Drawing.Color.Fuchsia,
                                                                                           System.Drawing.Color.Black, System.Drawing.Color.Olive, System.Drawing.Color.Navy, System.Drawing.Color.Purple,
                                                                                           System.Drawing.Color.Teal, System.Drawing.Color.Gray, System.Drawing.Color.Silver, System.Drawing.Color.Red,
                                                                                           System.Drawing.Color.Lime, System.Drawing.Color.Yellow, System.Drawing.Color.Aqua, System.Drawing.Color.White, };

        #region default symbol schemes

        /// <summary>
        /// Symbol ids for predefined symbol scheme index 0, which is also returned for any index
        /// GetPredefinedSymbolScheme does not name. GetUniqueManualSettings draws from it, and
        /// WriteVersion1PredefinedValues writes its 16 entries.
        /// </summary>
        public static int[] DefaultSymbolScheme = new[]
                                 {0, 2, 10,
                                  3, 4, 31,
                                  5, 6,
                                  7, 32, 8,
                                  9, 36, 1,
                                  33, 34, };

        /// <summary>
        /// Symbol ids for predefined symbol scheme index 2.
        /// </summary>
        private static readonly int[] AlternativeSymbolScheme = new[]
                                             {31, 32, 34,
                                              36, 2, 31,
                                              1, 33, 4,
                                              35, 5, 6,
                                              3, 10, 7, 8,};

        /// <summary>
        /// Symbol ids for predefined symbol scheme index 1.
        /// </summary>
        private static readonly int[] ShadedSymbolScheme = new[]
                                        {41, 42, 44,
                                         46, 2, 41,
                                         1, 43, 4,
                                         45, 5, 6,
                                         3, 10, 7, 8,};

        #endregion default symbol schemes

        #region default extra symbol schemes

        /// <summary>
        /// Extra symbol ids for predefined extra symbol scheme index 0, which is returned for every
        /// index except 1. WriteVersion1PredefinedValues writes these values, and
        /// GetUniqueManualSettings draws from them.
        /// </summary>
        public static int[] NumbersExtraSymbolScheme = new[]
                             {201, 202, 203,
                              204, 205, 206,
                              207, 208, 209,
                              200, 300, 301, 302,
                              303, 304, 305, };

        /// <summary>
        /// Extra symbol ids for predefined extra symbol scheme index 1.
        /// </summary>
        private static readonly int[] LettersExtraSymbolScheme = new[]
                                       {300, 301, 302,
                                        303, 304, 305,
                                        306, 307, 308,
                                        309, 310, 311,
                                        312, 313, 314,
                                        315, };

        #endregion default extra symbol schemes

        #region default line styles

        /// <summary>
        /// The only predefined line style scheme, 16 entries long. It holds the five dash patterns
        /// built with the one-argument constructor, then the same five at width 2, then at width 3,
        /// then solid at width 4. GetUniqueLineStyle falls back to this list when the active line
        /// style scheme has no unused entry.
        /// </summary>
        public static LineSettings[] DefaultLineStyleScheme = new LineSettings[] { new LineSettings(GraphLineStyle.Solid),
                                                                                        new LineSettings(GraphLineStyle.Dash), new LineSettings(GraphLineStyle.Dot),
                                                                                        new LineSettings(GraphLineStyle.DashDot), new LineSettings(GraphLineStyle.DashDotDot),
                                                                                        new LineSettings(GraphLineStyle.Solid, 2), new LineSettings(GraphLineStyle.Dash, 2),
                                                                                        new LineSettings(GraphLineStyle.Dot, 2), new LineSettings(GraphLineStyle.DashDot, 2),
                                                                                        new LineSettings(GraphLineStyle.DashDotDot, 2), new LineSettings(GraphLineStyle.Solid, 3),
                                                                                        new LineSettings(GraphLineStyle.Dash, 3), new LineSettings(GraphLineStyle.Dot, 3),
                                                                                        new LineSettings(GraphLineStyle.DashDot, 3), new LineSettings(GraphLineStyle.DashDotDot, 3),
                                                                                        new LineSettings(GraphLineStyle.Solid, 4)};

        #endregion default line styles

        #endregion Predefined color schemes

        /// <summary>
        /// Starting values of the automatic fallback color and line style. Initialize sets them,
        /// and so does FastReadContent for version 3 streams, which carry no fallback values.
        /// </summary>
        private static readonly Color DefaultFallBackColor = Color.Black;
        private static readonly LineSettings DefaultFallBackLineStyle = LineSettings.ThinSolid;

        /// <summary>
        /// Only the main constructor creates this and subscribes to its change event. The copy
        /// constructor leaves it null, which is why GetDisplaySettings checks CurveOverrides for
        /// null.
        /// </summary>
        private readonly CurveOverrideCollection _curveOverrides;
        /// <summary>
        /// The four scheme lists are not readonly because the Set*Schemes methods, such as
        /// SetColorSchemes, replace them with lists supplied by the caller. Each list keeps its own
        /// ActiveIndex, which picks the scheme that automatic styling reads.
        /// </summary>
        private StyleSchemeList<Color> _colorSchemes = new StyleSchemeList<Color>();
        private StyleSchemeList<int> _symbolSchemes = new StyleSchemeList<int>();
        private StyleSchemeList<int> _extraSymbolSchemes = new StyleSchemeList<int>();
        private StyleSchemeList<LineSettings> _lineStyleSchemes = new StyleSchemeList<LineSettings>();
        /// <summary>
        /// When true, curves take their styles from the automatic rules and the active schemes;
        /// when false, from the active manual scheme. Leaving automatic mode through
        /// LocalSetAutoGenerateStyle can first copy the automatic styles into the manual list.
        /// </summary>
        private bool _autoGenerateStyle = DefaultAutoGenerateStyle;
        /// <summary>
        /// Holds the manual schemes, ManualUsingStyles, and the manual fallback color and line
        /// style. ApplyChanges, SelectDisplaySettings and the copy constructor replace it with a
        /// new ManualSettings built from another one.
        /// </summary>
        private ManualSettings _manualSettings;
        /// <summary>
        /// Set of CurveStyleSettings bits marking which kinds of scheme were changed. The
        /// *SchemeChanged properties set and clear single bits through SetSchemeChanged, and
        /// HasSchemeChanged reads them.
        /// </summary>
        private CurveStyleSettings _schemesChanged;
        /// <summary>
        /// Automatic selection rules: which style kinds follow the file, the zone and the variable,
        /// plus SingleStepStyle. GetSettingsIndex and the in-use properties read it on every call.
        /// </summary>
        private AutomaticCurveSettings _autoCurveSettings;
        /// <summary>
        /// Readonly, and subscribed in the main constructor; any change to it raises
        /// SettingsChanged with no repositioning.
        /// </summary>
        private readonly SpecialCurveSettingsCollection _specialCurves = new SpecialCurveSettingsCollection();
        /// <summary>
        /// Default symbol size, SymbolDensity.Fine and 3 extra symbols. ResetSymbolSettings
        /// rebuilds it with the same values.
        /// </summary>
        private SymbolSettings _overallSymbolSettings = new SymbolSettings(GraphSymbol.DefaultSymbolSize, DefaultSymbolDensity, 3);
        private readonly CustomSymbols _customSymbols = new CustomSymbols();
        /// <summary>
        /// The curves whose styles are computed. Only mainGraph is null-checked by the constructor,
        /// so this may be null; CurveContentType and GetManualIndex test for that.
        /// </summary>
        private readonly GraphCurvesCollection _curves;
        private readonly MainGraph _mainGraph;
        /// <summary>
        /// Backing field of IgnoreSettingsChanged. While it is true, SettingsChanged, the action
        /// report to the main graph and OnPropertiesChanged are all suppressed.
        /// </summary>
        private bool _ignoreSettingsChanged;
        private System.Drawing.Color _autoFallBackColor;
        private LineSettings _autoFallBackLineStyle;
        /// <summary>
        /// One handler shared by every instance. It holds the stored default settings that
        /// ReplaceSettingsWithDefaults and GetDefaultsSettings look up by content-type key.
        /// </summary>
        private static readonly CurveSettingsHandler LocalAutoCurveSettingsList = new CurveSettingsHandler();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds a fresh object for a graph: predefined schemes, default automatic rules and
        /// fallbacks, empty manual settings, and an override collection. Events from the overrides
        /// and from the special curves are both routed to SettingsChanged.
        /// </summary>
        public CurvesDisplaySettings(MainGraph mainGraph, GraphCurvesCollection curves)
        {
            CheckParameter.ForNull(mainGraph, null);
            ThisObjectIndex = _objectCount++;
            _mainGraph = mainGraph;
            _curves = curves;
            // The override collection is created and subscribed before Initialize. The special
            // curves are subscribed after it; Initialize does not touch them.
            _curveOverrides = new CurveOverrideCollection(mainGraph);
            _curveOverrides.CurveSettingsChanged += CurveOverridesCurveSettingsChanged;
            // Marks the first stream read. That read sets UseLoadedSettings, so stored defaults
            // cannot replace the loaded values until FinishLoad runs.
            IsFirstLoad = true;
            Initialize();
            _specialCurves.SettingsChanged += SpecialCurveSettingsSettingsChanged;
        }

        /// <summary>
        /// Makes a working copy that shares the graph and curve collection of source but holds its
        /// own clones of every scheme, plus copies of the automatic rules and manual settings. No
        /// override collection is created and no events are subscribed. The copy's state stays
        /// separate from the original until ApplyChanges copies it back, though the copy's setters
        /// still report actions to the shared main graph.
        /// </summary>
        public CurvesDisplaySettings(CurvesDisplaySettings source)
        {
            CheckParameter.ForNull(source, null);
            ThisObjectIndex = _objectCount++;
            _mainGraph = source._mainGraph;
            _curves = source._curves;
            // Each scheme copy keeps the active index of source, so the same scheme stays
            // selected.
            CopyColorSchemes(source);
            CopySymbolSchemes(source);
            CopyExtraSymbolSchemes(source);
            CopyLineStyleSchemes(source);
            // These fields are assigned directly, so copying records no undo commands and raises
            // no events.
            _autoGenerateStyle = source.AutoGenerateStyle;
            _autoCurveSettings = new AutomaticCurveSettings(source.AutoCurveSettings);
            _autoFallBackColor = source.AutoFallBackColor;
            _autoFallBackLineStyle = source.AutoFallBackLineStyle;
            _manualSettings = new ManualSettings(source.ManualSettings);
            // These are copied into the symbol settings field directly, so no undo commands are
            // recorded against the shared main graph.
            _overallSymbolSettings.SymbolDensity = source.SymbolDensity;
            _overallSymbolSettings.SymbolSize = source.SymbolSize;
            _overallSymbolSettings.ExtraSymbolCount = source.ExtraSymbolCount;
            // LineThicknessMultiplier and HasUserSettings are auto-properties, so these
            // assignments record nothing either. IsFirstLoad stays false here, so reading a stream
            // into the copy does not set UseLoadedSettings.
            LineThicknessMultiplier = source.LineThicknessMultiplier;
            HasUserSettings = source.HasUserSettings;
        }

        #endregion Constructors

        #region Properties

        #region GraphObject Properties

        /// <summary>
        /// Static accessor: every instance gets the same defaults handler.
        /// </summary>
        internal static CurveSettingsHandler AutoCurveSettingsList
        {
            get { return LocalAutoCurveSettingsList; }
        }

        /// <summary>
        /// Switching from true to false through this setter first copies the current automatic
        /// styles of all curves into the active manual scheme (see LocalSetAutoGenerateStyle), so
        /// the curves keep their look. The whole switch is one undo step with
        /// RepositionObjects.Yes.
        /// </summary>
        public bool AutoGenerateStyle
        {
            get
            {
                return _autoGenerateStyle;
            }
            set
            {
                if (!(_autoGenerateStyle == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"AutoGenerateStyle", null);
                    LocalSetAutoGenerateStyle(value);
                    CompleteChangeSettings(command, RepositionObjects.Yes);
                }
            }
        }

        /// <summary>
        /// True when the curve collection reports more than one standard zone. FinishLoad combines
        /// this with HasMultipleFiles to decide whether to convert to single-step styling.
        /// </summary>
        public bool HasMultipleSteps
        {
            get { return StandardZoneCount > 1; }
        }

        public bool HasMultipleFiles
        {
            get { return StandardFileCount > 1; }
        }

        /// <summary>
        /// Replaces the whole rule object as one undo step, and rejects null.
        /// AutomaticCurveSettings wraps this setter and adds an extra notification in automatic
        /// mode.
        /// </summary>
        [Browsable(false)]
        public AutomaticCurveSettings AutoCurveSettings
        {
            get { return _autoCurveSettings; }
            set
            {
                CheckParameter.ForNull(value, null);
                if (_autoCurveSettings != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"AutomaticSettings", null);
                    _autoCurveSettings = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// This property and the next three change one field of the current AutoCurveSettings
        /// object in place. The command is started before the change and its memento completed
        /// after it, so undo covers the edit.
        /// </summary>
        public CurveStyleSettings AutomaticFileSelection
        {
            get { return AutoCurveSettings.AutomaticFileSelection; }
            set
            {
                if (!(AutoCurveSettings.AutomaticFileSelection == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"AutomaticFileSelection", null);
                    AutoCurveSettings.AutomaticFileSelection = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        public CurveStyleSettings AutomaticVariableSelection
        {
            get { return AutoCurveSettings.AutomaticVariableSelection; }
            set
            {
                if (!(AutoCurveSettings.AutomaticVariableSelection == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"AutomaticVariableSelection", null);
                    AutoCurveSettings.AutomaticVariableSelection = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        public CurveStyleSettings AutomaticZoneSelection
        {
            get { return AutoCurveSettings.AutomaticZoneSelection; }
            set
            {
                if (!(AutoCurveSettings.AutomaticZoneSelection == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"AutomaticZoneSelection", null);
                    AutoCurveSettings.AutomaticZoneSelection = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        public CurveStyleSettings SingleStepStyle
        {
            get { return AutoCurveSettings.SingleStepStyle; }
            set
            {
                if (!(AutoCurveSettings.SingleStepStyle == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"SingleStepStyle", null);
                    AutoCurveSettings.SingleStepStyle = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        public AutomaticCurveSettings AutomaticCurveSettings
        {
            get
            {
                return AutoCurveSettings;
            }
            set
            {
                if (AutoCurveSettings != value)
                {
                    AutoCurveSettings = value;
                    // AutoCurveSettings already notifies through CompleteChangeSettings. This call
                    // adds a second SettingsChanged, and only in automatic mode.
                    RaiseEventIfAutogenerateStyle();
                }
            }
        }

        /// <summary>
        /// Flags naming which fields of each manual entry are applied. GetManualDisplaySettings
        /// takes an entry's color, symbol, extra symbol or line style only where the matching flag
        /// is set, and uses the manual fallbacks or -1 otherwise. Example: with only Color set,
        /// curves get their manual colors, no symbol (-1), and ManualFallBackLineStyle.
        /// </summary>
        public CurveStyleSettings ManualUsingStyles
        {
            get { return ManualSettings.ManualUsingStyles; }
            set
            {
                if (!(ManualUsingStyles == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveManualUsingStyles", null);
                    ManualSettings.ManualUsingStyles = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Gets/sets the symbol size used when displaying symbols.
        /// </summary>
        public int SymbolSize
        {
            get
            {
                return _overallSymbolSettings.SymbolSize;
            }
            set
            {
                // Size, density and extra count all live in the shared _overallSymbolSettings
                // object. These setters record one undo step each, while the copy constructor
                // writes the same values without commands.
                if (!(_overallSymbolSettings.SymbolSize == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"SymbolSize", null);
                    _overallSymbolSettings.SymbolSize = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Returns the live object, so changes made through it bypass the undo commands that the
        /// SymbolSize, SymbolDensity and ExtraSymbolCount setters record.
        /// </summary>
        public SymbolSettings OverallSymbolSettings
        {
            get { return _overallSymbolSettings; }
        }

        /// <summary>
        /// Gets/sets how to 'thin' out symbol placement on a curve so as to display the appropriate number of symbols
        /// </summary>
        public SymbolDensity SymbolDensity
        {
            get
            {
                return _overallSymbolSettings.SymbolDensity;
            }
            set
            {
                if (!(_overallSymbolSettings.SymbolDensity == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"SymbolDensity", _overallSymbolSettings.SymbolDensity);
                    _overallSymbolSettings.SymbolDensity = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Gets/sets the maximum number of extra symbols to include between regular symbols.
        /// </summary>
        public int ExtraSymbolCount
        {
            get
            {
                return _overallSymbolSettings.ExtraSymbolCount;
            }
            set
            {
                if (!(_overallSymbolSettings.ExtraSymbolCount == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"ExtraSymbolCount", _overallSymbolSettings.ExtraSymbolCount);
                    _overallSymbolSettings.ExtraSymbolCount = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        public ISpecialCurveSettings SpecialCurves
        {
            get { return _specialCurves; }
        }

        public CustomSymbols CustomSymbols
        {
            get { return _customSymbols; }
        }

        /// <summary>
        /// The getter returns a clone of the active color scheme's array, so editing the returned
        /// array leaves the scheme unchanged. The setter rejects null, replaces the active scheme's
        /// values as one undo step, and then notifies again in automatic mode.
        /// </summary>
        public Color[] PredefinedColors
        {
            get { return (Color[])ColorSchemes.GetActiveScheme().Values.Clone(); }
            set
            {
                CheckParameter.ForNull(value, null);
                if (!(PredefinedColors == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveSchemeColors", null);
                    ColorSchemes.GetActiveScheme().Values = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
                RaiseEventIfAutogenerateStyle();
            }
        }

        /// <summary>
        /// Same pattern as PredefinedColors, applied to the active line style scheme.
        /// </summary>
        public LineSettings[] PredefinedLineStyles
        {
            get { return (LineSettings[])LineStyleSchemes.GetActiveScheme().Values.Clone(); }
            set
            {
                CheckParameter.ForNull(value, null);
                if (!(PredefinedLineStyles == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveSchemeLineStyles", null);
                    LineStyleSchemes.GetActiveScheme().Values = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
                RaiseEventIfAutogenerateStyle();
            }
        }

        /// <summary>
        /// Same pattern as PredefinedColors, applied to the active symbol scheme.
        /// </summary>
        public int[] PredefinedSymbols
        {
            get { return (int[])SymbolSchemes.GetActiveScheme().Values.Clone(); }
            set
            {
                CheckParameter.ForNull(value, null);
                if (!(PredefinedSymbols == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveSchemeSymbols", null);
                    SymbolSchemes.GetActiveScheme().Values = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
                RaiseEventIfAutogenerateStyle();
            }
        }

        /// <summary>
        /// Same pattern as PredefinedColors, applied to the active extra symbol scheme.
        /// </summary>
        public int[] PredefinedExtraSymbols
        {
            get { return (int[])ExtraSymbolSchemes.GetActiveScheme().Values.Clone(); }
            set
            {
                CheckParameter.ForNull(value, null);
                if (!(PredefinedExtraSymbols == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveSchemeExtraSymbols", null);
                    ExtraSymbolSchemes.GetActiveScheme().Values = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
                RaiseEventIfAutogenerateStyle();
            }
        }

        /// <summary>
        /// Same pattern for the active manual scheme. The extra notification still depends on
        /// automatic mode, not on manual mode.
        /// </summary>
        public CurveSettings[] PredefinedManualScheme
        {
            get { return (CurveSettings[])ManualSchemes.GetActiveScheme().Values.Clone(); }
            set
            {
                CheckParameter.ForNull(value, null);
                if (!(PredefinedManualScheme == value))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveSchemeManual", null);
                    ManualSchemes.GetActiveScheme().Values = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
                RaiseEventIfAutogenerateStyle();
            }
        }

        /// <summary>
        /// If set this indicates that SettingsChanged should not be triggered.
        /// This allows several changes to be made back to back without undo being screwed up.
        /// </summary>
        [Browsable(false)]
        public bool IgnoreSettingsChanged
        {
            // Callers set this around a group of edits, as ApplyChanges does, so that one
            // notification can be sent at the end. OnSettingsChanged and OnPropertiesChanged check
            // it, but commands are still created and their mementos still stored.
            get { return _ignoreSettingsChanged; }
            set { _ignoreSettingsChanged = value; }
        }

        /// <summary>
        /// The gets/sets the color to use when no other color settings are defined.
        /// </summary>
        [Browsable(false)]
        public Color AutoFallBackColor
        {
            get { return _autoFallBackColor; }
            set
            {
                // ColorChanged returns true when the value differs from the stored color, and also
                // when it differs from the original value held by a matching live preview. So
                // committing a color that a preview already shows still records an undo step.
                if (ColorChanged(_autoFallBackColor, value, @"CurvesColor"))
                {
                    // The current color becomes the command's ComparisonValue. A later
                    // ColorChanged call under the same property name reads it back as the value
                    // before the preview.
                    GraphCommandAutoStore command = StartChangeSettings(@"CurvesColor", _autoFallBackColor);
                    _autoFallBackColor = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// The gets/sets the LineSettings to use when no other settings are defined.
        /// </summary>
        [Browsable(false)]
        public LineSettings AutoFallBackLineStyle
        {
            get { return _autoFallBackLineStyle; }
            set
            {
                // Same preview-aware test as AutoFallBackColor, done with LineStyleChanged.
                if (LineStyleChanged(_autoFallBackLineStyle, value, @"CurvesLineStyle"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurvesLineStyle", _autoFallBackLineStyle);
                    _autoFallBackLineStyle = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        [Browsable(false)]
        public Color ManualFallBackColor
        {
            // The fallback color kept in ManualSettings. GetManualDisplaySettings uses it when
            // ManualUsingStyles lacks Color or when there is no active manual scheme.
            get { return ManualSettings.FallBackColor; }
            set
            {
                if (ColorChanged(ManualSettings.FallBackColor, value, @"CurvesManualColor"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurvesManualColor", ManualSettings.FallBackColor);
                    ManualSettings.FallBackColor = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        [Browsable(false)]
        public LineSettings ManualFallBackLineStyle
        {
            get { return ManualSettings.FallBackLineStyle; }
            set
            {
                if (LineStyleChanged(ManualSettings.FallBackLineStyle, value, @"CurvesManualLineStyle"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurvesManualLineStyle", ManualSettings.FallBackLineStyle);
                    ManualSettings.FallBackLineStyle = value;
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// In automatic mode this is true when any of the file, zone or variable selections
        /// includes Color; in manual mode, when ManualUsingStyles includes it. Example: in
        /// automatic mode with file selection Symbol, zone Color and variable ExtraSymbol, the
        /// result is true whatever ManualUsingStyles holds.
        /// </summary>
        [Browsable(false)]
        public bool IsColorInUse
        {
            get
            {
                bool flag = false;

                if (AutoGenerateStyle)
                {
                    if ((AutomaticFileSelection & CurveStyleSettings.Color) != 0 || (AutomaticZoneSelection & CurveStyleSettings.Color) != 0 || (AutomaticVariableSelection & CurveStyleSettings.Color) != 0)
                    {
                        flag = true;
                    }
                }
                else
                {
                    if ((ManualUsingStyles & CurveStyleSettings.Color) != 0)
                    {
                        flag = true;
                    }
                }
                return flag;
            }
        }

        /// <summary>
        /// Same two-mode test as IsColorInUse, for the LineStyle flag.
        /// </summary>
        [Browsable(false)]
        public bool IsLineStyleInUse
        {
            get
            {
                bool flag = false;

                if (AutoGenerateStyle)
                {
                    if ((AutomaticFileSelection & CurveStyleSettings.LineStyle) != 0 || (AutomaticZoneSelection & CurveStyleSettings.LineStyle) != 0 || (AutomaticVariableSelection & CurveStyleSettings.LineStyle) != 0)
                    {
                        flag = true;
                    }
                }
                else
                {
                    if ((ManualUsingStyles & CurveStyleSettings.LineStyle) != 0)
                    {
                        flag = true;
                    }
                }
                return flag;
            }
        }

        /// <summary>
        /// Same two-mode test as IsColorInUse, for the Symbol flag.
        /// </summary>
        [Browsable(false)]
        public bool IsSymbolInUse
        {
            get
            {
                bool flag = false;

                if (AutoGenerateStyle)
                {
                    if ((AutomaticFileSelection & CurveStyleSettings.Symbol) != 0 || (AutomaticZoneSelection & CurveStyleSettings.Symbol) != 0 || (AutomaticVariableSelection & CurveStyleSettings.Symbol) != 0)
                    {
                        flag = true;
                    }
                }
                else
                {
                    if ((ManualUsingStyles & CurveStyleSettings.Symbol) != 0)
                    {
                        flag = true;
                    }
                }
                return flag;
            }
        }

        /// <summary>
        /// Same two-mode test as IsColorInUse, for the ExtraSymbol flag.
        /// </summary>
        [Browsable(false)]
        public bool IsExtraSymbolInUse
        {
            get
            {
                bool flag = false;

                if (AutoGenerateStyle)
                {
                    if ((AutomaticFileSelection & CurveStyleSettings.ExtraSymbol) != 0 || (AutomaticZoneSelection & CurveStyleSettings.ExtraSymbol) != 0 || (AutomaticVariableSelection & CurveStyleSettings.ExtraSymbol) != 0)
                    {
                        flag = true;
                    }
                }
                else
                {
                    if ((ManualUsingStyles & CurveStyleSettings.ExtraSymbol) != 0)
                    {
                        flag = true;
                    }
                }
                return flag;
            }
        }

        public CurveOverrideCollection CurveOverrides
        {
            get { return _curveOverrides; }
        }

        public int StandardFileCount
        {
            get { return _curves.StandardFileCount; }
        }

        public int StandardZoneCount
        {
            get { return _curves.StandardZoneCount; }
        }

        #endregion GraphObject Properties

        /// <summary>
        /// Count of every entry in the curve collection, hidden and special ones included.
        /// GetSettingsIndex bounds its loops and clamps zone indices with it.
        /// </summary>
        private int CurvesCount
        {
            get { return _curves.Count; }
        }

        /// <summary>
        /// Scales line widths in ApplyLineThicknessMultiplier, and 0 turns every drawn line into
        /// LineSettings.NoLine. Initialize sets it to 1; streams of version 6 and later store it.
        /// </summary>
        public int LineThicknessMultiplier { get; set; }

        /// <summary>
        /// Set to true by the first stream read and cleared by FinishLoad. While it is true,
        /// ReplaceSettingsWithDefaults and GetDefaultsSettings do nothing.
        /// </summary>
        public bool UseLoadedSettings { get; set; }

        /// <summary>
        /// While true, stored defaults never replace the current settings.
        /// </summary>
        public bool PreventReplaceSettings { get; set; }

        /// <summary>
        /// Marks settings chosen by the user. SelectDisplaySettings sets it to the opposite of
        /// isDefault, and while it is true stored defaults are not applied. Streams of version 7
        /// store it.
        /// </summary>
        public bool HasUserSettings { get; set; }

        /// <summary>
        /// Set when reading a stream of version 4 or older in automatic mode. FinishLoad consumes
        /// it and may switch to manual single-step styling.
        /// </summary>
        public bool CheckSingleStepStyle { get; set; }

        /// <summary>
        /// True only for an object built by the main constructor, and only until its first stream
        /// read.
        /// </summary>
        private bool IsFirstLoad { get; set; }

        #endregion Properties

        #region Methods

        #region Initialization

        #region Properties

        /// <summary>
        /// Defaults may replace the current settings only when none of the three guards is set.
        /// Example: after a load, UseLoadedSettings stays true until FinishLoad, so defaults cannot
        /// overwrite the loaded styles in between.
        /// </summary>
        private bool DoReplaceSettingsWithDefaults
        {
            get { return !UseLoadedSettings && !PreventReplaceSettings && !HasUserSettings; }
        }

        #endregion Properties

        #region Methods

        #region Public

        /// <summary>
        /// Initializes this object to its original state.
        /// </summary>
        private void Initialize()
        {
            // Rebuilds the four scheme lists from the predefined schemes and resets the automatic
            // rules, fallbacks, manual settings and line multiplier. Symbol settings, special
            // curves, custom symbols, overrides, the scheme-changed flags and HasUserSettings are
            // left as they are. Nothing is recorded for undo and no event is raised.
            InitializeColorSchemes();
            InitializeSymbolSchemes();
            InitializeExtraSymbolSchemes();
            InitializeLineStyleSchemes();
            _autoGenerateStyle = DefaultAutoGenerateStyle;
            _autoCurveSettings = new AutomaticCurveSettings(CurveStyleSettings.Symbol, CurveStyleSettings.Color, CurveStyleSettings.ExtraSymbol, IgnoreAutomaticSettings.Zone, CurveStyleSettings.Color | CurveStyleSettings.LineStyle);
            _autoFallBackColor = DefaultFallBackColor;
            _autoFallBackLineStyle = DefaultFallBackLineStyle;
            _manualSettings = new ManualSettings();
            LineThicknessMultiplier = DefaultLineThicknessMultiplier;
        }

        #endregion Public

        #endregion Methods

        #region LineStyle Scheme

        #region Methods

        /// <summary>
        /// Counting down while inserting at position 0 leaves the schemes in ascending order. With
        /// a count of 3 the list becomes [2], then [1,2], then [0,1,2]. Here the count is 1, so the
        /// list holds only the multi-style scheme.
        /// </summary>
        private void InitializeLineStyleSchemes()
        {
            _lineStyleSchemes.Clear();

            for (int scheme = PredefinedLineStyleSchemeCount - 1; scheme >= 0; scheme--)
            {
                _lineStyleSchemes.Insert(0, GetPredefinedLineStyleScheme(scheme));
            }
        }

        /// <summary>
        /// Replaces the list with clones of each scheme of source, then copies its active index so
        /// the same position stays selected.
        /// </summary>
        private void CopyLineStyleSchemes(CurvesDisplaySettings source)
        {
            _lineStyleSchemes.Clear();
            for (int index = 0; index < source.LineStyleSchemeCount; index++)
            {
                _lineStyleSchemes.Add(source.GetLineStyleScheme(index).Clone());
            }
            _lineStyleSchemes.ActiveIndex = source.LineStyleSchemes.ActiveIndex;
        }

        /// <summary>
        /// Reports a change when the counts differ or when any pair at the same position fails
        /// Matches; the scan stops at the first mismatch. AnyChanges uses this so ApplyChanges can
        /// skip work when nothing differs.
        /// </summary>
        private bool LineStyleSchemesChanged(CurvesDisplaySettings source)
        {
            bool flag = false;

            if (_lineStyleSchemes.Count == source._lineStyleSchemes.Count)
            {
                for (int i = 0; i < _lineStyleSchemes.Count; i++)
                {
                    StyleScheme<LineSettings> sourceLine = source.GetLineStyleScheme(i);
                    StyleScheme<LineSettings> thisLine = GetLineStyleScheme(i);

                    if (!sourceLine.Matches(thisLine))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Writes the content of source into the active line style scheme through Set. The list and
        /// its active index stay the same, and nothing happens when there is no active scheme.
        /// </summary>
        private void UpdateActiveLineStyleScheme(StyleScheme<LineSettings> source)
        {
            StyleScheme<LineSettings> activeScheme = _lineStyleSchemes.GetActiveScheme();
            if (activeScheme != null)
            {
                activeScheme.Set(source);
            }
        }

        #endregion Methods

        #endregion LineStyle Scheme

        #region ExtraSymbol Scheme

        #region Methods

        /// <summary>
        /// Builds the two predefined extra symbol schemes in index order: numbers, then letters.
        /// </summary>
        private void InitializeExtraSymbolSchemes()
        {
            _extraSymbolSchemes.Clear();

            for (int scheme = PredefinedExtraSymbolSchemeCount - 1; scheme >= 0; scheme--)
            {
                _extraSymbolSchemes.Insert(0, GetPredefinedExtraSymbolScheme(scheme));
            }
        }

        /// <summary>
        /// Same cloning copy as CopyLineStyleSchemes, for extra symbol schemes.
        /// </summary>
        private void CopyExtraSymbolSchemes(CurvesDisplaySettings source)
        {
            _extraSymbolSchemes.Clear();
            for (int index = 0; index < source.ExtraSymbolSchemeCount; index++)
            {
                StyleScheme<int> symbolScheme = source.GetExtraSymbolScheme(index);
                _extraSymbolSchemes.Add(symbolScheme.Clone());
            }
            _extraSymbolSchemes.ActiveIndex = source.ExtraSymbolSchemes.ActiveIndex;
        }

        /// <summary>
        /// Same positional comparison as LineStyleSchemesChanged, for extra symbol schemes.
        /// </summary>
        private bool ExtraSymbolSchemesChanged(CurvesDisplaySettings source)
        {
            bool flag = false;

            if (_extraSymbolSchemes.Count == source._extraSymbolSchemes.Count)
            {
                for (int i = 0; i < _extraSymbolSchemes.Count; i++)
                {
                    StyleScheme<int> sourceScheme = source.GetExtraSymbolScheme(i);
                    StyleScheme<int> thisScheme = GetExtraSymbolScheme(i);

                    if (!sourceScheme.Matches(thisScheme))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        private void UpdateActiveExtraSymbolScheme(StyleScheme<int> source)
        {
            StyleScheme<int> activeScheme = _extraSymbolSchemes.GetActiveScheme();
            if (activeScheme != null)
            {
                activeScheme.Set(source);
            }
        }

        #endregion Methods

        #endregion ExtraSymbol Scheme

        #region Symbol Scheme

        #region Methods

        /// <summary>
        /// Builds the three predefined symbol schemes in index order: default, shaded, alternative.
        /// </summary>
        private void InitializeSymbolSchemes()
        {
            _symbolSchemes.Clear();

            for (int scheme = PredefinedSymbolSchemeCount - 1; scheme >= 0; scheme--)
            {
                _symbolSchemes.Insert(0, GetPredefinedSymbolScheme(scheme));
            }
        }

        private void CopySymbolSchemes(CurvesDisplaySettings source)
        {
            _symbolSchemes.Clear();
            for (int index = 0; index < source.SymbolSchemeCount; index++)
            {
                _symbolSchemes.Add(source.GetSymbolScheme(index).Clone());
            }
            _symbolSchemes.ActiveIndex = source.SymbolSchemes.ActiveIndex;
        }

        private bool SymbolSchemesChanged(CurvesDisplaySettings source)
        {
            bool flag = false;

            if (_symbolSchemes.Count == source._symbolSchemes.Count)
            {
                for (int i = 0; i < _symbolSchemes.Count; i++)
                {
                    StyleScheme<int> sourceScheme = source.GetSymbolScheme(i);
                    StyleScheme<int> thisScheme = GetSymbolScheme(i);

                    if (!sourceScheme.Matches(thisScheme))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        private void UpdateActiveSymbolScheme(StyleScheme<int> source)
        {
            StyleScheme<int> activeScheme = _symbolSchemes.GetActiveScheme();
            if (activeScheme != null)
            {
                activeScheme.Set(source);
            }
        }

        #endregion Methods

        #endregion Symbol Scheme

        #region Color Scheme

        #region Methods

        /// <summary>
        /// Builds the five predefined color schemes in index order: default, blues, muted, gray
        /// scale, then WinUaColorScheme.
        /// </summary>
        private void InitializeColorSchemes()
        {
            _colorSchemes.Clear();

            for (int scheme = PredefinedColorSchemeCount - 1; scheme >= 0; scheme--)
            {
                _colorSchemes.Insert(0, GetPredefinedColorScheme(scheme));
            }
        }

        private void CopyColorSchemes(CurvesDisplaySettings source)
        {
            _colorSchemes.Clear();
            for (int index = 0; index < source.ColorSchemeCount; index++)
            {
                _colorSchemes.Add(source.GetColorScheme(index).Clone());
            }
            _colorSchemes.ActiveIndex = source.ColorSchemes.ActiveIndex;
        }

        private bool ColorSchemesChanged(CurvesDisplaySettings source)
        {
            bool flag = false;

            if (_colorSchemes.Count == source._colorSchemes.Count)
            {
                for (int i = 0; i < _colorSchemes.Count; i++)
                {
                    StyleScheme<Color> sourceScheme = source.GetColorScheme(i);
                    StyleScheme<Color> thisScheme = GetColorScheme(i);
                    if (!sourceScheme.Matches(thisScheme))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        private void UpdateActiveColorScheme(StyleScheme<Color> source)
        {
            StyleScheme<Color> activeScheme = _colorSchemes.GetActiveScheme();
            if (activeScheme != null)
            {
                activeScheme.Set(source);
            }
        }

        /// <summary>
        /// Reads from the active color scheme after a range check. AutoGenerateColor reduces its
        /// index modulo the scheme length before calling this.
        /// </summary>
        public Color GetSchemeColor(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, ColorSchemes.GetActiveSchemeCount());

            return ColorSchemes.GetActiveScheme().GetValue(index);
        }

        /// <summary>
        /// Sets the color for a given index in the collection.
        /// </summary>
        /// <param name="index">Index of color.</param>
        /// <param name="color">Color.</param>
        public void SetSchemeColor(int index, Color color)
        {
            // Writes one color into the active color scheme as one undo step. An index at or past
            // the end first extends all four active schemes, so they keep matching positions.
            // ColorSchemeChanged is set, and in automatic mode SettingsChanged is raised once here
            // and once more by CompleteChangeSettings.
            StyleScheme<Color> activeScheme = ColorSchemes.GetActiveScheme();

            if (activeScheme != null)
            {
                if (!(index < ColorSchemes.GetActiveSchemeCount()))
                {
                    ExtendActiveSchemes(index);
                }
                if (ColorChanged(activeScheme.GetValue(index), color, @"CurveColor"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveColor", activeScheme.GetValue(index));
                    activeScheme.SetValue(index, color);
                    ColorSchemeChanged = true;
                    RaiseEventIfAutogenerateStyle();
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Extends all active schemes so that they contain the given index.
        /// </summary>
        /// <param name="index">Index to extend to.</param>
        public void ExtendActiveSchemes(int index)
        {
            // Extends the four active schemes together. Each per-index scheme setter calls this
            // when its index is past the end of its own scheme.
            ColorSchemes.ExtendActiveScheme(index);
            SymbolSchemes.ExtendActiveScheme(index);
            ExtraSymbolSchemes.ExtendActiveScheme(index);
            LineStyleSchemes.ExtendActiveScheme(index);
        }

        /// <summary>
        /// Selects the specified color scheme without registering it.
        /// </summary>
        /// <param name="scheme">Scheme to select.</param>
        /// <param name="addToUndo">If true, the action will be added to undo.</param>
        public void SelectColorScheme(StyleScheme<Color> scheme, bool addToUndo)
        {
            // Switches the active color scheme only if the given colors differ from the active
            // ones somewhere in their common prefix. Example: with active [Blue, Green] and given
            // [Blue, Green, Red], the first two match, so nothing changes even when the given
            // scheme is a different one. The new active index is the list position of the scheme's
            // Id, or 0 when that Id is not in the list; the scheme itself is never added.
            CheckParameter.ForNull(scheme, null);
            CheckParameter.ForNull(scheme.Values, null);

            Color[] colors = scheme.Values;
            bool flag = false;

            for (int i = 0; i < colors.Length; i++)
            {
                if (i < _colorSchemes.GetActiveScheme().Count)
                {
                    if (_colorSchemes.GetActiveScheme().Values[i] != colors[i])
                    {
                        flag = true;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = null;
                // Passing false for addToUndo lets a caller such as SetColorSchemes fold the
                // switch into its own command.
                if (addToUndo)
                {
                    command = StartChangeSettings(@"CurveColorScheme", null);
                }
                int index = _colorSchemes.FindScheme(scheme.Id);
                _colorSchemes.ActiveIndex = index >= 0 ? index : 0;

                if (addToUndo)
                {
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Builds a new scheme object on every call. Values 1 to 4 pick blues, muted, gray scale
        /// and WinUa; any other value, negatives included, gives the default colors.
        /// </summary>
        public StyleScheme<Color> GetPredefinedColorScheme(int index)
        {
            switch (index)
            {
                case 1:
                    return new StyleScheme<Color>(Resources.BluesColorSchemeName, BluesColorScheme);
                case 2:
                    return new StyleScheme<Color>(Resources.MutedColorSchemeName, MutedColorScheme);
                case 3:
                    return new StyleScheme<Color>(Resources.GrayScaleColorSchemeName, GrayScaleColorScheme);
                case 4:
                    return new StyleScheme<Color>(Resources.WinUAColorSchemeName, WinUaColorScheme);
                default:
                    return new StyleScheme<Color>(Resources.DefaultColorSchemeName, DefaultColorScheme);
            }
        }

        public int ColorSchemeCount
        {
            get { return _colorSchemes.Count; }
        }

        /// <summary>
        /// Range-checks the index against the last valid position before indexing the list.
        /// </summary>
        public StyleScheme<Color> GetColorScheme(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, _colorSchemes.Count - 1);
            return _colorSchemes[index];
        }

        public StyleSchemeList<Color> ColorSchemes
        {
            get { return _colorSchemes; }
        }

        /// <summary>
        /// Replaces the whole list with value, then selects the scheme at selectedIndex of the new
        /// list without a separate undo step. SelectColorScheme compares that scheme with whatever
        /// the new list's ActiveIndex points to, and switches only if their colors differ.
        /// ColorSchemeChanged is set after the command completes.
        /// </summary>
        public void SetColorSchemes(StyleSchemeList<Color> value, int selectedIndex)
        {
            CheckParameter.ForNull(value, null);
            GraphCommandAutoStore command = StartChangeSettings(@"CurveUserColorSchemes", null);
            _colorSchemes = value;
            SelectColorScheme(GetColorScheme(selectedIndex), false);
            CompleteChangeSettings(command, RepositionObjects.No);
            ColorSchemeChanged = true;
        }

        /// <summary>
        /// Backed by the Color bit of _schemesChanged.
        /// </summary>
        public bool ColorSchemeChanged
        {
            get { return HasSchemeChanged(CurveStyleSettings.Color); }
            set { SetSchemeChanged(CurveStyleSettings.Color, value); }
        }

        #endregion Methods

        #endregion Color Scheme

        #region Symbol Scheme

        #region Methods

        /// <summary>
        /// Same range-checked read as GetSchemeColor, from the active symbol scheme.
        /// </summary>
        public int GetSchemeSymbol(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, SymbolSchemes.GetActiveSchemeCount());

            return SymbolSchemes.GetActiveScheme().GetValue(index);
        }

        /// <summary>
        /// Sets the symbol for a given index in the collection.
        /// </summary>
        /// <param name="index">Index of color.</param>
        /// <param name="symbolId">Symbol id.</param>
        public void SetSchemeSymbol(int index, int symbolId)
        {
            // Same flow as SetSchemeColor: extend all active schemes when needed, run the
            // preview-aware comparison, write, set the flag and notify. Symbol ids are not
            // validated here, unlike in SetSchemeExtraSymbol.
            StyleScheme<int> activeScheme = SymbolSchemes.GetActiveScheme();

            if (activeScheme != null)
            {
                if (!(index < SymbolSchemes.GetActiveSchemeCount()))
                {
                    ExtendActiveSchemes(index);
                }
                if (SymbolIdChanged(activeScheme.GetValue(index), symbolId, @"CurveSymbol"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveSymbol", activeScheme.GetValue(index));
                    activeScheme.SetValue(index, symbolId);
                    SymbolSchemeChanged = true;
                    RaiseEventIfAutogenerateStyle();
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Selects the specified symbol scheme without registering it.
        /// </summary>
        /// <param name="scheme">Scheme to select.</param>
        /// <param name="addToUndo">If true, the action will be added to undo.</param>
        public void SelectSymbolScheme(StyleScheme<int> scheme, bool addToUndo)
        {
            // Same prefix comparison as SelectColorScheme. With no active symbol scheme, no
            // difference is found and nothing changes.
            CheckParameter.ForNull(scheme, null);

            int[] symbols = scheme.Values;
            bool flag = false;
            StyleScheme<int> symbolScheme = SymbolSchemes.GetActiveScheme();
            if (symbolScheme != null)
            {
                for (int i = 0; i < symbols.Length; i++)
                {
                    if (i < symbolScheme.Count)
                    {
                        if (!(symbolScheme.Values[i] == symbols[i]))
                        {
                            flag = true;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = null;
                if (addToUndo)
                {
                    command = StartChangeSettings(@"CurveSymbolScheme", null);
                }
                int index = _symbolSchemes.FindScheme(scheme.Id);
                SymbolSchemes.ActiveIndex = index >= 0 ? index : 0;
                if (addToUndo)
                {
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// 1 gives shaded, 2 gives alternative, and any other value gives the default symbol ids.
        /// </summary>
        public StyleScheme<int> GetPredefinedSymbolScheme(int index)
        {
            switch (index)
            {
                case 1:
                    return new StyleScheme<int>(Resources.ShadedSymbolsSchemeName, ShadedSymbolScheme);
                case 2:
                    return new StyleScheme<int>(Resources.AlternativeSymbolsSchemeName, AlternativeSymbolScheme);
            }
            return new StyleScheme<int>(Resources.DefaultSymbolSchemeName, DefaultSymbolScheme);
        }

        public int SymbolSchemeCount
        {
            get { return _symbolSchemes.Count; }
        }

        public StyleScheme<int> GetSymbolScheme(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, _symbolSchemes.Count - 1);
            return _symbolSchemes[index];
        }

        public StyleSchemeList<int> SymbolSchemes
        {
            get { return _symbolSchemes; }
        }

        public bool SymbolSchemeChanged
        {
            get { return HasSchemeChanged(CurveStyleSettings.Symbol); }
            set { SetSchemeChanged(CurveStyleSettings.Symbol, value); }
        }

        /// <summary>
        /// Same replace-then-select pattern as SetColorSchemes, for symbol schemes.
        /// </summary>
        public void SetSymbolSchemes(StyleSchemeList<int> schemes, int selectedIndex)
        {
            CheckParameter.ForNull(schemes, null);
            GraphCommandAutoStore command = StartChangeSettings(@"CurveUserSymbolSchemes", null);
            _symbolSchemes = schemes;
            SelectSymbolScheme(GetSymbolScheme(selectedIndex), false);
            CompleteChangeSettings(command, RepositionObjects.No);
            SymbolSchemeChanged = true;
        }

        #endregion Methods

        #endregion Symbol Scheme

        #region ExtraSymbol Scheme

        #region Methods

        public int GetSchemeExtraSymbol(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, ExtraSymbolSchemes.GetActiveSchemeCount());

            return ExtraSymbolSchemes.GetActiveScheme().GetValue(index);
        }

        /// <summary>
        /// Sets the extra symbol for a given index in the collection.
        /// </summary>
        /// <param name="index">Index of color.</param>
        /// <param name="symbolId">Symbol id.</param>
        public void SetSchemeExtraSymbol(int index, int symbolId)
        {
            // Validation comes before any change. A negative id passes, and so does one that
            // GraphSymbol recognizes; any other id throws ArgumentOutOfRangeException.
            CheckSymbolId(symbolId);

            StyleScheme<int> activeScheme = ExtraSymbolSchemes.GetActiveScheme();

            if (activeScheme != null)
            {
                if (!(index < ExtraSymbolSchemes.GetActiveSchemeCount()))
                {
                    ExtendActiveSchemes(index);
                }
                if (SymbolIdChanged(activeScheme.GetValue(index), symbolId, @"CurveExtraSymbol"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveExtraSymbol", activeScheme.GetValue(index));
                    activeScheme.SetValue(index, symbolId);
                    ExtraSymbolSchemeChanged = true;
                    RaiseEventIfAutogenerateStyle();
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Selects the specified extra symbol scheme without registering it.
        /// </summary>
        /// <param name="scheme">Scheme to select.</param>
        /// <param name="addToUndo">If true, the action will be added to undo.</param>
        public void SelectExtraSymbolScheme(StyleScheme<int> scheme, bool addToUndo)
        {
            CheckParameter.ForNull(scheme, null);

            int[] symbols = scheme.Values;
            bool flag = false;
            StyleScheme<int> symbolScheme = ExtraSymbolSchemes.GetActiveScheme();
            if (symbolScheme != null)
            {
                for (int i = 0; i < symbols.Length; i++)
                {
                    if (i < symbolScheme.Count)
                    {
                        if (!(symbolScheme.Values[i] == symbols[i]))
                        {
                            flag = true;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = null;
                if (addToUndo)
                {
                    command = StartChangeSettings(@"CurveExtraSymbolScheme", null);
                }
                int index = ExtraSymbolSchemes.FindScheme(scheme.Id);
                ExtraSymbolSchemes.ActiveIndex = index >= 0 ? index : 0;
                if (addToUndo)
                {
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// 1 gives letters; every other value gives numbers.
        /// </summary>
        public StyleScheme<int> GetPredefinedExtraSymbolScheme(int index)
        {
            if (index == 1)
            {
                return new StyleScheme<int>(Resources.LettersExtraSymbolsSchemeName, LettersExtraSymbolScheme);
            }
            else
                return new StyleScheme<int>(Resources.NumbersExtraSymbolsSchemeName, NumbersExtraSymbolScheme);
        }

        public int ExtraSymbolSchemeCount
        {
            get { return _extraSymbolSchemes.Count; }
        }

        public StyleScheme<int> GetExtraSymbolScheme(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, _extraSymbolSchemes.Count - 1);
            return _extraSymbolSchemes[index];
        }

        public StyleSchemeList<int> ExtraSymbolSchemes
        {
            get { return _extraSymbolSchemes; }
        }

        public void SetExtraSymbolSchemes(StyleSchemeList<int> value, int selectedIndex)
        {
            CheckParameter.ForNull(value, null);
            GraphCommandAutoStore command = StartChangeSettings(@"CurveUserExtraSymbolSchemes", null);
            _extraSymbolSchemes = value;
            SelectExtraSymbolScheme(GetExtraSymbolScheme(selectedIndex), false);
            CompleteChangeSettings(command, RepositionObjects.No);
            ExtraSymbolSchemeChanged = true;
        }

        public bool ExtraSymbolSchemeChanged
        {
            get { return HasSchemeChanged(CurveStyleSettings.ExtraSymbol); }
            set { SetSchemeChanged(CurveStyleSettings.ExtraSymbol, value); }
        }

        #endregion Methods

        #endregion ExtraSymbol Scheme

        #region LineSettings Scheme

        #region Methods

        /// <summary>
        /// Indexes the active scheme's array directly after the range check.
        /// </summary>
        public LineSettings GetSchemeLineStyle(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, LineStyleSchemes.GetActiveSchemeCount());

            return LineStyleSchemes.GetActiveScheme().Values[index];
        }

        /// <summary>
        /// Sets the Line Settings for a given index in the collection.
        /// </summary>
        /// <param name="index">Index of color.</param>
        /// <param name="lineSettings">Line Settings.</param>
        public void SetSchemeLineStyle(int index, LineSettings lineSettings)
        {
            // Same flow as SetSchemeColor, with the line-style preview test.
            StyleScheme<LineSettings> activeScheme = LineStyleSchemes.GetActiveScheme();
            if (activeScheme != null)
            {
                if (!(index < LineStyleSchemes.GetActiveSchemeCount()))
                {
                    ExtendActiveSchemes(index);
                }
                if (LineStyleChanged(activeScheme.Values[index], lineSettings, @"CurveLineStyle"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveLineStyle", activeScheme.Values[index]);
                    activeScheme.SetValue(index, lineSettings);
                    LineStyleSchemeChanged = true;
                    RaiseEventIfAutogenerateStyle();
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Selects the specified lineSettings scheme without registering it.
        /// </summary>
        /// <param name="scheme">Scheme to select.</param>
        /// <param name="addToUndo">If true, the action will be added to undo.</param>
        public void SelectLineStyleScheme(StyleScheme<LineSettings> scheme, bool addToUndo)
        {
            // Same prefix comparison as SelectColorScheme, using != on line settings.
            CheckParameter.ForNull(scheme, null);

            LineSettings[] lineSettings = scheme.Values;
            bool flag = false;
            StyleScheme<LineSettings> activeScheme = LineStyleSchemes.GetActiveScheme();
            if (activeScheme != null)
            {
                for (int i = 0; i < lineSettings.Length; i++)
                {
                    if (i < activeScheme.Count)
                    {
                        if (activeScheme.Values[i] != lineSettings[i])
                        {
                            flag = true;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = null;
                if (addToUndo)
                {
                    command = StartChangeSettings(@"CurveLineStyleScheme", null);
                }
                int index = _lineStyleSchemes.FindScheme(scheme.Id);
                LineStyleSchemes.ActiveIndex = index >= 0 ? index : 0;
                if (addToUndo)
                {
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        public int LineStyleSchemeCount
        {
            get { return _lineStyleSchemes.Count; }
        }

        public StyleScheme<LineSettings> GetLineStyleScheme(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, _lineStyleSchemes.Count - 1);
            return _lineStyleSchemes[index];
        }

        public StyleSchemeList<LineSettings> LineStyleSchemes
        {
            get { return _lineStyleSchemes; }
        }

        public void SetLineStyleSchemes(StyleSchemeList<LineSettings> value, int selectedIndex)
        {
            CheckParameter.ForNull(value, null);
            GraphCommandAutoStore command = StartChangeSettings(@"CurveUserLineSettingsSchemes", null);
            _lineStyleSchemes = value;
            SelectLineStyleScheme(GetLineStyleScheme(selectedIndex), false);
            CompleteChangeSettings(command, RepositionObjects.No);
            LineStyleSchemeChanged = true;
        }

        public bool LineStyleSchemeChanged
        {
            get { return HasSchemeChanged(CurveStyleSettings.LineStyle); }
            set { SetSchemeChanged(CurveStyleSettings.LineStyle, value); }
        }

        /// <summary>
        /// Every index returns a new scheme built on DefaultLineStyleScheme, since there is one
        /// predefined line style scheme.
        /// </summary>
        public StyleScheme<LineSettings> GetPredefinedLineStyleScheme(int index)
        {
            return new StyleScheme<LineSettings>(Resources.MultiStyleLineStyleSchemeName, DefaultLineStyleScheme);
        }

        /// <summary>
        /// Gets the curve display settings for a variable in an axis.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="yVariableId">The variable id.</param>
        /// <param name="graphResultsMatrix">The series to get the style information for.</param>
        /// <param name="useBaseLineThickness">Indicates if the curve line style line thickness multiplier (see <see cref="LineThicknessMultiplier"/>) should be used.</param>
        /// <returns>Displays settings for the specified variable, null if not found.</returns>
        public ICurveDisplaySettings GetCurveDisplaySettings(IAxis axis, Guid yVariableId, IGraphResultsMatrix graphResultsMatrix, bool useBaseLineThickness = false)
        {
            // Looks the variable up by id among the axis's displayed variables. An id that is not
            // displayed returns null rather than settings.
            int index = axis.DisplayedVariables.IndexOf(yVariableId);
            return index >= 0 ? GetCurveDisplaySettings(axis, index, graphResultsMatrix, useBaseLineThickness) : null;
        }

        /// <summary>
        /// Gets the curve display settings for a variable in an axis.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="yVariableIndex">The variable index.</param>
        /// <param name="graphResultsMatrix">The series to get the style information for.</param>
        /// <param name="useBaseLineThickness">Indicates if the curve line style line thickness multiplier (see <see cref="LineThicknessMultiplier"/>) should be used.</param>
        /// <returns>Displays settings for the specified variable.</returns>
        public GraphCurveDisplaySettings GetCurveDisplaySettings(IAxis axis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix, bool useBaseLineThickness = false)
        {
            return GetDisplaySettings(axis, yVariableIndex, graphResultsMatrix, useBaseLineThickness);
        }

        /// <summary>
        /// Gets the curve display settings for a variable.
        /// </summary>
        /// <param name="graphResultsMatrix">The series to get the style information for.</param>
        /// <param name="useBaseLineThickness">Indicates if the curve line style line thickness multiplier (see <see cref="LineThicknessMultiplier"/>) should be used.</param>
        /// <returns>Displays settings for the specified variable.</returns>
        public GraphCurveDisplaySettings GetCurveDisplaySettings(IGraphResultsMatrix graphResultsMatrix, bool useBaseLineThickness = false)
        {
            // With no axis, the override check is skipped and the automatic variable selection
            // yields no index, so those style kinds fall back.
            return GetDisplaySettings(null, 0, graphResultsMatrix, useBaseLineThickness);
        }

        #endregion Methods

        #endregion

        /// <summary>
        /// In automatic mode, lists a label per active-scheme entry: variable, file or step names,
        /// depending on which selection uses the given style. The list is then padded with empty
        /// strings up to the length of the active color scheme. Example: two variables and a
        /// 16-color scheme give the two names and 14 empty strings. A longer list is returned as it
        /// is, and manual mode gives only empty strings.
        /// </summary>
        public string[] GetDescriptions(CurveStyleSettings style)
        {
            int count = ColorSchemes.GetActiveScheme().Values.Length;
            var descriptions = GetStyleDescriptions(style);

            while (descriptions.Count < count)
            {
                descriptions.Add(string.Empty);
            }
            return descriptions.ToArray();
        }

        #endregion

        #endregion Methods

        #region Events

        /// <summary>
        /// Raised by OnSettingsChanged unless IgnoreSettingsChanged is set. The arguments say
        /// whether objects should be repositioned and whether an update is forced.
        /// </summary>
        public event EventHandler<CurvesDisplayEventArgs> SettingsChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// Copies everything from source inside one command started on this object, with notifications
        /// suppressed. It then raises a single change with a forced update. The prior suppression
        /// state is restored even if copying throws.
        /// </summary>
        public void ApplyChanges(CurvesDisplaySettings source)
        {
            // AnyChanges does not compare HasUserSettings, special curves, custom symbols or
            // overrides, so a source that differs only in those copies nothing.
            bool flag = AnyChanges(source);
            if (flag)
            {
                // Remembered so that a caller who had already suppressed notifications keeps that
                // state after this call.
                var oldIgnore = IgnoreSettingsChanged;
                try
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"DisplaySettings", null);
                    IgnoreSettingsChanged = true;
                    CopyColorSchemes(source);
                    CopySymbolSchemes(source);
                    CopyExtraSymbolSchemes(source);
                    CopyLineStyleSchemes(source);
                    _autoGenerateStyle = source.AutoGenerateStyle;
                    _autoCurveSettings = new AutomaticCurveSettings(source.AutoCurveSettings);
                    _autoFallBackColor = source.AutoFallBackColor;
                    _autoFallBackLineStyle = source.AutoFallBackLineStyle;
                    // These go through the property setters, which start their own commands. With
                    // notifications suppressed they raise no events, and the outer command's final
                    // memento covers their result.
                    SymbolDensity = source.SymbolDensity;
                    SymbolSize = source.SymbolSize;
                    ExtraSymbolCount = source.ExtraSymbolCount;
                    LineThicknessMultiplier = source.LineThicknessMultiplier;
                    _manualSettings = new ManualSettings(source.ManualSettings);
                    HasUserSettings = source.HasUserSettings;

                    // Cleared here, not only in finally, so that the notification below is not
                    // suppressed.
                    IgnoreSettingsChanged = false;
                    command.StoreMementoNew(this);
                    OnSettingsChanged(command, RepositionObjects.Yes, ForceUpdate.Yes);
                }
                finally 
                {
                    IgnoreSettingsChanged = oldIgnore;
                }
            }
        }

        /// <summary>
        /// Resets curves change settings to default
        /// </summary>
        internal void ReplaceSettingsWithDefaults()
        {
            // Applies stored defaults only when the guards allow it and there are curves to style.
            // The selection is recorded for undo and marked as default, so HasUserSettings becomes
            // false.
            if (DoReplaceSettingsWithDefaults && _curves.Count > 0)
            {
                // CurveContentType already adds 8 for thermal curves, and adding 8 after negating
                // cancels that. So plain and thermal curves of the same shape get the same key,
                // and IsThermal is passed separately. Example: a plain value of 2 gives -3; the
                // thermal value 10 gives -10 - 1 + 8 = -3.
                int contentType = (-(int)CurveContentType) - 1;
                if (_curves.IsThermal)
                {
                    contentType += 8;
                }
                SelectDisplaySettings(AutoCurveSettingsList.GetSettings(contentType, _curves.IsThermal), true, true);
            }
        }

        /// <summary>
        /// Same guards and key as ReplaceSettingsWithDefaults, but returns the stored settings
        /// instead of applying them. Returns null when defaults must not be applied.
        /// </summary>
        internal CurveSettingsStore GetDefaultsSettings()
        {
            if (DoReplaceSettingsWithDefaults && _curves.Count > 0)
            {
                int contentType = (-(int)CurveContentType) - 1;
                if (_curves.IsThermal)
                {
                    contentType += 8;
                }
                return AutoCurveSettingsList.GetSettings(contentType, _curves.IsThermal);
            }
            else
                return null;
        }

        public void ResetToDefaults()
        {
            // Initialize first resets to built-in values, and stored defaults may then override
            // them; the final event asks for repositioning. Initialize itself records no undo
            // step.
            Initialize();
            ReplaceSettingsWithDefaults();
            OnSettingsChanged(RepositionObjects.Yes, ForceUpdate.No);
        }

        /// <summary>
        /// Replaces the symbol settings with defaults, with no undo step and no event.
        /// </summary>
        public void ResetSymbolSettings()
        {
            _overallSymbolSettings = new SymbolSettings(GraphSymbol.DefaultSymbolSize, DefaultSymbolDensity, 3);
        }

        public GraphCurveContentType CurveContentType
        {
            get
            {
                // With no curve collection, the simplest content type is reported.
                if (_curves == null)
                    return GraphCurveContentType.SingleSingleSingle;

                int variableCount = _mainGraph.CurrentYVariableCount;
                int maxZoneCount = _curves.MaxZoneCount;

                GraphCurveContentType ct;

                // Three tests pick the member: several files or one, more than one zone, more than
                // one variable. Example: one file, 3 zones and 2 variables give
                // SingleMultipleMultiple; several files with one zone and one variable give
                // MultipleSingleSingle.
                if (!HasMultipleFiles)
                {
                    if (maxZoneCount > 1)
                        ct = (variableCount > 1) ? GraphCurveContentType.SingleMultipleMultiple : GraphCurveContentType.SingleSingleMultiple;
                    else
                        ct = (variableCount > 1) ? GraphCurveContentType.SingleMultipleSingle : GraphCurveContentType.SingleSingleSingle;
                }
                else
                {
                    if (maxZoneCount > 1)
                        ct = (variableCount > 1) ? GraphCurveContentType.MultipleMultipleMultiple : GraphCurveContentType.MultipleSingleMultiple;
                    else
                        ct = (variableCount > 1) ? GraphCurveContentType.MultipleMultipleSingle : GraphCurveContentType.MultipleSingleSingle;
                }

                // Thermal curves shift the enum value by 8; ReplaceSettingsWithDefaults undoes
                // that shift when it builds its key.
                if (_curves.IsThermal)
                    ct += 8;

                return ct;
            }
        }

        internal GraphSymbol GetGraphSymbol(int symbolId, Color color)
        {
            return GraphSymbol.GetGraphSymbol(symbolId, color, this);
        }

        /// <summary>
        /// Sets the style to manual generate
        /// This allows the settings to be changed in the customize curves dialog
        /// </summary>
        public void SetManualGenerate(bool copyAutoToManual)
        {
            // Leaves automatic mode with no undo command and no event. With copyAutoToManual
            // false, the manual scheme keeps its current entries.
            LocalSetAutoGenerateStyle(false, copyAutoToManual);
        }

        /// <summary>
        /// Turns off automatic generation and sets a single color used across all curves.
        /// </summary>
        public void SwitchToManualAndSetColor(int index, Color color)
        {
            // One command covers three steps: the mode switch, the ManualUsingStyles change and
            // the entry edit. The switch copies automatic styles into the manual scheme only when
            // the mode is currently automatic, and adding Color to ManualUsingStyles makes the new
            // color take effect. An index past the end of the manual scheme starts from
            // CurveSettings.BlackLine.
            GraphCommandAutoStore command = StartChangeSettings(@"CurveColor", null);
            LocalSetAutoGenerateStyle(false);
            SetManualUsingSetting(CurveStyleSettings.Color);

            SetManualColorNoCommand(index, color, ManualSchemes.GetActiveScheme());
            CompleteChangeSettings(command, RepositionObjects.Yes);
        }

        /// <summary>
        /// Turns off automatic generation and sets a single Symbol used across all curves.
        /// </summary>
        public void SwitchToManualAndSetSymbolId(int index, int symbolId)
        {
            // Same as SwitchToManualAndSetColor, for the symbol. SetManualSymbolIdNoCommand reads
            // the entry at index directly and has no BlackLine start for indices past the end.
            GraphCommandAutoStore command = StartChangeSettings(@"CurveSymbol", null);
            LocalSetAutoGenerateStyle(false);
            SetManualUsingSetting(CurveStyleSettings.Symbol);

            SetManualSymbolIdNoCommand(index, symbolId, ManualSchemes.GetActiveScheme());
            CompleteChangeSettings(command, RepositionObjects.Yes);
        }

        /// <summary>
        /// Turns off automatic generation and sets a single ExtraSymbol used across all curves.
        /// </summary>
        public void SwitchToManualAndSetExtraSymbolId(int index, int symbolId)
        {
            // Same pattern as SwitchToManualAndSetSymbolId, for the extra symbol.
            GraphCommandAutoStore command = StartChangeSettings(@"CurveExtraSymbol", null);
            LocalSetAutoGenerateStyle(false);
            SetManualUsingSetting(CurveStyleSettings.ExtraSymbol);

            SetManualExtraSymbolIdNoCommand(index, symbolId, ManualSchemes.GetActiveScheme());
            CompleteChangeSettings(command, RepositionObjects.Yes);
        }

        /// <summary>
        /// Turns off automatic generation and sets a single LineStyle used across all curves.
        /// </summary>
        public void SwitchToManualAndSetLineStyle(int index, LineSettings lineStyle)
        {
            // Same pattern as SwitchToManualAndSetSymbolId, for the line style.
            GraphCommandAutoStore command = StartChangeSettings(@"CurveLineStyle", null);
            LocalSetAutoGenerateStyle(false);
            SetManualUsingSetting(CurveStyleSettings.LineStyle);

            SetManualLineStyleNoCommand(index, lineStyle, ManualSchemes.GetActiveScheme());
            CompleteChangeSettings(command, RepositionObjects.Yes);
        }

        /// <summary>
        /// In manual mode, moves the entries of removed curves to the end of the active manual
        /// scheme, so the remaining curves keep their entries at shifted positions. Indices past
        /// the end are ignored, and the caller's list is sorted in place. No undo step or event is
        /// produced.
        /// </summary>
        public void ReorderManualSettingsAfterRemove(List<int> entriesRemoved)
        {
            if (!AutoGenerateStyle)
            {
                entriesRemoved.Sort();
                var manualScheme = ManualSettings.ManualSchemes.GetActiveScheme();

                var removedSettings = new List<CurveSettings>();
                var remainingSettings = new List<CurveSettings>(manualScheme.Values);
                // Working from the highest index down keeps the lower indices valid. Example: with
                // entries [A,B,C,D] and removed [2,0], sorting gives [0,2]. C is removed first,
                // then A, leaving [B,D] with moved [A,C], so the result is [B,D,A,C].
                for (int i = entriesRemoved.Count - 1; i >= 0; i--)
                {
                    int removed = entriesRemoved[i];
                    if(removed < manualScheme.Count)
                    {
                        removedSettings.Insert(0, manualScheme.GetValue(removed));
                        remainingSettings.RemoveAt(removed);
                    }
                }
                // The scheme's values are replaced only when at least one entry was actually
                // moved.
                if(removedSettings.Count > 0)
                {
                    remainingSettings.AddRange(removedSettings);
                    manualScheme.Values = remainingSettings.ToArray();
                }
            }
        }

        /// <summary>
        /// Reads the active manual entry at index. When index is at or past the end, one entry
        /// built from GetValueWrapped(index) is appended first, with no undo step or event.
        /// </summary>
        public CurveSettings GetManualSettingWithExtend(int index)
        {
            var manualScheme = ManualSettings.ManualSchemes.GetActiveScheme();
            if (index >= manualScheme.Count)
            {
                var newValues = new List<CurveSettings>(manualScheme.Values);
                newValues.Add(new CurveSettings(manualScheme.GetValueWrapped(index)));
                manualScheme.Values = newValues.ToArray();
            }
            return manualScheme.GetValue(index);
        }

        /// <summary>
        /// Builds settings for a new curve from the built-in default lists, not the active schemes.
        /// For each style kind it picks the first value that no entry in newCurveSettings uses yet.
        /// </summary>
        public CurveSettings GetUniqueManualSettings(List<CurveSettings> newCurveSettings)
        {
            StyleScheme<Color> colorScheme = new StyleScheme<Color>(" ", DefaultColorScheme);
            StyleScheme<int> symbolScheme = new StyleScheme<int>(" ", DefaultSymbolScheme);
            StyleScheme<int> extraSymbolScheme = new StyleScheme<int>(" ", NumbersExtraSymbolScheme);
            StyleScheme<LineSettings> lineStyleScheme = new StyleScheme<LineSettings>(" ", DefaultLineStyleScheme);

            Color color = GetUniqueColor(newCurveSettings.ToArray(), colorScheme);
            int symbolId = GetUniqueSymbol(newCurveSettings.ToArray(), symbolScheme);
            int ExtraSymbolId = GetUniqueExtraSymbol(newCurveSettings.ToArray(), extraSymbolScheme );
            LineSettings lineSettings = GetUniqueLineStyle(newCurveSettings.ToArray(), lineStyleScheme);
            return new CurveSettings(color, symbolId, ExtraSymbolId, lineSettings);
        }

        /// <summary>
        /// ORs the flag in directly without an undo command; callers wrap it in their own command.
        /// </summary>
        protected void SetManualUsingSetting(CurveStyleSettings setting)
        {
            this.ManualSettings.ManualUsingStyles |= setting;
        }

        /// <summary>
        /// Gets the style of a curve from the associated axis. 
        /// </summary>
        /// <param name="yAxis">Axis for this curve.</param>
        /// <param name="yVariableIndex"></param>
        /// <param name="graphResultsMatrix">Series to obtain the style information for.</param>
        /// <param name="useBaseLineThickness">If <c>true</c> no line thickness multiplier will be applied.</param>
        /// <returns>Graph curve display settings.</returns>
        private GraphCurveDisplaySettings GetDisplaySettings(IAxis yAxis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix, bool useBaseLineThickness)
        {
            // Resolution order: a special curve with a stored entry, then an override for this
            // exact curve, then automatic or manual styling. A special curve with no stored entry
            // falls through to the later steps.
            CheckParameter.ForNull(graphResultsMatrix, null);

            if (graphResultsMatrix.IsSpecialCurve)
            {
                ISpecialCurveSetting curveSetting = SpecialCurves.Find(graphResultsMatrix.SpecialCurveName);
                if (curveSetting != null)
                {
                    var settings = curveSetting.CurveSettings;
                    return new GraphCurveDisplaySettings(useBaseLineThickness ? settings : ApplyLineThicknessMultiplier(settings), this);
                }
            }

            // Overrides need an axis and the override collection, which objects built by the copy
            // constructor lack.
            if (yAxis != null && CurveOverrides != null)
            {
                AxisDefinition xAxis = _mainGraph.GetXAxis(0);
                if (yVariableIndex < yAxis.DisplayedVariables.Count && xAxis.DisplayedVariables.Count > 0)
                {
                    // The lookup key pairs the curve's matrix with the first x axis, its first
                    // displayed variable (with override) and this y variable. An override whose
                    // DoOverrideCurveDisplaySettings is false is ignored.
                    CurveOverride curveOverride = CurveOverrides.Find(new GraphCurve(graphResultsMatrix, xAxis, xAxis.GetDisplayedVariableWithOverride(0), yAxis, yAxis.DisplayedVariables[yVariableIndex]));
                    if (curveOverride != null && curveOverride.DoOverrideCurveDisplaySettings)
                    {
                        LineSettings lineStyle = curveOverride.CurveLineSettings;

                        // Overrides carry no extra symbol, so -1 is passed for it.
                        return new GraphCurveDisplaySettings(curveOverride.CurveColor, useBaseLineThickness ? lineStyle : ApplyLineThicknessMultiplier(lineStyle), curveOverride.CurveSymbolId, -1, this);
                    }
                }
            }

            // The last step depends only on the mode flag; the manual path may grow the manual
            // scheme while reading.
            return _autoGenerateStyle
                       ? AutoGenerateDisplaySettings(yAxis, yVariableIndex, graphResultsMatrix, useBaseLineThickness)
                       : GetManualDisplaySettings(yAxis, yVariableIndex, graphResultsMatrix, useBaseLineThickness);
        }

        /// <summary>
        /// Copies settings and scales the line width, capped at 15. Lines of style None are kept as
        /// they are, and a multiplier of 0 gives NoLine. Example: width 2 times 3 gives 6, while
        /// width 6 times 4 gives 24, capped to 15.
        /// </summary>
        private CurveSettings ApplyLineThicknessMultiplier(CurveSettings settings)
        {
            var result = new CurveSettings(settings);
            if (result.LineStyle.LineStyle != GraphLineStyle.None)
            {
                result.LineStyle = LineThicknessMultiplier == 0 ? LineSettings.NoLine : new LineSettings(settings.LineStyle.LineStyle, Math.Min(settings.LineStyle.Width * LineThicknessMultiplier, 15));
            }
            return result;
        }

        /// <summary>
        /// Same scaling without the 15 cap, and a width of 0 counts as 1. Example: width 0 with
        /// multiplier 3 gives 3; width 2 with multiplier 3 gives 6.
        /// </summary>
        private LineSettings ApplyLineThicknessMultiplier(LineSettings settings)
        {
            if (settings.LineStyle != GraphLineStyle.None)
                return LineThicknessMultiplier == 0 ? LineSettings.NoLine : new LineSettings(settings.LineStyle, settings.Width == 0 ? LineThicknessMultiplier : settings.Width * LineThicknessMultiplier);
            else
                return settings;
        }

        private GraphCurveDisplaySettings AutoGenerateDisplaySettings(IAxis axis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix, bool useBaseLineThickness)
        {
            // The curve is located by its file index and its results-matrix index. The same two
            // numbers feed every style kind, and each kind then derives its own index through
            // GetSettingsIndex.
            int curveIndex = _curves.GetFileIndex(graphResultsMatrix);
            int zone = _curves.GetResultsMatrixIndex(graphResultsMatrix);

            // Color falls back to AutoFallBackColor, and both symbols to -1, when the rules give
            // no index.
            var color = AutoGenerateColor(axis, yVariableIndex, zone, curveIndex, AutoFallBackColor);
            var symbolId = AutoGenerateSymbol(CurveStyleSettings.Symbol, axis, yVariableIndex, zone, curveIndex);
            var extraSymbolId = AutoGenerateSymbol(CurveStyleSettings.ExtraSymbol, axis, yVariableIndex, zone, curveIndex);
            bool isLineStyleSettingDefined;
            var lineSettings = AutoGenerateLineSettings(axis, yVariableIndex, zone, curveIndex, out isLineStyleSettingDefined);

            if(!useBaseLineThickness)
            {
                lineSettings = ApplyLineThicknessMultiplier(lineSettings);
            }

            return new GraphCurveDisplaySettings(color, lineSettings, symbolId, extraSymbolId, this);
        }

        /// <summary>
        /// Gets the color to use for a given axis, variable and graph results matrix.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="yVariableIndex">Index of the variable.</param>
        /// <param name="graphResultsMatrixIndex">Index of the graph results matrix.</param>
        /// <param name="fileIndex"></param>
        /// <param name="defaultColor"></param>
        /// <returns>Color to use for a given axis, variable and graph results matrix.</returns>
        private Color AutoGenerateColor(IAxis axis, int yVariableIndex, int graphResultsMatrixIndex, int fileIndex, Color defaultColor)
        {
            // Wraps the settings index into the active scheme: index 18 with 16 colors gives entry
            // 2. An index of -1, or an empty scheme, returns defaultColor.
            Color color = defaultColor;
            int itemIndex = GetSettingsIndex(CurveStyleSettings.Color, axis, yVariableIndex, graphResultsMatrixIndex, fileIndex);

            if (itemIndex >= 0)
            {
                int schemeCount = _colorSchemes.GetActiveSchemeCount();
                if (schemeCount > 0)
                {
                    itemIndex = itemIndex % schemeCount;
                    color = GetSchemeColor(itemIndex);
                }
            }
            return color;
        }

        /// <summary>
        /// Gets the symbol to use for a given axis, variable and graph results matrix.
        /// </summary>
        /// <param name="curveStyleSetting">The desired zonings of the color/symbol/extraSymbol<see cref="CurveStyleSettings"/>.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="yVariableIndex">Index of the variable.</param>
        /// <param name="graphResultsMatrixIndex">Index of the graph results matrix.</param>
        /// <param name="fileIndex"></param>
        /// <param name="defaultSymbolId"></param>
        /// <returns>Symbol Id of symbol to use for a given axis, variable and graph results matrix.</returns>
        private int AutoGenerateSymbol(CurveStyleSettings curveStyleSetting, IAxis axis, int yVariableIndex, int graphResultsMatrixIndex, int fileIndex, int defaultSymbolId = -1)
        {
            // Symbol reads the symbol scheme, and any other setting reads the extra symbol scheme.
            // The index wraps modulo the scheme length as in AutoGenerateColor. defaultSymbolId is
            // kept when there is no index or the scheme is empty.
            int symbolId = defaultSymbolId;

            int itemIndex = GetSettingsIndex(curveStyleSetting, axis, yVariableIndex, graphResultsMatrixIndex, fileIndex);

            if (itemIndex >= 0)
            {
                if (curveStyleSetting == CurveStyleSettings.Symbol)
                {
                    int schemeCount = _symbolSchemes.GetActiveSchemeCount();
                    if (schemeCount > 0)
                    {
                        itemIndex = itemIndex % schemeCount;
                        symbolId = GetSchemeSymbol(itemIndex);
                    }
                }
                else
                {
                    int schemeCount = _extraSymbolSchemes.GetActiveSchemeCount();
                    if (schemeCount > 0)
                    {
                        itemIndex = itemIndex % schemeCount;
                        symbolId = GetSchemeExtraSymbol(itemIndex);
                    }
                }
            }

            return symbolId;
        }

        /// <summary>
        /// Gets the LineSettings to use for a given axis, variable and graph results matrix.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="yVariableIndex">Index of the variable.</param>
        /// <param name="graphResultsMatrixIndex">Index of the graph results matrix.</param>
        /// <param name="fileIndex"></param>
        /// <param name="lineStyleDefined">Indicates if the single step coloring defined the style.</param>
        /// <returns>LineSettings to use for a given axis, variable and graph results matrix.</returns>
        private LineSettings AutoGenerateLineSettings(IAxis axis, int yVariableIndex, int graphResultsMatrixIndex, int fileIndex, out bool lineStyleDefined)
        {
            // Three outcomes. An index with a non-empty scheme gives the wrapped scheme entry and
            // sets lineStyleDefined. An index of -1 gives AutoFallBackLineStyle. An index with an
            // empty scheme gives a new default LineSettings.
            LineSettings lineStyle = new LineSettings();
            lineStyleDefined = false;

            int itemIndex = GetSettingsIndex(CurveStyleSettings.LineStyle, axis, yVariableIndex, graphResultsMatrixIndex, fileIndex);

            if (itemIndex >= 0)
            {
                int schemeCount = _lineStyleSchemes.GetActiveSchemeCount();
                if (schemeCount > 0)
                {
                    itemIndex = itemIndex % schemeCount;
                    lineStyle = GetSchemeLineStyle(itemIndex);
                    lineStyleDefined = true;
                }
            }
            else
            {
                lineStyle = AutoFallBackLineStyle;
            }

            return lineStyle;
        }

        /// <summary>
        /// Overload that first finds the matrix's file index and results-matrix index in the curve
        /// collection.
        /// </summary>
        public int GetSettingsIndex(CurveStyleSettings curveStyleSetting, IAxis axis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix)
        {
            int curveIndex = _curves.GetFileIndex(graphResultsMatrix);
            int zone = _curves.GetResultsMatrixIndex(graphResultsMatrix);

            return GetSettingsIndex(curveStyleSetting, axis, yVariableIndex, zone, curveIndex);
        }

        /// <summary>
        /// Computes the index into the settings to use for the given curve settings.
        /// </summary>
        /// <param name="curveStyleSetting">Setting to get index of.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="yVariableIndex">Variable index.</param>
        /// <param name="graphResultsMatrixIndex">GraphResultsMatrix index.</param>
        /// <param name="fileIndex"></param>
        /// <returns>index into the settings to use for a specified curve settings style.</returns>
        public int GetSettingsIndex(CurveStyleSettings curveStyleSetting, IAxis axis, int yVariableIndex, int graphResultsMatrixIndex, int fileIndex)
        {
            // Returns -1 unless some automatic selection includes every bit of curveStyleSetting.
            // Each branch below then needs a selection exactly equal to curveStyleSetting, so a
            // selection combining several flags yields -1 here. File, zone and variable are tried
            // in that order.
            int index = -1;
            if (IsStyleSettingInUse(curveStyleSetting))
            {
                // zone is clamped only when it exceeds the curve count: with 5 curves, 7 becomes 4
                // while 5 stays 5.
                int zone = graphResultsMatrixIndex;
                if (zone > CurvesCount)
                {
                    zone = CurvesCount - 1;
                }
                AutomaticCurveSettings currentAutoSettings = AutoCurveSettings;
                if (currentAutoSettings.AutomaticFileSelection == curveStyleSetting)
                {
                    IGraphResultsMatrix curve = null;
                    // File-based styling applies only once some displayed, non-special curve has a
                    // results file; then the file index itself is the scheme index.
                    for (int stepIndex = 0; stepIndex < CurvesCount; stepIndex++)
                    {
                        IGraphResultsMatrix c = _curves[stepIndex];
                        if (c.Displayed && !c.IsSpecialCurve)
                        {
                            curve = c;
                            break;
                        }
                    }
                    if (curve != null && curve.ResultsFile != null)
                    {
                        index = fileIndex;
                    }
                }
                else if (currentAutoSettings.AutomaticZoneSelection == curveStyleSetting)
                {
                    // Counts the displayed curves of the same file up to zone, starting from -1 so
                    // the first match gives 0. Example: displayed curves of file 0 with matrix
                    // indices 0, 1 and 2, and zone 1, give index 1. The scan stops at the first
                    // displayed curve whose matrix index exceeds zone, whatever file that curve
                    // belongs to.
                    for (int c = 0; c < CurvesCount; c++)
                    {
                        IGraphResultsMatrix curve = _curves[c];
                        if (curve.Displayed)
                        {
                            int matrixIndex = _curves.GetResultsMatrixIndex(curve);

                            if (matrixIndex > zone)
                            {
                                break;
                            }

                            int fileIndex2 = _curves.GetFileIndex(curve);
                            if (fileIndex2 == fileIndex)
                            {
                                index += 1;
                            }
                        }
                    }
                }
                else if (currentAutoSettings.AutomaticVariableSelection == curveStyleSetting)
                {
                    // Global variable position: variables counted on earlier axes plus this index.
                    // Example: if GetVariableCountUpToAxis returns 3 and the index is 1, the
                    // result is 4. With no axis the result stays -1.
                    if (axis != null)
                    {
                        index = _mainGraph.GetVariableCountUpToAxis(axis.Index) + yVariableIndex;
                    }
                }
            }
            return index;
        }

        #region Single Step

        /// <summary>
        /// Gets the display settings to use for a graph result matrix on the given axis.
        /// </summary>
        /// <param name="axis">Axis for this curve or null if the curve is not attached to an axis.</param>
        /// <param name="yVariableIndex">Variable index for this curve.</param>
        /// <param name="graphResultsMatrix">Series to obtain the style information for.</param>
        /// <returns>Graph curve display settings.</returns>
        private GraphCurveDisplaySettings AutoGenerateSingleStep(IAxis axis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix)
        {
            // Single-step styling applies only the kinds named in SingleStepStyle. Each is taken
            // from its active scheme at the curve's overall position from GetManualIndex; other
            // kinds use the automatic fallbacks or -1.
            CurveStyleSettings singleStepSetting = SingleStepStyle;

            int itemIndex = GetManualIndex(axis, yVariableIndex, graphResultsMatrix);

            Color color = AutoFallBackColor;
            StyleScheme<Color> colorScheme = _colorSchemes.GetActiveScheme();
            if (colorScheme != null)
            {
                if ((singleStepSetting & CurveStyleSettings.Color) != 0)
                {
                    color = colorScheme.GetValueWrapped(itemIndex);
                }
            }

            int symbolId = -1;
            if ((singleStepSetting & CurveStyleSettings.Symbol) != 0)
            {
                symbolId = SymbolSchemes.GetActiveScheme().GetValueWrapped(itemIndex);
            }

            int extraSymbolId = -1;
            if ((singleStepSetting & CurveStyleSettings.ExtraSymbol) != 0)
            {
                extraSymbolId = ExtraSymbolSchemes.GetActiveScheme().GetValueWrapped(itemIndex);
            }

            LineSettings lineSettings = (singleStepSetting & CurveStyleSettings.LineStyle) != 0
                                        ? LineStyleSchemes.GetActiveScheme().GetValueWrapped(itemIndex)
                                        : AutoFallBackLineStyle;

            return new GraphCurveDisplaySettings(color, lineSettings, symbolId, extraSymbolId, this);
        }

        #endregion Single Step

        /// <summary>
        /// Used when copying automatic styling into manual. Each kind the automatic rules set is
        /// taken as usual. Each kind they leave unset gets the first active-scheme value not yet
        /// used in manualSettings, so the copied entries differ where possible.
        /// </summary>
        private GraphCurveDisplaySettings AutoGenerateDisplaySettingsAll(IAxis axis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix,
                                                                         bool useBaseLineThickness, List<CurveSettings> manualSettings)
        {
            int curveIndex = _curves.GetFileIndex(graphResultsMatrix);
            int zone = _curves.GetResultsMatrixIndex(graphResultsMatrix);

            // Transparent and -10 are passed as defaults so that an unset result can be recognised
            // and replaced.
            var color = AutoGenerateColor(axis, yVariableIndex, zone, curveIndex, Color.Transparent);
            if (color == Color.Transparent)
            {
                color = GetUniqueColor(manualSettings.ToArray(), _colorSchemes.GetActiveScheme());
            }

            var symbolId = AutoGenerateSymbol(CurveStyleSettings.Symbol, axis, yVariableIndex, zone, curveIndex, -10);
            if(symbolId == -10)
            {
                symbolId = GetUniqueSymbol(manualSettings.ToArray(), _symbolSchemes.GetActiveScheme());
            }

            var extraSymbolId = AutoGenerateSymbol(CurveStyleSettings.ExtraSymbol, axis, yVariableIndex, zone, curveIndex, -10);
            if (extraSymbolId == -10)
            {
                extraSymbolId = GetUniqueExtraSymbol(manualSettings.ToArray(), _extraSymbolSchemes.GetActiveScheme());
            }

            bool isLineStyleSettingDefined;
            var lineSettings = AutoGenerateLineSettings(axis, yVariableIndex, zone, curveIndex, out isLineStyleSettingDefined);

            if (!isLineStyleSettingDefined)
            {
                lineSettings = GetUniqueLineStyle(manualSettings.ToArray(), _lineStyleSchemes.GetActiveScheme());
            }

            // The multiplier is applied after the unique choice, so a copied entry built with base
            // thickness keeps its plain width.
            if (!useBaseLineThickness)
            {
                lineSettings = ApplyLineThicknessMultiplier(lineSettings);
            }

            return new GraphCurveDisplaySettings(color, lineSettings, symbolId, extraSymbolId, this);
        }

        /// <summary>
        /// True when at least one automatic selection includes all bits of curveStyleSetting. Every
        /// entry is checked; there is no early exit.
        /// </summary>
        private bool IsStyleSettingInUse(CurveStyleSettings curveStyleSetting)
        {
            var settingsInUse = false;

            var options = AutoCurveSettings;
            for (int x = 0; x < options.Count; x++)
            {
                if ((options[x] & curveStyleSetting) == curveStyleSetting)
                {
                    settingsInUse = true;
                }
            }

            return settingsInUse;
        }

        private GraphCurveDisplaySettings GetManualDisplaySettings(IAxis axis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix, bool useBaseLineThickness)
        {
            // The curve's overall position selects its manual entry. When the active manual scheme
            // is too short it is grown first, so reading settings can add entries, with no undo
            // step or event.
            int itemIndex = GetManualIndex(axis, yVariableIndex, graphResultsMatrix);

            StyleScheme<CurveSettings> manualSchemeList = ManualSchemes.GetActiveScheme();

            Color color = ManualFallBackColor;
            int symbolId = -1;
            int extraSymbolId = -1;
            bool rightAxisValues = false;
            LineSettings lineStyle = ManualFallBackLineStyle;

            if (manualSchemeList != null)
            {
                if (!(itemIndex < manualSchemeList.Count))
                {
                    AddToManualScheme(manualSchemeList, itemIndex);
                }

                if ((ManualUsingStyles & CurveStyleSettings.Color) != 0)
                {
                    color = manualSchemeList.GetValueWrapped(itemIndex).Color;
                }
                if ((ManualUsingStyles & CurveStyleSettings.Symbol) != 0)
                {
                    symbolId = manualSchemeList.GetValueWrapped(itemIndex).SymbolId;
                }
                if ((ManualUsingStyles & CurveStyleSettings.ExtraSymbol) != 0)
                {
                    extraSymbolId = manualSchemeList.GetValueWrapped(itemIndex).ExtraSymbolId;
                }
                if ((ManualUsingStyles & CurveStyleSettings.LineStyle) != 0)
                {
                    lineStyle = manualSchemeList.GetValueWrapped(itemIndex).LineStyle;
                }

                // After growth the entry exists, and its IsContinuousCurve value is passed on as
                // rightAxisValues.
                if (itemIndex < manualSchemeList.Count)
                    rightAxisValues = manualSchemeList.GetValue(itemIndex).IsContinuousCurve;
            }

            if(!useBaseLineThickness)
            {
                lineStyle = ApplyLineThicknessMultiplier(lineStyle);
            }

            return new GraphCurveDisplaySettings(color, lineStyle, symbolId, extraSymbolId, rightAxisValues, this);
        }

        // Adds entries to manual scheme if the curve count exceeds the count of entries in the scheme.
        private void AddToManualScheme(StyleScheme<CurveSettings> currentManualScheme, int overallIndex)
        {
            // Grows the manual scheme up to overallIndex, one entry per loop. Each new entry
            // takes, for each kind, the first active-scheme value that no existing entry uses.
            // Values are re-read on every loop, so each new entry counts as used for the next.
            // Example: 3 entries and overallIndex 5 add entries 3, 4 and 5.
            StyleScheme<Color> colorScheme = _colorSchemes.GetActiveScheme();
            StyleScheme<int> symbolScheme = _symbolSchemes.GetActiveScheme();
            StyleScheme<int> extraSymbolScheme = _extraSymbolSchemes.GetActiveScheme();
            StyleScheme<LineSettings> lineStyleScheme = _lineStyleSchemes.GetActiveScheme();

            while (currentManualScheme.Count <= overallIndex)
            {
                Color color = GetUniqueColor(currentManualScheme.Values, colorScheme);
                int symbolId = GetUniqueSymbol(currentManualScheme.Values, symbolScheme);
                int extraSymbolId = GetUniqueExtraSymbol(currentManualScheme.Values, extraSymbolScheme);
                LineSettings lineSettings = GetUniqueLineStyle(currentManualScheme.Values, lineStyleScheme);
                currentManualScheme.Add(new CurveSettings(color, symbolId, extraSymbolId, lineSettings));
            }
        }

        /// <summary>
        /// Tries the given scheme, then CustomColors.SelectableColors, for a color no entry uses.
        /// If none is free, or the choice is White, the scheme's first color is used, or Black when
        /// the scheme is empty.
        /// </summary>
        private static Color GetUniqueColor(CurveSettings[] currentManualScheme, StyleScheme<Color> colorScheme)
        {
            Color color = CheckSchemeColorsUsed(currentManualScheme, colorScheme);
            if (color.Equals(Color.Empty))
            {
                // See if we can find it in the custom colors
                color = CheckSchemeColorsUsed(currentManualScheme, CustomColors.SelectableColors);
            }
            if (color.Equals(Color.Empty) || color == Color.White)
            {
                color = colorScheme.Count > 0 ? colorScheme.GetValue(0) : Color.Black;
            }
            return color;
        }

        /// <summary>
        /// Color.Empty marks that no color is free, which is what GetUniqueColor tests for.
        /// </summary>
        private static Color CheckSchemeColorsUsed(CurveSettings[] currentManualScheme, IEnumerable<Color> colorScheme)
        {
            Color color = Color.Empty;
            foreach (Color schemeColor in colorScheme)
            {
                if (!IsColorUsedInManualScheme(currentManualScheme, schemeColor))
                {
                    color = schemeColor;
                    break;
                }
            }
            return color;
        }

        /// <summary>
        /// Null entries are skipped, and matching uses CustomColors.ColorEquals rather than ==.
        /// </summary>
        private static bool IsColorUsedInManualScheme(IEnumerable<CurveSettings> currentManualScheme, Color schemeColor)
        {
            bool colorFound = false;
            foreach (CurveSettings settings in currentManualScheme)
            {
                if (settings != null)
                {
                    if (CustomColors.ColorEquals(settings.Color, schemeColor))
                    {
                        colorFound = true;
                        break;
                    }
                }
            }
            return colorFound;
        }

        /// <summary>
        /// Search order: the given scheme; then all Custom and Standard symbol ids, including this
        /// object's custom symbols; then the scheme's first id, or -1 when the scheme is empty.
        /// </summary>
        private int GetUniqueSymbol(CurveSettings[] currentManualScheme, StyleScheme<int> symbolScheme)
        {
            bool found;

            int symbolId = CheckSymbolUsedInScheme(currentManualScheme, symbolScheme, out found);

            if (!found)
            {
                symbolId = CheckSymbolUsedInScheme(currentManualScheme, GraphSymbol.GetSymbolIds(GraphSymbol.GraphSymbolTypes.Custom | GraphSymbol.GraphSymbolTypes.Standard, CustomSymbols), out found);
            }

            if (!found)
            {
                symbolId = symbolScheme.Count > 0 ? symbolScheme.GetValue(0) : -1;
            }
            return symbolId;
        }

        /// <summary>
        /// Returns the first id in symbolScheme that no non-null entry uses, with symbolFound true.
        /// When every id is taken it returns -1 with symbolFound false. Each candidate is checked
        /// against every entry.
        /// </summary>
        private static int CheckSymbolUsedInScheme(CurveSettings[] currentManualScheme, IEnumerable<int> symbolScheme, out bool symbolFound)
        {
            symbolFound = false;
            int symbolIdResult = -1;

            foreach (int symbolId in symbolScheme)
            {
                bool symbolFound2 = false;
                foreach (CurveSettings settings in currentManualScheme)
                {
                    if (settings != null)
                    {
                        if (settings.SymbolId == symbolId)
                        {
                            symbolFound2 = true;
                            break;
                        }
                    }
                }
                if (!symbolFound2)
                {
                    symbolIdResult = symbolId;
                    symbolFound = true;
                    break;
                }
            }

            return symbolIdResult;
        }

        /// <summary>
        /// Same search as GetUniqueSymbol over extra symbol ids, with Digit and Letter ids as the
        /// second pool.
        /// </summary>
        private int GetUniqueExtraSymbol(CurveSettings[] currentManualScheme, StyleScheme<int> symbolScheme)
        {
            bool found;

            int symbolId = CheckExtraSymbolUsedInScheme(currentManualScheme, symbolScheme, out found);

            if (!found)
            {
                symbolId = CheckExtraSymbolUsedInScheme(currentManualScheme, GraphSymbol.GetSymbolIds(GraphSymbol.GraphSymbolTypes.Digit | GraphSymbol.GraphSymbolTypes.Letter, CustomSymbols), out found);
            }

            if (!found)
            {
                symbolId = symbolScheme.Count > 0 ? symbolScheme.GetValue(0) : -1;
            }
            return symbolId;
        }

        private static int CheckExtraSymbolUsedInScheme(CurveSettings[] currentManualScheme, IEnumerable<int> symbolScheme, out bool symbolFound)
        {
            symbolFound = false;
            int symbolIdResult = -1;

            foreach (int symbolId in symbolScheme)
            {
                bool symbolFound2 = false;
                foreach (CurveSettings settings in currentManualScheme)
                {
                    if (settings != null)
                    {
                        if (settings.ExtraSymbolId == symbolId)
                        {
                            symbolFound2 = true;
                            break;
                        }
                    }
                }
                if (!symbolFound2)
                {
                    symbolIdResult = symbolId;
                    symbolFound = true;
                    break;
                }
            }

            return symbolIdResult;
        }

        /// <summary>
        /// Search order: the given scheme, then DefaultLineStyleScheme, then the scheme's first
        /// entry, or ThinSolid when the scheme is empty. Entries are compared with ==.
        /// </summary>
        private static LineSettings GetUniqueLineStyle(CurveSettings[] currentManualScheme, StyleScheme<LineSettings> lineStyleScheme)
        {
            bool found;

            var lineSetting = CheckLineStyleUsedInScheme(currentManualScheme, lineStyleScheme, out found);

            if (!found)
            {
                lineSetting = CheckLineStyleUsedInScheme(currentManualScheme, DefaultLineStyleScheme, out found);
            }

            if (!found)
            {
                lineSetting = lineStyleScheme.Count > 0 ? lineStyleScheme.GetValue(0) : LineSettings.ThinSolid;
            }
            return lineSetting;
        }

        /// <summary>
        /// When every line style is taken, ThinSolid is returned with lineStyleFound false.
        /// </summary>
        private static LineSettings CheckLineStyleUsedInScheme(CurveSettings[] currentManualScheme, IEnumerable<LineSettings> lineStyleScheme, out bool lineStyleFound)
        {
            lineStyleFound = false;
            LineSettings lineStyleResult = LineSettings.ThinSolid;

            foreach (LineSettings lineSetting in lineStyleScheme)
            {
                bool lineStyleFound2 = false;
                foreach (CurveSettings settings in currentManualScheme)
                {
                    if (settings != null)
                    {
                        if (settings.LineStyle == lineSetting)
                        {
                            lineStyleFound2 = true;
                            break;
                        }
                    }
                }
                if (!lineStyleFound2)
                {
                    lineStyleResult = lineSetting;
                    lineStyleFound = true;
                    break;
                }
            }

            return lineStyleResult;
        }

        /// <summary>
        /// Overall position of a curve among all curves, found by walking the graph's curves in
        /// order. Each displayed, non-special matrix before the target adds its curve count over
        /// all y axes. At the target, its counts up to the axis and up to the variable are added
        /// and the walk stops. Example: two earlier matrices adding 3 each, then 2 and 1 at the
        /// target, give 9.
        /// </summary>
        public int GetManualIndex(IAxis axis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix)
        {
            int index = 0;

            if (_curves == null)
                return index;

            // Entries that are not GraphResultsMatrix are skipped. A target that is never found
            // leaves the sum over all counted matrices.
            foreach (IGraphResultsMatrix matrix in _mainGraph.Curves)
            {
                var resultMatrix = matrix as GraphResultsMatrix;

                if (resultMatrix != null)
                {
                    // The target test comes before the Displayed check, so a hidden target still
                    // gets a position.
                    if (graphResultsMatrix == resultMatrix)
                    {
                        index += _mainGraph.GetCurveCountUpToAxis(resultMatrix, axis.Index) +
                                 _mainGraph.GetCurveCountUpToVariableOnAxis(resultMatrix, axis, yVariableIndex);

                        break;
                    }

                    if (resultMatrix.Displayed && !resultMatrix.IsSpecialCurve)
                    {
                        index += _mainGraph.GetCurveCountUpToAxis(resultMatrix, _mainGraph.AxesY.Length);
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Sets the specified variable's color.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="variableIndex">The variable index.</param>
        /// <param name="color">The color.</param>
        public void SetAutomaticColorFromAxis(IAxis axis, int variableIndex, Color color)
        {
            // Writes into the active color scheme at the variable's global position, and only when
            // the variable selection includes Color. Unlike SetSchemeColor, this does not set the
            // scheme-changed flag.
            if (IsAutomaticColorInUse)
            {
                int itemIndex = _mainGraph.GetVariableCountUpToAxis(axis.Index) + variableIndex;
                StyleScheme<Color> activeScheme = ColorSchemes.GetActiveScheme();

                // The change is compared at itemIndex, and the undo comparison value is taken at
                // itemIndex too. Keep both if either changes.
                if (ColorChanged(activeScheme.GetValueWrapped(itemIndex), color, @"VariableColor"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"VariableColor", activeScheme.GetValueWrapped(itemIndex));

                    activeScheme.SetValue(itemIndex, color);
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Sets the specified variable's symbol id.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="variableIndex">The variable index.</param>
        /// <param name="symbolId">The symbolId.</param>
        public void SetAutomaticSymbolFromAxis(IAxis axis, int variableIndex, int symbolId)
        {
            // Same as SetAutomaticColorFromAxis for symbol ids; it requires Symbol in the variable
            // selection.
            if (IsAutomaticSymbolIdInUse)
            {
                int itemIndex = _mainGraph.GetVariableCountUpToAxis(axis.Index) + variableIndex;
                var symbolScheme = SymbolSchemes.GetActiveScheme();
                if (SymbolIdChanged(symbolScheme.GetValueWrapped(itemIndex), symbolId, @"VariableSymbol"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"VariableSymbol", symbolScheme.GetValueWrapped(variableIndex));

                    symbolScheme.SetValue(itemIndex, symbolId);
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Sets the specified variable's LineStyle.
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="variableIndex">The variable index.</param>
        /// <param name="lineStyle">The lineStyle.</param>
        public void SetAutomaticLineStyleFromAxis(IAxis axis, int variableIndex, LineSettings lineStyle)
        {
            // Same pattern for line styles; it requires LineStyle in the variable selection.
            if (IsAutomaticLineStyleInUse)
            {
                int itemIndex = _mainGraph.GetVariableCountUpToAxis(axis.Index) + variableIndex;
                StyleScheme<LineSettings> activeScheme = LineStyleSchemes.GetActiveScheme();

                if (LineStyleChanged(activeScheme.GetValueWrapped(itemIndex), lineStyle, @"VariableLineStyle"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"VariableLineStyle", activeScheme.GetValueWrapped(variableIndex));

                    activeScheme.SetValue(itemIndex, lineStyle);
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Gets the color shown for a variable on an axis, or Color.Empty if the curves of the variable differ.
        /// </summary>
        public Color GetAxisColor(IAxis axis, int yVariableIndex)
        {
            // Automatic mode asks the active color scheme. Manual mode gives the variable's common
            // manual color when manual colors are in use, and Color.Empty otherwise.
            Color color;
            if (_autoGenerateStyle)
            {
                color = GetAutomaticAxisColor(axis, yVariableIndex);
            }
            else
            {
                color = (ManualUsingStyles & CurveStyleSettings.Color) != 0 ? GetManualAxisColor(axis, yVariableIndex) : Color.Empty;
            }
            return color;
        }

        private Color GetManualAxisColor(IAxis axis, int yVariableIndex)
        {
            // Walks the graph curves in order, counting non-special curves to get each curve's
            // manual position, and compares the colors of the curves on this axis and variable.
            // All equal gives that color; any difference, or no matching curve, gives Color.Empty.
            // A null curve throws.
            bool allSame = true;
            Color color = Color.Empty;
            int index = 0;
            bool first = true;
            List<IGraphCurve> curves = _mainGraph.GetGraphCurves();
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();

            foreach (IGraphCurve curve in curves)
            {
                CheckParameter.ForNull(curve, null);
                if (!curve.GraphResultsMatrix.IsSpecialCurve)
                {
                    if (curve.YAxis.Axis == axis && curve.YAxis.VariableIndex == yVariableIndex)
                    {
                        if (first)
                        {
                            color = activeScheme.GetValueWrapped(index).Color;
                            first = false;
                        }
                        else
                        {
                            if (color != activeScheme.GetValueWrapped(index).Color)
                            {
                                allSame = false;
                                break;
                            }
                        }
                    }
                    index++;
                }
            }
            return allSame ? color : Color.Empty;
        }

        /// <summary>
        /// Black unless the variable selection includes Color. Otherwise it is the entry at the
        /// variable's global position, wrapped by the scheme length: position 17 with 16 colors
        /// gives entry 1.
        /// </summary>
        private Color GetAutomaticAxisColor(IAxis axis, int yVariableIndex)
        {
            Color color = Color.Black;
            if (IsAutomaticColorInUse)
            {
                int itemIndex = _mainGraph.GetVariableCountUpToAxis(axis.Index) + yVariableIndex;
                color = ColorSchemes.GetActiveScheme().Values[itemIndex % ColorSchemes.GetActiveScheme().Count];
            }
            return color;
        }

        private bool IsAutomaticColorInUse
        {
            get { return GetSettingForVariable(CurveStyleSettings.Color) == CurveStyleSettings.Color; }
        }

        /// <summary>
        /// Returns settingToTest when the variable selection includes all of its bits, and None
        /// otherwise; the in-use properties compare the result with the tested flag.
        /// </summary>
        private CurveStyleSettings GetSettingForVariable(CurveStyleSettings settingToTest)
        {
            CurveStyleSettings setting = CurveStyleSettings.None;
            if ((AutoCurveSettings.AutomaticVariableSelection & settingToTest) == settingToTest)
            {
                setting = settingToTest;
            }
            return setting;
        }

        /// <summary>
        /// Gets the symbol id shown for a variable on an axis, or -1 if the curves of the variable differ.
        /// </summary>
        public int GetAxisSymbol(IAxis axis, int yVariableIndex)
        {
            // -1 stands for no symbol. Automatic mode asks the schemes; manual mode asks the
            // manual entries when manual symbols are in use.
            int symbolId = -1;
            if (_autoGenerateStyle)
            {
                symbolId = GetAutomaticAxisSymbolId(axis, yVariableIndex);
            }
            else
            {
                if ((ManualUsingStyles & CurveStyleSettings.Symbol) != 0)
                {
                    symbolId = GetManualAxisSymbolId(axis, yVariableIndex, symbolId);
                }
            }
            return symbolId;
        }

        /// <summary>
        /// Here the index counts only non-special curves, like GetManualAxisColor.
        /// </summary>
        private int GetManualAxisSymbolId(IAxis axis, int yVariableIndex, int symbolId)
        {
            // symbolId comes in as the value returned when no curve matches. Differing symbols
            // among the matching curves give -1.
            bool allSame = true;
            int index = 0;
            bool first = true;
            List<IGraphCurve> curves = _mainGraph.GetGraphCurves();
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();

            foreach (IGraphCurve curve in curves)
            {
                CheckParameter.ForNull(curve, null);
                if (curve.YAxis.Axis == axis && curve.YAxis.VariableIndex == yVariableIndex)
                {
                    if (!curve.GraphResultsMatrix.IsSpecialCurve)
                    {
                        int curveSymbolId = activeScheme.GetValueWrapped(index).SymbolId;
                        if (first)
                        {
                            symbolId = curveSymbolId;
                            first = false;
                        }
                        else
                        {
                            if (!(symbolId == curveSymbolId))
                            {
                                allSame = false;
                                break;
                            }
                        }
                    }
                }
                if (!curve.GraphResultsMatrix.IsSpecialCurve)
                    index++;
            }
            if (!allSame)
            {
                symbolId = -1;
            }
            return symbolId;
        }

        /// <summary>
        /// Uses the symbol scheme when the variable selection includes Symbol, else the extra
        /// symbol scheme when it includes ExtraSymbol, else returns -1.
        /// </summary>
        private int GetAutomaticAxisSymbolId(IAxis axis, int yVariableIndex)
        {
            int symbolId = -1;
            if (IsAutomaticSymbolIdInUse)
            {
                int itemIndex = _mainGraph.GetVariableCountUpToAxis(axis.Index) + yVariableIndex;
                symbolId = SymbolSchemes.GetActiveScheme().GetValueWrapped(itemIndex);
            }
            else if (IsAutomaticExtraSymbolIdInUse)
            {
                int itemIndex = _mainGraph.GetVariableCountUpToAxis(axis.Index) + yVariableIndex;
                symbolId = ExtraSymbolSchemes.GetActiveScheme().GetValueWrapped(itemIndex);
            }
            return symbolId;
        }

        private bool IsAutomaticSymbolIdInUse
        {
            get { return GetSettingForVariable(CurveStyleSettings.Symbol) == CurveStyleSettings.Symbol; }
        }

        private bool IsAutomaticExtraSymbolIdInUse
        {
            get { return GetSettingForVariable(CurveStyleSettings.ExtraSymbol) == CurveStyleSettings.ExtraSymbol; }
        }

        /// <summary>
        /// Gets the line style shown for a variable on an axis.
        /// </summary>
        public LineSettings GetAxisLineStyle(IAxis axis, int yVariableIndex)
        {
            // ThinSolid seeds the manual search, and is the result when no curve matches or their
            // line styles differ.
            LineSettings lineSettings = LineSettings.ThinSolid;
            return _autoGenerateStyle ? GetAutomaticAxisLineStyle(axis, yVariableIndex) : GetManualAxisLineStyle(axis, yVariableIndex, lineSettings);
        }

        private LineSettings GetManualAxisLineStyle(IAxis axis, int yVariableIndex, LineSettings lineSettings)
        {
            bool allSame = true;
            int index = 0;
            bool first = true;
            List<IGraphCurve> curves = _mainGraph.GetGraphCurves();
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();

            foreach (IGraphCurve curve in curves)
            {
                CheckParameter.ForNull(curve, null);
                if (curve.YAxis.Axis == axis && curve.YAxis.VariableIndex == yVariableIndex)
                {
                    if (!curve.GraphResultsMatrix.IsSpecialCurve)
                    {
                        if (first)
                        {
                            lineSettings = activeScheme.GetValueWrapped(index).LineStyle;
                            first = false;
                        }
                        else
                        {
                            if (lineSettings != activeScheme.GetValueWrapped(index).LineStyle)
                            {
                                allSame = false;
                                break;
                            }
                        }
                    }
                }
                if (!curve.GraphResultsMatrix.IsSpecialCurve)
                    index++;
            }
            if (!allSame)
            {
                lineSettings = LineSettings.ThinSolid;
            }
            return lineSettings;
        }

        /// <summary>
        /// ThinSolid unless the variable selection includes LineStyle.
        /// </summary>
        private LineSettings GetAutomaticAxisLineStyle(IAxis axis, int yVariableIndex)
        {
            LineSettings lineSettings = LineSettings.ThinSolid;
            if (IsAutomaticLineStyleInUse)
            {
                int itemIndex = _mainGraph.GetVariableCountUpToAxis(axis.Index) + yVariableIndex;
                lineSettings = LineStyleSchemes.GetActiveScheme().GetValueWrapped(itemIndex);
            }
            return lineSettings;
        }

        private bool IsAutomaticLineStyleInUse
        {
            get { return GetSettingForVariable(CurveStyleSettings.LineStyle) == CurveStyleSettings.LineStyle; }
        }

        public bool IsValidExtraSymbolCount(int count)
        {
            return SymbolSettings.IsValidExtraSymbolCount(count);
        }

        public bool IsValidSymbolSize(int size)
        {
            return SymbolSettings.IsValidSymbolSize(size);
        }

        /// <summary>
        /// Negative ids pass, since -1 stands for no symbol throughout this class. Any other id
        /// must have a GraphSymbol type other than None.
        /// </summary>
        private static bool IsValidSymbolId(int symbolId)
        {
            return symbolId < 0 || GraphSymbol.GetSymbolType(symbolId) != GraphSymbol.GraphSymbolTypes.None;
        }

        private static void CheckSymbolId(int symbolId)
        {
            if (!IsValidSymbolId(symbolId))
            {
                string message = string.Format(Resources.CurveFailure, @"The symbol id is not a valid symbol.");
                throw new ArgumentOutOfRangeException(@"symbolId", symbolId, message);
            }
        }

        /// <summary>
        /// Special-curve and override changes notify listeners without repositioning and without an
        /// undo command of their own.
        /// </summary>
        private void SpecialCurveSettingsSettingsChanged(object sender, EventArgs e)
        {
            OnSettingsChanged(RepositionObjects.No, ForceUpdate.No);
        }

        private void CurveOverridesCurveSettingsChanged(object sender, EventArgs e)
        {
            OnSettingsChanged(RepositionObjects.No, ForceUpdate.No);
        }

        /// <summary>
        /// Scheme edits change the display only in automatic mode, because manual mode reads the
        /// manual scheme, so only then is an extra notification sent.
        /// </summary>
        private void RaiseEventIfAutogenerateStyle()
        {
            if (_autoGenerateStyle)
            {
                OnSettingsChanged(RepositionObjects.No, ForceUpdate.No);
            }
        }

        /// <summary>
        /// Raises SettingsChanged, then reports command to the main graph as an action; both are
        /// skipped while notifications are suppressed. command can be null when a caller chose not
        /// to record undo.
        /// </summary>
        private void OnSettingsChanged(GraphCommand command, RepositionObjects repositionObjects, ForceUpdate forceUpdate = ForceUpdate.No)
        {
            OnSettingsChanged(repositionObjects, forceUpdate);

            if (!_ignoreSettingsChanged)
            {
                if (_mainGraph != null)
                {
                    _mainGraph.OnActionOccurred(new GraphCommandEventArgs(command));
                }
            }
        }

        public void OnSettingsChanged(RepositionObjects repositionObjects, ForceUpdate forceUpdate = ForceUpdate.No)
        {
            if (!_ignoreSettingsChanged)
            {
                // Copying the delegate to a local before testing it keeps the call from using a
                // handler list that is emptied between the test and the call.
                EventHandler<CurvesDisplayEventArgs> temp = SettingsChanged;
                if (temp != null)
                {
                    temp(this, new CurvesDisplayEventArgs(repositionObjects, forceUpdate));
                }
            }
        }

        /// <summary>
        /// Fills the active manual scheme with one entry per non-special graph curve, computed from
        /// the automatic rules at base line thickness so that the multiplier is not applied twice
        /// later. Passing the growing list lets kinds the rules leave unset pick values not yet
        /// used. With no such curves the scheme is left unchanged.
        /// </summary>
        private void InitializeManualSettings()
        {
            var settingsList = new List<CurveSettings>();
            var curves = _mainGraph.GetGraphCurves();
            foreach (IGraphCurve curve in curves)
            {
                if (!curve.GraphResultsMatrix.IsSpecialCurve)
                {
                    var settings = AutoGenerateDisplaySettingsAll(curve.YAxis.Axis, curve.YAxis.VariableIndex, curve.GraphResultsMatrix, true, settingsList);
                    if (settings != null)
                    {
                        settingsList.Add(new CurveSettings(settings.Color, settings.SymbolId, settings.ExtraSymbolId, settings.LineSettings));
                    }
                    else
                    {
                        settingsList.Add(new CurveSettings(Color.Black, -1, -1, LineSettings.ThinSolid));
                    }
                }
            }

            if (settingsList.Count > 0)
            {
                ManualSchemes[ManualSchemes.ActiveIndex] = new StyleScheme<CurveSettings>(ManualSchemes.GetActiveScheme().Name, settingsList);
            }

            // Manual mode then applies the same kinds the automatic selections used. This goes
            // through the ManualUsingStyles setter, so it records its own undo step.
            ManualUsingStyles = AutomaticFileSelection | AutomaticZoneSelection | AutomaticVariableSelection;
        }

        /// <summary>
        /// Same positional Matches comparison as the scheme lists, over manual schemes.
        /// </summary>
        private bool ManualSchemesChanged(ManualSettings manualSettings)
        {
            bool flag = false;

            if (_manualSettings.Count == manualSettings.Count)
            {
                for (int i = 0; i < _manualSettings.Count; i++)
                {
                    StyleScheme<CurveSettings> sourceScheme = manualSettings.GetManualScheme(i);
                    StyleScheme<CurveSettings> thisScheme = GetManualScheme(i);

                    if (!sourceScheme.Matches(thisScheme))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Copies automatic styles into the manual scheme only on a real switch from automatic to
        /// manual with copying requested; other calls just set the flag. No undo step or event is
        /// produced.
        /// </summary>
        private void LocalSetAutoGenerateStyle(bool value, bool doCopyAutoToManual = true)
        {
            if ((_autoGenerateStyle && !value) && doCopyAutoToManual)
            {
                InitializeManualSettings();
            }

            _autoGenerateStyle = value;
        }

        #endregion Methods

        #region Manual Scheme

        public int ManualSchemeCount
        {
            get { return _manualSettings.Count; }
        }

        public StyleScheme<CurveSettings> GetManualScheme(int index)
        {
            return _manualSettings.GetManualScheme(index);
        }

        public StyleSchemeList<CurveSettings> ManualSchemes
        {
            get { return _manualSettings.ManualSchemes; }
        }

        /// <summary>
        /// Unlike the other Set*Schemes methods, this sets the active index directly without
        /// comparing schemes.
        /// </summary>
        public void SetManualSchemes(StyleSchemeList<CurveSettings> value, int selectedIndex)
        {
            CheckParameter.ForNull(value, null);
            GraphCommandAutoStore command = StartChangeSettings(@"CurveUserManualSchemes", null);
            _manualSettings.ManualSchemes = value;
            ManualSettings.ManualSchemes.ActiveIndex = selectedIndex;
            CompleteChangeSettings(command, RepositionObjects.No);
            ManualSchemeChanged = true;
        }

        internal ManualSettings ManualSettings
        {
            get { return _manualSettings; }
        }

        public bool ManualSchemeChanged
        {
            get { return HasSchemeChanged(CurveStyleSettings.Manual); }
            set { SetSchemeChanged(CurveStyleSettings.Manual, value); }
        }

        /// <summary>
        /// Selects the specified manual scheme.
        /// </summary>
        /// <param name="scheme">Scheme to select.</param>
        public void SelectManualScheme(StyleScheme<CurveSettings> scheme)
        {
            // Same prefix comparison as SelectColorScheme over manual entries, but always recorded
            // for undo.
            CheckParameter.ForNull(scheme, null);

            CurveSettings[] settings = scheme.Values;
            bool flag = false;
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            if (activeScheme != null)
            {
                for (int i = 0; i < settings.Length; i++)
                {
                    if (i < activeScheme.Count)
                    {
                        if (activeScheme.Values[i] != settings[i])
                        {
                            flag = true;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = StartChangeSettings(@"CurveManualScheme", null);
                int index = ManualSchemes.FindScheme(scheme.Id);
                ManualSchemes.ActiveIndex = index >= 0 ? index : 0;
                CompleteChangeSettings(command, RepositionObjects.No);
            }
        }

        public int ManualSettingsCount
        {
            get { return ManualSchemes.GetActiveScheme().Count; }
        }

        /// <summary>
        /// Reads through GetValueWrapped, so indices past the end do not grow the scheme, unlike
        /// GetManualSettingWithExtend.
        /// </summary>
        public CurveSettings GetManualSettings(int index)
        {
            return ManualSchemes.GetActiveScheme().GetValueWrapped(index);
        }


        /// <summary>
        /// Sets the CurveSettings for a given index in the collection.
        /// </summary>
        /// <param name="index">Index of color.</param>
        /// <param name="settings">CurveSettings.</param>
        public void SetManualSettings(int index, CurveSettings settings)
        {
            // Only existing positions are replaced, as one undo step, when the new settings differ
            // under !=.
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            // only allow for index matches, otherwise this will add a new entry
            if (index < activeScheme.Count)
            {
                if (activeScheme.GetValueWrapped(index) != settings)
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveManualSettings", null);
                    activeScheme.SetValue(index, settings);
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        /// <summary>
        /// Sets the manual color.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="color">The color.</param>
        public void SetManualColor(int index, Color color)
        {
            // There is no bounds check here. An index past the end reaches
            // SetManualColorNoCommand, which starts from CurveSettings.BlackLine and passes the
            // result to SetValue.
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();

            if (ColorChanged(activeScheme.GetValueWrapped(index).Color, color, @"CurveColor"))
            {
                GraphCommandAutoStore command = StartChangeSettings(@"CurveColor", activeScheme.GetValueWrapped(index).Color);
                SetManualColorNoCommand(index, color, activeScheme);
                CompleteChangeSettings(command, RepositionObjects.No);
            }
        }

        private static void SetManualColorNoCommand(int index, Color color, StyleScheme<CurveSettings> currentManualScheme)
        {
            // only allow for index matches, otherwise this will add a new entry
            CurveSettings settings = index < currentManualScheme.Count ? currentManualScheme.GetValue(index) : CurveSettings.BlackLine;
            settings.Color = color;
            currentManualScheme.SetValue(index, settings);
        }

        /// <summary>
        /// Sets the manual colors.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        public void SetManualColors(StyleScheme<Color> scheme)
        {
            // Applies a color scheme to the manual entries position by position, as one undo step,
            // and only when some position in the common prefix differs. Entries past the scheme's
            // length, and colors past the manual scheme's length, are left alone: 16 colors over 5
            // entries change those 5 entries.
            Color[] colors = scheme.Values;
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            bool flag = false;
            for (int i = 0; i < colors.Length; i++)
            {
                if (i < activeScheme.Count)
                {
                    if (activeScheme.GetValue(i).Color != colors[i])
                    {
                        flag = true;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = StartChangeSettings(@"CurveColorScheme", null);
                for (int i = 0; i < colors.Length; i++)
                {
                    if (i < activeScheme.Count)
                    {
                        CurveSettings settings = activeScheme.GetValue(i);
                        settings.Color = colors[i];
                        activeScheme.SetValue(i, settings);
                    }
                    else
                    {
                        break;
                    }
                }
                CompleteChangeSettings(command, RepositionObjects.No);
            }
        }

        /// <summary>
        /// Sets the manual symbolId.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="symbolId">The symbolId.</param>
        public void SetManualSymbolId(int index, int symbolId)
        {
            // Unlike SetManualColor, indices past the end are ignored.
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            if (index < activeScheme.Count)
            {
                if (SymbolIdChanged(activeScheme.GetValueWrapped(index).SymbolId, symbolId, @"CurveSymbol"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveSymbol", activeScheme.GetValueWrapped(index).SymbolId);
                    SetManualSymbolIdNoCommand(index, symbolId, activeScheme);
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        private static void SetManualSymbolIdNoCommand(int index, int symbolId, StyleScheme<CurveSettings> currentManualScheme)
        {
            CurveSettings settings = currentManualScheme.GetValue(index);
            settings.SymbolId = symbolId;
            currentManualScheme.SetValue(index, settings);
        }

        /// <summary>
        /// Sets the manual symbol ids.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        public void SetManualSymbolIds(StyleScheme<int> scheme)
        {
            // Same two-pass prefix update as SetManualColors, for symbol ids.
            CheckParameter.ForNull(scheme, null);

            bool flag = false;
            int[] symbols = scheme.Values;
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            for (int i = 0; i < symbols.Length; i++)
            {
                if (i < activeScheme.Count)
                {
                    if (activeScheme.GetValue(i).SymbolId != symbols[i])
                    {
                        flag = true;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = StartChangeSettings(@"CurveSymbolScheme", null);
                for (int i = 0; i < symbols.Length; i++)
                {
                    if (i < activeScheme.Count)
                    {
                        CurveSettings settings = activeScheme.GetValue(i);
                        settings.SymbolId = symbols[i];
                        activeScheme.SetValue(i, settings);
                    }
                    else
                    {
                        break;
                    }
                }
                CompleteChangeSettings(command, RepositionObjects.No);
            }
        }

        /// <summary>
        /// Sets the manual extra symbolId.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="symbolId">The symbolId.</param>
        public void SetManualExtraSymbolId(int index, int symbolId)
        {
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            if (index < activeScheme.Count)
            {
                if (SymbolIdChanged(activeScheme.GetValueWrapped(index).ExtraSymbolId, symbolId, @"CurveExtraSymbol"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveExtraSymbol", activeScheme.GetValueWrapped(index).ExtraSymbolId);
                    SetManualExtraSymbolIdNoCommand(index, symbolId, activeScheme);
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        private static void SetManualExtraSymbolIdNoCommand(int index, int symbolId, StyleScheme<CurveSettings> currentManualScheme)
        {
            CurveSettings settings = currentManualScheme.GetValue(index);
            settings.ExtraSymbolId = symbolId;
            currentManualScheme.SetValue(index, settings);
        }

        /// <summary>
        /// Sets the manual extra symbol ids.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        public void SetManualExtraSymbolIds(StyleScheme<int> scheme)
        {
            // Same two-pass update, for extra symbol ids; it uses the CurveSymbolScheme undo text.
            CheckParameter.ForNull(scheme, null);

            bool flag = false;
            int[] symbols = scheme.Values;
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            for (int i = 0; i < symbols.Length; i++)
            {
                if (i < activeScheme.Count)
                {
                    if (activeScheme.GetValue(i).ExtraSymbolId != symbols[i])
                    {
                        flag = true;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = StartChangeSettings(@"CurveSymbolScheme", null);
                for (int i = 0; i < symbols.Length; i++)
                {
                    if (i < activeScheme.Count)
                    {
                        CurveSettings settings = activeScheme.GetValue(i);
                        settings.ExtraSymbolId = symbols[i];
                        activeScheme.SetValue(i, settings);
                    }
                    else
                    {
                        break;
                    }
                }
                CompleteChangeSettings(command, RepositionObjects.No);
            }
        }

        /// <summary>
        /// Sets the manual line style.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="lineStyle">The LineStyle.</param>
        public void SetManualLineStyle(int index, LineSettings lineStyle)
        {
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            if (index < activeScheme.Count)
            {
                if (LineStyleChanged(activeScheme.GetValueWrapped(index).LineStyle, lineStyle, @"CurveLineStyle"))
                {
                    GraphCommandAutoStore command = StartChangeSettings(@"CurveLineStyle", activeScheme.GetValueWrapped(index).LineStyle);
                    SetManualLineStyleNoCommand(index, lineStyle, activeScheme);
                    CompleteChangeSettings(command, RepositionObjects.No);
                }
            }
        }

        private static void SetManualLineStyleNoCommand(int index, LineSettings lineStyle, StyleScheme<CurveSettings> currentManualScheme)
        {
            CurveSettings settings = currentManualScheme.GetValue(index);
            settings.LineStyle = lineStyle;
            currentManualScheme.SetValue(index, settings);
        }

        /// <summary>
        /// Sets the manual line styles.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        public void SetManualLineStyles(StyleScheme<LineSettings> scheme)
        {
            // Same two-pass update as SetManualColors, for line styles.
            LineSettings[] lineSettings = scheme.Values;
            bool flag = false;
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            for (int i = 0; i < lineSettings.Length; i++)
            {
                if (i < activeScheme.Count)
                {
                    if (activeScheme.GetValue(i).LineStyle != lineSettings[i])
                    {
                        flag = true;
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            if (flag)
            {
                GraphCommandAutoStore command = StartChangeSettings(@"CurveLineStyleScheme", null);
                for (int i = 0; i < lineSettings.Length; i++)
                {
                    if (i < activeScheme.Count)
                    {
                        CurveSettings settings = activeScheme.GetValue(i);
                        settings.LineStyle = lineSettings[i];
                        activeScheme.SetValue(i, settings);
                    }
                    else
                    {
                        break;
                    }
                }
                CompleteChangeSettings(command, RepositionObjects.No);
            }
        }

        /// <summary>
        /// Changes the IsContinuousCurve flag of one existing entry as one undo step; indices past
        /// the end are ignored.
        /// </summary>
        public void SetManualIsContinuousCurve(int index, bool isContinuous)
        {
            StyleScheme<CurveSettings> activeScheme = ManualSchemes.GetActiveScheme();
            if (index < activeScheme.Count && activeScheme.GetValueWrapped(index).IsContinuousCurve != isContinuous)
            {
                GraphCommandAutoStore command = StartChangeSettings(@"CurveContinuous", null);
                CurveSettings settings = activeScheme.GetValue(index);
                settings.IsContinuousCurve = isContinuous;
                activeScheme.SetValue(index, settings);
                CompleteChangeSettings(command, RepositionObjects.No);
            }
        }

        #endregion Manual Scheme

        #region IWritable Members

        /// <summary>
        /// Current layout version, passed to both the read and the write helper. FastReadContent
        /// receives the version stored in the stream and branches on it.
        /// </summary>
        public byte Version
        {
            get
            {
                return 7;
            }
        }

        #endregion IWritable Members

        #region IObjectBase Members

        /// <summary>
        /// Type id passed to the read and write helpers together with Version.
        /// </summary>
        public short ObjectTypeId
        {
            get
            {
                return 8716;
            }
        }

        /// <summary>
        /// Reads the body in the order FastWriteContent writes it, branching on the stored version.
        /// Most blocks are read only while every earlier block succeeded, and the return value
        /// reports whether all of them did.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool result = true;

            // When defaults are loaded into a graph that already has curves, the content is not
            // read at all and true is returned, so the existing settings stay.
            GraphPresentationLoadInformation gpli = o as GraphPresentationLoadInformation;
            if (gpli != null)
            {
                result = !gpli.IsDefault || 0 == _mainGraph.Curves.Count;
            }

            if (!result)
                return true;

            bool flag = true;

            // The version-1 block is always present; it is read only to move past it.
            ReadVersion1PredefinedValues(reader, log, o);
            _autoGenerateStyle = reader.ReadBoolean();
            // Below version 3 the stored flag is replaced by the default.
            if (thisVersion < 3)
            {
                _autoGenerateStyle = DefaultAutoGenerateStyle;
            }

            // Read into a fresh object and assigned through the AutomaticCurveSettings property,
            // which records an undo step and notifies.
            var automaticCurveSettings = new AutomaticCurveSettings();
            if (!automaticCurveSettings.Read(reader, log, o))
            {
                flag = false;
            }
            else
            {
                AutomaticCurveSettings = automaticCurveSettings;
            }
            if (flag)
            {
                // FastWriteContent writes a fresh CurvesManualSettings at this point, so this read
                // only keeps the stream in step.
                var manualSettings = new CurvesManualSettings();
                flag = manualSettings.Read(reader, log, o);
            }

            if (flag)
            {
                flag = _specialCurves.Read(reader, log, o);
            }
            if (flag)
            {
                flag = _overallSymbolSettings.Read(reader, log, o);
            }
            if (flag)
            {
                flag = _customSymbols.Read(reader, log, o);
            }
            // Version 1 stores no schemes or fallbacks, so for it the current lists and fallbacks
            // stay.
            if (thisVersion > 1 & flag)
            {
                // Whatever the version-2 blocks hold, the lists leave these reads holding the
                // predefined schemes. From version 3 on, the blocks below supply the stored ones.
                flag = ReadVersion2ColorSchemes(reader, log, thisVersion, o);
                if (flag)
                {
                    ReadVersion2SymbolSchemes(reader, _symbolSchemes, InitializeSymbolSchemes, thisVersion);
                    ReadVersion2SymbolSchemes(reader, _extraSymbolSchemes, InitializeExtraSymbolSchemes, thisVersion);
                    flag = ReadVersion2LineStyleSchemes(reader, log, thisVersion, o);
                    if (flag && thisVersion > 2)
                    {
                        // In the stream the active indices come before the version-3 scheme lists,
                        // matching FastWriteContent.
                        ColorSchemes.ActiveIndex = reader.ReadInt32();
                        SymbolSchemes.ActiveIndex = reader.ReadInt32();
                        ExtraSymbolSchemes.ActiveIndex = reader.ReadInt32();
                        LineStyleSchemes.ActiveIndex = reader.ReadInt32();
                        flag = ReadVersion3ColorSchemes(reader, log, o);
                        if (flag)
                        {
                            flag = ReadVersion3SymbolSchemes(reader, _symbolSchemes, InitializeSymbolSchemes, log, o);
                        }
                        if (flag)
                        {
                            flag = ReadVersion3SymbolSchemes(reader, _extraSymbolSchemes, InitializeExtraSymbolSchemes, log, o);
                        }
                        if (flag)
                        {
                            flag = ReadVersion3LineStyleSchemes(reader, log, o);
                        }

                        // Manual settings start empty. Only version 4 and later store them,
                        // together with the fallback color and line style.
                        _manualSettings = new ManualSettings();

                        if(thisVersion > 3)
                        {
                            _manualSettings.Read(reader, log, o);
                            var tempColor = new TAColor();
                            tempColor.Read(reader, log, o);
                            // The color goes through the property, which records an undo step and
                            // notifies; the line style goes straight to the field.
                            AutoFallBackColor = tempColor.Color;
                            // Reads into a new line style object, which then replaces the field.
                            var tempLineStyle = new LineSettings();
                            tempLineStyle.Read(reader, log, o);
                            _autoFallBackLineStyle = tempLineStyle;
                        }
                        else
                        {
                            // Version 3 streams carry no fallbacks, so the defaults are used.
                            _autoFallBackColor = DefaultFallBackColor;
                            _autoFallBackLineStyle = DefaultFallBackLineStyle;
                        }
                    }
                }
            }
            if (flag)
            {
                // Consumes the trailing block of automatic settings that FastWriteContent writes
                // for the legacy layout.
                flag = ReadAutomaticCurveSettings(reader, log, thisVersion, o);
            }

            // Only the first read of an object built by the main constructor sets
            // UseLoadedSettings.
            if (IsFirstLoad)
            {
                UseLoadedSettings = true;
                IsFirstLoad = false;
            }

            // Version 6 adds the line multiplier and version 7 adds HasUserSettings. Older
            // streams, or a failed read, get the default multiplier. Streams of version 4 or older
            // in automatic mode also drop file selection and set the single-step check that
            // FinishLoad performs.
            if (flag && thisVersion > 5)
            {
                LineThicknessMultiplier = reader.ReadInt32();

                if(thisVersion > 6)
                    HasUserSettings = reader.ReadBoolean();
            }
            else
            {
                LineThicknessMultiplier = DefaultLineThicknessMultiplier;

                if (thisVersion <= 4 && AutoGenerateStyle)
                {
                    AutomaticFileSelection = CurveStyleSettings.None;
                    CheckSingleStepStyle = true;
                }
            }

            // Listeners are told to reposition whether or not the read succeeded.
            OnSettingsChanged(RepositionObjects.Yes, ForceUpdate.No);

            return flag;
        }

        /// <summary>
        /// Reads automatic curve settings in version 2
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <returns>Success</returns>
        private bool ReadAutomaticCurveSettings(BinaryReader reader, IFastSerializationLog log, byte thisVersion, Object o)
        {
            // From version 5 on, an integer n and then n AutomaticCurveSettings records follow.
            // They are read only to move past them, stopping at the first failure.
            // FastWriteContent writes the integer 1 there, followed by one record in the legacy
            // layout.
            bool result = true;
            if (thisVersion > 4)
            {
                int nbCurveSettings = reader.ReadInt32();
                for (int i = 0; i < nbCurveSettings; i++)
                {
                    AutomaticCurveSettings curveSettings = new AutomaticCurveSettings();

                    if (!curveSettings.Read(reader, log, o))
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads predefined values in version 1
        /// </summary>
        /// <param name="reader">Reader</param>
        private static void ReadVersion1PredefinedValues(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            // First a stored count and that many TAColor records, then three lists of
            // PredefinedSettingsCount entries each. Every value read here is discarded.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var c = new TAColor();
                c.Read(reader, log, o);
            }
            for (int i = 0; i < PredefinedSettingsCount; i++)
            {
                reader.ReadInt32();
            }
            for (int i = 0; i < PredefinedSettingsCount; i++)
            {
                reader.ReadInt32();
            }
            // One LineSettings object is reused for every read, since the values are not kept.
            var l = new LineSettings();
            for (int i = 0; i < PredefinedSettingsCount; i++)
            {
                l.Read(reader, log, o);
            }
        }

        /// <summary>
        /// Writes for both formats. WriteField calls feed the non-legacy format, while
        /// WriteLegacyFormatOnly and the LegacyOnly scopes add data that only the legacy binary
        /// layout carries. FastReadContent depends on this order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {
            // The built-in defaults are written first, whatever this object's schemes hold.
            WriteVersion1PredefinedValues(writer, entityId, context);

            writer.WriteField(entityId, Fields.AutoGenerateStyle, _autoGenerateStyle);

            // We have to keep this for now for backforward Compatibility reasons
            var automaticCurveSettingsID = AutoCurveSettings.Write(writer, context);
            writer.WriteField(entityId, Fields.AutomaticCurveSettings, automaticCurveSettingsID);

            // A fresh, empty CurvesManualSettings fills the slot that FastReadContent skips; the
            // real manual settings are written further down.
            var manualSettings = new CurvesManualSettings();
            var manualSettingsId = manualSettings.Write(writer, context);
            writer.WriteField(entityId, Fields.CurvesManualSettings, manualSettingsId);

            var specialCurveID = _specialCurves.Write(writer, context);
            writer.WriteField(entityId, Fields.SpecialCurveSettings, specialCurveID);

            var symbolSettingsID = _overallSymbolSettings.Write(writer, context, keyword: null);
            writer.WriteField(entityId, Fields.SymbolSettings, symbolSettingsID);

            var customSymbolsID = _customSymbols.Write(writer, context);
            writer.WriteField(entityId, Fields.CustomSymbols, customSymbolsID);

            // Version-2 scheme blocks exist only in the legacy layout.
            using (writer.BeginTargetFormatRestrictionScope(TargetFormatFlags.LegacyOnly))
            {
                WriteVersion2ColorSchemes(writer, context);
                WriteVersion2SymbolSchemes(writer, context, _symbolSchemes);
                WriteVersion2SymbolSchemes(writer, context, _extraSymbolSchemes);
                WriteVersion2LineStyleSchemes(writer, context);
            }

            // The active indices come before the scheme lists, matching the read order.
            writer.WriteField(entityId, Fields.ActiveColorSchemeIndex, _colorSchemes.ActiveIndex);
            writer.WriteField(entityId, Fields.ActiveSymbolSchemeIndex, SymbolSchemes.ActiveIndex);
            writer.WriteField(entityId, Fields.ActiveExtraSymbolSchemeIndex, ExtraSymbolSchemes.ActiveIndex);
            writer.WriteField(entityId, Fields.ActiveLineStyleSchemeIndex, LineStyleSchemes.ActiveIndex);

            WriteVersion3ColorSchemes(writer, entityId, context);
            WriteVersion3SymbolSchemes(writer, entityId, context, _symbolSchemes, Fields.SymbolSchemeEntity);
            WriteVersion3SymbolSchemes(writer, entityId, context, _extraSymbolSchemes, Fields.ExtraSymbolSchemeEntity);
            WriteVersion3LineStyleSchemes(writer, entityId, context);

            // The manual settings and the fallbacks form the version-4 part of the layout.
            var manualSettingsID = _manualSettings.Write(writer, context);
            writer.WriteField(entityId, Fields.ManualSettings, manualSettingsID);

            var colorrID = new TAColor(AutoFallBackColor).Write(writer, context);
            writer.WriteField(entityId, Fields.FallBackColor, colorrID);
            var lineStyleID = AutoFallBackLineStyle.Write(writer, context);
            writer.WriteField(entityId, Fields.FallBackLineStyle, lineStyleID);

            // This integer and the record below are what ReadAutomaticCurveSettings consumes.
            writer.WriteLegacyFormatOnly(1); // Legacy Format Version

            using (writer.BeginTargetFormatRestrictionScope(TargetFormatFlags.LegacyOnly))
            {
                // We have to keep this for now for backforward Compatibility reasons
                automaticCurveSettingsID = AutoCurveSettings.Write(writer, context);
            }

            // The version 6 and version 7 fields end the content.
            writer.WriteField(entityId, Fields.LineThicknessMultiplier, LineThicknessMultiplier);
            writer.WriteField(entityId, Fields.HasUserSettings, HasUserSettings);
        }

        /// <summary>
        /// Each value is written as an entity linked to the parent and, in the non-legacy format,
        /// tagged with its PositionInParent. The color count goes to the legacy layout only.
        /// </summary>
        private static void WriteVersion1PredefinedValues(IWriter writer, EntityId entityId, object context)
        {
            var colorScheme = DefaultColorScheme;
            int count = colorScheme.Length;

            writer.WriteLegacyFormatOnly(count);

            for (int i = 0; i < count; i++)
            {
                var id = new TAColor(colorScheme[i]).Write(writer, context);
                writer.WriteField(id.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.ColorEntity, id);
            }

            var symbolScheme = DefaultSymbolScheme;
            for (int i = 0, max = symbolScheme.Length; i < max; i++)
            {
                var id = writer.GetNextEntityId();
                writer.WriteField(id, Fields.SymbolScheme, symbolScheme[i]);
                writer.WriteField(id, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.SymbolSchemeEntity, id);
            }

            var extraSymbolScheme = NumbersExtraSymbolScheme;
            for (int i = 0, max = symbolScheme.Length; i < max; i++)
            {
                var id = writer.GetNextEntityId();
                writer.WriteField(id, Fields.ExtraSymbolScheme, extraSymbolScheme[i]);
                writer.WriteField(id, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.ExtraSymbolSchemeEntity, id);
            }

            var lineStyleScheme = DefaultLineStyleScheme;
            for (int i = 0, max = lineStyleScheme.Length; i < max; i++)
            {
                var id = lineStyleScheme[i].Write(writer, context);
                writer.WriteField(id.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.DefaultLineStyleScheme, id);
            }
        }

        /// <summary>
        /// Legacy-only layout for each scheme: its name, its value count, then one TAColor record
        /// per color.
        /// </summary>
        private void WriteVersion2ColorSchemes(IWriter writer, object context)
        {
            StyleSchemeList<Color> colorSchemes = _colorSchemes;
            int count = colorSchemes.Count;
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                StyleScheme<Color> scheme = colorSchemes[i];
                writer.WriteLegacyFormatOnly(scheme.Name);
                Color[] colors = scheme.Values;
                int colorsCount = colors.Length;
                writer.WriteLegacyFormatOnly(colorsCount);
                for (int j = 0; j < colorsCount; j++)
                {
                    var col = new TAColor(colors[j]);
                    col.Write(writer, context);
                }
            }
        }

        /// <summary>
        /// Same layout for integer schemes, with plain Int32 values.
        /// </summary>
        private void WriteVersion2SymbolSchemes(IWriter writer, object context, StyleSchemeList<int> schemes)
        {
            int count = schemes.Count;
            writer.WriteLegacyFormatOnly(count);
            for (int j = 0; j < count; j++)
            {
                StyleScheme<int> scheme = schemes[j];
                writer.WriteLegacyFormatOnly(scheme.Name);
                int[] values = scheme.Values;
                int valuesCount = values.Length;
                writer.WriteLegacyFormatOnly(valuesCount);
                for (int i = 0; i < valuesCount; i++)
                {
                    writer.WriteLegacyFormatOnly(values[i]);
                }
            }
        }

        /// <summary>
        /// Same layout with LineSettings records.
        /// </summary>
        private void WriteVersion2LineStyleSchemes(IWriter writer, object context)
        {
            StyleSchemeList<LineSettings> lineStyleSchemes = _lineStyleSchemes;
            int count = lineStyleSchemes.Count;
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                StyleScheme<LineSettings> scheme = lineStyleSchemes[i];
                writer.WriteLegacyFormatOnly(scheme.Name);
                LineSettings[] values = scheme.Values;
                int valuesCount = values.Length;
                writer.WriteLegacyFormatOnly(valuesCount);
                for (int j = 0; j < valuesCount; j++)
                {
                    values[j].Write(writer, context);
                }
            }
        }

        /// <summary>
        /// Reads the version-2 color block. Schemes are added only below version 3, and even then
        /// they are replaced by the predefined ones, so the list always ends up holding the
        /// predefined schemes. The read keeps the stream position right and sets the success flag.
        /// </summary>
        private bool ReadVersion2ColorSchemes(BinaryReader reader, IFastSerializationLog log, byte thisVersion, Object o)
        {
            bool r = true;
            _colorSchemes.Clear();
            int numSch = reader.ReadInt32();
            for (int n = 0; n < numSch; n++)
            {
                string name = reader.ReadString();
                int count = reader.ReadInt32();
                var colors = new Color[count];
                // After a failed color read, no more colors of this scheme are read.
                for (int i = 0; i < count && r; i++)
                {
                    var c = new TAColor();
                    r = c.Read(reader, log, o);
                    if (r)
                    {
                        colors[i] = c.Color;
                    }
                }
                if (r)
                {
                    if (thisVersion < 3)
                    {
                        _colorSchemes.Add(new StyleScheme<Color>(name, colors, Guid.NewGuid()));
                    }
                }
            }
            // Ensure that we always have a scheme initialize the schemes
            if (thisVersion <= 2 && _colorSchemes.Count > 0)
            {
                InitializeColorSchemes();
            }
            if (_colorSchemes.Count == 0)
            {
                InitializeColorSchemes();
            }
            return r;
        }

        /// <summary>
        /// Integer counterpart of ReadVersion2ColorSchemes. initializer rebuilds the predefined
        /// symbol or extra symbol schemes for the list being read.
        /// </summary>
        private void ReadVersion2SymbolSchemes(BinaryReader reader, List<StyleScheme<int>> schemes, InitializeSchemeDelegate initializer, byte thisVersion)
        {
            schemes.Clear();
            int numSch = reader.ReadInt32();
            for (int n = 0; n < numSch; n++)
            {
                string name = reader.ReadString();
                int count = reader.ReadInt32();
                var symbols = new int[count];
                for (int i = 0; i < count; i++)
                {
                    int val = reader.ReadInt32();
                    symbols[i] = val;
                }

                if (thisVersion < 3)
                {
                    schemes.Add(new StyleScheme<int>(name, symbols, Guid.NewGuid()));
                }
            }

            // Ensure that we always have a scheme initialize the schemes
            if (thisVersion <= 2 && schemes.Count > 0)
            {
                initializer();
            }
            if (schemes.Count == 0)
            {
                initializer();
            }
        }

        /// <summary>
        /// Line style counterpart of ReadVersion2ColorSchemes, with the same outcome.
        /// </summary>
        private bool ReadVersion2LineStyleSchemes(BinaryReader reader, IFastSerializationLog log, byte thisVersion, Object o)
        {
            bool r = true;
            _lineStyleSchemes.Clear();
            int numSch = reader.ReadInt32();
            for (int n = 0; n < numSch; n++)
            {
                string name = reader.ReadString();
                int count = reader.ReadInt32();
                var lineSettings = new LineSettings[count];
                for (int i = 0; i < count && r; i++)
                {
                    var ls = new LineSettings();
                    r = ls.Read(reader, log, o);
                    if (r)
                    {
                        lineSettings[i] = ls;
                    }
                }
                if (r)
                {
                    if (thisVersion < 3)
                    {
                        _lineStyleSchemes.Add(new StyleScheme<LineSettings>(name, lineSettings, Guid.NewGuid()));
                    }
                }
            }

            // Ensure that we always have a scheme initialize the schemes
            if (thisVersion <= 2 && _lineStyleSchemes.Count > 0)
            {
                InitializeLineStyleSchemes();
            }
            if (_lineStyleSchemes.Count == 0)
            {
                InitializeLineStyleSchemes();
            }
            return r;
        }

        /// <summary>
        /// Writes each color scheme through ColorSchemeWrapper, tagged with its position in the
        /// non-legacy format.
        /// </summary>
        private void WriteVersion3ColorSchemes(IWriter writer, EntityId entityId, object context)
        {
            StyleSchemeList<Color> colorSchemes = _colorSchemes;
            int count = colorSchemes.Count;
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                StyleScheme<Color> scheme = colorSchemes[i];
                var col = new ColorSchemeWrapper(scheme);
                var id = col.Write(writer, context);
                writer.WriteField(id.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.ColorScheme, id);
            }
        }

        private static void WriteVersion3SymbolSchemes(IWriter writer, EntityId entityId, object context, List<StyleScheme<int>> schemes, Field<long> symbolSchemeField)
        {
            int count = schemes.Count;
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                var symbolSchemeWrapper = new SymbolSchemeWrapper(schemes[i]);
                var id = symbolSchemeWrapper.Write(writer, context);
                writer.WriteField(id.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, symbolSchemeField, id);
            }
        }

        private void WriteVersion3LineStyleSchemes(IWriter writer, EntityId entityId, object context)
        {
            StyleSchemeList<LineSettings> lineStyleSchemes = _lineStyleSchemes;
            int count = lineStyleSchemes.Count;
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                var lineStyleSchemeWrapper = new LineStyleSchemeWrapper(lineStyleSchemes[i]);
                var id = lineStyleSchemeWrapper.Write(writer, context);
                writer.WriteField(id.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.LineStyleScheme, id);
            }
        }

        /// <summary>
        /// Replaces the color list with the stored schemes. Schemes whose read fails are left out,
        /// and an empty result falls back to the predefined schemes.
        /// </summary>
        private bool ReadVersion3ColorSchemes(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            bool result = true;
            _colorSchemes.Clear();
            int numSch = reader.ReadInt32();
            for (int n = 0; n < numSch; n++)
            {
                var wrappedScheme = new ColorSchemeWrapper();
                result = wrappedScheme.Read(reader, log, o);
                if (result)
                {
                    _colorSchemes.Add(wrappedScheme.Scheme);
                }
            }

            // Ensure that we always have a scheme initialize the schemes
            if (_colorSchemes.Count == 0)
            {
                InitializeColorSchemes();
            }
            return result;
        }

        /// <summary>
        /// Replaces an integer scheme list with the stored schemes; initializer restores the
        /// predefined ones when none were stored.
        /// </summary>
        private bool ReadVersion3SymbolSchemes(BinaryReader reader, List<StyleScheme<int>> schemes, 
                                               InitializeSchemeDelegate initializer, IFastSerializationLog log, Object o)
        {
            bool result = true;
            schemes.Clear();
            int numSch = reader.ReadInt32();
            for (int n = 0; n < numSch; n++)
            {
                var wrapper = new SymbolSchemeWrapper();
                result = wrapper.Read(reader, log, o);

                schemes.Add(wrapper.Scheme);
            }

            // Ensure that we always have a scheme initialize the schemes
            if (schemes.Count == 0)
            {
                initializer();
            }
            return result;
        }

        /// <summary>
        /// Line style counterpart of ReadVersion3ColorSchemes.
        /// </summary>
        private bool ReadVersion3LineStyleSchemes(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            bool result = true;
            _lineStyleSchemes.Clear();
            int numSch = reader.ReadInt32();
            for (int n = 0; n < numSch; n++)
            {
                var wrappedScheme = new LineStyleSchemeWrapper();
                result = wrappedScheme.Read(reader, log, o);
                if (result)
                {
                    _lineStyleSchemes.Add(wrappedScheme.Scheme);
                }
            }

            // Ensure that we always have a scheme initialize the schemes
            if (_lineStyleSchemes.Count == 0)
            {
                InitializeLineStyleSchemes();
            }
            return result;
        }

        /// <summary>
        /// PreRead reads the record header and gives the stored version. The content is read and
        /// PostRead called only when the header is accepted.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            var m_ReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int body;
            bool result = m_ReadHelper.PreRead(out version, out body);
            if (result)
            {
                result = FastReadContent(reader, log, version, o);
                m_ReadHelper.PostRead();
            }
            return result;
        }

        /// <summary>
        /// Uses entityIdToUse when one is given, or else the writer's next id, and returns it so
        /// that a parent can link to this record.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var newId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, newId, ObjectTypeId, Version, FastWriteContent, context);
            return newId;
        }

        #endregion IObjectBase Members

        #region IGraphObjectUndo Members

        /// <summary>
        /// Starts a new command to change settings for the graph.
        /// </summary>
        /// <param name="propertyName">Name of property that was changed.</param>
        /// <param name="comparisonValue"></param>
        /// <returns>Start of the command to change the settings.</returns>
        private GraphCommandAutoStore StartChangeSettings([Localizable(false)]string propertyName, object comparisonValue)
        {
            // The undo text is looked up from propertyName. comparisonValue, the value before the
            // change, is kept on the command for the preview comparisons in ColorChanged,
            // LineStyleChanged and SymbolIdChanged.
            var result = new GraphCommandAutoStore(this, GraphAction.CurvesSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName)) { ComparisonValue = comparisonValue };
            return result;
        }

        /// <summary>
        /// Completes the change properties command.
        /// </summary>
        /// <param name="command">Command.</param>
        /// <param name="repositionObjects"></param>
        private void CompleteChangeSettings(GraphCommandAutoStore command, RepositionObjects repositionObjects)
        {
            // A null command, from callers that do not record undo, still sends both
            // notifications. Order: store the new memento, raise SettingsChanged and report the
            // action, then tell the graph its properties changed.
            if (command != null)
            {
                command.StoreMementoNew(this);
            }
            OnSettingsChanged(command, repositionObjects);
            OnPropertiesChanged();
        }

        /// <summary>
        /// Variable selection wins over file, and file over zone. Manual mode, and styles that no
        /// rule uses, give an empty list.
        /// </summary>
        private List<string> GetStyleDescriptions(CurveStyleSettings style)
        {
            var descriptions = new List<string>();
            if (AutoGenerateStyle)
            {
                if ((AutomaticVariableSelection & style) != 0)
                {
                    descriptions.AddRange(_mainGraph.ListYVariables());
                }
                else if ((AutomaticFileSelection & style) != 0)
                {
                    descriptions.AddRange(_mainGraph.ListFiles());
                }
                else if ((AutomaticZoneSelection & style) != 0)
                {
                    descriptions.AddRange(_mainGraph.ListSteps());
                }
            }
            return descriptions;
        }

        #endregion IGraphObjectUndo Members

        #region IGraphObjectUndo2 Members

        /// <summary>
        /// Undo state lives on the main graph; this property only forwards to it.
        /// </summary>
        public bool Undoing
        {
            get
            {
                return _mainGraph.Undoing;
            }
            set
            {
                _mainGraph.Undoing = value;
            }
        }

        /// <summary>
        /// Restores state from an undo memento, then reruns FinishLoad with the graph's current
        /// variable count. That clears UseLoadedSettings and may apply the single-step conversion.
        /// </summary>
        public void LoadMemento(Stream stream)
        {
            GraphCommand.LoadMemento(stream, this);

            FinishLoad(_mainGraph.CurrentYVariableCount);
        }

        /// <summary>
        /// Respects IgnoreSettingsChanged in the same way as OnSettingsChanged.
        /// </summary>
        public void OnPropertiesChanged()
        {
            if (!IgnoreSettingsChanged)
            {
                _mainGraph.OnPropertiesChanged();
            }
        }

        public bool CanUndo
        {
            get { return _mainGraph.CanUndo; }
        }

        #endregion IGraphObjectUndo2 Members

        #region Preview Support Methods

        /// <summary>
        /// Indicates if a styleScheme has changed from the last time changes were applied.
        /// </summary>
        /// <param name="schemeType">Type of scheme to get the change settings for.</param>
        public bool HaveSchemesChanged(CurveStyleSettings schemeType)
        {
            // Public twin of HasSchemeChanged. It is true when any bit of schemeType is set, so
            // Color|Symbol is true if either kind was changed.
            return (_schemesChanged & schemeType) != 0;
        }

        private bool HasSchemeChanged(CurveStyleSettings schemeType)
        {
            return (_schemesChanged & schemeType) != 0;
        }

        /// <summary>
        /// Sets or clears only the bits of schemeType. Example: with Color|Symbol set, clearing
        /// Color leaves Symbol.
        /// </summary>
        private void SetSchemeChanged(CurveStyleSettings schemeType, bool value)
        {
            if (value)
            {
                _schemesChanged |= schemeType;
            }
            else
            {
                _schemesChanged = (CurveStyleSettings)(((int)_schemesChanged) & (~((int)schemeType)));
            }
        }

        /// <summary>
        /// Combined or unknown flags give 0.
        /// </summary>
        public int GetSchemeCount(CurveStyleSettings schemeType)
        {
            int count = 0;
            switch (schemeType)
            {
                case CurveStyleSettings.Color:
                    count = ColorSchemeCount;
                    break;
                case CurveStyleSettings.Symbol:
                    count = SymbolSchemeCount;
                    break;
                case CurveStyleSettings.ExtraSymbol:
                    count = ExtraSymbolSchemeCount;
                    break;
                case CurveStyleSettings.LineStyle:
                    count = LineStyleSchemeCount;
                    break;
                case CurveStyleSettings.Manual:
                    count = ManualSchemeCount;
                    break;
                default:
                    break;
            }
            return count;
        }

        /// <summary>
        /// Returns Guid.Empty when the kind has no schemes or is a combination. Symbol|Color is
        /// listed as a case but falls through to default.
        /// </summary>
        public Guid GetFirstSchemeId(CurveStyleSettings schemeType)
        {
            Guid id = Guid.Empty;
            switch (schemeType)
            {
                case CurveStyleSettings.Color:
                    if (ColorSchemeCount > 0)
                    {
                        id = GetColorScheme(0).Id;
                    }
                    break;
                case CurveStyleSettings.Symbol:
                    if (SymbolSchemeCount > 0)
                    {
                        id = GetSymbolScheme(0).Id;
                    }
                    break;
                case CurveStyleSettings.ExtraSymbol:
                    if (ExtraSymbolSchemeCount > 0)
                    {
                        id = GetExtraSymbolScheme(0).Id;
                    }
                    break;
                case CurveStyleSettings.LineStyle:
                    if (LineStyleSchemeCount > 0)
                    {
                        id = GetLineStyleScheme(0).Id;
                    }
                    break;
                case CurveStyleSettings.Manual:
                    if (ManualSchemeCount > 0)
                    {
                        id = GetManualScheme(0).Id;
                    }
                    break;
                case CurveStyleSettings.Symbol | CurveStyleSettings.Color:

                default:
                    break;
            }
            return id;
        }

        /// <summary>
        /// Returns Guid.Empty for combined or unknown kinds.
        /// </summary>
        public Guid GetCurrentSchemeId(CurveStyleSettings schemeType)
        {
            Guid id = Guid.Empty;
            switch (schemeType)
            {
                case CurveStyleSettings.Color:
                    id = ColorSchemes.GetActiveSchemeId();
                    break;
                case CurveStyleSettings.Symbol:
                    id = SymbolSchemes.GetActiveSchemeId();
                    break;
                case CurveStyleSettings.ExtraSymbol:
                    id = ExtraSymbolSchemes.GetActiveSchemeId();
                    break;
                case CurveStyleSettings.LineStyle:
                    id = LineStyleSchemes.GetActiveSchemeId();
                    break;
                case CurveStyleSettings.Manual:
                    id = ManualSchemes.GetActiveSchemeId();
                    break;
                case CurveStyleSettings.Symbol | CurveStyleSettings.Color:

                default:
                    break;
            }
            return id;
        }

        /// <summary>
        /// True when one single selection holds every bit of style; automatic mode is not checked.
        /// Example: Color|Symbol, with file selection Color and variable selection Symbol, gives
        /// false.
        /// </summary>
        public bool IsAutomaticSettingInUse(CurveStyleSettings style)
        {
            bool result = false;
            if ((AutomaticFileSelection & style) == style)
            {
                result = true;
            }
            else if ((AutomaticZoneSelection & style) == style)
            {
                result = true;
            }
            else if ((AutomaticVariableSelection & style) == style)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns the graph's live preview for this property only when it carries a command, whose
        /// ComparisonValue the change tests read.
        /// </summary>
        public GraphPreviewOperation GetPreviewIfMatches(string propertyName)
        {
            if (_mainGraph != null)
            {
                GraphPreviewOperation op = _mainGraph.GetPreviewIfMatches(GraphAction.CurvesSettingsChanged, propertyName);
                if (op != null && op.Command != null)
                {
                    return op;
                }
            }
            return null;
        }

        /// <summary>
        /// A change counts when newValue differs from the stored value or from the value the
        /// preview started from. Example: a preview has already shown Dash over the original Solid.
        /// Committing Dash matches the stored value but not Solid, so an undo step is still
        /// recorded.
        /// </summary>
        private bool LineStyleChanged(LineSettings currentValue, LineSettings newValue, [Localizable(false)]string propertyName)
        {
            var oldValue = currentValue;
            GraphPreviewOperation op = GetPreviewIfMatches(propertyName);
            if (op != null)
            {
                oldValue = (LineSettings)op.Command.ComparisonValue;
            }

            return newValue != currentValue || newValue != oldValue;
        }


        /// <summary>
        /// Same test as LineStyleChanged, for colors compared with Equals.
        /// </summary>
        private bool ColorChanged(Color currentValue, Color newValue, [Localizable(false)]string propertyName)
        {
            var oldValue = currentValue;
            GraphPreviewOperation op = GetPreviewIfMatches(propertyName);
            if (op != null)
            {
                oldValue = (Color)op.Command.ComparisonValue;
            }

            return !newValue.Equals(currentValue) || !newValue.Equals(oldValue);
        }

        /// <summary>
        /// Same test for symbol ids; ComparisonValue is unboxed to int.
        /// </summary>
        private bool SymbolIdChanged(int currentValue, int newValue, [Localizable(false)]string propertyName)
        {
            int oldValue = currentValue;
            GraphPreviewOperation op = GetPreviewIfMatches(propertyName);
            if (op != null)
            {
                oldValue = (int)op.Command.ComparisonValue;
            }
            return newValue != currentValue || newValue != oldValue;
        }

        #endregion Preview Support Methods

        /// <summary>
        /// Compares in groups and the first differing group decides: mode and automatic fallbacks,
        /// then scheme lists, then symbol settings and line multiplier, then manual flags and the
        /// rule object.
        /// </summary>
        private bool AnyChanges(CurvesDisplaySettings source)
        {
            bool changed = false;

            if (_autoGenerateStyle != source.AutoGenerateStyle ||
                _autoFallBackColor != source.AutoFallBackColor ||
                _autoFallBackLineStyle != source.AutoFallBackLineStyle)
            {
                changed = true;
            }
            else if (ColorSchemesChanged(source) || SymbolSchemesChanged(source) || ExtraSymbolSchemesChanged(source) ||
                     LineStyleSchemesChanged(source) || ManualSchemesChanged(source.ManualSettings))
            {
                changed = true;
            }
            else if ((SymbolDensity != source.SymbolDensity || SymbolSize != source.SymbolSize || ExtraSymbolCount != source.ExtraSymbolCount) ||
                     (LineThicknessMultiplier != source.LineThicknessMultiplier))
            {
                changed = true;
            }
            else if (ManualUsingStyles != source.ManualUsingStyles || AutoCurveSettings != source.AutoCurveSettings)
            {
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Selects the specified display settings schemes without registering them
        /// </summary>
        /// <param name="settings">Curve Settings to select.</param>
        /// <param name="addToUndo">If true, the action will be added to undo.</param>
        public void SelectDisplaySettings(CurveSettingsStore settings, bool addToUndo, bool isDefault)
        {
            // Applies a stored settings set. The automatic mode and rules are copied, and each
            // stored scheme is written into the matching active scheme in place, so no scheme is
            // added or reselected. The manual settings are copied, and the symbol settings and
            // line multiplier are taken over. All four scheme-changed flags are set.
            CheckParameter.ForNull(settings, null);

            GraphCommandAutoStore command = null;
            if (addToUndo)
            {
                command = StartChangeSettings(@"CurveColorScheme", null);
            }

            _autoGenerateStyle = settings.AutoGenerateStyle;
            _autoCurveSettings = new AutomaticCurveSettings(settings.AutomaticCurveSettings);

            UpdateActiveColorScheme(settings.ColorScheme);
            UpdateActiveSymbolScheme(settings.SymbolScheme);
            UpdateActiveExtraSymbolScheme(settings.ExtraSymbolScheme);
            UpdateActiveLineStyleScheme(settings.LineStyleScheme);

            _manualSettings = new ManualSettings(settings.ManualSettings);

            _overallSymbolSettings = settings.OverallSymbolSettings;

            LineThicknessMultiplier = settings.LineThicknessMultiplier;

            // A default selection leaves HasUserSettings false, so later default replacement is
            // still allowed.
            HasUserSettings = !isDefault;

            ColorSchemeChanged = true;
            SymbolSchemeChanged = true;
            ExtraSymbolSchemeChanged = true;
            LineStyleSchemeChanged = true;

            // In automatic mode, listeners get one notification here and another from
            // CompleteChangeSettings.
            RaiseEventIfAutogenerateStyle();

            CompleteChangeSettings(command, RepositionObjects.No);
        }

        /// <summary>
        /// Called after a memento load. UseLoadedSettings is cleared so stored defaults may apply
        /// again.
        /// </summary>
        internal void FinishLoad(int yVariableCount)
        {
            UseLoadedSettings = false;

            // Pending single-step check. With one file, one step and more than one variable, the
            // automatic styles are converted into manual single-step entries and the mode flag is
            // cleared directly. The pending flag is cleared whenever automatic mode was on,
            // whether or not conversion happened.
            if (CheckSingleStepStyle && AutoGenerateStyle)
            {
                if (!HasMultipleFiles && !HasMultipleSteps && yVariableCount > 1)
                {
                    InitializeManualSettingsSingleStep();
                    _autoGenerateStyle = false;
                }

                CheckSingleStepStyle = false;
            }
        }

        /// <summary>
        /// Initializes the manual settings for the new single step color mode.
        /// </summary>
        private void InitializeManualSettingsSingleStep()
        {
            // Single-step version of InitializeManualSettings. It builds one entry per non-special
            // curve from AutoGenerateSingleStep and replaces the active manual scheme when any
            // entries were built. ManualUsingStyles then becomes SingleStepStyle through its
            // recording setter.
            var settingsList = new List<CurveSettings>();
            var curves = _mainGraph.GetGraphCurves();
            foreach (IGraphCurve curve in curves)
            {
                if (!curve.GraphResultsMatrix.IsSpecialCurve)
                {
                    var settings = AutoGenerateSingleStep(curve.YAxis.Axis, curve.YAxis.VariableIndex, curve.GraphResultsMatrix);
                    if (settings != null)
                    {
                        settingsList.Add(new CurveSettings(settings.Color, settings.SymbolId, settings.ExtraSymbolId, settings.LineSettings));
                    }
                    else
                    {
                        settingsList.Add(new CurveSettings(Color.Black, -1, -1, LineSettings.ThinSolid));
                    }
                }
            }

            if (settingsList.Count > 0)
            {
                ManualSchemes[ManualSchemes.ActiveIndex] = new StyleScheme<CurveSettings>(ManualSchemes.GetActiveScheme().Name, settingsList);
            }

            ManualUsingStyles = SingleStepStyle;
        }
    }
}
