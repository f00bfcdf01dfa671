using System;

namespace CalroVex.XmlRpc
{
    /// <summary>
    /// EventArgs to hold notification note information,
    /// the information is passed from the Client applcation to the TAWrPcService.
    /// </summary>
    public  class  serverNoteArgs : EventArgs
    {
        /// <summary>
        /// Each constructor fills only one of data and xmlData, so the other stays null for every
        /// instance.
        /// </summary>
        private readonly string    timeStamp;
        private readonly string    noteName;
        private readonly string    callerID;
        private readonly string    dataType;
        private readonly int       dataSize;
        private readonly byte[]    data;

        private readonly string    xmlData;

        /// <summary>
        /// The Xml formated data, only used by the Xml Preceedure call
        /// </summary>
        public string XmlData { get { return xmlData; } }
        /// <summary>
        /// The time stamp is kept as the string the caller supplied; it is never parsed here.
        /// </summary>
        public string TimeStamp { get { return timeStamp; } }
        public string NoteName { get { return noteName; } }
        public string CallerID { get { return callerID; } }
        public string DataType { get { return dataType; } }
        /// <summary>
        /// DataSize is stored as given and is not checked against the length of Data or XmlData.
        /// </summary>
        public int DataSize { get { return dataSize; } }
        /// <summary>
        /// The data byte array, this can hold serverity of things from plain byte,
        /// to an object.  How you rebuild the object from the byte array is not
        /// our concern, nor is it defined by the XML-RPC specification. 
        /// </summary>
        public byte[] Data { get { return data; } }


        /// <summary>
        /// Constructs the serverNoteArgs EventArgs for the
        /// client application's ServerNoteReceived event.
        /// </summary>
        /// <param name="timeStamp">
        /// The exact time the note was sent.
        /// </param>
        /// <param name="noteName">
        /// The name of the note being sent.
        /// </param>
        /// <param name="callerID">
        /// The caller or appliaction that sent the note.
        /// </param>
        /// <param name="dataType">
        /// The data type, as specfified in the XML-RPC specification. 
        /// </param>
        /// <param name="dataSize">
        /// The size of the data.
        /// </param>
        /// <param name="data">
        /// The data of the sent note.
        /// </param>
        public serverNoteArgs(string timeStamp, string noteName, 
            string callerID, string dataType, int dataSize, byte[] data)
        {
            // The array reference is stored, not copied, so later changes by the caller show
            // through Data.
            this.timeStamp   = timeStamp;
            this.noteName    = noteName;
            this.callerID    = callerID;
            this.dataType    = dataType;
            this.dataSize    = dataSize;
            this.data        = data;
        }

        /// <summary>
        /// Constructs the serverNoteArgs EventArgs for the
        /// client application's ServerNoteReceived event
        /// (for XML notification).
        /// </summary>
        /// <param name="timeStamp">
        /// The exact time the note was sent.
        /// </param>
        /// <param name="noteName">
        /// The name of the note being sent.
        /// </param>
        /// <param name="callerID">
        /// The caller or appliaction that sent the note.
        /// </param>
        /// <param name="dataType">
        /// The data type, as specfified in the XML-RPC specification. 
        /// </param>
        /// <param name="dataSize">
        /// The size of the data.
        /// </param>
        /// <param name="data">
        /// The Xml-rpc formated string;
        /// </param>
        public serverNoteArgs(string timeStamp, string noteName, string callerID, string dataType, int dataSize, string data)
        {
            // This overload leaves Data null; handlers must check XmlData or DataType to know
            // which form arrived.
            this.timeStamp = timeStamp;
            this.noteName = noteName;
            this.callerID = callerID;
            this.dataType = dataType;
            this.dataSize = dataSize;
            // The string goes into xmlData, so Data stays null for notes built through this
            // constructor.
            this.xmlData  = data;
        }
    }
}
