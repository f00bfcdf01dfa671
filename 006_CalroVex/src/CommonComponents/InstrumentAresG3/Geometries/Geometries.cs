/*
 * Enums for geometry set-up: where the gap starts, which geometry calibration runs and its state,
 * and the clamp, frame and bending types.
 */
using System;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    public enum GapStartModeDef
    {
        None = 0,
        GeomGap = 1,       // plate starts at geometry gap
        LoadingGap = 2,    // plate starts at instrument loading gap
        OtherGap = 3       // plate starts at other gap
    }

    public enum GeomCalMode

    {
        None = 0,
        ToolMass = 1,
        OrientationAngle = 2,
        GapTempComp = 3
    }

    /// <summary>
    /// Only None is given a value, so the rest number on from 1 in order, e.g. CalDone is 6 and
    /// CancelGeometry 12; inserting a member shifts every later value.
    /// </summary>
    public enum GeomCalState : int
    {

        None = 0,
        Idle,
        Run,
        Calibrate,
        CalWaiting,
        CalFailed,
        CalDone,
        NotInProgress,
        InProgress,
        Calibrated,
        GeometryChanged,
        UsingGeometry,
        CancelGeometry

    }



    /// <summary>
    /// Size6 is the only member and also the zero default.
    /// </summary>
    public enum FreeBendingClampType
    {
        Size6 = 0,
    }

    public enum ClampedBendingClampType
    {
        Size6 = 0,
        Other = 1,
    }

    public enum MixedClampBendingType
    {
        Single = 0,
        Dual = 1,
    }

    /// <summary>
    /// Frame types put Other at zero, so a default frame value is Other, while the clamp enums
    /// default to Size6.
    /// </summary>
    public enum FreeBendingFrameType
    {
        Other = 0,
        Size10 = 1,
        Size25 = 2,
        Size40 = 3,
    }

    public enum ClampedBendingFrameType
    {
        Other = 0,
        Size30 = 1,
        Size38 = 2,
    }

    public enum ClampedBendingType
    {
        SingleCantilever = 0,
        DualCantilever = 1,
    }



}
