// Stand-in for the host's OLE DB data provider: it wraps Mono.Data.Sqlite and turns
// the module's SQL dialect into SQLite's.
using System.Data;
using System.Text;
using Mono.Data.Sqlite;

namespace Autodesk.Aec.OleDb64
{
    public class OleDbConnection
    {
        internal readonly SqliteConnection Sqlite;

        internal OleDbConnection(SqliteConnection sqlite)
        {
            Sqlite = sqlite;
        }
    }

    public class OleDbCommand
    {
        readonly SqliteCommand m_command;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            m_command = new SqliteCommand(ToSqlite(commandText), connection?.Sqlite);
        }

        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new OleDbDataReader(m_command.ExecuteReader(behavior));
        }

        /// <summary>
        /// Outside string literals, [name] becomes "name" (]] inside is one ]), and a word that
        /// follows name. is quoted too: SQLite takes no keyword there (Components.Group).
        /// </summary>
        internal static string ToSqlite(string sql)
        {
            StringBuilder result = new StringBuilder(sql.Length);
            int i = 0;
            while (i < sql.Length)
            {
                char ch = sql[i];
                if (ch == '\'')
                {
                    int end = sql.IndexOf('\'', i + 1);
                    end = end < 0 ? sql.Length : end + 1;
                    result.Append(sql, i, end - i);
                    i = end;
                }
                else if (ch == '[')
                {
                    StringBuilder name = new StringBuilder();
                    for (i++; i < sql.Length; i++)
                    {
                        if (sql[i] == ']')
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == ']')
                                i++;
                            else
                                break;
                        }
                        name.Append(sql[i]);
                    }
                    i++;
                    AppendQuoted(result, name.ToString());
                }
                else if (char.IsLetter(ch) || ch == '_')
                {
                    int start = i;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'))
                        i++;
                    string word = sql.Substring(start, i - start);
                    int length = result.Length;
                    bool member = length >= 2 && result[length - 1] == '.' &&
                                  (char.IsLetterOrDigit(result[length - 2]) || result[length - 2] == '_' || result[length - 2] == '"');
                    if (member)
                        AppendQuoted(result, word);
                    else
                        result.Append(word);
                }
                else
                {
                    result.Append(ch);
                    i++;
                }
            }
            return result.ToString();
        }

        static void AppendQuoted(StringBuilder result, string name)
        {
            result.Append('"').Append(name.Replace("\"", "\"\"")).Append('"');
        }
    }

    public class OleDbDataReader
    {
        readonly SqliteDataReader m_reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            m_reader = reader;
        }

        public bool Read() => m_reader.Read();

        public bool IsDBNull(int ordinal) => m_reader.IsDBNull(ordinal);

        public int GetInt32(int ordinal) => m_reader.GetInt32(ordinal);

        public string GetString(int ordinal) => m_reader.GetString(ordinal);

        public void Close() => m_reader.Close();
    }
}
