/*
 * Data holder for a device's reported identity: major and minor version, name, build date and
 * time, file name, checksum and layout, each wrapped in a typed set.
 */
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Pertains to a specific instruments device capabilities
    /// </summary>
    public class Device : ExperimentBase
    {
        public TAIntSet MajorVersion;
        public TAIntSet MinorVersion;
        public TAStringSet DeviceName;
        public TAStringSet BuildDate;
        public TAStringSet BuildTime;
        public TAStringSet FileName;
        public TAIntSet CheckSum;
        public TAStringSet Layout;
    }
}
