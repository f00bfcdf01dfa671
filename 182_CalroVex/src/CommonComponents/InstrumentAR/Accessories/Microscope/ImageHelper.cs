using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary> Contains helper methods used to manage images. </summary>

	public static class ImageFileManagerHelper
	{
		#region C_METHODS

		/// <summary> Form the 3D stack data extra string by adding
		/// optional additional text. </summary>
		/// <param name="stackIndex">This index is
		/// used in the raw 3D stack string.</param>
		/// <returns></returns>
		public static string GetThreeDStackAdditionalText(int stackIndex)
		{
			// The index is zero-based, so it is shown one-based. Index 0 gives 1 in the text.
			return string.Format(Properties.Resources.ThreeDStackAdditionalText,
			                     stackIndex + 1);
		}

		/// <summary> Form the multi image data extra string by adding
		/// optional additional text. </summary>
		/// <param name="imageIndex">This index is used
		/// in the raw 3D stack string.</param>
		/// <returns></returns>
		public static string GetMultiImageAdditionalText(int imageIndex)
		{
			// The index is shown one-based in the same way.
			return string.Format(Properties.Resources.MultiImageAdditionalText, imageIndex + 1);
		}

		#endregion
	}

	/// <summary> Contains helper methods used to manage images. </summary>

	public static class ImageHelper
	{
		#region C_METHODS

		/// <summary> copy memory. </summary>
		/// <param name="dest">Valid params.</param>
		/// <param name="src">Valid params.</param>
		/// <param name="count">Valid params.</param>
		[DllImport("kernel32.dll")]
		public static extern void CopyMemory(IntPtr dest, IntPtr src, uint count);

		/// <summary> cloning an 8bpp grayscale image. </summary>
		/// <param name="sourceImage"></param>
		/// <param name="destination"> </param>
		/// <param name="doReplacePalette"> </param>
		public static Bitmap Clone8BppGrayScaleImage(Image sourceImage, Bitmap destination = null, bool doReplacePalette = true)
		{
			// Get source bitmap data
			Bitmap sourceBitmap = sourceImage as Bitmap;
			Bitmap destinationBitmap = null;

			// A null or non-Bitmap source skips all work and returns null, even when a destination
			// was passed in.
			if (sourceBitmap != null)
			{
				var sourceData = sourceBitmap.LockBits(new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height),
				                                       ImageLockMode.ReadOnly,
				                                       sourceBitmap.PixelFormat);
				try
				{
					// Create destination bitmap
					if (destination != null)
					{
						destinationBitmap = destination;
					}
					else
					{
						destinationBitmap = new Bitmap(sourceImage.Width,
						                               sourceImage.Height,
						                               sourceBitmap.PixelFormat);
					}
					
					// Write destination bitmap data
					var destinationData =
						destinationBitmap.LockBits(new Rectangle(0, 0, destinationBitmap.Width, destinationBitmap.Height),
						                           ImageLockMode.ReadWrite,
						                           destinationBitmap.PixelFormat);
					try
					{
						// Use the source bitmap palette for indexed pixel formats
						if ((destination == null || doReplacePalette) &&
						    sourceBitmap.PixelFormat == PixelFormat.Format8bppIndexed)
						{
							destinationBitmap.Palette = sourceBitmap.Palette;
						}
						
						// The byte count comes from the source stride and height, so the
						// destination must be at least as large with the same stride. A 640x480
						// 8bpp source with stride 640 copies 307200 bytes.
						CopyMemory(destinationData.Scan0, sourceData.Scan0,
						           (uint) (sourceData.Stride * sourceData.Height));
					}
					finally
					{
						destinationBitmap.UnlockBits(destinationData);
					}
				}
				finally
				{
					sourceBitmap.UnlockBits(sourceData);
				}
			}
			return destinationBitmap;
		}

		/// <summary> Clone 8 bpp grayscale image. </summary>
		/// <param name="sourceData"></param>
		/// <param name="destinationBitmap"></param>
		/// <returns></returns>
		public static Bitmap Clone8BppGrayScaleImage(byte[] sourceData, Bitmap destinationBitmap)
		{
			// A null array leaves the bitmap untouched and returns it as given. The array needs at
			// least Width*Height bytes and the bitmap must use one byte per pixel.
			if (sourceData != null)
			{
				// Bitmap data is
				// stored left-to-right, bottom-to-top, and is accessed here as top-to-bottom; 
				// correct this by writing the transform into the loop below
				BitmapData destinationData =
					destinationBitmap.LockBits(new Rectangle(0,0,destinationBitmap.Width, destinationBitmap.Height),
					                           ImageLockMode.ReadWrite, destinationBitmap.PixelFormat);
				
				try
				{
					// Copy the array into the destination bitmap scanline-by-scanline 
					for (int y = 0; y < destinationBitmap.Height; y++)
					{
						// Row y of the array goes to scanline Height-y-1, so the image is flipped
						// vertically. Rows are Width bytes apart in the array but Stride bytes
						// apart in the bitmap. With Height 480, row 0 lands at scanline 479.
						Marshal.Copy(sourceData, y*destinationBitmap.Width, new IntPtr(destinationData.Scan0.ToInt64() + (destinationBitmap.Height-y-1) * destinationData.Stride),
						             destinationBitmap.Width);
					}
				}
				finally
				{
					destinationBitmap.UnlockBits(destinationData);
				}
			}
			
			return destinationBitmap;
		}
		#endregion
	}
}
