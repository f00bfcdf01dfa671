/*
 * Base for spectrum analysis steps. Its input options live in a
 * SpectrumModelInputParametersWrapper, and it records the mean temperature of the input data. It
 * writes that temperature into the serialized form ahead of the base content. Derived steps can
 * override IsContinuous and IsCreepRecovery, both false here, and pass/fail and limit adjustment
 * are not supported.
 */
using System;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;


namespace CalroVex.CommonComponents.Analysis.Models
{

    public class SpectrumStep : RheologyWizardStep
    {
        /// <summary>
        /// Typed view of BespokeInputOptions; null if it holds another type.
        /// </summary>
        public SpectrumModelInputParametersWrapper SpectrumParameters
        {
            get { return BespokeInputOptions as SpectrumModelInputParametersWrapper; }
        }

        protected double Temperature;

        protected const int MaxParameterTerms = 200;

        public SpectrumStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        public virtual bool IsContinuous
        {
            get { return false; }
        }

        protected virtual bool IsCreepRecovery
        {
            get { return false; }
        }

        protected override void CreateBespokeInputOptions()
        {
            // Defaults are filled in as soon as the wrapper is created, so a new step starts with
            // usable spectrum options.
            BespokeInputOptions = new SpectrumModelInputParametersWrapper();
            (BespokeInputOptions as SpectrumModelInputParametersWrapper).SpectrumParameters.InitializeDefaults();
        }

        public override bool HasInputOptionsForm
        {
            get { return true; }
        }

        public override void DisplayInputOptionsForm()
        {
        }

        public override string InputOptionsText
        {
            get { return SpectrumParameters.Description; }
        }

        public void SetSpectrumParameters(SpectrumModelInputParameters parameters)
        {
            // Replaces the options wholesale and triggers the same handling as a parameter change.
            SpectrumParameters.SpectrumParameters = parameters;
            SimulateParameterChanged();
        }

        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            bool result = base.BespokeInitializationPrologue(zone, variables);

            if (result)
            {
                // 20.0 is used when the data has no Temperature variable or no points; otherwise
                // the mean over all points is used, so 24, 25 and 26 give 25.
                Temperature = 20.0;
                if (zone.Matrix.ContainsVariable(VariableConstants.Temperature))
                {
                    double sum = 0.0;
                    int count = zone.Matrix.PointCount;
                    for (int ii = 0; ii < count; ii++)
                    {
                        sum += zone.Matrix.GetDouble(VariableConstants.Temperature, ii);
                    }
                    Temperature = count > 0 ? sum / (double)count : 20.0;
                }
            }
            return result;
        }

        protected override void CreateCalculatedParameterLabelVisibility()
        {
            LabelVisibility.Add("Elements", Properties.Resources.SpectrumStepElements, false, null);
        }

        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            suppressText = false;
            labelIndex = 0;

            // Calculated value inputs show only when both the Elements label and the parameter's
            // own scalar are visible; other parameter types use the base rule.
            bool result = (type == AnalysisParameterType.CalculatedValueInput) ? labelVisibility["Elements"].Visible && Parameters[index].Scalar.Visible : base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
            return result;
        }

        public override IAnalysisInputParametersForm InputParametersForm
        {
            // Created on first access and cached.
            get { return inputParametersForm ?? (inputParametersForm = new SpectrumOptionsForm(_model)); }
        }

        internal override bool SupportsLimitAdjust
        {
            get { return false; }
        }

        public override bool SupportsPassFail
        {
            get { return false; }
        }

        #region Fast Serialization

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            // FastWriteContent is called back to write this class's content under the type id and
            // version below.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Temperature goes first, then the base content under the same entity id; Read must
            // consume them in the same order.
            writer.WriteField(entityId, Fields.TemperatureDouble, Temperature, TargetFormatFlags.Binary | TargetFormatFlags.TextXml);
            base.Write(writer, context, entityId, null);
        }

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 ReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte serializedVersion;
            int byteCount;

            // PreRead yields the stored version and byte count; PostRead runs only when PreRead
            // succeeded.
            bool success = ReadHelper.PreRead(out serializedVersion, out byteCount);
            if (success)
            {
                success = FastReadContent(reader, log, serializedVersion, byteCount, o);
                ReadHelper.PostRead();
            }

            return success;
        }

        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, Int32 thisByteCount, object o)
        {
            // Read order mirrors FastWriteContent: temperature first, then the base data.
            Temperature = reader.ReadDouble();
            return base.Read(reader, log, o);
        }

        /// <summary>
        /// Version and type id are passed to both the write and read helpers.
        /// </summary>
        private byte Version { get { return 1; } }
        private short ObjectTypeId { get { return 12065; } }

        #endregion
    }
}
