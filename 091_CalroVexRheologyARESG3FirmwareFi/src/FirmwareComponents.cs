namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared
{
    // This enumeration identifies each firmware component that a manifest can describe.
    public enum FirmwareComponents
    {
        /// <summary>
        /// Core is the first member, so it is the default value of this enum. The member order
        /// matches REQUIRED_COMPONENT_KEYS in ManifestV1Constants.
        /// </summary>
        Core,

        Touchscreen,

        PicPersonality,

        PicLowerPrtD,

        PicUpperPrtE,

        PicEnvEhpG,

        PicFcoPrtH,

        PicGpibI,

        PicPowerCtrlQ,

        PicSuperchargerCtrlR,

        PicFcoPhaseFireCtrlS,

        PicExtBox0J,

        PicExtBox1K,

        PicExtBox2L,

        PicExtBox3M
    }
}
