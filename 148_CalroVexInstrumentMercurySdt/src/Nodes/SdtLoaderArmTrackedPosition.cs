namespace CalroVex.InstrumentMercurySdt.Nodes;

/// <summary>
/// Enum representing the specific SDT Loader Arm position in relation to the Standard furnace.
/// </summary>
public enum SdtLoaderArmTrackedPosition
{
    /// <summary>
    /// Unknown Loader Arm Status.
    /// </summary>
    Unknown,

    /// <summary>
    /// The InTransit.
    /// </summary>
    InTransit,

    /// <summary>
    /// The AtTray.
    /// </summary>
    AtTray,

    /// <summary>
    /// The AtFurnace.
    /// </summary>
    AtFurnace
}
