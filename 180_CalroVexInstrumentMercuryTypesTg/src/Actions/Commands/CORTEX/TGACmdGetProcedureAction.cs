/*
 * Represents a procedure as a get-property action built from segments. It holds a TGA setup
 * section and a signal section alongside the segments kept by the base class. Either constructor
 * creates both sections fresh, and the one taking an instrument also passes it to the base.
 * Reading fills the setup section, then the signal section, then the base data, so the stream must
 * hold them in that order. Writing stores each section as its own entity, linked from the
 * procedure entity, before the base class adds its fields.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using IFastSerializable = CalroVex.CommonComponents.General.FastSerialization.IFastSerializable;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdGetProcedureAction : MercuryProcedure
    {
        public TGACmdGetProcedureAction(IMercuryInstrument instrument)
            : base(instrument, 0x02000001,
            InstrumentCommandType.GetProperty, "TGACmdGetProcedureAction", TGAInstrumentItemSegmentFactory.Instance)
        {

            SetupSection = new TGASetupSectionData();
            SignalSection = new SignalSectionData();
        }

        public TGACmdGetProcedureAction()
            : base(0x02000001,
            InstrumentCommandType.GetProperty, "TGACmdGetProcedureAction", TGAInstrumentItemSegmentFactory.Instance)
        {

            SetupSection = new TGASetupSectionData();
            SignalSection = new SignalSectionData();
        }

        public override Guid ProcedureGuid
        {
            get
            {
                // The GUID lives in the setup section, so this relies on SetupSection being a
                // TGASetupSectionData; any other type makes the as cast give null and the access
                // throw.
                return (SetupSection as TGASetupSectionData).ProcedureID;
            }
            set
            {
                (SetupSection as TGASetupSectionData).ProcedureID = new Guid(value.ToByteArray());
            }
        }

        public override bool IsValid
        {
            get
            {
                if (Count == 0)
                {
                    // Procedure has to have segments.
                    return false;
                }

                // The loop stops at the first invalid segment, so every segment must pass for the
                // procedure to count as valid.
                foreach (IMercurySegment segment in this)
                {
                    // Check each segment.  If any are invalid, don't even bother to transmit it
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
            // The base class read comes last.
            base.ReadFromBinary(reader, instrumentVersion);

        }
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {         
            // The procedure entity id is reserved first so that the section links and the base
            // class fields all attach to the same entity.
            var entityId = writer.GetNextEntityId(entityIdToUse);

            var setupSectionEntity = (SetupSection as TGASetupSectionData).Write(writer, context);
            writer.WriteField(entityId, Fields.TGASetupSectionData, setupSectionEntity);
            var signalSectionEntity = SignalSection.Write(writer, context);
            writer.WriteField(entityId, Fields.SignalSectionData, signalSectionEntity);
            // The base call is handed this id instead of taking a new one, so its fields land on
            // the same entity.
            base.Write(writer, context, entityId);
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

        public override object Clone()
        {
            TGACmdGetProcedureAction clone = new TGACmdGetProcedureAction();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
