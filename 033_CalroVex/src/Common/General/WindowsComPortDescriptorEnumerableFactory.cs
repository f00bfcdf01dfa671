/*
 * Lists serial ports by querying WMI's Win32_SerialPort class and turns each result into an
 * immutable dictionary holding its port name and its description as the friendly name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;

using Immutable2;

namespace CalroVex.Common.General
{
    using Descriptor = IImmutableDictionary;

    public sealed class WindowsComPortDescriptorEnumerableFactory : IComPortDescriptorEnumerableFactory
    {
        public IEnumerable<Descriptor> CreateComPortDescriptorsEnumerable()
        {
            using var searcher = new ManagementObjectSearcher("SELECT DeviceID, Description FROM Win32_SerialPort");

            // ToArray runs the query and builds every descriptor before the using declaration
            // disposes the searcher on return.
            return searcher.Get()
                           .Cast<ManagementObject>()
                           .Select(x => ImmutableDictionary.Empty.Associate(ComPortDescriptorFields.PortName.CreateEntry(x["DeviceId"].ToString()))
                                                        .Associate(ComPortDescriptorFields.FriendlyName.CreateEntry(x["Description"].ToString())))
                           .ToArray();
        }
    }
}
