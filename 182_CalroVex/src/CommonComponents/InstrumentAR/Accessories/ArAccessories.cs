/*
 * Builds and drives the set of hardware accessory objects an AR instrument offers, chosen once in
 * the constructor from the instrument's capability checks. The list order fixed there is the order
 * every fan-out method visits the accessories in, and the order that decides which one wins a
 * lookup. Run-time calls, such as data configuration, value storage, end-of-run handling and
 * refresh control, are passed to each accessory or to those that implement an extra interface. USB
 * plug and unplug messages enter through OnDeviceChange, go to a UsbMonitor, and come back as
 * DevicesChanged, which is turned into the DeviceChanged event. Accessory status and value events
 * are moved onto the UI thread before DeviceChanged or DeviceValuesChanged is raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology;
using CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    public class ArAccessories : IArAccessories, IArAccessoriesInternal, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Every accessory the instrument supports, in constructor order; all loops and Find
        /// lookups below rely on this order, so the USB dielectric bridge is always seen before the
        /// serial port one.
        /// </summary>
        private readonly List<IArAccessoryInternal> _accessories;
        /// <summary>
        /// Starts empty with a capacity of nine, so its Count is zero until items are added;
        /// SetSelectedAccessory checks indexes against that Count.
        /// </summary>
        private readonly List<IArAccessoryInternal> _selectedAccessories = new List<IArAccessoryInternal>(9);
        /// <summary>
        /// Accessory types the instrument reports as supported, always starting with None; the
        /// serial port dielectric bridge adds no entry of its own because Dielectric is already
        /// listed.
        /// </summary>
        private readonly List<ArAccessoryType> _supportedAccessoryTypes;
        private bool _alreadyDisposed;

        #endregion Private Fields

        #region Private Properties

        /// <summary>
        /// Created only when the dielectric capability is present; the members that use it treat
        /// null as "no USB monitoring".
        /// </summary>
        private UsbMonitor UsbMonitor
        {
            get;
            set;
        }

        private ArInstrument Instrument
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Each capability check adds an accessory and its type and subscribes to the accessory's
        /// events, so the events only reach this object for accessories created here.
        /// </summary>
        public ArAccessories(ArInstrument instrument)
        {
            Instrument = instrument;
            _accessories = new List<IArAccessoryInternal>();

            // Set only in the dielectric branch, so the UsbMonitor exists only for instruments
            // with that capability.
            bool usbUsed = false;
            _supportedAccessoryTypes = new List<ArAccessoryType> { ArAccessoryType.None };
            if (Instrument.Supports(InstrumentCapability.Dielectric))
            {
                // The USB dielectric bridge is not subscribed to StatusChanged here, unlike the
                // accessories added below.
                DielectricBridge usbDevice = new DielectricBridge();
                _accessories.Add(usbDevice);
                _supportedAccessoryTypes.Add(ArAccessoryType.Dielectric);
                usbUsed = true;

                SerialPortDielectricBridge serialPort = new SerialPortDielectricBridge();
                serialPort.StatusChanged += AccessoryStatusChanged;
                _accessories.Add(serialPort);
            }
            if (Instrument.Supports(InstrumentCapability.ElectroRheology))
            {
                ElectroRheologyAccessory usbDevice = new ElectroRheologyAccessory();
                usbDevice.StatusChanged += AccessoryStatusChanged;
                _accessories.Add(usbDevice);
                _supportedAccessoryTypes.Add(ArAccessoryType.ElectroRheology);
            }
            if (Instrument.Supports(InstrumentCapability.MagnetoRheology))
            {
                MagnetoRheologyAccessory usbDevice = new MagnetoRheologyAccessory(instrument);
                usbDevice.StatusChanged += AccessoryStatusChanged;
                _accessories.Add(usbDevice);
                _supportedAccessoryTypes.Add(ArAccessoryType.MagnetoRheology);
            }
            if (Instrument.Supports(InstrumentCapability.Microscope))
            {
                CommonComponents.InstrumentAR.Accessories.Microscope.MicroscopeAccessory usbDevice = new CommonComponents.InstrumentAR.Accessories.Microscope.MicroscopeAccessory(instrument);
                usbDevice.StatusChanged += AccessoryStatusChanged;
                usbDevice.ValuesChanged += AccessoryValuesChanged;
                _accessories.Add(usbDevice);
                _supportedAccessoryTypes.Add(ArAccessoryType.Microscope);
            }
            if (Instrument.Supports(InstrumentCapability.Humidity))
            {
                CommonComponents.InstrumentAR.Accessories.Humidity.HumidityAccessory usbDevice = new CommonComponents.InstrumentAR.Accessories.Humidity.HumidityAccessory(instrument);
                usbDevice.StatusChanged += AccessoryStatusChanged;
                _accessories.Add(usbDevice);
                _supportedAccessoryTypes.Add(ArAccessoryType.Humidity);
            }
            if (Instrument.Supports(InstrumentCapability.InterfacialPump))
            {
                CommonComponents.InstrumentAR.Accessories.InterfacialPump.InterfacialPumpAccessory usbDevice = new CommonComponents.InstrumentAR.Accessories.InterfacialPump.InterfacialPumpAccessory(instrument);
                usbDevice.StatusChanged += AccessoryStatusChanged;
                usbDevice.ValuesChanged += AccessoryValuesChanged;
                _accessories.Add(usbDevice);
                _supportedAccessoryTypes.Add(ArAccessoryType.InterfacialPump);
            }
            if (Instrument.Supports(InstrumentCapability.Raman))
            {
                CommonComponents.InstrumentAR.Accessories.Raman.RamanAccessory usbDevice = new CommonComponents.InstrumentAR.Accessories.Raman.RamanAccessory(instrument);
                usbDevice.StatusChanged += AccessoryStatusChanged;
                _accessories.Add(usbDevice);
                _supportedAccessoryTypes.Add(ArAccessoryType.Raman);
            }
            if (usbUsed)
            {
                // Subscribed after every accessory has been added, so UsbMonitorDevicesChanged
                // always sees the full list.
                this.UsbMonitor = new UsbMonitor();
                this.UsbMonitor.DevicesChanged += UsbMonitorDevicesChanged;
            }
        }

        #endregion

        #region Public Events
        public event EventHandler<AccessoriesChangedEventArgs> DeviceChanged;
        public event EventHandler<AccessoryValuesChangedEventArgs> DeviceValuesChanged;

        #endregion

        #region Public Properties

        public ArAccessoryType ActiveHardwareType { get; set; }

        public ReadOnlyCollection<IArAccessory> Accessories
        {
            get
            {
                // Builds a fresh copy on each call, so callers can't change the internal list, and
                // a caller looping over the result is not affected if the internal list changes.
                List<IArAccessory> accessories = new List<IArAccessory>();
                if (_accessories != null)
                {
                    foreach (IArAccessoryInternal accessory in _accessories)
                    {
                        accessories.Add(accessory);
                    }
                }
                return new ReadOnlyCollection<IArAccessory>(accessories);
            }
        }

        public ReadOnlyCollection<ArAccessoryType> SupportedAccessoryTypes
        {
            get
            {
                // Wraps the live list rather than a copy, so the returned view shows the list's
                // current contents.
                return new ReadOnlyCollection<ArAccessoryType>(_supportedAccessoryTypes);
            }
        }

        public bool AnyActiveAccessories
        {
            get
            {
                // Stays false when the list is empty; the loop stops at the first accessory whose
                // DeviceAvailable is true.
                bool result = false;

                foreach (IArAccessoryInternal accessory in _accessories)
                {
                    if (accessory.DeviceAvailable)
                    {
                        //If any accessory is available , then we have an active accessory
                        result = true;
                        break;
                    }
                }
                return result;
            }
        }

        public bool FirstScanCompleted
        {
            get
            {
                // False when there is no UsbMonitor, which happens on instruments without the
                // dielectric capability.
                return (this.UsbMonitor != null && this.UsbMonitor.FirstScanCompleted);
            }
        }

        #endregion



        #region Public Static Methods

        public static string FormatValue(Guid variableId, int value)
        {
            // Returns an empty string when the variable id is unknown to the VariablesManager,
            // instead of throwing.
            string result = string.Empty;
            IVariableDisplay descriptor = VariablesManager.Instance.FindVariable(variableId);
            if (descriptor != null)
            {
                result = descriptor.Format(value, ApplicationHelper.VariablesHandler.VariablePreferences);
            }
            return result;
        }

        #endregion

        #region Public Methods

        //WARNING: BlockingOperation . 

        public void OnDeviceChange(ref Message message)
        {
            // Passes window device-change messages to the UsbMonitor, which may later raise
            // DevicesChanged; it does nothing when no monitor was created.
            if (this.UsbMonitor != null)
            {
                this.UsbMonitor.OnMessage(ref message);
            }
        }


        public bool CanPerformStep(IProcedure step, ArInstrument instrument, out string message, out UInt16 notificationCode, out bool stepNeedsAccessory)
        {
            // The out values are reset first, so they are empty and zero whenever no accessory
            // needs the step.
            message = string.Empty;
            notificationCode = 0;
            stepNeedsAccessory = false;
            // A deferred LINQ query: StepNeedsAccessory runs as the loop below advances, in list
            // order, and stops being called once an accessory returns true.
            var ordering = from x in _accessories where x.StepNeedsAccessory((ProcedureType)step.ProcedureType, step.RampType) select x;
            foreach (IArAccessoryInternal accessory in ordering)
            {
                // Each accessory that can't perform the step overwrites message and
                // notificationCode, so on failure the caller gets the last accessory's reason.
                // Example: USB and serial bridges both need the step; USB fails, serial succeeds,
                // so the result is true and the outputs come from the serial bridge.
                stepNeedsAccessory = true;
                if (accessory.CanPerformStep(step, instrument, out message, out notificationCode))
                {
                    //Checking started run means that an accessory needed for the run is available
                    return true;
                }
            }
            // True when no accessory claimed the step; false when at least one claimed it and none
            // could perform it.
            return stepNeedsAccessory ? false : true;
        }
        public bool AllowMultipleSteps(ProcedureType procedureType, int rampType, out string message, out UInt16 notificationCode)
        {
            bool allowMultipleSteps = true;
            message = string.Empty;
            notificationCode = 0;
            // Only the first accessory that needs this procedure and ramp type decides; later ones
            // are never asked, and if none needs it the result is true with empty outputs.
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                if (accessory.StepNeedsAccessory(procedureType, rampType))
                {
                    allowMultipleSteps = accessory.AllowMultipleSteps(procedureType, rampType, out message, out notificationCode);
                    break;
                }
            }
            return allowMultipleSteps;
        }

        //WARNING: BlockingOperation . 
        public DataConfigureSettings ExtendDataConfigure(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail)
        {
            // The flags are passed along the chain: each comms accessory receives the result of
            // the one before it, so their changes add up in list order.
            DataConfigureSettings result = dataFlags;
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                IArCommsAccessory commsAccessory = accessory as IArCommsAccessory;
                if (commsAccessory != null)
                {
                    result = commsAccessory.ExtendDataConfigure(result, runTrail);
                }
            }
            return result;
        }

        public void StoreValuesIfRequired(ResultsMatrix results, int pointIndex, double elapsedTime, DateTime stepStartTime, ArInstrumentRunTrail runTrail, IArBlockData dataRecord, bool doConvertInstrumentValues = true)
        {
            // Every accessory is called, whether or not its device is available; each decides for
            // itself whether to store anything.
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                accessory.StoreValuesIfRequired(results, pointIndex, elapsedTime, stepStartTime, runTrail, dataRecord, doConvertInstrumentValues);
            }
        }

        public double AdjustValueToStore(double value, Guid variableId)
        {
            // The value is adjusted in turn by each accessory that implements IArAccessoryAdjust.
            // Example: 10.0 raised to 12.0 by the first reaches the second as 12.0.
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                IArAccessoryAdjust arAdjustAccessory = accessory as IArAccessoryAdjust;
                if (arAdjustAccessory != null)
                {
                    value = arAdjustAccessory.AdjustValueToStore(value, variableId);
                }
            }
            return value;
        }

        public ActualCommsError BeforeEndRun(IResultsFile resultsFile, ArInstrumentRunTrail runTrail)
        {
            ActualCommsError results = ActualCommsError.NoError;
            // Every accessory is called even after a failure, so each one gets its end-of-run
            // step; only the first error is kept. Example: if the second and third report errors,
            // the second's error is returned.
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                ActualCommsError result = accessory.BeforeEndRun(resultsFile, runTrail);
                if (results.IsNoError && !result.IsNoError)
                {
                    results = result;
                }
            }
            return results;
        }

        //WARNING: BlockingOperation . 
        public ActualCommsError OnEndRun(ArInstrumentRunTrail runTrail)
        {
            ActualCommsError results = ActualCommsError.NoError;
            // Same first-error-wins rule as BeforeEndRun: each accessory's OnEndRun still runs
            // after an earlier failure.
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                ActualCommsError result = accessory.OnEndRun(runTrail);
                if (results.IsNoError && !result.IsNoError)
                {
                    results = result;
                }
            }
            return results;
        }

        public void AddConnectionNotifications()
        {
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                // Only available USB accessories are reported: a connection error goes to the
                // instrument as a comms failure, otherwise an informational connected notice is
                // posted without a dialog.
                if (accessory.DeviceAvailable)
                {
                    IArUsbAccessory usbAccessory = accessory as IArUsbAccessory;
                    if (usbAccessory != null)
                    {
                        if (!usbAccessory.ConnectionError.IsNoError)
                        {
                            Instrument.NotifyCommsFailure(usbAccessory.ConnectionError);
                        }
                        else
                        {
                            UInt16 notificationCode;
                            string notificationMessage = accessory.GetDeviceConnectedNotification(out notificationCode);
                            MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Informational, notificationCode, notificationMessage);
                        }
                    }
                }
            }
        }

        public void EndBackgroundThreads()
        {
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                // Accessories with no available device are skipped and their EndBackgroundThread
                // is not called.
                if (accessory.DeviceAvailable)
                {
                    accessory.EndBackgroundThread();
                }
            }
        }

        //WARNING: BlockingOperation . 
        public void StartRefresh()
        {
            // Only accessories that implement IArCommsAccessory take part; each gets the owning
            // instrument so it can start its own refresh.
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                IArCommsAccessory commsAccessory = accessory as IArCommsAccessory;
                if (commsAccessory != null)
                {
                    commsAccessory.StartRefresh(Instrument);
                }
            }
        }

        //WARNING: BlockingOperation . 
        public void DisableOptionalBackgroundRefresh()
        {
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                IArCommsAccessory commsAccessory = accessory as IArCommsAccessory;
                if (commsAccessory != null)
                {
                    commsAccessory.DisableOptionalBackgroundRefresh(Instrument);
                }
            }
        }

        public IArAccessory GetSelectedAccessory(ArAccessoryType type)
        {
            // Prefers an available accessory of the type, so with two dielectric bridges the first
            // one that is present wins.
            IArAccessoryInternal result = _accessories.Find(x => (x.AccessoryType == type) && x.DeviceAvailable);
            if (result == null)
            {
                //Fall back to an unavailable accessory of the type if possible
                result = _accessories.Find(x => x.AccessoryType == type);
            }

            // Null only when no accessory of that type was created for this instrument.
            return result;
        }

        public IArAccessory GetSelectedAccessory(ArAccessoryType accessoryType, Rheology.AR.InstrumentAR.Accessories.DeviceProvider deviceProvider)
        {
            IArAccessoryInternal result = null;
            // Matches on type and device provider together, whether or not the device is
            // available; the first match in list order is returned, or null if none.
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                if (accessory.AccessoryType == accessoryType && accessory.DeviceProvider == deviceProvider)
                {
                    result = accessory;
                    break;
                }
            }
            return result;
        }

        public string GetAccessoryTypeName(ArAccessoryType type)
        {
            // Only None and Dielectric have their own names; every other type, including those
            // added in the constructor, maps to the unknown-type resource.
            switch (type)
            {
                case ArAccessoryType.None: return Resources.AccessoryTypeNone;
                case ArAccessoryType.Dielectric: return Resources.AccessoryTypeDielectric;
                default: return Resources.AccessoryTypeUnknown;
            }
        }

        public void StoreOptions(ScalarBucket scalarBucket)
        {
            // Each accessory writes its own options into the same scalar bucket, in list order.
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                accessory.StoreOptions(scalarBucket);
            }
        }

        public bool CanStartRun(bool isAutomated)
        {
            // Accessories without IArAccessoryCheck can't block a run; the first one that refuses
            // ends the loop with false, and the later ones are not asked.
            bool result = true;
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                IArAccessoryCheck accCheck = accessory as IArAccessoryCheck;
                if (accCheck != null)
                {
                    if (!accCheck.CanStartRun(isAutomated))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        #endregion Public Methods


        /// <summary>
        /// Gets a list of variables that the accessories require to decide whether to terminate and continue a step
        /// </summary>
        public List<Guid> GetStepTerminationVariables()
        {
            // Ids from all step-termination accessories are joined in list order; duplicates are
            // not removed, and the list is empty when none apply.
            List<Guid> ids = new List<Guid>();
            foreach (IArAccessoryInternal accessory in _accessories)
            {
                IArAccessoryStepTermination stepTermination = accessory as IArAccessoryStepTermination;
                if (stepTermination != null)
                {
                    List<Guid> accessoryIds = stepTermination.GetStepTerminationVariables();
                    if (accessoryIds.Count > 0)
                    {
                        ids.AddRange(accessoryIds);
                    }
                }
            }
            return ids;
        }


        public void SetSelectedAccessory(ArAccessoryType type, IArAccessoryInternal selection)
        {
            // Uses the enum's integer value as the slot index; index zero (None) is never stored,
            // and the slot must already exist within the list's current Count.
            int index = (int)type;
            if (index > 0 && index < _selectedAccessories.Count)
            {
                // Only accessories owned by this object can be selected; any other instance is
                // ignored without an error.
                if (_accessories.Contains(selection))
                {
                    _selectedAccessories[index] = selection;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Perform resource cleanup
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the accessories, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private Methods and Events

        private void UsbMonitorDevicesChanged(object sender, EventArgs e)
        {
            if (this.UsbMonitor != null)
            {
                // Read once so that every USB accessory is shown the same added and removed sets
                // for this change.
                ReadOnlyCollection<UsbDeviceInformation> added = this.UsbMonitor.AddedDevices;
                ReadOnlyCollection<UsbDeviceInformation> removed = this.UsbMonitor.RemovedDevices;
                bool somethingFound = false;
                List<ArAccessoryType> addedAccessories = new List<ArAccessoryType>();
                List<ArAccessoryType> removedAccessories = new List<ArAccessoryType>();
                foreach (IArAccessory accessory in this.Accessories)
                {
                    IArUsbAccessory usbAccessory = accessory as IArUsbAccessory;
                    if (usbAccessory != null)
                    {
                        // The returned value is a flag set, so one call can report both an
                        // addition and a removal, and the type then appears in both lists.
                        ArAccessoryDeviceChangeType changeResult = usbAccessory.OnDevicesChanged(added, removed);
                        if (changeResult != ArAccessoryDeviceChangeType.None)
                        {
                            if ((changeResult & ArAccessoryDeviceChangeType.DeviceAdded) != 0)
                            {
                                // An accessory whose connection failed is reported as a comms
                                // failure and left out of the added list, but somethingFound below
                                // is still set, so DeviceChanged is still raised.
                                if (!usbAccessory.ConnectionError.IsNoError)
                                {
                                    Instrument.NotifyCommsFailure(usbAccessory.ConnectionError);
                                }
                                else
                                {
                                    addedAccessories.Add(accessory.AccessoryType);
                                    // Before startup the type is still recorded in the added list;
                                    // only the user notification is held back.
                                    if (Instrument.AfterStartup)
                                    {
                                        //Don't notify of device connected until after the instrument has started as we don't
                                        //want messages generated about things already connected during startup!
                                        UInt16 notificationCode;
                                        string notificationMessage = accessory.GetDeviceConnectedNotification(out notificationCode);
                                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Informational, notificationCode, notificationMessage);
                                    }
                                }
                            }
                            if ((changeResult & ArAccessoryDeviceChangeType.DeviceRemoved) != 0)
                            {
                                removedAccessories.Add(accessory.AccessoryType);
                                // Unlike additions, a removed type is always recorded, with no
                                // connection-error check.
                                if (Instrument.AfterStartup)
                                {
                                    UInt16 notificationCode;
                                    string notificationMessage = accessory.GetDeviceDisconnectedNotification(out notificationCode);
                                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Informational, notificationCode, notificationMessage);
                                }
                            }
                            somethingFound = true;
                        }
                    }
                }
                // DeviceChanged is raised at most once per USB change, and only when some
                // accessory reported a change.
                if (somethingFound)
                {
                    OnDeviceChanged(addedAccessories, removedAccessories);
                }
            }
        }

        private void OnDeviceChanged(List<ArAccessoryType> addedAccessories, List<ArAccessoryType> removedAccessories)
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the check and the call can't cause a null call.
            EventHandler<AccessoriesChangedEventArgs> handler = DeviceChanged;
            if (handler != null)
            {
                handler(this, new AccessoriesChangedEventArgs { AddedAccessories = addedAccessories, RemovedAccessories = removedAccessories });
            }
        }

        /// <summary>
        /// Matches the single-accessory overloads so they can be queued to the UI thread through
        /// BeginInvokeForUI.
        /// </summary>
        private delegate void DeviceChangedDelegate(IArAccessory accessory);

        /// <summary>
        /// Senders that are not IArAccessory are ignored. From a worker thread the call is queued
        /// asynchronously to the UI thread, so DeviceChanged may be raised after this method
        /// returns.
        /// </summary>
        private void AccessoryStatusChanged(object sender, EventArgs e)
        {
            IArAccessory accessory = sender as IArAccessory;
            if (accessory != null)
            {
                if (App.InvokeRequiredForUI)
                {
                    App.BeginInvokeForUI(new DeviceChangedDelegate(OnDeviceChanged), accessory);
                }
                else
                {
                    OnDeviceChanged(accessory);
                }
            }
        }

        private void OnDeviceChanged(IArAccessory accessory)
        {
            // A status change is reported as the accessory's type in the added list with an empty
            // removed list, so handlers see it the same way as a new connection.
            OnDeviceChanged(new List<ArAccessoryType> { accessory.AccessoryType }, new List<ArAccessoryType>());
        }

        /// <summary>
        /// Same thread handling as AccessoryStatusChanged; only the accessories that subscribed
        /// ValuesChanged in the constructor reach this method.
        /// </summary>
        private void AccessoryValuesChanged(object sender, EventArgs e)
        {
            IArAccessory accessory = sender as IArAccessory;
            if (accessory != null)
            {
                if (App.InvokeRequiredForUI)
                {
                    App.BeginInvokeForUI(new DeviceChangedDelegate(OnDeviceValuesChanged), accessory);
                }
                else
                {
                    OnDeviceValuesChanged(accessory);
                }
            }
        }

        private void OnDeviceValuesChanged(IArAccessory accessory)
        {
            EventHandler<AccessoryValuesChangedEventArgs> handler = DeviceValuesChanged;
            if (handler != null)
            {
                // The event args carry the accessory itself, not just its type, so handlers can
                // read its current values.
                handler(this, new AccessoryValuesChangedEventArgs { Accessory = accessory });
            }
        }

        private void Dispose(bool isDisposing)
        {
            // Makes repeated Dispose calls harmless; the flag is set even when isDisposing is
            // false.
            if (_alreadyDisposed) return;
            if (isDisposing)
            {
                foreach (IArAccessoryInternal accessory in _accessories)
                {
                    // Only accessories that implement IDisposable are disposed; the others are
                    // left as they are.
                    IDisposable disposable = accessory as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            _alreadyDisposed = true;
        }
        #endregion Private Methods and Events
    }
}
