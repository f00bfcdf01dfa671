using System;
using System.IO;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Utils;
using Trios.Properties;

namespace Trios.OptionsDialog
{
    /// <summary>
    /// Options page listing the option key files installed for this user and for all users: the
    /// instrument each key is for, its file and its expiration. Only keys that pass TAKey.GetKey
    /// are listed; the page changes nothing, so which options run stays with the key checks.
    /// </summary>
    public class KeyPanel : Panel, IOptionsPanel
    {
        private const string PnlName = "TRIOSKeys";

        private readonly ListView listKeys;

        public KeyPanel()
        {
            Dock = DockStyle.Fill;

            listKeys = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HeaderStyle = ColumnHeaderStyle.Nonclickable,
                MultiSelect = false
            };
            listKeys.Columns.Add(Resources.OptionsDialogKeyPanelVersionColumnName, 150);
            listKeys.Columns.Add(Resources.OptionsDialogKeyPanelVersionColumnFileName, 220);
            listKeys.Columns.Add(Resources.OptionsDialogKeyPanelVersionColumnExpiration, 120);
            Controls.Add(listKeys);

            LoadKeys();
        }

        private void LoadKeys()
        {
            IPreferences prefs = MainApp.App.Prefs;
            AddKeysFrom(prefs.GetApplicationDataPath(ApplicationDataScope.Local_User, "Keys"));
            AddKeysFrom(prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, "Keys"));
        }

        private void AddKeysFrom(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return;

            foreach (string file in Directory.GetFiles(folder, "*" + EuphylliaAppWrap.DefaultKeyFileExtension))
            {
                if (TAKey.GetKey(file, out TAKey key))
                {
                    var item = new ListViewItem(key.InstSn);
                    item.SubItems.Add(Path.GetFileName(file));
                    item.SubItems.Add(key.GetExpirationDateStr());
                    listKeys.Items.Add(item);
                }
            }
        }

        public string PanelName => PnlName;

        public bool Validate()
        {
            return true;
        }

        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            return true;
        }
    }
}
