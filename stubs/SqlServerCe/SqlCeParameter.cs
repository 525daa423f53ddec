// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe): SqlCeParameter and
// SqlCeParameterCollection, handing the values on to SQLite parameters through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Keeps each parameter's name, optional type and value, and converts the value for SQLite when
    /// a command runs; unlike SQL Server Compact, the type only shapes that conversion and no Size
    /// is kept.
    /// </summary>
    public class SqlCeParameter
    {
        internal string Nome;
        internal SqlDbType? Tipo;

        internal SqlCeParameter(string name, SqlDbType? type)
        {
            Nome = name;
            Tipo = type;
        }

        public SqlCeParameter(string name, object value)
        {
            Nome = name;
            Value = value;
        }

        public object Value { get; set; }

        /// <summary>The value as SQLite stores it. Text loses its trailing blanks, since CE's nchar
        /// comparisons ignore them (the columns compare without case through COLLATE NOCASE).</summary>
        internal object ValorSqlite()
        {
            if (Value == null || Value is DBNull) return DBNull.Value;
            switch (Tipo)
            {
                case null:
                    string s = Value as string;
                    return s != null ? s.TrimEnd(' ') : Value;
                case SqlDbType.NChar:
                case SqlDbType.NVarChar:
                case SqlDbType.Char:
                case SqlDbType.VarChar:
                case SqlDbType.Text:
                case SqlDbType.NText:
                    return Convert.ToString(Value, CultureInfo.CurrentCulture).TrimEnd(' ');
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                case SqlDbType.Float:
                case SqlDbType.Real:
                case SqlDbType.Decimal:
                    return Convert.ToDouble(Value, CultureInfo.CurrentCulture);
                case SqlDbType.Int:
                case SqlDbType.SmallInt:
                case SqlDbType.TinyInt:
                case SqlDbType.BigInt:
                    return Convert.ToInt64(Value, CultureInfo.CurrentCulture);
                default:
                    return Value;
            }
        }
    }

    public class SqlCeParameterCollection
    {
        internal List<SqlCeParameter> Lista = new List<SqlCeParameter>();

        /// <summary>
        /// The size is ignored here, whereas SQL Server Compact sets the parameter's Size from it.
        /// </summary>
        public SqlCeParameter Add(string name, SqlDbType type, int size)
        {
            return Add(new SqlCeParameter(name, type));
        }

        public SqlCeParameter Add(string name, SqlDbType type)
        {
            return Add(new SqlCeParameter(name, type));
        }

        public SqlCeParameter Add(SqlCeParameter p)
        {
            Lista.Add(p);
            return p;
        }

        public SqlCeParameter AddWithValue(string name, object value)
        {
            return Add(new SqlCeParameter(name, value));
        }

        public void Clear()
        {
            Lista.Clear();
        }

        /// <summary>Names match without case, as in CE.</summary>
        public SqlCeParameter this[string name]
        {
            get
            {
                SqlCeParameter p = Lista.Find(x => string.Equals(x.Nome, name, StringComparison.OrdinalIgnoreCase));
                if (p == null) throw new IndexOutOfRangeException(name);
                return p;
            }
        }
    }
}
