using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.InstrumentTriosTma.CalibrationSummaryTma
{
    /// <summary>
    /// TMA CTE calibration summary.
    /// </summary>
    public class TmaCTECalData : TmaCalData, ITmaCTECalData
    {
        /// <summary>
        /// Holds one entry per calibration run; averaging only uses the entries whose
        /// ApplyCTEConstant is set.
        /// </summary>
        private List<CTECalAnalysis> _cteInputAnalysis;
        private MercuryCTEStandard _selectedStandard;
        /// <summary>
        /// Stays NaN until it is set or read back from a version 2 or later record, so a NaN value
        /// means no amplitude was recorded.
        /// </summary>
        private float _amplitude = float.NaN;
        private float _period = float.NaN;

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaCTECalData" /> class.
        /// </summary>
        /// <param name="instrumentService">The instrument service.</param>
        /// <param name="testService">The test service.</param>
        public TmaCTECalData(IMercuryTmaInstrument instrumentService,
            ITestService testService) : base(instrumentService, testService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaCTECalData"/> class.
        /// </summary>
        /// <param name="triosInstrument">The trios TMA instrument.</param>
        /// <param name="instrumentResponse">The instrument response.</param>
        public TmaCTECalData(TriosTmaInstrument triosInstrument,
            IMercuryCalibrationBinaryReadableWritable instrumentResponse) : base(triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
            // Built with exactly one entry, taken from the constant the instrument reported. A CTE
            // response gives a plain analysis and any other type gives an MTMA analysis.
            var cteAnalysis = new List<CTECalAnalysis>();
            if (InstrumentResponse.CalibrationType == CalibrationTypes.CTE)
            {
                // normal cte
                var cteCalAnalysis = new CTECalAnalysis
                {
                    CTEConstant = ((TmaCmdGetCTECalConstantResponse)instrumentResponse).CTEConstant
                };
                cteAnalysis.Add(cteCalAnalysis);
            }
            else
            {
                // mtma cte
                var cteCalAnalysis = new MTMACTECalAnalysis
                {
                    CTEConstant = ((TmaCmdGetMTMACTECalConstantResponse)instrumentResponse).MTMACTEConstant
                };
                cteAnalysis.Add(cteCalAnalysis);
            }

            CTEInputAnalysis = cteAnalysis;
            // IsMTMA depends on the response passed to the base constructor, so listeners are told
            // after the analysis list has been filled.
            RaisePropertyChanged(nameof(IsMTMA));
        }

        /// <summary>
        /// Builds the summary from a CTE calibration analysis file: the rows the transformation put
        /// in the "CTECalRows" metadata, averaged into a new instrument response.
        /// </summary>
        public TmaCTECalData(IMercuryTmaInstrument instrumentService, ITestService testService, IResultsFile analysisFile,
            CalibrationTypes type) : base(instrumentService, testService, analysisFile, type)
        {
            var rows = ((Dictionary<string, object>)analysisFile.MetadataEx)["CTECalRows"] as List<CTECalAnalysis>;
            CTEInputAnalysis = rows;
            if (rows != null && rows.Count > 0 && rows[0] is MTMACTECalAnalysis)
            {
                InstrumentResponse = new TmaCmdGetMTMACTECalConstantResponse();
            }
            else
            {
                InstrumentResponse = new TmaCmdGetCTECalConstantResponse();
            }
            FillResponseWithAverageApplied();

            var guid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out guid);
            }
            InstrumentResponse.GUID = guid != Guid.Empty ? guid : Guid.NewGuid();
            RaisePropertyChanged(nameof(IsMTMA));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaCTECalData"/> class.
        /// </summary>
        public TmaCTECalData()
        {
        }

        /// <summary>
        /// Gets or sets the cte input analysis.
        /// </summary>
        /// <value>The cte input analysis.</value>
        public List<CTECalAnalysis> CTEInputAnalysis
        {
            get => _cteInputAnalysis;
            set
            {
                _cteInputAnalysis = value;
                RaisePropertyChanged(nameof(CTEInputAnalysis));
            }
        }

        /// <summary>
        /// Updates the cal constant to reflect the average of the averaged cte points.
        /// </summary>
        /// <returns></returns>
        public List<CTECalAnalysis> FillResponseWithAverageApplied()
        {
            var analysis = CTEInputAnalysis;
            // Chosen from the runtime type of the response, while IsMTMA reads CalibrationType.
            // Both have to agree, or the cast below throws.
            var isMTMA = InstrumentResponse is TmaCmdGetMTMACTECalConstantResponse;
            var listAverageCTEAnalysis = new List<CTECalAnalysis>();
            if (analysis != null)
            {
                // calculate the average
                var sum = 0.0;
                // Counts only the runs selected for use. For example, constants 1.0, 2.0 and 4.0
                // with only the first two selected give 3.0 / 2 = 1.5.
                var calConstantInUse = 0;
                foreach (var item in analysis)
                {
                    if (item.ApplyCTEConstant)
                    {
                        sum += item.CTEConstant;
                        calConstantInUse++;
                    }
                }

                var average = 0.0;
                // With no run selected, the average stays 0 and is still written into the
                // response.
                if (calConstantInUse != 0)
                {
                    average = sum / calConstantInUse;
                }

                // update the cal constant
                if (isMTMA)
                {
                    ((TmaCmdGetMTMACTECalConstantResponse)InstrumentResponse).MTMACTEConstant = average;
                }
                else
                {
                    ((TmaCmdGetCTECalConstantResponse)InstrumentResponse).CTEConstant = average;
                }

                // An empty list is returned when no run was selected, even though the response
                // constant was set to 0. The single entry reuses the standard of the first run,
                // whether or not that run was selected.
                if (calConstantInUse != 0)
                {
                    listAverageCTEAnalysis.Add(new CTECalAnalysis
                    {
                        CTEConstant = average,
                        Standard = analysis[0].Standard,
                        ApplyCTEConstant = true
                    });
                }
            }

            // Raised even when the analysis list is null and nothing was changed.
            RaisePropertyChanged(nameof(InstrumentResponse));
            return listAverageCTEAnalysis;
        }

        /// <summary>
        /// Gets or sets the amplitude.
        /// </summary>
        /// <value>The amplitude.</value>
        public float Amplitude
        {
            get => _amplitude;
            set
            {
                _amplitude = value;
                RaisePropertyChanged(nameof(Amplitude));
            }
        }

        /// <summary>
        /// Gets or sets the period.
        /// </summary>
        /// <value>The period.</value>
        public float Period
        {
            get => _period;
            set
            {
                _period = value;
                RaisePropertyChanged(nameof(Period));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is MTMA.
        /// </summary>
        /// <value><c>true</c> if this instance is MTMA; otherwise, <c>false</c>.</value>
        public bool IsMTMA
        {
            get
            {
                return InstrumentResponse != null && InstrumentResponse.CalibrationType ==
                    CalibrationTypes.MTMACTE;
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A clon of this.</returns>
        public override object Clone()
        {
            // The copy is made under the same Key lock as CopyFrom, so the source cannot change
            // halfway through the copy.
            lock (Key)
            {
                var retVal = new TmaCTECalData();
                retVal.CopyFrom(this);
                return retVal;
            }
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Runs before the null and type checks, so the base state is copied first. The
                // InstrumentResponse copied here decides which analysis type is built below.
                base.CopyFrom(o);
                CheckParameter.ForNull(o, null);

                var calDataSource = o as TmaCTECalData;
                CheckParameter.ForAsFailure(calDataSource, null);

                var newAnalysis = new List<CTECalAnalysis>();
                foreach (var item in calDataSource.CTEInputAnalysis ?? new List<CTECalAnalysis>())
                {
                    // The branch follows this instance's response, which was just copied from the
                    // source. On the MTMA path every source item must be an MTMACTECalAnalysis, or
                    // the cast throws.
                    if (InstrumentResponse.CalibrationType == CalibrationTypes.CTE)
                    {
                        newAnalysis.Add(new CTECalAnalysis
                        {
                            Standard = (MercuryCTEStandard)item.Standard.Clone(),
                            CTEConstant = item.CTEConstant,
                            ResultFileProcedureGuid = item.ResultFileProcedureGuid,
                            ApplyCTEConstant = item.ApplyCTEConstant,
                            MeasuredCTE = item.MeasuredCTE,
                            UpperAnalysisLimit = item.UpperAnalysisLimit,
                            LowerAnalysisLimit = item.LowerAnalysisLimit,
                            SingleAnalysisLimit = item.SingleAnalysisLimit
                        });
                    }
                    else
                    {
                        // The MTMA copy also carries MeasuredMTMACte. Each standard is cloned so
                        // the two instances do not share it.
                        newAnalysis.Add(new MTMACTECalAnalysis
                        {
                            Standard = (MercuryCTEStandard)item.Standard.Clone(),
                            CTEConstant = item.CTEConstant,
                            ResultFileProcedureGuid = item.ResultFileProcedureGuid,
                            ApplyCTEConstant = item.ApplyCTEConstant,
                            MeasuredCTE = item.MeasuredCTE,
                            MeasuredMTMACte = ((MTMACTECalAnalysis)item).MeasuredMTMACte,
                            UpperAnalysisLimit = item.UpperAnalysisLimit,
                            LowerAnalysisLimit = item.LowerAnalysisLimit,
                            SingleAnalysisLimit = item.SingleAnalysisLimit
                        });
                    }
                }

                CTEInputAnalysis = newAnalysis;
                Amplitude = calDataSource.Amplitude;
                Period = calDataSource.Period;
                SelectedStandard = (MercuryCTEStandard)calDataSource.SelectedStandard?.Clone();
            }
        }

        #region FastWriting

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <value>The type of the object.</value>
        private short ObjectTypeId => 13821;

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        private byte Version => 2;

        /// <summary>
        /// Gets or sets the standard that was selected for this specimen
        /// </summary>
        /// <value>The standard.</value>
        public MercuryCTEStandard SelectedStandard
        {
            get => _selectedStandard;
            set
            {
                _selectedStandard = value; RaisePropertyChanged(nameof(SelectedStandard));
            }
        }

        /// <summary>
        /// Write the current object into the stream give by FastSerializationWriter,
        /// assigning an EntityId for this object. Both the grandparent EntityId
        /// and parent's EntityId are provided. Although most encoders use only the
        /// parentEntityId, the grandparent is included so the serializers have
        /// a uniform interface.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="context">The context.</param>
        /// <param name="entityIdToUse">If not specified, it will create one via writer.GetNextEntityId(). Otherwise, it will reuse this id.</param>
        /// <param name="elementKeyword">The element keyword.</param>
        /// <returns>The Id for this object.</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // ObjectTypeId and Version identify this record in the stream. Read rejects data whose
            // header does not match them.
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Read this object from the stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The o.</param>
        /// <returns>True or False.</returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks the object type and version in the header. PostRead is called only
            // after a successful PreRead.
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            var isOk = helper.PreRead(out var thisVersion, out var objectLength);
            if (isOk)
            {
                FastReadContent(reader, log, thisVersion, o);
                helper.PostRead();
            }

            return isOk;
        }

        /// <summary>
        /// Write data for this object.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="context">The context.</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // persist base data
            base.Write(writer, context, entityId);

            // persist this data
            var cteInputList = CTEInputAnalysis;
            // The count is written only in the legacy format, and FastReadContent reads it first.
            // The order must stay count, then items, then amplitude, then period.
            var count = cteInputList?.Count ?? 0;
            writer.WriteLegacyFormatOnly(count);
            for (var i = 0; i < count; ++i)
            {
                var cteCalAnalysisEntity =
                    cteInputList[i].Write(writer, null);
                // In the upgrade format, order is kept by PositionInParent, because that format
                // has no count.
                writer.WriteField(cteCalAnalysisEntity.Value, Fields.PositionInParent, i,
                    TargetFormatFlags.FastUpgradeFormat);
                writer.WriteField(entityId, Fields.CTECalibrationAnalysis, cteCalAnalysisEntity);
            }

            //cal amp
            writer.WriteField(entityId, Fields.Amplitude, Amplitude, TargetFormatFlags.All);

            //cal period
            writer.WriteField(entityId, Fields.Period, Period, TargetFormatFlags.All);
        }

        /// <summary>
        /// Read data for this object.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="thisVersion">The this version.</param>
        /// <param name="o">The o.</param>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // The base data is read first, so InstrumentResponse is available to choose the item
            // type in the loop below.
            base.Read(reader, log, o);

            var cteAnalysisCount = reader.ReadInt32();
            // Assigned to the field, so no CTEInputAnalysis change notification is raised during
            // the read.
            _cteInputAnalysis = new List<CTECalAnalysis>();
            for (var i = 0; i < cteAnalysisCount; ++i)
            {
                if (InstrumentResponse.CalibrationType == CalibrationTypes.MTMACTE)
                {
                    var cteItem = new MTMACTECalAnalysis();
                    // An item that fails to read is skipped, so the list can end up shorter than
                    // cteAnalysisCount.
                    if (cteItem.Read(reader, null, null))
                    {
                        _cteInputAnalysis.Add(cteItem);
                    }
                }
                else
                {
                    var cteItem = new CTECalAnalysis();
                    if (cteItem.Read(reader, null, null))
                    {
                        _cteInputAnalysis.Add(cteItem);
                    }
                }
            }


            // Version 1 records hold no amplitude or period, so both keep their current values
            // (NaN on a new instance).
            if (thisVersion > 1)
            {
                Amplitude = reader.ReadSingle();
                Period = reader.ReadSingle();
            }

            // The response type may have changed in base.Read, so IsMTMA is raised again.
            RaisePropertyChanged(nameof(IsMTMA));
        }

        #endregion FastWriting
    }
}
