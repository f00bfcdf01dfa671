/*
 * Named list of special-curve styles, looked up by name or by index and removed by name.
 * SettingsReplaced is the event for when the set is replaced.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Curves
{
	public interface ISpecialCurveSettings
	{
	    /// <summary>
	    /// The name is marked non-localizable, so it serves as a fixed key while displayName
	    /// carries the visible text. The Add overloads take a colour alone, the full style, or a
	    /// ready CurveSettings.
	    /// </summary>
	    void Add([Localizable(false)] string name, string displayName, Color color);
	    void Add(string name, string displayName, Color color, int symbolId, int extraSymbolId, LineSettings lineStyle);
	    void Add(string name, string displayName, CurveSettings curveSettings);
	    bool Contains([Localizable(false)] string name);
	    int Count { get; }

	    ISpecialCurveSetting Find(string name);

        void Remove(string name);

	    ISpecialCurveSetting this[int index] { get; }

	    event EventHandler SettingsReplaced;
	}
}
