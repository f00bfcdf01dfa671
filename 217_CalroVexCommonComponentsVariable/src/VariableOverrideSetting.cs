namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// An override value applied to the setting of a variable.
    /// </summary>
    public class VariableOverrideSetting
    {
        /// <summary>
        /// Create a new override setting.
        /// </summary>
        /// <param name="variableSetting">The setting to apply.</param>
        /// <param name="overrideValue">The override value to be applied.</param>
        public VariableOverrideSetting(int variableSetting, object overrideValue)
        {
            // VariableSetting is a plain int here and is not checked against the defined range.
            VariableSetting = variableSetting;
            OverrideValue = overrideValue;
        }

        /// <summary>
        /// The variable setting.
        /// </summary>
        public int VariableSetting { get; set; }

        /// <summary>
        /// The override setting
        /// </summary>
        public object OverrideValue { get; private set; }
    }
}
