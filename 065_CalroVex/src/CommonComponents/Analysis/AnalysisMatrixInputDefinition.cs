/*
 * Describes what an analysis needs from a results matrix: required region and point counts,
 * required variables and their units, zone output type, evaluation method and one equation per Y
 * axis. Values come from an XML element through Load, which hands each recognised child element to
 * a private loader, or from a binary stream through Read. Read checks the header and then decodes
 * fields in an order that depends on the stored version. Write emits the same fields, and for
 * version 6 FastReadContent must consume them in exactly that order. Clone and the copy
 * constructor both go through CopyFrom, which copies into this instance's own variables and units
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Immutable2;

namespace CalroVex.CommonComponents.Analysis
{
    public sealed class AnalysisMatrixInputDefinition : AnalysisInputDefinition
    {
        #region Private Properties

        private readonly List<string> _equations = new List<string>();
        private readonly AnalysisVariables _requiredVariables = new AnalysisVariables();
        /// <summary>
        /// Defaults of two points and one region stay in effect unless a PointCount or RegionCount
        /// element or a binary read replaces them.
        /// </summary>
        private int _requiredPointCount = 2;
        private int _requiredRegionCount = 1;
        private AnalysisVariableUnits _variableUnits = new AnalysisVariableUnits();
        private EvaluationMethod _evaluationMethod = global::CalroVex.CommonComponents.Analysis.EvaluationMethod.Detect;
        private AnalysisZoneOutputType _zoneOutputType = AnalysisZoneOutputType.AllVariables;

        #endregion

        #region Public Properties

        public EvaluationMethod EvaluationMethod { get { return _evaluationMethod; } }

        public int RequiredRegionCount { get { return _requiredRegionCount; } }

        public int RequiredPointCount { get { return _requiredPointCount; } }

        /// <summary>
        /// Returns a copy, so a caller's edits do not reach this definition. Use
        /// RequiredVariablesNoClone when the live instance is wanted.
        /// </summary>
        public AnalysisVariables RequiredVariables { get { return (_requiredVariables.Clone() as AnalysisVariables); } }

        public AnalysisVariableUnits VariableUnits { get { return (_variableUnits.Clone() as AnalysisVariableUnits); } }

        /// <summary>
        /// Returns the live instance, so any change made through it alters this definition
        /// directly.
        /// </summary>
        public AnalysisVariables RequiredVariablesNoClone { get { return _requiredVariables; } }

        public AnalysisZoneOutputType ZoneOutputType { get { return _zoneOutputType; } }

        public AnalysisAxesType AxesType { get { return _requiredVariables.Type; } }

        /// <summary>
        /// Returns the live list rather than a copy. Entries are indexed by the value
        /// AnalysisAxisFunctions.ToYIndex gives for an axis number, and gaps hold empty strings.
        /// </summary>
        public List<string> Equations { get { return _equations; } }

        public bool HasEquation { get { return _equations.Count > 0; } }
        #endregion

        #region Constructors

        /// <summary>
        /// Only the base data type ResultsMatrix is fixed here. Every other field keeps its
        /// initialiser until Load, CopyFrom or Read runs.
        /// </summary>
        internal AnalysisMatrixInputDefinition()
            : base(AnalysisInputDataType.ResultsMatrix)
        {
        }

        public AnalysisMatrixInputDefinition(AnalysisMatrixInputDefinition source)
            : this()
        {
            CopyFrom(source);
        }

        public AnalysisMatrixInputDefinition(BinaryReader reader, IFastSerializationLog log, Object o)
            : this()
        {
            // The result of Read is discarded, so a header that PreRead rejects leaves the new
            // object with its default values.
            Read(reader, log, o);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Walks the direct children of the current element once and ignores names it does not
        /// recognise. The order matters: Variables replaces the units object, so a VariableUnits
        /// element that comes before it is lost. Equation and EquationY1 both target axis 1, and
        /// whichever appears later wins.
        /// </summary>
        public void Load(XPathNavigator navigator)
        {
            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "RegionCount")
                        {
                            LoadRegionCount(navigator);
                        }
                        else if (navigator.Name == "PointCount")
                        {
                            LoadPointCount(navigator);
                        }
                        else if (navigator.Name == "Variables")
                        {
                            LoadVariables(navigator);
                        }
                        else if (navigator.Name == "VariableUnits")
                        {
                            LoadVariableUnits(navigator);
                        }
                        else if (navigator.Name == "ZoneOutputType")
                        {
                            LoadZoneOutputType(navigator);
                        }
                        else if (navigator.Name == "Equation" || navigator.Name == "EquationY1")
                        {
                            LoadEquation(navigator, 1);
                        }
                        else if (navigator.Name == "EquationY2")
                        {
                            LoadEquation(navigator, 2);
                        }
                        else if (navigator.Name == "EquationY3")
                        {
                            LoadEquation(navigator, 3);
                        }
                        else if (navigator.Name == "EvaluationMethod")
                        {
                            LoadEvaluationMethod(navigator);
                        }
                    }
                    while (navigator.MoveToNext());

                    // Returns the navigator to the element it was given, so the caller can keep
                    // walking from the same position.
                    navigator.MoveToParent();
                }
            }
        }


        #endregion

        #region Private Methods

        private void LoadEvaluationMethod(XPathNavigator navigator)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException on a name it does not
            // know, so an unexpected value stops the whole Load.
            _evaluationMethod = (EvaluationMethod)Enum.Parse(typeof(EvaluationMethod), navigator.Value);
        }

        private void LoadRegionCount(XPathNavigator navigator)
        {
            // On text that does not parse, int.TryParse writes 0 into the field, so the default of
            // one region is replaced by 0 rather than kept.
            int.TryParse(navigator.Value, out _requiredRegionCount);
        }

        private void LoadPointCount(XPathNavigator navigator)
        {
            // As with the region count, text that does not parse sets the point count to 0 instead
            // of leaving the default of 2.
            int.TryParse(navigator.Value, out _requiredPointCount);
        }

        private void LoadVariables(XPathNavigator navigator)
        {
            _requiredVariables.Load(navigator);

            // Builds fresh units sized to the axes type just loaded. This discards any units read
            // earlier.
            _variableUnits = new AnalysisVariableUnits(_requiredVariables.Type);
        }

        private void LoadVariableUnits(XPathNavigator navigator)
        {
            _variableUnits.Load(navigator);
        }

        private void LoadZoneOutputType(XPathNavigator navigator)
        {
            // Enum.Parse throws on an unknown name here too.
            _zoneOutputType = (AnalysisZoneOutputType)Enum.Parse(typeof(AnalysisZoneOutputType), navigator.Value);
        }

        private void LoadEquation(XPathNavigator navigator, int yAxis)
        {
            int index = AnalysisAxisFunctions.ToYIndex(yAxis);
            // Pads with empty strings until the index is valid. For example, with an empty list
            // and an index of 2, three empty strings are added and then the third is overwritten.
            while (!(_equations.Count > index))
            {
                _equations.Add(string.Empty);
            }

            _equations[index] = navigator.Value;
        }

        /// <summary>
        /// Replaces the first variables.Count required variables. A slot that was empty with an
        /// default unit is given Internal before its variable is set, so the check must run before
        /// the assignment.
        /// </summary>
        internal void OverrideRequiredInputVariables(List<Guid> variables)
        {
            for (int i = 0; i < variables.Count; ++i)
            {
                // Compares against the current slots before they are overwritten. Indexing assumes
                // the variables and units collections have at least variables.Count entries.
                if ((Guid.Empty == _requiredVariables[i]) && ((int)AnalysisVariableUnitsType.Default == _variableUnits[i]))
                {
                    _variableUnits[i] = (int)AnalysisVariableUnitsType.Internal;
                }

                _requiredVariables[i] = variables[i];
            }
        }

        #endregion
        #region FastSerialization

        /// <summary>
        /// Written into the header by Write. FastReadContent branches on the version read back, so
        /// a new field needs a higher number and a matching branch there.
        /// </summary>
        private byte Version { get { return 6; } }
        private Int16 ObjectTypeId { get { return 12041; } }

        public override Object Clone()
        {
            return new AnalysisMatrixInputDefinition(this);
        }

        public override void CopyFrom(Object o)
        {
            // A null argument or one of another type is ignored silently, and this object is left
            // unchanged.
            AnalysisMatrixInputDefinition source = o as AnalysisMatrixInputDefinition;
            if (source != null)
            {
                _requiredRegionCount = source._requiredRegionCount;
                _requiredPointCount = source._requiredPointCount;
                _requiredVariables.CopyFrom(source._requiredVariables);
                _variableUnits.CopyFrom(source._variableUnits);
                _zoneOutputType = source._zoneOutputType;

                _equations.Clear();
                // The strings are added to this instance's own list, so later edits to either list
                // do not affect the other.
                _equations.AddRange(source.Equations);

                _evaluationMethod = source.EvaluationMethod;
            }
        }

        public override EntityId? Write(IWriter writer, Object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The entity id returned here is the one every top-level field below is attached to,
            // and it is handed back to the caller for linking.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        public override Boolean Read(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            Byte objectVersion;
            Int32 size;
            // Content is decoded and PostRead called only when PreRead accepts the header. The
            // version it reports drives the branches in FastReadContent.
            bool didRead = helper.PreRead(out objectVersion, out size);

            if (didRead)
            {
                FastReadContent(reader, log, objectVersion, o);
                helper.PostRead();
            }

            return didRead;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
        {
            writer.WriteField(entityId, Fields.RequiredRegionCount, _requiredRegionCount, TargetFormatFlags.LegacyAndNew);

            writer.WriteField(entityId, Fields.RequiredPointCount, _requiredPointCount, TargetFormatFlags.LegacyAndNew);

            // The variables are written as their own entity first, so their id can be stored as a
            // field of this one.
            EntityId? requiredVariablesEntityId = _requiredVariables.Write(writer, context);
            writer.WriteField(
                entityId,
                 Fields.AnalysisRequiredVariables,
                requiredVariablesEntityId
            );

            writer.WriteEnumField(
                entityId,
                Fields.AnalysisZoneOutputType,
                 typeof(AnalysisZoneOutputType), typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisZoneOutputType),
            (int)_zoneOutputType,
            TargetFormatFlags.LegacyAndNew);

            //old format had three equations.
            //new format has a list of equations
            int equationCount = _equations.Count;
            // The legacy stream puts the count before the equation strings, which is how
            // FastReadContent reads them.
            writer.WriteLegacyFormatOnly(equationCount);

            //new format just writes all equations as sub-table rows
            List<string> equations = _equations;
            for (int i = 0; i < equationCount; ++i)
            {
                // Each equation gets its own entity. The new format records its index in
                // PositionInParent, and the parent links to it through EquationEntity.
                var localEntityId = writer.GetNextEntityId();
                writer.WriteField(
                    localEntityId,
                    Fields.Equation,
                     equations[i],
                    TargetFormatFlags.LegacyAndNew);

                writer.WriteField(
                    localEntityId,
                    Fields.PositionInParent,
                     i,
                    TargetFormatFlags.NewFormatOnly);

                writer.WriteField(
                    entityId,
                    Fields.EquationEntity,
                    localEntityId);
            }

            // These two legacy-only integers fill the pair that FastReadContent skips for versions
            // above 2.
            writer.WriteLegacyFormatOnly(0);
            writer.WriteLegacyFormatOnly(0);

            EntityId? variableUnitsEntityId = _variableUnits.Write(writer, context);
            writer.WriteField(
                entityId,
                 Fields.AnalysisVariableUnits,
                variableUnitsEntityId);

            writer.WriteEnumField(
                entityId,
                 Fields.EvaluationMethod,
                 typeof(EvaluationMethod), typeof(CalroVex.Common.LegacyTriFileFormat.EvaluationMethod),
                (int)_evaluationMethod,
                TargetFormatFlags.LegacyAndNew);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, Byte thisVersion, Object o)
        {
            // These reads mirror FastWriteContent field for field, so the order cannot change
            // without breaking existing data.
            _requiredRegionCount = reader.ReadInt32();
            _requiredPointCount = reader.ReadInt32();

            _requiredVariables.Read(reader, log, o);

            if (thisVersion < 2)
            {
                // Versions below 2 stored two extra integers after the variables. They are read
                // only to move past them.
                reader.ReadInt32(); // m_RequiredPointsActive
                reader.ReadInt32(); // m_RequiredRegionsActive
            }

            _zoneOutputType = (AnalysisZoneOutputType)reader.ReadInt32();

            //old format had three equations.
            //new format has a list of equations
            _equations.Clear();
            int equationCount = reader.ReadInt32();
            for (int i = 0; i < equationCount; ++i)
            {
                _equations.Add(reader.ReadString());
            }

            // Only version 5 stored the evaluation method here, between the equations and the
            // skipped pair. Version 6 and later store it at the end.
            if (thisVersion == 5)
            {
                int val = reader.ReadInt32();
                _evaluationMethod = (EvaluationMethod)val;
            }

            if (thisVersion > 2)
            {
                reader.ReadInt32();
                reader.ReadInt32();
            }

            // Units are reset before the check, so data older than version 4 ends up with a
            // default units object.
            _variableUnits = new AnalysisVariableUnits();
            if (thisVersion > 3)
            {
                _variableUnits.Read(reader, log, o);
            }

            // Versions 2, 3 and 4 store no evaluation method, so the field keeps whatever value it
            // had before this call.
            if (thisVersion > 5)
            {
                int val = reader.ReadInt32();
                _evaluationMethod = (EvaluationMethod)val;
            }
        }

        #endregion
    }
}
