using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Class that contains Global Options for the Graph
	/// </summary>
	public class GraphOptions
  {
    /// <summary>
    /// Without preferences every getter returns its default and every setter does nothing.
    /// </summary>
    private IPreferences _preferences;


    private const string GraphKey = "Graph";
    private const string GraphIncludeBackgroundCopyingSubKey = "IncludeBackgroundCopying";
    private const string GraphIncludeBackgroundPrintingSubKey = "IncludeBackgroundPrinting";

    private const string GraphPointStampContentsSubKey = "PointStampContents";
    private const string GraphPointStampContentsUpdatedSubKey = "PointStampContentsUpdated";
    private const string DefaultMaxLegendEntriesForNewGraphsSubKey = "DefaultMaxLegendEntriesForNewGraphs";
    private const string LegacyMaxDisplayedLegendItemsSubKey = "MaxDisplayedLegendItems";
    private const PointStampContents DefaultPointStampContents = PointStampContents.XAndYAndArrow;

    /// <summary>
    /// Default maximum number of legend entries displayed
    /// </summary>
    public const int DefaultMaxDisplayedLegendItems = 30;

    /// <summary>
    /// Smallest allowed maximum number of legend entries displayed
    /// </summary>
    public const int MinMaxDisplayedLegendItems = 1;

    /// <summary>
    /// Largest allowed maximum number of legend entries displayed
    /// </summary>
    public const int MaxMaxDisplayedLegendItems = 200;


    /// <summary>
    /// Constructor
    /// </summary>
    public GraphOptions()
    {
    }

    /// <summary>
    /// Copy constructor, for editing properties until a decision is made by the user to accept modifications.
    /// </summary>
    /// <param name="source">Source of values to duplicate in this instance</param>
    public GraphOptions(GraphOptions source)
    {
      Set(source);
    }

	  /// <summary>
	  /// Sets the object that implements the preferenes interface.
	  /// </summary>
	  public IPreferences Preferences
	  {
	    get { return _preferences; }
	    set { _preferences = value; }
	  }

    /// <summary>
    /// Determines if the graph should include a background copy of the grid and scales into the clipboard image
    /// </summary>
    public bool IncludeBackgroundWhenCopying
    {
      get
      {
        // Defaults to false when nothing is stored; the stored value is cast straight to bool.
        return null!=_preferences && (bool)_preferences.GetUserSetting( GraphKey, GraphIncludeBackgroundCopyingSubKey, false );
      }

      set
      {
        if ( null!=_preferences )
        {
          _preferences.SetUserSetting( GraphKey, GraphIncludeBackgroundCopyingSubKey, value );
        }
      }
    }

    /// <summary>
    /// Determines if the graph should include a background and scales to the printed document
    /// </summary>
    public bool IncludeBackgroundWhenPrinting
    {
      get
      {
        return null != _preferences && (bool)_preferences.GetUserSetting( GraphKey, GraphIncludeBackgroundPrintingSubKey, false );
      }

      set
      {
        if ( null != _preferences )
        {
          _preferences.SetUserSetting( GraphKey, GraphIncludeBackgroundPrintingSubKey, value );
        }
      }
    }

    /// <summary>
    /// Gets and sets the contents of what fields to include (arrow, xvalue, yvalue) into a Ctrl + Shift + A or Right Click (Add Point) point stamp.
    /// </summary>
    public PointStampContents PointStampContents
    {
      get
      {
        var pointStampContents  = PointStampContents.XAndYAndArrow;
        if ( null!=_preferences )
        {
          // One-time migration: before the Updated flag is set, a stored XAndY is replaced by the
          // default XAndYAndArrow and any other stored value is kept. This getter writes to
          // preferences on first read.
          var updated = (bool)_preferences.GetUserSetting( GraphKey, GraphPointStampContentsUpdatedSubKey, false );
          if ( !updated )
          {
            var oldPointStampContents = (PointStampContents)_preferences.GetUserSetting( GraphKey, GraphPointStampContentsSubKey, DefaultPointStampContents );
            if (oldPointStampContents == PointStampContents.XAndY )
            {
              // The local still holds XAndYAndArrow, so the migrated value is what this read
              // returns.
              _preferences.SetUserSetting(GraphKey, GraphPointStampContentsSubKey, DefaultPointStampContents);
            }
            else
            {
              pointStampContents = oldPointStampContents;
            }
            // Set after either branch so the migration never runs twice.
            _preferences.SetUserSetting(GraphKey, GraphPointStampContentsUpdatedSubKey, true);
          }
          else
          {
            pointStampContents = (PointStampContents)_preferences.GetUserSetting(GraphKey, GraphPointStampContentsSubKey, DefaultPointStampContents);
          }
        }
        return pointStampContents;
      }
      set
      {
        if ( null != _preferences )
        {
          // Marking it as updated here keeps a value the user chose, including XAndY, from ever
          // being migrated away.
          _preferences.SetUserSetting(GraphKey, GraphPointStampContentsSubKey, (int)value);
          _preferences.SetUserSetting(GraphKey, GraphPointStampContentsUpdatedSubKey, true);
        }
      }
    }

    /// <summary>
    /// Gets and sets the maximum number of legend entries displayed on newly created graphs.
    /// Falls back to the legacy setting when no value has been stored yet.
    /// </summary>
    public int DefaultMaxLegendEntriesForNewGraphs
    {
      get
      {
        if ( null == _preferences )
        {
          return DefaultMaxDisplayedLegendItems;
        }

        // Lookup order: the new key, then the legacy key, then 30. Stored values are clamped on
        // read, e.g. a legacy 500 reads as 200.
        object storedValue = _preferences.GetUserSetting( GraphKey, DefaultMaxLegendEntriesForNewGraphsSubKey );
        if ( null != storedValue )
        {
          return ClampMaxDisplayedLegendItems( (int)storedValue );
        }

        object legacyValue = _preferences.GetUserSetting( GraphKey, LegacyMaxDisplayedLegendItemsSubKey );
        if ( null != legacyValue )
        {
          return ClampMaxDisplayedLegendItems( (int)legacyValue );
        }
        return DefaultMaxDisplayedLegendItems;
      }
      set
      {
        if ( null != _preferences )
        {
          int clampedValue = ClampMaxDisplayedLegendItems( value );
          // Only the new key is written; once it exists the legacy key is never consulted again.
          _preferences.SetUserSetting( GraphKey, DefaultMaxLegendEntriesForNewGraphsSubKey, clampedValue );
        }
      }
    }

    /// <summary>
    /// Limits a maximum number of displayed legend entries to the allowed range
    /// </summary>
    /// <param name="value">Requested maximum</param>
    /// <returns>The value within the allowed range</returns>
    public static int ClampMaxDisplayedLegendItems( int value )
    {
      // Examples: 0 gives 1, 250 gives 200, 45 stays 45.
      if ( value < MinMaxDisplayedLegendItems )
      {
        return MinMaxDisplayedLegendItems;
      }
      if ( value > MaxMaxDisplayedLegendItems )
      {
        return MaxMaxDisplayedLegendItems;
      }
      return value;
    }

    /// <summary>
    /// Method to copy the values of one GraphOptions instance to this instance
    /// Ensures that all interesting values are copied.  Used for a copy ctor and for
    /// populating an options dialog.
    /// </summary>
    /// <param name="source"></param>
    public void Set( GraphOptions source )
    {
      // Must come first: the setters below do nothing while _preferences is null.
      _preferences = source.Preferences;
      IncludeBackgroundWhenCopying = source.IncludeBackgroundWhenCopying;
      IncludeBackgroundWhenPrinting = source.IncludeBackgroundWhenPrinting;
      DefaultMaxLegendEntriesForNewGraphs = source.DefaultMaxLegendEntriesForNewGraphs;
    }
    
  }
}
