/*
 * Holds fixed Guids for the instrument scalar buckets: sample, geometry with its factors,
 * dimensions and miscellaneous parts, procedure and procedure step, options, and user-defined
 * values.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public sealed class ScalarBucketIdsInstrument
    {
        public static readonly Guid Sample = new Guid("4C0460BD-0E55-45eb-AB46-0ECE2C0F20B4");							//1
        public static readonly Guid Geometry = new Guid("0C1C0739-FA06-4a5b-88D9-E3494F52D4AA");							//2
        public static readonly Guid GeometryFactors = new Guid("E189BB4B-99C1-4ad6-8CB7-5324BCE0E590");					//3
        public static readonly Guid GeometryDimensions = new Guid("54F9B8C6-E217-47c2-95C5-7DF8E6CC17E7");				//4
        public static readonly Guid GeometryMiscellaneous = new Guid("A707F252-FC57-47ea-857C-687195B09D90");			//5
        public static readonly Guid Procedure = new Guid("AA01D55E-476B-4966-AB30-6AE204951974");						//6
        /// <summary>
        /// Each Guid is parsed from a fixed string, so every run yields the same ids; this string
        /// keeps its braces, a format the Guid constructor accepts.
        /// </summary>
        public static readonly Guid ProcedureStep = new Guid("{8FC00DB1-F7ED-4bb7-96AA-F043D3E5BA8C}");					//7
        public static readonly Guid Options = new Guid("AB5FA210-E9AB-4516-AC38-F476A8F42227");							//8
        public static readonly Guid UserDefined = new Guid("6CE3CA9D-6F91-4651-A605-439D2366402B");						//9           
    }
}
