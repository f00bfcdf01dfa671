/*
 * Holds an ordered list of named curve settings, found by a case-insensitive name match under the
 * current culture, and re-raises each entry's SettingsChanged as its own. Entries are added only
 * through AddSpecialCurveSetting, which subscribes that handler. Remove and FastReadContent
 * unsubscribe it before they drop entries. FastRead wraps FastReadContent in the versioned header
 * helper, replaces the whole list and raises SettingsReplaced. FastWrite and Write both emit the
 * count followed by each setting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.CommonComponents.Graph.Curves
{
    public class SpecialCurveSettingsCollection: IVeryFastSerializable, ISpecialCurveSettings, IVersionable, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Exposed through Version and passed to the read and write helpers along with
        /// ObjectTypeId.
        /// </summary>
        private const int SerializationVersion = 1;

        #region Properties

        public int Count => _collection.Count;

        public ISpecialCurveSetting this[int index] => _collection[index];

        #endregion

        public event EventHandler SettingsReplaced;

        private void OnSettingsReplaced()
        {
            var handler = SettingsReplaced;
            handler?.Invoke(this, EventArgs.Empty);
        }

        public void Add(string name, string displayName, Color color)
        {
            // Settings added by name and colour alone get symbol ids of -1 and a thin solid line.
            AddSpecialCurveSetting( new SpecialCurveSetting(name, displayName, color, -1, -1, LineSettings.ThinSolid));
        }

        /// <summary>
        /// Keeps the rule that every entry in the list is subscribed, so an edit to any entry
        /// reaches SettingsChanged.
        /// </summary>
        private void AddSpecialCurveSetting(SpecialCurveSetting specialCurveSetting)
        {
            specialCurveSetting.SettingsChanged += SpecialCurveSettingSettingsChanged;
            _collection.Add(specialCurveSetting);
        }

        public void Add(string name, string displayName, Color color, int symbolId, int extraSymbolId, LineSettings lineStyle)
        {
            AddSpecialCurveSetting(new SpecialCurveSetting(name, displayName, color, symbolId, extraSymbolId, lineStyle));
        }

        public void Add(string name, string displayName, CurveSettings curveSettings)
        {
            AddSpecialCurveSetting(new SpecialCurveSetting(name, displayName, curveSettings));
        }

        /// <summary>
        /// Re-raises with the collection as sender, so listeners do not learn which entry changed.
        /// </summary>
        private void SpecialCurveSettingSettingsChanged(object sender, EventArgs e)
        {
            var handler = SettingsChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(string name)
        {
            // Add does not check names, so duplicates can exist; only the first match is removed,
            // and an unknown name leaves the list unchanged.
            for (var i = 0; i < _collection.Count; i++)
            {
                if (string.Compare(_collection[i].Name, name, true, CultureInfo.CurrentCulture) == 0)
                {
                    _collection[i].SettingsChanged -= SpecialCurveSettingSettingsChanged;
                    _collection.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first case-insensitive match, or null when none exists.
        /// </summary>
        public ISpecialCurveSetting Find(string name)
        {
            foreach (var curveSetting in _collection)
            {
                if (string.Compare(curveSetting.Name, name, true, CultureInfo.CurrentCulture) == 0)
                {
                    return curveSetting;
                }
            }

            return null;
        }

        public bool Contains(string name)
        {
            foreach (var curveSetting in _collection)
            {
                if (string.Compare(curveSetting.Name, name, true, CultureInfo.CurrentCulture) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        public event EventHandler SettingsChanged;

        /// <summary>
        /// Written into the header by the helpers; a read is checked against this id.
        /// </summary>
        public short ObjectTypeId => 8720;

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The count comes first, matching the layout of FastWriteContent.
            var count = reader.ReadInt32();
            var result = true;

            // Old entries are unsubscribed before being discarded, so they no longer point at
            // this collection.
            foreach (var oldSetting in _collection)
            {
                oldSetting.SettingsChanged -= SpecialCurveSettingSettingsChanged;
            }
            // The old list is always replaced, even when the count is zero. If a setting fails to
            // read, the loop stops, the settings read before it are kept, and false is returned.
            _collection = new List<SpecialCurveSetting>();
            for (var i = 0; i < count; i++)
            {
                var settings = new SpecialCurveSetting();
                if (!settings.FastRead(reader, log, o))
                {
                    result = false;
                    break;
                }
                AddSpecialCurveSetting(settings);
            }

            // Raised even after a partial read, so listeners always rebuild from the new list.
            OnSettingsReplaced();
            return result;
        }

        public void FastWriteContent(BinaryWriter writer, object o)
        {
            writer.Write(_collection.Count);
            foreach (var setting in _collection)
            {
                setting.FastWrite(writer, o);
            }
        }

        private List<SpecialCurveSetting> _collection = new List<SpecialCurveSetting>();

        #region IVersionable Members

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int contentLength;

            // When the header is rejected, the content is not read and the existing collection
            // stays untouched.
            var result = helper.PreRead(out version, out contentLength);

            if (result)
            {
                result = FastReadContent(reader, log, o);

                // Called only when the header was accepted, whether or not the content read
                // succeeded.
                helper.PostRead();
            }

            return result;
        }

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            var helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            // The content is bracketed by PreWrite and PostWrite, which frame it with the type id
            // and the version.
            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        public byte Version => SerializationVersion;

        /// <summary>
        /// Reads the object written by Write or FastWrite; both have the same legacy layout.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return FastRead(reader, log, o);
        }

        /// <summary>
        /// The count, then each setting, as FastWriteContent lays them out.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Takes the given entity id if one is supplied; otherwise the writer supplies the next
            // one.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, WriteContent, context);
            return entityId;
        }

        private void WriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.CountInt32, _collection.Count);
            for (var i = 0; i < _collection.Count; i++)
            {
                // Each setting writes itself first to obtain its own id. That id then receives the
                // setting's index and is linked from the collection's entity.
                EntityId? settingId = _collection[i].Write(writer, context);
                writer.WriteField(settingId.Value, Fields.PositionInParent, i, TargetFormatFlags.Csv);
                writer.WriteField(entityId, Fields.SpecialCurveSetting, settingId);
            }
        }

        #endregion
    }
}
