/*
 * Shared, mutable static lists of integer signal IDs, grouped into tiers suffixed 75, 750 and
 * 7500. The Fundamental and Extended tiers build on each other: each larger tier copies the
 * previous list, then appends to it. For example, FundamentalList75 holds 45 IDs,
 * FundamentalList750 holds those 45 plus 4 more, and FundamentalList7500 adds 12 more for 61 in
 * all. The StandardCustom lists are written out in full, each in its own order.
 */
using System.Collections.Generic;

namespace CalroVex.InstrumentRuboTGA.ProcedureClasses
{
    public static class RuboTgaSignalLists
    {
        public static List<int> FundamentalList75 =
            new List<int>
            {
                1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 16, 17, 18, 19, 20, 21, 23, 24, 27, 28, 29, 30, 31, 32,
                33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 50, 51, 52, 53, 55
            };

        /// <summary>
        /// Static initializers run in textual order, so FundamentalList75 must stay declared above
        /// this field. Otherwise the copy constructor would get null and throw.
        /// </summary>
        public static List<int> FundamentalList750 =
            new List<int>(FundamentalList75)
            {
                25, 26, 45, 46
            };

        /// <summary>
        /// The appended IDs keep their written order, so 47, 48 and 49 come after 68.
        /// </summary>
        public static List<int> FundamentalList7500 =
            new List<int>(FundamentalList750)
            {
                56, 57, 58, 60, 61, 64, 65, 67, 68, 47, 48, 49
            };

        public static List<int> StandardCustomList75 =
            new List<int>()
            {
                1, 55, 18, 31, 27, 28, 29, 23, 24, 2, 50, 51, 52, 53
            };

        /// <summary>
        /// Same sequence as StandardCustomList75, with 30 inserted after 29 and 25, 26 inserted
        /// after 24.
        /// </summary>
        public static List<int> StandardCustomList750 =
            new List<int>()
            {
                1, 55, 18, 31, 27, 28, 29, 30, 23, 24, 25, 26, 2, 50, 51, 52, 53
            };

        /// <summary>
        /// StandardCustomList750 followed by 56, 57, 58, 67 and 68.
        /// </summary>
        public static List<int> StandardCustomList7500 =
            new List<int>()
            {
                1, 55, 18, 31, 27, 28, 29, 30, 23, 24, 25, 26, 2, 50, 51, 52, 53, 56, 57, 58, 67,68
            };

        public static List<int> ExtendedList75 =
            new List<int>()
            {
                2, 11, 8, 14, 16, 17, 19, 20, 21, 30, 36, 37, 38, 39, 40, 41, 42, 43, 44
            };
        public static List<int> ExtendedList750 =
            new List<int>(ExtendedList75)
            {
                45, 46
            };

        /// <summary>
        /// 19 base IDs, plus 2 from the 750 tier, plus these 6, giving 27.
        /// </summary>
        public static List<int> ExtendedList7500 =
            new List<int>(ExtendedList750)
            {
                22, 15, 59, 62, 63, 66
            };

        /// <summary>
        /// Empty, so adding this list contributes no signals.
        /// </summary>
        public static List<int> DiagnosticSignals =
            new List<int> 
            { 
            };

        public static List<int> ModulatedTGASignals =
            new List<int> 
            { 
            };
        
        /// <summary>
        /// TGADTACalibrationProcedure adds these two IDs to its signal section.
        /// </summary>
        public static List<int> CalibrationSignals =
            new List<int>
                    {
                        19,     // furnance temperature
                        7       // weight
                    };
    }
}
