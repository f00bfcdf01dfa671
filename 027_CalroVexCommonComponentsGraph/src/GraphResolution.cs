using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// This object will be passed around from the core graph through the exporting tools.
    /// This is here so we have the DPI in the system and can use it during the whole graph building time
    /// This object is here because different render engines use achieve different resolution based on the running environment etc.
    /// </summary>
    public class GraphResolution
    {
        /// <summary>
        /// Resolution in X
        /// </summary>
        public int DpiX { get; set; }

        /// <summary>
        /// Resulution in Y
        /// </summary>
        public int DpiY { get; set; }

        /// <summary>
        /// Graph units
        /// </summary>
        internal General.RectangleUnits GraphRectangleUnits { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GraphResolution()
        {
        }

        /// <summary>
        /// Constructor sets resolution
        /// </summary>
        public GraphResolution(int dpiX, int dpiY, General.RectangleUnits graphUnits = General.RectangleUnits.Pixels)
        {
            GraphRectangleUnits = graphUnits;
            // If either value is not positive, both stay at 0; for example, (96, 0) leaves DpiX
            // and DpiY at 0, and SetBitmapResolution then does nothing.
            if (dpiX > 0 && dpiY > 0)
            {
                DpiX = dpiX;
                DpiY = dpiY;
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public GraphResolution(GraphResolution source)
        {
            DpiX = source.DpiX;
            DpiY = source.DpiY;
            GraphRectangleUnits = source.GraphRectangleUnits;
        }

        /// <summary>
        /// This method allows the resolution to be set to an existing Bitmap used in a MetaFile for exporting.
        /// </summary>
        /// <param name="bitmap">The image whose resolution is being set</param>
        public void SetBitmapResolution(System.Drawing.Bitmap bitmap)
        {
            if (bitmap != null)
            {
                // Zero means no resolution is set, so the bitmap keeps its own DPI.
                if ((DpiX != 0) && (DpiY != 0))
                {
                    bitmap.SetResolution(DpiX, DpiY);
                }
            }
        }

        /// <summary>
        /// Override ToString for debugging purposes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "DpiX=" + DpiX.ToString() + "; DpiY=" + DpiY.ToString() + "; Units=" + GraphRectangleUnits.ToString();
        }
    }
}
