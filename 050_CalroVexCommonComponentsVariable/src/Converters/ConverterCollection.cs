namespace CalroVex.CommonComponents.Variables.Converters
{
    #region Using directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;

    #endregion

    /// <summary>
    /// A collection of strongly-typed <see cref="IConverter">IConverter</see> elements.
    /// </summary>
    public class ConverterCollection : CollectionBase
    {
        /// <summary>
        /// Gets or sets the converter at a specified index position.
        /// </summary>
        /// <param name="index">A zero-based <see cref="System.Array">index</see> position in the collection.</param>
        public IConverter this[int index]
        {
            get
            {
                return (IConverter)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Adds a <see cref="IConverter">IConverter</see> to the end of the collection.
        /// </summary>
        /// <param name="value">A <see cref="IConverter">IConverter</see> to be added to the collection.</param>
        /// <returns>The zero-based <see cref="System.Array">index position</see> of where the converter was added.</returns>
        public int Add(IConverter value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Determines the <see cref="System.Array">index position</see> of a specified <see cref="IConverter">IConverter</see>.
        /// </summary>
        public int IndexOf(IConverter value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a converter at a specified index position.
        /// </summary>
        public void Insert(int index, IConverter value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes a specified <see cref="IConverter">IConverter</see>.
        /// </summary>
        public void Remove(IConverter value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Determines whether a specified <see cref="IConverter">IConverter</see> is in the collection.
        /// </summary>
        public bool Contains(IConverter value)
        {
            return List.Contains(value);
        }

        protected override void OnInsert(int index, object value)
        {
        }

        protected override void OnRemove(int index, object value)
        {
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
        }

        protected override void OnValidate(object value)
        {
            // Every insert or set passes through this check, so the list holds only IConverter
            // instances.
            if (!(value is IConverter))
            {
                throw new ArgumentException(string.Format(VariablesResources.ConverterFailure, "value must be of type IConverter."), "value");
            }
        }

        /// <summary>
        /// Copies the collection to an array.
        /// </summary>
        /// <param name="array">Array we want to have the collection copied to.</param>
        /// <param name="index">Index where the collection copy will start in the array.</param>
        public void CopyTo(IConverter[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Find the converter with the specified name
        /// </summary>
        /// <param name="name">the name of the converter to find</param>
        /// <returns>converter, or null if converter of the specified name is not found.</returns>
        public IConverter Find(string name)
        {
            foreach (IConverter converter in this)
            {
                // The name match ignores case, unlike Converter.Match, and the first match is
                // returned.
                if (string.Compare(converter.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return converter;
                }
            }
            return null;
        }

        #region Object Overrides
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "ConverterCollection contains {0} entries.", Count);
        }
        #endregion

        internal void UpdateText(ConverterCollectionLocalized convertersText, string language)
        {
            try
            {
                for (int index = 0; index < convertersText.Count; index++)
                {
                    ConverterLocalized converterText = convertersText[index];
                    // Entries that are not of the concrete Converter type are treated as not
                    // found, because their text cannot be updated.
                    Converter target = Find(converterText.Name) as Converter;

                    if (target != null)
                    {
                        target.UpdateText(converterText, language);
                    }
                    else
                    {
                        // Missing converters are only traced, so the other entries are still
                        // updated.
                        Trace.WriteLine("ConverterCollection.UpdateText Converter " + converterText.Name + " not found for language " + language);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Failed to UpdateText in ConverterCollection for language " + language + "  " + ex);
                // The exception is traced and then rethrown, so entries processed before the
                // failure remain updated.
                throw;
            }
        }
    }
}
