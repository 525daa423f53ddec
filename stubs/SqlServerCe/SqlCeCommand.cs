// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe): SqlCeCommand, handing the SQL on
// to SQLite through Mono.Data.Sqlite after translating the few SQL CE constructs SQLite lacks.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : IDisposable
    {
        SqlCeParameterCollection parametros = new SqlCeParameterCollection();

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public SqlCeConnection Connection { get; set; }

        /// <summary>Kept for the callers; SQLite runs every command of the connection inside its
        /// open transaction, named or not.</summary>
        public SqlCeTransaction Transaction { get; set; }

        public SqlCeParameterCollection Parameters
        {
            get { return parametros; }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Prepara())
                return cmd.ExecuteNonQuery();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(Prepara());
        }

        /// <summary>First column of the first row (integers as Int32, like CE's COUNT); null without rows.</summary>
        public object ExecuteScalar()
        {
            using (SqlCeDataReader r = ExecuteReader())
                return r.Read() ? r.Valor(0) : null;
        }

        public void Dispose() { }

        /// <summary>A fresh SQLite command per execution, so this one can change its text or run
        /// again while a reader it opened is still being read (CE allows it).</summary>
        SqliteCommand Prepara()
        {
            string sql = Traduz(CommandText);
            SqliteCommand cmd = new SqliteCommand(sql, Connection.Sqlite);
            List<string> vistos = new List<string>();
            foreach (Match m in Regex.Matches(sql, @"'(?:[^']|'')*'|@\w+"))
            {
                string nome = m.Value;
                if (nome[0] != '@' || vistos.Contains(nome)) continue;
                vistos.Add(nome);
                SqlCeParameter p = parametros.Lista.Find(x => string.Equals(x.Nome, nome, StringComparison.OrdinalIgnoreCase));
                if (p != null) cmd.Parameters.Add(new SqliteParameter(nome, p.ValorSqlite()));
            }
            return cmd;
        }

        /// <summary>Dialect translation of the SQL CE constructs that SQLite does not accept or
        /// treats differently; everything else is passed on unchanged.</summary>
        internal static string Traduz(string sql)
        {
            // "delete T where ..." (no FROM)
            sql = Regex.Replace(sql, @"^(\s*delete\s+)(?!from\b)(?=\w)", "$1from ", RegexOptions.IgnoreCase);
            // "insert into T (cols) (select ...)": SQLite takes the select without parentheses
            sql = Regex.Replace(sql, @"^(\s*insert\s+into\s+\w+\s*\([^()]*\)\s*)\((\s*select\b.*)\)\s*$", "$1$2",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // datediff(d, a, b): the unit becomes a text argument of the registered function
            sql = Regex.Replace(sql, @"\bdatediff\s*\(\s*(\w+)\s*,", "datediff('$1',", RegexOptions.IgnoreCase);
            // substring(x,i,n) compares, groups and sorts without case, as CE does
            sql = Regex.Replace(sql, @"\bsubstring\s*\(([^()]*)\)", "(substr($1) COLLATE NOCASE)", RegexOptions.IgnoreCase);
            return sql;
        }
    }
}
