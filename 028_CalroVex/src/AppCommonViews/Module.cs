/*
 * Sets up the module's shared resources and its regions. It adds a TASharedDictionary only when
 * none is merged yet, then merges its own dictionary after it. Finally it registers the history
 * column dialog and the three history views under their region names.
 */
using System.Windows;

using CalroVex.AppCommonViews.Views;
using CalroVex.VelroLio;



namespace CalroVex.AppCommonViews {
    internal class Module : CalroVex.Common.PrismUtility.Module {
        public override void Initialize() {
            bool found = false;
            // The shared dictionary always ends up before AppCommonViews in MergedDictionaries, so
            // WPF resolves a key found in both to the later AppCommonViews entry.
            foreach (ResourceDictionary RD in Application.Current.Resources.MergedDictionaries) {
                if (RD is TASharedDictionary) {
                    found = true;
                    break;
                }
            }
            if (!found) {
                Application.Current.Resources.MergedDictionaries.Add(new TASharedDictionary());
            }
            Application.Current.Resources.MergedDictionaries.Add(new AppCommonViews());
            RegisterDialogView<HistoryColumnSelectView>("HistoryColumnSelectDialog");
            RegisterSimpleView<HistoryView>("HistoryRegion");
            RegisterSimpleView<HistoryTabView>("HistoryTabRegion");
            RegisterSimpleView<HistoryPropertiesView>("HistoryPropertiesRegion");
        }
    }
}
