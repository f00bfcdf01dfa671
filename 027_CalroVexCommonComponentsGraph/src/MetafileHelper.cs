using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.Graph.Properties;
using MainApp = CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Provides a quick solution to copy a ElteVan to a Metafile.
	/// </summary>
	internal static class MetafileHelper
	{
		/// <summary>
		/// Returns a Metafile of the the control passed in
		/// </summary>
		/// <param name="graph">Graph control to save</param>
        /// <param name="mustIncludeBackground">Determines if the background of the Graph should be part of the Metafile</param>
        /// <param name="imageSizeWidth">Set the width of the image. Defaulted with -1</param>
        /// <param name="imageSizeHeight">Set the height of the image. Defaulted with -1</param>
        /// <param name="itemsUsingBitmap">Determines if the graph content should be rendered as a bitmap or as a direct Metafile operation</param>		
        /// <returns>A Metafile created from the control</returns>
		public static Metafile GraphToMetafile( ElteVan graph, float imageSizeWidth = -1f, float imageSizeHeight = -1f, bool mustIncludeBackground = false, bool itemsUsingBitmap = false )
		{
            Metafile metaFile = null;

		    if (null != graph)
		    {
                // -1 in either dimension recomputes both from the control's bounds minus the
                // visible scroll bars. E.g. bounds 400x300 at (0,0) with bars 17x17 give 383 wide
                // and 283 high.
                if (imageSizeWidth == -1 || imageSizeHeight == -1)
                {
                    SizeF size = graph.VisibleScrollBarSizes;
                    imageSizeHeight = graph.Bounds.Height - (int)(Math.Round(size.Height));
                    imageSizeWidth = graph.Bounds.Width - (int)(Math.Round(size.Width));
                }

                MemoryStream mStream = new MemoryStream();

                // Need a graphics object to pass as an optional reference dc,
                // to ensure the resolution of the metafile is as we expect
                using (Graphics refDC = graph.CreateGraphics())
                {
                    // Need this HDC later, so get it now  
                    IntPtr hdc = refDC.GetHdc();
                    try
                    {
                        // The sizes are truncated to whole pixels, and the frame is measured in
                        // pixels against the reference DC.
                        try
                        {
                            // Create the metafile
                            metaFile = new Metafile(mStream, hdc, new RectangleF(0f, 0f, (int)imageSizeWidth, (int)imageSizeHeight), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                        }
                        catch (Exception e)
                        {
                            // The message box is shown and null returned; the finally block still
                            // releases the HDC.
                            TAMessageBox.Show(MainApp.App.MainForm, Resources.MainGraphDisplay_GraphToMetafile_Exception, e.Message, MessageBoxIcon.Error);
                            return null;
                        }

                        // Create a graphics for the metafile
                        using (Graphics g = Graphics.FromImage(metaFile))
                        {
						    // Disposing this Graphics before returning ends the recording into the
						    // metafile.
						    graph.GraphToMetafile( g, (int)imageSizeWidth, (int)imageSizeHeight, mustIncludeBackground, itemsUsingBitmap );
						}
					}
                    finally
					{
                      // Must pair with GetHdc before refDC is disposed; while the HDC is held,
                      // refDC cannot be used for GDI+ drawing.
                      refDC.ReleaseHdc(hdc);
					}
				}
            } 
            // Null when graph is null or the metafile could not be created.
            return metaFile;
		}
	}
}
