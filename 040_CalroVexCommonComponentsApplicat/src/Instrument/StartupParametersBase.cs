using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.Utils.CommandLine;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{
	/// <summary>
	/// Encapsulates the parameters necessary for an application to
	/// communicate with an instrument.
	/// </summary>
	public class StartupParametersBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="StartupParametersBase"/> class.
		/// </summary>
		public StartupParametersBase()
		{
			// Writes to the static access arguments, so creating any instance resets the shared
			// language to en-US.
			_accessArgs.language = "en-US";
		}

		#endregion Constructor

		#region Private Instance Fields

		private bool _offline;

		#endregion Private Instance Fields

		#region Public Instance Properties

		/// <summary>
		/// List of result/procedure files
		/// </summary>
		/// 
		public List<string> FilesToLoad
		{
			get { return _filesToLoad; }
			set { _filesToLoad = value; }
		}

		/// <summary>
		/// The count of files to load
		/// </summary>
		/// <value>The count of files to load.</value>
		public int FilesToLoadCount
		{
			// Throws if FilesToLoad has been set to null.
			get { return _filesToLoad.Count; }
		}

		/// <summary>
		/// The Serial Number of the Instrument.
		/// </summary>
		[Localizable(false)]
		public string InstSerialNo
		{
			get { return _accessArgs.instSerialNo; }
			set { _accessArgs.instSerialNo = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether it is offline -- no hardware required
		/// </summary>
		public bool Offline
		{
			get { return _offline; }
			// Keeps the offline flag in the shared access arguments in step with the local field;
			// InstOffline alone updates only the access arguments.
			set { _offline = value; _accessArgs.offline = value; }
		}

		/// <summary>
		///No longer used
		/// </summary>
		public bool InstOffline
		{
			get { return _accessArgs.offline; }
			set { _accessArgs.offline = value; }
		}

		/// <summary>
		/// Gets or sets if there are valid articvle arguments
		/// </summary>
		public bool HasCommandlineArgument { get; set; }

		/// <summary>
		/// The tack-along data structure
		/// </summary>
		public INST_ACCESS AccessArgs => _accessArgs;

		/// <summary>
		/// The name of the instrument.
		/// </summary>
		public string InstName
		{
			get { return _accessArgs.name; }
			set { _accessArgs.name = value; }
		}

		/// <summary>
		/// The location of the instrument
		/// </summary>
		public string InstLocation
		{
			get { return _accessArgs.location; }
			set { _accessArgs.location = value; }
		}

		/// <summary>
		/// Instrument type.
		/// </summary>
		[Localizable(false)]
		public string InstrumentType
		{
			get { return _accessArgs.type; }
			set { _accessArgs.type = value; }
		}

		/// <summary>
		/// Current language
		/// </summary>
		public string Language
		{
			get { return _accessArgs.language; }
			set { _accessArgs.language = value; }
		}

		/// <summary>
		/// The IP address of the instrument
		/// </summary>
		public string InstDotIP
		{
			get { return _accessArgs.dotIP; }
			set { _accessArgs.dotIP = value; }
		}

		/// <summary>
		/// the port of the instrument
		/// </summary>
		public int InstPortNo
		{
			get { return _accessArgs.portNo; }
			set { _accessArgs.portNo = value; }
		}

		/// <summary>
		/// Instrument bitmap of accesories
		/// 2^30 is 21cfr
		/// </summary>
		public int InstAccyBitmap
		{
			get { return _accessArgs.nAccy; }
			set { _accessArgs.nAccy = value; }
		}

		/// <summary>
		/// situation sensitive, If the app is the master. Went to Instrument, May have to remove
		/// in the future
		/// </summary>
		public bool BeMaster
		{
			get { return _accessArgs.beMaster; }
			set { _accessArgs.beMaster = value; }
		}

		/// <summary>
		/// The "Connect To" instrument selector in the InstSEL data field
		/// </summary>
		public bool MyFavorite
		{
			get { return _accessArgs.myFavorite; }
			set { _accessArgs.myFavorite = value; }
		}

		/// <summary>
		/// when the instrument was booted
		/// </summary>
		public DateTime Connected
		{
			get { return _accessArgs.connected; }
			set { _accessArgs.connected = value; }
		}

		/// <summary>
		/// Stored in the shared access arguments like the other instrument properties.
		/// </summary>
		public string UserLevel
		{
			get { return _accessArgs.userLevel; }
			set { _accessArgs.userLevel = value; }
		}

		/// <summary>
		/// The version of firmware
		/// </summary>
		public string InstVersion
		{
			get { return _accessArgs.instVersion; }
			set { _accessArgs.instVersion = value; }
		}

		/// <summary>
		/// depreciated
		/// </summary>
		public string CabinetSerialNumber
		{
			get { return _accessArgs.CabinetSerialNumber; }
			set { _accessArgs.CabinetSerialNumber = value; }
		}

		/// <summary>
		/// get or sets if guardian is enabled.
		/// </summary>
		public bool GuardianEnabled
		{
			// Guardian is bit 30 of the accessory bitmap; the other bits are kept when it is set
			// or cleared.
			get => (_accessArgs.nAccy & Accy21Cfr) > 0;
			set
			{
				if (value)
				{
					_accessArgs.nAccy |= Accy21Cfr; //turn on
				}
				else
				{
					_accessArgs.nAccy &= ~Accy21Cfr; //turn off
				}
			}
		}

		#endregion Public Instance Properties

		#region Public Class Methods

		/// <summary>
		/// The set method for the nstAccessArgs through the Launcher.
		/// </summary>
		/// <param name="newAccessArgs">merges the access args here</param>
		public static void SetAccessArgs(INST_ACCESS newAccessArgs)
		{
			// Replaces the static struct used by every StartupParametersBase instance.
			_accessArgs = newAccessArgs;
		}

		/// <summary>
		/// Sets constructs and the command line Args for the application.
		/// </summary>
		/// <param name="args">arguments from the command args</param>
		/// <returns>if there are commands or not</returns>
		public virtual bool SetArgumentsFromCommandLineOptions(TRIOSCommandLineOptions args)
		{
			// The result is always true; HasCommandlineArgument is what callers read.
			HasCommandlineArgument = args.ContainsCommands;
			//if there is no instrument creation or connection, the set offline.
			if (!HasCommandlineArgument && FilesToLoadCount > 0)
			{
				// Files with no other commands open offline, without an instrument connection.
				HasCommandlineArgument = true;
				Offline = true;
			}
			else if (HasCommandlineArgument)
			{
				if (!string.IsNullOrEmpty(args.InstVer))
				{
					InstVersion = args.InstVer;
				}
				if (!string.IsNullOrEmpty(args.InstrumentSerial))
				{
					InstSerialNo = args.InstrumentSerial;
				}

				// Takes the host part before ':'; with no address the IP is cleared to empty.
				InstDotIP = !string.IsNullOrEmpty(args.IPAddress) ? args.IPAddress.Split(':')[0] : string.Empty;
				//default port
				if (!string.IsNullOrEmpty(args.IPAddress) && args.IPAddress.Split(':').Length == 2)
				{
					if (int.TryParse(args.IPAddress.Split(':')[1], out int portNo))
					{
						InstPortNo = portNo;
					}
					else
					{
						// A port that is not a number is reported and the previous port is kept.
						ShowCommandLineException(args.IPAddress, Resources.Error_InvalidIPAddressInCommandLine, Resources.Error_Title_CommandLine);
					}
				}

				if (!string.IsNullOrEmpty(args.Userlevel))
				{
					UserLevel = args.Userlevel;
				}
				// Case-insensitive "true"; any other value leaves Offline unchanged rather than
				// setting it to false.
				if (args.Offline != null && args.Offline.ToLower() == "true")
				{
					Offline = true;
				}
				if (!string.IsNullOrEmpty(args.InstrumentType))
				{
					ParseInstrumentType(args.InstrumentType);
				}
			}
			else
			{
				// An IP that is already set, for example through SetAccessArgs, still counts as a
				// command-line start.
				if (!string.IsNullOrEmpty(InstDotIP))
				{
					HasCommandlineArgument = true;
				}
			}
			return true;
		}

		#endregion Public Class Method

		#region Public Instance Methods

		/// <summary>
		/// gets the file at position index in the filesToLoad list
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string GetFileToLoad(int index)
		{
			// Valid range is 0 to Count-1; an empty list rejects every index.
			CheckParameter.ForOutOfRange(index, 0, _filesToLoad.Count - 1, null);
			return _filesToLoad[index];
		}

		/// <summary>
		/// Adds a file to the list of files to load
		/// </summary>
		/// <param name="fileName">the name of the file</param>
		public void AddFileToLoad(string fileName)
		{
			CheckParameter.ForNullOrEmpty(fileName, null);
			_filesToLoad.Add(fileName);
		}


		/// <summary>
		/// for offline runs the instrument is retrieved from a different means. this makes sure the defaults
		/// are set. Same logic is in the launchers unfortunately.
		/// </summary>
		/// <param name="options"></param>
		public void UpdateSettingsIfOffline(TRIOSCommandLineOptions options)
		{
			if (!string.IsNullOrEmpty(options.Offline) && options.Offline.ToLower() == "true")
			{
				// Changes the options object passed in, giving offline runs a serial number such
				// as "Offline-<type>".
				options.InstrumentSerial = $"Offline-{options.InstrumentType}";
				InstDotIP = "localhost";
			}
		}

		#endregion Public Instance Method

		#region Protected Class Methods

		/// <summary>
		/// Shows a error caused by parsing a command line failure.
		/// </summary>
		/// <param name="argString">The argument string.</param>
		/// <param name="message">the message</param>
		/// <param name="title">The title.</param>
		protected static void ShowCommandLineException(string argString, string message, string title)
		{
			string text = message;
			// The message is used as a format string, with {0} replaced by argString.
			TAMessageBox.Show(App.MainForm, title, string.Format(text, argString), MessageBoxIcon.Hand);
		}

		#endregion Protected Class Methods

		#region Protected Instance Methods

		/// <summary>
		/// Overriding method for removing keyfiles in the app startup parameter class
		/// </summary>
		/// <param name="args"></param>
		protected virtual void RemoveOptionalKeyFile(List<string> args)
		{
		}

		/// <summary>
		/// general interface to parse file names from the launchers.
		/// </summary>
		/// <param name="parameterName">The name of the parameter.</param>
		/// <param name="nextArgument">The next argument.</param>
		/// <param name="nextArgumentUsed">if set to <c>true</c> [next argument used].</param>
		/// <param name="parsingFailed">if set to <c>true</c> [parsing failed].</param>
		/// <returns></returns>
		protected virtual bool ParseParameter(string parameterName, string nextArgument, out bool nextArgumentUsed, out bool parsingFailed)
		{
			nextArgumentUsed = false;
			parsingFailed = false;
			return false;
		}

		/// <summary>
		/// Parses the boolean parameter.
		/// </summary>
		/// <param name="nextArgument">The next argument.</param>
		/// <param name="parsingFailed">The out value if the method failed.</param>
		/// <returns>the bool from the string</returns>
		protected bool ParseBooleanParameter(string nextArgument, out bool parsingFailed)
		{
			bool result = false;
			if (nextArgument != null)
			{
				// Only a case-insensitive "true" gives true; any other non-null text gives false
				// and does not count as a failure.
				result = nextArgument.ToLower() == "true";
				parsingFailed = false;
			}
			else
			{
				parsingFailed = true;
			}
			return result;
		}

		#endregion

		#region Private Static Fields

		/// <summary>
		/// The struct containing all connection-related data
		/// </summary>
		private static INST_ACCESS _accessArgs = new INST_ACCESS("en-US");

		/// <summary>
		/// Per instance, unlike the static access arguments.
		/// </summary>
		private List<string> _filesToLoad = new List<string>();

		/// <summary>
		/// 21 CFR is bit 30 Base 2 or 2^30...1073741824 for clarity
		/// </summary>
		private const int Accy21Cfr = 1073741824;

		#endregion Private Static Fields

		#region Private Instance Methods

		/// <summary>
		/// parses 
		/// </summary>
		/// <param name="args">The args.</param>
		private void ParseInstrumentType(string args)
		{
			try
			{
				//Check for instrument type
				InstrumentType newType = (InstrumentType)Enum.Parse(typeof(InstrumentType), args, true);
				// Saves the enum's own spelling, so a case-insensitive match is stored in
				// canonical form.
				InstrumentType = newType.ToString();
			}
			catch (ArgumentException)
			{
				// An invalid type shows a message box and keeps the previous type.
				ShowCommandLineException(args, Resources.Error_InvalidTypeInCommandLine, Resources.Error_Title_CommandLine);
			}
		}

		#endregion Private Instance Method
	}
}
