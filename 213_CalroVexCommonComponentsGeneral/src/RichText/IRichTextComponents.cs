using System;
using System.Drawing.Printing;

namespace CalroVex.CommonComponents.General.RichText;

/// <summary>
/// Add initial black entry?
/// </summary>
public enum AddInitialBlackEntry
{
    /// <summary>
    /// Yes is 1 and No is 0, so these options cast directly to and from a bool-style integer.
    /// </summary>
    Yes = 1,
    No = 0
}

/// <summary>
/// Include formatting?
/// </summary>
public enum IncludeFormatting
{
    Yes = 1,
    No = 0
}

/// <summary>
/// Picture types
/// </summary>
public enum PictureType
{
    Unknown = 0,
    DeviceDependentBitmap = 1,
    DeviceIndependentBitmap = 2,
    TASymbol = 3
}

/// <summary>
/// The rich text processing states
/// </summary>
[Flags]
public enum RichTextProcessingStates
{
    /// <summary>
    /// The processing states are bit flags and can be combined, and Printing sits in a separate
    /// high bit.
    /// </summary>
    ColorInitializing = 0x00000001,
    FontInitializing = 0x00000002,
    SettingUpPicture = 0x00000004,
    Printing = 0x00010000
}

/// <summary>
/// Value expected?
/// </summary>
public enum ValueExpected
{
    Yes = 1,
    No = 0
}
