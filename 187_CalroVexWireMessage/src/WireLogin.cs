using System;
using System.Collections.Generic;
using System.Net;

namespace CalroVex.WireMessage
{
    #region Enumerations
    /// <summary>
    /// Defines the login access/permissions.
    /// </summary>
    public enum RequestGrantLoginAccess
    {
        /// <summary>
        /// Used by remote clients that which to watch only.
        /// </summary>
        ViewOnlyUi = 1,

        /// <summary>
        /// Used by remote clients that which to control a local DMA.
        /// </summary>
        MasterUi = 2,

        /// <summary>
        /// Used by the Local client.
        /// </summary>
        LocalUi = 3,

       
        /// <summary>
        /// Values are cast to int and sent as 4 bytes, so the gap between 3 and 1000 has no effect
        /// on the layout.
        /// </summary>
        EngineerUi = 1000
    }

    /// <seealso cref="WireTypes"/>
    /// <seealso cref="WireCommand"/>
    #endregion
    public class WireLogin
    {
        #region Private Declarations

        /// <summary>
        /// The maximum size of the username field.
        /// </summary>
        private const int UserNameSize = 64;

        private string _userName;

        /// <summary>
        /// The maximum size of the machine field.
        /// </summary>
        private const int MachineNameSize = 64;

        private string _machineName;

        #endregion

        #region Public Read-Only Properties

        #region Login information

        /// <summary>
        /// Should only ever be a Login type.
        /// </summary>
        public WireTypes CommandId { get; private set; }

        /// <summary>
        /// The IP Address (v4 representation) of the client making the login request.
        /// </summary>
        public IPAddress ClientAddress { get; private set; }

        /// <summary>
        /// Requested user access.
        /// </summary>
        public RequestGrantLoginAccess RequestAccessId { get; private set; }



        /// <summary>
        /// The login message, built once by the constructor.
        /// </summary>
        public List<byte> ByteList { get; private set; }

        #region Documentation

        /// <remarks>Maximum size of user name is 63 chars + null-char = 64</remarks>
        #endregion
        public string UserName
        {
            get { return _userName; }
            // This keeps room for the terminating null in the 64-byte field. A null name throws
            // here.
            private set { _userName = value.Length > 63 ? value.Substring(0, 63) : value; }
        }

        #region Documentation

        /// <remarks>Maximum size of machine name is 63 chars + null-char = 64</remarks>
        #endregion
        public string MachineName
        {
            get { return _machineName; }
            private set { _machineName = value.Length > 63 ? value.Substring(0, 63) : value; }
        }

        #endregion


        #endregion

        #region Public Methods
        #region Documentation

        /// <seealso cref="WireLogin.MachineName"/>
        /// <seealso cref="WireLogin.UserName"/>
        /// <seealso cref="WireLogin.ToByteList"/>
        #endregion
        public WireLogin(WireTypes commandId, RequestGrantLoginAccess accessId, IPAddress clientAddress, string userName, string machineName)
        {
            CommandId = commandId;
            RequestAccessId = accessId;
            ClientAddress = clientAddress;
            // The names are trimmed by the setters before ToByteList encodes them.
            UserName = userName;
            MachineName = machineName;

            ByteList = ToByteList();
        }


        #region Documentation

        /// <seealso cref="WireLogin(WireTypes,RequestGrantLoginAccess,System.Net.IPAddress,string,string)"/>
        #endregion
        public List<byte> ToByteList()
        {
            List<byte> byteList = new List<byte>();

            // Both enums are sent as 4-byte ints in host byte order.
            byte[] wts = BitConverter.GetBytes((int)CommandId);
            byteList.AddRange(wts);

            byte[] reqAccess = BitConverter.GetBytes((int)RequestAccessId);
            byteList.AddRange(reqAccess);

            // An IPv4 address gives 4 bytes and an IPv6 address gives 16, so the offsets of the
            // name fields depend on the address family. A null address throws here.
            byte[] addrBytes = ClientAddress.GetAddressBytes();
            byteList.AddRange(addrBytes);

            // Array.Resize zero-fills up to 64 bytes. For example, the ASCII name "lab" becomes 3
            // bytes followed by 61 null bytes.
            byte[] userNameBytes = ToFixedField(UserName, UserNameSize);
            // pad any unused bytes
            Array.Resize(ref userNameBytes, UserNameSize);
            byteList.AddRange(userNameBytes);

            byte[] machineNameBytes = ToFixedField(MachineName, MachineNameSize);
            // Same fixed 64-byte null-padded field as the user name. With IPv4 the whole message
            // is 4 + 4 + 4 + 64 + 64 = 140 bytes.
            Array.Resize(ref machineNameBytes, MachineNameSize);
            byteList.AddRange(machineNameBytes);

            return byteList;
        }
        #endregion

        /// <summary>
        /// Encodes a name as UTF-8, keeping at most size - 1 bytes on a character boundary, and
        /// null-pads it to size bytes.
        /// </summary>
        private static byte[] ToFixedField(string value, int size)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
            int length = Math.Min(bytes.Length, size - 1);
            while (length > 0 && length < bytes.Length && (bytes[length] & 0xC0) == 0x80)
                length--;
            Array.Resize(ref bytes, length);
            Array.Resize(ref bytes, size);
            return bytes;
        }
    }
}
