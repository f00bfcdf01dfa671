/*
 * Event argument types: one carries the lists of accessory types that were added and removed, the
 * other carries the single accessory whose values changed.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    public class AccessoriesChangedEventArgs : EventArgs
    {
        public List<ArAccessoryType> AddedAccessories {get; set;}
        public List<ArAccessoryType> RemovedAccessories { get; set; }
    }

    public class AccessoryValuesChangedEventArgs : EventArgs
    {
        public IArAccessory Accessory { get; set; }
    }
}
