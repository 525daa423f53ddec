/*
 * Lets a user count stock for one product in a chosen warehouse, working on rows of the local SQL
 * Server Compact table ProdutosInventario. On load the warehouse selector is filled, the grid
 * columns are defined and a counted/to-count summary is shown. Entering a product code (Enter or
 * the P button) runs a search. A single matching row is edited with a quantity box and +/- buttons
 * and saved by Gravar. Several matching rows appear in a grid, where each +/- click or cell edit
 * is written to the database at once. Gravar then resets the screen and refreshes the summary.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Data.SqlServerCe;

namespace MobileEnc
{
	public class formInventarioInsScanner : System.Windows.Forms.Form
	{
		private Browse m_gridProdutos;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuGravar;
		private System.Windows.Forms.MenuItem menuCancelar;
		private System.Windows.Forms.TextBox txtProduto;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butPesquisar;
		private System.Windows.Forms.Label lblDescricao;
		private System.Windows.Forms.Label label2;
		private esel eselArmazem;
		private System.Windows.Forms.Button butMais;
		private System.Windows.Forms.Button butMenos;
		private System.Windows.Forms.Label lblQuantidade;
		private Valor evalQuantidade;
		private C1.Win.C1FlexGrid.C1FlexGrid gridProdutos;
		/// <summary>
		/// Record number of the row found when a search returns exactly one match; menuGravar_Click
		/// writes evalQuantidade to this record. Searches that return no rows or several rows leave
		/// it at its last value.
		/// </summary>
		private int m_numregisto=0;
		/// <summary>
		/// Set when a click in the Quantidade column starts an in-place edit, so LostFocus knows to
		/// close that edit; AfterEdit clears it.
		/// </summary>
		private bool m_gridprodutosedit=false;
		private System.Windows.Forms.Label lblInfo;
		private System.ComponentModel.IContainer components = null;
	
	#region construtor e dispose
		public formInventarioInsScanner()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// The Browse wrapper supplies the column helpers (CriaColuna, GetValorColuna,
			// SetValorColuna) used by the Load and grid handlers, so it must exist before the form
			// loads.
			m_gridProdutos=new Browse(gridProdutos);
			gridProdutos.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridProdutos_AfterEdit);
			gridProdutos.LostFocus+=new EventHandler(gridProdutos_LostFocus);
			gridProdutos.MouseDown+=new MouseEventHandler(gridProdutos_MouseDown);
			evalQuantidade.Decimais=MainMod.Config_DecimaisQuantidade;
			txtProduto.GotFocus+=new EventHandler(txtProduto_GotFocus);
			txtProduto.KeyPress+=new KeyPressEventHandler(txtProduto_KeyPress);
			butMais.Click+=new EventHandler(butMais_Click);
			butMenos.Click+=new EventHandler(butMenos_Click);
			
			// Gravar stays disabled until a search finds at least one row.
			menuGravar.Enabled=false;
			
		}
		

		#endregion
	
	#region Eventos
	private void txtProduto_GotFocus(object sender, System.EventArgs e)
		{
			// Returning to the product box disables Gravar, so a pending single-row quantity can
			// only be saved after a new successful search.
			menuGravar.Enabled=false;
		}

		private void txtProduto_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter runs the search, and marking the key handled keeps the carriage return out of
			// the product code.
			if(e.KeyChar=='\r') 
			{
				e.Handled=true;
				butPesquisar_Click(null,null);
			}
		}
		private void butMenos_Click(object sender, System.EventArgs e)
		{
			// Lowers the count by one but never below zero: 0 stays 0, and 0.5 stays 0.5 because
			// -0.5 is rejected. Nothing is saved until Gravar.
			double qtd=evalQuantidade.Val;
			qtd--;
			if(qtd>=0)
			{
				evalQuantidade.Val=qtd;
			}
		}

		private void butMais_Click(object sender, System.EventArgs e)
		{
			// Raises the count by one with no upper limit; the value is saved only by Gravar.
			double qtd=evalQuantidade.Val;
			qtd++;
			evalQuantidade.Val=qtd;
		}

		
	private void gridProdutos_MouseDown(object sender, MouseEventArgs e)
		{  
			C1.Win.C1FlexGrid.HitTestInfo ht; 
			ht=gridProdutos.HitTest(e.X,e.Y); 
			if (ht.Type == C1.Win.C1FlexGrid.HitTestTypeEnum.Cell) 
			{ 
				C1.Win.C1FlexGrid.Column col=null; 
				col=gridProdutos.Cols[ht.Column]; 
				int numregisto=MainMod.drint(m_gridProdutos.GetValorColuna("numregisto",ht.Row));
				if(col.Name.ToLower()=="quantidade")
				{
					gridProdutos.StartEditing();
					m_gridprodutosedit=true;
				}
				double quantidade;
				if(col.Name.ToLower()=="mais")
				{
					quantidade=MainMod.drdouble(m_gridProdutos.GetValorColuna("quantidade",ht.Row));
					quantidade++;
					m_gridProdutos.SetValorColuna("quantidade",quantidade,ht.Row);
					this.ActualizaRegisto(numregisto,quantidade);
				}
				if(col.Name.ToLower()=="menos")
				{
					quantidade=MainMod.drdouble(m_gridProdutos.GetValorColuna("quantidade",ht.Row));
					quantidade--;
					// Going below zero clears the cell and stores null instead of a negative
					// count; for example, pressing Menos on 0 gives -1, which becomes null.
					if(quantidade>=0)
					{
						m_gridProdutos.SetValorColuna("quantidade",quantidade,ht.Row);
						this.ActualizaRegisto(numregisto,quantidade);
					}
					else
					{
						m_gridProdutos.SetValorColuna("quantidade",DBNull.Value,ht.Row);
						this.ActualizaRegistoNull(numregisto);
					}
				}
				
			} 
		}

		private void gridProdutos_LostFocus(object sender, System.EventArgs e)
		{
			// Finishing an edit that is still open when the grid loses focus raises AfterEdit, so
			// a typed value is saved.
			if(m_gridprodutosedit)
			{
				gridProdutos.FinishEditing();
			}
		}

		private void gridProdutos_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			m_gridprodutosedit=false;
			int numregisto=MainMod.drint(m_gridProdutos.GetValorColuna("numregisto",e.Row));
			double quantidade=MainMod.drdouble(m_gridProdutos.GetValorColuna("quantidade",e.Row));
			quantidade=MainMod.ArredondaVal(quantidade,MainMod.Config_DecimaisQuantidade);
			
			// Values above int.MaxValue (2,147,483,647) are replaced by that maximum, shown in the
			// cell, and saved by the update below.
			if(quantidade>int.MaxValue)
			{
				MessageBox.Show("Quantidade Inválida!","Atenção",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				quantidade=int.MaxValue;
				m_gridProdutos.SetValorColuna("quantidade",quantidade,e.Row);
			}
			else if(quantidade<0)
			{
				// A negative entry clears the cell and stores null; the early return skips the
				// numeric update.
				m_gridProdutos.SetValorColuna("quantidade",DBNull.Value,e.Row);
				this.ActualizaRegistoNull(numregisto);
				return;
			}
			this.ActualizaRegisto(numregisto,quantidade);
		}
		
		private void formInventarioInsScanner_Load(object sender, System.EventArgs e)
		{
			this.CarregaArmazens();
			m_gridProdutos.CriaColuna("+","Mais","C",17,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("-","Menos","C",17,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Qty","Quantidade","R",40,typeof(double),"",false,true,false,"",true);
			m_gridProdutos.CriaColuna("Localização","Localizacao","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Lote","Lote","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Estação","Estacao","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Sexo","Sexo","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Referência","Referencia","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Modelo","Modelo","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Cor","Cor","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Tamanho","Tamanho","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Comprimento","Comprimento","L",80,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("Fornecedor","Fornecedor","L",100,typeof(string),"",false,true,false,"",false);
			m_gridProdutos.CriaColuna("","NumRegisto","L",100,typeof(string),"",false,false,false,"",false);
			
			gridProdutos.Cols["Mais"].Style.BackColor=Color.Silver;
			gridProdutos.Cols["Mais"].Style.Font=new Font("Verdana",10,FontStyle.Bold);
			gridProdutos.Cols["Menos"].Style.BackColor=Color.Silver;
			// Widths saved under the key gridinventarioprodutosscanner in the config database are
			// applied here; menuCancelar_Click saves them back under the same key.
			m_gridProdutos.ReadColsWidths(MainMod.ConnStrDBConfig(),"gridinventarioprodutosscanner");
			this.ActualizaContagem();
		}

		
		private void menuCancelar_Click(object sender, System.EventArgs e)
		{
			// Ends any open cell edit and stores the current column widths before the dialog
			// closes.
			gridProdutos.FinishEditing(true);
			m_gridProdutos.SaveColsWidths(MainMod.ConnStrDBConfig(),"gridinventarioprodutosscanner");
			this.DialogResult=DialogResult.Cancel;
		}

		
		private void ActualizaRegisto(int numregisto,double quantidade)
		{
			SqlCeConnection ConnMovel=new SqlCeConnection();
			ConnMovel.ConnectionString=MainMod.ConnStrDB();
			ConnMovel.Open();
			
			SqlCeCommand scmd=new SqlCeCommand();
			scmd.Connection=ConnMovel;
			
			scmd.CommandText="Update ProdutosInventario Set quantidade=@quantidade where numregisto=@numregisto";
			scmd.Parameters.Add("@quantidade",System.Data.SqlDbType.Money).Value=quantidade;
			scmd.Parameters.Add("@numregisto",SqlDbType.BigInt).Value=numregisto;
			scmd.ExecuteNonQuery();
			scmd.Dispose();
			
			ConnMovel.Close();
			ConnMovel.Dispose();
			
		}
		private void ActualizaRegistoNull(int numregisto)
		{
			SqlCeConnection ConnMovel=new SqlCeConnection();
			ConnMovel.ConnectionString=MainMod.ConnStrDB();
			ConnMovel.Open();
			
			SqlCeCommand scmd=new SqlCeCommand();
			scmd.Connection=ConnMovel;
			
			scmd.CommandText="Update ProdutosInventario Set quantidade=null where numregisto=@numregisto";
			scmd.Parameters.Add("@numregisto",SqlDbType.BigInt).Value=numregisto;
			scmd.ExecuteNonQuery();
			scmd.Dispose();
			
			ConnMovel.Close();
			ConnMovel.Dispose();
			
		}

		private void CarregaArmazens()
		{
			SqlCeConnection ConnMovel=new SqlCeConnection();
			ConnMovel.ConnectionString=MainMod.ConnStrDB();
			ConnMovel.Open();
			
			StringBuilder slista=new StringBuilder();
			
			SqlCeCommand scmd=new SqlCeCommand();
			scmd.Connection=ConnMovel;
			
			scmd.CommandText="Select codigo,descricao from produtosinventariotabelas where tabela='Armazens' order by tabela,descricao";
			SqlCeDataReader sdr;
			sdr=scmd.ExecuteReader();
			while(sdr.Read())
			{
				slista.Append(sdr["codigo"].ToString().Trim()); 
				slista.Append(":"); 
				slista.Append(sdr["descricao"].ToString().Trim()); 
				slista.Append(";"); 
			}
			sdr.Close();
			eselArmazem.Lista= slista.ToString();
			ConnMovel.Close();
			ConnMovel.Dispose();
		}
		private void butPesquisar_Click(object sender, System.EventArgs e)
		{
			SqlCeConnection ConnMovel=new SqlCeConnection();
			ConnMovel.ConnectionString=MainMod.ConnStrDB();
			ConnMovel.Open();
			
			SqlCeCommand scmd=new SqlCeCommand();
			scmd.Connection=ConnMovel;

			StringBuilder someSQL =new StringBuilder();
			someSQL.Append("select Quantidade,'+' as Mais,'-' as Menos,* ");
			someSQL.Append("from ProdutosInventario ");
			someSQL.Append("Where 1=1 ");
			someSQL.Append(" and Produto=@Produto");
			someSQL.Append(" and Armazem=@Armazem");
			someSQL.Append(" order by produtodescricao");
			scmd.CommandText=someSQL.ToString();
			
			scmd.Parameters.Add("@Produto",SqlDbType.NChar,15).Value=txtProduto.Text;
			scmd.Parameters.Add("@Armazem",SqlDbType.NChar,3).Value=eselArmazem.Chave;

			SqlCeDataAdapter DaConsulta=new SqlCeDataAdapter(scmd);
			DataTable dtConsulta=new DataTable();
			
			DaConsulta.Fill(dtConsulta);
			// With no match, the code is cleared for the next entry. The connection is closed here
			// because the else branch closes its own.
			if(dtConsulta.Rows.Count==0)
			{
				ConnMovel.Close();
				ConnMovel.Dispose();
				lblDescricao.Text="Produto Inexistente !";
				txtProduto.Text="";
				txtProduto.Focus();	
			}
			else
			{
				menuGravar.Enabled=true;
				// With several rows the single-quantity controls are hidden and the grid is shown.
				// Its changes are saved click by click, so Gravar later only resets the screen.
				if(dtConsulta.Rows.Count>1)
				{
					evalQuantidade.Visible=false;
					lblQuantidade.Visible=false;
					butMais.Visible=false;
					butMenos.Visible=false;

					lblDescricao.Text=dtConsulta.Rows[0]["produtodescricao"].ToString();	
					gridProdutos.Visible=true;
					m_gridProdutos.Carrega(dtConsulta);
					gridProdutos.Focus();
				}
				else
				{
					evalQuantidade.Visible=true;
					lblQuantidade.Visible=true;
					butMais.Visible=true;
					butMenos.Visible=true;

					// With exactly one row, its record number is kept for Gravar and its stored
					// quantity is loaded into the editor.
					m_numregisto=MainMod.drint(dtConsulta.Rows[0]["numregisto"]);
					lblDescricao.Text=dtConsulta.Rows[0]["produtodescricao"].ToString();	
					evalQuantidade.Val=MainMod.drdouble(dtConsulta.Rows[0]["Quantidade"]);
					gridProdutos.Visible=false;
					evalQuantidade.Focus();
				}

				ConnMovel.Close();
				ConnMovel.Dispose();
			}
		}

		private void menuGravar_Click(object sender, System.EventArgs e)
		{
			// In grid mode the quantities are already saved, so only the screen is reset. In
			// single-row mode evalQuantidade is first written to m_numregisto.
			if(this.gridProdutos.Visible)
			{
				this.gridProdutos.Visible=false;
				txtProduto.Text="";
				lblDescricao.Text="";
				evalQuantidade.Visible=false;
				lblQuantidade.Visible=false;
				butMais.Visible=false;
				butMenos.Visible=false;
				txtProduto.Focus();		
			}
			else
			{
				ActualizaRegisto(m_numregisto,evalQuantidade.Val);
				txtProduto.Text="";
				lblDescricao.Text="";
				evalQuantidade.Visible=false;
				lblQuantidade.Visible=false;
				butMais.Visible=false;
				butMenos.Visible=false;
				txtProduto.Focus();		
			}
			// Both paths end by disabling Gravar until the next successful search and refreshing
			// the summary label.
			menuGravar.Enabled=false;
			this.ActualizaContagem();
		}

		#endregion		
		
		 #region informação
		private void ActualizaContagem()
		{ 
			SqlCeConnection ConnMovel=new SqlCeConnection();
			ConnMovel.ConnectionString=MainMod.ConnStrDB();
			ConnMovel.Open();
			
			lblInfo.Text=string.Format("{0} de {1} inventariados",MainMod.ContaInventariados(ConnMovel),MainMod.ContaPorInventariar(ConnMovel));
			
			ConnMovel.Close();
			ConnMovel.Dispose();
			
		}
		

		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from finalization.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formInventarioInsScanner));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuGravar = new System.Windows.Forms.MenuItem();
			this.menuCancelar = new System.Windows.Forms.MenuItem();
			this.txtProduto = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.butPesquisar = new System.Windows.Forms.Button();
			this.lblDescricao = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.butMais = new System.Windows.Forms.Button();
			this.butMenos = new System.Windows.Forms.Button();
			this.lblQuantidade = new System.Windows.Forms.Label();
			this.gridProdutos = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.lblInfo = new System.Windows.Forms.Label();
			this.eselArmazem = new esel();
			this.evalQuantidade = new Valor();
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
			// txtProduto
			// 
			this.txtProduto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtProduto.Location = new System.Drawing.Point(4, 56);
			this.txtProduto.MaxLength = 15;
			this.txtProduto.Name = "txtProduto";
			this.txtProduto.Size = new System.Drawing.Size(114, 21);
			this.txtProduto.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(4, 39);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 15);
			this.label1.Text = "Produto :";
			// 
			// butPesquisar
			// 
			this.butPesquisar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butPesquisar.Location = new System.Drawing.Point(123, 57);
			this.butPesquisar.Name = "butPesquisar";
			this.butPesquisar.Size = new System.Drawing.Size(31, 21);
			this.butPesquisar.TabIndex = 2;
			this.butPesquisar.Text = "P";
			this.butPesquisar.Click += new System.EventHandler(this.butPesquisar_Click);
			// 
			// lblDescricao
			// 
			this.lblDescricao.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblDescricao.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.lblDescricao.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblDescricao.Location = new System.Drawing.Point(4, 81);
			this.lblDescricao.Name = "lblDescricao";
			this.lblDescricao.Size = new System.Drawing.Size(233, 20);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label2.Location = new System.Drawing.Point(4, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 15);
			this.label2.Text = "Armazém :";
			// 
			// butMais
			// 
			this.butMais.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butMais.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.butMais.Location = new System.Drawing.Point(194, 104);
			this.butMais.Name = "butMais";
			this.butMais.Size = new System.Drawing.Size(31, 25);
			this.butMais.TabIndex = 57;
			this.butMais.Text = "+";
			this.butMais.Visible = false;
			// 
			// butMenos
			// 
			this.butMenos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.butMenos.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.butMenos.Location = new System.Drawing.Point(157, 104);
			this.butMenos.Name = "butMenos";
			this.butMenos.Size = new System.Drawing.Size(31, 25);
			this.butMenos.TabIndex = 56;
			this.butMenos.Text = "-";
			this.butMenos.Visible = false;
			// 
			// lblQuantidade
			// 
			this.lblQuantidade.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblQuantidade.Location = new System.Drawing.Point(1, 108);
			this.lblQuantidade.Name = "lblQuantidade";
			this.lblQuantidade.Size = new System.Drawing.Size(72, 15);
			this.lblQuantidade.Text = "Quantidade :";
			this.lblQuantidade.Visible = false;
			// 
			// gridProdutos
			// 
			this.gridProdutos.Cols.Count = 1;
			this.gridProdutos.Location = new System.Drawing.Point(3, 104);
			this.gridProdutos.Name = "gridProdutos";
			this.gridProdutos.Rows.Count = 1;
			this.gridProdutos.Size = new System.Drawing.Size(234, 161);
			this.gridProdutos.StyleInfo = resources.GetString("gridProdutos.StyleInfo");
			this.gridProdutos.SupportInfo = "jgB9AXIBVQGuAG8B6QDkAAcBhgDoACwBsAAiAYgAjwAGAd4AOgAXAbYAUADFAKQAAgHxAHMAVgAeASsBjgDEAA==";
			this.gridProdutos.TabIndex = 55;
			this.gridProdutos.Visible = false;
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(157, 39);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(80, 38);
			this.lblInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// eselArmazem
			// 
			this.eselArmazem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.eselArmazem.Location = new System.Drawing.Point(65, 9);
			this.eselArmazem.Name = "eselArmazem";
			this.eselArmazem.Size = new System.Drawing.Size(172, 22);
			this.eselArmazem.TabIndex = 48;
			// 
			// evalQuantidade
			// 
			this.evalQuantidade.Location = new System.Drawing.Point(77, 104);
			this.evalQuantidade.Name = "evalQuantidade";
			this.evalQuantidade.Size = new System.Drawing.Size(75, 25);
			this.evalQuantidade.TabIndex = 55;
			this.evalQuantidade.Visible = false;
			// 
			// formInventarioInsScanner
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.gridProdutos);
			this.Controls.Add(this.butMais);
			this.Controls.Add(this.eselArmazem);
			this.Controls.Add(this.butMenos);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblQuantidade);
			this.Controls.Add(this.lblDescricao);
			this.Controls.Add(this.evalQuantidade);
			this.Controls.Add(this.butPesquisar);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtProduto);
			this.Menu = this.mainMenu1;
			this.Name = "formInventarioInsScanner";
			this.Text = "Recolha Inventario p/Scanner";
			this.Load += new System.EventHandler(this.formInventarioInsScanner_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
