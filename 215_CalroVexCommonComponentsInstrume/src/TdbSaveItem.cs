using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.ISLCode.Args;
using TdbID = CalroVex.AresLink.TartDBWrapper.AresG2ID;
using ResStr = CalroVex.CommonComponents.InstrumentAresG2.Properties.Resources;

using System.Diagnostics;
using System.Globalization;

namespace CalroVex.CommonComponents.InstrumentAresG2
  {
  /// <summary>
  /// Class to hold selected parameter for Save to TartDB
  /// </summary>
  class TdbSaveItem
    {
    #region Fields
    readonly char[] space = new char[] { ' ', '[', ']' };
    #endregion Fields
    #region Constructors
    /// <summary>
    /// Load from Resource List
    /// </summary>
    /// <param name="s">Like: "TOC09_RefModelFidDrive [3] = 2100"</param>
    public TdbSaveItem(string s)
      {
      // Splitting on space and brackets with a limit of 4 turns "Name [3] = 2100" into Name, 3,
      // "=", 2100; the last part keeps any further spaces.
      var splt = s.Split(space, 4, StringSplitOptions.RemoveEmptyEntries);
      if(splt.Length == 4)
        {
        Name = splt[0];
        // A non-numeric index is not rejected; it becomes 0.
        int iVal; int.TryParse(splt[1], out iVal);
        TocDefId = iVal;
        ID = TdbID.AresG2GuidFromTocDef((CalroVex.AresLink.Toc09Def.TocDef)TocDefId);
        Value = splt[3];
        Valid = true;
        tweakFormat();
        }
      else
        Valid = false;
      }
    /// <summary>
    /// Load from Scalar
    /// </summary>
    public TdbSaveItem(Scalar s)
      {
      var td = TdbID.AresG2TocDefFromGuid(s.Id);
      if(td == CalroVex.AresLink.Toc09Def.TocDef.Undefined)
        {
        System.Diagnostics.Trace.WriteLine("Missing TocDefFromGuid: " + s.Id.ToString());
        Valid = false;
        }
      else
        {
        TocDefId = (int)td;
        var tdn = (TocDefName)TocDefId;
        Name = tdn.ToString();
        // List scalars leave Value unset and Valid false.
        if (!s.IsList)
          {
          switch (s.StorageType)
            {
            case ValueStorageType.Double:
            case ValueStorageType.Float:
              double dVal = s.GetNumericValue();
              Value = dVal.ToString();
              break;
            case ValueStorageType.Int:
              int iVal = s.GetInt();
              Value = iVal.ToString();
              break;
            case ValueStorageType.String:
              Value = s.GetString();
              break;
            case ValueStorageType.UInt:
              Value = "0x" + s.GetUInt().ToString("X");
              break;
            case ValueStorageType.Long:
              // Info date tags store a file time in the long, so they are shown as a date rather
              // than as hex.
              if (isInfoDate(td))
                Value = fromLongDT(s.GetLong());
              else
                Value = "0x" + s.GetULong().ToString("X");
              break;
            default:
              Value = s.StorageType.ToString();
              break;
            }
          // A value equal to the unknown-version text marks the item invalid.
          if (Value == ResStr.VersionScalarUnknown)
            Valid = false;
          else
            Valid = true;
          }
        }
      }
    #endregion Constructors
    #region Properties
    /// <summary>The SuperValue </summary>
    internal int TocDefId { get; private set; }
    /// <summary>Class Name, maybe TocDef name w/ replacements</summary>
    internal string Name { get; private set; }
    /// <summary>Fromated String value</summary>
    internal string Value { get; private set; }
    /// <summary>False if test is invalid. Null Scalars, version or date scalars</summary>
    internal bool Valid { get; private set; }
    /// <summary>If this item has been added to the parent list.</summary>
    internal bool Added { get; set; }
    /// <summary>Tart GUID</summary>
    internal Guid ID { get; private set; }
    /// <summary>
    /// Return scalar as <= 32 bit integer (may be negative). 
    /// </summary>
    internal int ToIntValue
      {
      get
        {
        int ival = 0;
        // Hex strings such as "0x1F" are read as 32 bit values; doubles and text parse as 0.
        if (Int32.TryParse(Value, out ival))
          return ival;
        uint uval;
        if (Value != null && Value.StartsWith("0x") && UInt32.TryParse(Value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uval))
          return unchecked((int)uval);
        else
          return 0;
        }
      }
    #endregion Properties
    #region Methods

    public override string ToString()
      {
      return string.Format("{0}[{1}]={2}", Name, TocDefId, Value);
      }
    #endregion Methods
    #region Private Methods
    /// <summary>
    /// Some entries need some tweaking for readbilty
    /// </summary>
    void tweakFormat()
      {
      TocDef tdef = (TocDef)TocDefId;
      string tdStr = string.Empty;
      try
        {
        // Both ranges map to resource keys by offset from the first tag, e.g. InfoDate01 gives
        // "InfoDate00".
        if(tdef >= TocDef.TOC09_InfoDate01 && (int)tdef <= (int)TocDef.TOC09_InfoDate29)
          {
          int offset = (int)tdef - (int)TocDef.TOC09_InfoDate01;
          // GetString returns null for a missing key, which leaves Name null.
          Name = ResStr.ResourceManager.GetString("InfoDate" + offset.ToString("D2"));
          if(Value.StartsWith(ResStr.TocDefFmt_UnknownDate))
            Valid = false;
          }
        else if(tdef >= TocDef.TOC09_InfoVer01 && (int)tdef <= (int)TocDef.TOC09_InfoVer01 + 21)
          {
          int offset =  (int)tdef - (int)TocDef.TOC09_InfoVer01;
          Name = ResStr.ResourceManager.GetString("InfoVer" + offset.ToString("D2"));
          if(Value.StartsWith(ResStr.VersionScalarUnknown))
            Valid = false;
          }
        else if(TdbSaveItemText(tdef, out tdStr))
          Name = tdStr;
        }
      catch (Exception)
      {
        Name = "Exception/Invalid";
      }
      }
    /// <summary>Convert to a Date Time from a TartDb Long</summary>
    /// <returns>a formatted date+time</returns>
    static string fromLongDT(long dtl)
      {
      // A zero file time means no date was recorded.
      if (dtl == 0)
        return "Unknown";
      else
        {
        try
          {
          // FromFileTime throws for negative or out-of-range values, caught below.
          DateTime dt = DateTime.FromFileTime(dtl);
          return string.Format("{0} {1}", dt.ToShortDateString(), dt.ToShortTimeString());
          }
        catch (ArgumentOutOfRangeException)
          {
          return "Invalid Date";
          }
        }
      }
    /// <summary>Convert a TartDb long file time to a date: zero gives MinValue (no date),
    /// a value out of the file time range gives null.</summary>
    public static DateTime? TryConvertToDateTime(long dtl)
      {
      if (dtl == 0)
        return DateTime.MinValue;
      try
        {
        return DateTime.FromFileTime(dtl);
        }
      catch (ArgumentOutOfRangeException)
        {
        return null;
        }
      }
    /// <summary>
    /// Test whether the tag is one of the info date tags.
    /// </summary>
    public static bool IsInfoDate(TocDef td)
      {
      return isInfoDate(td);
      }
    /// <summary>
    /// Test whether the tag is one of the info date tags.
    /// </summary>
    /// <param name="td">tag to check</param>
    /// <returns>true if an info date tag</returns>
    static bool isInfoDate(CalroVex.AresLink.Toc09Def.TocDef td)
      {
      if(td >= TocDef.TOC09_InfoDate01 && (int)td <= (int)TocDef.TOC09_InfoDate29)
        return true;
      return false;
      }
    /// <summary>
    /// Convert the TOC09 tag to our human readable form. 
    /// Convert '_' to spaces in base name, and remove leading 'TOC09'
    /// Check our resources for a replace substition.
    /// </summary>
    /// <param name="td">tag to check</param>
    /// <param name="tdStr">display string</param>
    /// <returns>true if result was a replacement</returns>
    static bool TdbSaveItemText(TocDef td, out string tdStr)
      {
      TocDefName name = (TocDefName)td;
      string enumName =  name.ToString();
      string resKey = "TdbSaveItem_" + enumName;
      string resVal = ResStr.ResourceManager.GetString(resKey);
      // Without a resource override the plain enum name of the tag is used.
      if(resVal != null)
        {
        tdStr = resVal;
        return true;
        }
      else
          tdStr = td.ToString();
      return false;
      }
    #endregion Private Methods
    }
  }
