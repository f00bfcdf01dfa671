using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Background settings class
    /// </summary>
    internal class BackgroundSettings : IVeryFastSerializable, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Solid is the default style, so a freshly built object paints Color1, which
        /// ResetToDefaults sets to the system window colour.
        /// </summary>
        private const BackgroundStyle DefaultBackgroundStyle = BackgroundStyle.Solid;
        private const GradientStyle DefaultGradientStyle = GradientStyle.Linear;
        private const int DefaultGradientAngle = 0;
        private const int DefaultGradientDirection = 0;
        private const ImageFillStyle DefaultImageFillStyle = ImageFillStyle.Stretch;
        private const int DefaultTransparency = 0;
        private BackgroundStyle _backgroundStyle;
        private GradientStyle _gradientStyle;
        private int _gradientAngle;
        private int _gradientDirection;
        private Color _color1;
        private Color _color2;
        private int _transparency;
        private string _imageFilename;
        private ImageFillStyle _imageFillStyle;
        private Bitmap _bitmap;
        private bool _alreadyDisposed = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor initializes default data values
        /// </summary>
        public BackgroundSettings()
        {
            // Every field except the image filename and the cached bitmap gets its default here;
            // the filename starts as null.
            this.ResetToDefaults();
        }

        /// <summary>
        /// Constructor initializes data values
        /// </summary>
        /// <param name="backgroundStyle"></param>
        /// <param name="color1"></param>
        /// <param name="color2"></param>
        /// <param name="gradientStyle"></param>
        /// <param name="gradientDirection"></param>
        /// <param name="gradientAngle"></param>
        /// <param name="transparency"></param>
        public BackgroundSettings(BackgroundStyle backgroundStyle, Color color1, Color color2, GradientStyle gradientStyle, int gradientDirection, int gradientAngle, int transparency)
        {
            // Defaults are applied first so that the image fill style, which this constructor does
            // not take, still has a value.
            this.ResetToDefaults();

            // The arguments are stored straight into the fields, so the setters' validation and
            // the direction/angle syncing do not apply here.
            _backgroundStyle = backgroundStyle;
            _color1 = color1;
            _color2 = color2;
            _gradientStyle = gradientStyle;
            _gradientDirection = gradientDirection;
            _gradientAngle = gradientAngle;
            _transparency = transparency;
        }

        /// <summary>
        /// Alternate constructor -- abbreviated argument list, with no gradient
        /// </summary>
        /// <param name="backgroundStyle"></param>
        /// <param name="color1"></param>
        /// <param name="color2"></param>
        public BackgroundSettings(BackgroundStyle backgroundStyle, Color color1, Color color2)
        {
            // The gradient fields keep their defaults: Linear, angle 0, direction 0.
            this.ResetToDefaults();

            _backgroundStyle = backgroundStyle;
            _color1 = color1;
            _color2 = color2;
        }

        #endregion

        #region Properties

        /// <summary>
        /// BackgroundStyle - gets or sets the Background Style.
        /// </summary>
        public BackgroundStyle BackgroundStyle
        {
            get
            {
                return _backgroundStyle;
            }
            set
            {
                if (IsValidBackgroundStyle(value) == false)
                {
                    string exceptionMessage = string.Format(CultureInfo.CurrentCulture, Resources.BackgroundFailure, "Invalid background style");
                    throw new ArgumentOutOfRangeException("value", value, exceptionMessage);
                }

                // The filename is kept when the style leaves Image, so switching back to Image
                // reloads the picture from the same file through the Bitmap getter.
                _backgroundStyle = value;

                //If the style is no image, what do we need a bitmap for?
                //We will keep the name of the background file, though!

                if (_backgroundStyle != BackgroundStyle.Image)
                {
                    if (_bitmap != null)
                    {
                        _bitmap.Dispose();
                        _bitmap = null;
                    }
                }
            }
        }

        /// <summary>
        /// GradientStyle - gets or sets the gradient style
        /// </summary>
        public GradientStyle GradientStyle
        {
            get
            {
                return _gradientStyle;
            }
            set
            {
                if (this.IsValidGradientStyle(value) == false)
                {
                    string exceptionMessage = string.Format(CultureInfo.CurrentCulture, Resources.BackgroundFailure, "Invalid gradient style");
                    throw new ArgumentOutOfRangeException("value", value, exceptionMessage);
                }

                if (_gradientStyle != value)
                {
                    // The style is stored before GradientDirection is set, so the direction setter
                    // sees the new style and remaps the angle only for Linear.
                    _gradientStyle = value;

                    //Automatically update the GradientDirection

                    switch (_gradientStyle)
                    {
                        // for the Linear gradient we have angles for directions 
                        // so we need to assign existing values        
                        case GradientStyle.Linear:
                            // If the direction is already Left, the direction setter changes
                            // nothing and the current angle is left as it is.
                            this.GradientDirection = (int)LinearGradientDirection.Left;
                            break;
                        // For the Radial and Rectangular gradients there are no angles
                        // involved into the gradient process
                        case GradientStyle.Radial:
                            // Radial and Rectangular always switch to direction 2, and the angle
                            // is left unchanged because the style is no longer Linear.
                            this.GradientDirection = 2;
                            break;
                        case GradientStyle.Rectangular:
                            this.GradientDirection = 2;
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Color1 - gets or sets the first color
        /// </summary>
        public Color Color1
        {
            get
            {
                return _color1;
            }
            set
            {
                _color1 = value;
            }
        }

        /// <summary>
        /// Color2 - gets or sets the second color
        /// </summary>
        public Color Color2
        {
            get
            {
                return _color2;
            }
            set
            {
                _color2 = value;
            }
        }

        /// <summary>
        /// ColorToPaint1 - return the first color with applied alpha.
        /// </summary>
        public Color ColorToPaint1
        {
            get
            {
                // The alpha replaces the alpha of the stored colour, and the transparency comes
                // from TAColor rather than from Color1 itself. Color.FromArgb throws if the alpha
                // is outside 0 to 255.
                int alpha = TAColor.TransparencyToAlpha(_transparency);
                return Color.FromArgb(alpha, _color1);
            }
        }

        /// <summary>
        /// ColorToPaint2 - return the second color with applied alpha.
        /// </summary>
        public Color ColorToPaint2
        {
            get
            {
                int alpha = TAColor.TransparencyToAlpha(_transparency);
                return Color.FromArgb(alpha, _color2);
            }
        }

        /// <summary>
        /// GradientAngle - gets or sets the gradient angle
        /// </summary>
        public int GradientAngle
        {
            get
            {
                return _gradientAngle;
            }
            set
            {
                _gradientAngle = value;
                // Only the eight listed angles move the direction, and it is written to the field
                // directly whatever the gradient style is. Any other angle is stored and leaves
                // the direction as it was.
                switch (_gradientAngle)
                {
                    case 0:
                        _gradientDirection = 0;
                        break;
                    case 90:
                        _gradientDirection = 1;
                        break;
                    case 180:
                        _gradientDirection = 2;
                        break;
                    case 270:
                        _gradientDirection = 3;
                        break;
                    case 45:
                        _gradientDirection = 4;
                        break;
                    case 135:
                        _gradientDirection = 5;
                        break;
                    case 225:
                        _gradientDirection = 6;
                        break;
                    case 315:
                        _gradientDirection = 7;
                        break;
                }
            }
        }

        /// <summary>
        /// GradientDirection - gets or sets the gradient direction
        /// </summary>
        public int GradientDirection
        {
            get
            {
                return _gradientDirection;
            }
            set
            {
                // Values outside Left to 7 are range-checked here before anything is stored.
                CheckParameter.ForOutOfRange(value, (int)LinearGradientDirection.Left,
                                                            7, null);
                // when we try to set another value- need to adjust the angle too
                if (_gradientDirection != value)
                {
                    _gradientDirection = value;
                    if (_gradientStyle == GradientStyle.Linear)
                    {
                        switch ((LinearGradientDirection)_gradientDirection)
                        {
                            case LinearGradientDirection.Left:
                                _gradientAngle = 0;
                                break;
                            case LinearGradientDirection.Right:
                                _gradientAngle = 180;
                                break;
                            case LinearGradientDirection.Down:
                                _gradientAngle = 90;
                                break;
                            case LinearGradientDirection.Up:
                                _gradientAngle = 270;
                                break;
                            case LinearGradientDirection.TopLeft:
                                _gradientAngle = 45;
                                break;
                            case LinearGradientDirection.TopRight:
                                _gradientAngle = 135;
                                break;
                            case LinearGradientDirection.BottomRight:
                                _gradientAngle = 225;
                                break;
                            case LinearGradientDirection.BottomLeft:
                                _gradientAngle = 315;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Transparency - sets or gets the transparency (value between 0 and 100)
        /// </summary>
        public int Transparency
        {
            get
            {
                return _transparency;
            }
            set
            {
                // The value is stored without a range check.
                _transparency = value;

                // delete the preloaded background image since the transparency may change
                if (_backgroundStyle == BackgroundStyle.Image)
                {
                    if (_bitmap != null)
                    {
                        _bitmap.Dispose();
                        _bitmap = null;
                    }
                }
            }
        }

        /// <summary>
        /// ImageFilename - gets or sets the filename for an optional background image
        /// </summary>
        public string ImageFilename
        {
            get
            {
                return _imageFilename;
            }

            set
            {
                /* The old image is disposed in here, rather than marked for later disposal,
                 * so that a cached image is never handed out after its release. */

                // see if we changed the file name; don't know if we are ever going to
                // allow a case-change in filename to show up, but do it here just in case     
                if ((value != null) && (_imageFilename == null))  // if we changed the filename
                {
                    if (_bitmap != null)
                    {
                        _bitmap.Dispose();
                        _bitmap = null;
                    }
                    _imageFilename = value;
                }
                if ((value == null) && (_imageFilename != null))  // if we changed the filename
                {
                    if (_bitmap != null)
                    {
                        _bitmap.Dispose();
                        _bitmap = null;
                    }
                    _imageFilename = value;
                }
                if ((value != null) && (_imageFilename != null))  // if we changed the filename
                {
                    if (String.Compare(value, _imageFilename, true, CultureInfo.InvariantCulture) != 0)
                    {
                        if (_bitmap != null)
                        {
                            _bitmap.Dispose();
                            _bitmap = null;
                        }
                        _imageFilename = value;
                    }
                }
            }
        }

        /// <summary>
        /// ImageFillStyle - gets or sets the image fill style
        /// </summary>
        public ImageFillStyle ImageFillStyle
        {
            get
            {
                return _imageFillStyle;
            }
            set
            {
                if (this.IsValidImageFillStyle(value) == false)
                {
                    string exceptionMessage = string.Format(CultureInfo.CurrentCulture, Resources.BackgroundFailure, "Invalid image fill style");
                    throw new ArgumentOutOfRangeException("value", value, exceptionMessage);
                }
                _imageFillStyle = value;
            }
        }

        /// <summary>
        /// Bitmap - gets the preloaded image
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                // The picture is loaded on the first get and cached; a failed load is not cached,
                // so every later get tries again. The style is not checked here.
                if (_bitmap == null)
                {
                    if (!string.IsNullOrEmpty(_imageFilename))
                    {
                        // A missing file or an unreadable image gives null. Exceptions other than
                        // ArgumentException reach the caller.
                        if (File.Exists(this.ImageFilename))
                        {
                            try
                            {
                                _bitmap = new Bitmap(this.ImageFilename);
                            }
                            catch (ArgumentException exception)
                            {
                                Trace.WriteLine("Fail load bitmap file " + exception.Message);
                                _bitmap = null;
                            }
                        }
                    }
                }
                // The returned bitmap stays owned by this object. It is disposed when the style,
                // transparency or filename changes or on Dispose, so callers must not hold on to
                // it past those points.
                return _bitmap;
            }
        }

        #endregion

        #region FastSerializable Region

        /// <summary>
        /// Deserialize the object's contents.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The o.</param>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Fields are read in exactly the order FastWriteContent writes them, so a change to
            // one needs the same change in the other. Values go straight into the fields, with no
            // validation or direction/angle syncing.
            this._backgroundStyle = (BackgroundStyle)reader.ReadInt32();

            TAColor color = new TAColor();
            bool ok = color.FastRead(reader, log, o);
            if (ok)
            {
                // Color is a value type, so Color1 is copied out before the same TAColor is reused
                // for the second read.
                this._color1 = color.Color;

                ok = color.FastRead(reader, log, o);
                // If a colour read fails, false is returned with only the fields read so far
                // changed.
                if (ok)
                {
                    this._color2 = color.Color;

                    this._gradientStyle = (GradientStyle)reader.ReadInt32();
                    this._gradientDirection = reader.ReadInt32();
                    this._gradientAngle = reader.ReadInt32();
                    this._transparency = reader.ReadInt32();

                    bool isImageFilename = reader.ReadBoolean();
                    // When the flag is false, the filename is cleared.
                    if (isImageFilename)
                    {
                        this.ImageFilename = reader.ReadString();
                    }
                    else
                    {
                        this.ImageFilename = null;
                    }

                    this._imageFillStyle = (ImageFillStyle)reader.ReadInt32();
                }
            }
            return ok;

        }

        /// <summary>
        /// Serialize the object's contents.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="o">The o.</param>
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // The layout is: style, two colours, gradient style, direction, angle, transparency, a
            // filename flag with an optional filename, then fill style.
            writer.Write((int)this.BackgroundStyle);

            TAColor color = new TAColor(this._color1);
            color.FastWrite(writer, o);

            color = new TAColor(this._color2);
            color.FastWrite(writer, o);

            writer.Write((int)this._gradientStyle);
            writer.Write(this._gradientDirection);
            writer.Write(this._gradientAngle);
            writer.Write(this._transparency);

            // BinaryWriter.Write(string) throws on null, so a flag records whether a filename
            // follows.
            writer.Write(this._imageFilename != null);
            if (this._imageFilename != null)
            {
                writer.Write(this._imageFilename);
            }

            writer.Write((int)this._imageFillStyle);
        }

        public short ObjectTypeId
        {
            // This id is passed to both the read and write helpers, so saved layouts and the
            // reader must agree on it.
            get { return 8748; }
        }
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte itemVersion;
            int itemLength;
            bool ok = helper.PreRead(out itemVersion, out itemLength);
            if (ok)
            {
                // PostRead is called only when PreRead succeeds, even if the content read fails.
                ok = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return ok;
        }

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            // The helper writes before and after the content, so the content must sit between
            // PreWrite and PostWrite.
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        /// <summary>
        /// Version - the internal object version number
        /// </summary>
        public byte Version
        {
            get
            {
                return SerializationVersion;
            }
        }

        /// <summary>
        /// The object serialization version number.
        /// This number is stored in the file when the object is saved and
        /// can be checked when the object is read back in.
        /// </summary>
        private const int SerializationVersion = 1;

        #endregion

        #region Public Methods

        /// <summary>
        /// IsValidBackgroundStyle - returns true if the given style is valid.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsValidBackgroundStyle(BackgroundStyle value)
        {
            if (value == BackgroundStyle.None ||
                value == BackgroundStyle.Solid ||
                value == BackgroundStyle.Gradient ||
                value == BackgroundStyle.Image)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// IsValidGradientStyle - returns true if the given style is valid.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsValidGradientStyle(GradientStyle value)
        {
            if (value == GradientStyle.Linear ||
                    value == GradientStyle.Radial ||
                    value == GradientStyle.Rectangular)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// IsValidGradientDirection - returns true if input parameter value is between 0 and 7
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsValidGradientDirection(int value)
        {
            // The same range the GradientDirection setter enforces, Left to 7.
            return (value >= (int)LinearGradientDirection.Left &&
                   value <= 7);
        }

        /// <summary>
        /// IsValidImageFillStyle - returns true if the given style is valid.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsValidImageFillStyle(ImageFillStyle value)
        {
            if (value == ImageFillStyle.Stretch ||
                value == ImageFillStyle.Tile ||
                value == ImageFillStyle.Once ||
                value == ImageFillStyle.OnceCenter)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// ResetToDefaults - resets all settings to default values.
        /// </summary>
        public void ResetToDefaults()
        {
            // The image filename and the cached bitmap are not touched, so resetting keeps the
            // picture source.
            _backgroundStyle = DefaultBackgroundStyle;
            _gradientStyle = DefaultGradientStyle;
            _gradientAngle = DefaultGradientAngle;
            _gradientDirection = DefaultGradientDirection;
            _color1 = SystemColors.Window;
            _color2 = SystemColors.Window;
            _transparency = DefaultTransparency;
            _imageFillStyle = DefaultImageFillStyle;
        }

        #endregion

        #region IDisposable Suppot

        /// <summary>
        /// Dispose - disposes of this object.
        /// </summary>
        public void Dispose()
        {
            // Dispose of any managed resources we created that should be released when destructing.
            Dispose(true);

            // Don't bother the garbage collector in the future.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Generalized Dispose method.  Called by any code that wants to dispose of things
        /// that this object may have created.
        /// </summary>
        /// <param name="isDisposing">Set to true if we're releasing this object's resources</param>
        protected void Dispose(bool isDisposing)
        {
            // Don't dispose more than once.
            if (_alreadyDisposed)
            {
                return;
            }

            // The bitmap is a managed object, so it is released only on an explicit Dispose and
            // not from a finalizer path.
            if (isDisposing)
            {
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }

            // Flag that we've destructed.
            _alreadyDisposed = true;
        }

        #endregion
    }
}
