/*
 * Holds settable DHR geometry data and a separate read-only flag that says whether any exists.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IDhrGeometry
    {
        DhrGeometryData DhrData { get; set; }
        Boolean HasDhrData { get; }
    }
}
