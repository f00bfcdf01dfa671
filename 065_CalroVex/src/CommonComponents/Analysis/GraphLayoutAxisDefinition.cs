/*
 * Holds one graph axis: an axis number, a linear or log scale mode and an ordered list of variable
 * ids. It is filled either from an Axis XML element or from the binary fast-serialization stream.
 * Load walks the element's children and then leaves the navigator back on that element, so the
 * parent's sibling loop can continue. Write and Read pass the same object type id and version to
 * the helpers, and FastReadContent reads the values in the order FastWriteContent writes them.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using CalroVex.CommonComponents.General;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using LinearLog = CalroVex.CommonComponents.General.LinearLog;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// This class describes a single axis in a graph.
    /// Every axis has exactly 1 source (the variable that will be read from the graph dataset)
    /// but can have a multiple variables associated (all will be shown)
    /// </summary>
    public class GraphLayoutAxisDefinition : IDeepCopyableFrom
    {
        /// <summary>
        /// VariableIds returns this same list, so callers share it and can change it; Load appends
        /// to it without clearing, while CopyFrom and FastReadContent clear it first.
        /// </summary>
        private readonly List<Guid> _variableIds = new List<Guid>();

        public GraphLayoutAxisDefinition()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source"></param>
        public GraphLayoutAxisDefinition(GraphLayoutAxisDefinition source)
        {
            CopyFrom(source);
        }

        public GraphLayoutAxisDefinition(BinaryReader reader, IFastSerializationLog log, object? o)
        {
            Read(reader, log, o);
        }

        public void Load(XPathNavigator navigator)
        {
            if (navigator.HasChildren)
            {
                // Expects to sit on the Axis element; it steps into the children, and MoveToParent
                // at the end puts it back on the element, which LoadDefinition's MoveToNext loop
                // relies on.
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "Variable")
                        {
                            Guid id = AnalysisXMLHelper.LoadVariable(navigator);
                            _variableIds.Add(id);
                        }
                        else if (navigator.Name == "Type")
                        {
                            _axis = AnalysisXMLHelper.LoadAxis(navigator);
                        }
                        else if (navigator.Name == "Mode")
                        {
                            // Linear is the fallback: Enum.IsDefined with a string matches member
                            // names exactly, so a misspelled name or a numeric string such as "1"
                            // leaves the mode Linear instead of reaching Enum.Parse.
                            _mode = LinearLog.Linear;
                            if (Enum.IsDefined(typeof(LinearLog), navigator.Value))
                            {
                                _mode = (LinearLog)Enum.Parse(typeof(LinearLog), navigator.Value);
                            }

                        }
                        else
                        {
                            // Ignore other nodes
                        }
                    } while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }
            }
        }

        public List<Guid> VariableIds => _variableIds;

        private int _axis;
        public int Axis => _axis;

        private LinearLog _mode;
        public LinearLog Mode => _mode;

        public void CopyFrom(object o)
        {
            // A null or non-matching argument still clears the variable ids but leaves mode and
            // axis unchanged.
            GraphLayoutAxisDefinition? def = o as GraphLayoutAxisDefinition;

            _variableIds.Clear();
            if (def != null)
            {
                foreach (Guid variableId in def._variableIds)
                {
                    _variableIds.Add(variableId);
                }

                this._mode = def._mode;
                this._axis = def._axis;
            }
        }

        public EntityId? Write(IWriter writer, object? context, EntityId? entityIdToUse = default, Immutable2.Keyword? elementKeyword = null)
        {
            // The returned entity id lets the parent link this axis to itself, as
            // GraphLayoutDefinition.FastWriteContent does with it.
            EntityId id = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, id, ObjectTypeId, Version, FastWriteContent, context);
            return id;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object? o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            bool found = helper.PreRead(out var _ /*card*/, out var _ /*position*/);
            if (found)
            {
                FastReadContent(reader);
                helper.PostRead();
            }
            return found;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object? context)
        {
            var variableCount = _variableIds.Count;
            //_variableIds can have 0 entries, so despite this being count of 0 Int32 we need to write it no matter what.
            writer.WriteField(entityId, Fields.CountInt32, variableCount, TargetFormatFlags.Both);
            // Each Guid is written as its 16 raw bytes under an external data field named by a
            // fresh 32-hex-digit Guid, so the name differs on every write; FastReadContent reads
            // back count × 16 bytes.
            writer.WriteExternalDataField(
                    entityId,
                    Fields.GuidValues,
                    Guid.NewGuid().ToString("n"),
                    this._variableIds,
                    (s, w) =>
                    {
                        foreach (Guid guid in s)
                        {
                            w.Write(guid.ToByteArray());
                        }
                    }, TargetFormatFlags.Both);

            // The mode goes out as its Int32 value with both enum types for mapping; the reader
            // casts that Int32 straight back.
            writer.WriteEnumField(
                entityId,
                Fields.LinearLog,
                typeof(LinearLog),
                typeof(CalroVex.Common.LegacyTriFileFormat.LinearLog),
                (Int32)this._mode,
                TargetFormatFlags.Both);

            var axis = _axis;
            writer.WriteConstantField(
                entityId,
                Fields.AnalysisAxis,
                axis,
                ((Immutable2.ILookupValue)AnalysisAxis.EavFormatMapping).Get<Immutable2.Keyword>(axis),
                TargetFormatFlags.Both);
        }

        private void FastReadContent(BinaryReader reader)
        {
            _variableIds.Clear();
            var variableCount = reader.ReadInt32();
            for (int i = 0; i < variableCount; i++)
            {
                // Guid(byte[]) needs exactly 16 bytes, so a stream that ends early throws here
                // rather than yielding a partial id.
                Guid id = new(reader.ReadBytes(16));
                _variableIds.Add(id);
            }

            _mode = (LinearLog)reader.ReadInt32();

            _axis = reader.ReadInt32();
        }

        /// <summary>
        /// Version and type id are passed to both the write and the read helper, which use them to
        /// match this object's records.
        /// </summary>
        private byte Version => 1;
        private Int16 ObjectTypeId => 12058;
    }
}
