using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTma.ProcedureClasses
{
    /// <summary>
    /// These lists are public, static and mutable, so any change made through one is seen by every
    /// user for the rest of the process.
    /// </summary>
    public static class TmaSignalLists
    {
        /// <summary>
        /// A list of signal Id's that each derived mode uses to obtain primary signals
        /// </summary>
        public static List<int> FundamentalList = new List<int>
        {1, 7, 106, 38, 169, 70, 36};
        /// <summary>
        /// Extended process signals used for main TMA page
        /// </summary>
        public static List<int> Extended = new List<int>
        {14, 21, 54, 55, 72, 83, 190, 101};
        /// <summary>
        /// Fundamental process signals used for EM measurement page
        /// </summary>
        public static List<int> FundamentalEMList = new List<int>
        {45, 42};
        /// <summary>
        /// Extended process signals used for EM measurement page
        /// </summary>   
        public static List<int> EnhancedModeExtendedList = new List<int>
        {47, 48, 51, 52, 53, 49, 171, 137, 138, 178, 179, 180, 170, 120, 132,85,95,107,147,182,161,162,181,151,156,96};

        /// <summary>
        /// MTMA procedure template complext modulus signal Id's.
        /// </summary>
        public static List<int> ModulatedBasic = new List<int>{85, 95, 107, 147, 182};
        /// <summary>
        /// MTMA procedure template extended signals
        /// </summary>
        public static List<int> ModulatedExtended = new List<int>{161, 162, 181, 151, 156};

        /// <summary>
        /// Signal id's for manufacturing calibrations
        /// </summary>
        public static List<int> Manufacturing = new List<int>
        {1, 14, 21, 104, 34, 54, 72, 55, 76, 77, 75, 79, 74, 78, 83, 84, 103, 106, 38, 56, 57, 174};
    }
}
