// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe): SqlCeDataReader, reading an SQLite
// result through Mono.Data.Sqlite with the value types CE gives (integers as Int32, REAL as Double).
using System;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataReader : IDisposable
    {
        SqliteCommand cmd;
        SqliteDataReader r;
        Type[] tipos;

        internal SqlCeDataReader(SqliteCommand cmd)
        {
            this.cmd = cmd;
            r = cmd.ExecuteReader();
            tipos = new Type[r.FieldCount];
            for (int i = 0; i < tipos.Length; i++)
                tipos[i] = TipoColuna(i);
        }

        public bool Read()
        {
            return r.Read();
        }

        /// <summary>Value of the first column of that name (without case).</summary>
        public object this[string name]
        {
            get { return Valor(r.GetOrdinal(name)); }
        }

        public void Close()
        {
            if (r == null) return;
            r.Close();
            cmd.Dispose();
            r = null;
        }

        public void Dispose()
        {
            Close();
        }

        internal int FieldCount
        {
            get { return tipos.Length; }
        }

        internal string Nome(int i)
        {
            return r.GetName(i);
        }

        /// <summary>.NET type of column i: from the declared type (SQLite affinity rules), else from
        /// the first row, else from an "integer/'text' as name" literal in the SQL; Object if unknown.</summary>
        internal Type Tipo(int i)
        {
            return tipos[i];
        }

        Type TipoColuna(int i)
        {
            string decl = (r.GetDataTypeName(i) ?? "").ToUpperInvariant();
            if (decl.Contains("INT")) return typeof(int);
            if (decl.Contains("CHAR") || decl.Contains("CLOB") || decl.Contains("TEXT")) return typeof(string);
            if (decl.Contains("REAL") || decl.Contains("FLOA") || decl.Contains("DOUB")) return typeof(double);
            if (decl.Length > 0) return typeof(object);
            Type t = r.GetFieldType(i);
            if (t == typeof(long)) return typeof(int);
            if (t == typeof(float)) return typeof(double);
            if (t != typeof(object)) return t;
            // no row to look at: literal columns ("0 as enviar", "'E' as Tipo") keep CE's type
            string nome = Regex.Escape(r.GetName(i));
            if (Regex.IsMatch(cmd.CommandText, @"(?<![\w.'])-?\d+\s+as\s+" + nome + @"\b", RegexOptions.IgnoreCase))
                return typeof(int);
            if (Regex.IsMatch(cmd.CommandText, @"'(?:[^']|'')*'\s+as\s+" + nome + @"\b", RegexOptions.IgnoreCase))
                return typeof(string);
            return typeof(object);
        }

        internal object Valor(int i)
        {
            if (r.IsDBNull(i)) return DBNull.Value;
            if (tipos[i] == typeof(double)) return r.GetDouble(i);
            if (tipos[i] == typeof(string)) return r.GetString(i);
            object v = tipos[i] == typeof(int) ? r.GetInt64(i) : r.GetValue(i);
            if (v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue) return (int)(long)v;
            if (v is float) return r.GetDouble(i);
            return v;
        }
    }
}
