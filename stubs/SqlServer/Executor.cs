// Stand-in for SQL Server: runs one connection's T-SQL batches and RPC calls on SQLite, translating
// only what SQLite lacks (bracketed names, N'' literals, db.dbo.name, DATEDIFF, GETDATE,
// SERVERPROPERTY, OBJECT_ID, statements without semicolons, variables, procedures).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class SqlError : Exception
    {
        public readonly int Number;
        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    public class Executor : IDisposable
    {
        private const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;
        private readonly Catalog catalog;
        private readonly string loginDatabase;
        private readonly HashSet<string> attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private SqliteConnection connection;
        public string Database;

        private class Context
        {
            public Dictionary<string, object> Variables;
            public TokenWriter Reply;
            public byte DoneToken;
            public bool NoCount;
            public string Source;
        }

        public Executor(Catalog catalog, string database)
        {
            this.catalog = catalog;
            Use(database, null);
            loginDatabase = Database;
        }

        public void Dispose() { connection.Dispose(); }

        public void Reset()
        {
            if (!string.Equals(Database, loginDatabase, StringComparison.OrdinalIgnoreCase)) Use(loginDatabase, null);
        }

        private void Use(string name, TokenWriter reply)
        {
            string canonicalName;
            string file = catalog.FileOf(name, out canonicalName);
            if (file == null) throw new SqlError(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            if (connection != null) connection.Dispose();
            connection = Catalog.Open(file);
            attached.Clear();
            connection.CreateFunction("GETDATE", () => Values.ToText(DateTime.Now), false);
            connection.CreateFunction("DATEDIFF", (string part, object a, object b) => Values.DateDiff(part, a, b), false);
            // Only ServerName and MachineName are answered, both with the machine name. SQL Server
            // answers many more properties and adds the instance name to ServerName on a named
            // instance.
            connection.CreateFunction("SERVERPROPERTY", (string property) =>
                property.Equals("ServerName", StringComparison.OrdinalIgnoreCase) || property.Equals("MachineName", StringComparison.OrdinalIgnoreCase) ? Environment.MachineName : null);
            // Takes one argument and searches only the current database, dropping any database
            // prefix. SQL Server also accepts an object type argument and resolves the database
            // part of the name.
            connection.CreateFunction("OBJECT_ID", (string objectName) => ObjectId(objectName));
            if (reply != null) reply.EnvChange(1, canonicalName, Database);
            Database = canonicalName;
        }

        private long? ObjectId(string objectName)
        {
            string name = objectName.Split('.').Last().Trim('[', ']');
            using (SqliteCommand command = new SqliteCommand(
                "SELECT rowid FROM sqlite_master WHERE name = @n COLLATE NOCASE UNION ALL SELECT -rowid FROM sys_procedures WHERE name = @n", connection))
            {
                command.Parameters.AddWithValue("@n", name);
                object id = command.ExecuteScalar();
                return id == null ? (long?)null : (long)id;
            }
        }

        public void RunBatch(string sql, Dictionary<string, object> variables, TokenWriter reply)
        {
            // Because each batch gets a new context, SET NOCOUNT ON lasts only for its own batch
            // here; SQL Server keeps it for the whole session.
            Context context = new Context { Variables = variables ?? Variables(), Reply = reply, DoneToken = TokenWriter.DoneToken };
            try
            {
                // Any error stops the rest of the batch here. In SQL Server many statement errors
                // end only that statement, and the batch goes on.
                Run(sql, context);
                reply.Done(TokenWriter.DoneToken, 0, 0, 0);
            }
            catch (Exception e)
            {
                Fail(e, reply, TokenWriter.DoneToken);
            }
        }

        public void RunRpc(string procedure, List<KeyValuePair<string, object>> parameters, TokenWriter reply)
        {
            Context context = new Context { Variables = Variables(), Reply = reply, DoneToken = TokenWriter.DoneInProcToken };
            string name = Lexer.Tokens(procedure).Where(t => t.IsName).Last().Text;
            try
            {
                if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    // The second parameter, the declaration list, is skipped, so values keep their
                    // sent types and OUTPUT parameters are not returned; SQL Server's
                    // sp_executesql applies both.
                    foreach (KeyValuePair<string, object> p in parameters.Skip(2)) context.Variables[p.Key] = p.Value;
                    Run((string)parameters[0].Value, context);
                }
                else if (name.Equals("sp_procedure_params_100_managed", StringComparison.OrdinalIgnoreCase))
                    ProcedureParameters((string)parameters[0].Value, context);
                else
                    Call(name, parameters, context);
                // The status is always 0 here, since RETURN only ends the code that is running;
                // SQL Server sends the value given to RETURN.
                reply.ReturnStatus(0);
                reply.Done(TokenWriter.DoneProcToken, 0, 0, 0);
            }
            catch (Exception e)
            {
                Fail(e, reply, TokenWriter.DoneProcToken);
            }
        }

        private static Dictionary<string, object> Variables()
        {
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }

        private static void Fail(Exception e, TokenWriter reply, byte doneToken)
        {
            SqlError error = e as SqlError;
            reply.Error(error != null ? error.Number : 50000, 16, e.Message);
            reply.Done(doneToken, TokenWriter.DoneError, 0, 0);
        }

        private void Run(string sql, Context context)
        {
            string outerSource = context.Source;
            context.Source = sql;
            List<List<Token>> statements = Lexer.Statements(Lexer.Tokens(sql));
            for (int i = 0; i < statements.Count; i++)
            {
                List<Token> s = statements[i];
                if (s[0].Is("IF"))
                {
                    if (Convert.ToInt64(Evaluate(Join(new[] { "CASE WHEN" }, s.Skip(1), new[] { "THEN 1 ELSE 0 END" }), context)) == 0)
                        i = SkipStatement(statements, i + 1);
                }
                else if (s[0].Is("RETURN")) break;
                else if (!s[0].Is("BEGIN") && !s[0].Is("END")) Statement(s, context);
            }
            context.Source = outerSource;
        }

        private static int SkipStatement(List<List<Token>> statements, int i)
        {
            if (i >= statements.Count || !statements[i][0].Is("BEGIN")) return i;
            for (int depth = 0; i < statements.Count; i++)
            {
                if (statements[i][0].Is("BEGIN")) depth++;
                if (statements[i][0].Is("END") && --depth == 0) break;
            }
            return i;
        }

        private void Statement(List<Token> s, Context context)
        {
            string k = s[0].Upper;
            string second = s.Count > 1 ? s[1].Upper : "";
            // A USE in sp_executesql text keeps the new database after that text ends here. SQL
            // Server restores the caller's database and rejects USE inside a procedure.
            if (k == "USE") Use(s[1].Text, context.Reply);
            else if (k == "DECLARE") Declare(s, context);
            else if (k == "SET" && s.Count > 2 && s[1].Kind == TokenKind.Variable) context.Variables[s[1].Text] = Evaluate(s.Skip(3), context);
            else if (k == "SET" && second == "NOCOUNT") context.NoCount = s[2].Is("ON");
            else if (k == "SET" || k == "PRINT") { }
            else if (k == "SELECT" && s.Count > 2 && s[1].Kind == TokenKind.Variable && s[2].Is("=")) context.Variables[s[1].Text] = Evaluate(s.Skip(3), context);
            else if (k == "CREATE" && second == "DATABASE") CreateDatabase(s);
            else if (Lexer.IsCreateProcedure(s)) CreateProcedure(s, context);
            else if (k == "DROP" && (second == "PROC" || second == "PROCEDURE")) DropProcedure(s);
            else if (k == "BACKUP") Backup(s, context);
            else if (k == "EXEC" || k == "EXECUTE") Execute(s, context);
            else { Sqlite(s, context); return; }
            Done(context, 0, -1);
        }

        private void Done(Context context, ushort command, long count)
        {
            ushort status = TokenWriter.DoneMore;
            if (count >= 0 && !context.NoCount) status |= TokenWriter.DoneCount;
            context.Reply.Done(context.DoneToken, status, command, Math.Max(count, 0));
        }

        private void Declare(List<Token> s, Context context)
        {
            foreach (List<Token> item in Lexer.CommaList(s.Skip(1).ToList()))
            {
                int equals = item.FindIndex(t => t.Is("="));
                context.Variables[item[0].Text] = equals < 0 ? null : Evaluate(item.Skip(equals + 1), context);
            }
        }

        private void Sqlite(List<Token> s, Context context)
        {
            using (SqliteCommand command = Command(Translate(s), s, context))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (reader.FieldCount == 0)
                {
                    while (reader.NextResult()) { }
                    string k = s[0].Upper;
                    ushort cmd = k == "INSERT" ? CmdInsert : k == "UPDATE" ? CmdUpdate : k == "DELETE" ? CmdDelete : (ushort)0;
                    Done(context, cmd, cmd == 0 ? -1 : reader.RecordsAffected);
                    return;
                }
                ResultSet result = new ResultSet();
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    result.Rows.Add(row);
                }
                string[] declared = DeclaredTypes(command.CommandText, reader.FieldCount);
                for (int i = 0; i < reader.FieldCount; i++)
                    result.Columns.Add(Values.ColumnOf(reader.GetName(i), declared[i], result.Rows.Select(r => r[i])));
                context.Reply.Result(result);
                Done(context, CmdSelect, result.Rows.Count);
            }
        }

        /// <summary>The declared types of the result columns, with their lengths; null for a computed column.</summary>
        private string[] DeclaredTypes(string sql, int count)
        {
            string[] types = new string[count];
            SQLitePCL.sqlite3_stmt statement;
            if (SQLitePCL.raw.sqlite3_prepare_v2(connection.Handle, sql, out statement) == 0)
                using (statement)
                    for (int i = 0; i < count; i++) types[i] = SQLitePCL.raw.sqlite3_column_decltype(statement, i).utf8_to_string();
            return types;
        }

        private SqliteCommand Command(string sql, IEnumerable<Token> tokens, Context context)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            foreach (Token t in tokens.Where(t => t.Kind == TokenKind.Variable).GroupBy(t => t.Text).Select(g => g.First()))
            {
                object value;
                if (!context.Variables.TryGetValue(t.Text, out value))
                    throw new SqlError(137, "Must declare the scalar variable \"" + t.Text + "\".");
                command.Parameters.AddWithValue(t.Text, Values.ToSqlite(value));
            }
            return command;
        }

        private object Evaluate(IEnumerable<Token> expression, Context context)
        {
            List<Token> tokens = expression.ToList();
            using (SqliteCommand command = Command("SELECT " + Translate(tokens), tokens, context))
            {
                object value = command.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        private static IEnumerable<Token> Join(string[] before, IEnumerable<Token> tokens, string[] after)
        {
            return before.Select(w => new Token { Kind = TokenKind.Punct, Text = w }).Concat(tokens).Concat(after.Select(w => new Token { Kind = TokenKind.Punct, Text = w }));
        }

        /// <summary>T-SQL tokens as SQLite text.</summary>
        private string Translate(List<Token> s)
        {
            StringBuilder sql = new StringBuilder();
            for (int i = 0; i < s.Count; i++)
            {
                Token t = s[i];
                bool dotNext = i + 1 < s.Count && s[i + 1].Is(".");
                if (t.IsName && dotNext && i + 2 < s.Count && (s[i + 2].Is(".") || (s[i + 2].IsName && s[i + 2].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 3 < s.Count && s[i + 3].Is("."))))
                {
                    // database.dbo.name or database..name
                    i += s[i + 2].Is(".") ? 2 : 3;
                    if (!t.Text.Equals(Database, StringComparison.OrdinalIgnoreCase)) sql.Append(Attach(t.Text)).Append('.');
                    continue;
                }
                // Only the dbo schema is stripped from names. Any other schema reaches SQLite,
                // which reads it as a database name, whereas SQL Server resolves names in any
                // schema.
                if (t.IsName && dotNext && t.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase) && (i == 0 || !s[i - 1].Is("."))) { i++; continue; }
                if (t.Kind == TokenKind.Word && new[] { "DATEDIFF", "DATEADD", "DATEPART" }.Contains(t.Upper) && i + 2 < s.Count && s[i + 1].Is("(") && s[i + 2].Kind == TokenKind.Word)
                {
                    sql.Append(t.Text).Append("('").Append(s[i + 2].Text).Append("' ");
                    i += 2;
                    continue;
                }
                if (t.Kind == TokenKind.Quoted) sql.Append('"').Append(t.Text.Replace("\"", "\"\"")).Append('"');
                else if (t.Kind == TokenKind.String) sql.Append('\'').Append(t.Text.Replace("'", "''")).Append('\'');
                else sql.Append(t.Text);
                sql.Append(' ');
            }
            return sql.ToString();
        }

        private string Attach(string database)
        {
            if (!attached.Contains(database))
            {
                string file = catalog.FileOf(database);
                if (file == null) throw new SqlError(911, "Database '" + database + "' does not exist. Make sure that the name is entered correctly.");
                using (SqliteCommand command = new SqliteCommand("ATTACH DATABASE @file AS \"" + database.Replace("\"", "\"\"") + "\"", connection))
                {
                    command.Parameters.AddWithValue("@file", file);
                    command.ExecuteNonQuery();
                }
                attached.Add(database);
            }
            return "\"" + database.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>CREATE DATABASE name [ON PRIMARY (NAME = .., FILENAME = 'path', ..) ..]: the file goes where FILENAME says.</summary>
        private void CreateDatabase(List<Token> s)
        {
            // Only the name and FILENAME are used: no log file is made and the other options are
            // ignored, whereas SQL Server also creates a log file.
            string name = s[2].Text;
            int at = s.FindIndex(t => t.Is("FILENAME"));
            string file = at < 0 ? Path.Combine(catalog.DataFolder, name + ".mdf") : s[at + 2].Text.Replace('\\', '/');
            if (catalog.FileOf(name) != null)
                throw new SqlError(1801, "Database '" + name + "' already exists. Choose a different database name.");
            if (File.Exists(file))
                throw new SqlError(5170, "Cannot create file '" + file + "' because it already exists. Change the file path or the file name, and retry the operation.");
            using (Catalog.Open(file)) { }
            catalog.Add(name, file);
        }

        /// <summary>BACKUP DATABASE name TO DISK = path: a copy of the database's file at that path.</summary>
        private void Backup(List<Token> s, Context context)
        {
            // Writes a SQLite copy of the file that replaces whatever the target held. SQL Server
            // writes its own backup format and by default appends to the existing media.
            string file = catalog.FileOf(s[2].Text);
            if (file == null) throw new SqlError(911, "Database '" + s[2].Text + "' does not exist. Make sure that the name is entered correctly.");
            int disk = s.FindIndex(t => t.Is("DISK"));
            string path = Convert.ToString(Evaluate(s.Skip(disk + 2).Take(1), context)).Replace('\\', '/');
            using (SqliteConnection source = Catalog.Open(file))
            using (SqliteConnection target = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString()))
            {
                target.Open();
                source.BackupDatabase(target);
            }
        }

        private class Parameter
        {
            public string Name, Type;
            public int? Size;
            public short Precision, Scale;
            public List<Token> Default;
            public bool Output;
        }

        private static List<Parameter> ParseParameters(string text)
        {
            List<Token> tokens = Lexer.Tokens(text);
            if (tokens.Count > 0 && tokens[0].Is("(")) tokens = tokens.Skip(1).Take(tokens.Count - 2).ToList();
            List<Parameter> parameters = new List<Parameter>();
            foreach (List<Token> item in Lexer.CommaList(tokens))
            {
                Parameter p = new Parameter { Name = item[0].Text, Type = item[1].Text.ToLowerInvariant() };
                List<Token> args = item.Count > 3 && item[2].Is("(") ? item.Skip(3).TakeWhile(t => !t.Is(")")).Where(t => !t.Is(",")).ToList() : new List<Token>();
                if (args.Count > 0) p.Size = args[0].Is("max") ? 0 : int.Parse(args[0].Text);
                p.Precision = (short)(p.Type == "decimal" || p.Type == "numeric" ? p.Size ?? 18 : p.Type == "int" ? 10 : 0);
                p.Scale = (short)(args.Count > 1 ? int.Parse(args[1].Text) : 0);
                if (p.Type == "decimal" || p.Type == "numeric") p.Size = null;
                int equals = item.FindIndex(t => t.Is("="));
                p.Output = item.Last().Is("OUTPUT") || item.Last().Is("OUT");
                if (equals >= 0) p.Default = item.Skip(equals + 1).Take(item.Count - equals - 1 - (p.Output ? 1 : 0)).ToList();
                parameters.Add(p);
            }
            return parameters;
        }

        /// <summary>CREATE [OR ALTER] PROCEDURE name [params] AS body: kept in sys_procedures.</summary>
        private void CreateProcedure(List<Token> s, Context context)
        {
            // Here ALTER on a missing procedure creates it, and the body is stored unparsed, so
            // syntax errors appear only when it runs; SQL Server rejects both at creation.
            bool replace = s[0].Is("ALTER") || s[1].Is("OR");
            int i = s[1].Is("OR") ? 4 : 2;
            while (i + 1 < s.Count && s[i + 1].Is(".")) i += 2;
            string name = s[i].Text;
            int asIndex = s.FindIndex(i, t => t.Is("AS"));
            int paramsStart = s[Math.Min(i + 1, asIndex)].Start;
            string parameters = context.Source.Substring(paramsStart, s[asIndex].Start - paramsStart);
            string body = asIndex + 1 < s.Count ? context.Source.Substring(s[asIndex + 1].Start) : "";
            if (!replace && ProcedureRow(name) != null)
                throw new SqlError(2714, "There is already an object named '" + name + "' in the database.");
            using (SqliteCommand command = new SqliteCommand("INSERT OR REPLACE INTO sys_procedures (name, params, body) VALUES (@name, @params, @body)", connection))
            {
                command.Parameters.AddWithValue("@name", name);
                command.Parameters.AddWithValue("@params", parameters);
                command.Parameters.AddWithValue("@body", body);
                command.ExecuteNonQuery();
            }
        }

        private void DropProcedure(List<Token> s)
        {
            // Only the last name is dropped, whereas SQL Server drops each procedure of a comma
            // list.
            string name = s.Last(t => t.IsName).Text;
            using (SqliteCommand command = new SqliteCommand("DELETE FROM sys_procedures WHERE name = @name", connection))
            {
                command.Parameters.AddWithValue("@name", name);
                if (command.ExecuteNonQuery() == 0)
                    throw new SqlError(3701, "Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
            }
        }

        private string[] ProcedureRow(string name)
        {
            using (SqliteCommand command = new SqliteCommand("SELECT params, body FROM sys_procedures WHERE name = @name", connection))
            {
                command.Parameters.AddWithValue("@name", name);
                using (SqliteDataReader reader = command.ExecuteReader())
                    return reader.Read() ? new[] { reader.GetString(0), reader.GetString(1) } : null;
            }
        }

        /// <summary>EXEC name [@p =] value, ...</summary>
        private void Execute(List<Token> s, Context context)
        {
            int i = 1;
            while (i + 1 < s.Count && s[i + 1].Is(".")) i += 2;
            List<KeyValuePair<string, object>> arguments = new List<KeyValuePair<string, object>>();
            foreach (List<Token> item in Lexer.CommaList(s.Skip(i + 1).ToList()))
            {
                bool named = item.Count > 2 && item[0].Kind == TokenKind.Variable && item[1].Is("=");
                arguments.Add(new KeyValuePair<string, object>(named ? item[0].Text : "", Evaluate(named ? item.Skip(2) : item, context)));
            }
            Call(s[i].Text, arguments, context);
            context.Reply.ReturnStatus(0);
        }

        private void Call(string name, List<KeyValuePair<string, object>> arguments, Context context)
        {
            string[] row = ProcedureRow(name);
            if (row == null) throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            Context inner = new Context { Variables = Variables(), Reply = context.Reply, DoneToken = TokenWriter.DoneInProcToken, NoCount = context.NoCount };
            List<Parameter> parameters = ParseParameters(row[0]);
            for (int i = 0; i < parameters.Count; i++)
            {
                Parameter p = parameters[i];
                // Named arguments that match no parameter, and positional ones past the end of the
                // list, are ignored here; SQL Server rejects both with an error.
                int named = arguments.FindIndex(a => a.Key.Equals(p.Name, StringComparison.OrdinalIgnoreCase));
                if (named >= 0) inner.Variables[p.Name] = arguments[named].Value;
                else if (i < arguments.Count && arguments[i].Key == "") inner.Variables[p.Name] = arguments[i].Value;
                else if (p.Default != null) inner.Variables[p.Name] = Evaluate(p.Default, inner);
                else throw new SqlError(201, "Procedure or function '" + name + "' expects parameter '" + p.Name + "', which was not supplied.");
            }
            // Values the procedure sets in OUTPUT parameters never reach the caller here, unlike
            // SQL Server.
            Run(row[1], inner);
        }

        /// <summary>sp_procedure_params_100_managed: the rows SqlCommandBuilder.DeriveParameters reads.</summary>
        private void ProcedureParameters(string name, Context context)
        {
            string[] row = ProcedureRow(name);
            ResultSet result = new ResultSet();
            result.Columns.Add(new Column("PARAMETER_NAME", ColumnKind.NVarChar));
            result.Columns.Add(new Column("PARAMETER_TYPE", ColumnKind.SmallInt));
            result.Columns.Add(new Column("MANAGED_DATA_TYPE", ColumnKind.SmallInt));
            result.Columns.Add(new Column("CHARACTER_MAXIMUM_LENGTH", ColumnKind.Int));
            result.Columns.Add(new Column("NUMERIC_PRECISION", ColumnKind.SmallInt));
            result.Columns.Add(new Column("NUMERIC_SCALE", ColumnKind.SmallInt));
            result.Columns.Add(new Column("SS_DATETIME_PRECISION", ColumnKind.Int));
            if (row != null)
            {
                result.Rows.Add(new object[] { "@RETURN_VALUE", 4, 8, null, 10, 0, null });
                foreach (Parameter p in ParseParameters(row[0]))
                    result.Rows.Add(new object[] { p.Name, p.Output ? 2 : 1, Values.ManagedType(p.Type), p.Size, p.Precision, p.Scale, null });
            }
            context.Reply.Result(result);
            Done(context, CmdSelect, result.Rows.Count);
        }
    }
}
