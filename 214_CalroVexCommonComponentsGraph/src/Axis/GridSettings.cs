using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils.PropertyHandling;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Gridline settings for an axis.
    /// </summary>
    internal class GridSettings : IGridSettings, IWritable, ILegacyFormatReadable, IVersionable
    {
        #region Private Fields.

        /// <summary>
        /// With no flags set, AnyGridlines is false and no gridlines of any kind are drawn.
        /// </summary>
        private const GridStyles DefaultGridStyle = GridStyles.None;
        private static readonly Color DefaultColor = Color.Silver;
        private const GraphLineStyle DefaultGridLineStyle = GraphLineStyle.Solid;
        /// <summary>
        /// A width of 0 lies within the 0 to 15 range that GridWidth accepts, so ResetToDefaults
        /// can assign it without throwing.
        /// </summary>
        private const int DefaultGridWidth = 0;

        private GridStyles _style;
        /// <summary>
        /// The colour is held as a TAColor because that wrapper writes and reads its own part of
        /// the serialized form.
        /// </summary>
        private TAColor _color = new TAColor(DefaultColor);
        private LineSettings _lineSettings = LineSettings.ThinSolid;

        #endregion Private Fields.

        #region Properties

        /// <summary>
        /// The grid style.
        /// </summary>
        public GridStyles GridStyle
        {
            get { return _style; }
            set
            {
                // Every setter raises SettingsChanged only when the value actually differs, so
                // assigning the current value never triggers a redraw.
                if (_style != value)
                {
                    _style = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The gridline color.
        /// </summary>
        public Color GridColor
        {
            get { return _color.Color; }
            set
            {
                if (_color.Color != value)
                {
                    // A fresh TAColor is built rather than changing the existing one in place.
                    _color = new TAColor(value);
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The gridline style.
        /// </summary>
        public GraphLineStyle GridLineStyle
        {
            get { return _lineSettings.LineStyle; }
            set
            {
                if (_lineSettings.LineStyle != value)
                {
                    _lineSettings.LineStyle = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The gridline width.
        /// </summary>
        public int GridWidth
        {
            get { return _lineSettings.Width; }
            set
            {
                // Widths outside 0 to 15 throw before anything is stored, so the settings and the
                // event stay untouched on bad input.
                if ((value < 0) || (value > 15))
                {
                    var err = String.Format(CultureInfo.InvariantCulture, Resources.GridLineWidth_OutOfRange, 0, 15);
                    throw new PropertyValueOutOfRangeException("value", value, err, Resources.AxisSettings_Title);
                }

                if (_lineSettings.Width != value)
                {
                    _lineSettings.Width = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The pen representing the gridline settings.
        /// </summary>
        public Pen GridPen
        {
            get
            {
                System.Drawing.Drawing2D.DashStyle dashStyle = GraphLineStyleConverter.ToDashStyle(GridLineStyle);
                // A new Pen is built on every read; since Pen is disposable, the caller owns it
                // and must dispose it.
                return new Pen(this.GridColor, this.GridWidth) { DashStyle = dashStyle };
            }
        }

        /// <summary>
        /// Returns true if and only if any flags are set in the style portion of the bit field.
        /// </summary>
        public bool AnyGridlines
        {
            get
            {
                return _style != 0;
            }
        }

        /// <summary>
        /// Describes the settings of the major gridline's locations. If true, then
        /// gridlines are drawn at those locations.
        /// </summary>
        public bool MajorGridLine
        {
            get
            {
                return (_style & GridStyles.MajorTicks) == GridStyles.MajorTicks;
            }
            set
            {
                if (value)
                {
                    // These go through the GridStyle setter rather than _style, so turning a flag
                    // on or off raises SettingsChanged only if the combined style changes.
                    this.GridStyle |= GridStyles.MajorTicks;
                }
                else
                {
                    this.GridStyle &= ~GridStyles.MajorTicks;
                }
            }
        }

        /// <summary>
        /// Describes the settings of the minor gridline's locations. If true, then
        /// gridlines are drawn at those locations.
        /// </summary>
        public bool MinorGridLine
        {
            get
            {
                return (_style & GridStyles.MinorTicks) == GridStyles.MinorTicks;
            }
            set
            {
                if (value)
                {
                    this.GridStyle |= GridStyles.MinorTicks;
                }
                else
                {
                    this.GridStyle &= ~GridStyles.MinorTicks;
                }
            }
        }

        /// <summary>
        /// Describes the settings of the zero gridline's locations. If true, then
        /// gridlines are drawn at that location.
        /// </summary>
        public bool ZeroGridLine
        {
            get
            {
                return (_style & GridStyles.AtZero) == GridStyles.AtZero;
            }
            set
            {
                if (value)
                {
                    this.GridStyle |= GridStyles.AtZero;
                }
                else
                {
                    this.GridStyle &= ~GridStyles.AtZero;
                }
            }
        }

        #endregion Properties


        /// <summary>
        /// Sets the grid settings to their built-in defaults.
        /// </summary>
        public void ResetToDefaults()
        {
            // Each assignment passes through its setter, so a reset can raise SettingsChanged up
            // to four times, once per value that differs from its default.
            this.GridColor = DefaultColor;
            this.GridStyle = DefaultGridStyle;
            this.GridLineStyle = DefaultGridLineStyle;
            this.GridWidth = DefaultGridWidth;
        }

        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        [Localizable(false)]
        public override string ToString()
        {
            string[] args = {
                "Style=", _style.ToString(),
                ",Color=", _color.ToString(),
                ",LineStyle=", _lineSettings.LineStyle.ToString(),
                ",Width=", _lineSettings.Width.ToString(CultureInfo.CurrentCulture)
            };
            return String.Concat(args);
        }

        #region SerializationRegion
        #region Implementation of IVeryFastSerializable

        /// <summary>
        /// The Serialized type ID of this object.
        /// </summary>
        public short ObjectTypeId { get { return 8712; } }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The read order must match FastWriteContent exactly: style as an Int32, then colour,
            // then line settings.
            GridStyle = (GridStyles)reader.ReadInt32();
            bool result = _color.Read(reader, log, o);
            // Once the colour fails to read, the line settings are not attempted and false is
            // returned.
            if (result)
                result = _lineSettings.Read(reader, log, o);
            return result;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object o)
        {
            // Changing this layout or the field order breaks data that is already saved, unless
            // SerializationVersion changes with it.
            writer.WriteField(entityId, Fields.GridStyle, (int)_style);
            writer.WriteField(entityId, Fields.ColorEntity, _color.Write(writer, o));
            writer.WriteField(entityId, Fields.LineSettings, _lineSettings.Write(writer, o));
        }

        /// <summary>
        /// The version is written into every record by the write helper and handed to the read
        /// helper along with ObjectTypeId.
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// This is used to version this object.
        /// </summary>
        public byte Version { get { return SerializationVersion; } }

        /// <summary>
        ///  Deserializes a previously serialized object of this type. Assumes that the object being read
        ///  is this type of object. Returns true if all data was read successfully, false otherwise.
        /// </summary>
        /// <param name="reader">A BinaryReader wrapped around a stream to deserialize from.</param>
        /// <param name="log">A log of exceptions to add to.</param>
        /// <param name="o">An object for context, typically the parent of this object.</param>
        /// <returns>True if Read was performed successfully.</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int length;
            // The version and length come back from PreRead but are not used here; the content is
            // always read in the single layout above.
            bool result = helper.PreRead(out version, out length);
            if (result)
            {
                result = FastReadContent(reader, log, o);
                // PostRead is called only when PreRead succeeded, even if the content itself
                // failed to read.
                helper.PostRead();
            }
            return result;
        }

        /// <summary>
        ///  Serializes this object with the writer.
        /// </summary>
        /// <param name="writer">The writer to use.</param>
        /// <param name="o">An object for context, typically the parent of this object.</param>
        public virtual EntityId? Write(IWriter writer, object o, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, o);
            return entityId;
        }

        #endregion Implementation of IVeryFastSerializable
        #endregion

        #region ISendEvents Members

        /// <summary>
        /// Gets raised when the grid settings are changed.
        /// </summary>
        public event EventHandler<LocalAxisEventArgs> SettingsChanged;

        /// <summary>
        /// Raises the Settings Changed event.
        /// </summary>
        void OnSettingsChanged()
        {
            // The delegate is copied first so that a handler removed on another thread between the
            // null check and the call cannot cause a null invocation.
            EventHandler<LocalAxisEventArgs> temp = SettingsChanged;
            if (temp != null)
            {
                temp(this, new LocalAxisEventArgs(AxisAction.RedrawAll, AxisPartChanged.GridSettings, null));
            }
        }

        #endregion

    }
}
