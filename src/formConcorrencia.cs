/*
 * Records competitor prices for one product in a local SQL Server Compact database, and lets the
 * user browse or delete past price records and the saved competitor and observation names. The
 * constructor wraps the three grids in Browse helpers, defines their columns and restores saved
 * column widths, then opens a single SqlCeConnection. Load calls LoadAll, which refills the two
 * combos and the three grids from that connection. Gravar validates the input, inserts the price
 * row and then adds the competitor and observation to their lookup tables before reloading.
 * Closing saves the grid widths and closes the connection, so every query must run between the
 * constructor and Closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe; 
using System.Data.Common;

using C1.Win.C1FlexGrid;
using MobileEnc;

namespace MobileEnc
{
	public class formConcorrencia : System.Windows.Forms.Form
	{

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuGravar;
        private System.Windows.Forms.MenuItem menuCancelar;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ComboBox comboConcorrente;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker edatData;
		private System.Windows.Forms.ComboBox comboObservacoes;
		private System.Windows.Forms.Label label3;
		private Valor evalPreco;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblProduto;
		private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button butEliminarHistorico;
		private C1.Win.C1FlexGrid.C1FlexGrid gridHistorico;
		private System.Windows.Forms.Button butEliminarConcorrente;
		private C1.Win.C1FlexGrid.C1FlexGrid gridConcorrentes;
		private System.Windows.Forms.Button butEliminarObservacoes;
		private C1.Win.C1FlexGrid.C1FlexGrid gridObservacoes;
		/// <summary>
		/// Shared by every load, insert and delete in the form: it is opened in the constructor and
		/// closed and disposed in formConcorrencia_Closing.
		/// </summary>
		private SqlCeConnection conn; 
        private Browse m_gridHistorico;
        private Browse m_gridObservacoes;
		private Browse m_gridConcorrentes;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Required method for Designer support -
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formConcorrencia));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuGravar = new System.Windows.Forms.MenuItem();
            this.menuCancelar = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lblProduto = new System.Windows.Forms.Label();
            this.comboObservacoes = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.evalPreco = new MobileEnc.Valor();
            this.label2 = new System.Windows.Forms.Label();
            this.comboConcorrente = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.edatData = new System.Windows.Forms.DateTimePicker();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.butEliminarConcorrente = new System.Windows.Forms.Button();
            this.gridConcorrentes = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.butEliminarObservacoes = new System.Windows.Forms.Button();
            this.gridObservacoes = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.butEliminarHistorico = new System.Windows.Forms.Button();
            this.gridHistorico = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage2.SuspendLayout();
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
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 265);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lblProduto);
            this.tabPage1.Controls.Add(this.comboObservacoes);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.evalPreco);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.comboConcorrente);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.edatData);
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(240, 242);
            this.tabPage1.Text = "Registar";
            // 
            // lblProduto
            // 
            this.lblProduto.BackColor = System.Drawing.SystemColors.Info;
            this.lblProduto.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblProduto.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblProduto.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblProduto.Location = new System.Drawing.Point(0, 0);
            this.lblProduto.Name = "lblProduto";
            this.lblProduto.Size = new System.Drawing.Size(240, 31);
            // 
            // comboObservacoes
            // 
            this.comboObservacoes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.comboObservacoes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboObservacoes.Location = new System.Drawing.Point(3, 168);
            this.comboObservacoes.Name = "comboObservacoes";
            this.comboObservacoes.Size = new System.Drawing.Size(232, 22);
            this.comboObservacoes.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 151);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Observações :";
            // 
            // evalPreco
            // 
            this.evalPreco.Decimais = 2;
            this.evalPreco.Location = new System.Drawing.Point(4, 124);
            this.evalPreco.Name = "evalPreco";
            this.evalPreco.Size = new System.Drawing.Size(92, 21);
            this.evalPreco.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 106);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "Preço :";
            // 
            // comboConcorrente
            // 
            this.comboConcorrente.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.comboConcorrente.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboConcorrente.Location = new System.Drawing.Point(4, 78);
            this.comboConcorrente.Name = "comboConcorrente";
            this.comboConcorrente.Size = new System.Drawing.Size(232, 22);
            this.comboConcorrente.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Concorrente :";
            // 
            // edatData
            // 
            this.edatData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.edatData.CustomFormat = "dddd, dd \'de\' MMMM yyyy";
            this.edatData.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.edatData.Location = new System.Drawing.Point(4, 34);
            this.edatData.Name = "edatData";
            this.edatData.Size = new System.Drawing.Size(231, 22);
            this.edatData.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.butEliminarConcorrente);
            this.tabPage3.Controls.Add(this.gridConcorrentes);
            this.tabPage3.Location = new System.Drawing.Point(0, 0);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(232, 239);
            this.tabPage3.Text = "Concorrentes";
            // 
            // butEliminarConcorrente
            // 
            this.butEliminarConcorrente.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.butEliminarConcorrente.Location = new System.Drawing.Point(0, 216);
            this.butEliminarConcorrente.Name = "butEliminarConcorrente";
            this.butEliminarConcorrente.Size = new System.Drawing.Size(232, 23);
            this.butEliminarConcorrente.TabIndex = 2;
            this.butEliminarConcorrente.Text = "Eliminar Concorrente";
            this.butEliminarConcorrente.Click += new System.EventHandler(this.butEliminarConcorrente_Click);
            // 
            // gridConcorrentes
            // 
            this.gridConcorrentes.Cols.Count = 1;
            this.gridConcorrentes.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridConcorrentes.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridConcorrentes.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridConcorrentes.Location = new System.Drawing.Point(0, 0);
            this.gridConcorrentes.Name = "gridConcorrentes";
            this.gridConcorrentes.Rows.Count = 1;
            this.gridConcorrentes.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridConcorrentes.Size = new System.Drawing.Size(232, 213);
            this.gridConcorrentes.StyleInfo = ((string)(resources.GetObject("gridConcorrentes.StyleInfo")));
            this.gridConcorrentes.SupportInfo = "XwAtAXIBFAEhAEYBsADBAHIAGwGEADABvAB6ANcADAFVAWwADQHPAIgA3gD/AA8BBQHNAO0AUwA+ACwBwQDvAEwA4QA=";
            this.gridConcorrentes.TabIndex = 1;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.butEliminarObservacoes);
            this.tabPage4.Controls.Add(this.gridObservacoes);
            this.tabPage4.Location = new System.Drawing.Point(0, 0);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(232, 239);
            this.tabPage4.Text = "Obs.";
            // 
            // butEliminarObservacoes
            // 
            this.butEliminarObservacoes.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.butEliminarObservacoes.Location = new System.Drawing.Point(0, 216);
            this.butEliminarObservacoes.Name = "butEliminarObservacoes";
            this.butEliminarObservacoes.Size = new System.Drawing.Size(232, 23);
            this.butEliminarObservacoes.TabIndex = 4;
            this.butEliminarObservacoes.Text = "Eliminar Observação";
            this.butEliminarObservacoes.Click += new System.EventHandler(this.butEliminarObservacoes_Click);
            // 
            // gridObservacoes
            // 
            this.gridObservacoes.Cols.Count = 1;
            this.gridObservacoes.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridObservacoes.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridObservacoes.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridObservacoes.Location = new System.Drawing.Point(0, 0);
            this.gridObservacoes.Name = "gridObservacoes";
            this.gridObservacoes.Rows.Count = 1;
            this.gridObservacoes.Size = new System.Drawing.Size(232, 213);
            this.gridObservacoes.StyleInfo = ((string)(resources.GetObject("gridObservacoes.StyleInfo")));
            this.gridObservacoes.SupportInfo = "uwB7AV8BXAF/AHsBlAABAa0AwgC8AJkAQwFDATABwgB8AEoBYQFIAa0A1QAtATsAeQBQAH4A5gB4AAUBCwHgABsB";
            this.gridObservacoes.TabIndex = 3;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.butEliminarHistorico);
            this.tabPage2.Controls.Add(this.gridHistorico);
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(232, 239);
            this.tabPage2.Text = "Histórico";
            // 
            // butEliminarHistorico
            // 
            this.butEliminarHistorico.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.butEliminarHistorico.Location = new System.Drawing.Point(0, 216);
            this.butEliminarHistorico.Name = "butEliminarHistorico";
            this.butEliminarHistorico.Size = new System.Drawing.Size(232, 23);
            this.butEliminarHistorico.TabIndex = 1;
            this.butEliminarHistorico.Text = "Eliminar Registo";
            this.butEliminarHistorico.Click += new System.EventHandler(this.butEliminarHistorico_Click);
            // 
            // gridHistorico
            // 
            this.gridHistorico.Cols.Count = 1;
            this.gridHistorico.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridHistorico.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridHistorico.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridHistorico.Location = new System.Drawing.Point(0, 0);
            this.gridHistorico.Name = "gridHistorico";
            this.gridHistorico.Rows.Count = 1;
            this.gridHistorico.Size = new System.Drawing.Size(232, 213);
            this.gridHistorico.StyleInfo = ((string)(resources.GetObject("gridHistorico.StyleInfo")));
            this.gridHistorico.SupportInfo = "IgEuAd4APwHZAEEB8gBIAZIAlwBjACAB0gCgAJ0AgQDUAIAAFQHrAKkA5gCcAIcAxgCyAFUASwAgAcoAlAA=";
            this.gridHistorico.TabIndex = 0;
            // 
            // formConcorrencia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "formConcorrencia";
            this.Text = "Preços Concorrência";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.formConcorrencia_Closing);
            this.Load += new System.EventHandler(this.formConcorrencia_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The code is written into every price row inserted by menuGravar_Click, while the
		/// description is only shown in lblProduto.
		/// </summary>
		private string m_produtocod="";
		private string m_produtodesc="";

        public formConcorrencia(string produtocod ,string produtodescricao)
		{

			InitializeComponent();
			m_produtocod=produtocod;
			m_produtodesc=produtodescricao;

			// The final column of each grid has an empty caption and holds numregisto, the key
			// that the delete handlers read back from the selected row.
			m_gridHistorico=new Browse(gridHistorico);
			m_gridHistorico.CriaColuna("Data","data","L",45,typeof(DateTime),"dd-MM-yyyy",true,true,false,"",false);
			m_gridHistorico.CriaColuna("Preço","preco","R",40,typeof(Double),MainMod.Config_Format_DecimaisPreco,true,true,false,"",false);
			m_gridHistorico.CriaColuna("Produto","produtod","L",80,typeof(String),"",false,true,false,"",false);
			m_gridHistorico.CriaColuna("Concorrente","concorrente","L",80,typeof(String),"",true,true,false,"",false);
			m_gridHistorico.CriaColuna("Observações","observa","L",80,typeof(String),"",true,true,false,"",false);
			m_gridHistorico.CriaColuna("Cód.Produto","produto","L",50,typeof(String),"",true,true,false,"",false);

			m_gridHistorico.CriaColuna("","numregisto","L",50,typeof(Int32),"",true,false,false,"",false);
			// The key string passed here must match the one used by SaveColsWidths in
			// formConcorrencia_Closing, or saved widths are never found again.
			m_gridHistorico.ReadColsWidths(MainMod.ConnStrDBConfig(),"gridconcorrenciahistorico");

			m_gridConcorrentes=new Browse(gridConcorrentes);
			m_gridConcorrentes.CriaColuna("Concorrente","concorrente","L",150,typeof(String),"",true,true,false,"",false);
			m_gridConcorrentes.CriaColuna("","numregisto","L",50,typeof(Int32),"",true,false,false,"",false);
			m_gridConcorrentes.ReadColsWidths(MainMod.ConnStrDBConfig(),"gridconcorrenciaConc");

			m_gridObservacoes=new Browse(gridObservacoes);
			m_gridObservacoes.CriaColuna("Observações","observa","L",150,typeof(String),"",true,true,false,"",false);
			m_gridObservacoes.CriaColuna("","numregisto","L",50,typeof(Int32),"",true,false,false,"",false);
			m_gridObservacoes.ReadColsWidths(MainMod.ConnStrDBConfig(),"gridconcorrenciaObs");

			lblProduto.Text=m_produtodesc;
			edatData.Value=System.DateTime.Now;
			// The editor's decimal places follow the configured price precision, and the price
			// starts at zero, which menuGravar_Click rejects until the user enters a value.
			evalPreco.Decimais=MainMod.Config_DecimaisPreco;
			evalPreco.Val=0;

			// The connection is opened here, before Load fires, because LoadAll runs its queries
			// on it immediately.
			conn=new SqlCeConnection(MainMod.ConnStrDB()); 
			conn.Open();  

		}

		private void formConcorrencia_Load(object sender, System.EventArgs e)
		{
			
			LoadAll();

			Cursor.Current = Cursors.Default;								

		}

		private void menuCancelar_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The three loads read separate tables and do not depend on one another, so their order
		/// only affects which grid fills first.
		/// </summary>
		private void LoadAll()
		{
			CarregaOBS();
			CarregaConcorrentes();
			CarregaHistorico();

		}

		private void CarregaOBS()
		{

			SqlCeCommand cmdselect = new SqlCeCommand();
			cmdselect.Connection = conn;
			cmdselect.CommandText="Select * from ConcorrenciaObs order by observa";
			SqlCeDataAdapter da = new SqlCeDataAdapter(cmdselect);

			DataTable dtauto=new DataTable();
            da.Fill(dtauto);  

			// carrega combo observações
			comboObservacoes.Items.Clear();
			// Each value is trimmed before going into the combo, so padded text from the table
			// shows as the user typed it.
			foreach (DataRow r in dtauto.Rows)
			{
				comboObservacoes.Items.Add(r["observa"].ToString().Trim());
			}


			m_gridObservacoes.Carrega(dtauto);

			da.Dispose();
			dtauto.Dispose();
			cmdselect.Dispose();

			// Row 0 is the grid's header row, so a count above 1 means there is at least one data
			// row and row 1 is the first record.
			if(gridObservacoes.Rows.Count>1)
			{
				m_gridObservacoes.SeleccionaItem(1);
			}


		}

		private void CarregaConcorrentes()
		{

			SqlCeCommand cmdselect = new SqlCeCommand();
			cmdselect.Connection = conn;
			cmdselect.CommandText="Select * from ConcorrenciaConc order by Concorrente";
			SqlCeDataAdapter da = new SqlCeDataAdapter(cmdselect);

			DataTable dtauto=new DataTable();
			da.Fill(dtauto);  

			// carrega combo concorrentes
			comboConcorrente.Items.Clear();
			foreach (DataRow r in dtauto.Rows)
			{
				comboConcorrente.Items.Add(r["concorrente"].ToString().Trim());
			}

			m_gridConcorrentes.Carrega(dtauto);

			da.Dispose();
			dtauto.Dispose();
			cmdselect.Dispose();


			if(gridConcorrentes.Rows.Count>1)
			{
				m_gridConcorrentes.SeleccionaItem(1);
			}



		}

		private void CarregaHistorico()
		{

			// carrega registos
			SqlCeCommand cmdselect = new SqlCeCommand();
			cmdselect.Connection = conn;
			// The inner join keeps only records whose product code exists in Produtos and supplies
			// its description as produtod. The query is not filtered by m_produtocod, so the
			// history shows records for all products.
			cmdselect.CommandText="Select  Concorrencia.*,Produtos.Descricao as produtod from Concorrencia inner join produtos on concorrencia.produto=produtos.codigo order by Concorrente";
			SqlCeDataAdapter da = new SqlCeDataAdapter(cmdselect);

			DataTable dtconc=new DataTable();
			da.Fill(dtconc);  

			m_gridHistorico.Carrega(dtconc);

			da.Dispose();
			dtconc.Dispose();
			cmdselect.Dispose();

			if(gridHistorico.Rows.Count>1)
			{
				m_gridHistorico.SeleccionaItem(1);
			}

		}

        private void formConcorrencia_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
			// Widths are saved under the same keys that the constructor reads.
			m_gridHistorico.SaveColsWidths(MainMod.ConnStrDBConfig(),"gridconcorrenciahistorico");
			m_gridConcorrentes.SaveColsWidths(MainMod.ConnStrDBConfig(),"gridconcorrenciaConc");
			m_gridObservacoes.SaveColsWidths(MainMod.ConnStrDBConfig(),"gridconcorrenciaObs");

			// No handler may query after this point, since all of them use conn.
			conn.Close();
			conn.Dispose();

		}

		private void menuGravar_Click(object sender, System.EventArgs e)
		{
			 
			// Both checks return before anything is written, so a rejected save leaves the
			// database and the form unchanged.
			if( evalPreco.Val==0)
			{
				MessageBox.Show(string.Format("Não pode gravar sem preço!"),"Atenção",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
				evalPreco.Focus();
				return;
			}

			if(comboConcorrente.Text.Length==0)
			{
				MessageBox.Show(string.Format("Não pode gravar sem concorrente!"),"Atenção",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
				comboConcorrente.Focus();
				return;
			}
			


			Cursor.Current = Cursors.WaitCursor;


			// insere preço
			SqlCeCommand cmdinsert= new SqlCeCommand();
			cmdinsert.Connection = conn;
			// Each row is marked 'N' in enviadoecn and gets a fresh Guid string, so identical
			// entries saved twice still produce distinct rows.
			cmdinsert.CommandText="insert into concorrencia (enviadoecn,data,produto,concorrente,preco,observa,guid) values ('N',@data,@produto,@concorrente,@preco,@observa,@guid)";
			// The date is stored as text in year-month-day form, which is exactly 10 characters
			// and fits the NChar 10 parameter.
			cmdinsert.Parameters.Add("@data",  System.Data.SqlDbType.NChar, 10).Value=edatData.Value.ToString("yyyy-MM-dd");
			cmdinsert.Parameters.Add("@produto",  System.Data.SqlDbType.NChar, 15 ).Value=m_produtocod;
			cmdinsert.Parameters.Add("@concorrente",  System.Data.SqlDbType.NChar, 50 ).Value=comboConcorrente.Text;
			cmdinsert.Parameters.Add("@observa",  System.Data.SqlDbType.NChar, 50 ).Value=comboObservacoes.Text;
			cmdinsert.Parameters.Add("@preco",  System.Data.SqlDbType.Money ).Value=evalPreco.Val;
			cmdinsert.Parameters.Add("@guid",  System.Data.SqlDbType.NChar, 40 ).Value=Guid.NewGuid().ToString();
			cmdinsert.ExecuteNonQuery();

			// insere observação
			try
			{
				// The command is reused with its parameters cleared. Any exception from this
				// insert, such as one raised when the table refuses a name it already holds, is
				// discarded, so the price row already written stays in place.
				cmdinsert.CommandText="Insert into ConcorrenciaObs (observa) values (@observa)";
				cmdinsert.Parameters.Clear();
				cmdinsert.Parameters.Add("@observa",  System.Data.SqlDbType.NChar, 50 ).Value=comboObservacoes.Text;
				cmdinsert.ExecuteNonQuery();
			}
			catch
			{}

			// insere concorrente
			try
			{
				// This works like the observation insert. A failure here is silently ignored and
				// does not undo the two earlier inserts.
				cmdinsert.CommandText="Insert into ConcorrenciaConc (concorrente) values (@concorrente)";
				cmdinsert.Parameters.Clear();
				cmdinsert.Parameters.Add("@concorrente",  System.Data.SqlDbType.NChar, 50 ).Value=comboConcorrente.Text; 
				cmdinsert.ExecuteNonQuery();
			}
			catch
			{}
			cmdinsert.Dispose();

			// limpa vars
			evalPreco.Val=0;
			comboConcorrente.Text="";
			comboObservacoes.Text="";

			LoadAll();

			comboConcorrente.Focus();

			Cursor.Current = Cursors.Default;								

		}

		private void butEliminarHistorico_Click(object sender, System.EventArgs e)
		{

			// Only the header row exists when the count is below 2, so there is nothing to delete.
			if(gridHistorico.Rows.Count < 2) return;

			DialogResult result=MessageBox.Show("Confirma a ELIMINAÇÃO deste registo!","ELIMINAR Preço",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
			if(result==DialogResult.Yes)
			{	
				// The key comes from the numregisto column of the grid's selected record and is
				// passed as a BigInt parameter.
				object numregisto=m_gridHistorico.GetValorColuna("numregisto",-1);
				
				SqlCeCommand cmddeletelin= new SqlCeCommand();
				cmddeletelin.Connection = conn;
				cmddeletelin.CommandText="delete from concorrencia where numregisto=@numregisto ";
				cmddeletelin.Parameters.Add("@numregisto",System.Data.SqlDbType.BigInt).Value = numregisto;
				cmddeletelin.ExecuteNonQuery();
				cmddeletelin.Dispose();
				
				// remolve a linha
				m_gridHistorico.EliminaLinha(gridHistorico.Row);
			}
		}

		private void butEliminarObservacoes_Click(object sender, System.EventArgs e)
		{

			if(gridObservacoes.Rows.Count < 2) return;

			DialogResult result=MessageBox.Show("Confirma a ELIMINAÇÃO deste registo!","ELIMINAR Preço",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
			if(result==DialogResult.Yes)
			{	
				object numregisto=m_gridObservacoes.GetValorColuna("numregisto",-1);
				
				SqlCeCommand cmddeletelin= new SqlCeCommand();
				cmddeletelin.Connection = conn;
				cmddeletelin.CommandText="delete from ConcorrenciaObs where numregisto=@numregisto ";
				cmddeletelin.Parameters.Add("@numregisto",System.Data.SqlDbType.BigInt).Value = numregisto;
				cmddeletelin.ExecuteNonQuery();
				cmddeletelin.Dispose();

				// After the grid row is removed, CarregaOBS reloads the table so the deleted
				// observation also disappears from comboObservacoes.
				m_gridObservacoes.EliminaLinha(gridObservacoes.Row);

				CarregaOBS();
			}
		}

		private void butEliminarConcorrente_Click(object sender, System.EventArgs e)
		{

			if(gridConcorrentes.Rows.Count < 2) return;

			DialogResult result=MessageBox.Show("Confirma a ELIMINAÇÃO deste registo!","ELIMINAR Preço",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
			if(result==DialogResult.Yes)
			{	
				object numregisto=m_gridConcorrentes.GetValorColuna("numregisto",-1);
				
				SqlCeCommand cmddeletelin= new SqlCeCommand();
				cmddeletelin.Connection = conn;
				cmddeletelin.CommandText="delete from ConcorrenciaConc where numregisto=@numregisto ";
				cmddeletelin.Parameters.Add("@numregisto",System.Data.SqlDbType.BigInt).Value = numregisto;
				cmddeletelin.ExecuteNonQuery();
				cmddeletelin.Dispose();

				m_gridConcorrentes.EliminaLinha(gridConcorrentes.Row);

				// The reload refreshes comboConcorrente in the same way. Existing price records
				// that name the deleted competitor are left untouched.
				CarregaConcorrentes();
			}
		}

	}
}
