using System;
using System.ComponentModel;
using System.Threading;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// CallbackService is a registered singleton.
    /// 
    /// It implements routines that can be called by TAServer and encapsulates
    /// XmlRpcCallback event.
    /// </summary>
    public class CallbackService : TAMarshalByRefObject, IDisposable
    {
        /// <summary>
        /// ServerNoteHandler asynchronous delegate definition
        /// </summary>
        /// 
        /// <param name="sender">
        /// Object that invoked this event.
        /// </param>
        /// 
        /// <param name="e">
        /// Data associated with event.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public delegate void ServerNoteHandler(Object sender, serverNoteArgs e);

        /// <summary>
        /// ServerTimeHandler asynchronous delegate definition
        /// </summary>
        /// 
        /// <param name="sender">
        /// Object that invoked this event.
        /// </param>
        /// 
        /// <param name="e">
        /// Data associated with event.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public delegate void ServerTimeHandler(Object sender, serverTimeArgs e);

        /// <summary>
        /// XmlRpcCallback event that can be subscribed to by other components.
        /// Surfaces the XmlRpc callback that would have been otherwise mapped to CallbackInterface
        /// type based method on the client which is filling the Server Note request.
        /// </summary>
        ///
        /// <returns>
        /// ServerNoteHandler event.
        /// </returns>
        public static event ServerNoteHandler ServerNoteReceived;

        /// <summary>
        /// XmlRpcCallback event that can be subscribed to by other components.
        /// Surfaces the xmlrpc server time callback that would have been otherwise mapped to CallbackInterface
        /// type based method on the client which is filling the Server Time request.
        /// </summary>
        ///
        /// <returns>
        /// An EventHandler to pass by the sending control.
        /// </returns>
        public static event ServerTimeHandler ServerTimeReceived;

        /// <summary>
        /// This method gets called by the xmlrpc CallbackInterface.
        /// Server indicates to client its timestamp. 
        /// </summary>
        /// 
        /// <param name="serverName">
        /// Name of the server.
        /// </param>
        /// 
        /// <param name="serverTime">
        /// Date and Time set on the server at the time of call.
        /// </param>
        /// 
        /// <returns>
        /// Always true.
        /// </returns>
        [TAMethod( RemoteName="callback.serverTime", 
                   Description="Server inform the client with the local server time.",
                   AllowIntrospection=true,
                   MethodEncryption=true)]
        public bool callback_serverTime(string serverName,
                                        DateTime serverTime)
        {
            ServerTimeHandler handler = ServerTimeReceived;
            if(handler!=null)
            {
                serverTimeArgs args = new serverTimeArgs(serverName,serverTime);
                handler(this, args);
            }

            return true;
        } // End: callback_serverTime      

        /// <summary>
        /// This method is called by xmlrpc CallbackInterface.
        /// Server indicates to client that a specific note is available, with a byte array as the note data.
        /// </summary>
        /// 
        /// <param name="timeStamp">
        /// Date and time set on the server.
        /// </param>
        /// 
        /// <param name="noteName">
        /// Name of the notice.
        /// </param>
        /// 
        /// <param name="callerID">
        /// Name of the subsystem sending the notice.
        /// </param>
        /// 
        /// <param name="dataType">
        /// Type of the data.
        /// </param>
        /// 
        /// <param name="dataSize">
        /// Size of the data.
        /// </param>
        /// 
        /// <param name="data">
        /// Data.
        /// </param>
        /// 
        /// <returns>
        /// Always true. 
        /// </returns>
        [TAMethod( RemoteName="callback.notificationNote", 
                   Description="Server inform the client with the notification note.",
                   AllowIntrospection=true,
                   MethodEncryption=true)]
        public bool callback_notificationNote(
                        string timeStamp,    
                        string noteName, 
                        string callerID, 
                        string dataType,    
                        int    dataSize, 
                        byte[] data   )
        {
            ServerNoteHandler handler = ServerNoteReceived;
            if(handler!=null)
            {
                serverNoteArgs args = new serverNoteArgs(timeStamp, noteName, callerID, dataType, 
                                                         dataSize, data);
                handler(this, args);
            }

            return true;
        } // End: notificationNote      


        /// <summary>
        /// This method is called by xmlrpc CallbackInterface.
        /// Server indicates to client that a specific note is available, with an Xml string as the note data.
        /// </summary>
        /// 
        /// <param name="timeStamp">
        /// Date and time set on the server.
        /// </param>
        /// 
        /// <param name="noteName">
        /// Name of the notice.
        /// </param>
        /// 
        /// <param name="callerID">
        /// Name of the subsystem sending the notice.
        /// </param>
        /// 
        /// <param name="dataType">
        /// Type of the data.
        /// </param>
        /// 
        /// <param name="dataSize">
        /// Size of the data.
        /// </param>
        /// 
        /// <param name="data">
        /// Data.
        /// </param>
        /// 
        /// <returns>
        /// Always true. 
        /// </returns>
        [TAMethod( RemoteName="callback.xmlNotification", 
                   Description="Server inform the client with the Xml notification note.",
                   AllowIntrospection=true,
                   MethodEncryption=true)]
        public bool callback_xmlNotification(
                        string timeStamp,    
                        string noteName, 
                        string callerID, 
                        string dataType,    
                        int    dataSize, 
                        string data   )
        {
            ServerNoteHandler handler = ServerNoteReceived;
            if( (handler != null) &&
                !TAXmlRpcProxyBase.ConnectErrorCloseApp)
            {
                if (String.IsNullOrEmpty(Thread.CurrentThread.Name))
                {
                    Thread.CurrentThread.Name = "Callback service";
                }

                serverNoteArgs args = new serverNoteArgs(timeStamp, noteName, callerID, dataType,
                                                         dataSize, data);
                handler(this, args);
            }

            return true;
        } // End: callback_xmlNotification   

        /// <summary>
        /// Check if specified event type is subscribed.
        /// Goal here is to remain within the publicly accessible stuff.
        /// </summary>
        /// 
        /// <param name="eventName">
        /// Name of the event.
        /// </param>
        /// 
        /// <returns>
        /// True if it succeeds, false if it fails.
        /// </returns>
        public static bool IsEventSubscribed([Localizable(false)] string eventName)
        {
            if (eventName == "CallbackService.ServerTimeReceived")
                return CallbackService.ServerTimeReceived != null;
            if (eventName == "CallbackService.ServerNoteReceived")
                return CallbackService.ServerNoteReceived != null;
            return false;
        } // End: IsEventSubscribed

        #region IDisposable support

        /// <summary>
        /// <para>Release the assigned resources.</para>
        /// 
        /// <remarks>
        /// Note. A class that directly or indirectly derives from MarshalByRefObject
        /// should not have a destructor error. If you are trying to ensure that the object is
        /// destroyed by the remoting host application you should call the Disconnect method of
        /// the RemotingServices class. Any object directly or indirectly derived from 
        /// MarshalByRefObject is clearly a remotable object.
        /// </remarks>
        /// </summary>
        void IDisposable.Dispose()
        {
            //  Deregister the event handlers.
            ServerNoteReceived = null;
            ServerTimeReceived = null;
        }//End - Dispose
        #endregion
    }//End - CallbackService
}//End - Content namespace
