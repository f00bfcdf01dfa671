/*
 * Holds firmware upgrade state: CheckForUpgrades returns a bool, Manifest and the string-keyed
 * ItemsToUpgrade give the versions involved, and Upgrading and IgnoreUpdates are flags callers can
 * set.
 */
namespace CalroVex.InstrumentMercury
{
    using System.Collections.Generic;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    public interface IUpgradeFirmware
    {
        #region Public Properties

        bool UpgradeIsAvailable { get; }
        bool Upgrading { get; set; }
        Dictionary<string, IMercuryNodeVersion> ItemsToUpgrade { get; }
        IMercuryFirmwareUpgradeManifest Manifest { get; }

        #endregion

        #region Public Methods

        bool CheckForUpgrades();

        bool IgnoreUpdates { get; set; }

        #endregion
    }
}
