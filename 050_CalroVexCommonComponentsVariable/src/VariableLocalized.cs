using System;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// The localized text of the variable with the given Id, as read from a language file.
    /// </summary>
    public class VariableLocalized
    {
        public VariableLocalized()
        {
            Text = new VariableTextLocalized();
        }

        public Guid Id { get; set; }

        /// <summary>
        /// The variable's type name, used only in messages.
        /// </summary>
        public string TypeId { get; set; }

        public VariableTextLocalized Text { get; set; }
    }
}
