// Stand-in for Devart.Data.Universal (Devart UniDAC, a provider-independent ADO.NET layer): the
// connection, command, parameter, reader, adapter and exception types the callers use. Each
// connection hands the work to a real ADO.NET provider chosen by the "Provider" key of its
// connection string: PostgreSQL goes to Npgsql, and "MS Access" / Jet OLE DB (the .sto cache
// files) to System.Data.OleDb of the .NET Framework, which works on Windows only; elsewhere
// opening such a connection fails with a UniException saying so.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using Npgsql;

namespace Devart.Data.Universal
{
    public enum UniDbType
    {
        Int,
        DateTime,
        Text,
        TimeStamp,
        BigInt,
        Double,
        Decimal,
        Boolean,
    }

    /// <summary>Errors of the universal provider; ErrorCode is the one of the provider error.</summary>
    public class UniException : DbException
    {
        public UniException(string message)
            : base(message)
        {
        }

        public UniException(string message, Exception innerException)
            : base(message, innerException)
        {
            if (innerException is System.Runtime.InteropServices.ExternalException external)
                HResult = external.ErrorCode;
        }
    }

    internal enum UniProvider
    {
        PostgreSql,
        Access,
    }

    public class UniConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private DbConnection _inner;
        private UniProvider _provider;
        private string _providerConnectionString;
        private string _dataSource = string.Empty;
        private string _database = string.Empty;

        public UniConnection()
        {
        }

        public UniConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                if (State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                _connectionString = value ?? string.Empty;
                _inner?.Dispose();
                _inner = null;
                Parse();
            }
        }

        public override string DataSource => _dataSource;
        public override string Database => _database;
        public override string ServerVersion => Inner().ServerVersion;
        public override ConnectionState State => _inner?.State ?? ConnectionState.Closed;

        internal UniProvider Provider => _provider;

        public override void Open()
        {
            if (State == ConnectionState.Open)
                return;
            try
            {
                Inner().Open();
            }
            catch (Exception e)
            {
                string message = _provider == UniProvider.Access && Type.GetType("Mono.Runtime") != null
                    ? "Access databases (Jet OLE DB) can be opened on Windows only: " + e.Message
                    : e.Message;
                throw new UniException(message, e);
            }
        }

        public override void Close()
        {
            _inner?.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner().ChangeDatabase(databaseName);
            _database = databaseName;
        }

        public new UniCommand CreateCommand() => new UniCommand { Connection = this };

        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner().BeginTransaction(isolationLevel);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner?.Dispose();
                _inner = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>The connection of the provider that does the work.</summary>
        internal DbConnection Inner()
        {
            if (_inner == null)
            {
                if (_providerConnectionString == null)
                    throw new UniException("The connection string names no supported provider (PostgreSQL or MS Access).");
                _inner = _provider == UniProvider.PostgreSql
                    ? new NpgsqlConnection(_providerConnectionString)
                    : (DbConnection)new OleDbConnection(_providerConnectionString);
            }
            return _inner;
        }

        private void Parse()
        {
            _providerConnectionString = null;
            _dataSource = string.Empty;
            _database = string.Empty;
            if (_connectionString.Length == 0)
                return;
            var given = new DbConnectionStringBuilder { ConnectionString = _connectionString };
            string provider = Value(given, "provider") ?? string.Empty;
            if (provider.Equals("PostgreSQL", StringComparison.OrdinalIgnoreCase))
            {
                _provider = UniProvider.PostgreSql;
                var npgsql = new NpgsqlConnectionStringBuilder();
                string host = Value(given, "server", "host", "data source");
                if (host != null)
                    npgsql.Host = host;
                string port = Value(given, "port");
                if (port != null)
                    npgsql.Port = int.Parse(port);
                string user = Value(given, "user id", "userid", "uid", "user", "username");
                if (user != null)
                    npgsql.Username = user;
                string password = Value(given, "password", "pwd");
                if (password != null)
                    npgsql.Password = password;
                string database = Value(given, "database", "initial catalog");
                if (database != null)
                    npgsql.Database = database;
                string timeout = Value(given, "connection timeout", "connect timeout");
                if (timeout != null)
                    npgsql.Timeout = int.Parse(timeout);
                _providerConnectionString = npgsql.ConnectionString;
                _dataSource = host ?? string.Empty;
                _database = database ?? string.Empty;
            }
            else if (provider.Equals("MS Access", StringComparison.OrdinalIgnoreCase)
                  || provider.StartsWith("Microsoft.Jet.OLEDB", StringComparison.OrdinalIgnoreCase)
                  || provider.StartsWith("Microsoft.ACE.OLEDB", StringComparison.OrdinalIgnoreCase))
            {
                _provider = UniProvider.Access;
                // Parsed by the general builder: OleDb's own builder throws where OleDb is missing
                // (Mono), and an Access connection there fails at Open only.
                var oleDb = new DbConnectionStringBuilder { ConnectionString = _connectionString };
                if (provider.Equals("MS Access", StringComparison.OrdinalIgnoreCase))
                    oleDb["Provider"] = "Microsoft.Jet.OLEDB.4.0";
                _providerConnectionString = oleDb.ConnectionString;
                _dataSource = Value(oleDb, "data source") ?? string.Empty;
            }
        }

        private static string Value(DbConnectionStringBuilder builder, params string[] keys)
        {
            foreach (string key in keys)
            {
                if (builder.TryGetValue(key, out object value) && value != null)
                    return value.ToString().Trim();
            }
            return null;
        }
    }

    public class UniParameter : DbParameter
    {
        private UniDbType? _uniDbType;
        private DbType? _dbType;
        private string _name = string.Empty;
        private string _sourceColumn = string.Empty;

        public UniParameter()
        {
        }

        public UniParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public UniDbType UniDbType
        {
            get => _uniDbType ?? UniDbType.Text;
            set
            {
                _uniDbType = value;
                _dbType = ToDbType(value);
            }
        }

        public override DbType DbType
        {
            get => _dbType ?? DbType.String;
            set => _dbType = value;
        }

        internal bool HasDbType => _dbType.HasValue;

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get => _name;
            set => _name = value ?? string.Empty;
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get => _sourceColumn;
            set => _sourceColumn = value ?? string.Empty;
        }

        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            _dbType = null;
            _uniDbType = null;
        }

        private static DbType ToDbType(UniDbType type)
        {
            switch (type)
            {
                case UniDbType.Int:
                    return DbType.Int32;
                case UniDbType.DateTime:
                    return DbType.DateTime;
                case UniDbType.TimeStamp:
                    // A timestamp without time zone: Npgsql takes DbType.DateTime for one with it.
                    return DbType.DateTime2;
                case UniDbType.BigInt:
                    return DbType.Int64;
                case UniDbType.Double:
                    return DbType.Double;
                case UniDbType.Decimal:
                    return DbType.Decimal;
                case UniDbType.Boolean:
                    return DbType.Boolean;
                default:
                    return DbType.String;
            }
        }
    }

    public class UniParameterCollection : DbParameterCollection
    {
        private readonly List<UniParameter> _items = new List<UniParameter>();

        public new UniParameter this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public new UniParameter this[string parameterName]
        {
            get => _items[IndexOf(parameterName)];
            set => _items[IndexOf(parameterName)] = value;
        }

        public override int Count => _items.Count;
        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        public UniParameter Add(UniParameter parameter)
        {
            _items.Add(parameter ?? throw new ArgumentNullException(nameof(parameter)));
            return parameter;
        }

        public UniParameter Add(string parameterName, object value) => Add(new UniParameter(parameterName, value));

        public UniParameter AddWithValue(string parameterName, object value) => Add(new UniParameter(parameterName, value));

        public UniParameter Add(string parameterName, UniDbType dbType, int size, string sourceColumn)
        {
            return Add(new UniParameter { ParameterName = parameterName, UniDbType = dbType, Size = size, SourceColumn = sourceColumn });
        }

        public override int Add(object value)
        {
            Add(Cast(value));
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as UniParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf(value as UniParameter);

        public override int IndexOf(string parameterName)
        {
            string wanted = PlainName(parameterName);
            return _items.FindIndex(p => string.Equals(PlainName(p.ParameterName), wanted, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) => _items.Insert(index, Cast(value));
        public override void Remove(object value) => _items.Remove(value as UniParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);

        public override void RemoveAt(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index >= 0)
                _items.RemoveAt(index);
        }

        protected override DbParameter GetParameter(int index) => _items[index];

        protected override DbParameter GetParameter(string parameterName)
        {
            int index = IndexOf(parameterName);
            return index >= 0 ? _items[index] : null;
        }

        protected override void SetParameter(int index, DbParameter value) => _items[index] = Cast(value);

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
                throw new IndexOutOfRangeException("No parameter is named " + parameterName + ".");
            _items[index] = Cast(value);
        }

        /// <summary>Names are matched without their '@' or ':' marker.</summary>
        internal static string PlainName(string name) => (name ?? string.Empty).TrimStart('@', ':', '?');

        private static UniParameter Cast(object value)
        {
            return value as UniParameter ?? throw new InvalidCastException("Only UniParameter objects can be added.");
        }
    }

    public class UniCommand : DbCommand
    {
        private UniConnection _connection;
        private readonly UniParameterCollection _parameters = new UniParameterCollection();
        private string _commandText = string.Empty;

        public UniCommand()
        {
        }

        public UniCommand(string commandText)
        {
            CommandText = commandText;
        }

        public UniCommand(string commandText, UniConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText
        {
            get => _commandText;
            set => _commandText = value ?? string.Empty;
        }

        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.None;

        public new UniConnection Connection
        {
            get => _connection;
            set => _connection = value;
        }

        public new UniParameterCollection Parameters => _parameters;

        protected override DbConnection DbConnection
        {
            get => _connection;
            set => _connection = (UniConnection)value;
        }

        protected override DbParameterCollection DbParameterCollection => _parameters;
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => new UniParameter();

        public override int ExecuteNonQuery()
        {
            return Run(command => command.ExecuteNonQuery());
        }

        public override object ExecuteScalar()
        {
            return Run(command => command.ExecuteScalar());
        }

        public new UniDataReader ExecuteReader() => (UniDataReader)ExecuteDbDataReader(CommandBehavior.Default);

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            bool opened = OpenIfClosed();
            if (opened)
                behavior |= CommandBehavior.CloseConnection;
            try
            {
                // The provider command stays alive with its reader.
                DbCommand command = CreateProviderCommand();
                return new UniDataReader(Translate(() => command.ExecuteReader(behavior)));
            }
            catch
            {
                if (opened)
                    _connection.Close();
                throw;
            }
        }

        /// <summary>Runs the command on the provider, opening the connection for it when closed
        /// (and closing it again), as the data adapter does.</summary>
        private T Run<T>(Func<DbCommand, T> execute)
        {
            bool opened = OpenIfClosed();
            try
            {
                using (var command = CreateProviderCommand())
                {
                    T result = Translate(() => execute(command));
                    CopyOutputValues(command);
                    return result;
                }
            }
            finally
            {
                if (opened)
                    _connection.Close();
            }
        }

        private bool OpenIfClosed()
        {
            if (_connection == null)
                throw new InvalidOperationException("The command has no connection.");
            if (_connection.State != ConnectionState.Closed)
                return false;
            _connection.Open();
            return true;
        }

        /// <summary>PostgreSQL errors become UniExceptions; the OLE DB errors of Access stay as
        /// they are.</summary>
        private T Translate<T>(Func<T> execute)
        {
            try
            {
                return execute();
            }
            catch (NpgsqlException e)
            {
                throw new UniException(e.Message, e);
            }
        }

        private DbCommand CreateProviderCommand()
        {
            DbConnection inner = _connection.Inner();
            DbCommand command = inner.CreateCommand();
            command.CommandType = CommandType;
            command.CommandTimeout = CommandTimeout;
            if (DbTransaction != null)
                command.Transaction = DbTransaction;

            string text = CommandText;
            bool positional = _connection.Provider == UniProvider.PostgreSql && text.IndexOf('?') >= 0;
            if (positional)
                text = NumberPositionalMarkers(text);
            command.CommandText = text;

            for (int i = 0; i < _parameters.Count; i++)
            {
                UniParameter given = _parameters[i];
                DbParameter parameter = command.CreateParameter();
                if (_connection.Provider == UniProvider.PostgreSql)
                    parameter.ParameterName = positional ? "p" + (i + 1) : UniParameterCollection.PlainName(given.ParameterName);
                else
                    parameter.ParameterName = given.ParameterName;
                if (given.HasDbType)
                    parameter.DbType = given.DbType;
                parameter.Direction = given.Direction;
                if (given.Size > 0)
                    parameter.Size = given.Size;
                parameter.Value = given.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private void CopyOutputValues(DbCommand command)
        {
            for (int i = 0; i < _parameters.Count; i++)
            {
                if (_parameters[i].Direction != ParameterDirection.Input)
                    _parameters[i].Value = command.Parameters[i].Value;
            }
        }

        /// <summary>Turns the '?' markers outside quotes into @p1, @p2, ... in order.</summary>
        private static string NumberPositionalMarkers(string text)
        {
            var result = new StringBuilder(text.Length + 16);
            char quote = '\0';
            int number = 0;
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                    result.Append(c);
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                    result.Append(c);
                }
                else if (c == '?')
                {
                    result.Append("@p").Append(++number);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }

    /// <summary>Reads the rows of the provider's reader.</summary>
    public class UniDataReader : DbDataReader
    {
        private readonly DbDataReader _inner;

        internal UniDataReader(DbDataReader inner)
        {
            _inner = inner;
        }

        public override object this[int ordinal] => _inner[ordinal];
        public override object this[string name] => _inner[name];
        public override int Depth => _inner.Depth;
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;

        public override void Close() => _inner.Close();
        public override bool GetBoolean(int ordinal) => _inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => _inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => _inner.GetEnumerator();
        public override Type GetFieldType(int ordinal) => _inner.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => _inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
        public override DataTable GetSchemaTable() => _inner.GetSchemaTable();
        public override string GetString(int ordinal) => _inner.GetString(ordinal);
        public override object GetValue(int ordinal) => _inner.GetValue(ordinal);
        public override int GetValues(object[] values) => _inner.GetValues(values);
        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);
        public override bool NextResult() => _inner.NextResult();
        public override bool Read() => _inner.Read();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class UniDataAdapter : DbDataAdapter
    {
        public UniDataAdapter()
        {
        }

        public UniDataAdapter(UniCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public UniDataAdapter(string selectCommandText, UniConnection selectConnection)
        {
            SelectCommand = new UniCommand(selectCommandText, selectConnection);
        }

        public new UniCommand SelectCommand
        {
            get => (UniCommand)base.SelectCommand;
            set => base.SelectCommand = value;
        }

        public new UniCommand InsertCommand
        {
            get => (UniCommand)base.InsertCommand;
            set => base.InsertCommand = value;
        }

        public new UniCommand UpdateCommand
        {
            get => (UniCommand)base.UpdateCommand;
            set => base.UpdateCommand = value;
        }

        public new UniCommand DeleteCommand
        {
            get => (UniCommand)base.DeleteCommand;
            set => base.DeleteCommand = value;
        }
    }
}
