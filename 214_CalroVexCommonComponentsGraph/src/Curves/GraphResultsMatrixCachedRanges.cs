/*
 * Caches a value range and point count for each ordered pair of variables, where each variable is
 * identified by its id together with an axis scale type. AddCachedRange uses FindCachedRange to
 * update an existing entry in place or append a new one. Cached entries can be dropped all at
 * once, or only those that involve a given variable id in either position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public class GraphResultsMatrixCachedRanges
    {
        /// <summary>
        /// Only AddCachedRange appends to this list, and it first checks for an existing entry, so
        /// each ordered pair appears here at most once.
        /// </summary>
        private readonly List<RangeCache> _cachedRanges = new List<RangeCache>();

        /// <summary>
        /// Overwrites the range and count of a matching entry instead of adding a duplicate, so a
        /// later call for the same pair replaces the earlier values.
        /// </summary>
        public void AddCachedRange(VariableAndScaleType variable1, VariableAndScaleType variable2, DoubleRange range, int numberOfPoints)
        {
            var item = FindCachedRange(variable1, variable2);
            if (item != null)
            {
                item.Range = range;
                item.PointCount = numberOfPoints;
            }
            else
                _cachedRanges.Add(new RangeCache(variable1, variable2, range, numberOfPoints));
        }

        /// <summary>
        /// Compares id and scale type field by field rather than by reference, so a newly built
        /// VariableAndScaleType still finds its entry; (a, b) and (b, a) are different keys;
        /// returns null when nothing matches.
        /// </summary>
        public RangeCache FindCachedRange(VariableAndScaleType variable1, VariableAndScaleType variable2)
        {
            return _cachedRanges.FirstOrDefault(item =>
                   item.Variable1.VariableId == variable1.VariableId &&
                   item.Variable1.ScaleType == variable1.ScaleType &&
                   item.Variable2.VariableId == variable2.VariableId &&
                   item.Variable2.ScaleType == variable2.ScaleType);
        }

        public void ClearCachedRanges()
        {
            _cachedRanges.Clear();
        }
        /// <summary>
        /// Clears the cached ranges for the given variable id. If Guid.Empty is passed all ranges are cleared
        /// </summary>
        public void ClearCachedRanges(Guid variableId)
        {
            if (variableId == Guid.Empty)
            {
                ClearCachedRanges();
                return;
            }
            // Walks backwards so RemoveAt only shifts items already visited; removing index 3 of 5
            // leaves indices 0 to 2 untouched.
            for (int i = _cachedRanges.Count - 1; i >= 0; i--)
            {
                var item = _cachedRanges[i];
                if (item.Variable1.VariableId == variableId
                    || item.Variable2.VariableId == variableId)
                {
                    _cachedRanges.RemoveAt(i);
                }
            }
        }
    }

    public class RangeCache
    {
        public RangeCache(VariableAndScaleType variable1, VariableAndScaleType variable2, DoubleRange range, int pointCount)
        {
            Variable1 = variable1;
            Variable2 = variable2;
            Range = range;
            PointCount = pointCount;
        }

        public VariableAndScaleType Variable1 { get; set; }

        public VariableAndScaleType Variable2 { get; set; }

        public DoubleRange Range { get; set; }

        public int PointCount { get; set; }
    }

    /// <summary>
    /// Has no Equals override, so cache lookups compare its two properties directly.
    /// </summary>
    public class VariableAndScaleType
    {
        public VariableAndScaleType(Guid variableId, AxisScaleTypes scaleType)
        {
            VariableId = variableId;
            ScaleType = scaleType;
        }

        public AxisScaleTypes ScaleType { get; private set; }

        public Guid VariableId { get; private set; }

        public override string ToString()
        {
            return "Variable " + VariableId.ToString() + " ScaleType " + ScaleType.ToString();
        }

    }

}
