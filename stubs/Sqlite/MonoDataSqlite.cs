// Stands in for Mono.Data.Sqlite (Unity's SQLite ADO.NET provider), handing on to Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;

namespace Mono.Data.Sqlite
{
    /// <summary>A connection to an SQLite file. Accepts the Mono form "URI=file:&lt;path&gt;".</summary>
    public class SqliteConnection : IDisposable
    {
        private static readonly object initLock = new object();
        private static bool nativeReady;

        internal readonly Microsoft.Data.Sqlite.SqliteConnection Inner;

        public SqliteConnection(string connectionString)
        {
            EnsureNative();
            Inner = new Microsoft.Data.Sqlite.SqliteConnection(Translate(connectionString));
        }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public SqliteCommand CreateCommand() { return new SqliteCommand(null, this); }

        public void Dispose() { Inner.Dispose(); }

        private static void EnsureNative()
        {
            lock (initLock)
            {
                if (nativeReady) return;
                SQLitePCL.Batteries_V2.Init();
                nativeReady = true;
            }
        }

        /// <summary>
        /// Turns a Mono connection string into a Microsoft.Data.Sqlite one: "URI=file:&lt;path&gt;" becomes
        /// "Data Source=&lt;path&gt;"; other keys (such as Mono's "Version=3") are dropped.
        /// </summary>
        internal static string Translate(string connectionString)
        {
            var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
            if (string.IsNullOrEmpty(connectionString)) return builder.ToString();
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0) continue;
                string key = part.Substring(0, eq).Trim().ToLowerInvariant();
                string value = part.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "uri":
                        builder.DataSource = PathFromUri(value);
                        break;
                }
            }
            return builder.ToString();
        }

        private static string PathFromUri(string uri)
        {
            if (uri.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return uri.Substring(5);
            return uri;
        }
    }

    /// <summary>A parameter of a command.</summary>
    public class SqliteParameter
    {
        public SqliteParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }
        public string ParameterName { get; }
        public object Value { get; }
    }

    /// <summary>The parameters of a command.</summary>
    public class SqliteParameterCollection
    {
        private readonly List<SqliteParameter> items = new List<SqliteParameter>();

        public SqliteParameter Add(SqliteParameter parameter) { items.Add(parameter); return parameter; }

        public SqliteParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqliteParameter(parameterName, value));
        }

        internal void CopyTo(Microsoft.Data.Sqlite.SqliteCommand command)
        {
            foreach (SqliteParameter p in items)
                command.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
        }
    }

    /// <summary>
    /// An SQL command on a connection. Each execution runs on a fresh Microsoft.Data.Sqlite command, so
    /// one command object can be given new text and run again while a reader it returned is still open.
    /// </summary>
    public class SqliteCommand : IDisposable
    {
        private readonly SqliteParameterCollection parameters = new SqliteParameterCollection();

        public SqliteCommand(string commandText, SqliteConnection connection) { CommandText = commandText; Connection = connection; }

        public string CommandText { get; set; }
        public SqliteConnection Connection { get; }
        public SqliteParameterCollection Parameters { get { return parameters; } }

        public SqliteDataReader ExecuteReader()
        {
            Microsoft.Data.Sqlite.SqliteCommand inner = Build();
            try
            {
                return new SqliteDataReader(inner, inner.ExecuteReader());
            }
            catch
            {
                inner.Dispose();
                throw;
            }
        }

        public int ExecuteNonQuery()
        {
            using (Microsoft.Data.Sqlite.SqliteCommand inner = Build()) return inner.ExecuteNonQuery();
        }

        /// <summary>
        /// Disposing does nothing in this stub, unlike Mono.Data.Sqlite, whose command releases its
        /// prepared statements when disposed; here each run's inner command is disposed by
        /// ExecuteNonQuery itself or by the returned reader's Close.
        /// </summary>
        public void Dispose() { }

        private Microsoft.Data.Sqlite.SqliteCommand Build()
        {
            if (Connection == null) throw new InvalidOperationException("SqliteCommand has no Connection.");
            Microsoft.Data.Sqlite.SqliteCommand inner = Connection.Inner.CreateCommand();
            inner.CommandText = CommandText ?? "";
            parameters.CopyTo(inner);
            return inner;
        }
    }

    /// <summary>Forward-only rows returned by SqliteCommand.ExecuteReader.</summary>
    public class SqliteDataReader : IDisposable
    {
        private readonly Microsoft.Data.Sqlite.SqliteCommand command;
        private readonly Microsoft.Data.Sqlite.SqliteDataReader inner;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteCommand command, Microsoft.Data.Sqlite.SqliteDataReader inner)
        {
            this.command = command;
            this.inner = inner;
        }

        /// <summary>
        /// Only Read, GetOrdinal, GetInt32, GetString, Close and Dispose are offered here, whereas
        /// Mono's reader also has members such as GetValue and FieldCount.
        /// </summary>
        public bool Read() { return inner.Read(); }

        public int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public int GetInt32(int ordinal) { return inner.GetInt32(ordinal); }
        public string GetString(int ordinal) { return inner.GetString(ordinal); }

        public void Close()
        {
            inner.Dispose();
            command.Dispose();
        }

        public void Dispose() { Close(); }
    }
}
