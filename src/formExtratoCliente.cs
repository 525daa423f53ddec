/*
 * Shows one client's account statement in a read-only grid. The constructor stores the client
 * code, name and balance passed by the caller, defines five grid columns through the Browse
 * wrapper, restores saved column widths and then fills the rows from the local movcliente table.
 * The Load handler later puts the name in the header label. Closing through the menu saves the
 * column widths under the same key before disposing the wrapper and the form.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data.SqlServerCe;

namespace MobileEnc
{
    public partial class formExtratoCliente : Form
    {
        /// <summary>
        /// Wraps gridExtracto and addresses cells by column key and row index; it is created in the
        /// constructor and disposed on close.
        /// </summary>
        private Browse g;

        private string m_codigo = "";
        private string m_nome = "";
        private Double m_saldo = 0;

        public formExtratoCliente(string codigo,string nome,Double saldo)
        {
            InitializeComponent();
            m_codigo = codigo;
            m_nome = nome;
            m_saldo = saldo;
            this.g = new Browse(gridExtracto);
            // The second argument of each call is the key that SetValorColuna uses later, so the
            // keys must match those in LoadExtrato.
            this.g.CriaColuna("Data", "data", "L", 60, typeof(DateTime), "dd-MM-yyyy", false, true, false, "", false);
            this.g.CriaColuna("Tipo", "tipo", "L", 30, typeof(String), "", false, true, false, "", false);
            this.g.CriaColuna("Número", "numero", "L", 55, typeof(String), "", false, true, false, "", false);
            this.g.CriaColuna("Total Doc.", "totaldoc", "R", 50, typeof(Double), MainMod.Config_Format_DecimaisGeral, false, true, false, "", false);
            this.g.CriaColuna("Saldo Doc.", "saldodoc", "R", 50, typeof(Double), MainMod.Config_Format_DecimaisGeral, false, true, false, "", false);
            // Widths are stored under "extratoclientegrid" in the config database;
            // menuFechar_Click saves under the same key, so both strings must change together.
            this.g.ReadColsWidths(MainMod.ConnStrDBConfig(), "extratoclientegrid");
            CellStyle s = gridExtracto.Styles["Normal"];
            s.Border.Width = 0;
            // Rows are loaded here in the constructor, so the grid is already full before the Load
            // event sets the label.
            LoadExtrato();
        }

        private void menuFechar_Click(object sender, EventArgs e)
        {
            // Saving happens only on this menu path, so width changes are kept only when the form
            // is closed this way.
            this.g.SaveColsWidths(MainMod.ConnStrDBConfig(), "extratoclientegrid");
            this.g.Dispose();
            this.Close();
        }

        private void formExtratoCliente_Load(object sender, EventArgs e)
        {
            lblCliente.Text = String.Format("{0}", m_nome);
        }

        private void LoadExtrato()
        {
            Cursor.Current = Cursors.WaitCursor;
            SqlCeConnection tConnection = new SqlCeConnection(MainMod.ConnStrDB());
            tConnection.Open();
            SqlCeCommand tCmd = new SqlCeCommand();
            tCmd.Connection = tConnection;
            // Sorting by date and then by number gives a chronological statement with a stable
            // order within the same day.
            tCmd.CommandText = "Select * from movcliente Where cliente=@cliente order by data,numero ";
            // A null client code is sent as an empty string, so the query matches only rows whose
            // client field is empty.
            tCmd.Parameters.Add(new SqlCeParameter("@cliente", m_codigo ?? ""));
            SqlCeDataReader tReader = tCmd.ExecuteReader();

            Double vMov = 0;
            int linha = 0; 
            while (tReader.Read())
            {
                // The sign code decides the shown sign: "D+" and "C-" keep the amounts, "D-" and
                // "C+" negate them, and any other code keeps them, so totaldoc 100 with "D-" shows
                // -100.
                string vSinal = tReader["afecta"].ToString().Trim();
                Double vMovDoc = MainMod.drdouble(tReader["totaldoc"]);
                Double vSaldoDoc = MainMod.drdouble(tReader["saldodoc"]);
                Double vMovDoc1 = 0;
                Double vMovRec1 = 0;
                if (vSinal == "D+" || vSinal == "C-")
                {
                    vMovDoc1 = vMovDoc;
                    vMovRec1 = vSaldoDoc;
                }
                else
                {
                    if (vSinal == "D-" || vSinal == "C+")
                    {
                        vMovDoc1 = vMovDoc * -1;
                        vMovRec1 = vSaldoDoc * -1;
                    }
                    else
                    {
                        vMovDoc1 = vMovDoc;
                        vMovRec1 = vSaldoDoc;
                    }
                }
                vMov = vMov + vMovDoc1;
                linha = this.g.AdicionaLinha();
                this.g.SetValorColuna("data", tReader["data"].ToString().Trim(), linha);
                this.g.SetValorColuna("tipo", tReader["tipo"].ToString().Trim(), linha);
                this.g.SetValorColuna("numero", tReader["numero"].ToString().Trim(), linha);
                this.g.SetValorColuna("totaldoc", vMovDoc1, linha);
                this.g.SetValorColuna("saldodoc", vMovRec1, linha);
            }
            // The first added row stays blank as a spacer, and the balance goes on the second.
            linha = this.g.AdicionaLinha();
            linha = this.g.AdicionaLinha();
            this.g.SetValorColuna("numero", "SALDO", linha);
            // The balance shown is the value the caller passed in, not a sum of the rows above.
            this.g.SetValorColuna("saldodoc", m_saldo, linha);
           
            // The reader is closed before the connection, because an open reader keeps the
            // connection busy.
            tReader.Close();
            tReader.Dispose();
            tCmd.Dispose();
            tConnection.Close();
            tConnection.Dispose();
            Cursor.Current = Cursors.Default;
        }
   }
}
