namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared
{
    // This is an enumerated definition representing all the possible states of a firmware version given its deviation
    // from an internal client version and some remote server version.  This comparison is done at the bitwise extent
    // for X.Y.Z.B to identify the absolute changes in firmware version and more importantly to identify what the
    // user settible action should be at this time.
    public enum UpdateStatus
    {
        // The client version and server version were identical.
        ClientSeverVersionEqual,

        // This client version was newer than the server version (thereby corrective behavior could be expected).
        ClientVersionNewer,

        // This server version was newer than the client version (thereby an expected firmware update should occur).
        ServerVersionNewer,

        // The client version was missing or broken.
        ClientVersionMissing,

        // The server version was missing or broken.
        ServerVersionMissing,

        // The client and server version were missing or broken.
        ClientAndServerVersionMissing
    }
}
