/*
 * Two procedure commands for the TMA instrument, one sent as an Action and one as a GetProperty,
 * built on MercuryProcedure and identical apart from their sub-command id and command type. Each
 * constructor creates an empty TMASetupSectionData and SignalSectionData, so both sections exist
 * before any read, write or property access. The procedure Guid is stored inside the setup section
 * rather than on the command itself. Reading from binary and writing to a triax file both handle
 * the setup section first, then the signal section, then the base class data. Clone goes through
 * the parameterless constructor and then CopyFrom.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tma.Model.InstrumentService.InstrumentMeruryTypesTma;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{

    /// <summary>
    /// TMA ProcSetup command
    /// 
    /// </summary>
    public class TMACmdSetProcedureAction : MercuryProcedure
    {
        /// <summary>
        /// constructor
        /// </summary>
        public TMACmdSetProcedureAction(IMercuryInstrument instrument)
            : base(instrument,
            TMACommsSubCommandId.TMACmdSetProcedureAction,
            InstrumentCommandType.Action,
            "TMACmdSetProcedureAction",
            TMAInstrumentItemSegmentFactory.Instance
            )
        {
            // SetupSection must hold a TMASetupSectionData. ProcedureGuid and ReadFromBinary cast
            // it with `as`, which would give null and then a NullReferenceException if it held
            // another type. Write uses a direct cast, which would throw InvalidCastException
            // instead.
            SetupSection = new TMASetupSectionData();
            SignalSection = new SignalSectionData();
        }


        /// <summary>
        /// Default Constructor
        /// </summary>
        public TMACmdSetProcedureAction() : base(
            TMACommsSubCommandId.TMACmdSetProcedureAction,
            InstrumentCommandType.Action,
            "TMACmdSetProcedureAction",
            TMAInstrumentItemSegmentFactory.Instance
            )
        {
            // Clone uses this parameterless constructor, so it must create the same two sections
            // as the instrument constructor.
            SetupSection = new TMASetupSectionData();
            SignalSection = new SignalSectionData();
        }

        /// <summary>
        /// The Procedure Guid
        /// </summary>
        public override Guid ProcedureGuid
        {
            // The Guid lives in the setup section, so after ReadFromBinary this returns whatever
            // procedure id the stream carried.
            get => (SetupSection as TMASetupSectionData).ProcedureID;
            // Rebuilding the Guid from its own bytes gives a Guid equal to value. The stored id
            // therefore always matches what the caller passed in.
            set => (SetupSection as TMASetupSectionData).ProcedureID = new Guid(value.ToByteArray());
        }

        /// <summary>
        /// Is Procedure Validity
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // A procedure with no items (Count 0) is reported invalid even though nothing in
                // it fails.
                if(Count == 0)
                {
                    return false;
                }

                // Validity is decided only by the contained items, and the first invalid item ends
                // the check. The setup and signal sections are not consulted here.
                foreach (var item in this)
                {
                    if(!item.IsValid)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// ReadFromBinary
        /// </summary>
        /// <param name="reader">bin reader</param>
        /// <param name="instrumentVersion">instrument version</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            (SetupSection as TMASetupSectionData).ReadFromBinary(reader, instrumentVersion);
            // The reader is consumed in sequence, so the setup section, then the signal section,
            // then the base data must be read in this order. Swapping any two steps would misread
            // every following field.
            SignalSection.ReadFromBinary(reader, instrumentVersion);

            // The base class reads its own part after the two sections, so its data follows them
            // in the stream.
            base.ReadFromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// Write to triax file
        /// </summary>
        /// <param name="writer">writer</param>
        /// <param name="context">context</param>
        /// <param name="entityIdToUse">entityid</param>
        /// <param name="elementKeyword">field</param>
        /// <returns>entity id</returns>
        public override Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write(Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // This entity id is reserved before the sections are written. The sections get their
            // own entities and are then linked to this one by field.
            var localEntityId = writer.GetNextEntityId(entityIdToUse);

            // Each section's Write returns the id of the entity it created. That id is stored as a
            // field value on this command's entity.
            var id = ((TMASetupSectionData)SetupSection).Write(writer, context);

            writer.WriteField(localEntityId, Common.LegacyTriFileFormat.Fields.TMASetupSectionData, id);
            var id2 = SignalSection.Write(writer, context);
            // The signal section is linked to this entity in the same way as the setup section,
            // under its own field.
            writer.WriteField(localEntityId, Common.LegacyTriFileFormat.Fields.SignalSectionData, id2);

            // The base class writes under the same localEntityId, so its fields attach to this
            // command's entity. elementKeyword is not passed on.
            base.Write(writer, context, localEntityId);
            return localEntityId;
        }

        /// <summary>
        /// tostring
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Create object form string
        /// </summary>
        /// <param name="text">string</param>
        /// <returns>result</returns>
        public bool FromString(string text)
        {
            return false;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>object</returns>
        public override object Clone()
        {
            // Building the copy with the parameterless constructor gives it fresh sections and the
            // same runtime type. CopyFrom then fills it from this instance.
            var temp = new TMACmdSetProcedureAction();
            temp.CopyFrom(this);
            return temp;
        }
    }


    /// <summary>
    /// TMA ProcGet command
    /// 
    /// </summary>
    public class TMACmdGetProcedureAction : MercuryProcedure
    {
        /// <summary>
        /// constructor
        /// </summary>
        public TMACmdGetProcedureAction(IMercuryInstrument instrument)
            : base(instrument,
            TMACommsSubCommandId.TMACmdGetProcedureAction,
            InstrumentCommandType.GetProperty,
            "TMACmdGetProcedureAction",
            TMAInstrumentItemSegmentFactory.Instance
            )
        {
            // The get command carries the same two sections as the set command, so a fetched
            // procedure has the same shape as one being sent.
            SetupSection = new TMASetupSectionData();
            SignalSection = new SignalSectionData();
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TMACmdGetProcedureAction() : base(
            TMACommsSubCommandId.TMACmdGetProcedureAction,
            InstrumentCommandType.GetProperty,
            "TMACmdGetProcedureAction",
            TMAInstrumentItemSegmentFactory.Instance
            )
        {
            SetupSection = new TMASetupSectionData();
            SignalSection = new SignalSectionData();
        }

        /// <summary>
        /// The Procedure Guid
        /// </summary>
        public override Guid ProcedureGuid
        {
            get => (SetupSection as TMASetupSectionData).ProcedureID;
            // As in the set command, the id is copied into the setup section and comes back equal
            // to value.
            set => (SetupSection as TMASetupSectionData).ProcedureID = new Guid(value.ToByteArray());
        }

        /// <summary>
        /// Is Procedure Validity
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // As in the set command, an empty procedure counts as invalid.
                if (Count == 0)
                {
                    return false;
                }

                foreach (var item in this)
                {
                    if (!item.IsValid)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// ReadFromBinary
        /// </summary>
        /// <param name="reader">bin reader</param>
        /// <param name="instrumentVersion">instrument version</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            (SetupSection as TMASetupSectionData).ReadFromBinary(reader, instrumentVersion);
            // The read order matches TMACmdSetProcedureAction: setup section, then signal section,
            // then base.
            SignalSection.ReadFromBinary(reader, instrumentVersion);

            base.ReadFromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// Write to triax file
        /// </summary>
        /// <param name="writer">writer</param>
        /// <param name="context">context</param>
        /// <param name="entityIdToUse">entityid</param>
        /// <param name="elementKeyword">field</param>
        /// <returns>entity id</returns>
        public override Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write(Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            var localEntityId = writer.GetNextEntityId(entityIdToUse);

            var id = ((TMASetupSectionData)SetupSection).Write(writer, context);

            writer.WriteField(localEntityId, Common.LegacyTriFileFormat.Fields.TMASetupSectionData, id);
            var id2 = SignalSection.Write(writer, context);
            // Triax output links the two sections with the same fields as the set command.
            writer.WriteField(localEntityId, Common.LegacyTriFileFormat.Fields.SignalSectionData, id2);

            base.Write(writer, context, localEntityId);
            return localEntityId;
        }

        /// <summary>
        /// tostring
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Create object form string
        /// </summary>
        /// <param name="text">string</param>
        /// <returns>result</returns>
        public bool FromString(string text)
        {
            return false;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>object</returns>
        public override object Clone()
        {
            // Clone uses this class's parameterless constructor, so the copy stays a get command
            // with GetProperty type.
            var temp = new TMACmdGetProcedureAction();
            temp.CopyFrom(this);
            return temp;
        }
    }
}
