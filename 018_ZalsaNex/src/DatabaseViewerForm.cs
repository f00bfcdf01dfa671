/*
 * Lets a user browse instrument databases, either PostgreSQL on an instrument or a local cache
 * file, and view, filter, edit and delete table rows in the grid. When the form is first shown it
 * listens for instrument replies for about ten seconds, then InitialIPSerialNoDictionary fills
 * SubInfoDic and the browse menu. Table names are loaded lazily: cmbTables_DropDown connects
 * through DataBaseHelper only while the table list is empty, and choosing a table loads its rows
 * into dataTable and the grid. The connections and SubInfoDic are static, so every instance of the
 * form shares them. The known hosts and the last selection persist in Settings, and static helpers
 * for XML files and string scrambling sit alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Devart.Data.Universal;
using Infragistics.Win.UltraWinGrid;
using ZalsaNex.Properties;
using QuadaRio;

namespace ZalsaNex
{
    public partial class DatabaseViewerForm : Form
    {
        /// <summary>
        /// Prefix of the local cache file names, passed to the connection-string and compact
        /// helpers. comDBType_SelectedIndexChanged strips the literal "localStorage" from file
        /// names instead of reading this field, so the two must stay equal for serial extraction to
        /// work.
        /// </summary>
        public static string localFileName = "localStorage";

        string connString = "";

        /// <summary>
        /// Set by reference inside DataBaseHelper when tables are listed or shown; the edit and
        /// delete handlers call Update on it, so they rely on a table having been loaded first.
        /// </summary>
        private UniDataAdapter pgAdaptor;
        private UniDataAdapter oleAdaptor;
        DataTable dataTable = new DataTable();
        private string dotIPnPort;
        private string lastSerialNo = "";
        /// <summary>
        /// Assigned by reference in ConnectToInstrumentDataBase; static, so the connections outlive
        /// any single form instance.
        /// </summary>
        private static UniConnection pgConnInst;
        private static UniConnection oleConn;
        private string dbType = "PostgreSQL";
        /// <summary>
        /// While true, cmbTables_SelectedIndexChanged ignores calls whose sender is a ComboBox, so
        /// filling the list inside cmbTables_DropDown does not also load a table.
        /// </summary>
        private bool blocked;
        /// <summary>
        /// Serial number used to build connection strings; set only when cmbTables_DropDown finds
        /// the serial in SubInfoDic.
        /// </summary>
        private string selectedSerialNo = "";
        /// <summary>
        /// Maps instrument serial number to access details; it stays null until
        /// InitialIPSerialNoDictionary runs from the Shown handler, and the lookups elsewhere
        /// expect it to exist.
        /// </summary>
        internal static DictionarySr<string, INST_ACCESS> SubInfoDic;

        public static UniConnection OleConn { get => oleConn; set => oleConn = value; }

        public DatabaseViewerForm()
        {
            InitializeComponent();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // Changing the index from -1 raises SelectedIndexChanged, so
            // comDBType_SelectedIndexChanged sets dbType to "PostgreSQL" before the saved host
            // list is loaded.
            cmbDBType.SelectedIndex = 0;
            FillHostSerialNoComboBox();
        }

        /// <summary>
        /// Rebuilds the dictionary from scratch, so entries from an earlier scan are dropped. Only
        /// instruments whose access type starts with "NG" are kept, and each menu text has the form
        /// "ip:port  S/N[serial]", which contextMenuStrip1_ItemClicked parses back into the serial.
        /// </summary>
        public static void InitialIPSerialNoDictionary(ContextMenuStrip contextMenuStrip1)
        {
            DictionarySr<string, INSTRUMENT_DATA> dic = ConnectionHelper.GetInstSerialDataDictionary();
            SubInfoDic = new DictionarySr<string, INST_ACCESS>();
            contextMenuStrip1.Items.Clear();

            foreach(string serialNo in dic.Keys)
            {
                var temp = ConnectionHelper.GetInstAccess(dic[serialNo]);

                if (temp.type.StartsWith("NG"))
                {
                    SubInfoDic.Add(serialNo, temp);
                    contextMenuStrip1.Items.Add($"{temp.dotIP}:{temp.portNo}  S/N[{temp.instSerialNo}]");
                }
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Opens the menu just below the Database label rather than at the button.
            contextMenuStrip1.Show(label1, new Point(0, label1.Height));
        }

        /// <summary>
        /// Any change of location clears both combo boxes and the grid and resets lastSerialNo. The
        /// display text "Instrument" becomes the internal type "PostgreSQL". For "Local Cache" the
        /// host list is rebuilt from the cache files on disk that also have an entry in SubInfoDic.
        /// </summary>
        private void comDBType_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbHostSerialNos.Items.Clear();
            cmbTables.Items.Clear();

            var cmbType = sender as ComboBox;
            if (cmbType != null) { dbType = cmbType.Text; }

            if (dbType == "Instrument")
                dbType = "PostgreSQL";
            else if(dbType == "Local Cache")
            {
                // Find local cache serial numbers
                string localFilesLoc = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
                DirectoryInfo d = new DirectoryInfo(localFilesLoc);
                var files = d.GetFiles("*.sto");
                var names = new string[files.Length];
                for (var i = 0; i < files.Length; i++)
                {
                    var name = files[i].Name;
                    // For a file "localStorageABC.sto", removing the prefix leaves "ABC.sto" and
                    // cutting at the first dot leaves "ABC". A file with nothing between the
                    // prefix and the dot gives "" and is skipped.
                    name = name.Substring("localStorage".Length);
                    var index = name.IndexOf(".", StringComparison.Ordinal);
                    name = name.Substring(0, index);
                    if (name == "") continue;
                    // find instrument serial number from local cache
                    INST_ACCESS dicAccess;
                    SubInfoDic.TryGetValue(name, out dicAccess);
                    // Entries are stored as "serial:ip"; array slots left null here are skipped in
                    // the loop below.
                    if (!String.IsNullOrEmpty(dicAccess.dotIP)) names[i] = dicAccess.instSerialNo + ":" + dicAccess.dotIP;
                }

                cmbHostSerialNos.Items.Clear();
                foreach (string name in names)
                {
                    if (string.IsNullOrEmpty(name)) continue;
                    string[] sArray = name.Split(':');
                    // Only the serial part goes into the combo; an entry that splits into anything
                    // other than two pieces is dropped.
                    if (sArray.Length != 2) continue; 
                    cmbHostSerialNos.Items.Add(sArray[0]);
                }
                cmbHostSerialNos.SelectedIndex = -1;
            }

            lastSerialNo = "";
            ultraGrid1.DataSource = null;
            btnDBBackup.Visible = dbType == "PostgreSQL";
            btnDBRestore.Visible = dbType == "PostgreSQL";

            // cmbTables was cleared above, so Count is 0 and Compact shows whenever the location
            // is Local Cache.
            btnCompact.Visible = dbType == "Local Cache" && (cmbTables.Items.Count == 0);
        }

        private void cmbHostSerialNos_Validated(object sender, EventArgs e)
        {
            // Validated fires after the user types a host and leaves the box; clearing
            // lastSerialNo makes the change handler below clear the table list even for the same
            // serial.
            lastSerialNo = "";// Force filling, even if the chosen serial no. is the same as before
            cmbHostSerialNos_SelectedIndexChanged(cmbHostSerialNos, EventArgs.Empty);
        }

        /// <summary>
        /// Clearing cmbTables matters because cmbTables_DropDown connects and lists tables only
        /// while that list is empty, so the next drop-down reconnects for the new host. A call with
        /// the same serial as lastSerialNo changes nothing.
        /// </summary>
        private void cmbHostSerialNos_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbHostSerialNos.SelectedItem as string == lastSerialNo) return;
            cmbTables.Items.Clear();

            btnCompact.Visible = dbType == "Local Cache" && (cmbTables.Items.Count == 0);
            ultraGrid1.DataSource = null;
        }

        private void cmbTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cmbDB = sender as ComboBox;
            // Calls made with cmbTables as sender also obey this guard, so a reload does nothing
            // while blocked is set or when no table is selected.
            if (cmbDB != null && (blocked || cmbDB.SelectedIndex < 0)) return;

            if (sender is ComboBox cmb)
            {
                var selectedTable = cmb.SelectedItem.ToString();
                if (String.IsNullOrEmpty(selectedTable)) return;           
                ultraGrid1.DataSource = null;

                Cursor = Cursors.WaitCursor;
                // The local cache connection is created on first use from selectedSerialNo and
                // then reused for every later table.
                if (oleConn == null) {
                    oleConn = new UniConnection(DataBaseHelper.GetConnectionString("", "Local Cache", selectedSerialNo, localFileName));
                }
                DataBaseHelper.ShowTableContentToGrid(selectedTable, dbType, ref dataTable, pgConnInst, ref pgAdaptor, oleConn, ref oleAdaptor, ultraGrid1);
                Cursor = Cursors.Default;

                // Rows are deleted by matching the datetime column, bound from each row's
                // "datetime" value; deleteSelectedRowsToolStripMenuItem_Click depends on this
                // command being attached to pgAdaptor.
                UniCommand command = new UniCommand("delete from " + selectedTable + " where datetime=@datetime", pgConnInst);
                command.Parameters.Add("@datetime", UniDbType.TimeStamp, 8, "datetime");
                if (pgAdaptor != null)
                {
                    pgAdaptor.DeleteCommand = command;
                }
                // show number of rows
                lblStatus.Text = $"{dataTable.Rows.Count} rows have been retrieved from the table.";

                // These maintenance buttons appear only for local cache tables: Reset for History,
                // Change Folders for HistoryLocation, and Restore Links for any table whose name
                // starts with History.
                btnReset.Visible = dbType == "Local Cache" && selectedTable == "History";    
                btnCheckFolder.Visible = dbType == "Local Cache" && selectedTable == "HistoryLocation";
                btnRestoreFileLinks.Visible = dbType == "Local Cache" && selectedTable.StartsWith("History");
            }

            btnCompact.Visible = dbType == "Local Cache" && (cmbTables.Items.Count == 0);
        }

        /// <summary>
        /// Reads every listed table except rundatatable through a new pgAdaptor and passes it to
        /// DataBaseHelper.TransferTableData. For any location other than PostgreSQL it returns at
        /// the first table without transferring anything. pgAdaptor ends up replaced by the adapter
        /// of the last table read.
        /// </summary>
        private void btnCopyToPostgreSQL_Click(object sender, EventArgs e)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            if (e == null) throw new ArgumentNullException(nameof(e));
            foreach (string tableName in cmbTables.Items)
            {
                if (tableName.ToLower() == "rundatatable") continue;

                DataTable agilentTable = new DataTable(tableName);

                // Make SQL dataAdapters for both PostgreSQL
                if (dbType == "PostgreSQL")
                {
                    pgAdaptor = new UniDataAdapter("SELECT * FROM " + tableName + " ORDER BY 1", pgConnInst);
                    pgAdaptor.Fill(agilentTable);
                }
                else // Local database
                {
                    return;
                }
                DataBaseHelper.TransferTableData(agilentTable, tableName, dotIPnPort, connString, selectedSerialNo, this, lblStatus, ref pgAdaptor, pgConnInst, localFileName);
            }
        }

        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var index = e.ClickedItem.Text.IndexOf("[", StringComparison.Ordinal);
            if (index > 0)
            {
                // Takes the text after "[" and stops one character short of the end, which drops
                // the closing "]"; menu texts with no "[" after the first character clear the host
                // box instead.
                string newSerialNo = e.ClickedItem.Text.Substring(index + 1, e.ClickedItem.Text.Length - index - 2);
                int i = cmbHostSerialNos.FindStringExact(newSerialNo);
                if (i < 0) cmbHostSerialNos.Items.Add(newSerialNo);
                cmbHostSerialNos.Text = newSerialNo;

                // Adds the serial if it is missing, then runs the change handler directly, because
                // setting Text in code does not raise SelectionChangeCommitted.
                cmbHostSerialNos_SelectedIndexChanged(cmbHostSerialNos, EventArgs.Empty);
            }
            else cmbHostSerialNos.Text = "";
        }

        private void ultraGrid1_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Runs after every cell edit and uses pgAdaptor, which is only set once a table has
            // been listed or shown.
            dataTable.Rows[e.Cell.Row.Index].AcceptChanges();
            pgAdaptor.Update(dataTable);
        }

        private void OnCheckCardView(object sender, EventArgs e)
        {
            var chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                // Only the root band is switched between card view and row view.
                ultraGrid1.DisplayLayout.Bands[0].CardView = chkBox.Checked;
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Empties the table in the local file; the database is compacted and the table
            // reloaded only when at least one row was reported deleted.
            int result = DataBaseHelper.DeleteAllRowsInMSAccessTable(cmbTables.Text, oleConn);
            if (result > 0)
            {
                DataBaseHelper.CompactMSAccessDatabase(connString, selectedSerialNo, localFileName);
                cmbTables_SelectedIndexChanged(cmbTables, EventArgs.Empty);
            }           
        }
        private void btnCompact_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            DataBaseHelper.CompactMSAccessDatabase(connString, selectedSerialNo, localFileName);
            Cursor = Cursors.Default;
        }

        private void btnCheckFolder_Click(object sender, EventArgs e)
        {
            // The dialog receives this form; after it closes the current table is reloaded so
            // edited location entries show.
            var form = new CheckFolderForm(this);
            form.ShowDialog();

            cmbTables_SelectedIndexChanged(cmbTables, EventArgs.Empty);
        }

        private void btnRestoreFileLinks_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
            {
                Description = @"Please select a folder that contains all data files you need to restore",
                RootFolder = Environment.SpecialFolder.MyComputer,
                SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\TRIOS\Data",
                ShowNewFolderButton = false
            };

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                Cursor = Cursors.WaitCursor;

                // Searches the chosen folder using the host text typed or selected, then reloads
                // the current table.
                FileDiscover.SearchNGDataFiles(folderBrowserDialog.SelectedPath, cmbHostSerialNos.Text, false);

                cmbTables_SelectedIndexChanged(cmbTables, EventArgs.Empty);

                Cursor = Cursors.Default;
            }
        }

        private void FillHostSerialNoComboBox()
        {
            // Restores the host list from Settings; when LastSelectedIP matches no entry exactly,
            // nothing is selected (index -1).
            var activeInd = -1;
            cmbHostSerialNos.Items.Clear();
            foreach (string s in Settings.Default.IPList)
            {
                var index = cmbHostSerialNos.Items.Add(s);
                if (Settings.Default.LastSelectedIP == s) activeInd = index;
            }
            cmbHostSerialNos.SelectedIndex = activeInd;
            cmbHostSerialNos_SelectedIndexChanged(cmbHostSerialNos, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false only when the table-list query gives null; the caller then removes the
        /// host from the list.
        /// </summary>
        private bool FillTableNamesComboBox()
        {
            // Save previous table selection
            string oldSelectedTable = cmbTables.Text;

            string sql = DataBaseHelper.GetSelectTableListString(dbType);

            cmbTables.Items.Clear();
            cmbTables.Text = "";

            dataTable = DataBaseHelper.LoadQureyToDataTable(sql, dbType, ref pgAdaptor, ref oleAdaptor, pgConnInst, oleConn);
            if (dataTable == null) return false;
            var activeInd = -1;

            for (var i = 0; i < dataTable.Rows.Count; i++)
            {
                var index = 0;
                string ss;

                if (dbType == "Local Cache")
                {
                    // Local cache rows come from a schema listing: column 3 must read "TABLE" and
                    // column 2 holds the name. PostgreSQL rows carry the name in column 0.
                    if (dataTable.Rows[i].ItemArray[3].ToString() != "TABLE") continue;
                    ss = dataTable.Rows[i].ItemArray[2] as string;
                    if (ss != null)
                    {
                        index = cmbTables.Items.Add(ss);
                    }
                }
                else
                {
                    ss = dataTable.Rows[i].ItemArray[0] as string;
                    if (ss != null)
                    {
                        index = cmbTables.Items.Add(ss);
                    }
                }
                // The previous selection is restored by comparing names case-insensitively, so
                // "history" matches "History".
                if (ss != null && oldSelectedTable.ToLower() == ss.ToLower()) activeInd = index;
            }

            // When the previous table is not in the new list and a PostgreSQL connection exists,
            // the grid is cleared and its caption shows "???" in place of a table name.
            if (activeInd < 0 && pgConnInst != null)
            {
                ultraGrid1.DataSource = null;
                ultraGrid1.Text = $"[S/N: {cmbHostSerialNos.SelectedItem}] - [{pgConnInst.DataSource} / {pgConnInst.Database}].[???]";
                lblStatus.Text = "";
            }

            cmbTables.SelectedIndex = activeInd;
            if (cmbTables.SelectedIndex >= 0) cmbTables_SelectedIndexChanged(cmbTables, EventArgs.Empty);

            // dataTable held only the table-name query, so it is reset; handlers that check
            // dataTable for null then see no table until one is loaded.
            dataTable = null;

            return true;
        }

        /// <summary>
        /// Replaces the stored host list with the current combo items and records lastSerialNo as
        /// the last selection before saving.
        /// </summary>
        public void SaveAppSettings()
        {
            Settings.Default.IPList.Clear();
            var en = cmbHostSerialNos.Items.GetEnumerator();
            while(en.MoveNext())            
                Settings.Default.IPList.Add(en.Current.ToString());
            Settings.Default.LastSelectedIP = lastSerialNo;

            Settings.Default.Save();
        }

        /// <summary>
        /// Returns a new default instance when the file is missing or deserialization fails, and
        /// traces the error, so callers never get null. T needs a public parameterless constructor,
        /// or Activator.CreateInstance throws. The named mutex makes readers in other processes
        /// that use the same name wait their turn.
        /// </summary>
        public static T DeserializeXmlDocToObject<T>(string filePath)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));
            T newT = Activator.CreateInstance<T>();
            if (!File.Exists(filePath)) return newT;
            var s = new XmlSerializer(typeof(T));
            var sr = new StreamReader(filePath, Encoding.UTF8);

            Mutex m = new Mutex(false, "TamaTaieMutext", out bool w);
            m.WaitOne();
            try
            {
                newT = (T)s.Deserialize(sr);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            finally
            {
                sr.Close();
                m.ReleaseMutex();
                m.Dispose();
            }

            if (newT == null) newT = Activator.CreateInstance<T>();
            return newT;
        }

        /// <summary>
        /// Serializes using the runtime type of obj and overwrites the file. Any exception,
        /// including one from a null obj, is shown in a message box instead of being thrown.
        /// </summary>
        public static void SerializeObjectToXmlFile<T>(string filePath, T obj)
        {
            try
            {
                var t = obj.GetType();
                var serializer = new XmlSerializer(t);
                using (var sw = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    serializer.Serialize(sw, obj);
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Adds the typed text only when no item matches it exactly (case-sensitive) and selects
        /// it; empty text does nothing.
        /// </summary>
        public static void AddNewItemToComboBox(ComboBox cmbHostSerialNos)
        {
            if (string.IsNullOrEmpty(cmbHostSerialNos.Text)) return;

            int i;
            for (i = 0; i < cmbHostSerialNos.Items.Count; i++)
            {
                if (cmbHostSerialNos.Items[i] as string == cmbHostSerialNos.Text) break;
            }
            if (i >= cmbHostSerialNos.Items.Count)
            {
                var index = cmbHostSerialNos.Items.Add(cmbHostSerialNos.Text);
                cmbHostSerialNos.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Shifts each character by the difference between a repeating key string and the
        /// upper-cased user name plus machine name, padded with the key string. Scrambling adds key
        /// minus name to each character and appends the marker "!~%"; descrambling removes the
        /// marker and reverses the shift. With key code 97, name code 66 and source 120, scrambling
        /// gives 151 and descrambling gives 151-97+66=120. Strings scrambled by another user or on
        /// another machine do not come back the same.
        /// </summary>
        public static string DoScramble(string source, bool scramble)
        {
            var str = @"aciosretweisudrgasdhfteksihdrss";
            while (str.Length < source.Length)
                str += str;

            var pw = (Environment.UserName + Environment.MachineName).ToUpper();
            while (pw.Length < source.Length)
                pw += str;

            // Already-scrambled input is returned as is, and so is unscrambled input passed in for
            // descrambling, so repeated calls are harmless.
            if (scramble && source.EndsWith("!~%")) return source;
            if (!scramble && !source.EndsWith("!~%")) return source;

            var retStr = string.Empty;
            if (!scramble)
            {
                for (var i = 0; i < source.Length - 3; i++)
                    retStr += Convert.ToChar((source[i] - str[i]) + pw[i]);
            }
            else
            {
                for (var i = 0; i < source.Length; i++)
                    retStr += Convert.ToChar((str[i] - pw[i]) + source[i]);
                retStr += @"!~%";
            }
            return retStr;
        }

        public static string Scramble(string source)
        {
            return DoScramble(source, true);
        }
        public static string DeScramble(string source)
        {
            return DoScramble(source, false);
        }

        private void btnDBBackup_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Under construction");
        }

        private void btnDBRestore_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Under construction");
        }

        private void ultraGrid1_AfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
        {
            // Counts only the rows that pass the current grid filter.
            if (dataTable != null)
                lblStatus.Text = $"{ultraGrid1.Rows.FilteredInRowCount} rows have been retrieved from the table.";
        }

        private void deleteSelectedRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deletion needs authorization and an explicit Yes. The grid removes the rows from the
            // bound table, and Update sends them through the datetime-keyed DeleteCommand set when
            // the table was shown.
            if (IfAuthroizeToDelete())
            {
                if (MessageBox.Show(@"Are you sure you want to delete selected row(s) permently?", Resources.WarningTitle,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

                ultraGrid1.DeleteSelectedRows();
                var result = pgAdaptor.Update(dataTable);
                if (result > 0)
                {
                    lblStatus.Text = $@"{dataTable.Rows.Count} rows have been retrieved from the table.";
                }
            }
        }

        /// <summary>
        /// With no stored code the user must pass EnterCodeForm. Otherwise the stored value is
        /// descrambled and accepted when it equals the fixed code or parses as an en-US date and
        /// time later than now.
        /// </summary>
        private bool IfAuthroizeToDelete()
        {
            if (string.IsNullOrEmpty(Settings.Default.EncryptString))
            {
                var f = new EnterCodeForm();
                return (f.ShowDialog() == DialogResult.OK);
            }
            else
            {
           
                string ss = DeScramble(Settings.Default.EncryptString);
                if (ss == @"YOUR_MASTER_CODE") return true;
                return (DateTime.TryParse(ss, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out DateTime dateT) &&
                        dateT > DateTime.Now);
            }
        }

        private void deleteAllRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Asks for authorization first, then confirmation.
            if (!IfAuthroizeToDelete()) return;
            Debug.Assert(Resources.DeleteRowConformation != null, "Resources.DeleteRowConformation != null");
            Debug.Assert(Resources.warning != null, "Resources.warning != null");
            if (MessageBox.Show(Resources.DeleteRowConformation, Resources.WarningTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            UniCommand command = new UniCommand("delete from " + dataTable, pgConnInst);
            // Closing and reopening pgConnInst makes the command run on a freshly opened
            // connection; afterwards pending changes go through pgAdaptor and the status count is
            // refreshed.
            pgConnInst.Close();
            pgConnInst.Open();
            command.ExecuteNonQuery();
            pgAdaptor.Update(dataTable);
            lblStatus.Text = $@"{dataTable.Rows.Count} rows have been retrieved from the table.";
        }

        private void ContextMenuStrip2Opening(object sender, CancelEventArgs e)
        {
            // "Delete Selected Rows" is enabled only when the grid has selected rows.
            deleteSelectedRowsToolStripMenuItem.Enabled = ultraGrid1.Selected.Rows.Count > 0;
        }

        /// <summary>
        /// Does its work only while the table list is empty, which the host and location handlers
        /// ensure by clearing it. The serial comes from the selected item, or from the typed text
        /// when nothing is selected. A serial not found in SubInfoDic only clears the grid.
        /// </summary>
        private void cmbTables_DropDown(object sender, EventArgs e)
        {
            if (cmbTables.Items.Count == 0)
            {
                blocked = true;

                var instSerialNo = cmbHostSerialNos.SelectedItem == null ? cmbHostSerialNos.Text : cmbHostSerialNos.SelectedItem as string;
                if (String.IsNullOrEmpty(instSerialNo)) return;
                if (SubInfoDic.TryGetValue(instSerialNo, out var dicAccess))
                {
                    selectedSerialNo = instSerialNo;

                    dotIPnPort = dicAccess.dotIP + ":" + dicAccess.portNo.ToString(CultureInfo.InvariantCulture);
                    var connStr = DataBaseHelper.GetConnectionString(dotIPnPort, dbType, selectedSerialNo, localFileName);
                    if (DataBaseHelper.ConnectToInstrumentDataBase(connStr, dbType, selectedSerialNo, ref pgConnInst, ref oleConn))
                    {
                        lastSerialNo = instSerialNo;
                        // If the table names cannot be read, the selected host is taken off the
                        // list so it is not saved.
                        if (!FillTableNamesComboBox())
                        {
                            if (cmbHostSerialNos.SelectedItem != null) cmbHostSerialNos.Items.Remove(cmbHostSerialNos.SelectedItem);
                            return;
                        }
                        AddNewItemToComboBox(cmbHostSerialNos);
                        // Only successful instrument hosts are written back to Settings.
                        if (dbType == "PostgreSQL") SaveAppSettings();

                        if (OleConn != null && OleConn.State != ConnectionState.Closed)
                        {
                            OleConn.Close(); // close connection until really query a table
                        }
                    }
                }
                else
                {
                    ultraGrid1.DataSource = null;
                }
                blocked = false;
            }
        }

        /// <summary>
        /// Blocks for about ten seconds (100 passes of 100 ms) while the listener collects
        /// instrument replies. Application.DoEvents keeps the window painting and handles queued
        /// messages during the wait. The listeners are stopped before the dictionary is built, and
        /// the title is restored afterwards.
        /// </summary>
        private void DatabaseViewerForm_Shown(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            var titleText = Text;
            Text = Text + @" -- Please wait while building up the instrument list...";
            ConnectionHelper.CreateListener(true);
            ConnectionHelper.QueryInstrumentAll();
            var count = 100; // 100 listening time
            while (count-- > 0)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }

            ConnectionHelper.StopListeningThreads();
            InitialIPSerialNoDictionary(contextMenuStrip1);
            Cursor = Cursors.Default;
            Text = titleText;
        }
    }
}
