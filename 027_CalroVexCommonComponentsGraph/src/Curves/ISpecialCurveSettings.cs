#pragma warning disable 0067

using System;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public interface ISpecialCurveSetting
    {
        Color Color { get; set; }
        CurveSettings CurveSettings { get; set; }
        int ExtraSymbolId { get; set; }
        string DisplayName { get; set; }
        LineSettings LineStyle { get; set; }
        string Name { get; set; }
        int SymbolId { get; set; }
    }

    public interface ISpecialCurveSettings
    {
        // "name" is the key - cannot be duplicated 
        void Add([System.ComponentModel.Localizable(false)] string name, string displayName, Color color);
        /// <summary>
        /// Together with the Add above, the overloads set the style by color alone, by color with
        /// symbol ids and a line style, or by a whole CurveSettings. Only the name is marked
        /// non-localizable; displayName is not.
        /// </summary>
        void Add(string name, string displayName, Color color, int symbolId, int extraSymbolId, LineSettings lineStyle);
        void Add(string name, string displayName, CurveSettings curveSettings);

        bool Contains([System.ComponentModel.Localizable(false)] string name);
        int Count { get; }
        ISpecialCurveSetting Find(String name);
        void Remove(String name);

        /// <summary>
        /// Entries can be read by position through the indexer, with Count as the bound, or by name
        /// through Find.
        /// </summary>
        ISpecialCurveSetting this[int index] { get; }

        event EventHandler SettingsReplaced;
    }
}
