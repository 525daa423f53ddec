/*
 * Shows a client's product movements in a grid, for one product or for all products. The
 * constructor trims the codes and names and chooses the starting mode; LoadExtrato rebuilds the
 * Browse wrapper, its columns and saved widths, queries the local database and fills one row per
 * movement. The menu toggle flips the mode and reloads, and Fechar saves the column widths under
 * the same key LoadExtrato reads them from.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;


namespace MobileEnc
{
    public class formExtratoProduto : System.Windows.Forms.Form
    {
        /// <summary>
        /// Replaced by a new Browse on every LoadExtrato, so the one current when the form closes
        /// is the one whose widths are saved and which is disposed.
        /// </summary>
        private Browse g;
        private String m_cliente = "";
        private String m_nomecliente = "";
        private String m_produto = "";
        private String m_nomeproduto = "";
        private System.Windows.Forms.MainMenu mainMenu1;
        private C1.Win.C1FlexGrid.C1FlexGrid gridExtrato;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblProduto;
        private System.Windows.Forms.Label lblCliente;
        private MenuItem menuOpcoes;
        private MenuItem menuFechar;
        private System.Windows.Forms.MenuItem menuVerTodosProdutos;


        public formExtratoProduto(String cliente, String clientenome, String produto, String produtonome)
        {
            m_cliente = cliente.Trim();
            m_nomecliente = clientenome.Trim();
            m_produto = produto.Trim();
            m_nomeproduto = produtonome.Trim();
            InitializeComponent();
            // With no product code only the all-products view applies, so the toggle is checked
            // and disabled, and LoadExtrato filters by client alone.
            if (m_produto.Length == 0) { menuVerTodosProdutos.Enabled = false; }
            if (m_produto.Length == 0) 
            {
                lblProduto.Text = String.Format("Todos os Produtos");
                menuVerTodosProdutos.Checked = true;
            } else {
                menuVerTodosProdutos.Checked = false;
                lblProduto.Text = String.Format("{0}",m_nomeproduto);
            }
            LoadExtrato();
        }

        private void menuFechar_Click(object sender, EventArgs e)
        {
            // Widths are saved before the Browse is disposed.
            g.SaveColsWidths(MainMod.ConnStrDBConfig(), "extratoprodutogrid");
            g.Dispose();
            Close();
        }

        private void formExtratoProduto_Load(object sender, EventArgs e)
        {
        }

        private void LoadExtrato()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Labels are set on each load because the toggle changes which product title applies.
            lblCliente.Text = String.Format("{0}",m_nomecliente);

            if (menuVerTodosProdutos.Checked)
            {
                lblProduto.Text = String.Format("Todos os Produtos");
            }
            else
            {
                lblProduto.Text = String.Format("{0}",m_nomeproduto);
            }

            // Columns are defined by field name, which SetValorColuna uses below to place each
            // value; ReadColsWidths then loads widths stored under the key menuFechar_Click saves
            // to.
            g = new Browse(gridExtrato);
            g.CriaColuna("Data", "data", "L", 60, typeof(DateTime) ,"dd-MM-yyyy", false, true, false, "", false);
            g.CriaColuna("Produto", "descricao", "L", 60, typeof(System.String), "", false, true, false, "", false);
            g.CriaColuna("Tipo", "tipo", "L", 30, typeof(System.String), "", false, true, false, "", false);
            g.CriaColuna("Número", "numero", "L", 55, typeof(System.String), "", false, true, false, "", false);
            g.CriaColuna("Qty", "quantidade", "R", 45, typeof(System.Double), "", false, true, false, "", false);
            g.CriaColuna("Preço", "Preco", "R", 50, typeof(System.Double), MainMod.Config_Format_DecimaisPreco, false, true, false, "", true);
            g.CriaColuna("D1", "Desconto1", "R", 40, typeof(System.Double), "#,##0.00", false, true, false, "", true);
            g.CriaColuna("D2", "Desconto2", "R", 40, typeof(System.Double), "#,##0.00", false, true, false, "", true);
            g.CriaColuna("D3", "Desconto3", "R", 40, typeof(System.Double), "#,##0.00", false, true, false, "", true);
            g.CriaColuna("Bónus", "bonus", "R", 40, typeof(System.Double), "", false, true, false, "", true);
            g.ReadColsWidths(MainMod.ConnStrDBConfig(), "extratoprodutogrid");
            C1.Win.C1FlexGrid.CellStyle csblanco = gridExtrato.Styles["Normal"];
            csblanco.Border.Width = 0;

            // One connection per load, closed and disposed once all rows are read.
            SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB());
            conn.Open();

            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = conn;

            // Single-product mode filters by client and product and hides descricao, since the
            // name is already in the header; all-products mode filters by client only and shows
            // it. Both order by data, and the left outer join keeps movements with no matching
            // product, whose description comes out empty.
            if (!menuVerTodosProdutos.Checked)
            {
                cmd.CommandText = "Select movproduto.*,produtos.descricao from movproduto left outer join produtos on produtos.codigo=movproduto.produto Where cliente=@cliente and produto=@produto order by data";
                cmd.Parameters.AddWithValue("@cliente", m_cliente);
                cmd.Parameters.AddWithValue("@produto", m_produto);
                gridExtrato.Cols["descricao"].Visible = false;
            }
            else
            {
                cmd.CommandText = "Select movproduto.*,produtos.descricao from movproduto left outer join produtos on produtos.codigo=movproduto.produto Where cliente=@cliente order by data";
                cmd.Parameters.AddWithValue("@cliente", m_cliente);
                gridExtrato.Cols["descricao"].Visible = true;
            }

            SqlCeDataReader dr = cmd.ExecuteReader();
            int rowX = 0;
            while (dr.Read())
            {
                double quantidade = MainMod.drdouble(dr["quantidade"]);
                double preco = MainMod.drdouble(dr["preco"]);
                double desconto1 = MainMod.drdouble(dr["desconto1"]);
                double desconto2 = MainMod.drdouble(dr["desconto2"]);
                double desconto3 = MainMod.drdouble(dr["desconto3"]);
                double bonus = MainMod.drdouble(dr["bonus"]);
                String produtox = dr["descricao"].ToString().Trim();
                String afectastkx = dr["afectastk"].ToString().Trim();

                // afectastk decides the sign: "S-" and "E+" negate the quantity, "S+" and "E-"
                // keep it, and any other code leaves 0, so a movement of 5 with "S-" shows -5.
                double totquantidade = 0;
                if ((afectastkx == "S-") || (afectastkx == "E+"))
                {
                    totquantidade = quantidade * (-1);
                }
                else if ((afectastkx == "S+") || (afectastkx == "E-"))
                {
                    totquantidade = quantidade;
                }
                else
                {
                    //movimentos que nao interferem com o stock
                }
                // AdicionaLinha returns the new row index that every SetValorColuna call below
                // writes into; the date is written as text and the numbers as doubles.
                rowX = g.AdicionaLinha();
                g.SetValorColuna("descricao", produtox, rowX);
                g.SetValorColuna("data", dr["data"].ToString().Trim(), rowX);
                g.SetValorColuna("tipo", dr["tipo"].ToString().Trim(), rowX);
                g.SetValorColuna("numero", dr["numero"].ToString().Trim(), rowX);
                g.SetValorColuna("quantidade", totquantidade, rowX);
                g.SetValorColuna("preco", preco, rowX);
                g.SetValorColuna("desconto1", desconto1, rowX);
                g.SetValorColuna("desconto2", desconto2, rowX);
                g.SetValorColuna("desconto3", desconto3, rowX);
                g.SetValorColuna("bonus", bonus, rowX);
            }
            cmd.Dispose();
            dr.Close();
            dr.Dispose();
            conn.Close();
            conn.Dispose();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Flips between one product and all products and reloads; disabled in the constructor when
        /// no product was given.
        /// </summary>
        private void menuVerTodosProdutos_Click(object sender, EventArgs e)
        {
            menuVerTodosProdutos.Checked = !menuVerTodosProdutos.Checked;
            LoadExtrato();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formExtratoProduto));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOpcoes = new System.Windows.Forms.MenuItem();
            this.menuVerTodosProdutos = new System.Windows.Forms.MenuItem();
            this.menuFechar = new System.Windows.Forms.MenuItem();
            this.gridExtrato = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lblProduto = new System.Windows.Forms.Label();
            this.lblCliente = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuOpcoes);
            this.mainMenu1.MenuItems.Add(this.menuFechar);
            // 
            // menuOpcoes
            // 
            this.menuOpcoes.MenuItems.Add(this.menuVerTodosProdutos);
            this.menuOpcoes.Text = "Opções";
            // 
            // menuVerTodosProdutos
            // 
            this.menuVerTodosProdutos.Text = "Ver Todos os Produtos";
            this.menuVerTodosProdutos.Click += new System.EventHandler(this.menuVerTodosProdutos_Click);
            // 
            // menuFechar
            // 
            this.menuFechar.Text = "Fechar";
            this.menuFechar.Click += new System.EventHandler(this.menuFechar_Click);
            // 
            // gridExtrato
            // 
            this.gridExtrato.AllowEditing = false;
            this.gridExtrato.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gridExtrato.Cols.Count = 1;
            this.gridExtrato.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridExtrato.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridExtrato.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridExtrato.Location = new System.Drawing.Point(0, 53);
            this.gridExtrato.Name = "gridExtrato";
            this.gridExtrato.Rows.Count = 1;
            this.gridExtrato.Size = new System.Drawing.Size(240, 215);
            this.gridExtrato.StyleInfo = resources.GetString("gridExtrato.StyleInfo");
            this.gridExtrato.SupportInfo = "EAFcAcwAnQD3AG0B1ABPAcoAwQAaATsBVgGQADoBagHyAC0ASQAxAB8BAAGzAO8AQQCnAEEARQC4AKIA";
            this.gridExtrato.TabIndex = 5;
            // 
            // lblProduto
            // 
            this.lblProduto.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblProduto.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblProduto.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblProduto.Location = new System.Drawing.Point(0, 26);
            this.lblProduto.Name = "lblProduto";
            this.lblProduto.Size = new System.Drawing.Size(240, 27);
            // 
            // lblCliente
            // 
            this.lblCliente.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblCliente.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCliente.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblCliente.Location = new System.Drawing.Point(0, 0);
            this.lblCliente.Name = "lblCliente";
            this.lblCliente.Size = new System.Drawing.Size(240, 26);
            // 
            // formExtratoProduto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.gridExtrato);
            this.Controls.Add(this.lblProduto);
            this.Controls.Add(this.lblCliente);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "formExtratoProduto";
            this.Text = "Extrato Produto";
            this.Load += new System.EventHandler(this.formExtratoProduto_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
