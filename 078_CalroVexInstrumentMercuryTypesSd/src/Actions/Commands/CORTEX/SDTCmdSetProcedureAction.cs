// Modelled on SDTCmdGetProcedureAction (same sections and order). Ids follow the get/set/modify
// pattern of TMA (0x06000001/0x06010001/0x06010002) and SA (0x4010001/0x4010002) from SDT's
// get id 0x03000000.
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using SDTInstrumentItemSegmentFactory =
    CalroVex.Thermal.Mercury.Sdt.Model.InstrumentService.InstrumentMercuryTypesSdt.SDTInstrumentItemSegmentFactory;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Action that sends a full procedure to the instrument, with the same layout and reading order
    /// as SDTCmdGetProcedureAction.
    /// </summary>
    public class SDTCmdSetProcedureAction : MercuryProcedure
    {
        /// <summary>
        /// Both constructors create empty setup and signal sections, so neither section is null
        /// after construction and the SDTSetupSectionData casts below hold.
        /// </summary>
        public SDTCmdSetProcedureAction(IMercuryInstrument instrument)
            : base(instrument, 0x03010000u, InstrumentCommandType.Action,
                "SDTCmdSetProcedureAction", SDTInstrumentItemSegmentFactory.Instance)
        {
            SetupSection = new SDTSetupSectionData();
            SignalSection = new SignalSectionData();
        }

        /// <summary>
        /// This parameterless form is what Clone and the modify command build on, with the same id
        /// and sections but no instrument.
        /// </summary>
        public SDTCmdSetProcedureAction()
            : base(0x03010000u, InstrumentCommandType.Action, "SDTCmdSetProcedureAction",
                SDTInstrumentItemSegmentFactory.Instance)
        {
            SetupSection = new SDTSetupSectionData();
            SignalSection = new SignalSectionData();
        }

        /// <summary>
        /// The procedure GUID lives in the setup section's ProcedureID; the setter stores an equal
        /// Guid rebuilt from the value's 16 bytes.
        /// </summary>
        public override Guid ProcedureGuid
        {
            get { return ((SDTSetupSectionData)SetupSection).ProcedureID; }
            set { ((SDTSetupSectionData)SetupSection).ProcedureID = new Guid(value.ToByteArray()); }
        }

        /// <summary>
        /// A procedure with no segments is invalid; otherwise it is valid only if every segment
        /// reports valid, and the loop returns at the first one that does not.
        /// </summary>
        public override Boolean IsValid
        {
            get
            {
                if (Count == 0)
                {
                    return false;
                }

                foreach (IMercurySegment segment in this)
                {
                    if (segment.IsValid == false)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// The setup section is read first, then the signal section, then the base data; a stream
        /// in any other order would be misparsed.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            ((SDTSetupSectionData)SetupSection).ReadFromBinary(reader, instrumentVersion);
            SignalSection.ReadFromBinary(reader, instrumentVersion);
            base.ReadFromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// The entity id is taken first so both sections, each written as its own entity, can be
        /// linked to it by field before the base class writes into the same id, which is then
        /// returned.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);

            EntityId? sdtSetupSectionDataId = ((SDTSetupSectionData)SetupSection).Write(writer, context);
            writer.WriteField(entityId, Fields.SDTSetupSectionData, sdtSetupSectionDataId);

            EntityId? signalSectionDataId = SignalSection.Write(writer, context);
            writer.WriteField(entityId, Fields.SignalSectionData, signalSectionDataId);

            base.Write(writer, context, entityId);

            return entityId;
        }

        /// <summary>
        /// The clone starts from fresh empty sections and takes all of its state from CopyFrom.
        /// </summary>
        public override object Clone()
        {
            SDTCmdSetProcedureAction clone = new SDTCmdSetProcedureAction();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
