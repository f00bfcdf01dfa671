using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.PyThunk;
using CalroVex.Utils;
using CalroVex.Common.ApplicationSupport;
using System.IO;
using Newtonsoft.Json;
using CalroVex.Common.Variables;

namespace CalroVex.CommonComponents.PyThunk
{
   /// <summary>
   /// Script settings kept as string pairs in a JSON file; every Set rewrites the whole file.
   /// </summary>
   public class SettingsHandler
   {
      // text of the extension for an experiment settings file
      private const string SettingFileExt = ".tps";

      // dictionary holds the settings
      private Dictionary<string, string> settingsDict = new Dictionary<string, string>();

      public SettingsHandler()
      {
      }

      /// <summary>
      /// This method opens a file set saved by the plugin tool and reads/converts 
      /// into a settingsDict
      /// </summary>
      [ScriptMethod(JsonSignature = "{\"FileName\" : \"arg0\" }")]
      public void OpenSettingsFile(string fileName)
      {
         // FileName is set even when the file is missing, so a later Set creates the file at this
         // name.
         FileName = fileName;
         string fullFileName = getFullFileName(FileName);
         settingsDict = new Dictionary<string, string>();
         if (File.Exists(fullFileName))
         {
            string jsonText = File.ReadAllText(fullFileName);
            // A missing file leaves the dictionary empty; content that is not a string-to-string
            // object makes this throw.
            settingsDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonText);
         }

      } // open

      public string FileName { get; set; }

      public Dictionary<string, string> Dict
      {
         get
         {
            return settingsDict;
         }
      }

      /// <summary>
      /// Set value into dictionary
      /// </summary>
      [ScriptMethod(JsonSignature = "{\"Name\" : \"arg0\", \"Object\":\"arg1\"  }")]
      public void Set(string nameStr, Object setObject)
      {
         // Values are stored as ToString text; a null setObject throws here, outside the try.
         String stringObject = setObject.ToString();
         try
         {
            // check if the key exists
            if (settingsDict.ContainsKey(nameStr))
               settingsDict[nameStr] = stringObject;
            else
               settingsDict.Add(nameStr, stringObject);
            // Write errors are swallowed by write itself, so the memory copy can differ from the
            // file without notice.
            write();
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// get value from dictionary
      /// </summary>
      [ScriptMethod(JsonSignature = "{\"Name\" : \"arg0\"}")]
      public int GetInt(string nameStr)
      {
         int theInt = 0;
         if (settingsDict.ContainsKey(nameStr))
         {
            // A value that does not parse yields 0, the same as a missing key.
            int.TryParse(settingsDict[nameStr], out theInt);
            return theInt;
         }
         return theInt;
      }

      /// <summary>
      /// get value from dictionary
      /// </summary>
      [ScriptMethod(JsonSignature = "{\"Name\" : \"arg0\"}")]
      public double GetFloat(string nameStr)
      {
         double theDouble = 0;
         if (settingsDict.ContainsKey(nameStr))
         {
            // Parsed with the current culture, so "1.5" can fail where a comma is the decimal
            // mark.
            double.TryParse(settingsDict[nameStr], out theDouble);
            return theDouble;
         }
         return theDouble;
      }

      /// <summary>
      /// get value from dictionary
      /// </summary>
      [ScriptMethod(JsonSignature = "{\"Name\" : \"arg0\"}")]
      public string GetString(string nameStr)
      {
         if (settingsDict.ContainsKey(nameStr))
         {
            return settingsDict[nameStr];
         }
         else
         {
            return string.Empty;
         }
      }

      /// <summary>
      /// get value from dictionary
      /// </summary>
      [ScriptMethod(JsonSignature = "{\"Name\" : \"arg0\"}")]
      public bool GetBoolean(string nameStr)
      {
         string theStr = GetString(nameStr);
         // Case-insensitive: "TRUE" and "True" both read as true; anything else, or a missing key,
         // is false.
         return theStr != string.Empty && theStr.ToLower() == "true";
      }

      private static string getFullFileName(string fname)
      {
         // Rooted paths are used unchanged, extension included.
         if (Path.IsPathRooted(fname))
         {
            return fname;
         }
         else
         {
            string fileName = Path.Combine(MainApp.App.Prefs.GetApplicationDataPath(
               ApplicationDataScope.User, "Blockly"), fname);
            if (Path.GetExtension(fileName) != SettingFileExt)
            {
               // A relative name always gets the .tps extension, replacing any other one;
               // "run.json" becomes "run.tps".
               fileName = Path.ChangeExtension(fileName, SettingFileExt);
            }
            return fileName;
         }
      }

      private bool write()
      {
         try
         {
            String serializedDict = JsonConvert.SerializeObject(settingsDict);
            // With FileName still null, this throws inside the try and the result is false.
            File.WriteAllText(getFullFileName(FileName), serializedDict);
            return true;
         }
         catch (Exception)
         {
            return false;
         }
      }

   }
}
