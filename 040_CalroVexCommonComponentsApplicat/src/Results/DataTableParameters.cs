/*
 * Describes how a data table is taken from a graph: the X variable with its axis scale and
 * overrides, a start and end point, either a fixed increment or points per decade, the source
 * zones, the Y variables with their scales, and several flags. The copy constructor copies most
 * members by reference, so the X information and both lists are shared, but it clones the X axis
 * overrides. ConvertParametersToBaseUnits turns display-unit start, end and increment into base
 * units. Write and Read use the same fast serialization helpers as the other results objects, and
 * version 2 adds X scale, log base, axis overrides and per-Y scale data after the version 1
 * fields.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Guardian;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables.Graph;
using LogBase = CalroVex.CommonComponents.General.LogBase;

namespace CalroVex.CommonComponents.ApplicationSupport.Results
{
    public class DataTableParameters : IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Both lists start empty from their field initialisers, so after this constructor none of
        /// the four collections or axis objects is null.
        /// </summary>
        public DataTableParameters()
        {
            XInformation = new AxisVariableAndScale();
            XAxisOverrides = new GraphAxisOverrides();
        }

        /// <summary>
        /// Only XAxisOverrides is cloned. XInformation, SourceZones and YInformation are the same
        /// objects as in source, so changing a list through one copy also changes the other.
        /// </summary>
        public DataTableParameters(DataTableParameters source)
        {
            XInformation = source.XInformation;
            XAxisOverrides = source.XAxisOverrides.Clone();
            StartPoint = source.StartPoint;
            EndPoint = source.EndPoint;
            UseIncrementBy = source.UseIncrementBy;
            IncrementBy = source.IncrementBy;
            PointsPerDecade = source.PointsPerDecade;
            SourceZones = source.SourceZones;
            YInformation = source.YInformation;
            ValidDataPoints = source.ValidDataPoints;
            IncludeTimeAndTemp = source.IncludeTimeAndTemp;
            AllData = source.AllData;
            OneDataTablePerStep = source.OneDataTablePerStep;
        }

        public AxisVariableAndScale XInformation { get; set; }
        public GraphAxisOverrides XAxisOverrides { get; set; }
        public double StartPoint { get; set; }
        public double EndPoint { get; set; }
        public bool UseIncrementBy { get; set; }
        public double IncrementBy { get; set; }
        public int PointsPerDecade { get; set; }

        private List<Guid> _sourceZones = new List<Guid>();

        public List<Guid> SourceZones {
            get => _sourceZones;
            set {
                // Null is rejected by CheckParameter.ForNull, which keeps the list usable by
                // AdjustZoneIds and by writing.
                CheckParameter.ForNull(value, "The SourceZones cannot be set to null");
                _sourceZones = value;
            }
        }

        /// <summary>
        /// The Y entries pair each variable id with its scale type and log base, kept in the order
        /// used when they are written and read.
        /// </summary>
        private List<AxisVariableAndScale> _yInformation = new List<AxisVariableAndScale>();

        public List<AxisVariableAndScale> YInformation {
            get => _yInformation;
            set {
                CheckParameter.ForNull(value, "The YInformation cannot be set to null");
                _yInformation = value;
            }
        }

        public bool ValidDataPoints { get; set; }
        public bool IncludeTimeAndTemp { get; set; }

        //True if we want to export/analyse all the data
        public bool AllData { get; set; }

        public bool OneDataTablePerStep { get; set; }

        /// <summary>
        /// Converts parameter values from the display units into base units, based on the X variable of the graph.
        /// </summary>
        /// <param name="xVariable"></param>
        public void ConvertParametersToBaseUnits(IVariableDisplay xVariable)
        {
            // The display-unit start is kept because the increment below is converted by way of
            // its display-unit end point.
            double oldStartPoint = StartPoint;
            StartPoint =
                xVariable.ConvertFromDisplay(StartPoint, ApplicationHelper.VariablePreferences, null);
            EndPoint =
                xVariable.ConvertFromDisplay(EndPoint, ApplicationHelper.VariablePreferences, null);

            // IncrementBy is slightly trickier. We can't just convert it to base units on its own due
            // to the offset involved in converting temperature variables between Celsius and Kelvin.
            //
            // Say we have a variable displayed in Celsius with base units of Kelvin and an IncrementBy
            // of 2. Converting IncrementBy directly would result in ~275.15, which is not an increment.
            //
            // For this reason, the end of the first increment (StartPoint + IncrementBy) is converted
            // and the converted StartPoint is subtracted from it.
            if (!AllData && UseIncrementBy) {
                // Worked example with Celsius display and Kelvin base: a start of 10 and an
                // increment of 2 convert 12 °C to 285.15 K, and the start has become 283.15 K, so
                // IncrementBy comes out as 2. This step is skipped when AllData is set or the
                // increment is not in use.
                double incrementByBase =
                    xVariable.ConvertFromDisplay(oldStartPoint + IncrementBy, ApplicationHelper.VariablePreferences,
                        null);
                IncrementBy = incrementByBase - StartPoint;
            }
        }

        /// <summary>
        /// Uses the same positional mapping as the definition: an id at index k of oldZoneIds
        /// becomes newZoneIds[k], unmatched ids are kept, and the list is changed in place.
        /// </summary>
        public void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds)
        {
            // Update the source zone ids
            for (int i = 0; i < SourceZones.Count; i++) {
                int index = oldZoneIds.IndexOf(SourceZones[i]);
                if (index >= 0) {
                    SourceZones[i] = newZoneIds[index];
                }
            }
        }

        #region FastSerialization

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The stored version comes back in thisVersion and is handed to FastReadContent, which
            // then skips the fields that version 1 data lacks.
            FastSerializationReadHelper2 readData = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int contentByteLen;
            bool readOK = readData.PreRead(out thisVersion, out contentByteLen);
            if (readOK) {
                readOK = FastReadContent(reader, thisVersion, log, o);
                readData.PostRead();
            }

            return readOK;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        /// <summary>
        /// These are the type id and version written into the header. The read side branches on the
        /// stored version, so a new version needs a matching branch in FastReadContent.
        /// </summary>
        private short ObjectTypeId => 9225;

        private byte Version => 2;

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Only the X variable id goes here. Its scale type and log base follow later, in the
            // version 2 block.
            writer.WriteField(entityId, Fields.VariableId, XInformation.VariableId);
            writer.WriteField(entityId, Fields.StartPoint, StartPoint);
            writer.WriteField(entityId, Fields.EndPoint, EndPoint);
            writer.WriteField(entityId, Fields.UseIncrementBy, UseIncrementBy);
            writer.WriteField(entityId, Fields.IncrementBy, IncrementBy);
            writer.WriteField(entityId, Fields.PointsPerDecade, PointsPerDecade);

            WriteGuidList(Fields.SourceZoneIdsCount, Fields.SourceZoneIds, SourceZones, writer, entityId);
            // Only the Y variable ids go into this list. Their scale types and log bases are
            // written further down as child entities, in the same order.
            WriteGuidList(Fields.YVariableIdsCount, Fields.YVariableIds,
                YInformation.Select(entry => entry.VariableId).ToList(), writer, entityId);

            writer.WriteField(entityId, Fields.ValidDataPoints, ValidDataPoints);
            writer.WriteField(entityId, Fields.IncludeTimeAndTemp, IncludeTimeAndTemp);
            writer.WriteField(entityId, Fields.AllData, AllData);
            writer.WriteField(entityId, Fields.OneDataTablePerStep, OneDataTablePerStep);

            // V2 fields
            writer.WriteField(entityId, Fields.XAxisScaleType, (int)XInformation.ScaleType);
            // The log base is written through an enum mapping from the general LogBase type to the
            // legacy format's LogBase.
            writer.WriteEnumField(entityId, Fields.XAxisLogBase, typeof(LogBase),
                typeof(Common.LegacyTriFileFormat.LogBase), (int)XInformation.LogBase);

            // The overrides are written as their own entity and linked by id, in the same way as
            // the parameters in the definition.
            EntityId? entity = XAxisOverrides.Write(writer, context);
            writer.WriteField(entityId, Fields.XGraphAxisOverrides, entity);

            // For backwards compatibility
            int entityCount = YInformation.Count;
            // The Y count is written for the legacy format only, ahead of the per-Y data, and the
            // read side reads this count before the scale and log base pairs.
            writer.WriteLegacyFormatOnly(entityCount);
            for (int i = 0; i < entityCount; i++) {
                // Each Y gets a new child entity holding its scale type, log base and index.
                // PositionInParent is written only for the immutable format, and the parent links
                // to each child through YInformationEntity.
                EntityId newEntity = writer.GetNextEntityId();
                AxisVariableAndScale info = YInformation[i];

                writer.WriteField(newEntity, Fields.AxisScaleType, (int)info.ScaleType);
                writer.WriteEnumField(newEntity, Fields.LogBase, typeof(LogBase),
                    typeof(Common.LegacyTriFileFormat.LogBase), (int)info.LogBase);
                writer.WriteField(newEntity, Fields.PositionInParent, i, TargetFormatFlags.ImmutableFormat);

                writer.WriteField(entityId, Fields.YInformationEntity, newEntity);
            }
        }

        /// <summary>
        /// Takes IReadOnlyList so that both the zone list and the projected Y id list can be
        /// passed. The count goes first, then an external block of 16 bytes per id.
        /// </summary>
        private void WriteGuidList(Field<int> countField, Field<IImmutableValueTypeList<Guid>> idsField,
            IReadOnlyList<Guid> ids, IWriter writer, EntityId entityId)
        {
            writer.WriteField(entityId, countField, ids.Count);
            writer.WriteExternalDataField(entityId, idsField, Guid.NewGuid().ToString("n"), ids,
                delegate(IReadOnlyList<Guid> s, BinaryWriter w)
                {
                    foreach (Guid guid in s) {
                        w.Write(guid.ToByteArray());
                    }
                });
        }

        private bool FastReadContent(BinaryReader reader, byte thisVersion, IFastSerializationLog log, object o)
        {
            // Reads the version 1 fields in write order: X variable id, start, end, increment
            // flag, increment, points per decade, source zones, Y ids and the four flags.
            XInformation = new AxisVariableAndScale() { VariableId = ReadGuid(reader) };
            StartPoint = reader.ReadDouble();
            EndPoint = reader.ReadDouble();
            UseIncrementBy = reader.ReadBoolean();
            IncrementBy = reader.ReadDouble();
            PointsPerDecade = reader.ReadInt32();

            SourceZones = ReadGuidList(reader);
            List<Guid> YVariableIds = ReadGuidList(reader);
            ValidDataPoints = reader.ReadBoolean();
            IncludeTimeAndTemp = reader.ReadBoolean();
            AllData = reader.ReadBoolean();
            OneDataTablePerStep = reader.ReadBoolean();

            // These stay empty for version 1 data, so every Y entry then keeps the default scale
            // type and log base.
            List<AxisScaleTypes> yAxisScales = new List<AxisScaleTypes>(YVariableIds.Count);
            List<LogBase> yLogBase = new List<LogBase>(YVariableIds.Count);
            XAxisOverrides = new GraphAxisOverrides();

            if (thisVersion > 1) {
                // Read X Information
                XInformation.ScaleType = (AxisScaleTypes)reader.ReadInt32();
                XInformation.LogBase = (LogBase)reader.ReadInt32();
                // The overrides sit between the X log base and the Y count, matching the write
                // order.
                XAxisOverrides.Read(reader, log, o);

                int yCount = reader.ReadInt32();
                // Every stored pair is read so the stream stays in step, but pairs beyond the
                // number of Y ids are dropped. For example, with 3 pairs and 2 Y ids the third
                // pair is read and discarded.
                for (int yInfoIndex = 0; yInfoIndex < yCount; yInfoIndex++) {
                    int scaleType = reader.ReadInt32();
                    int logBase = reader.ReadInt32();
                    if (yInfoIndex < YVariableIds.Count) {
                        yAxisScales.Add((AxisScaleTypes)scaleType);
                        yLogBase.Add((LogBase)logBase);
                    }
                }
            }

            // The Y entries are rebuilt from the ids, and a Y without a matching pair keeps the
            // defaults. For example, with 2 ids and 1 pair the second Y gets the default scale and
            // log base.
            YInformation = new List<AxisVariableAndScale>(YVariableIds.Count);
            for (int yInfoIndex = 0; yInfoIndex < YVariableIds.Count; yInfoIndex++) {
                AxisVariableAndScale yInfo = new AxisVariableAndScale { VariableId = YVariableIds[yInfoIndex] };
                if (yInfoIndex < yAxisScales.Count) {
                    yInfo.ScaleType = yAxisScales[yInfoIndex];
                }

                if (yInfoIndex < yLogBase.Count) {
                    yInfo.LogBase = yLogBase[yInfoIndex];
                }

                YInformation.Add(yInfo);
            }

            // Returns true whenever it is reached, and the X information is always replaced by a
            // new object holding the read id.
            return true;
        }

        private Guid ReadGuid(BinaryReader reader)
        {
            return new Guid(reader.ReadBytes(16));
        }

        private List<Guid> ReadGuidList(BinaryReader reader)
        {
            List<Guid> guidList = new List<Guid>();
            int guidCount = reader.ReadInt32();
            for (int i = 0; i < guidCount; i++) {
                guidList.Add(ReadGuid(reader));
            }

            return guidList;
        }

        #endregion

        public override string ToString()
        {
            // Shows only the range, not the variables or zones.
            return $"StartPoint={StartPoint}, EndPoint={EndPoint}";
        }
    }

    /// <summary>
    /// Pairs a variable id with how its axis is scaled. It is used for the X axis and for each Y
    /// entry.
    /// </summary>
    public class AxisVariableAndScale
    {
        public Guid VariableId { get; set; }
        public AxisScaleTypes ScaleType { get; set; }
        public LogBase LogBase { get; set; }

        public override string ToString()
        {
            return $"VariableId={VariableId}, ScaleType={ScaleType},LogBase={LogBase}";
        }
    }
}
