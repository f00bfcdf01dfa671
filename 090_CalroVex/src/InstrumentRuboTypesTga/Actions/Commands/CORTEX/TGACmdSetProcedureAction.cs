using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using RuboTGAInstrumentItemSegmentFactory = CalroVex.Thermal.Mercury.JalraRix.Model.InstrumentGartanorTypesTga.JalraRixInstrumentItemSegmentFactory;
using CalroVex.Common.LegacyTriFileFormat;
using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// Set procedure command for the analyzer. It owns one setup section and one signal section,
    /// and its segments come from the base procedure list.
    /// </summary>
    public class TGACmdSetProcedureAction : MercuryProcedure
    {
        /// <summary>
        /// TGS Sine
        /// Constructor for Set Procedure Action. 
        /// </summary>
        /// <remarks>
        /// Called from rule manager. 
        /// </remarks>
        public TGACmdSetProcedureAction(IMercuryInstrument instrument)
            : base(instrument, 33619969u, InstrumentCommandType.Action,
                    "TGACmdSetProcedureAction", RuboTGAInstrumentItemSegmentFactory.Instance)
        {
            // Both sections are created here so that ProcedureGuid, ReadFromBinary and Write never
            // meet a null section on a new command.
            SetupSection = new TGASetupSectionData();
                        SignalSection = new SignalSectionData();
                    }

        /// <summary>
        /// TGS Sine
        /// Default constructor
        /// </summary>
        /// <remarks>
        /// This constructor does not call the base constructor so do not perform instrument item initialization here.
        /// </remarks>
        public TGACmdSetProcedureAction()
            : base(33619969u, InstrumentCommandType.Action,
                    "TGACmdSetProcedureAction", RuboTGAInstrumentItemSegmentFactory.Instance)
        {
            // Clone builds copies through this constructor, so the sections must exist before
            // CopyFrom runs.
            SetupSection = new TGASetupSectionData();
                        SignalSection = new SignalSectionData();
                    }

        #region IProcedureAction Members
        /// <summary>
        /// Get/Set the procedure GUID of this set procedure action
        /// </summary>
        /// <remarks>
        /// Caution should be taken in modifying the procedure GUID of the set procedure action
        /// that has been loaded from a data file.  The procedure GUID ties the set 
        /// procedure action to a resulting data action with the same procedure GUID.
        /// </remarks>        
        public override Guid ProcedureGuid
        {
            // The GUID lives in the setup section, so it is written and read with that section and
            // is not kept in a field of this class.
            get { return (SetupSection as TGASetupSectionData).ProcedureID; }
            // The value is rebuilt from its bytes. Every setter call therefore stores an equal
            // Guid, and a Guid.Empty value is stored as is.
            set { (SetupSection as TGASetupSectionData).ProcedureID = new Guid(value.ToByteArray()); }
        }
        #endregion

        #region IInstrumentItem Members
        /// <summary>
		/// Checks if item is in a valid state. Tests all segments in item.
		/// </summary>
        /// <returns>true if item, and all segments are valid</returns>
        public override bool IsValid
        {
            get
            {
                // A procedure with no segments counts as invalid even though no segment fails. Any
                // segment that fails makes the whole item invalid.
                if (Count == 0) return false;
                using (IEnumerator<IMercurySegment> enumerator = GetEnumerator())
                    while (enumerator.MoveNext())
                        if (enumerator.Current.IsValid == false) return false;
                return true;
            }
        }

        /// <summary>
        /// Reads data from binary format
        /// </summary>
        /// <param name="reader">Reader holding data</param>
        /// <param name="instrumentVersion">The version of the instrument contained in the header of the file [TRIOS-74332]</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            (SetupSection as TGASetupSectionData).ReadFromBinary(reader, instrumentVersion);
            // The read order must match the file layout: setup section, then signal section, then
            // base segments. Reordering these calls shifts every later field.
            this.SignalSection.ReadFromBinary(reader, instrumentVersion);
            base.ReadFromBinary(reader, instrumentVersion);

        }

        /// <summary>
        /// The Tga Nano instrument item writing method
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        /// <param name="entityIdToUse"></param>
        /// <param name="elementKeyword"></param>
        /// <returns></returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // All fields below hang off this id, so the child sections are written as separate
            // entities and linked back by field.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // [1] Write The set up section
            EntityId? setupSectionEntityId = ((TGASetupSectionData)this.SetupSection).Write(writer, context);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.TGASetupSectionData, setupSectionEntityId);

            // [4] Write the signal setup section
            EntityId? signalSectionEntityId = this.SignalSection.Write(writer, context);
            // The signal section is written after the setup section, in the same order
            // ReadFromBinary expects.
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.SignalSectionData, signalSectionEntityId);

            // [5] Write the base 
            base.Write(writer, context, entityId);
            // The base writes the segments under the same entity id, so the caller gets one id for
            // the whole procedure.
            return entityId;
        }

        /// <summary>
        /// Provides a simple ASCII text represenation of this command format.
        /// </summary>
        /// <returns>Command in a test format</returns>
        /// <remarks>
        /// FOR TEST ONLY*
        /// </remarks>
        public override string ToString()
        {
            // This is a debug dump. Each segment line reads as index, name, value text and unique
            // tag.
            StringBuilder s = new StringBuilder();
            s.AppendLine("SET PROCEDURE Segment and GUID VALUES: ");
            s.AppendLine("GUID: " + this.ProcedureGuid.ToString());
            s.AppendLine("Segments: ");
            using (IEnumerator<IMercurySegment> enumerator = GetEnumerator())
                while (enumerator.MoveNext())
                    s.AppendLine(IndexOf(enumerator.Current).ToString() + ": " + ((IInstrumentItem)enumerator.Current).Name
                                + " " + enumerator.Current.ToString() + " " + enumerator.Current.UniqueTag.ToString());
            s.AppendLine("----------------------------------------------------");
            return s.ToString();
        }

        /// <summary>
        /// Populate the command from a text string
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool FromString(string text)
        {
            // This always returns false and leaves the command unchanged.
            return (false);
        }

        /// <summary>
        /// Creates an instance of the current object that has the same value as the current instance.
        /// </summary>
        /// <returns>A new object initialised to this instance.</returns>
        public override object Clone()
        {
            // The default constructor is used because it needs no instrument. CopyFrom must then
            // bring over sections and segments.
            TGACmdSetProcedureAction copyObj = new TGACmdSetProcedureAction();
            copyObj.CopyFrom(this);
            return copyObj;
        }
        #endregion
    }
}
