/*
 * Describes a thermal-control node that is always required for an experiment. The constructor
 * passes the instrument, the thermal-control role and 4 to the base class, then sets the version,
 * error, upgrade and heartbeat id fields and the localized name.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using TAResources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.InstrumentMercury.Nodes
{
    public class MercuryFCMNode : MercuryNode, IMercuryFCM
    {
        public override bool RequiredForExperiment => true;

        #region Public methods
        public MercuryFCMNode(IMercuryInstrument instrument)
      : base(instrument, MercuryNodeRole.kThermalControl, 4u)
        {
            // These assignments run after the base constructor returns, so code inside that
            // constructor still sees the fields' earlier values.
            _versionId = 16793600u;
            _versionBootloaderId = 16793603u;
            _activeErrorsId = 16793602u;
            _upgradeId = 16859136u;
            _upgradeBootloaderId = 16859137u;
            _heartbeatStatusId = 16924676u;
            _getHeartbeatStatusId = 16793601u;
            LocalizedName = TAResources.FCM;
        }
        #endregion // Public methods

    }
}
