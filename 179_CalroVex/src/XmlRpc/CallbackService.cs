using System;
using System.Threading;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// A class implemented the IDisposable interface to trigger event to
    /// inform the client application with server notification.
    /// </summary>
    public class CallbackService : TAMarshalByRefObject, IDisposable
    {
        /// <summary>
        /// The ServerNoteHandler delegate.
        /// </summary>
        /// <param name="sender">
        /// The sender object.
        /// </param>
        /// <param name="e">
        /// The serverNoteArgs.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public delegate void ServerNoteHandler(object sender, serverNoteArgs e);

        /// <summary>
        /// The ServerNoteReceived event.
        /// </summary>
        public static event ServerNoteHandler ServerNoteReceived;

        /// <summary>
        /// The ServerTimeHandler delegate.
        /// </summary>
        /// <param name="sender">
        /// The sender object.
        /// </param>
        /// <param name="e">
        /// The serverTimeArgs.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public delegate void ServerTimeHandler(object sender, serverTimeArgs e);

        /// <summary>
        /// The ServerTimeReceived event.
        /// </summary>
        public static event ServerTimeHandler ServerTimeReceived;

        /// <summary>
        /// The callback_serverTime is the XML-RPC method that the TAWrpcService will use to 
        /// notify the client application that the service is still running and
        /// what the service's internal time is.
        /// </summary>
        /// <param name="serverName">
        /// The name of the service. 
        /// </param>
        /// <param name="serverTime">
        /// The local time of the service.
        /// </param>
        /// <returns>
        /// Not used.
        /// </returns>
        [TAMethod(RemoteName = "callback.serverTime", Description = "Server inform the client with the local server time.",
            AllowIntrospection = true, MethodEncryption = true)]
        public bool callback_serverTime(string serverName, DateTime serverTime)
        {
            // The events are static, so every CallbackService instance raises to the same set of
            // handlers.
            ServerTimeHandler timeHandler = ServerTimeReceived;
            if (timeHandler != null)
            {
                serverTimeArgs e = new serverTimeArgs(serverName, serverTime);
                // Handlers run on the remoting thread that delivered the call; Windows Forms
                // handlers must marshal to the UI thread themselves.
                timeHandler(this, e);
            }

            // The return value carries no meaning to the server, but it is sent back as the reply
            // once the handlers have finished.
            return true;
        }

        /// <summary>
        /// The callback_notificationNote is the XML-RPC method that the server will 
        /// use to notify the client application when a "Note" is sent from other
        /// client application.
        /// </summary>
        /// <param name="timeStamp">
        /// The time stamp of the note.
        /// </param>
        /// <param name="noteName">
        /// The name of the note.
        /// </param>
        /// <param name="callerID">
        /// The ID of the client sent the note.
        /// </param>
        /// <param name="dataType">
        /// The data type, as specfified in Xml Rpc specification.
        /// Here, it is alwasy base64 which means the note data type
        /// can be anyting you defined. 
        /// </param>
        /// <param name="dataSize">
        /// The size of the buddy being sent.
        /// </param>
        /// <param name="data">
        /// The buddy information sent.
        /// </param>
        /// <returns>
        /// Not used.
        /// </returns>
        [TAMethod(RemoteName = "callback.notificationNote", Description = "Server inform the client with the notification note.",
            AllowIntrospection = true, MethodEncryption = true)]
        public bool callback_notificationNote(string timeStamp, string noteName,
                                                        string callerID, string dataType, int dataSize,
                                                        byte[] data
                                                )
        {

            // If no handler is attached, the note is dropped without a trace and true is still
            // returned.
            ServerNoteHandler noteHandler = ServerNoteReceived;
            if (noteHandler != null)
            {
                serverNoteArgs e = new serverNoteArgs(timeStamp, noteName, callerID,
                                                            dataType, dataSize, data);
                noteHandler(this, e);
            }

            return true;
        }

        /// <summary>
        /// The callback_xmlNotification is the XML-RPC method that the server will 
        /// use to notify the client application when a "Note" is sent from other
        /// client application when the note is xml formated string.
        /// </summary>
        /// <param name="timeStamp">
        /// The time stamp of the note.
        /// </param>
        /// <param name="noteName">
        /// The name of the note.
        /// </param>
        /// <param name="callerID">
        /// The ID of the client sent the note.
        /// </param>
        /// <param name="dataType">
        /// The data type, as specfified in Xml Rpc specification.
        /// Here, it is the Xml-rpc formated string type. 
        /// </param>
        /// <param name="dataSize">
        /// The size of the buddy being sent.
        /// </param>
        /// <param name="data">
        /// The Xml formated buddy information sent.
        /// </param>
        /// <returns>
        /// Not used.
        /// </returns>
        [TAMethod(RemoteName = "callback.xmlNotification", Description = "Server inform the client with the Xml notification note.",
            AllowIntrospection = true, MethodEncryption = true)]
        public bool callback_xmlNotification(string timeStamp, string noteName,
                                                        string callerID, string dataType, int dataSize,
                                                        string data
                                                )
        {
            // Unlike the other callbacks, XML notes are also dropped once ConnectErrorCloseApp is
            // set, so handlers do not run while the application is closing.
            ServerNoteHandler noteHandler = ServerNoteReceived;
            if ((noteHandler != null) && !TAXmlRpcProxyBase.ConnectErrorCloseApp)
            {
                // The name is only set when empty, because a thread's name can be set just once
                // and a second set throws.
                if (String.IsNullOrEmpty(Thread.CurrentThread.Name))
                    Thread.CurrentThread.Name = "Callback service";

                serverNoteArgs e = new serverNoteArgs(timeStamp, noteName, callerID,
                                                            dataType, dataSize, data);
                // An exception thrown by a handler propagates back through the remote call instead
                // of returning true.
                noteHandler(this, e);
            }

            return true;
        }

        /// <summary>
        /// The function used to check whether an event is subscribed by the overriding.
        /// This function is called by the DataPropagationSession to decide whether it
        /// should spend more time to build the hierarchical tree of the variables.
        /// </summary>
        /// <param name="eventName">
        /// The event name to check.
        /// </param>
        /// <returns>
        /// True, if the event is subscribed.
        /// </returns>
        public static  bool IsEventSubscribed(string eventName)
        {
            // Names must match exactly, including the class prefix; any other string returns
            // false.
            if (eventName == "CallbackService.ServerTimeReceived")
                    return (ServerTimeReceived != null);
            else if (eventName == "CallbackService.ServerNoteReceived")
                    return (ServerNoteReceived != null);
                    else return false;
        }

        #region IDisposable Members

        /// <summary>
        /// Clearing the static events drops the handlers for every instance, not just this one.
        /// </summary>
        void IDisposable.Dispose()
        {
            ServerNoteReceived = null;
            ServerTimeReceived = null;
        }

        #endregion
    }
}
