/*
 * Shows every stored receipt with its client name in a grid that ends in a total row, and can
 * print the same list to a serial printer. The constructor wraps the grid in a Browse, the Load
 * handler defines columns, restores saved widths and fills rows through LoadRecibos, and Fechar
 * saves the widths under the same key before closing. Printing runs the same query again, renders
 * header, receipts, total and footer through an RS232Printer in several batches, and writes bold
 * and spacing commands straight to the port between batches.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;


namespace MobileEnc
{
    public class formListaRecibos : Form
    {
        private MainMenu mainMenu1;
        private MenuItem menuImprimir;
        private MenuItem menuFechar;
        private C1.Win.C1FlexGrid.C1FlexGrid gridListaRecibos;
        /// <summary>
        /// Created in the constructor, so it already exists when the Load handler adds columns to
        /// it.
        /// </summary>
        private Browse m_gridLista; 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formListaRecibos));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuImprimir = new System.Windows.Forms.MenuItem();
            this.menuFechar = new System.Windows.Forms.MenuItem();
            this.gridListaRecibos = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuImprimir);
            this.mainMenu1.MenuItems.Add(this.menuFechar);
            // 
            // menuImprimir
            // 
            this.menuImprimir.Text = "Imprimir";
            this.menuImprimir.Click += new System.EventHandler(this.menuImprimir_Click);
            // 
            // menuFechar
            // 
            this.menuFechar.Text = "Fechar";
            this.menuFechar.Click += new System.EventHandler(this.menuFechar_Click);
            // 
            // gridListaRecibos
            // 
            this.gridListaRecibos.AllowEditing = true;
            this.gridListaRecibos.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.gridListaRecibos.AutoResize = true;
            this.gridListaRecibos.AutoSearchDelay = 1D;
            this.gridListaRecibos.Clip = "";
            this.gridListaRecibos.ClipSeparators = "\t\r";
            this.gridListaRecibos.Col = 1;
            this.gridListaRecibos.ColSel = 1;
            this.gridListaRecibos.ComboList = null;
            this.gridListaRecibos.EditMask = null;
            this.gridListaRecibos.ExtendLastCol = false;
            this.gridListaRecibos.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.gridListaRecibos.LeftCol = 1;
            this.gridListaRecibos.Location = new System.Drawing.Point(0, 0);
            this.gridListaRecibos.Name = "gridListaRecibos";
            this.gridListaRecibos.Redraw = true;
            this.gridListaRecibos.Row = 1;
            this.gridListaRecibos.RowSel = 1;
            this.gridListaRecibos.ScrollPosition = new System.Drawing.Point(0, 0);
            this.gridListaRecibos.ScrollTrack = true;
            this.gridListaRecibos.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.gridListaRecibos.ShowCursor = false;
            this.gridListaRecibos.ShowSort = false;
            this.gridListaRecibos.Size = new System.Drawing.Size(240, 268);
            this.gridListaRecibos.StyleInfo = resources.GetString("gridListaRecibos.StyleInfo");
            this.gridListaRecibos.SupportInfo = "fwDkABIBPwHFACYB+ACCAPEAEwG5ADwBvAA/ATEBxwBYATcBfQAQAf0AqwDlAD0AfQCqAJoAhgCZAEoAFwFjAAABbwA=";
            this.gridListaRecibos.TabIndex = 0;
            this.gridListaRecibos.Text = "Listagem de Recibos";
            this.gridListaRecibos.TopRow = 1;
            // 
            // formListaRecibos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.gridListaRecibos);
            this.Menu = this.mainMenu1;
            this.Name = "formListaRecibos";
            this.Text = "Listagem de Recibos";
            this.Load += new System.EventHandler(this.formListaRecibos_Load);
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components = null;

        public formListaRecibos()
        {
            // The wait cursor set here stays on until formListaRecibos_Load has loaded the rows.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();

            m_gridLista = new Browse(gridListaRecibos);
      }

        private void menuFechar_Click(object sender, EventArgs e)
        {
            m_gridLista.SaveColsWidths(MainMod.ConnStrDBConfig(), "gridListaRecibos");
            Close();
        }

        private void formListaRecibos_Load(object sender, EventArgs e)
        {
            m_gridLista.CriaColuna("Tipo", "Tipo", "L", 30, typeof(string), "", false, true, false, "", false);
            m_gridLista.CriaColuna("Número", "Numero", "L", 50, typeof(string), "", false, true, false, "", false);
            m_gridLista.CriaColuna("Data", "Data", "L", 60, typeof(System.DateTime), "dd-MM-yyyy", false, true, false, "", false);
            m_gridLista.CriaColuna("Cliente", "Cliente", "L", 140, typeof(string), "", false, true, false, "", false);
            m_gridLista.CriaColuna("Valor", "Valor", "R", 50, typeof(double), MainMod.Config_Format_DecimaisGeral, false, true, false, "", false);
            // Saved widths are read only after the columns exist, using the key menuFechar_Click
            // writes to.
            m_gridLista.ReadColsWidths(MainMod.ConnStrDBConfig(), "gridListaRecibos");
            
            gridListaRecibos.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;

            LoadRecibos();

            Cursor.Current = Cursors.Default;

        }

        private void LoadRecibos()
        {
            Cursor.Current = Cursors.WaitCursor;

            SqlCeConnection cn = new SqlCeConnection(MainMod.ConnStrDB());
            cn.Open();


            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = cn;
            // There is no filter, so all receipts are listed. The left outer join keeps receipts
            // whose client code has no match in Clientes; their ClienteNome is DBNull, whose
            // ToString is an empty string, leaving the client cell blank.
            cmd.CommandText = string.Format("Select Recibos.*,Clientes.Descricao as ClienteNome from Recibos left outer join clientes on recibos.cliente=clientes.codigo order by data,tipo,numero ");

            
            SqlCeDataReader dr = cmd.ExecuteReader();


            double total = 0;
            int row = 0;

            while (dr.Read())
            {
                

                string tipo = dr["tipo"].ToString();
                string numero = dr["numero"].ToString();
                string data = dr["data"].ToString();
                string cliente= dr["clientenome"].ToString();
                double valor = MainMod.drdouble(dr["Valor"]);
                // Running sum of each receipt's Valor as converted by drdouble, shown in the
                // closing row.
                total = total + valor;

                row = m_gridLista.AdicionaLinha();
                m_gridLista.SetValorColuna("tipo", dr["tipo"].ToString().Trim(), row);
                m_gridLista.SetValorColuna("numero",dr["numero"].ToString().Trim(),  row);
                m_gridLista.SetValorColuna("data", dr["data"].ToString().Trim(), row);
                m_gridLista.SetValorColuna("cliente", dr["clientenome"].ToString().Trim(), row);
                m_gridLista.SetValorColuna("valor", valor, row);
            }

            // Two rows are added: the first stays empty as a spacer, the second gets "Total:" in
            // the client column and the sum in the value column. With receipts of 10.5 and 4.5 the
            // last row shows 15 in the configured decimal format.
            row = m_gridLista.AdicionaLinha();
            row = m_gridLista.AdicionaLinha();
            m_gridLista.SetValorColuna("cliente","Total:", row);
            m_gridLista.SetValorColuna("valor",total, row);

            

            dr.Close();
            dr.Dispose();

            cmd.Dispose();
            cn.Close();
            cn.Dispose();

            Cursor.Current = Cursors.Default;
        }

        private void menuImprimir_Click(object sender, EventArgs e)
        {
            ImprimeLista_MZ320();
        }

        /// <summary>
        /// Builds the printout in batches: lines are placed in DOC1 using the local L as the line
        /// index, SendToPrinter writes them to the open port, and L then restarts for the next
        /// batch.
        /// </summary>
        private void ImprimeLista_MZ320()
        {
            SqlCeConnection cn = new SqlCeConnection(MainMod.ConnStrDB());
            SerialPort COM = new SerialPort();
            try
            {

                int L = 0;
                // C (47) is passed to Init and is also the length of each '=' rule line and the
                // column argument of every right-hand entry.
                int C = 47;

                cn.Open();


                SqlCeCommand cmd = new SqlCeCommand();
                cmd.Connection = cn;
                cmd.CommandText = string.Format("Select Recibos.*,Clientes.Descricao as ClienteNome from Recibos left outer join clientes on recibos.cliente=clientes.codigo order by data,tipo,numero ");


                // ========================
                // ABERTURA DA PORTA SERIE
                // ========================

                COM.PortName = MainMod.printer_comport;
                // The frame format is fixed at 8 data bits, no parity and one stop bit; only the
                // port name and speed come from MainMod. A write blocked longer than 5000 ms
                // throws and ends in the catch block.
                COM.Parity = Parity.None;
                COM.StopBits = StopBits.One;
                COM.DataBits = 8;
                COM.BaudRate = MainMod.drint(MainMod.printer_comspeed);
                COM.WriteTimeout = 5000;
                COM.Open();

                //================================
                // ESTRUTURA PARA IMPRESSÃO
                //================================

                RS232Printer DOC1 = new RS232Printer();
                DOC1.Init(C);

                COM.Write("! U1 SETLP 7 1 48\r");

                DOC1.L(L, 0, MainMod.EmpresaCab1.Trim());
                DOC1.SendToPrinter(COM);


                COM.Write("! U1 SETLP 7 0 24 ");                        // RESET ESPACEJAMENTO DE LINHAS
                COM.Write("! U1 SETLF 2 ");                             // ESPACAMENTO ENTRE LINHAS
                L = L + 1; // Pula linha

                DOC1.SendToPrinter(COM);

                COM.Write("! U1 SETBOLD 2\r");        // Carregado
                L = 1;
                DOC1.L(L, 0, string.Format("Listagem de Recibos ")); L = L + 1;


                // The printed time comes from the device clock at print time, not from any
                // receipt.
                DateTime datEnc = System.DateTime.Now;
                DOC1.L(L, 0, string.Format("Data : {0}", datEnc.ToString("dd-MM-yyyy HH:mm")));
                DOC1.R(L, C, string.Format("Vend:({0})", MainMod.Vendedor)); L = L + 1;

                DOC1.L(L, 0, new String('=', C)); L = L + 1;

                DOC1.SendToPrinter(COM);    // ENVIA DADOS PARA IMPRIMIR


                COM.Write("! U1 SETBOLD 0\r");
                // Column headers mirror the receipt layout below: type, number and date at 0, 8
                // and 18, value on the right, then the client on its own line.
                L = 0;
                DOC1.L(L, 0, "Tipo");
                DOC1.L(L, 8, "Numero");
                DOC1.L(L, 18, "Data");
                DOC1.R(L, C, "Valor"); L = L + 1;

                DOC1.L(L, 0, "Cliente"); L = L + 1;


                DOC1.L(L, 0, new String('=', C)); L = L + 1;
                DOC1.SendToPrinter(COM);

                L = 0;

                COM.Write("! U1 SETBOLD 0\r");        
                // Reads the rows into a DataTable with the same query and ordering as LoadRecibos,
                // so the printout follows the grid's order.
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                DataTable aa = new DataTable();
                da.Fill(aa);

                double total = 0;

                foreach (DataRow dr in aa.Rows)
                {
                    String Cliente = dr["clientenome"].ToString().Trim();
                    String Tipo = dr["Tipo"].ToString().Trim();
                    String Numero = dr["numero"].ToString().Trim();
                    String Data = dr["Data"].ToString().Trim();
                    double Valor = MainMod.drdouble(dr["Valor"]);


                    // The date is turned into a string and back into a DateTime for reformatting;
                    // an empty value makes Convert.ToDateTime throw, which ends the print in the
                    // catch block.
                    DateTime SqlData = Convert.ToDateTime(Data);

                    
                    DOC1.L(L, 0, Tipo);
                    DOC1.L(L, 8, Numero);
                    DOC1.L(L, 18, SqlData.ToString("dd-MM-yyyy"));
                    DOC1.R(L, C, Valor.ToString(MainMod.Config_Format_DecimaisGeral)); 
                                        
                    
                    total = total + Valor;

                    L = L + 1;
                    DOC1.L(L, 0, Cliente);

                    L = L + 1;
                }

                aa.Dispose();
                da.Dispose();
                cmd.Dispose();

                // The receipts go out before bold is turned on, and the rule and total before it
                // is turned off, so only the total block prints bold.
                DOC1.SendToPrinter(COM);
                L = 0;

                COM.Write("! U1 SETBOLD 2\r");        

                DOC1.L(L, 0, new String('=', C)); L = L + 1;
                DOC1.L(L, 18, "TOTAL :");
                DOC1.R(L, C, total.ToString(MainMod.Config_Format_DecimaisGeral));
                DOC1.SendToPrinter(COM);
                // The footer below starts the new buffer, one blank line after the total.
                L = -1;

                COM.Write("! U1 SETBOLD 0\r");

                L = L + 2;
                DOC1.L(L, 0, "Processado por computador"); L = L + 1;


                // A final line holding a carriage return and a space follows the footer text
                // before the last send.
                DOC1.L(L, 0, "\r "); L = L + 1;

                DOC1.SendToPrinter(COM);

                // The port and the connection are closed only after the last batch has been
                // written.
                COM.Close();
                COM.Dispose();


                cn.Close();
               cn.Dispose();

            }
            catch (Exception)
            {
                // Any failure, whether opening the port, reading data or writing, shows this
                // single message; the port and connection are closed first.
                COM.Close();
                cn.Close();
                MessageBox.Show(string.Format("Ocorreu um erro ao tentar imprimir o documento!"), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }
    }
}
