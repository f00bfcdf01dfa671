/*
 * Holds the fill settings for a graph background: a style (none, solid, gradient or image), two
 * colours with a shared transparency, gradient style, direction and angle, and an image file with
 * its fill style. The setters validate enum values and keep the linear gradient direction and
 * angle in step, so setting either one updates the other for the eight compass values. The image
 * is loaded lazily from the file name into a cached Bitmap that this object owns. That bitmap is
 * dropped when the style leaves Image, the transparency changes in image style, the file name
 * changes, a read starts, or Dispose runs. Read and Write serialize the fields in one fixed order
 * through the fast-serialization helpers, tagged with an object type id and a version.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
    public class BackgroundSettings : IWritable, ILegacyFormatReadable, IDisposable
    {
        /// <summary>
        /// ResetToDefaults restores these values; the two colours have no constant here and default
        /// to SystemColors.Window instead.
        /// </summary>
        const BackgroundStyle DefaultBackgroundStyle = BackgroundStyle.Solid;
        const GradientStyle DefaultGradientStyle = GradientStyle.Linear;
        const int DefaultGradientAngle = 0;
        const int DefaultGradientDirection = 0;
        const ImageFillStyle DefaultImageFillStyle = ImageFillStyle.Stretch;
        const int DefaultTransparency = 0;

        BackgroundStyle _backgroundStyle;
        GradientStyle _gradientStyle;
        int _gradientAngle;
        /// <summary>
        /// Stored as an int. The GradientDirection setter limits it to the range 0 through
        /// LinearGradientDirection.BottomLeft, but GradientAngle and reads also write the field
        /// directly.
        /// </summary>
        int _gradientDirection;
        Color _color1;
        Color _color2;
        /// <summary>
        /// One transparency value applies to both colours when ColorToPaint1 and ColorToPaint2
        /// build their alpha.
        /// </summary>
        int _transparency;
        string _imageFilename;
        ImageFillStyle _imageFillStyle;
        /// <summary>
        /// The Bitmap getter loads this cached image on demand. It is null until first requested,
        /// and is disposed and reset to null whenever its source or settings change, so the next
        /// get reloads it.
        /// </summary>
        Bitmap _bitmap;

        /// <summary>
        /// All fields start from ResetToDefaults, leaving ImageFilename and the cached bitmap null.
        /// </summary>
        public BackgroundSettings()
        {
            ResetToDefaults();
        }

        /// <summary>
        /// Resets first so the image fill style gets its default, then stores the arguments
        /// directly, bypassing the setters. No validation runs, and gradientDirection and
        /// gradientAngle are kept exactly as passed even if they don't match each other.
        /// </summary>
        public BackgroundSettings(BackgroundStyle backgroundStyle, Color color1, Color color2, GradientStyle gradientStyle, int gradientDirection, int gradientAngle, int transparency)
        {
            ResetToDefaults();
            _backgroundStyle = backgroundStyle;
            _color1 = color1;
            _color2 = color2;
            _gradientStyle = gradientStyle;
            _gradientDirection = gradientDirection;
            _gradientAngle = gradientAngle;
            _transparency = transparency;
        }

        /// <summary>
        /// The gradient settings and transparency keep their defaults: linear, direction 0, angle
        /// 0, no transparency.
        /// </summary>
        public BackgroundSettings(BackgroundStyle backgroundStyle, Color color1, Color color2)
        {
            ResetToDefaults();
            _backgroundStyle = backgroundStyle;
            _color1 = color1;
            _color2 = color2;
        }

        public BackgroundStyle BackgroundStyle
        {
            get { return _backgroundStyle; }
            // Rejects values outside the four named styles, since a cast int could hold any
            // number. Leaving the Image style releases the cached bitmap; setting Image again
            // keeps it.
            set
            {
                if (!IsValidBackgroundStyle(value))
                {
                    string message = string.Format(Properties.Resources.BackgroundFailure, "Invalid background style");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }

                _backgroundStyle = value;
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

        public GradientStyle GradientStyle
        {
            get { return _gradientStyle; }
            // Only a real change does anything. The new style resets the direction through the
            // GradientDirection property. Linear goes to Left, which also sets the angle to 0 when
            // the direction actually changes. Radial and Rectangular go to 2, and because the
            // style is no longer Linear at that point, the angle is left alone.
            set
            {
                if (!IsValidGradientStyle(value))
                {
                    string message = string.Format(Properties.Resources.BackgroundFailure, "Invalid gradient style");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }

                if (_gradientStyle != value)
                {
                    _gradientStyle = value;

                    switch (_gradientStyle)
                    {
                        case GradientStyle.Linear:
                            GradientDirection = (int)LinearGradientDirection.Left;
                            break;

                        case GradientStyle.Radial:
                            GradientDirection = 2;
                            break;

                        case GradientStyle.Rectangular:
                            GradientDirection = 2;
                            break;
                    }
                }
            }
        }

        public Color Color1
        {
            get { return _color1; }
            set { _color1 = value; }
        }

        public Color Color2
        {
            get { return _color2; }
            set { _color2 = value; }
        }

        /// <summary>
        /// Combines Color1's RGB with an alpha derived from Transparency, replacing whatever alpha
        /// Color1 carries; Color1 itself is unchanged.
        /// </summary>
        public Color ColorToPaint1
        {
            get { return Color.FromArgb(TAColor.TransparencyToAlpha(_transparency), _color1); }
        }

        public Color ColorToPaint2
        {
            get { return Color.FromArgb(TAColor.TransparencyToAlpha(_transparency), _color2); }
        }

        public int GradientAngle
        {
            get { return _gradientAngle; }
            // Maps the eight multiples of 45 degrees to a LinearGradientDirection and writes the
            // field directly, so the GradientDirection setter's angle update does not run back.
            // Any other angle, such as 30, is stored and leaves the direction unchanged. The style
            // is not checked, so this also changes the direction of a radial or rectangular
            // gradient.
            set
            {
                _gradientAngle = value;
                switch (_gradientAngle)
                {
                    case 0:
                        _gradientDirection = (int)LinearGradientDirection.Left;
                        break;

                    case 90:
                        _gradientDirection = (int)LinearGradientDirection.Down;
                        break;

                    case 180:
                        _gradientDirection = (int)LinearGradientDirection.Right;
                        break;

                    case 270:
                        _gradientDirection = (int)LinearGradientDirection.Up;
                        break;

                    case 45:
                        _gradientDirection = (int)LinearGradientDirection.TopLeft;
                        break;

                    case 135:
                        _gradientDirection = (int)LinearGradientDirection.TopRight;
                        break;

                    case 225:
                        _gradientDirection = (int)LinearGradientDirection.BottomRight;
                        break;

                    case 315:
                        _gradientDirection = (int)LinearGradientDirection.BottomLeft;
                        break;
                }
            }
        }

        public int GradientDirection
        {
            get { return _gradientDirection; }
            // Throws via CheckParameter when the value is outside 0 to BottomLeft. When the value
            // differs and the style is Linear, the matching angle is set; for example, Down gives
            // 90 and TopRight gives 135. For other styles only the direction changes.
            set
            {
                CheckParameter.ForOutOfRange(value, 0, (int)LinearGradientDirection.BottomLeft);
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

        public int Transparency
        {
            get { return _transparency; }
            // Any assignment, even of the same value, drops the cached bitmap in Image style, so
            // the next Bitmap get reloads it from the file.
            set
            {
                _transparency = value;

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

        public string ImageFilename
        {
            get { return _imageFilename; }
            // Names are compared case-insensitively with the invariant culture, so a change in
            // letter case alone is ignored and the old spelling is kept. Any real change,
            // including to or from null, disposes the cached bitmap before the new name is stored.
            set
            {
                if ((value != null && _imageFilename != null && string.Compare(value, _imageFilename, true, CultureInfo.InvariantCulture) != 0) ||
                    (value != null && _imageFilename == null) || (value == null && _imageFilename != null))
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

        public ImageFillStyle ImageFillStyle
        {
            get { return _imageFillStyle; }
            set
            {
                if (!IsValidImageFillStyle(value))
                {
                    string message = string.Format(Properties.Resources.BackgroundFailure, "Invalid image fill style");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }

                _imageFillStyle = value;
            }
        }

        public Bitmap Bitmap
        {
            // Returns the cached image, or tries to create one when a non-empty file name points
            // to an existing file. Returns null when there is no name, the file is missing, or the
            // Bitmap constructor throws ArgumentException; that exception is traced and swallowed,
            // and the next get tries again. The returned bitmap stays owned by this object, which
            // disposes it later, so callers must not dispose it or hold it past a style or file
            // change.
            get
            {
                if (_bitmap == null)
                {
                    if (!string.IsNullOrEmpty(_imageFilename))
                    {
                        if (File.Exists(ImageFilename))
                        {
                            try
                            {
                                _bitmap = new Bitmap(ImageFilename);
                            }
                            catch (ArgumentException e)
                            {
                                Trace.WriteLine("Fail load bitmap file " + e.Message);
                                _bitmap = null;
                            }
                        }
                    }
                }

                return _bitmap;
            }
        }

        /// <summary>
        /// The read order must match FastWriteContent exactly. If either colour fails to read, the
        /// remaining fields are not read and false is returned. Enum values are cast without
        /// validation. When the file flag is false, the file name is cleared; a new file name
        /// discards the cached bitmap.
        /// </summary>
        bool FastReadContent(BinaryReader reader, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            // Drops the cached image first, because every field it depends on is about to be
            // replaced.
            if (_bitmap != null)
            {
                _bitmap.Dispose();
                _bitmap = null;
            }

            _backgroundStyle = (BackgroundStyle)reader.ReadInt32();
            TAColor taColor = new TAColor();
            bool ok = taColor.Read(reader, log, o);
            if (ok)
            {
                _color1 = taColor.Color;
                ok = taColor.Read(reader, log, o);
                if (ok)
                {
                    _color2 = taColor.Color;
                    _gradientStyle = (GradientStyle)reader.ReadInt32();
                    _gradientDirection = reader.ReadInt32();
                    _gradientAngle = reader.ReadInt32();
                    _transparency = reader.ReadInt32();
                    bool imageFile = reader.ReadBoolean();
                    ImageFilename = imageFile ? reader.ReadString() : null;

                    _imageFillStyle = (ImageFillStyle)reader.ReadInt32();
                }
            }

            return ok;
        }

        /// <summary>
        /// Writes the fields in the same order FastReadContent reads them: style, both colours as
        /// nested TAColor entities, gradient style, direction, angle, transparency, the file-name
        /// flag and optional name, then fill style. Each enum is passed together with its
        /// legacy-format counterpart type.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteEnumField(entityId, Fields.BackgroundStyle, typeof(BackgroundStyle), typeof(Common.LegacyTriFileFormat.BackgroundStyle), (int)BackgroundStyle);
            var e1 = new TAColor(_color1).Write(writer, context);
            writer.WriteField(entityId, Fields.Color1, e1);
            var e2 = new TAColor(_color2).Write(writer, context);
            writer.WriteField(entityId, Fields.Color2, e2);

            writer.WriteEnumField(entityId, Fields.GradientStyle, typeof(GradientStyle), typeof(Common.LegacyTriFileFormat.GradientStyle), (int)_gradientStyle);
            writer.WriteField(entityId, Fields.GradientDirection, _gradientDirection);
            writer.WriteField(entityId, Fields.GradientAngle, _gradientAngle);

            writer.WriteField(entityId, Fields.Transparency, _transparency);

            // The presence flag goes through WriteLegacyFormatOnly, matching the boolean
            // FastReadContent reads before the name; the name itself is written only when it is
            // not null.
            writer.WriteLegacyFormatOnly(_imageFilename != null);
            if (_imageFilename != null)
            {
                writer.WriteField(entityId, Fields.ImageFileName, _imageFilename);
            }

            writer.WriteEnumField(entityId, Fields.ImageFillStyle, typeof(ImageFillStyle), typeof(Common.LegacyTriFileFormat.ImageFillStyle), (int)_imageFillStyle);
        }


        /// <summary>
        /// A fixed type id, handed together with Version to the read and write helpers that frame
        /// each record.
        /// </summary>
        public short ObjectTypeId { get { return 8748; } }

        /// <summary>
        /// PreRead handles the record header and reports the forward version and content size. If
        /// it fails, no content is read and false is returned. Otherwise PostRead runs after the
        /// content, whether or not the content read succeeded.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte forwardVersion;
            int contentSize;
            bool ok = helper.PreRead(out forwardVersion, out contentSize);
            if (ok)
            {
                ok = FastReadContent(reader, log, o);
                helper.PostRead();
            }

            return ok;
        }

        /// <summary>
        /// Asks the writer for an entity id, passing entityIdToUse along. The helper then writes
        /// the typed, versioned record using FastWriteContent as the content callback, and the id
        /// used is returned.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        public byte Version { get { return SerializationVersion; } }
        /// <summary>
        /// Version 1 of the record layout; the field order in FastReadContent and FastWriteContent
        /// belongs to this version.
        /// </summary>
        const int SerializationVersion = 1;

        /// <summary>
        /// The BackgroundStyle setter uses this to reject values outside the four named members,
        /// such as (BackgroundStyle)99.
        /// </summary>
        public bool IsValidBackgroundStyle(BackgroundStyle value)
        {
            return value == Graph.BackgroundStyle.None ||
                   value == Graph.BackgroundStyle.Solid ||
                   value == Graph.BackgroundStyle.Gradient ||
                   value == Graph.BackgroundStyle.Image;
        }

        public bool IsValidGradientStyle(GradientStyle value)
        {
            return value == GradientStyle.Linear ||
                   value == GradientStyle.Radial ||
                   value == GradientStyle.Rectangular;
        }

        /// <summary>
        /// Accepts 0 to 7 inclusive; for example, 7 passes and 8 fails.
        /// </summary>
        public bool IsValidGradientDirection(int value)
        {
            return value >= 0 && value <= 7;
        }

        public bool IsValidImageFillStyle(ImageFillStyle value)
        {
            return value == ImageFillStyle.Stretch ||
                   value == ImageFillStyle.Tile ||
                   value == ImageFillStyle.Once ||
                   value == ImageFillStyle.OnceCenter;
        }

        /// <summary>
        /// Restores style, gradient, colours, transparency and fill style, but leaves ImageFilename
        /// and the cached bitmap as they are. A reset object can therefore still show its previous
        /// image if it is switched back to Image style.
        /// </summary>
        public void ResetToDefaults()
        {
            _backgroundStyle = DefaultBackgroundStyle;
            _gradientStyle = DefaultGradientStyle;
            _gradientAngle = DefaultGradientAngle;
            _gradientDirection = DefaultGradientDirection;
            _color1 = SystemColors.Window;
            _color2 = SystemColors.Window;
            _transparency = DefaultTransparency;
            _imageFillStyle = DefaultImageFillStyle;
        }

        #region IDisposable

        /// <summary>
        /// Set at the end of the first Dispose call, so later calls return at once.
        /// </summary>
        bool _alreadyDisposed;

        /// <summary>
        ///   Uses the Dispose pattern for safe disposal:
        ///   http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.71).aspx
        /// </summary>
        /// <remarks>
        ///   This method calls Dispose(true)  in order to free managed and unmanaged resources then calls GC.SuppressFinalize to
        ///   take this object off the finalization queue and prevent the finalization code for this object from executing a
        ///   second
        ///   time.
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);

            // Take this object off the finalization queue and prevent finalization code for this object
            // from executing a second time
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path releases the bitmap; with isDisposing false, the object is just
        /// marked as disposed.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Dispose of managed resources here                
                
                // This disposes of any bitmap used by this BackgroundSettings. It is because the background bitmap could
                // have been opened from a .TRI file, so therefore it would be referenced in that file since an
                // image reference to the .TRI file is made.  The graph should dispose of the BackgroundSettings
                // object when it is disposed, so this seems a convenient place to put the code.
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }

            _alreadyDisposed = true;
        }

        #endregion
    }
}
