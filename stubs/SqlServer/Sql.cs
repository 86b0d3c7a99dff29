// Stand-in for Microsoft SQL Server: the SQLite side. T-SQL text is tokenized, rewritten only
// where SQLite differs ([names], dbo., N'', CREATE TABLE options, IDENTITY, a few functions),
// and run by SQLite. Results are typed from the declared column types kept in the SQLite schema.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

/// <summary>A token: K is w (word or number), s (string literal), q (quoted name), v (@variable), p (punctuation), r (raw text).</summary>
record struct Tok(char K, string Text, bool Space)
{
    public string Low => Text.ToLowerInvariant();
    public bool Is(string s) => (K == 'w' || K == 'p') && Text.Equals(s, StringComparison.OrdinalIgnoreCase);
    public bool IsName => K == 'w' || K == 'q';
}

static class Sql
{
    static bool WordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$';

    public static List<Tok> Tokenize(string s)
    {
        var list = new List<Tok>();
        bool sp = false;
        for (int i = 0; i < s.Length;)
        {
            char c = s[i];
            char n = i + 1 < s.Length ? s[i + 1] : '\0';
            if (char.IsWhiteSpace(c)) { sp = true; i++; continue; }
            if (c == '-' && n == '-') { while (i < s.Length && s[i] != '\n') i++; sp = true; continue; }
            if (c == '/' && n == '*') { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? s.Length : e + 2; sp = true; continue; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                int j = i + 1;
                while (true)
                {
                    if (j >= s.Length) throw new SqlErrorException(105, $"Unclosed quotation mark after the character string '{sb}'.");
                    if (s[j] == close) { if (j + 1 < s.Length && s[j + 1] == close) { sb.Append(close); j += 2; continue; } j++; break; }
                    sb.Append(s[j++]);
                }
                list.Add(new Tok(c == '\'' ? 's' : 'q', sb.ToString(), sp));
                i = j;
            }
            else if (c == '@' || WordChar(c))
            {
                int j = i + 1;
                while (j < s.Length && (WordChar(s[j]) || (s[j] == '@' && j == i + 1))) j++;
                list.Add(new Tok(c == '@' ? 'v' : 'w', s[i..j], sp));
                i = j;
            }
            else { list.Add(new Tok('p', c.ToString(), sp)); i++; }
            sp = false;
        }
        return list;
    }

    /// <summary>Splits a batch into statements at semicolons (strings and comments already tokenized away).</summary>
    public static List<List<Tok>> SplitStatements(string sql)
    {
        // Statements are cut only at semicolons, so two statements written without one between
        // them run as a single statement here. SQL Server finds their boundaries itself.
        var result = new List<List<Tok>> { new() };
        foreach (var t in Tokenize(sql))
            if (t.K == 'p' && t.Text == ";") result.Add(new());
            else result[^1].Add(t);
        result.RemoveAll(s => s.Count == 0);
        return result;
    }

    public static string Emit(IEnumerable<Tok> toks)
    {
        var sb = new StringBuilder();
        foreach (var t in toks)
        {
            if (sb.Length > 0 && t.Space) sb.Append(' ');
            sb.Append(t.K switch
            {
                's' => "'" + t.Text.Replace("'", "''") + "'",
                'q' => "\"" + t.Text.Replace("\"", "\"\"") + "\"",
                _ => t.Text,
            });
        }
        return sb.ToString();
    }

    public static Tok At(List<Tok> t, int i) => i >= 0 && i < t.Count ? t[i] : new Tok('e', "", false);

    /// <summary>T-SQL to SQLite, token by token.</summary>
    public static List<Tok> Rewrite(List<Tok> t, string curDb)
    {
        var o = new List<Tok>();
        bool carry = false;
        bool onMaster = curDb.Equals("master", StringComparison.OrdinalIgnoreCase);
        for (int i = 0; i < t.Count; i++)
        {
            var k = t[i];
            bool dotNext = At(t, i + 1).Is(".");
            bool afterDot = o.Count > 0 && o[^1].Is(".");
            string low = k.IsName ? k.Low : "";
            if (k.IsName && dotNext && (low == "dbo" || (!afterDot && (low == curDb.ToLowerInvariant() || (onMaster && low == "master")))))
            { carry |= k.Space; i++; continue; }                                   // [db].[dbo].name -> name
            if (k.Is(".") && afterDot) continue;                                    // master..x -> master.x
            if (k.K == 'w' && k.Text is "N" or "n" && At(t, i + 1).K == 's' && !At(t, i + 1).Space) { carry |= k.Space; continue; }
            // @@TRANCOUNT always reads 0, even inside a transaction. @@ROWCOUNT maps to changes(),
            // which counts only rows inserted, updated or deleted, not rows a SELECT returned,
            // unlike SQL Server.
            if (k.K == 'v' && k.Text.StartsWith("@@"))
                k = k with { K = 'r', Text = k.Low switch
                {
                    "@@identity" => "last_insert_rowid()",
                    "@@rowcount" => "changes()",
                    "@@version" => "('Microsoft SQL Server stand-in (SQLite ' || sqlite_version() || ')')",
                    "@@trancount" => "0",
                    _ => throw new SqlErrorException(137, $"Must declare the scalar variable \"{k.Text}\"."),
                } };
            // SQLite length counts trailing spaces, where SQL Server LEN ignores them, so LEN('ab
            // ') gives 4 here and 2 in SQL Server.
            if (k.K == 'w' && At(t, i + 1).Is("("))
                k = k with { Text = low switch { "isnull" => "ifnull", "len" => "length", "scope_identity" => "last_insert_rowid", _ => k.Text } };
            if (low == "information_schema" && dotNext && At(t, i + 2).IsName)
            {
                // Only INFORMATION_SCHEMA.TABLES exists here. Views that SQL Server provides, such
                // as COLUMNS, give error 208.
                if (At(t, i + 2).Low != "tables") throw new SqlErrorException(208, $"Invalid object name 'INFORMATION_SCHEMA.{At(t, i + 2).Text}'.");
                k = new Tok('r', $"(select '{curDb}' as TABLE_CATALOG, 'dbo' as TABLE_SCHEMA, name as TABLE_NAME, 'BASE TABLE' as TABLE_TYPE from main.sqlite_master where type='table' and name not like 'sqlite%')", k.Space);
                i += 2;
            }
            if (carry) { k = k with { Space = true }; carry = false; }
            o.Add(k);
        }
        return o;
    }

    /// <summary>Drops storage options SQLite has no use for: CLUSTERED, WITH (...), ON [PRIMARY], TEXTIMAGE_ON x.</summary>
    static List<Tok> Clean(List<Tok> t)
    {
        var o = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            string low = t[i].K == 'w' ? t[i].Low : "";
            if (low is "clustered" or "nonclustered") continue;
            if (low == "with" && At(t, i + 1).Is("(")) { i = Close(t, i + 1); continue; }
            if ((low == "textimage_on" || (low == "on" && o.Count > 0 && o[^1].Is(")"))) && At(t, i + 1).IsName
                && At(t, i + 1).Low is not ("delete" or "update" or "conflict")) { i++; continue; }
            o.Add(t[i]);
        }
        return o;
    }

    /// <summary>Index of the parenthesis closing the one at open.</summary>
    static int Close(List<Tok> t, int open)
    {
        int depth = 0;
        for (int i = open; i < t.Count; i++)
            if (t[i].Is("(")) depth++;
            else if (t[i].Is(")") && --depth == 0) return i;
        throw new SqlErrorException(102, "Incorrect syntax: unbalanced parentheses.");
    }

    /// <summary>Splits t[from..to) at commas outside parentheses.</summary>
    static List<List<Tok>> SplitTop(List<Tok> t, int from, int to)
    {
        var items = new List<List<Tok>> { new() };
        int depth = 0;
        for (int i = from; i < to; i++)
        {
            if (t[i].Is("(")) depth++;
            if (t[i].Is(")")) depth--;
            if (depth == 0 && t[i].Is(",")) items.Add(new());
            else items[^1].Add(t[i]);
        }
        return items;
    }

    /// <summary>
    /// CREATE TABLE in SQL Server form to SQLite. Declared types are kept as written (varchar(50),
    /// money, decimal(18, 2), datetime, bit ...) so results can be typed; character columns compare
    /// case-insensitively; an int IDENTITY primary key becomes INTEGER PRIMARY KEY AUTOINCREMENT.
    /// </summary>
    public static string CreateTable(List<Tok> t, out string table, out List<string> dateCols)
    {
        t = Clean(t);
        int open = t.FindIndex(x => x.Is("("));
        if (open < 3) throw new SqlErrorException(102, "Incorrect syntax near 'CREATE TABLE'.");
        table = t[open - 1].Text;
        var items = SplitTop(t, open + 1, Close(t, open));
        var cols = new List<(string name, string type, List<Tok> rest)>();
        var cons = new List<List<Tok>>();
        List<string> pk = null;
        string identity = null;
        dateCols = new List<string>();
        foreach (var it in items)
        {
            if (it.Count == 0) continue;
            if (it[0].K == 'w' && it[0].Low is "constraint" or "primary" or "unique" or "foreign" or "check")
            {
                int p = it.FindIndex(x => x.Is("primary"));
                if (p >= 0 && At(it, p + 2).Is("("))
                    pk = it.Skip(p + 3).TakeWhile(x => !x.Is(")")).Where(x => x.IsName && x.Low is not ("asc" or "desc")).Select(x => x.Text).ToList();
                cons.Add(it);
                continue;
            }
            // The type is kept only as text. SQLite enforces neither length nor type, so a
            // varchar(50) column takes a longer value that SQL Server would refuse as truncated.
            string type = At(it, 1).Text;
            int j = 2;
            if (At(it, 2).Is("(")) { int c = Close(it, 2); type += Emit(it.GetRange(2, c - 1)); j = c + 1; }
            var rest = it.Skip(j).ToList();
            int id = rest.FindIndex(x => x.Is("identity"));
            if (id >= 0)
            {
                identity = it[0].Text;
                // IDENTITY seed and increment are dropped, so numbering starts at 1 and steps by 1
                // whatever was declared. A column that is not the sole int primary key loses its
                // automatic numbering entirely.
                rest.RemoveRange(id, At(rest, id + 1).Is("(") ? Close(rest, id + 1) - id + 1 : 1);
            }
            string lt = type.ToLowerInvariant();
            if (lt.Contains("date")) dateCols.Add(it[0].Text);
            // NOCASE folds only ASCII letters, so 'Ä' and 'ä' still differ here, where a
            // case-insensitive SQL Server collation treats them as equal.
            if (lt.Contains("char") || lt.Contains("text")) rest.Insert(0, new Tok('r', "COLLATE NOCASE", true));
            cols.Add((it[0].Text, type, rest));
        }
        var defs = new List<string>();
        foreach (var (name, type, rest) in cols)
        {
            int inlinePk = rest.FindIndex(x => x.Is("primary"));
            bool rowid = name == identity && type.ToLowerInvariant().Contains("int") && (inlinePk >= 0 || (pk?.Count == 1 && pk[0].Equals(name, StringComparison.OrdinalIgnoreCase)));
            if (rowid)
            {
                if (inlinePk >= 0) rest.RemoveRange(inlinePk, At(rest, inlinePk + 1).Is("key") ? 2 : 1);
                else cons.RemoveAll(c => c.Any(x => x.Is("primary")));
                defs.Add($"\"{name}\" INTEGER PRIMARY KEY AUTOINCREMENT {Emit(rest)}");
            }
            else defs.Add($"\"{name}\" {type} {Emit(rest)}");
        }
        defs.AddRange(cons.Select(Emit));
        return $"CREATE TABLE \"{table}\" ({string.Join(", ", defs)})";
    }

    /// <summary>Top-level items of a SELECT list (for typing aggregate columns), or null.</summary>
    public static List<List<Tok>> SelectItems(List<Tok> t)
    {
        if (t.Count == 0 || !t[0].Is("select")) return null;
        int depth = 0, end = t.Count;
        for (int i = 1; i < t.Count; i++)
        {
            if (t[i].Is("(")) depth++;
            else if (t[i].Is(")")) depth--;
            else if (depth == 0 && t[i].Is("from")) { end = i; break; }
        }
        int start = At(t, 1).Is("distinct") || At(t, 1).Is("all") ? 2 : 1;
        return SplitTop(t, start, end);
    }

    /// <summary>For sum(x), min(x), max(x), avg(x): (function, table or null, column x); else null.</summary>
    public static (string fn, string table, string column)? AggregateOf(List<Tok> item)
    {
        if (!(At(item, 0).K == 'w' && At(item, 0).Low is "sum" or "min" or "max" or "avg" && At(item, 1).Is("("))) return null;
        int j = At(item, 2).Is("distinct") ? 3 : 2;
        string table = null;
        if (At(item, j + 1).Is(".")) { table = At(item, j).Text; j += 2; }
        if (!At(item, j).IsName || !At(item, j + 1).Is(")")) return null;
        return (At(item, 0).Low, table, At(item, j).Text);
    }
}

/// <summary>The databases: master.sqlite holds sysdatabases; each database is NAME.sqlite.</summary>
static class Catalog
{
    static string dir;
    static SqliteConnection master;
    static readonly object gate = new();

    public static string FileOf(string name) => Path.Combine(dir, name.ToLowerInvariant() + ".sqlite");

    public static void Init(string folder)
    {
        Batteries_V2.Init();
        dir = folder;
        Directory.CreateDirectory(dir);
        master = Open("master");
        Run("CREATE TABLE IF NOT EXISTS sysdatabases (name varchar(128) COLLATE NOCASE PRIMARY KEY, dbid int, crdate datetime, filename varchar(260))");
        Run("INSERT OR IGNORE INTO sysdatabases VALUES ('master', 1, $d, $f)", ("$d", Values.Now()), ("$f", FileOf("master")));
    }

    public static SqliteConnection Open(string name)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = FileOf(name), Pooling = false }.ToString());
        c.Open();
        // A locked database is waited on for at most 10 seconds before the statement fails,
        // reported as error 1222, whereas SQL Server waits without limit by default.
        raw.sqlite3_busy_timeout(c.Handle, 10000);
        using (var cmd = c.CreateCommand()) { cmd.CommandText = "PRAGMA journal_mode=WAL"; cmd.ExecuteNonQuery(); }
        return c;
    }

    static object Run(string sql, params (string, object)[] args)
    {
        using var cmd = master.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
        return cmd.ExecuteScalar();
    }

    /// <summary>The stored name of a database, found case-insensitively, or null.</summary>
    public static string Find(string name)
    {
        lock (gate) return Run("SELECT name FROM sysdatabases WHERE name = $n", ("$n", name)) as string;
    }

    public static void Create(string name)
    {
        if (!System.Text.RegularExpressions.Regex.IsMatch(name, @"^[\p{L}_][\p{L}\p{N}_@#$]*$"))
            throw new SqlErrorException(102, $"Incorrect syntax near '{name}'.");
        lock (gate)
        {
            if (Find(name) != null) throw new SqlErrorException(1801, $"Database '{name}' already exists. Choose a different database name.");
            foreach (var suffix in new[] { "", "-wal", "-shm" }) File.Delete(FileOf(name) + suffix);
            Open(name).Dispose();
            Run("INSERT INTO sysdatabases VALUES ($n, (SELECT max(dbid) + 1 FROM sysdatabases), $d, $f)", ("$n", name), ("$d", Values.Now()), ("$f", FileOf(name)));
        }
    }
}

/// <summary>One session's SQLite connection to its database.</summary>
sealed class Engine : IDisposable
{
    public readonly string Name;
    readonly SqliteConnection conn;
    readonly sqlite3 h;

    public Engine(string name)
    {
        Name = name;
        conn = Catalog.Open(name);
        h = conn.Handle;
        conn.CreateFunction<object, string>("sqlserver_datetime", v => v is null or DBNull ? null : Values.Canonical(v), true);
        conn.CreateFunction("getdate", Values.Now);
        if (!name.Equals("master", StringComparison.OrdinalIgnoreCase))
            Query($"ATTACH DATABASE '{Catalog.FileOf("master").Replace("'", "''")}' AS master", null);
    }

    public void Dispose() => conn.Dispose();
    public bool InTransaction => raw.sqlite3_get_autocommit(h) == 0;
    /// <summary>
    /// A second begin while a transaction is open fails in SQLite, whereas SQL Server nests it and
    /// raises the transaction count.
    /// </summary>
    public void Begin() => Query("BEGIN", null);
    public void Commit() { if (InTransaction) Query("COMMIT", null); }
    public void RollbackIfOpen() { if (InTransaction) Query("ROLLBACK", null); }

    SqlErrorException Error()
    {
        string msg = raw.sqlite3_errmsg(h).utf8_to_string();
        string Tail(string prefix) => msg[(msg.IndexOf(prefix, StringComparison.Ordinal) + prefix.Length)..].Trim();
        if (msg.StartsWith("no such table:")) return new(208, $"Invalid object name '{Tail(":")}'.");
        if (msg.StartsWith("no such column:")) return new(207, $"Invalid column name '{Tail(":")}'.");
        if (msg.Contains("already exists")) return new(2714, $"There is already an object named '{msg.Split(' ')[1].Trim('"')}' in the database.");
        if (msg.StartsWith("UNIQUE constraint failed")) return new(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key ({Tail("failed:")}).");
        if (msg.StartsWith("NOT NULL constraint failed")) return new(515, $"Cannot insert the value NULL into column '{Tail("failed:")}'; column does not allow nulls. INSERT fails.");
        if (msg.StartsWith("Conversion failed")) return new(msg.Contains("date") ? 241 : 245, msg);
        if (msg.Contains("syntax error")) return new(102, $"Incorrect syntax ({msg}).");
        if (msg.Contains("database is locked")) return new(1222, "Lock request time out period exceeded.");
        // Only the messages matched above get SQL Server error numbers. Every other SQLite error
        // surfaces as number 50000 with SQLite's own text.
        return new(50000, msg);
    }

    /// <summary>Runs one statement, returning its rows (null if it returns no columns).</summary>
    List<object[]> Query(string sql, Dictionary<string, object> prms, Action<sqlite3_stmt> describe = null)
    {
        if (raw.sqlite3_prepare_v2(h, sql, out sqlite3_stmt stmt, out string _) != raw.SQLITE_OK) throw Error();
        using (stmt)
        {
            if (stmt == null || stmt.IsInvalid) return null;
            for (int i = 1; i <= raw.sqlite3_bind_parameter_count(stmt); i++)
            {
                string name = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string() ?? "?";
                // Variables are bound only from RPC parameters, so any @name in a plain batch
                // gives error 137, where SQL Server would let the batch DECLARE it.
                if (prms == null || !prms.TryGetValue(name, out object v)) throw new SqlErrorException(137, $"Must declare the scalar variable \"{name}\".");
                Values.Bind(stmt, i, v);
            }
            int cols = raw.sqlite3_column_count(stmt);
            var rows = new List<object[]>();
            int rc;
            while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
            {
                var row = new object[cols];
                for (int c = 0; c < cols; c++)
                    row[c] = raw.sqlite3_column_type(stmt, c) switch
                    {
                        raw.SQLITE_INTEGER => raw.sqlite3_column_int64(stmt, c),
                        raw.SQLITE_FLOAT => raw.sqlite3_column_double(stmt, c),
                        raw.SQLITE_TEXT => raw.sqlite3_column_text(stmt, c).utf8_to_string(),
                        raw.SQLITE_BLOB => raw.sqlite3_column_blob(stmt, c).ToArray(),
                        _ => null,
                    };
                rows.Add(row);
            }
            if (rc != raw.SQLITE_DONE) throw Error();
            describe?.Invoke(stmt);
            return cols > 0 ? rows : null;
        }
    }

    /// <summary>
    /// Runs one T-SQL statement and writes its result set to w. Returns (0, 0) for statements
    /// without a count, (1, n) for INSERT/UPDATE/DELETE and (2, n) for n rows returned.
    /// </summary>
    public (int kind, long count) Run(List<Tok> toks, Dictionary<string, object> prms, W w, ref string newDb)
    {
        var first = toks[0];
        if (first.Is("create") && Sql.At(toks, 1).Is("database") && toks.Count == 3 && toks[2].IsName)
        { Catalog.Create(toks[2].Text); return (0, 0); }
        if (first.Is("use") && toks.Count == 2 && toks[1].IsName)
        {
            newDb = Catalog.Find(toks[1].Text) ?? throw new SqlErrorException(911, $"Database '{toks[1].Text}' does not exist. Make sure that the name is entered correctly.");
            return (0, 0);
        }
        // SET NOCOUNT ON is ignored along with the rest, so row counts still reach the client,
        // unlike SQL Server.
        if (first.Is("set")) return (0, 0); // SET options of the session: nothing to do
        var t = Sql.Rewrite(toks, Name);
        if (first.Is("create") && Sql.At(toks, 1).Is("table"))
        {
            string sql = Sql.CreateTable(t, out string table, out var dateCols);
            Query(sql, null);
            if (dateCols.Count > 0)
            {
                // Every datetime value is stored in one canonical text form, whatever form arrived.
                string q(string s) => "\"" + s.Replace("\"", "\"\"") + "\"";
                string set = string.Join(", ", dateCols.Select(c => $"{q(c)} = sqlserver_datetime({q(c)})"));
                Query($"CREATE TRIGGER {q(table + "_datetime_i")} AFTER INSERT ON {q(table)} BEGIN UPDATE {q(table)} SET {set} WHERE rowid = NEW.rowid; END", null);
                Query($"CREATE TRIGGER {q(table + "_datetime_u")} AFTER UPDATE OF {string.Join(", ", dateCols.Select(q))} ON {q(table)} BEGIN UPDATE {q(table)} SET {set} WHERE rowid = NEW.rowid; END", null);
            }
            return (0, 0);
        }
        string[] names = null, decls = null;
        var rows = Query(Sql.Emit(t), prms, stmt =>
        {
            int n = raw.sqlite3_column_count(stmt);
            names = new string[n]; decls = new string[n];
            for (int c = 0; c < n; c++)
            {
                names[c] = raw.sqlite3_column_name(stmt, c).utf8_to_string();
                decls[c] = raw.sqlite3_column_decltype(stmt, c).utf8_to_string();
                // SQL Server gives expressions without an alias no column name.
                if (decls[c] == null && !System.Text.RegularExpressions.Regex.IsMatch(names[c] ?? "", @"^[\p{L}_][\p{L}\p{N}_]*$")) names[c] = "";
            }
        });
        if (rows == null)
            return first.Is("insert") || first.Is("update") || first.Is("delete") ? (1, raw.sqlite3_changes(h)) : (0, 0);
        // Aggregates have no declared type in SQLite: take it from the column they aggregate.
        var items = Sql.SelectItems(t);
        for (int c = 0; c < names.Length; c++)
        {
            if (decls[c] != null || items == null || items.Count != names.Length) continue;
            if (Sql.At(items[c], 0).Is("getdate")) decls[c] = "datetime";
            if (Sql.AggregateOf(items[c]) is not var (fn, table, column)) continue;
            var found = Query("SELECT m.name, p.type FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND p.name = @c COLLATE NOCASE",
                new() { ["@c"] = column });
            decls[c] = (found.FirstOrDefault(r => table != null && table.Equals((string)r[0], StringComparison.OrdinalIgnoreCase)) ?? found.FirstOrDefault())?[1] as string;
            if (fn is "sum" or "avg" && decls[c] is string d && d.Contains("int", StringComparison.OrdinalIgnoreCase) && !d.Contains("big", StringComparison.OrdinalIgnoreCase)) decls[c] = "int";
        }
        TdsTypes.WriteResult(w, names, decls, rows);
        return (2, rows.Count);
    }
}
