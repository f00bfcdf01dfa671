using System;
using System.Collections.Generic;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    ///     *IGeometryParameters*
    ///     <para />
    ///     Defines the methods needed by an implementing geometry object to provide its parameter information
    /// </summary>
    public interface IGeometryParameters
    {
        /// <summary>
        /// The label shown for the geometry type next to its parameters.
        /// </summary>
        string GeometryTypeLabel { get; }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        IParameterInformationList GetGeometryParameters(IGeometryParametersHelperBase constantsHelper,
            ParameterInformationExportMode exportModes,
            IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer);

        /// <summary>
        /// Returns only the numeric geometry dimension parameters (eg. It does not include information such as gap temperature-compensation parameter).
        /// </summary>
        /// <param name="exportModes"></param>
        /// <returns></returns>
        IParameterInformationList GetNumericGeometryDimensionParameters(ParameterInformationExportMode exportModes);

        /// <summary>
        ///     Gets Guids for all geometry specific parameters
        /// </summary>
        /// <returns>List of geometry specific param Guids</returns>
        List<Guid> GetAllGeometryParamScalarIds();
    }
}
