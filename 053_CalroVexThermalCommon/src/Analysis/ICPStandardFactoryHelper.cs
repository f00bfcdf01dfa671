/*
 * Declares an interface whose implementers expose only a read-only sample name.
 */
namespace CalroVex.ThermalCommon.Analysis
{
    public interface ICPStandardFactoryHelper
    {
        string SampleName { get; }
    }

}
