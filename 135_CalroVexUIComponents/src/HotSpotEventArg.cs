/*
 * Defines event data that carries an arbitrary linked object, and a pairing of a screen rectangle
 * with the objects that rectangle should activate.
 */
using System;
using System.Drawing;

namespace CalroVex.UIComponents
{
    public class HotSpotEventArg : EventArgs
    {
        /// <summary>
        /// To get the object this hotspot links to
        /// </summary>
        public object LinkedObject { get; set; }

        /// <summary>
        /// Stores the object as given, null included.
        /// </summary>
        public HotSpotEventArg(object linkedObject)
        {
            this.LinkedObject = linkedObject;
        }
    }

    public class HotSpotObj
    {
        public Rectangle HotRectangle { get; set; }
        public object[] ObjectsToActivate { get; set; }

        /// <summary>
        /// Keeps the array reference as passed, with no copy or null check.
        /// </summary>
        public HotSpotObj (object[] obj, Rectangle hotRectangle)
        {
            this.HotRectangle = hotRectangle;
            this.ObjectsToActivate = obj;
        }
    }
}
