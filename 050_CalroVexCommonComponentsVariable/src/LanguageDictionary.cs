using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// The LanguageDictionary collection stores information relating to custom strings in the application.
	/// This collection is a dictionary containing an entry for each language teh application
	/// needs to support. Each language itself stores specific language text. For example,
	/// if the "Temperature" was to be displayed, The LanguageDictionary would contain a
	/// string[ "Temperature" ] reference to return the strings for each supported language.
	/// </summary>
	public class LanguageDictionary : DictionaryBase
	{
		#region class properties

		/// <summary>
		/// Gets all the local keys defined in the dictionary
		/// </summary>
		public ICollection Keys
		{
			get
			{
				return Dictionary.Keys;
			}
		}

		/// <summary>
		/// Gets all the local values defined in the dictionary
		/// </summary>
		public ICollection Values
		{
			get
			{
				return Dictionary.Values;
			}
		}

		#endregion class properties

        /// <summary>
        /// The name of the neutral language.
        /// </summary>
        public const string NeutralLanguageName = "en";

		/// <summary>
		/// Converts the specified CultureInfo objects to a language name.
		/// </summary>
		/// <param name="culture">The CultureInfo to convert to a language name.</param>
		/// <returns>The name of the language associated with the specified CultureInfo.</returns>
		public static string GetLanguageName( CultureInfo culture )
        {
			// Neutral cultures keep their own tag, such as "de". Specific cultures keep
			// their tag, such as "pt-BR".
			return culture.IetfLanguageTag;
		}

		/// <summary>
		/// Determines the full path to the current language files.
		/// </summary>
		/// <param name="mainFolderName">The name of the folder to which the language files belong.</param>
		/// <param name="localizedFolderName">The name of the sub-folder (if applicable).</param>
		/// <returns>The full path to the current language subfolder.</returns>
		public static string GetLanguageFilePath(string mainFolderName, string localizedFolderName)
		{
            // The path uses the UI culture's full tag without fallback, for example
            // StartupPath\pt-BR\main\.
            var languageName = System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
			var filePath = Application.StartupPath + "\\" + languageName + "\\" + mainFolderName + "\\";
			
			if (!string.IsNullOrEmpty(localizedFolderName)) filePath += (localizedFolderName + "\\");

			return filePath;
		}

		/// <summary>
		/// Creates a file name for the language files.
		/// </summary>
		/// <param name="baseFileName">Name of file not including path information and language tags.</param>
		/// <returns>File name for the neutral language files.</returns>
		public static string GetNeutralLanguageFileName( string baseFileName )
		{
            return GetLanguageFileName( baseFileName, NeutralLanguageName );
        }

        /// <summary>
        /// Creates a file name appropriate for the specified language, containing the language name.
        /// </summary>
        /// <param name="baseFileName">The base file name, not containing a language name nor the path information.</param>
        /// <param name="language">The language name.</param>
        /// <returns>A file name for the specified language files.</returns>
		public static string GetLanguageFileName(string baseFileName, string language)
		{
			var localizedFileNameNoExt = Path.GetFileNameWithoutExtension(baseFileName);
			// For example, "Report.dat" with "de" gives "Report_Text_de.xml". Any path in the base
			// name is dropped.
			return localizedFileNameNoExt + "_Text_" + language + ".xml";
		}

		/// <summary>
		/// Determines if the specified file is the neutral language text file.
		/// </summary>
		/// <param name="fileName">The file to test.</param>
		/// <returns>True if the file name is for the neutral language text file.</returns>
		public static bool IsNeutralLanguageTextFile( string fileName )
		{
			// The lowercase comparison matches the "_Text_en.xml" names built by
			// GetNeutralLanguageFileName.
			return fileName.ToLower().EndsWith( "text_en.xml" );
		}
		
		/// <summary>
		/// Determines if the specified key exists in the dictionary.
		/// </summary>
		/// <param name="key">The key of the entry to be tested.</param>
		/// <returns>true if the entry exists, otherwise false.</returns>
		public bool Contains(string key) { return Dictionary.Contains( key ); }
		
		/// <summary>
		/// Removes the entry associated with the specified key from the colleciton.
		/// </summary>
		/// <param name="key">The key of the entry to remove.</param>
		public void Remove(string key) { Dictionary.Remove( key ); }

		/// <summary>
		/// Validates that the key passed in is valid for this collection.
		/// </summary>
		/// <param name="key">The key to validate.</param>
		/// <param name="value">A reference to the value being inserted.</param>
		/// <returns>A reference to the value being inserted.</returns>
		protected override object OnGet( object key, object value ) 
		{
			if ( key == null )
            {
				throw new ArgumentNullException( "key", String.Format( VariablesResources.VariableFailure, "key must not be null." ) );
            }

            // The check compares exact types, so only string keys are accepted.
            if ( key.GetType() != System.Type.GetType( "System.String" ) )
            {
                throw new ArgumentException( String.Format( VariablesResources.VariableFailure, "key must be of type string." ), "key" );
            }

            return value;
		}

		/// <summary>
		/// Validates that the key and value passed in is valid for this collection.
		/// </summary>
		/// <param name="key">The key to validate.</param>
		/// <param name="value">The value to validate.</param>
		protected override void OnValidate( object key, object value ) 
		{
			if ( key == null )
            {
				throw new ArgumentNullException( "key", String.Format( VariablesResources.VariableFailure, "key must not be null."));
            }                                                                              
			if ( key.GetType() != System.Type.GetType( "System.String" ) )
			{
				throw new ArgumentException( String.Format( VariablesResources.VariableFailure, "key must be of type string." ), "key" );
			}
		}

		/// <summary>
		/// Locates the entry in the dictionary corresponding to the specified language.
		/// </summary>
		/// <param name="culture">The CultureInfo corresponding to the language for which to obtain the entry.</param>
		/// <param name="ignoreFallback">
		/// True to not use the neutral language as a fallback and false to allow
		/// fallback to the neutral language.
		/// </param>
		/// <returns>The entry corresponding to the language.</returns>
		protected object FindEntry( CultureInfo culture, bool ignoreFallback )
        {
			return FindEntry( GetLanguageName( culture ), ignoreFallback );
        }

		/// <summary>
		/// Locates the entry in the dictionary corresponding to the specified language.
		/// </summary>
		/// <param name="language">The name of the language for which to obtain the entry.</param>
		/// <param name="ignoreFallback">
		/// True to not use the neutral language as a fallback and false to allow
		/// fallback to the neutral language.
		/// </param>
		/// <returns>The entry corresponding to the language.</returns>
		protected object FindEntry( string language, bool ignoreFallback )
        {
			// When there is only one entry, it serves as the fallback whatever its language is.
			if ( Dictionary.Count == 1 )
			{
				if ( ignoreFallback )
				{
					return ( Contains( language ) ? Dictionary[ language ] : null );
				}
				else
				{
					IDictionaryEnumerator e = Dictionary.GetEnumerator();
					e.MoveNext();
					return e.Value;
				}
			}
			else if ( Dictionary.Count > 1 )
			{
				if ( Contains( language ) )
				{
					return Dictionary[ language ];
				}
				else
                {
					// For languages such as pt-BR, try pt to see if that will work
					int splitIndex = language.IndexOf( "-", StringComparison.InvariantCulture );
					
                    // Example: "pt-BR" is tried as "pt" when no exact entry exists.
                    if ( splitIndex >= 0 )
					{
						string firstLanguage = language.Substring(0, splitIndex);

						if (Contains(firstLanguage))
						{
							return Dictionary[firstLanguage];
						}
					}
				}

				// With more than one entry, this expects an "en" entry to exist. Without one, the
				// lookup returns null.
				return ( ignoreFallback ? null : Dictionary[ NeutralLanguageName ] );
			}

			// An empty dictionary always yields null.
			return null;
        }
    }
}
