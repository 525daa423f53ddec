using System;

using System.Data;
using System.Data.SqlServerCe;

using System.Drawing;

using C1.Win.C1FlexGrid;

namespace MobileEnc
{
    /// <summary>
    /// Holds one client read from the local database, the sibling of Produto. It fills a
    /// two-column data sheet grid and owns the Browse built for it. Codigo stays null until a
    /// client has been loaded.
    /// </summary>
    public class Cliente : IDisposable
    {
        private Browse g;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the Browse is released: the object is shared between forms and stays
                // usable, and a second Dispose does nothing.
                if (g != null) g.Dispose();
                g = null;
            }
        }

        private string m_codigo;
        private string m_descricao = "";
        private string m_deferencia = "";
        private string m_morada = "";
        private string m_localidade = "";
        private string m_codigopostal = "";
        private string m_contribuinte = "";
        private string m_precario = "";

        private double m_desconto1;
        private double m_desconto2;
        private double m_desconto3;

        private double m_saldo;

        public Cliente()
        {
        }

        public String Codigo
        {
            get { return m_codigo; }
        }

        public String Descricao
        {
            get { return m_descricao; }
        }

        public String Deferencia
        {
            get { return m_deferencia; }
        }

        public String Morada
        {
            get { return m_morada; }
        }

        public String Localidade
        {
            get { return m_localidade; }
        }

        public String CodigoPostal
        {
            get { return m_codigopostal; }
        }

        public String Contribuinte
        {
            get { return m_contribuinte; }
        }

        public String Precario
        {
            get { return m_precario; }
        }

        public double Desconto1
        {
            get { return m_desconto1; }
        }

        public double Desconto2
        {
            get { return m_desconto2; }
        }

        public double Desconto3
        {
            get { return m_desconto3; }
        }

        public double Saldo
        {
            get { return m_saldo; }
        }

        /// <summary>
        /// Reads the client and its balance. Like LoadProduto, the fields are only assigned when
        /// the client exists. The balance is the signed sum of MovCliente.saldodoc: D+ and C-
        /// count as stored, D- and C+ negated, as in the client statement.
        /// </summary>
        public void LoadCliente(String codigo)
        {
            SqlCeConnection conn1 = new SqlCeConnection(MainMod.ConnStrDB());
            conn1.Open();

            SqlCeDataReader r;

            SqlCeCommand cmd = new SqlCeCommand();
            cmd.CommandText = "select * from Clientes where codigo=@codigo ";
            cmd.Connection = conn1;
            cmd.Parameters.Add("@codigo", SqlDbType.NChar, 10).Value = codigo;
            r = cmd.ExecuteReader();
            bool existe = r.Read();
            if (existe)
            {
                m_codigo = r["codigo"].ToString().Trim();
                m_descricao = r["descricao"].ToString().Trim();
                m_deferencia = r["deferencia"].ToString().Trim();
                m_morada = r["morada"].ToString().Trim();
                m_localidade = r["localidade"].ToString().Trim();
                m_codigopostal = r["codigopostal"].ToString().Trim();
                m_contribuinte = r["contribuinte"].ToString().Trim();
                m_precario = r["precario"].ToString().Trim();
                m_desconto1 = MainMod.drdouble(r["desconto1"]);
                m_desconto2 = MainMod.drdouble(r["desconto2"]);
                m_desconto3 = MainMod.drdouble(r["desconto3"]);
            }
            r.Close();

            if (existe)
            {
                double saldo = 0;
                cmd.CommandText = "select afecta,saldodoc from MovCliente where cliente=@codigo";
                r = cmd.ExecuteReader();
                while (r.Read())
                {
                    string sinal = r["afecta"].ToString().Trim();
                    double valor = MainMod.drdouble(r["saldodoc"]);
                    if (sinal == "D-" || sinal == "C+")
                        saldo -= valor;
                    else
                        saldo += valor;
                }
                r.Close();
                m_saldo = saldo;
            }
            r.Dispose();
            cmd.Dispose();

            conn1.Close();
            conn1.Dispose();
        }

        /// <summary>
        /// Rebuilds the client's data sheet. The caption column is named "Caption": the forms
        /// open the client picker when it is tapped.
        /// </summary>
        public void ShowFicha(C1FlexGrid grid)
        {
            g = new Browse(grid);
            g.LimpaGrid();
            g.CriaColuna("", "Caption", "L", 70, typeof(string), "", false, true, false, "", false);
            g.CriaColuna("Dados do Cliente", "Value", "L", 150, typeof(string), "", true, true, false, "", false);

            grid.AllowSorting = AllowSortingEnum.None;

            grid.Cols["Caption"].Style.BackColor = Color.Silver;
            grid.Cols["Caption"].Style.Font = new Font("Verdana", 8, FontStyle.Regular);

            Linha("Código:", m_codigo);
            Linha("Nome:", m_descricao);
            Linha("Morada:", m_morada);
            Linha("Localidade:", m_localidade);
            Linha("Cód.Postal:", m_codigopostal);
            Linha("Contribuinte:", m_contribuinte);
            Linha("Preçário:", m_precario);
            if (m_desconto1 != 0) Linha("Desc.1:", m_desconto1.ToString("#,##0.00"));
            if (m_desconto2 != 0) Linha("Desc.2:", m_desconto2.ToString("#,##0.00"));
            if (m_desconto3 != 0) Linha("Desc.3:", m_desconto3.ToString("#,##0.00"));
            Linha("Saldo:", m_saldo.ToString(MainMod.Config_Format_DecimaisGeral));
        }

        private void Linha(string caption, string valor)
        {
            int row = g.AdicionaLinha();
            g.SetValorColuna("Caption", caption, row);
            g.SetValorColuna("Value", valor, row);
        }
    }
}
