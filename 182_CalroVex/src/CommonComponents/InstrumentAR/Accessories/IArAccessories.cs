/*
 * Exposes a set of accessories, the supported accessory types, and the accessory selected for each
 * ArAccessoryType. Callers pick an accessory with GetSelectedAccessory, either by type alone or
 * narrowed by a DeviceProvider, and subscribe to DeviceChanged and DeviceValuesChanged to hear
 * about updates. CanStartRun and GetStepTerminationVariables have the same signatures as the
 * per-accessory IArAccessoryCheck and IArAccessoryStepTermination contracts.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using CalroVex.CommonComponents.General;
    using CalroVex.Rheology.AR.InstrumentAR.Accessories;

    public interface IArAccessories
    {
        event EventHandler<AccessoriesChangedEventArgs> DeviceChanged;
        event EventHandler<AccessoryValuesChangedEventArgs> DeviceValuesChanged;

        ArAccessoryType ActiveHardwareType { get; set; }
        ReadOnlyCollection<IArAccessory> Accessories { get; }
        ReadOnlyCollection<ArAccessoryType> SupportedAccessoryTypes { get; }
        bool AnyActiveAccessories { get; }
        bool FirstScanCompleted { get; }
        IArAccessory GetSelectedAccessory(ArAccessoryType type);
        IArAccessory GetSelectedAccessory(ArAccessoryType accessoryType, DeviceProvider deviceProvider);
        string GetAccessoryTypeName(ArAccessoryType type);
        void StoreOptions(ScalarBucket scalarBucket);
        bool CanStartRun(bool isAutomated);
        List<Guid> GetStepTerminationVariables();
    }
}
