/*
 * Holds the fields of one instrument prompt or message box and turns them into a JSON object. All
 * values are fixed at construction. Serialize builds a dictionary with fixed key names and hands
 * it to Json.NET, so the key strings, not the member names, decide the JSON shape. Enum values and
 * the state number are written as decimal strings, not JSON numbers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataModel
{
    internal class PromptModel
    {
        private readonly string statusType;
        private readonly string title;
        private readonly string message;
        private readonly string existingText;
        private readonly string sampleName;
        private readonly string opt;
        private readonly string project;
        private readonly string notes;
        private readonly MessageBoxButtons buttons;
        private readonly int state;
        private readonly MessageBoxIcon icon;
        private readonly AlertType alertType;
        private readonly InputMode inputType;

        internal PromptModel(string statusType, string title, string message, string existingText, string sampleName, string opt, string project, string notes, MessageBoxButtons buttons, int state, MessageBoxIcon icon, AlertType alertType, InputMode inputType)
        {
            this.statusType = statusType;
            this.title = title;
            this.message = message;
            this.existingText = existingText;
            this.sampleName = sampleName;
            this.opt = opt;
            this.project = project;
            this.notes = notes;
            this.buttons = buttons;
            this.state = state;
            this.icon = icon;
            this.alertType = alertType;
            this.inputType = inputType;
        }

        /// <summary>
        /// Joins status type, title and message with single spaces. A null piece concatenates as
        /// empty, so (null, "T", "M") gives " T M".
        /// </summary>
        internal string ToSummaryString()
        {
            return statusType + " " + title + " " + message;
        }

        internal string Serialize()
        {
            return JsonConvert.SerializeObject(buildDictionary());
        }

        /// <summary>
        /// Each enum is cast to its underlying int before ToString, so MessageBoxButtons.YesNo
        /// becomes "4". The icon is stored under the Mode key. String fields that are null stay
        /// null in the dictionary and are written as JSON null.
        /// </summary>
        private Dictionary<string, object> buildDictionary()
        {
            var result = new Dictionary<string, object>
            {
                { "StatusType", statusType },
                { "DispTriosMsgTitle", title },
                { "DispTriosMsgPrompt", message },
                { "DispTriosMsgExistingText", existingText },
                { "DispTriosMsgSampleName", sampleName },
                { "DispTriosMsgOpt", opt },
                { "DispTriosMsgProject", project },
                { "DispTriosMsgNotes", notes },
                { "DispTriosMsgButtons", ((int)buttons).ToString() },
                { "DispTriosMsgState", state.ToString() },
                { "DispTriosMsgMode", ((int)icon).ToString() },
                { "DispTriosMsgAlertType", ((int)alertType).ToString() },
                { "DispTriosMsgInputType", ((int)inputType).ToString() }
            };
            return result;
        }
    }
}
