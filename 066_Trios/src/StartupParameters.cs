/*
 * Holds the application's startup settings, set from command-line switches and kept partly in
 * static state. The constructor makes sure the instrument access cache folder exists and points
 * AccessedListPath at the list file inside it. The accessed-instrument dictionary is cleaned on
 * every assignment, so any entry without a usable IP ends up as localhost.
 * SaveStartupParametersToLocalFiles packs the current connection into one semicolon-separated
 * record and also asks for a desktop shortcut. ParseParameter and
 * SetArgumentsFromCommandLineOptions add this application's own switches to the base parsing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Text;

using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.Utils.CommandLine;
using CalroVex.Utils;
using CalroVex.Common.QuadaRio;
using QuadaRio;

namespace Trios
{
  public class StartupParameters: StartupParametersBase
  {
    #region Private Methodss
    /// <summary>
    /// Building any instance creates the cache folders and resets the static AccessedListPath.
    /// </summary>
    public StartupParameters()
    {
      InitializeFolderAndPaths();
    }

    /// <summary>
    /// Resolved once and cached. It first looks in the application's startup folder and then falls
    /// back to the entry assembly's folder; that second path is cached even if the file is not
    /// there either.
    /// </summary>
    public static string TaieNgPath
    {
      get
      {
        if (string.IsNullOrEmpty(_taieNgPath))
        {
          _taieNgPath = Path.Combine(Application.StartupPath, @"TaieNG.exe");
          if (!File.Exists(_taieNgPath))
          {
            string fileName = System.Reflection.Assembly.GetEntryAssembly().Location;
            fileName = Path.GetDirectoryName(fileName);
            _taieNgPath = fileName + @"\TaieNG.exe";
          }
        }
        return _taieNgPath;
      }
    }

    //List containing all accessed Instruments.
    public static DictionarySr<string, INST_ACCESS> AccessedInstDic
    {
      get { return _accessedInstDic; }
      // The stored dictionary is a new one built by AssureIPValuesAreCorrect, not the instance
      // passed in.
      set { _accessedInstDic = AssureIPValuesAreCorrect(value); }

    }
    /// <summary>
    /// A default that InitializeFolderAndPaths replaces with the same file under a folder it has
    /// made sure exists.
    /// </summary>
    public static string AccessedListPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\CalroVex\InstrumentAccessCache\AccessList.xml";

    private static DictionarySr<string, INST_ACCESS> _accessedInstDic = new DictionarySr<string, INST_ACCESS>();

    public static bool InstInfoVerified { get; set; }

    public static bool ForceHideConnectionForm { get; set; }

    public static bool QCMode { get; set; }

    private static string _taieNgPath = "";

    /// <summary>
    /// Static, so the path can be set up without an instance; it creates both folder levels if
    /// missing.
    /// </summary>
    public static void InitializeFolderAndPaths()
    {
       string folderName = MakeupFolder(Environment.SpecialFolder.ApplicationData, @"InstrumentAccessCache");
      AccessedListPath = folderName + @"\AccessList.xml";
    }

    #region DeSerialize XmlFile
    /// <summary>
    /// Returns a default-constructed T when the file is missing or deserialization fails. Failures
    /// are only traced, and the reader is closed in every case.
    /// </summary>
    public static T DeserializeXmlDocToObject<T>(string fPath)
    {
      T target = Activator.CreateInstance<T>();   // might throw TargetInvokationException
      if (!File.Exists(fPath)) return target;
      XmlSerializer deserializer = new XmlSerializer(typeof(T));
      StreamReader reader = new StreamReader(fPath, Encoding.UTF8);
      try
      {
        target = (T)deserializer.Deserialize(reader);
      }
      catch (Exception e)
      {
        Trace.WriteLine(e.Message);
      }
      finally
      {
        reader.Close();
      }
      return target;
    }
    #endregion

    /// <summary>
    /// Only the serial number is looked up; the IP and type arguments are not used.
    /// </summary>
    public bool QueryTheInstrument(string instSerialNo, string instDotIP, string instType)
    {
      return AccessedInstDic.ContainsKey(instSerialNo);
    }
    #endregion

    public void SaveStartupParametersToLocalFiles()
    {
      // Without an instrument IP nothing is saved and no shortcut is made.
      if (string.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstDotIP)) return;
      // save to file: AccessList.xml
      string ipAndPort = EuphylliaAppWrap.StartupParameters.InstDotIP;
      // A non-zero port replaces any port already in the IP, so "myhost:80" with port 5000 becomes
      // "myhost:5000".
      if (EuphylliaAppWrap.StartupParameters.InstPortNo != 0)
      {
        if (ipAndPort.Contains(":")) ipAndPort = ipAndPort.Substring(0, ipAndPort.IndexOf(':'));
        ipAndPort += ":" + Convert.ToString(EuphylliaAppWrap.StartupParameters.InstPortNo);
      }

      //Remove invalid chars
      char[] invalidChars = Path.GetInvalidFileNameChars();
      // Characters that are not allowed in file names are dropped, so "AB/12" becomes "AB12".
      string instSerialNo = new string(EuphylliaAppWrap.StartupParameters.InstSerialNo.Where(x => (invalidChars.Contains(x) == false)).ToArray());

      // The record is ip:port, scrambled user level, master flag, serial, instrument type and
      // version, separated by semicolons. A MasterAdmin level is stored as SuperAdmin.
      EuphylliaMainForm.SetLastAccessParam(
          ipAndPort + ";" +
          UserLevelsScrambler.Scramble(EuphylliaAppWrap.StartupParameters.UserLevel == UserLevels.MasterAdmin.ToString() ? UserLevels.SuperAdmin.ToString() : EuphylliaAppWrap.StartupParameters.UserLevel)
          + ";" + EuphylliaAppWrap.StartupParameters.BeMaster
          + ";" + instSerialNo
          + ";" + EuphylliaAppWrap.StartupParameters.InstrumentType
          + ";" + EuphylliaAppWrap.StartupParameters.InstVersion);

      // Also add desktop shortcuts if nesessary.
      QuadaRio.ConnectionHelper.CreateShortcut(new QuadaRio.INST_ACCESS(EuphylliaAppWrap.StartupParameters.AccessArgs), false);

    }


    /// <summary>
    /// A lone argument that ends in ".takey" (any case) and names an existing file is taken out
    /// before parsing; with more arguments nothing is removed.
    /// </summary>
    protected override void RemoveOptionalKeyFile(List<string> args)
    {
      if (args.Count == 1)
      {
        if (args[0].ToLower().EndsWith(".takey") && File.Exists(args[0]))
        {
          args.RemoveAt(0);
        }
      }
    }

    #region Public Methods
    /// <summary>
    /// The base settings are applied first. The overrides run only if that succeeded and a
    /// command-line argument was present. Any value other than "false" (any case) turns a flag on,
    /// and nothing here turns one off.
    /// </summary>
    public override bool SetArgumentsFromCommandLineOptions(TRIOSCommandLineOptions args)
    {
      bool isSuccessful = base.SetArgumentsFromCommandLineOptions(args);
      if (isSuccessful && HasCommandlineArgument)
      {
        if (args.HideConnectionForm != null && args.HideConnectionForm.ToLower() != "false")
          ForceHideConnectionForm = true;

        if (args.Master != null && args.Master.ToLower() != "false")
          BeMaster = true;

        if (!string.IsNullOrEmpty(args.Lan))
          Language = args.Lan;
      }
      return isSuccessful;
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Switch names match in any case, and each known switch consumes the next argument. An unknown
    /// switch returns false with both out flags false.
    /// </summary>
    protected override bool ParseParameter(string parameterName, string nextArgument, out bool nextArgumentUsed, out bool parsingFailed)
    {
      bool argIsUsed = false;
      nextArgumentUsed = false;
      parsingFailed = false;

      switch (parameterName.ToUpper())
      {
        case "/MASTER":
          nextArgumentUsed = true;
          BeMaster = ParseBooleanParameter(nextArgument, out parsingFailed);
          argIsUsed = true;
          break;

        // A missing language value marks parsing as failed, but the switch still counts as used.
        case "/LAN":
          nextArgumentUsed = true;
          if (nextArgument != null)
          {
            Language = nextArgument;
            argIsUsed = true;
            break;
          }
          parsingFailed = true;
          argIsUsed = true;
          break;

        case "/HIDECONNFORM":
          nextArgumentUsed = true;
          ForceHideConnectionForm = ParseBooleanParameter(nextArgument, out parsingFailed);
          argIsUsed = true;
          break;

        // Its value is consumed and discarded.
        case "/STARTEXPLORER":

          // This argument is ignored because no-one uses it.
          nextArgumentUsed = true;
          argIsUsed = true;
          break;
      }

      return argIsUsed;
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Creates a number of folders in a folder specified by enuFolder
    /// and ensures that subFolderName exists in the resulting path
    /// </summary>
    /// <param name="enuFolder"></param>
    /// <param name="subFolderName"></param>
    /// <returns>The path to subFolderName</returns>
    static private string MakeupFolder(Environment.SpecialFolder enuFolder, string subFolderName)
    {
      // Get the base folder from which to create the folder structure
      string strFolderName = Environment.GetFolderPath(enuFolder);

      // Add the first folder name
      strFolderName += @"\CalroVex";

      // If the folder doesn't exist, create it
      if (!Directory.Exists(strFolderName))
        Directory.CreateDirectory(strFolderName);

      // Add the sub folder
      strFolderName = strFolderName + @"\" + subFolderName;

      // If the folder doesn't exist, create it
      if (!Directory.Exists(strFolderName))
        Directory.CreateDirectory(strFolderName);

      // For ApplicationData and "InstrumentAccessCache" this gives the ApplicationData folder plus
      // \CalroVex\InstrumentAccessCache.
      return strFolderName;
    }



    /// <summary>
    /// Copies each entry under the same key. A dotIP that is neither "localhost" (any case) nor a
    /// parseable IP is replaced with "localhost", so "abc" becomes "localhost".
    /// </summary>
    private static DictionarySr<string, INST_ACCESS> AssureIPValuesAreCorrect(DictionarySr<string, INST_ACCESS> instDic)
    {
      DictionarySr<string, INST_ACCESS> instDicResult = new DictionarySr<string, INST_ACCESS>();

      foreach (string type in instDic.Keys)
      {
        System.Net.IPAddress address;
        INST_ACCESS instAccess = instDic[type];

        if (instAccess.dotIP.ToLower() != "localhost")
        {
          if (!System.Net.IPAddress.TryParse(instAccess.dotIP, out address))
            instAccess.dotIP = "localhost";
        }

        instDicResult.Add(type, instAccess);
      }

      return instDicResult;
    }

    #endregion
  }
}
