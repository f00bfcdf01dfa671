/*
 * Holds the graph-wide curve styling scheme: indexed colours, line styles, symbols and extra
 * symbols, and the automatic style choices per file, variable and zone. It also holds symbol size
 * and density and the special-curve settings. GetCurveDisplaySettings turns an axis, a Y variable
 * id and a results matrix into the ICurveDisplaySettings for one curve. SettingsChanged is the
 * event for listeners to these settings.
 */
using System;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Bit flags, so members combine: File | Zone is 0x05, and each member tests on its own bit.
    /// </summary>
    [Flags]
    public enum IgnoreAutomaticSettings
    {
        File        = 0x01,
        Variable    = 0x02,
        Zone        = 0x04
    }

    public enum RepositionObjects
    {
        No      = 0,
        Yes     = 1
    }

    public enum SymbolDensity
    {
        Coarse,
        Medium,
        Fine,
        EveryPoint
    }

    public interface ICurvesDisplaySettings 
    {
        bool AutoGenerateStyle { get; set; }

        CurveStyleSettings AutomaticFileSelection { get; set; }
        CurveStyleSettings AutomaticVariableSelection { get; set; }
        CurveStyleSettings AutomaticZoneSelection { get; set; }

        int ExtraSymbolCount { get; set; }

        /// <summary>
        /// The GetScheme and SetScheme methods read and write one scheme slot by index.
        /// IsValidExtraSymbolCount and IsValidSymbolSize let callers check a value before assigning
        /// ExtraSymbolCount or SymbolSize.
        /// </summary>
        Color GetSchemeColor(int index);
        bool IsValidExtraSymbolCount(int count);
        bool IsValidSymbolSize(int size);
        int GetSchemeExtraSymbol(int index);
        LineSettings GetSchemeLineStyle(int index);
        int GetSchemeSymbol(int index);

        bool HasMultipleSteps { get; }
        bool IsAutomaticSettingInUse(CurveStyleSettings style);

        Color[] PredefinedColors { get; }
        LineSettings[] PredefinedLineStyles { get; }
        int[] PredefinedSymbols { get; }
        int[] PredefinedExtraSymbols { get; }

        void ResetToDefaults();
        CurveStyleSettings SingleStepStyle { get; set; }
        int SymbolSize { get; set; }

        void SetSchemeColor(int index, Color color);
        void SetSchemeExtraSymbol(int index, int symbolId);
        void SetSchemeLineStyle(int index, LineSettings lineSettings);
        void SetSchemeSymbol(int index, int symbolId);

        ISpecialCurveSettings SpecialCurves { get; }
        SymbolDensity SymbolDensity { get; set; }

        event EventHandler<CurvesDisplayEventArgs> SettingsChanged;

        /// <summary>
        /// useBaseLineThickness defaults to false when a caller omits it.
        /// </summary>
        ICurveDisplaySettings GetCurveDisplaySettings(IAxis axis, Guid yVariableId, IGraphResultsMatrix graphResultsMatrix, bool useBaseLineThickness = false);

        bool PreventReplaceSettings { get; set; }

        CurveStyleSettings ManualUsingStyles { get; set; }
    }
}
