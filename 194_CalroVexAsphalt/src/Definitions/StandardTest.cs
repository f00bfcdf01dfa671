/*
 * Holds a standard test's time estimate and the number of steps to discard, both as plain
 * integers.
 */
using System.ComponentModel;
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class StandardTest {
        public int TimeEstimate { get; set; }
        public int DiscardSteps { get; set; }

        [Localizable(false)]
        public override string ToString() {
            var sb = new StringBuilder("StandardTest TimeEstimate ");
            sb.Append(TimeEstimate);
            sb.Append(", DiscardSteps ");
            sb.Append(DiscardSteps);
            return sb.ToString();
        }
    }
}
