/*
 * User levels numbered from Basic at 0 to Engineer at 5, with Unknown at 6.
 */
namespace CalroVex.Utils.Guardian.Legacy
{
    public enum LegacyGuardianUserLevelEnum
    {
        Basic = 0,
        Standard = 1,
        Advanced = 2,
        Administrator = 3,
        Service = 4,
        Engineer = 5,
        Unknown = 6
    }
}
