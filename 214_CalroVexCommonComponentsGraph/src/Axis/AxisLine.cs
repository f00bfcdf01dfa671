using System;
using System.ComponentModel;
using System.Globalization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Describes the appearance of an axis line.
    /// </summary>
    internal class AxisLine : IAxisLine, IVeryFastSerializable, IVersionable
    {
        #region Private Variables

        /// <summary>
        /// <see cref="LineSettings"/>
        /// </summary>
        private LineSettings _lineSettings = new LineSettings(GraphLineStyle.Solid);

        /// <summary>
        /// <see cref="DrawArrow"/>
        /// </summary>
        private bool _drawArrow;


        /// <summary>
        /// Serialization Version
        /// </summary>
        private const int SerializationVersion = 1;

        #endregion

        #region IAxisLine & IAppearance Implementation

        /// <summary>
        /// Gets a value indicating whether this axis line is required to be drawn in the given circumstances.
        /// </summary>
        /// <value><c>true</c> if required; otherwise, <c>false</c>.</value>
        public bool Required
        {
            // Whether the line is needed depends only on the line settings' Displayed flag, not on
            // the width or the arrow.
            get { return _lineSettings.Displayed; }
        }

        /// <summary>
        /// Gets or sets the style of the axis line.
        /// </summary>
        /// <value>The style of the axis line.</value>
        public GraphLineStyle Style
        {
            get
            {
                return _lineSettings.LineStyle;
            }
            set
            {
                // The event fires only on a real change, so setting the same value again causes no
                // redraw.
                if (_lineSettings.LineStyle != value)
                {
                    _lineSettings.LineStyle = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to draw an arrow at the end of the axis line.
        /// </summary>
        /// <value><c>true</c> if an arrow should be drawn at the end of the axis line; otherwise, <c>false</c>.</value>
        public bool DrawArrow
        {
            get
            {
                return _drawArrow;
            }
            set
            {
                if (_drawArrow != value)
                {
                    _drawArrow = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the axis line.
        /// </summary>
        /// <value>The width of the axis line.</value>
        public int Width
        {
            get
            {
                return _lineSettings.Width;
            }
            set
            {
                if (_lineSettings.Width != value)
                {
                    _lineSettings.Width = value;
                    this.OnSettingsChanged();
                }
            }

        }

        #endregion

        public bool DisplayLineAtValue { get; set; }
        public double LineAtValue { get; set; }

        #region Constructor

        /// <summary>
        /// Creates a new axis line.
        /// </summary>
        public AxisLine()
        {
        }

        #endregion

        /// <summary>
        /// Each assignment goes through its property, so SettingsChanged fires once for every value
        /// that actually changes. DisplayLineAtValue and LineAtValue are left as they are.
        /// </summary>
        public void ResetToDefaults()
        {
            Style = GraphLineStyle.Solid;
            DrawArrow = false;
            Width = 1;
        }

        /// <summary>
        /// Provides a string representation of the axis line
        /// </summary>
        /// <returns>
        /// Text representing overall line appearance
        /// </returns>
        [Localizable(false)]
        public override string ToString()
        {
            // The culture is passed explicitly for the boolean's text form; the result is for
            // display only and is not localized.
            return "{LineStyle=" + _lineSettings.ToString() + ",DrawArrow=" + _drawArrow.ToString(CultureInfo.CurrentCulture) + "}";
        }

        #region Fast Serialization

        public short ObjectTypeId
        {
            get { return 8709; }
        }

        /// <summary>
        /// Reads the binary content.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="thisVersion">The this version.</param>
        /// <param name="thisByteCount">The this byte count.</param>
        public bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {

            // The line settings must be read before the arrow flag, matching the write order in
            // FastWriteContent.
            bool done = _lineSettings.FastRead(reader, log, o);
            // The arrow is set through the field, not the property, so loading raises no
            // SettingsChanged event.
            _drawArrow = reader.ReadBoolean();

            // Only the result of the line settings read is returned; the arrow flag itself reports
            // no failure.
            return done;
        }

        /// <summary>
        /// Writes the binary content.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void FastWriteContent(System.IO.BinaryWriter writer, object o)
        {
            // DisplayLineAtValue and LineAtValue are not written, so they are not kept across a
            // save and load.
            _lineSettings.FastWrite(writer, o);
            writer.Write(_drawArrow);
        }
        #endregion


        #region IVersionable Members


        /// <summary>
        /// Returns the version of the serialized graph object.
        /// </summary>
        public byte Version
        {
            get { return SerializationVersion; }
        }

        #endregion

        #region IVeryFastSerializable Members

        /// <summary>
        /// Type id and version are checked before content is read; when PreRead fails nothing is
        /// read and false is returned.
        /// </summary>
        public virtual bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion;
            int thisByteCount;
            bool done = helper.PreRead(out thisVersion, out thisByteCount);
            if (done)
            {
                // The stored version and byte count are passed to the content reader so it can
                // tell layouts apart.
                done = FastReadContent(reader, log, thisVersion, thisByteCount, o);

                // PostRead runs only after a successful PreRead, whatever the content read
                // returned.
                helper.PostRead();
            }
            return done;
        }

        public virtual void FastWrite(System.IO.BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);

            helper.PostWrite();

        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the settings changed.
        /// </summary>
        public event EventHandler<LocalAxisEventArgs> SettingsChanged;

        /// <summary>
        /// Called when [settings changed].
        /// </summary>
        private void OnSettingsChanged()
        {
            // The handler is copied to a local first so a subscriber removed between the null
            // check and the call does not cause a null reference.
            EventHandler<LocalAxisEventArgs> handler = this.SettingsChanged;
            if (handler != null)
            {
                // Every change asks for a redraw only and names no particular part of the axis.
                handler(this, new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore, null));
            }
        }


        #endregion
    }
}
