/*
 * Declares the read side and the edit side of curve styling. ICurvesDisplaySettings holds indexed
 * scheme colors, symbols and line styles, the predefined choices and the automatic-selection
 * flags. Its GetCurveDisplaySettings resolves one curve's finished ICurveDisplaySettings from an
 * axis, a Y variable id and a results matrix. ICurvesManualSettings and IManualCurveSetting
 * describe manual settings addressed by index.
 */
using System;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public interface ICurveDisplaySettings
    {
        Color Color { get; }
        bool DrawLines { get; }
        GraphLineStyle LineStyle { get; }
        int LineWidth { get; }
        LineSettings LineSettings { get; }
        bool IsContinuousCurve { get; }
        int SymbolId { get; }
        bool HasSymbol { get; }
        int ExtraSymbolId { get; }
        bool HasExtraSymbol { get; }

    }

    public interface ICurvesDisplaySettings
    {
        bool AutoGenerateStyle { get; set; }
        /// <summary>
        /// The three automatic-selection properties each hold a CurveStyleSettings mask, one each
        /// for files, variables and zones. IsAutomaticSettingInUse tests a given style.
        /// </summary>
        CurveStyleSettings AutomaticFileSelection { get; set; }
        CurveStyleSettings AutomaticVariableSelection { get; set; }
        CurveStyleSettings AutomaticZoneSelection { get; set; }
        int ExtraSymbolCount { get; set; }
        Color GetSchemeColor(int index);
        /// <summary>
        /// These checks let a caller test a value before assigning it to ExtraSymbolCount or
        /// SymbolSize.
        /// </summary>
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
        /// useBaseLineThickness defaults to false; when the call goes through this interface, that
        /// default comes from this declaration.
        /// </summary>
        ICurveDisplaySettings GetCurveDisplaySettings(IAxis axis, System.Guid yVariableId, IGraphResultsMatrix graphResultsMatrix, bool useBaseLineThickness = false);

        // if true we will keep our automatic settings until we are told to replace them
        bool PreventReplaceSettings { get; set; }
        /// <summary>
        /// ManualUsingStyles has the same name and type here and in ICurvesManualSettings, so one
        /// public property on a class that implements both interfaces serves both.
        /// </summary>
        CurveStyleSettings ManualUsingStyles { get; set; }
    }

    public interface ICurvesManualSettings
    {
        int ManualSettingsCount { get; }
        CurveStyleSettings ManualUsingStyles { get; set; }
        /// <summary>
        /// ManualSettingsCount gives how many manual entries exist. An entry can be set as a whole
        /// CurveSettings or one part at a time through the setters below.
        /// </summary>
        CurveSettings GetManualSettings(int index);
        void SetManualSettings(int index, CurveSettings settings);
        void SetManualColor(int index, Color color);
        void SetManualSymbolId(int index, int symbolId);
        void SetManualLineStyle(int index, LineSettings lineStyle);
        void SetManualIsContinuousCurve(int index, bool isContinuous);
    }

    /// <summary>
    /// Internal, so only this assembly sees it. Besides the editable color, symbols, line style and
    /// settings, it exposes read-only name parts.
    /// </summary>
    internal interface IManualCurveSetting
    {
        String Name { get; }
        String FileAndStepName { get; }
        String VariableName { get; }
        String VariableNameNoSymbol { get; }
        Color Color { get; set; }
        int SymbolId { get; set; }
        int ExtraSymbolId { get; set; }
        LineSettings LineStyle { get; set; }
        CurveSettings CurveSettings { get; set; }

    }
}
