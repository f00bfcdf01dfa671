#region Using Directives

using System;
using System.Drawing;
using System.IO;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

#endregion Using Directives

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// 
    /// Class CurveSettings defines the settings for a single curve
    /// 
    /// </summary>
    public class CurveSettings : IVersionable, IWritable, ILegacyFormatReadable, IComparable
    {
        #region Static Members

        /// <summary>
        /// Shared default instance; it is mutable through its property setters, so changing it
        /// affects every caller that reads it.
        /// </summary>
        public static readonly CurveSettings BlackLine = new CurveSettings(Color.Black, -1, -1, LineSettings.ThinSolid);

        #endregion Static Members

        #region Private Members

        /// <summary>
        /// Colour is held as a TAColor wrapper so it can be written and read by the fast serializer
        /// alongside the other fields.
        /// </summary>
        private TAColor _color;
        private int     _symbolId;
        private int     _extraSymbolId;
        private LineSettings _lineStyle;
        private bool    _isContinuousCurve;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Default is a black thin solid line with no symbols; -1 is the value used here for "no
        /// symbol".
        /// </summary>
        public CurveSettings() : this(Color.Black, -1, -1, LineSettings.ThinSolid, false)
        {
        }

        public CurveSettings(Color color, int symbolId, int extraSymbolId, LineSettings lineStyle)
            : this(color, symbolId, extraSymbolId, lineStyle, false)
        {
        }

        public CurveSettings(Color color, int symbolId, int extraSymbolId, LineSettings lineStyle, bool isContinuousCurve)
        {
            _color = new TAColor(color);
            _symbolId = symbolId;
            _extraSymbolId = extraSymbolId;
            _lineStyle = lineStyle;
            _isContinuousCurve = isContinuousCurve;
        }

        /// <summary>
        /// Copies field by field; the colour is rewrapped in a new TAColor so the copy does not
        /// share the wrapper instance with the source.
        /// </summary>
        public CurveSettings(CurveSettings source)
        {
            _color = new TAColor(source.Color);
            _symbolId = source.SymbolId;
            _extraSymbolId = source.ExtraSymbolId;
            _lineStyle = source.LineStyle;
            _isContinuousCurve = source.IsContinuousCurve;
        }

        #endregion Constructors

        #region Constants

        private const Int32 SerializationVersion = 1;

        #endregion // Constants

        #region Public Properties

            public Color Color {
            get { return _color.Color; }
            set { _color = new TAColor(value); }
        }

        public int SymbolId {
            get { return _symbolId; }
            set { _symbolId = value; }
        }

        public int ExtraSymbolId {
            get { return _extraSymbolId; }
            set { _extraSymbolId = value; }
        }

        public LineSettings LineStyle {
            get { return _lineStyle; }
            set { _lineStyle = value; }
        }

        public bool IsContinuousCurve {
            get { return _isContinuousCurve; }
            set { _isContinuousCurve = value; }
        }

        #endregion // Public Properties

        #region IVersionable and IVeryFastSerializable methods

        public Byte Version {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Private method to read the content of the object.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns>Returns true if object was fast-read successfully.</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, Object o) {
            Boolean retVal = true;

            // The result of the colour read is ignored, so a failed colour read does not make this
            // method return false.
            _color.Read(reader, log, o);
            SymbolId = reader.ReadInt32();
            ExtraSymbolId = reader.ReadInt32();

            // Only a failed line style read is reported; the symbol ids are taken as read.
            if(!_lineStyle.Read(reader, log, o)) {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Private method to write the content of the object to the stream.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        private void FastWriteContent(IWriter writer, EntityId entityId, Object o) {
            writer.WriteField(entityId, Fields.ColorEntity, _color.Write(writer, o));
            writer.WriteField(entityId, Fields.SymbolId, _symbolId);
            writer.WriteField(entityId, Fields.ExtraSymbolId, _extraSymbolId);
            writer.WriteField(entityId, Fields.LineSettings, _lineStyle.Write(writer, o));
        }

        /// <summary>
        /// Type id checked by the read helper against the stream; it must stay unique and
        /// unchanged, or stored data can no longer be matched to this class.
        /// </summary>
        public Int16 ObjectTypeId { get { return 0x220E; } }

        /// <summary>
        /// Read the object from the Stream
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns>True if all went well, false otherwise</returns>
        public Boolean Read(BinaryReader reader, IFastSerializationLog log, Object o) {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(
                ObjectTypeId, // This classes id
                SerializationVersion, // This classes version
                reader,
                log,
                this);

            Boolean retVal;
            Byte classOffSet;
            Int32 contentLength;

            /*
             * Takes care of the standard part (ObjectTypeId and content length)
             */
            retVal = helper.PreRead(out classOffSet, out contentLength);

            /*
             * Read content
             */
            if(retVal) {
                // PostRead runs only when PreRead succeeded, so a header mismatch leaves the
                // stream where PreRead left it.
                retVal = FastReadContent(reader, log, o);

                /*
                 * Takes care of the standard final part (Update fileposition, log updateposition etc).
                 */
                helper.PostRead();
            }

            return retVal;
        }

        /// <summary>
        /// Serialize the object to the stream
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        public EntityId? Write(IWriter writer, Object o, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null) {
            /*
             * The helper writes the standard parts (ObjectTypeId, version, content length) around the content.
             */
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, SerializationVersion, FastWriteContent, o);
            return entityId;
        }

        /// <summary>
        /// Reads with the older binary-only layout of the same content.
        /// </summary>
        public Boolean FastRead(BinaryReader reader, IFastSerializationLog log, Object o) {
            return Read(reader, log, o);
        }

        /// <summary>
        /// Writes the binary-only layout that FastRead reads: the colour as A, R, G, B, the
        /// named flag and name, then the symbol ids and the line settings.
        /// </summary>
        public void FastWrite(BinaryWriter writer, Object o) {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, SerializationVersion, writer);
            helper.PreWrite();
            Color color = _color.Color;
            writer.Write(color.A);
            writer.Write(color.R);
            writer.Write(color.G);
            writer.Write(color.B);
            writer.Write(color.IsNamedColor);
            if (color.IsNamedColor) {
                writer.Write(color.Name);
            }
            writer.Write(_symbolId);
            writer.Write(_extraSymbolId);
            _lineStyle.FastWrite(writer, o);
            helper.PostWrite();
        }

        #endregion IVersionable and IVeryFastSerializable methods

        #region Object Comparison

        public static bool operator ==(CurveSettings left, CurveSettings right)
        {
            // The casts to object avoid calling this operator recursively when checking for null.
            return (object)left == null ? (object)right == null : left.Equals(right);
        }

        public static bool operator !=(CurveSettings left, CurveSettings right)
        {
            return (object)left == null ? (object)right != null : !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            CurveSettings other = obj as CurveSettings;
            if (other != null)
                return (other.Color == Color) && (other.SymbolId == SymbolId) && (other.ExtraSymbolId == ExtraSymbolId) && (other.LineStyle == LineStyle) && (other.IsContinuousCurve == IsContinuousCurve);

            return false;
        }

        public override int GetHashCode()
        {
            // Built from the values compared in Equals, leaving out the line style, so
            // Equals-equal instances hash alike.
            unchecked
            {
                int hash = Color.GetHashCode();
                hash = hash * 31 + SymbolId;
                hash = hash * 31 + ExtraSymbolId;
                hash = hash * 31 + (IsContinuousCurve ? 1 : 0);
                return hash;
            }
        }

        /// <summary>
        /// just for debugging purposes, no localization needed 
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.Localizable(false)]
        public override String ToString()
        {
            return "Color="        + _color.ToString() + "," +
                   "Symbol="       + _symbolId.ToString(CultureInfo.CurrentCulture) + "," +
                   "ExtraSymbol="  + _extraSymbolId.ToString(CultureInfo.CurrentCulture) + "," +
                   "LineStyle="    + _lineStyle.ToString();


        }

        /// <summary>
        /// Orders by colour, symbol ids and the continuous-curve flag; entries differing only in
        /// line style compare as 0. A null argument sorts first; a non-CurveSettings argument throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            CurveSettings curves = (CurveSettings)obj;
            if (curves == this)
                return 0;
            if ((object)curves == null)
                return 1;

            int result = Color.ToArgb().CompareTo(curves.Color.ToArgb());
            if (result == 0)
                result = SymbolId.CompareTo(curves.SymbolId);
            if (result == 0)
                result = ExtraSymbolId.CompareTo(curves.ExtraSymbolId);
            if (result == 0)
                result = IsContinuousCurve.CompareTo(curves.IsContinuousCurve);

            return result;
        }

        #endregion Object Comparison
    }
}
