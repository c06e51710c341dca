using System.Text;
using Mono.Data.Sqlite;

/// <summary>
/// SQLite access for OperatDB. The constructor opens the connection ("URI=file:&lt;path&gt;") and
/// CloseSqlConnection closes it. Table and column names are the callers' own constants; every
/// value is bound as a command parameter.
/// </summary>
public class DbAccess
{
    private SqliteConnection _connection;

    public DbAccess(string connectionString)
    {
        _connection = new SqliteConnection(connectionString);
        _connection.Open();
    }

    public void CloseSqlConnection()
    {
        _connection.Close();
        _connection.Dispose();
    }

    private SqliteCommand CreateCommand(string sql, string[] values)
    {
        SqliteCommand command = _connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
        {
            command.Parameters.AddWithValue("@p" + i, values[i]);
        }
        return command;
    }

    /// <summary>
    /// UPDATE table SET cols[i] = values[i] WHERE whereCol = whereValue.
    /// </summary>
    public void UpdateInto(string table, string[] cols, string[] values, string whereCol, string whereValue)
    {
        StringBuilder sql = new StringBuilder("UPDATE " + table + " SET ");
        for (int i = 0; i < cols.Length; i++)
        {
            sql.Append(i > 0 ? ", " : "").Append(cols[i]).Append(" = @p" + i);
        }
        sql.Append(" WHERE " + whereCol + " = @p" + cols.Length);
        string[] parameters = new string[cols.Length + 1];
        values.CopyTo(parameters, 0);
        parameters[cols.Length] = whereValue;
        CreateCommand(sql.ToString(), parameters).ExecuteNonQuery();
    }

    /// <summary>
    /// DELETE FROM table WHERE cols[i] = values[i] for every i.
    /// </summary>
    public void Delete(string table, string[] cols, string[] values)
    {
        StringBuilder sql = new StringBuilder("DELETE FROM " + table + " WHERE ");
        for (int i = 0; i < cols.Length; i++)
        {
            sql.Append(i > 0 ? " AND " : "").Append(cols[i]).Append(" = @p" + i);
        }
        CreateCommand(sql.ToString(), values).ExecuteNonQuery();
    }

    /// <summary>
    /// INSERT INTO table (cols) VALUES (values); the other columns take their defaults.
    /// </summary>
    public void InsertIntoSpecific(string table, string[] cols, string[] values)
    {
        StringBuilder names = new StringBuilder();
        StringBuilder marks = new StringBuilder();
        for (int i = 0; i < cols.Length; i++)
        {
            names.Append(i > 0 ? ", " : "").Append(cols[i]);
            marks.Append(i > 0 ? ", " : "").Append("@p" + i);
        }
        CreateCommand("INSERT INTO " + table + " (" + names + ") VALUES (" + marks + ")", values).ExecuteNonQuery();
    }

    /// <summary>
    /// Every row of the table.
    /// </summary>
    public SqliteDataReader Select(string table)
    {
        return CreateCommand("SELECT * FROM " + table, new string[0]).ExecuteReader();
    }

    /// <summary>
    /// The rows whose col equals value.
    /// </summary>
    public SqliteDataReader Select(string table, string col, string value)
    {
        return CreateCommand("SELECT * FROM " + table + " WHERE " + col + " = @p0", new string[] { value }).ExecuteReader();
    }
}
