using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Fixed GUIDs that identify the scalar buckets in pools and results files. Changing any value
    /// disconnects data already written under it. The UserDefined value also exists in
    /// ScalarBucketIds and is repeated here so this assembly does not reference the main app
    /// assembly. Keep the two values identical. Sample uses Sample and UserDefined for its two
    /// pools.
    /// </summary>
    public sealed class ScalarBucketIdsInstrument
    {
        /// <summary>
        /// This is the scalar bucket for the Sample. Use-cases from the MIC, DMA, TMA etc.apps.
        /// 
        /// The sample holds the Name, Notes, Operator, Sample Path, Template folder and index and other Sample Specific Scalars.
        /// </summary>
        public static readonly Guid Sample = new Guid("4C0460BD-0E55-45eb-AB46-0ECE2C0F20B4");
        /// <summary>
        /// This is the scalar bucket for the Geometry MIC has it's own here, this could be specific to the app we are in,
        /// it is assumed that a different scalar pool exists for all our data structures. Use-cases from the MIC, DMA, TMA etc.apps.
        /// </summary>
        public static readonly Guid Geometry = new Guid("{0C1C0739-FA06-4a5b-88D9-E3494F52D4AA}");
        /// <summary>
        /// This is the scalar bucket for the Geometry Factors. Use-cases from the MIC, DMA, TMA etc.apps.
        /// </summary>
        public static readonly Guid GeometryFactors = new Guid("E189BB4B-99C1-4ad6-8CB7-5324BCE0E590");
        /// <summary>
        /// This is the scalar bucket for the Geometry Dimensions. Use-cases from the MIC, DMA, TMA etc.apps.
        /// </summary>
        public static readonly Guid GeometryDimensions = new Guid("54F9B8C6-E217-47c2-95C5-7DF8E6CC17E7");
        /// <summary>
        /// This is the scalar bucket for the Geometry Miscellaneous. This is mainly used in the MIC for holder inertia calculations.
        /// Use-cases from the MIC, DMA, TMA etc.apps.
        /// </summary>
        public static readonly Guid GeometryMiscellaneous = new Guid("A707F252-FC57-47ea-857C-687195B09D90");

        /// <summary>
        /// This is the scalar bucket for an entire method procedure. Common data structure, exists in MIC but can be shared with the common component in the execution engine.
        /// </summary>
        public static readonly Guid Procedure = new Guid("AA01D55E-476B-4966-AB30-6AE204951974");
        /// <summary>
        /// This is the scalar bucket for the method list of steps.
        /// Use-cases from the MIC, DMA, TMA etc.apps.
        /// </summary>
        public static readonly Guid ProcedureStep = new Guid("{8FC00DB1-F7ED-4bb7-96AA-F043D3E5BA8C}");

        /// <summary>
        /// This is the scalar bucket for the Test Options.
        /// Use-cases from the MIC, DMA, TMA etc.apps.
        /// </summary>
        public static readonly Guid Options = new Guid("AB5FA210-E9AB-4516-AC38-F476A8F42227");

        // already in ScalarBucketIds, but needed here so that the ResultsHandler DLL doesn't reference the main MIC App DLL
        //

        /// <summary>
        /// This is the scalar bucket for user defined scalars, the same concept exits for other apps
        /// such as MIS, DMA, TMA.
        /// </summary>
        public static readonly Guid UserDefined = new Guid("6CE3CA9D-6F91-4651-A605-439D2366402B");
    }
}
