/*
 * Names a printout file for a report, with a flag for an optional procedure and an associated
 * scalar name.
 */
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class ReportPage {
        public string FileName { get; set; }
        public bool OptionalProcedure { get; set; }
        public string Scalar { get; set; }

        public override string ToString() {
            var sb = new StringBuilder("Printout file = ");
            sb.Append(FileName);
            return sb.ToString();
        }
    }
}
