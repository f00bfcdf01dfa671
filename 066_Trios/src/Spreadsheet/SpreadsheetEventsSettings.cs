/*
 * Keeps the spreadsheet's events and scalars pane settings: two visibility flags and two splitter
 * distances. Each property setter raises an Events changed notification only when the value
 * actually changes. Set and ResetToDefaults assign fields directly and raise none. Write stores
 * all four fields in a fixed order. Reading version 1 data restores only the first two, and the
 * others keep their current values. Only Read and Write take the Key lock.
 */
using System;
using System.ComponentModel;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// This persists the state of the sprehsheet view between sessions.
    /// </summary>
    public class SpreadsheetEventsSettings : AppViewSettingsChunkBase, IVersionable
    {
        private bool _showEvents;
        /// <summary>
        /// Both splitter distances start at -1, and ResetToDefaults restores that value.
        /// </summary>
        private int _splitterDistance = -1;
        private bool _showScalars; // new param 2/2012
        private int _splitterDistance2 = -1;

        /// <summary>
        /// Version 2 adds ShowScalars and SplitterDistance2 after the first two fields.
        /// </summary>
        private const int SerializationVersion = 2;


        #region Non-static Members

        public bool ShowEvents
        {
            get
            {
                return _showEvents;
            }
            set
            {
                // Comparing first means that assigning the same value again raises no event; all
                // four setters follow this pattern.
                if (_showEvents != value)
                {
                    _showEvents = value;
                    Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Events, ViewSettings));
                }
            }
        }
        public int SplitterDistance
        {
            get
            {
                return _splitterDistance;
            }
            set
            {
                if (_splitterDistance != value)
                {
                    _splitterDistance = value;
                    Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Events, ViewSettings));
                }
            }
        }

        public bool ShowScalars
        {
            get
            {
                return _showScalars;
            }
            set
            {
                if (_showScalars != value)
                {
                    _showScalars = value;
                    Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Events, ViewSettings));
                }
            }
        }
        public int SplitterDistance2
        {
            get
            {
                return _splitterDistance2;
            }
            set
            {
                if (_splitterDistance2 != value)
                {
                    _splitterDistance2 = value;
                    Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Events, ViewSettings));
                }
            }
        }
        /// <summary>
        /// Clone a copy of this instance.
        /// </summary>
        public SpreadsheetEventsSettings Clone()
        {
             // Copies through Set, so the copy raises no changed event.
             SpreadsheetEventsSettings copy = new SpreadsheetEventsSettings();
            copy.Set(this);
            return copy;
        }
        /// <summary>
        /// Set this instance. Does not fire a change event.
        /// </summary>
        public void Set(SpreadsheetEventsSettings eventsSettings)
        {
            // A null source is checked before any field is copied.
            CheckParameter.ForNull(eventsSettings, null);
            _showEvents = eventsSettings._showEvents;
            _splitterDistance = eventsSettings._splitterDistance;
            // Reads these two through the properties, which return the same fields without side
            // effects.
            _showScalars = eventsSettings.ShowScalars;
            _splitterDistance2 = eventsSettings.SplitterDistance2;
        }
        /// <summary>
        /// Reset to defaults.
        /// </summary>
        public void ResetToDefaults()
        {
            // Matches the field initializers and raises no changed event.
            _showEvents = false;
            _splitterDistance = -1;
            _showScalars = false;
            _splitterDistance2 = -1;
        }
        #endregion

        #region IVersionable

        /// <summary>Gets the version.</summary>
        [Browsable(false)]
        public byte Version
        {
            get { return SerializationVersion; }
        }

        #region Serialization
        /// <summary>
        /// Gets the object type id.
        /// </summary>
        [Browsable(false)]
        public virtual short ObjectTypeId
        {
            // Virtual, and Read passes it to the read helper along with Version.
            get { return (short)8967; }
        }
        #endregion Serialization

        #region Fast Serialization

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Version is declared as a byte property backed by an int constant, so the cast
                // does not change the value 2.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, (byte)Version, FastWriteContent);
            }
        }

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var r = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                bool success = r.PreRead(out thisVersion, out thisByteCount);
                if (success)
                {
                    // FastReadContent's return value is not used; Read's result depends only on
                    // PreRead.
                    FastReadContent(reader, log, thisVersion, thisByteCount);
                    r.PostRead();
                }
                return success;
            }
        }

        /// <summary>
        /// The order here must match FastReadContent: ShowEvents, SplitterDistance, ShowScalars,
        /// SplitterDistance2.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.ShowEvents, _showEvents, TargetFormatFlags.LegacyBinaryOnly | TargetFormatFlags.TaPortable);
            writer.WriteField(entityId, Fields.SplitterDistance, _splitterDistance, TargetFormatFlags.LegacyBinaryOnly | TargetFormatFlags.TaPortable);
            writer.WriteField(entityId, Fields.ShowScalars, _showScalars, TargetFormatFlags.LegacyBinaryOnly | TargetFormatFlags.TaPortable);
            writer.WriteField(entityId, Fields.SplitterDistance2, _splitterDistance2, TargetFormatFlags.LegacyBinaryOnly | TargetFormatFlags.TaPortable);
        }

        public bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount)
        {
            _showEvents = reader.ReadBoolean();
            _splitterDistance = reader.ReadInt32();
            // For version 1 streams the last two values are not read, so for example a prior
            // ShowScalars of true stays true instead of being reset.
            if (thisVersion > 1)
            {
                _showScalars = reader.ReadBoolean();
                _splitterDistance2 = reader.ReadInt32();
            }
            return true;
        }
        #endregion Fast Serialization

        #endregion IVersionable
    }
}
