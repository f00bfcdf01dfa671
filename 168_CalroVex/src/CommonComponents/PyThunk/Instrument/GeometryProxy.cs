using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// A geometry as scripts see it: the active geometry of a rheometer or the geometry of a
   /// results file. Made without a geometry when there is none.
   /// </summary>
   public class GeometryProxy
   {
      public GeometryProxy()
      {
      }

      public GeometryProxy(IGeometry geometry)
      {
         Geometry = geometry;
      }

      /// <summary>
      /// The geometry, or null when there is none.
      /// </summary>
      public IGeometry Geometry { get; }
   }
}
