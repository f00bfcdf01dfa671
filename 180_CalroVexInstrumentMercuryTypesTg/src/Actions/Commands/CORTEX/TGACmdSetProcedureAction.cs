/*
 * Builds the procedure-setting command for a TGA instrument from a TGA setup section, a signal
 * section and the segments kept by the MercuryProcedure base. Both the binary reader and the
 * IWriter path handle the setup section first, the signal section second and the base segment data
 * last, so the two must keep that order. TGACmdModifyProcedureCommand reuses all of this and only
 * replaces the command Id and Name that the base constructor set.
 */
using System;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;
using CalroVex.Common.LegacyTriFileFormat;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdSetProcedureAction : MercuryProcedure
    {
        public TGACmdSetProcedureAction(CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrument) :
            base(instrument, 33619969, 0, "TGACmdSetProcedureAction", CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.TGAInstrumentItemSegmentFactory.Instance)
        {
            // Both constructors give the command its own setup and signal sections, so
            // ProcedureGuid and the read and write methods can rely on finding a
            // TGASetupSectionData here.
            SetupSection = new TGASetupSectionData();
            SignalSection = new Thermal.Mercury.InstrumentSupport.SignalSectionData();
        }

        public TGACmdSetProcedureAction() :
            base(33619969, 0, "TGACmdSetProcedureAction", CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.TGAInstrumentItemSegmentFactory.Instance)
        {
            SetupSection = new TGASetupSectionData();
            SignalSection = new Thermal.Mercury.InstrumentSupport.SignalSectionData();
        }

        public override Guid ProcedureGuid
        {
            get { return (SetupSection as TGASetupSectionData).ProcedureID; }
            // The setter rebuilds the Guid from its bytes; the procedure's identity is stored only
            // in the setup section's ProcedureID.
            set { (SetupSection as TGASetupSectionData).ProcedureID = new Guid(value.ToByteArray()); }
        }

        // An empty procedure is not valid.
        public override bool IsValid
        {
            get
            {
                // A procedure with no segments, or with any segment that reports itself invalid,
                // is not valid.
                if (Count == 0)
                {
                    return false;
                }

                foreach (Thermal.Mercury.InstrumentSupport.IMercurySegment segment in this)
                {
                    if (!segment.IsValid)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            (SetupSection as TGASetupSectionData).ReadFromBinary(reader, instrumentVersion);

            SignalSection.ReadFromBinary(reader, instrumentVersion);

            // Base segment data is read last because it follows the two sections in the stream.
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, global::Immutable2.Keyword elementKeyword = null)
        {
            // The entity id is taken first so that the two section entities can be linked to it as
            // fields. It is then passed to base.Write as entityIdToUse, so the base data goes into
            // this same entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            EntityId? setupSectionEntityId = ((TGASetupSectionData)SetupSection).Write(writer, context);
            writer.WriteField(entityId, Fields.TGASetupSectionData, setupSectionEntityId);

            EntityId? signalSectionEntityId = SignalSection.Write(writer, context);
            writer.WriteField(entityId, Fields.SignalSectionData, signalSectionEntityId);

            base.Write(writer, context, entityId, null);

            return entityId;
        }

        public override string ToString()
        {
            return "";
        }

        public bool FromString(string text)
        {
            return false;
        }

        // ICloneable
        public override object Clone()
        {
            TGACmdSetProcedureAction clone = new TGACmdSetProcedureAction();
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdModifyProcedureCommand : TGACmdSetProcedureAction
    {
        public TGACmdModifyProcedureCommand() : base()
        {
            // The base constructor has already set the set-procedure Id and Name; only these two
            // change, and 33619970 is the set command's id plus one.
            Id = 33619970;
            Name = "TGACmdModifyProcedureCommand";
        }

        public TGACmdModifyProcedureCommand(CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument instrument) : base(instrument)
        {
            Id = 33619970;
            Name = "TGACmdModifyProcedureCommand";
        }

        // ICloneable
        public override object Clone()
        {
            // Overridden so that a clone keeps the modify command's type rather than falling back
            // to TGACmdSetProcedureAction.
            TGACmdModifyProcedureCommand clone = new TGACmdModifyProcedureCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
