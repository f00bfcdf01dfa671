using System;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Facts about the Windows version the application runs on.
    /// </summary>
    public static class iJeffHelper
    {
        /// <summary>
        /// True on Windows 7 (NT 6.1) and later.
        /// </summary>
        public static bool IsWindow7OrGreater
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 1);
            }
        }
    }
}
