using System.IO;
using System.Text;

using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// This class replaces BinaryFormatter. It is designed to perform only the serialization necessary for saving from one version of
    /// the application to a subsequent version. Data outside of meta-data must implement interfaces to be serialized. This avoids a
    /// lot of issues with BinaryFormatter, including the need to add specific serialization attributes and functions for .Net
    /// classes.
    /// 
    /// Backward Compatibility (BC) - the ability of a newer application executable to read a file created by an older application executable.
    /// Forward Compablitility (FC) - the ability of an older application executable to read a file created by a newer application executable.
    /// 
    /// Backword Compatiblity - Support backwards compatibility in this class is achieved through the versioning of classes.
    /// Forward Compatiblity - This class only supports "reasonable" data loss due to new classes/members in newer versions.
    /// 
    /// NOTE: Obviously this class cannot have inheritance because we can't specify new types in other class libraries
    /// from this one. If a derived class is to be serialized, it must define its own FastSerialize/FastDeserialize functions
    /// and map them into the same byte stream as the base class.
    /// </summary>
    public sealed class FastBinaryFormatter
    {
        /// <summary>
        /// Serialize a data object.
        /// </summary>
        /// <param name="stream">The stream to write the data to.</param>
        /// <param name="instance">The instance being serialized.</param>
        public void FastSerialize(Stream stream, IWritable instance, object o)
        {
            CheckParameter.ForNull(stream, "stream");
            CheckParameter.ForNull(instance, "instance");

            using (BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, true))
            {
                using (LegacyTriFileFormatWriter fw = new LegacyTriFileFormatWriter(writer, true))
                {
                    instance.Write(fw, o);
                }
            }
        }

        public bool FastDeserialize(Stream stream, ILegacyFormatReadable instance,
                                    IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(stream, "stream");
            CheckParameter.ForNull(instance, "instance");

            bool retVal;
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.UTF8, true))
            {
                retVal = instance.Read(reader, log, o);
            }
            return retVal;
        }

        public bool FastDeserialize(Stream stream, ILegacyFormatReadable instance, object o = null)
        {
            CheckParameter.ForNull(stream, "stream");
            CheckParameter.ForNull(instance, "instance");

            return FastDeserialize(stream, instance, null, o);
        }
    }
}
