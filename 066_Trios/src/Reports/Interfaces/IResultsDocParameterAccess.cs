/*
 * Internal access to a results document's parameters for the given export modes.
 */
using CalroVex.Common.RenmeDor;

namespace Trios.Reports.Interfaces
{
    internal interface IResultsDocParameterAccess
    {
        IParameterInformationList GetParameters(ParameterInformationExportMode exportModes);        
    }    
}
