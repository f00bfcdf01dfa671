/*
 * Checks whether a data file holds enough results to calibrate from. Two diagnostic routines
 * compare the instrument variables' signal alternative names against an external name list. Each
 * diagnostic builds a map from dotted signal names to variable ids, reads the list file, then
 * writes a Got or Nope line through Trace for each listed name. Nothing is returned, and the
 * output goes only to trace listeners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using System.Diagnostics;
using CalroVex.CommonComponents.Variables;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral.Analysis
{
  public class TZUtils
  {
    /// <summary>
    /// Default minimum point count used by the zone overload of hasCalData.
    /// </summary>
    public const int MinCalibrationPoints = 100;

    /// <summary>
    /// True only when file info is present, closed and has results; a null dfp itself is not
    /// checked.
    /// </summary>
    public static bool hasCalData(INGDataFileInfoPeeker dfp)
    {
      if (dfp.DFI == null)
        return false;
      if (!dfp.DFI.IsClosed)
        return false;
      var rr = dfp.Results;
      if (rr == null)
        return false;
      return true;
    }

    public static bool hasCalData(INGDataFileInfoPeeker dfp, int iZoneIndex, int  minPts = MinCalibrationPoints )
    {
      if (!hasCalData(dfp))
        return false;

      var rr = dfp.Results;
      // Rejects indexes outside 0..Count-1 before indexing. With the default minPts of 100, a zone
      // matrix with 99 points fails and one with 100 passes.
      if (rr.Count <= iZoneIndex || iZoneIndex < 0)
        return false;
      var rzm = rr[iZoneIndex];
      var rzmmatrix = rzm.Matrix;
      if (rzmmatrix == null)
      {
        return false;
      }
      if (rzmmatrix.PointCount < minPts)
      {
        return false;
      }
      return true;
    }

    //=======================================================================

    private static string StripUnits(string s)
    {
      var result = s;
      // Cuts at the first '(' and trims, so "Heat Flow (W/g)" becomes "Heat Flow"; without a
      // bracket the string is returned untrimmed.
      var p = s.IndexOf('(');
      if (p != -1)
      {
        result = s.Substring(0, p);
        result = result.Trim();
      }
      return result;
    }

    //=======================================================================

    static readonly char[] splitChar = { '\t' };

    public static void CheckThermalVariables()
    {
      var vv = VariablesManager.Instance.GetVariables(VariableType.Instrument);

      var ownsignals = new Dictionary<string, Guid>();
      foreach (var v in vv)
      {
        foreach (string lang in v.VariableText.Keys)
        {
          var vt = v.VariableText[lang];
          for (var i = 0; i < vt.AlternativeNamesCount; i++)
          {
            var osname = vt.GetAlternativeName(i);
            if (osname.StartsWith("Signal_DSC_"))
            {
              // Every underscore becomes a dot, so Signal_DSC_Heat_Flow becomes
              // Signal.DSC.Heat.Flow, matching the dotted keys read from the file.
              var dotname = osname.Replace('_', '.');
              // If two variables, or two languages of one variable, share the same
              // alternative name, the later entry replaces the earlier one.
              ownsignals[dotname] = v.Id;
            }
          }
        }
      }

      var exedir = MainApp.App.Prefs.ExePath;
      var ifn = Path.Combine(exedir, "ThermalSignals.txt");

      var lines = File.ReadAllLines(ifn);
      var dict = new Dictionary<string, string>();
      foreach (var line in lines)
      {
        // At most two parts, so any later tabs stay inside the description; lines without a tab
        // are skipped.
        var parts = line.Split(splitChar, 2);
        if (parts.Length == 2)
        {
          if (parts[0].StartsWith("Signal.DSC"))
          {
            // Unlike ownsignals, the first line for a repeated name wins.
            if (!dict.ContainsKey(parts[0]))
              dict.Add(parts[0], parts[1]);
          }
        }
      }

      foreach (var name in dict.Keys)
      {
        if (ownsignals.ContainsKey(name))
        {
          var vv2 = VariablesManager.Instance.FindVariable(ownsignals[name]);
          Trace.WriteLine("Got:\t" + name +"\t"+  iiAccessor.GetInstString(name) + "\t"+vv2.TypeId + "\t" + vv2.Name + "\t" + dict[name]);
        }
        else
        {
          Trace.WriteLine("Nope:\t" + name + "\t\t\t\t" + dict[name]);
        }
      }
    }

    //=======================================================================

    public static void CheckThermalVariables2()
    {
      var vv = VariablesManager.Instance.GetVariables(VariableType.Instrument);

      var ownsignals = new Dictionary<string, Guid>();
      foreach (var v in vv)
      {
        foreach (string lang in v.VariableText.Keys)
        {
          var vt = v.VariableText[lang];
          for (var i = 0; i < vt.AlternativeNamesCount; i++)
          {
            var osname = vt.GetAlternativeName(i);
            // Same map as in CheckThermalVariables, widened to Common, TGA and SA signals.
            if (osname.StartsWith("Signal_DSC_") || osname.StartsWith("Signal_Common_") || osname.StartsWith("Signal_TGA_") || osname.StartsWith("Signal_SA_"))
            {
              var dotname = osname.Replace('_', '.');
              ownsignals[dotname] = v.Id;
            }
          }
        }
      }

      var ifn = "c:\\embedded\\linux\\strings\\ThermalStringData.xml";

      var lines = File.ReadAllLines(ifn);
      var dict = new Dictionary<string, string>();

      var dupnames = new List<string>();

      var saw_name = false;
      string nname = null;
      // Scans the XML as plain text. A trimmed line starting with a Name tag for one of the four
      // signal groups arms saw_name, and the next Data line supplies its value. Both tags must sit
      // on one line with their content.
      for (var iline = 0; iline < lines.GetUpperBound(0) + 1; iline++)
      {
        var line = lines[iline].Trim();

        if (saw_name && line.StartsWith("<Data>"))
        {
          var ndata = line.Replace("</Data>", "");
          ndata = ndata.Replace("<Data>", "");
          // The first value per name is kept. If that text already belongs to another name, it
          // goes into dupnames once, so both names later get the clash flag.
          if (!dict.ContainsKey(nname))
          {
            if (dict.ContainsValue(ndata))
            {
              if (!dupnames.Contains(ndata))
              {
                dupnames.Add(ndata);
              }
            }
            dict.Add(nname, ndata);
          }

          saw_name = false;
          continue;
        }
        if (line.StartsWith("<Name>Signal.DSC") || line.StartsWith("<Name>Signal.Common") || line.StartsWith("<Name>Signal.TGA") || line.StartsWith("<Name>Signal.SA"))
        {
          nname = line.Replace("</Name>", "");
          nname = nname.Replace("<Name>", "");
          saw_name = true;
        }
      }

      foreach (var name in dict.Keys)
      {
        if (ownsignals.ContainsKey(name))
        {
          var vv2 = VariablesManager.Instance.FindVariable(ownsignals[name]);
          // Strips each group prefix and turns remaining dots into underscores, so
          // Signal.DSC.Heat.Flow gives Heat_Flow, which is compared with the variable's TypeId.
          var vv_id2 = name.Replace("Signal.DSC.", "").Replace("Signal.TGA.", "").Replace("Signal.SA.", "").Replace("Signal.Common.", "").Replace('.', '_');
          var b1 = vv2.TypeId == vv_id2;
          // The name match ignores the units in brackets, via StripUnits.
          var b2 = vv2.Name == StripUnits(dict[name]);
          var s1 = b1 ? "(id match)" : ("(ID MISMATCH)" + vv2.TypeId);
          var s2 = b2 ? "(name match)" : ("(NAME MISMATCH)" + vv2.Name);
          var s3 = "";
          if (dupnames.Contains(dict[name]))
          {
            s3 = "***NAME AND UNITS CLASH***";
          }

          Trace.WriteLine("Got:\t" + name + " " + s1 + "\t" + dict[name] + " " + s2 + "\t" + s3);
        }
        else
        {
          Trace.WriteLine("Nope:\t" + name + "\t" + dict[name]);
        }
      }
    }
  }
}
