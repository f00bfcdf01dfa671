using System;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public enum GapStartModeDef : int // mode to create the geometry gap
    {
        None = 0,
        GeomGap, // gap defined by the geometry offset and soak temp setpoint
        LoadingGap, // gap defined on the loading page
        OtherGap,   // special handling...
    }

    /// <summary>
    /// Only one clamp size is defined, at value 0.
    /// </summary>
    public enum FreeBendingClampType : int
    {
        Size6 = 0,
    };

    public enum FreeBendingFrameType : int
    {
        Other = 0,
        Size10, // clicamp size 
        Size25,
        Size40 = 3
    };

    public enum ClampedBendingClampType : int
    {
        Size6 = 0,
    };

    /// <summary>
    /// Values are 0 to 2 by implicit order.
    /// </summary>
    public enum ClampedBendingFrameType : int
    {
        Other = 0,
        Size30, // clicamp size 
        Size38,       
    };

    public enum ClampedBendingType : int
    {
        SingleCantilever = 0, // with clamp - with frame, soldered wire    
        DualCantilever   = 1,// with clamp - with frame, soldered wire             

    };

    public enum MixedClampBendingType : int
    {
        Single = 0,
        Dual = 1,

    };

    public enum LastErrorState : int
    {
        None = 0,
        Unknown,
        Abort,
    };
}
