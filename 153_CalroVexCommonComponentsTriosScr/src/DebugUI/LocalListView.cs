using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    public partial class LocalListView : UserControl
    {
        public LocalListView()
        {
            InitializeComponent();
        }

        public void Update(IPythonScriptHost scriptHost)
        {
            updateVariableDictionary(scriptHost.CurrLocals);
        }
        /// <summary>
        /// Updates the list in place rather than rebuilding it. Names that are no longer in
        /// localVars are removed, new names are added and the list is sorted, then every value is
        /// refreshed.
        /// </summary>
        protected virtual void updateVariableDictionary(Dictionary<string, string> localVars)
        {
            List<ListViewItem> removeItems = new List<ListViewItem>();
            foreach (ListViewItem item in localsListView.Items)
            {
                if (!localVars.ContainsKey(item.Name))
                {
                    // Items are gathered first and removed afterwards because changing Items while
                    // enumerating it would break the loop.
                    removeItems.Add(item);
                }
            }
            // little strange, but lsitviewItems could be null if I don't copy them into a new list.
            foreach (ListViewItem item in removeItems)
            {
                localsListView.Items.Remove(item);
            }

            //add any new items to the list
            bool sortRequired = false;
            foreach (string varname in localVars.Keys)
            {
                if (!containsItemExact(varname))
                {
                    // "empty" is only a placeholder; the value loop below overwrites it on this
                    // same call.
                    ListViewItem item = new ListViewItem(new string[] { varname, "empty" });
                    item.Name = varname;
                    localsListView.Items.Add(item);
                    sortRequired = true;
                }
            }
            if (sortRequired)
            {
                localsListView.Sort();
            }

            // now update the values of the items.        
            foreach (ListViewItem item in localsListView.Items)
            {
                // Every remaining item's name is in localVars after the removal step, so this
                // lookup cannot miss.
                string value = localVars[item.Name];
                item.SubItems[1].Text = value;
            }
        }

        private bool containsItemExact(string name)
        {
            foreach (ListViewItem item in localsListView.Items)
            {
                if (string.Equals(item.Name, name, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
