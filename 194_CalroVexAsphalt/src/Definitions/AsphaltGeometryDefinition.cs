/*
 * Holds a test geometry's type, diameter and gap. ToString writes them as "Geometry <type>,
 * Diameter <d>, Gap <g>", with the numbers in default double formatting.
 */
using System.ComponentModel;
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class AsphaltGeometryDefinition {
        public string Type { get; set; }
        public double Diameter { get; set; }
        public double Gap { get; set; }

        [Localizable(false)]
        public override string ToString() {
            var sb = new StringBuilder("Geometry ");
            sb.Append(Type);
            sb.Append(", Diameter ");
            sb.Append(Diameter);
            sb.Append(", Gap ");
            sb.Append(Gap);
            return sb.ToString();
        }
    }
}
