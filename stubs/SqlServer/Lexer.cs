// Stand-in for SQL Server: splits T-SQL into tokens and the tokens into statements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    public enum TokenKind { Word, Quoted, String, Number, Variable, Punct }

    public class Token
    {
        public TokenKind Kind;
        public string Text;   // identifier or string value without quotes; the text itself for the rest
        public int Start;
        public bool Is(string word) { return (Kind == TokenKind.Word || Kind == TokenKind.Punct) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase); }
        public bool IsName { get { return Kind == TokenKind.Word || Kind == TokenKind.Quoted; } }
        public string Upper { get { return Kind == TokenKind.Word ? Text.ToUpperInvariant() : ""; } }
    }

    public static class Lexer
    {
        private static readonly HashSet<string> statementStarts = new HashSet<string> {
            "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "USE", "DECLARE", "SET", "IF",
            "EXEC", "EXECUTE", "BACKUP", "BEGIN", "END", "PRINT", "RETURN" };

        public static List<Token> Tokens(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && At(sql, i + 1) == '-') { while (i < sql.Length && sql[i] != '\n') i++; continue; }
                if (c == '/' && At(sql, i + 1) == '*') { int end = sql.IndexOf("*/", i + 2); i = end < 0 ? sql.Length : end + 2; continue; }
                // The N prefix is dropped, so N'x' and 'x' give the same String token, while SQL
                // Server types the first as nvarchar and the second as varchar.
                if ((c == 'N' || c == 'n') && At(sql, i + 1) == '\'') { i++; c = '\''; }
                // Double-quoted text is always an identifier in this stub, whereas SQL Server
                // reads it as a string literal when QUOTED_IDENTIFIER is OFF.
                if (c == '\'' || c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : c;
                    StringBuilder value = new StringBuilder();
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == close)
                        {
                            if (At(sql, i + 1) == close) { value.Append(close); i += 2; continue; }
                            i++;
                            break;
                        }
                        value.Append(sql[i++]);
                    }
                    tokens.Add(new Token { Kind = c == '\'' ? TokenKind.String : TokenKind.Quoted, Text = value.ToString(), Start = start });
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || "_#@$".IndexOf(sql[i]) >= 0)) i++;
                    tokens.Add(new Token { Kind = c == '@' ? TokenKind.Variable : TokenKind.Word, Text = sql.Substring(start, i - start), Start = start });
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(sql, i + 1))))
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
                    tokens.Add(new Token { Kind = TokenKind.Number, Text = sql.Substring(start, i - start), Start = start });
                    continue;
                }
                string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                int length = two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" ? 2 : 1;
                tokens.Add(new Token { Kind = TokenKind.Punct, Text = sql.Substring(i, length), Start = start });
                i += length;
            }
            return tokens;
        }

        private static char At(string s, int i) { return i < s.Length ? s[i] : '\0'; }

        /// <summary>
        /// Statements of a batch, which T-SQL does not need to separate with semicolons: a new one
        /// starts at a statement keyword outside parentheses. CREATE PROCEDURE takes the rest.
        /// </summary>
        public static List<List<Token>> Statements(List<Token> tokens)
        {
            List<List<Token>> statements = new List<List<Token>>();
            List<Token> current = new List<Token>();
            int depth = 0, caseDepth = 0;
            foreach (Token t in tokens)
            {
                if (t.Is(";") && depth == 0) { Flush(statements, ref current); continue; }
                if (t.Kind == TokenKind.Word && depth == 0 && current.Count > 0 && !IsCreateProcedure(current))
                {
                    string k = t.Upper, first = current[0].Upper;
                    bool starts = statementStarts.Contains(k) && !current[current.Count - 1].Is(".") && !current[current.Count - 1].Is("OR");
                    if (k == "SELECT" && ((first == "INSERT" && !current.Any(x => x.Is("VALUES") || x.Is("SELECT")))
                        || new[] { "UNION", "ALL", "EXCEPT", "INTERSECT" }.Contains(current[current.Count - 1].Upper))) starts = false;
                    if (k == "SET" && first == "UPDATE" && !current.Any(x => x.Is("SET"))) starts = false;
                    if (k == "END" && caseDepth > 0) { caseDepth--; starts = false; }
                    if (starts) Flush(statements, ref current);
                }
                if (t.Is("CASE")) caseDepth++;
                if (t.Is("(")) depth++;
                if (t.Is(")")) depth--;
                current.Add(t);
            }
            Flush(statements, ref current);
            return statements;
        }

        public static bool IsCreateProcedure(List<Token> s)
        {
            int i = s[0].Is("CREATE") && s.Count > 2 && s[1].Is("OR") ? 3 : 1;
            return (s[0].Is("CREATE") || s[0].Is("ALTER")) && s.Count > i && (s[i].Is("PROC") || s[i].Is("PROCEDURE"));
        }

        private static void Flush(List<List<Token>> statements, ref List<Token> current)
        {
            if (current.Count > 0) statements.Add(current);
            current = new List<Token>();
        }

        /// <summary>Splits a token list on commas outside parentheses.</summary>
        public static List<List<Token>> CommaList(List<Token> tokens)
        {
            List<List<Token>> items = new List<List<Token>> { new List<Token>() };
            int depth = 0;
            foreach (Token t in tokens)
            {
                if (t.Is("(")) depth++;
                if (t.Is(")")) depth--;
                if (t.Is(",") && depth == 0) items.Add(new List<Token>());
                else items[items.Count - 1].Add(t);
            }
            return items.Where(x => x.Count > 0).ToList();
        }
    }
}
