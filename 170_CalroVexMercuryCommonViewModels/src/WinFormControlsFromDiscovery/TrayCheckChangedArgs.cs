using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using System;

namespace CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery
{
    /// <summary>
    /// Represents a <see cref="PanState"/> to be passed in an event notification.
    /// </summary>
    public class TrayCheckChangedArgs : EventArgs
    {
        /// <summary>
        /// Publically accessible <see cref="PanState"/> object.
        /// </summary>
        public PanState Item;
    }
}
