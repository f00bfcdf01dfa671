/*
 * Wraps one content string read from JSON. The JsonConstructor-marked internal constructor lets
 * Json.NET set the read-only field. FromJson returns null only for a JsonSerializationException;
 * other exceptions still reach the caller.
 */
using Newtonsoft.Json;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataModel
{
    internal class PromptContentModel
    {
        private string content;

        [JsonConstructor]
        internal PromptContentModel(string content)
        {
            this.content = content;
        }

        internal string Content
        {
            get
            {
                return this.content;
            }
        }

        internal static PromptContentModel FromJson(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<PromptContentModel>(json);
            }
            catch (JsonSerializationException)
            {
                return null;
            }
        }
    }
}
