/*
 * Declares the remote system calls: introspection, login and logout, the client watchdog and file
 * transfer. Each TAMethod attribute gives the dotted name the call is sent under, and
 * OperationContract marks it as a service operation.
 */
using System.ServiceModel;
using CalroVex.XmlRpc;


namespace CalroVex.XmlRpc.BaseInterface
{
    public interface ITABaseInterface
    {
        [OperationContract]
        [TAMethod(RemoteName = "system.methodList")]
        string[] system_methodList();

        [OperationContract]
        [TAMethod(RemoteName = "system.methodDefs")]
        object[] system_methodDefs(string MethodName);

        [OperationContract]
        [TAMethod(RemoteName = "system.methodInfo")]
        string system_methodInfo(string MethodName);

        [OperationContract]
        [TAMethod(RemoteName = "system.login")]
        TALoginReplyStruct system_login(TALoginStruct logStru);

        /// <summary>
        /// Ends the session whose identifier came from system_login.
        /// </summary>
        [OperationContract]
        [TAMethod(RemoteName = "system.logout")]
        bool system_logout(string sessionId);

        /// <summary>
        /// Resets the client watchdog timer; system_setTimeout changes its period, in seconds.
        /// </summary>
        [OperationContract]
        [TAMethod(RemoteName = "system.keepAlive", Description = "Kick the XMLRPC client watchdog timer", AllowIntrospection = true, MethodEncryption = true)]
        int system_keepAlive();

        [OperationContract]
        [TAMethod(RemoteName = "system.setTimeout", Description = "Set a new timout in Seconds for the XML-RPC client watchdog timer", AllowIntrospection = true, MethodEncryption = true)]
        int system_setTimeout(int seconds);

        [OperationContract]
        [TAMethod(RemoteName = "system.getDataTypeSource", Description = "Get data definition text from the server.", AllowIntrospection = true, MethodEncryption = true)]
        string system_getDataTypeSource();

        /// <summary>
        /// Writes data at offset into the named file, with the flag choosing whether an existing
        /// file is overwritten.
        /// </summary>
        [OperationContract]
        [TAMethod(RemoteName = "system.saveFile", Description = "Save a file to the instrument current directory ", AllowIntrospection = true, MethodEncryption = true)]
        bool system_saveFile(string fileName, byte[] data, bool overritten, int offset);

        /// <summary>
        /// Returns up to sBuffsize bytes from sOffset. Program builds its service address on this
        /// remote name.
        /// </summary>
        [OperationContract]
        [TAMethod(RemoteName = "system.fileXfer", Description = "Transfer file from server to client and use int for offset and buffer size", AllowIntrospection = true, MethodEncryption = true)]
        byte[] system_fileXfer(string filename, int sOffset, int sBuffsize);
    }
}
