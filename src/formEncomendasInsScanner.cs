/*
 * Runs a scan-and-save loop that writes one client's order lines to the local SQL Server CE
 * database. A code entered in txtProduto, with Enter or the P button, is looked up by
 * butPesquisar_Click. On success it keeps the code in m_produto, shows the description, preloads
 * the quantity from the client's unsent Movimentos line and enables Gravar. menuGravar_Click
 * checks the client's situacao, hands the quantity and the chosen unit position to GravaLinha, and
 * clears the form for the next code. Gravar is disabled again whenever txtProduto gains focus or a
 * line is saved. butPesquisar_Click, LerSituacao and GravaLinha each open and close their own
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace MobileEnc
{
    /// <summary>
    /// Order entry by scanner: a code is read (Enter runs the lookup), the quantity typed or set
    /// with +/-, and Gravar writes the client's order line straight to Movimentos. The caller
    /// reloads the order from the database when this form returns Cancel.
    /// </summary>
    public class formEncomendasInsScanner : Form
    {
        /// <summary>
        /// Set by the caller or filled in by TemCliente; a null Codigo counts as no client.
        /// </summary>
        private Cliente m_cliente;
        /// <summary>
        /// A unit's index in this list is its key in eselUnidade and the value stored in
        /// Movimentos.unidadepos.
        /// </summary>
        private List<string> m_unidades;
        /// <summary>
        /// Trimmed code from the last successful lookup; GravaLinha saves this value, not the
        /// current text of txtProduto.
        /// </summary>
        private string m_produto;

        private MainMenu mainMenu1;
        private MenuItem menuGravar;
        private MenuItem menuCancelar;
        private Label lblCliente;
        private Label label1;
        private TextBox txtProduto;
        private Button butPesquisar;
        private Label lblDescricao;
        private Label lblQuantidade;
        private Valor evalQuantidade;
        private Button butMenos;
        private Button butMais;
        private Label lblUnidade;
        private esel eselUnidade;
        private System.ComponentModel.IContainer components = null;

        /// <param name="cliente">the order's client, or null when none is loaded yet</param>
        /// <param name="unidades">the configured order units (may be empty)</param>
        public formEncomendasInsScanner(Cliente cliente, List<string> unidades)
        {
            InitializeComponent();
            m_cliente = cliente;
            m_unidades = unidades;
            evalQuantidade.Decimais = MainMod.Config_DecimaisQuantidade;
            txtProduto.GotFocus += new EventHandler(txtProduto_GotFocus);
            txtProduto.KeyPress += new KeyPressEventHandler(txtProduto_KeyPress);
            // Gravar stays disabled until a lookup finds the product.
            menuGravar.Enabled = false;
        }

        private void formEncomendasInsScanner_Load(object sender, EventArgs e)
        {
            if (m_unidades != null && m_unidades.Count > 0)
            {
                // Key = position in the unit list, as Movimentos.unidadepos; the blank first item
                // leaves the line's unit as it is.
                StringBuilder slista = new StringBuilder("-1: ;");
                for (int i = 0; i < m_unidades.Count; i++)
                {
                    // Example: the units "CX" and "UN " give "-1: ;0:CX;1:UN;".
                    slista.Append(i).Append(":").Append(m_unidades[i].Trim()).Append(";");
                }
                eselUnidade.Lista = slista.ToString();
            }
            else
            {
                lblUnidade.Visible = false;
                eselUnidade.Visible = false;
            }
            // Shows the loaded client's name, or opens the client search right away when none was
            // passed in; cancelling the search leaves "Sem cliente".
            if (TemCliente() == false)
            {
                lblCliente.Text = "Sem cliente";
            }
            txtProduto.Focus();
        }

        /// <summary>
        /// With no client loaded, asks for one. Returns false when none was chosen.
        /// </summary>
        private bool TemCliente()
        {
            if (m_cliente != null && m_cliente.Codigo != null)
            {
                lblCliente.Text = m_cliente.Descricao;
                return true;
            }
            // The search dialog is modal; on OK the existing Cliente object is reused, or created
            // if missing, and reloaded from the chosen code.
            formPesquisaClientes fp = new formPesquisaClientes();
            DialogResult dr = fp.ShowDialog();
            if (dr == DialogResult.OK)
            {
                if (m_cliente == null) m_cliente = new Cliente();
                m_cliente.LoadCliente(fp.Codigo);
                lblCliente.Text = fp.Descricao;
            }
            fp.Dispose();
            // Only OK counts; any other result leaves m_cliente as it was.
            return dr == DialogResult.OK;
        }

        /// <summary>
        /// Going back to the product field disables Gravar, so a save cannot target a product
        /// looked up earlier.
        /// </summary>
        private void txtProduto_GotFocus(object sender, EventArgs e)
        {
            menuGravar.Enabled = false;
        }

        private void txtProduto_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A scanner or keypad Enter runs the search; handled keeps the CR out of the box.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                // butPesquisar_Click does not read its arguments, so nulls are passed.
                butPesquisar_Click(null, null);
            }
        }

        private void butMais_Click(object sender, EventArgs e)
        {
            evalQuantidade.Val = evalQuantidade.Val + 1;
        }

        private void butMenos_Click(object sender, EventArgs e)
        {
            // Never below zero.
            if (evalQuantidade.Val >= 1)
            {
                // A quantity between 0 and 1, such as 0.5, is left unchanged rather than going to
                // -0.5.
                evalQuantidade.Val = evalQuantidade.Val - 1;
            }
        }

        /// <summary>
        /// Looks the code up in Produtos. An inactive product ("0") is refused as in the order
        /// form. The quantity starts at the client's unsent line for the product, if any.
        /// </summary>
        private void butPesquisar_Click(object sender, EventArgs e)
        {
            SqlCeConnection cn = new SqlCeConnection(MainMod.ConnStrDB());
            cn.Open();
            SqlCeCommand cmd = new SqlCeCommand("Select descricao,situacao from Produtos where codigo=@codigo", cn);
            // The code is trimmed and sent as NChar(15), the same width as txtProduto.MaxLength.
            cmd.Parameters.Add("@codigo", SqlDbType.NChar, 15).Value = txtProduto.Text.Trim();
            SqlCeDataReader sdr = cmd.ExecuteReader();
            string descricao = null;
            string situacao = null;
            // Only the first matching row is read; with no row descricao stays null, and the check
            // below uses that to detect a missing product.
            if (sdr.Read())
            {
                descricao = sdr["descricao"].ToString().Trim();
                situacao = sdr["situacao"].ToString().Trim();
            }
            sdr.Close();

            // An inactive product is handled like a missing one: the quantity controls are hidden
            // and the code is cleared for a new scan.
            if (descricao == null || situacao == "0")
            {
                lblDescricao.Text = descricao == null ? "Produto Inexistente !" : "Produto Inactivo!";
                MostraQuantidade(false);
                txtProduto.Text = "";
                txtProduto.Focus();
            }
            else
            {
                m_produto = txtProduto.Text.Trim();
                lblDescricao.Text = descricao;
                double quantidade = 0;
                // With no client loaded yet the quantity starts at 0; the client is only asked for
                // when saving.
                if (m_cliente != null && m_cliente.Codigo != null)
                {
                    // The same command is reused, so @codigo still holds the trimmed product code
                    // and only @cliente is added.
                    cmd.CommandText = "Select quantidade from Movimentos where enviadoecn='N' and cliente=@cliente and produto=@codigo";
                    cmd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = m_cliente.Codigo.Trim();
                    // ExecuteScalar yields null when no unsent line exists; MainMod.drdouble
                    // converts the result to the starting quantity.
                    quantidade = MainMod.drdouble(cmd.ExecuteScalar());
                }
                evalQuantidade.Val = quantidade;
                MostraQuantidade(true);
                menuGravar.Enabled = true;
                // Focus goes to the quantity rather than txtProduto, because focusing txtProduto
                // would disable Gravar again through txtProduto_GotFocus.
                evalQuantidade.Focus();
            }
            cmd.Dispose();
            cn.Close();
            cn.Dispose();
        }

        /// <summary>
        /// Shows or hides the quantity label, editor and +/- buttons together; the unit selector is
        /// left as it is.
        /// </summary>
        private void MostraQuantidade(bool visivel)
        {
            lblQuantidade.Visible = visivel;
            evalQuantidade.Visible = visivel;
            butMais.Visible = visivel;
            butMenos.Visible = visivel;
        }

        /// <summary>
        /// Saves the line for the client (asking for one first if none is loaded). A blocked
        /// client ("0") is refused unless the setting allows orders for blocked clients.
        /// </summary>
        private void menuGravar_Click(object sender, EventArgs e)
        {
            // TemCliente may open the client search here; cancelling it abandons the save and
            // leaves the product on screen.
            if (TemCliente() == false) return;
            // The setting is compared in upper case, so "n" and "N" both block; any other value
            // lets blocked clients order.
            if (LerSituacao(m_cliente.Codigo) == "0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper() == "N")
            {
                MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
                    "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            int pos = -1;
            // pos stays -1 when the units are hidden. Otherwise the selected key decides it: -1
            // for the blank item, or for example 1 for the second unit, which passes m_unidades[1]
            // untrimmed as the unit name.
            if (m_unidades != null && m_unidades.Count > 0) pos = MainMod.drint(eselUnidade.Chave);
            GravaLinha(m_cliente.Codigo.Trim(), m_produto, evalQuantidade.Val, pos, pos >= 0 ? m_unidades[pos] : "");

            // The client stays loaded, so the next scan goes to the same order.
            txtProduto.Text = "";
            lblDescricao.Text = "";
            MostraQuantidade(false);
            menuGravar.Enabled = false;
            txtProduto.Focus();
        }

        private string LerSituacao(string codigo)
        {
            SqlCeConnection cn = new SqlCeConnection(MainMod.ConnStrDB());
            cn.Open();
            SqlCeCommand cmd = new SqlCeCommand("Select situacao from Clientes where codigo=@codigo", cn);
            cmd.Parameters.Add("@codigo", SqlDbType.NChar, 10).Value = codigo.Trim();
            // Convert.ToString turns a null or DBNull result, such as a missing client row, into
            // an empty string, so only a stored "0" blocks.
            string situacao = Convert.ToString(cmd.ExecuteScalar()).Trim();
            cmd.Dispose();
            cn.Close();
            cn.Dispose();
            return situacao;
        }

        /// <summary>
        /// Same rule as formEncomendas.ActualizaEncomenda: one unsent line per client and product.
        /// An existing line gets the new quantity; otherwise a line is inserted with the price,
        /// discounts and promotion from VerTabDescontos. A chosen unit is then stored as in
        /// ActualizaUNIEncomenda.
        /// </summary>
        private void GravaLinha(string cliente, string produto, double quantidade, int unidadepos, string unidade)
        {
            // The same yyyy-MM-dd date feeds the price lookup and the stored @data.
            string hoje = DateTime.Now.ToString("yyyy-MM-dd");
            SqlCeConnection cn = new SqlCeConnection(MainMod.ConnStrDB());
            cn.Open();
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = cn;
            // Parameters build up on one command across the count, the insert or update, and the
            // unit update, so each later statement reuses @cliente and @produto.
            cmd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = cliente;
            cmd.Parameters.Add("@produto", SqlDbType.NChar, 15).Value = produto;
            cmd.Parameters.Add("@quantidade", SqlDbType.Money).Value = quantidade;
            cmd.CommandText = "Select count(NumRegisto) as conta from Movimentos Where enviadoecn='N' and cliente=@cliente and produto=@produto";
            // A count of zero means the client has no unsent line for this product, so a new one
            // is inserted. Otherwise the existing line's quantity is replaced, not added to.
            if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
            {
                string o = "", ptab = "", designacao = "", info = "";
                double p = 0, d1 = 0, d2 = 0, d3 = 0;
                // The ref outputs go into the new line: p as preco, d1 to d3 as the discounts, o
                // as promo and ptab as promocao; designacao and info are not stored.
                MainMod.VerTabDescontos(cn, cliente, produto, MainMod.Config_Armazem, hoje, ref o, ref p, ref d1, ref d2, ref d3, ref ptab, ref designacao, ref info);
                cmd.Parameters.Add("@data", SqlDbType.NChar, 10).Value = hoje;
                cmd.Parameters.Add("@hora", SqlDbType.NChar, 8).Value = DateTime.Now.ToString("HH:mm:ss");
                cmd.Parameters.Add("@preco", SqlDbType.Money).Value = p;
                cmd.Parameters.Add("@desconto1", SqlDbType.Money).Value = d1;
                cmd.Parameters.Add("@desconto2", SqlDbType.Money).Value = d2;
                cmd.Parameters.Add("@desconto3", SqlDbType.Money).Value = d3;
                cmd.Parameters.Add("@promo", SqlDbType.NChar, 1).Value = o;
                cmd.Parameters.Add("@promocao", SqlDbType.NChar, 2).Value = ptab;
                // New lines get enviadoecn 'N', which the lookup and update statements filter on,
                // so they are found again until sent.
                cmd.CommandText = "Insert into Movimentos (enviadoecn,proveniencia,cliente,produto,data,hora,quantidade,preco,desconto1,desconto2,desconto3,promo,promocao) values ('N','E',@cliente,@produto,@data,@hora,@quantidade,@preco,@desconto1,@desconto2,@desconto3,@promo,@promocao)";
            }
            else
            {
                cmd.CommandText = "Update Movimentos Set Quantidade=@quantidade where enviadoecn='N' and cliente=@cliente and produto=@produto";
            }
            cmd.ExecuteNonQuery();
            // This runs after either branch, so a chosen unit also overwrites the unit of an
            // existing line; -1 keeps the line's unit.
            if (unidadepos >= 0)
            {
                cmd.Parameters.Add("@unidade", SqlDbType.NChar, 20).Value = unidade;
                cmd.Parameters.Add("@unidadepos", SqlDbType.SmallInt).Value = unidadepos;
                cmd.CommandText = "Update Movimentos Set unidade=@unidade,unidadepos=@unidadepos where enviadoecn='N' and cliente=@cliente and produto=@produto";
                cmd.ExecuteNonQuery();
            }
            cmd.Dispose();
            cn.Close();
            cn.Dispose();
        }

        private void menuCancelar_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.Cancel;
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
            this.menuGravar = new System.Windows.Forms.MenuItem();
            this.menuCancelar = new System.Windows.Forms.MenuItem();
            this.lblCliente = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtProduto = new System.Windows.Forms.TextBox();
            this.butPesquisar = new System.Windows.Forms.Button();
            this.lblDescricao = new System.Windows.Forms.Label();
            this.lblQuantidade = new System.Windows.Forms.Label();
            this.evalQuantidade = new MobileEnc.Valor();
            this.butMenos = new System.Windows.Forms.Button();
            this.butMais = new System.Windows.Forms.Button();
            this.lblUnidade = new System.Windows.Forms.Label();
            this.eselUnidade = new MobileEnc.esel();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuGravar);
            this.mainMenu1.MenuItems.Add(this.menuCancelar);
            // 
            // menuGravar
            // 
            this.menuGravar.Text = "Gravar";
            this.menuGravar.Click += new System.EventHandler(this.menuGravar_Click);
            // 
            // menuCancelar
            // 
            this.menuCancelar.Text = "Cancelar";
            this.menuCancelar.Click += new System.EventHandler(this.menuCancelar_Click);
            // 
            // lblCliente
            // 
            this.lblCliente.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblCliente.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCliente.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblCliente.Location = new System.Drawing.Point(0, 0);
            this.lblCliente.Name = "lblCliente";
            this.lblCliente.Size = new System.Drawing.Size(240, 20);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(4, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.Text = "Produto :";
            // 
            // txtProduto
            // 
            this.txtProduto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProduto.Location = new System.Drawing.Point(4, 42);
            this.txtProduto.MaxLength = 15;
            this.txtProduto.Name = "txtProduto";
            this.txtProduto.Size = new System.Drawing.Size(190, 21);
            this.txtProduto.TabIndex = 0;
            // 
            // butPesquisar
            // 
            this.butPesquisar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butPesquisar.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.butPesquisar.Location = new System.Drawing.Point(200, 42);
            this.butPesquisar.Name = "butPesquisar";
            this.butPesquisar.Size = new System.Drawing.Size(31, 21);
            this.butPesquisar.TabIndex = 1;
            this.butPesquisar.Text = "P";
            this.butPesquisar.Click += new System.EventHandler(this.butPesquisar_Click);
            // 
            // lblDescricao
            // 
            this.lblDescricao.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescricao.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.lblDescricao.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblDescricao.Location = new System.Drawing.Point(4, 68);
            this.lblDescricao.Name = "lblDescricao";
            this.lblDescricao.Size = new System.Drawing.Size(233, 20);
            // 
            // lblQuantidade
            // 
            this.lblQuantidade.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblQuantidade.Location = new System.Drawing.Point(1, 98);
            this.lblQuantidade.Name = "lblQuantidade";
            this.lblQuantidade.Size = new System.Drawing.Size(72, 15);
            this.lblQuantidade.Text = "Quantidade :";
            this.lblQuantidade.Visible = false;
            // 
            // evalQuantidade
            // 
            this.evalQuantidade.Location = new System.Drawing.Point(77, 94);
            this.evalQuantidade.Name = "evalQuantidade";
            this.evalQuantidade.Size = new System.Drawing.Size(75, 25);
            this.evalQuantidade.TabIndex = 2;
            this.evalQuantidade.Visible = false;
            // 
            // butMenos
            // 
            this.butMenos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butMenos.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.butMenos.Location = new System.Drawing.Point(157, 94);
            this.butMenos.Name = "butMenos";
            this.butMenos.Size = new System.Drawing.Size(31, 25);
            this.butMenos.TabIndex = 3;
            this.butMenos.Text = "-";
            this.butMenos.Visible = false;
            this.butMenos.Click += new System.EventHandler(this.butMenos_Click);
            // 
            // butMais
            // 
            this.butMais.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butMais.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.butMais.Location = new System.Drawing.Point(194, 94);
            this.butMais.Name = "butMais";
            this.butMais.Size = new System.Drawing.Size(31, 25);
            this.butMais.TabIndex = 4;
            this.butMais.Text = "+";
            this.butMais.Visible = false;
            this.butMais.Click += new System.EventHandler(this.butMais_Click);
            // 
            // lblUnidade
            // 
            this.lblUnidade.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblUnidade.Location = new System.Drawing.Point(1, 130);
            this.lblUnidade.Name = "lblUnidade";
            this.lblUnidade.Size = new System.Drawing.Size(72, 15);
            this.lblUnidade.Text = "Unidade :";
            // 
            // eselUnidade
            // 
            this.eselUnidade.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.eselUnidade.Location = new System.Drawing.Point(77, 126);
            this.eselUnidade.Name = "eselUnidade";
            this.eselUnidade.Size = new System.Drawing.Size(148, 22);
            this.eselUnidade.TabIndex = 5;
            // 
            // formEncomendasInsScanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.eselUnidade);
            this.Controls.Add(this.lblUnidade);
            this.Controls.Add(this.butMais);
            this.Controls.Add(this.butMenos);
            this.Controls.Add(this.evalQuantidade);
            this.Controls.Add(this.lblQuantidade);
            this.Controls.Add(this.lblDescricao);
            this.Controls.Add(this.butPesquisar);
            this.Controls.Add(this.txtProduto);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblCliente);
            this.Menu = this.mainMenu1;
            this.Name = "formEncomendasInsScanner";
            this.Text = "Encomenda p/Scanner";
            this.Load += new System.EventHandler(this.formEncomendasInsScanner_Load);
            this.ResumeLayout(false);
        }
    }
}
