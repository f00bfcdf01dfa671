/*
 * Presents a results document's unit preferences for property editing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using CalroVex.CommonComponents.Variables;
using Trios.PropertyConverters;

namespace Trios
{
	/// <summary>
	/// Unit preferences of a results document
	/// </summary>
	[TypeConverter( typeof( EuphylliaPropertiesTypeConverter ) )]
	public class ResultsDocPreferences : IPropertiesEdit
	{
		#region Fields

		private ResultsDoc resultsDoc;

		#endregion
		#region Constructors

		public ResultsDocPreferences( ResultsDoc resultsDoc )
		{
			this.resultsDoc = resultsDoc;
		}

		protected ResultsDocPreferences() : base()
		{
		}
    #endregion

		#region Properties

    [LocalizedCategory( "ResultsDocPreferences_Units_Category" )]
    [TypeConverter( typeof( ExpandableObjectConverter ) )]
    public PreferencesCollection Units
    {
      get
      {
        // Each read builds a new collection over clones of the document's current preferences, so
        // grid edits reach the document only when that collection's ApplySettings runs.
        List<VariablePreference> preferences = resultsDoc.VariablePreferences.Preferences;
        return new PreferencesCollection( preferences, this.resultsDoc );
      }
    }

    /// <summary>
    /// Hidden from the grid; it returns a resource string.
    /// </summary>
    [Browsable( false )]
    public string ObjectName
    {
      get { return Trios.Properties.Resources.UnitsObjectName; }
    }
		#endregion

    internal void ResetToDefaults()
    {
      // Resets by calling the document's UseGlobalPreferences; no preference collection is touched
      // here.
      resultsDoc.UseGlobalPreferences();
    }
  }
}
