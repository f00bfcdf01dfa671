#region Using directives

using System;

#endregion

namespace CalroVex.XmlRpc
{
	/// <summary>
	/// ServerTime type of xmlrpc server data transfer object.
	/// </summary>
	/// 
	/// <remarks>
    /// Usage within application does not require constructing the object with the
    /// exception of accessing its offered data.
	/// </remarks> 
	/// 
	[Serializable]
	public class serverTimeArgs : EventArgs
	{
		#region Properties

		/// <summary>
		/// Gets or sets the name of the server.
		/// </summary>
		///
		/// <value>
		/// The name of the server.
		/// </value>
		public string ServerName
		{
			get {
				return serverName;
				}
			set {
				serverName = value;
				}
			}

		/// <summary>
		/// Gets or sets the server time.
		/// </summary>
		///
		/// <value>
		/// The server time.
		/// </value>
		public DateTime ServerTime
		{
			get {
				return serverTime;
				}
			set {
				serverTime = value;
				}
			}
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="serverTimeArgs"/> class.
		/// </summary>
		///
		/// <param name="name"> The name.</param>
		/// <param name="time"> The time.</param>
		public serverTimeArgs(
			string   name,
			DateTime time )
			{
			ServerName = name;
			ServerTime = time;
			}
		#endregion

		#region Fields

		string serverName = "";
		DateTime serverTime = DateTime.Now;

		#endregion
	}
}
