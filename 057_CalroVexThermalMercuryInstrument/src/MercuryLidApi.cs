/*
 * Holds the user temperature limits for the lid, in degrees Celsius, and numbers the lid kinds. As
 * const fields, the limits are copied into each caller at build time.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public static class MercuryLidFirmwareTemperatureLimits
    {
        public const float MinUserTempC = -180;
        public const float StandardLidMaxUserTempC = 400;
        public const float DefaultLidMaxUserTempC = 725;
    }

    public enum MercuryLidTypeEnum
    {
        InvalidLidType = 0,
        StandardLid = 1,
        HighTempLid = 2,
        CoinCellLid = 3,
        CoinCellECALid = 4,
        LastLidType = 5,
        Unknown = 6,
        UnSet = 7,
        Ceramic = 8,
        Large = 9,
        Pogo84 = 10,
        Rhplated = 11,
        StandardBolted = 12,
    }
}
