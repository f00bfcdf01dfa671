using System;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Raised when an XML-RPC call to the instrument fails: a fault reply, malformed XML, a lost
    /// connection or a socket error. The numeric fault/socket code, where there is one, is kept in
    /// HResult.
    /// </summary>
    [Serializable]
    public class TAXmlRpcException : Exception
    {
        public TAXmlRpcException(string message)
            : base(message)
        {
        }

        public TAXmlRpcException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public TAXmlRpcException(int faultCode, string message)
            : this(faultCode, message, null)
        {
        }

        public TAXmlRpcException(int faultCode, string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = faultCode;
        }
    }
}
