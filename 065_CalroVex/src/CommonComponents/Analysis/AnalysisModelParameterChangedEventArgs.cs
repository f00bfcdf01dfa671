using System;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Analysis Model Parameter Changed Event Args.
    /// </summary>
    public class AnalysisModelParameterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the type of parameter.
        /// </summary>
        public AnalysisParameterType Type { get; private set; }
        /// <summary>
        /// Gets index of parameter.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisModelParameterChangedEventArgs"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="index">The index.</param>
        public AnalysisModelParameterChangedEventArgs(AnalysisParameterType type, int index)
        {
            // Index gives the position of the changed parameter within the set selected by Type.
            Type = type;
            Index = index;
        }
    }
}
