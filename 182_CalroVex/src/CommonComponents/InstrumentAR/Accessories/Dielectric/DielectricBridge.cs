/*
 * Treats the dielectric bridge as a USB accessory. On device add and remove notifications, it
 * connects to a meter whose product id is supported, reads the model from the meter's
 * identification reply and calls StartBackground once identification succeeds. The model index
 * found there selects entries from the parallel voltage and frequency tables used by GetLimit,
 * while the static limit methods use the widest values across all models. Disconnecting calls
 * StopBackground before the meter is released. TemporaryDisconnect keeps the device so that
 * Reconnect can connect it again.
 */
#pragma warning disable 1591
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;
using Utils=CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    internal class DielectricBridge : DielectricBridgeBase, IArUsbAccessory, IArAccessoryInternal, IArAccessory, IDielectricBridgeCalibration
    {
        /// <summary>
        /// Vendor ids tested in TypeName to pick the manufacturer prefix; any id other than the
        /// first gets the second prefix.
        /// </summary>
        public const uint AgilentVendorId = 0x0957;
        public const uint KeysightVendorId = 0x2A8D;

        public const uint E4980AMeter = 0x0909;
        public const uint E4285AMeter = 0000;
        public const uint KeysightE4980AMeter = 0x2EF1; 

        /// <summary>
        /// Product ids accepted by OnDevicesChanged; added devices with other ids are ignored.
        /// </summary>
        private static readonly uint[] SupportedMeters = new uint[] 
        {
            KeysightE4980AMeter,
            E4980AMeter,
            E4285AMeter
        };

        /// <summary>
        /// Compared with the second comma-separated field of the identification reply; the matching
        /// position becomes _deviceIndex and indexes the limit tables.
        /// </summary>
        private static readonly string[] SupportedMeterTypes =
        {
            "E4980A",
            "E4980AL",
            "4285A"
        };

        // Index needs to be the same as supported meters
        private static readonly double[] MaxVoltage =
        {
            20,
            20,
            10
        };

        /// <summary>
        /// Per-model lowest frequency, indexed like SupportedMeterTypes; for example, index 2 gives
        /// a 75000 to 30E6 range.
        /// </summary>
        private static readonly double[] MinFrequency =
        {
            20,
            20,
            75000
        };

        private static readonly double[] MaxFrequency =
        {
            2E6,
            1E6,
            30E6
        };

        private IAgilentLcrMeter _meter;
        /// <summary>
        /// -1 while no model has been identified or the reply names an unknown model.
        /// </summary>
        private volatile int _deviceIndex;
        /// <summary>
        /// Builds the meter object for a device; the public constructor supplies the default meter
        /// class, and the internal one accepts another factory.
        /// </summary>
        private readonly Func<UsbDeviceInformation, IAgilentLcrMeter> _createLcrMeter;

        public DielectricBridge()
            : this(device => new AgilentE4980A(device))
        {
        }

        internal DielectricBridge(Func<UsbDeviceInformation, IAgilentLcrMeter> createLcrMeter)
        {
            _createLcrMeter = createLcrMeter;
        }

        /// <summary>
        /// With an unidentified model (index -1), the model part is empty and the text ends with a
        /// space.
        /// </summary>
        public override string TypeName
        {
            get
            {
                if (DeviceAvailable)
                {
                    return String.Format("{0} {1}",
                        Device.VendorId == AgilentVendorId ? "Agilent" : "Keysight",
                        _deviceIndex >= 0 ? SupportedMeterTypes[_deviceIndex] : "");
                }
                return string.Empty;
            }
        }

        public override string SerialNumber
        {
            get
            {
                if (DeviceAvailable)
                {
                    return Device.SerialNumber;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Failed means a device is present but connecting or identifying it failed; NotAvailable
        /// means no device.
        /// </summary>
        public override ArAccessoryState Status
        {
            get
            {
                if (DeviceAvailable)
                {
                    if (ConnectionError.IsNoError)
                    {
                        return ArAccessoryState.Enabled;
                    }
                    else
                    {
                        return ArAccessoryState.Failed;
                    }
                }
                return ArAccessoryState.NotAvailable;
            }
        }

        public override bool DeviceAvailable
        {
            get
            {
                return Device != null;
            }
        }

        public override DeviceProvider DeviceProvider
        {
            get { return DeviceProvider.Keysight; }
        }

        public UsbDeviceInformation Device
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the device between TemporaryDisconnect and Reconnect.
        /// </summary>
        public UsbDeviceInformation DisconnectedDevice
        {
            get;
            private set;
        }

        /// <summary>
        /// Error from the latest connect attempt; only ConnectDevice sets it, so it keeps its value
        /// after a disconnect.
        /// </summary>
        public ActualCommsError ConnectionError
        {
            get;
            private set;
        }

        public override ILcrMeter Meter
        {
            get { return _meter; }
        }

        /// <summary>
        /// Captured just before a removal disconnect, because TypeName and SerialNumber turn empty
        /// once Device is null.
        /// </summary>
        private string PreviousConnectedDeviceName
        {
            get;
            set;
        }

        private string DeviceNameForNotification
        {
            get
            {
                return TypeName + " (" + SerialNumber + ")";
            }
        }

        /// <summary>
        /// For each dielectric limit in the pool, sets whichever of the high and low error limits
        /// the limit flags call for, using the model-independent values from GetAccessoryLimit.
        /// </summary>
        public static void GetAccessoryLimitsOffline(ILimitsPool limits)
        {
            foreach (Guid id in DielectricLimitsIds)
            {
                if (limits.HasLimit(id))
                {
                    LimitsRecord.LimitsFlags limitType = GetAccessoryLimitType(id);
                    if ((limitType & LimitsRecord.LimitsFlags.HiErr) != 0)
                    {
                        limits.SetLimit(id, LimitCheck.HiError, GetAccessoryLimit(id, LimitCheck.HiError));
                    }
                    if ((limitType & LimitsRecord.LimitsFlags.LoErr) != 0)
                    {
                        limits.SetLimit(id, LimitCheck.LoError, GetAccessoryLimit(id, LimitCheck.LoError));
                    }
                }
            }
        }

        /// <summary>
        /// Widest range across all models: highest maximum voltage, lowest minimum frequency and
        /// highest maximum frequency. The low voltage limit is 0, and unknown ids give NaN.
        /// </summary>
        public static double GetAccessoryLimit(Guid id, LimitCheck type)
        {
            if (id == RheologyLimitID.DetaVoltRange)
            {
                if (type == LimitCheck.HiError)
                {
                    return MaxVoltage.Max();
                }
                return 0;
            }
            else if (id == RheologyLimitID.DetaFreqRange)
            {
                return type == LimitCheck.LoError ? MinFrequency.Min() : MaxFrequency.Max();
            }
            return double.NaN;
        }

        /// <summary>
        /// Removals are handled before additions, so a device replaced in one notification ends up
        /// connected. Each supported added device goes through ConnectDevice, which drops the
        /// current one first, so the last supported device in the list wins.
        /// </summary>
        public ArAccessoryDeviceChangeType OnDevicesChanged(ReadOnlyCollection<UsbDeviceInformation> addedDevices,
            ReadOnlyCollection<UsbDeviceInformation> removedDevices)
        {
            ArAccessoryDeviceChangeType changeMade = ArAccessoryDeviceChangeType.None;
            if (removedDevices.Count > 0)
            {
                if (DeviceAvailable)
                {
                    foreach (UsbDeviceInformation removedDevice in removedDevices)
                    {
                        // DeviceAvailable is checked again because an earlier match in this loop
                        // may already have disconnected the device.
                        if (removedDevice != null && DeviceAvailable && Device.Matches(removedDevice))
                        {
                            PreviousConnectedDeviceName = DeviceNameForNotification;
                            DisconnectDevice(false);
                            changeMade |= ArAccessoryDeviceChangeType.DeviceRemoved;
                        }
                    }
                }
            }

            if (addedDevices.Count > 0)
            {
                foreach (UsbDeviceInformation addedDevice in addedDevices)
                {
                    if (addedDevice != null && SupportedMeters.Contains((uint)addedDevice.ProductId))
                    {
                        ConnectDevice(addedDevice);
                        changeMade |= ArAccessoryDeviceChangeType.DeviceAdded;
                    }
                }
            }
            return changeMade;
        }

        public override double GetLimit(Guid id, LimitCheck type)
        {
            // Index -1 falls back to the first model's limits.
            int limitIndex = Math.Max(0, _deviceIndex);

            if (id == RheologyLimitID.DetaVoltRange)
            {
                if (type == LimitCheck.HiError)
                {
                    return MaxVoltage[limitIndex];
                }
                return 0;
            }
            else if (id == RheologyLimitID.DetaFreqRange)
            {
                return type == LimitCheck.LoError ? MinFrequency[limitIndex] : MaxFrequency[limitIndex];
            }
            return double.NaN;
        }

        /// <summary>
        /// Check whether accessory type matches an existing/registered accessory
        /// </summary>
        public override bool Matches(IArAccessory accessoryToMatch)
        {
            IArUsbAccessory matchDevice = accessoryToMatch as IArUsbAccessory;

            if (matchDevice != null && DeviceAvailable)
            {
                return Device.Matches(matchDevice.Device);
            }
            return false;
        }

        /// <summary>
        /// Keeps the device for Reconnect and disconnects with closeDown true, unlike a removal.
        /// </summary>
        public void TemporaryDisconnect()
        {
            DisconnectedDevice = Device;
            DisconnectDevice(true);
        }

        public void Reconnect()
        {
            if (DisconnectedDevice != null)
            {
                ConnectDevice(DisconnectedDevice);
                DisconnectedDevice = null;
            }
        }

        public override string GetDeviceDisconnectedNotification(out UInt16 notificationCode)
        {
            notificationCode = 35001;
            return String.Format(CultureInfo.CurrentCulture, Resources.DielectricBridgeDisconnected, PreviousConnectedDeviceName);
        }

        private void ConnectDevice(UsbDeviceInformation device)
        {
            // Drops any current device and stops background work first, so only one meter is held
            // at a time.
            DisconnectDevice(false);
            try
            {
                Device = new UsbDeviceInformation(device);
                _meter = _createLcrMeter(device);
                // Reset before identification, so a failed or unmatched identify leaves GetLimit
                // on the fallback model.
                _deviceIndex = -1;
                ConnectionError = Meter.ConnectionError;
                if (ConnectionError.IsNoError)
                {
                    string identification;
                    ConnectionError = Meter.Identify(out identification);
                    Trace.WriteLine("*IDN = " + identification);
                    Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Informational, 
                        35000, "*IDN = " + identification);
                    if (ConnectionError.IsNoError)
                    {
                        // For example, a reply "X,E4980A,S,F" gives index 0. StartBackground is
                        // called even when no model matches.
                        _deviceIndex = Array.FindIndex(SupportedMeterTypes, x => x == identification.Split(',')[1]);
                        StartBackground();
                    }
                }
                else
                {
                    Trace.WriteLine("Failed to connect to the bridge " + ConnectionError.DisplayText);
                }
            }
            catch(System.IO.FileNotFoundException ex)
            {
                // Device stays set here, so Status reports Failed; the ArgumentException path
                // below disconnects, so Status reports NotAvailable.
                ConnectionError = new ActualCommsError(35024,
                                                       "Failed to connect to the Dielectric bridge - " + ex.Message.Clone());
                Trace.WriteLine("Failed to connect to the bridge " + ConnectionError.DisplayText);
            }
            catch (ArgumentException ex)
            {
                ConnectionError = new ActualCommsError(35024,
                                                       "Failed to connect to the Dielectric bridge - " + ex.Message.Clone());
                Trace.WriteLine("Failed to connect to the bridge " + ConnectionError.DisplayText);
                DisconnectDevice(false);
            }
        }

        /// <summary>
        /// Device is cleared even when no meter is held; StopBackground runs before the meter is
        /// disconnected.
        /// </summary>
        private void DisconnectDevice(bool closeDown)
        {
            Device = null;
            if (_meter != null)
            {
                StopBackground();
                _meter.Disconnect(closeDown);
                _meter = null;
            }
        }

        /// <summary>
        /// Base disposal runs first, then the meter is disconnected with closeDown true.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            if (isDisposing)
            {
                if (_meter != null)
                {
                    _meter.Disconnect(true);
                    _meter = null;
                }
            }
        }
    }
}
