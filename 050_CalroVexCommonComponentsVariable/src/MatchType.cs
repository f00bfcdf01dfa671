using System;

namespace CalroVex.CommonComponents.Variables
{
    public enum MatchType
    {
        /// <summary>
        /// Zero, so a default value means no match.
        /// </summary>
        None = 0,
        Partial = 1,
        /// <summary>
        /// this one is only done with StringComparison.Ordinal, which is a string value comparison
        /// </summary>
        Full = 2,
        StartsWith = 3
    }
}
