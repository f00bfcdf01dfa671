/*
 * Single-property interface exposing the IPlottingDataSource an object provides.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IResultsPlottingDataHandler
    {
        IPlottingDataSource         PlottingDataSource { get; }
    }
}
