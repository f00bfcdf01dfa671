using Immutable2;
using System;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.DTACalibration
{
    /// <summary>
    /// View settings for the DTA calibration tab; they store no fields, only a header and footer.
    /// </summary>
    public sealed partial class
        TgaDtaCalSettings : AppViewSettingsBase
    {
    }
}
