/*
 * Command and reply kinds for RheoGuide mode switching; GetState is an alias of CurrentMode, with
 * the value 2.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands
{
    #region RheoGuide Remote Controller
    public enum RheoGuideModeSwitchCommandType
    {
        SwitchMode = 1,
        CurrentMode = 2,
        ForceSwitchMode = 3,
        GetState = CurrentMode,
    }

    public enum RheoGuideModeSwitchResponseType
    {
        /// <summary>
        /// NA is 0, the default reply.
        /// </summary>
        NA = 0,
        Accepted = 1,
        Rejected = 2,
        FailedToSwitch = 3,
        NotAuthorized = 4
    }
    #endregion
}
