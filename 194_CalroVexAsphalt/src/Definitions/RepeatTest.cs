/*
 * Gives the parameter updated on each repeat, the parameter it steps by, and a step direction.
 * TestDefinition treats a test as repeating only when UpdateParameter is non-empty.
 */
using System.ComponentModel;
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class RepeatTest {
        public int StepDirection { get; set; }
        public string UpdateParameter { get; set; }
        public string StepParameter { get; set; }

        [Localizable(false)]
        public override string ToString() {
            var sb = new StringBuilder("RepeatTest ");
            sb.Append(UpdateParameter);
            sb.Append(" step ");
            sb.Append(StepParameter);
            sb.Append("  direction ");
            sb.Append(StepDirection);
            return sb.ToString();
        }
    }
}
