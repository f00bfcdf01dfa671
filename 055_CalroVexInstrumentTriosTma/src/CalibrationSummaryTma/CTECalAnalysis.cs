/*
 * Holds the settings and result of a CTE calibration analysis: the CTE standard, a constant and
 * whether to apply it, a measured CTE, the result file's procedure Guid and three analysis limits.
 * Property setters raise change notifications; most of them skip the notification when the value
 * is unchanged. Write passes FastWriteContent to the shared EAV writer under type id 13600,
 * version 1. Read validates the header through a helper and then reads the fields back in the same
 * sequence FastWriteContent writes them.
 */
using System;
using SuperValue = CalroVex.CommonComponents.General.SuperValue;
using SuperList = CalroVex.CommonComponents.General.SuperList;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PrismUtility.Attributes;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.InstrumentTriosTma.CalibrationSummaryTma
{
    /// <summary>
    /// Summary description for CTECalAnalysis.
    /// </summary>
    [GenerateInpcImpl]
    [SelfIdentifyingInstrumentItem(InstrumentItemIdBase = 13600, AssemblyId = 4)]
    public class CTECalAnalysis : NotificationObject, ICTECalAnalysis, IWritable, ILegacyFormatReadable, IDisposable
    {
        private double _measuredCTE;
        private bool _applyCTEConstant;
        private Guid _resultFileProcedureGuid;
        private float _lowerAnalysisLimit;
        private float _upperAnalysisLimit;
        private float _singleAnalysisLimit;
        /// <summary>
        /// Starts at 1. The standard-based constructor does not set it, so it keeps this value
        /// until the setter or Read replaces it.
        /// </summary>
        private double _cteConstant = 1;
        /// <summary>
        /// Initialised to an instance so FastWriteContent, which casts and writes Standard, has an
        /// object even after the parameterless constructor.
        /// </summary>
        private MercuryCTEStandard _standard = new MercuryCTEStandard();

        public CTECalAnalysis()
        {
        }

        /// <summary>
        /// The three limits are copied from the standard, with SingleAnalysisLimit taken from
        /// SingleAnalysisPoint. Because the standard is dereferenced here, it must not be null.
        /// </summary>
        public CTECalAnalysis(MercuryCTEStandard standard, Guid resultFileGuid)
        {
            ApplyCTEConstant = true;
            Standard = standard;
            ResultFileProcedureGuid = resultFileGuid;

            LowerAnalysisLimit = standard.LowerAnalysisLimit;
            UpperAnalysisLimit = standard.UpperAnalysisLimit;
            SingleAnalysisLimit = standard.SingleAnalysisPoint;
        }

        public double CTEConstant
        {
            get
            {
                return _cteConstant;
            }

            set
            {
                if (_cteConstant != value)
                {
                    _cteConstant = value;
                    RaisePropertyChanged("CTEConstant");
                }
            }
        }

        public double MeasuredCTE
        {
            get
            {
                return _measuredCTE;
            }

            set
            {
                if (_measuredCTE != value)
                {
                    _measuredCTE = value;
                    RaisePropertyChanged("MeasuredCTE");
                }
            }
        }

        public MercuryCTEStandard Standard
        {
            get
            {
                return _standard;
            }

            set
            {
                // Unlike most setters here, this one raises the notification on every assignment,
                // even when the same reference is assigned again.
                _standard = value;
                RaisePropertyChanged("Standard");
            }
        }

        public bool ApplyCTEConstant
        {
            get { return _applyCTEConstant; }
            set
            {
                if (_applyCTEConstant != value)
                {
                    _applyCTEConstant = value;
                    RaisePropertyChanged("ApplyCTEConstant");
                }
            }
        }

        public Guid ResultFileProcedureGuid
        {
            get
            {
                return _resultFileProcedureGuid;
            }
            set
            {
                if (_resultFileProcedureGuid != value)
                {
                    _resultFileProcedureGuid = value;
                    RaisePropertyChanged("ResultFileProcedureGuid");
                }
            }
        }

        /// <summary>
        /// Matches the InstrumentItemIdBase in the class attribute. The read helper is given this
        /// id and Version so it can check the stream header.
        /// </summary>
        private short ObjectTypeId => 13600;
        private byte Version => 1;

        public float LowerAnalysisLimit
        {
            get
            {
                return _lowerAnalysisLimit;
            }
            set
            {
                if (_lowerAnalysisLimit != value)
                {
                    _lowerAnalysisLimit = value;
                    RaisePropertyChanged("LowerAnalysisLimit");
                }

            }
        }

        public float UpperAnalysisLimit
        {
            get
            {
                return _upperAnalysisLimit;
            }
            set
            {
                if (_upperAnalysisLimit != value)
                {
                    _upperAnalysisLimit = value;
                    RaisePropertyChanged("UpperAnalysisLimit");
                }

            }
        }

        public float SingleAnalysisLimit
        {
            get
            {
                return _singleAnalysisLimit;
            }
            set
            {
                // No equality check, so every assignment raises a notification.
                _singleAnalysisLimit = value;
                RaisePropertyChanged("SingleAnalysisLimit");
            }
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // WriteObject frames the object with the type id and version, then calls
            // FastWriteContent to write the fields.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte objVersion;
            int numFields;
            // PreRead reports the stored version and field count. Content is read only if it
            // succeeds, and the same status is returned to the caller.
            bool status = helper.PreRead(out objVersion, out numFields);
            if (status)
            {
                // FastReadContent receives objVersion but reads the same layout for every version.
                FastReadContent(reader, log, objVersion, o);
                helper.PostRead();
            }
            return status;
        }

        protected virtual void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.CTEConstant, CTEConstant, TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);
            // The standard is written as its own entity, and its returned id is stored in the
            // MercuryCTEStandard field.
            EntityId? standard = ((MercuryStandard)Standard).Write(writer, 1);
            writer.WriteField(entityId, Fields.MercuryCTEStandard, standard);
            writer.WriteField(entityId, Fields.ApplyCTEConstant, ApplyCTEConstant, TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);
            writer.WriteField(entityId, Fields.ProcedureId, ResultFileProcedureGuid, TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);
            writer.WriteField(entityId, Fields.MeasuredCTE, MeasuredCTE, TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);
            writer.WriteField(entityId, Fields.UpperAnalysisLimit, UpperAnalysisLimit, TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);
            writer.WriteField(entityId, Fields.LowerAnalysisLimit, LowerAnalysisLimit, TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);
            writer.WriteField(entityId, Fields.SingleAnalysisLimit, SingleAnalysisLimit, TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);
        }

        /// <summary>
        /// Reads the fields in exactly the order FastWriteContent writes them. Reordering either
        /// method without the other would misalign every later value in the binary stream.
        /// </summary>
        protected virtual void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            CTEConstant = reader.ReadDouble();
            // A new instance is filled, so the previous Standard object is left unchanged.
            Standard = new MercuryCTEStandard();
            ((MercuryStandard)Standard).ReadFromBinary(reader, 1);
            ApplyCTEConstant = reader.ReadBoolean();
            // A Guid is stored as 16 raw bytes.
            ResultFileProcedureGuid = new Guid(reader.ReadBytes(16));
            MeasuredCTE = reader.ReadDouble();
            UpperAnalysisLimit = reader.ReadSingle();
            LowerAnalysisLimit = reader.ReadSingle();
            SingleAnalysisLimit = reader.ReadSingle();
        }

        public void Dispose()
        {
        }
    }
}
