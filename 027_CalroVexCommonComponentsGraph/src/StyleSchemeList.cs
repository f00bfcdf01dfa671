/*
 * Keeps an ordered list of style schemes and an index marking the active one. The active-scheme
 * helpers check the index against the list bounds. An out-of-range index therefore yields null,
 * Guid.Empty, zero or no action instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// List of style schemes with one active scheme.
    /// </summary>
    public class StyleSchemeList<T> : List<StyleScheme<T>> where T : new()
    {
        /// <summary>
        /// Not adjusted when items are added or removed, so it can point past the end.
        /// </summary>
        public int ActiveIndex { get; set; }

        public StyleScheme<T> GetActiveScheme()
        {
            if (ActiveIndex >= 0 && ActiveIndex < Count)
            {
                return this[ActiveIndex];
            }
            return null;
        }

        public Guid GetActiveSchemeId()
        {
            if (ActiveIndex >= 0 && ActiveIndex < Count)
            {
                return this[ActiveIndex].Id;
            }
            return Guid.Empty;
        }

        public int GetActiveSchemeCount()
        {
            var currentScheme = GetActiveScheme();
            if(null != currentScheme)
            {
                return currentScheme.Count;
            }
            return 0;
        }

        public void ExtendActiveScheme(int index)
        {
            var currentScheme = GetActiveScheme();
            if (null != currentScheme)
            {
                currentScheme.Extend(index);
            }
        }

        /// <summary>
        /// Returns the index of the first scheme with a matching Id, or -1 when none matches.
        /// </summary>
        public int FindScheme(Guid idToFind)
        {
            int schemeIndex = -1;
            for (int index = 0; index < Count; index++)
            {
                if (idToFind == this[index].Id)
                {
                    schemeIndex = index;
                    break;
                }
            }
            return schemeIndex;
        }
    }
}
