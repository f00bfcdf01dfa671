using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Curves {
    /// <summary>
    /// Describes one curve's colour, line and marker symbols. The four cached symbols are created
    /// on first use and owned by this object, which releases them again in ChangeColor and Dispose.
    /// </summary>
    public class GraphCurveDisplaySettings : ICurveDisplaySettings, IDisposable {
        private CurveSettings _curveSettings;
        private SymbolSettings _symbolSettings;
        private readonly CurvesDisplaySettings _settingsManager;
        private GraphSymbol _cachedSymbol;
        private GraphSymbol _cachedGreySymbol;
        private GraphSymbol _cachedExtraSymbol;
        private GraphSymbol _cachedGreyExtraSymbol;
        private bool _alreadyDisposed;
        /// <summary>
        /// These limits also act as factors in GetSymbolCount: MaxCoarsePointCount is the offset of
        /// the Medium formula and MaxMediumPointCount is the divisor of the Coarse formula.
        /// Changing one of them changes those formulas too.
        /// </summary>
        private const int MaxCoarsePointCount = 10;
        private const int MaxMediumPointCount = 50;
        private const int MaxFinePointCount = 200;

        /// <summary>
        /// This constructor is needed for serialization. Do not call or remove it!
        /// </summary>
        protected GraphCurveDisplaySettings() {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="color">color of the curve to be displayed</param>
        /// <param name="lineStyle">is the curve to be drawn with our without connecting lines</param>
        /// <param name="symbolId">To identify the graphical symbol to be drawn</param>
        /// <param name="extraSymbolId">The symbol to be drawn additionally on top of the curve to enhance visibility</param>
        /// <param name="settingsManager">The reference to the display setting manager. This must not be null</param>
        public GraphCurveDisplaySettings(Color color, LineSettings lineStyle, int symbolId,
                                  int extraSymbolId, CurvesDisplaySettings settingsManager) {
            CheckParameter.ForNull(settingsManager, "settingsManager");
            _curveSettings = new CurveSettings(color, symbolId, extraSymbolId, lineStyle);
            // The symbol settings are read once here. If the manager later replaces
            // OverallSymbolSettings, this curve does not see it.
            _symbolSettings = settingsManager.OverallSymbolSettings;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="color">color of the curve to be displayed</param>
        /// <param name="lineStyle">is the curve to be drawn with our without connecting lines</param>
        /// <param name="symbolId">To identify the graphical symbol to be drawn</param>
        /// <param name="extraSymbolId">The symbol to be drawn additionally on top of the curve to enhance visibility</param>
        /// <param name="isContinuousCurve">The flag to indicate whether the curve is continuous</param>
        /// <param name="settingsManager">The reference to the display setting manager. This must not be null</param>
        public GraphCurveDisplaySettings(Color color, LineSettings lineStyle, int symbolId,
                                  int extraSymbolId, bool isContinuousCurve, CurvesDisplaySettings settingsManager) {
            CheckParameter.ForNull(settingsManager, "settingsManager");
            _curveSettings = new CurveSettings(color, symbolId, extraSymbolId, lineStyle) {
                IsContinuousCurve = isContinuousCurve
            };
            _symbolSettings = settingsManager.OverallSymbolSettings;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="curveSettings">Separate curve settings</param>
        /// <param name="settingsManager">The reference to the display setting manager. This must not be null</param>
        public GraphCurveDisplaySettings(CurveSettings curveSettings, CurvesDisplaySettings settingsManager) {
            CheckParameter.ForNull(settingsManager, "settingsManager");
            _curveSettings = curveSettings;
            _symbolSettings = settingsManager.OverallSymbolSettings;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// The preset curve color with which the curve is drawn
        /// </summary>
        /// <value>The color in which the curve is drawn</value>
        public Color Color {
            get { return _curveSettings.Color; }
        }

        /// <summary>
        /// Determines the line style for drawing. Display is achieved 
        /// by combining the symbol (given by SymbolId) and the line (DrawLines)
        /// </summary>
        /// <value>Valid returns are determined by the enum GraphLineStyle</value>
        public bool DrawLines {
            get { return _curveSettings.LineStyle.Displayed; }
        }

        /// <summary>
        /// Determines the preset line style for drawing. If DrawLines is true the line is drawn using the style given by the
        /// returned enum. Otherwise this enum will have no influence for line drawing
        /// </summary>
        /// <value>LineStyle enum</value>
        public GraphLineStyle LineStyle {
            get { return _curveSettings.LineStyle.LineStyle; }
        }

        /// <summary>
        /// Line width (if DrawLines is true)
        /// </summary>
        /// <value>valid is >= 1</value>
        public int LineWidth {
            get { return _curveSettings.LineStyle.Width; }
        }

        /// <summary>
        /// Properties of the line used to draw the curve
        /// </summary>
        public LineSettings LineSettings {
            get { return _curveSettings.LineStyle; }
        }

        /// <summary>
        /// To indicate that an individual curve is expected to be drawn in a continuous manner
        /// </summary>
        public bool IsContinuousCurve {
            get { return _curveSettings.IsContinuousCurve; }
        }

        /// <summary>
        /// To identify the graphical symbol to be drawn
        /// </summary>
        /// <value>valid values are given by the enum (apart from None)</value>
        public int SymbolId {
            get { return _curveSettings.SymbolId; }
        }

        /// <summary>
        /// Shows whether or not to draw a symbol
        /// </summary>
        public bool HasSymbol {
            // A negative id means no symbol, while 0 is a valid symbol id.
            get { return _curveSettings.SymbolId >= 0; }
        }

        /// <summary>
        /// Symbol to be drawn in the color given by Color
        /// </summary>
        public GraphSymbol Symbol {
            get {
                // The result is not stored in this object, so this class never disposes it.
                return GraphSymbol.GetGraphSymbol(SymbolId, Color, _settingsManager);
            }
        }

        /// <summary>
        /// Cached symbol to be drawn in the color given by Color
        /// </summary>
        public GraphSymbol CachedSymbol {
            get {
                // The symbol is created lazily on first access and reused until ChangeColor or
                // Dispose clears it.
                if(_cachedSymbol == null) {
                    _cachedSymbol = GraphSymbol.GetGraphSymbol(SymbolId, Color, _settingsManager);
                }
                return _cachedSymbol;
            }
        }

        /// <summary>
        /// Cached symbol to be drawn in the Grey color
        /// </summary>
        public GraphSymbol CachedGreySymbol {
            get {
                if(_cachedGreySymbol == null) {
                    // The grey variant uses a fixed LightGray, so it is independent of Color.
                    _cachedGreySymbol = GraphSymbol.GetGraphSymbol(SymbolId, Color.LightGray, _settingsManager);
                }
                return _cachedGreySymbol;
            }
        }

        /// <summary>
        /// To identify an additional symbol to be drawn on top of the curve to enhance visibility
        /// and differentiation from other curves
        /// </summary>
        /// <value>valid values are given by the enum (apart from None)</value>
        public int ExtraSymbolId {
            get { return _curveSettings.ExtraSymbolId; }
        }

        /// <summary>
        /// Shows whether or not to draw an extra symbol
        /// </summary>
        public bool HasExtraSymbol {
            // As with HasSymbol, a negative id means no extra symbol.
            get { return ExtraSymbolId >= 0; }
        }

        /// <summary>
        /// Extra symbol to be drawn in the color given by Color
        /// </summary>
        public GraphSymbol ExtraSymbol {
            get {
                // The result is not stored in this object, so this class never disposes it.
                return GraphSymbol.GetGraphSymbol(ExtraSymbolId, Color, _settingsManager);
            }
        }

        /// <summary>
        /// Cached extra symbol to be drawn in the color given by Color
        /// </summary>
        public GraphSymbol CachedExtraSymbol {
            get {
                if(_cachedExtraSymbol == null) {
                    _cachedExtraSymbol = GraphSymbol.GetGraphSymbol(ExtraSymbolId, Color, _settingsManager);
                }
                return _cachedExtraSymbol;
            }
        }

        /// <summary>
        /// Cached symbol to be drawn in the Grey color
        /// </summary>
        public GraphSymbol CachedGreyExtraSymbol {
            get {
                if(_cachedGreyExtraSymbol == null) {
                    _cachedGreyExtraSymbol = GraphSymbol.GetGraphSymbol(ExtraSymbolId, Color.LightGray, _settingsManager);
                }
                return _cachedGreyExtraSymbol;
            }
        }

        /// <summary>
        /// Gets the density of the symbols which are overplayed on the curve. This setting controls the amount 
        /// of symbols drawn for every curve.
        /// </summary>
        public SymbolDensity SymbolDensity {
            get { return _symbolSettings.SymbolDensity; }
        }

        /// <summary>
        /// Gets the count for the symbols which are overplayed on the curve to enhance the recognition and differentiation
        /// of the curve when the symbols can not be drawn. This setting controls how often,  the extra symbols, are drawn for
        /// every curve.
        /// </summary>
        public int ExtraSymbolCount {
            get { return _symbolSettings.ExtraSymbolCount; }
        }

        /// <summary>
        /// Gets the style settings to indicate how to determine which symbols to use
        /// for (Style.Colors:MonoColored) on the graph or (Style.Colors: MultiColored)
        /// curve symbols or (Style.UnitDependent) unit dependent symbols. 
        /// </summary>
        /// <value>the current state of usage</value>
        public CurveStyleSettings ManualUsingStyles {
            get {
                // The serialization constructor leaves the manager unset, so it is checked on
                // every access rather than only in the constructors.
                CheckParameter.ForNull(_settingsManager, "settingsManager");
                return _settingsManager.ManualUsingStyles;
            }
            set {
                CheckParameter.ForNull(_settingsManager, "settingsManager");
                _settingsManager.ManualUsingStyles = value;
            }
        }

        /// <summary>
        /// Gets the reference to the settings manager.
        /// </summary>
        /// <value>The curves display setting manager.</value>
        public CurvesDisplaySettings SettingsManager {
            get { return _settingsManager; }
        }

        /// <summary>
        /// Gets the string representation of this object, just for debugging purposes. Do not remove this.
        /// </summary>
        /// <returns>The string representation.</returns>
        [Localizable(false)]
        public override string ToString() {
            // The numbers are formatted with the current culture, so the text can differ between
            // machines.
            return string.Concat("Color=", _curveSettings.Color.ToString(),
                                ",LineStyle={", _curveSettings.LineStyle.ToString(), "}",
                                ",SymbolId=", _curveSettings.SymbolId.ToString(CultureInfo.CurrentCulture),
                                ",ExtraSymbolId=", _curveSettings.ExtraSymbolId.ToString(CultureInfo.CurrentCulture),
                                ",", _symbolSettings.ToString());
        }

        /// <summary>
        /// Updates the symbols for this curve to have the correct new color when curves are merged
        /// </summary>
        /// <param name="color">new color to be used</param>
        public void ChangeColor(Color color) {
            _curveSettings.Color = color;
            // The cached symbols carry the old colour. Disposing and clearing them makes the next
            // CachedSymbol or CachedExtraSymbol access rebuild them in the new colour.
            DisposeSymbols();
        }

        /// <summary>
        /// Determines the number of symbols for a given symbol density and number of points to be drawn
        /// </summary>
        /// <param name="symbolDensity">symbol density setting</param>
        /// <param name="numberOfPointsToDraw"> number of points in the curve</param>
        /// <returns>number of symbols to be used</returns>
        public static int GetSymbolCount(SymbolDensity symbolDensity, int numberOfPointsToDraw) {
            //Normal symbols
            int symbolCount = 0;
            // A density without a case here leaves the count at 0, so no markers are drawn.
            switch(symbolDensity) {
                case SymbolDensity.Fine:
                    // Up to 200 points, every point gets a marker. Above that, every third point
                    // does, capped at 200. For example, 300 points give 100 markers and 900 points
                    // give 300, capped to 200.
                    if(numberOfPointsToDraw > MaxFinePointCount) {
                        symbolCount = numberOfPointsToDraw / 3;
                        if(symbolCount > MaxFinePointCount)
                            symbolCount = MaxFinePointCount;
                    } else {
                        symbolCount = numberOfPointsToDraw;
                    }
                    break;
                case SymbolDensity.Medium:
                    // For example, 400 points give 400/20 + 10 = 30 markers and 1000 points give
                    // 60, capped to 50. The +10 floor means even short curves ask for 10 markers.
                    symbolCount = numberOfPointsToDraw / 20 + MaxCoarsePointCount;
                    if(symbolCount > MaxMediumPointCount)
                        symbolCount = MaxMediumPointCount;
                    break;
                case SymbolDensity.Coarse:
                    // For example, 100 points give 100/50 + 5 = 7 markers and 600 points give 17,
                    // capped to 10. Short curves ask for at least 5.
                    symbolCount = numberOfPointsToDraw / MaxMediumPointCount + 5;
                    if(symbolCount > MaxCoarsePointCount)
                        symbolCount = MaxCoarsePointCount;
                    break;
            }
            // The floors of the Medium and Coarse formulas can exceed the number of points. For
            // example, Coarse with 3 points gives 5, which is cut to 3, and Medium with 0 points
            // gives 10, which is cut to 0. This step only ever lowers the count.
            if (symbolCount > numberOfPointsToDraw) {
                symbolCount = numberOfPointsToDraw; //If we run out of points, just draw them all
            }
            return symbolCount;
        }

        /// <summary>
        /// Used to clean up memory after this class is finished being used
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Pattern to properly dispose of memory
        /// </summary>
        /// <param name="isDisposing">flag which indicates the method is being called from Dispose(). If false, then method is being called from the destructor</param>
        protected virtual void Dispose(bool isDisposing) {
            // Makes repeated Dispose calls no-ops, so the cached symbols are never disposed twice.
            if(_alreadyDisposed)
                return; //No need to clean up multiple times

            // The cached symbols are only touched on the explicit dispose path.
            if(isDisposing) {
                DisposeSymbols();
            }
            _alreadyDisposed = true;
        }

        /// <summary>
        /// Dispose of the cached symbols, both in the curve color and in grey
        /// </summary>
        protected void DisposeSymbols() {
            // Each field is cleared after disposal so that a later access to the cached property
            // creates a fresh symbol instead of returning a disposed one.
            if(_cachedSymbol != null) {
                _cachedSymbol.Dispose();
                _cachedSymbol = null;
            }
            if(_cachedExtraSymbol != null) {
                _cachedExtraSymbol.Dispose();
                _cachedExtraSymbol = null;
            }
            if(_cachedGreySymbol != null) {
                _cachedGreySymbol.Dispose();
                _cachedGreySymbol = null;
            }
            if(_cachedGreyExtraSymbol != null) {
                _cachedGreyExtraSymbol.Dispose();
                _cachedGreyExtraSymbol = null;
            }
        }
    }
}
