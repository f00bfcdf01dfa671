/*
 * Declares a string-valued preference set whose entries can be reached by integer key or by string
 * key name, through Add, Find, GetValue, Remove and the two indexers. Match, MatchAll, MatchAny
 * and MatchCount compare this set with another one, and ExactMatch covers the strict case. The set
 * extends IWritable and ILegacyFormatReadable, and it can Save to an XmlWriter or with no
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
	public interface IVariablePreferences : IWritable, ILegacyFormatReadable
	{
		#region Public Members

		void Add( IVariablePreferences attributes );

		void Add( [Localizable( false )] string key, string value );

		void Add( int key, string value );

		void Clear();

		IVariablePreferences Clone();

		bool Contains( int key );

		bool Contains( string key );

		bool ExactMatch( IVariablePreferences attributesToMatch );

		string Find( string attributeName );

		string Find( int key );

		string GetValue( int key );

		ICollection<string> KeyNames { get; }

		ICollection<int> Keys { get; }

		bool Match( IVariablePreferences attributesToMatch, int ignoreIfKeySet );

		bool Match( IVariablePreferences attributesToMatch );

		bool MatchAll( IVariablePreferences attributesToMatch,
			AttributeMatchType matchType );

		bool MatchAny( IVariablePreferences attributesToMatch,
			AttributeMatchType matchType );

		int MatchCount( IVariablePreferences attributesToMatch );

		/// <summary>
		/// Returns a StringCollection, so matching and missing attributes come back as names, not
		/// as integer keys.
		/// </summary>
		StringCollection MatchingAttributes( IVariablePreferences attributesToMatch );

		StringCollection MissingAttributes( IVariablePreferences attributesToMatch );

		void Remove( string key );

		void Remove( int key );

		void Save( XmlWriter writer );

		void Save();

		#endregion Public Members

		#region Public Properties

		string this[[Localizable( false )] string key]
		{
			get;
			set;
		}

		string this[int key]
		{
			get;
			set;
		}

		ICollection<string> Values { get; }

		int Count { get; }

		/// <summary>
		/// Event that gets raised whenever variable preferences are changed
		/// </summary>
		event EventHandler<VariablePreferenceEventArgs> PreferenceChanged;

		List<VariablePreference> Preferences { get; }

		#endregion Public Properties
	}
}
