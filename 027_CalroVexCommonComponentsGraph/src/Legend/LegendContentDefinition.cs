/*
 * Holds the settings that shape legend text: the text colour, which automatic text ids make up
 * each entry, the entry type, whether text takes the curve colour, and a clamped cap on displayed
 * items. Read loads the legacy binary format: the read helper checks the header, then
 * FastReadContent reads the fields. Write hands FastWriteContent to a shared
 * entity-attribute-value write function. Format version 2 adds the item cap, and version 1 data
 * falls back to 30. The AutomaticTextIds getter hands out copies, so callers must assign the
 * property back to change the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using LegendEntryType = CalroVex.CommonComponents.Graph.Legend.LegendEntryType;
using static Immutable2.Functions;
// ReSharper disable RedundantNameQualifier

namespace CalroVex.CommonComponents.Graph.Legend
{
    public class LegendContentDefinition
        : IVersionable, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Kept as a TAColor wrapper because the colour reads and writes itself through its own
        /// Read and Write calls during serialization.
        /// </summary>
        private TAColor _textColor;

        private const bool DefaultMatchTextToCurveColor = false;
        /// <summary>
        /// Every constructor ends in the five-argument one, which replaces this initial list.
        /// </summary>
        private List<Guid> _automaticTextIds = new List<Guid>();
        private LegendEntryType _legendEntryType;
        private bool _matchTextToCurveColor;
        /// <summary>
        /// The same 30 is passed by the four-argument constructor and restored when version 1 data
        /// is read.
        /// </summary>
        private int _maxDisplayedLegendItems = 30;
        /// <summary>
        /// Returned by Version; FastReadContent reads the item cap only when the stored version is
        /// 2 or higher.
        /// </summary>
        private const int SerializationVersion = 2;

        /// <summary>
        /// Passes 30 as the item cap, which still goes through the clamping property setter.
        /// </summary>
        public LegendContentDefinition(Color textColor, bool matchTextToCurveColor, List<Guid> automaticTextIds,
            LegendEntryType legendEntryType)
            :
            this(textColor, matchTextToCurveColor, automaticTextIds, legendEntryType,
                30)
        {
            
        }


        public LegendContentDefinition(Color textColor, bool matchTextToCurveColor, List<Guid> automaticTextIds,
            LegendEntryType legendEntryType, int maxDisplayedLegendItems)
        {
            // The list is stored by reference, not copied, so later changes the caller makes to it
            // show up here.
            CheckParameter.ForNull(automaticTextIds, "The automatic text ids must be sepcified");
            _textColor = new TAColor(textColor);

            _matchTextToCurveColor = matchTextToCurveColor;
            _automaticTextIds = automaticTextIds;
            _legendEntryType = legendEntryType;
            // Set through the property rather than the field, so the value is clamped by
            // GraphOptions.ClampMaxDisplayedLegendItems.
            MaxDisplayedLegendItems = maxDisplayedLegendItems;
        }

        /// <summary>
        /// Defaults are black text, the file name followed by the variable name as automatic text,
        /// one entry for every curve, and colour matching off.
        /// </summary>
        public LegendContentDefinition()
            : this(
                Color.Black, false, new List<Guid>()
                {
                    ScalarIds.GraphLegendFileName, ScalarIds.GraphLegendVariableName
                }, LegendEntryType.EveryCurve)
        {
            //Do nothing
        }

        /// <summary>
        /// AutomaticTextIds already returns a copy and that copy is wrapped in a new list, so the
        /// new instance shares no list with the source; the cap is clamped again on the way in.
        /// </summary>
        public LegendContentDefinition(LegendContentDefinition source)
            : this(source.LegendTextColor, source.MatchTextToCurveColor, new List<Guid>(source.AutomaticTextIds),
                source.LegendEntryType, source.MaxDisplayedLegendItems)
        {
        }

        #region Public Properties

        [Browsable(false)]
        public Color LegendTextColor
        {
            get { return _textColor.Color; }
            // Replaces the wrapper with a new TAColor rather than changing the existing one.
            set { _textColor = new TAColor(value); }
        }

        /// <summary>
        /// The automatic text ids to made up the automatic text that appears in the Legend.
        /// Only those ids present in the list will appear.
        /// </summary>
        [Browsable(false)]
        public List<Guid> AutomaticTextIds
        {
            get
            {
                // Return a copy to prevent mods and failure to dirty this.
                return _automaticTextIds.ToList();
            }
            // Stored by reference and without removing duplicates; only reading from the binary
            // format deduplicates.
            set
            {
                CheckParameter.ForNull(value);
                _automaticTextIds = value;
            }
        }

        /// <summary>
        /// Determines if the legend appears with every curve,
        /// just file changes, just variable changes etc.
        /// </summary>
        [Browsable(false)]
        public LegendEntryType LegendEntryType
        {
            get { return _legendEntryType; }
            set { _legendEntryType = value; }
        }

        [Browsable(false)]
        public bool MatchTextToCurveColor
        {
            get { return _matchTextToCurveColor; }
            set { _matchTextToCurveColor = value; }
        }

        [Browsable(false)]
        public int MaxDisplayedLegendItems
        {
            get { return _maxDisplayedLegendItems; }
            // Every assignment is clamped, so the field only holds values
            // GraphOptions.ClampMaxDisplayedLegendItems allows.
            set { _maxDisplayedLegendItems = GraphOptions.ClampMaxDisplayedLegendItems(value); }
        }

        #endregion

        /// <summary>
        /// Keeps the first occurrence of each id in the original order, so [A, B, A, C] gives [A,
        /// B, C]. Contains scans the growing list, so the cost grows with the square of the list
        /// length. A null argument throws when the foreach starts.
        /// </summary>
        public static List<Guid> RemoveDuplicateLegendIds(List<Guid> textIds)
        {
            List<Guid> cleanedIds = new List<Guid>();

            foreach (Guid idObj in textIds)
            {
                if (!cleanedIds.Contains(idObj))
                {
                    cleanedIds.Add(idObj);
                }
            }

            return cleanedIds;
        }

        #region Override

        [Localizable(false)]
        public override string ToString()
        {
            // Reports only the number of automatic ids, not the ids themselves, and leaves out the
            // colour-matching flag and the item cap.
            return
               "TextColor=" + _textColor +
               ",AutomaticTextIds=" + _automaticTextIds.Count.ToString(CultureInfo.InvariantCulture) +
               ",EntryType=" + _legendEntryType.ToString();
        }

        #endregion


        #region Serialization

        public short ObjectTypeId
        {
            // Type tag that both the read helper and WriteObject use to identify this object in
            // the stream.
            get { return 8761; }
        }

        /// <summary>
        /// Reads in this order: the colour, an Int32 id count, each id as 16 raw bytes, the entry
        /// type as an Int32, the colour-matching flag, and for version 2 or later the item cap. If
        /// the colour read fails, nothing more is read: the entry type, flag and cap take their
        /// defaults and the id list keeps its previous contents.
        /// </summary>
        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool ok = _textColor.Read(reader, log, o);
            if (ok)
            {
                // The count fixes how many 16-byte ids follow; a count of 2 consumes 4 bytes here
                // and 32 bytes in the loop.
                int automaticTextIdCount = reader.ReadInt32();

                _automaticTextIds = new List<Guid>(automaticTextIdCount);

                for (int i = 0; i < automaticTextIdCount; i++)
                {
                    // Each Guid is rebuilt from exactly 16 bytes, the same layout Guid.ToByteArray
                    // produces on write.
                    Guid id = new Guid(reader.ReadBytes(16));

                    _automaticTextIds.Add(id);
                }

                // Repeated ids in stored data are dropped here, so each automatic text part
                // appears once in the legend.
                _automaticTextIds = RemoveDuplicateLegendIds(_automaticTextIds);
            }
            if (ok)
            {
                // The integer is cast without a range check, so a value outside the enum becomes
                // an unnamed LegendEntryType value.
                _legendEntryType = (LegendEntryType)reader.ReadInt32();
                _matchTextToCurveColor = reader.ReadBoolean();
            }
            else
            {

                _legendEntryType = LegendEntryType.EveryCurve;
                _matchTextToCurveColor = DefaultMatchTextToCurveColor;
            }

            //This was ported to a separate field with backwards compatability to
            //to version 1.
            _maxDisplayedLegendItems = 30;
            // Version 1 data has no cap field, so the 30 set just above stands; a stored cap is
            // clamped again before use.
            if ((ok) && (thisVersion >= 2))
            {
                _maxDisplayedLegendItems = GraphOptions.ClampMaxDisplayedLegendItems(reader.ReadInt32());
            }

            return ok;
        }

        /// <summary>
        /// Writes the fields to the entity-attribute-value writer. The colour is written as its own
        /// entity and referenced by the id that comes back. The ids are written as a count field
        /// plus an external data block.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
           EntityId? textColor = _textColor.Write(writer, context);
            writer.WriteField(entityId, Fields.TextColor, textColor);

            #region Write AutomaticTextIds

            List<Guid> automaticTextIds = _automaticTextIds;
            int automaticTextIdsCount = automaticTextIds.Count;
            writer.WriteField(entityId, Fields.CountInt32, automaticTextIdsCount, Constants.PersistFields);

            // The external data name is a new Guid in "n" format, 32 hex digits without hyphens,
            // so each write gives a new name. The lambda writes the 16 bytes of each id back to
            // back, so three ids give 48 bytes.
            writer.WriteExternalDataField(entityId, Fields.AutomaticTextIds,
                Guid.NewGuid().ToString("n"), automaticTextIds, (s, w) =>
                {
                    foreach (Guid item in s)
                    {
                        w.Write(item.ToByteArray());
                    }
                }
                , Constants.PersistFields);
            #endregion

            // Both this enum type and the legacy-format enum type go along with the integer value,
            // so the writer can relate the two enums.
            writer.WriteEnumField(entityId, Fields.LegendEntryType, typeof(LegendEntryType),
                typeof(CalroVex.Common.LegacyTriFileFormat.LegendEntryType), (int)_legendEntryType, Constants.PersistFields);

            writer.WriteField(entityId, Fields.MatchTextToCurveColor, _matchTextToCurveColor, Constants.PersistFields);

            writer.WriteField(entityId, Fields.MaxDisplayedLegendItems, _maxDisplayedLegendItems, Constants.PersistFields);
        }

        #endregion


        #region IVersionable Members

        [Browsable(false)]
        public byte Version
        {
            get { return SerializationVersion; }
        }

        #endregion

        #region IReadable Members

        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper is given this type's tag and current version so PreRead can check the
            // stored header against them.
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(
                ObjectTypeId, Version, reader, log, this);

            byte version;
            int objectCount;
            // The stored version from the header, not the current one, is passed on, so
            // FastReadContent can handle version 1 data.
            bool ok = readHelper.PreRead(out version, out objectCount);
            if (ok)
            {
                ok = FastReadContent(reader, log, version, o);

                // PostRead runs whenever the header was read, even if the content read then
                // failed.
                readHelper.PostRead();
            }

            return ok;
        }

        #endregion

        #region IWritable Members

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            // The type tag, version and entity id go to the shared WriteObject function, with
            // FastWriteContent passed as the content writer.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse,
                ObjectTypeId, Version, FastWriteContent);
        }

        #endregion
    }
}
