// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe): SqlCeTransaction, handing the work
// on to an SQLite transaction through Mono.Data.Sqlite.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeTransaction : IDisposable
    {
        SqliteTransaction trans;

        internal SqlCeTransaction(SqliteTransaction trans)
        {
            this.trans = trans;
        }

        public void Commit()
        {
            trans.Commit();
            trans = null;
        }

        public void Rollback()
        {
            trans.Rollback();
            trans = null;
        }

        /// <summary>An open transaction is rolled back.</summary>
        public void Dispose()
        {
            if (trans == null) return;
            trans.Dispose();
            trans = null;
        }
    }
}
