using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Devart.Data.Universal;
using Infragistics.Win.UltraWinGrid;
using QuadaRio;
using StandIns;
using Xunit;
using ZalsaNex;
using static CalroVex.Tests.DatabaseViewer.Programs;

namespace CalroVex.Tests.DatabaseViewer
{
    /// <summary>
    /// The database viewer (018) with the stand-in instrument on the loopback and its database on
    /// this machine's PostgreSQL (.ci/run makes it).
    /// </summary>
    [Collection("Programs")]
    public class DatabaseViewerTests : IDisposable
    {
        private readonly NetworkInstrument instrument = new NetworkInstrument(IPAddress.Loopback);

        public void Dispose() => instrument.Dispose();

        [Fact]
        public void DiscoveryListsTheThermalInstrumentThatAnswers()
        {
            // The serial dictionary is emptied first, so the menu lists only what this discovery
            // finds.
            ConnectionHelper.GetInstSerialDataDictionary().Clear();
            Discover(instrument);
            var menu = new ContextMenuStrip();
            DatabaseViewerForm.InitialIPSerialNoDictionary(menu);
            // The rheometer answers too, but the viewer lists the network thermal instruments only.
            Assert.Equal("127.0.0.1:8080  S/N[DSC-0044]", Assert.Single(menu.Items.Cast<ToolStripItem>()).Text);
        }

        [Fact]
        public void TheInstrumentsTablesAndRowsAreShownAndDeletingARowAsksForTheAccessCode()
        {
            // A Guid makes the message unique, so the row can be found among older rows and
            // counted on its own.
            string message = "to be deleted " + Guid.NewGuid();
            var connection = new UniConnection(DataBaseHelper.GetConnectionString("127.0.0.1:8080", "PostgreSQL", "", ""));
            var insert = new UniCommand("INSERT INTO instrumentlog (datetime, message) VALUES (@datetime, @message)", connection);
            insert.Parameters.Add("@datetime", new DateTime(2099, 1, 1, 12, 0, 0));
            insert.Parameters.Add("@message", message);
            insert.ExecuteNonQuery();
            // The viewer's Settings.Default is reached by reflection through its type name, and
            // EncryptString is cleared before the run.
            var settings = Get<System.Configuration.ApplicationSettingsBase>(typeof(DatabaseViewerForm).Assembly.GetType("ZalsaNex.Properties.Settings"), "Default");
            settings["EncryptString"] = "";

            Discover(instrument);
            using (var form = new DatabaseViewerForm())
            {
                DatabaseViewerForm.InitialIPSerialNoDictionary(new ContextMenuStrip());
                Get<ComboBox>(form, "cmbHostSerialNos").Text = instrument.ThermalSerial;
                // The drop-down handler fills the table list from the chosen instrument's
                // database.
                Call(form, "cmbTables_DropDown", form, EventArgs.Empty);
                var tables = Get<ComboBox>(form, "cmbTables");
                // Sorted, so the order the database returns does not matter.
                Assert.Equal(new[] { "history", "instrumentlog" }, tables.Items.Cast<string>().OrderBy(t => t));
                tables.SelectedItem = "instrumentlog";
                var grid = Get<UltraGrid>(form, "ultraGrid1");
                // Single also checks that exactly one row holds the new message.
                UltraGridRow row = grid.Rows.Cast<UltraGridRow>().Single(r => (string)r.Cells["message"].Value == message);
                Assert.Contains(grid.Rows.Cast<UltraGridRow>(), r => (string)r.Cells["message"].Value == "Instrument started");

                // Deleting asks for the access code: a date that has passed is refused and nothing is deleted.
                row.Selected = true;
                // The steps type the past date as the code, press OK twice and then Cancel.
                Assert.Equal(0, Answering(() => Call(form, "deleteSelectedRowsToolStripMenuItem_Click", form, EventArgs.Empty),
                    Code("01/01/2020"), Press("Enter Code", "OK"), Press("Enter Code", "OK"), Press("Enter Code", "Cancel")));
                // The refused delete left the row in the table.
                Assert.Equal(1, Rows(connection, message));
            }
            // The setting is cleared again and saved after the form is closed.
            settings["EncryptString"] = "";
            settings.Save();
        }

        [Fact]
        public void TheCleanUpClearsTheInstrumentsFolders()
        {
            // The instrument's share, \\127.0.0.1\TAShare, is this folder under MONO_IOMAP=all.
            string folder = "/127.0.0.1/TAShare/standard";
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "run1.tri"), "data");

            Discover(instrument);
            using (var form = new DataStoreCleanUp())
            {
                DatabaseViewerForm.InitialIPSerialNoDictionary(new ContextMenuStrip());
                Get<ComboBox>(form, "cmbHostSerialNos").Text = instrument.ThermalSerial;
                Call(form, "cmbHostSerialNos_SelectedIndexChanged", form, EventArgs.Empty);
                // The clean-up asks for confirmation under "Warning", and the step answers Yes.
                Assert.Equal(0, Answering(() => Call(form, "btnClearInstFolders_Click", form, EventArgs.Empty), Press("Warning", "Yes")));
            }
            // The folder itself is kept; only its files are removed.
            Assert.True(Directory.Exists(folder));
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void ClearingTheInstrumentsDatabasesKeepsTheRowsOfAProtectedTable()
        {
            // The share's root folder is created for the clean-up to work in.
            Directory.CreateDirectory("/127.0.0.1/TAShare");
            // The installer makes the cache folder where the viewer keeps the tables' protect marks.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CalroVex", "InstrumentInfoCache"));
            var connection = new UniConnection(DataBaseHelper.GetConnectionString("127.0.0.1:8080", "PostgreSQL", "", ""));
            // Counts a table's rows through the same connection, before and after the clear.
            long Count(string table) => Convert.ToInt64(new UniCommand("SELECT COUNT(*) FROM " + table, connection).ExecuteScalar());
            long history = Count("history"), logs = Count("instrumentlog");

            Discover(instrument);
            using (var form = new DataStoreCleanUp())
            {
                DatabaseViewerForm.InitialIPSerialNoDictionary(new ContextMenuStrip());
                Get<ComboBox>(form, "cmbHostSerialNos").Text = instrument.ThermalSerial;
                Call(form, "cmbHostSerialNos_SelectedIndexChanged", form, EventArgs.Empty);
                // The database tab holds the tree of the instrument's tables.
                Get<TabControl>(form, "tabControl1").SelectedTab = Get<TabPage>(form, "tabPageInstDataBase");
                // The user protects both tables (the menu's Protect toggles the mark), clears, and unprotects them again.
                void Protect(bool on)
                {
                    var tree = Get<TreeView>(form, "treeInstDatabases");
                    var item = Get<ToolStripMenuItem>(form, "protectToolStripMenuItem");
                    // The tables are the children of the tree's first node.
                    foreach (TreeNode table in tree.Nodes[0].Nodes)
                    {
                        tree.SelectedNode = table;
                        // Checked is set to the opposite of the wanted state before the click
                        // handler runs.
                        item.Checked = !on;
                        Call(form, "protectToolStripMenuItem_Click", item, EventArgs.Empty);
                    }
                }
                Protect(true);
                try
                {
                    Call(form, "btnClearDatabases_Click", form, EventArgs.Empty);
                }
                finally
                {
                    // Unprotecting in finally leaves the tables unmarked even if the clear throws.
                    Protect(false);
                }
            }
            // Both tables were protected, so neither count changed.
            Assert.Equal(history, Count("history"));
            Assert.Equal(logs, Count("instrumentlog"));
        }

        /// <summary>
        /// A Trios format data file (its header in the tagged blocks after the icon) loads in full: the
        /// header is read, and the load is not reported as failed.
        /// </summary>
        [Fact]
        public void ATriosFormatDataFileLoadsInFull()
        {
            byte[] xml = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<DataFileHeader HeaderBytes=\"0000000300\" " +
                "id=\"CalroVex Thermal Experiment File\" FileState=\"CLOSED\" InstrumentModel=\"Common.InstrumentType.DiscoveryDSC\" />");
            string file = Path.Combine(Path.GetTempPath(), "trios" + Guid.NewGuid() + ".tri");
            // Each tagged block is a ushort tag, a zero byte and an int. One block carries 600
            // icon bytes. The XML header comes last, with its length before it.
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write((ushort)0x2500); writer.Write((byte)0); writer.Write(0);
                writer.Write((ushort)0x2508); writer.Write((byte)0); writer.Write(600); writer.Write(new byte[600]); // the icon
                writer.Write((short)0); writer.Write(true);
                writer.Write((ushort)0x3001); writer.Write((byte)0); writer.Write(1);
                writer.Write((ushort)0x2102); writer.Write((byte)0); writer.Write(0);
                writer.Write((short)0); writer.Write(true); writer.Write(xml.Length); writer.Write(xml);
            }
            // The loader is given the assembly holding DataFileHeader under NGDSC. It is set back
            // to null in finally.
            FileDiscover.InstrumentAssembly = new System.Collections.Generic.Dictionary<string, System.Reflection.Assembly>
                { ["NGDSC"] = typeof(CalroVex.ThermalGeneral.DataFileHeader).Assembly };
            try
            {
                var info = new NGDataFileInfo(file);
                info.LoadDataFile(file, false);
                Assert.True(info.IsTriosFormat);
                Assert.Equal("CLOSED", info.FileState);
                // LoadFailed false shows that the whole file loaded.
                Assert.False(info.LoadFailed);
            }
            finally
            {
                FileDiscover.InstrumentAssembly = null;
                File.Delete(file);
            }
        }

        private static Func<Form, bool> Code(string code) => form =>
        {
            // Other forms return false, so this step waits for the code dialog.
            if (!(form is EnterCodeForm))
                return false;
            All(form).OfType<TextBox>().Single().Text = code;
            return true;
        };

        private static long Rows(UniConnection connection, string message)
        {
            // The parameter counts only rows with this exact message.
            var count = new UniCommand("SELECT COUNT(*) FROM instrumentlog WHERE message = @message", connection);
            count.Parameters.Add("@message", message);
            return Convert.ToInt64(count.ExecuteScalar());
        }
    }
}
