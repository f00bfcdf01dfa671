/*
 * Scales by 20 twips per point. ConvertBack uses integer division, so 30 twips become 1 point and
 * a round trip loses the remainder.
 */
namespace CalroVex.Common.ReportViews.Classes.Converters {
    using System;

    using Core = CalroVex.Common.PublicInterfaces.Core.Interfaces;

    /// <summary>
    /// Converts between points and twips.
    /// </summary>
    internal class ConvertPointsToTwips : Core.IConverter<int, int> {
        public int Convert(int points) {
            return points * 20;
        }

        public int ConvertBack(int twips) {
            return twips / 20;
        }
    }
}
