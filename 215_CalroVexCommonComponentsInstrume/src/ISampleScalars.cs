namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// ISampleScalars psuedo scalar control facade
    /// 
    /// Project         : Ares
    /// 
    /// File            : ISampleScalars.cs
    /// 
    /// Created         : 2007 02
    /// </summary>

    public interface ISampleScalars : ResultsHandler.InstrumentGeneral.IInstrControlBase
    {

        /// <summary>
        /// Call after the selected geometry changes so the sample scalars follow it.
        /// </summary>
        void SelectedGeometryChanged();

        /// <summary>
        /// Copy scalars out to the given geometry or sample object.
        /// </summary>
        void CopyToGeometry(ResultsHandler.InstrumentGeneral.IGeometry geometry);
        /// <summary>
        /// Same copy, into the sample.
        /// </summary>
        void CopyToSample(ResultsHandler.InstrumentGeneral.Sample sample);

    };
  
}
