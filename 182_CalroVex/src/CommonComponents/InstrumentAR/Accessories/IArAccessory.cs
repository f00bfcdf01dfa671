/*
 * Describes one accessory: its name and serial number, its status with a StatusChanged event,
 * whether it is enabled and available, and its DeviceProvider. Limits are keyed by Guid, and the
 * ids listed in LimitsIds are the keys passed to GetLimitType and GetLimit.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using System;
    using System.Collections.ObjectModel;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Rheology.AR.InstrumentAR.Accessories;

    public interface IArAccessory
    {
        string Name { get; }
        string SerialNumber { get; }
        ArAccessoryState Status { get; }
        string StatusText { get; }
        event EventHandler StatusChanged;
        ArAccessoryType AccessoryType { get; }
        bool Enabled { get;}
        ReadOnlyCollection<Guid> LimitsIds { get; }
        bool DeviceAvailable { get; }
        LimitsRecord.LimitsFlags GetLimitType(Guid id);
        double GetLimit(Guid id, LimitCheck type);
        bool Matches(IArAccessory accessoryToMatch);
        /// <summary>
        /// Connect and disconnect messages each come with a numeric notification code returned
        /// through an out parameter.
        /// </summary>
        string GetDeviceConnectedNotification(out ushort notificationCode);
        string GetDeviceDisconnectedNotification(out ushort notificationCode);
        void StoreOptions(ScalarBucket scalarBucket);
        DeviceProvider DeviceProvider { get; }
    }
}
