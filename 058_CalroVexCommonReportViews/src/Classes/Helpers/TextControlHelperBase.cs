#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.ReportViews.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using System.Runtime.CompilerServices;

#endregion


namespace CalroVex.Common.ReportViews.Classes.Helpers
{
    /// <summary>
    /// A utility class to assist with TextControl ID management when adding or removing TextControl IDs.
    /// </summary>
    internal abstract class TextControlHelperBase : ITextControlIdHelper
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="TextControlHelperBase"/> class.
        /// </summary>
        protected TextControlHelperBase()
        {
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Separates the prefix from the number in unique names such as "Field.25".
        /// </summary>
        protected char Delimiter => '.';

        /// <summary>
        /// Gets the dictionary PrefixDictionary which provides the prefix text based on the enumeration value PrefixType.
        /// </summary>
        protected Dictionary<PrefixType, string> PrefixDictionary => new Dictionary<PrefixType, string>
        {
            {PrefixType.Field, "Field"},
            {PrefixType.Graph, "Graph"},
            {PrefixType.Image, "Image"},
            {PrefixType.SubTextPart, "SubTextPart"},
            {PrefixType.TableList, "TableList"}
        };

        #endregion

        #region ITextControlIdHelper Members

        public PrefixType PrefixTypeFromUniqueName(string uniqueName)
        {
            var prefix = PrefixFromUniqueName(uniqueName);

            // A null name or an unknown prefix yields the default PrefixType value;
            // SingleOrDefault would throw if two prefixes shared the same text.
            return PrefixDictionary.SingleOrDefault(kvp => kvp.Value == prefix).Key;
        }

        public abstract void DumpIds(IFormattedText control, string title);

        public abstract int GenerateUnusedId(IFormattedText control, IList<int> ids);

        #endregion

        #region Protected Methods

        /// <summary>
        /// Generates an unused id.
        /// </summary>
        /// <param name="usedIds">A list of used ids.</param>
        /// <param name="usedIds2">Another list of used ids.</param>
        /// <returns></returns>
        protected int GenerateUnusedId(IList<int> usedIds, IList<int> usedIds2)
        {
            int id = GenerateRandomId(); //Have to start somewhere.

            // When both lists are empty the first random ID is returned as is.
            if (usedIds.Count > 0 || usedIds2.Count > 0)
            {
                // Each try is random, so the number of tries grows as the range of free IDs fills
                // up.
                while (usedIds.Contains(id) || usedIds2.Contains(id))
                {
                    //Try again until we find an unused id.
                    id = GenerateRandomId();
                }
            }
            return id;
        }

        /// <summary>
        /// Parse the prefix from the UniqueName string.
        /// </summary>
        /// <param name="uniqueName">The string containing the uniqueName (e.g., "Field.25").</param>
        /// <returns>The prefix (e.g., "Field")</returns>
        protected string PrefixFromUniqueName(string uniqueName)
        {
            return uniqueName?.Split(Delimiter)[0];
        }

        protected int GenerateRandomId()
        {
            var random = new Random();
            // The upper bound is exclusive, so IDs fall between 10 and 32766 inclusive.
            return random.Next(10, Int16.MaxValue);
        }

        #endregion
    }
}
