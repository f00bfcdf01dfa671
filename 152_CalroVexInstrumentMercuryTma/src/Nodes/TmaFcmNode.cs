/*
 * Defines the TMA's FCM node: a MercuryNode in the FCM role, built with 4 passed to the base
 * constructor. It is marked as required for experiments and sets the fixed version, bootloader,
 * active-error, upgrade and heartbeat ids the base node works with.
 */
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTma.Nodes
{
    internal class TMAFCMNode : MercuryNode, IMercuryFCM
    {
        /// <summary>
        /// Always true, so experiments count this node as required.
        /// </summary>
        public override bool RequiredForExperiment => true;

        public TMAFCMNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.FCM, 4)
        {
            // Fixed ids for this node, assigned before any base handling reads them.
            _versionId= 0x06004000;
            _versionBootloaderId = 0x06004003;
            _activeErrorsId = 0x06004002;
            _upgradeId = 0x06014000;
            _upgradeBootloaderId = 0x06014001;
            _heartbeatStatusId = 0X06024004;
            _getHeartbeatStatusId = 0X06004001;
            LocalizedName = Resources.FCM;
        }

        /// <summary>
        /// Adds nothing to the base handling of incoming statuses.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
        }
    }
}
