/*
 * Describes one analysis step: the inputs it requires, four lists of parameter definitions (input,
 * limit, calculated, output) and a standard error type. Load fills it from an XML element by
 * dispatching on child element names and returns the name of a definition to inherit parameters
 * from. CopyFrom and Clone make deep copies, and Write/Read carry it through a versioned binary
 * format whose field order must match between FastWriteContent and FastReadContent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;

using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisStepDefinition : ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// Order matters: RequiredInputVariables and OverrideRequiredInputVariables index into this
        /// list, and each position is written as PositionInParent.
        /// </summary>
        readonly List<AnalysisInputDefinition> _requiredInputDefinitions = new List<AnalysisInputDefinition>();

        readonly SuperList<AnalysisParameterDefinition> _inputParameterDefinitions = new SuperList<AnalysisParameterDefinition>(() => new AnalysisParameterDefinition());
        readonly SuperList<AnalysisParameterDefinition> _limitParameterDefinitions = new SuperList<AnalysisParameterDefinition>(() => new AnalysisParameterDefinition());
        readonly SuperList<AnalysisCalculatedParameterDefinition> _calculatedParameterDefinitions = new SuperList<AnalysisCalculatedParameterDefinition>(() => new AnalysisCalculatedParameterDefinition());
        readonly SuperList<AnalysisParameterDefinition> _outputParameterDefinitions = new SuperList<AnalysisParameterDefinition>(() => new AnalysisParameterDefinition());


        /// <summary>
        /// Stays Standard unless a StandardErrorType element is loaded or the value is copied or
        /// read.
        /// </summary>
        AnalysisStandardErrorType _standardErrorType = AnalysisStandardErrorType.Standard;

        public AnalysisStandardErrorType StandardErrorType
        {
            get { return _standardErrorType; }
        }


        internal AnalysisStepDefinition() { }

        public AnalysisStepDefinition(AnalysisStepDefinition source)
        {
            CopyFrom(source);
        }

        /// <summary>
        /// Read's result is ignored: if it reports failure nothing is read and the object stays
        /// empty instead of the constructor failing.
        /// </summary>
        public AnalysisStepDefinition(BinaryReader reader, IFastSerializationLog log, object o)
        {
            Read(reader, log, o);
        }

        public int RequiredInputCount { get { return _requiredInputDefinitions.Count; } }

        /// <summary>
        /// Built anew on each call, so changing it leaves the definition untouched, unlike
        /// RequiredInputDefinitions, which returns the live list.
        /// </summary>
        public List<AnalysisInputDataType> RequiredInputTypes
        {
            get { return _requiredInputDefinitions.Select(definition => definition.Type).ToList(); }
        }

        public List<AnalysisInputDefinition> RequiredInputDefinitions
        {
            get { return _requiredInputDefinitions; }
        }

        /// <summary>
        /// One entry per required input in the same order, null for inputs that are not
        /// ResultsMatrix or not AnalysisMatrixInputDefinition, so indexes line up with
        /// RequiredInputDefinitions. Example: inputs [matrix, other type] give [its
        /// RequiredVariables, null].
        /// </summary>
        public List<AnalysisVariables> RequiredInputVariables
        {
            get
            {
                var variables = new List<AnalysisVariables>();
                foreach (var inputDefinition in _requiredInputDefinitions)
                {
                    if (inputDefinition.Type == AnalysisInputDataType.ResultsMatrix)
                    {
                        var matrixDef = inputDefinition as AnalysisMatrixInputDefinition;
                        if (matrixDef != null)
                        {
                            AnalysisVariables vars = matrixDef.RequiredVariables;
                            variables.Add(vars);
                        }
                        else
                        {
                            variables.Add(null);
                        }
                    }
                    else
                    {
                        variables.Add(null);
                    }
                }
                return variables;
            }
        }

        /// <summary>
        /// Acts on the first required input only, which must exist and be an
        /// AnalysisMatrixInputDefinition: an empty list throws on indexing, and any other type
        /// leaves def null.
        /// </summary>
        internal void OverrideRequiredInputVariables(List<Guid> variables)
        {
            var def = _requiredInputDefinitions[0] as AnalysisMatrixInputDefinition;
            def.OverrideRequiredInputVariables(variables);
        }

        public SuperList<AnalysisParameterDefinition> InputParameterDefinitions
        {
            get { return _inputParameterDefinitions; }
        }

        public SuperList<AnalysisParameterDefinition> LimitParameterDefinitions
        {
            get { return _limitParameterDefinitions; }
        }

        public SuperList<AnalysisCalculatedParameterDefinition> CalculatedParameterDefinitions
        {
            get { return _calculatedParameterDefinitions; }
        }

        public SuperList<AnalysisParameterDefinition> OutputParameterDefinitions
        {
            get { return _outputParameterDefinitions; }
        }

        /// <summary>
        /// Walks the children of the current element, dispatching on each name and skipping unknown
        /// ones. CalculatedParameters recurses so its children go through the same dispatch; that
        /// call's return value is dropped, so InheritsParametersFrom inside it has no effect.
        /// Loaders append, so loading twice duplicates entries. Returns the last
        /// InheritsParametersFrom value, or null when there is none.
        /// </summary>
        public string Load(XPathNavigator navigator)
        {
            string inheritFrom = null;
            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "InputParameter")
                        {
                            LoadInputParameter(navigator);
                        }
                        else if (navigator.Name == "LimitParameter")
                        {
                            LoadLimitParameter(navigator);
                        }
                        else if (navigator.Name == "OutputParameter")
                        {
                            LoadOutputParameter(navigator);
                        }
                        else if (navigator.Name == "CalculatedParameters")
                        {
                            Load(navigator);
                        }
                        else if (navigator.Name == "CalculatedParameter")
                        {
                            LoadCalculatedParameter(navigator);
                        }
                        else if (navigator.Name == "StandardErrorType")
                        {
                            LoadStandardErrorType(navigator);
                        }
                        else if (navigator.Name == "MatrixInput")
                        {
                            LoadMatrixInput(navigator);
                        }
                        else if (navigator.Name == "InheritsParametersFrom")
                        {
                            inheritFrom = navigator.Value;
                        }
                    } while (navigator.MoveToNext());
                    // Going back to the parent leaves the navigator on the element it had at
                    // entry; the recursive call relies on this so the outer loop's MoveToNext
                    // continues from CalculatedParameters instead of from its last child.
                    navigator.MoveToParent();
                }
            }
            return inheritFrom;
        }

        private void LoadInputParameter(XPathNavigator navigator)
        {
            var parameter = new AnalysisParameterDefinition();
            parameter.Load(navigator);
            _inputParameterDefinitions.Add(parameter);
        }

        private void LoadLimitParameter(XPathNavigator navigator)
        {
            var parameter = new AnalysisParameterDefinition();
            parameter.Load(navigator);
            _limitParameterDefinitions.Add(parameter);
        }



        private void LoadOutputParameter(XPathNavigator navigator)
        {
            var parameter = new AnalysisParameterDefinition();
            parameter.Load(navigator);
            _outputParameterDefinitions.Add(parameter);
        }

        private void LoadCalculatedParameter(XPathNavigator navigator)
        {
            var parameter = new AnalysisCalculatedParameterDefinition();
            parameter.Load(navigator);
            _calculatedParameterDefinitions.Add(parameter);
        }

        private void LoadStandardErrorType(XPathNavigator navigator)
        {
            // Enum.Parse matches the text case-sensitively and throws ArgumentException for an
            // unknown name, which ends the whole Load.
            _standardErrorType = (AnalysisStandardErrorType)Enum.Parse(typeof(AnalysisStandardErrorType), navigator.Value);
        }

        /// <summary>
        /// Matrix inputs are the only required inputs Load creates, appended in document order.
        /// </summary>
        private void LoadMatrixInput(XPathNavigator navigator)
        {
            var input = new AnalysisMatrixInputDefinition();
            input.Load(navigator);
            _requiredInputDefinitions.Add(input);
        }

        public object Clone()
        {
            return new AnalysisStepDefinition(this);
        }

        /// <summary>
        /// Required inputs are cleared before the type check, so null or another type empties them
        /// while the parameter lists and error type keep their values. Each input is cloned, so no
        /// input object is shared with the source.
        /// </summary>
        public void CopyFrom(object o)
        {
            var source = o as AnalysisStepDefinition;
            _requiredInputDefinitions.Clear();
            if (source != null)
            {
                foreach (var inputDefinition in source._requiredInputDefinitions)
                {
                    _requiredInputDefinitions.Add((AnalysisInputDefinition)inputDefinition.Clone());
                }

                _inputParameterDefinitions.CopyFrom(source._inputParameterDefinitions);
                _limitParameterDefinitions.CopyFrom(source._limitParameterDefinitions);
                _calculatedParameterDefinitions.CopyFrom(source._calculatedParameterDefinitions);
                _outputParameterDefinitions.CopyFrom(source._outputParameterDefinitions);
                _standardErrorType = source._standardErrorType;
            }
        }

        /// <summary>
        /// Gets an entity id from the writer and has the helper write this type's id and version
        /// around FastWriteContent; the returned id lets a parent link to this object.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// PreRead outputs the stored version, which FastReadContent uses to decide whether limit
        /// parameters follow; content is read only on success and PostRead follows it.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int remainingByteCount;
            bool success = helper.PreRead(out thisVersion, out remainingByteCount);
            if (success)
            {
                FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }
            return success;
        }

        /// <summary>
        /// The two legacy-only zero counts fill the two lists that FastReadContent skips, so those
        /// loops read no entries. Each required input then becomes its own entity, tagged with its
        /// index in EAV output and linked to this entity. Blocks follow the read order: inputs,
        /// then input, calculated and output parameters, error type, and last the limit parameters
        /// added in version 2.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var dummyCount = 0;
            writer.WriteLegacyFormatOnly(dummyCount); // this has mono type info still in legacy format
            dummyCount = 0;
            writer.WriteLegacyFormatOnly(dummyCount);
            int count = _requiredInputDefinitions.Count;
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                var inputE = _requiredInputDefinitions[i].Write(writer, context);
                writer.WriteField(inputE.Value, Common.LegacyTriFileFormat.Fields.PositionInParent, i, TargetFormatFlags.EAVFormat);
            
                writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.AnalysisInputDefinition, inputE);
            }

            var inputParamDefinitionsE = _inputParameterDefinitions.Write(writer, context);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.AnalysisInputParameterDefinitions, inputParamDefinitionsE);
            var calculatedParamDefinitionsE = _calculatedParameterDefinitions.Write(writer, context);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.AnalysisCalculatedParameterDefinitions, calculatedParamDefinitionsE);
            var outputParamDefinitionsE = _outputParameterDefinitions.Write(writer, context);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.AnalysisOutputParameterDefinitions, outputParamDefinitionsE);
            writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.AnalysisStandardErrorType, typeof(AnalysisStandardErrorType), typeof(Common.LegacyTriFileFormat.AnalysisStandardErrorType), (int)_standardErrorType);

            // new in v2:
            var limitParamDefinitionsE = _limitParameterDefinitions.Write(writer, context);
            writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.AnalysisLimitParameterDefinitions, limitParamDefinitionsE);
        }

        /// <summary>
        /// Skips two count-prefixed lists of string pairs, then reads the required inputs, peeking
        /// each object's type id to choose the class to build. Parameter lists follow in the order
        /// FastWriteContent wrote them; version 1 data has no limit block, so that list keeps
        /// whatever it held before.
        /// </summary>
        void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                reader.ReadString(); // mono Type
                reader.ReadString(); // internalType
            }

            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                reader.ReadString(); // mono Type
                reader.ReadString(); // internalType
            }

            _requiredInputDefinitions.Clear();
            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var helper = new FastSerializationHelper();
                short objTypeId = helper.PeekObjectTypeId(reader);
                if (objTypeId == 12041) // AnalysisMatrixInputDefinition
                {
                    var inputDefinition = new AnalysisMatrixInputDefinition(reader, log, o);
                    _requiredInputDefinitions.Add(inputDefinition);
                }
            }

            _inputParameterDefinitions.Read(reader, log, o);
            _calculatedParameterDefinitions.Read(reader, log, o);
            _outputParameterDefinitions.Read(reader, log, o);
            // Stored as a plain int and cast back directly.
            _standardErrorType = (AnalysisStandardErrorType)reader.ReadInt32();
            if (thisVersion > 1)
            {
                _limitParameterDefinitions.Read(reader, log, o);
            }
        }

        /// <summary>
        /// New fields appended to FastWriteContent need a higher Version and a read gated on
        /// thisVersion, as the limit parameters are; both values go to the helpers, so changing the
        /// type id affects reading data already written.
        /// </summary>
        byte Version { get { return 2; } }
        short ObjectTypeId { get { return 12038; } }

    }
}
