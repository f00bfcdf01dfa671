/*
 * A command that gets a procedure from the instrument. The procedure is made of an SDT setup
 * section, a signal section and the segments held by the MercuryProcedure base. Both constructors
 * pass the same command code and GetProperty command type, and each creates fresh section objects;
 * only the first binds an instrument. ReadFromBinary and Write handle the setup section, then the
 * signal section, then the base content, and this order fixes the stream layout. ProcedureGuid
 * lives inside the setup section, so SetupSection must stay an SDTSetupSectionData or the casts
 * throw.
 */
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
    public class SDTCmdGetProcedureAction : MercuryProcedure
    {
        public enum CoolerEndOfRun { DoNotFill, Fill };
        public enum EnablePanMass { NotEnabled, Enabled }
        public enum UseLoadUnLoad { DoNotUse, Use };

        public SDTCmdGetProcedureAction(IMercuryInstrument instrument)
            : base(instrument, 0x03000000u, InstrumentCommandType.GetProperty,
                "SDTCmdGetProcedureAction", SDTInstrumentItemSegmentFactory.Instance)
        {
            // Each command owns its own sections; the read and write paths below cast SetupSection
            // back to SDTSetupSectionData.
            SetupSection = new SDTSetupSectionData();
            SignalSection = new SignalSectionData();
        }

        public SDTCmdGetProcedureAction() : base(0x03000000u,
           InstrumentCommandType.GetProperty, "SDTCmdGetProcedureAction", SDTInstrumentItemSegmentFactory.Instance)
        {
            SetupSection = new SDTSetupSectionData();
            SignalSection = new SignalSectionData();
        }

        public override Guid ProcedureGuid
        {
            get
            {
                return ((SDTSetupSectionData)SetupSection).ProcedureID;
            }
            set
            {
                ((SDTSetupSectionData)SetupSection).ProcedureID = new Guid(value.ToByteArray());
            }
        }

        public override Boolean IsValid
        {
            get
            {
                // A procedure with no segments is never valid.
                if (Count == 0)
                {
                    return false;
                }

                // A single invalid segment makes the whole procedure invalid.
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

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            ((SDTSetupSectionData)SetupSection).ReadFromBinary(reader, instrumentVersion);

            SignalSection.ReadFromBinary(reader, instrumentVersion);

            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            var sdtCmdGetProcedureActionId = writer.GetNextEntityId(entityIdToUse);

            // Each section writes itself as a separate entity, and the action entity refers to it
            // by the returned id.
            EntityId? sdtSetupSectionDataId = ((SDTSetupSectionData)SetupSection).Write(writer, context);
            writer.WriteField(sdtCmdGetProcedureActionId, Fields.SDTSetupSectionData, sdtSetupSectionDataId);

            EntityId? signalSectionDataId = SignalSection.Write(writer, context);
            writer.WriteField(sdtCmdGetProcedureActionId, Fields.SignalSectionData, signalSectionDataId);

            // The base writes into this action's own entity id instead of allocating a new one.
            base.Write(writer, context, sdtCmdGetProcedureActionId);

            return sdtCmdGetProcedureActionId;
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
            // Built with the parameterless constructor, so what the clone shares with the source
            // depends on what CopyFrom carries over.
            SDTCmdGetProcedureAction clone = new SDTCmdGetProcedureAction();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
