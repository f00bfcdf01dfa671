/*
 * Defines the TMA FCM node, a MercuryNode with role MercuryTMAFCM that always reports itself as
 * required for an experiment. Its constructor assigns the node's version, bootloader, error,
 * upgrade and heartbeat message ids and its localized name.
 */
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercury.Nodes
{
	public class MercuryTMAFCMNode : MercuryNode, IMercuryFCM
	{
        public override bool RequiredForExperiment
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MercuryTMAFCMNode"/> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        public MercuryTMAFCMNode(IMercuryInstrument instrument)
			: base(instrument, MercuryNodeRole.MercuryTMAFCM, 4)
		{
			// These inherited id fields are set only after the base constructor has run.
			_versionId					= 0x6004000;
			_versionBootloaderId		= 0x6004003;
			_activeErrorsId				= 0x6004002;
			_upgradeId					= 0x6014000;
			_upgradeBootloaderId		= 0x6014001;
			_heartbeatStatusId			= 0x6024004;
			_getHeartbeatStatusId		= 0x6004001;

			LocalizedName			= Resources.FCM;
		}
	}
}
