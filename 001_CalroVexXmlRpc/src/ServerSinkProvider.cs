#region Using directives

using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;

#endregion

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// Xml server sink provider.
    /// </summary>
    public class ServerSinkProvider : IServerFormatterSinkProvider
    {
        IServerChannelSinkProvider nextProvider;

        #region IServerChannelSinkProvider Members
        /// <summary>
        /// The next sink.
        /// </summary>
        /// 
        /// <value>
        /// The next.  
        /// </value>
        public IServerChannelSinkProvider Next
        {
            [System.Security.Permissions.SecurityPermissionAttribute (
                System.Security.Permissions.SecurityAction.LinkDemand,
                Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
            get
            {
                return nextProvider;
            }
            [System.Security.Permissions.SecurityPermissionAttribute (
                System.Security.Permissions.SecurityAction.LinkDemand, 
                Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
            set
            {
                nextProvider = value;
            }
        }

        /// <summary>
        /// Create a server channel sink chain.
        /// </summary>
        ///
        /// <param name="channel"> Server channel for which to create the server channel sink chain.</param>
        ///
        /// <returns>
        /// Tailed sink further builds the chain by appending other sinks.
        /// </returns>
        [System.Security.Permissions.SecurityPermissionAttribute(
             System.Security.Permissions.SecurityAction.LinkDemand, 
             Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
public IServerChannelSink CreateSink(IChannelReceiver channel)
{
        IServerChannelSink tailSink;
     
        tailSink = nextProvider.CreateSink(channel);
     
        return new ServerSinkDictionary(tailSink);
}

        /// <summary>
        /// Gets or sets the channel sink properties.
        /// </summary>
        ///
        /// <value>
        /// Sink properties exposed. 
        /// </value>
        public IDictionary Properties
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the list of channel properties that this channel wants to expose.
        /// </summary>
        ///
        /// <value>
        /// Channel data.
        /// </value>
        public System.Collections.ICollection ProviderData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the list of channel properties that this channel wants to expose.
        /// </summary>
        ///
        /// <param name="channelData"> Channel data.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(
             System.Security.Permissions.SecurityAction.LinkDemand, 
             Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
public void GetChannelData(IChannelDataStore channelData)
{
}
#endregion

        /// <summary>
        /// Initializes a new instance of the ServerSinkProvider class.
        /// </summary>
        ///
        /// <param name="properties">   The channel sink properties exposed.</param>
        /// <param name="providerData"> The list of channel properties that this channel wants to expose.
        /// 							</param>
        public ServerSinkProvider (
            IDictionary properties, 
            ICollection providerData)
        {
            ProviderData = providerData;
            Properties   = properties;
        }

        /// <summary>
        /// Initializes a new instance of the ServerSinkProvider class.
        /// </summary>
        public ServerSinkProvider()
        {
            
        }
    }
}
