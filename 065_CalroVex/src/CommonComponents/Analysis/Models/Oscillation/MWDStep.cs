/*
 * Runs a molecular-weight-distribution calculation for one step through OrcheMwd and keeps the
 * distribution for MWDModel to copy into a results zone. BespokeInitializationPrologue first sets
 * the temperature to the mean of the zone's Temperature values. DoAnalysis passes that temperature
 * and the first output matrix to OrcheMwd.DoMWD, then stores the distribution in _mwdMatrix and
 * the scalars in five output parameters. CopyDistributionToStep writes both into a zone, and the
 * fast-serialization methods store _mwdMatrix so a reloaded step can still supply it.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;

using Immutable2;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;

#endregion Using Directives

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    public class MWDStep : RheologyWizardStep
    {
        /// <summary>
        /// Output parameter positions, which differ from the OrcheMwd.MwdResultsVector order (Mw is
        /// 3 here but 2 there), so DoAnalysis maps each by name.
        /// </summary>
        const int MaterialIndex = 0;
        const int TemperatureIndex = 1;
        const int MnIndex = 2;
        const int MwIndex = 3;
        const int MzIndex = 4;

        #region Constructors
        public MWDStep(AnalysisModel model, AnalysisStepDefinition definition)
            :
            base(model, definition)
        {
            calcCompletedFlag = false;
        }
        #endregion Constructors

        #region Methods

        #region Public
        #region Overrides
        protected override void DoAnalysis()
        {
            // ensure the output data is generated and abort if not
            AnalysisMatrixInputData matrixInput = MatrixInputData;

            do
            {
                OrcheMwd orcheMwd = new OrcheMwd();
                // The calculation runs at most once per instance: the flag is set after the first
                // attempt, even a failed one, and nothing shown clears it. A missing program path
                // or disabled setting skips the work and leaves TerminationReason unchanged.
                if (orcheMwd.CanCalculate && !calcCompletedFlag)
                {
                    TAMatrix matrix = matrixInput.OutputData[0];
                    TAVector mVector;
                    string materialName;
                    // When the calculation completes, DoMWD also resizes and refills matrix with
                    // the frequency and modulus columns it reads back, so the step's first output
                    // matrix then holds that curve.
                    orcheMwd.DoMWD(_temperature, matrix, out _mwdMatrix, out mVector, out materialName);
                    Trace.WriteLine("mwdCalc.CalcState: " + orcheMwd.CalcState.ToString());
                    // At least four entries are needed because the success branch reads indices 0
                    // to 3 (Temperature, Mn, Mw, Mz).
                    if (orcheMwd.CalcState != OrcheMwd.MwdOrcheState.Done 
                        || mVector == null || mVector.Count < 4)
                    {
                        // An error occurred
                        TerminationReason = AnalysisStepTerminationReason.FatalError;
                        Trace.WriteLine("errorStr: " + orcheMwd.CalcErrorString);
                        _model.Errors.Add(AnalysisErrorType.StepError, orcheMwd.CalcErrorString);
                    }
                    else
                    {
                        OutputParameters[MaterialIndex].Text = materialName;
                        OutputParameters[TemperatureIndex].Value = mVector[(int)OrcheMwd.MwdResultsVector.Temperature];
                        OutputParameters[MnIndex].Value = mVector[(int)OrcheMwd.MwdResultsVector.Mn];
                        OutputParameters[MzIndex].Value = mVector[(int)OrcheMwd.MwdResultsVector.Mz];
                        OutputParameters[MwIndex].Value = mVector[(int)OrcheMwd.MwdResultsVector.Mw];

                        // successfully completed
                        TerminationReason = AnalysisStepTerminationReason.FinishedNormally;
                    }
                    calcCompletedFlag = true;
                }
            } while (false);
        }

        public override void GenerateTheoreticalCurve()
        {
            return;
        }

        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            bool rv = base.BespokeInitializationPrologue(zone, variables);
            if (rv)
            {
                // Default when the zone has no Temperature variable; otherwise the plain average
                // replaces it, e.g. 19.8, 20.0 and 20.2 give 20.0.
                _temperature = 20.0;
                double sumTemp = 0.0;
                if (zone.Matrix.ContainsVariable(VariableConstants.Temperature))
                {
                    int ptCnt = zone.Matrix.PointCount;
                    for (int i = 0; i < ptCnt; ++i)
                    {
                        sumTemp += zone.Matrix.GetDouble(VariableConstants.Temperature, i);
                    }
                    _temperature = sumTemp / ptCnt;
                }
            }
            return rv;
        }

        /// <summary>
        /// Does nothing until an analysis or a read has set _mwdMatrix. Otherwise it adds one point
        /// per distribution row, with column 0 as molecular weight and column 1 as w, and stores
        /// their product as MwwM: a row of 100000 and 0.3 gives 30000. The five scalars then come
        /// from the output parameters.
        /// </summary>
        internal void CopyDistributionToStep(IResultsZone step)
        {
            if (_mwdMatrix != null)
            {
                int rowCnt = _mwdMatrix.RowCount;
                step.Matrix.AddPoint(rowCnt);

                for (int i = 0; i < rowCnt; ++i)
                {
                    step.Matrix.SetValue(VariableConstants.W, i, _mwdMatrix[i, 1], FromExperiment.Yes);
                    step.Matrix.SetValue(VariableConstants.MolecularWeight, i, _mwdMatrix[i, 0], FromExperiment.Yes);
                    step.Matrix.SetValue(VariableConstants.MwwM, i, _mwdMatrix[i, 0] * _mwdMatrix[i, 1], FromExperiment.Yes);
                }
                ((SuperValue)step.ScalarPool[ScalarIds.Material]).SetValue(this.OutputParameters[MaterialIndex].Text);
                ((SuperValue)step.ScalarPool[ScalarIds.Temperature]).SetValue(this.OutputParameters[TemperatureIndex].Value);
                ((SuperValue)step.ScalarPool[ScalarIds.Mn]).SetValue(this.OutputParameters[MnIndex].Value);
                ((SuperValue)step.ScalarPool[ScalarIds.Mz]).SetValue(this.OutputParameters[MzIndex].Value);
                ((SuperValue)step.ScalarPool[ScalarIds.Mw]).SetValue(this.OutputParameters[MwIndex].Value);
            }
        }

        internal override bool SupportsLimitAdjust
        {
            get { return false; }
        }

        #region Fast serialization

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            //register or reply with unique entity id
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, this.FastWriteContent, context);

            return entityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The flag tells FastReadContent whether a matrix follows; flag, matrix, then base
            // content must stay in the order the read side expects.
            writer.WriteLegacyFormatOnly(_mwdMatrix != null);
            if (_mwdMatrix != null)
            {
                EntityId? refId = _mwdMatrix.Write(writer, context);
                writer.WriteField(entityId, Fields.Matrix, refId);
            }
            base.Write(writer, context, entityId);
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte objectVersion;
            int length;
            // The body is read, and PostRead called, only when PreRead reports that it should be.
            bool read = readHelper.PreRead(out objectVersion, out length);

            if (read)
            {
                this.FastReadContent(reader, log, o);
                readHelper.PostRead();
            }

            return read;
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Cleared first so a stream without a matrix leaves no distribution from an earlier
            // state.
            _mwdMatrix = null;
            bool haveOscMatrix = reader.ReadBoolean();
            if (haveOscMatrix)
            {
                _mwdMatrix = new TAMatrix();
                _mwdMatrix.Read(reader, log, o);
            }
            base.Read(reader, log, o);
        }

        private byte Version
        {
            get { return 1; }
        }

        private short ObjectTypeId
        {
            get
            {
                return 12069;
            }
        }
        #endregion Fast serialization

        #endregion Overrides
        #endregion Public

        #region Private
        private double _temperature;
        /// <summary>
        /// Distribution from the last calculation or read, as molecular weight and w per row; null
        /// until then.
        /// </summary>
        private TAMatrix _mwdMatrix;
        private bool calcCompletedFlag;
        #endregion Private
        #endregion Methods
    }
}
