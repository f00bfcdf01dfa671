using System;
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Provides the common interface to updating a Firmware to/from Instrumentar
    /// </summary>
    public interface IFirmwareUpdateHandler
    {
        #region Events & Properties

        /// <summary>
        /// Status holds the latest state; subscribe before calling Update so that early changes are
        /// seen.
        /// </summary>
        event EventHandler<FirmwareUpdateEventArgs> StatusChanged;

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        FirmwareUpdateState Status { get; }

        /// <summary>
        /// Read this together with Status to explain why an update stopped.
        /// </summary>
        ActualCommsError FailReason { get; }

        /// <summary>
        /// Gets the minimum firmware version.
        /// </summary>
        /// <value>The minimum firmware version.</value>
        int MinimumFirmwareVersion { get; }

        /// <summary>
        /// Gets the desired firmware version.
        /// </summary>
        /// <value>The desired firmware version.</value>
        int DesiredFirmwareVersion { get; }

        /// <summary>
        /// This is settable, so the touchscreen target can be assigned before UpdateTouchscreen is
        /// called.
        /// </summary>
        ArTouchscreen Touchscreen { get; set; }

        /// <summary>
        /// This version is a string, unlike the int firmware versions. Ordinal string order puts
        /// "2.10" before "2.9", so use HasTouchscreenUpdate rather than comparing strings.
        /// </summary>
        string NewTouchscreenVersion { get; }

        /// <summary>
        /// Returns true if the new touchscreen version is higher than the current version in the instrument
        /// </summary>
        bool HasTouchscreenUpdate{ get; }

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        /// <value>The instrument.</value>
        IInstrumentAr Instrument { get; }

        /// <summary>
        /// Gets the firmware path.
        /// </summary>
        /// <value>The firmware path.</value>
        string FirmwarePath { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieves a list of available firmware versions.
        /// </summary>
        /// <returns>
        /// A list of available firmware versions.
        /// </returns>
        ReadOnlyCollection<int> GetAvailableVersions();

        /// <summary>
        /// Updates to the specified firmware version.
        /// </summary>
        /// <param name="version">The firmware version.</param>
        void Update(int version);

        /// <summary>
        /// Unlike Update, this method takes no version argument.
        /// </summary>
        void UpdateTouchscreen();

        void CheckStoredSmartSwapSerialNumber();

        #endregion
    }
}
