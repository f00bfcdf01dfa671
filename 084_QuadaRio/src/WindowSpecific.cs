/*
 * Defines two plain holders: event data carrying one linked object, and a rectangle paired with an
 * object array. Both are filled by their constructors with no checks for null or empty values.
 */
using System;
using System.Drawing;

namespace QuadaRio
{
    public class HotSpotEventArg : EventArgs
    {
        public object LinkedObject { get; set; }
        public HotSpotEventArg(object linkedObject)
        {
            LinkedObject = linkedObject;
        }
    }

    public class HotSpotObj
    {
        public Rectangle HotRectangle { get; set; }
        public object[] ObjectsToActivate { get; set; }

        public HotSpotObj(object[] obj, Rectangle hotRectangle)
        {
            HotRectangle = hotRectangle;
            ObjectsToActivate = obj;
        }
    }
}
