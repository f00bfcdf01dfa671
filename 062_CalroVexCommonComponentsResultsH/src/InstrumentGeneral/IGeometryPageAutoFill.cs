namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Interface that supports filling in geometry wizard values based on the coding of the base instrument SN.
    /// </summary>
    public interface IGeometryPageAutoFill : IGeometryPage
    {
        /// <summary>
        /// The coding entry comes from IGeometryManager.DecodeGeomSerialNumber.
        /// </summary>
        void AutoFill(GeometryCodingEntry codingEntry);
    }
}
