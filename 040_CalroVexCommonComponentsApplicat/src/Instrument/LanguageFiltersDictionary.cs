using System;
using System.Collections;
using System.Globalization;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ApplicationSupport.Instrument
{
	/// <summary>
	/// Strongly typed collection for file filters.
	/// </summary>
	internal class LanguageFiltersDictionary : LanguageDictionary
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:CalroVex.CommonComponents.ApplicationSupport.Instrument.LanguageFiltersDictionary"/> class.
		/// </summary>
		public LanguageFiltersDictionary()
		{
			// Every instance starts with an "en" entry; adding "en" again throws because the key
			// already exists.
			Add("en", new FileFilters());
		}

		/// <summary>
		/// Gets or sets the <see cref="FileFilters"/> at the specified key.
		/// </summary>
		public FileFilters this[string key]
		{
			get
			{
				// Throws a cast exception when the stored value is not a FileFilters, and returns
				// null for a missing key.
				return (FileFilters)Dictionary[key];
			}

			set
			{
				Dictionary[key] = value;
			}
		}

		/// <summary>
		/// Copies to.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="index">The index.</param>
		public void CopyTo(FileFilters[] array, int index)
		{
			((DictionaryBase)this).CopyTo(array, index);
		}

		/// <summary>
		/// Adds the specified key.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void Add(string key, FileFilters value)
		{
			Dictionary.Add(key, value);
		}

		/// <summary>
		/// Called when [insert].
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		protected override void OnInsert(object key, object value)
		{
		}

		/// <summary>
		/// Called when [remove].
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		protected override void OnRemove(object key, object value)
		{
		}

		/// <summary>
		/// Called when [set].
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected override void OnSet(object key, object oldValue, object newValue)
		{

		}

		/// <summary>
		/// Called when [validate].
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		protected override void OnValidate(object key, object value)
		{
			base.OnValidate(key, value);

			if (value == null)
			{
				// Rejects null before the type test, which would otherwise call GetType on null.
				throw new ArgumentException("The value must not be null", "key");
			}

			// Exact type match by assembly-qualified lookup: subclasses of FileFilters are
			// rejected, and if Type.GetType cannot resolve the name, every value fails.
			if (value.GetType() != Type.GetType("CalroVex.CommonComponents.ApplicationSupport.Instrument.FileFilters"))
			{
				throw new ArgumentException("The value must be a FileFilters object.", "key");
			}
		}

		/// <summary>
		/// Find the FileFilter with the key that matches the CurrentUICulture key.
		/// </summary>
		/// <returns><see cref="FileFilters"/>.</returns>
		public FileFilters FindActiveFilters()
		{
			return FindActiveFilters(CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Find the FileFilter with the key that matches the specified <paramref name="cultureInfo"/> argument.
		/// </summary>
		/// <param name="cultureInfo">The culture info.</param>
		/// <returns>CultureInfo.</returns>
		public FileFilters FindActiveFilters(CultureInfo cultureInfo)
		{
			// false allows culture fallback; the NoFallback overload passes true.
			var entry = FindEntry(cultureInfo, false);
			return entry == null ? null : (FileFilters)entry;
		}

		/// <summary>
		/// Find the FileFilter with the key that matches the specified <paramref name="cultureInfo"/> argument, without any 
		/// fallback behavior.
		/// </summary>
		/// <param name="cultureInfo">The culture info.</param>
		/// <returns><see cref="FileFilters"/>.</returns>
		public FileFilters FindActiveFiltersNoFallback(CultureInfo cultureInfo)
		{
			var entry = FindEntry(cultureInfo, true);
			return entry == null ? null : (FileFilters)entry;
		}

		/// <summary>
		/// Creates a copy of this dictionary.
		/// </summary>
		/// <returns>The copy.</returns>
		public virtual LanguageFiltersDictionary Clone()
		{
			// The new dictionary already holds "en", so entries are set rather than added.
			var clone = new LanguageFiltersDictionary();
			foreach (string key in Keys)
			{
				// Shallow copy; the clone shares the same FileFilters objects.
				clone[key] = this[key];
			}

			return clone;
		}
	}
}
