/*
 * Holds one ZoneGraph per zone and gives null-tolerant access to them, counting a missing list as
 * zero zones.
 */
using System.Collections.Generic;
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class GraphDefinition {
        public List<ZoneGraph> ZoneGraphs { get; set; }

        /// <summary>
        /// Returns only the fixed prefix; no zone details are included.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder("GraphDefinition ");
            return sb.ToString();
        }

        public int GetZoneGraphCount() {
            if (ZoneGraphs == null) {
                return 0;
            }
            return ZoneGraphs.Count;
        }

        /// <summary>
        /// An index past the end falls back to the last graph. Example: with 3 graphs, zone 5
        /// returns index 2. A null or empty list returns null. A negative number passes the range
        /// check and makes the list indexer throw.
        /// </summary>
        public ZoneGraph GetZoneGraph(int zoneNumber = 0) {
            ZoneGraph zoneGraph = null;
            if (ZoneGraphs != null && ZoneGraphs.Count > 0) {
                if (zoneNumber < ZoneGraphs.Count) {
                    zoneGraph = ZoneGraphs[zoneNumber];
                } else {
                    zoneGraph = ZoneGraphs[ZoneGraphs.Count - 1];
                }
            }
            return zoneGraph;
        }
    }
}
