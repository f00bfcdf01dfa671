/*
 * Writes buffered camera frames into one multi-page TIFF file on a recording thread from
 * VideoFileRecorderBase. Frames are cloned into 8-bit grayscale bitmaps when queued.
 * StoreNextImage writes the first frame with the TIFF encoder's MultiFrame flag and keeps that
 * bitmap as the file's root. It then appends each later frame as a page with SaveAdd. CompleteFile
 * flushes the root bitmap to close the file, and Dispose releases it.
 */
using System;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    internal class MultiPageTiffRecorder : VideoFileRecorderBase
    {
        private string FileName { get; set; }
        /// <summary>
        /// Holds the first stored image's bitmap. Every later page is added through it, so it must
        /// stay alive until CompleteFile has run.
        /// </summary>
        private Bitmap Bitmap { get; set; }
        private bool Compressed { get; set; }
        private ICameraSettings CameraSettings { get; set; }
        public MultiPageTiffRecorder(bool compressed, ICameraSettings cameraSettings, IScalarAccessor scalarsOut)
            : base(scalarsOut)
        {
            Compressed = compressed;
            CameraSettings = cameraSettings;
        }

        /// <summary>
        /// FileName must be set before the recording thread starts, because StoreNextImage uses it
        /// for the first image.
        /// </summary>
        public override void CreateRecordingFile(string fileName)
        {
            FileName = fileName;
            CreateRecordingThread("Multipage TIFF recorder");
        }

        public override VideoImage CopyImageToBuffer(Bitmap bitmap, ulong originalFrameId, int frameCount)
        {
            return new VideoImage(ImageHelper.Clone8BppGrayScaleImage(bitmap, null, true), originalFrameId, frameCount);
        }

        public override void Dispose()
        {
            base.Dispose();
            if (Bitmap != null)
            {
                Bitmap.Dispose();
                Bitmap = null;
            }
        }

        protected override bool CanStoreImage(VideoImage image)
        {
            return (!Closing && image.HasBitmap);
        }

        protected override void CompleteFile()
        {
            // Flushes only when a first page was written, since otherwise no multi-frame file was
            // opened.
            if (Bitmap != null && !IsFirstImage)
            {
                var encoderParams = new EncoderParameters(2);
                var saveFlags = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                encoderParams.Param[0] = saveFlags;
                encoderParams.Param[1] = saveFlags;

                Bitmap.SaveAdd(encoderParams);
            }
        }

        /// <summary>
        /// Returns the first installed encoder whose FormatDescription equals type exactly, case
        /// included, or null.
        /// </summary>
        private static System.Drawing.Imaging.ImageCodecInfo GetCodecForString(string type)
        {
            System.Drawing.Imaging.ImageCodecInfo[] info = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < info.Length; ++i)
            {
                if (info[i].FormatDescription.Equals(type))
                {
                    return info[i];
                }
            }
            return null;
        }

        protected override void StoreNextImage()
        {
            var image = PopImage();
            if (image != null)
            {
                var timer = new Stopwatch();
                timer.Start();
                
                // Save off the first image
                var parameter = new EncoderParameter(Encoder.Compression, Compressed ? (long)EncoderValue.CompressionLZW : (long) EncoderValue.CompressionNone);
                EncoderParameters encoderParams = new EncoderParameters(2);
                bool keepImageBitmapToReuse = true;

                // Each popped image is written FrameCount times as pages, while StoredFrameCount
                // below grows by one per image.
                for (int i = 0; i < image.FrameCount; ++i)
                {
                    // This is a little convoluted because there were memory issues when I copied from the buffered image
                    // to the Bitmap.

                    if (IsFirstImage)
                    {
                        var saveFlags = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
                        encoderParams.Param[0] = parameter;
                        encoderParams.Param[1] = saveFlags;

                        // Intentionally not protected by a try/catch so we don't mask memory out of bounds exceptions. We have reports of memory accessor exceptions
                        // here and the default errors will likely help us identify them
                        if (File.Exists(FileName))
                        {
                            File.Delete(FileName);
                        }
                        Bitmap = image.Bitmap;

                        var encoder = GetCodecForString("TIFF");
                        Bitmap.Save(FileName, encoder, encoderParams);
                        IsFirstImage = false;
                        keepImageBitmapToReuse = false;
                    }
                    else
                    {
                        var saveFlags = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                        encoderParams.Param[0] = parameter;
                        encoderParams.Param[1] = saveFlags;
                        Bitmap.SaveAdd(image.Bitmap, encoderParams);
                    }
                }
                // When true, this image was only appended and is released now. When it became the
                // root Bitmap it is kept, because later pages are written through it.
                if (keepImageBitmapToReuse)
                {
                    image.Dispose();
                }

                StoredFrameCount++;
            }
        }
    }
}
