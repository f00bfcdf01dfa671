using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PurgeRingFlowCal
{
    /// <summary>
    /// This encapsulates a mercury command TmaRHFEPStartPurgeRingFlowCal,
    /// which is used to start the Purge Ring Flow Calibration.
    /// </summary>
    public class TmaRHFEPStartPurgeRingFlowCal : MercuryCommand
    {
        /// <summary>
        /// Constructs a TmaRHFEPStartPurgeRingFlowCal command
        /// </summary>
        public TmaRHFEPStartPurgeRingFlowCal()
            : base(100737079u, InstrumentCommandType.Action, "TmaRHFEPStartPurgeRingFlowCal")
        {

        }

        /// <summary>
        /// GUID
        /// </summary>
        public Guid GUID
        {
            get;
            set;
        }

        /// <summary>
        /// Time Applied
        /// </summary>
        public DateTime TimeApplied
        {
            get;
            set;
        }

        /// <summary>
        /// Test Method to use to run the command
        /// </summary>
        public TestMethodEnum TestMethod
        {
            get;
            set;
        }

        /// <summary>
        /// VerificationCriteria
        /// </summary>
        public float VerificationCriteria
        {
            get;
            set;
        }

        /// <summary>
        /// Write Bianry out
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="instrumentVersion"></param>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // The base payload is written first, then this command's fields.
            base.WriteToBinary(writer, instrumentVersion);
            // A new GUID and the current local time are generated each time the command is
            // serialized. The properties are overwritten, so callers can read them afterwards to
            // match the result.
            this.GUID = Guid.NewGuid();
            writer.Write(GUID.ToByteArray());
            this.TimeApplied = DateTime.Now;
            writer.Write(TimeApplied.ToBinary());
            // The enum is sent as a 4-byte uint, followed by a 4-byte float criterion.
            writer.Write((uint)this.TestMethod);
            writer.Write((float)VerificationCriteria);
        }
        /// <summary>
        /// To String
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaRHFEPStartPurgeRingFlowCal";
        }

        /// <summary>
        /// Copy From
        /// </summary>
        public override void CopyFrom(object o)
        {
            // The base state, TestMethod and VerificationCriteria are copied.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TmaRHFEPStartPurgeRingFlowCal source = o as TmaRHFEPStartPurgeRingFlowCal;
            CheckParameter.ForAsFailure(source);
            this.TestMethod = source.TestMethod;
            this.VerificationCriteria = source.VerificationCriteria;
        }

        /// <summary>
        /// Clone me
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            TmaRHFEPStartPurgeRingFlowCal newObject = new TmaRHFEPStartPurgeRingFlowCal();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
