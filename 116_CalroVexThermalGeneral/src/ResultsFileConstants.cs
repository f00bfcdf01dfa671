using CalroVex.CommonComponents.General;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Storage settings shared by the thermal results files.
    /// </summary>
    public static class ResultsFileConstants
    {
        /// <summary>
        /// Storage of the instrument-event columns. The event id and description are both stored
        /// as the text read from the instrument log.
        /// </summary>
        public const ValueStorageType ResultsMatrixColumnStorageType = ValueStorageType.String;
    }
}
