/*
 * Argument type for GetAvailableGeometries. CustomerList equals CurrentAvailability (0), and no
 * member has the value 4.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum GeometryListType
    {
        CurrentAvailability = 0,
        All = 1,
        Supported = 2,
        AllSupported = 3,
        CustomerList = CurrentAvailability,
        Finder = 5,
    }
}
