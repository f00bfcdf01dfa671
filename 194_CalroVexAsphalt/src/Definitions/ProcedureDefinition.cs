/*
 * Describes an optional procedure: its prompt texts, run message, file and procedure name, plus
 * the test parameters and graph it uses. ToString shows only the name and the prompt.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace CalroVex.Asphalt.Definitions {
    public class ProcedureDefinition {
        public string Prompt { get; set; }
        public string PromptValue { get; set; }
        public string PromptValueHeading { get; set; }
        public string RunMessage { get; set; }
        public string FileName { get; set; }
        public string ProcedureName { get; set; }

        public List<TestParameter> Parameters { get; set; }
        public GraphDefinition Graph { get; set; }

        [Localizable(false)]
        public override string ToString() {

            var sb = new StringBuilder("Procedure ");
            sb.Append(ProcedureName);
            sb.Append(", prompt ");
            sb.Append(Prompt);
            return sb.ToString();
        }
    }
}
