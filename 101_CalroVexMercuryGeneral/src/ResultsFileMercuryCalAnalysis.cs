using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.General.EAVDataFormat;
using Immutable2;
using System.Collections.Concurrent;
using System.Linq;
using InstrumentRange = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentRange;
using RunningState = CalroVex.CommonComponents.ResultsHandler.RunningState;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Results file 
    /// </summary>
    public class ResultsFileMercuryCalAnalysis : ResultsFile
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public ResultsFileMercuryCalAnalysis()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Flag indicating if the results file has calibration applied
        /// </summary>
        public bool CalIsApplied;

        /// <summary>
        /// Storage for this version
        /// </summary>
        protected byte _thisVersion;
        #endregion Methods

        #region Properties

        /// <summary>
        /// Summaries if some calibration was applied to the result
        /// </summary>
        public virtual List<ICalibrationSummaryBase> AnalysisSummaries { get; set; }
        public override Dictionary<string, string> Metadata
        {
            get 
            {
                var metaData = base.Metadata;
                // The procedure GUID is read from the scalar pool on every access and overwrites
                // any value the base metadata already holds under that key.
                metaData["procedureGUID"] = ((SuperValue)ScalarPool.MainBucket[CalroVex.ThermalCommon.ThermalScalarIds.ExperimentId]).GetString();
                return metaData;
            }
        }

        /// <summary>
        /// Returns the instrument range of this result file.  
        /// Mercury has only one range and that is a range 3.
        /// </summary>
        public override InstrumentRange InstrumentRange
        {
            // Always reports range three, whatever the stored data holds.
            get { return InstrumentRange.RangeThree;  }
        }

        /// <summary>
        /// Used by framework to know if it is a thermal result file or not
        /// </summary>
        public override bool IsThermalResultsFile
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Gets or sets the instrument protocol version.  This is obtained from the ConnectionInfo object
        /// </summary>
        /// <value>The instrument protocol version.</value>
        public int InstrumentProtocolVersion { get; set; }
        #endregion

        #region IResultsFile Members


        /// <summary>
        /// Used to create a analysis calculator specific to Mercury
        /// </summary>
        /// <param name="matrix">implemented by the derived classes to create a specific analysis calculator for thermal experiments</param>
        /// <returns>a Mercury analysis calculator with the specified result file</returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            // Holding Key keeps calculator creation from overlapping a clone or copy of the same
            // file.
            lock (Key)
            {
                CalroVex.CommonComponents.General.CheckParameter.ForNull(matrix);
                return new CalroVex.ThermalCommon.ResultsMatrixCalculatorThermal(matrix);

            }
        }
        #endregion

        /// <summary>
        /// Called during analysis to infer running state of the analysis (done | cancelled etc.) based on 
        ///  runningstate stored to results file.
        /// </summary>
        public override RunningState InferredRunningState
        {
            get
            {
                // This result type always reports Done, whatever running state was stored.
                return RunningState.Done;
            }
        }

        #region IFastSerialize Members

        /// <summary>
        /// Version for serialization
        /// </summary>
        public byte Version
        {
            get
            {
                // Version 2 added the calibration-applied flag after the summaries; readers of
                // version 1 or earlier must not expect it.
                return 2;
            }
        }

        /// <summary>
        /// Object type ID for serialization
        /// </summary>
        protected virtual short ObjectTypeId
        {
            get
            {
                // This type ID identifies the record on read; changing it makes existing files
                // unreadable as this class.
                return 13616;
            }
        }

        /// <summary>
        /// Writes current object to specified writer
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        /// <param name="entityIdToUse"></param>
        /// <returns></returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse,
                            ObjectTypeId, Version, FastWriteContent);
        }


        /// <summary>
        /// Reads the result file
        /// </summary>
        /// <param name="reader">binary stream to read from</param>
        /// <param name="log">fast serialization log</param>
        /// <param name="o">target object</param>
        /// <returns>returns <c>true</c> if object was read, otherwise returns <c>false</c></returns>
        public override bool Read(BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            // The helper checks the stored type ID and version against this class before any
            // content is read.
            var helper = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte thisVersion;
            int parentVersion;
            bool preReadStatus = helper.PreRead(out thisVersion, out parentVersion);
            // The version is kept in a field because FastReadContent decides from it whether the
            // applied flag is present.
            _thisVersion = thisVersion;

            //read ResultsFile's fields using ResultsFile's Read, it will read it using ResultsFile's version
            base.Read(reader, log, o);



            // Only when PreRead accepted the header is this class's content read, completed and
            // closed by PostRead, in that order.
            if (preReadStatus)
            {
                // read this class using this class's version
                _thisVersion = thisVersion;
                FastReadContent(reader, o);
                OnFastReadComplete();
                helper.PostRead();
            }

            return preReadStatus;
        }

        /// <summary>
        /// READ Calibration summaries.
        /// </summary>
        /// <param name="reader">binary stream to read from</param>
        /// <param name="o">target object</param>
        private void FastReadContent(BinaryReader reader, object o)
        {
            // The list is rebuilt on every read, so summaries from an earlier state never survive
            // a reload.
            AnalysisSummaries = new List<ICalibrationSummaryBase>();
            int summariesCount = reader.ReadInt32();
            for (int i = 0; i < summariesCount; i++)
            {
                // The type code is read for every summary so the stream stays in step, even when
                // no summary can be built from it.
                var calType = (CalibrationTypes)reader.ReadInt32();
                var results = o as IResultsDoc;
                // Summaries are only decoded when the target document's instrument is a Mercury
                // instrument; otherwise the entry is skipped and the list can end up shorter than
                // the stored count.
                if (results?.Instrument is TriosMercuryCommonInstrument instrument)
                {
                    var summary = instrument.ReadDerivedCalSummary(calType, reader);
                    // A null summary from the instrument is dropped rather than added.
                    if (summary != null)
                        AnalysisSummaries.Add(summary);
                }
            }
            if (_thisVersion > 1) // older versions did not store the flag and always had calibration applied
                CalIsApplied = reader.ReadBoolean();
            else
                CalIsApplied = true;
        }

        /// <summary>
        /// WRITE Calibration summaries.
        /// </summary>
        /// <param name="writer">binary stream to write to</param>
        /// <param name="context">target object</param>
        /// <param name="entityId">entity ID for this result file</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The base content is written first because Read restores the base portion before this
            // class's fields.
            base.Write(writer, context, entityId); // WRITE THE base (old) ClassIO portion
            if (AnalysisSummaries == null)
            {
                // A null list is written as a count of zero, so it reads back as an empty list,
                // not null.
                writer.WriteLegacyFormatOnly(0);
            }
            else
            {
                var summaries = AnalysisSummaries;
                int summaryCount = summaries.Count;
                writer.WriteLegacyFormatOnly(summaryCount);
                for (int i = 0; i < summaryCount; i++) // WRITE each Summary
                {
                    var summary = summaries[i];
                    // Each summary's instrument response must be an IMercuryCalibration, otherwise
                    // the cast throws and the write stops partway.
                    var summaryType = ((IMercuryCalibration)summary.InstrumentResponse).CalibrationType;
                    var summaryTypeVal = (int)summaryType;
                    writer.WriteLegacyFormatOnly(summaryTypeVal);
                    var summaryId = summary.Write(writer, null);
                    // The position lets the entity/attribute/value format restore the summaries in their original
                    // order.
                    writer.WriteField(summaryId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField(entityId, Fields.CalibrationSummary, summaryId);
                    // Every calibration type must have an entry in the keyword mapping, otherwise
                    // the lookup throws.
                    writer.WriteConstantField(summaryId.Value, Fields.CalibrationType, summaryTypeVal, CalibrationTypesToKeyword.Mapping[summaryType], TargetFormatFlags.NonLegacyOnly);
                }
            }
            // The applied flag is written after all summaries, matching where the version 2 reader
            // expects it.
            writer.WriteField(entityId, Fields.CalibrationIsApplied, CalIsApplied);
        }
        #endregion
        #region ICloneable Members
        /// <summary>
        /// Clones this object and returns it.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            lock (Key)
            {
                ResultsFileMercuryCalAnalysis clonedObj = new ResultsFileMercuryCalAnalysis();
                // CopyFrom runs inside the same lock, so the clone sees one consistent state of
                // the source.
                clonedObj.CopyFrom(this);
                return clonedObj;
            }
        }

        /// <summary>
        /// Creates a new instance of the ResultsFileMercuryCalAnalysis class including a copy of selected matrix data zones.
        /// </summary>
        /// <param name="zoneIndices">The Zone indices that this clone result file should contain.</param>
        /// <returns>
        /// A clone copy of the MetaData and analysis summaries, plus the requested matrix zones.
        /// </returns>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                ResultsFileMercuryCalAnalysis clonedObj = new ResultsFileMercuryCalAnalysis();
                clonedObj.CopyFromSelectedZones(this, zoneIndices);
                return clonedObj;
            }
        }

        /// <summary>
        /// Copies other project
        /// </summary>
        /// <param name="o">target project</param>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // The base copy runs before the null and type checks, so a wrong argument can
                // still change base state before the exception.
                base.CopyFrom(o);
                CheckParameter.ForNull(o);
                ResultsFileMercuryCalAnalysis original = o as ResultsFileMercuryCalAnalysis;
                CheckParameter.ForAsFailure(original);

                // When the source has no summaries, this instance keeps its own list unchanged
                // rather than clearing it.
                if (original.AnalysisSummaries != null)
                    AnalysisSummaries = original.AnalysisSummaries.Select(summary => (ICalibrationSummaryBase)summary.Clone()).ToList();
            }
        }
        #endregion

        /// <summary>
        /// Disposes managed and unmanaged resources.
        /// </summary>
        /// <param name="isDisposing">Deterministically called?</param>
        protected override void Dispose(bool isDisposing)
        {
            //dispose unmanaged
            AnalysisSummaries = null;      
            
            //call underlying dispose
            base.Dispose(isDisposing);
        }
    }
}
