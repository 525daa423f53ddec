// Stand-in for Microsoft SQL Server Compact (System.Data.SqlServerCe): SqlCeDataAdapter, filling a
// DataTable from an SQLite result read through Mono.Data.Sqlite.
using System;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataAdapter : IDisposable
    {
        SqlCeCommand select;

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            select = selectCommand;
        }

        /// <summary>One column per result column (a repeated name gets 1, 2, ... appended, as the
        /// .NET adapters do), rows loaded unchanged.</summary>
        public int Fill(DataTable dataTable)
        {
            int n = 0;
            using (SqlCeDataReader r = select.ExecuteReader())
            {
                DataColumn[] cols = new DataColumn[r.FieldCount];
                for (int i = 0; i < cols.Length; i++)
                {
                    string nome = r.Nome(i);
                    cols[i] = dataTable.Columns[nome];
                    if (cols[i] == null || Array.IndexOf(cols, cols[i]) < i)
                    {
                        string nomebase = nome;
                        for (int k = 1; dataTable.Columns.Contains(nome); k++) nome = nomebase + k;
                        cols[i] = dataTable.Columns.Add(nome, r.Tipo(i));
                    }
                }
                dataTable.BeginLoadData();
                while (r.Read())
                {
                    DataRow row = dataTable.NewRow();
                    for (int i = 0; i < cols.Length; i++) row[cols[i]] = r.Valor(i);
                    dataTable.Rows.Add(row);
                    row.AcceptChanges();
                    n++;
                }
                dataTable.EndLoadData();
            }
            return n;
        }

        public void Dispose() { }
    }
}
