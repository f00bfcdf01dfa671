/*
 * Names a graph axis, the variable plotted on it and whether that axis is logarithmic. ToString
 * joins them as "GraphAxisDefinition <axis> <variable> Log scale True/False".
 */
using System.ComponentModel;
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class GraphAxisDefinition {
        public string Axis { get; set; }
        public string Variable { get; set; }
        public bool LogScale { get; set; }

        [Localizable(false)]
        public override string ToString() {
            var sb = new StringBuilder("GraphAxisDefinition ");
            sb.Append(Axis);
            sb.Append(" ");
            sb.Append(Variable);
            sb.Append(" Log scale ");
            sb.Append(LogScale);
            return sb.ToString();
        }
    }
}
