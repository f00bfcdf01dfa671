/*
 * Builds and serializes the get-procedure command for a DSC instrument, choosing the single-sample
 * or multi-sample sub-command and a matching setup section type when it is constructed. Reading
 * from binary fills the setup section, then the signal section, then the base data. Writing emits
 * setup and signal as child entities linked from the command's own entity before the base fields.
 * The procedure GUID, ToString and Write treat the setup section as DSCSetupSectionData, which
 * holds for both choices because the multi-sample section derives from it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using System;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercury;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCCmdGetProcedureAction : MercuryProcedure
    {
        /// <summary>
        /// Kept so Clone can rebuild an instance with the same sub-command id and setup section
        /// type.
        /// </summary>
        private bool _isMultiSample;

        #region Enums

        public enum CoolerEndOfRun
        {
            DoNotFill = 0,
            Fill = 1
        }
        public enum UseLoadUnLoad
        {
            DoNotUse = 0,
            Use = 1
        }
        public enum EnablePanMass
        {
            NotEnabled = 0,
            Enabled = 1
        }
        #endregion Enums

        #region constructors

        /// <summary>
        /// The flag here means multi-sample, so true selects the multi-sample sub-command id and
        /// DSCMultiSampleSetupSectionData.
        /// </summary>
        public DSCCmdGetProcedureAction(IMercuryInstrument instrument, bool isMultiSample)
            : base(instrument, isMultiSample ? (uint)DSCCommsSubCommandId.DSCCmdGetMultiSampleProcedureAction : (uint)DSCCommsSubCommandId.DSCCmdGetProcedureAction, InstrumentCommandType.GetProperty, nameof(DSCCmdGetProcedureAction), DSCInstrumentItemSegmentFactory.Instance)
        {
            _isMultiSample = isMultiSample;
            SetupSection = isMultiSample ? (IInstrumentItem)new DSCMultiSampleSetupSectionData() : new DSCSetupSectionData();
            SignalSection = new SignalSectionData();
        }
        /// <summary>
        /// The flag here has the opposite sense to the other constructor: true, the default,
        /// selects the single-sample sub-command and DSCSetupSectionData.
        /// </summary>
        public DSCCmdGetProcedureAction(bool singleSample = true)
            : base(singleSample ? (uint)DSCCommsSubCommandId.DSCCmdGetProcedureAction : (uint)DSCCommsSubCommandId.DSCCmdGetMultiSampleProcedureAction, InstrumentCommandType.GetProperty, nameof(DSCCmdGetProcedureAction), DSCInstrumentItemSegmentFactory.Instance)
        {
            _isMultiSample = !singleSample;
            SetupSection = singleSample ? (IInstrumentItem) new DSCSetupSectionData() : new DSCMultiSampleSetupSectionData();
            SignalSection = new SignalSectionData();
        }
        #endregion constructors

        #region Properties

        public override Guid ProcedureGuid
        {
            get { return (SetupSection as DSCSetupSectionData).ProcedureID; }
            // Stores a new Guid built from the value's bytes in the setup section's ProcedureID.
            set { (SetupSection as DSCSetupSectionData).ProcedureID = new Guid(value.ToByteArray()); }
        }

        public override bool IsValid
        {
            get
            {
                // An action with no segments counts as invalid; otherwise every segment must
                // report valid.
                if (Count == 0)
                    return false;
                foreach (var segment in this)
                {
                    if (!segment.IsValid)
                        return false;
                }
                return true;
            }
        }
        #endregion Properties
        
        #region Serialization

        /// <summary>
        /// Fields are consumed in stream order: setup section, then signal section, then whatever
        /// the base reads, so this order must match the order the bytes were written.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            (SetupSection as DSCSetupSectionData).ReadFromBinary(reader,instrumentVersion);
            SignalSection.ReadFromBinary(reader, instrumentVersion);
            base.ReadFromBinary(reader,instrumentVersion);
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // Reserves this command's entity first so the setup and signal child entities can be
            // linked to it by field and the base fields land on the same entity.
            var e = writer.GetNextEntityId(entityIdToUse);

            var setupId = ((DSCSetupSectionData)SetupSection).Write(writer, context);
            writer.WriteField(e, Fields.DSCSetupSectionData, setupId);

            var signalId = SignalSection.Write(writer, context);
            writer.WriteField(e, Fields.SignalSectionData, signalId);

            base.Write(writer, context, e);
            return e;
        }

        public override string ToString()
        {
            return (SetupSection as DSCSetupSectionData).ProcedureID.ToString();
        }

        /// <summary>
        /// Parsing from text is not supported; this always returns false and leaves the object
        /// unchanged.
        /// </summary>
        public bool FromString(string text)
        {
            return false;
        }

        #endregion Serialization

        public override object Clone()
        {
            // Passes the inverted stored flag to the constructor whose flag means single sample.
            var procedureAction = new DSCCmdGetProcedureAction(!_isMultiSample);
            // The new instance already has a setup section of the same type as this one before
            // state is copied into it.
            procedureAction.CopyFrom(this);
            return procedureAction;
        }
    }
}
