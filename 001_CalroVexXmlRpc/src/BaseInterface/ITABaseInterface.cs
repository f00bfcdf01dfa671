/*
 * Declares the server's remote contract as a single interface. Each method has a TAMethod
 * attribute whose RemoteName is the dotted wire name, with the C# name using an underscore in
 * place of the dot, and also a WCF OperationContract. A method added here should carry both
 * attributes, as its neighbours do. Login and logout handle the session, keepAlive and setTimeout
 * act on the client watchdog, and the other methods cover introspection and file transfer.
 */
using System.Xml.Serialization;


namespace CalroVex.XmlRpc.BaseInterface
{
    /// <summary>
    /// Base remote interface of the server: introspection, session, watchdog and file services.
    /// </summary>
     public interface ITABaseInterface 
        
    {
        #region Public Member Function

        /// <summary>
        /// The first five methods set only RemoteName on TAMethod, so Description,
        /// AllowIntrospection and MethodEncryption keep the attribute's defaults, unlike the last
        /// five methods, which set all of them.
        /// </summary>
        [TAMethod(RemoteName="system.methodList")]
        [System.ServiceModel.OperationContract]
            string[] system_methodList();

         [TAMethod(RemoteName="system.methodDefs")]
         [System.ServiceModel.OperationContract]
         object[] system_methodDefs(string MethodName);

        [TAMethod(RemoteName="system.methodInfo")]
        [System.ServiceModel.OperationContract]
        string system_methodInfo(string MethodName);

        [TAMethod(RemoteName="system.login")]
        [System.ServiceModel.OperationContract]
        TALoginReplyStruct system_login(TALoginStruct logStru);

        [TAMethod(RemoteName="system.logout")]
        [System.ServiceModel.OperationContract]
        bool system_logout(string sessionId);

        [TAMethod(RemoteName="system.keepAlive",
            Description = "Kick the XMLRPC client watchdog timer",
            AllowIntrospection = true,
            MethodEncryption = true)]
        [System.ServiceModel.OperationContract]
        int system_keepAlive();

        [TAMethod(RemoteName = "system.setTimeout",
            Description = "Set a new timout in Seconds for the XML-RPC client watchdog timer",
            AllowIntrospection = true,
            MethodEncryption = true)]
        [System.ServiceModel.OperationContract]
        int system_setTimeout(int seconds);

        [TAMethod(RemoteName = "system.getDataTypeSource",
             Description = "Get data definition text from the server.",
             AllowIntrospection = true,
             MethodEncryption = true)]
        [System.ServiceModel.OperationContract]
        string system_getDataTypeSource();

        [TAMethod(RemoteName = "system.saveFile",
             Description = "Save a file to the instrument current directory ",
             AllowIntrospection = true,
             MethodEncryption = true)]
        [System.ServiceModel.OperationContract]
        bool system_saveFile(string fileName, byte[] data, bool overritten, int offset);

        /// <summary>
        /// Offset and buffer size are int, so one call cannot reach file positions or request sizes
        /// beyond the Int32 range.
        /// </summary>
        [TAMethod(RemoteName = "system.fileXfer",
             Description = "Transfer file from server to client and use int for offset and buffer size",
             AllowIntrospection = true,
             MethodEncryption = true)]
        [System.ServiceModel.OperationContract]
        byte[] system_fileXfer(string filename, int sOffset, int sBuffsize);

        #endregion
    }

}
