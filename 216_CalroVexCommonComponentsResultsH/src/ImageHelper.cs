namespace CalroVex.CommonComponents.ResultsHandler
{
    using System.Drawing.Imaging;

    using General;
    using General.FastSerialization;

    /// <summary>
    /// This helper is designed to check an Image ResultsAttachment for a variety of types.
    /// It will unbox the image from a FastIWrapper or normal ImageWrapper if needed
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Makes and returns an image attachment of the given image.
        /// </summary>
        /// <param name="image">The image to create an attachment from</param>
        /// <param name="format">The image format to use</param>
        /// <returns>The newly create image attachment</returns>
        public static Attachment MakeAttachment( System.Drawing.Image image , ImageFormat format )
        {
            // Uses the current time as the recorded time and never stores the image as grayscale.
            CheckParameter.ForNull( image , "image" );
            ImageWrapper wrapper = new ImageWrapper( image , format );
            return new Attachment( AttachmentType.Image , wrapper );
        }

        /// <summary>
        /// Makes and returns an image attachment of the given image.
        /// </summary>
        /// <param name="image">The image to create an attachment from</param>
        /// <param name="format">The image format to use</param>
        /// <param name="storeGrayScale">Whether to store the image in bmp format,  16c grayscale or not</param>
        /// <returns>The newly create image attachment</returns>
        public static Attachment MakeAttachment( System.Drawing.Image image , ImageFormat format , bool storeGrayScale )
        {
            CheckParameter.ForNull( image , "image" );
            // The grayscale request is honoured only when the format is Bmp; for other formats it
            // is ignored.
            ImageWrapper wrapper = new ImageWrapper( image , format , storeGrayScale );
            return new Attachment( AttachmentType.Image , wrapper );
        }

        /// <summary>
        /// This helper method will look at an object and if it is an Image 
        /// or a ImageWrapper or FastSerializableImageWrapper for backward compatibility
        /// then it returns the image embedded in the Object envelope.  It is 
        /// able to rather efficiently handle any of those types.  If a non
        /// image type is passed in, then it returns null.
        /// </summary>
        /// <param name="pointData">The object that is known to be an image wrapper or 
        /// contain an image itself</param>
        /// <returns>The extracted image</returns>
        public static System.Drawing.Image ExtractImage( object pointData )
        {
            System.Drawing.Image image = null;
            if ( pointData != null )
            {
                // Older data holds the image inside a FastISerializableWrapper, so that form is
                // checked first; a wrapper holding something other than an Image yields null.
                FastISerializableWrapper fIWrapper = pointData as FastISerializableWrapper;
                if ( fIWrapper != null )
                {
                    image = fIWrapper.Wrapped as System.Drawing.Image;
                    return image;
                }
                
                var wrapper = pointData as ImageWrapper;
                if ( wrapper != null )
                {
                    // GetImage decodes the stored bytes into a new image on each call, so callers
                    // own the result and should dispose it.
                    image = wrapper.GetImage( );
                    return image;
                }
            }
            // Image objects passed directly are returned as is; null and any other type give null.
            return pointData as System.Drawing.Image;
        }
    }
}
