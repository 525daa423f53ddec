/*
 * Runs the order-entry screen for a handheld client: the user picks a client, browses or searches
 * the product catalogue, and builds that client's pending order as rows in the local Movimentos
 * table, one row per client and product while EnviadoECN is 'N'. One SqlCeConnection is created in
 * the constructor, opened in the Load handler and closed only when the Fechar menu runs, and every
 * query except the category lookup goes through it. Two Browse wrappers give name-based access to
 * the catalogue grid (tab 0) and the order grid (tab 1). Grid clicks and edits write straight to
 * the database, and SincronizaGrids then copies the order grid's unsent quantities, units and
 * notes back onto the matching catalogue rows. The current client lives in lblCodigoCliente,
 * situacaocliente and m_cliente, and most handlers refuse to change an order until a client is set
 * and allowed to move stock. The order can also be printed over a serial port, and visits, notes
 * and delivery dates are recorded from the menu.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.IO.Ports;
using System.Collections.Generic;
using System.Runtime.InteropServices;
 
namespace MobileEnc
{
	public class formEncomendas : System.Windows.Forms.Form
	{
			/// <summary>
			/// The client loaded by the search dialog. Its Codigo stays null until a client has
			/// been chosen, which butCliente_Click and ShowFormScanner check before relying on it.
			/// </summary>
			private Cliente m_cliente;
			/// <summary>
			/// One product object reused each time the Produto tab is opened, reloaded from
			/// lastprodutoclicked on every visit.
			/// </summary>
			private Produto m_produto;
			/// <summary>
			/// The shared connection. It is created unopened in the constructor, opened in
			/// formEncomendas_Load, and closed and disposed in menuFechar_Click, so any query run
			/// outside that window has no open connection.
			/// </summary>
			private SqlCeConnection conn;
			
			/// <summary>
			/// Sequential layout keeps the fields in declaration order so the native call can fill
			/// them by position; the eight uint fields must stay in this order.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			public struct MEMORYSTATUS 
			{
    			public uint dwLength;
    			public uint dwMemoryLoad;
    			public uint dwTotalPhys;
    			public uint dwAvailPhys;
    			public uint dwTotalPageFile;
    			public uint dwAvailPageFile;
    			public uint dwTotalVirtual;
    			public uint dwAvailVirtual;
			}
			
			/// <summary>
			/// Native memory-status call from CoreDll; Show_Available_Memory_inMB passes a
			/// MEMORYSTATUS to it by reference.
			/// </summary>
			[DllImport("CoreDll.dll")]
			public static extern void GlobalMemoryStatus (ref MEMORYSTATUS lpBuffer);
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblNomeCliente;
        private System.Windows.Forms.Label lblCodigoCliente;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabProdutos;
        private System.Windows.Forms.TabPage tabEncomenda;
        private System.Windows.Forms.TabPage tabCliente;
        private System.Windows.Forms.TabPage tabProduto;
        private System.Windows.Forms.MenuItem menuOpcoes;
        private System.Windows.Forms.MenuItem menuFechar;
        /// <summary>
        /// Catalogue grid on the Produtos tab; its +, -, Un, Qty and Obs cells are handled in
        /// gridProdutos_MouseDown.
        /// </summary>
        private C1.Win.C1FlexGrid.C1FlexGrid gridProdutos;
        private System.Windows.Forms.TabControl tabPesq;
        private System.Windows.Forms.TabPage tabCodigo;
        private System.Windows.Forms.CheckBox checkSoInicio;
        private System.Windows.Forms.TextBox txtPesq;
        private System.Windows.Forms.Button butPesquisar_Produtos;
        private System.Windows.Forms.TabPage tabDescricao;
        /// <summary>
        /// First-level search list: three fixed two-letter entries followed by the distinct first
        /// letters of product descriptions.
        /// </summary>
        private System.Windows.Forms.ListView listViewLetras;
        private C1.Win.C1FlexGrid.C1FlexGrid gridEncomenda;
        private C1.Win.C1FlexGrid.C1FlexGrid gridCliente;
        private C1.Win.C1FlexGrid.C1FlexGrid gridProduto;
        private System.Windows.Forms.MenuItem menuExtratoCliente;
        private System.Windows.Forms.MenuItem menuExtratoProduto;
        private System.Windows.Forms.MenuItem menuEliminarEncomenda;
        private System.Windows.Forms.TabPage tabAAZZ;
        /// <summary>
        /// Second-level search list, refilled by CarregaLetras1 with the two-character prefixes
        /// under the letter picked in listViewLetras.
        /// </summary>
        private System.Windows.Forms.ListView listViewLetras1;
        private System.Windows.Forms.MenuItem menuObsGeral;
        private System.Windows.Forms.MenuItem menuObsLinha;
        private System.Windows.Forms.MenuItem menuVerEnviadasECN;
        private System.Windows.Forms.MenuItem menuImprimirEncomenda;
        private System.Windows.Forms.MenuItem menuDataEntrega;
        private System.Windows.Forms.MenuItem menuPrecosConcorrencia;
        private System.Windows.Forms.MenuItem menuRegistaVisita;
        private System.Windows.Forms.MenuItem menuHistoricoVisitas;
        private System.Windows.Forms.MenuItem menuTotaisEncomenda;
        /// <summary>
        /// Chooses the search field; its Chave, lowercased, selects the branch in butPesquisa_Click
        /// and eselTipoPesq_onSelChange.
        /// </summary>
        private esel eselTipoPesq;
        /// <summary>
        /// Value picker used instead of txtPesq when searching by group, family or subfamily;
        /// CarregaCombos fills its Lista.
        /// </summary>
        private esel eselConteudoPesq;
        private System.Windows.Forms.MenuItem menuInsScanner;
        private System.Windows.Forms.MenuItem menuCriaProduto;
        /// <summary>
        /// Name-based wrappers around the two FlexGrids; every GetValorColuna and SetValorColuna
        /// call in this form goes through them, so column names given to CriaColuna must match the
        /// names used there.
        /// </summary>
        private Browse m_gridProdutos;
        private Browse m_gridEncomenda;
            
        /// <summary>
        /// Releases only the designer container. The connection, Browse wrappers, client and
        /// product objects are released in menuFechar_Click instead, so closing the form any other
        /// way leaves them to that path.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        
        /// <summary>
        /// Designer layout and event wiring. Tab order matters to the code: tabControl1 pages are 0
        /// Produtos, 1 Encomenda, 2 Cliente, 3 Produto, and tabPesq pages are 0 Diversos, 1 A..Z, 2
        /// Aa..Zz, which the SelectedIndexChanged handlers test by number. Registar Visita,
        /// Histórico, Data de Entrega and both observation items start disabled and are switched
        /// per tab. gridEncomenda.AfterSort is also subscribed again in formEncomendas_Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formEncomendas));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOpcoes = new System.Windows.Forms.MenuItem();
            this.menuRegistaVisita = new System.Windows.Forms.MenuItem();
            this.menuHistoricoVisitas = new System.Windows.Forms.MenuItem();
            this.menuPrecosConcorrencia = new System.Windows.Forms.MenuItem();
            this.menuVerEnviadasECN = new System.Windows.Forms.MenuItem();
            this.menuExtratoCliente = new System.Windows.Forms.MenuItem();
            this.menuExtratoProduto = new System.Windows.Forms.MenuItem();
            this.menuImprimirEncomenda = new System.Windows.Forms.MenuItem();
            this.menuEliminarEncomenda = new System.Windows.Forms.MenuItem();
            this.menuDataEntrega = new System.Windows.Forms.MenuItem();
            this.menuObsGeral = new System.Windows.Forms.MenuItem();
            this.menuObsLinha = new System.Windows.Forms.MenuItem();
            this.menuTotaisEncomenda = new System.Windows.Forms.MenuItem();
            this.menuInsScanner = new System.Windows.Forms.MenuItem();
            this.menuFechar = new System.Windows.Forms.MenuItem();
            this.lblNomeCliente = new System.Windows.Forms.Label();
            this.lblCodigoCliente = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabProdutos = new System.Windows.Forms.TabPage();
            this.tabPesq = new System.Windows.Forms.TabControl();
            this.tabCodigo = new System.Windows.Forms.TabPage();
            this.eselConteudoPesq = new MobileEnc.esel();
            this.eselTipoPesq = new MobileEnc.esel();
            this.checkSoInicio = new System.Windows.Forms.CheckBox();
            this.txtPesq = new System.Windows.Forms.TextBox();
            this.butPesquisar_Produtos = new System.Windows.Forms.Button();
            this.tabDescricao = new System.Windows.Forms.TabPage();
            this.listViewLetras = new System.Windows.Forms.ListView();
            this.tabAAZZ = new System.Windows.Forms.TabPage();
            this.listViewLetras1 = new System.Windows.Forms.ListView();
            this.gridProdutos = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabEncomenda = new System.Windows.Forms.TabPage();
            this.gridEncomenda = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabCliente = new System.Windows.Forms.TabPage();
            this.gridCliente = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabProduto = new System.Windows.Forms.TabPage();
            this.gridProduto = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.menuCriaProduto = new System.Windows.Forms.MenuItem();
            this.tabControl1.SuspendLayout();
            this.tabProdutos.SuspendLayout();
            this.tabPesq.SuspendLayout();
            this.tabCodigo.SuspendLayout();
            this.tabDescricao.SuspendLayout();
            this.tabAAZZ.SuspendLayout();
            this.tabEncomenda.SuspendLayout();
            this.tabCliente.SuspendLayout();
            this.tabProduto.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuOpcoes);
            this.mainMenu1.MenuItems.Add(this.menuFechar);
            // 
            // menuOpcoes
            // 
            this.menuOpcoes.MenuItems.Add(this.menuRegistaVisita);
            this.menuOpcoes.MenuItems.Add(this.menuHistoricoVisitas);
            this.menuOpcoes.MenuItems.Add(this.menuPrecosConcorrencia);
            this.menuOpcoes.MenuItems.Add(this.menuVerEnviadasECN);
            this.menuOpcoes.MenuItems.Add(this.menuExtratoCliente);
            this.menuOpcoes.MenuItems.Add(this.menuExtratoProduto);
            this.menuOpcoes.MenuItems.Add(this.menuImprimirEncomenda);
            this.menuOpcoes.MenuItems.Add(this.menuEliminarEncomenda);
            this.menuOpcoes.MenuItems.Add(this.menuDataEntrega);
            this.menuOpcoes.MenuItems.Add(this.menuObsGeral);
            this.menuOpcoes.MenuItems.Add(this.menuObsLinha);
            this.menuOpcoes.MenuItems.Add(this.menuTotaisEncomenda);
            this.menuOpcoes.MenuItems.Add(this.menuInsScanner);
            this.menuOpcoes.MenuItems.Add(this.menuCriaProduto);
            this.menuOpcoes.Text = "Opções";
            // 
            // menuRegistaVisita
            // 
            this.menuRegistaVisita.Enabled = false;
            this.menuRegistaVisita.Text = "Registar Visita";
            this.menuRegistaVisita.Click += new System.EventHandler(this.menuRegistaVisita_Click);
            // 
            // menuHistoricoVisitas
            // 
            this.menuHistoricoVisitas.Enabled = false;
            this.menuHistoricoVisitas.Text = "Histórico de Visitas";
            this.menuHistoricoVisitas.Click += new System.EventHandler(this.menuHistoricoVisitas_Click);
            // 
            // menuPrecosConcorrencia
            // 
            this.menuPrecosConcorrencia.Text = "Registar Preços Concorrência";
            this.menuPrecosConcorrencia.Click += new System.EventHandler(this.menuPrecosConcorrencia_Click);
            // 
            // menuVerEnviadasECN
            // 
            this.menuVerEnviadasECN.Text = "Ver Encomendas Enviadas ECN";
            this.menuVerEnviadasECN.Click += new System.EventHandler(this.menuVerEnviadasECN_Click);
            // 
            // menuExtratoCliente
            // 
            this.menuExtratoCliente.Text = "Extrato Cliente";
            this.menuExtratoCliente.Click += new System.EventHandler(this.menuExtratoCliente_Click);
            // 
            // menuExtratoProduto
            // 
            this.menuExtratoProduto.Text = "Extrato Produto";
            this.menuExtratoProduto.Click += new System.EventHandler(this.menuExtratoProduto_Click);
            // 
            // menuImprimirEncomenda
            // 
            this.menuImprimirEncomenda.Text = "Imprimir Encomenda";
            this.menuImprimirEncomenda.Click += new System.EventHandler(this.menuImprimirEncomenda_Click);
            // 
            // menuEliminarEncomenda
            // 
            this.menuEliminarEncomenda.Text = "Eliminar Encomenda";
            this.menuEliminarEncomenda.Click += new System.EventHandler(this.menuEliminarEncomenda_Click);
            // 
            // menuDataEntrega
            // 
            this.menuDataEntrega.Enabled = false;
            this.menuDataEntrega.Text = "Data de Entrega";
            this.menuDataEntrega.Click += new System.EventHandler(this.menuDataEntrega_Click);
            // 
            // menuObsGeral
            // 
            this.menuObsGeral.Enabled = false;
            this.menuObsGeral.Text = "Observação Geral";
            this.menuObsGeral.Click += new System.EventHandler(this.menuObsGeral_Click);
            // 
            // menuObsLinha
            // 
            this.menuObsLinha.Enabled = false;
            this.menuObsLinha.Text = "Observação Linha";
            this.menuObsLinha.Click += new System.EventHandler(this.menuObsLinha_Click);
            // 
            // menuTotaisEncomenda
            // 
            this.menuTotaisEncomenda.Text = "Ver Totais da Encomenda";
            this.menuTotaisEncomenda.Click += new System.EventHandler(this.menuTotaisEncomenda_Click);
            // 
            // menuInsScanner
            // 
            this.menuInsScanner.Text = "Intrudução p/ scanner";
            this.menuInsScanner.Click += new System.EventHandler(this.menuInsScanner_Click);
            // 
            // menuFechar
            // 
            this.menuFechar.Text = "Fechar";
            this.menuFechar.Click += new System.EventHandler(this.menuFechar_Click);
            // 
            // lblNomeCliente
            // 
            this.lblNomeCliente.BackColor = System.Drawing.SystemColors.Info;
            this.lblNomeCliente.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblNomeCliente.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblNomeCliente.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblNomeCliente.Location = new System.Drawing.Point(0, 254);
            this.lblNomeCliente.Name = "lblNomeCliente";
            this.lblNomeCliente.Size = new System.Drawing.Size(240, 14);
            // 
            // lblCodigoCliente
            // 
            this.lblCodigoCliente.BackColor = System.Drawing.SystemColors.Info;
            this.lblCodigoCliente.Location = new System.Drawing.Point(36, 226);
            this.lblCodigoCliente.Name = "lblCodigoCliente";
            this.lblCodigoCliente.Size = new System.Drawing.Size(47, 17);
            this.lblCodigoCliente.Visible = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.tabControl1.Controls.Add(this.tabProdutos);
            this.tabControl1.Controls.Add(this.tabEncomenda);
            this.tabControl1.Controls.Add(this.tabCliente);
            this.tabControl1.Controls.Add(this.tabProduto);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.None;
            this.tabControl1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 254);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabProdutos
            // 
            this.tabProdutos.Controls.Add(this.tabPesq);
            this.tabProdutos.Controls.Add(this.gridProdutos);
            this.tabProdutos.Location = new System.Drawing.Point(0, 0);
            this.tabProdutos.Name = "tabProdutos";
            this.tabProdutos.Size = new System.Drawing.Size(240, 232);
            this.tabProdutos.Text = "Produtos";
            // 
            // tabPesq
            // 
            this.tabPesq.Controls.Add(this.tabCodigo);
            this.tabPesq.Controls.Add(this.tabDescricao);
            this.tabPesq.Controls.Add(this.tabAAZZ);
            this.tabPesq.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.tabPesq.Location = new System.Drawing.Point(0, 0);
            this.tabPesq.Name = "tabPesq";
            this.tabPesq.SelectedIndex = 0;
            this.tabPesq.Size = new System.Drawing.Size(240, 51);
            this.tabPesq.TabIndex = 4;
            this.tabPesq.SelectedIndexChanged += new System.EventHandler(this.tabPesq_SelectedIndexChanged);
            // 
            // tabCodigo
            // 
            this.tabCodigo.Controls.Add(this.eselConteudoPesq);
            this.tabCodigo.Controls.Add(this.eselTipoPesq);
            this.tabCodigo.Controls.Add(this.checkSoInicio);
            this.tabCodigo.Controls.Add(this.txtPesq);
            this.tabCodigo.Controls.Add(this.butPesquisar_Produtos);
            this.tabCodigo.Location = new System.Drawing.Point(0, 0);
            this.tabCodigo.Name = "tabCodigo";
            this.tabCodigo.Size = new System.Drawing.Size(240, 29);
            this.tabCodigo.Text = "Diversos";
            // 
            // eselConteudoPesq
            // 
            this.eselConteudoPesq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.eselConteudoPesq.Location = new System.Drawing.Point(109, 1);
            this.eselConteudoPesq.Name = "eselConteudoPesq";
            this.eselConteudoPesq.Size = new System.Drawing.Size(112, 20);
            this.eselConteudoPesq.TabIndex = 7;
            this.eselConteudoPesq.Visible = false;
            // 
            // eselTipoPesq
            // 
            this.eselTipoPesq.Location = new System.Drawing.Point(3, 1);
            this.eselTipoPesq.Name = "eselTipoPesq";
            this.eselTipoPesq.Size = new System.Drawing.Size(104, 20);
            this.eselTipoPesq.TabIndex = 6;
            // 
            // checkSoInicio
            // 
            this.checkSoInicio.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.checkSoInicio.Location = new System.Drawing.Point(109, 0);
            this.checkSoInicio.Name = "checkSoInicio";
            this.checkSoInicio.Size = new System.Drawing.Size(37, 20);
            this.checkSoInicio.TabIndex = 2;
            this.checkSoInicio.Text = "Ini";
            // 
            // txtPesq
            // 
            this.txtPesq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPesq.Location = new System.Drawing.Point(148, 1);
            this.txtPesq.Name = "txtPesq";
            this.txtPesq.Size = new System.Drawing.Size(74, 21);
            this.txtPesq.TabIndex = 3;
            this.txtPesq.Validating += new System.ComponentModel.CancelEventHandler(this.txtPesq_Validating);
            // 
            // butPesquisar_Produtos
            // 
            this.butPesquisar_Produtos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butPesquisar_Produtos.Location = new System.Drawing.Point(222, 1);
            this.butPesquisar_Produtos.Name = "butPesquisar_Produtos";
            this.butPesquisar_Produtos.Size = new System.Drawing.Size(18, 21);
            this.butPesquisar_Produtos.TabIndex = 4;
            this.butPesquisar_Produtos.Text = "P";
            this.butPesquisar_Produtos.Click += new System.EventHandler(this.butPesquisa_Click);
            // 
            // tabDescricao
            // 
            this.tabDescricao.Controls.Add(this.listViewLetras);
            this.tabDescricao.Location = new System.Drawing.Point(0, 0);
            this.tabDescricao.Name = "tabDescricao";
            this.tabDescricao.Size = new System.Drawing.Size(232, 27);
            this.tabDescricao.Text = "A..Z";
            // 
            // listViewLetras
            // 
            this.listViewLetras.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewLetras.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.listViewLetras.Dock = System.Windows.Forms.DockStyle.Top;
            this.listViewLetras.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.listViewLetras.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewLetras.Location = new System.Drawing.Point(0, 0);
            this.listViewLetras.Name = "listViewLetras";
            this.listViewLetras.Size = new System.Drawing.Size(232, 31);
            this.listViewLetras.TabIndex = 3;
            this.listViewLetras.View = System.Windows.Forms.View.SmallIcon;
            this.listViewLetras.ItemActivate += new System.EventHandler(this.listViewLetras_ItemActivate);
            // 
            // tabAAZZ
            // 
            this.tabAAZZ.Controls.Add(this.listViewLetras1);
            this.tabAAZZ.Location = new System.Drawing.Point(0, 0);
            this.tabAAZZ.Name = "tabAAZZ";
            this.tabAAZZ.Size = new System.Drawing.Size(232, 27);
            this.tabAAZZ.Text = "Aa..Zz";
            // 
            // listViewLetras1
            // 
            this.listViewLetras1.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewLetras1.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.listViewLetras1.Dock = System.Windows.Forms.DockStyle.Top;
            this.listViewLetras1.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.listViewLetras1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewLetras1.Location = new System.Drawing.Point(0, 0);
            this.listViewLetras1.Name = "listViewLetras1";
            this.listViewLetras1.Size = new System.Drawing.Size(232, 30);
            this.listViewLetras1.TabIndex = 4;
            this.listViewLetras1.View = System.Windows.Forms.View.SmallIcon;
            this.listViewLetras1.ItemActivate += new System.EventHandler(this.listViewLetras1_ItemActivate);
            // 
            // gridProdutos
            // 
            this.gridProdutos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridProdutos.AutoResize = false;
            this.gridProdutos.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gridProdutos.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.gridProdutos.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridProdutos.Location = new System.Drawing.Point(0, 50);
            this.gridProdutos.Name = "gridProdutos";
            this.gridProdutos.Size = new System.Drawing.Size(240, 179);
            this.gridProdutos.StyleInfo = resources.GetString("gridProdutos.StyleInfo");
            this.gridProdutos.SupportInfo = "DgGiAV4BjAGEAAABggC0AGkA2wAXAaMAWAEBAbEAhABjAT0B/AD0ABsBJQGpAAYBHgF4AF0ApgDvAOsAWwA" +
                "=";
            this.gridProdutos.TabIndex = 0;
            this.gridProdutos.LostFocus += new System.EventHandler(this.gridProdutos_LostFocus);
            this.gridProdutos.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridProdutos_BeforeSort);
            this.gridProdutos.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridProdutos_AfterEdit);
            this.gridProdutos.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridProdutos_MouseDown);
            this.gridProdutos.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridProdutos_AfterSort);
            this.gridProdutos.Click += new System.EventHandler(this.gridProdutos_Click);
            // 
            // tabEncomenda
            // 
            this.tabEncomenda.Controls.Add(this.gridEncomenda);
            this.tabEncomenda.Location = new System.Drawing.Point(0, 0);
            this.tabEncomenda.Name = "tabEncomenda";
            this.tabEncomenda.Size = new System.Drawing.Size(232, 230);
            this.tabEncomenda.Text = "Encomenda";
            // 
            // gridEncomenda
            // 
            this.gridEncomenda.AutoResize = false;
            this.gridEncomenda.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gridEncomenda.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridEncomenda.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.gridEncomenda.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridEncomenda.Location = new System.Drawing.Point(0, 0);
            this.gridEncomenda.Name = "gridEncomenda";
            this.gridEncomenda.Size = new System.Drawing.Size(232, 230);
            this.gridEncomenda.StyleInfo = resources.GetString("gridEncomenda.StyleInfo");
            this.gridEncomenda.SupportInfo = "+wD3ADgB4QDyAIwBMAHvALUA3AD2AFIBmgDMAEUBcAB1AEsBMwHxALQAewAHAXoAhQARAZkAuwC5AGkA" +
                "lQA=";
            this.gridEncomenda.TabIndex = 6;
            this.gridEncomenda.LostFocus += new System.EventHandler(this.gridEncomenda_LostFocus);
            this.gridEncomenda.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridEncomenda_BeforeSort);
            this.gridEncomenda.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridEncomenda_AfterEdit);
            this.gridEncomenda.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridEncomenda_MouseDown);
            this.gridEncomenda.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridEncomenda_AfterSort);
            this.gridEncomenda.Click += new System.EventHandler(this.gridEncomenda_Click);
            this.gridEncomenda.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridEncomenda_BeforeEdit);
            // 
            // tabCliente
            // 
            this.tabCliente.Controls.Add(this.gridCliente);
            this.tabCliente.Location = new System.Drawing.Point(0, 0);
            this.tabCliente.Name = "tabCliente";
            this.tabCliente.Size = new System.Drawing.Size(232, 230);
            this.tabCliente.Text = "Cliente";
            // 
            // gridCliente
            // 
            this.gridCliente.AutoResize = false;
            this.gridCliente.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCliente.ExtendLastCol = true;
            this.gridCliente.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridCliente.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridCliente.Location = new System.Drawing.Point(0, 0);
            this.gridCliente.Name = "gridCliente";
            this.gridCliente.Size = new System.Drawing.Size(232, 230);
            this.gridCliente.StyleInfo = resources.GetString("gridCliente.StyleInfo");
            this.gridCliente.SupportInfo = "FQHNAIwBtgD/APEAPQEpATABdABMABsBjgDUALIASwFxACsBHQGiADMA5gBOAHkAhwCFAJMA0gBWAA==";
            this.gridCliente.TabIndex = 0;
            this.gridCliente.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridCliente_MouseDown);
            // 
            // tabProduto
            // 
            this.tabProduto.Controls.Add(this.gridProduto);
            this.tabProduto.Location = new System.Drawing.Point(0, 0);
            this.tabProduto.Name = "tabProduto";
            this.tabProduto.Size = new System.Drawing.Size(232, 230);
            this.tabProduto.Text = "Produto";
            // 
            // gridProduto
            // 
            this.gridProduto.AutoResize = false;
            this.gridProduto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridProduto.ExtendLastCol = true;
            this.gridProduto.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridProduto.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridProduto.Location = new System.Drawing.Point(0, 0);
            this.gridProduto.Name = "gridProduto";
            this.gridProduto.Size = new System.Drawing.Size(232, 230);
            this.gridProduto.StyleInfo = resources.GetString("gridProduto.StyleInfo");
            this.gridProduto.SupportInfo = "HgHMADoB4wAzADMBVwHnAIAARgGuAFwBoQBfAZgAyADQAOsAQQAOAU0AmwBUABQBzgAkAQ8BYgDVAA==";
            this.gridProduto.TabIndex = 1;
            this.gridProduto.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridProduto_MouseDown);
            // 
            // menuCriaProduto
            // 
            this.menuCriaProduto.Text = "Criar um Produto";
            this.menuCriaProduto.Click += new System.EventHandler(this.menuCriaProduto_Click);
            // 
            // formEncomendas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.lblNomeCliente);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblCodigoCliente);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "formEncomendas";
            this.Text = "Novas Encomendas";
            this.Load += new System.EventHandler(this.formEncomendas_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.formEncomendas_Closing);
            this.tabControl1.ResumeLayout(false);
            this.tabProdutos.ResumeLayout(false);
            this.tabPesq.ResumeLayout(false);
            this.tabCodigo.ResumeLayout(false);
            this.tabDescricao.ResumeLayout(false);
            this.tabAAZZ.ResumeLayout(false);
            this.tabEncomenda.ResumeLayout(false);
            this.tabCliente.ResumeLayout(false);
            this.tabProduto.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// True from the constructor until the end of formEncomendas_Load; eselTipoPesq_onSelChange
		/// ignores selection changes while it is set.
		/// </summary>
		private bool m_isloading = false;
		private int lasttabcontrolindex=0;
		/// <summary>
		/// Situation code of the chosen client as returned by the search dialog. The value "0"
		/// blocks order changes whenever Config_MovimentaClientesBloqueados is "N"; an empty
		/// string, as before any client is chosen, does not.
		/// </summary>
		private string situacaocliente = "";
		/// <summary>
		/// Product code from the last click in either grid. The Produto tab and the Extrato Produto
		/// menu use it, so it must be a code from the Produtos table, not a row number.
		/// </summary>
		private string lastprodutoclicked="";
		private string lastprodutodescricaoclicked="";
		/// <summary>
		/// Quantity of the last clicked product, handed to the product sheet on tab 3.
		/// </summary>
		private Double lastprodutoquantclicked=0;
		/// <summary>
		/// Set when gridProdutos_MouseDown starts a quantity edit so gridProdutos_LostFocus knows
		/// to commit it; cleared in gridProdutos_AfterEdit.
		/// </summary>
		private bool m_gridprodutosedit=false;
		/// <summary>
		/// Same role for the order grid: set before an edit starts in gridEncomenda_MouseDown and
		/// cleared at the end of gridEncomenda_AfterEdit.
		/// </summary>
		private bool m_gridencomendaedit=false;
		/// <summary>
		/// Visibility of the Un column in both grids; false when no unit is configured, so the
		/// column is created hidden.
		/// </summary>
		private bool m_unidadesvisiveis=true;
		
		/// <summary>
		/// Units the Un cell cycles through. Each entry is at most 20 characters, matching the
		/// NChar(20) parameter in ActualizaUNIEncomenda.
		/// </summary>
		private List<String> m_listaunidades = new List<String>();
		
		/// <summary>
		/// Builds the controls, the grid wrappers, the unopened connection and the unit list. The
		/// database is not touched here; formEncomendas_Load opens the connection and creates the
		/// grid columns.
		/// </summary>
		public formEncomendas()
		{
			// The wait cursor set here stays until formEncomendas_Load sets the default cursor.
			Cursor.Current = Cursors.WaitCursor;
			InitializeComponent();
		    // Set only after InitializeComponent so the selection-change guard is active from here
		    // until Load finishes.
		    m_isloading = true;
			
		    // Somente no carregamento se faz a tentativa de ligar à bd
		    // Nos acessos seguintes, a ligação já está aberta, incluindo os finds
		    // com isso pretende-se acelerar o carregamento da forma
			m_gridProdutos = new Browse(gridProdutos);
			m_gridEncomenda = new Browse(gridEncomenda);
			
			// Created but not opened; formEncomendas_Load opens it, and later handlers reuse it
			// without reopening.
			conn = new SqlCeConnection( MainMod.ConnStrDB() );

			m_cliente = new Cliente(); 
			m_produto = new Produto(); 

			// Le Unidades

			char[] delimiterChars = {'\r', '\n'};
			// Splitting on '\r' and '\n' separately turns a CRLF into an empty entry between the
			// two words, e.g. "Cx\r\nUn" gives "Cx", "", "Un"; the length test below drops the
			// empty one.
			string[] words = MainMod.UnidadesEncomendas.Split(delimiterChars);

			int len;
			foreach (string s in words) 
			{
				// The length is measured on the trimmed text, but the untrimmed string is what
				// gets stored, so " Cx " passes as length 2 and is added with its spaces.
				len = s.Trim().Length;
				
				if ( len > 0)
				{	
					// When the trimmed text exceeds 20 characters the raw string is at least that
					// long, so the 20-character cut cannot run past its end.
					if (len > 20)	
						m_listaunidades.Add( s.Substring(0,20));
					else
						m_listaunidades.Add( s );
				}
			}
			
			// With no unit the Un columns are created hidden and the cycling in the MouseDown
			// handlers finds nothing to pick.
			if (m_listaunidades.Count == 0)
			{
				m_unidadesvisiveis=false;
			}else
			{
				m_unidadesvisiveis=true;
			}

		}

		/// <summary>
		/// Shows the free-text box for code or description searches and the value picker for every
		/// other type, then refills the picker. For Codigo and Descricao, CarregaCombos matches
		/// none of its branches and sets an empty list.
		/// </summary>
		private void eselTipoPesq_onSelChange() 
		{
		    if (m_isloading == true) return;
			string s = eselTipoPesq.Chave.ToLower();
			if ( s=="codigo" || s=="descricao" )
	        {
	        	eselConteudoPesq.Visible=false;
	            txtPesq.Visible=true;
	        }
	        else
	        {
	           	eselConteudoPesq.Visible=true;
	        	txtPesq.Visible=false;
	        }
	        CarregaCombos(s);
		}

		/// <summary>
		/// Exposes the shared, form-owned connection; it is only open between Load and the Fechar
		/// menu.
		/// </summary>
		public SqlCeConnection Connection {
			get	{ 
				return this.conn; 
			}
		}

        /// <summary>
        /// Closes the form in a fixed order: pending grid edits are ended first, because their
        /// AfterEdit handlers write through conn; then zero-quantity order rows are removed and
        /// column widths saved; only then is the connection closed and the helpers released.
        /// </summary>
        private void menuFechar_Click(object sender, System.EventArgs e)
        {
			Cursor.Current = Cursors.WaitCursor;
            gridProdutos.FinishEditing(false);
			gridEncomenda.FinishEditing(false);
			
			SqlCeCommand cmd = new SqlCeCommand();
			cmd.Connection = conn;
			// Decrementing to zero updates the row rather than deleting it, so zero rows
			// accumulate during use. This removes them for every client, sent or not.
			cmd.CommandText = "delete from movimentos where quantidade=0";
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			
			// Widths are stored under the same keys that formEncomendas_Load reads back, one key
			// per grid.
			m_gridProdutos.SaveColsWidths(MainMod.ConnStrDBConfig(),"gridencomendasprodutos");
			m_gridEncomenda.SaveColsWidths(MainMod.ConnStrDBConfig(),"gridencomendasencomenda");
			
			conn.Close();
			conn.Dispose();
			
			// Failures while releasing the client and product objects are ignored so the form
			// still closes.
			try
			{
			m_cliente.Dispose();
			m_produto.Dispose();
			}catch{}
			m_gridProdutos.Dispose();
			m_gridEncomenda.Dispose();
			
			// The list is cleared and dropped before Close, so no handler that cycles units may
			// run after this point.
			m_listaunidades.Clear();
			m_listaunidades=null;
			
			situacaocliente=null;
			lastprodutoclicked=null;
			lastprodutodescricaoclicked=null;

	        Cursor.Current = Cursors.Default;
			this.Close();
			
        }

		/// <summary>
		/// Opens the client search. On OK it loads the client, fills both labels and the situation
		/// code, loads that client's pending order, empties the catalogue grid and resyncs. On
		/// cancel with no client loaded it falls back to tab 0, which also runs the tab handler
		/// again.
		/// </summary>
		private void butCliente_Click(object sender, System.EventArgs e)
		{
	        Cursor.Current = Cursors.WaitCursor;
			
			formPesquisaClientes fp = new formPesquisaClientes();
			DialogResult dr = fp.ShowDialog();
	        if (dr == DialogResult.OK)
	        {
		            m_cliente.LoadCliente( fp.Codigo );
		            // The client sheet is refreshed only when the Cliente tab is the one showing;
		            // otherwise it is drawn on the next switch to tab 2.
		            if (tabControl1.SelectedIndex==2)
					{
						m_cliente.ShowFicha(gridCliente);
					}
					// The label is set before CarregaEncomenda because the order query and every
					// later write take the client code from this label.
					lblCodigoCliente.Text = fp.Codigo;
        	        lblNomeCliente.Text = fp.Descricao;
					situacaocliente = fp.Situacao;
                	CarregaEncomenda( lblCodigoCliente.Text );
					// The catalogue from the previous client is cleared so its quantities cannot
					// be taken for the new client's.
					m_gridProdutos.LimpaTudo();
			        // Index 0 is always the fixed "Pe" entry added first by CarregaLetras.
			        listViewLetras.Items[0].Selected = true;
			        SincronizaGrids();
	        }
	        else
	        {
				if (m_cliente.Codigo==null)
				{
					tabControl1.SelectedIndex=0;
				}
			}
			fp.Dispose();

		}


		/// <summary>
		/// Opens the shared connection and defines both grids' columns; everything else in the form
		/// assumes this has run. The second argument of CriaColuna is the column name used by
		/// GetValorColuna and must match the field aliases the queries return.
		/// </summary>
		private void formEncomendas_Load(object sender, System.EventArgs e)
		{
			
			conn.Open();
	        CarregaLetras();
								     
			// The eighth argument is m_unidadesvisiveis for Unidade and false for UnidadePos,
			// situacao and promo; the last argument is true only for Quantidade in this grid.
			m_gridProdutos.CriaColuna("+", "Mais","C",17,typeof(String),"", false , true , false,"",false);
			m_gridProdutos.CriaColuna("-", "Menos","C",17,typeof(String),"", false , true , false,"",false);
			m_gridProdutos.CriaColuna("Un", "Unidade","L",17,typeof(String),"", false , m_unidadesvisiveis , false,"",false);
			m_gridProdutos.CriaColuna("", "UnidadePos","L",17,typeof(int),"", false , false , false,"",false);
			m_gridProdutos.CriaColuna("Qty","Quantidade","R",40,typeof(Double),"", false , true , false,"",true);
			m_gridProdutos.CriaColuna("Descrição","Descricao","L",300,typeof(String),"", false , true , false,"",false);
			m_gridProdutos.CriaColuna("Preço","Preco","R",40,typeof(Double), "" , false , true , false,"",false);
			m_gridProdutos.CriaColuna("D.1","Desconto1","R",40,typeof(Double),"", false , true , false,"",false);
			m_gridProdutos.CriaColuna("D.2","Desconto2","R",40,typeof(Double),"", false , true , false,"",false);
			m_gridProdutos.CriaColuna("D.3","Desconto3","R",40,typeof(Double),"", false , true , false,"",false);
			m_gridProdutos.CriaColuna("P.Imp.","PrecoImposto","R",40,typeof(Double), "" , false , true , false,"",false);
			m_gridProdutos.CriaColuna("Obs","Obs","L",100,typeof(String),"", false , true , false,"",false);
			m_gridProdutos.CriaColuna("Código","Codigo","L",100,typeof(String),"", false , true , false,"",false);
			// situacao and promo are hidden but read: "0" in situacao blocks ordering the product,
			// and a non-empty promo colours the row.
			m_gridProdutos.CriaColuna("Sit","situacao","L",100,typeof(String),"", false , false , false,"",false);
			m_gridProdutos.CriaColuna("P","promo","L",100,typeof(String),"", false , false , false,"",false);
			// Start on the A..Z page, which CarregaLetras has just filled.
			tabPesq.SelectedIndex=1;
			gridProdutos.Cols["Mais"].Style.BackColor = Color.Silver;
			gridProdutos.Cols["Mais"].Style.Font = new Font("Verdana", 10F, FontStyle.Bold);
			gridProdutos.Cols["Menos"].Style.BackColor = Color.Silver;
			gridProdutos.Cols["Unidade"].Style.BackColor = Color.Silver;
			// Widths are read only after all columns exist, so saved widths can be matched to
			// them.
			m_gridProdutos.ReadColsWidths(MainMod.ConnStrDBConfig(),"gridencomendasprodutos");
			// Quantity sorting is disabled on both grids.
			gridProdutos.Cols["Quantidade"].AllowSorting=false;
			bool precoEditavel=false;
			bool descontoEditavel=false;
			// Price and discount editing in the order grid follow the configuration flags, which
			// are compared to "S" exactly.
			if (MainMod.Config_AlteraPrecos == "S") precoEditavel=true;
			if (MainMod.Config_AlteraDescontos == "S") descontoEditavel=true;

			m_gridEncomenda.CriaColuna("+", "Mais","C",20,typeof(String),"", false , true , false,"",false);
			m_gridEncomenda.CriaColuna("-", "Menos","C",20,typeof(String),"", false , true , false,"",false);
			m_gridEncomenda.CriaColuna("Un", "Unidade","L",17,typeof(String),"", false , m_unidadesvisiveis , false,"",false);
			m_gridEncomenda.CriaColuna("", "UnidadePos","L",17,typeof(int),"", false , false , false,"",false);
			m_gridEncomenda.CriaColuna("Qty","Quantidade","R",40,typeof(Double),"", false , true , false,"",true);
			m_gridEncomenda.CriaColuna("Descrição","Descricao","L",300,typeof(String),"", false , true , false,"",false);
			// Price columns use the configured decimal format, discounts a fixed two-decimal
			// format; the final argument follows the flags just read.
			m_gridEncomenda.CriaColuna("Preço","Preco","R",50,typeof(Double), MainMod.Config_Format_DecimaisPreco , false , true , false,"", precoEditavel);
			m_gridEncomenda.CriaColuna("D.1","Desconto1","R",50,typeof(Double), "#,##0.00" , false , true , false,"",descontoEditavel);
			m_gridEncomenda.CriaColuna("D.2","Desconto2","R",50,typeof(Double), "#,##0.00" , false , true , false,"",descontoEditavel);
			m_gridEncomenda.CriaColuna("D.3","Desconto3","R",50,typeof(Double), "#,##0.00" , false , true , false,"",descontoEditavel);
			m_gridEncomenda.CriaColuna("P.Imp.","PrecoImposto","R",50,typeof(Double), MainMod.Config_Format_DecimaisPreco , false , true , false,"",precoEditavel);
			m_gridEncomenda.CriaColuna("Data Entrega","DataEntrega","L",100,typeof(DateTime),"dd-MM-yyyy", false , true , false,"",false);
			m_gridEncomenda.CriaColuna("Produto","produto","L",100,typeof(String),"", false , true , false,"",false);
			// NumRegisto, Promo, ObsGeral and EnviadoECN are hidden but come from Movimentos.* in
			// CarregaEncomenda; promo and enviadoecn drive colouring and edit locks.
			m_gridEncomenda.CriaColuna("NR","NumRegisto","L",100,typeof(String),"", false , false , false,"",false);
			m_gridEncomenda.CriaColuna("","Promo","L",100,typeof(String),"", false , false , false,"",false);
			m_gridEncomenda.CriaColuna("Obs","Obs","L",100,typeof(String),"", false , true , false,"",false);
			m_gridEncomenda.CriaColuna("ObsGeral","ObsGeral","L",100,typeof(String),"", false , false , false,"",false);
			m_gridEncomenda.CriaColuna("Enviada","EnviadoECN","L",100,typeof(String),"", false , false , false,"",false);
			m_gridEncomenda.CriaColuna("Data Encomenda","Data","L",100,typeof(DateTime),"dd-MM-yyyy", false , true , false,"",false);
			m_gridEncomenda.CriaColuna("Hora","hora","L",100,typeof(String),"", false , true , false,"",false);
			gridEncomenda.Cols["Quantidade"].AllowSorting=false;
			gridEncomenda.Cols["Mais"].Style.BackColor = Color.Silver;
			gridEncomenda.Cols["Mais"].Style.Font = new Font("Verdana", 10F, FontStyle.Bold);
			gridEncomenda.Cols["Menos"].Style.BackColor = Color.Silver;
			gridEncomenda.Cols["Unidade"].Style.BackColor = Color.Silver;
			m_gridEncomenda.ReadColsWidths(MainMod.ConnStrDBConfig(),"gridencomendasencomenda");
			// InitializeComponent already subscribes this handler, so with this line CheckPromos
			// runs twice after each sort of the order grid.
			gridEncomenda.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridEncomenda_AfterSort);
			
	    	// Kept disabled until the Encomenda tab is selected, where the tab handler enables it.
	    	menuEliminarEncomenda.Enabled=false;
			Cursor.Current = Cursors.Default;
			Show_Available_Memory_inMB();
			// Each entry is "key:label;"; the key, lowercased, is what the search handlers
			// compare, e.g. "Familia:Família" gives "familia".
			eselTipoPesq.Lista = "Descricao:Descrição;Codigo:Código;Grupo:Grupo;Familia:Família;Subfamilia:SubFamília;";
			// Subscribed after the list is set, and m_isloading is still true here, so no
			// selection event reloads combos during Load.
			eselTipoPesq.onSelChange += new SelChangeEventHandler(this.eselTipoPesq_onSelChange);

			// With the scanner option on, the scanner dialog opens as soon as the form loads.
			if (MainMod.Config_Scanner)
			{
				ShowFormScanner();
			}

			m_isloading=false;
		}

		/// <summary>
		/// Row colours are reapplied after a sort of the order grid.
		/// </summary>
		private void gridEncomenda_AfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
		{
			CheckPromos();
            Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Fills the first-level list. The three fixed entries go first so indices 0 to 2 are
		/// always Pe, Pp and Pc; they are two characters long, while the query returns single
		/// characters, so they cannot clash with a letter.
		/// </summary>
		private void CarregaLetras()
		{

			SqlCeCommand cmd = new SqlCeCommand();
			cmd.CommandText="select Distinct substring(descricao,1,1) as Letra from Produtos order by substring(descricao,1,1) ";
			cmd.Connection = conn;
			
			ListViewItem lv = new ListViewItem("Pe");
            listViewLetras.Items.Add(lv);
			ListViewItem lv1 = new ListViewItem("Pp");
            listViewLetras.Items.Add(lv1);
			ListViewItem lv2 = new ListViewItem("Pc");
            listViewLetras.Items.Add(lv2);
							
			SqlCeDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                string r = dr["Letra"].ToString().Trim();
					ListViewItem lvn = new ListViewItem(r);
					listViewLetras.Items.Add(lvn);
					listViewLetras.Update();
			}

			dr.Close();
			dr.Dispose();
			listViewLetras.View= View.SmallIcon;
			listViewLetras.Refresh();

		}
		
		private void CarregaLetras1(string letra)
		{
			
			// Items are removed from the end so each RemoveAt index stays valid as the count
			// shrinks.
			int len = listViewLetras1.Items.Count;
			for (; len > 0; len--)
			{
				listViewLetras1.Items.RemoveAt(len-1);
			}

			SqlCeCommand cmd = new SqlCeCommand();
			// Distinct first two characters of descriptions that begin with the chosen letter, in
			// order; the letter is passed as a one-character parameter.
			cmd.CommandText = "select Distinct substring(descricao,1,2) as Letra from Produtos Where substring(descricao,1,1)=@letra order by substring(descricao,1,2) ";
			cmd.Connection = conn;
			cmd.Parameters.Add("@letra",System.Data.SqlDbType.NChar,1).Value=letra;
			// The bare letter is listed first so the user can also list every product starting
			// with it.
			ListViewItem lv = new ListViewItem(letra);
            listViewLetras1.Items.Add(lv);
			SqlCeDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                string r = dr["Letra"].ToString().Trim();
				ListViewItem lvn = new ListViewItem(r);
				listViewLetras1.Items.Add(lvn);
				listViewLetras1.Update();
			}

			dr.Close();
			dr.Dispose();
			listViewLetras1.Refresh();
			
		}
		
		/// <summary>
		/// Lists every product that appears in Movimentos for any client, sent or not, once each.
		/// Quantities come back as 0, and SincronizaGrids then fills in the current client's unsent
		/// quantities.
		/// </summary>
		private void CarregaGridProdutosSoMovimento()
		{
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();
			
			StringBuilder sb = new StringBuilder();
			sb.Append("select distinct 0 as Quantidade,'+' as Mais,'-' as Menos,Movimentos.produto as Codigo,Produtos.Descricao,produtos.situacao from movimentos  ");
			sb.Append("inner join produtos on movimentos.produto=produtos.codigo ");
			sb.Append(" order by produtos.descricao");
			cmd.CommandText=sb.ToString();
			
			cmd.Connection = conn;

			SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
			DataTable dtt = new DataTable();
			da.Fill(dtt);
			m_gridProdutos.Carrega(dtt);
			dtt.Dispose();
            SincronizaGrids();
            // Row 0 is the header row skipped throughout this form, so row 1 is the first product.
            if (gridProdutos.Rows.Count > 0)
            {
				m_gridProdutos.SeleccionaItem(1);
			}
			Cursor.Current = Cursors.Default;
		}
		
		/// <summary>
		/// Lists the products linked to the current client in ClienteProdutos. With no client it
		/// warns and switches to tab 2, which opens the client search.
		/// </summary>
		private void CarregaGridProdutosCliente()
		{
			if (lblCodigoCliente.Text.Length == 0)
			{
				MessageBox.Show("Não definiu o cliente!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				tabControl1.SelectedIndex=2;
				return;
			}
			
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();
			
			StringBuilder sb = new StringBuilder();
			sb.Append("select 0 as Quantidade,'+' as Mais,'-' as Menos,  ");
			sb.Append("ClienteProdutos.produto as Codigo,Produtos.Descricao,produtos.situacao from ClienteProdutos  ");
			sb.Append("inner join produtos on ClienteProdutos.produto=produtos.codigo ");
			sb.Append("where clienteprodutos.cliente=@cliente");
			sb.Append(" order by produtos.descricao");
			cmd.CommandText=sb.ToString();
			
			cmd.Connection = conn;
			cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=lblCodigoCliente.Text;

			SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
			DataTable dtt = new DataTable();
			da.Fill(dtt);
			m_gridProdutos.Carrega(dtt);
			dtt.Dispose();
            SincronizaGrids();
            if (gridProdutos.Rows.Count > 0)
            {
				m_gridProdutos.SeleccionaItem(1);
			}

			Cursor.Current = Cursors.Default;
			
		}
		
		private void CarregaGridProdutos(string sqlfiltro, string filtro)
		{
			// Dates are compared as yyyy-MM-dd strings, which sort in the same order as the dates
			// they hold.
			string hoje = DateTime.Now.ToString("yyyy-MM-dd");
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();
			
			StringBuilder sb = new StringBuilder();
			sb.Append("select distinct 0 as Quantidade,'+' as Mais,'-' as Menos,Codigo,Descricao,situacao,tabdescontos.produto as promo ");
			// Price and discount column expressions supplied by MainMod for the current client are
			// inserted into the select list.
			sb.Append(string.Format(",{0},{1} ",MainMod.SQLPreco(lblCodigoCliente.Text,m_cliente),MainMod.SQLDescontos(m_cliente)));
			sb.Append("from Produtos ");
			sb.Append("left outer Join TabDescontos on (TabDescontos.Produto=Produtos.Codigo and TabDescontos.Armazem=@armazem ");
			// With no client chosen, discount rows for any client match the join.
			if (lblCodigoCliente.Text.Length>0)
				sb.Append("and TabDescontos.Cliente=@cliente ");
			sb.Append("and ((TabDescontos.DataInicial='' and TabDescontos.DataFinal='') or (TabDescontos.DataInicial<=@hoje1 and TabDescontos.DataFinal>=@hoje2))) ");
			sb.Append("Where descricao=descricao ");
			sb.Append(sqlfiltro);
			sb.Append(" order by descricao");
			cmd.CommandText=sb.ToString();
			
			cmd.Connection = conn;

			cmd.Parameters.Clear();
			cmd.Parameters.Add("@armazem",System.Data.SqlDbType.NChar,3).Value=MainMod.Config_Armazem;
			cmd.Parameters.Add("@hoje1",System.Data.SqlDbType.NChar,10).Value=hoje;
			cmd.Parameters.Add("@hoje2",System.Data.SqlDbType.NChar,10).Value=hoje;
			if (lblCodigoCliente.Text.Length>0)
				cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=lblCodigoCliente.Text;
			// A null filtro adds no parameter, which is valid only when sqlfiltro has no @filtro
			// in it, as when a group search is run with an empty value.
			if (filtro != null)
				cmd.Parameters.Add("@filtro",System.Data.SqlDbType.NVarChar).Value=filtro;
			
			SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
			DataTable dtt = new DataTable();
			da.Fill(dtt);
			
			m_gridProdutos.Carrega(dtt);
			da.Dispose();
			dtt.Dispose();
			
			cmd.Dispose();
			sb=null;
            SincronizaGrids();
			if (gridProdutos.Rows.Count > 0)
			{
				m_gridProdutos.SeleccionaItem(1);
			}
			Cursor.Current = Cursors.Default;
	
		}

		/// <summary>
		/// Lists only products with an active discount row, through an inner join. comcliente
		/// restricts the rows to the current client's discounts; without it, any client's discount
		/// rows count.
		/// </summary>
		private void CarregaGridProdutosPromocao(string sqlfiltro, bool comcliente)
		{
			string hoje = DateTime.Now.ToString("yyyy-MM-dd");
			
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();
			
			StringBuilder sb = new StringBuilder();
			sb.Append("select distinct 0 as Quantidade,'+' as Mais,'-' as Menos,Codigo,Descricao,situacao,Tabdescontos.produto as promo  ");
			sb.Append("from Produtos ");
			sb.Append("Inner Join TabDescontos on (TabDescontos.Produto=Produtos.Codigo ");
			sb.Append("and TabDescontos.Armazem=@armazem ");
			if (comcliente)
				sb.Append("and TabDescontos.Cliente=@cliente ");
			sb.Append("and ((TabDescontos.DataInicial='' and TabDescontos.DataFinal='') or (TabDescontos.DataInicial<=@hoje1 and TabDescontos.DataFinal>=@hoje2))) ");
			sb.Append("Where descricao=descricao ");
			sb.Append(sqlfiltro);
			sb.Append(" order by descricao");
			cmd.CommandText=sb.ToString();
			
			cmd.Connection = conn;

			cmd.Parameters.Clear();
			cmd.Parameters.Add("@armazem",System.Data.SqlDbType.NChar,3).Value=MainMod.Config_Armazem;
			cmd.Parameters.Add("@hoje1",System.Data.SqlDbType.NChar,10).Value=hoje;
			cmd.Parameters.Add("@hoje2",System.Data.SqlDbType.NChar,10).Value=hoje;
			if (comcliente)
			{
				cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=lblCodigoCliente.Text;
			}
			
			SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
			DataTable dtt = new DataTable();
			da.Fill(dtt);
			m_gridProdutos.Carrega(dtt);
			dtt.Dispose();
            
            SincronizaGrids();

			if ( gridProdutos.Rows.Count > 0) m_gridProdutos.SeleccionaItem(1);
			Cursor.Current = Cursors.Default;

		}

		/// <summary>
		/// Dispatches the first-level list: Pe lists products already in Movimentos, Pp those on
		/// discount, Pc the client's own products; any letter moves to the Aa..Zz page with its
		/// prefixes and clears the catalogue until a prefix is picked.
		/// </summary>
		private void listViewLetras_ItemActivate(object sender, EventArgs e)
		{
			int y = listViewLetras.SelectedIndices[0];
			string vLetra = listViewLetras.Items[y].Text;
			
			if (vLetra=="Pe")
			{
				CarregaGridProdutosSoMovimento();
			}else if (vLetra=="Pp")
			{
				// Without a client the discount list is not filtered by client.
				if (lblCodigoCliente.Text.Length==0)
				{
					CarregaGridProdutosPromocao("",false);
				}else{
					CarregaGridProdutosPromocao("",true);
				}
			}else if (vLetra=="Pc")
			{
				CarregaGridProdutosCliente();
			}else{
				tabPesq.SelectedIndex=2;
				CarregaLetras1(vLetra);
				m_gridProdutos.LimpaGrid();
			}
		}
		
		private void listViewLetras1_ItemActivate(object sender, EventArgs e)
		{
			int y = listViewLetras1.SelectedIndices[0];
			string vLetra = listViewLetras1.Items[y].Text;
			
			CarregaGridProdutos(string.Format(" and substring(descricao,1,{0})=@filtro ",vLetra.Trim().Length), vLetra);
			gridProdutos.Focus();
		}
		
		/// <summary>
		/// Builds the filter for the Diversos page. Code and description search need typed text and
		/// honour the Ini box; group, family and subfamily use the picker's key and always match
		/// anywhere in the field.
		/// </summary>
		private void butPesquisa_Click(object sender, System.EventArgs e)
		{
			
			string s = eselTipoPesq.Chave.ToLower();
			string conteudo = "";
			
			if ( s=="codigo" || s=="descricao" )
	        {
	        	if (txtPesq.Text.Length==0)
				{
	        		DialogResult dr = MessageBox.Show("Tem que introduzir digitos no campo de pesquisa!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					txtPesq.Focus();
					return;
				}
	        }else{
	        	// The picker key is the first three characters that CarregaCombos gave each value,
	        	// so choosing "Bebidas" searches Grupo like "%Beb%" and can also match other
	        	// values containing "Beb".
	        	conteudo = eselConteudoPesq.Chave;
	        }
			
			StringBuilder where = new StringBuilder();
			string filtro = null;
			
			if ( s=="codigo" )
			{
				where.Append(" and codigo like @filtro");
				// Unchecked gives a contains search ("%abc%"); checked gives a starts-with search
				// ("abc%").
				if (checkSoInicio.Checked==false)
				{
					filtro = string.Format("%{0}%",txtPesq.Text);
				}else{
					filtro = string.Format("{0}%",txtPesq.Text);
				}
			}
			else if ( s=="descricao" )
			{
				where.Append(" and descricao like @filtro");
				if (checkSoInicio.Checked==false)
				{
					filtro = string.Format("%{0}%",txtPesq.Text);
				}else{
					filtro = string.Format("{0}%",txtPesq.Text);
				}
			}
			else if ( s=="grupo" )
			{
				// An empty picker value adds no condition and leaves filtro null, so every product
				// is listed.
				if (conteudo.Trim()!="")
				{
					where.Append(" and Grupo like @filtro");
					filtro = string.Format("%{0}%",conteudo);
				}
			}
			else if ( s=="familia" )
			{
				if (conteudo.Trim()!="")
				{
					where.Append(" and Familia like @filtro");
					filtro = string.Format("%{0}%",conteudo);
				}
			}
			else if ( s=="subfamilia" )
			{
				if (conteudo.Trim()!="")
				{
					where.Append(" and SubFamilia like @filtro");
					filtro = string.Format("%{0}%",conteudo);
				}
			}

			CarregaGridProdutos( where.ToString(), filtro );
		}

		/// <summary>
		/// Acts on a click in the catalogue grid by column: Qty starts an edit, + and - change the
		/// quantity by one and write it, Un cycles the unit, Obs edits the line note. Inactive
		/// products ("0") are rejected before any column is handled.
		/// </summary>
		private void gridProdutos_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
			C1.Win.C1FlexGrid.HitTestInfo hit = gridProdutos.HitTest(e.X,e.Y);
			
			C1.Win.C1FlexGrid.HitTestTypeEnum  tipo = hit.Type;
			if ( tipo == C1.Win.C1FlexGrid.HitTestTypeEnum.Cell )
			{
				C1.Win.C1FlexGrid.Column c = gridProdutos.Cols[hit.Column];

				string codigo = m_gridProdutos.GetValorColuna("codigo",hit.Row).ToString();
				// Recorded before the inactive check so the Produto tab can still show an inactive
				// product.
				lastprodutoclicked=codigo;

				string descricao = m_gridProdutos.GetValorColuna("descricao",hit.Row).ToString();
				
				Double quantidade = Convert.ToDouble(m_gridProdutos.GetValorColuna("quantidade",hit.Row));
				
				string produtosit = m_gridProdutos.GetValorColuna("situacao",hit.Row).ToString();

				if (produtosit=="0")
				{
					MessageBox.Show("Produto Inactivo!\nNão pode efectuar encomendas.",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return;
				}
				
				if ( c.Name.ToLower() == "quantidade" ) 
				{
						
					// A blocked client is checked first; with no client situacaocliente is empty,
					// so the missing-client message below is the one shown.
					if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
    				{
    					MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
    				}
    				
					if (lblCodigoCliente.Text.Length==0)
					{
						MessageBox.Show("Não definiu o cliente!",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
					}
						
					gridProdutos.StartEditing();
					// Tells gridProdutos_LostFocus that an edit is open and must be committed.
					m_gridprodutosedit=true;
				}
				
				
				if ( c.Name.ToLower() == "mais" ) 
				{
						
					if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
    				{
    					MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
    				}
    				
					if (lblCodigoCliente.Text.Length==0)
					{
						DialogResult dr = MessageBox.Show("Não definiu o cliente!",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
					}
					
					Double q;
					q = Convert.ToDouble(m_gridProdutos.GetValorColuna("quantidade",hit.Row));
					// The incremented value, e.g. 2 to 3, is shown at once and written through
					// ActualizaEncomenda, which inserts the order row on the first unit and
					// updates it afterwards.
					q++;
					m_gridProdutos.SetValorColuna("quantidade", q , hit.Row);
					ActualizaEncomenda(lblCodigoCliente.Text,codigo,q);
				}
				
				if ( c.Name.ToLower() == "menos" ) 
				{
						
					if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
    				{
    					MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
    				}
    				
					if (lblCodigoCliente.Text.Length==0)
					{
						DialogResult dr = MessageBox.Show("Não definiu o cliente!",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
					}
					
					Double q;
					q = Convert.ToDouble(m_gridProdutos.GetValorColuna("quantidade",hit.Row));
					// Never goes below zero; a click at 0 writes nothing, and a row brought down
					// to 0 remains until the Fechar menu removes zero rows.
					if (q>0)
					{
						q--;
						m_gridProdutos.SetValorColuna("quantidade", q , hit.Row);
						ActualizaEncomenda(lblCodigoCliente.Text,codigo,q);
					}
				}
				
				if ( c.Name.ToLower() == "unidade" ) 
				{
					
					
					Double q;
					q = Convert.ToDouble(m_gridProdutos.GetValorColuna("quantidade",hit.Row));
					// Units can only be set on a product that already has a quantity, and so an
					// order row to update.
					if (q==0)
					{
						return;
					}

	    			int pos = MainMod.drint( m_gridProdutos.GetValorColuna("Unidadepos",hit.Row) );
	    			string uta = m_gridProdutos.GetValorColuna("Unidade",hit.Row).ToString().Trim();
	    			// An empty unit restarts the cycle. With units Cx, Un, Kg: blank goes to 0
	    			// "Cx", "Cx" at 0 goes to 1 "Un", and "Kg" at 2 goes to 3, past the list, so
	    			// it wraps to blank with position -1.
	    			if (uta.Length==0) pos=-1;
	    			pos++;
	    			
	    			string str="";
	    			if ( m_listaunidades.Count> pos)
	    			{
		    			str  = m_listaunidades[pos];
		    			m_gridProdutos.SetValorColuna("Unidade", str ,hit.Row);
		    			m_gridProdutos.SetValorColuna("UnidadePos", pos ,hit.Row);
	    			}else{
	    				str="";
		    			pos=-1;
		    			m_gridProdutos.SetValorColuna("Unidade", str ,hit.Row);
		    			m_gridProdutos.SetValorColuna("UnidadePos", pos ,hit.Row);
	    			}
					ActualizaUNIEncomenda(lblCodigoCliente.Text,codigo,pos,str);

				}
				if ( c.Name.ToLower() == "obs" ) 
				{
					
						Double q;
						q = Convert.ToDouble(m_gridProdutos.GetValorColuna("quantidade",hit.Row));
						// Notes are only allowed on lines with a quantity, so there is an order
						// row for ActualizaOBSEncomenda to update.
						if (q==0)
						{
							return;
						}

						if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
						{
							MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
				                            "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							tabControl1.SelectedIndex=2;
							return;
						}

						if (lblCodigoCliente.Text.Length==0)
						{
							MessageBox.Show("Não definiu o cliente!",
				                            "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							tabControl1.SelectedIndex=2;
							return;
						}

						string s1="";
		                s1 = m_gridProdutos.GetValorColuna("obs",hit.Row).ToString();

		                // Opens the note dialog in line mode with the current text; the edited
		                // text is read before the dialog is disposed.
		                formObservacoes s = new formObservacoes("L", s1 , string.Format("Obs. ({0})",descricao) );
						DialogResult dr = s.ShowDialog();
						s1 = s.Observacao;
						s.Close();
						s.Dispose();

		                if (dr == DialogResult.OK)
		                {
				            ActualizaOBSEncomenda(lblCodigoCliente.Text,codigo,s1);
    				        // The clicked cell is updated directly so the grid shows the note
    				        // without a reload.
    				        gridProdutos.SetData(hit.Row,hit.Column,s1);
		                }

	            
				}

			}
			
		}
		
		/// <summary>
		/// Writes one product's quantity into the client's unsent order. With no unsent row it
		/// looks up price, discounts and promotion through MainMod.VerTabDescontos and inserts a
		/// row marked EnviadoECN 'N' and proveniencia 'E'; otherwise it changes only the quantity,
		/// leaving the stored price and discounts as first inserted.
		/// </summary>
		private void ActualizaEncomenda(string cliente, string produto, Double quantidade)
		{
		
			string hoje = DateTime.Now.ToString("yyyy-MM-dd");
			string hora = DateTime.Now.ToString("HH:mm:ss");
			
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();
			
			cmd.CommandText = "Select count(NumRegisto) as conta from Movimentos Where enviadoecn='N' and Cliente=@cliente and produto=@produto";
			cmd.Connection = conn;
			cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NVarChar).Value=cliente;
			cmd.Parameters.Add("@produto",System.Data.SqlDbType.NVarChar).Value=produto;
			Object conta;
			conta=cmd.ExecuteScalar();
			
			StringBuilder sb = new StringBuilder();
			
			// ExecuteScalar returns the count as an object; zero means this product has no unsent
			// line for the client yet.
			if (Convert.ToInt32(conta)==0)
			{
				string o;
				Double p, d1, d2, d3;
				p=0;d1=0;d2=0;d3=0;
				string ptab="";
					
				o="";
				string uni="";
				string obs="";
				
				MainMod.VerTabDescontos(conn,cliente.Trim(),produto.Trim(),MainMod.Config_Armazem,hoje,ref o, ref p, ref d1, ref d2, ref d3,ref ptab, ref uni, ref obs);
				
				// The parameters from the count query are cleared and rebuilt because the same
				// command object runs the insert or update.
				cmd.Parameters.Clear();
				cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente.Trim();
				cmd.Parameters.Add("@produto",System.Data.SqlDbType.NChar,15).Value=produto.Trim();
				cmd.Parameters.Add("@data",System.Data.SqlDbType.NChar,10).Value=hoje;
				cmd.Parameters.Add("@hora",System.Data.SqlDbType.NChar,8).Value=hora;
				cmd.Parameters.Add("@quantidade",System.Data.SqlDbType.Money).Value=quantidade;
				cmd.Parameters.Add("@preco",System.Data.SqlDbType.Money).Value=p;
				cmd.Parameters.Add("@desconto1",System.Data.SqlDbType.Money).Value=d1;
				cmd.Parameters.Add("@desconto2",System.Data.SqlDbType.Money).Value=d2;
				cmd.Parameters.Add("@desconto3",System.Data.SqlDbType.Money).Value=d3;
				cmd.Parameters.Add("@promo",System.Data.SqlDbType.NChar,1).Value=o;
				cmd.Parameters.Add("@promocao",System.Data.SqlDbType.NChar,2).Value=ptab;
				sb.Append("Insert into Movimentos (enviadoecn,proveniencia,cliente,produto,data,hora,quantidade,preco,desconto1,desconto2,desconto3,promo,promocao) values ('N','E',@cliente,@produto,@data,@hora,@quantidade,@preco,@desconto1,@desconto2,@desconto3,@promo,@promocao)");
			}else{
				cmd.Parameters.Clear();
				cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente.Trim();
				cmd.Parameters.Add("@produto",System.Data.SqlDbType.NChar,15).Value=produto.Trim();
				cmd.Parameters.Add("@quantidade",System.Data.SqlDbType.Money).Value=quantidade;
				sb.Append("Update Movimentos Set Quantidade=@quantidade where enviadoecn='N' and cliente=@cliente and produto=@produto ");
			}
			
			cmd.CommandText=sb.ToString();
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();

			Cursor.Current = Cursors.Default;
			
		}
		
		/// <summary>
		/// Overwrites quantity, price and the three discounts of an existing unsent line; it never
		/// inserts, so it is only reached from the order grid, whose rows come from Movimentos.
		/// </summary>
		private void ActualizaEncomendaManual(string cliente, string produto, Double quantidade, Double preco, Double desconto1, Double desconto2, Double desconto3)
		{
		
			string hoje = DateTime.Now.ToString("yyyy-MM-dd");
			string hora = DateTime.Now.ToString("HH:mm:ss");
			
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();
			cmd.Connection = conn;

			StringBuilder sb = new StringBuilder();
			cmd.Parameters.Clear();
			cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente.Trim();
			cmd.Parameters.Add("@produto",System.Data.SqlDbType.NChar,15).Value=produto.Trim();
			cmd.Parameters.Add("@quantidade",System.Data.SqlDbType.Money).Value=quantidade;
			cmd.Parameters.Add("@preco",System.Data.SqlDbType.Money).Value=preco;
			cmd.Parameters.Add("@desconto1",System.Data.SqlDbType.Money).Value=desconto1;
			cmd.Parameters.Add("@desconto2",System.Data.SqlDbType.Money).Value=desconto2;
			cmd.Parameters.Add("@desconto3",System.Data.SqlDbType.Money).Value=desconto3;
			
			sb.Append("Update Movimentos Set Quantidade=@quantidade,preco=@preco,desconto1=@desconto1,desconto2=@desconto2,desconto3=@desconto3 where enviadoecn='N' and cliente=@cliente and produto=@produto ");
			
			cmd.CommandText=sb.ToString();
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();

			Cursor.Current = Cursors.Default;
		}
		
		/// <summary>
		/// Sets the line note on the client's unsent row for the product; the note parameter is
		/// declared with a size of 20.
		/// </summary>
		private void ActualizaOBSEncomenda(string cliente, string produto, string obs)
		{
		
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();

			StringBuilder sb = new StringBuilder();
			
			
			
			cmd.Parameters.Clear();
			
			cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente.Trim();
			cmd.Parameters.Add("@produto",System.Data.SqlDbType.NChar,15).Value=produto.Trim();
			cmd.Parameters.Add("@obs",System.Data.SqlDbType.NChar,20).Value=obs;
			
			sb.Append("Update Movimentos Set obs=@obs where enviadoecn='N' and cliente=@cliente and produto=@produto ");
			cmd.Connection = conn;
			cmd.CommandText=sb.ToString();
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();

			Cursor.Current = Cursors.Default;

		}
		
		/// <summary>
		/// Stores both the unit text and its position in m_listaunidades, so the cycle in the grid
		/// handlers can resume from the saved position.
		/// </summary>
		private void ActualizaUNIEncomenda(string cliente, string produto, int unidadepos, string unidade)
		{
		
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();

			StringBuilder sb = new StringBuilder();
			cmd.Parameters.Clear();
			
			cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente.Trim();
			cmd.Parameters.Add("@produto",System.Data.SqlDbType.NChar,15).Value=produto.Trim();
			cmd.Parameters.Add("@unidade",System.Data.SqlDbType.NChar,20).Value=unidade;
			cmd.Parameters.Add("@unidadepos",System.Data.SqlDbType.SmallInt).Value=unidadepos;
			
			sb.Append("Update Movimentos Set unidade=@unidade,unidadepos=@unidadepos where enviadoecn='N' and cliente=@cliente and produto=@produto ");
			cmd.Connection = conn;
			cmd.CommandText=sb.ToString();
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();

			Cursor.Current = Cursors.Default;

		}
		
		/// <summary>
		/// Sets a delivery date on unsent rows: op "1" for one product, "V" for every row with no
		/// date yet, "T" for every unsent row of the client. Only these three values are passed by
		/// ActDatasEntrega.
		/// </summary>
		private void ActualizaDataEntregaEncomenda(string cliente, string produto, DateTime dataentrega, string op)
		{
		
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();

			StringBuilder sb = new StringBuilder();
			
			cmd.Parameters.Clear();
			
			cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente.Trim();
			cmd.Parameters.Add("@dataentrega",System.Data.SqlDbType.NChar,10).Value=dataentrega.ToString("yyyy-MM-dd");
			if (op=="1")
			{ 
				cmd.Parameters.Add("@produto",System.Data.SqlDbType.NChar,15).Value=produto.Trim();
				sb.Append("Update Movimentos Set dataentrega=@dataentrega where enviadoecn='N' and cliente=@cliente and produto=@produto ");
			}else if (op=="V")
			{
				sb.Append("Update Movimentos Set dataentrega=@dataentrega where enviadoecn='N' and cliente=@cliente and dataentrega is null ");
			}else if (op=="T")
			{
				sb.Append("Update Movimentos Set dataentrega=@dataentrega where enviadoecn='N' and cliente=@cliente ");
			}
			cmd.Connection = conn;
			cmd.CommandText=sb.ToString();
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();

			Cursor.Current = Cursors.Default;

		}
		
		/// <summary>
		/// The general note is stored on every unsent row of the client, which is why
		/// menuObsGeral_Click can read it back from any one of them.
		/// </summary>
		private void ActualizaOBSGERALEncomenda(string cliente, string obs)
		{
		
			Cursor.Current = Cursors.WaitCursor;

			SqlCeCommand cmd = new SqlCeCommand();

			StringBuilder sb = new StringBuilder();
			
			cmd.Parameters.Clear();
			
			cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente.Trim();
			cmd.Parameters.Add("@obs",System.Data.SqlDbType.NChar,100).Value=obs;
			
			sb.Append("Update Movimentos Set obsgeral=@obs where enviadoecn='N' and cliente=@cliente ");
			cmd.Connection = conn;
			cmd.CommandText=sb.ToString();
			cmd.ExecuteNonQuery();
			
			cmd.Dispose();

			Cursor.Current = Cursors.Default;

		}

		/// <summary>
		/// Reloads the order grid for a client. PrecoImposto is the stored price plus the product's
		/// tax value, e.g. 10 + 2.3 = 12.3. Unsent rows ('N') sort before sent ones, newest first;
		/// sent rows appear only while the Ver Enviadas menu is checked. Any failure is ignored and
		/// leaves the grid as it was.
		/// </summary>
		private void CarregaEncomenda(string cliente)
		{
			
			Cursor.Current = Cursors.WaitCursor;

			try{

	    	SqlCeCommand cmd1 = new SqlCeCommand();
			
			StringBuilder sb = new StringBuilder();
			sb.Append(" select '+' as Mais,'-' as Menos,Produtos.Descricao,Movimentos.Preco+Produtos.ValorImposto as PrecoImposto,Movimentos.* from Movimentos " );
			sb.Append(" inner join produtos on produtos.codigo=movimentos.produto " );
			sb.Append(" Where  movimentos.cliente=@cliente " );
	        if (menuVerEnviadasECN.Checked == false)
            {
            	sb.Append(" and Movimentos.EnviadoECN='N'");
            }
			sb.Append(" order by Movimentos.enviadoecn,movimentos.data desc,movimentos.hora desc,Produtos.descricao");
			cmd1.CommandText=sb.ToString();

			cmd1.Connection = conn;
			cmd1.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente.Trim();

			SqlCeDataAdapter da = new SqlCeDataAdapter(cmd1);
			
			DataTable dt = new DataTable();
			da.Fill(dt);
			
			m_gridEncomenda.Carrega(dt);
			dt.Dispose();
			cmd1.Dispose();
			da.Dispose();
			sb=null;
			
			
			CheckPromos();
				
			}
			catch
			{
	
			}
			
			Cursor.Current = Cursors.Default;
			
		}
		
		/// <summary>
		/// Colours order rows: promotion rows green with yellow text, sent rows blue. Blue is
		/// applied second, so a sent promotion row ends with a blue background and yellow text. Any
		/// error stops the pass quietly.
		/// </summary>
		private void CheckPromos()
		{
			try{
			
				foreach(C1.Win.C1FlexGrid.Row row in gridEncomenda.Rows)
				{
					if (row.Index>0)
					{
						string p = m_gridEncomenda.GetValorColuna("promo",row.Index).ToString();
						string p1 = m_gridEncomenda.GetValorColuna("enviadoecn",row.Index).ToString();
						
						if (p=="S")
						{
							row.StyleNew.BackColor=Color.Green;
							row.StyleNew.ForeColor=Color.Yellow;
						}
						
						if (p1=="S")
						{
							row.StyleNew.BackColor=Color.Blue;
						}
						
					}
				}
			}catch{}
		}
		
		/// <summary>
		/// Colours catalogue rows with a promotion and blanks their shown price and discounts in
		/// the grid only; nothing is written to the database.
		/// </summary>
		private void CheckPromosProdutos()
		{
			try{
			
				foreach(C1.Win.C1FlexGrid.Row row in gridProdutos.Rows)
				{
					if (row.Index>0)
					{
						string p = m_gridProdutos.GetValorColuna("promo",row.Index).ToString();
						
						if (p.Length>0)
						{
							row.StyleNew.BackColor=Color.Green;
							row.StyleNew.ForeColor=Color.Yellow;
							
							
							// Apaga preços, para executar procedimentos de primeira linha,
							// Obter informações de primeira mão
							// Não terá efeiito se o cleinte tb tiver promoção
							m_gridProdutos.SetValorColuna("preco",0,row.Index);
							m_gridProdutos.SetValorColuna("desconto1",0,row.Index);
							m_gridProdutos.SetValorColuna("desconto2",0,row.Index);
							m_gridProdutos.SetValorColuna("desconto3",0,row.Index);
						}
					}
				}
			}catch{}
		}

		/// <summary>
		/// Switches menu availability for the selected tab and refreshes its content: tab 1 reloads
		/// the order, tab 2 shows the client sheet or opens the client search when none is set, tab
		/// 3 loads the last clicked product. Errors are ignored, and a garbage collection runs
		/// after every switch.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				lasttabcontrolindex=tabControl1.SelectedIndex;
	
				if ( tabControl1.SelectedIndex == 0)	
				{
					menuRegistaVisita.Enabled=false;
					menuHistoricoVisitas.Enabled=false;
					menuEliminarEncomenda.Enabled=false;
					menuObsGeral.Enabled=false;
					menuObsLinha.Enabled=true;
					menuDataEntrega.Enabled=false;
					menuImprimirEncomenda.Enabled=false;
					menuTotaisEncomenda.Enabled=false;
					menuPrecosConcorrencia.Enabled=true;
					
				} else if ( tabControl1.SelectedIndex == 1)	
				{
					menuRegistaVisita.Enabled=false;
					menuHistoricoVisitas.Enabled=false;
					menuPrecosConcorrencia.Enabled=false;
					
					menuObsGeral.Enabled = true;
					menuObsLinha.Enabled=true;
					menuEliminarEncomenda.Enabled=true;
					menuImprimirEncomenda.Enabled=true;
					menuDataEntrega.Enabled=true;
					menuTotaisEncomenda.Enabled=true;

					CarregaEncomenda( lblCodigoCliente.Text );
					
				} else if ( tabControl1.SelectedIndex == 2)	
				{
					menuRegistaVisita.Enabled=true;
					menuHistoricoVisitas.Enabled=true;
					menuPrecosConcorrencia.Enabled=false;
					
					menuObsGeral.Enabled=false;
					menuObsLinha.Enabled=false;
					menuDataEntrega.Enabled=false;
					menuEliminarEncomenda.Enabled=false;
					menuTotaisEncomenda.Enabled=false;
					menuImprimirEncomenda.Enabled=false;
					
					if (lblCodigoCliente.Text.Length==0)
					{
						butCliente_Click(new object(),new EventArgs());
					}else
					{
						m_cliente.ShowFicha(gridCliente);

					}

				} else if ( tabControl1.SelectedIndex == 3)	
				{
					
					menuRegistaVisita.Enabled=false;
					menuHistoricoVisitas.Enabled=false;
					menuPrecosConcorrencia.Enabled=false;
					menuObsGeral.Enabled=false;
					menuObsLinha.Enabled=false;
					menuDataEntrega.Enabled=false;
					menuEliminarEncomenda.Enabled=false;
					menuTotaisEncomenda.Enabled=false;
					menuImprimirEncomenda.Enabled=false;

					Cursor.Current = Cursors.WaitCursor;
					// The product sheet is given the current client before loading, and also
					// receives the connection, client code and last clicked quantity.
					m_produto.Cliente_c = m_cliente;
					
					m_produto.LoadProduto( lastprodutoclicked );
					m_produto.ShowFicha(gridProduto,conn,lblCodigoCliente.Text,lastprodutoquantclicked);
					Cursor.Current = Cursors.Default;

				}
			}
			catch{}

        	System.GC.Collect();

        }

		/// <summary>
		/// Commits a typed quantity from the catalogue grid: it is rounded to the configured
		/// decimals, a negative value becomes 0 and anything over 2147483647 is capped with a
		/// warning, e.g. -3 is saved as 0. The grid is only rewritten when a value is clamped.
		/// </summary>
		private void gridProdutos_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
		
			m_gridprodutosedit=false;
			
			string codigo = m_gridProdutos.GetValorColuna("codigo",e.Row).ToString();
			
			Double quantidade = Convert.ToDouble(m_gridProdutos.GetValorColuna("quantidade",e.Row));
			quantidade = MainMod.ArredondaVal( quantidade, MainMod.Config_DecimaisQuantidade );
			if (quantidade <0)
			{
				quantidade=0;
				m_gridProdutos.SetValorColuna("quantidade", quantidade, e.Row);
			}
		
			if (quantidade>2147483647)
			{
				MessageBox.Show("Quantidade Inválida!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				quantidade = 2147483647;
				m_gridProdutos.SetValorColuna("quantidade", quantidade, e.Row);
			}

            ActualizaEncomenda(lblCodigoCliente.Text,codigo,quantidade);
		}

		/// <summary>
		/// Deletes all unsent lines of the current client after confirmation (No is the default
		/// button), reloads the order grid and zeroes every catalogue quantity. Sent lines are
		/// kept.
		/// </summary>
		private void cmdEliminaEncomenda_Click(object sender, System.EventArgs e)
		{
			// More than one row means at least one order line below the header.
			if (gridEncomenda.Rows.Count > 1)
			{
				DialogResult dr = MessageBox.Show("Confirma a ELIMINAÇÃO desta encomenda!",
					"ELIMINAR",MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
	
				if (dr == DialogResult.Yes)
				{
					
					SqlCeCommand cmd = new SqlCeCommand();
					cmd.CommandText = "delete Movimentos Where enviadoecn='N' and Cliente=@cliente ";
					cmd.Connection = conn;
					cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=lblCodigoCliente.Text;
					cmd.ExecuteNonQuery();
			        CarregaEncomenda(lblCodigoCliente.Text);
			        cmd.Dispose();
			
					foreach(C1.Win.C1FlexGrid.Row row in gridProdutos.Rows)
					{
						if (row.Index>0)
						{
							m_gridProdutos.SetValorColuna("quantidade",0,row.Index);
						}
					}
			        
			        
				}
			}
		}

		/// <summary>
		/// Acts on a click in the order grid by column. Rows already sent are refused for every
		/// column. Notes, quantity, the +, - and Un cells and the delivery date follow the
		/// catalogue grid's rules; price and discounts become editable only when configured and the
		/// row is not a promotion.
		/// </summary>
		private void gridEncomenda_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
			C1.Win.C1FlexGrid.HitTestInfo hit = gridEncomenda.HitTest(e.X,e.Y);
			
			C1.Win.C1FlexGrid.HitTestTypeEnum  tipo = hit.Type;
			if ( tipo == C1.Win.C1FlexGrid.HitTestTypeEnum.Cell )
			{
				C1.Win.C1FlexGrid.Column c = gridEncomenda.Cols[hit.Column];

				// The order grid keeps the product code in the column "produto", not "codigo" as
				// in the catalogue grid.
				string codigo = m_gridEncomenda.GetValorColuna("produto",hit.Row).ToString();
				lastprodutoclicked=codigo;

				string descricao = m_gridEncomenda.GetValorColuna("descricao",hit.Row).ToString();
				
				string enviadoECN = m_gridEncomenda.GetValorColuna("enviadoecn",hit.Row).ToString();
				
				string promo = m_gridEncomenda.GetValorColuna("promo",hit.Row).ToString();
				
				
				if (enviadoECN=="S")
				{
				
					DialogResult dr = MessageBox.Show("Não pode alterar registos já enviados",
                    	                              "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					return;
				}
				
				// Observações
				
				if ( c.Name.ToLower() == "obs" ) 
				{
						
					if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
    				{
    					MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
    					return;
    				}
    			
    				if (lblCodigoCliente.Text.Length==0)
					{
						MessageBox.Show("Não definiu o cliente!",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
					}

					string s1="";
	                s1 = m_gridEncomenda.GetValorColuna("obs",hit.Row).ToString();


	                formObservacoes s = new formObservacoes("L", s1 , string.Format("Obs. ({0})",descricao) );
					DialogResult dr = s.ShowDialog();
					s1 = s.Observacao;
					s.Close();
					s.Dispose();

	                if (dr == DialogResult.OK)
	                {
				        ActualizaOBSEncomenda(lblCodigoCliente.Text,codigo,s1);
					    gridEncomenda.SetData(hit.Row,hit.Column,s1);
					    SincronizaGrids();
	                }

				}
				
				if ( c.Name.ToLower() == "quantidade" ) 
				{
						
					if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
    				{
    					MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
    					return;
    				}
    			
    				if (lblCodigoCliente.Text.Length==0)
					{
						MessageBox.Show("Não definiu o cliente!",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
					}

					
					// The cell to edit is given explicitly, since the clicked cell may not yet be
					// the grid's current one.
					gridEncomenda.StartEditing(hit.Row,hit.Column);
					m_gridencomendaedit=true;
				}
				
				// Promotion rows keep their discounts; gridEncomenda_BeforeEdit enforces the same
				// rule for edits started any other way.
				if (MainMod.Config_AlteraDescontos == "S" && promo!="S")
				{
					if ( c.Name.ToLower() == "desconto1" || c.Name.ToLower() == "desconto2" || c.Name.ToLower() == "desconto3" )
					{
						if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
						{
							MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
			                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							tabControl1.SelectedIndex=2;
							return;
						}
						
						if (lblCodigoCliente.Text.Length==0)
						{
							MessageBox.Show("Não definiu o cliente!",
			                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							tabControl1.SelectedIndex=2;
							return;
						}
						
						gridEncomenda.StartEditing(hit.Row,hit.Column);
						m_gridencomendaedit=true;
					}
				}

				if (MainMod.Config_AlteraPrecos == "S" && promo!="S")
				{
					if ( c.Name.ToLower() == "preco" )
					{
						if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
						{
							MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
			                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							tabControl1.SelectedIndex=2;
							return;
						}
						
						if (lblCodigoCliente.Text.Length==0)
						{
							MessageBox.Show("Não definiu o cliente!",
			                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							tabControl1.SelectedIndex=2;
							return;
						}
						
						gridEncomenda.StartEditing(hit.Row,hit.Column);
						m_gridencomendaedit=true;
					}
				}

				if ( c.Name.ToLower() == "mais" ) 
				{
						
					if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
					{
						MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
					}
					
					if (lblCodigoCliente.Text.Length==0)
					{
						MessageBox.Show("Não definiu o cliente!",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
					}
					
					Double q;
					q = Convert.ToDouble(m_gridEncomenda.GetValorColuna("quantidade",hit.Row));
					q++;
					m_gridEncomenda.SetValorColuna("quantidade", q , hit.Row);
					ActualizaEncomenda(lblCodigoCliente.Text,codigo,q);
					// Each change in this grid is copied back to the catalogue grid so both show
					// the same quantity.
					SincronizaGrids();
				}
				
				if ( c.Name.ToLower() == "menos" ) 
				{
						
					if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
    				{
    					MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
    				}
    				
					if (lblCodigoCliente.Text.Length==0)
					{
						MessageBox.Show("Não definiu o cliente!",
		                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						tabControl1.SelectedIndex=2;
						return;
					}
					
					Double q;
					q = Convert.ToDouble(m_gridEncomenda.GetValorColuna("quantidade",hit.Row));
					try
					{
						if (q>0)
						{
							q--;
							m_gridEncomenda.SetValorColuna("quantidade", q , hit.Row);
							ActualizaEncomenda(lblCodigoCliente.Text,codigo,q);
							SincronizaGrids();
						}
					}catch{}
				}
				
				if ( c.Name.ToLower() == "unidade" ) 
				{
					
					
					Double q;
					q = Convert.ToDouble(m_gridEncomenda.GetValorColuna("quantidade",hit.Row));
					if (q==0)
					{
						return;
					}

	    			// Same unit cycle as in the catalogue grid, working from the position stored
	    			// on the order row.
	    			int pos = MainMod.drint( m_gridEncomenda.GetValorColuna("Unidadepos",hit.Row) );
	    			string uta = m_gridEncomenda.GetValorColuna("Unidade",hit.Row).ToString().Trim();
	    			if (uta.Length==0) pos=-1;
	    			pos++;
	    			
	    			String str="";
	    			if ( m_listaunidades.Count> pos)
	    			{
		    			str  = m_listaunidades[pos];
		    			m_gridEncomenda.SetValorColuna("Unidade", str ,hit.Row);
		    			m_gridEncomenda.SetValorColuna("UnidadePos", pos ,hit.Row);
	    			}else{
	    				str="";
		    			pos=-1;
		    			m_gridEncomenda.SetValorColuna("Unidade", str ,hit.Row);
		    			m_gridEncomenda.SetValorColuna("UnidadePos", pos ,hit.Row);
	    			}
					ActualizaUNIEncomenda(lblCodigoCliente.Text,codigo,pos,str);
					SincronizaGrids();

				}
				
				// Delivery dates are changed through a dialog rather than in the cell.
				if ( c.Name.ToLower() == "dataentrega" ) 
				{
						
					ActDatasEntrega(hit.Row, descricao, codigo);
					
				}
			}
			
		}

		/// <summary>
		/// Opens the delivery-date dialog for one order row and applies the chosen scope: this
		/// product, rows without a date, or all unsent rows. Rows with zero quantity are ignored.
		/// After saving, the order is reloaded and the same row index is selected again.
		/// </summary>
		private void ActDatasEntrega(int r, string descricao, string produto )
		{
			
			// The row is made current first, so the -1 lookups below read this row.
			gridEncomenda.RowSel=r;
			gridEncomenda.Row=r;
					
			Double q;
			q = Convert.ToDouble( m_gridEncomenda.GetValorColuna("quantidade",r) );
			if (q==0)
			{
				return;
			}
			
			string dte;
			dte = m_gridEncomenda.GetValorColuna("dataentrega",-1).ToString();
			
			// Kept so the selection can be restored after CarregaEncomenda rebuilds the grid.
			int row_corr = gridEncomenda.RowSel;
			
			formEncomendasEntrega s = new formEncomendasEntrega(descricao,m_cliente.Descricao,dte);
			DialogResult dr = s.ShowDialog();
            if (dr == DialogResult.OK)
            {
            	
				DateTime dataentrega = s.edatData.SelectionStart;
            	
            	if ( s.radio1Item.Checked == true)
                {
		            ActualizaDataEntregaEncomenda(lblCodigoCliente.Text,produto,dataentrega, "1");
                }else if ( s.radioSemData.Checked == true)
                {
		            ActualizaDataEntregaEncomenda(lblCodigoCliente.Text,produto,dataentrega, "V");
                }else if ( s.radioTodos.Checked == true)
                {
		            ActualizaDataEntregaEncomenda(lblCodigoCliente.Text,produto,dataentrega, "T");
                }
            	
            	CarregaEncomenda( lblCodigoCliente.Text );
            	
				gridEncomenda.Row=row_corr;
				gridEncomenda.RowSel=row_corr;
            }
			s.Close();
			s.Dispose();
		    SincronizaGrids();
		}
		
		/// <summary>
		/// Validates a finished edit of quantity, price or discount and saves the whole line.
		/// Quantity is rounded and clamped to 0..2147483647, price is rounded and capped, and each
		/// discount outside 0..100 is reset to 0 with a message, e.g. 120 becomes 0. The discounts
		/// are always written back rounded.
		/// </summary>
		private void gridEncomenda_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			
			string produto = m_gridEncomenda.GetValorColuna("produto",e.Row).ToString();
			
			Double quantidade = Convert.ToDouble(m_gridEncomenda.GetValorColuna("quantidade",e.Row));
			Double preco = Convert.ToDouble(m_gridEncomenda.GetValorColuna("preco",e.Row));
			Double desconto1 = Convert.ToDouble(m_gridEncomenda.GetValorColuna("desconto1",e.Row));
			Double desconto2 = Convert.ToDouble(m_gridEncomenda.GetValorColuna("desconto2",e.Row));
			Double desconto3 = Convert.ToDouble(m_gridEncomenda.GetValorColuna("desconto3",e.Row));
			
			quantidade = MainMod.ArredondaVal( quantidade, MainMod.Config_DecimaisQuantidade );
			if (quantidade <0)
			{
				quantidade=0;
				m_gridEncomenda.SetValorColuna("quantidade", quantidade, e.Row);
			}
			
			if (quantidade>2147483647)
			{
				MessageBox.Show("Quantidade Inválida!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				quantidade = 2147483647;
				m_gridEncomenda.SetValorColuna("quantidade", quantidade, e.Row);
			}

			preco = MainMod.ArredondaVal( preco, MainMod.Config_DecimaisPreco );
			if (preco>2147483647)
			{
				MessageBox.Show("Preço Inválido!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				preco = 2147483647;
				m_gridEncomenda.SetValorColuna("preco", preco, e.Row);
			}

			desconto1 = MainMod.ArredondaVal( desconto1, MainMod.Config_DecimaisGeral );
			if (desconto1 >100 || desconto1 <0 )
			{
				MessageBox.Show("Desconto 1 Inválido!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				desconto1 = 0;
			}
			m_gridEncomenda.SetValorColuna("desconto1", desconto1, e.Row);

			desconto2 = MainMod.ArredondaVal( desconto2, MainMod.Config_DecimaisGeral );
			if (desconto2 >100 || desconto2 <0 )
			{
				MessageBox.Show("Desconto 2 Inválido!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				desconto2 = 0;
			}
			m_gridEncomenda.SetValorColuna("desconto2", desconto2, e.Row);
			

			desconto3 = MainMod.ArredondaVal( desconto3, MainMod.Config_DecimaisGeral );
			if (desconto3 >100 || desconto3 <0 )
			{
				MessageBox.Show("Desconto 3 Inválido!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				desconto3 = 0;
			}
			m_gridEncomenda.SetValorColuna("desconto3", desconto3, e.Row);
			
            // The update matches on client and product, so it changes the client's unsent line for
            // that product.
            ActualizaEncomendaManual(lblCodigoCliente.Text,produto,quantidade,preco,desconto1,desconto2,desconto3);
            SincronizaGrids();
            m_gridencomendaedit=false;
		}
		
		/// <summary>
		/// Rebuilds the catalogue quantities from the order grid in two passes: every product row
		/// is zeroed (and promotion rows have their shown prices blanked), then each unsent order
		/// row copies its quantity, unit, position and note onto the product row that Procura finds
		/// by code. Products not in the catalogue grid are skipped, and any exception ends the pass
		/// where it is.
		/// </summary>
		private void SincronizaGrids()
		{
			try
			{
			// Limpa as quantidades dos produtos
				foreach(C1.Win.C1FlexGrid.Row row in gridProdutos.Rows)
				{
					if (row.Index>0)
					{
						m_gridProdutos.SetValorColuna("quantidade",0,row.Index);
						
						string p = m_gridProdutos.GetValorColuna("promo",row.Index).ToString();
						
						if (p.Length>0)
						{
							row.StyleNew.BackColor=Color.Green;
							row.StyleNew.ForeColor=Color.Yellow;

							// Apaga preços, para executar procedimentos de primeira linha,
							// Obter informações de primeira mão
							// Não terá efeiito se o cleinte tb tiver promoção

							m_gridProdutos.SetValorColuna("preco",0,row.Index);
							m_gridProdutos.SetValorColuna("desconto1",0,row.Index);
							m_gridProdutos.SetValorColuna("desconto2",0,row.Index);
							m_gridProdutos.SetValorColuna("desconto3",0,row.Index);
							m_gridProdutos.SetValorColuna("PrecoImposto",0,row.Index);
						}
					}
				}

			// 	actualiza quanitdades conforme a tabela da encomenda
			foreach(C1.Win.C1FlexGrid.Row row in gridEncomenda.Rows)
				{
					if (row.Index>0)
					{
						Double quantidade = Convert.ToDouble(m_gridEncomenda.GetValorColuna("quantidade",row.Index));
						string unidade = m_gridEncomenda.GetValorColuna("unidade",row.Index).ToString();
						int unidadepos = MainMod.drint( m_gridEncomenda.GetValorColuna("unidadepos",row.Index) );
						string obs = m_gridEncomenda.GetValorColuna("obs",row.Index).ToString();

						string nen = m_gridEncomenda.GetValorColuna("enviadoecn",row.Index).ToString();
						if (nen=="N")
						{
							if (quantidade<0)
							{
								quantidade=0;
							}
						
							string prod = m_gridEncomenda.GetValorColuna("produto",row.Index).ToString();
							int rr = m_gridProdutos.Procura(prod, "codigo")	;
							// Only a positive row counts as found, since row 0 is the header.
							if (rr>0)
							{
								m_gridProdutos.SetValorColuna("quantidade",quantidade,rr);
								m_gridProdutos.SetValorColuna("unidade",unidade,rr);
								m_gridProdutos.SetValorColuna("unidadepos",unidadepos,rr);
								m_gridProdutos.SetValorColuna("obs",obs,rr);
							}
						}
					}
				}
			}
			catch
			{
			
			}
		}
		
		/// <summary>
		/// Commits an open quantity edit when the catalogue grid loses focus, then reloads the
		/// order grid so it shows the change.
		/// </summary>
		private void gridProdutos_LostFocus(object sender, System.EventArgs e)
		{
		    if (m_gridprodutosedit)
				gridProdutos.FinishEditing();
		    
		    if (lblCodigoCliente.Text.Length>0)
		    	CarregaEncomenda(lblCodigoCliente.Text);
		}

		/// <summary>
		/// Remembers the current catalogue row for the Produto tab and the product statement;
		/// failures, such as an empty grid, are ignored.
		/// </summary>
		private void gridProdutos_Click(object sender, System.EventArgs e)
		{
			try
			{
				lastprodutoclicked =  m_gridProdutos.GetValorColuna("codigo",-1).ToString();
				lastprodutodescricaoclicked = m_gridProdutos.GetValorColuna("descricao",-1).ToString();
				lastprodutoquantclicked = Convert.ToDouble(m_gridProdutos.GetValorColuna("quantidade",-1));
			}
			catch{}
		}
		
		private void gridEncomenda_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only a grid with at least one line below the header updates the remembered
				// product.
				if (gridEncomenda.Rows.Count > 1)
				{
					lastprodutoclicked =  m_gridEncomenda.GetValorColuna("produto",-1).ToString();
					lastprodutodescricaoclicked = m_gridEncomenda.GetValorColuna("descricao",-1).ToString();
					lastprodutoquantclicked = Convert.ToDouble(m_gridEncomenda.GetValorColuna("quantidade",-1));
				}
			}
			catch{}
		}

		private void menuExtratoCliente_Click(object sender, System.EventArgs e)
		{
			if (lblCodigoCliente.Text.Length == 0){
				MessageBox.Show("Tem que seleccionar o cliente para visualizar o extrato!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			    return;
			}
			// The statement gets the code and name from the labels and the balance from the loaded
			// client.
			formExtratoCliente fp = new formExtratoCliente(lblCodigoCliente.Text,lblNomeCliente.Text,m_cliente.Saldo );
			fp.ShowDialog();
			fp.Dispose();

		}
		
		private void gridEncomenda_LostFocus(object sender, System.EventArgs e)
		{
		    if (m_gridencomendaedit)
				gridEncomenda.FinishEditing();
		}

		/// <summary>
		/// Apostrophes typed in the search box are replaced with backticks before searching, so
		/// "d'agua" is searched as "d`agua".
		/// </summary>
		private void txtPesq_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			txtPesq.Text = txtPesq.Text.Replace('\'','`');
		}

		/// <summary>
		/// A click on the header of the "caption" column of the client sheet reopens the client
		/// search, so the client can be changed from this tab.
		/// </summary>
		private void gridCliente_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
			C1.Win.C1FlexGrid.HitTestInfo hit = gridCliente.HitTest(e.X,e.Y);
			
			C1.Win.C1FlexGrid.HitTestTypeEnum  tipo = hit.Type;
			if ( tipo == C1.Win.C1FlexGrid.HitTestTypeEnum.ColumnHeader )
			{
				C1.Win.C1FlexGrid.Column c = gridCliente.Cols[hit.Column];

				C1.Win.C1FlexGrid.Row r = gridCliente.Rows[hit.Row];

				if ( c.Name.ToLower() == "caption" ) 
				{
					butCliente_Click(new object(),new EventArgs());
				}
			}
		}

		/// <summary>
		/// In the product sheet, clicking a "caption" cell whose text is exactly "BÓNUS" opens the
		/// bonus levels of the loaded product for the current client.
		/// </summary>
		private void gridProduto_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			
			C1.Win.C1FlexGrid.HitTestInfo hit = gridProduto.HitTest(e.X,e.Y);
			
			C1.Win.C1FlexGrid.HitTestTypeEnum  tipo = hit.Type;
			if ( tipo == C1.Win.C1FlexGrid.HitTestTypeEnum.Cell )
			{
				C1.Win.C1FlexGrid.Column c = gridProduto.Cols[hit.Column];

				C1.Win.C1FlexGrid.Row r = gridProduto.Rows[hit.Row];

				if ( c.Name.ToLower() == "caption" ) 
				{
					string t = gridProduto.GetData(hit.Row,hit.Column).ToString();
					if (t == "BÓNUS")
					{
						formBonusPatamares fpa = new formBonusPatamares(m_produto.CodigoBonus ,lblCodigoCliente.Text, lblNomeCliente.Text, m_produto.Codigo, m_produto.Descricao);
               		    fpa.ShowDialog();
                   		fpa.Dispose();
					}
				}
			}
		}
		
		private void menuExtratoProduto_Click(object sender, System.EventArgs e)
		{
			if (lblCodigoCliente.Text.Length == 0){
				MessageBox.Show("Tem que seleccionar o cliente para visualizar o extrato!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			    return;
			}
			formExtratoProduto fp = new formExtratoProduto(lblCodigoCliente.Text,lblNomeCliente.Text,this.lastprodutoclicked,this.lastprodutodescricaoclicked );
			fp.ShowDialog();
			fp.Dispose();

		}

		/// <summary>
		/// The menu item runs the same confirmed delete as the delete command.
		/// </summary>
		private void menuEliminarEncomenda_Click(object sender, System.EventArgs e)
		{
			cmdEliminaEncomenda_Click(new object(),new EventArgs());
		}

		private void gridProdutos_BeforeSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		private void gridProdutos_AfterSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
		{
			CheckPromosProdutos();
			Cursor.Current = Cursors.Default;
		}

		private void gridEncomenda_BeforeSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		/// <summary>
		/// Edits the general note of the client's unsent order. The current text is read from the
		/// first unsent row; with no unsent row the menu does nothing. On OK the note is written to
		/// every unsent row.
		/// </summary>
		private void menuObsGeral_Click(object sender, System.EventArgs e)
		{
			if (gridEncomenda.Rows.Count > 1)
			{
				
				bool erro = false;
		        SqlCeCommand cmd = new SqlCeCommand();
				cmd.Connection=conn;
				cmd.CommandText="Select ObsGeral from Movimentos where cliente=@cliente and enviadoECN='N'" ;
				cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=lblCodigoCliente.Text ;
		        SqlCeDataReader dr = cmd.ExecuteReader();
		        string s="";
		        if( dr.Read() ) 
		        {
		        	s= dr["obsgeral"].ToString() ;
		        }else{
		        	erro = true;
		        }
		        dr.Close();
		        dr.Dispose();
		        cmd.Dispose();
				if (erro==true) return;
				
				formObservacoes s1 = new formObservacoes("G", s , string.Format("Obs. ({0})",lblNomeCliente.Text) );
				DialogResult dr1 = s1.ShowDialog();
				s = s1.Observacao;
				s1.Close();
				s1.Dispose();

	            if (dr1 == DialogResult.OK)
	            {
				    ActualizaOBSGERALEncomenda(lblCodigoCliente.Text,s);
	            }

			}

		}

		/// <summary>
		/// Edits the line note of the current row in whichever grid the active tab shows: the
		/// product code comes from "codigo" in the catalogue and "produto" in the order grid. Only
		/// the order grid carries the sent flag, so the sent check applies there alone.
		/// </summary>
		private void menuObsLinha_Click(object sender, System.EventArgs e)
		{
			
			
			Browse m_g = m_gridEncomenda;
			String cod="";
			String descricao="";
			String en = "";
			
			if (tabControl1.SelectedIndex == 0)
			{
				m_g = m_gridProdutos;
				if (gridProdutos.Rows.Count > 1)
				{
					cod =  m_g.GetValorColuna("codigo",-1).ToString();
				}else{
					return;
				}
			}else if (tabControl1.SelectedIndex == 1)
			{
				m_g = m_gridEncomenda;
				if (gridEncomenda.Rows.Count > 1)
				{
					cod =  m_g.GetValorColuna("produto",-1).ToString();
					en = m_g.GetValorColuna("enviadoecn",-1).ToString();
				}else{
					return;
				}
			}
			
			descricao = m_g.GetValorColuna("descricao",-1).ToString();
			
			if (en == "S")
			{
				MessageBox.Show("Não pode alterar registos já enviados",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			    return;
			}
			
			else if (situacaocliente=="0" && MainMod.Config_MovimentaClientesBloqueados.ToUpper()=="N")
			{
				MessageBox.Show("Cliente Inactivo!\nNão pode efectuar encomendas.",
                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				tabControl1.SelectedIndex=2;
				return;
			}
			
			else if (lblCodigoCliente.Text.Length==0)
			{
				MessageBox.Show("Não definiu o cliente!",
                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				tabControl1.SelectedIndex=2;
				return;
			}

				string s1="";
                s1 = m_g.GetValorColuna("obs",-1).ToString();

                formObservacoes s = new formObservacoes("L", s1 , string.Format("Obs. ({0})",descricao) );
				DialogResult dr = s.ShowDialog();
				s1 = s.Observacao;
				s.Close();
				s.Dispose();

                if (dr == DialogResult.OK)
                {
		            // From the catalogue tab the update changes nothing when the product has no
		            // unsent line, though the grid cell still shows the new text.
		            ActualizaOBSEncomenda(lblCodigoCliente.Text,cod,s1);
				    m_g.SetValorColuna("obs",s1, -1);
					if (tabControl1.SelectedIndex==1)
					{
						SincronizaGrids();
					}
                }
    	}

		/// <summary>
		/// Toggles whether sent lines are listed and reloads the order at once.
		/// </summary>
		private void menuVerEnviadasECN_Click(object sender, System.EventArgs e)
		{
			menuVerEnviadasECN.Checked = !(menuVerEnviadasECN.Checked);
			CarregaEncomenda(lblCodigoCliente.Text);
		}

		/// <summary>
		/// Promotion rows allow only the quantity to be edited; any other column's edit is
		/// cancelled before it starts.
		/// </summary>
		private void gridEncomenda_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			
			string promo = m_gridEncomenda.GetValorColuna("promo",e.Row).ToString();
			C1.Win.C1FlexGrid.Column c = gridEncomenda.Cols[e.Col];
			
			if (promo=="S")
			{
				if ( c.Name.ToLower() != "quantidade" )
				{
					e.Cancel=true;
				}
			}
			

		}

		private void menuImprimirEncomenda_Click(object sender, System.EventArgs e)
		{
			ImprimeEmcomenda_MZ320(lblCodigoCliente.Text);
		}
		
		/// <summary>
		/// Prints the client's order on a serial printer: the port is set to 8 data bits, no parity
		/// and one stop bit, with the baud rate from configuration and a 5000 ms write timeout. All
		/// Movimentos rows of the client are read, sent or not; printing happens only when there is
		/// at least one row. Any failure closes the reader and port and shows one generic message.
		/// </summary>
		private void ImprimeEmcomenda_MZ320(string cliente)
		{
			SerialPort COM = new SerialPort();
			SqlCeDataReader dr = null;
			try
			{
				
				int linha=0;
				// Line width in characters; separators are this many '=' signs, and half of it
				// (23) splits the signature area into two blocks.
				int tamanhocoluna = 47;
				
				SqlCeCommand cmd = new SqlCeCommand();
				cmd.CommandText="Select Movimentos.*,Produtos.ValorImposto,Produtos.Descricao as produtoNome from Movimentos inner join produtos on produtos.codigo=movimentos.produto Where movimentos.cliente=@cliente";
				cmd.Connection=conn ;
				cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=cliente;

				COM.PortName = MainMod.printer_comport;
				COM.Parity = Parity.None;
				COM.StopBits = StopBits.One;
				COM.DataBits = 8;
				COM.BaudRate = MainMod.drint( MainMod.printer_comspeed ) ;
				COM.WriteTimeout = 5000 ;
				
				COM.Open();

				dr = cmd.ExecuteReader();
				if( dr.Read() )
				{
	        		// Cabecalho
	        		RS232Printer pm = new RS232Printer();
	        		
	        		pm.Init(tamanhocoluna);		// inicializa a impressora

	        		// Raw printer command strings are written straight to the port between the
	        		// buffered text blocks; their meaning is set by the printer.
	        		COM.Write("! U1 SETLP 7 1 48\r");
					pm.L( linha , 0 ,  MainMod.EmpresaCab1);
					pm.SendToPrinter(COM);
					COM.Write("! U1 SETLP 7 0 24 ");
					COM.Write("! U1 SETLF 2 ");
          			if ( MainMod.EmpresaCab2.Length>0)
            		{
            			linha++;
                		pm.L( linha , 2 , MainMod.EmpresaCab2 );
            		}
          			if ( MainMod.EmpresaCab3.Length>0)
            		{
            			linha++;
                		pm.L( linha , 2 , MainMod.EmpresaCab3 );
            		}
          			if ( MainMod.EmpresaCab4.Length>0)
            		{
            			linha++;
                		pm.L( linha , 2 , MainMod.EmpresaCab4 );
            		}
          			if ( MainMod.EmpresaCab5.Length>0)
            		{
            			linha++;
                		pm.L( linha , 2 , MainMod.EmpresaCab5 );
            		}
          			if ( MainMod.EmpresaCab6.Length>0)
            		{
            			linha++;
                		pm.L( linha , 2 , MainMod.EmpresaCab6 );
            		}
          			if ( MainMod.EmpresaCab7.Length>0)
            		{
            			linha++;
                		pm.L( linha , 2 , MainMod.EmpresaCab7 );
            		}

            		
            		linha++;
            		linha++;
            		pm.L( linha ,2 , m_cliente.Deferencia );
            		linha++;
            		pm.L( linha ,2 , m_cliente.Descricao );
            		linha++;
            		pm.L( linha ,2 , m_cliente.Morada );
            		linha++;
            		pm.L( linha ,2 , m_cliente.Localidade );
            		linha++;
            		pm.L( linha ,2 , m_cliente.CodigoPostal );

            		linha++;
            		linha++;
					// The order date printed in the header is taken from the first row read.
					DateTime d = Convert.ToDateTime(dr["data"]);
            		pm.L( linha , 2 ,string.Format("Data da Encomenda :{0}\r",d.ToString("dd-MM-yyyy")));
					pm.SendToPrinter(COM);

					
					// The line counter restarts after each send, so line numbers are relative to
					// the block being built.
					linha=0;
            		// Fim Cabecalho
					COM.Write("! U1 SETBOLD 2\r");

            		pm.C( linha,0, tamanhocoluna ,string.Format("<< NOTA DE ENCOMENDA >> (Vend:{0})",MainMod.Vendedor));
            		linha++;
            		pm.L( linha,0,new string('=',tamanhocoluna));
            		linha++;
            		// The configuration value 0 gives a short layout with description and
            		// quantity; any other value gives product, quantity, price with tax and
            		// discounts.
            		if (MainMod.ImprimePrecoDescontoEncomenda==0)
            		{
	            		pm.L( linha ,0, "Descrição");
	            		pm.R( linha ,tamanhocoluna , "Qty");
            		}else{
	            		pm.L( linha ,0, "Produto");
	            		pm.R( linha ,tamanhocoluna-20 , "Qty");
	            		pm.R( linha ,tamanhocoluna-10, "Preço");
	            		pm.R( linha ,tamanhocoluna , "Descontos");
            		}
            		linha++;
            		pm.L( linha,0,new string('=',tamanhocoluna));
					pm.SendToPrinter(COM);
					COM.Write("! U1 SETBOLD 0");
            		linha=0;
					do 
					{
						Double quantidade = MainMod.drdouble(dr["quantidade"]);
            			Double desconto1= MainMod.drdouble( dr["desconto1"] );
            			Double desconto2= MainMod.drdouble( dr["desconto2"] );
            			Double desconto3=MainMod.drdouble( dr["desconto3"] );
            			Double im = MainMod.drdouble( dr["ValorImposto"] );
            			// Price shown is the stored price plus the product's tax value, the same
            			// sum CarregaEncomenda shows as PrecoImposto.
            			Double pp = MainMod.drdouble( dr["preco"] )+im;
	            		
						// Zero-quantity lines are read but not printed.
						if (quantidade > 0)
            			{
	            			if (MainMod.ImprimePrecoDescontoEncomenda==0)
            				{
		            			string s1 = dr["produtonome"].ToString();
		            			// In the short layout names longer than 30 characters are cut to
		            			// their first 30.
		            			if (s1.Length> 30)
		            			{
            						pm.L( linha ,0, s1.Substring(0,30) );
		            			}else{
            						pm.L( linha ,0, s1 );
		            			}
	            				pm.R( linha ,tamanhocoluna , quantidade.ToString(MainMod.Config_Format_DecimaisQuantidade).Trim());
            				}else{
	            				pm.L( linha ,0, string.Format("{0}", dr["produtonome"]));
	            				linha++;
	            				pm.R( linha ,tamanhocoluna-20 , quantidade.ToString(MainMod.Config_Format_DecimaisQuantidade));
	            				pm.R( linha ,tamanhocoluna-10, pp.ToString(MainMod.Config_Format_DecimaisPreco));
	            				// The three discounts are printed joined by plus signs, e.g. 5, 2
	            				// and 0 print as "5+2+0".
	            				string s2 = string.Format("{0}+{1}+{2}",desconto1,desconto2,desconto3);
	            				pm.R( linha ,tamanhocoluna , s2);
            				}

	            			linha++;
	            		}
            		}while (dr.Read());
            		dr.Close();
					pm.SendToPrinter(COM);
            		linha=0;
            		pm.L( linha,0,new string('=',tamanhocoluna));
					pm.SendToPrinter(COM);

					if (MainMod.ImprimeTotaisEncomenda == 1)
					{
						Double pretodoc=0;
						Double iva=0;
            			Double dd=0;
            			Double mercadorias=0;
						// Totals are computed by MainMod for the loaded client and returned
						// through the ref arguments.
						MainMod.CalculaTotaisEncomenda(m_cliente.Codigo,ref mercadorias,ref iva,ref dd,ref pretodoc);
						
						pm.L( linha,10, string.Format("Total Incidência :"));
						pm.R( linha ,tamanhocoluna , mercadorias.ToString(MainMod.Config_Format_DecimaisGeral).Trim() );
						linha++;
						pm.L( linha,10, string.Format("Total Descontos :"));
						pm.R( linha ,tamanhocoluna , dd.ToString(MainMod.Config_Format_DecimaisGeral).Trim() );
						linha++;
						pm.L( linha,10, string.Format("Total Iva :"));
						pm.R( linha ,tamanhocoluna , iva.ToString(MainMod.Config_Format_DecimaisGeral).Trim() );
						linha++;
						pm.L( linha,10, string.Format("Total Documento :"));
						pm.R( linha ,tamanhocoluna , pretodoc.ToString(MainMod.Config_Format_DecimaisGeral).Trim() );
            		
						linha++;
						linha++;
					}else{
						linha++;
					}

            	
            		pm.C( linha ,0,tamanhocoluna/2 , "Vendedor" );
            		pm.C( linha ,tamanhocoluna/2, tamanhocoluna , "Cliente" );
            		linha++;
            		linha++;
            		linha++;

            		pm.C( linha ,0 , tamanhocoluna/2 , "_____________" );
            		pm.C( linha ,tamanhocoluna/2, tamanhocoluna , "_____________" );
            		linha++;
            		linha++;

            		pm.L( linha,0,		    "Processado por computador");
            		linha++;

            		pm.L( linha,0,			"* art.7 Dec. Lei 147/2003" );
            		linha++;

					pm.L( linha,0,"\r ");		
					
					pm.SendToPrinter(COM);

				}

				// With no rows nothing is printed, and the reader, command and port are still
				// released here.
				dr.Dispose();
				cmd.Dispose();

				COM.Close();
				COM.Dispose();

			}
			catch (System.Exception ex)
			{
				// The reader and the port are closed so the next print can open the port again.
				if (dr != null)
					dr.Close();
				COM.Close();
				// The same message is shown whatever failed, from opening the port to a write
				// timeout.
				MessageBox.Show(string.Format("Ocorreu um erro ao tentar imprimir o documento!"),
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Moves focus to the control of the search page just selected so the user can type or pick
		/// at once.
		/// </summary>
		private void tabPesq_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
			if ( tabPesq.SelectedIndex==0)
			{
				txtPesq.Focus();
			}
			else if ( tabPesq.SelectedIndex==1)
			{
				listViewLetras.Focus();
			}else{
				listViewLetras1.Focus();
			}
			
		}
		
		private void radioCodigo_Click(object sender, System.EventArgs e)
		{
			txtPesq.Focus();
		}
		
		private void radioDescricao_Click(object sender, System.EventArgs e)
		{
			txtPesq.Focus();
		}

		private void formEncomendas_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
		}
		
		public void Show_Available_Memory_inMB()
		{
			// Obtains the current memory status
			MEMORYSTATUS ms=new MEMORYSTATUS ();
			GlobalMemoryStatus(ref ms);
		}

		/// <summary>
		/// Opens the delivery-date dialog for the current order row; errors, such as an empty grid,
		/// are ignored.
		/// </summary>
		private void menuDataEntrega_Click(object sender, System.EventArgs e)
		{
			try
			{
				string codigo = m_gridEncomenda.GetValorColuna("produto",-1).ToString();
				string descricao = m_gridEncomenda.GetValorColuna("descricao",-1).ToString();
				ActDatasEntrega(gridEncomenda.Row,descricao,codigo);
			}catch
			{}
			
		}

		/// <summary>
		/// Opens the competitor price form for the current catalogue row; fewer than two rows means
		/// only the header is present.
		/// </summary>
		private void menuPrecosConcorrencia_Click(object sender, System.EventArgs e)
		{
			if (gridProdutos.Rows.Count < 2)
			{
				MessageBox.Show(string.Format("Não tem nenhum produto seleccionado!"),
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
	            return;
			}
			
			Cursor.Current = Cursors.WaitCursor;
			string cod =  m_gridProdutos.GetValorColuna("codigo",-1).ToString();
			string desc =  m_gridProdutos.GetValorColuna("descricao",-1).ToString();

			formConcorrencia fc = new formConcorrencia(cod, desc);
			fc.ShowDialog();
			fc.Dispose();
		}

		/// <summary>
		/// Records a visit to the loaded client now. If one already exists today for this seller
		/// and client, the user is asked whether to add another; a final confirmation then inserts
		/// the visit with a new GUID and EnviadoECN 'N'. The menu is only enabled on the Cliente
		/// tab.
		/// </summary>
		private void menuRegistaVisita_Click(object sender, System.EventArgs e)
		{
        	SqlCeCommand cmd = new SqlCeCommand();
			cmd.Connection=conn;
			cmd.CommandText="Select count(*) from Visitas Where data=@data and vendedor=@vendedor and cliente=@cliente";
			cmd.Parameters.Add("@Vendedor",System.Data.SqlDbType.NChar,2).Value=MainMod.Vendedor;
			cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=m_cliente.Codigo.Trim();
			cmd.Parameters.Add("@data",System.Data.SqlDbType.NChar,10).Value=DateTime.Now.ToString("yyyy-MM-dd");
			int conta = (int) cmd.ExecuteScalar();
			
			if (conta>0)
			{
				DialogResult dr = MessageBox.Show("Já registou uma visita para este cliente hoje",
	                     "Continuar?",MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (dr == DialogResult.No)
				{
					return;
				}
			}
			
			string str=string.Format("Confirma o Registo da Visita a \n{0}\nem\n{1}",m_cliente.Descricao,DateTime.Now.ToString("dd-MM-yyyy HH:mm"));
			
			DialogResult dr1 = MessageBox.Show(str
	                     ,"Confirmação",MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			
			
			if (dr1 == DialogResult.Yes)
			{
				
				cmd = new SqlCeCommand();
				cmd.Connection=conn;
				cmd.CommandText="Insert into Visitas (Vendedor,Cliente,Data,Hora,Guid,EnviadoECN) VALUES (@Vendedor,@Cliente,@Data,@Hora,@Guid,@EnviadoECN) ";
				cmd.Parameters.Add("@Vendedor",System.Data.SqlDbType.NChar,2).Value=MainMod.Vendedor;
				cmd.Parameters.Add("@cliente",System.Data.SqlDbType.NChar,10).Value=m_cliente.Codigo.Trim();
				cmd.Parameters.Add("@data",System.Data.SqlDbType.NChar,10).Value=DateTime.Now.ToString("yyyy-MM-dd");
				cmd.Parameters.Add("@hora",System.Data.SqlDbType.NChar,5).Value=DateTime.Now.ToString("HH:mm");
				cmd.Parameters.Add("@Guid",System.Data.SqlDbType.NChar,40).Value=Guid.NewGuid().ToString();
				cmd.Parameters.Add("@EnviadoECN",System.Data.SqlDbType.NChar,1).Value="N";
				cmd.ExecuteNonQuery();
			}
		}


		private void menuHistoricoVisitas_Click(object sender, System.EventArgs e)
		{
			if (lblCodigoCliente.Text.Length == 0){
				MessageBox.Show("Tem que seleccionar o cliente para visualizar o histórico de visitas!",
	                     "Atenção",MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			    return;
			}
			formHistoricoVisitas fp = new formHistoricoVisitas(m_cliente);
			fp.ShowDialog();
			fp.Dispose();
		}
		
		/// <summary>
		/// Shows the totals MainMod computes for the loaded client's order.
		/// </summary>
		private void menuTotaisEncomenda_Click(object sender, System.EventArgs e)
		{
			Double pretodoc=0;
			Double iva=0;
            Double dd=0;
            Double mercadorias=0;
			MainMod.CalculaTotaisEncomenda(m_cliente.Codigo,ref mercadorias,ref iva,ref dd,ref pretodoc);
			formTotaisEncomenda fte = new formTotaisEncomenda(mercadorias,dd,iva,pretodoc);
			fte.ShowDialog();
			fte.Dispose();
		}

		/// <summary>
		/// Builds the picker list for group, family or subfamily from a separate connection opened
		/// and closed here. Each value becomes "key:label;" with the key being its first three
		/// characters, e.g. "Bebidas" gives "Beb:Bebidas;" and "Vi" gives "Vi:Vi;". Values sharing
		/// their first three characters get the same key. Any other type leaves the list empty.
		/// </summary>
		private void CarregaCombos(string TipoPesq)
		{
			
			SqlCeConnection conn = new SqlCeConnection( MainMod.ConnStrDB() );
			conn.Open();

			SqlCeCommand cmd = new SqlCeCommand();
			cmd.Connection=conn;
			StringBuilder sb = new StringBuilder();
			
			if ( TipoPesq.ToLower()=="grupo" )			
			{
				cmd.CommandText="Select distinct Grupo from Produtos order by Grupo ";
				SqlCeDataReader dr = cmd.ExecuteReader();
			    while( dr.Read() ) 
			    {
			        string s= dr["Grupo"].ToString().Trim() ;
			        sb.Append(string.Format("{0}:{1};",s.Substring(0,Math.Min(3,s.Length)),s));
			    }
			    dr.Close();
			    
			}else if ( TipoPesq.ToLower()=="familia" )	
			{	
				cmd.CommandText="Select distinct Familia from Produtos order by Familia ";
				SqlCeDataReader dr = cmd.ExecuteReader();
			    while( dr.Read() ) 
			    {
			        string s= dr["Familia"].ToString().Trim() ;
			        sb.Append(string.Format("{0}:{1};",s.Substring(0,Math.Min(3,s.Length)),s));
			    }
			    dr.Close();
			    
			}else if ( TipoPesq.ToLower()=="subfamilia" )			
			{	
				cmd.CommandText="Select distinct SubFamilia from Produtos order by SubFamilia ";
				SqlCeDataReader dr = cmd.ExecuteReader();
			    while( dr.Read() ) 
			    {
			        string s= dr["SubFamilia"].ToString().Trim() ;
			        sb.Append(string.Format("{0}:{1};",s.Substring(0,Math.Min(3,s.Length)),s));
			    }
			    dr.Close();
			    
			}
			conn.Close();
			
			try
			{
				// Errors raised while the picker takes the new list are ignored.
				eselConteudoPesq.Lista=sb.ToString();
			}
			catch(Exception ee)
			{
			}
			
		}

		private void eselConteudoPesq_onSelChange()
		{
		}

		private void menuInsScanner_Click(object sender, System.EventArgs e)
		{
			ShowFormScanner();
		}

		/// <summary>
		/// Opens the scanner entry dialog with the loaded client, or null when none is chosen yet,
		/// and the unit list. A Cancel result moves to the Encomenda tab, whose handler reloads the
		/// order.
		/// </summary>
		private void ShowFormScanner()
		{
			Cliente c=null;
			if (m_cliente.Codigo != null)
			{
				c = m_cliente;
			}
			formEncomendasInsScanner fc = new formEncomendasInsScanner(c,m_listaunidades);
			DialogResult dr = fc.ShowDialog();
			if (dr == DialogResult.Cancel)
			{
				tabControl1.SelectedIndex=1;
			}

			fc.Close();
			fc.Dispose();
		}

		/// <summary>
		/// Opens the new-product dialog and disposes it once closed.
		/// </summary>
		private void menuCriaProduto_Click(object sender, System.EventArgs e)
		{

			formProdutosIns fp = new formProdutosIns();
        	DialogResult dr = fp.ShowDialog();
        	fp.Close();
        	fp.Dispose();
		}

	}
}
