using System;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentSupport;

using TAResources = CalroVex.ThermalResources.Properties.Resources;

namespace CalroVex.InstrumentMercury.Nodes
{
    /// <summary>
    /// Furnace node on node 6; RequiredForExperiment is true, so an experiment needs this module.
    /// Descendant classes override the virtual members below.
    /// </summary>
    public class MercuryFEPNode : MercuryNode, IMercuryFEP
    {
        #region Public properties

        /// <summary>
        /// Plain flag with no checks; whoever sets it decides when it is true.
        /// </summary>
        public bool AtRequestedTemp { get; set; }

        public override bool RequiredForExperiment => true;

        #region Descendant override properties
        /// <summary>
        /// Protected so derived classes can read or change the value directly without going through
        /// the virtual property. Starts at 40.0 until it is set.
        /// </summary>
        protected float _standbyTemperature = 40.0f;
        public virtual Single StandbyTemperature
        {
            get => _standbyTemperature;
            set => _standbyTemperature = value;
        }
        #endregion // Descendant override properties

        #endregion // Public properties

        #region Public methods
        /// <summary>
        /// Node number 6 must match the furnace node that the message ids below address.
        /// </summary>
        public MercuryFEPNode(IMercuryInstrument instrument)
          : base(instrument, MercuryNodeRole.kFurnace, 6)
        {
            // Each id is 0x1006000 plus an offset, matching the FCM ids with 6 in place of 4; for
            // example 0x1006004 against 16793600 (0x1004000).
            _versionId = 0x1006004;            // version id
            _versionBootloaderId = 0x1006007;  // bootloader version id
            _activeErrorsId = 0x1006006;       // error uid
            _upgradeId = 0x1016004;            // upgrade firmware id
            _upgradeBootloaderId = 0x1016005;  // upgrade bootloader firmware id
            // The heartbeat status id sits in the 0x1026000 range, while the id that requests the
            // status sits in 0x1006000 with the other request ids.
            _heartbeatStatusId = 0x1026004;    // heartbeat status id
            _getHeartbeatStatusId = 0x1006005; // get heartbeat status id
            LocalizedName = TAResources.FEP;
        }

        #region Descendant override methods
        public virtual bool GotoStandby()
        {
            throw new NotImplementedException("Expected to be implemented in derived class");
        }
        #endregion // Descendant override methods

        #region Descendant override properties
        public virtual string CellSerialNumber
        {
            get => throw new NotImplementedException("Expected to be implemented in derived class");
            set => throw new NotImplementedException("Expected to be implemented in derived class");
        }
        #endregion Descendant override properties

        /// <summary>
        /// Called in response to the user pressing the ProbeUp button
        /// </summary>
        public bool OnProbeUp()
        {
            return true;
        }

        /// <summary>
        /// Called in response to the user pressing the ProbeDown button
        /// </summary>
        public bool OnProbeDown()
        {
            return true;
        }

        /// <summary>
        /// Called in response to the user pressing the Measure Length button
        /// </summary>
        public bool OnMeasureLength()
        {
            return true;
        }

        /// <summary>
        /// Called in response to the user pressing the Probe Length button
        /// </summary>
        public bool OnProbeLength()
        {
            return true;
        }

        /// <summary>
        /// Called in response to the user pressing the Continue button in the Length Calibration Panel i.e. continue to calibrate the length probe
        /// </summary>
        public bool OnContinueForceCal()
        {
            return true;
        }

        /// <summary>
        /// Called in response to the user pressing the Force Cal button
        /// </summary>
        public bool OnForceCal()
        {
            return true;
        }

        /// <summary>
        /// get standby temperature
        /// </summary>
        public bool OnGetStandByTemperature()
        {
            throw new NotImplementedException();
        }
        #endregion // Public methods
    }
}
