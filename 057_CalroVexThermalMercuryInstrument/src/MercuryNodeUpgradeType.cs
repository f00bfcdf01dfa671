namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Unknown is 0 and is the default value.
    /// </summary>
    public enum MercuryNodeUpgradeType
    {
        Unknown = 0,
        Application = 1,
        Bootloader = 2,
        // Names the upgrade code uses: None is no type; the image formats are application images
        None = Unknown,
        Binary = Application,
        Version = Application,
        EUF = Application,
        UPGRADE_FLASH_1 = Application
    }
}
