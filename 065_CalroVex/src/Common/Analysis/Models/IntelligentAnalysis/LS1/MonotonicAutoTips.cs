/*
 * Holds the tips found during auto-analysis of a monotonic test and renders them as text, one
 * localized line per tip, or the None resource string when the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1 {
    /// <summary>
    /// A list of auto-detected intelligent analysis tips discovered during auto-analysis of a monotonic test.
    /// </summary>
    class MonotonicAutoTips : List<MonotonicAutoTip> {
        public override string ToString() {
            if (Count == 0) {
                return Resources.None;
            }

            else {
                var sb = new StringBuilder();
                var first = true;
                foreach (var direction in this) {
                    if (!first) {
                        sb.Append(Environment.NewLine);
                    }
                    first = false;
                    // Looks up the resource named MonotonicAutoTips followed by the tip's text. If
                    // no such resource exists, the tip's own ToString is used instead.
                    sb.Append(Resources.ResourceManager.GetString($"MonotonicAutoTips{direction}") ?? direction.ToString());
                }
                return sb.ToString();
            }
        }
    }
}
