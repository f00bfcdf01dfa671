namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Text for an <see cref="AnalysisModelDefinition"/>.
    /// </summary>
    public class AnalysisModelDefinitionText
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the display equation.
        /// </summary>
        public string DisplayEquation { get; set; }
    }
}
