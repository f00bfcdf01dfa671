/*
 * Steps a font size given in twips up or down to the neighbouring entry of a configured list of
 * point sizes, at 20 twips per point.
 */
#nullable enable
using System;
using System.Collections.Generic;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Document {

  internal class FontManipulator : IFontManipulator {

    private const float PointsToTwips = 20f;
    private const float TwipsToPoints = 0.05f;

    private IUnityContainer Container { get; }

    private IList<int> PointSizes { get; }

    public FontManipulator(IUnityContainer container) {

      this.Container = container ?? throw new ArgumentNullException();
      this.PointSizes = container.Resolve<IList<int>>("PointSizes");
    }

    public int IncrementFont(int? twips) =>
      this.IncrementDecrementFont(twips, 1);

    public int DecrementFont(int? twips) =>
      this.IncrementDecrementFont(twips, 0);

    /// <summary>
    /// With sizes 8, 10, 12 and 14 and an input of 240 twips (12 pt), increment returns 280 and
    /// decrement returns 200. A null size counts as 200 twips. A size that isn't in the list gives
    /// index -1, and both directions then return the first entry. The list needs at least one
    /// entry.
    /// </summary>
    private int IncrementDecrementFont(int? twips, int offset) {
      twips ??= 200;

      int index = this.PointSizes.IndexOf((int)(twips * FontManipulator.TwipsToPoints));
      index = Math.Min(index + offset, this.PointSizes.Count - 1);
      index = Math.Max(0, index - (1 - offset));   //in case offset is '0'
      return (int)(this.PointSizes[index] * FontManipulator.PointsToTwips);
    }
  }
}
