#region Using directives

using System;

#endregion

namespace CalroVex.XmlRpc
{

/// <summary>
/// NotificationNote type of xmlrpc server data transfer object.
/// </summary>
/// 
/// <remarks>
/// Usage within application does not require constructing the object with the 
/// exception of accessing its offered data.
/// </remarks> 
///
[Serializable]
public class serverNoteArgs : EventArgs
{
	#region Fields
	#region readonly
	private readonly string timeStamp;
	private readonly string noteName;
	private readonly string callerID;
	private readonly string dataType;
	private readonly int dataSize;
	private readonly byte[] data;
	private readonly string xmlData;
	#endregion
	#endregion

	#region Properties
	/// <summary>
	/// Gets the string XML data.
	/// </summary>
	///
	/// <value>
	/// The XML data.
	/// </value>
    public String XmlData
    {
        get {
            return xmlData; 
            }
    }
    /// <summary>
    /// Gets the time stamp.
    /// </summary>
    /// 
    /// <value>
    /// The time stamp.
    /// </value>
    public String TimeStamp
    {
        get { 
            return timeStamp; 
            }
    }

	/// <summary>
	/// Gets the name of the note.
	/// </summary>
	///
	/// <value>
	/// Name of the note.
	/// </value>
    public String NoteName
    {
        get { 
            return noteName; 
            }
    }

	/// <summary>
	/// Gets the caller iD.
	/// </summary>
	///
	/// <value>
	/// The caller iD.
	/// </value>
    public String CallerID
    {
    	get {
            return callerID; 
            }
    }

	/// <summary>
	/// Gets the type of the data.
	/// </summary>
	///
	/// <value>
	/// The type of the data.
	/// </value>
    public String DataType
    {
        get {
            return dataType; 
            }
    }

	/// <summary>
	/// Gets the size of the data.
	/// </summary>
	///
	/// <value>
	/// The size of the data.
	/// </value>
    public int DataSize
    {
        get {
            return dataSize; 
            }
    }
    /// <summary>
    /// Gets the data.
    /// </summary>
    /// 
    /// <value>
    /// The data.
    /// </value>
    public byte[] Data
    {
        get { 
            return data; 
            }
     }
    #endregion

    #region Construction
	/// <summary>
	/// Initializes a new instance of the<see cref="serverNoteArgs"/> class.
	/// </summary>
	///
	/// <param name="timeStamp"> The time stamp.</param>
	/// <param name="noteName">  Name of the note.</param>
	/// <param name="callerID">  The caller iD.</param>
	/// <param name="dataType">  Type of the data.</param>
	/// <param name="dataSize">  Size of the data.</param>
	/// <param name="data">      The data.</param>
    public serverNoteArgs(
        String timeStamp,
        String noteName,
        String callerID,
        String dataType,
        int    dataSize,
        byte[] data )
    {
        this.timeStamp = timeStamp;
        this.noteName  = noteName;
        this.callerID  = callerID;
        this.dataType  = dataType;
        this.dataSize  = dataSize;
        this.data      = data;
    }

	/// <summary>
	/// Initializes a new instance of the<see cref="serverNoteArgs"/> class.
	/// </summary>
	///
	/// <param name="timeStamp"> The time stamp.</param>
	/// <param name="noteName">  Name of the note.</param>
	/// <param name="callerID">  The caller iD.</param>
	/// <param name="dataType">  Type of the data.</param>
	/// <param name="dataSize">  Size of the data.</param>
	/// <param name="data">      The data.</param>
    public serverNoteArgs(
        String timeStamp,
        String noteName,
        String callerID,
        String dataType,
        int    dataSize,
        String data )
    {
        this.timeStamp = timeStamp;
        this.noteName  = noteName;
        this.callerID  = callerID;
        this.dataType  = dataType;
        this.dataSize  = dataSize;
        xmlData        = data;
    }

	#endregion

	}
}
