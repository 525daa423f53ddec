using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace MobileEnc
{
    /// <summary>
    /// Client picker. OK (DialogResult.OK) leaves the chosen client in Codigo, Descricao and
    /// Situacao; any other result means nothing was chosen.
    /// </summary>
    public class formPesquisaClientes : Form
    {
        private Browse g;
        private bool m_commovimentos;
        private string m_codigo;
        private string m_descricao;
        private string m_situacao;

        private MainMenu mainMenu1;
        private MenuItem menuOK;
        private MenuItem menuCancelar;
        private Label lblPesquisa;
        private TextBox txtPesquisa;
        private C1.Win.C1FlexGrid.C1FlexGrid gridClientes;
        private System.ComponentModel.IContainer components = null;

        public formPesquisaClientes() : this(false)
        {
        }

        /// <param name="comMovimentos">true lists only the clients with documents in their current
        /// account (MovCliente), the ones the receipts screen can work on.</param>
        public formPesquisaClientes(bool comMovimentos)
        {
            InitializeComponent();
            m_commovimentos = comMovimentos;
            g = new Browse(gridClientes);
        }

        public string Codigo { get { return m_codigo; } }
        public string Descricao { get { return m_descricao; } }
        /// <summary>"0" = blocked client.</summary>
        public string Situacao { get { return m_situacao; } }

        private void formPesquisaClientes_Load(object sender, EventArgs e)
        {
            g.CriaColuna("Código", "codigo", "L", 60, typeof(String), "", false, true, false, "", false);
            g.CriaColuna("Nome", "descricao", "L", 150, typeof(String), "", false, true, false, "", false);
            g.CriaColuna("", "situacao", "L", 20, typeof(String), "", false, false, false, "", false);
            g.ReadColsWidths(MainMod.ConnStrDBConfig(), "pesquisaclientesgrid");
            CarregaClientes();
            txtPesquisa.Focus();
            // The callers set the wait cursor before opening the picker.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Lists the clients whose code or name contains the typed text, by name.
        /// </summary>
        private void CarregaClientes()
        {
            SqlCeConnection cn = new SqlCeConnection(MainMod.ConnStrDB());
            cn.Open();

            StringBuilder sql = new StringBuilder();
            sql.Append("Select codigo,descricao,situacao from Clientes ");
            sql.Append("where (codigo like @filtro or descricao like @filtro) ");
            if (m_commovimentos)
            {
                sql.Append("and codigo in (select cliente from MovCliente) ");
            }
            sql.Append("order by descricao ");

            SqlCeCommand cmd = new SqlCeCommand(sql.ToString(), cn);
            cmd.Parameters.Add("@filtro", SqlDbType.NVarChar, 52).Value = "%" + txtPesquisa.Text.Trim() + "%";
            SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
            DataTable dt = new DataTable();
            da.Fill(dt);
            g.Carrega(dt);
            g.SeleccionaItem(1);

            dt.Dispose();
            da.Dispose();
            cmd.Dispose();
            cn.Close();
            cn.Dispose();
        }

        private void txtPesquisa_TextChanged(object sender, EventArgs e)
        {
            CarregaClientes();
        }

        /// <summary>
        /// Takes the grid's current row; with an empty list the picker stays open.
        /// </summary>
        private void menuOK_Click(object sender, EventArgs e)
        {
            if (gridClientes.Rows.Count <= 1) return;
            // Trimmed, because the callers compare the code with Movimentos.cliente unpadded.
            m_codigo = g.GetValorColuna("codigo", -1).ToString().Trim();
            m_descricao = g.GetValorColuna("descricao", -1).ToString().Trim();
            m_situacao = g.GetValorColuna("situacao", -1).ToString().Trim();
            Fecha(DialogResult.OK);
        }

        private void menuCancelar_Click(object sender, EventArgs e)
        {
            Fecha(DialogResult.Cancel);
        }

        private void gridClientes_DoubleClick(object sender, EventArgs e)
        {
            menuOK_Click(sender, e);
        }

        private void Fecha(DialogResult resultado)
        {
            g.SaveColsWidths(MainMod.ConnStrDBConfig(), "pesquisaclientesgrid");
            g.Dispose();
            DialogResult = resultado;
        }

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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOK = new System.Windows.Forms.MenuItem();
            this.menuCancelar = new System.Windows.Forms.MenuItem();
            this.lblPesquisa = new System.Windows.Forms.Label();
            this.txtPesquisa = new System.Windows.Forms.TextBox();
            this.gridClientes = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuOK);
            this.mainMenu1.MenuItems.Add(this.menuCancelar);
            // 
            // menuOK
            // 
            this.menuOK.Text = "OK";
            this.menuOK.Click += new System.EventHandler(this.menuOK_Click);
            // 
            // menuCancelar
            // 
            this.menuCancelar.Text = "Cancelar";
            this.menuCancelar.Click += new System.EventHandler(this.menuCancelar_Click);
            // 
            // lblPesquisa
            // 
            this.lblPesquisa.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPesquisa.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblPesquisa.Location = new System.Drawing.Point(0, 0);
            this.lblPesquisa.Name = "lblPesquisa";
            this.lblPesquisa.Size = new System.Drawing.Size(240, 18);
            this.lblPesquisa.Text = "Código ou Nome :";
            // 
            // txtPesquisa
            // 
            this.txtPesquisa.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtPesquisa.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtPesquisa.Location = new System.Drawing.Point(0, 18);
            this.txtPesquisa.MaxLength = 50;
            this.txtPesquisa.Name = "txtPesquisa";
            this.txtPesquisa.Size = new System.Drawing.Size(240, 19);
            this.txtPesquisa.TabIndex = 0;
            this.txtPesquisa.TextChanged += new System.EventHandler(this.txtPesquisa_TextChanged);
            // 
            // gridClientes
            // 
            this.gridClientes.AllowEditing = false;
            this.gridClientes.Cols.Count = 1;
            this.gridClientes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridClientes.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridClientes.Location = new System.Drawing.Point(0, 37);
            this.gridClientes.Name = "gridClientes";
            this.gridClientes.Rows.Count = 1;
            this.gridClientes.Size = new System.Drawing.Size(240, 231);
            this.gridClientes.TabIndex = 1;
            this.gridClientes.DoubleClick += new System.EventHandler(this.gridClientes_DoubleClick);
            // 
            // formPesquisaClientes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.gridClientes);
            this.Controls.Add(this.txtPesquisa);
            this.Controls.Add(this.lblPesquisa);
            this.Menu = this.mainMenu1;
            this.Name = "formPesquisaClientes";
            this.Text = "Pesquisa de Clientes";
            this.Load += new System.EventHandler(this.formPesquisaClientes_Load);
            this.ResumeLayout(false);
        }
    }
}
