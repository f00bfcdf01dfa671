/*
 * Stores and retrieves calibration records in a per-instrument PostgreSQL history database, and
 * reads or replaces the calibration set loaded on the instrument over XML-RPC. Calibration data
 * objects are mapped to table rows by reflection: their non-public instance fields are matched to
 * columns by name, and float arrays and temperature tables are packed into byte blobs on save and
 * unpacked on load. The table name, and whether queries filter on instrument serial number, are
 * worked out again from TAHistoryView's selected instrument on every access. Database operations
 * obtain a fresh connection from GetDBConnection on each call and report failures through
 * MainAppNotify. Saving verifies the object, inserts the row, can update the instrument's loaded
 * set, and then raises newCalSetSaved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using Devart.Data.Universal;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    /// <summary>
    /// Every member is static, so the cached accessor, the tempAndKcell flag and the save event are
    /// shared by all callers in the process.
    /// </summary>
    public class CalibrationAccessor
    {
        /// <summary>
        /// Holds the last answer given by TableHasInstSerialNo. When the lost-connection branch
        /// runs, the field is not reassigned, so the getter returns whatever the previous call
        /// stored.
        /// </summary>
        static bool tableHasInstSerialNo;

        public static bool TableHasInstSerialNo
        {
            get
            {

                // For NGSA and NGSDT the serial-number column is assumed to exist, and no database
                // round trip is made.
                if ((TAHistoryView.SelectedInstType == "NGSA") || (TAHistoryView.SelectedInstType == "NGSDT"))
                {
                    tableHasInstSerialNo = true;
                }
                else
                {
                    try
                    {
                        // Opens a connection for the instrument currently selected in the history
                        // view. The column set is then read from the calibration table through a
                        // one-row query.
                        UniConnection connInst = GetDBConnection(TAHistoryView.SelectedInstSerialNo);
                        DataColumnCollection cols = GetTableColumns(CalibrationTableName, connInst);
                        tableHasInstSerialNo = cols.Contains("InstrumentSerialNumber");
                    }
                    catch (UniException ex)
                    {
                        // When the connection to the server is lost, a dialog is shown and the
                        // main form is closed. The getter still returns the previously stored
                        // value.
                        if (ex.ErrorCode == -2147467259) // UniError.CantConnectToServer
                        {
                            TAMessageBox.Show(MainApp.App.MainForm, Resources.DBLostConnectionTitle,
                                             Resources.DBLostConnectionContent, MessageBoxIcon.Error);
                            MainApp.App.MainForm.Close();
                        }
                        else
                        {
                            // Any other database error falls back to iiAccessor.IsDual, the same
                            // condition that CalibrationTableName uses to pick a prefixed table
                            // name.
                            tableHasInstSerialNo = iiAccessor.IsDual;
                        }
                    }
                }
                return tableHasInstSerialNo;
            }
        }

        static iiAccessor calAccessor;

        /// <summary>
        /// Created lazily on first access and then reused. If GetDesignAccessor returns null,
        /// creation is attempted again on the next access, and callers that test CalAccessor for
        /// null return empty results.
        /// </summary>
        public static iiAccessor CalAccessor
        {
            get
            {
                if (calAccessor == null)
                {
                    calAccessor = iiAccessor.GetDesignAccessor(null);
                }
                return calAccessor;
            }
        }

        public static string CalibrationTableName
        {
            get
            {
                // Drops the first two characters of the instrument type. For example, "NGTGA"
                // gives "TGA", so the table is "TGACalibration", and "NGSA" gives "SACalibration".
                // A type shorter than two characters makes Substring throw.
                string name = TAHistoryView.SelectedInstType.Substring(2);
                // Instrument types other than NGTGA and NGSA use the prefixed table only when
                // IsDual is set. Otherwise the plain "Calibration" table is used, for example for
                // NGDSC when IsDual is false.
                if ((TAHistoryView.SelectedInstType == "NGTGA" || TAHistoryView.SelectedInstType == "NGSA") || iiAccessor.IsDual)
                    return name + "Calibration";
                return "Calibration";
            }
        }
        /// <summary>
        /// Read only when saving with applyNow on NGDSC. When it is set, the TZero-mismatch warning
        /// is suppressed for result types whose name contains "kcell".
        /// </summary>
        public static bool tempAndKcell = false;
        /// <summary>
        /// Calibration type IDs as stored in the calibrationtype column. getCalTypeString maps data
        /// classes to these IDs, and getCalDataTypeByCalTypeID maps IDs back to classes when rows
        /// are loaded.
        /// </summary>
        public const string TZeroCal = "DSC.CalibrationTypes.TZero";
        public const string TempCal = "DSC.CalibrationTypes.Temperature";
        public const string MultiTempCal = "DSC.CalibrationTypes.MultipleTemperature";
        public const string KCellCal = "DSC.CalibrationTypes.KCell";
        public const string StdHCCal = "DSC.CalibrationTypes.StdHeatCapacity";
        public const string RevHCCal =  "DSC.ModulatedTypes.RevHeatCapacity";
        public const string T1Cal = "DSC.CalibrationTypes.T1";
        public const string TGACuriePtCal = "TGA.CalibrationTypes.CuriePoint";
        public const string TGAWeightCal = "TGA.CalibrationTypes.Weight";
        public const string SACuriePtCal = "SA.CalibrationTypes.CuriePoint";
        public const string SAWeightCal = "SA.CalibrationTypes.Weight";
        public const string SDTKCell = "SDT.CalibrationTypes.KCell";
        public const string SDTTemperature = "SDT.CalibrationTypes.Temperature";
        public const string SDTWeight = "SDT.CalibrationTypes.Weight";
        public const string SDTHeatFlow = "SDT.CalibrationTypes.HeatFlow";

        /// <summary>
        /// Raised by SaveCalibrationResultsToHistory after a row has been inserted, with the saved
        /// data object as sender.
        /// </summary>
        public delegate void NewCalSetSaved(object sender, EventArgs e);
        public static event NewCalSetSaved newCalSetSaved;

        #region utility functions
        [Localizable(false)]
        private static string getCalTypeString(Type calClassType)
        {
            // Matches on the short class name only, so the namespace plays no part.
            // dbCuriePtCalData and dbWeightCalData map to the TGA IDs. Any class not listed throws
            // NotImplementedException, which the loaders catch and verifyCalData lets propagate to
            // its caller.
            string type = calClassType.Name;
            if (type == "dbKCellCalData")
                return KCellCal;
            if (type == "dbRevHCCalData")
                return RevHCCal;
            if (type == "dbStdHCCalData")
                return StdHCCal;
            if (type == "dbT1CalData")
                return T1Cal;
            if (type == "dbTempCalData")
                return TempCal;
            if (type == "dbTZeroCalData")
                return TZeroCal;
            if (type == "dbCuriePtCalData")
                return TGACuriePtCal;
            if (type == "dbWeightCalData")
                return TGAWeightCal;
            if (type == "dbSDTKCellCalData")
                return SDTKCell;
            if (type == "dbSDTTempCalData")
                return SDTTemperature;
            if (type == "dbSDTHeatFlowCalData")
                return SDTHeatFlow;
            if (type == "dbSDTWeightCalData")
                return SDTWeight;

            throw new NotImplementedException(Resources.CalibrationAccessor_getCalTypeString_The_class_type_is_not_included_in_the_function_getCalTypeString);
        }

        static object getCalDataObjectValue([Localizable(false)]string name, object dataObj)
        {
            // The lookup ignores case and includes only non-public instance fields. A column name
            // such as "calibrationguid" therefore finds a field spelled "calibrationGuid", but a
            // public field is not found and causes the ArgumentException at the end.
            FieldInfo field = dataObj.GetType().GetField(name, BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null)
            {
                object obj = field.GetValue(dataObj);
                // Rank 1, 2 and 3 float arrays are converted to byte arrays so they can be bound
                // to blob columns. A field named exactly "temperatureTable" is serialised by
                // TempTableToByteArray. Every other value, including null, is returned unchanged.
                if (obj != null && obj.GetType() == typeof(float[]))
                {
                    obj = Helpers.FloatArrayToByteArray(obj as float[]);
                }
                if (obj != null && obj.GetType() == typeof(float[,]))
                {
                    obj = Helpers.FloatArray2ToByteArray(obj as float[,]);
                }
                else if (obj != null && obj.GetType() == typeof(float[,,]))
                {
                    obj = Helpers.FloatArray3ToByteArray(obj as float[,,]);
                }
                else if (obj != null && field.Name == "temperatureTable")
                    obj = TempTableToByteArray(obj);
                return obj;

            }

            throw new ArgumentException(string.Format(Resources.CalibrationAccessor_getCalDataObjectValue_Failed_to_find_the_data_for_the_specified_column__0__in_function_getInternalObjectFieldValue, name));
        }

        private static object ByteArrayToTempTable(byte[] bArray, Type tempTableType)
        {
            // Inverse of TempTableToByteArray. A blank instance of the table type is created, and
            // its own preallocated tempValues and standardNames arrays are filled in place. The
            // array shapes therefore come from the type, not from the blob.
            object result = Activator.CreateInstance(tempTableType);
            float[,,] temperatures = iiAccessor.GetObjectField("tempValues", result) as float[,,];
            string[,] standardnames = iiAccessor.GetObjectField("standardNames", result) as string[,];
            // If the new instance has no arrays to fill, it is returned empty and the bytes are
            // ignored.
            if (temperatures == null || standardnames == null)
            {
                return result;
            }
            // A null bArray makes the MemoryStream constructor throw. A blob shorter than the
            // shapes require makes ReadSingle or ReadString throw EndOfStreamException. The
            // loaders catch both cases and return null.
            MemoryStream memoryContent = new MemoryStream(bArray);
            BinaryReader reader = new BinaryReader(memoryContent);
            // Reads floats with the last index varying fastest, matching the write order. For
            // example, a [2,3,4] tempValues array consumes 24 floats, which is 96 bytes, before
            // the first name string is read.
            for (int i = 0; i < temperatures.GetLength(0); i++)
            {
                for (int j = 0; j < temperatures.GetLength(1); j++)
                {
                    for (int k = 0; k < temperatures.GetLength(2); k++)
                    {
                        temperatures[i, j, k] = reader.ReadSingle();
                    }
                }
            }
            for (int i = 0; i < standardnames.GetLength(0); i++)
            {
                for (int j = 0; j < standardnames.GetLength(1); j++)
                    standardnames[i, j] = reader.ReadString();
            }
            return result;
        }

        /// <summary>
        /// Serialised layout: all floats as 4-byte little-endian values, with the last index
        /// fastest, followed by each standard name as a BinaryWriter length-prefixed UTF-8 string,
        /// row by row. For example, a [1,2,2] array plus the names "A" and "B" gives 16 + 2 + 2 =
        /// 20 bytes.
        /// </summary>
        private static byte[] TempTableToByteArray(object tempTable)
        {
            float[,,] temperatures = (float[, ,])iiAccessor.GetObjectField("tempValues", tempTable);
            string[,] standardnames = (string[,])iiAccessor.GetObjectField("standardNames", tempTable);
            if (temperatures == null || standardnames == null)
            {
                // An empty blob is written when either array is missing.
                return new byte[0];
            }
            MemoryStream memoryContent = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryContent);
            for (int i = 0; i < temperatures.GetLength(0); i++)
            {
                for (int j = 0; j < temperatures.GetLength(1); j++)
                {
                    for (int k = 0; k < temperatures.GetLength(2); k++)
                    {
                        writer.Write(temperatures[i, j, k]);
                    }
                }
            }

            for (int i = 0; i < standardnames.GetLength(0); i++)
            {
                for (int j = 0; j < standardnames.GetLength(1); j++)
                {
                    writer.Write(standardnames[i, j]);
                }
            }

            // The bytes are copied out of the stream before the writer and stream are closed.
            byte[] contents = memoryContent.ToArray();
            writer.Close();
            memoryContent.Close();
            return contents;
        }
        static void setCalDataObjectValue(string name, object dataObj, object value)
        {
            // Uses the same case-insensitive, non-public lookup as getCalDataObjectValue, so
            // column names from a DataRow resolve to the matching fields.
            FieldInfo field = dataObj.GetType().GetField(name, BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null)
            {
                // DataRow values hold DBNull for SQL NULL, and DBNull is turned into null before
                // assignment. A value whose type does not fit the field makes FieldInfo.SetValue
                // throw ArgumentException.
                if (value is DBNull)
                    field.SetValue(dataObj, null);
                else
                    field.SetValue(dataObj, value);
            }
            else
            {
                throw new InvalidOperationException(string.Format(Resources.CalibrationAccessor_setCalDataObjectValue_The_member__0__does_not_exist_in_function_setInternalObjectFieldValue_, name));
            }
        }

        static UniCommand createInsertCommand(object dataObj, UniConnection conn)
        {
            // The target table's columns are read over the same connection, so only fields that
            // have a matching column are inserted.
            DataColumnCollection columns = GetTableColumns(CalibrationTableName, conn);

            // The column list and the parameter list are built in the same loop over these fields.
            // Because the "?" placeholders are positional, this keeps each parameter aligned with
            // its column name whatever order GetFields returns.
            FieldInfo[] fields = dataObj.GetType().GetFields(BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance);

            string FieldNames = "";
            string Parameters = "";
            UniCommand insertCmd = new UniCommand();
            int index = 0;
            foreach (FieldInfo fieldInfo in fields)
            {
                string name = fieldInfo.Name.ToLower();
                // Datetime is never inserted from the object, and Panel-typed fields are UI state,
                // not data.
                if (name == "datetime" || fieldInfo.FieldType == typeof(Panel))
                {
                    continue;
                }

                if (!columns.Contains(name))
                {
                    continue;
                }

                DataColumn col = columns[name];
                // Only these column types are accepted. A matching field bound to any other column
                // type, such as bool, stops the insert with NotImplementedException.
                if (col.DataType == typeof(string) || col.DataType == typeof(float) || col.DataType == typeof(double[]) ||
                    col.DataType == typeof(byte[]) || col.DataType == typeof(float[]) || col.DataType == typeof(int))
                {
                    // For example, fields calibrationGuid, name, datetime and dataPanel against
                    // columns calibrationguid, name and datetime produce "Insert into
                    // DSCCalibration (calibrationguid,name) VALUES (?,?)".
                    Parameters += index == 0 ? "?" : ",?";
                    FieldNames += index == 0 ? col.ColumnName : "," + col.ColumnName;
                    index++;
                    // The value is fetched again by column name. Array fields therefore arrive
                    // here already converted to byte arrays by getCalDataObjectValue.
                    insertCmd.Parameters.Add(col.ColumnName, getCalDataObjectValue(col.ColumnName, dataObj));
                }
                else
                    throw new NotImplementedException(Resources.CalibrationAccessor_createInsertCommand_The_data_type_in_the_table_is_not_implemented);
            }
            insertCmd.CommandText = string.Format("Insert into {2} ({0}) VALUES ({1})", FieldNames, Parameters, CalibrationTableName);
            insertCmd.Connection = conn;
            return insertCmd;
        }

        /// <summary>
        /// Parameters are named p0, p1 and so on in the order given. Queries in this class use
        /// positional "?" markers, so the order of values must match the order of markers in the
        /// SQL text. Null values are sent as empty strings.
        /// </summary>
        static void addQueryParameters(UniCommand command, IEnumerable<object> values)
        {
            int index = 0;
            foreach (object value in values)
            {
                command.Parameters.Add("p" + index, value ?? string.Empty);
                index++;
            }
        }

        private static DataColumnCollection GetTableColumns(string tableName, UniConnection conn)
        {
            // Reads at most one visible row; the query is used only to obtain the table's column
            // schema.
            UniDataAdapter adapter = new UniDataAdapter(string.Format("Select * from {0} where hide = false limit 1", tableName), conn);
            DataTable table = new DataTable(CalibrationTableName);
            adapter.Fill(table);
            return table.Columns;
        }
        #endregion

        /// <summary>
        /// Get the database connection corresponding to an instrument serial number.
        /// If the IP address of the instrument cannot be read out, null is returned
        /// </summary>
        /// <param name="instSerialNo"></param>
        /// <returns></returns>
        public static UniConnection GetDBConnection(string instSerialNo)
        {
            var conn = default(UniConnection);
            int port;
            string operation;
            // The port and operation outputs are not used here; only the IP address is needed to
            // build the connection string.
            string instIP = ProcedureHistoryAccessor.GetIPFromSerialNumber(instSerialNo, out port, out operation);
            // With no IP address for the serial number, an error dialog is shown and null is
            // returned. Callers that do not test for null fail on their first use of the
            // connection.
            if (string.IsNullOrEmpty(instIP))
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToAcessInstrumentDatabaseTitle,
                    Resources.FailedToAcessInstrumentDatabase, MessageBoxIcon.Error);
                return null;
            }
            // Connection string for the instrument's PostgreSQL server, with the host taken from
            // the resolved IP address.
            string dataSource = string.Format("Provider=PostgreSQL;server={0};User Id=ccode;password=<db-password>;Persist Security Info=True;Unicode=True;Character Set=UTF-8;database=Logs_8080", instIP);
            try
            {
                // If the connection attempt throws a UniException, the user is notified with a
                // dialog and conn stays null, which is the second way this method can return null.
                conn = ProcedureHistoryAccessor.ConnectToRemote(dataSource);
            }
            catch (UniException ex)
            {
                string messageKey = string.Format(Resources.CalibrationAccessor_GetDBConnection_, instSerialNo, instIP, ex.Message);
                MainAppNotify.NotifyDialog(NotificationLevel.error, 1084, messageKey, ex, false, false);

            }
            return conn;

        }

        /// <summary>
        /// Overload for types whose constructor takes the TZero GUID. Any exception while filling
        /// fields is logged without a dialog and null is returned.
        /// </summary>
        static object createCalDataObjectFromADataRow(DataRow row, Type retType, string tzeroGuid)
        {
            object dataObj = Activator.CreateInstance(retType, tzeroGuid);
            // The array shapes the constructor allocated are needed to know how many columns each
            // 2-D heat-capacity blob is split into. If the type has no such array, dims is null,
            // indexing it throws, and the method returns null.
            int[] dims = GetDataArrayDimensions(dataObj);
            FieldInfo[] fields = dataObj.GetType().GetFields(BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance);

            try
            {
                foreach (FieldInfo field in fields)
                {
                    if (field.Name == "dataPanel")
                    {
                        continue;
                    }

                    // Fields with no column of the same name keep the values the constructor gave
                    // them.
                    if (!row.Table.Columns.Contains(field.Name))
                    {
                        continue;
                    }
                    int columnIndex = row.Table.Columns.IndexOf(field.Name);
                    if (columnIndex < 0)
                        throw new Exception(
                            string.Format(
                                Resources.
                                    CalibrationAccessor_createCalDataObjectFromADataRow_Cannot_find_specified_column__0__in_function_createCalDataObjectFromADataRow_,
                                field.Name));
                    // These three 2-D arrays are decoded with dims[1] as the row length. For
                    // example, a csrs array constructed as float[10,4] gives dims {10,4}, so the
                    // blob is decoded 4 floats per row.
                    if (field.Name == "csrs" || field.Name == "reversingHeatCapacity" || field.Name == "directHeatCapacity")
                    {
                        setCalDataObjectValue(field.Name, dataObj, Helpers.ByteArrayToFloatArray2(row.ItemArray[columnIndex] as byte[], dims[1]));
                    }
                    else if (field.Name == "temperatureTable")
                    {
                        object tempTable = ByteArrayToTempTable(row.ItemArray[columnIndex] as byte[], field.FieldType);
                        setCalDataObjectValue(field.Name, dataObj, tempTable);
                    }
                    else if (field.FieldType == typeof(float[]))
                    {
                        setCalDataObjectValue(field.Name, dataObj, Helpers.ByteArrayToFloatArray(row.ItemArray[columnIndex] as byte[]));
                    }
                    else
                        setCalDataObjectValue(field.Name, dataObj, row.ItemArray[columnIndex]);

                    // Once calibrationType has been set, it must equal the ID for retType. A row
                    // of another calibration type therefore yields null instead of a wrongly typed
                    // object.
                    if (field.Name == "calibrationType")
                        if (getCalTypeString(retType) != (row.ItemArray[columnIndex] as string))
                            throw new Exception(Resources.CalibrationAccessor_createCalDataObjectFromADataRow_Created_calibration_data_object_has_unmached_calibration_type_id_);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1026, Resources.CalibrationAccessor_createCalDataObjectFromADataRow_createCalDataObjectFromADataRow____with_tzero_reference__Failed + ex.Message, ex, false);
                return null;
            }

            return dataObj;
        }
        /// <summary>
        /// Overload for types with a parameterless constructor. A null retType, which is what
        /// getCalDataTypeByCalTypeID returns for an unknown type ID, gives null immediately.
        /// </summary>
        static object createCalDataObjectFromADataRow(DataRow row, Type retType)
        {
            if (retType == null)
                return null;
            object dataObj = Activator.CreateInstance(retType);

            FieldInfo[] fields = dataObj.GetType().GetFields(BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance);

            try
            {
                foreach (FieldInfo field in fields)
                {

                    if (field.Name == "dataPanel")
                    {
                        continue;
                    }

                    if (!row.Table.Columns.Contains(field.Name))
                    {
                        continue;
                    }

                    int columnIndex = row.Table.Columns.IndexOf(field.Name);
                    if (columnIndex < 0)
                    {
                        // dbWeightCalData is allowed to lack a column at this point; any other
                        // type reports the missing column as an error.
                        if (retType.Name == "dbWeightCalData")
                        {
                            continue;
                        }

                        throw new Exception(
                            string.Format(
                                Resources.
                                    CalibrationAccessor_createCalDataObjectFromADataRow_Cannot_find_specified_column__0__in_function_createCalDataObjectFromADataRow_,
                                field.Name));
                    }
                    if (field.Name == "temperatureTable")
                    {
                        object tempTable = ByteArrayToTempTable(row.ItemArray[columnIndex] as byte[], field.FieldType);
                        setCalDataObjectValue(field.Name, dataObj, tempTable);
                    }
                    else if (field.FieldType == typeof(float[]))
                    {
                        setCalDataObjectValue(field.Name, dataObj, Helpers.ByteArrayToFloatArray(row.ItemArray[columnIndex] as byte[]));
                    }
                    else if (field.FieldType == typeof(float[,]))
                    {
                        // Here every 2-D float field is decoded with a fixed row length of 5, not
                        // with the constructed array's shape as in the other overload.
                        setCalDataObjectValue(field.Name, dataObj, Helpers.ByteArrayToFloatArray2(row.ItemArray[columnIndex] as byte[], 5));
                    }

                    else
                        setCalDataObjectValue(field.Name, dataObj, row.ItemArray[columnIndex]);

                    // Same type check as in the other overload: a mismatch is thrown, logged, and
                    // turned into a null result.
                    if (field.Name == "calibrationType")
                        if (getCalTypeString(retType) != (row.ItemArray[columnIndex] as string))
                            throw new Exception(Resources.CalibrationAccessor_createCalDataObjectFromADataRow_Created_calibration_data_object_has_unmached_calibration_type_id_);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1026, Resources.CalibrationAccessor_createCalDataObjectFromADataRow_createCalDataObjectFromADataRow___Failed + ex.Message, ex, false);
                return null;
            }

            return dataObj;
        }

        static int[] GetDataArrayDimensions(object dataObj)
        {
            // The branches are exclusive and checked in this order. If a csrs field exists but is
            // null, the result is null even if a heat-capacity field or temperature table is
            // present.
            if (dataObj.GetType().GetField("csrs", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) != null)
            {
                float[,] tmp = iiAccessor.GetObjectField("csrs", dataObj, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) as float[,];
                if (tmp != null)
                {
                    return new int[2] { tmp.GetLength(0), tmp.GetLength(1) };
                }
            }
            else if (dataObj.GetType().GetField("reversingheatcapacity", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) != null)
            {
                float[,] tmp1 = iiAccessor.GetObjectField("reversingheatcapacity", dataObj, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) as float[,];
                if (tmp1 != null)
                {
                    return new int[2] { tmp1.GetLength(0), tmp1.GetLength(1) };
                }
            }
            else if (dataObj.GetType().GetField("directheatcapacity", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) != null)
            {
                float[,] tmp2 = iiAccessor.GetObjectField("directheatcapacity", dataObj, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) as float[,];
                if (tmp2 != null)
                {
                    return new int[2] { tmp2.GetLength(0), tmp2.GetLength(1) };
                }
            }
            else if (dataObj.GetType().GetField("temperaturetable", BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) != null)
            {
                object tempTable = iiAccessor.GetObjectField("temperaturetable", dataObj, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
                // For a temperature table, the shape of its inner tempValues array is returned.
                // For example, a [2,3,4] array gives {2,3,4}.
                float[, ,] tmp3 = iiAccessor.GetObjectField("tempValues", tempTable, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) as float[, ,];
                if (tmp3 != null)
                {
                    return new int[3] { tmp3.GetLength(0), tmp3.GetLength(1), tmp3.GetLength(2) };
                }
            }
            return null;
        }

        static bool verifyCalData(string instSerialNo, object dataObj)
        {
            {

                // "InstrumentID" resolves through the case-insensitive lookup to the instrumentID
                // field, which the per-field loop below skips. The unboxing cast requires that
                // field to hold an int.
                int instType = (int)getCalDataObjectValue("InstrumentID", dataObj);


                // The object must belong to the instrument type of the current instrument
                // accessor. Otherwise the user is told and the save is refused without an
                // exception.
                if (instType != iiAccessor.GetInstAccessor(null).Startup.InstrumentTypeID)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.Warning, Resources.SaveDBWrongInstrumentType,
                           MessageBoxIcon.Information);
                    return false;
                }

                string serialNo = getCalDataObjectValue("instrumentSerialNumber", dataObj) as string;
                if (serialNo != instSerialNo)
                {
                    // A serial-number mismatch is only a warning: the save continues if the user
                    // answers Yes. The lambda supplies the answer taken from the default-result
                    // provider whenever the dialog itself is not answered.
                    DialogResult result = TAMessageBox.Show(MainApp.App.MainForm, Resources.Warning, Resources.SaveDBMissMatchedInstrument,
                                      MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                      () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_ExperimentHistory_CalibrationAccessor_PromptSaveDBMissMatchedInstrument()
                                      );
                    if (result != DialogResult.Yes)
                        return false;
                }

                FieldInfo[] fields = dataObj.GetType().GetFields(BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance);

                foreach (FieldInfo field in fields)
                {
                    // Skips fields that are not supplied by the caller: the id, the datetime, the
                    // already-checked instrument ID, and UI panels.
                    if (field.Name == "id" || field.Name == "datetime" || field.FieldType == typeof(Panel)
                        || field.Name == "instrumentID")
                    {
                        continue;
                    }
                    if (field.FieldType == typeof(String))
                    {
                        string str = getCalDataObjectValue(field.Name, dataObj) as string;
                        // Every string field except parentGuids must be non-empty. The
                        // calibrationType string must also equal the ID for the object's class.
                        // These failures throw ArgumentException, which
                        // SaveCalibrationResultsToHistory catches and logs.
                        if (string.IsNullOrEmpty(str) && field.Name != "parentGuids")
                            throw new ArgumentException(Resources.VerfyCalDataStringNotInitialized, field.Name);
                        if (field.Name == "calibrationType" &&
                            getCalTypeString(dataObj.GetType()) != (str as string))
                            throw new ArgumentException(Resources.IncorrectDataObjectType, field.Name);

                    }
                    else if (field.FieldType == typeof(float))
                    {
                        // float.MinValue marks a float that was never set. The unboxing cast needs
                        // the field to be exactly float.
                        if (float.Equals((float)getCalDataObjectValue(field.Name, dataObj), float.MinValue))
                            throw new ArgumentException(Resources.VerifyTCalDataStringNotInitialized, field.Name);
                    }
                    else if (field.FieldType == typeof(float[,]))
                    {
                        var array = iiAccessor.GetObjectField(field.Name, dataObj,
                            BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance |
                            BindingFlags.GetField) as float[,];
                        // A null 2-D or double array passes; only an allocated but empty one is
                        // rejected.
                        if (array!=null && array.Length == 0)
                            throw new ArgumentException(Resources.DataArrayHasNotBeenInitialized, field.Name);
                    }
                    else if (field.FieldType == typeof(double[]))
                    {
                        var array = (double[])iiAccessor.GetObjectField(field.Name, dataObj,
                            BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance |
                            BindingFlags.GetField);
                        if (array != null && array.Length == 0)
                            throw new ArgumentException(Resources.DataArrayHasNotBeenInitialized, field.Name);
                    }
                    else if (field.FieldType == typeof(float[]))
                    {
                        var array = (float[])iiAccessor.GetObjectField(field.Name, dataObj,
                            BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance |
                            BindingFlags.GetField);
                        // One-dimensional float arrays are stricter: null is rejected as well as
                        // empty.
                        if (array == null || array.Length == 0)
                            throw new ArgumentException(Resources.DataArrayHasNotBeenInitialized, field.Name);
                    }
                    else if (field.FieldType.Name == "tempTableStruct")
                    {
                        object tempTable = iiAccessor.GetObjectField(field.Name, dataObj, BindingFlags.IgnoreCase | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
                        // A missing temperature table refuses the save by returning false, without
                        // raising an error.
                        if (tempTable == null)
                        {
                            return false;
                        }
                        float[, ,] tmp = (float[, ,])iiAccessor.GetObjectField("tempValues", tempTable);
                        string[,] tmp1 = (string[,])iiAccessor.GetObjectField("standardNames", tempTable);

                    }
                    else
                        throw new NotSupportedException(string.Format(
                            Resources.CalibrationAccessor_verifyCalData_The_data_type__0__is_not_supported_in_function_verifyCalData,
                            field.FieldType));
                }
            }
            return true;
        }

        static string saveCalibrationResultsToHistory(string instSerialNo, object calResults)
        {
            // An empty serial number throws here; the public caller catches that and returns an
            // empty string.
            if (string.IsNullOrEmpty(instSerialNo))
                throw new ArgumentException(Resources.InstSerialCannotBeEmptyOrNull, "instSerialNo");
            UniConnection conn = new UniConnection();
            try
            {
                conn = GetDBConnection(instSerialNo);

                // The insert goes into the table named by CalibrationTableName, using only the
                // fields that match its columns.
                UniCommand insertCmd = createInsertCommand(calResults, conn);
                insertCmd.ExecuteNonQuery();
                conn.Close();
                // On success the object's own calibrationguid field is returned, so the GUID has
                // to be set before saving.
                return getCalDataObjectValue("calibrationguid", calResults) as string;
            }
            catch (UniException ex)
            {

                // Database errors and all other errors are logged without a dialog under separate
                // codes, and both end in the empty-string result below. The public caller also
                // catches any exception that escapes from here.
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1027, Resources.CalibrationAccessor_saveCalibrationResultsToHistory_Database_Access_Error + ex.Message, ex, false);
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1028, Resources.CalibrationAccessor_saveCalibrationResultsToHistory_Database_Access_Error + ex.Message, ex, false);
            }
            finally
            {
                conn.Close();
            }

            return "";
        }

        static Type getCalDataTypeByCalTypeID(string calTypeID)
        {
            // Scans every loaded assembly and takes the first whose SupportedInstrumentTypeName
            // attribute equals the accessor's instrument type, using an ordinal comparison.
            // Calibration classes are resolved only from that assembly.
            var retType = default(Type);
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            string strInstType = CalAccessor.Startup.InstType;
            Assembly foundAssembly = null;
            foreach (Assembly assembly in assemblies)
            {
                var attr = assembly.GetCustomAttribute<CalroVex.Thermal.Discovery.ThermalGeneral.SupportedInstrumentTypeName>();
                string instTypeName = attr?.InstrumentTypeName;

                if (string.Equals(instTypeName, strInstType, StringComparison.Ordinal))
                {
                    foundAssembly = assembly;
                    break;
                }
            }
            if (foundAssembly == null)
                return null; // No matching assembly found

            // Type IDs without a case here, such as the SA IDs, leave retType null.
            // Assembly.GetType also returns null when the named class is not in the found
            // assembly.
            switch (calTypeID)
            {
                case StdHCCal:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGDSC.Calibrations.dbStdHCCalData");
                    break;
                case RevHCCal:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGDSC.Calibrations.dbRevHCCalData");
                    break;
                case KCellCal:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGDSC.Calibrations.dbKCellCalData");
                    break;
                case TempCal:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGDSC.Calibrations.dbTempCalData");
                    break;
                case T1Cal:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGDSC.Calibrations.dbT1CalData");
                    break;
                case TZeroCal:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGDSC.Calibrations.dbTZeroCalData");
                    break;
                case TGACuriePtCal:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGTGA.Calibrations.dbCuriePtCalData");
                    break;
                case TGAWeightCal:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGTGA.Calibrations.dbWeightCalData");
                    break;
                case SDTWeight:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGSDT.Calibrations.dbSDTWeightCalData");
                    break;
                case SDTKCell:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGSDT.Calibrations.dbSDTKCellCalData");
                    break;
                case SDTTemperature:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGSDT.Calibrations.dbSDTTempCalData");
                    break;
                case SDTHeatFlow:
                    retType = foundAssembly.GetType("CalroVex.ElsaFen.NGSDT.Calibrations.dbSDTHeatFlowCalData");
                    break;
            }
            return retType;
        }

        static string getLatestTZeroCalGuid(UniConnection connInst)
        {
            string guid = null;
            if (CalAccessor == null)
            {
                return null;
            }
            // The TZero type ID is written into the SQL text, while the serial number is passed as
            // a parameter. Sorting by datetime descending with limit 1 selects the newest visible
            // TZero row.
            string sql = string.Format("select calibrationguid from {0} where hide = false and calibrationtype = '{1}' order by datetime desc limit 1",
                                       CalibrationTableName,
                                       TZeroCal);
            object[] sqlParams = new object[0];
            if (TableHasInstSerialNo)
            {
                sql = string.Format("select calibrationguid from {0} where hide = false and instrumentserialnumber = ? and calibrationtype = '{1}' order by datetime desc limit 1",
                                   CalibrationTableName,
                                   TZeroCal);
                sqlParams = new object[] { CalAccessor.Startup.InstSerial };
            }
            using (UniDataAdapter adapter = new UniDataAdapter(sql, connInst))
            {
                addQueryParameters(adapter.SelectCommand, sqlParams);
                DataTable table = new DataTable(CalibrationTableName);
                int rows = adapter.Fill(table);
                // Returns null when no TZero calibration exists, and callers pass that null on as
                // the GUID to filter by.
                if (rows == 1)
                    guid = table.Rows[0].ItemArray[0] as string;
            }
            return guid;
        }
        
        /// <summary>
        /// Result layout is one row per record: [i,0] GUID, [i,1] calibration type, [i,2] datetime
        /// text. The array order differs from the SELECT column order. The datetime text uses the
        /// current culture.
        /// </summary>
        static string[,] GetCalibrationSetIDsByTZeroCalGuid(bool linkedToTZeroCal, UniConnection ConnInst, string tzeroGuid)
        {
            if (CalAccessor == null)
            {
                return new string[0, 0];
            }
            // Sorting by type and then newest first puts the newest record of each type first
            // within its group, which GetLatestTZeroLinkedCalGuid relies on.
            string sql =
                string.Format(
                    @"select calibrationguid, datetime, calibrationtype from {0} 
                        where hide = false and tzeroguid = ? order by calibrationtype desc, datetime desc",
                    CalibrationTableName);
            object[] sqlParams = new object[] { tzeroGuid };
            if (TableHasInstSerialNo)
            {
                sql =
                string.Format(
                    @"select calibrationguid, datetime, calibrationtype from {0} 
                        where hide = false and tzeroguid = ? and instrumentserialnumber = ? order by calibrationtype desc, datetime desc",
                    CalibrationTableName);
                sqlParams = new object[] { tzeroGuid, CalAccessor.Startup.InstSerial };
            }
            // When not limited to linked records, temperature calibrations are included whatever
            // TZero GUID they reference. Grouping by all three selected columns collapses
            // identical rows.
            if (!linkedToTZeroCal)
            {
                sql =
                    string.Format(
                        @"select calibrationguid, datetime, calibrationtype from {1} 
                        where hide = false and tzeroguid = ? or calibrationtype = '{0}'
                        group by calibrationtype, datetime, calibrationguid 
                        order by calibrationtype desc, datetime desc",
                        TempCal,
                        CalibrationTableName);
                sqlParams = new object[] { tzeroGuid };
                if (TableHasInstSerialNo)
                {
                    sql =
                    string.Format(
                        @"select calibrationguid, datetime, calibrationtype from {1} 
                            where hide = false and instrumentserialnumber = ? and (tzeroguid = ? or calibrationtype = '{0}')
                            group by calibrationtype, datetime, calibrationguid 
                            order by calibrationtype desc, datetime desc",
                            TempCal,
                            CalibrationTableName);
                    // The parameter order follows the markers in the SQL: serial number first,
                    // then the TZero GUID.
                    sqlParams = new object[] { CalAccessor.Startup.InstSerial, tzeroGuid };
                }
            }
            UniDataAdapter adapter = new UniDataAdapter(sql, ConnInst);
            addQueryParameters(adapter.SelectCommand, sqlParams);
            DataTable table = new DataTable(CalibrationTableName);
            int rows = adapter.Fill(table);
            // No rows gives a 0x0 array, so callers iterating GetLength(0) do nothing.
            if (rows == 0)
                return new string[0, 0];

            string[,] calSetIDs = new string[rows, 3];
            for (int i = 0; i < rows; i++)
            {
                calSetIDs[i, 0] = table.Rows[i].ItemArray[0] as string;
                calSetIDs[i, 2] = table.Rows[i].ItemArray[1].ToString();
                calSetIDs[i, 1] = table.Rows[i].ItemArray[2] as string;
            }

            return calSetIDs;
        }
        /// <summary>
        /// Same layout and ordering as GetCalibrationSetIDsByTZeroCalGuid, but covering every
        /// visible record, filtered by serial number when the table has that column.
        /// </summary>
        static string[,] GetCalibrationSetIDs(UniConnection ConnInst)
        {
            if (CalAccessor == null)
            {
                return new string[0, 0];
            }
            string sql = string.Format("select calibrationguid, datetime, calibrationtype from {0} where hide = false order by calibrationtype desc, datetime desc", CalibrationTableName);
            object[] sqlParams = new object[0];
            if (TableHasInstSerialNo)
            {
                sql = string.Format("select calibrationguid, datetime, calibrationtype from {0} where hide = false and instrumentserialnumber = ? order by calibrationtype desc, datetime desc", CalibrationTableName);
                sqlParams = new object[] { CalAccessor.Startup.InstSerial };
            }
            UniDataAdapter adapter = new UniDataAdapter(sql, ConnInst);
            addQueryParameters(adapter.SelectCommand, sqlParams);
            DataTable table = new DataTable(CalibrationTableName);
            int rows = adapter.Fill(table);
            if (rows == 0)
                return new string[0, 0];

            string[,] calSetIDs = new string[rows, 3];
            for (int i = 0; i < rows; i++)
            {
                calSetIDs[i, 0] = table.Rows[i].ItemArray[0] as string;
                calSetIDs[i, 2] = table.Rows[i].ItemArray[1].ToString();
                calSetIDs[i, 1] = table.Rows[i].ItemArray[2] as string;
            }

            return calSetIDs;
        }

        /// <summary>
        /// Save calibration results to the database of the selected instrument.
        /// </summary>
        /// <param name="instSerialNo"></param>
        /// <param name="calResults"></param>
        /// <param name="applyNow"></param>
        /// <returns>The calibration guid</returns>
        public static string SaveCalibrationResultsToHistory<T>(string instSerialNo, T calResults, bool applyNow)
        {
            if (CalAccessor == null)
            {
                return string.Empty;
            }
            try
            {
                if (!verifyCalData(instSerialNo, calResults))
                    return string.Empty;
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1028, "SaveCalibrationResultsToHistory: " + ex.Message, ex, false);
                return string.Empty;
            }
            if (TAXmlRpcProxyBase.ConnectErrorCloseApp)
                return string.Empty;
            string guid;
            try
            {
                guid = saveCalibrationResultsToHistory(instSerialNo, calResults);
            }
            catch (Exception)
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(guid))
                return string.Empty;

            if (applyNow && !string.IsNullOrEmpty(guid))
            {
                // applyNow reads the instrument's loaded set and works out the slot from the full
                // class name of T. GetIndexByCalType throws NotSupportedException for an unknown
                // type, and that is not caught here.
                string[] calSet = GetCalibrationSetFromInstrument();
                int calIndex = GetIndexByCalType(typeof(T).ToString(), CalAccessor.Startup.InstType);
                // The slot must be in range, and a slot holding the literal
                // "Common.Strings.CalGuidLatest" is left unchanged. A TGA weight calibration gets
                // index -1 and so changes no slot.
                if (calSet != null && calIndex >= 0 && calIndex < calSet.Length && calSet[calIndex] != "Common.Strings.CalGuidLatest")
                {
                    if (CalAccessor.Startup.InstType == "NGDSC")
                    {
                        iiAccessor designAccess = iiAccessor.GetInstAccessor(null);
                        // The TZero GUID currently in use on the instrument is compared with the
                        // tzeroguid stored in the saved results.
                        string tzeroguid = ((TAStringSet)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Calibration.TzeroCalibration.TzeroCalGUID", typeof(TAStringSet), designAccess.Startup, new object[] { TACommandType.TestMethod })).value;
                        string tzeroguid1 = iiAccessor.GetObjectField("tzeroguid", calResults, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField) as string;
                        if (typeof(T).ToString().ToLower().Contains("tzero"))
                        {
                            // A slot is replaced when it is a non-TZero slot whose TZero GUID
                            // matches the instrument's, or when it is slot 0 and the GUID differs.
                            // For example, a temperature result at slot 1 with a matching
                            // tzeroguid replaces slot 1.
                            if (!string.IsNullOrEmpty(tzeroguid1) && ((calIndex > 0 && tzeroguid1 == tzeroguid) || (calIndex == 0 && tzeroguid1 != tzeroguid)))
                            {
                                calSet[calIndex] = guid;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(tzeroguid1) && ((calIndex > 0 && tzeroguid1 == tzeroguid) || (calIndex == 0 && tzeroguid1 != tzeroguid)))
                            {
                                calSet[calIndex] = guid;
                            }
                            // A mismatched TZero GUID leaves the slot unchanged and warns the
                            // user, except for KCell results while tempAndKcell is set.
                            if (tzeroguid1 != tzeroguid)
                            {
                                if (!tempAndKcell)
                                    TAMessageBox.Show(MainApp.App.MainForm, Resources.Warning, Resources.FailApplyCal_IncorrectTzero,
                                       MessageBoxIcon.Warning);
                                else if (!typeof(T).ToString().ToLower().Contains("kcell"))
                                    TAMessageBox.Show(MainApp.App.MainForm, Resources.Warning, Resources.FailApplyCal_IncorrectTzero,
                                       MessageBoxIcon.Warning);
                            }
                        }
                    }
                    else if (calIndex >= 0 && calIndex < calSet.Length)
                        calSet[calIndex] = guid;
                }
                // The set is sent back whenever applyNow is set, including when no slot was
                // changed.
                SetCalibrationSetToInstrument(calSet);
            }
            // Raised for every successful save, whether or not the set was applied.
            if (newCalSetSaved != null)
                newCalSetSaved(calResults, EventArgs.Empty);
            return guid;
        }

        /// <summary>
        /// Maps a calibration class's full name to its slot in the instrument's calibration set. A
        /// type not listed for NGDSC, NGTGA or NGSDT throws NotSupportedException. Any other
        /// instrument type returns -1.
        /// </summary>
        public static int GetIndexByCalType(string calType, [Localizable(false)]string instType)
        {
            int calIndex = -1;
            if (instType == "NGDSC")
            {
                switch (calType)
                {
                    case "CalroVex.ElsaFen.NGDSC.Calibrations.dbTZeroCalData":
                        calIndex = 0;
                        break;
                    case "CalroVex.ElsaFen.NGDSC.Calibrations.dbTempCalData":
                        calIndex = 1;
                        break;
                    case "CalroVex.ElsaFen.NGDSC.Calibrations.dbStdHCCalData":
                        calIndex = 2;
                        break;
                    case "CalroVex.ElsaFen.NGDSC.Calibrations.dbRevHCCalData":
                        calIndex = 3;
                        break;
                    case "CalroVex.ElsaFen.NGDSC.Calibrations.dbKCellCalData":
                        calIndex = 4;
                        break;
                    default:
                        throw new NotSupportedException(string.Format(Resources.CalibrationAccessor_GetIndexByCalType_The_type_of_the_calibration__0__is_not_supported_, calType));
                }
            }
            else if (instType == "NGTGA")
            {
                switch (calType)
                {
                    case "CalroVex.ElsaFen.NGTGA.Calibrations.dbCuriePtCalData":
                        calIndex = 0;
                        break;
                    case "CalroVex.ElsaFen.NGTGA.Calibrations.dbWeightCalData":
                        calIndex = -1;//single weight cal in TGA doesn't have index
                        break;
                    default:
                        throw new NotSupportedException(string.Format(Resources.CalibrationAccessor_GetIndexByCalType_The_type_of_the_calibration__0__is_not_supported_, calType));
                }
            }
            else if (instType == "NGSDT")
            {
                switch (calType)
                {
                    case "CalroVex.ElsaFen.NGSDT.Calibrations.dbSDTWeightCalData":
                        calIndex = 0;
                        break;
                    case "CalroVex.ElsaFen.NGSDT.Calibrations.dbSDTTempCalData":
                        calIndex = 1;
                        break;
                    case "CalroVex.ElsaFen.NGSDT.Calibrations.dbSDTKCellCalData":
                        calIndex = 2;
                        break;
                    case "CalroVex.ElsaFen.NGSDT.Calibrations.dbSDTHeatFlowCalData":
                        calIndex = 3;
                        break;
                    default:
                        throw new NotSupportedException(string.Format(Resources.CalibrationAccessor_GetIndexByCalType_The_type_of_the_calibration__0__is_not_supported_, calType));
                }
            }
            return calIndex;
        }

        /// <summary>
        /// Request calibration set from the calibration controller of the selected instrument.
        /// </summary>
        /// <returns>The calibration set loaded by the calibration controller, an empty array means not successful</returns>
        public static string[] GetCalibrationSetFromInstrument()
        {
            string[] calSet = new string[0];
            try
            {
                iiAccessor designAccess = iiAccessor.GetInstAccessor(null);
                // Reads the loaded set by sending TestMethod with an empty array. On an XML-RPC
                // failure the user is notified with a dialog and an empty array is returned.
                calSet = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Calibration.CalibrationLoaded", typeof(string[]),
                    designAccess.Startup, new object[] { TACommandType.TestMethod, new string[0] }));
            }
            catch (TAXmlRpcException ex)
            {
                string messageKey = string.Format(Resources.CalibrationAccessor_GetCalibrationSetFromInstrument_Request_calibration_set_from_instrument_has_faled_with_the_error___0_, ex.Message);
                MainAppNotify.NotifyDialog(NotificationLevel.error, 1085, messageKey, ex, false, false);
            }
            return calSet;
        }

        public static string[] SetCalibrationSetToInstrument(string[] calSetGuids)
        {
            string[] calSet = new string[0];
            try
            {
                iiAccessor designAccess = iiAccessor.GetInstAccessor(null);
                // Writes the set using the same remote method with the Start command and the GUID
                // array. The instrument's reply is returned, or an empty array on failure.
                calSet = CastTo<string[]>.From(TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Calibration.CalibrationLoaded", typeof(string[]),
                    designAccess.Startup, new object[] { TACommandType.Start, calSetGuids }));
            }
            catch (TAXmlRpcException ex)
            {
                string messageKey = string.Format(Resources.CalibrationAccessor_SetCalibrationSetToInstrument_Set_calibration_set_to_instrument_has_faled_with_the_error___0_, ex.Message);
                MainAppNotify.NotifyDialog(NotificationLevel.error, 1086, messageKey, ex, false, false);
            }
            return calSet;
        }

        public static T GetCalibrationResultsFromHistory<T>(string instSerialNo, string calGuid)
        {
            // The cast throws InvalidCastException if the stored type differs from T. If T is a
            // value type, a null result (record not found or not decodable) makes it throw as
            // well.
            T calResults = (T)GetCalibrationResultsFromHistory(instSerialNo, calGuid);
            return calResults;
        }

        public static object GetCalibrationResultsFromHistory(string instSerialNo, string calGuid)
        {
            try
            {
                UniConnection conn = GetDBConnection(instSerialNo);
                string sql = string.Format("Select * from {0} where hide = false and calibrationguid=?", CalibrationTableName);
                object[] sqlParams = new object[] { calGuid };
                // For NGTGA, a key that is not a GUID is read as DateTime ticks. These are the
                // keys GetCalibrationGuidsByType produces for TGA weight records, which are looked
                // up by time in tgaweightcalibration.
                if (Guid.TryParse(calGuid, out Guid result) == false && iiAccessor.GetInstAccessor(null).Startup.InstType == "NGTGA")
                {
                    if (!long.TryParse(calGuid, out long ticks))
                    {
                        return null;
                    }
                    DateTime dtmin = new DateTime(ticks);
                    // 1000 * 10000 ticks is 10,000,000 ticks, which is one second. The
                    // invariant-culture text drops fractions of a second, so a row stamped at
                    // hh:mm:05.5 gives the bounds hh:mm:05 and hh:mm:06, and it matches.
                    DateTime dtmax = dtmin + new TimeSpan(1000 * 10000);
                    string dtmins = dtmin.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    string dtmaxs = dtmax.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    sql = string.Format("Select * from tgaweightcalibration where datetime>'{0}' AND datetime < '{1}'", dtmins, dtmaxs);
                    sqlParams = new object[0];
                    if (TableHasInstSerialNo)
                    {
                        sql = string.Format("Select * from tgaweightcalibration where datetime>'{0}' AND datetime < '{1}' and instrumentserialnumber = ?",
                            dtmins, dtmaxs);
                        sqlParams = new object[] { instSerialNo };
                    }
                }
                DataTable table = new DataTable("calibration");
                try
                {
                    UniDataAdapter adapter = new UniDataAdapter(sql, conn);
                    addQueryParameters(adapter.SelectCommand, sqlParams);
                    int rows = adapter.Fill(table);
                    if (rows != 0)
                    {

                        // Only the first returned row is used. Its calibrationtype value selects
                        // the data class to build, and null is returned when the type is unknown
                        // or decoding fails.
                        int index = table.Columns.IndexOf("calibrationtype");
                        string type = table.Rows[0].ItemArray[index] as string;
                        return createCalDataObjectFromADataRow(table.Rows[0], getCalDataTypeByCalTypeID(type));
                    }
                }
                catch (UniException ex)
                {
                    // A lost connection shows a dialog, closes the main form and ends with a null
                    // result. Other database errors are rethrown.
                    if (ex.ErrorCode == -2147467259) // UniError.CantConnectToServer
                    {
                        TAMessageBox.Show(MainApp.App.MainForm, Resources.DBLostConnectionTitle,
                                         Resources.DBLostConnectionContent, MessageBoxIcon.Error);
                        MainApp.App.MainForm.Close();
                    }
                    else
                        throw;
                }
                finally
                {
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Every exception, including those rethrown above, is logged without a dialog and
                // then thrown again to the caller.
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1029, Resources.CalibrationAccessor_GetCalibrationResultsFromHistory_GetCalibrationResultsFromHistory__ + ex.Message, ex, false);
                throw;
            }
            return null;
        }

        public static string[,] GetCalibrationSetIDsFromHistory(string instSerialNo, string tzeroGuid, bool linkedToTZeroCal)
        {
            UniConnection conn = null;
            try
            {
                conn = GetDBConnection(instSerialNo);
                // With no TZero GUID given, the newest TZero record's GUID is looked up first, and
                // that GUID is used for filtering.
                if (string.IsNullOrEmpty(tzeroGuid))
                    tzeroGuid = getLatestTZeroCalGuid(conn);
                string[,] calSetIDs = GetCalibrationSetIDsByTZeroCalGuid(linkedToTZeroCal, conn, tzeroGuid);
                conn.Close();
                return calSetIDs;
            }
            catch (Exception ex)
            {
                // Unlike the single-argument overload, errors here are logged and then rethrown.
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1030, Resources.CalibrationAccessor_GetCalibrationSetIDsFromHistory_GetCalibrationSetIDsFromHistory__ + ex.Message, ex, false);
                throw;
            }
            finally
            {
                conn?.Close();
            }
        }

        /// <summary>
        /// Errors are logged and swallowed, so failure and an empty history both return a 0x0
        /// array.
        /// </summary>
        public static string[,] GetCalibrationSetIDsFromHistory(string instSerialNo)
        {
            UniConnection conn = null;
            var calSetIds = new string[0, 0];
            try
            {
                conn = GetDBConnection(instSerialNo);
                string[,] tmp = GetCalibrationSetIDs(conn);
                conn.Close();
                calSetIds = tmp;
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1030, Resources.CalibrationAccessor_GetCalibrationSetIDsFromHistory_GetCalibrationSetIDsFromHistory__ + ex.Message, ex, false);
            }
            finally
            {
                conn?.Close();
            }
            return calSetIds;
        }

        /// <summary>
        /// Returns "" on error and null when no TZero record exists.
        /// </summary>
        public static string GetLatestTZeroGuid(string instSerialNo)
        {
            UniConnection conn = null;
            string tzeroGuid = string.Empty;
            try
            {
                conn = GetDBConnection(instSerialNo);
                tzeroGuid = getLatestTZeroCalGuid(conn);
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1031, "GetLatestTZeroGuid: " + ex.Message, ex, false);
            }
            finally
            {
                conn?.Close();
            }
            return tzeroGuid;
        }

        public static string GetLatestTZeroLinkedCalGuid(string instSerialNo, string calType, string tzeroGuid)
        {
            UniConnection conn = null;
            string latestCalGuid = "";
            try
            {
                conn = GetDBConnection(instSerialNo);
                // Rows arrive sorted by type and then newest first, so the first row whose type
                // matches is the newest linked record of that type. If none matches, "" is
                // returned.
                string[,] calSetIDs = GetCalibrationSetIDsByTZeroCalGuid(true, conn, tzeroGuid);
                for (int i = 0; i < calSetIDs.GetLength(0); i++)
                {
                    if (calSetIDs[i, 1] == calType)
                    {
                        latestCalGuid = calSetIDs[i, 0];
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1032, "GetLatestTZeroLinkedCalGuid: " + ex.Message, ex, false);
            }
            finally
            {
                conn?.Close();
            }
            return latestCalGuid;
        }

        public static string GetLatestCalGuid(string instSerialNo, string calType)
        {
            UniConnection conn = null;
            string latestCalGuid = "";
            try
            {
                conn = GetDBConnection(instSerialNo);
                // Same first-match search over all visible records, giving the newest GUID of
                // calType regardless of its TZero link.
                string[,] calSetIDs = GetCalibrationSetIDs(conn);
                for (int i = 0; i < calSetIDs.GetLength(0); i++)
                {
                    if (calSetIDs[i, 1] == calType)
                    {
                        latestCalGuid = calSetIDs[i, 0];
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1033, "GetLatestCalGuid: " + ex.Message, ex, false);
            }
            finally
            {
                conn?.Close();
            }
            return latestCalGuid;
        }

        public static object[] GetCalibrationSetObjectsFromHistory(string instSerialNo, string tzeroGuid, bool linkedToTzeroCal)
        {
            // Errors in reading the ID list propagate, because that overload rethrows.
            string[,] calSetIDs = GetCalibrationSetIDsFromHistory(instSerialNo, tzeroGuid, linkedToTzeroCal);
            object[] calObjs = new object[calSetIDs.GetLength(0)];
            for (int i = 0; i < calObjs.Length; i++)
            {
                // Each record is loaded separately over its own connection. An entry is null when
                // its type is unknown or its row cannot be decoded.
                calObjs[i] = GetCalibrationResultsFromHistory(instSerialNo, calSetIDs[i, 0]);
            }

            return calObjs;
        }

        public static object[] GetCalibrationSetObjectsFromHistory(string instSerialNo)
        {
            // An ID-list failure yields an empty array here, not an exception. Loading the
            // individual records can still throw.
            string[,] calSetIDs = GetCalibrationSetIDsFromHistory(instSerialNo);
            object[] calObjs = new object[calSetIDs.GetLength(0)];
            for (int i = 0; i < calObjs.Length; i++)
            {
                calObjs[i] = GetCalibrationResultsFromHistory(instSerialNo, calSetIDs[i, 0]);
            }

            return calObjs;
        }

        /// <summary>
        /// Get a sorted calibration guids list by time sames the calibration type.
        /// </summary>
        /// <param name="instSerialNo"></param>
        /// <param name="calType">Calibration type</param>
        /// <param name="tzeroGuid"></param>
        /// <returns>A sorted calibration guid list</returns>
        public static string[,] GetCalibrationGuidsByType(string instSerialNo, string calType, string tzeroGuid, string additionalFilter = null)
        {
            // Every type except TZero needs a TZero GUID, so without one an empty [0,3] array is
            // returned and no query runs.
            if (calType != TZeroCal && string.IsNullOrEmpty(tzeroGuid))
                return new string[0, 3];
            var calGuids = new string[0, 3];
            UniConnection conn = null;
            try
            {
                conn = GetDBConnection(instSerialNo);
                if (conn == null)
                    return calGuids;
                string sql = string.Format(@"select calibrationguid, datetime, name from {0} 
                        where hide = false and calibrationtype = ? order by datetime desc", CalibrationTableName);
                object[] sqlParams = new object[] { calType };
                if (TableHasInstSerialNo)
                {
                    sql = string.Format(@"select calibrationguid, datetime, name from {0} 
                        where hide = false and calibrationtype = ? and instrumentserialnumber = ? order by datetime desc",
                        CalibrationTableName);
                    sqlParams = new object[] { calType, instSerialNo };
                }
                // When a TZero GUID is given, this query replaces the serial-filtered one, and the
                // filter is by type and TZero GUID only.
                if (!string.IsNullOrEmpty(tzeroGuid))
                {
                    sql = string.Format(@"select calibrationguid, datetime, name from {0} 
                        where hide = false and calibrationtype = ? and tzeroguid = ? order by datetime desc", CalibrationTableName);
                    sqlParams = new object[] { calType, tzeroGuid };
                }
                UniDataAdapter adapter = new UniDataAdapter(sql, conn);
                addQueryParameters(adapter.SelectCommand, sqlParams);
                DataTable table = new DataTable(CalibrationTableName);
                int rows = adapter.Fill(table);
                if (rows > 0)
                {
                    calGuids = new string[rows, 3];
                    for (int i = 0; i < rows; i++)
                    {
                        calGuids[i, 0] = table.Rows[i].ItemArray[0] as string;
                        // Column 1 holds the short date, " - ", and the long time, both in the
                        // current culture. Column 2 holds the record's name.
                        calGuids[i, 1] = ((DateTime)table.Rows[i].ItemArray[1]).ToShortDateString() + " - " + ((DateTime)table.Rows[i].ItemArray[1]).ToLongTimeString();
                        calGuids[i, 2] = table.Rows[i].ItemArray[2] as string;
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1034, "GetCalibrationGuidsByType: " + ex.Message, ex, false);
            }
            finally
            {
                conn?.Close();
            }
            return calGuids;
        }

        /// <summary>
        /// Runs the given SQL against the database of the current instrument accessor's serial
        /// number. It returns the affected row count, or 0 when there is no accessor or startup
        /// data.
        /// </summary>
        public static int DeleteCalibrationRecord(string sql)
        {
            iiAccessor designAccess = iiAccessor.GetInstAccessor(null);
            if (designAccess != null)
            {
                if (designAccess.Startup != null)
                {
                    UniConnection conn = GetDBConnection(designAccess.Startup.InstSerial);
                    UniCommand cmd = new UniCommand(sql, conn);
                    // The connection is opened only if it is not already open, then closed after
                    // the statement has run.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    int rowresult = cmd.ExecuteNonQuery();
                    conn.Close();
                    return rowresult;
                }
            }
            return 0;
        }

        /// <summary>
        /// Get a sorted calibration guids list by time sames the calibration type.
        /// </summary>
        /// <param name="instSerialNo"></param>
        /// <param name="calType">Calibration type</param>
        /// <returns>A sorted calibration guid list</returns>
        public static string[,] GetCalibrationGuidsByType(string instSerialNo, [Localizable(false)]string calType, string additionalFilter = null)
        {
            string[,] calGuids = new string[0, 3];
            UniConnection conn = null;
            try
            {
                conn = GetDBConnection(instSerialNo);
                if (conn == null)
                    return calGuids;
                string filter = " where hide = false and calibrationtype = ?";
                List<object> sqlParams = new List<object> { calType };
                if (TableHasInstSerialNo)
                {
                    filter += " and instrumentserialnumber = ?";
                    sqlParams.Add(instSerialNo);
                }
                // additionalFilter is used in one of two ways. Text containing the lowercase
                // "limit " is appended after ORDER BY, so " limit 5" gives "... order by datetime
                // desc limit 5". Any other text is added as an extra AND condition.
                if (!string.IsNullOrEmpty(additionalFilter) && (additionalFilter.IndexOf("limit ", StringComparison.Ordinal) < 0))
                    filter = filter + " and " + additionalFilter;
                string sql = string.Format(@"select calibrationguid, datetime, name from {1} {0} order by datetime desc", filter, CalibrationTableName);
                if (additionalFilter != null && (additionalFilter.IndexOf("limit ", StringComparison.Ordinal) >= 0))
                    sql = sql + additionalFilter;
                // TGA weight records come from tgaweightcalibration, with no hide filter. The
                // query selects datetime and description, and the filter is rebuilt with WHERE or
                // AND depending on whether the serial condition is present.
                if (calType == TGAWeightCal)
                {
                    filter = string.Empty;
                    sqlParams.Clear();
                    if (TableHasInstSerialNo)
                    {
                        filter = " where instrumentserialnumber = ?";
                        sqlParams.Add(instSerialNo);
                    }
                    if (!string.IsNullOrEmpty(additionalFilter) && (additionalFilter.IndexOf("limit ", StringComparison.Ordinal) < 0))
                        filter += !string.IsNullOrEmpty(filter) ? " and " + additionalFilter : " where " +additionalFilter;
                    sql = string.Format("select datetime, description from tgaweightcalibration {0} order by datetime desc", filter);
                    if (additionalFilter != null && (additionalFilter.IndexOf("limit ", StringComparison.Ordinal) >= 0))
                        sql = sql + additionalFilter;
                }
                UniDataAdapter adapter = new UniDataAdapter(sql, conn);
                addQueryParameters(adapter.SelectCommand, sqlParams);
                DataTable table = new DataTable("calibration");
                int rows = adapter.Fill(table);
                if (rows > 0)
                {
                    calGuids = new string[rows, 3];
                    for (int i = 0; i < rows; ++i)
                    {
                        if (calType == TGAWeightCal)
                        {
                            // The row's datetime ticks, written as an invariant string, stand in
                            // for the GUID. GetCalibrationResultsFromHistory parses them back for
                            // NGTGA.
                            calGuids[i, 0] = ((DateTime)table.Rows[i].ItemArray[0]).Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            calGuids[i, 1] = ((DateTime)table.Rows[i].ItemArray[0]).ToShortDateString() + " - " + ((DateTime)table.Rows[i].ItemArray[0]).ToLongTimeString();
                            calGuids[i, 2] = iiAccessor.GetInstString(table.Rows[i].ItemArray[1] as string, null);
                        }
                        else
                        {
                            calGuids[i, 0] = table.Rows[i].ItemArray[0] as string;
                            calGuids[i, 1] = ((DateTime)table.Rows[i].ItemArray[1]).ToShortDateString() + " - " + ((DateTime)table.Rows[i].ItemArray[1]).ToLongTimeString();
                            // The stored name is passed through iiAccessor.GetInstString before
                            // being shown in column 2.
                            calGuids[i, 2] = iiAccessor.GetInstString(table.Rows[i].ItemArray[2] as string, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged without a dialog, and the empty [0,3] array, or the one built
                // so far, is returned.
                MainAppNotify.NotifyNoDialog(NotificationLevel.error, 1034, "GetCalibrationGuidsByType: " + ex.Message, ex, false);
            }
            finally
            {
                conn?.Close();
            }
            return calGuids;
        }
    }
}
