using System;
using System.Globalization;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Defines the settings for a line that is drawn by a Scale. There can be a 
    /// different set for each of the 4 axes.
    /// </summary>
    public class AxisLine : IAxisLine, IWritable, ILegacyFormatReadable, IVersionable
    {
        #region Fields

        /// <summary> Object Version for IWritable interface.</summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// Holds the line style and the width.
        /// </summary>
        private LineSettings _lineSettings = new LineSettings(GraphLineStyle.Solid);

        /// <summary>
        /// True to draw an arrow, false to not when a need mark style exists.
        /// </summary>
        private bool _drawArrow;
       
        #endregion

        /// <summary>
        /// True if the line needs to be drawn, false if it's not needed. Whether null line is considered required or not depends on usage.
        /// </summary>
        public bool Required
        {
            get
            {
                // Only the line settings decide whether the line is drawn; DrawArrow and the
                // at-value placement have no effect here.
                return _lineSettings.Displayed;
            }
        }

        #region Properties

        /// <summary>
        /// The GraphLineStyle to draw the line in. If set to Null, a line is not drawn at all.
        /// </summary>
        public GraphLineStyle Style
        {
            get
            {
                return _lineSettings.LineStyle;
            }
            set
            {
                // Assigning the same style again raises no event, so setting a value unchanged
                // causes no redraw.
                if (_lineSettings.LineStyle != value)
                {
                    _lineSettings.LineStyle = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// True to draw an arrow when the 'NeedMark' style is active, false to draw an 'X'.
        /// </summary>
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
                    // The backing field is changed before the event is raised, so handlers see the
                    // new value.
                    _drawArrow = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// The thickness of the line in pixels. Default is 1 pixel. 
        /// </summary>
        public int Width
        {
            get
            {
                return _lineSettings.Width;
            }
            set
            {
                // No range check is made; zero or negative widths are stored and passed on as
                // given.
                if (_lineSettings.Width != value)
                {
                    _lineSettings.Width = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// True if the line should be drawn at a specified value, false means line will
        /// be drawn at the axis.
        /// </summary>
        public bool DisplayLineAtValue { get; set; }

        /// <summary>
        /// The value at which we display an axis line.
        /// </summary>
        public double LineAtValue { get; set; }

        /// <summary>
        /// Restores the AxisLine properties to their default values.
        /// </summary>
        public void ResetToDefaults()
        {
            // Goes through the setters, so a reset raises up to three change events, one for each
            // value that differs.
            Style = GraphLineStyle.Solid;
            DrawArrow = false;
            // DisplayLineAtValue and LineAtValue are left as they are and are not part of the
            // reset.
            Width = 1;
        }
        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            return "{LineStyle=" + _lineSettings.ToString() + ",DrawArrow=" +  _drawArrow.ToString(CultureInfo.CurrentCulture) + "}";
        }
        #endregion

        #region Handling serialization

        #region IWritable Interface
        /// <summary> See IWritable. </summary>
        public short ObjectTypeId { get { return (short)GraphObjectTypeId.AxisLine; } }
        #endregion

        /// <summary> Fast Read Content function used by BaseClass read
        /// to read in each of the fields (object) with in that base class.
        /// </summary>
        public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // The order must match FastWriteContent: line settings first, then the arrow flag.
            bool success = _lineSettings.Read(reader, log, o);
            // The arrow flag is read even when the line settings read failed, to keep the stream
            // position in step.
            _drawArrow = reader.ReadBoolean();
            // Reading the boolean assigns the field directly, so loading raises no SettingsChanged
            // event.
            return success;
        }

        /// <summary> Fast Write Content handler. </summary>
        /// <param name="writer">the writer you will use</param>
        /// <param name="entityId">id of the written class</param>
        /// <param name="context">IWritableContext</param>
        public void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            EntityId? xId = _lineSettings.Write(writer, context);
            writer.WriteField(entityId, Fields.LineSettings, xId);
            // DisplayLineAtValue and LineAtValue are not written, so they are not kept in the
            // file.
            writer.WriteField(entityId, Fields.DrawArrow, _drawArrow);
        }

        /// <summary> Gets the serialization Version. </summary>
        /// <value> The serialization Version. </value>
        public byte Version { get { return SerializationVersion;  } }


        #region IReadable Interface
        /// <summary> See IReadable.Read.</summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            bool success;

            byte version;
            int byteCount;
            success = helper.PreRead(out version, out byteCount);

            if (success)
            {
                // The version and byte count from the header go on to FastReadContent, which reads
                // the same layout for every version.
                success = FastReadContent(reader, log, version, byteCount, o);
                helper.PostRead();
            }

            return success;
        }
        #endregion

        #region IWritable Interface
        /// <summary> See IWritable.Write.</summary>
        public virtual EntityId? Write(
            IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(
                writer,
                entityId,
                ObjectTypeId,
                Version,
                FastWriteContent,
                context);

            return entityId;
        }
        #endregion

        #endregion

        #region IAxisLine Members

        /// <summary>
        /// This will handle notification of changes in the axis line.
        /// </summary>
        public event EventHandler<LocalAxisEventArgs> SettingsChanged;

        /// <summary>
        /// Notifies all clients that are synchronized with the settings.
        /// </summary>
        private void OnSettingsChanged()
        {
            // The handler is copied into a local so that a listener removed on another thread
            // cannot leave a null delegate between the check and the call.
            EventHandler<LocalAxisEventArgs> handler = SettingsChanged;
            if (handler != null)
            {
                // Every change asks for a full redraw; no specific axis part is named.
                handler(this, new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore, null));
            }
        }

        #endregion
    }
}
