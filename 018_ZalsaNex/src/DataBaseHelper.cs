using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

namespace ZalsaNex
{
    /// <summary>
    /// Controls the database connection and data retrieval from the configured instrumentment.
    /// </summary>
    public class DataBaseHelper
    {
        /// <summary>
        /// Column definition of the HistoricalLocation table.
        /// </summary>
        public static string[,] locationFields = new[,]
        {
            {"[DocGuid]", "GUID NOT NULL"},
            {"[ProcedureGUID]", "GUID NOT NULL"},
            {"[Date Time]", "DATETIME NOT NULL"},
            {"[Doc Path]", "TEXT NOT NULL"},
            {"[Comments]", "TEXT"}
        };

        /// <summary>
        /// Parameter list for [HistoricalLocation] table.
        /// </summary>
        public static List<string> locationParamList = new List<string>();

        /// <summary>
        /// Parameter lists to be used when inserting a record into the [HistoricalLocation] table.
        /// </summary>
        public static List<string> LocationParamList
        {
            get
            {
                // The list is built once, on the first read, in the same order as locationFields;
                // UpdateLocationTable relies on that order to match its value array. The getter
                // has no locking.
                if (locationParamList == null || locationParamList.Count == 0)
                {
                    for (int i = 0; i < locationFields.GetLength(0); i++)
                    {
                        // Brackets and spaces are stripped and "@" is prepended, so "[Date Time]"
                        // becomes "@DateTime" and "[DocGuid]" becomes "@DocGuid".
                        string paraName = locationFields[i, 0].Replace("[", "");
                        paraName = paraName.Replace("]", "");
                        paraName = "@" + paraName.Replace(" ", "");
                        locationParamList.Add(paraName);
                    }
                }
                return locationParamList;
            }
        }

        /// <summary>
        /// Make a connection between the current machine and a shared folder on the instrument.
        ///  Popup a window asking for the user name and the password if it's required
        /// </summary>
        /// <returns>
        /// returns true if InstShareFolder is a folder (or connection is successful); returns false if it is not a folder (or connection failed)
        /// </returns>
        public static bool LogonInstrumentShare(string InstShareFolder, string userName, string passWord, out bool quit)
        {
            // quit is set to true only when net.exe reports an error other than the "1219" case;
            // every other path leaves it false.
            quit = false;
            bool result = false;
            // A share that is already reachable skips net.exe entirely and needs no credentials.
            if (System.IO.Directory.Exists(InstShareFolder))
                return true;

            string connectPath = InstShareFolder;
            if (InstShareFolder.IndexOf("ElsaRen") > 0)
                connectPath = InstShareFolder;

            Process processLogon;
            processLogon = new Process();
            processLogon.StartInfo.FileName = "net.exe";
            processLogon.StartInfo.UseShellExecute = false;
            processLogon.StartInfo.CreateNoWindow = true;
            processLogon.StartInfo.RedirectStandardError = true;
            processLogon.StartInfo.RedirectStandardInput = true;
            processLogon.StartInfo.RedirectStandardOutput = true;
            processLogon.StartInfo.Arguments = $"use {QuoteArgument(connectPath)} /delete";
            processLogon.Start();
            processLogon.StandardInput.Close();
            processLogon.WaitForExit();
            // The same Process object is started again with new arguments; the earlier /delete run
            // is waited on first, so the two net.exe calls do not overlap, and the stream checks below
            // read only from this second run.
            processLogon.StartInfo.Arguments = $"use {QuoteArgument(connectPath)} {QuoteArgument(passWord)} /user:{QuoteArgument(userName)}";
            //- try to make a connection between the current machine and a shared folder on the instrument
            //- popup a window asking for the user name and the password if it's required
            processLogon.Start();

            // EndOfStream blocks until net.exe writes to stderr or closes it, so this check also
            // waits for the logon attempt to finish or report an error.
            if (!processLogon.StandardError.EndOfStream)
            {
                char[] cBuf = new char[1024];
                // Reads at most 1023 chars of the error stream; a longer net.exe message is cut
                // off, which only shortens the text shown to the user.
                int count = processLogon.StandardError.Read(cBuf, 0, cBuf.Length - 1);
                string strMessage = new string(cBuf, 0, count);
                // Error output that contains "1219" is not reported and does not set quit, but
                // result stays false, so the caller still sees a failed logon without the rest of
                // discovery being stopped.
                if (strMessage.IndexOf("1219") < 0)
                {
                    strMessage += string.Format(ZalsaNex.Properties.Resources.ConnectInstShareError, InstShareFolder);
                    MessageBox.Show(strMessage, ZalsaNex.Properties.Resources.ConnectInstShareErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    quit = true;    // quit the rest of the discovery process
                }
            }
            else
            {
                // Success means net.exe wrote nothing to stderr; the exit code is not checked.
                result = true;
            }
            processLogon.WaitForExit();
            processLogon.Dispose();
            return result;
        }

        /// <summary>
        /// Wrap a command line argument in quotes so that it is passed as a single argument
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Each value becomes one quoted argument, with embedded quotes escaped and null turned
            // into "". For example, pa"ss becomes "pa\"ss".
            return "\"" + (value ?? "").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Make a copy of the database cached on the instrument to and the table sored in original structure
        /// </summary>
        /// <param name="connString">Connect string for the databe</param>
        /// <param name="selectedSerialNo">The current instrument serial number</param>
        /// <param name="localFileName">The name of the file on local disk that is used to store selected locaitons and comments</param>
        public static void CompactMSAccessDatabase(string connString, string selectedSerialNo, string localFileName)
        {
            if (string.IsNullOrEmpty(connString))
                connString = DataBaseHelper.GetConnectionString("", "Local Cache", selectedSerialNo, localFileName);

            // The cache name is the folder plus localFileName plus the serial number plus ".sto",
            // which matches the Data Source built for "Local Cache" in GetConnectionString.
            string strFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
            string instStoFile = $@"{strFolder}{localFileName}{selectedSerialNo}.sto";
            string cachedLocalFile = $@"{strFolder}temp{selectedSerialNo}.sto";
            // A leftover temp file from an earlier run has to be removed first, because
            // CompactDatabase fails when the target file already exists.
            if (System.IO.File.Exists(cachedLocalFile))
            {
                System.IO.File.Delete(cachedLocalFile);
            }
            Type objClassType = Type.GetTypeFromProgID("JRO.JetEngine");
            object objEngine = Activator.CreateInstance(objClassType);
            // JRO CompactDatabase needs a Jet provider name, so the "MS Access" provider written
            // by GetConnectionString is rewritten to Microsoft.Jet.OLEDB.4.0.
            string connLocal = connString.Replace("MS Access", "Microsoft.Jet.OLEDB.4.0");
            object[] Parms = new object[] { connLocal, $"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={cachedLocalFile};Jet OLEDB:Engine Type=5" };

            // The shared form connection is closed and cleared so the .sto file is not held open
            // while Jet compacts it.
            if (DatabaseViewerForm.OleConn != null)
            {
                if (DatabaseViewerForm.OleConn.State != System.Data.ConnectionState.Closed)
                {
                    DatabaseViewerForm.OleConn.Close();
                  
                }
            }
            DatabaseViewerForm.OleConn = null;
            try
            {
                objEngine.GetType().InvokeMember("CompactDatabase", System.Reflection.BindingFlags.InvokeMethod, null, objEngine, Parms);
            }
            catch (Exception eX)
            {
                // Assumes the reflection call wrapped the COM error in InnerException; when the
                // compact fails, the old .sto file is kept because no temp file exists for the
                // move below.
                string strError = eX.InnerException.Message.Replace(" Try again when the database is available.", "");
                string strHint = "Please restart the application and make sure that you click on the Compact Datbase button before clicking on the Tables combo-box.";
                MessageBox.Show(strError + strHint, "Compact Access Database");
            }

            // The original cache is replaced only when the compact produced the temp file. Delete
            // and Move are two separate steps, so a failure between them leaves only the temp
            // copy.
            if (System.IO.File.Exists(cachedLocalFile))
            {
                System.IO.File.Delete(instStoFile);
                System.IO.File.Move(cachedLocalFile, instStoFile);
            }
            // Releases the JRO COM object right away instead of waiting for finalization, which
            // would keep the engine alive.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(objEngine);
            objEngine = null;
        }

        public static int DeleteAllRowsInMSAccessTable(string tableName, Devart.Data.Universal.UniConnection oleConn)
        {
            // Anything other than Yes returns 0 and no rows are deleted, so a 0 result cannot tell
            // a refusal from an empty table.
            if (MessageBox.Show($"All contents stored in {tableName} table will be deleted permanently. Are you sure you want to continue?", "Delete Table Content", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return 0;

            string strDelete = $"DELETE FROM {tableName}";
            // The commands after Open are wrapped, so an exception from ExecuteNonQuery still
            // closes the connection.
            oleConn.Open();
            try
            {
                var cmdDelete = oleConn.CreateCommand();
                cmdDelete.CommandText = strDelete;
                cmdDelete.CommandType = System.Data.CommandType.Text;
                var delRowsAffected = cmdDelete.ExecuteNonQuery();
                return delRowsAffected;
            }
            finally
            {
                oleConn.Close();
            }
        }

        /// <summary>
        /// Get the OLEDB connection string to the location information
        /// </summary>
        /// <returns>connection string to the compacted location db</returns>
        public static string GetGlobalLocationConnectionString()
        {
            string strFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
            string connString = $@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={strFolder}DataFileLocation.sto; Jet OLEDB:Engine Type=5";
            return connString;
        }

        /// <summary>
        /// Get the connection strings for different data sources, must provide ip, serial, etc
        /// </summary>
        /// <param name="dotIPnPort">type delimited with ":"</param>
        /// <param name="dbtype">PostGreSQL or MS Access, "MS Access" is not supported at this point</param>
        /// <param name="selectedSerialNo">serial number of the selected instrument</param>
        /// <param name="localFileName">the local file on the disk that is used to store temporary locations and comments</param>
        /// <returns></returns>
        public static string GetConnectionString(string dotIPnPort, string dbtype, string selectedSerialNo, string localFileName)
        {
            string connectionString;
            string dataSource = GetDotIPPart(dotIPnPort);
            // The dbtype match is exact and case sensitive: only "PostgreSQL" and "Local Cache"
            // are accepted, and every other value throws.
            if (dbtype == "PostgreSQL")
            {
                connectionString = $"provider=PostgreSQL;server={dataSource};User Id=ccode;password=<db-password>;Persist Security Info=True;Unicode=True;Character Set=UTF-8;database=Logs_8080";
            }
            else if (dbtype == "Local Cache")
            {
                string strFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
                // Uses the "MS Access" provider name; CompactMSAccessDatabase replaces that name
                // with the Jet provider before compacting.
                connectionString = $@"Provider=MS Access;Data Source={strFolder}{localFileName}{selectedSerialNo}.sto";
            }
            else
            {
                throw new NotSupportedException("The database type is not supported! No connection string is created");
            }
            return connectionString;
        }

        /// <summary>
        /// Get the IP part of ip address including port number
        /// </summary>
        /// <param name="ipAddr">value stored as dotip:portnumber (eg. 10.0.0.10:8080)</param>
        /// <returns></returns>
        /// 
        private static string GetDotIPPart(string ipAddr)
        {
            return string.IsNullOrEmpty(ipAddr) ? "" : ipAddr.Split(':')[0];
        }

        /// <summary>
        /// Get the port part of ip address including port number
        /// </summary>
        /// <param name="ipAddr">value stored as dotip:portnumber (eg. 10.0.0.10:8080)</param>
        /// <returns></returns>
        /// 
        private static string GetPortPart(string ipAddr)
        {
            return string.IsNullOrEmpty(ipAddr) ? "" : ipAddr.Split(':').Length == 2 ? ipAddr.Split(':')[1] : ipAddr.Split(':')[0];
        }

        /// <summary>
        /// Establish a connection to the database on the current instrument
        /// </summary>
        /// <param name="connString">preformatted connection string to the database</param>
        /// <param name="dbType">"PostGreSQL" or "OleDb" to distingwish different database connections</param>
        /// <param name="pgConnInst">uses PostGreSQL database connection if dbType is PostGreSQL</param>
        /// <param name="oleConn">uses Local Cache database connection if dbType is Local Cache</param>
        /// <returns></returns>
        /// 
        public static bool ConnectToInstrumentDataBase(string connString, string dbType, string selectedSerialNo, ref Devart.Data.Universal.UniConnection pgConnInst, ref Devart.Data.Universal.UniConnection oleConn)
        {
            bool result = false;
            string strApptitle = "Create Connection";
            try
            {
                // Only the connection that matches dbType is replaced; the other ref argument is
                // left as it was. No connection is opened here.
                if (dbType == "PostgreSQL")
                    pgConnInst = new Devart.Data.Universal.UniConnection(connString);
                else if (dbType == "Local Cache")
                    oleConn = new Devart.Data.Universal.UniConnection(connString);
                else
                    throw new NotSupportedException("The database type is not supported!");
                result = true;
            }
            catch (Devart.Data.Universal.UniException eX)
            {
                // strApptitle is always "Create Connection" here, so the PostgreSQL message is
                // shown for every UniException, even when the connection was for the local cache.
                if (strApptitle == "Create Connection" || eX.ErrorCode == 8006)
                    MessageBox.Show("Connection made to the PostgreSql database has failed. Please make sure the database is installed on the instrument correctly", strApptitle);
                else
                    MessageBox.Show(eX.ToString(), strApptitle);
            }
            catch (Exception eX)
            {
                MessageBox.Show(eX.ToString(), strApptitle);
            }
            return result;
        }

        /// <summary>
        /// Once connected to the database on the instrument, populate table content (last 200 rows, sorted by reverse time order) to the next connected grid to the treeview
        /// </summary>
        /// <param name="tableName">name of the table which is requested to be listed on the next connected grid</param>
        /// <param name="dbType">"PostGreSQL" or "OleDb" to distingwish different database connections</param>
        /// <param name="dataTable">data table that is populated after we read from the database on the instrument</param>
        /// <param name="pgConnInst">the connecion to PostGreSQL database on the instrument</param>
        /// <param name="pgAdaptor">the connecion to PostGreSQL database on the instrument</param>
        /// <param name="oleConn">the connection to the database on the instrument (when dbType == "OleDB")</param>
        /// <param name="oleAdaptor">the connection to the database on the instrument (when dbType == "OleDB")</param>
        /// <param name="ultraGrid1">connected grid object</param>
        /// <returns></returns>
        public static string ShowTableContentToGrid(string tableName, string dbType, ref System.Data.DataTable dataTable, Devart.Data.Universal.UniConnection pgConnInst, ref Devart.Data.Universal.UniDataAdapter pgAdaptor, Devart.Data.Universal.UniConnection oleConn, ref Devart.Data.Universal.UniDataAdapter oleAdaptor, Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1)
        {
            string strApptitle = "";
            try
            {
                // ORDER BY 1 DESC sorts on the first column, newest first when that column is an
                // id or a time; every row is read, with no row limit.
                string strSelectCommand = $"SELECT * FROM {tableName} ORDER BY 1 DESC";
                strApptitle = "Create DataAdapter";
                if (dbType == "PostgreSQL")
                {
                    pgAdaptor = new Devart.Data.Universal.UniDataAdapter(strSelectCommand, pgConnInst);
                }
                else if (dbType == "Local Cache")
                {
                    oleAdaptor = new Devart.Data.Universal.UniDataAdapter(strSelectCommand, oleConn);
                }
                else
                    throw new NotSupportedException("The database type is not supported! No data is retrieved");

                strApptitle = "Create DataTable";
                dataTable = new System.Data.DataTable(tableName);
                strApptitle = "Fill DataTable";
                int nRowFound = 0;
                // For an empty table name the adapter is still created but Fill is skipped, so the
                // grid shows "No rows found".
                if (!string.IsNullOrEmpty(tableName))
                {
                    if (dbType == "PostgreSQL")
                        nRowFound = pgAdaptor.Fill(dataTable);
                    else if (dbType == "Local Cache")
                        nRowFound = oleAdaptor.Fill(dataTable);
                }
                if (nRowFound == 0)
                {
                    ultraGrid1.Text = "No rows found";
                }
                else
                {
                    // Assumes the grid sits directly on a DatabaseViewerForm; any other parent
                    // gives a null reference, which the catch reports.
                    DatabaseViewerForm parentForm = ultraGrid1.Parent as DatabaseViewerForm;
                    var selSerialNo = parentForm.cmbHostSerialNos.Text;
                    if (dbType == "PostgreSQL")
                    {
                        ultraGrid1.Text = $"[S/N: {selSerialNo}] - [{pgConnInst.DataSource} / {pgConnInst.Database}].[{tableName}]";
                    }
                    else if (dbType == "Local Cache")
                    {
                        ultraGrid1.Text = $"[S/N: {selSerialNo}] - [{System.IO.Path.GetFileName(oleConn.DataSource)} / {tableName}]";
                    }
                }
                strApptitle = "Set Data Source to Grid";
                ultraGrid1.DataSource = dataTable;
                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf("datetime") >= 0)
                    ultraGrid1.DisplayLayout.Bands[0].Columns["datetime"].MaskInput = "{date} {time}";
            }
            catch (Exception eX)
            {
                ultraGrid1.DataSource = null;
                MessageBox.Show(eX.ToString(), strApptitle);
            }
            // Returns the name of the step that was reached, so after an exception the caller can
            // tell which step failed.
            return strApptitle;
        }

        /// <summary>
        /// Populate a table (requested by sqlString) from database on the instrument and return the result in a data table format
        /// </summary>
        /// <param name="sqlString"></param>
        /// <param name="dbType">provider type of database, "PostgreSQL" or "OleDB"</param>
        /// <param name="pgAdaptor">ref the adapter to PostgreSQL adapter if dbType is "PostgreSQL"</param>
        /// <param name="oleAdaptor">ref the adapter to the database on the instrument(s dbType is "OleDB")</param>
        /// <param name="pgConnInst">connection to PostgreSQL connetcion on the instrument</param>
        /// <param name="oleConn">connection to the database on the instrumen (when dbType is "OleDB")</param>
        /// <returns></returns>
        public static System.Data.DataTable LoadQureyToDataTable(string sqlString, string dbType, ref Devart.Data.Universal.UniDataAdapter pgAdaptor, ref Devart.Data.Universal.UniDataAdapter oleAdaptor, Devart.Data.Universal.UniConnection pgConnInst, Devart.Data.Universal.UniConnection oleConn)
        {
            System.Data.DataTable dts = new System.Data.DataTable("");

            if (dbType == "PostgreSQL")
            {
                try
                {
                    pgAdaptor = new Devart.Data.Universal.UniDataAdapter(sqlString, pgConnInst);
                    pgAdaptor.Fill(dts);
                }
                catch (Devart.Data.Universal.UniException)
                {
                    pgConnInst.Close();
                    return null;
                }
            }
            else if (dbType == "Local Cache")
            {
                try
                {
                    oleAdaptor = new Devart.Data.Universal.UniDataAdapter(sqlString, oleConn);
                    oleConn.Open();
                    // For the local cache the SQL text is not run; the result is the provider's
                    // "tables" schema list, and the adapter is only created.
                    dts = oleConn.GetSchema("tables");
                    oleConn.Close();
                }
                catch (Exception eX)
                {
                    MessageBox.Show(eX.Message);
                }
            }
            else
                throw new NotSupportedException("The database type is not supported! The table combo box cannot be filled");

            return dts;
        }

        /// <summary>
        ///  Get the string used to retrieve the table list from database
        /// </summary>
        /// <param name="dbType">database type, either PostgreSQL database or MS Access database</param>
        /// <returns></returns>
        /// 
        public static string GetSelectTableListString(string dbType)
        {
            string selectString = "";
            if (dbType == "PostgreSQL")
                selectString = "SELECT table_name FROM information_schema.tables where table_schema='public'";
            else if (dbType == "Local Cache")
                selectString = "SELECT Name FROM MSysObjects WHERE Type = 1";
            else
                throw new NotSupportedException("The database type is not supported! Cannot retrieve table names in the database");
            return selectString;
        }

        /// <summary>
        /// Data transfer function when an user clicks on [To Lab PC] button from "Database Viewer GUI"
        /// </summary>
        /// <param name="srcTable">The source table where the selected cell on next level of grid comes from</param>
        /// <param name="destTableName">name of the destination table on Lab PC, GUI is designed to only transfer to the same table name as the source</param>
        /// <param name="lastIP">internal ip address of the lab pc </param>
        /// <param name="connString">preformatted connection string to the database in PostGreSQL database, used here as the destiation database</param>
        /// <param name="selectedSerialNo">The host serial no which is selected from Discovery GUI page-1</param>
        /// <param name="form">the dataviewer window?</param>
        /// <param name="lblStatus">status label text on Database Viewer GUI</param>
        /// <param name="pgAdaptor">the conneciton adapter on the lab pc</param>
        /// <param name="pgConnInst">the connection to the postgre sql database on the lab pc</param>
        /// <param name="localFileName">the local file which stores temporary locations and comments</param>
        /// <returns></returns>
        /// 
        public static void TransferTableData(System.Data.DataTable srcTable, string destTableName, string lastIP, string connString, string selectedSerialNo, Form form, Label lblStatus, ref Devart.Data.Universal.UniDataAdapter pgAdaptor, Devart.Data.Universal.UniConnection pgConnInst, string localFileName)
        {
            pgConnInst = new Devart.Data.Universal.UniConnection(GetConnectionString(lastIP, "PostgreSQL", selectedSerialNo, localFileName));
            System.Data.DataTable dtDestination = new System.Data.DataTable(destTableName);

            // Create a prepared statement using an adapter like the one that did the fill
            pgAdaptor = new Devart.Data.Universal.UniDataAdapter($"SELECT * FROM {destTableName}", pgConnInst);
            // Fill the table with the current data
            pgAdaptor.Fill(dtDestination);
            Devart.Data.Universal.UniCommand cmdInsert;
            // Delete all rows in the destination table
            if (dtDestination.Rows.Count > 0)
            {
                string warn = $"The content in the destination table [{destTableName}] is not empty and will be deleted. Do you want to continue?";
                if (MessageBox.Show(warn, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return;
                Devart.Data.Universal.UniCommand cmdDelete = new Devart.Data.Universal.UniCommand($"delete from {dtDestination.TableName}", pgConnInst);
                if (pgConnInst.State == System.Data.ConnectionState.Closed)
                    pgConnInst.Open();
                cmdDelete.ExecuteNonQuery();
                pgConnInst.Close();
            }
            form.Cursor = Cursors.WaitCursor;
            try
            {
                // create the insert command if destination table is empty
                cmdInsert = DataBaseHelper.CreatInsertCommand(dtDestination, pgConnInst);
                pgConnInst.Open();
                for (int i = 0; i < srcTable.Rows.Count; i++)
                {
                    int p = 0;
                    for (int j = 0; j < srcTable.Columns.Count; j++)
                    {
                        // auto generated in destiation table
                        if (srcTable.Columns[j].ColumnName.ToLower() == "calibrationsetid")
                            continue;
                        cmdInsert.Parameters[p++].Value = srcTable.Rows[i].ItemArray[j];
                    }
                    // Each row is a separate insert with no transaction, so a failure partway through
                    // leaves the rows that were already inserted.
                    cmdInsert.ExecuteNonQuery();
                    // The label is changed with no message pumping, so it may not repaint until the
                    // loop ends.
                    lblStatus.Text = $"{i + 1} of {srcTable.Rows.Count} rows have been processed for the table [{srcTable.TableName}].";
                }
                // highest row number in the selected table on the instrument shared for detecting new records
                if (srcTable.Rows.Count > 0)
                    DataBaseHelper.ResetSequence(pgConnInst, srcTable.TableName, Convert.ToInt64(srcTable.Compute($"MAX([{srcTable.Columns[0].ColumnName}])", "")));
                else
                    DataBaseHelper.ResetSequence(pgConnInst, srcTable.TableName, 0);
            }
            finally
            {
                pgConnInst.Close();
                form.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// Reset the sequence of the top id from a table to a specified id number
        /// </summary>
        /// <param name="pgConn">PostgreSQL connection on the lab pc</param>
        /// <param name="tableName">name of the table, each table start with a fixed name format</param>
        /// <param name="restartNumber">new id number to reset so we don't miss the new records when polling the instrument database</param>
        /// 
        private static void ResetSequence(Devart.Data.Universal.UniConnection pgConn, string tableName, long restartNumber)
        {
            // Sets the next generated id to restartNumber + 1; for example, 150 makes the next id
            // 151. The name follows the "<table>_id_seq" pattern.
            string strSql = $"alter sequence {tableName}_id_seq restart {restartNumber + 1}";
            Devart.Data.Universal.UniCommand command = new Devart.Data.Universal.UniCommand(strSql, pgConn);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Create a sql command to insert a new record
        /// </summary>
        /// <param name="desTable">destination table</param>
        /// <param name="pgConnInst">PostgreSQL connection to lab pc</param>
        /// <returns></returns>
        /// 
        private static Devart.Data.Universal.UniCommand CreatInsertCommand(System.Data.DataTable desTable, Devart.Data.Universal.UniConnection pgConnInst)
        {
            string strColumns = "";
            string strValues = "";
            Devart.Data.Universal.UniCommand cmd = new Devart.Data.Universal.UniCommand();
            for (int i = 0; i < desTable.Columns.Count; i++)
            {
                System.Data.DataColumn dc = desTable.Columns[i];
                // auto generated in destiation table
                if (dc.ColumnName.ToLower() == "calibrationsetid")
                    continue;
                // Parameters are added in destination column order, and the SQL uses positional
                // "?" markers, so values are matched by position, not by name.
                cmd.Parameters.Add(dc.ColumnName, GetPostgreDataType(dc.DataType), 0, dc.ColumnName);
                strColumns += (strColumns.Length == 0 ? "" : ",") + dc.ColumnName;
                strValues += strValues.Length == 0 ? "?" : ",?";
            }
            cmd.CommandText = $"insert into {desTable.TableName} ({strColumns}) values({strValues})";
            cmd.Connection = pgConnInst;
            return cmd;
        }

        /// <summary>
        /// Create a sql command to insert a new record, generic
        /// </summary>
        /// <param name="con">PostgreSQL connection to lab pc</param>
        /// <param name="tableName">destination table</param>
        /// <param name="fields">fields of the destination table</param>
        /// <param name="paramList">parameter list to insert, may be a subset of fields</param>
        /// <returns></returns>
        /// 
        public static Devart.Data.Universal.UniCommand CreateInsertCommand(Devart.Data.Universal.UniConnection con,
                                string tableName, string[,] fields, List<string> paramList)
        {
            System.Text.StringBuilder strcolumns = new System.Text.StringBuilder();
            System.Text.StringBuilder strValues = new System.Text.StringBuilder();
            // Only checked in Debug builds; in Release a shorter paramList silently leaves the
            // remaining fields out of the insert.
            Debug.Assert(paramList.Count == fields.GetLength(0));
            for (int i = 0; i < paramList.Count; i++)
            {
                // For locationFields this builds "INSERT INTO t ([DocGuid],...,[Comments]) values
                // (@DocGuid,...,@Comments)".
                strcolumns.Append(fields[i, 0] + (i < paramList.Count - 1 ? "," : ""));
                strValues.Append(paramList[i] + (i < paramList.Count - 1 ? "," : ""));
            }

            string strSql = $"INSERT INTO {tableName} ({strcolumns.ToString()}) values ({strValues.ToString()})";
            return new Devart.Data.Universal.UniCommand(strSql, con);
        }

        /// <summary>
        /// Determine the SQL column for insert a new record on the destionation table on the lab pc
        /// </summary>
        /// <param name="type">Column type</param>
        /// <returns></returns>
        /// 
        private static Devart.Data.Universal.UniDbType GetPostgreDataType(Type type)
        {
            if (type == typeof(int))
                return Devart.Data.Universal.UniDbType.Int;
            if (type == typeof(DateTime))
                return Devart.Data.Universal.UniDbType.DateTime;
            if (type == typeof(string))
                return Devart.Data.Universal.UniDbType.Text;

            if (type == typeof(long))
                return Devart.Data.Universal.UniDbType.BigInt;
            if (type == typeof(double))
                return Devart.Data.Universal.UniDbType.Double;
            if (type == typeof(decimal))
                return Devart.Data.Universal.UniDbType.Decimal;
            if (type == typeof(bool))
                return Devart.Data.Universal.UniDbType.Boolean;

            // Every other type is mapped to Text.
            return Devart.Data.Universal.UniDbType.Text;
        }

        /// <summary>
        /// Get the location table from the database on the lab pc, based on the user selected sqlString.
        ///  it is always HistoryLocation table with different where clauses to select from
        /// </summary>
        /// <param name="oleAdaptor">the adapter to the database table on the lab pc</param>
        /// <param name="sqlString">the sql string to select from</param>
        /// <returns></returns>
        public static System.Data.DataTable GetLocationDataTable(out Devart.Data.Universal.UniDataAdapter oleAdaptor, string sqlString)
        {
            oleAdaptor = new Devart.Data.Universal.UniDataAdapter(sqlString, DatabaseViewerForm.OleConn);
            System.Data.DataTable dts = new System.Data.DataTable("HistoryLocation");
            oleAdaptor.Fill(dts);
            return dts;
        }

        /// <summary>
        /// Update history location table with the file info on the instrument, and the comments from the Lab PC user
        /// </summary>
        /// <param name="docGuid">Doc. GUID calcuated from each .exp file on the instrument</param>
        /// <param name="procGuid">Procedure GUID</param>
        /// <param name="destFileName">destination file name on the lab pc (for future loading)</param>
        /// <param name="comment">Comments from the Lab PC user</param>
        /// <param name="cmdInsert">the insert command</param>
        /// <param name="oleConn">db connection on the origilcal database on the instrument</param>
        /// <returns></returns>
        /// 
        public static bool UpdateLocationTable(string docGuid, string procGuid, string destFileName, 
            string comment, Devart.Data.Universal.UniCommand cmdInsert, Devart.Data.Universal.UniConnection oleConn, string instSerialNo)
        {
            if (oleConn.State == System.Data.ConnectionState.Closed)
                oleConn.Open();
            // Parameters are cleared and added again on every call, so the same command can be
            // reused for each record.
            cmdInsert.Parameters.Clear();
            object[] fieldString =
                        {
                            docGuid,
                            procGuid,
                            DateTime.Now.ToString(),
                            destFileName, 
                            comment
                        };

            for (int j = 0; j < LocationParamList.Count; j++)
            {
                cmdInsert.Parameters.Add(LocationParamList[j], fieldString[j]);
            }

            // still need to use InstSerialNo in the insert command, just pass serial no in the parameter
            if (oleConn.DataSource.Contains(@"\DataFileLocation."))
                cmdInsert.Parameters.Add("@InstSerialNo", instSerialNo);
            try
            {
                int rowsAffected = cmdInsert.ExecuteNonQuery();
                return true;
            }
            catch (System.Data.OleDb.OleDbException eX)
            {
                // -2147467259 is treated as a duplicate record and is not shown; the method still
                // returns false.
                if (eX.ErrorCode != -2147467259)        // record already exist in the table
                    MessageBox.Show(eX.ToString());
            }
            catch (Exception eX)
            {
                MessageBox.Show(eX.ToString());
            }
            return false;
        }
    }
}
