using System;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Base of the smart swap handlers of the AR variants: reads the serial number of the fitted
    /// geometry and tells listeners when the smart swap state changes.
    /// </summary>
    public abstract class SmartSwapHandlerBase : ArControlBase, Interfaces.ISmartSwap
    {
        /// <summary>
        /// Id of the scalar bucket that holds the smart swap control values.
        /// </summary>
        private static readonly Guid SmartSwapBucketGuid = new Guid("AB306060-CBE3-43E8-9465-E44295666E56");

        protected SmartSwapHandlerBase(ArInstrument instrument)
            : base(instrument, SmartSwapBucketGuid)
        {
        }

        /// <summary>
        /// Raised when the smart swap state, serial number or enable setting changed.
        /// </summary>
        public event EventHandler<SmartSwapEventArgs> SmartSwapChanged;

        /// <summary>
        /// While set, serial number changes reported by the instrument are not processed.
        /// </summary>
        public bool IgnoreEvents { get; set; }

        public abstract bool SmartSwapEnabled { get; set; }

        public abstract bool SupportsSmartSwap { get; }

        public abstract string Status { get; }

        public abstract string SerialNumberText { get; }

        public abstract bool CanViewGeometry { get; }

        public abstract void Initialize();

        public abstract ActualCommsError SendSmartSwapEnabled(CommsRequestFlags requestFlags);

        public abstract ActualCommsError InitializeSmartSwap(CommsRequestFlags requestFlags);

        public abstract ActualCommsError ReadSmartSwapSerialNumber(CommsRequestFlags flags, out long serialNumberRead);

        public abstract void CheckStoredSmartSwapSerialNumber();

        public abstract void ForceCreateGeometry();

        /// <summary>
        /// Switches smart swap detection off when it is on and on when it is off.
        /// </summary>
        public void ToggleSmartSwapEnabled()
        {
            SmartSwapEnabled = !SmartSwapEnabled;
        }

        protected void OnSmartSwapChanged()
        {
            SmartSwapChanged?.Invoke(this, new SmartSwapEventArgs());
        }
    }
}
