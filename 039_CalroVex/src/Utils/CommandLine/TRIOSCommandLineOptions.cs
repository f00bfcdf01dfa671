using System;
using System.Reflection;
using System.ComponentModel;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Command line options for TRIOS.
  /// </summary>
  public class TRIOSCommandLineOptions : CommandLineOptionsBase
  {
    #region private members

    /// <summary>
    /// geometry.
    /// </summary>
    private string geometry;

    /// <summary>
    /// procedure name.
    /// </summary>
    private string procedureName;

    /// <summary>
    /// sample name.
    /// </summary>
    private string sampleName;

    /// <summary>
    /// results file name.
    /// </summary>
    private string resultsFileName;

    /// <summary>
    /// export type.
    /// </summary>
    private string exportType;

    /// <summary>
    /// analysis type.
    /// </summary>
    private string analysisType;

    /// <summary>
    /// error file name.
    /// </summary>
    private string errorFileName;

    /// <summary>
    /// run.
    /// </summary>
    private string run;

    /// <summary>
    /// run with logout.
    /// </summary>
    private string runWithLogout;

    /// <summary>
    /// close.
    /// </summary>
    private string close;

    /// <summary>
    /// Text file to open and export to non full precision text.
    /// </summary>
    private string exportToTextFilename;

    /// <summary>
    /// Text file to open and export to full precision text.
    /// </summary>
    private string exportToTextFullFilename;

    /// <summary>
    /// Text file to open and export to LIMS text.
    /// </summary>
    private string exportToLIMSTextFilename;

    /// <summary>
    /// Folder of TRI files to open and export to text TA test format.
    /// </summary>
    private string exportToTestTextFileName;

    /// <summary>
    /// ProcedureSequence file name.
    /// </summary>
    private string procedureSequence;

    /// <summary>
    /// Script file to load.
    /// </summary>
    private string scriptFilename;

    /// <summary>
    /// Files to open and export to a json file.
    /// </summary>
    private string exportToJsonFilename;

    /// <summary>
    /// Indexed folder whose tri files should be exported to json.
    /// </summary>
    private string exportAllToJsonArguments;

    /// <summary>
    /// Import a text file with the specified (or default) template.
    /// </summary>
    private string importTextFile;

    /// <summary>
    /// Template name for text import. If empty, uses the default template for the file extension.
    /// </summary>
    private string importTextTemplate;

    #endregion

    #region public properties

    /// <summary>
    /// Gets or sets the IP address of the instrument.
    /// </summary>
    [Option("i", "ip", DefaultValue = "", HelpText = "The IP address of the instrument.")]
    public string IPAddress { get; set; }
    /// <summary>
    /// Gets or sets the serial number of the instrument.
    /// </summary>
    [Option("s", "serial", DefaultValue = "", HelpText = "Specifies the instrument serial number.")]
    public string InstrumentSerial { get; set; }
    /// <summary>
    /// Gets or sets whether the command line should start as Explorer.
    /// </summary>
    [Option("e", "startexplorer", DefaultValue = "false", HelpText = "Starts TA Explorer.")]
    public string StartExplorer { get; set; }
    /// <summary>
    /// Gets or sets whether the command line should start as a master.
    /// </summary>
    [Option("n", "master", DefaultValue = "false", HelpText = "Start as Master.")]
    public string Master { get; set; }
    /// <summary>
    /// Gets or sets the language to use.
    /// </summary>
    [Option("l", "lan", DefaultValue = "", HelpText = "Language to use.")]
    public string Lan { get; set; }
    /// <summary>
    /// Gets or sets what version of the instrument to connect to.
    /// </summary>
    [Option("v", "instver", DefaultValue = "", HelpText = "The instrument version.")]
    public string InstVer { get; set; }
    /// <summary>
    /// Gets or sets whether the command line should hide the connection form.
    /// </summary>
    [Option("h", "hideconnform", DefaultValue = "false", HelpText = "Hides the connection form.")]
    public string HideConnectionForm { get; set; }
    /// <summary>
    /// Gets or sets which user level the TRIOS command line should log in as.
    /// </summary>
    [Option("u", "userlevel", DefaultValue = "", HelpText = "The userlevel to log in as.")]
    public string Userlevel { get; set; }
    /// <summary>
    /// Gets or sets the instrument type.
    /// </summary>
    [Option("t", "type", DefaultValue = "", HelpText = "The instrument type (e.g. ARG2, DHR3).")]
    public string InstrumentType { get; set; }
    /// <summary>
    /// Gets or sets whether TRIOS is operating in offline mode.
    /// </summary>
    [Option("f", "offline", DefaultValue = "false", HelpText = "Should we start offline.")]
    public string Offline { get; set; }
    /// <summary>
    /// Gets or sets whether the TRIOS command line should start in automation mode.
    /// </summary>
    [Option("a", "automate", DefaultValue = false, HelpText = "Set TRIOS to Automation mode.")]
    public bool EnableAutomation { get; set; }
    /// <summary>
    /// Gets or sets the geometry to load.
    /// </summary>
    [Option("g", "geometry", AutomationCommand = true, DefaultValue = "", HelpText = "Specifies the geometry to load.")]
    public string Geometry
    {
      get { return geometry; }
      set
      {
        // Setting any non-empty value turns automation on. Clearing it later does not turn
        // automation off again.
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        geometry = value;
      }
    }
    /// <summary>
    /// Gets or sets the name of the Trios procedure file to load.
    /// </summary>
    [Option("p", "procedure", AutomationCommand = true, DefaultValue = "", HelpText = "Specifies the name of the Trios procedure file to load (.tprc). If the path is not specified the default Trios procedure directory for the instrument type will be used.")]
    public string ProcedureName
    {
      get { return procedureName; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        procedureName = value;
      }
    }
    /// <summary>
    /// Gets or sets the name of the sample.
    /// </summary>
    [Option("m", "sample", AutomationCommand = true, DefaultValue = "", HelpText = "The sample name.")]
    public string SampleName
    {
      get { return sampleName; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        sampleName = value;
      }
    }
    /// <summary>
    /// Gets or sets the path and file name for the results. This is optional if the file name definition in Trios includes the sample name.
    /// </summary>
    [Option("q", "resultsfile", AutomationCommand = true, DefaultValue = "", HelpText = "The path and file name for the results. This is optional if the file name definition in Trios includes the sample name.")]
    public string ResultsFileName
    {
      get { return resultsFileName; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        resultsFileName = value;
      }
    }
    /// <summary>
    /// Gets or sets the type of export required; the file will be stored in the same location as the results file with the appropriate file extension.
    /// </summary>
    [Option("x", "export", AutomationCommand = true, DefaultValue = "", HelpText = "The type of export required. The file will be stored in the same location as the results file with the appropriate file extension.")]
    public string ExportType
    {
      get { return exportType; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        exportType = value;
      }
    }
    /// <summary>
    /// Gets or sets which analysis model(s) to run on experiment end.
    /// </summary>
    [Option("y", "analysis", AutomationCommand = true, DefaultValue = "", HelpText = "Which analysis model(s) to run on experiment end.")]
    public string AnalysisType
    {
      get { return analysisType; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        analysisType = value;
      }
    }
    /// <summary>
    /// Gets or sets the path and file name for the error file, which is a text file containing any error information; if the run completes successfully this will contain “OK” in the first line.
    /// </summary>
    [Option("o", "errorfile", AutomationCommand = true, DefaultValue = "", HelpText = "The path and file name for the error file. This will be a text file which will contain any error information. If the run completes successfully this will contain “OK” in the first line.")]
    public string ErrorFileName
    {
      get { return errorFileName; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        errorFileName = value;
      }
    }
    /// <summary>
    /// Gets or sets whether to start the experiment on load.
    /// </summary>
    [Option("r", "run", AutomationCommand = true, DefaultValue = "false", HelpText = "Automatically start a run.")]
    public string Run
    {
      get { return run; }
      set
      {
        // Only the exact text "false" leaves automation alone; any other text, such as "False",
        // "0" or an empty string, turns it on.
        if (value != "false")
          EnableAutomation = true;
        run = value;
      }
    }
    /// <summary>
    /// Gets or sets whether to start and experiment and then log out when complete.
    /// </summary>
    [Option("k", "runwithlogout", AutomationCommand = true, DefaultValue = "false", HelpText = "Automatically start a run and log current user out when complete.")]
    public string RunWithLogout
    {
      get { return runWithLogout; }
      set
      {
        // Same rule as Run: any value other than the exact text "false" turns automation on.
        if (value != "false")
          EnableAutomation = true;
        runWithLogout = value;
      }
    }
    /// <summary>
    /// Gets or sets whether the experiment is run in QC mode.
    /// </summary>
    [Option("j", "qcmode", AutomationCommand = true, DefaultValue = "false", HelpText = "Automatically start in QC.")]
    public string QCMode { get; set; }
    /// <summary>
    /// Gets or sets whether to close the instrument at the end of an experiment.
    /// </summary>
    [Option("c", "close", AutomationCommand = true, DefaultValue = "false", HelpText = "Whether to close Trios after the run.")]
    public string Close
    {
      get { return close; }
      set
      {
        // Same rule as Run: any value other than the exact text "false" turns automation on.
        if (value != "false")
          EnableAutomation = true;
        close = value;
      }
    }
    /// <summary>
    /// Gets or sets a file to be loaded <i> directly from disk </i> and exported to non full precision text.
    /// </summary>
    [Option("z", "loadfileexporttotextandexit", AutomationCommand = true, DefaultValue = "", HelpText = "File to open and export to text")]
    public string ExportToTextFilename
    {
      get { return exportToTextFilename; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        exportToTextFilename = value;
      }
    }
    /// <summary>
    /// Gets or sets a file to be loaded <i> directly from disk </i> and exported to full precision text.
    /// </summary>
    [Option("b", "loadfileexporttotextfullandexit", AutomationCommand = true, DefaultValue = "", HelpText = "File to open and export to text with full precision")]
    public string ExportToTextFullFilename
    {
      get { return exportToTextFullFilename; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        exportToTextFullFilename = value;
      }
    }
    /// <summary>
    /// Gets or sets file to be loaded <i> directly from disk </i> and exported to LIMS text .
    /// </summary>
    [Option("1", "loadfileexporttolimstextandexit", AutomationCommand = true, DefaultValue = "", HelpText = "File to open and export to LIMS text with")]
    public string ExportToLIMSTextFilename
    {
      get { return exportToLIMSTextFilename; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        exportToLIMSTextFilename = value;
      }
    }
    /// <summary>
    /// Gets or sets folder of tri files to be loaded <i> directly from disk </i> and exported to text in TA test format.
    /// Also a starting tri file index should also be specified here. e.g. 10*c:\my_tri_folder.
    /// </summary>
    [Option("3", "loadfileandexporttesttextandexit", AutomationCommand = true, DefaultValue = "", HelpText = "A zero based starting file index followed by an astrisk followed by a file name suffix followed by an asterisk followed by a folder path containing .tri files. E.g. 10*mysuffix*c:\\my_tri_folder")]
    public string ExportToTestTextFilename
    {
      get { return exportToTestTextFileName; }
      set
      {
        // The value is passed on as a single string, e.g. "10*mysuffix*c:\folder"; it is not split
        // or checked here.
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        exportToTestTextFileName = value;
      }
    }
    /// <summary>
    /// Gets or sets the name of the Trios thermal sequence file to load.
    /// </summary>
    [Option("w", "proceduresequence", AutomationCommand = true, DefaultValue = "", HelpText = "Specifies the name of the Trios thermal sequence file to load (.xml).")]
    public string ProcedureSequence
    {
      get { return procedureSequence; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        procedureSequence = value;
      }
    }
    /// <summary>
    /// Get or sets the script to be executed on load.
    /// </summary>
    [Option("d", "script", AutomationCommand = true, DefaultValue = "", HelpText = "Script file to run")]
    public string ScriptFilename
    {
      get { return scriptFilename; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        scriptFilename = value;
      }
    }
    /// <summary>
    /// Gets or sets file path(s) to be loaded <i> directly from disk </i> and exported to json. Use * as a delimiter between file paths. 
    /// </summary>
    [Option("2", "loadfileexporttojsonandexit", AutomationCommand = true, DefaultValue = "", HelpText = "File path(s) to open and export to json with. Use * as a delimiter between file paths.")]
    public string ExportToJsonFilename
    {
      get { return exportToJsonFilename; }
      set
      {
        // Several paths joined with "*" are kept as one string; they are not split here.
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        exportToJsonFilename = value;
      }
    }
    /// <summary>
    ///  Gets or sets folder of tri files to be loaded <i> directly from disk </i> and exported to json.
    ///  Also a starting tri file index should also be specified here. e.g. 10*c:\my_tri_folder.
    /// </summary>
    [Option("4", "LoadFileExportAllToJsonAndExit", AutomationCommand = true, DefaultValue = "", HelpText = "A zero based starting file index followed by an astrisk followed by a folder path containing .tri files. E.g. 10*c:\\my_tri_folder")]
    public string ExportAllToJsonArguments
    {
      get { return exportAllToJsonArguments; }
      set
      {
        // The value is passed on as a single string, e.g. "10*c:\folder"; it is not split or
        // checked here.
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        exportAllToJsonArguments = value;
      }
    }
    /// <summary>
    /// Imports a text file using the specified (or default) template.
    /// </summary>
    [Option("5", "importtextfile", AutomationCommand = true, DefaultValue = "", HelpText = "Import a text file (e.g. .txt, .csv). Use with importtexttemplate to specify a template by name, or omit to use the default template for the file extension.")]
    public string ImportTextFile
    {
      get { return importTextFile; }
      set
      {
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        importTextFile = value;
      }
    }
    /// <summary>
    /// Template name for text import. Used with importtextfile. If empty, uses the default template for the file extension.
    /// </summary>
    [Option("6", "importtexttemplate", AutomationCommand = true, DefaultValue = "", HelpText = "Template name for text import (use with importtextfile). Use the default template for the file extension if empty.")]
    public string ImportTextTemplate
    {
      get { return importTextTemplate; }
      set
      {
        // A template on its own also turns automation on, even when no file to import is given.
        if (!String.IsNullOrEmpty(value))
          EnableAutomation = true;
        importTextTemplate = value;
      }
    }
    /// <summary>
    /// Values not bound to a named option are collected into this list; it has no option attribute,
    /// so neither command scan ever reads it.
    /// </summary>
    [ValueList(typeof(System.Collections.Generic.List<string>))]
    [DefaultValue(null)]
    public System.Collections.Generic.IList<string> FilesToOpen { get; set; }
    #endregion


    #region public member functions

    /// <summary>
    /// Displays the usage screen.
    /// </summary>
    /// <returns>A string.</returns>
    [HelpOption]
    public string GetUsage()
    {
      // The same object is passed to the parsing error handler, so errors found while parsing this
      // instance show up in the help text.
      return HelpText.AutoBuild(this,
        (HelpText current) => HelpText.DefaultParsingErrorsHandler(this, current));
    }
    /// <summary>
    /// Determines whether any option that is not an automation command has been set to a value other than its default.
    /// </summary>
    public bool ContainsCommands
    {
      get
      {
          // The properties are found by reflection, so any new property with an option attribute
          // is picked up without changing this code.
          PropertyInfo[] propertyInfos;
          propertyInfos = GetType().GetProperties();
          foreach (PropertyInfo propertyInfo in propertyInfos)
          {
          // Only readable and writable instance properties are checked; computed read-only
          // properties such as ContainsCommands and AutomationCommands are skipped, which keeps
          // this getter from calling itself.
          if ((null != propertyInfo) && (propertyInfo.CanRead == true) && (propertyInfo.CanWrite == true))
          {
            MethodInfo method = propertyInfo.GetSetMethod();
            if ((null != method) && !method.IsStatic)
            {
              // Get custom attributes of type BaseOptionAttribute
              object attribute = Attribute.GetCustomAttribute(propertyInfo, typeof(BaseOptionAttribute), false);
              if (null != attribute)
              {
                // If attribute is of type BaseOptionAttribute, then process it
                BaseOptionAttribute optionAttribute = attribute as BaseOptionAttribute;
                // Only options not marked as automation commands count here, so a launch that only
                // runs automation tasks reports no ordinary commands.
                if ((null != optionAttribute) && (!optionAttribute.AutomationCommand))
                {
                  // Get property value
                  Object value = propertyInfo.GetValue(this, null);
                  // compare value against the default value
                  if ((null != value) && (!string.IsNullOrEmpty(value.ToString())) &&
                      (optionAttribute.DefaultValue.ToString() != value.ToString()))
                  {
                    // One non-default ordinary option is enough, so the scan stops at the first
                    // match and the order of properties does not matter.
                    return true;
                  }
                }
              }
            }
          }
        }
        // An object where every ordinary option is null, empty or equal to its default reports no
        // commands.
        return false;
      }
    }

    /// <summary>
    /// This function return the list of defined automation commands in a format required by TRIOS
    /// </summary>
    public string AutomationCommands
    {
      get
      {
        // Stays empty when automation is off or every automation option is at its default.
        string commands = "";

        // Nothing is collected unless automation is on; any non-empty automation option turns it
        // on through its setter, or the automate switch does.
        if (EnableAutomation)
        {
          PropertyInfo[] propertyInfos;
          propertyInfos = GetType().GetProperties();
          foreach (PropertyInfo propertyInfo in propertyInfos)
          {
            if ((null != propertyInfo) && (propertyInfo.CanRead == true) && (propertyInfo.CanWrite == true))
            {
              MethodInfo method = propertyInfo.GetSetMethod();
              if ((null != method) && !method.IsStatic)
              {
                // Get custom attributes of type BaseOptionAttribute
                object attribute = Attribute.GetCustomAttribute(propertyInfo, typeof(BaseOptionAttribute), false);
                if (null != attribute)
                {
                  // If attribute is of type BaseOptionAttribute, then process it
                  BaseOptionAttribute optionAttribute = attribute as BaseOptionAttribute;
                  // Properties without the automation flag, such as the IP address or serial,
                  // never appear in the command string.
                  if ((null != optionAttribute) && optionAttribute.AutomationCommand)
                  {
                    // Get property value
                    Object value = propertyInfo.GetValue(this, null);
                    // append property name and value
                    if ((null != value) && (!string.IsNullOrEmpty(value.ToString())) &&
                        (optionAttribute.DefaultValue.ToString() != value.ToString()))
                    {
                      // Each command is written as long name, equals sign, value and a closing
                      // semicolon, e.g. "procedure=a.tprc;sample=S1;". Values are not escaped, so
                      // a value with "=" or ";" would break this format.
                      commands += optionAttribute.LongName + "=" + value.ToString() + ";";
                    }
                  }
                }
              }
            }
          }
        }
        return commands;
      }
    }

    #endregion

  };

}
