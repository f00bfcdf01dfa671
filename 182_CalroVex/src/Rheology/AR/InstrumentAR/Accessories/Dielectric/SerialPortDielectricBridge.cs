/*
 * Drives a Hioki LCR meter over a serial port as a dielectric bridge accessory. Connect builds the
 * meter through an injected factory and asks it to identify itself. It accepts the meter only if
 * the reply has four comma-separated fields that start with the vendor name. Those fields, plus
 * the port and baud rate, become _deviceInfo, and its presence alone decides connection,
 * availability, status, type name and serial number. A connection error reported by the meter
 * raises a warning and disconnects. TemporaryDisconnect saves the device info so that Reconnect
 * can reopen the same port and baud rate once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{
    internal sealed class SerialPortDielectricBridge : DielectricBridgeBase, IArAccessoryInternal, ISerialPortConnect, IDielectricBridgeCalibration
    {
        /// <summary>
        /// Receives the port name, built as "COM" plus the number, and the baud rate. The public
        /// constructor supplies a HiokiLcrMeter factory, and the internal one accepts any other
        /// factory.
        /// </summary>
        private readonly Func<string, int, IHiokiLcrMeter> _createLcrMeter;
        /// <summary>
        /// GetLimit returns these bounds as the LoError and HiError limits for the voltage and
        /// frequency ranges.
        /// </summary>
        private const double MinVoltage = 0.01;
        private const double MaxVoltage = 5.0;
        private const double MinFrequency = 4;
        private const double MaxFrequency = 8000000;
        private const string VenderName = "HIOKI";
        /// <summary>
        /// Set only after an accepted identify reply and cleared by Disconnect, so non-null means
        /// connected. It holds the four reply fields in order, then the port and baud rate.
        /// </summary>
        private (string TypeName, string Version, string SerialNumber, string VersionInformation, int port, int baudRate)? _deviceInfo;
        /// <summary>
        /// A snapshot taken by TemporaryDisconnect and consumed by a single Reconnect.
        /// </summary>
        private (string TypeName, string Version, string SerialNumber, string VersionInformation, int port, int baudRate)? _previousDeviceInfo;
        /// <summary>
        /// Disconnect swaps this out atomically, so only one caller gets the current meter and
        /// disposes it.
        /// </summary>
        private volatile IHiokiLcrMeter _meter;

        public SerialPortDielectricBridge()
            : this((port, baudRate) => new HiokiLcrMeter(port, baudRate))
        {
        }

        internal SerialPortDielectricBridge(Func<string, int, IHiokiLcrMeter> createLcrMeter)
        {
            _createLcrMeter = createLcrMeter;
        }

        /// <inheritdoc />
        public override string TypeName => DeviceAvailable ? (_deviceInfo!.Value.TypeName + " " + _deviceInfo!.Value.Version) : string.Empty;

        /// <inheritdoc />
        public override string SerialNumber => DeviceAvailable ? _deviceInfo!.Value.SerialNumber : string.Empty;

        /// <inheritdoc />
        public override bool DeviceAvailable => IsConnected;

        /// <inheritdoc />
        public override ILcrMeter Meter => _meter;

        /// <inheritdoc />        
        public override ArAccessoryState Status => IsConnected ? ArAccessoryState.Enabled : ArAccessoryState.NotAvailable;

        /// <inheritdoc />        
        public override DeviceProvider DeviceProvider => DeviceProvider.Hioki;
        #region ISerialPortConnect

        /// <summary>
        /// Returns the error of the last attempt to connect
        /// </summary>
        public ActualCommsError ConnectionError { get; private set; }

        public bool IsConnected => _deviceInfo != null;

        /// <inheritdoc />
        public string ShortVersionInformation => VersionInformation;

        /// <inheritdoc />
        public string VersionInformation => _deviceInfo != null ? _deviceInfo!.Value.VersionInformation : string.Empty;

        #region IDetectedDevice
        /// <inheritdoc />     
        public override string GetDeviceDisconnectedNotification(out ushort notificationCode)
        {
            notificationCode = 35704;
            return string.Format(CultureInfo.CurrentCulture, Resources.DielectricBridgeDisconnected, VenderName);
        }

        #endregion

        #region IArAccessory
        /// <inheritdoc />        
        public override double GetLimit(Guid id, LimitCheck type)
        {
            // Any other id, or any limit type other than HiError or LoError, falls through to NaN.
            if (id == RheologyLimitID.DetaVoltRange)
            {
                if (type == LimitCheck.HiError) { return MaxVoltage; }
                else if (type == LimitCheck.LoError) { return MinVoltage; }
            }
            if (id == RheologyLimitID.DetaFreqRange)
            {
                if (type == LimitCheck.HiError) { return MaxFrequency; }
                else if (type == LimitCheck.LoError) { return MinFrequency; }
            }
            return double.NaN;
        }
        public override bool Matches(CommonComponents.InstrumentAR.Accessories.IArAccessory accessoryToMatch) { return false; }

        #endregion
        /// <summary>
        /// Connect Hioki LCR meter to specific serial port
        /// </summary>
        /// <param name="portNumber">Port to connect</param>
        /// <returns>true, if connection successful</returns>
        public bool Connect(int portNumber, int baudRate)
        {
            // Drops any existing meter and device info first. StatusChanged is raised then only if
            // something was connected.
            Disconnect(true);
            _meter = _createLcrMeter("COM" + portNumber.ToString(), baudRate);
            ConnectionError = Meter.Identify(out string returnString);
            if (ConnectionError.IsNoError)
            {
                // A reply of exactly four fields whose first field equals the vendor name in any
                // letter case is accepted. Three or five fields, or any other first field, fail
                // with code 35700.
                string[] deviceInfo = returnString.Split(',');
                if (deviceInfo.Length != 4 || !string.Equals(deviceInfo[0].ToLower(), VenderName, StringComparison.OrdinalIgnoreCase))
                {
                    ConnectionError = new ActualCommsError((ushort)35700, Resources.HiokiLcrMeterConnectionFailed);
                    _meter.Dispose();
                    _meter = null;
                    return false;
                }
                _deviceInfo = (deviceInfo[0], deviceInfo[1], deviceInfo[2], deviceInfo[3], portNumber, baudRate);
                // The handler is attached only after the reply is accepted, so a rejected meter is
                // disposed with no handler on it.
                _meter.ConnectionErrorEncountered += OnConnectionError;
                _meter.OnConnected();
                StartBackground();
                OnStatusChanged();
                return true;
            }
            
            // Identify failed. ConnectionError keeps the meter's error, and the meter is released.
            _meter.Dispose();
            _meter = null;
            return false;
        }

        public void Disconnect(bool closeDown)
        {
            // Captured before clearing, so StatusChanged fires only on a change from connected to
            // disconnected.
            bool wasConnected = _deviceInfo != null;
            _deviceInfo = null;
            StopBackground();
            var meter = Interlocked.Exchange(ref _meter, null);
            if (meter != null)
            {
                meter.Dispose();
                meter.ConnectionErrorEncountered -= OnConnectionError;
            }
            if (wasConnected)
            {
                OnStatusChanged();
            }
        }

        /// <inheritdoc />        
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing && _meter != null)
            {
                _meter.Dispose();
                _meter = null;
            }
        }

        private void OnConnectionError(object sender, EventArgs e)
        {
            // Reports a warning with code 35704 that names the vendor.
            var notificationMessage = GetDeviceDisconnectedNotification(out var notificationCode);
            MainAppNotify.NotifyDialog(NotificationLevel.Warning,
                    notificationCode, notificationMessage);
            
            // Clears the device info and disposes the meter, so IsConnected turns false.
            Disconnect(false);
        }
        public void Reconnect()
        {
            // Only a prior TemporaryDisconnect sets this. The snapshot is cleared after one
            // Connect attempt, whether that attempt succeeds or not.
            if (_previousDeviceInfo != null)
            {
                Connect(_previousDeviceInfo!.Value.port, _previousDeviceInfo.Value.baudRate);
                _previousDeviceInfo = null;
            }
        }

        public void TemporaryDisconnect()
        {
            // If nothing is connected this stores null, and a later Reconnect then does nothing.
            _previousDeviceInfo = _deviceInfo;
            Disconnect(true);
        }

        #endregion
    }
}
