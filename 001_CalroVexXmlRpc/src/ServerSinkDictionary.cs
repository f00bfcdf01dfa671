#region Using directives

using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Messaging;
using System.Net.Sockets;
using CalroVex.XmlRpc.Properties;

#endregion

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Server sink for XML RPC .Net remoting.
    /// </summary>
    public class ServerSinkDictionary : BaseChannelSinkWithProperties, IServerChannelSink
    {
        private readonly IServerChannelSink nextSink;

        /// <summary>
        /// Initializes a new instance of the ServerSinkDictionary class.
        /// </summary>
        ///
        /// <param name="sink"> The next sink in the chain.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(
             System.Security.Permissions.SecurityAction.LinkDemand)]
        public ServerSinkDictionary(IServerChannelSink sink)
        {
            if(sink == null)
                throw new ArgumentNullException("sink");

            nextSink = sink;
        }

        /// <summary>
        /// Channel sink that precedes this sink in the sink chain.
        /// 
        ///<para> Description: Gets the next channel sink. </para>
        /// <value>
        /// The next sink chain.
        /// </value> 
        /// </summary> 
        public IServerChannelSink NextChannelSink
        {
            [System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
            get
            {
                return nextSink;
            }
        }

        /// <summary>
        /// Copy to.
        /// </summary>
        ///
        /// <param name="array"> Destination array to which to copy sink properties.</param>
        /// <param name="index"> The index at which to begin copying the sink properties.</param>
        public void CopyTo(BaseChannelSinkWithProperties[] array, int index)
        {
            Properties.CopyTo(array, index);
        }

        /// <summary>
        /// Asynchronously process response.
        /// </summary>
        ///
        /// <param name="sinkStack"> Stack on which the server sink entered its AsyncProcessResponse
        /// 						 method. This stack was passed as a sink previously through
        /// 						 IChannelReceiver.CreateSink or IChannel.CreateMessageSink.</param>
        /// <param name="state">     State object which the current server sink stored for itself when
        /// 						 it pushed itself on the stack during its ProcessMessage
        /// 						 invocation.</param>
        /// <param name="msg">       Response message holding results of processing the request message
        /// 						 received in the ProcessMessage invocation.</param>
        /// <param name="headers">   Headers used for the response message.</param>
        /// <param name="stream">    Stream used for the response message.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(
             System.Security.Permissions.SecurityAction.LinkDemand,
             Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack,
                                         object state,
                                         IMessage msg,
                                         ITransportHeaders headers,
                                         Stream stream)

        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the response stream.
        /// </summary>
        /// 
        /// <param name="sinkStack"> Stack on which the response is being sent. The server sink created by
        /// 						 the sink provider being used for the client-side presentation should use
        /// 						 the sinkStack to complete the processing of the response.</param>
        /// <param name="state">     State object which the current server sink stored for itself when it
        /// 						 pushed itself on the stack during its ProcessMessage invocation.</param>
        /// <param name="msg">       Response message holding results of processing the request message
        /// 						 received in the ProcessMessage invocation.</param>
        /// <param name="headers">   Headers to send with the response message.</param>
        /// 
        /// <returns>
        /// null - Currently not implmented. 
        /// </returns> 
        [System.Security.Permissions.SecurityPermissionAttribute(
             System.Security.Permissions.SecurityAction.LinkDemand,
             Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack,
                                        object state, IMessage msg, ITransportHeaders headers)
        {
            return null;
        }
        #region helpers
        /// <summary>
        /// Get the method to be called from the XML request stream.
        /// <para>The demand is that the name of the method token will not have dots inside; the .s will
        /// be replaced by _s for call purposes.</para>
        /// </summary>
        /// 
        /// <param name="reqStream">  The request stream.</param>
        /// <param name="serverType"> Type of the server.</param>
        /// <param name="encrypted">  The encrypted.</param>
        /// <param name="minfo">      The information about the minimum.</param>
        /// <param name="paramValues">The parameter values.</param>
        private static void getMethodFromXml(Stream     reqStream,
                                             Type       serverType,
                                             out bool   encrypted,
                                             out MethodInfo minfo,
                                             out object[]   paramValues)
        {
            minfo = null;
            paramValues = null;

            ArrayList paramTypes  = new ArrayList();
            ArrayList paramValues1 = new ArrayList();
            StreamReader stream   = new StreamReader(reqStream);
            string       methodXML   = stream.ReadToEnd();

            string trimmedXML = methodXML.TrimStart();
            encrypted = !(trimmedXML.StartsWith("<?xml", StringComparison.Ordinal) ||
                          trimmedXML.StartsWith("<methodCall", StringComparison.Ordinal));
            if(!encrypted)
                methodXML = trimmedXML;
            if(encrypted)
            {
                // key used in seeding the random number generator
                const string myKey      = "myStringKey";

                // Call the EncryptString function with FALSE to decrypt the string,
                // myKey as the key string to seed the random number generator
                // and the two seeds A and B.
                BrivoTo.EncryptString(false, ref methodXML, myKey, 1160873807, 12345);
            }

            var meth = new XmlDocument();
            meth.XmlResolver = null;
            meth.LoadXml(methodXML);

            // Get the root node
            XmlNode methCall = meth.SelectSingleNode("methodCall");
            if(methCall == null)
                throw new TAXmlRpcException(-1,Resources.ServerSinkDictionary_getMethodFromXml_Server_received_invalid_XML_content_or_missing_the__methodCall__element);

            XmlNode methName = methCall.SelectSingleNode("methodName");
            if(methName == null)
                throw new TAXmlRpcException(-1,Resources.ServerSinkDictionary_getMethodFromXml_Server_received_XML_RPC_content_missing_the__methodName__element);

            // Get the method from this type
            string strMethName = methName.FirstChild.Value;
            string newStr     = strMethName.Replace('.', '_');
            minfo = serverType.GetMethod(newStr);
            if (minfo == null) throw new ArgumentNullException("minfo", Resources.ServerDoesNoHaveTheMethod);

            ParameterInfo[] par =  minfo.GetParameters();

            XmlNode pars = methCall.SelectSingleNode("params");
            if(pars != null)
            {
                ParameterInfo[] types = minfo.GetParameters();
                if(pars.ChildNodes.Count > types.Length)
                    throw new TAXmlRpcException(-1, string.Format("Method '{0}' expects {1} parameter(s) but received {2}.", strMethName, types.Length, pars.ChildNodes.Count));
                for(int index = 0; index < pars.ChildNodes.Count; ++index)
                {
                    XmlNode par1 = pars.ChildNodes[index].SelectSingleNode("value");
                    if(par1 == null)
                        throw new TAXmlRpcException(-1, string.Format(Resources.ServerSinkDictionary_getMethodFromXml_Server_received_XML_RPC_content_missing_the__0__s__value__element, pars.Name));

                    var type = BrivoTo.GetTypeFromXmlNode(par1.FirstChild, par1.FirstChild.Name, types[index].ParameterType);
                    if(type != null)
                    {
                        var param = BrivoTo.MapValueToObj(par1.FirstChild, type, par[index]);
                        paramValues1.Add(param);
                        paramTypes.Add(type);
                    }
                }
                paramValues = paramValues1.ToArray();
            }
        } // End: getMethodFromXml

        /// <summary>
        /// The process XML request.
        /// </summary>
        ///
        /// <param name="sinkStack">     The sink stack.</param>
        /// <param name="requestMsg">    Request message.</param>
        /// <param name="requestHeaders">Request headers.</param>
        /// <param name="requestStream"> Request stream.</param>
        /// <param name="responseMsg">   Response message.</param>
        /// <param name="responseHeaders">Response headers.</param>
        /// <param name="responseStream">Response stream.</param>
        ///
        /// <returns>
        /// The process XML request.
        /// </returns>
        [System.Security.Permissions.SecurityPermissionAttribute(
             System.Security.Permissions.SecurityAction.LinkDemand,
             Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack,
                                               IMessage requestMsg,
                                               ITransportHeaders requestHeaders,
                                               Stream requestStream,
                                               out IMessage responseMsg,
                                               out ITransportHeaders responseHeaders,
                                               out Stream responseStream)
        {
            string     uri    = requestHeaders["__RequestUri"].ToString();
            bool       encrypted = true;

            Type      serverType = RemotingServices.GetServerTypeForUri(uri);
            ServerProcessing returnValue = ServerProcessing.Complete;
            responseMsg     = null;
            responseHeaders = null;
            responseStream  = null;

            try
            {
                MethodInfo methToCall;
                object[]   methParams;
                getMethodFromXml(requestStream,
                                 serverType,
                                 out encrypted, out methToCall, out methParams);
                if(methToCall == null)
                    throw new TAXmlRpcException(-1, Resources.ServerSinkDictionary_ProcessMessage_Server_cannot_find_the_specified_method_);

                Header[] headers = new[]
                            {
                            new Header("__Uri", uri),
                            new Header("__TypeName", serverType.AssemblyQualifiedName),
                            new Header("__MethodName", methToCall.Name),
                            new Header("__Args", methParams)
                            };


                var call = new MethodCall(headers);
                call.ResolveMethod();

                sinkStack.Push(this, null);

                returnValue = nextSink.ProcessMessage(sinkStack,
                                    call,
                                    requestHeaders,
                                    null,
                                    out responseMsg,
                                    out responseHeaders,
                                    out responseStream);
                object retVal = ((ReturnMessage)responseMsg).ReturnValue ?? "";

                MethodInfo minfo = (MethodInfo) call.MethodBase;
                if (minfo != null && (((ReturnMessage) responseMsg).Exception != null ||
                    (minfo.ReturnType != typeof(void) &&
                     (((ReturnMessage) responseMsg).ReturnValue == null || !minfo.ReturnType.IsInstanceOfType(((ReturnMessage) responseMsg).ReturnValue)))))
                    throw new ApplicationException(
                        string.Format(Resources.ServerSinkDictionary_ProcessMessage_XML_RPC_call___0___has_failed_on_the_server,call.MethodName));

                // Produce the response message and send it back to the client
                CreateXmlResponse(retVal, ref responseHeaders, ref responseStream, encrypted);
            }
            catch (ApplicationException ex)
            {
                object param = new faultStruct(-1, ex.Message);
                CreateXmlResponse(param, ref responseHeaders, ref responseStream, encrypted);
            }
            catch(Exception ex)
            {
                object param = new faultStruct(-1, ex.Message);
                CreateXmlResponse(param, ref responseHeaders, ref responseStream, encrypted);
            }
            return returnValue;
        } // End: ProcessMessage

        /// <summary>
        /// Create XML response.
        /// </summary>
        ///
        /// <param name="param">           The parameter.</param>
        /// <param name="responseHeaders"> Response headers.</param>
        /// <param name="responseStream">  Response stream.</param>
        /// <param name="encrypted">       True to encrypt the data.</param>
        private static void CreateXmlResponse(object param,
                                              ref ITransportHeaders responseHeaders,
                                              ref Stream responseStream,
                                              bool   encrypted)
        {
            CheckArgument.EnsureNotNull(param);

            if(param == null)
                return;

            responseHeaders = new TransportHeaders();
            responseHeaders["Content-Type"] = "text/xml; charset=\"utf-8\"";

            responseStream = new MemoryStream();

            var xmlWriter = new XmlTextWriter(responseStream,
                                              new UTF8Encoding());

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("", "methodResponse", "");

            if (param is faultStruct)
            {
                xmlWriter.WriteStartElement("", "fault", "");
                BrivoTo.ParamToXml(xmlWriter, param, typeof (faultStruct));
                xmlWriter.WriteEndElement();
            }
            else
            {
                xmlWriter.WriteStartElement("", "params", "");
                BrivoTo.ParamToXml(xmlWriter, param, null);
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
            xmlWriter.Flush();

            // Encryption required
            if(encrypted)
            {
                // key used in seeding the random number generator
                const string myKey = "myStringKey";

                responseStream.Seek(0,SeekOrigin.Begin);
                var sr = new StreamReader(responseStream);
                var str = sr.ReadToEnd();

                // Call the EncryptString function with TRUE to encrypt the string,
                // myKey as the key string to seed the random number generator
                // and the two seeds A and B.
                BrivoTo.EncryptString(true, ref str, myKey, 1160873807, 12345);

                responseStream.SetLength(0);
                xmlWriter.WriteRaw(str);
                xmlWriter.Flush();
            }
        } // End: CreateXmlResponse
        #endregion
    }
}
