/*
 * Defines the named tokens that can appear in file-name templates and looks them up by name. Each
 * FileNameToken carries a machine name, a localized display name and an optional second display
 * name, and any of these can match a lookup. FileTokenHelper keeps the tokens in static fields
 * shared by every instance; derived classes can override Tokens and AugmentedTokens to change the
 * set that FindToken searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
  public class FileTokenHelper
  {
    protected const string HolderTokenName = "holder";

    /// <summary>
    /// Static fields are initialised in text order, so this is set before GeometryToken below reads
    /// it as its alternative name.
    /// </summary>
    protected static string HolderDisplayName = Resources.Token_holder;

    protected static FileNameToken InstrumentSerialNumberToken = new FileNameToken
      { MetadataName = "instrumentserialnumber",
        DisplayName = Resources.Token_instrumentserialnumber
      };

    protected static FileNameToken InstrumentTypeToken = new FileNameToken
      { MetadataName = "instrumenttype",
        DisplayName = Resources.Token_instrumenttype
      };

    protected static FileNameToken InstrumentNameToken = new FileNameToken
      { MetadataName  = "instrumentname",
        DisplayName = Resources.Token_instrumentname
      };

    protected static FileNameToken HolderToken = new FileNameToken
      { MetadataName = HolderTokenName,
        DisplayName = Resources.Token_holder
      };

    protected static FileNameToken OperatorToken = new FileNameToken
      { MetadataName = "operator",
        DisplayName = Resources.Token_operator
      };

    protected static FileNameToken ProjectToken = new FileNameToken
      { MetadataName = "project",
        DisplayName = Resources.Token_project
      };

    protected static FileNameToken SampleNameToken = new FileNameToken
      { MetadataName = "samplename",
        DisplayName = Resources.Token_samplename
      };

    protected static FileNameToken MethodNameToken = new FileNameToken
      { MetadataName = "methodname",
        DisplayName = Resources.Token_methodname
      };

    /// <summary>
    /// Shares the "holder" machine name with HolderToken and also accepts the holder display name,
    /// so a geometry token resolves whether the user typed the geometry label or the holder label.
    /// </summary>
    protected static FileNameToken GeometryToken = new FileNameToken
      { MetadataName = HolderTokenName,
        DisplayName = Resources.FileToken_Geometry,
        AlternativeDisplayName = HolderDisplayName
      };

    protected static FileNameToken ProcedureNameToken = new FileNameToken
      { MetadataName = "procedurename",
        DisplayName = Resources.Token_procedurename
      };

    protected static FileNameToken RunDateToken = new FileNameToken
      { MetadataName = "rundate",
        DisplayName = Resources.Token_rundate
      };

	  protected static FileNameToken RunTimeToken = new FileNameToken
	  {
		  MetadataName = "runtime",
		  DisplayName = Resources.Token_runtime
	  };

    protected static FileNameToken RunNumberToken = new FileNameToken
      { MetadataName = "runnumber",
        DisplayName = Resources.Token_runnumber
      };

    /// <summary>
    /// The default set holds ten tokens. The method-name, geometry and run-time tokens are not in
    /// it, but derived classes can still reach them because the fields are protected.
    /// </summary>
    protected static List<FileNameToken> TokenList = new List<FileNameToken>
      { InstrumentSerialNumberToken,
        InstrumentTypeToken,
        InstrumentNameToken,
        HolderToken,
        OperatorToken,
        ProjectToken,
        SampleNameToken,
        ProcedureNameToken,
        RunDateToken,
        RunNumberToken
      };

    /// <summary>
    /// Returns the shared static list itself, so any change made through this property affects
    /// every FileTokenHelper.
    /// </summary>
    public virtual List<FileNameToken> Tokens
    {
      get { return TokenList; }
    }

    public virtual IEnumerable<FileNameToken> AugmentedTokens
    {
      get { return TokenList; }
    }


    /// <summary>
    /// Takes the first token in AugmentedTokens whose names match, or null if none do. Because
    /// AugmentedTokens is virtual, a derived class decides what is searched.
    /// </summary>
    public FileNameToken FindToken(string tokenName)
    {
      return AugmentedTokens.FirstOrDefault(token => token.Matches(tokenName));
    }
  }

  public class FileNameToken
  {
    public string MetadataName { get; set; } // Internal machine name
    public string DisplayName { get; set; } // UI display

    // The AlternativeDisplayName token allows a second display name to be accepted.
    public string AlternativeDisplayName { get; set; }

    /// <summary>
    /// Case-insensitive comparison under the current culture against the machine name, the display
    /// name, and the alternative name when it is set. For example, "HOLDER" matches HolderToken
    /// through its machine name "holder".
    /// </summary>
    public bool Matches(string tokenName)
    {
      return (String.Compare(MetadataName, tokenName, StringComparison.CurrentCultureIgnoreCase) == 0 ||
              String.Compare(DisplayName, tokenName, StringComparison.CurrentCultureIgnoreCase) == 0 ||
              (!string.IsNullOrEmpty(AlternativeDisplayName)) && String.Compare(AlternativeDisplayName, tokenName, StringComparison.CurrentCultureIgnoreCase) == 0);
    }

    /// <summary>
    /// Shows the localized display name, not the machine name, when a token is bound to UI lists.
    /// </summary>
    public override string ToString()
    {
      return DisplayName;
    }
  }
}
