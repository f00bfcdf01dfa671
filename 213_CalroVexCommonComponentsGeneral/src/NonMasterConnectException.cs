using System;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Exception thrown when a VirtualInstrument attempts to locate the master clock but the
	/// appropriate instance is not in control.
	/// </summary>
	public class NonMasterConnectException : Exception
	{
		private string _ipMaster;
		private string _userName;
		private string _computerName;

		/// <summary>
		/// The IP address of machine that should contain the master.
		/// </summary>
		public string IPMaster
		{
			get { return _ipMaster; }
		}

		/// <summary>
		/// The expected user name to be logged on to IPMaster
		/// </summary>
		public string UserName
		{
			get { return _userName; }
		}

		/// <summary>
		/// Name of the computer to whcih we attempted to connect
		/// </summary>
		public string ComputerName
		{
			get { return _computerName; }
		}

		/// <summary>
		/// The single constructor for NonMasterConnectException.
		/// </summary>
		public NonMasterConnectException(string ipAddrString, string userName, string computerName)
		{
			// The base constructor receives no message, so Message is the default Exception text;
			// callers read the three properties instead.
			_ipMaster = ipAddrString;
			_userName = userName;
			_computerName = computerName;
		}
	}
}
