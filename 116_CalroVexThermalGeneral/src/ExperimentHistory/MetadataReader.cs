using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    /// <summary>
    /// Reads the metadata of a thermal data file from its header alone, without its data points.
    /// </summary>
    public static class MetadataReader
    {
        /// <summary>
        /// The metadata of the data file at the path, or null when its header names no instrument
        /// type.
        /// </summary>
        public static Dictionary<string, string> Read(string filePath)
        {
            var info = new NGDataFileInfo(filePath, true);
            if (info.InstType == InstrumentType.Undefined)
            {
                return null;
            }
            return new ResultsFileThermalNG(info).Metadata;
        }
    }
}
