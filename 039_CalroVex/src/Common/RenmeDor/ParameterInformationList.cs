/*
 * Every store of an entry goes through Accepts, which compares the entry's export mode flags with
 * the list's, except UpdateAll, which writes back whatever its delegate returns. Both filling
 * constructors route through AddRange and then Add. Reads, search and removal pass straight to the
 * inner List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalroVex.Utils;

namespace CalroVex.Common.RenmeDor
{
    /// <summary>
    /// The list of parameters for one export. It keeps only the entries whose export modes share
    /// a mode with the list's own; Add and ReplaceAt refuse the others.
    /// </summary>
    public class ParameterInformationList : IParameterInformationList
    {
        /// <summary>
        /// Kept in insertion order; entries are never checked for duplicates.
        /// </summary>
        private readonly List<ParameterInformation> m_items = new List<ParameterInformation>();

        public ParameterInformationList(ParameterInformationExportMode exportModes)
        {
            ExportModes = exportModes;
        }

        /// <summary>
        /// A list holding the given entries that its export modes accept.
        /// </summary>
        public ParameterInformationList(ParameterInformationExportMode exportModes, IEnumerable<ParameterInformation> parameterInformation)
            : this(exportModes)
        {
            // A null sequence leaves the list empty; refused entries are dropped without notice
            // because the count AddRange returns is discarded.
            AddRange(parameterInformation);
        }

        /// <summary>
        /// A list holding the given entries that its export modes accept.
        /// </summary>
        public ParameterInformationList(ParameterInformationExportMode exportModes, params ParameterInformation[] parameterInformation)
            : this(exportModes, (IEnumerable<ParameterInformation>)parameterInformation)
        {
        }

        /// <summary>
        /// With a value of zero, Accepts is false for every entry, so only UpdateAll can put
        /// entries in the list.
        /// </summary>
        public ParameterInformationExportMode ExportModes { get; private set; }

        public int Count
        {
            get { return m_items.Count; }
        }

        public ParameterInformation this[int index]
        {
            get { return m_items[index]; }
        }

        private bool Accepts(ParameterInformation parameterInformation)
        {
            // Accepted when any flag is shared: list modes 3 and entry modes 6 give 3 & 6 = 2, so
            // accepted; entry modes 4 give 3 & 4 = 0, so refused.
            return (parameterInformation.ExportModes & ExportModes) != 0;
        }

        /// <summary>
        /// A refused entry returns false and leaves the list unchanged.
        /// </summary>
        public bool Add(ParameterInformation parameterInformation)
        {
            if (!Accepts(parameterInformation))
                return false;
            m_items.Add(parameterInformation);
            return true;
        }

        /// <summary>
        /// Returns only the accepted count: three items of which one is refused give 2; null input
        /// gives 0.
        /// </summary>
        public int AddRange(IEnumerable<ParameterInformation> parameterInformation)
        {
            int added = 0;
            if (parameterInformation == null)
                return added;
            foreach (ParameterInformation item in parameterInformation)
            {
                if (Add(item))
                    added++;
            }
            return added;
        }

        public void RemoveAt(int index)
        {
            m_items.RemoveAt(index);
        }

        /// <summary>
        /// Accepts runs before the index is used, so a refused entry returns false even for a bad
        /// index, and an accepted one at a bad index throws ArgumentOutOfRangeException.
        /// </summary>
        public bool ReplaceAt(int index, ParameterInformation parameterInformation)
        {
            if (!Accepts(parameterInformation))
                return false;
            m_items[index] = parameterInformation;
            return true;
        }

        /// <summary>
        /// Returns -1 when no entry matches.
        /// </summary>
        public int FindIndex(Predicate<ParameterInformation> predicate)
        {
            return m_items.FindIndex(predicate);
        }

        public void RemoveAll(Predicate<ParameterInformation> predicate)
        {
            m_items.RemoveAll(predicate);
        }

        public void UpdateAll(Func<ParameterInformation, int, ParameterInformation> updateParameterInformation)
        {
            // The delegate gets each entry with its index; Count is read on every pass, so a
            // delegate that adds to or removes from the list changes how many entries are visited.
            for (int i = 0; i < m_items.Count; i++)
                m_items[i] = updateParameterInformation(m_items[i], i);
        }

        public IEnumerator<ParameterInformation> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
