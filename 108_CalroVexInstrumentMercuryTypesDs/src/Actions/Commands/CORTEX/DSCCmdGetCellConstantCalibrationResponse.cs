namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using Immutable2;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using CalroVex.CommonComponents.General;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.Common.General;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Cell Constant Calibration response
    /// </summary>
    public class DSCCmdGetCellConstantCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable,
                                                            IMercuryCalibrationBinaryReadableWritable
    {
        /// <summary>
        /// When true, the unused fixed-size point slots are not present in the stream and are
        /// therefore not skipped.
        /// </summary>
        private bool                   FromDisk;
        private MercuryInstrumentModels _model;

        #region Public Constructors

        /// <summary>
        /// Constructor that accepts the instrument model
        /// </summary>
        /// <param name="model"></param>
        public DSCCmdGetCellConstantCalibrationResponse(
            MercuryInstrumentModels model = MercuryInstrumentModels.DSC2500) 
        {
            AdditionalEntries = new List<KCellPoint>();
            KcellEntry = new KCellEntryOld();

            // Version 10 corresponds to the layout that carries the full list of KCell points.
            this.Version = 10;
            this._model  = model;
        }

        public DSCCmdGetCellConstantCalibrationResponse(bool fromDisk, MercuryInstrumentModels model) : this(model)
        {
            this.FromDisk = fromDisk;
        }

        #endregion Public Constructors

        public CalibrationTypes CalibrationType { get { return CalibrationTypes.CellConstant; } }
        public Guid GUID { get; set; }
        public KCellEntryOld KcellEntry { get; set; }
        public List<KCellPoint> AdditionalEntries { get; set; }
        public MercuryInstrumentModels InstrumentModel { get { return _model; } }

        public void ApplyWireFormatAdditionalEntryLimits()
        {
            // Non-8500 models carry no extra points on the wire, so the list is emptied before
            // sending.
            if (_model != MercuryInstrumentModels.DSC2500 && AdditionalEntries != null) //only supported on 8500.
            {
                AdditionalEntries.Clear();
            }
        }
        
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base header is read first; the cell constant fields follow it in the stream.
            base.ReadFromBinary(reader, instrumentVersion);

            //If console already used want to push these values ot the firmware.  
            //If not receive back 0 from the firmware then it is as if we're unintalized and these must be set in the setting values window.
            if (reader.BaseStream.Length == 0)
            {
                GUID = Guid.Empty;
                return;
            }

            GUID = new Guid(reader.ReadBytes(16));

            // An empty GUID in the data also means "no calibration"; nothing further is read,
            // leaving the rest of the stream unread.
            if (GUID == Guid.Empty)
            {
                return;
            }

            KcellEntry.KCellT4P = reader.ReadSingle();
            KcellEntry.KCellT4 = reader.ReadSingle();
            KcellEntry.KCellT1 = reader.ReadSingle();
            
            // The timestamp is present only from instrument version 7 upward.
            if (instrumentVersion > 6)
            {
                TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            }

            //Onset temperatures added for a full multipoint calibration.
            if (instrumentVersion > 7)
            {
                KcellEntry.OnsetSlopeT4P = reader.ReadSingle();
                KcellEntry.OnsetSlopeT4 = reader.ReadSingle();
                KcellEntry.OnsetSlopeT1 = reader.ReadSingle();
                KcellEntry.KnownMeltTemp = reader.ReadSingle();

                // Every record is read to keep the stream aligned, but only the 8500 keeps them;
                // other models discard them.
                int numResponses = reader.ReadInt32();

                for (int responseCounter = 0; responseCounter < numResponses; responseCounter++)
                {
                    KCellPoint entry = new KCellPoint();
                    entry.FromBinary(reader);
                   
                    if (_model == MercuryInstrumentModels.DSC2500) //only supported on the 8500.
                    {
                        AdditionalEntries.Add(entry);
                    }
                }

                //For some reason this was added to max it up to 4 and allow all 4 entries to be sent back and forth
                //to disk.  We only need this for 6 but it make not sense for new version madness lets just leave it 
                //nice and easy with 1 entry only.  NOTE:  This has to stay just in case someone has an old file with 4, if we don't 
                //do this the binary format will be off and we will start reading garbage.
                int numRemaining = 4 - numResponses;

                // DSC840 support with cal version > 10.
                if (instrumentVersion > 10)
                {
                    numRemaining = 5 - numResponses;
                }

                if (!FromDisk)
                {
                    reader.ReadBytes(numRemaining * 28);
                }

                //if this is an old style instrument fill in the one entry we do have.
                if (instrumentVersion < 10 && AdditionalEntries.Count == 0)
                {
                    KCellPoint entryOld = new KCellPoint();
                    entryOld.KcellT4P        = KcellEntry.KCellT4P;
                    entryOld.KcellT4         = KcellEntry.KCellT4;
                    entryOld.KcellT1         = KcellEntry.KCellT1;
                    entryOld.OnsetSlopeT4P   = KcellEntry.OnsetSlopeT4P;
                    entryOld.OnsetSlopeT4    = KcellEntry.OnsetSlopeT4;
                    entryOld.OnsetSlopeT1    = KcellEntry.OnsetSlopeT1;
                    entryOld.KnownMeltTemp   = KcellEntry.KnownMeltTemp;
                    AdditionalEntries.Add(entryOld);
                }
            }
            else
            {                
                //migrate old logic flow to new the new KCell Point List.
                KCellPoint entry = new KCellPoint();
                entry.KcellT4P       = KcellEntry.KCellT4P;
                entry.KcellT4        = KcellEntry.KCellT4;
                entry.KcellT1        = KcellEntry.KCellT1;
                entry.OnsetSlopeT4P  = KcellEntry.OnsetSlopeT4P;
                entry.OnsetSlopeT4   = KcellEntry.OnsetSlopeT4;
                entry.OnsetSlopeT1   = KcellEntry.OnsetSlopeT1;
                entry.KnownMeltTemp  = KcellEntry.KnownMeltTemp;
                AdditionalEntries.Add(entry);
            }
        }


        public EntityId? Write(
            IWriter writer, 
            object context, 
            EntityId? entityIdToUse = null, 
            Keyword elementKeyword = null)
        {
            // The context must be a boxed int version code; any other object makes this cast
            // throw.
            int cornerStoneCode = (int)context;

            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, entityId);

            writer.WriteField(entityId, Fields.MessageId,        GUID,                  TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.KCellT4P,         KCellPoint.IsSpecialValue(KcellEntry.KCellT4P) ? 1.01e+37f : KcellEntry.KCellT4P,    TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.KCellT4,          KCellPoint.IsSpecialValue(KcellEntry.KCellT4) ? 1.01e+37f : KcellEntry.KCellT4,     TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            writer.WriteField(entityId, Fields.KCellT1,          KCellPoint.IsSpecialValue(KcellEntry.KCellT1)  ? 1.01e+37f : KcellEntry.KCellT1,    TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);

            // Fields are added in the same version steps that ReadFromBinary uses, so written and
            // read layouts stay aligned.
            if (cornerStoneCode > 6)   // > 2.50.434
            {
                writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp,    TimeApplied,       TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
            }

            if (cornerStoneCode > 7)   // > 2.50.435
            {
                writer.WriteField(entityId, Fields.OnsetSlopeT4P,      KcellEntry.OnsetSlopeT4P,  TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
                writer.WriteField(entityId, Fields.OnsetSlopeT4,       KcellEntry.OnsetSlopeT4,   TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
                writer.WriteField(entityId, Fields.OnsetSlopeT1,       KcellEntry.OnsetSlopeT1,   TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
                writer.WriteField(entityId, Fields.KnownMeltTemp,      KcellEntry.KnownMeltTemp,  TargetFormatFlags.TriFileFormat | TargetFormatFlags.FourPlusZeroFormat | TargetFormatFlags.EstarCsv);
               
                List<KCellPoint> kCellpoints = this.AdditionalEntries;
                int numResponsesWritten = kCellpoints.Count;

                // The count goes to the legacy layout before the points, matching the count read
                // by ReadFromBinary.
                writer.WriteLegacyFormatOnly(numResponsesWritten); //IO: TriFile format needs the count (but only if it is not 0, if it is 0, do nothing).  
                for (int i = 0; i < numResponsesWritten; i++)
                {
                    EntityId? kCellpointEntityID =  kCellpoints[i].Write(writer: writer, context: null);
                    // Records each point's index so that entity/attribute/value readers can restore the list
                    // order.
                    writer.WriteField(kCellpointEntityID.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField(entityId, Fields.KCellPoint, kCellpointEntityID);
                }
            }

            return entityId;
        }

        /// <summary>
        /// For writing to binary with a legacy BinaryWriter like instrument version history is required, prefer to use IWritable.
        /// Forwards IWritable method to old legacy
        /// persist to object to binary
        /// </summary>
        /// <param name="writer">The writer</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        /// <summary>
        /// Return a more descriptive ToString for this object - used for automated
        /// reporting e.g. in the unit test.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "DSCCmdGetCellConstantCalibrationResponse";
        }

        /// <summary>
        /// Deep copy of this object onto an existing object.
        /// To get a new object and copy onto it, use @Clone
        /// </summary>
        /// <param name="o">the object to copy from</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            DSCCmdGetCellConstantCalibrationResponse r = o as DSCCmdGetCellConstantCalibrationResponse;
            CheckParameter.ForAsFailure(r);

            // The GUID is rebuilt from its bytes, and the entries are cloned one by one, so the
            // copy shares no point objects with the source.
            this.GUID               = new Guid(r.GUID.ToByteArray());
            this.KcellEntry         = (KCellEntryOld)r.KcellEntry.Clone();
            this.AdditionalEntries  = r.AdditionalEntries.Select(item => (KCellPoint)item.Clone()).ToList();
            this.TimeApplied        = r.TimeApplied;

            // Both nested members are dereferenced, so a source with a null KcellEntry or
            // AdditionalEntries throws here.
            CheckParameter.ForAsFailure(r);
        }

        /// <summary>
        /// Create a new deep instance copy of this object
        /// and return it.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The model is passed on because it is not copied by CopyFrom and it decides the
            // limits and which entries are kept.
            DSCCmdGetCellConstantCalibrationResponse res = new DSCCmdGetCellConstantCalibrationResponse(this._model);
            res.CopyFrom(this);
            return res;
        }

        public DateTime TimeApplied { get; set; }

        public bool T4Pvalid
        {
            get 
            {
                // The 8500 is allowed a difference of 5 from 1, other models 2; the single entry
                // and every listed point must all pass.
                if (!KCellPoint.CheckForValidKCell(this.KcellEntry.KCellT4P, 
                    this._model == MercuryInstrumentModels.DSC2500 ? 5f : 2f))
                    return false;
                
                // An empty list makes All return true, so only the single entry decides the
                // result.
                return this.AdditionalEntries.All(item => KCellPoint.CheckForValidKCell(item.KcellT4P, this._model == MercuryInstrumentModels.DSC2500 ? 5f : 2f));
            }
        }

        public bool T4valid
        {
            get 
            {
                if (!KCellPoint.CheckForValidKCell(this.KcellEntry.KCellT4,
                    this._model == MercuryInstrumentModels.DSC2500 ? 5f : 2f))
                    return false;
                
                return this.AdditionalEntries.All(item => KCellPoint.CheckForValidKCell(item.KcellT4, this._model == MercuryInstrumentModels.DSC2500 ? 5f : 2f));
            }
        }

        public bool T1valid
        {
            get 
            {
                if (!KCellPoint.CheckForValidKCell(this.KcellEntry.KCellT1,
                    this._model == MercuryInstrumentModels.DSC2500 ? 5f : 2f))
                    return false;

                return this.AdditionalEntries.All(item => KCellPoint.CheckForValidKCell(item.KcellT1, this._model == MercuryInstrumentModels.DSC2500 ? 5f : 2f));
            }
        }

        /// <summary>
        /// Always return true.
        /// We do not want the calibration entry to be set to default because of the new Multi Kcell array.  We're now returning -999 when we're outside the bounds.
        /// We want to return save a master and standard with what is known.
        /// </summary>
        public bool IsValid
        {
            get 
            {                
                // Always true, so the saved calibration is never replaced by defaults; the
                // per-signal properties above do the range checks.
                return true;
            }
        }
    }
}
