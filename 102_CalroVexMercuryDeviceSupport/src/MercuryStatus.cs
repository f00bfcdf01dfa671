using System;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// A status.
    /// </summary>
    public abstract class MercuryStatus : InstrumentItemBase, IMercuryStatus, CalroVex.Common.MercuryDeviceSupport.IInstrumentItemBinaryReadable
    {
        /// <summary>
        /// Mercury syslog notification status.
        /// </summary>
        public const string MercurySyslogNotification = "MercurySyslogNotificationStatus";
        /// <summary>
        /// Mercury procedure status.
        /// </summary>
        public const string MercuryProcedureStatus = "MercuryProcedureStatus";
        /// <summary>
        /// Mercury File handling status.
        /// </summary>
        public const string MercuryDataFileStatus = "MercuryDataFileStatus";
        /// <summary>
        /// Mercury Real Time Signals Status.
        /// </summary>
        public const string MercuryRealTimeSignalsStatus = "MercuryRealTimeSignalsStatus";
        /// <summary>
        /// Mercury GDM short status.
        /// </summary>
        public const string MercuryGDMShortStatus = "MercuryGDMShortStatus";
        /// <summary>
        /// Mercury GDM control status.
        /// </summary>
        public const string MercuryGDMControlStatus = "MercuryGDMControlStatus";
        /// <summary>
        /// Mercury GDM diagnostic status.
        /// </summary>
        public const string MercuryGDMDiagnosticStatus = "MercuryGDMDiagnosticStatus";
        /// <summary>
        /// Autosampler status.
        /// </summary>
        public const string MercuryASStatus = "MercuryASStatus";
        /// <summary>
        /// Mercury GDM sample flow status.
        /// </summary>
        public const string MercuryGDMSampleFlowStatus = "MercuryGDMSampleFlowStatus";
        /// <summary>
        /// Mercury GDM purge flow status.
        /// </summary>
        public const string MercuryGDMPurgeFlowStatus = "MercuryGDMPurgeFlowStatus";
        /// <summary>
        /// Mercury gas blender status.
        /// </summary>
        public const string MercuryBlendingGDMControlStatus = "MercuryBlendingGDMControlStatus";
        /// <summary>
        /// Mercury gas blender diagnostic status.
        /// </summary>
        public const string MercuryBlendingGDMDiagnosticStatus = "MercuryBlendingGDMDiagnosticStatus";
        /// <summary>
        /// Mercury GDM status.
        /// </summary>
        public const string MercuryGDMCriticalDataStatus = "MercuryGDMCriticalDataStatus";
        /// <summary>
        /// Mercury Cortex heartbeat status.
        /// </summary>
        public const string MercuryCortexHeartbeatStatus = "MercuryCortexHeartbeatStatus";
        /// <summary>
        /// Mercury AutoSampler(Primary) heartbeat status.
        /// </summary>
        public const string MercuryAutoSamplerHeartbeatStatus = "MercuryAutoSamplerHeartbeatStatus";
        /// <summary>
        /// Mercury GDM heartbeat status.
        /// </summary>
        public const string MercuryGDMHeartbeatStatus = "MercuryGDMHeartbeatStatus";
        /// <summary>
        /// Mercury FEP heartbeat status.
        /// </summary>
        public const string MercuryFEPHeartbeatStatus = "MercuryFEPHeartbeatStatus";
        /// <summary>
        /// Mercury FCM heartbeat status.
        /// </summary>
        public const string MercuryFCMHeartbeatStatus = "MercuryFCMHeartbeatStatus";
        /// <summary>
        /// Mercury LNP heartbeat status.
        /// </summary>
        public const string MercuryLNPHeartbeatStatus = "MercuryLNPHeartbeatStatus";
        /// <summary>
        /// Mercury PCU heartbeat status.
        /// </summary>
        public const string MercuryPCUHeartbeatStatus = "MercuryPCUHeartbeatStatus";

        /// <summary>
        /// Mask for the type range part of an id
        /// </summary>
        public static UInt32 TYPE_RANGE_MASK = 0x00FF0000;

        /// <summary>
        /// Mercury command response actions statuses start here
        /// </summary>
        public static UInt32 ACTION_STATUS_RANGE_ID =  0x00040000;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">The item id</param>
        protected MercuryStatus(uint id) : base(id) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">The item id</param>
        /// <param name="name">The item name</param>
        protected MercuryStatus(uint id, string name) : base(id, InstrumentCommandType.None, name) { }

        /// <summary>
        /// Read from binary data
        /// </summary>
        /// <param name="reader">Binary data reader</param>
        /// <param name="instrumentVersion">Version of the instrument (may be ignored)</param>
        /// <exception cref="InstrumentSupport.InstrumentItemFromBinaryException">Bad data read</exception>
        public virtual void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base reader fills only the common item fields; subclasses with more fields must
            // override this.
            InstrumentItemBase.ReadFromBinary(this, reader);
        }
    }
}
