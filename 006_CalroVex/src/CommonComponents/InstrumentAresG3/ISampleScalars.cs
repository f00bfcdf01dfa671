using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    ///  Enscapsulate sample scalars and push them to the current geometry
    /// </summary>
    public interface ISampleScalars:IInstrControlBase
    {
        /// <summary>
        /// Call this after the active geometry changes, so that sample scalars are pushed to the
        /// new geometry rather than the previous one.
        /// </summary>
        void SelectedGeometryChanged();
        void CopyToGeometry(IGeometry geometry);
        void CopyToSample(Sample sample);


    }
}
