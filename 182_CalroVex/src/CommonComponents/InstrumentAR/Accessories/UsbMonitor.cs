using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Utils;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    /// <summary>
    /// Monitors for measurement instrument being connected or disconnected via USB.
    /// </summary>
    public class UsbMonitor
    {
        /// <summary>
        /// Agilent vendor id.
        /// </summary>
        private const uint AgilentVendorId = 0x957;

        /// <summary>
        /// Keysight vendor id.  They're the same but Keysight's USB idenfier was changed.
        /// </summary>
        private const uint KeysightVendorId = 0x2A8D;

        /// <summary>
        /// E4980A LCR Meter product id used by Agilent.
        /// </summary>
        private const uint AgilentE4980AMeter = 0x909;

        /// <summary>
        /// E4980A LCR Meter product id used by Keysight.
        /// </summary>
        private const uint KeysightE4980AMeter = 0x2F01;

        /// <summary>
        /// Device change parameter raised when device nodes have changed.
        /// </summary>
        private const int DeviceNodesChanged = 7;

        /// <summary>
        /// GUID of the interface we are searching for.  Specific GUID for test and measurement devices.
        /// </summary>
        private static Guid _testAndMeasurementClassId = new Guid("{a9fdbb24-128a-11d5-9961-00108335e361}");

        /// <summary>
        /// Non-null only while a scan is running. It is cleared when the scan completes, so a scan
        /// request that arrives during a scan is dropped, not queued.
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// Devices found by the last completed scan. It stays null until the first scan with a
        /// valid device set, and that is what makes the first scan report every device found as
        /// added.
        /// </summary>
        private List<UsbDeviceInformation> _devices;

        /// <summary>
        /// Result of the last scan's comparison; null means nothing changed. It is written on the
        /// worker thread and read in the completion handler once the worker has finished.
        /// </summary>
        private DeviceChangeInformation _changeInformation;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UsbMonitor()
        {
            // The first scan starts at construction and runs in the background, so
            // FirstScanCompleted is false until it finishes.
            GetMeasurementDevices();
        }

        /// <summary>
        /// Raised when devices change - device are added or removed.
        /// </summary>
        public event EventHandler DevicesChanged;

        /// <summary>
        /// Gets a list of the devices added.
        /// </summary>
        public ReadOnlyCollection<UsbDeviceInformation> AddedDevices
        {
            get
            {
                // Wraps the current added list. Callers get an empty collection when the last scan
                // found no change.
                if (_changeInformation != null) 
                { 
                    return new ReadOnlyCollection<UsbDeviceInformation>(_changeInformation.AddedDevices);
                }
                return new ReadOnlyCollection<UsbDeviceInformation>(new List<UsbDeviceInformation>());
            }
        }

        /// <summary>
        /// Gets a list of the devices removed.
        /// </summary>
        public ReadOnlyCollection<UsbDeviceInformation> RemovedDevices
        {
            get
            { 
                if (_changeInformation != null)
                {
                    return new ReadOnlyCollection<UsbDeviceInformation>(_changeInformation.RemovedDevices); 
                }
                return new ReadOnlyCollection<UsbDeviceInformation>(new List<UsbDeviceInformation>());
            }
        }

        /// <summary>
        /// Gets whether first scan completed or not.
        /// </summary>
        public bool FirstScanCompleted { get; private set; }

        /// <summary>
        /// Handle window messages. 
        /// </summary>
        /// <param name="m">The message.</param>
        public void OnMessage(ref Message m)
        {
            // Only has an effect if the owning window forwards its messages here; every message
            // except device change is ignored.
            switch (m.Msg)
            {
                case NativeMethods.DeviceChangeMessage:
                    OnDeviceChange(m.WParam);
                    break;
            }
        }

        /// <summary>
        /// Force device detection based on current criteria.
        /// </summary>
        public void ForceScan()
        {
            GetMeasurementDevices();
        }

        /// <summary>
        /// Determines the value of an id part as hex.
        /// </summary>
        /// <param name="idString">String to use.</param>
        /// <param name="typeString">String indicating type in string to search for.</param>
        /// <param name="valueRead">Value as hex.</param>
        /// <returns></returns>
        private static bool GetIdHexValue(string idString, string typeString, out int valueRead)
        {
            bool foundOk = false;
            valueRead = 0;

            // The id must be strictly longer than the prefix so at least one digit is left. The
            // prefix match ignores case, so "VID_0957" with "vid_" gives 0x957 (2391).
            if (idString.Length > typeString.Length)
            {
                if (String.Compare(idString.Substring(0, typeString.Length),
                    typeString,
                    true,
                    CultureInfo.InvariantCulture) == 0)
                {
                    var valueString = idString.Substring(typeString.Length);
                    foundOk = int.TryParse(valueString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out valueRead);
                }
            }

            return foundOk;
        }
        /// <summary>
        /// Handle the device change message.
        /// </summary>
        /// <param name="wParam">Parameter from Message.</param>
        private void OnDeviceChange(IntPtr wParam)
        {
            // Only DeviceNodesChanged starts a rescan; other device-change codes are ignored.
            int wParamValue = wParam.ToInt32();
            switch (wParamValue)
            {
                case DeviceNodesChanged:
                    GetMeasurementDevices();
                    break;
            }
        }

        /// <summary>
        /// Uses a background thread to find USB Instrument devices.
        /// </summary>
        private void GetMeasurementDevices()
        {
            // At most one scan at a time; see _worker.
            if (_worker == null)
            {
                _worker = new BackgroundWorker();
                _worker.DoWork += BackgroundScan;
                _worker.RunWorkerCompleted += BackgroundScanCompleted;
                _worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Notifies when device change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundScanCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LogInformation("Background scan completed");
            // Cleared before DevicesChanged is raised, so a handler that calls ForceScan starts a
            // fresh scan instead of being ignored.
            _worker = null;
            FirstScanCompleted = true;

            if (e.Error != null)
            {
                _changeInformation = null;
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    (ushort)AppNotifyCodes.UsbFindError, 
                    String.Format(Resources.UsbFindError, e.Error.Message), 
                    e.Error, 
                    false, 
                    false);
            }

            // BackgroundWorker raises this on the context that started it, which is normally the
            // UI thread. So DevicesChanged is raised there, and only when something was added or
            // removed.
            if (_changeInformation != null)
            {
                if (_changeInformation.AddedDevices.Count > 0 ||
                    _changeInformation.RemovedDevices.Count > 0)
                {
                    OnDevicesChanged();
                }
            }
        }

        /// <summary>
        /// Raise the DevicesChanged event.
        /// </summary>
        private void OnDevicesChanged()
        {
            // Copied to a local so an unsubscribe between the null check and the call cannot leave
            // a null delegate.
            var events = DevicesChanged;
            if (events != null)
            {
                events(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Real method to look for devices to be executed on a background thread.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void BackgroundScan(object sender, DoWorkEventArgs e)
        {
            LogInformation("BackgroundScan start");
            GetAttachedDevices();
        }

        /// <summary>
        /// Get all attached test and measurement devices.
        /// </summary>
        private void GetAttachedDevices()
        {
            // Present plus DeviceInterface limits the set to attached devices that expose the test
            // and measurement interface class.
            var deviceInfoSet = NativeMethods.SetupDiGetClassDevs(
                ref _testAndMeasurementClassId,
                null,
                IntPtr.Zero,
                NativeMethods.DigCflags.Present | NativeMethods.DigCflags.DeviceInterface);

            LogInformation(ApiDebugging.ResultOfApiCall("SetupDiClassDevs", "\n"));


            // A failed call returns InvalidHandleValue, not zero. In that case the previous device
            // list is kept for the next comparison.
            if (deviceInfoSet.ToInt64() != NativeMethods.InvalidHandleValue)
            {
                // TAGE-394 - Agilent and Keysight LCR meters now have different vendor ids.
                // We need to support both.

                var devices = GetDevices(deviceInfoSet, _testAndMeasurementClassId, AgilentVendorId, new List<uint>{AgilentE4980AMeter});
                // The same meter model shows up under either vendor id with a different product
                // id, so both searches run on the same set and their results are merged.
                devices.AddRange(GetDevices(deviceInfoSet, _testAndMeasurementClassId, KeysightVendorId, new List<uint> { KeysightE4980AMeter}));

                // Null only before the first successful scan.
                if (_devices != null)
                {
                    bool differenceInDetectedDevices = FindDeviceDifferences(
                        devices, 
                        _devices,
                        out List<UsbDeviceInformation> addedDevices, 
                        out List<UsbDeviceInformation> removedDevices);

                    if (differenceInDetectedDevices)
                    {
                        LogInformation("Added devices = " + addedDevices.Count.ToString());
                        foreach (var device in addedDevices)
                        {
                            LogInformation("Added : " + device);
                        }
                        LogInformation("Removed devices = " + removedDevices.Count.ToString());
                        foreach (var device in removedDevices)
                        {
                            LogInformation("Removed : " + device);
                        }

                        _changeInformation = new DeviceChangeInformation
                        {
                            AddedDevices = addedDevices,
                            RemovedDevices = removedDevices
                        };
                    }
                    else
                    {
                        _changeInformation = null;
                    }
                }
                else
                {
                    // First scan: everything present is reported as added and nothing as removed.
                    if (devices.Count > 0)
                    {
                        _changeInformation = new DeviceChangeInformation
                        {
                            AddedDevices = new List<UsbDeviceInformation>(devices),
                            RemovedDevices = new List<UsbDeviceInformation>()
                        };
                    }
                    else
                    {
                        _changeInformation = null;
                    }

                    LogInformation("Devices found = " + devices.Count.ToString());
                    foreach (var device in devices)
                    {
                        LogInformation("Device : " + device);
                    }
                }

                // Becomes the baseline for the next scan's comparison.
                _devices = devices;

                // Released only on the valid-handle path, after both searches have used it.
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
            else
            {
                _changeInformation = null;
                NotifyError(
                    (ushort)AppNotifyCodes.UsbGetAttachedDeviceError,
                    String.Format(Resources.UsbGetAttachedDeviceError, ApiDebugging.ResultOfApiCall("SetupDiClassDevs", " ")));
            }
        }

        private void LogInformation(string message)
        {
            Trace.WriteLine(message);
            MainAppNotify.NotifyNoDialog(
                CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug,
                (ushort)AppNotifyCodes.UsbMonitorDebug,
                "USBMonitor: " + message);
        }

        /// <summary>
        /// Determine the difference in current devices and the previous devices.
        /// </summary>
        /// <param name="currentDevices">List of devices now.</param>
        /// <param name="previousDevices">List of devices last time.</param>
        /// <param name="addedDevices">List of devices added.</param>
        /// <param name="removedDevices">List of devices removed.</param>
        /// <returns>True if there are changes, false if not.</returns>
        private bool FindDeviceDifferences(
            List<UsbDeviceInformation> currentDevices, 
            List<UsbDeviceInformation> previousDevices,
            out List<UsbDeviceInformation> addedDevices,
            out List<UsbDeviceInformation> removedDevices)
        {
            // Example: previous [A, B] and current [B, C] give added [C] and removed [A], and the
            // method returns true. Matching uses Matches, so identity is whatever that compares,
            // not reference equality.
            addedDevices = new List<UsbDeviceInformation>();
            removedDevices = new List<UsbDeviceInformation>();

            if (currentDevices.Count > 0)
            {
                if (previousDevices.Count > 0)
                {
                    // This is n algorithm by which the current devices (the number of devices is
                    // fairly small and never changes) are compared to the list from the last
                    // time the background scan took place.  We note if the device is already 
                    // here.  Then we detect devices that were previously there but are not there.
                    // New devices are then anothr matter - they are undoubtably in the new
                    // current list so we do not have to worry about them cancelling out a previous
                    // entry.

                    var found = new bool[previousDevices.Count];
                    foreach (var device in currentDevices)
                    {
                        bool deviceFound = false;
                        for (int index = 0; index < previousDevices.Count; index++)
                        {
                            if (previousDevices[index].Matches(device))
                            {
                                found[index] = true;
                                deviceFound = true;
                                break; // out of above for loop
                            }
                        }

                        if (!deviceFound)
                        {
                            // Then this is a new device.
                            addedDevices.Add(device);
                        }
                    }

                    for (int index = 0; index < previousDevices.Count; index++)
                    {
                        if (!found[index])
                        {
                            // Then we have a new removed device.
                            removedDevices.Add(previousDevices[index]);
                        }
                    }
                }
                else
                {
                    // Then all current devices must be new as there are no previous devices.
                    foreach (var device in currentDevices)
                    {
                        addedDevices.Add(device);
                    }
                }
            }
            else
            {
                if (previousDevices.Count > 0)
                {
                    // Then all previous devices are removed because there are no current devices.
                    foreach (var device in previousDevices)
                    {
                        removedDevices.Add(device);
                    }
                }
            }

            return addedDevices.Count > 0 || removedDevices.Count > 0;
        }

        /// <summary>
        /// Get the devices that match the class guid, vendor and product ids.
        /// </summary>
        /// <param name="deviceInfoSet">Device Information Set.</param>
        /// <param name="classId">The guid for the device class.</param>
        /// <param name="requiredVendorId">Primant vendor identifier if any</param>
        /// <param name="requiredProductIds">List of product ids.</param>
        /// <returns>List of devices.</returns>
        private List<UsbDeviceInformation> GetDevices(IntPtr deviceInfoSet,
            Guid classId, 
            uint requiredVendorId, 
            List<uint> requiredProductIds)
        {
            // Enumerates interface indexes from 0 until the call fails. Any failure ends the loop;
            // only errors other than "no more items" are reported.
            uint memberIndex = 0;
            bool moreItems = false;
            var deviceInterfaceData = new NativeMethods.SP_DEVICE_INTERFACE_DATA();

            var usbDevicespathNames = new string[128];

            var devices = new List<UsbDeviceInformation>();

            do
            {
                // cbSize must hold the structure size before every enumeration call.
                deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);
                var result = NativeMethods.SetupDiEnumDeviceInterfaces(
                    deviceInfoSet,
                    IntPtr.Zero,
                    ref classId,
                    memberIndex,
                    ref deviceInterfaceData);

                if (!result)
                {
                    // Get last error.
                    moreItems = true;

                    int lastError = Marshal.GetLastWin32Error();

                    // Last item returns no error and result is false
                    if (lastError != NativeMethods.ErrorSuccess &&
                        lastError != NativeMethods.ErrorNoMoreItems)
                    {
                        NotifyError((ushort)AppNotifyCodes.UsbEnumerateError,
                            ApiDebugging.ResultOfApiCall("SetupDiEnumDeviceInterfaces", " "));
                   }
                }
                else
                {
                    // Get device information to check id.
                    var singledevicePathName = string.Empty;
                    var errorFromCall = string.Empty;
                    var resultOk = GetDeviceInformation(
                        deviceInfoSet,
                        ref deviceInterfaceData,
                        out singledevicePathName,
                        out errorFromCall);
                    if (resultOk)
                    {
                        if (singledevicePathName != null)
                        {
                            usbDevicespathNames[memberIndex] = singledevicePathName;
                            var deviceInformation = 
                                MakeUsbDeviceInformation(singledevicePathName, classId, requiredVendorId, requiredProductIds);
                            if (deviceInformation != null)
                            {
                                devices.Add(deviceInformation);
                            }
                        }
                    }
                    else
                    {
                        NotifyError((ushort)AppNotifyCodes.UsbDeviceInfoError, errorFromCall);
                    }
                }

                memberIndex++;
            }
            while (moreItems == false);

            return devices;
        }


        private UsbDeviceInformation MakeUsbDeviceInformation(string singledevicePathName, Guid classId, uint requiredVendorId, List<uint> requiredProductIds)
        {
            UsbDeviceInformation deviceInformation = null;

            var parts = singledevicePathName.Split('#');
            if (parts.Length >= 4)
            {
                var ids = parts[1].Split('&');
                if (ids.Length >= 2)
                {
                    if (GetIdHexValue(ids[0], "vid_", out int vendorValue))
                    {
                        // A required vendor id of 0 never matches.
                        if (requiredVendorId > 0 && vendorValue == requiredVendorId)
                        {
                            if (GetIdHexValue(ids[1], "pid_", out int productValue))
                            {
                                // The parsed product id is cast to uint for the lookup, so only
                                // exact ids in the list match.
                                if (requiredProductIds != null && requiredProductIds.Contains((uint)productValue))
                                {
                                    deviceInformation = new UsbDeviceInformation
                                    {
                                        ClassId = classId,
                                        VendorId = vendorValue,
                                        ProductId = productValue,
                                        SerialNumber = parts[2]
                                    };
                                }
                            }
                        }
                    }
                }
            }

            return deviceInformation;
        }

        // Device Information 
        /// <summary>
        /// Obtain information on the device.
        /// </summary>
        /// <param name="deviceInfoSet">Device Information Set.</param>
        /// <param name="deviceInterfaceData">Device Interface Data.</param>
        /// <param name="devicePathName">Device Path Name.</param>
        /// <param name="errorMessage">Error message if device not obtained.</param>
        /// <returns>True if success, false if not.  Error message set by reference.</returns>
        private bool GetDeviceInformation(
            IntPtr deviceInfoSet,
            ref NativeMethods.SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
            out string devicePathName,
            out string errorMessage)
        {
            int bufferSize = 0;
            errorMessage = string.Empty;
            devicePathName = string.Empty;

            bool success = false;
            // First call passes no buffer only to learn the required size. It is expected to fail
            // with "insufficient buffer", and that counts as success here.
            success = NativeMethods.SetupDiGetDeviceInterfaceDetail(
                deviceInfoSet,
                ref deviceInterfaceData,
                IntPtr.Zero,
                0,
                ref bufferSize,
                IntPtr.Zero);

            string sizeOrData = "Get Size";
            int lastError = Marshal.GetLastWin32Error();
            if (success || lastError == NativeMethods.ErrorInsufficientBuffer)
            {
                var detailDataBuffer = Marshal.AllocHGlobal(bufferSize);

                // See TAGE-396
                // cbSize is the size of the fixed part, which on full x64 builds of our app is 8,
                // on x86 and SYSWOW64 (other winfows control panel apps is 5 on ansi file systems, 6 on unicode file systems.
                int cbSize = (IntPtr.Size == 8) ? 8 : (4 + Marshal.SystemDefaultCharSize);
                Marshal.WriteInt32(detailDataBuffer, cbSize);

                success = NativeMethods.SetupDiGetDeviceInterfaceDetail(
                    deviceInfoSet,
                    ref deviceInterfaceData,
                    detailDataBuffer,
                    bufferSize,
                    ref bufferSize,
                    IntPtr.Zero);

                sizeOrData = "Get Data";

                if (success)
                {
                    // The path string starts right after the 4-byte cbSize field.
                    var pDevicePathName = IntPtr.Add(detailDataBuffer, 4);
                    devicePathName = Marshal.PtrToStringAuto(pDevicePathName);
                }

                // Freed whether or not the second call succeeded.
                Marshal.FreeHGlobal(detailDataBuffer);
            }

            if (!success)
            {
                // sizeOrData records which of the two calls failed.
                errorMessage = ApiDebugging.ResultOfApiCall((String.Format("SetupDiGetDeviceInterfaceDetail - {0}: ", sizeOrData)), "\n");
            }

            return success;
        }


        private void NotifyError(ushort notificationCode, string message)
        {
            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                notificationCode,
                String.Format(Resources.UsbFindError, message));
        }

        /// <summary>
        /// Used to report the changes.
        /// </summary>
        private class DeviceChangeInformation
        {
            public List<UsbDeviceInformation> AddedDevices { get; set; }

            public List<UsbDeviceInformation> RemovedDevices { get; set; }
        }
    }
}
