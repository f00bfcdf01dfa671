/*
 * Holds the axes of one zone's graph and whether curve settings are chosen automatically; ToString
 * reports only that flag.
 */
using System.Collections.Generic;
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class ZoneGraph {
        public List<GraphAxisDefinition> Axes { get; set; }
        public bool AutoCurveSettings { get; set; }

        public override string ToString() {
            var sb = new StringBuilder("GraphAxes ");
            sb.Append("AutoCurveSettings=");
            sb.Append(AutoCurveSettings);
            return sb.ToString();
        }
    }
}
