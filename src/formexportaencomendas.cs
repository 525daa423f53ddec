/*
 * Sends what a salesperson recorded on the device, held in a local SQL Server Compact database,
 * either to a SQL Server database or to the ECNService web service, depending on which of two
 * radio buttons is checked. On first activation the form probes both targets, checks the radio of
 * whichever answered (ECN when both do) and fills the grid with one row per order group and one
 * per receipt. The SQL path copies every pending local table inside one server and one local
 * transaction, then empties or flags the local rows. The ECN path builds fixed-width text
 * documents with Zerar and ZerarD, sends visits, ticked grid rows and competitor prices, and flags
 * what succeeded.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Text;
using C1.Win.C1FlexGrid;
using MobileEnc.pt.jalridor.ws;
namespace MobileEnc
{
	/// <summary>
	/// Descrição resumida de formExportaEncomendas.
	/// </summary>
	public class formExportaEncomendas : System.Windows.Forms.Form
	{
        Browse g;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuFechar;
		private System.Windows.Forms.Label labelSQL;
		private System.Windows.Forms.PictureBox pictureBox1;
		private C1.Win.C1FlexGrid.C1FlexGrid gridEncomendas;
		private System.Windows.Forms.RadioButton radioSQL;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton radioECN;
		private System.Windows.Forms.Label labelECN;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.MenuItem menuOpcoes;
		private System.Windows.Forms.MenuItem menuInverte;
		private System.Windows.Forms.MenuItem menuExportar;
		private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.MenuItem menuVerEnviadas;
        private System.Windows.Forms.Label labelPrecosConc;
        private System.Windows.Forms.Label labelVisitas;
        /// <summary>
        /// Zero until formExportaEncomendas_Activated first runs; that handler is wired to both
        /// Activated and Shown and sets this to 1, so the target probes and the first grid load
        /// happen once per form instance however often the form is activated again.
        /// </summary>
        int vez = 0;

		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Construtor
        /// </summary>
		public formExportaEncomendas()
		{
			//
			// Necessário para suportar o Windows Form Designer
			//
			InitializeComponent();
            //Referencia do Browse
            g = new Browse(gridEncomendas);
        }
		/// <summary>
		/// Carregamento
		/// </summary>
		private void formExportaEncomendas_Load(object sender, System.EventArgs e)
		{
            //Criação das Colunas de Encomendas
            //Colunas da Encomenda
            g.CriaColuna("Env", "enviar", "C", 50, typeof(System.Int32), "", true, true, true, "", false);

            // Tipo holds the constant 'E' on rows from CarregaEncomendas and 'R' on rows from
            // CarregaRecibos; the key:text pairs in the next-to-last argument use those same keys,
            // with the receipt text taken from MainMod.Config_TipoREC. ExportaECN branches on the
            // trimmed raw key, so the stored value must stay E or R.
            g.CriaColuna("Tipo", "Tipo", "L", 50, typeof(System.String), "", true, false, false, "E:Enc;R:" + MainMod.Config_TipoREC, false);
            // The date is typed DateTime here; ExportaECN turns it back with Convert.ToDateTime
            // and formats it as yyyy-MM-dd both for the ECN document and for the Movimentos update
            // key, so that text must match how data is stored locally.
            g.CriaColuna("Data", "data", "L", 50, typeof(System.DateTime), "dd-MM-yyyy", true, true, false, "", false);
            g.CriaColuna("Nome do Cliente", "Nomecliente", "L", 50, typeof(String), "", true, true, false, "", false);
            g.CriaColuna("Código", "cliente", "L", 50, typeof(String), "", true, false, false, "", false);
            g.CriaColuna("Contribuinte", "contribuinte", "L", 50, typeof(String), "", true, false, false, "", false);
            // enviado is the local enviadoecn flag, 'S' once sent and 'N' while pending, as the
            // queries and updates in this form set and test it. checkenviados paints 'S' rows
            // green, and ExportaECN passes the value on so the builders pick only local lines with
            // that same status.
            g.CriaColuna("Env.ECN", "enviado", "L", 50, typeof(String), "", true, true, false, "S:Sim;N:Não;V:;", false);
            g.CriaColuna("ObsGeral", "ObsGeral", "L", 50, typeof(String), "", true, false, false, "", false);
            // Numero and RecTipo exist only in the receipt query; after the merge in
            // CarregaMovimentos the order rows hold DBNull in them.
            g.CriaColuna("Nº", "Numero", "L", 50, typeof(String), "", true, true, false, "", false);
            g.CriaColuna("Rec.Tipo", "RecTipo", "L", 50, typeof(String), "", true, true, false, "", false);
            // PagaComo has no caption; it carries the receipt's payment field so ExportaECN can
            // copy it into the receipt document.
            g.CriaColuna("", "PagaComo", "L", 50, typeof(String), "", true, false, false, "", false);
            //Na base de dados de configuraçao é que vai buscar o width das colunas que ele têm q tem como chave (form,Nomegrid)

            g.ReadColsWidths(MainMod.ConnStrDBConfig(), "exportaencomendas");
            g.AutoResizeRows();
            gridEncomendas.Rows.DefaultSize = 20;
            // Fills the two count labels once the grid is set up; ExportaECN calls it again after
            // sending so the counts follow the local tables.
            ActLabels();
        }

        /// <summary>
        /// Shows how many competitor prices and client visits are waiting, as counted by
        /// MainMod.TemPrecosConcorrencia and MainMod.TemVisitas. Each label is refreshed at once
        /// because the callers go on with long work on the UI thread right after.
        /// </summary>
        private void ActLabels()
        {
            labelPrecosConc.Text = string.Format("Tem {0} Preços de concorrência", MainMod.TemPrecosConcorrencia());
            labelPrecosConc.Refresh();
            labelVisitas.Text = string.Format("Tem {0} Visitas a Clientes", MainMod.TemVisitas());
            labelVisitas.Refresh();
        }

        /// <summary>
        /// Evento do Menu Fechar
        /// </summary>
		private void menuFechar_Click(object sender, System.EventArgs e)
		{
            //Gravar larguras da grid
            g.SaveColsWidths(MainMod.ConnStrDBConfig(), "exportaencomendas");
            g.Dispose();
			this.Close();
		}

        /// <summary>
        /// Verificar se o SQL Server está instalado
        /// </summary>
        private void CheckSQL()
        {
            //Verificar SQL
            labelSQL.Text = "Verificando SQL Server!";
            labelSQL.ForeColor = Color.Black;
            labelSQL.Refresh();
            // The argument 5 is passed to MainMod.ConnStrDBSQL only for this probe; ExportaSQL
            // uses the call without an argument for the real export.
            SqlConnection conn = new SqlConnection(MainMod.ConnStrDBSQL(5));
            try
            {
                // Opening and closing the connection is the whole test: success enables the SQL
                // radio and the export menu, and any exception means the server is treated as
                // absent.
                conn.Open();
                conn.Close();
                menuExportar.Enabled = true;
                radioSQL.Enabled = true;
                labelSQL.Text = "Servidor SQL Encontrado";
                labelSQL.ForeColor = Color.Green;
                labelSQL.Refresh();
            }
            catch (Exception)
            {
                labelSQL.Text = "Servidor SQL Inexistente";
                labelSQL.ForeColor = Color.Red;
                labelSQL.Refresh();
                // Only the menu is disabled here; radioSQL keeps the disabled state set in the
                // designer. CheckECN runs after this method and re-enables menuExportar when the
                // web service answers, so the order of the two probes decides the final menu
                // state.
                menuExportar.Enabled = false;
            }
            // Reached on both paths, since the catch swallows the exception.
            conn.Dispose();
        }
        /// <summary>
        /// Verificar se o webservice ECN está instalado
        /// </summary>
        private void CheckECN()
        {
            //Verificar ECN
            if (MainMod.Config_Fornecedor_CodigoECN.Length == 0 || MainMod.CodigoECNVendedor.Length == 0)
            {
                // Both codes go into every ECN file name and document header built below; with
                // either one empty the service is not contacted and the radio is unchecked and
                // disabled.
                radioECN.Checked = false;
                radioECN.Enabled = false;
                labelECN.Text = "ECN não configurado";
                labelECN.ForeColor = Color.Red;
            }
            else
            {
                try
                {
                    if (MainMod.CodigoECNVendedor.Length == 0 || MainMod.Config_Fornecedor_CodigoECN.Length == 0)
                    {
                        radioECN.Checked = false;
                        radioECN.Enabled = false;
                        labelECN.Text = "ECN Inexistente";
                        labelECN.ForeColor = Color.Red;
                        return;
                    }
                    // The label is painted before the call because the service call blocks the UI
                    // thread until it returns or fails.
                    labelECN.Text = "Verificando ECN...";
                    labelECN.ForeColor = Color.Black;
                    labelECN.Refresh();
                    //HTTP Connection
                    ECNService service = new ECNService();
                    // verinternet is the reachability test: a result of zero or less counts as no
                    // service, as does an exception in the catch below.
                    int ok = service.verinternet();
                    if (ok <= 0)
                    {
                        radioECN.Checked = false;
                        radioECN.Enabled = false;
                        labelECN.Text = "ECN Inexistente";
                        labelECN.ForeColor = Color.Red;
                    }
                    else
                    {
                        // Success enables both the radio and the export menu, overriding a menu
                        // that CheckSQL disabled when no SQL server was found.
                        menuExportar.Enabled = true;
                        radioECN.Enabled = true;
                        labelECN.Text = "ECN Encontrado";
                        labelECN.ForeColor = Color.Green;
                    }
                    service.Dispose();
                }
                catch (Exception)
                {
                    // An exception changes only the label; the radio keeps its current state,
                    // which on first activation is the disabled state from the designer.
                    labelECN.Text = "ECN Inexistente";
                    labelECN.ForeColor = Color.Red;
                    labelECN.Refresh();
                }
            }
        }
        /// <summary>
        /// Evento do Menu Exportar
        /// </summary>
        private void menuExportar_Click(object sender, EventArgs e)
        {
            //Verificar se o radioSQL está checked
            if (radioSQL.Checked)
            {
                // One of the radios is expected to be checked; when neither is, the click does
                // nothing.
                ExportaSQL();
            }
            else if (radioECN.Checked)
            {
                ExportaECN();
            }
        }

        /// <summary>
        /// Carrega os movimentos
        /// </summary>
        private void CarregaMovimentos()
        {
            // Order groups and receipts come back as two tables with different columns.
            // DataTable.Merge on tables without primary keys appends the receipt rows and, by its
            // default schema action, adds the receipt-only columns (RecTipo, Numero, PagaComo) to
            // the orders table, leaving DBNull in them on order rows. With 3 order groups and 2
            // receipts the grid gets 5 data rows, orders first. checkenviados must run after the
            // grid is filled because it reads the values back from the grid.
            Cursor.Current = Cursors.WaitCursor;
            //Carregar Encomendas
            DataTable dt1 = CarregaEncomendas();
            //Carregar Recibos
            DataTable dt2 = CarregaRecibos();
            //Fundir as tabelas
            dt1.Merge(dt2);
            //Carregar na Grelha
            g.Carrega(dt1);
            //Pintar os enviados a verde
            checkenviados();
            dt1.Dispose();
            dt2.Dispose();
            // The loaders already reset the cursor when they return, so the grid fill ran under
            // the default cursor; this only makes sure it ends there.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Carrega a tabela das encomendas
        /// </summary>
        /// <returns></returns>
        private DataTable CarregaEncomendas()
        {
            // Gives one grid row per distinct combination of status, client, note, date, client
            // name and tax number, not one per movement line; enviar and Tipo are constants and
            // don't split groups. Three lines of the same client, date and note give one row.
            // ProcessaEncomendaVendedores later fetches the lines back by client, date and status.
            Cursor.Current = Cursors.WaitCursor;
            //Abertura da Base de Dados
            SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB());
            conn.Open();
            //Obter os movimentos
            SqlCeCommand cmd = new SqlCeCommand();
            SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
            DataTable dt = new DataTable();
            cmd.Connection = conn;
            // In ECN mode the 'Ver movimentos enviados' menu decides whether groups already sent
            // ('S') are listed or only enviadoecn='N'. The SQL mode lists every group, as
            // ExportaSQL sends movements whatever their enviadoecn value.
            if (radioECN.Checked == true)
            {
                if (menuVerEnviadas.Checked == true)
                {
                    cmd.CommandText = string.Format("Select distinct enviadoecn as enviado,0 as enviar,'E' as Tipo,movimentos.cliente,movimentos.data,movimentos.obsgeral,clientes.descricao as nomecliente,clientes.contribuinte as contribuinte from movimentos inner join clientes on movimentos.cliente=clientes.codigo   order by enviadoecn,cliente,data");
                }
                else
                {
                    cmd.CommandText = string.Format("Select distinct enviadoecn as enviado,0 as enviar,'E' as Tipo,movimentos.obsgeral,movimentos.cliente,movimentos.data,clientes.descricao as nomecliente,clientes.contribuinte as contribuinte from movimentos inner join clientes on movimentos.cliente=clientes.codigo  where enviadoecn='N' order by enviadoecn,cliente,data");
                }
            }
            else
            {
                cmd.CommandText = string.Format("Select distinct enviadoecn as enviado,0 as enviar,'E' as Tipo,movimentos.obsgeral,movimentos.cliente,movimentos.data,clientes.descricao as nomecliente,clientes.contribuinte as contribuinte from movimentos inner join clientes on movimentos.cliente=clientes.codigo  order by enviadoecn,cliente,data");
            }
            da.Fill(dt);
            conn.Close();
            conn.Dispose();
            Cursor.Current = Cursors.Default;
            return dt;
        }
        private DataTable CarregaRecibos()
        {
            // One row per receipt header joined to its client. Every branch keeps only
            // enviadosql='N' because ExportaSQL flags receipts EnviadoSQL='S' instead of deleting
            // them; the default ECN view also drops receipts already sent to ECN. A receipt whose
            // client code is missing from clientes is not listed, because of the inner join.
            // Column names match CarregaEncomendas so the merge lines them up.
            Cursor.Current = Cursors.WaitCursor;
            //Abertura da Base de Dados
            SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB());
            conn.Open();
            //Obter os movimentos
            SqlCeCommand cmd = new SqlCeCommand();
            SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
            DataTable dt = new DataTable();
            cmd.Connection = conn;
            if (radioECN.Checked == true)
            {
                if (menuVerEnviadas.Checked == true)
                {
                    cmd.CommandText = string.Format("Select Recibos.PagaComo,enviadoecn as enviado,0 as enviar,'R' as Tipo,Tipo as RecTipo,Numero,Recibos.cliente,Recibos.data,Recibos.Observacoes as obsgeral,clientes.descricao as nomecliente,clientes.contribuinte as contribuinte from recibos inner join clientes on recibos.cliente=clientes.codigo  where enviadosql='N' order by enviadoecn,cliente,data");
                }
                else
                {
                    cmd.CommandText = string.Format("Select Recibos.PagaComo,enviadoecn as enviado,0 as enviar,'R' as Tipo,Tipo as RecTipo,Numero,Recibos.Observacoes as obsgeral,recibos.cliente,recibos.data,clientes.descricao as nomecliente,clientes.contribuinte as contribuinte from recibos inner join clientes on recibos.cliente=clientes.codigo  where enviadosql='N' and enviadoecn='N' order by enviadoecn,cliente,data");
                }
            }
            else
            {
                cmd.CommandText = string.Format("Select  Recibos.PagaComo,enviadoecn as enviado,0 as enviar,'R' as Tipo,Tipo as RecTipo,Numero,Recibos.Observacoes as obsgeral,recibos.cliente,recibos.data,clientes.descricao as nomecliente,clientes.contribuinte as contribuinte from recibos inner join clientes on recibos.cliente=clientes.codigo where enviadosql='N' order by enviadoecn,cliente,data");
            }
            da.Fill(dt);
            conn.Close();
            conn.Dispose();
            Cursor.Current = Cursors.Default;
            return dt;
        }

        /// <summary>
        /// Row 0 is the grid's header row and is skipped. Only an enviado value of exactly 'S'
        /// turns a row green; other values leave the row style as it is. StyleNew gives the row a
        /// style of its own, so the colour doesn't spread to other rows.
        /// </summary>
        private void checkenviados()
        {
            foreach (C1.Win.C1FlexGrid.Row r in this.gridEncomendas.Rows)
            {
                if (r.Index > 0)
                {
                    string c = g.GetValorColuna("enviado", r.Index).ToString();
                    if (c == "S")
                    {
                        r.StyleNew.BackColor = Color.Green;
                    }
                }
            }
        }

        /// <summary>
        /// Sends in three stages on one local connection: every unsent visit of this salesperson,
        /// then each grid row ticked in enviar (orders and receipts), then all competitor prices as
        /// one document. Button2 makes No the default answer; with No the connection is never
        /// opened and only the cursor and labels are reset.
        /// </summary>
        private void ExportaECN()
        {
            DialogResult rs = MessageBox.Show("Confirma o Envio dos Movimentos?", "Enviar", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            // Repaints the area left by the closed message box before the long sending work
            // starts.
            this.Refresh();
            SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB());
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = conn;
            DateTime timeExport = DateTime.Now;       //Fica com a primeira data/hora da exportação
            //Confirmada a exportação
            if (rs == DialogResult.Yes)
            {
                Cursor.Current = Cursors.WaitCursor;
                conn.Open();
                //VISITAS DE CLIENTES
                cmd.CommandText = "Select * from Visitas Where enviadoECN<>'S' and vendedor=@vendedor order by data,hora";
                cmd.Parameters.Add("@Vendedor",SqlDbType.NChar,2).Value = MainMod.Vendedor;
                cmd.Connection = conn;
                SqlCeDataReader dr = cmd.ExecuteReader();
                string cliente;
                string data;
                string hora;
                int codinterno;
                int returninfo;
                while (dr.Read())
                {
                    cliente = dr["cliente"].ToString();
                    data = dr["data"].ToString();
                    hora = dr["hora"].ToString();
                    // numregisto is kept so the update below touches only this visit row.
                    codinterno = MainMod.drint(dr["numregisto"]);
                    // Empty strings go in for the client's tax number, name and note. Only a
                    // result of exactly 1 counts as sent; any other value, including the 0
                    // returned after an exception, leaves the visit unflagged so it is sent again
                    // next time.
                    returninfo = ProcessaVisitaClientePDA(MainMod.CodigoECNVendedor, cliente, "", "", MainMod.Config_Fornecedor_CodigoECN, MainMod.Config_Fornecedor_Contribuinte, data, hora, "", MainMod.Vendedor);
                    //Se o envio correr bem (1) então actualiza na base de dados
                    if (returninfo == 1)
                    {
                        //Alterar o estado para enviado
                        // Its own command, so the reader still open on cmd is left alone.
                        SqlCeCommand cmdvisita = new SqlCeCommand("Update Visitas set EnviadoECN='S' where numregisto=@numregisto", conn);
                        cmdvisita.Parameters.Add("@numregisto", SqlDbType.Int).Value = codinterno;
                        cmdvisita.ExecuteNonQuery();
                        cmdvisita.Dispose();
                    }
                }
                //Fechar
                dr.Close();
                // The reader is closed here, before cmd gets new text and parameters for the
                // updates inside the grid loop.
                dr.Dispose();
                //Encomendas e recibos
                foreach (C1.Win.C1FlexGrid.Row r in gridEncomendas.Rows)
                {
                    // Index 0 is the header row.
                    if (r.Index > 0)
                    {
                        // The cast unboxes the value, so it must come back as a boxed Int32, as
                        // the column was created; a row is processed only when it is 1.
                        int chk = (int)g.GetValorColuna("enviar", r.Index);
                        // Trimmed so the comparisons with "E" and "R" below are exact.
                        string strTipo = g.GetValorColuna("Tipo", r.Index).ToString().Trim();
                        string strPagaComo = g.GetValorColuna("pagacomo", r.Index).ToString().Trim();
                        string strRecTipo = g.GetValorColuna("recTipo", r.Index).ToString().Trim();
                        string strNumero = g.GetValorColuna("numero", r.Index).ToString().Trim();
                        DateTime dataenc = Convert.ToDateTime(g.GetValorColuna("data", r.Index));
                        cliente = g.GetValorColuna("cliente", r.Index).ToString().Trim();
                        string nomecliente = g.GetValorColuna("nomecliente", r.Index).ToString().Trim();
                        string contribcliente = g.GetValorColuna("contribuinte", r.Index).ToString().Trim();
                        string fornecedor = MainMod.Config_Fornecedor_CodigoECN;
                        string contribuinteclienteR = MainMod.Config_Fornecedor_Contribuinte;
                        hora = DateTime.Now.ToString("HH:mm");              //Agora
                        // envenc is the row's own status, so the order builder reads only local
                        // lines with that status; with sent rows shown, resending an 'S' row
                        // rebuilds it from its 'S' lines.
                        string envenc = g.GetValorColuna("enviado", r.Index).ToString().Trim();      //Faz parte do processa encomenda
                        string obsgeral = g.GetValorColuna("obsgeral", r.Index).ToString().Trim();      //Faz parte do processa encomenda
                        bool ok;
                        //Encomendas
                        if (chk == 1 && strTipo=="E")
                        {
                            //Envio da Encomenda
                            lblStatus.Text = string.Format("Enviando encomenda ({0} {1})", cliente, dataenc.ToString("dd-MM-yyyy"));
                            lblStatus.Refresh();
                            // True only when the service answered with a positive number; false
                            // for a group without lines, for a service result of zero or less, or
                            // after an exception, which the builder has already reported in its
                            // own message box.
                            ok = ProcessaEncomendaVendedores(conn, "utilizador", MainMod.CodigoECNVendedor, envenc, cliente, contribcliente, nomecliente, fornecedor, contribuinteclienteR, dataenc.ToString("yyyy-MM-dd"), hora,obsgeral);
                            if (ok == true)
                            {
                                #region ExportacaoECNSucesso
                                try
                                {
                                    // The key is the same client and date the row was grouped on,
                                    // restricted to 'N', so every pending line of the group is
                                    // flagged at once; a resent 'S' row matches no line.
                                    // Parameters.Clear removes the @Vendedor value left on cmd by
                                    // the visit query before the new parameters are added.
                                    cmd.CommandText = "Update Movimentos set EnviadoECN='S' where enviadoECN='N' and cliente=@cliente and data=@data";
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = cliente;
                                    cmd.Parameters.Add("@data", SqlDbType.NChar, 10).Value = dataenc.ToString("yyyy-MM-dd");
                                    cmd.ExecuteNonQuery();
                                    // The grid row is set to sent, unticked and painted green only
                                    // after the local update succeeds; a failure of that update
                                    // paints it red instead and the row stays ticked.
                                    g.SetValorColuna("enviado", "S", r.Index);
                                    g.SetValorColuna("enviar", 0, r.Index);
                                    r.StyleNew.BackColor = Color.Green;
                                }
                                catch
                                {
                                    r.StyleNew.BackColor = Color.Red;
                                }
                                #endregion
                                // Refreshing per row shows progress while the loop keeps the UI
                                // thread busy.
                                gridEncomendas.Refresh();
                            }
                            //FIM DO ENVIO DA ENCOMENDA
                        }
                        else if (chk == 1 && strTipo == "R")        //Envio de recibos
                        {
                            lblStatus.Text = string.Format("Enviando Recibo ({0} - {1})", strRecTipo, strNumero);
                            lblStatus.Refresh();
                            // Receipt documents also carry the receipt type, number and payment
                            // field; the result follows the same positive-answer rule as orders.
                            ok = ProcessaReciboCliente(conn, "utilizador", MainMod.CodigoECNVendedor, envenc, cliente, contribcliente, nomecliente, fornecedor, contribuinteclienteR, dataenc.ToString("yyyy-MM-dd"),hora,obsgeral,strRecTipo,strNumero,strPagaComo);
                            if (ok == true)
                            {
                                #region ExportacaoECNSucesso
                                try
                                {
                                    // Receipts are keyed by client, type and number, with NChar
                                    // sizes 10, 3 and 8. Unlike orders, enviar is not reset on
                                    // success, so the row stays ticked.
                                    cmd.CommandText = "Update recibos set EnviadoECN='S' where enviadoECN='N' and cliente=@cliente and tipo=@tipo and numero=@numero";
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = cliente;
                                    cmd.Parameters.Add("@tipo", SqlDbType.NChar, 3).Value = strRecTipo;
                                    cmd.Parameters.Add("@numero", SqlDbType.NChar, 8).Value = strNumero;
                                    cmd.ExecuteNonQuery();
                                    g.SetValorColuna("enviado", "S", r.Index);
                                    r.StyleNew.BackColor = Color.Green;
                                }
                                catch
                                {
                                    r.StyleNew.BackColor = Color.Red;
                                }
                                #endregion
                                gridEncomendas.Refresh();
                            }
                        }
                    }
                    //Fim do foreach Encomendas e recibos
                }
                //PRECOS CONCORRENCIA GLOBAL
                ProcessaPrecosConcorrencia(conn, "utilizador", MainMod.CodigoECNVendedor, "", "", "", "", MainMod.Config_Fornecedor_CodigoECN, MainMod.Config_Fornecedor_Contribuinte, DateTime.Now.ToString("yyyy-MM-dd"), "", "");

                // The competitor-price call just above runs once per export with blank client
                // fields and today's date, whatever was ticked. Its result is not checked, and
                // nothing in this form flags or removes the Concorrencia rows after an ECN send,
                // so the same prices go again on the next export.
                conn.Close();
                //eliminar label de infos
                lblStatus.Text = "";
                lblStatus.Refresh();
                // Reloading after the connection is closed rebuilds the grid from the flags just
                // written, so sent groups drop out of the default ECN view.
                CarregaMovimentos();
            }
            conn.Dispose();
            Cursor.Current = Cursors.Default;
            // Runs whether or not the user confirmed, so the counts are current either way.
            ActLabels();

        }

        /// <summary>
        /// Exporta os dados para um Servidor SQL
        /// </summary>
        private void ExportaSQL()
        {
            /* O Envio tem de ser feito com a ligação à base de dados aberta ao servidor SQL e à base de dados local,
             * no envio, apagar os movimentos locais depois de inseridos no servidor, tudo na mesma transacção */
            DialogResult rs = MessageBox.Show("Confirma o Envio dos Movimentos?", "Enviar", MessageBoxButtons.YesNo, MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
            this.Refresh();
            // Both connections are created before the question but opened only after a Yes; with
            // No the method returns without opening them and the form stays open.
            SqlConnection connsql = new SqlConnection(MainMod.ConnStrDBSQL());
            SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB());
            DateTime timeExport = DateTime.Now;       //Fica com a primeira data/hora da exportação
            //Confirmada a exportação
            if (rs == DialogResult.Yes)
            {
                //Em SQL
                Cursor.Current = Cursors.WaitCursor;
                connsql.Open();
                conn.Open();
                // The local deletes and flag updates below run in trans and every server insert in
                // transsql, so the two sides commit or roll back as a pair.
                SqlCeTransaction trans = conn.BeginTransaction();
                SqlTransaction transsql = connsql.BeginTransaction();
                try
                {
                    SqlCommand cmd = new SqlCommand();
                    cmd.Transaction = transsql;
                    cmd.Connection = connsql;
                    // pda_servico holds a single comando value; whether a first row exists decides
                    // between insert and update below.
                    cmd.CommandText = "Select comando from pda_servico";
                    SqlDataReader dr = cmd.ExecuteReader();
                    string comando = "";
                    bool insere = false;
                    if (dr.Read())
                    {
                        comando = dr["comando"].ToString();
                    }
                    else
                    {
                        insere = true;
                    }
                    dr.Close();
                    //Alteração necessária à Database
                    if (MainMod.update_db_ai(comando) || comando.Length == 0)
                    {
                        // The stored command is rewritten with MainMod.cria_ai() when
                        // MainMod.update_db_ai returns true for it or when it is empty; with no
                        // row in the table comando stays empty, so the insert branch runs.
                        if (insere == true)
                        {
                            cmd.CommandText = "insert into PDA_Servico (comando) VALUES (@comando) ";
                        }
                        else
                        {
                            cmd.CommandText = "Update PDA_Servico set comando=@comando";
                        }
                        // NText lets the value exceed the fixed sizes used for the other
                        // parameters.
                        cmd.Parameters.Add("@comando", SqlDbType.NText).Value = MainMod.cria_ai();
                        cmd.ExecuteNonQuery();
                    }

                    #region Enviar Movimentos
                    //Obter os movimentos
                    SqlCeCommand cmd2 = new SqlCeCommand();
                    // Only lines with a non-zero quantity whose client and product both exist
                    // locally are read, in date then client order; each becomes one PDA_Encomendas
                    // row.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" Select movimentos.*,clientes.Descricao as NomeCliente,produtos.Descricao as NomeProduto");
                    sb.Append(" from movimentos");
                    sb.Append(" inner join clientes on movimentos.cliente=clientes.codigo");
                    sb.Append(" inner join produtos on movimentos.produto=produtos.codigo");
                    sb.Append(" Where movimentos.quantidade<>0 ");
                    sb.Append(" order by movimentos.data,movimentos.cliente");
                    cmd2.CommandText = sb.ToString();
                    cmd2.Connection = conn;
                    DataTable dt1 = new DataTable();
                    SqlCeDataAdapter da1 = new SqlCeDataAdapter(cmd2);
                    da1.Fill(dt1);
                    foreach (DataRow r in dt1.Rows)
                    {
                        string enviadoecn = r["enviadoecn"].ToString().Trim();
                        string cliente = r["cliente"].ToString().Trim();
                        string produto = r["produto"].ToString().Trim();
                        string nomecliente = r["NomeCliente"].ToString().Trim();
                        string nomeproduto = r["NomeProduto"].ToString().Trim();
                        string data = r["data"].ToString().Trim();
                        string hora = r["hora"].ToString().Trim();
                        string obs = r["obs"].ToString().Trim();
                        string unidade = r["unidade"].ToString().Trim();
                        string obsgeral = r["obsgeral"].ToString().Trim();
                        double quantidade = MainMod.drdouble(r["quantidade"]);
                        double preco = MainMod.drdouble(r["preco"]);
                        double desc1 = MainMod.drdouble(r["desconto1"]);
                        double desc2 = MainMod.drdouble(r["desconto2"]);
                        double desc3 = MainMod.drdouble(r["desconto3"]);
                        string dataentrega = r["dataentrega"].ToString();
                        string promocao = r["promocao"].ToString();
                        // obslinha is the unit, a space and the line note, cut to 20 characters:
                        // unit 'KG' and note 'entregar de manhã cedo' give 'KG entregar de manhã
                        // cedo' (25 characters), which is cut to 'KG entregar de manhã'.
                        // ProcessaEncomendaVendedores builds the same value for ECN.
                        obs = String.Format("{0} {1}", unidade.Trim(), obs.Trim());
                        if (obs.Trim().Length > 20)
                        {
                            //Só tem 20 caracteres o campo
                            obs = obs.Substring(0, 20);
                        }
                        //Renovação do bónus, verificação cmd bonus ou taras
                        string retbonus = "";
                        // The bonus quantity returned by MainMod.GetBonus for this client,
                        // product, warehouse, date and quantity becomes quantidadebonus; it is
                        // computed through the local connection while the transactions are open.
                        double bonus = MainMod.GetBonus(conn, cliente, produto, MainMod.Config_Armazem, data, quantidade, ref retbonus);
                        SqlCommand cmdsql = new SqlCommand();
                        cmdsql.Connection = connsql;
                        cmdsql.Transaction = transsql;
                        StringBuilder sbsql = new StringBuilder();
                        sbsql.Append("INSERT INTO PDA_Encomendas ");
                        sbsql.Append("(enviadoecn,vendedor,data,horapedido,cliente,produto,produtodescricao,quantidade,preco,desconto1,desconto2,desconto3,quantidadebonus,obslinha,obsgeral,dataparaentrega,promocao)");
                        sbsql.Append("VALUES (@enviadoecn,@vendedor,@data,@hora,@cliente,@produto,@produtodescricao,@quantidade,@preco,@desconto1,@desconto2,@desconto3,@quantidadebonus,@obslinha,@obsgeral,@dataparaentrega,@promocao)");
                        cmdsql.CommandText=sbsql.ToString();
                        cmdsql.Parameters.Clear();
                        // The server row keeps the line's local enviadoecn flag, so lines already
                        // sent to ECN arrive marked as such.
                        cmdsql.Parameters.Add("@enviadoecn", SqlDbType.VarChar, 1).Value = enviadoecn;
                        cmdsql.Parameters.Add("@vendedor", SqlDbType.VarChar, 2).Value = MainMod.Vendedor;
                        // data, hora and dataparaentrega go as the text read from the local row,
                        // not as date values, so their server columns receive whatever format is
                        // stored locally.
                        cmdsql.Parameters.Add("@data", SqlDbType.VarChar, 10).Value = data;
                        cmdsql.Parameters.Add("@hora", SqlDbType.VarChar, 8).Value = hora;
                        cmdsql.Parameters.Add("@cliente", SqlDbType.VarChar, 10).Value = cliente;
                        cmdsql.Parameters.Add("@produto", SqlDbType.VarChar, 15).Value = produto;
                        cmdsql.Parameters.Add("@produtodescricao", SqlDbType.VarChar, 50).Value = nomeproduto;
                        cmdsql.Parameters.Add("@quantidade", SqlDbType.Money).Value = quantidade;
                        cmdsql.Parameters.Add("@preco", SqlDbType.Money).Value = preco;
                        cmdsql.Parameters.Add("@desconto1", SqlDbType.Money).Value = desc1;
                        cmdsql.Parameters.Add("@desconto2", SqlDbType.Money).Value = desc2;
                        cmdsql.Parameters.Add("@desconto3", SqlDbType.Money).Value = desc3;
                        cmdsql.Parameters.Add("@quantidadebonus", SqlDbType.Money).Value = bonus;
                        cmdsql.Parameters.Add("@obslinha", SqlDbType.Text).Value = obs;
                        cmdsql.Parameters.Add("@obsgeral", SqlDbType.Text).Value = obsgeral;
                        cmdsql.Parameters.Add("@dataparaentrega", SqlDbType.VarChar, 10).Value = dataentrega;
                        cmdsql.Parameters.Add("@promocao", SqlDbType.VarChar, 2).Value = promocao.Trim();
                        // Any failing insert throws into the catch below, which rolls back both
                        // transactions and keeps every local row.
                        cmdsql.ExecuteNonQuery();
                    }
                    //Apagar a porque já foi exportada
                    SqlCeCommand cmdsqlce = new SqlCeCommand();
                    cmdsqlce.Connection = conn;
                    // The history rows are written inside the local transaction too, so a failed
                    // export leaves no history behind to be added again by the next one.
                    cmdsqlce.Transaction = trans;

                    //Criar os registos para historico se opção do ficheiro de configuração estiver >0
                    if (MainMod.DiasHistObjectivos > 0)
                    {
                        // When DiasHistObjectivos is positive, product, date and quantity of every
                        // local movement, zero quantities included, are copied to HistObjectivos
                        // before movimentos is emptied below.
                        cmdsqlce.CommandText = "Insert into HistObjectivos (produto,data,quantidade) (Select produto,data,quantidade from movimentos)";
                        cmdsqlce.ExecuteNonQuery();
                    }
                    //Apagar registos mais antigos que dias
                    StringBuilder sb2 = new StringBuilder();
                    sb2.Append("delete from histobjectivos ");
                    // Rows go when their day difference to today is at least DiasHistObjectivos:
                    // with 30, a row dated 30 days ago has difference 30 and is deleted, one dated
                    // 29 days ago stays. With 0 nothing was added above and every row dated today
                    // or earlier is removed. Today goes into the SQL text as yyyy-MM-dd.
                    sb2.Append(string.Format("Where datediff(d,data,'{0}')>={1}", DateTime.Now.ToString("yyyy-MM-dd"), MainMod.DiasHistObjectivos));
                    cmdsqlce.CommandText = sb2.ToString();
                    cmdsqlce.ExecuteNonQuery();
                    cmdsqlce.Transaction = trans;
                    // Empties movimentos now that its lines are inserted on the server; the grid
                    // shows nothing from it afterwards.
                    cmdsqlce.CommandText = "Delete from movimentos";
                    cmdsqlce.ExecuteNonQuery();
                    #endregion
                    #region Enviar Concorrencia
                    //Concorrencia
                    sb = new StringBuilder();
                    // Every competitor price is copied and the table then emptied; utilizador is
                    // the literal '00' and datasys the server's getdate().
                    sb.Append(" Select * from concorrencia ");
                    cmd2.CommandText = sb.ToString();
                    cmd2.Connection = conn;
                    dt1 = new DataTable();
                    da1 = new SqlCeDataAdapter(cmd2);
                    da1.Fill(dt1);
                    foreach (DataRow r in dt1.Rows)
                    {
                        SqlCommand cmdsql = new SqlCommand();
                        cmdsql.Connection = connsql;
                        cmdsql.Transaction = transsql;
                        StringBuilder sbsql = new StringBuilder();
                        sbsql.Append("INSERT INTO PDA_concorrencia ");
                        sbsql.Append("(vendedor,data,produto,concorrente,preco,observa,guid,utilizador,datasys)");
                        sbsql.Append("VALUES (@vendedor,@data,@produto,@concorrente,@preco,@observa,@guid,'00',getdate())");
                        cmdsql.CommandText=sbsql.ToString();
                        cmdsql.Parameters.Clear();
                        cmdsql.Parameters.Add("@vendedor", SqlDbType.VarChar, 2).Value = MainMod.Vendedor;
                        cmdsql.Parameters.Add("@data", SqlDbType.VarChar, 10).Value=r["data"].ToString().Trim();
                        cmdsql.Parameters.Add("@produto", SqlDbType.VarChar, 15).Value = r["produto"].ToString().Trim();
                        cmdsql.Parameters.Add("@concorrente", SqlDbType.VarChar, 50).Value = r["concorrente"].ToString().Trim();
                        // preco is passed as the raw column object rather than through drdouble,
                        // so a DBNull price is sent as SQL NULL.
                        cmdsql.Parameters.Add("@preco", SqlDbType.Money).Value = r["preco"];
                        cmdsql.Parameters.Add("@observa", SqlDbType.VarChar, 50).Value = r["observa"].ToString().Trim();
                        cmdsql.Parameters.Add("@guid", SqlDbType.VarChar, 40).Value = r["guid"].ToString().Trim();
                        // A failing competition price or visit insert fails the export, so both
                        // sides are rolled back and the local row is kept for the next one.
                        try
                        {
                            cmdsql.ExecuteNonQuery();
                        }
                        catch
                        {
                            throw;
                        }
                    }
                    //Apagar a porque já foi exportada
                    cmdsqlce.CommandText = "Delete from concorrencia";
                    cmdsqlce.ExecuteNonQuery();
                    #endregion
                    #region Enviar Visitas
                    //Visitas
                    sb = new StringBuilder();
                    // Every local visit is copied, whatever its enviadoECN flag, and the table is
                    // emptied afterwards, so visits already sent through ECN also reach the server
                    // and leave the device.
                    sb.Append(" Select * from visitas ");
                    cmd2.CommandText = sb.ToString();
                    cmd2.Connection = conn;
                    dt1 = new DataTable();
                    da1 = new SqlCeDataAdapter(cmd2);
                    da1.Fill(dt1);
                    foreach (DataRow r in dt1.Rows)
                    {
                        SqlCommand cmdsql = new SqlCommand();
                        cmdsql.Connection = connsql;
                        cmdsql.Transaction = transsql;
                        StringBuilder sbsql = new StringBuilder();
                        sbsql.Append("INSERT INTO PDA_visitas ");
                        sbsql.Append("(vendedor,cliente,data,hora,utilizador,datasys)");
                        sbsql.Append("VALUES (@vendedor,@cliente,@data,@hora,'00',getdate()) ");
                        cmdsql.CommandText = sbsql.ToString();
                        cmdsql.Parameters.Clear();
                        cmdsql.Parameters.Add("@vendedor", SqlDbType.VarChar, 2).Value = MainMod.Vendedor;
                        cmdsql.Parameters.Add("@cliente", SqlDbType.VarChar, 10).Value = r["cliente"].ToString().Trim();
                        cmdsql.Parameters.Add("@data", SqlDbType.VarChar, 10).Value = r["data"].ToString().Trim();
                        cmdsql.Parameters.Add("@hora", SqlDbType.VarChar, 5).Value = r["hora"].ToString().Trim();
                        try
                        {
                            cmdsql.ExecuteNonQuery();
                        }
                        catch
                        {
                            throw;
                        }
                    }
                    //Apagar a porque já foi exportada
                    cmdsqlce.CommandText = "Delete from visitas";
                    cmdsqlce.ExecuteNonQuery();
                    #endregion
                    #region EnviarRecibos
                    SqlCeCommand cmde3 = new SqlCeCommand();
                    sb = new StringBuilder();
                    // One row per receipt line still marked EnviadoSQL='N', joined to its header
                    // by client, type and number; header fields repeat on each line, so a receipt
                    // with three lines gives three PDA_Recibos rows with the same rectipo and
                    // recnumero. A receipt with no lines is not selected and so is not flagged.
                    sb.Append(" Select reciboslin.*,Recibos.Tipo,Recibos.Numero,Recibos.PagaComo,Recibos.EnviadoECN,Recibos.Cliente,Recibos.Data,clientes.Descricao as NomeCliente ");
                    sb.Append(" from reciboslin");
                    sb.Append(" inner join Recibos on Reciboslin.Cliente=Recibos.Cliente and RecibosLin.ReciboTipo=Recibos.Tipo and RecibosLin.ReciboNum=Recibos.Numero ");
                    sb.Append(" inner join clientes on Recibos.cliente=clientes.codigo");
                    sb.Append(" Where Recibos.EnviadoSQL='N' ");
                    sb.Append(" order by recibos.data,recibos.cliente");
                    cmde3.CommandText = sb.ToString();
                    cmde3.Connection = conn;
                    dt1 = new DataTable();
                    da1 = new SqlCeDataAdapter(cmde3);
                    da1.Fill(dt1);
                    foreach (DataRow r in dt1.Rows)
                    {
                        int numregisto = System.Convert.ToInt32(r["numregisto"]);
                        string enviadoecn = r["enviadoecn"].ToString().Trim();
                        string cliente = r["cliente"].ToString().Trim();
                        string nomecliente = r["NomeCliente"].ToString().Trim();
                        string data = r["data"].ToString().Trim();
                        string recTipo = r["Tipo"].ToString();
                        string recNumero = r["Numero"].ToString();
                        string docTipo = r["doctipo"].ToString();
                        string docNumero = r["docnum"].ToString();
                        string docData = r["docdata"].ToString();
                        double docValor = MainMod.drdouble(r["docvalor"]);
                        string paga = r["pagacomo"].ToString();
                        string creditoTipo = r["creditotipo"].ToString().Trim();
                        string creditoNumero = r["creditonum"].ToString().Trim();
                        string creditoData = r["creditodata"].ToString().Trim();
                        SqlCommand cmdsqlctr3 = new SqlCommand();
                        cmdsqlctr3.Connection = connsql;
                        cmdsqlctr3.Transaction = transsql;
                        StringBuilder sbsql = new StringBuilder();
                        sbsql.Append("INSERT INTO PDA_Recibos ");
                        sbsql.Append("(enviadoecn,vendedor,cliente,rectipo,recnumero,recdata,doctipo,docnumero,docdata,docvalor,pagacomo,creditotipo,creditonumero,creditodata)");
                        sbsql.Append("VALUES (@enviadoecn,@vendedor,@cliente,@rectipo,@recnumero,@recdata,@doctipo,@docnumero,@docdata,@docvalor,@pagacomo,@creditotipo,@creditonumero,@creditodata)");
                        cmdsqlctr3.CommandText = sbsql.ToString();
                        cmdsqlctr3.Parameters.Clear();
                        // enviadoecn is the header's flag, so each line carries the receipt's ECN
                        // status.
                        cmdsqlctr3.Parameters.Add("@enviadoecn", SqlDbType.VarChar, 1).Value = enviadoecn;
                        cmdsqlctr3.Parameters.Add("@vendedor", SqlDbType.VarChar, 2).Value = MainMod.Vendedor;
                        cmdsqlctr3.Parameters.Add("@cliente", SqlDbType.VarChar, 10).Value = cliente;
                        cmdsqlctr3.Parameters.Add("@rectipo", SqlDbType.VarChar, 3).Value = recTipo;
                        cmdsqlctr3.Parameters.Add("@recnumero", SqlDbType.VarChar, 8).Value = recNumero;
                        cmdsqlctr3.Parameters.Add("@recdata", SqlDbType.VarChar,10).Value =data;
                        cmdsqlctr3.Parameters.Add("@doctipo", SqlDbType.VarChar, 3).Value = docTipo;
                        cmdsqlctr3.Parameters.Add("@docnumero", SqlDbType.VarChar, 8).Value = docNumero;
                        cmdsqlctr3.Parameters.Add("@docdata", SqlDbType.VarChar, 10).Value = docData;
                        cmdsqlctr3.Parameters.Add("@docvalor", SqlDbType.Money).Value=docValor;
                        cmdsqlctr3.Parameters.Add("@pagacomo", SqlDbType.VarChar, 1).Value = paga;
                        cmdsqlctr3.Parameters.Add("@creditotipo", SqlDbType.VarChar, 3).Value = creditoTipo;
                        cmdsqlctr3.Parameters.Add("@creditonumero", SqlDbType.VarChar, 8).Value = creditoNumero;
                        cmdsqlctr3.Parameters.Add("@creditodata", SqlDbType.VarChar, 10).Value = creditoData;
                        cmdsqlctr3.ExecuteNonQuery();
                        cmdsqlctr3.Dispose();
                        {
                            //Recibos Local(Pagamentos Parciais)
                            SqlCeCommand cmdrecceupd = new SqlCeCommand();
                            cmdrecceupd.Connection = conn;
                            cmdrecceupd.Parameters.Clear();
                            cmdrecceupd.Transaction = trans;
                            cmdrecceupd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = cliente;
                            cmdrecceupd.Parameters.Add("@rectipo", SqlDbType.NChar, 3).Value = recTipo;
                            cmdrecceupd.Parameters.Add("@recnumero", SqlDbType.NChar, 8).Value = recNumero;
                            // Receipts stay in the local tables and are only flagged
                            // EnviadoSQL='S', which keeps them out of this query and of
                            // CarregaRecibos afterwards. The update runs once per line, so a
                            // three-line receipt is flagged three times with the same result;
                            // being in trans, a rollback clears the flag again.
                            cmdrecceupd.CommandText = "Update Recibos Set EnviadoSQL='S' Where tipo=@rectipo and numero=@recnumero and cliente=@cliente";
                            cmdrecceupd.ExecuteNonQuery();
                            cmdrecceupd.Dispose();
                        }
                        sbsql = null;

                    }
                    #endregion
                    #region EnviarInventario
                    //Inventario
                    SqlCeCommand cmdinv = new SqlCeCommand();
                    sb = new StringBuilder();
                    // Every inventory count is copied with the salesperson code and the table is
                    // then emptied inside trans.
                    sb.Append(" Select * ");
                    sb.Append(" from produtosinventario ");
                    cmdinv.CommandText = sb.ToString();
                    cmdinv.Connection = conn;
                    dt1 = new DataTable();
                    SqlCeDataAdapter dainv = new SqlCeDataAdapter(cmdinv);
                    dainv.Fill(dt1);
                    int i = 0;
                    foreach (DataRow r in dt1.Rows)
                    {
                        i++;
                        string produto=r["produto"].ToString().Trim();
                        string armazem = r["armazem"].ToString().Trim();
                        string localizacao = r["localizacao"].ToString().Trim();
                        string lote = r["lote"].ToString().Trim();
                        string estacao = r["estacao"].ToString().Trim();
                        string sexo = r["sexo"].ToString().Trim();
                        string referencia = r["referencia"].ToString().Trim();
                        string modelo = r["modelo"].ToString().Trim();
                        string cor = r["cor"].ToString().Trim();
                        string tamanho = r["tamanho"].ToString().Trim();
                        string comprimento = r["comprimento"].ToString().Trim();
                        string fornecedor = r["fornecedor"].ToString().Trim();
                        double quantidade = MainMod.drdouble(r["quantidade"]);
                        //Faz o envio para cada produto recolhido
                        SqlCommand cmdsqlctr4 = new SqlCommand();
                        cmdsqlctr4.Connection = connsql;
                        cmdsqlctr4.Transaction = transsql;
                        StringBuilder sbsql = new StringBuilder();
                        sbsql.Append("INSERT INTO PDA_ProdutosInventarioRecolha ");
                        sbsql.Append("(vendedor,quantidade,produto,armazem,localizacao,lote,estacao,sexo,referencia,modelo,cor,tamanho,comprimento,fornecedor)");
                        sbsql.Append("VALUES (@vendedor,@quantidade,@produto,@armazem,@localizacao,@lote,@estacao,@sexo,@referencia,@modelo,@cor,@tamanho,@comprimento,@fornecedor)");
                        cmdsqlctr4.CommandText=sbsql.ToString();
                        cmdsqlctr4.Parameters.Clear();
                        cmdsqlctr4.Parameters.Add("@vendedor", SqlDbType.VarChar, 2).Value = MainMod.Vendedor;
                        cmdsqlctr4.Parameters.Add("@quantidade", SqlDbType.Money).Value = quantidade;
                        cmdsqlctr4.Parameters.Add("@produto", SqlDbType.NChar, 15).Value = produto;
                        cmdsqlctr4.Parameters.Add("@armazem", SqlDbType.NChar, 3).Value = armazem;
                        cmdsqlctr4.Parameters.Add("@localizacao", SqlDbType.NChar, 5).Value = localizacao;
                        cmdsqlctr4.Parameters.Add("@lote", SqlDbType.NChar, 10).Value = lote;
                        cmdsqlctr4.Parameters.Add("@estacao", SqlDbType.NChar, 1).Value = estacao;
                        cmdsqlctr4.Parameters.Add("@sexo", SqlDbType.NChar, 1).Value = sexo;
                        cmdsqlctr4.Parameters.Add("@referencia", SqlDbType.NChar, 10).Value = referencia;
                        cmdsqlctr4.Parameters.Add("@modelo", SqlDbType.NChar, 10).Value=modelo;
                        cmdsqlctr4.Parameters.Add("@cor", SqlDbType.NChar, 10).Value=cor;
                        cmdsqlctr4.Parameters.Add("@tamanho", SqlDbType.NChar, 5).Value=tamanho;
                        cmdsqlctr4.Parameters.Add("@comprimento", SqlDbType.NChar, 5).Value = comprimento;
                        cmdsqlctr4.Parameters.Add("@fornecedor", SqlDbType.NChar, 10).Value=fornecedor;
                        cmdsqlctr4.ExecuteNonQuery();
                    }
                    //Limpar os produtos de inventario
                    SqlCeCommand cmdsqlctr = new SqlCeCommand();
                    cmdsqlctr.Connection = conn;
                    cmdsqlctr.Transaction = trans;
                    cmdsqlctr.CommandText = "Delete from produtosinventario";
                    cmdsqlctr.ExecuteNonQuery();
                    #endregion
                    #region Enviar Produtos Novos
                    // Products marked ParaCriar=1 are copied with ParaCriar written as the literal
                    // 1 plus the salesperson code; their monetary fields are passed as raw column
                    // objects.
                    cmdinv = new SqlCeCommand();
                    sb = new StringBuilder();
                    sb.Append(" Select * from Produtos where ParaCriar=1 ");
                    cmdinv.CommandText = sb.ToString();
                    cmdinv.Connection = conn;
                    dt1 = new DataTable();
                    SqlCeDataAdapter dacriar = new SqlCeDataAdapter(cmdinv);
                    dacriar.Fill(dt1);
                    i = 0;
                    foreach (DataRow r in dt1.Rows)
                    {
                        i++;
                        SqlCommand cmdsqlc = new SqlCommand();
                        cmdsqlc.Connection = connsql;
                        cmdsqlc.Transaction = transsql;
                        StringBuilder sbsql = new StringBuilder();
                        sbsql.Append(" INSERT INTO PDA_ProdutosEnviar ");
                        sbsql.Append("(ParaCriar,codigo,descricao,situacao,grupo,familia,subfamilia,unidade,ivaincluido,taxaiva,precovenda1,precovenda2,precovenda3,precovenda4,precovenda5,precovenda6,precovenda7,UltPrecoCusto,UltPrecoCompra,PrecoMedioCusto,Desconto1,Desconto2,Desconto3,Lote,ValorImposto,QtyConverteEtiquetas,Vendedor) ");
                        sbsql.Append(" VALUES ");
                        sbsql.Append("(1,@codigo,@descricao,@situacao,@grupo,@familia,@subfamilia,@unidade,@ivaincluido,@taxaiva,@precovenda1,@precovenda2,@precovenda3,@precovenda4,@precovenda5,@precovenda6,@precovenda7,@UltPrecoCusto,@UltPrecoCompra,@PrecoMedioCusto,@Desconto1,@Desconto2,@Desconto3,@Lote,@ValorImposto,@QtyConverteEtiquetas,@vendedor) ");
                        cmdsqlc.CommandText=sbsql.ToString();
                        cmdsqlc.Parameters.Add("@vendedor", SqlDbType.VarChar, 2).Value = MainMod.Vendedor;
                        cmdsqlc.Parameters.Add("@Codigo", SqlDbType.NChar, 15).Value=r["Codigo"];
                        cmdsqlc.Parameters.Add("@Descricao", SqlDbType.NChar, 50).Value=r["Descricao"];
                        cmdsqlc.Parameters.Add("@Situacao", SqlDbType.NChar, 1).Value=r["Situacao"];
                        cmdsqlc.Parameters.Add("@unidade", SqlDbType.NChar, 3).Value=r["Unidade"];
                        cmdsqlc.Parameters.Add("@grupo", SqlDbType.NChar, 35).Value=r["Grupo"];
                        cmdsqlc.Parameters.Add("@familia", SqlDbType.NChar, 35).Value=r["Familia"];
                        cmdsqlc.Parameters.Add("@subfamilia", SqlDbType.NChar, 35).Value=r["Subfamilia"];
                        cmdsqlc.Parameters.Add("@ivaincluido", SqlDbType.NChar, 1).Value=r["ivaincluido"];
                        cmdsqlc.Parameters.Add("@taxaiva", SqlDbType.Money).Value=r["TaxaIva"];
                        cmdsqlc.Parameters.Add("@precovenda1", SqlDbType.Money).Value=r["PrecoVenda1"];
                        cmdsqlc.Parameters.Add("@precovenda2", SqlDbType.Money).Value=r["PrecoVenda2"];
                        cmdsqlc.Parameters.Add("@precovenda3", SqlDbType.Money).Value=r["PrecoVenda3"];
                        cmdsqlc.Parameters.Add("@precovenda4", SqlDbType.Money).Value=r["PrecoVenda4"];
                        cmdsqlc.Parameters.Add("@precovenda5", SqlDbType.Money).Value=r["PrecoVenda5"];
                        cmdsqlc.Parameters.Add("@precovenda6", SqlDbType.Money).Value=r["PrecoVenda6"];
                        cmdsqlc.Parameters.Add("@precovenda7", SqlDbType.Money).Value=r["PrecoVenda7"];
                        cmdsqlc.Parameters.Add("@UltPrecoCusto", SqlDbType.Money).Value=r["UltPrecoCusto"];
                        cmdsqlc.Parameters.Add("@UltPrecoCompra", SqlDbType.Money).Value=r["UltPrecoCompra"];
                        cmdsqlc.Parameters.Add("@PrecoMedioCusto", SqlDbType.Money).Value=r["PrecoMedioCusto"];
                        cmdsqlc.Parameters.Add("@Desconto1", SqlDbType.Money).Value=r["Desconto1"];
                        cmdsqlc.Parameters.Add("@Desconto2", SqlDbType.Money).Value=r["Desconto2"];
                        cmdsqlc.Parameters.Add("@Desconto3", SqlDbType.Money).Value=r["Desconto3"];
                        cmdsqlc.Parameters.Add("@lote", SqlDbType.NChar, 1).Value=r["Lote"];
                        cmdsqlc.Parameters.Add("@QtyConverteEtiquetas", SqlDbType.Money).Value=r["QtyConverteEtiquetas"];
                        cmdsqlc.Parameters.Add("@ValorImposto", SqlDbType.Money).Value=r["ValorImposto"];
                        cmdsqlc.ExecuteNonQuery();
                    }
                    //Limpar os produtos para criar
                    SqlCeCommand cmdsqlctrp = new SqlCeCommand();
                    cmdsqlctrp.Connection = conn;
                    cmdsqlctrp.Transaction = trans;
                    // The products stay in the local catalogue; only the flag is reset, inside
                    // trans, so the next export doesn't send them again.
                    cmdsqlctrp.CommandText = "Update Produtos Set ParaCriar=0 Where ParaCriar=1";
                    cmdsqlctrp.ExecuteNonQuery();
                    #endregion
                    //ultima exportacao
                    SqlCeConnection xconn2 = new SqlCeConnection(MainMod.ConnStrDBConfig());
                    // The last export time goes into Configura through its own connection to the
                    // configuration database, enlisted in neither transaction, and it is written
                    // before the two commits below.
                    SqlCeCommand xcmd2 = new SqlCeCommand();
                    xconn2.Open();
                    DateTime now = System.DateTime.Now;
                    xcmd2.Connection = xconn2;
                    xcmd2.Parameters.Clear();
                    xcmd2.CommandText = "update Configura set ultimaexportacao=@ultimaexportacao";
                    // now.ToString() uses the device's current culture, so the stored text follows
                    // that culture's date format.
                    xcmd2.Parameters.Add("@ultimaexportacao", SqlDbType.NChar, 30).Value = now.ToString();
                    xcmd2.ExecuteNonQuery();
                    // The server transaction commits before the local one, so a failed server
                    // commit rolls the local one back and keeps the movements for the next export.
                    transsql.Commit();
                    trans.Commit();
                    xcmd2.Dispose();
                    xconn2.Close();
                    xconn2.Dispose();
                    da1.Dispose();
                    dainv.Dispose();
                }
                catch (Exception ex)
                {
                    // A server transaction that has completed, committed or ended by the server,
                    // has no connection left and can't be rolled back.
                    if (transsql.Connection != null)
                        transsql.Rollback();
                    trans.Rollback();
                    Cursor.Current = Cursors.Default;
                    // The cursor is reset first so the error box doesn't appear under the wait
                    // cursor.
                    MessageBox.Show(ex.Message, "ERRO", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                conn.Close();
                connsql.Close();
                conn.Dispose();
                connsql.Dispose();
                Cursor.Current = Cursors.Default;
                // The form closes after success and after failure alike; the grid is not reloaded
                // on this path.
                this.Close();
            }
        }

        /// <summary>
        /// Returns twelve digits of the current local time: last two of the year, then month, day,
        /// hour, minute and second, each zero-padded to two by Zerar, so month 3 becomes '03' and
        /// hour 9 '09'. Names built within the same second are equal; each caller sleeps one second
        /// before calling it, so consecutive names differ.
        /// </summary>
        private string CriaNumeroFicheiroECN()
        {
            string s;

            // A four-digit year is returned unchanged by Zerar, and Substring(2, 2) keeps its last
            // two digits.
            s = Zerar(System.DateTime.Now.Year.ToString(), 4, "0").Substring(2, 2);
            s = s + Zerar(System.DateTime.Now.Month.ToString(), 2, "0");
            s = s + Zerar(System.DateTime.Now.Day.ToString(), 2, "0");
            s = s + Zerar(System.DateTime.Now.Hour.ToString(), 2, "0");
            s = s + Zerar(System.DateTime.Now.Minute.ToString(), 2, "0");
            s = s + Zerar(System.DateTime.Now.Second.ToString(), 2, "0");
            return s;
        }

        /// <summary>
        /// Rebuilds one order group from the local Movimentos lines for a client, date and status
        /// and sends it to ECNService.EncomendaVend as fixed-width text: one header line, one line
        /// per product and a TOTAIS$$$$ trailer. Returns true only for a positive service answer
        /// and shows its own message box on any exception, returning false.
        /// </summary>
        private bool ProcessaEncomendaVendedores(SqlCeConnection conn, string strUtilizador, string strCodigoECNVendedor, string enviadoecn, string strCliente, string strContribuinte, string strNomeCliente, string strFornecedor, string strContribuinteReceptor, string strData, string strHora, string obsgeral)
        {
            bool var_resultado = false;
            try
            {
                //Criar o nome do ficheiro
                System.Threading.Thread.Sleep(1000);

                string strNomeFicheiro;
                // With the one-second pause above, two builders called back to back get different
                // stamps in their file names.
                strNomeFicheiro = CriaNumeroFicheiroECN();

                bool gravar = false;
                // The name is 'E', the salesperson ECN code, 'R', the supplier ECN code, 'T5013N'
                // and the 12-digit stamp, ending in .ecn; the same 5013 appears as the fourth
                // header field.
                strNomeFicheiro = "E" + strCodigoECNVendedor + "R" + strFornecedor + "T5013N" + strNomeFicheiro + ".ecn";

                StringBuilder var_documento = new StringBuilder();
                // Header fields are left-aligned and space-filled by ZerarD to the given widths;
                // with every value within its width the header is 697 characters before the line
                // break. A value at or over its width is appended whole, so a 60-character client
                // name makes the line ten characters longer and moves every field after it.
                var_documento.Append(ZerarD(strCodigoECNVendedor, 10, " "));
                var_documento.Append(ZerarD(strFornecedor, 10, " "));
                var_documento.Append(ZerarD(strData, 10, " "));
                var_documento.Append("5013");
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD(strCliente, 10, " "));
                var_documento.Append(ZerarD(strNomeCliente, 50, " "));
                var_documento.Append(ZerarD("", 50, " "));
                var_documento.Append(ZerarD("", 50, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD(strContribuinte, 12, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 1, " "));
                var_documento.Append(ZerarD("", 30, " "));
                var_documento.Append(ZerarD(obsgeral, 100, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 60, " "));
                var_documento.Append(ZerarD("", 60, " "));
                var_documento.Append(ZerarD("", 30, " "));
                var_documento.Append(ZerarD("", 2, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("C", 1, " "));
                var_documento.Append(ZerarD("N", 1, " "));
                var_documento.Append(ZerarD("Encomenda de Cliente (PDA - Vend.)", 50, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 14, " "));
                var_documento.Append("\r\n");
                // Lines are matched on status, client and date as the grid row was grouped, zero
                // quantities left out, in numregisto order; the inner join with Produtos leaves
                // out lines whose product is unknown locally.
                string sql = "Select Movimentos.*,Produtos.Descricao as Descricao from Movimentos Inner Join Produtos on Movimentos.Produto=Produtos.Codigo Where  enviadoecn=@enviadoecn and cliente=@cliente and data=@data and movimentos.quantidade<>0 Order By numregisto";
                SqlCeCommand cmd2 = new SqlCeCommand(sql, conn);
                cmd2.Parameters.Add("@cliente", SqlDbType.NChar, 10);
                cmd2.Parameters.Add("@data", SqlDbType.NChar, 10);
                cmd2.Parameters.Add("@enviadoecn", SqlDbType.NChar, 1);
                cmd2.Parameters["@enviadoecn"].Value = enviadoecn;
                cmd2.Parameters["@data"].Value = strData;
                cmd2.Parameters["@cliente"].Value = strCliente;
                SqlCeDataReader dr = cmd2.ExecuteReader();

                while (dr.Read())
                {
                    // gravar records that at least one line exists; without any it stays false,
                    // the service is not called and the method returns false.
                    gravar = true;
                    //##Processamento de cada item da encomenda
                    string unidade;
                    string obs;

                    unidade = dr["unidade"].ToString().Trim();
                    obs = dr["obs"].ToString().Trim();

                    obs = String.Format("{0} {1}", unidade.Trim(), obs.Trim());
                    // Same unit-plus-note value, cut to 20 characters, that ExportaSQL sends as
                    // obslinha.
                    if (obs.Trim().Length > 20)
                        obs = obs.Substring(0, 20);

                    var_documento.Append(ZerarD(dr["Produto"].ToString().Trim(), 15, " "));
                    var_documento.Append(ZerarD(dr["Descricao"].ToString().Trim(), 70, " "));
                    // Numbers are right-aligned by Zerar after MudaPonto: a quantity of 12.5
                    // becomes '12.5', even under a comma-decimal culture, padded on the left with
                    // 16 spaces to 20 characters.
                    var_documento.Append(Zerar(MudaPonto(drdouble(dr["quantidade"])), 20, " "));
                    var_documento.Append(Zerar(MudaPonto(drdouble(dr["preco"])), 20, " "));
                    var_documento.Append(Zerar(MudaPonto(drdouble(dr["desconto1"])), 10, " "));
                    var_documento.Append(Zerar(MudaPonto(drdouble(dr["desconto2"])), 10, " "));
                    var_documento.Append(Zerar(MudaPonto(drdouble(dr["desconto3"])), 10, " "));
                    var_documento.Append(ZerarD("", 2, " "));
                    // Empty numeric slots use Zerar and empty text slots ZerarD; with an empty
                    // value both give the same run of spaces.
                    var_documento.Append(Zerar("", 10, " "));
                    var_documento.Append(ZerarD("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(ZerarD(obs.Trim(), 20, " "));
                    var_documento.Append(ZerarD("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(ZerarD("", 20, " "));
                    var_documento.Append(ZerarD("", 10, " "));
                    var_documento.Append(ZerarD("", 10, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    var_documento.Append(Zerar("", 20, " "));
                    // The unit price is written a second time in this later 20-wide slot.
                    var_documento.Append(Zerar(MudaPonto(drdouble(dr["preco"])), 20, " "));
                    var_documento.Append(ZerarD("", 2, " "));
                    var_documento.Append(ZerarD("", 5, " "));
                    var_documento.Append(ZerarD("", 3, " "));
                    var_documento.Append(ZerarD("", 20, " "));
                    // The line ends with the movement hour (8), the delivery date as stored (10,
                    // untrimmed) and the promotion code (2).
                    var_documento.Append(ZerarD(dr["hora"].ToString().Trim(), 8, " "));
                    var_documento.Append(ZerarD(dr["dataentrega"].ToString(), 10, " "));
                    var_documento.Append(ZerarD(dr["promocao"].ToString().Trim(), 2, " "));
                    var_documento.Append("\r\n");
                }
                // The trailer is 'TOTAIS$$$$' followed by four blank 20-wide totals, with no line
                // break after it.
                var_documento.Append("TOTAIS$$$$");
                var_documento.Append(Zerar("", 20, " "));
                var_documento.Append(Zerar("", 20, " "));
                var_documento.Append(Zerar("", 20, " "));
                var_documento.Append(Zerar("", 20, " "));
                dr.Close();
                dr.Dispose();
                cmd2.Dispose();
                int someerror = 0;
                // Encoding.Default turns the text into bytes with the platform's default encoding,
                // so accented characters depend on that code page.
                byte[] toBytes_ = System.Text.Encoding.Default.GetBytes(var_documento.ToString());
                ECNService service = new ECNService();
                if (gravar)
                {
                    // The ECN codes and salesperson go to the service from MainMod, not from the
                    // method's arguments; 131113 is passed unchanged to every ECNService send in
                    // this form.
                    someerror = service.EncomendaVend(131113, strNomeFicheiro, toBytes_, MainMod.CodigoECNVendedor, MainMod.Config_Fornecedor_CodigoECN, MainMod.Vendedor);
                }

                // someerror stays 0 when nothing was sent, so a group without lines and a failed
                // send both return false.
                if (someerror <= 0)
                {
                    var_resultado = false;
                }
                else
                {
                    //Function result
                    var_resultado = true;
                }
                service.Dispose();
                var_documento = null;
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Erro ao enviar a encomenda do cliente({0})\n{1}", strCliente, e.Message), "ERRO", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                var_resultado = false;
            }
            return var_resultado;
        }

        /// <summary>
        /// Builds one document from every row of the local Concorrencia table and sends it with
        /// ECNService.PrecosConcorrencia. ExportaECN passes empty client, tax number and note
        /// values, so those header fields are blank. The header follows the order layout but ends
        /// after the 10-wide field, without the final 14-wide one.
        /// </summary>
        private bool ProcessaPrecosConcorrencia(SqlCeConnection conn, string strUtilizador, string strCodigoECNVendedor, string enviadoecn, string strCliente, string strContribuinte, string strNomeCliente, string strFornecedor, string strContribuinteReceptor, string strData, string strHora, string obsgeral)
        {
            bool var_resultado = false;
            try
            {
                //Criar o nome do ficheiro
                System.Threading.Thread.Sleep(1000);

                string strNomeFicheiro;
                strNomeFicheiro = CriaNumeroFicheiroECN();

                // Same naming scheme as the order document with T5018N, and 5018 as the fourth
                // header field.
                strNomeFicheiro = "E" + strCodigoECNVendedor + "R" + strFornecedor + "T5018N" + strNomeFicheiro + ".ecn";

                StringBuilder var_documento = new StringBuilder();
                var_documento.Append(ZerarD(strCodigoECNVendedor, 10, " "));
                var_documento.Append(ZerarD(strFornecedor, 10, " "));
                var_documento.Append(ZerarD(strData, 10, " "));
                var_documento.Append("5018");
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD(strCliente, 10, " "));
                var_documento.Append(ZerarD(strNomeCliente, 50, " "));
                var_documento.Append(ZerarD("", 50, " "));
                var_documento.Append(ZerarD("", 50, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD(strContribuinte, 12, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 1, " "));
                var_documento.Append(ZerarD("", 30, " "));
                var_documento.Append(ZerarD(obsgeral, 100, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 60, " "));
                var_documento.Append(ZerarD("", 60, " "));
                var_documento.Append(ZerarD("", 30, " "));
                var_documento.Append(ZerarD("", 2, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("C", 1, " "));
                var_documento.Append(ZerarD("N", 1, " "));
                var_documento.Append(ZerarD("Recolha Preços Concorrencia (PDA - Vend.)", 50, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append("\r\n"); //lin

                string sql = "Select * from Concorrencia ";
                SqlCeCommand cmd2 = new SqlCeCommand(sql, conn);
                SqlCeDataReader dr = cmd2.ExecuteReader();
                bool haregistos = false;
                while (dr.Read())
                {
                    haregistos = true;
                    // Each line opens with the salesperson code zero-padded on the left to 2 ('5'
                    // gives '05'), then date, product, right-aligned price, competitor, note and
                    // the row's guid.
                    var_documento.Append(Zerar(MainMod.Vendedor.Trim(), 2, "0"));
                    var_documento.Append(ZerarD(dr["data"].ToString().Trim(), 10, " "));
                    var_documento.Append(ZerarD(dr["produto"].ToString().Trim(), 15, " "));
                    var_documento.Append(Zerar(MudaPonto(drdouble(dr["preco"])), 20, " "));
                    var_documento.Append(ZerarD(dr["concorrente"].ToString().Trim(), 50, " "));
                    var_documento.Append(ZerarD(dr["observa"].ToString().Trim(), 50, " "));
                    var_documento.Append(ZerarD(dr["guid"].ToString().Trim(), 40, " "));
                    var_documento.Append("\r\n");  //lin
                }
                dr.Close();
                dr.Dispose();
                cmd2.Dispose();
                int someerror = 0;
                byte[] toBytes_ = System.Text.Encoding.Default.GetBytes(var_documento.ToString());
                ECNService service = new ECNService();
                // With no rows the service is not called and the result is false.
                if (haregistos)
                {
                    someerror = service.PrecosConcorrencia(131113, strNomeFicheiro, toBytes_, MainMod.CodigoECNVendedor, MainMod.Config_Fornecedor_CodigoECN, MainMod.Vendedor);
                }

                if (someerror <= 0)
                {
                    var_resultado = false;
                }
                else
                {
                    //Function result
                    var_resultado = true;
                }
                service.Dispose();
                var_documento = null;
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Erro ao enviar A recolha de Precos da Concorrência\n{0}", e.Message), "ERRO", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                var_resultado = false;
            }
            return var_resultado;
        }

        /// <summary>
        /// Sends one receipt to ECNService.ReciboCliente: a header with receipt number, type, date
        /// and payment field, one line per settled document (type, number, date, value and credit
        /// reference) and a TOTAIS$$$$ trailer with the receipt total. Unlike the order and price
        /// builders it calls the service even when no lines are found.
        /// </summary>
        private bool ProcessaReciboCliente(SqlCeConnection conn, string strUtilizador, string strCodigoECNVendedor, string enviadoecn, string strCliente, string strContribuinte, string strNomeCliente, string strFornecedor, string strContribuinteReceptor, string strData, string strHora, string obsgeral, string rectipo, string recnumero, string pagacomo)
        {
            bool var_resultado = false;
            try
            {
                //Criar o nome do ficheiro
                System.Threading.Thread.Sleep(1000);

                string strNomeFicheiro;
                strNomeFicheiro = CriaNumeroFicheiroECN();

                strNomeFicheiro = "E" + strCodigoECNVendedor + "R" + strFornecedor + "T5015N" + strNomeFicheiro + ".ecn";
                StringBuilder var_documento = new StringBuilder();
                var_documento.Append(ZerarD(strCodigoECNVendedor, 10, " "));
                var_documento.Append(ZerarD(strFornecedor, 10, " "));
                var_documento.Append(ZerarD(strData, 10, " "));
                var_documento.Append("5015");
                // In this header the 10-wide slot after the 5015 code carries the receipt number,
                // where the other headers leave it blank.
                var_documento.Append(ZerarD(recnumero, 10, " "));
                var_documento.Append(ZerarD(strCliente, 10, " "));
                var_documento.Append(ZerarD(strNomeCliente, 50, " "));
                var_documento.Append(ZerarD("", 50, " "));
                var_documento.Append(ZerarD("", 50, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD(strContribuinte, 12, " "));
                var_documento.Append(ZerarD(rectipo, 3, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD(strData, 10, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD(pagacomo, 1, " "));
                var_documento.Append(ZerarD("", 30, " "));
                var_documento.Append(ZerarD(obsgeral, 100, " "));
                // The salesperson code fills the 20-wide slot that stays blank in the other
                // headers.
                var_documento.Append(ZerarD(MainMod.Vendedor, 20, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 60, " "));
                var_documento.Append(ZerarD("", 60, " "));
                var_documento.Append(ZerarD("", 30, " "));
                var_documento.Append(ZerarD("", 2, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("C", 1, " "));
                var_documento.Append(ZerarD("N", 1, " "));
                var_documento.Append(ZerarD("Recibo de Cliente (PDA)", 50, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append("\r\n");
                
                // The join repeats the header's Valor as Total on every line, and lines are
                // limited to receipts with the given ECN status.
                string sql = "Select RecibosLin.*,Recibos.Valor as Total from RecibosLin Inner join Recibos On Recibos.Tipo=RecibosLin.ReciboTipo and Recibos.Numero=RecibosLin.ReciboNum and Recibos.Cliente=RecibosLin.Cliente Where  recibos.enviadoecn=@enviadoecn and RecibosLin.cliente=@cliente and RecibosLin.recibotipo=@recibotipo and RecibosLin.recibonum=@recibonum Order By RecibosLin.numregisto";
                SqlCeCommand cmd2 = new SqlCeCommand(sql, conn);

                cmd2.Parameters.Add("@cliente", SqlDbType.NChar, 10);
                cmd2.Parameters.Add("@recibotipo", SqlDbType.NChar, 3);
                cmd2.Parameters.Add("@recibonum", SqlDbType.NChar, 8);
                cmd2.Parameters.Add("@enviadoecn", SqlDbType.NChar, 1);
                cmd2.Parameters["@enviadoecn"].Value = enviadoecn;
                cmd2.Parameters["@recibonum"].Value = recnumero;
                cmd2.Parameters["@recibotipo"].Value = rectipo;
                cmd2.Parameters["@cliente"].Value = strCliente;
                SqlCeDataReader dr = cmd2.ExecuteReader();
                double total=0;
                while (dr.Read())
                {
                    var_documento.Append(ZerarD(dr["doctipo"].ToString().Trim(), 3, " "));
                    var_documento.Append(ZerarD(dr["docnum"].ToString().Trim(), 8, " "));
                    var_documento.Append(ZerarD(dr["docdata"].ToString().Trim(), 10, " "));
                    var_documento.Append(Zerar(MudaPonto(drdouble(dr["docvalor"])), 20, " "));
                    var_documento.Append(ZerarD(dr["creditotipo"].ToString().Trim(), 3, " "));
                    var_documento.Append(ZerarD(dr["creditonum"].ToString().Trim(), 8, " "));
                    var_documento.Append(ZerarD(dr["creditodata"].ToString().Trim(), 10, " "));
                    var_documento.Append("\r\n");
                    // total is overwritten on each line, but every line carries the same header
                    // Valor, so it ends as the receipt total; with no lines it stays 0. A receipt
                    // worth 150.25 gives '150.25' right-aligned in the first and fourth trailer
                    // fields, the second and third staying blank.
                    total = drdouble(dr["total"]);
                }
                var_documento.Append("TOTAIS$$$$");
                var_documento.Append(Zerar(MudaPonto(total), 20, " "));
                var_documento.Append(Zerar("", 20, " "));
                var_documento.Append(Zerar("", 20, " "));
                var_documento.Append(Zerar(MudaPonto(total), 20, " "));
                cmd2.Dispose();
                dr.Close();
                dr.Dispose();
                int returnmessage = 0;
                byte[] toBytes_ = System.Text.Encoding.Default.GetBytes(var_documento.ToString());
                ECNService service = new ECNService();
                // The result is turned into true only when positive, as in the other builders.
                returnmessage = service.ReciboCliente(131113, strNomeFicheiro, toBytes_, MainMod.CodigoECNVendedor, MainMod.Config_Fornecedor_CodigoECN, MainMod.Vendedor);
                if (returnmessage <= 0)
                {
                    var_resultado = false;
                }
                else
                {
                    //Function result
                    var_resultado = true;
                }
                service.Dispose();
                var_documento = null;
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Erro ao enviar o recibo de cliente({0})\n{1}", strCliente, e.Message), "ERRO", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                var_resultado = false;
            }
            return var_resultado;
        }

        /// <summary>
        /// Sends one visit as a two-line document to ECNService.VisitasClientesPDA and returns the
        /// service's number unchanged, or 0 after an exception; ExportaECN treats only 1 as
        /// success. It reads no database, taking date, hour and client from its arguments.
        /// </summary>
        private int ProcessaVisitaClientePDA(string strCodigoECNVendedor, string strCliente, string strContribuinte, string strNomeCliente, string strFornecedor, string strContribuinteReceptor, string strData, string strHora, string obsgeral, string vendedor)
        {
            int var_resultado=0;
            try
            {
                //Criar o nome do ficheiro
                string strNomeFicheiro;
                System.Threading.Thread.Sleep(1000);
                strNomeFicheiro = CriaNumeroFicheiroECN();

                bool gravar = false;

                // Same naming scheme as the other documents, with T5023N and 5023 as the fourth
                // header field.
                strNomeFicheiro = "E" + strCodigoECNVendedor + "R" + strFornecedor + "T5023N" + strNomeFicheiro + ".ecn";

                StringBuilder var_documento = new StringBuilder();
                var_documento.Append(ZerarD(strCodigoECNVendedor, 10, " "));
                var_documento.Append(ZerarD(strFornecedor, 10, " "));
                var_documento.Append(ZerarD(strData, 10, " "));
                var_documento.Append("5023");
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD(strCliente, 10, " "));
                var_documento.Append(ZerarD(strNomeCliente, 50, " "));
                var_documento.Append(ZerarD("", 50, " "));
                var_documento.Append(ZerarD("", 50, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD(strContribuinte, 12, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 1, " "));
                var_documento.Append(ZerarD("", 30, " "));
                var_documento.Append(ZerarD(obsgeral, 100, " "));
                var_documento.Append(ZerarD("", 20, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 60, " "));
                var_documento.Append(ZerarD("", 60, " "));
                var_documento.Append(ZerarD("", 30, " "));
                var_documento.Append(ZerarD("", 2, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("", 3, " "));
                var_documento.Append(ZerarD("C", 1, " "));
                var_documento.Append(ZerarD("N", 1, " "));
                var_documento.Append(ZerarD("Visita a Cliente  (PDA - Vend.)", 50, " "));
                var_documento.Append(ZerarD("", 10, " "));
                var_documento.Append(ZerarD("", 14, " "));
                var_documento.Append("\r\n");
                //Linha 2 (visita(Data,Hora,Nome do Cliente ou Código Cliente, vendedor que visitou)
                var_documento.Append(ZerarD(strData.Trim(), 10, " "));
                // Second-line widths are date 10, hour 5, client 10 and salesperson 2,
                // left-aligned; an hour of '09:30' fills its five places exactly.
                var_documento.Append(ZerarD(strHora.Trim(), 5, " "));
                var_documento.Append(ZerarD(strCliente, 10, " "));
                var_documento.Append(ZerarD(vendedor, 2, " "));
                var_documento.Append("\r\n");

                int someerror = 0;
                byte[] toBytes_ = System.Text.Encoding.Default.GetBytes(var_documento.ToString());
                ECNService service = new ECNService();
                someerror=service.VisitasClientesPDA(131113, strNomeFicheiro, toBytes_, MainMod.CodigoECNVendedor, MainMod.Config_Fornecedor_CodigoECN, MainMod.Vendedor);
                // The raw service number is returned so the caller can compare it with 1.
                var_resultado = someerror;
                service.Dispose();
                var_documento = null;
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Erro ao enviar a encomenda do cliente({0})\n{1}", strCliente,e.Message), "ERRO", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            return var_resultado;
        }

        /// <summary>
        /// Convert.ToString uses the current culture, so under a comma-decimal culture 12.5 becomes
        /// '12,5'; replacing commas gives '12.5' either way. This general format writes no group
        /// separators, so only the decimal mark changes.
        /// </summary>
        private string MudaPonto(double Valor)
        {
            String s = Convert.ToString(Valor);
            return s.Replace(",", ".");
        }

        /// <summary>
        /// Parses the value's text with the current culture, the same culture its ToString used, so
        /// a double read from the database comes back unchanged. Any failure gives 0: a DBNull,
        /// whose text is empty, and a null value, which throws inside the try, both return 0.
        /// </summary>
        private double drdouble(object value)
        {
            double _var_return_value_ = 0;
            try
            {
                _var_return_value_ = double.Parse(value.ToString());
            }
            catch (Exception)
            {
                _var_return_value_ = 0;
            }

            return _var_return_value_;
        }

        /// <summary>
        /// Left-pads strValue with chr, repeated intComp minus its length times: Zerar("7", 2, "0")
        /// gives '07'. The count uses the untrimmed length but the value is trimmed before
        /// returning, so surrounding spaces shorten the result. A value at or over intComp comes
        /// back unchanged, not cut.
        /// </summary>
        private string Zerar(string strValue, int intComp, string chr)
        {
            string strZeros = "";
            if (strValue.Length >= intComp) return strValue;
            for (int i = 1; i <= intComp - strValue.Length; i++) strZeros = strZeros + chr;
            return strZeros + strValue.Trim();
        }

        /// <summary>
        /// Same rule as Zerar with the padding on the right: ZerarD("AB", 5, " ") gives 'AB' and
        /// three spaces, ZerarD("C", 1, " ") gives 'C'. An over-long value is not cut, so it widens
        /// the fixed-width record it goes into.
        /// </summary>
        private string ZerarD(string strValue, int intComp, string chr)
        {
            string strZeros = "";
            if (strValue.Length >= intComp) return strValue;
            for (int i = 1; i <= intComp - strValue.Length; i++) strZeros = strZeros + chr;
            return strValue.Trim() + strZeros;
        }

        /// <summary>
        /// Runs for both Activated and Shown but does its work only once, guarded by vez. It probes
        /// SQL and then ECN, so the ECN probe can re-enable the export menu that a failed SQL probe
        /// disabled, then picks a radio and loads the grid.
        /// </summary>
        private void formExportaEncomendas_Activated(object sender, EventArgs e)
        {
            if (vez == 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                vez = 1;
                this.Refresh();
                //Verificar SQL Server
                CheckSQL();
                //Verificar ECN
                CheckECN();
                this.Refresh();
                if (radioSQL.Enabled)
                {
                    radioSQL.Checked = true;
                }
                // Both radios sit in panel1, so checking radioECN unchecks radioSQL, leaving ECN
                // chosen when both targets answered. Each check raises its CheckedChanged handler,
                // which already reloads the grid; the call below loads it again and also covers
                // the case where neither radio is enabled.
                if (radioECN.Enabled)
                {
                    radioECN.Checked = true;
                }
                CarregaMovimentos();
                // With no radio checked the grid holds what the non-ECN queries return, and the
                // sent-movements menu, which only matters for ECN, is disabled.
                if (!radioECN.Checked && !radioSQL.Checked)
                {
                    menuVerEnviadas.Enabled = false;
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A count above 1 means at least one data row besides the header row.
        /// </summary>
        private void menuInverte_Click(object sender, EventArgs e)
        {
            if (gridEncomendas.Rows.Count > 1)
            {
                g.CheckTodosInverte("enviar");
                g.SeleccionaItem(1);
                gridEncomendas.Focus();
            }
        }

        private void radioECN_Click(object sender, EventArgs e)
        {

        }

        private void radioSQL_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The toggle is read by CarregaEncomendas and CarregaRecibos only while radioECN is
        /// checked, so it changes the listing only in ECN mode.
        /// </summary>
        private void menuVerEnviadas_Click(object sender, EventArgs e)
        {
            menuVerEnviadas.Checked = !menuVerEnviadas.Checked;
            CarregaMovimentos();
        }

        /// <summary>
        /// Runs on both checking and unchecking radioECN; each time it enables the sent-movements
        /// menu, selection inversion and the enviar column, reloads the grid and calls Filtra with
        /// an empty string. A radio switch raises this and radioSQL_CheckedChanged, so the grid
        /// loads twice and the menu state comes from whichever handler runs last.
        /// </summary>
        private void radioECN_CheckedChanged(object sender, EventArgs e)
        {
            menuVerEnviadas.Enabled = true;
            menuInverte.Enabled = true;
            this.gridEncomendas.Cols["enviar"].Visible = true;
            CarregaMovimentos();
            g.Filtra("");
        }

        /// <summary>
        /// Counterpart of radioECN_CheckedChanged: the enviar column is hidden and the ECN-only
        /// menus disabled, as ExportaSQL sends everything without looking at ticks.
        /// </summary>
        private void radioSQL_CheckedChanged(object sender, EventArgs e)
        {
            menuInverte.Enabled = false;
            menuVerEnviadas.Enabled = false;
            this.gridEncomendas.Cols["enviar"].Visible = false;
            CarregaMovimentos();
            g.Filtra("");
        }

		/// <summary>
		/// Limpar os recursos que estão a ser utilizados.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only designer components are released here; the Browse field is disposed in
			// menuFechar_Click instead.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Método necessário para suporte do Designer
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formExportaEncomendas));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuOpcoes = new System.Windows.Forms.MenuItem();
			this.menuVerEnviadas = new System.Windows.Forms.MenuItem();
			this.menuInverte = new System.Windows.Forms.MenuItem();
			this.menuExportar = new System.Windows.Forms.MenuItem();
			this.menuFechar = new System.Windows.Forms.MenuItem();
			this.labelSQL = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.gridEncomendas = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.radioSQL = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.radioECN = new System.Windows.Forms.RadioButton();
			this.labelECN = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.labelPrecosConc = new System.Windows.Forms.Label();
			this.labelVisitas = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuOpcoes);
			this.mainMenu1.MenuItems.Add(this.menuFechar);
			// 
			// menuOpcoes
			// 
			this.menuOpcoes.MenuItems.Add(this.menuVerEnviadas);
			this.menuOpcoes.MenuItems.Add(this.menuInverte);
			this.menuOpcoes.MenuItems.Add(this.menuExportar);
			this.menuOpcoes.Text = "Opções";
			// 
			// menuVerEnviadas
			// 
			this.menuVerEnviadas.Text = "Ver movimentos enviados (ECN)";
			this.menuVerEnviadas.Click += new System.EventHandler(this.menuVerEnviadas_Click);
			// 
			// menuInverte
			// 
			this.menuInverte.Text = "Inverte Selecção";
			this.menuInverte.Click += new System.EventHandler(this.menuInverte_Click);
			// 
			// menuExportar
			// 
			this.menuExportar.Text = "Enviar Movimentos";
			this.menuExportar.Click += new System.EventHandler(this.menuExportar_Click);
			// 
			// menuFechar
			// 
			this.menuFechar.Text = "Fechar";
			this.menuFechar.Click += new System.EventHandler(this.menuFechar_Click);
			// 
			// labelSQL
			// 
			this.labelSQL.ForeColor = System.Drawing.Color.Green;
			this.labelSQL.Location = new System.Drawing.Point(52, 25);
			this.labelSQL.Name = "labelSQL";
			this.labelSQL.Size = new System.Drawing.Size(182, 18);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(29, 24);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(17, 18);
			// 
			// gridEncomendas
			// 
			this.gridEncomendas.AllowEditing = false;
			this.gridEncomendas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.gridEncomendas.AutoResize = false;
			this.gridEncomendas.AutoSearchDelay = 1;
			this.gridEncomendas.ClipSeparators = "\t\r";
			this.gridEncomendas.Col = -2;
			this.gridEncomendas.ColSel = -2;
			this.gridEncomendas.ComboList = null;
			this.gridEncomendas.EditMask = null;
			this.gridEncomendas.ExtendLastCol = true;
			this.gridEncomendas.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
			this.gridEncomendas.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gridEncomendas.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
			this.gridEncomendas.LeftCol = 1;
			this.gridEncomendas.Location = new System.Drawing.Point(0, 34);
			this.gridEncomendas.Name = "gridEncomendas";
			this.gridEncomendas.Redraw = true;
			this.gridEncomendas.Row = -2;
			this.gridEncomendas.RowSel = -2;
			this.gridEncomendas.ScrollPosition = new System.Drawing.Point(0, 0);
			this.gridEncomendas.ScrollTrack = true;
			this.gridEncomendas.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.gridEncomendas.ShowCursor = false;
			this.gridEncomendas.ShowSort = true;
			this.gridEncomendas.Size = new System.Drawing.Size(240, 160);
			this.gridEncomendas.StyleInfo = resources.GetString("gridEncomendas.StyleInfo");
			this.gridEncomendas.SupportInfo = "XAAVAcoAfQEwADwB/AAqAaUAlwAwAZgASgEkAdEAQAGbAFoB+gDqAE0AfQBbAOQAwgCjAOMAqgDwALAAuQDeALgA";
			this.gridEncomendas.TabIndex = 2;
			this.gridEncomendas.TopRow = 1;
			// 
			// radioSQL
			// 
			this.radioSQL.Enabled = false;
			this.radioSQL.Location = new System.Drawing.Point(4, 22);
			this.radioSQL.Name = "radioSQL";
			this.radioSQL.Size = new System.Drawing.Size(19, 20);
			this.radioSQL.TabIndex = 2;
			this.radioSQL.TabStop = false;
			this.radioSQL.Click += new System.EventHandler(this.radioSQL_Click);
			this.radioSQL.CheckedChanged += new System.EventHandler(this.radioSQL_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.labelSQL);
			this.panel1.Controls.Add(this.radioSQL);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.radioECN);
			this.panel1.Controls.Add(this.labelECN);
			this.panel1.Controls.Add(this.pictureBox2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 220);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 48);
			// 
			// radioECN
			// 
			this.radioECN.Enabled = false;
			this.radioECN.Location = new System.Drawing.Point(4, 4);
			this.radioECN.Name = "radioECN";
			this.radioECN.Size = new System.Drawing.Size(19, 20);
			this.radioECN.TabIndex = 2;
			this.radioECN.TabStop = false;
			this.radioECN.Click += new System.EventHandler(this.radioECN_Click);
			this.radioECN.CheckedChanged += new System.EventHandler(this.radioECN_CheckedChanged);
			// 
			// labelECN
			// 
			this.labelECN.ForeColor = System.Drawing.Color.Green;
			this.labelECN.Location = new System.Drawing.Point(52, 6);
			this.labelECN.Name = "labelECN";
			this.labelECN.Size = new System.Drawing.Size(183, 18);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(29, 5);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(17, 18);
			// 
			// lblStatus
			// 
			this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblStatus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblStatus.Location = new System.Drawing.Point(0, 200);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(240, 20);
			// 
			// labelPrecosConc
			// 
			this.labelPrecosConc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelPrecosConc.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelPrecosConc.Location = new System.Drawing.Point(2, 0);
			this.labelPrecosConc.Name = "labelPrecosConc";
			this.labelPrecosConc.Size = new System.Drawing.Size(235, 15);
			// 
			// labelVisitas
			// 
			this.labelVisitas.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelVisitas.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelVisitas.Location = new System.Drawing.Point(2, 17);
			this.labelVisitas.Name = "labelVisitas";
			this.labelVisitas.Size = new System.Drawing.Size(238, 14);
			// 
			// formExportaEncomendas
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.labelVisitas);
			this.Controls.Add(this.labelPrecosConc);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.gridEncomendas);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "formExportaEncomendas";
			this.Text = "Enviar Encomendas";
			this.Load += new System.EventHandler(this.formExportaEncomendas_Load);
			this.Activated += new System.EventHandler(this.formExportaEncomendas_Activated);
			this.Shown += new System.EventHandler(this.formExportaEncomendas_Activated);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

    }
}
