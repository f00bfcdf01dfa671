namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentGeometry
    {
        /// <summary>
        /// Exposes the geometry factory.
        /// </summary>
        IGeometryFactory GeometryFactory { get; }

        /// <summary>
        /// Called by the geometry manager when a geometry is first selected to that
        /// the geometry factory can change instrument scalar be buckets as appropriate.
        /// </summary>
        void SendGeometry(IGeometry geometry);

        IGeometryManager GeometryManager { get; }

        /// <summary>
        /// called after every IInstrumentGeometry has been loaded and before there's been any call to UpdateGeometrySupport.
        /// </summary>
        void InitializeGeometrySupport();

        /// <summary>
        /// Called by the procedure of the document when the procedure's geometry
        /// is changed sot that the geometry factory can change instrument scalar
        /// buckets as appropriate.
        /// </summary>
        /// <param name="procedure">PreTestProc object that changed</param>
        void ProcedureGeometryChanged(IProcedure procedure);

        /// <summary>
        /// Returns the folder where geometries are kept.
        /// </summary>
        string GetGeometryDirectory();

        /// <summary>
        /// Reports whether the instrument is in RheoGuide mode.
        /// </summary>
        bool InstrumentIsInRheoGuideMode { get; }
    }
}
