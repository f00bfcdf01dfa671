/*
 * Requests a procedure from the instrument as a get-property command, and holds the procedure as
 * an SA setup section, a signal section and the base's segment list. ReadFromBinary fills the
 * setup section, then the signal section, then the base, all from one stream. Write links both
 * sections to a single entity before the base writes into that same entity. ProcedureGuid reads
 * and writes through the setup section, so SetupSection must remain an SASetupSectionData.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SACmdGetProcedureAction : MercuryProcedure
    {
        #region Public Constructor

        /// <summary>
        /// Both constructors put fresh sections in place, so a new action starts with default setup
        /// values and a newly generated ProcedureID.
        /// </summary>
        public SACmdGetProcedureAction(IMercuryInstrument instrument)
            : base(instrument, 0x4000001, InstrumentCommandType.GetProperty, "SACmdGetProcedureAction", SAInstrumentItemSegmentFactory.Instance)
        {
            SetupSection = new SASetupSectionData();

            SignalSection = new SignalSectionData();
        }

        #endregion // public Constructors


        #region Public Methods

        public SACmdGetProcedureAction()
            : base(0x4000001, InstrumentCommandType.GetProperty, "SACmdGetProcedureAction", SAInstrumentItemSegmentFactory.Instance)
        {
            SetupSection = new SASetupSectionData();

            SignalSection = new SignalSectionData();
        }

        #endregion // Public Methods


        #region Public Properties

        /// <summary>
        /// If SetupSection holds another type, the as-cast yields null and either accessor throws
        /// NullReferenceException. The setter stores a Guid rebuilt from the value's bytes, which
        /// equals the value.
        /// </summary>
        public override Guid ProcedureGuid
        {
            get
            {
                return (SetupSection as SASetupSectionData).ProcedureID;
            }
            set
            {
                (SetupSection as SASetupSectionData).ProcedureID = new Guid(value.ToByteArray());
            }
        }

        /// <summary>
        /// A procedure with no segments is never valid. Otherwise the first invalid segment ends
        /// the loop with false; for example, with three segments where the second is invalid, the
        /// result is false at the second.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (this.Count == 0)
                    return false;

                foreach (IMercurySegment segment in this)
                {
                    if (segment.IsValid == false)
                        return false;
                }
                
                return true;
            }
        }

        #endregion // Public Properties


        #region IMercuryBinaryReadable

        /// <summary>
        /// The stream layout is setup section, then signal section, then base data. Changing this
        /// call order misreads every later field.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // V1 Instrument code
            (SetupSection as SASetupSectionData).ReadFromBinary(reader, instrumentVersion);
            SignalSection.ReadFromBinary(reader, instrumentVersion);


            base.ReadFromBinary(reader, instrumentVersion);
        }

        #endregion // IMercuryBinaryReadable

        #region IWritable

        /// <summary>
        /// Each section becomes its own entity and is linked to entityId by a field. base.Write
        /// then writes into the same entity, so all parts share one id, which is returned.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?),
            Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            var sASetupSectionID = ((SASetupSectionData)SetupSection).Write(writer, context);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SASetupSectionData, sASetupSectionID);

            var signalSectionID = SignalSection.Write(writer, context);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SignalSectionData, signalSectionID);

            base.Write(writer, context, entityId);

            return entityId;
        }

        #endregion // IWritable

        #region Object Overrides

        public override string ToString()
        {
            return "";
        }

        public bool FromString(string text)
        {
            return false;
        }

        #endregion //Object Overrides


        #region ICloneable and IDeepCopyable Methods

        /// <summary>
        /// The clone is built with the parameterless constructor, so no instrument is passed to it.
        /// </summary>
        public override object Clone()
        {
            SACmdGetProcedureAction clone = new SACmdGetProcedureAction();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion // ICloneable Methods
    }
}
