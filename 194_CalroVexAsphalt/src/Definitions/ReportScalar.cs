/*
 * Names one scalar to include in a report.
 */
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class ReportScalar {
        public string Name { get; set; }

        public override string ToString() {
            var sb = new StringBuilder("Report scalar = ");
            sb.Append(Name);
            return sb.ToString();
        }
    }
}
