/*
 * Groups a report's heading, graph, printout pages, reported scalars and table entries. ToString
 * shows only the heading.
 */
using System.Collections.Generic;
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class ReportDefinition {
        public string Heading { get; set; }
        public GraphDefinition Graph { get; set; }
        public List<ReportPage> Pages { get; set; }
        public List<ReportScalar> Scalars { get; set; }
        public List<string> Table { get; set; }

        public override string ToString() {
            var sb = new StringBuilder("Report heading = ");
            sb.Append(Heading);
            return sb.ToString();
        }
    }
}
