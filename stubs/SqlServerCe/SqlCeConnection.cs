// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe): SqlCeConnection, handing the work
// on to SQLite through Mono.Data.Sqlite.
using System;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Sqlite;

        static SqlCeConnection()
        {
            SqliteFunction.RegisterFunction(typeof(DateDiff));
            SqliteFunction.RegisterFunction(typeof(GetDate));
        }

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>CE connection string; only "Data Source" is used, other keywords are ignored.</summary>
        public string ConnectionString { get; set; }

        public void Open()
        {
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            b.ConnectionString = ConnectionString;
            Sqlite = new SqliteConnection("Data Source=" + b["Data Source"]);
            Sqlite.Open();
        }

        public void Close()
        {
            if (Sqlite == null) return;
            Sqlite.Close();
            Sqlite.Dispose();
            Sqlite = null;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>SQLite transactions cover the whole connection, so commands that do not name
        /// the transaction run inside it too (CE lets them run; here they commit or roll back with it).</summary>
        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(Sqlite.BeginTransaction());
        }
    }

    /// <summary>CE's datediff(unit, start, end) for the day unit: the number of day boundaries crossed.</summary>
    [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateDiff : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string unidade = Convert.ToString(args[0]).ToLowerInvariant();
            if (unidade != "d" && unidade != "dd" && unidade != "day")
                throw new NotSupportedException("datediff: unit " + unidade);
            if (args[1] == null || args[1] is DBNull || args[2] == null || args[2] is DBNull)
                return null;
            DateTime a = DateTime.Parse(Convert.ToString(args[1], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            DateTime b = DateTime.Parse(Convert.ToString(args[2], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            return (long)(b.Date - a.Date).TotalDays;
        }
    }

    /// <summary>getdate(): the local date and time as text.</summary>
    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class GetDate : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
