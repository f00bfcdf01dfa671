using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.Utils;

namespace CalroVex.ISLCode.Args
{
  // ---------------------------------------------------------------------------------
  /// <summary>
  /// VarGuid is a class that serves as a dictionary of unique identifiers 
  /// like "EquipmentModel" to guids for use by the compile code.
  /// The values are read from a VarGuid.targ file in the exe directory.
  /// The VarGuid.targ file is only read if there is no VarGuid.barg file or if its
  /// modified date is later than that of the VarGuid.barg file in the exe directory.
  /// Once the values in VarGuid.targ are retreived a matching VarGuid.barg file 
  /// is written out in Exe Directory for quicker retreival on the next run.
  /// VarGuid.barg file is created anew each time the VarGuid.targ file is updated.
  /// 
  /// Once the contents of a VarGuid.targ is read, the values may be used by
  /// other methods.  For example, the values in the *varguid.targ file may be
  /// used to produce a procedure scalar to ISE Register definition file.
  /// See <see cref="WriteProcDef"/> for details.
  /// 
  /// VarGuid has methods to check if a GUID is present and to return the identifier of a GUID.
  /// </summary>
  public class VarGuid : Dictionary<string, Guid>
  {
    /// <summary>
    /// Loads the table from the text file when it is newer than the binary cache or no cache
    /// exists, else from the cache. Throws BadArgTable when neither yields a table.
    /// </summary>
    public VarGuid()
    {
      string exeDir = MainApp.App.Prefs.ExePath;
      string txtFile = Path.Combine(exeDir, rootFileName);
      string txtArgFile = Path.ChangeExtension(txtFile, TextArgExt);
      string binaryArgFile = Path.ChangeExtension(txtFile, BinaryArgExt);
      bool processText = false;
      bool hadText = false;

      if (File.Exists(txtArgFile))
      {
        if (!File.Exists(binaryArgFile))
          processText = true;
        else
        {
          // A text file edited after the cache was written takes priority, so editing the text
          // table forces a rebuild of the cache.
          if (File.GetLastWriteTime(txtArgFile) > File.GetLastWriteTime(binaryArgFile))
            processText = true;
        }
      }
      if (processText)
      {
        // The cache is rewritten only after a successful text read. A failed cache write is
        // ignored because the dictionary is already filled.
        if (hadText = readText(txtArgFile))
          saveBinary(binaryArgFile);
      }
      // Reached when the text file is absent or older, so the cache holds the table.
      if (!hadText && File.Exists(binaryArgFile))
        hadText = readBinary(binaryArgFile);
      if (!hadText)
        throw new ISLCodeException(ISLExceptionCode.BadArgTable);
    }

    public bool HasId(Guid g)
    {
      return this.ContainsValue(g);
    }
    /// <summary>
    /// Reverse lookup by linear scan. Several names can map to one guid, and then the first in
    /// enumeration order wins. An unmatched guid gives "UnknownVariable", never null.
    /// </summary>
    public string VarName(Guid g)
    {
      string n = "UnknownVariable";
      foreach (KeyValuePair<string, Guid> kvp in this)
      {
        if (kvp.Value == g)
        {
          n = kvp.Key;
          break;
        }
      }
      return n;
    }

    #region File I/O
    /// <summary>
    /// Each line splits on commas and spaces with empty parts dropped, so "Name, guid" and "Name
    /// guid" both work. Lines with any other part count are skipped. A repeated name throws from
    /// Add, and a bad guid string throws from the Guid constructor. Neither is caught here, so both
    /// leave the constructor.
    /// </summary>
    private bool readText(string fileName)
    {
      Clear();
      using (StreamReader sr = new StreamReader(fileName))
      {
        string s;
        while ((s = sr.ReadLine()) != null)
        {
          string[] keyValue = s.Split(delimChar, StringSplitOptions.RemoveEmptyEntries);
          if (keyValue.Length == 2)
            this.Add(keyValue[0], new Guid(keyValue[1]));
        }
      }
      return true;
    }
    /// <summary>
    /// Layout is header string, record count, guid byte length, then per record a length-prefixed
    /// name and the guid bytes. readBinary must read the fields in this same order.
    /// </summary>
    private bool saveBinary(string binaryfile)
    {
      FileStream binFileStream = null;
      BinaryWriter bw = null;
      bool success = true;

      try
      {
        binFileStream = new FileStream(binaryfile, FileMode.Create);
        bw = new BinaryWriter(binFileStream);
        bw.Write(magicFileHdr);
        bw.Write(this.Count);
        // Stores the guid size (16) so the reader knows how many bytes each record holds.
        bw.Write(new Guid().ToByteArray().Length);
        foreach (string key in this.Keys)
        {
          bw.Write(key);
          Guid g = this[key];
          byte[] ba = g.ToByteArray();
          bw.Write(ba);
        }
      }
      catch (Exception)
      {
        success = false;
      }
      finally
      {
        if (bw != null)
          bw.Close();
        if (binFileStream != null)
          binFileStream.Close();
      }
      return success;
    }
    /// <summary>
    /// Returns false when the header does not match, or on any read error such as a truncated file.
    /// Entries read before the error stay in the dictionary.
    /// </summary>
    private bool readBinary(string fileName)
    {
      Clear();
      FileStream binaryFileStream = null;
      BinaryReader br = null;
      bool success = true;

      try
      {
        binaryFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        br = new BinaryReader(binaryFileStream);
        string magicId = br.ReadString();
        if (magicId != magicFileHdr)
          return false;

        int recCnt = br.ReadInt32();
        int bytePerGuid = br.ReadInt32();
        for (int rc = 0; rc < recCnt; ++rc)
        {
          string name = br.ReadString();
          byte[] ba = br.ReadBytes(bytePerGuid);
          Guid g = new Guid(ba);
          this.Add(name, g);
        }
      }
      catch (Exception)
      {
        success = false;
      }
      finally
      {
        if (br != null)
          br.Close();
        if (binaryFileStream != null)
          binaryFileStream.Close();
      }
      return success;
    }

    #endregion //File I/O
    #region CodeGenToolBox

    /// <summary>
    /// Writes one register line for each "Procedure..." name whose guid the scalar manager knows,
    /// starting at register iStartReg. Each line advances the register by that scalar's size.
    /// </summary>
    public bool WriteProcDef(int iStartReg, string fileName)
    {
      string divStr = "//------------------------------------------------------------------------------------";
      string scalarPrefix = "Procedure";
      int prefixLen = scalarPrefix.Length;
      int iReg = iStartReg;
      int cnt = 0;

      StreamWriter sw = new StreamWriter(fileName);
      sw.WriteLine(divStr);
      sw.WriteLine("// Procedure Scalar to ISE Register definition file Version: " + OpFactory.Instance.VersionString);
      sw.WriteLine("// AutoGenerated by VarGuid.WriteProcDef() (VarGuid.cs) : " + System.DateTime.Now.ToString());
      sw.WriteLine(divStr + "\r\n");
      foreach (string key in this.Keys)
      {
        if (key.StartsWith(scalarPrefix))
        {
          Guid g = this[key];
          if (ScalarManager2.Instance.Contains(g))
          {
            ScalarDefinition def = ScalarManager2.Instance.GetScalarDefinition(g);
            string label = "";
            // List scalars always take 15 registers. Other scalars take 10, 5 or 1 depending on
            // the name lists below.
            int regSize = (def.IsList) ? 15 : this.getRegSize(key);
            switch (def.StorageType)
            {
              case ValueStorageType.Bool:
                label = "IRegS \"ip";
                break;
              case ValueStorageType.Float:
                label = "FRegS \"fp";
                break;
              case ValueStorageType.Double:
                label = "DRegS \"dp";
                break;
              case ValueStorageType.Int:
                label = "IRegS \"ip";
                break;
              case ValueStorageType.String:
                label = "SRegS \"sp";
                break;
              default:
                // An unhandled storage type writes a NOP line and takes no register, so iReg and
                // cnt stay unchanged.
                sw.WriteLine("NOP " + key);
                continue;
            }
            // Strips "Procedure" to make the register name. For example, ProcedureGapPromptText
            // with a String type gives "SRegS "spGapPromptText"".
            string suffix = key.Remove(0, prefixLen);
            string regParam = string.Format("\t{0}{1}\"", label, suffix);
            // The register parameter is padded to 40 columns, followed by %register and the full
            // name in braces. Doubled braces print literal ones.
            string alienDef = string.Format("{0} %{1} {{{2}}}", regParam.PadRight(40), iReg, key);
            sw.WriteLine(alienDef);
            cnt++;
            iReg += regSize;     // If bignum table, make next row on 5 or 10's boundary
          }
          else
          {
            // A name with no scalar definition gets a comment line and takes no register.
            sw.WriteLine("// " + key + " Missing guid: {0}", g);
          }
        }
      }
      sw.WriteLine("// Wrote {0} Scalar records...", cnt);
      sw.Close();

      return true;
    }

    /// <summary>
    /// Checks the 10-register list before the 5-register list. Any name on neither list takes one
    /// register.
    /// </summary>
    private int getRegSize(string scalarName)
    {
      int size = 1;
      if (realBigRegList.Contains(scalarName))
        size = 10;
      else if (bigRegList.Contains(scalarName))
        size = 5;
      return size;
    }

    /// <summary>
    /// Both comma and space act as separators, so names and guids must not contain either.
    /// </summary>
    static readonly char[] delimChar = { ',', ' ' };

    readonly List<string> bigRegList = new List<string>(bigRegNames);
    /// <summary>
    /// Names given 5 registers each. "spISEScriptPath" lacks the "Procedure" prefix, so
    /// WriteProcDef never reaches it.
    /// </summary>
    static readonly string[] bigRegNames =
     {
        "ProcedureCreepFilePath",
        "ProcedureCreepFileSavePath",
        "ProcedureCreepFileContents",
        "spISEScriptPath",
        "ProcedureGapPromptText",
      };
    readonly List<string> realBigRegList = new List<string>(realBigRegNames);
    /// <summary>
    /// Names given 10 registers each.
    /// </summary>
    static readonly string[] realBigRegNames =
     {
        "ProcedureWave1Equation",
        "ProcedureWave2Equation",
        "ProcedureWave3Equation",
        "ProcedureWave4Equation",
        "ProcedureWave5Equation",
        "ProcedureWave6Equation",
      };

    /// <summary>
    /// A binary file whose leading string differs from this is rejected, and the text file is not
    /// reread in its place.
    /// </summary>
    const string magicFileHdr = "VarGuid";        // appears in binary files to quickly identify.
    const string BinaryArgExt = "barg";           // extension of cached argtable
    const string TextArgExt = "targ";             // extension of compiled argtable
    const string rootFileName = "VarGuid";        // root for rendering txt and binary file names
    #endregion
  }
}
