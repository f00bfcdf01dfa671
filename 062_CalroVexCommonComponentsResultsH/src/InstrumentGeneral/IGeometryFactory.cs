using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Create and SupportsType each come as a pair: one takes a GeometryType and one takes a short
    /// object type id. Keep the two in step.
    /// </summary>
    public interface IGeometryFactory
    {
        /// <summary>
        /// When CanShowSelectiveGeometryList is false, a caller is expected to show all geometries.
        /// </summary>
        bool CanShowSelectiveGeometryList { get; }
        string TypeSelectionTitle { get; }
        string TypeSelectionDescription { get; }

        /// <summary>
        /// listType chooses between currently available and all geometries.
        /// </summary>
        AvailableGeometry[] GetAvailableGeometries(GeometryListType listType);

        /// <summary>
        /// This method is called to create a geometry object of a particular type.
        /// </summary>
        IGeometry Create(GeometryType type);

        /// <summary>
        /// This method is called to create a geometry object of a particular type.
        /// </summary>
        IGeometry Create(short objectTypeId);

        /// <summary>
        /// This method is called to ask if the factory supports a particular type of geometry
        /// </summary>
        bool SupportsType(GeometryType type);

        /// <summary>
        /// This method is called to ask if the factory supports a particular type of geometry
        /// </summary>
        bool SupportsType(short objectTypeId);
    }
}
