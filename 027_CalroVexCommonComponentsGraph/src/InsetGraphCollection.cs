/*
 * A list of inset graphs that can describe its size and copy its members into a graph object
 * collection.
 */
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    class InsetGraphCollection : List<InsetGraph>
    {
        #region General Commands
        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            string[] substrings = new string[] { "InsetGraphCollection contains ", Count.ToString(CultureInfo.CurrentCulture), " entries" };
            return string.Concat(substrings);
        }

        /// <summary>
        /// Members already in the target are skipped, so repeated calls add no duplicates from this
        /// list.
        /// </summary>
        public void AddTo(GraphBaseObjectCollection collection)
        {
            foreach (InsetGraph insetGraph in this)
            {
                if (!collection.Contains(insetGraph))
                {
                    collection.Add(insetGraph);
                }
            }
        }
        #endregion General Commands
    }
}
