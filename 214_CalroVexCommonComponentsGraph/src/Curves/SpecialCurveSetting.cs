/*
 * Holds a special curve's name, display name and a CurveSettings object, and raises
 * SettingsChanged from every property setter, including those that forward colour, symbols and
 * line style into that CurveSettings. FastWrite writes the name, the display name and then the
 * nested curve settings inside a versioned helper envelope. FastRead reads them back in the same
 * order, and Read simply delegates to FastRead. Write instead emits an entity with named fields,
 * writing the curve settings as their own entity and storing that entity's id.
 */
using System;
using System.Drawing;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// The curve settings used for a special curve, found by its name. SettingsChanged is raised
    /// whenever a setting is changed.
    /// </summary>
    public class SpecialCurveSetting : ISpecialCurveSetting, IVeryFastSerializable, IVersionable, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Exposed as Version and passed with ObjectTypeId to both the read and the write helpers.
        /// </summary>
        private const int SerializationVersion = 1;

        private string _name;
        private string _displayName;
        private CurveSettings _curveSettings;

        /// <summary>
        /// Empty strings and a fresh CurveSettings give the forwarding properties an object to work
        /// on until CurveSettings is assigned.
        /// </summary>
        public SpecialCurveSetting()
            : this(string.Empty, string.Empty, new CurveSettings())
        {
        }

        public SpecialCurveSetting(string name, string displayName, Color color, int symbolId, int extraSymbolId, LineSettings lineStyle)
            : this(name, displayName, new CurveSettings(color, symbolId, extraSymbolId, lineStyle))
        {
        }

        /// <summary>
        /// No event is raised while constructing, because only the property setters call
        /// OnSettingsChanged.
        /// </summary>
        public SpecialCurveSetting(string name, string displayName, CurveSettings curveSettings)
        {
            _name = name;
            _displayName = displayName;
            _curveSettings = curveSettings;
        }

        public event EventHandler SettingsChanged;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnSettingsChanged(); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; OnSettingsChanged(); }
        }

        public CurveSettings CurveSettings
        {
            get { return _curveSettings; }
            set { _curveSettings = value; OnSettingsChanged(); }
        }

        public Color Color
        {
            get { return _curveSettings.Color; }
            // A change inside the curve settings is reported as a change of this object. Setters
            // do not compare old and new values, so assigning the same value still raises the
            // event.
            set { _curveSettings.Color = value; OnSettingsChanged(); }
        }

        public int SymbolId
        {
            get { return _curveSettings.SymbolId; }
            set { _curveSettings.SymbolId = value; OnSettingsChanged(); }
        }

        public int ExtraSymbolId
        {
            get { return _curveSettings.ExtraSymbolId; }
            set { _curveSettings.ExtraSymbolId = value; OnSettingsChanged(); }
        }

        public LineSettings LineStyle
        {
            get { return _curveSettings.LineStyle; }
            set { _curveSettings.LineStyle = value; OnSettingsChanged(); }
        }

        private void OnSettingsChanged()
        {
            // The delegate is copied to a local so a handler removed between the null test and the
            // call cannot cause a null invocation.
            var handler = SettingsChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        #region IVersionable Members

        public short ObjectTypeId => 8715;

        public byte Version => SerializationVersion;

        /// <summary>
        /// Name, display name, then the curve settings, as FastWrite writes them.
        /// </summary>
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int contentLength;
            // The version and length from PreRead are not used here. When PreRead fails, nothing
            // is read and false is returned with all fields unchanged.
            var result = helper.PreRead(out version, out contentLength);
            if (result)
            {
                // The names are assigned before the nested read, so if the curve settings read
                // fails, the new names stay with the old curve settings and false is returned.
                _name = reader.ReadString();
                _displayName = reader.ReadString();
                var curveSettings = new CurveSettings();
                result = curveSettings.FastRead(reader, log, o);
                if (result)
                {
                    _curveSettings = curveSettings;
                }
                // PostRead runs whether or not the nested curve settings read succeeded.
                helper.PostRead();
            }
            return result;
        }

        public void FastWrite(BinaryWriter writer, object o)
        {
            var helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();
            // Null strings are written as empty because BinaryWriter.Write(string) throws on null,
            // so they read back as empty strings.
            writer.Write(_name ?? string.Empty);
            writer.Write(_displayName ?? string.Empty);
            _curveSettings.FastWrite(writer, o);
            helper.PostWrite();
        }

        /// <summary>
        /// Reads the object written by Write or FastWrite; both have the same legacy layout.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return FastRead(reader, log, o);
        }

        /// <summary>
        /// Name, display name, then the curve settings, in the order FastWrite writes them.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The entity id is returned so the caller can store it as a reference, as WriteContent
            // does with the curve settings id.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, WriteContent, context);
            return entityId;
        }

        private void WriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.Name, _name ?? string.Empty);
            writer.WriteField(entityId, Fields.DisplayName, _displayName ?? string.Empty);
            // The curve settings are written as a separate entity first, and only the returned id
            // is stored in this entity's CurveSettings field.
            EntityId? curveSettingsId = _curveSettings.Write(writer, context);
            writer.WriteField(entityId, Fields.CurveSettings, curveSettingsId);
        }

        #endregion
    }
}
