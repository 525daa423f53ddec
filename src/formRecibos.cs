/*
 * Shows the receipts (Recibos) of one customer, chosen from a search dialog, and lets the user
 * add, delete and print them and open the customer's statement. On load the form opens a SQL
 * Server CE connection that is kept open for the form's lifetime, sets up the receipt grid and
 * then asks for a customer. The customer code held in m_cliente keys every query on Recibos and
 * RecibosLin. After each change, LoadRecibos re-reads the receipt list. Deleting a receipt also
 * changes document balances in MovCliente inside one transaction. Printing sends the selected
 * receipt to a serial printer, section by section.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

namespace MobileEnc
{
	public class formRecibos : System.Windows.Forms.Form
	{
		#region Declarações

        /// <summary>
        /// Wrapper around gridRecibos, created in formRecibos_Load, so the handlers that read from
        /// it depend on Load having run.
        /// </summary>
        private Browse m_gridRecibos;
        private Cliente m_cliente;
        /// <summary>
        /// Opened in formRecibos_Load and shared by LoadRecibos, the delete and the print; closed
        /// in menuSair_Click or when PesqCliente fails.
        /// </summary>
        private SqlCeConnection conn;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private C1.Win.C1FlexGrid.C1FlexGrid gridCliente;
        private System.Windows.Forms.MenuItem menuOpcoes;
        private System.Windows.Forms.MenuItem menuSair;
        private C1.Win.C1FlexGrid.C1FlexGrid gridRecibos;
        private System.Windows.Forms.Label lblNomeCliente;
        private System.Windows.Forms.MenuItem menuEliminarRecibo;
        private System.Windows.Forms.MenuItem menuNovoRecibo;
        private System.Windows.Forms.MenuItem menuExtrato;
        private System.Windows.Forms.MenuItem menuImprimeRecibo;
		private System.ComponentModel.IContainer components = null;

		#endregion Declarações

		#region Construtores

		public formRecibos()
		{
			InitializeComponent();
		}

		#endregion Construtores

		#region Propriedades

        /// <summary>
        /// Null until formRecibos_Load has opened the connection.
        /// </summary>
        public SqlCeConnection Connection { get { return conn; } }

		#endregion Propriedades

		#region Funçoes

        /// <summary>
        /// Column widths are saved first, while m_gridRecibos is still usable. The connection and
        /// the wrappers are released before the form closes, because Dispose below only releases
        /// designer components.
        /// </summary>
        private void menuSair_Click(object sender, System.EventArgs e)
        {
            m_gridRecibos.SaveColsWidths(MainMod.ConnStrDBConfig(), "gridrecibos");

            conn.Close();
            conn.Dispose();
            m_gridRecibos.Dispose();
            m_cliente.Dispose();
            Close();
        }

        private void formRecibos_Load(object sender, System.EventArgs e)
        {
            // One connection per form instance, kept open instead of being opened per query.
            conn = new SqlCeConnection(MainMod.ConnStrDB());
            conn.Open();

            m_gridRecibos = new Browse(gridRecibos);
            // The second argument of each column is the name that the delete and print handlers
            // pass to GetValorColuna, so a rename here must be matched there.
            m_gridRecibos.CriaColuna("Data", "Data", "L", 80, typeof(DateTime), "dd-MM-yyyy", false, true, false, "", false);
            m_gridRecibos.CriaColuna("Tipo", "Tipo", "L", 80, typeof(String), "", false, true, false, "", false);
            m_gridRecibos.CriaColuna("Número", "Numero", "L", 80, typeof(String), "", false, true, false, "", false);
            m_gridRecibos.CriaColuna("Valor", "Valor", "R", 80, typeof(Double), MainMod.Config_Format_DecimaisGeral, false, true, false, "", false);
            // The stored codes are S and N. menuEliminarRecibo_Click compares these two flags
            // against "S".
            m_gridRecibos.CriaColuna("Env.SQL", "EnviadoSQL", "L", 80, typeof(String), "", false, true, false, "S:Sim;N:Não", false);
            m_gridRecibos.CriaColuna("Env.ECN", "EnviadoECN", "L", 80, typeof(String), "", false, true, false, "S:Sim;N:Não", false);
            m_gridRecibos.CriaColuna("Observações", "Observacoes", "L", 80, typeof(String), "", false, true, false, "", false);
            // Widths are read after all columns exist, under the same "gridrecibos" key that
            // menuSair_Click saves to.
            m_gridRecibos.ReadColsWidths(MainMod.ConnStrDBConfig(), "gridrecibos");

            Cursor.Current = Cursors.Default;

            // Instanciar Classe
            m_cliente = new Cliente();
            // Pesquisa do cliente
            PesqCliente();
        }

        /// <summary>
        /// Reads every Recibos row for the current customer, ordered by tipo then numero, and hands
        /// the table to the grid. Called after a customer search, after a new receipt and after a
        /// delete.
        /// </summary>
        private void LoadRecibos()
        {
            Cursor.Current = Cursors.WaitCursor;

            SqlCeCommand sqlselect = new SqlCeCommand();
            sqlselect.Connection = conn;
            sqlselect.CommandText = "Select * from Recibos where cliente=@cliente order by tipo,numero ";
            sqlselect.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = m_cliente.Codigo;
            SqlCeDataAdapter da = new SqlCeDataAdapter(sqlselect);
            DataTable dt = new DataTable();
            da.Fill(dt);
            m_gridRecibos.Carrega(dt);

            sqlselect.Dispose();
            da.Dispose();
            dt.Dispose();

            // Row 0 is the header, so a count above 1 means at least one receipt exists. Row 1,
            // the first receipt, is then selected.
            if (gridRecibos.Rows.Count > 1)
            {
                m_gridRecibos.SeleccionaItem(1);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Opens the customer search modally. On OK the chosen customer is loaded into m_cliente,
        /// shown in gridCliente and named in the label. On cancel the previous customer stays. Any
        /// exception closes the connection and the whole form.
        /// </summary>
        private void PesqCliente()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {

                formPesquisaClientes frmpesqcliente = new formPesquisaClientes(true);
                DialogResult dresult = frmpesqcliente.ShowDialog();

                if (dresult == DialogResult.OK)
                {
                    // Código do cliente
                    m_cliente.LoadCliente(frmpesqcliente.Codigo);
                    m_cliente.ShowFicha(gridCliente);
                    lblNomeCliente.Text = frmpesqcliente.Descricao;
                }
                else
                {
                    // A cancel with no customer ever chosen returns the user to the Cliente tab.
                    if (m_cliente.Codigo == null)
                    {
                        tabControl1.SelectedIndex = 0;
                    }
                }

                frmpesqcliente.Close();
                frmpesqcliente.Dispose();

                // Runs on OK and cancel alike, so a cancel re-reads the current customer's
                // receipts.
                LoadRecibos();
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                conn.Close();
                this.Close();

            }
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// HitTest maps the mouse position to a grid cell. Only a click on a cell in the column
        /// named "caption" (any case) reopens the customer search.
        /// </summary>
        private void gridCliente_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            C1.Win.C1FlexGrid.HitTestInfo htinfo = gridCliente.HitTest(e.X, e.Y);

            if (htinfo.Type == C1.Win.C1FlexGrid.HitTestTypeEnum.Cell)
            {
                C1.Win.C1FlexGrid.Column col = gridCliente.Cols[htinfo.Column];
                C1.Win.C1FlexGrid.Row row = gridCliente.Rows[htinfo.Row];

                // pesquisa de cliente pelo nome/caption
                if (col.Name.ToLower() == "caption")
                {
                    PesqCliente();
                }
            }
        }

        #endregion Funçoes

        /// <summary>
        /// Sets the menu for the visible tab. On tab 0 only Extrato is enabled. On tab 1 Novo,
        /// Imprime and Extrato are enabled, and Eliminar too unless deletion is configured off. Any
        /// exception is swallowed, leaving the menu as far as it got.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {

                if (tabControl1.SelectedIndex == 0) // cliente
                {
                    // Re-reads the customer so balance changes from added or deleted receipts show
                    // on the card. This is skipped when no customer code is set.
                    if (m_cliente.Codigo != null && m_cliente.Codigo.Length > 0)
                    {
                        m_cliente.LoadCliente(m_cliente.Codigo);
                        m_cliente.ShowFicha(gridCliente);
                    }

                    menuEliminarRecibo.Enabled = false;
                    menuImprimeRecibo.Enabled = false;
                    menuNovoRecibo.Enabled = false;
                    menuExtrato.Enabled = true;
                }
                else if (tabControl1.SelectedIndex == 1) // Recibos
                {
                    menuImprimeRecibo.Enabled = true;

                    // Only the exact value "N" disables deletion. Any other value, including an
                    // empty one, enables it.
                    if (MainMod.Config_EliminaRecibos == "N")
                    {
                        menuEliminarRecibo.Enabled = false;
                    }
                    else
                    {
                        menuEliminarRecibo.Enabled = true;
                    }

                    menuNovoRecibo.Enabled = true;
                    menuExtrato.Enabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the insert dialog for the current customer. The list is reloaded whatever the
        /// dialog returns, so any receipt it saved appears.
        /// </summary>
        private void menuNovoRecibo_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Fazer novo Recibo
            formRecibosIns frmrecibosnew = new formRecibosIns(m_cliente);
            DialogResult dresult = frmrecibosnew.ShowDialog();
            if (dresult == DialogResult.OK)
            {
                // OK...
            }
            frmrecibosnew.Close();
            frmrecibosnew.Dispose();
            LoadRecibos();
        }

        private void menuEliminarRecibo_Click(object sender, System.EventArgs e)
        {
            // Only the header row is present, so there is no receipt to delete.
            if (gridRecibos.Rows.Count < 2)
                return;

            // Tipo and numero, with the customer code, identify the receipt in Recibos and its
            // lines in RecibosLin.
            string tipo = m_gridRecibos.GetValorColuna("Tipo", -1).ToString().Trim();
            string numero = m_gridRecibos.GetValorColuna("Numero", -1).ToString().Trim();
            string enviadosql = m_gridRecibos.GetValorColuna("EnviadoSQL", -1).ToString().Trim();
            string enviadoecn = m_gridRecibos.GetValorColuna("EnviadoECN", -1).ToString().Trim();

            // Receipts flagged "S" as sent to the server, or sent by ECN, are refused before any
            // confirmation is asked.
            if (enviadosql == "S")
            {
                MessageBox.Show("Não pode eliminar recibos já enviados para o servidor!", "Atenção",
                MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                return;
            }

            if (enviadoecn == "S")
            {
                MessageBox.Show("Não pode eliminar recibos já enviados por ECN!", "Atenção",
                MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                return;
            }


            string mensagem = string.Format("Confirma a ELIMINAÇÃO do Recibo nº{0}", numero);
            // Button2 (No) is the default, so pressing Enter does not delete.
            DialogResult dr = MessageBox.Show(mensagem, "Eliminar", MessageBoxButtons.YesNo,
                         MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (dr == DialogResult.Yes)
            {
                Cursor.Current = Cursors.WaitCursor;


                // The lines read below drive the balance updates, so they must be read before the
                // lines are deleted by the RecibosLin delete below.
                SqlCeTransaction vn_transaccao = conn.BeginTransaction();
                // funçao para ler linhas do documento
                SqlCeCommand sqlselect = new SqlCeCommand();
                sqlselect.Connection = conn;
                sqlselect.CommandText = "Select * from RecibosLin Where cliente=@cliente and ReciboTipo=@tipo and ReciboNum=@numero";
                sqlselect.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = m_cliente.Codigo;
                sqlselect.Parameters.Add("@tipo", SqlDbType.NChar, 3).Value = tipo;
                sqlselect.Parameters.Add("@numero", SqlDbType.NChar, 8).Value = numero;
                SqlCeDataAdapter da = new SqlCeDataAdapter(sqlselect);
                DataTable dt = new DataTable();
                da.Fill(dt);
                // For each receipt line, docvalor is added back to SaldoDoc of the paid document
                // in MovCliente. For example, a line paying 50 on a document whose SaldoDoc is 0
                // leaves it at 50.
                foreach (DataRow dr_lin in dt.Rows)
                {

                    string docTipo = dr_lin["doctipo"].ToString().Trim();
                    string docNumero = dr_lin["docnum"].ToString().Trim();
                    string docData = dr_lin["docdata"].ToString().Trim();
                    string creditoTipo = dr_lin["creditotipo"].ToString().Trim();
                    string creditoNumero = dr_lin["creditonum"].ToString().Trim();
                    string creditoData = dr_lin["creditodata"].ToString().Trim();
                    double docValor = MainMod.drdouble(dr_lin["docvalor"]);

                    // fazer update do saldo
                    SqlCeCommand sql_Update = new SqlCeCommand();
                    sql_Update.Connection = conn;
                    sql_Update.Transaction = vn_transaccao;
                    // Only the first three characters of the stored tipo are compared, to match
                    // the 3-character document type parameter.
                    sql_Update.CommandText = string.Format(@"Update MovCliente Set SaldoDoc=SaldoDoc+@docvalor where substring(tipo,1,3)=@doctipo and numero=@docnumero and data=@docdata");
                    sql_Update.Parameters.Clear();
                    sql_Update.Parameters.Add("@doctipo", SqlDbType.NChar, 3).Value = docTipo;
                    sql_Update.Parameters.Add("@docnumero", SqlDbType.NChar, 8).Value = docNumero;
                    sql_Update.Parameters.Add("@docvalor", SqlDbType.Money).Value = docValor;
                    sql_Update.Parameters.Add("@docdata", SqlDbType.NChar, 10).Value = docData;

                    sql_Update.ExecuteNonQuery();

                    // When a line carries a credit document, the same docvalor is also added to
                    // that credit document's SaldoDoc. It uses the same statement with the credit
                    // keys. A line of 50 with a credit therefore raises both balances by 50.
                    if (creditoTipo.Trim().Length > 0)
                    {
                        sql_Update.CommandText = string.Format(@"Update MovCliente Set SaldoDoc=SaldoDoc+@docvalor where substring(tipo,1,3)=@doctipo and numero=@docnumero and data=@docdata");
                        sql_Update.Parameters.Clear();
                        sql_Update.Parameters.Add("@doctipo", SqlDbType.NChar, 3).Value = creditoTipo;
                        sql_Update.Parameters.Add("@docnumero", SqlDbType.NChar, 8).Value = creditoNumero;
                        sql_Update.Parameters.Add("@docvalor", SqlDbType.Money).Value = docValor;
                        sql_Update.Parameters.Add("@docdata", SqlDbType.NChar, 10).Value = creditoData;
                        sql_Update.ExecuteNonQuery();
                    }

                }
                dt.Dispose();
                da.Dispose();

                // --------------------------------------------------------------------------------
                // eliminar linhas e capa agora...

                // Recibo
                SqlCeCommand sql_Delete = new SqlCeCommand();
                sql_Delete.Connection = conn;
                sql_Delete.Transaction = vn_transaccao;
                // The header row is removed first and the lines second. Both run in the same
                // transaction as the balance updates.
                sql_Delete.CommandText = "Delete from recibos where cliente=@cliente and tipo=@tipo and numero=@numero";
                sql_Delete.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = m_cliente.Codigo;
                sql_Delete.Parameters.Add("@tipo", SqlDbType.NChar, 3).Value = tipo;
                sql_Delete.Parameters.Add("@numero", SqlDbType.NChar, 8).Value = numero;
                sql_Delete.ExecuteNonQuery();

                // Linhas
                sql_Delete.CommandText = "Delete from RecibosLin Where cliente=@cliente and recibotipo=@tipo and recibonum=@numero";
                sql_Delete.ExecuteNonQuery();


                // The balance updates and both deletes take effect together here. If any statement
                // throws earlier, this Commit is not reached.
                vn_transaccao.Commit();


                // Re-reads the list so the deleted receipt disappears and the first remaining one
                // is selected.
                LoadRecibos();
                Cursor.Current = Cursors.Default;
            }
        }

        private void menuExtrato_Click(object sender, System.EventArgs e)
        {
            // Reloads the customer first, so the Saldo passed to the statement reflects the latest
            // changes.
            m_cliente.LoadCliente(m_cliente.Codigo);
            formExtratoCliente frmExtrato = new formExtratoCliente(m_cliente.Codigo, m_cliente.Descricao, m_cliente.Saldo);
            frmExtrato.ShowDialog();
            frmExtrato.Dispose();
        }

        private void menuImprimeRecibo_Click(object sender, System.EventArgs e)
        {

            // No receipt row, nothing to print.
            if (gridRecibos.Rows.Count < 2)
                return;

            ImprimeRecibo_MZ320();
        }

        // Antigo recibo... só imprime um Recibo!
        private void ImprimeRecibo_MZ320()
        {
            // Prints the selected receipt in sections: company header, customer block, title,
            // amount in words and total, paid documents, observations and footer. Each section is
            // built in rPrin and flushed with SendToPrinter. Printer command strings are written
            // straight to the port between flushes, so each one applies to the sections sent after
            // it. Any exception closes the port and shows a warning.
            System.IO.Ports.SerialPort comPort = new System.IO.Ports.SerialPort();
            try
            {
                // iLinha counts printed lines in the current buffer. It is reset after
                // each SendToPrinter, and iMaxCol (47) is the line width used for the rules and
                // right alignment.
                int iLinha = 0;
                int iMaxCol = 47;
                // Dados do documento
                string tipo = m_gridRecibos.GetValorColuna("Tipo", -1).ToString().Trim();
                string numero = m_gridRecibos.GetValorColuna("Numero", -1).ToString().Trim();
                // This text is parsed with Convert.ToDateTime below, so it must be a date the
                // current culture can read.
                string data = m_gridRecibos.GetValorColuna("data", -1).ToString().Trim();
                double valor = MainMod.drdouble(m_gridRecibos.GetValorColuna("Valor", -1));
                string observacoes = m_gridRecibos.GetValorColuna("observacoes", -1).ToString().Trim();

                // IMprimir
                comPort.PortName = MainMod.printer_comport;
                comPort.Parity = System.IO.Ports.Parity.None;
                comPort.StopBits = System.IO.Ports.StopBits.One;
                comPort.DataBits = 8;
                comPort.BaudRate = MainMod.drint(MainMod.printer_comspeed);
                // A write that cannot finish within 5000 ms throws, which ends in the catch below.
                comPort.WriteTimeout = 5000;
                comPort.Open();

                RS232Printer rPrin = new RS232Printer();
                // The width given here is also the column that R right-aligns to and the length of
                // every '=' rule.
                rPrin.Init(iMaxCol);

                comPort.Write("! U1 SETLP 7 1 48\r"); // Letra no tamanho máximo
                // The first company line is flushed on its own so that only it prints with the
                // preceding font command, before the next commands change it.
                rPrin.L(iLinha, 0, MainMod.EmpresaCab1.Trim());
                rPrin.SendToPrinter(comPort);

                comPort.Write("! U1 SETLP 7 0 24 ");
                comPort.Write("! U1 SETLF 2 ");

                if (MainMod.EmpresaCab2.Length > 0)
                {
                    iLinha++;
                    rPrin.L(iLinha, 2, MainMod.EmpresaCab2);
                }

                if (MainMod.EmpresaCab3.Length > 0)
                {
                    iLinha++;
                    rPrin.L(iLinha, 2, MainMod.EmpresaCab3);
                }

                if (MainMod.EmpresaCab4.Length > 0)
                {
                    iLinha++;
                    rPrin.L(iLinha, 2, MainMod.EmpresaCab4);
                }

                if (MainMod.EmpresaCab5.Length > 0)
                {
                    iLinha++;
                    rPrin.L(iLinha, 2, MainMod.EmpresaCab5);
                }

                if (MainMod.EmpresaCab6.Length > 0)
                {
                    iLinha++;
                    rPrin.L(iLinha, 2, MainMod.EmpresaCab6);
                }
                if (MainMod.EmpresaCab7.Length > 0)
                {
                    iLinha++;
                    rPrin.L(iLinha, 2, MainMod.EmpresaCab7);
                }

                // Two steps leave one blank line between the company header and the customer's
                // name block.
                iLinha++;
                iLinha++;

                // Cabeçalho Cliente
                rPrin.L(iLinha, 2, m_cliente.Deferencia);
                iLinha++;
                rPrin.L(iLinha, 2, m_cliente.Descricao);
                iLinha++;
                rPrin.L(iLinha, 2, m_cliente.Morada);
                iLinha++;
                rPrin.L(iLinha, 2, m_cliente.Localidade);
                iLinha++;
                rPrin.L(iLinha, 2, m_cliente.CodigoPostal);

                iLinha++;
                rPrin.L(iLinha, 2, string.Format("Contribuinte:{0}", m_cliente.Contribuinte));
                rPrin.SendToPrinter(comPort);

                // Cabeçalho
                comPort.Write("! U1 SETBOLD 2\r");
                iLinha = 1;
                rPrin.L(iLinha, 0, string.Format("Recibo Cliente ({0}) No {1}", tipo, numero));
                iLinha++;
                // Throws if the grid date does not parse. The print then stops with the warning,
                // and the sections already sent stay printed.
                DateTime dtdata = System.Convert.ToDateTime(data);
                rPrin.L(iLinha, 0, string.Format("Data : {0}", dtdata.ToString("dd-MM-yyyy")));
                rPrin.R(iLinha, iMaxCol, string.Format("Vend:({0})", MainMod.Vendedor));
                iLinha++;
                rPrin.L(iLinha, 0, new string('=', iMaxCol));
                rPrin.SendToPrinter(comPort);

                #region Totais
                // Totais
                comPort.Write("! U1 SETBOLD 0\r");
                iLinha = 0;
                rPrin.L(iLinha, 0, "Recebemos de V.Exas o montante de :");
                rPrin.SendToPrinter(comPort);
                iLinha = 0;
                // The amount is written out in words through Funcoes.extenso, flushed as its own
                // block.
                rPrin.M(iLinha, 0, Funcoes.extenso(valor, "EUROS", "M"), iMaxCol);
                rPrin.SendToPrinter(comPort);

                // Espaço para o valor
                iLinha++;
                rPrin.L(iLinha, 0, "Total do Recibo:");
                rPrin.R(iLinha, iMaxCol, valor.ToString(MainMod.Config_Format_DecimaisGeral));
                rPrin.SendToPrinter(comPort);
                #endregion Totais

                iLinha = 0;
                // Relação de documentos
                comPort.Write("! U1 SETBOLD 2\r");
                rPrin.SendToPrinter(comPort);
                comPort.Write("! U1 SETBOLD 0\r");
                iLinha++;
                // The heading is placed after bold is turned back off, so it prints in normal
                // weight.
                rPrin.L(iLinha, 0, "Relação dos documentos pagos:");
                rPrin.SendToPrinter(comPort);

                // Bold stays on for the rule, the column titles and the second rule, all flushed
                // together.
                comPort.Write("! U1 SETBOLD 2\r");
                iLinha = 0;
                rPrin.L(iLinha, 0, new string('=', iMaxCol));
                iLinha++;
                rPrin.L(iLinha, 0, "Tipo");
                // The offsets 8 and 18 must stay aligned with the detail columns of the document
                // and credit lines printed below.
                rPrin.L(iLinha, 8, "Numero");
                rPrin.L(iLinha, 18, "Data");
                rPrin.R(iLinha, iMaxCol, "Pago");
                iLinha++;
                rPrin.L(iLinha, 0, new string('=', iMaxCol));
                rPrin.SendToPrinter(comPort);

                iLinha = 0;
                comPort.Write("! U1 SETBOLD 0\r");

                // funçao para ler linhas do recibo
                SqlCeCommand sqlselect = new SqlCeCommand();
                sqlselect.Connection = conn;
                sqlselect.CommandText = "Select * from RecibosLin Where cliente=@cliente and ReciboTipo=@tipo and ReciboNum=@numero";
                sqlselect.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = m_cliente.Codigo;
                sqlselect.Parameters.Add("@tipo", SqlDbType.NChar, 3).Value = tipo;
                sqlselect.Parameters.Add("@numero", SqlDbType.NChar, 8).Value = numero;
                SqlCeDataAdapter da = new SqlCeDataAdapter(sqlselect);
                DataTable dt = new DataTable();
                da.Fill(dt);

                // Each line prints the paid document with docvalor. A line with a credit gets a
                // second row for the credit document with the same docvalor negated. For example,
                // 50 prints as 50 and then -50, both in Config_Format_DecimaisGeral.
                foreach (DataRow dr_lin in dt.Rows)
                {
                    string creditoTipo = dr_lin["creditotipo"].ToString().Trim();
                    string docTipo = dr_lin["doctipo"].ToString().Trim();
                    string docNumero = dr_lin["docnum"].ToString().Trim();
                    string docData = dr_lin["docdata"].ToString().Trim();
                    // An unparsable docdata throws here and ends the print with the warning.
                    DateTime dtdocdata = System.Convert.ToDateTime(docData);
                    double docValor = MainMod.drdouble(dr_lin["docvalor"]);

                    rPrin.L(iLinha, 0, docTipo);
                    rPrin.L(iLinha, 8, docNumero);
                    rPrin.L(iLinha, 18, dtdocdata.ToString("dd-MM-yyyy"));
                    rPrin.R(iLinha, iMaxCol, docValor.ToString(MainMod.Config_Format_DecimaisGeral));
                    iLinha++;

                    if (creditoTipo.Trim().Length > 0)
                    {
                        string creditotipo = dr_lin["creditotipo"].ToString().Trim();
                        string creditonum = dr_lin["creditonum"].ToString().Trim();
                        string creditodata = dr_lin["creditodata"].ToString().Trim();
                        DateTime dtcreditodata = System.Convert.ToDateTime(creditodata);

                        int sinal = -1; // credito... é negativo...
                        // The sign only affects the printed value. Nothing is written back to the
                        // database.
                        double crvalor = MainMod.drdouble(dr_lin["docvalor"]) * sinal;

                        // imprimir linha credito
                        rPrin.L(iLinha, 0, creditotipo);
                        rPrin.L(iLinha, 8, creditonum);
                        rPrin.L(iLinha, 18, dtcreditodata.ToString("dd-MM-yyyy"));
                        rPrin.R(iLinha, iMaxCol, crvalor.ToString(MainMod.Config_Format_DecimaisGeral));
                        iLinha++;

                    }
                }

                dt.Dispose();
                da.Dispose();
                sqlselect.Dispose();

                // The documents go out before bold is turned on, and the rule before it is turned
                // off, so only the rule prints bold.
                rPrin.SendToPrinter(comPort);
                iLinha = 0;
                comPort.Write("! U1 SETBOLD 2\r");
                rPrin.L(iLinha, 0, new string('=', iMaxCol));
                rPrin.SendToPrinter(comPort);
                // The lines below start the new buffer, right after the rule.
                iLinha = -1;
                comPort.Write("! U1 SETBOLD 0\r");

                // Observações
                if (observacoes.Length > 0)
                {
                    iLinha++;
                    rPrin.L(iLinha, 0, string.Format("Obs:{0}", observacoes));
                }

                // processado por computador
                iLinha++;
                iLinha++;
                rPrin.L(iLinha, 0, string.Format("Processado por computador"));
                iLinha++;
                rPrin.L(iLinha, 0, "\r ");

                // finaliza...
                rPrin.SendToPrinter(comPort);
                // The port is released on success so the next print can reopen it.
                comPort.Close();
                comPort.Dispose();
            }
            catch
            {
                // The port is closed so the next print can open it again.
                comPort.Close();
                // The same message covers any failure in the method, from opening the port to date
                // parsing.
                MessageBox.Show(string.Format("Ocorreu um erro ao tentar imprimir o documento!"), "Atenção",
                MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        #region Windows Form

        /// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are released here. The connection and the grid and customer
			// wrappers are released in menuSair_Click.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formRecibos));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOpcoes = new System.Windows.Forms.MenuItem();
            this.menuNovoRecibo = new System.Windows.Forms.MenuItem();
            this.menuImprimeRecibo = new System.Windows.Forms.MenuItem();
            this.menuEliminarRecibo = new System.Windows.Forms.MenuItem();
            this.menuExtrato = new System.Windows.Forms.MenuItem();
            this.menuSair = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.gridCliente = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lblNomeCliente = new System.Windows.Forms.Label();
            this.gridRecibos = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuOpcoes);
            this.mainMenu1.MenuItems.Add(this.menuSair);
            // 
            // menuOpcoes
            // 
            this.menuOpcoes.MenuItems.Add(this.menuNovoRecibo);
            this.menuOpcoes.MenuItems.Add(this.menuImprimeRecibo);
            this.menuOpcoes.MenuItems.Add(this.menuEliminarRecibo);
            this.menuOpcoes.MenuItems.Add(this.menuExtrato);
            this.menuOpcoes.Text = "Opções";
            // 
            // menuNovoRecibo
            // 
            this.menuNovoRecibo.Enabled = false;
            this.menuNovoRecibo.Text = "Novo Recibo";
            this.menuNovoRecibo.Click += new System.EventHandler(this.menuNovoRecibo_Click);
            // 
            // menuImprimeRecibo
            // 
            this.menuImprimeRecibo.Enabled = false;
            this.menuImprimeRecibo.Text = "Imprimir Recibo";
            this.menuImprimeRecibo.Click += new System.EventHandler(this.menuImprimeRecibo_Click);
            // 
            // menuEliminarRecibo
            // 
            this.menuEliminarRecibo.Enabled = false;
            this.menuEliminarRecibo.Text = "Eliminar Recibo";
            this.menuEliminarRecibo.Click += new System.EventHandler(this.menuEliminarRecibo_Click);
            // 
            // menuExtrato
            // 
            this.menuExtrato.Text = "Extrato Cliente";
            this.menuExtrato.Click += new System.EventHandler(this.menuExtrato_Click);
            // 
            // menuSair
            // 
            this.menuSair.Text = "Sair";
            this.menuSair.Click += new System.EventHandler(this.menuSair_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 268);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.gridCliente);
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(240, 245);
            this.tabPage1.Text = "Cliente";
            // 
            // gridCliente
            // 
            this.gridCliente.AllowEditing = true;
            this.gridCliente.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCliente.AutoResize = false;
            this.gridCliente.AutoSearchDelay = 1;
            this.gridCliente.ClipSeparators = "\t\r";
            this.gridCliente.Col = -2;
            this.gridCliente.ColSel = -2;
            this.gridCliente.ComboList = null;
            this.gridCliente.EditMask = null;
            this.gridCliente.ExtendLastCol = false;
            this.gridCliente.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridCliente.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridCliente.LeftCol = -1;
            this.gridCliente.Location = new System.Drawing.Point(0, 0);
            this.gridCliente.Name = "gridCliente";
            this.gridCliente.Redraw = true;
            this.gridCliente.Row = -2;
            this.gridCliente.RowSel = -2;
            this.gridCliente.ScrollPosition = new System.Drawing.Point(0, 0);
            this.gridCliente.ScrollTrack = true;
            this.gridCliente.ShowCursor = false;
            this.gridCliente.ShowSort = true;
            this.gridCliente.Size = new System.Drawing.Size(239, 245);
            this.gridCliente.StyleInfo = resources.GetString("gridCliente.StyleInfo");
            this.gridCliente.SupportInfo = "xgCOAZEBwQC/AAkBVAHgAOcAAQGzALEAoAA3AcIARwHTADsAqADdAJMAYwDgAA0BfQDvAAABTABtAA==";
            this.gridCliente.TabIndex = 0;
            this.gridCliente.TopRow = -1;
            this.gridCliente.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridCliente_MouseDown);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lblNomeCliente);
            this.tabPage2.Controls.Add(this.gridRecibos);
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(240, 245);
            this.tabPage2.Text = "Recibos";
            // 
            // lblNomeCliente
            // 
            this.lblNomeCliente.BackColor = System.Drawing.SystemColors.Info;
            this.lblNomeCliente.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblNomeCliente.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblNomeCliente.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblNomeCliente.Location = new System.Drawing.Point(0, 231);
            this.lblNomeCliente.Name = "lblNomeCliente";
            this.lblNomeCliente.Size = new System.Drawing.Size(240, 14);
            // 
            // gridRecibos
            // 
            this.gridRecibos.AllowEditing = true;
            this.gridRecibos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridRecibos.AutoResize = false;
            this.gridRecibos.AutoSearchDelay = 1;
            this.gridRecibos.ClipSeparators = "\t\r";
            this.gridRecibos.Col = -2;
            this.gridRecibos.ColSel = -2;
            this.gridRecibos.ComboList = null;
            this.gridRecibos.EditMask = null;
            this.gridRecibos.ExtendLastCol = false;
            this.gridRecibos.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridRecibos.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridRecibos.LeftCol = -1;
            this.gridRecibos.Location = new System.Drawing.Point(0, 0);
            this.gridRecibos.Name = "gridRecibos";
            this.gridRecibos.Redraw = true;
            this.gridRecibos.Row = -2;
            this.gridRecibos.RowSel = -2;
            this.gridRecibos.ScrollPosition = new System.Drawing.Point(0, 0);
            this.gridRecibos.ScrollTrack = true;
            this.gridRecibos.ShowCursor = false;
            this.gridRecibos.ShowSort = true;
            this.gridRecibos.Size = new System.Drawing.Size(239, 229);
            this.gridRecibos.StyleInfo = resources.GetString("gridRecibos.StyleInfo");
            this.gridRecibos.SupportInfo = "qgAEAeEAEwFVABEBlQC6AMgAaADVADcBkQCnAAYB0wAKAVwABQHSAOsAigCVALgAkwBwANYAlQCEAA==";
            this.gridRecibos.TabIndex = 0;
            this.gridRecibos.TopRow = -1;
            // 
            // formRecibos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "formRecibos";
            this.Text = "Recibos";
            this.Load += new System.EventHandler(this.formRecibos_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion Windows Form
	}
}
