/*
 * Declares the field keys, interned under the ComPortDescriptor namespace, that serial-port
 * descriptor dictionaries use for the port name, path and friendly name.
 */
using Immutable2;

namespace CalroVex.Common.General
{
    public static class ComPortDescriptorFields
    {
        public const string Namespace = "ComPortDescriptor";

        public static readonly Field<string> PortName = new Field<string>(Keyword.Intern(Namespace, "PortName"));

        public static readonly Field<string> Path = new Field<string>(Keyword.Intern(Namespace, "Path"));

        public static readonly Field<string> FriendlyName = new Field<string>(Keyword.Intern(Namespace, "FriendlyName"));
    }
}
