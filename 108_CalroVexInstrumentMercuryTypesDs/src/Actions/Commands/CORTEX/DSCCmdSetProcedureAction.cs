/*
 * Builds and serializes the DSC "set procedure" action command, in either a single-sample or a
 * multi-sample form chosen once by a constructor flag. That flag picks the sub-command id passed
 * to the MercuryProcedure base and the setup-section class created, and ReadFromBinary, Write and
 * Clone follow the matching typed path. A procedure is read from binary, or written as an entity,
 * as its setup section, then its signal section, then the base procedure's own data. The nested
 * enums hold the 0/1 option values the setup section reads and writes as 32-bit unsigned integers.
 */
using Guid = System.Guid;
using System;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using IO = System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCCmdSetProcedureAction : MercuryProcedure
    {
        /// <summary>
        /// Set only by the constructors; it must agree with the runtime type of SetupSection,
        /// because ReadFromBinary and Write cast SetupSection to the class this flag selects.
        /// </summary>
        private bool _isMultiSample;

        #region Constructors

        /// <summary>
        /// Create DSCCmdSetProcedureAction, set IsMultiSample flag as an argument. 
        /// </summary>
        /// <param name="isMultiSample"></param>
        public DSCCmdSetProcedureAction(bool isMultiSample) :
            base(isMultiSample ? DSCCommsSubCommandId.DSCCmdSetMultiSampleProcedureAction : DSCCommsSubCommandId.DSCCmdSetProcedureAction, InstrumentCommandType.Action, "DSCCmdSetProcedureAction", DSCInstrumentItemSegmentFactory.Instance)
        {
            _isMultiSample = isMultiSample;
            // The setup and signal sections are created here so a new command can be read or
            // written straight away, with no instrument needed.
            this.SetupSection = (isMultiSample ? new DSCMultiSampleSetupSectionData(): new DSCSetupSectionData());
            SignalSection = new SignalSectionData();
        }

        /// <summary>
        ///<see cref="DSCInstrumentItemSegmentFactory.Instance"/>  Create DSCCmdSetProcedureAction, it will create a default setup section data and signal section even if there is no instrument connected 
        /// </summary>
        /// <param name="instrument"></param>
        public DSCCmdSetProcedureAction(IMercuryInstrument instrument, bool isMultiSample = false) :
            base(instrument, isMultiSample ? DSCCommsSubCommandId.DSCCmdSetMultiSampleProcedureAction : DSCCommsSubCommandId.DSCCmdSetProcedureAction, InstrumentCommandType.Action, "DSCCmdSetProcedureAction", DSCInstrumentItemSegmentFactory.Instance)
        {
            _isMultiSample = isMultiSample;
            // Same pairing as the other constructor: the multi-sample flag decides both the
            // sub-command id given to the base and the setup-section class.
            SetupSection = (isMultiSample ? new DSCMultiSampleSetupSectionData() : new DSCSetupSectionData());
            SignalSection = new SignalSectionData();
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Reads and writes the procedure id stored on the setup section through a
        /// DSCSetupSectionData cast; the setter builds a Guid from the 16 bytes of the value passed
        /// in.
        /// </summary>
        public override Guid ProcedureGuid
        {
            get
            {
                return (SetupSection as DSCSetupSectionData).ProcedureID;
            }
            set
            {
                (SetupSection as DSCSetupSectionData).ProcedureID = new Guid(value.ToByteArray());
            }
        }


        /// <summary>
        /// A procedure with no segments is invalid, and so is one that contains any invalid
        /// segment; for example three segments where the second reports false give false without
        /// checking the third.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (this.Count == 0)
                {
                    return (false);
                }

                foreach (IMercurySegment segment in this)
                {
                    if (!segment.IsValid)
                    {
                        return (false);
                    }
                }

                return (true);
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The order of these reads follows the binary layout: setup section, then signal section,
        /// then the base procedure's data, so changing it would misalign every later field.
        /// </summary>
        public override void ReadFromBinary(IO.BinaryReader reader, int instrumentVersion)
        {
            if (_isMultiSample)
                (SetupSection as DSCMultiSampleSetupSectionData).ReadFromBinary(reader, instrumentVersion);
            else
                (SetupSection as DSCSetupSectionData).ReadFromBinary(reader, instrumentVersion);

            SignalSection.ReadFromBinary(reader, instrumentVersion);
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The id is taken first so the two sections can be written as child entities and
            // linked to this one through fields before the base adds its own fields to the same
            // entity.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            if (_isMultiSample)
            {
                EntityId? multiSetupSectionEntityId = (this.SetupSection as DSCMultiSampleSetupSectionData).Write(writer, context);
                // The multi-sample and single-sample setup sections are linked under different
                // field keys, so a reader can tell which kind was stored.
                writer.WriteField(entityId, Fields.DSCMultiSampleSetupSectionData, multiSetupSectionEntityId);
            }
            else { 
                EntityId? setupSectionEntityId = (this.SetupSection as DSCSetupSectionData).Write(writer, context);
                writer.WriteField(entityId, Fields.DSCSetupSectionData, setupSectionEntityId);
            }

            EntityId? signalSectionEntityId = this.SignalSection.Write(writer, context);
            writer.WriteField(entityId, Fields.SignalSectionData, signalSectionEntityId);

            // Passes the same entityId so the base procedure's fields land on this entity rather
            // than a new one.
            base.Write(writer, context, entityId);

            return entityId;
        }


        /// <summary>
        /// save to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            //we can serialize, but it is so large that it would be utterly un-useful.  therefore, we will simply respond
            //with a fixed string
            return "";
        }

        /// <summary>
        /// Load from string
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool FromString(string text)
        {

            return false;
        }

        public override object Clone()
        {
            // The clone is built with the same multi-sample flag, so it gets the matching
            // sub-command id and setup-section class before CopyFrom runs.
            DSCCmdSetProcedureAction clone = new DSCCmdSetProcedureAction(_isMultiSample);
            clone.CopyFrom(this);
            return clone;
        }

        #endregion Public Methods

        /// <summary>
        /// Stored as a uint32 in the setup section's binary data, where 0 means do not fill and 1
        /// means fill.
        /// </summary>
        public enum CoolerEndOfRun
        {
            DoNotFill = 0,
            Fill = 1,
        }

        /// <summary>
        /// Read from binary into the setup section's EnablePanType as a uint32 and written back as
        /// an enum field.
        /// </summary>
        public enum EnablePanMass
        {
            NotEnabled = 0,
            Enabled = 1,
        }

        public enum UseLoadUnLoad
        {
            DoNotUse = 0,
            Use = 1,
        }
    }
}
