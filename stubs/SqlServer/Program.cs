// Stand-in for SQL Server: starts one shared SQLite database, runs a T-SQL script into it and
// serves it over TDS on 127.0.0.1 (see TdsSession.cs). Usage: SqlServer PORT SCRIPT.sql
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Program
{
    static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string path = Path.Combine(Path.GetTempPath(), "sqlserver-stand-in-" + Guid.NewGuid().ToString("N") + ".db");
        // Killed (SIGTERM/SIGINT): remove the database files, then exit as usual.
        using var onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, _ => Delete(path));
        using var onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, _ => Delete(path));
        try
        {
            // WAL lets a reader go on while another connection holds a write transaction;
            // the 30 s default command timeout makes a second writer wait instead of failing.
            string connectionString = "Data Source=" + path + ";Pooling=False";

            var setup = new Database(connectionString);
            setup.Run("PRAGMA journal_mode=WAL", null);
            foreach (string batch in Regex.Split(File.ReadAllText(args[1]), @"^[ \t]*go[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length > 0)
                    setup.Execute(batch, new Dictionary<string, object>());
            }

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                var session = new TdsSession(client, new Database(connectionString));
                new Thread(session.Serve) { IsBackground = true }.Start();
            }
        }
        catch
        {
            Delete(path); // the script or the port failed
            throw;
        }
    }

    static void Delete(string path)
    {
        foreach (string suffix in new[] { "", "-wal", "-shm" })
            File.Delete(path + suffix);
    }
}

/// <summary>One result of a statement: a row set (Names != null) or a count of changed rows.</summary>
sealed class Result
{
    public string[] Names;
    public string[] DeclaredTypes;
    public List<object[]> Rows = new List<object[]>();
    public int Count;
}

/// <summary>
/// One SQLite connection to the shared database. Runs T-SQL as SQLite SQL, except
/// CREATE PROCEDURE (remembered here) and EXEC of such a procedure (its body is run).
/// </summary>
sealed class Database : IDisposable
{
    sealed class Procedure
    {
        public string[] Parameters;
        public string Body;
    }

    const string Lead = @"^(?:\s+|--[^\n]*)*";
    static readonly Regex CreateProc = new Regex(Lead + @"create\s+proc(?:edure)?\s+([\w.\[\]]+)(.*?)\bas\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex Exec = new Regex(Lead + @"exec(?:ute)?\s+([\w.\[\]]+)(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex Argument = new Regex(@"N?'(?:[^']|'')*'|[^,\s][^,]*");
    static readonly Dictionary<string, Procedure> Procedures = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);

    readonly SqliteConnection connection;

    public Database(string connectionString)
    {
        connection = new SqliteConnection(connectionString);
        connection.Open();
    }

    public void Dispose() => connection.Dispose();

    /// <summary>Runs one T-SQL batch with the given parameter values (names with '@').</summary>
    public List<Result> Execute(string sql, Dictionary<string, object> values)
    {
        Match m = CreateProc.Match(sql);
        if (m.Success)
        {
            var procedure = new Procedure
            {
                Parameters = Regex.Matches(m.Groups[2].Value, @"@\w+").Select(p => p.Value).ToArray(),
                Body = m.Groups[3].Value,
            };
            lock (Procedures)
                Procedures[m.Groups[1].Value] = procedure;
            return new List<Result>();
        }
        m = Exec.Match(sql);
        if (m.Success)
        {
            Procedure procedure;
            lock (Procedures)
            {
                if (!Procedures.TryGetValue(m.Groups[1].Value, out procedure))
                    throw new InvalidOperationException("Could not find stored procedure '" + m.Groups[1].Value + "'.");
            }
            var lookup = new Dictionary<string, object>(values, StringComparer.OrdinalIgnoreCase);
            var arguments = Argument.Matches(m.Groups[2].Value).Select(a => a.Value.Trim()).ToList();
            var bound = new Dictionary<string, object>();
            for (int i = 0; i < procedure.Parameters.Length; i++)
                bound[procedure.Parameters[i]] = i < arguments.Count ? Literal(arguments[i], lookup) : null;
            return Run(procedure.Body, bound);
        }
        return Run(sql, values);
    }

    static object Literal(string text, Dictionary<string, object> values)
    {
        if (text.StartsWith("@"))
            return values.TryGetValue(text, out object value) ? value : throw new InvalidOperationException("Must declare the scalar variable \"" + text + "\".");
        if (text.StartsWith("N'", StringComparison.OrdinalIgnoreCase))
            text = text.Substring(1);
        if (text.StartsWith("'"))
            return text.Substring(1, text.Length - 2).Replace("''", "'");
        if (text.Equals("null", StringComparison.OrdinalIgnoreCase))
            return null;
        if (long.TryParse(text, out long whole))
            return whole;
        return double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Runs SQLite SQL (one or more statements); row sets first, then the count of changed rows if any.</summary>
    public List<Result> Run(string sql, Dictionary<string, object> values)
    {
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        if (values != null)
        {
            foreach (var pair in values)
                command.Parameters.AddWithValue(pair.Key, pair.Value ?? DBNull.Value);
        }
        var results = new List<Result>();
        using var reader = command.ExecuteReader();
        do
        {
            if (reader.FieldCount == 0)
                continue;
            var result = new Result { Names = new string[reader.FieldCount], DeclaredTypes = new string[reader.FieldCount] };
            for (int i = 0; i < reader.FieldCount; i++)
            {
                result.Names[i] = reader.GetName(i);
                result.DeclaredTypes[i] = reader.GetDataTypeName(i);
            }
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                    row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                result.Rows.Add(row);
            }
            results.Add(result);
        }
        while (reader.NextResult());
        if (reader.RecordsAffected >= 0)
            results.Add(new Result { Count = reader.RecordsAffected });
        return results;
    }
}
