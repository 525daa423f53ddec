/*
 * A dialog that inserts one new product row into the Produtos table of a SQL Server CE database.
 * On load it sets the decimal places of the numeric fields, zeroes them, and fills the group,
 * family, subfamily and unit selectors from distinct values already in Produtos. On save, a blank
 * code is replaced by a generated one that no row uses, while a typed code that already exists
 * stops the save with a warning. A parameterized INSERT then stores every field and the dialog
 * result becomes OK; Cancel only sets the result to Cancel. Each database method opens and closes
 * its own connection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;


namespace MobileEnc
{
	public class formProdutosIns : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuGravar;
		private System.Windows.Forms.MenuItem menuCancelar;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TextBox txtCodigo;
		private System.Windows.Forms.TextBox txtDescricao;
		/// <summary>
		/// Numeric entry fields: each gets its decimal places through Decimais and is read and
		/// written through Val.
		/// </summary>
		private MobileEnc.Valor evalTaxaIva;
		private System.Windows.Forms.CheckBox chkIvaIncluido;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private MobileEnc.Valor evalPvp4;
		private System.Windows.Forms.Label label9;
		private MobileEnc.Valor evalPvp7;
		private System.Windows.Forms.Label label12;
		private MobileEnc.Valor evalPvp6;
		private System.Windows.Forms.Label label11;
		private MobileEnc.Valor evalPvp5;
		private System.Windows.Forms.Label label10;
		private MobileEnc.Valor evalDesconto3;
		private System.Windows.Forms.Label label15;
		private MobileEnc.Valor evalDesconto2;
		private System.Windows.Forms.Label label14;
		private MobileEnc.Valor evalDesconto1;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Label label18;
		private MobileEnc.Valor evalPmc;
		private System.Windows.Forms.Label label17;
		private MobileEnc.Valor evalUltPrecoCompra;
		private System.Windows.Forms.Label label16;
		private MobileEnc.Valor evalUltPrecoCusto;
		private System.Windows.Forms.Label label21;
		private MobileEnc.Valor evalQtyConverteEtiq;
		private System.Windows.Forms.Label label20;
		private MobileEnc.Valor evalImposto;
		private System.Windows.Forms.Label label8;
		private MobileEnc.Valor evalPvp3;
		private MobileEnc.Valor evalPvp2;
		private MobileEnc.Valor evalPvp1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label22;
		/// <summary>
		/// Selector fields: their choices are set through Lista as "key:text;" entries, and the
		/// selected value is read from Texto when saving.
		/// </summary>
		private MobileEnc.esel eselSubfamilia;
		private MobileEnc.esel eselFamilia;
		private MobileEnc.esel eselGrupo;
		private MobileEnc.esel eselUnidade;


		protected override void Dispose( bool disposing )
		{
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
		/// Lays out three tab pages: code, description, unit, tax and classification on the first;
		/// seven sale prices and three discounts on the second; cost, average cost, tax value and
		/// label conversion quantity on the third. The two menu items and the form's Load event are
		/// wired to their handlers here.
		/// </summary>
		private void InitializeComponent() {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuGravar = new System.Windows.Forms.MenuItem();
			this.menuCancelar = new System.Windows.Forms.MenuItem();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.eselUnidade = new MobileEnc.esel();
			this.eselSubfamilia = new MobileEnc.esel();
			this.eselFamilia = new MobileEnc.esel();
			this.eselGrupo = new MobileEnc.esel();
			this.label24 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.evalTaxaIva = new MobileEnc.Valor();
			this.chkIvaIncluido = new System.Windows.Forms.CheckBox();
			this.txtDescricao = new System.Windows.Forms.TextBox();
			this.txtCodigo = new System.Windows.Forms.TextBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.label8 = new System.Windows.Forms.Label();
			this.evalPvp3 = new MobileEnc.Valor();
			this.evalPvp2 = new MobileEnc.Valor();
			this.evalPvp1 = new MobileEnc.Valor();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.evalDesconto3 = new MobileEnc.Valor();
			this.label15 = new System.Windows.Forms.Label();
			this.evalDesconto2 = new MobileEnc.Valor();
			this.label14 = new System.Windows.Forms.Label();
			this.evalDesconto1 = new MobileEnc.Valor();
			this.label13 = new System.Windows.Forms.Label();
			this.evalPvp7 = new MobileEnc.Valor();
			this.label12 = new System.Windows.Forms.Label();
			this.evalPvp6 = new MobileEnc.Valor();
			this.label11 = new System.Windows.Forms.Label();
			this.evalPvp5 = new MobileEnc.Valor();
			this.label10 = new System.Windows.Forms.Label();
			this.evalPvp4 = new MobileEnc.Valor();
			this.label9 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.label21 = new System.Windows.Forms.Label();
			this.evalQtyConverteEtiq = new MobileEnc.Valor();
			this.label20 = new System.Windows.Forms.Label();
			this.evalImposto = new MobileEnc.Valor();
			this.label18 = new System.Windows.Forms.Label();
			this.evalPmc = new MobileEnc.Valor();
			this.label17 = new System.Windows.Forms.Label();
			this.evalUltPrecoCompra = new MobileEnc.Valor();
			this.label16 = new System.Windows.Forms.Label();
			this.evalUltPrecoCusto = new MobileEnc.Valor();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.SuspendLayout();
			// mainMenu1
			this.mainMenu1.MenuItems.Add(this.menuGravar);
			this.mainMenu1.MenuItems.Add(this.menuCancelar);
			// menuGravar
			this.menuGravar.Text = "Gravar";
			this.menuGravar.Click += new System.EventHandler(this.menuGravar_Click);
			// menuCancelar
			this.menuCancelar.Text = "Cancelar";
			this.menuCancelar.Click += new System.EventHandler(this.menuCancelar_Click);
			// tabControl1
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(240, 265);
			this.tabControl1.TabIndex = 0;
			// tabPage1
			this.tabPage1.Controls.Add(this.eselUnidade);
			this.tabPage1.Controls.Add(this.eselSubfamilia);
			this.tabPage1.Controls.Add(this.eselFamilia);
			this.tabPage1.Controls.Add(this.eselGrupo);
			this.tabPage1.Controls.Add(this.label24);
			this.tabPage1.Controls.Add(this.label23);
			this.tabPage1.Controls.Add(this.label22);
			this.tabPage1.Controls.Add(this.label5);
			this.tabPage1.Controls.Add(this.label4);
			this.tabPage1.Controls.Add(this.label2);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Controls.Add(this.evalTaxaIva);
			this.tabPage1.Controls.Add(this.chkIvaIncluido);
			this.tabPage1.Controls.Add(this.txtDescricao);
			this.tabPage1.Controls.Add(this.txtCodigo);
			this.tabPage1.Location = new System.Drawing.Point(0, 0);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(240, 242);
			this.tabPage1.Text = "Pág 1";
			this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
			// eselUnidade
			this.eselUnidade.Location = new System.Drawing.Point(61, 86);
			this.eselUnidade.Name = "eselUnidade";
			this.eselUnidade.Size = new System.Drawing.Size(172, 23);
			this.eselUnidade.TabIndex = 35;
			// eselSubfamilia
			this.eselSubfamilia.Location = new System.Drawing.Point(61, 213);
			this.eselSubfamilia.Name = "eselSubfamilia";
			this.eselSubfamilia.Size = new System.Drawing.Size(172, 23);
			this.eselSubfamilia.TabIndex = 25;
			// eselFamilia
			this.eselFamilia.Location = new System.Drawing.Point(61, 187);
			this.eselFamilia.Name = "eselFamilia";
			this.eselFamilia.Size = new System.Drawing.Size(172, 23);
			this.eselFamilia.TabIndex = 24;
			// eselGrupo
			this.eselGrupo.Location = new System.Drawing.Point(61, 161);
			this.eselGrupo.Name = "eselGrupo";
			this.eselGrupo.Size = new System.Drawing.Size(172, 23);
			this.eselGrupo.TabIndex = 23;
			// label24
			this.label24.Location = new System.Drawing.Point(4, 215);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(51, 20);
			this.label24.Text = "Subf. :";
			// label23
			this.label23.Location = new System.Drawing.Point(4, 187);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(51, 20);
			this.label23.Text = "Fam. :";
			// label22
			this.label22.Location = new System.Drawing.Point(4, 159);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(51, 20);
			this.label22.Text = "Grupo :";
			// label5
			this.label5.Location = new System.Drawing.Point(4, 134);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(51, 20);
			this.label5.Text = "Tx. Iva :";
			// label4
			this.label4.Location = new System.Drawing.Point(4, 84);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(51, 20);
			this.label4.Text = "Unid. :";
			// label2
			this.label2.Location = new System.Drawing.Point(4, 31);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 20);
			this.label2.Text = "Descr. :";
			// label1
			this.label1.Location = new System.Drawing.Point(4, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(51, 20);
			this.label1.Text = "Cód. :";
			// evalTaxaIva
			this.evalTaxaIva.Location = new System.Drawing.Point(61, 134);
			this.evalTaxaIva.Name = "evalTaxaIva";
			this.evalTaxaIva.Size = new System.Drawing.Size(172, 21);
			this.evalTaxaIva.TabIndex = 5;
			// chkIvaIncluido
			this.chkIvaIncluido.Location = new System.Drawing.Point(61, 111);
			this.chkIvaIncluido.Name = "chkIvaIncluido";
			this.chkIvaIncluido.Size = new System.Drawing.Size(100, 20);
			this.chkIvaIncluido.TabIndex = 4;
			this.chkIvaIncluido.Text = "Iva incluído";
			// txtDescricao
			this.txtDescricao.Location = new System.Drawing.Point(61, 30);
			this.txtDescricao.MaxLength = 50;
			this.txtDescricao.Name = "txtDescricao";
			this.txtDescricao.Size = new System.Drawing.Size(172, 21);
			this.txtDescricao.TabIndex = 1;
			// txtCodigo
			this.txtCodigo.Location = new System.Drawing.Point(61, 3);
			this.txtCodigo.MaxLength = 15;
			this.txtCodigo.Name = "txtCodigo";
			this.txtCodigo.Size = new System.Drawing.Size(172, 21);
			this.txtCodigo.TabIndex = 0;
			// tabPage2
			this.tabPage2.Controls.Add(this.label8);
			this.tabPage2.Controls.Add(this.evalPvp3);
			this.tabPage2.Controls.Add(this.evalPvp2);
			this.tabPage2.Controls.Add(this.evalPvp1);
			this.tabPage2.Controls.Add(this.label7);
			this.tabPage2.Controls.Add(this.label6);
			this.tabPage2.Controls.Add(this.evalDesconto3);
			this.tabPage2.Controls.Add(this.label15);
			this.tabPage2.Controls.Add(this.evalDesconto2);
			this.tabPage2.Controls.Add(this.label14);
			this.tabPage2.Controls.Add(this.evalDesconto1);
			this.tabPage2.Controls.Add(this.label13);
			this.tabPage2.Controls.Add(this.evalPvp7);
			this.tabPage2.Controls.Add(this.label12);
			this.tabPage2.Controls.Add(this.evalPvp6);
			this.tabPage2.Controls.Add(this.label11);
			this.tabPage2.Controls.Add(this.evalPvp5);
			this.tabPage2.Controls.Add(this.label10);
			this.tabPage2.Controls.Add(this.evalPvp4);
			this.tabPage2.Controls.Add(this.label9);
			this.tabPage2.Location = new System.Drawing.Point(0, 0);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(232, 239);
			this.tabPage2.Text = "Pág 2";
			// label8
			this.label8.Location = new System.Drawing.Point(10, 59);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(51, 20);
			this.label8.Text = "Pvp 3 :";
			// evalPvp3
			this.evalPvp3.Location = new System.Drawing.Point(67, 59);
			this.evalPvp3.Name = "evalPvp3";
			this.evalPvp3.Size = new System.Drawing.Size(170, 20);
			this.evalPvp3.TabIndex = 46;
			// evalPvp2
			this.evalPvp2.Location = new System.Drawing.Point(67, 33);
			this.evalPvp2.Name = "evalPvp2";
			this.evalPvp2.Size = new System.Drawing.Size(170, 20);
			this.evalPvp2.TabIndex = 45;
			// evalPvp1
			this.evalPvp1.Location = new System.Drawing.Point(67, 7);
			this.evalPvp1.Name = "evalPvp1";
			this.evalPvp1.Size = new System.Drawing.Size(170, 20);
			this.evalPvp1.TabIndex = 44;
			// label7
			this.label7.Location = new System.Drawing.Point(10, 33);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(51, 20);
			this.label7.Text = "Pvp 2:";
			// label6
			this.label6.Location = new System.Drawing.Point(10, 7);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(51, 20);
			this.label6.Text = "Pvp 1 :";
			// evalDesconto3
			this.evalDesconto3.Location = new System.Drawing.Point(162, 209);
			this.evalDesconto3.Name = "evalDesconto3";
			this.evalDesconto3.Size = new System.Drawing.Size(75, 20);
			this.evalDesconto3.TabIndex = 39;
			// label15
			this.label15.Location = new System.Drawing.Point(162, 186);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(59, 20);
			this.label15.Text = "Desc. 3 :";
			// evalDesconto2
			this.evalDesconto2.Location = new System.Drawing.Point(83, 209);
			this.evalDesconto2.Name = "evalDesconto2";
			this.evalDesconto2.Size = new System.Drawing.Size(75, 20);
			this.evalDesconto2.TabIndex = 36;
			// label14
			this.label14.Location = new System.Drawing.Point(83, 186);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(59, 20);
			this.label14.Text = "Desc. 2 :";
			// evalDesconto1
			this.evalDesconto1.Location = new System.Drawing.Point(3, 209);
			this.evalDesconto1.Name = "evalDesconto1";
			this.evalDesconto1.Size = new System.Drawing.Size(75, 20);
			this.evalDesconto1.TabIndex = 33;
			// label13
			this.label13.Location = new System.Drawing.Point(3, 186);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(59, 20);
			this.label13.Text = "Desc. 1 :";
			// evalPvp7
			this.evalPvp7.Location = new System.Drawing.Point(67, 163);
			this.evalPvp7.Name = "evalPvp7";
			this.evalPvp7.Size = new System.Drawing.Size(170, 20);
			this.evalPvp7.TabIndex = 30;
			// label12
			this.label12.Location = new System.Drawing.Point(10, 163);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(51, 20);
			this.label12.Text = "Pvp 7 :";
			// evalPvp6
			this.evalPvp6.Location = new System.Drawing.Point(67, 137);
			this.evalPvp6.Name = "evalPvp6";
			this.evalPvp6.Size = new System.Drawing.Size(170, 20);
			this.evalPvp6.TabIndex = 27;
			// label11
			this.label11.Location = new System.Drawing.Point(10, 137);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(51, 20);
			this.label11.Text = "Pvp 6 :";
			// evalPvp5
			this.evalPvp5.Location = new System.Drawing.Point(67, 111);
			this.evalPvp5.Name = "evalPvp5";
			this.evalPvp5.Size = new System.Drawing.Size(170, 20);
			this.evalPvp5.TabIndex = 24;
			// label10
			this.label10.Location = new System.Drawing.Point(10, 111);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(51, 20);
			this.label10.Text = "Pvp 5 :";
			// evalPvp4
			this.evalPvp4.Location = new System.Drawing.Point(67, 85);
			this.evalPvp4.Name = "evalPvp4";
			this.evalPvp4.Size = new System.Drawing.Size(170, 20);
			this.evalPvp4.TabIndex = 21;
			// label9
			this.label9.Location = new System.Drawing.Point(10, 85);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(51, 20);
			this.label9.Text = "Pvp 4 :";
			// tabPage3
			this.tabPage3.Controls.Add(this.label21);
			this.tabPage3.Controls.Add(this.evalQtyConverteEtiq);
			this.tabPage3.Controls.Add(this.label20);
			this.tabPage3.Controls.Add(this.evalImposto);
			this.tabPage3.Controls.Add(this.label18);
			this.tabPage3.Controls.Add(this.evalPmc);
			this.tabPage3.Controls.Add(this.label17);
			this.tabPage3.Controls.Add(this.evalUltPrecoCompra);
			this.tabPage3.Controls.Add(this.label16);
			this.tabPage3.Controls.Add(this.evalUltPrecoCusto);
			this.tabPage3.Location = new System.Drawing.Point(0, 0);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(232, 239);
			this.tabPage3.Text = "Pág 3";
			// label21
			this.label21.Location = new System.Drawing.Point(13, 137);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(92, 20);
			this.label21.Text = "Qty Conv :";
			// evalQtyConverteEtiq
			this.evalQtyConverteEtiq.Location = new System.Drawing.Point(111, 137);
			this.evalQtyConverteEtiq.Name = "evalQtyConverteEtiq";
			this.evalQtyConverteEtiq.Size = new System.Drawing.Size(122, 20);
			this.evalQtyConverteEtiq.TabIndex = 37;
			// label20
			this.label20.Location = new System.Drawing.Point(13, 111);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(92, 20);
			this.label20.Text = "V.Imposto :";
			// evalImposto
			this.evalImposto.Location = new System.Drawing.Point(111, 111);
			this.evalImposto.Name = "evalImposto";
			this.evalImposto.Size = new System.Drawing.Size(122, 20);
			this.evalImposto.TabIndex = 34;
			// label18
			this.label18.Location = new System.Drawing.Point(13, 59);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(75, 20);
			this.label18.Text = "P.M.C :";
			// evalPmc
			this.evalPmc.Location = new System.Drawing.Point(111, 59);
			this.evalPmc.Name = "evalPmc";
			this.evalPmc.Size = new System.Drawing.Size(122, 20);
			this.evalPmc.TabIndex = 28;
			// label17
			this.label17.Location = new System.Drawing.Point(13, 33);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(97, 20);
			this.label17.Text = "Ult. P. Compra :";
			// evalUltPrecoCompra
			this.evalUltPrecoCompra.Location = new System.Drawing.Point(111, 33);
			this.evalUltPrecoCompra.Name = "evalUltPrecoCompra";
			this.evalUltPrecoCompra.Size = new System.Drawing.Size(122, 20);
			this.evalUltPrecoCompra.TabIndex = 25;
			// label16
			this.label16.Location = new System.Drawing.Point(13, 7);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(92, 20);
			this.label16.Text = "Ult. P.Custo :";
			// evalUltPrecoCusto
			this.evalUltPrecoCusto.Location = new System.Drawing.Point(111, 7);
			this.evalUltPrecoCusto.Name = "evalUltPrecoCusto";
			this.evalUltPrecoCusto.Size = new System.Drawing.Size(122, 20);
			this.evalUltPrecoCusto.TabIndex = 23;
			// formProdutosIns
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.tabControl1);
			this.Menu = this.mainMenu1;
			this.Name = "formProdutosIns";
			this.Text = "formProdutosIns";
			this.Load += new System.EventHandler(this.formProdutosIns_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Stays null in this class, so the null check in Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public formProdutosIns()
		{
			// The wait cursor stays on through layout and the combo queries in Load, which resets
			// it to the default at its end.
			System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;
			InitializeComponent();
		}

		private void formProdutosIns_Load(object sender, System.EventArgs e)
		{
			// Discounts and the tax rate always use 2 decimals. Prices, costs and the tax value
			// follow Config_DecimaisPreco, and the conversion quantity follows
			// Config_DecimaisQuantidade.
			evalDesconto1.Decimais=2;
			evalDesconto2.Decimais=2;
			evalDesconto3.Decimais=2;

			evalTaxaIva.Decimais=2;

			evalPvp1.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalPvp2.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalPvp3.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalPvp4.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalPvp5.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalPvp6.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalPvp7.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalUltPrecoCompra.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalUltPrecoCusto.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;
			evalPmc.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;

			evalQtyConverteEtiq.Decimais = MobileEnc.MainMod.Config_DecimaisQuantidade;
			evalImposto.Decimais=MobileEnc.MainMod.Config_DecimaisPreco;

			evalDesconto1.Val=0;
			evalDesconto2.Val=0;
			evalDesconto3.Val=0;
			evalTaxaIva.Val=0;
			evalPvp1.Val=0;
			evalPvp2.Val=0;
			evalPvp3.Val=0;
			evalPvp4.Val=0;
			evalPvp5.Val=0;
			evalPvp6.Val=0;
			evalPvp7.Val=0;
			evalUltPrecoCompra.Val=0;
			evalUltPrecoCusto.Val=0;
			evalPmc.Val=0;
			
			evalQtyConverteEtiq.Val=0;
			evalImposto.Val=0;

			// Runs after the fields are zeroed and before the cursor is reset, so the wait cursor
			// covers the four database queries.
			CarregaCombos();

			System.Windows.Forms.Cursor.Current=Cursors.Default;
		}

		private void menuCancelar_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes a form shown with ShowDialog, and nothing is written to
			// the database.
			this.DialogResult=System.Windows.Forms.DialogResult.Cancel;
		}

		private void menuGravar_Click(object sender, System.EventArgs e)
		{
			// The code is trimmed before both the blank test and the duplicate lookup. Only a
			// typed code is checked here, because getNovoCodigo already returns a code that no row
			// uses.
			string cod=txtCodigo.Text.Trim();
			if (cod.Trim().Length==0)
			{
				cod=getNovoCodigo();
			}
			else
			{
				if (ExisteCodigo(cod))
				{
					MessageBox.Show("Já existe este código!","Atenção",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
					// Returning leaves the dialog open with everything the user entered, so the
					// code can be changed and saved again.
					return;
				}
			}

			SqlCeConnection conn=new SqlCeConnection(MainMod.ConnStrDB());
			conn.Open();
			SqlCeCommand sqle=new SqlCeCommand();
			sqle.Connection=conn;
			StringBuilder sSql=new StringBuilder();

			sSql.Append(" INSERT INTO Produtos ");
			sSql.Append("(ParaCriar,codigo,descricao,situacao,grupo,familia,subfamilia,unidade,ivaincluido,taxaiva,precovenda1,precovenda2,precovenda3,precovenda4,precovenda5,precovenda6,precovenda7,UltPrecoCusto,UltPrecoCompra,PrecoMedioCusto,Desconto1,Desconto2,Desconto3,Lote,ValorImposto,QtyConverteEtiquetas) ");

			sSql.Append(" VALUES ");
			// ParaCriar is always written as the literal 1 rather than as a parameter. Situacao
			// and Lote get the fixed values "" and "0" below.
			sSql.Append("(1,@codigo,@descricao,@situacao,@grupo,@familia,@subfamilia,@unidade,@ivaincluido,@taxaiva,@precovenda1,@precovenda2,@precovenda3,@precovenda4,@precovenda5,@precovenda6,@precovenda7,@UltPrecoCusto,@UltPrecoCompra,@PrecoMedioCusto,@Desconto1,@Desconto2,@Desconto3,@Lote,@ValorImposto,@QtyConverteEtiquetas) ");
			


			// The code field's size of 15 matches txtCodigo.MaxLength and the 15 characters that
			// getNovoCodigo produces. The description's size of 50 matches txtDescricao.MaxLength.
			sqle.Parameters.Add("@Codigo",SqlDbType.NChar,15).Value=cod;
			sqle.Parameters.Add("@Descricao",SqlDbType.NChar,50).Value=txtDescricao.Text;
			sqle.Parameters.Add("@Situacao",SqlDbType.NChar,1).Value="";
			sqle.Parameters.Add("@unidade",SqlDbType.NChar,3).Value=eselUnidade.Texto;

			sqle.Parameters.Add("@grupo",SqlDbType.NChar,35).Value=eselGrupo.Texto;
			sqle.Parameters.Add("@familia",SqlDbType.NChar,35).Value=eselFamilia.Texto;
			sqle.Parameters.Add("@subfamilia",SqlDbType.NChar,35).Value=eselSubfamilia.Texto;

			// The checkbox is stored as a single character: "S" when checked and "N" when not.
			string ivaINC="N";
			if (chkIvaIncluido.Checked)
				ivaINC="S";

			sqle.Parameters.Add("@ivaincluido",SqlDbType.NChar,1).Value=ivaINC;
			// Every numeric value is sent as Money, including the tax rate, the discounts and the
			// label conversion quantity.
			sqle.Parameters.Add("@taxaiva",SqlDbType.Money).Value=evalTaxaIva.Val;
			sqle.Parameters.Add("@precovenda1",SqlDbType.Money).Value=evalPvp1.Val;
			sqle.Parameters.Add("@precovenda2",SqlDbType.Money).Value=evalPvp2.Val;
			sqle.Parameters.Add("@precovenda3",SqlDbType.Money).Value=evalPvp3.Val;
			sqle.Parameters.Add("@precovenda4",SqlDbType.Money).Value=evalPvp4.Val;
			sqle.Parameters.Add("@precovenda5",SqlDbType.Money).Value=evalPvp5.Val;
			sqle.Parameters.Add("@precovenda6",SqlDbType.Money).Value=evalPvp6.Val;
			sqle.Parameters.Add("@precovenda7",SqlDbType.Money).Value=evalPvp7.Val;

			sqle.Parameters.Add("@UltPrecoCusto",SqlDbType.Money).Value=evalUltPrecoCusto.Val;
			sqle.Parameters.Add("@UltPrecoCompra",SqlDbType.Money).Value=evalUltPrecoCompra.Val;
			sqle.Parameters.Add("@PrecoMedioCusto",SqlDbType.Money).Value=evalPmc.Val;

			sqle.Parameters.Add("@Desconto1",SqlDbType.Money).Value=evalDesconto1.Val;
			sqle.Parameters.Add("@Desconto2",SqlDbType.Money).Value=evalDesconto2.Val;
			sqle.Parameters.Add("@Desconto3",SqlDbType.Money).Value=evalDesconto3.Val;
			sqle.Parameters.Add("@lote",SqlDbType.NChar,1).Value="0";

			sqle.Parameters.Add("@QtyConverteEtiquetas",SqlDbType.Money).Value=evalQtyConverteEtiq.Val;
			sqle.Parameters.Add("@ValorImposto",SqlDbType.Money).Value=evalImposto.Val;

			sqle.CommandText=sSql.ToString();
			// Nothing catches a failure here: an exception leaves the dialog result unset, and
			// the connection is closed either way.
			try
			{
				sqle.ExecuteNonQuery();
			}
			finally
			{
				conn.Close();
			}
			this.DialogResult=System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Fills the four selectors from one connection and one command. Each reader is closed
		/// before the command runs the next query, and the connection is closed only after the last
		/// one.
		/// </summary>
		private void CarregaCombos()
		{
			SqlCeConnection conn=new SqlCeConnection(MainMod.ConnStrDB());
			conn.Open();
			SqlCeCommand sqle=new SqlCeCommand();
			sqle.Connection=conn;
			// The builder collects the Lista text for one selector at a time and is replaced
			// before each new query, so lists don't run into each other.
			StringBuilder sSql=new StringBuilder();

			sqle.CommandText="Select distinct Grupo from Produtos order by Grupo ";
			SqlCeDataReader sqldr=sqle.ExecuteReader();
			while(sqldr.Read())
			{
				string h=sqldr["Grupo"].ToString().Trim();
				// Blank values are skipped. Each entry's key is the value's first three
				// characters, so "Bebidas" becomes "Beb:Bebidas;". Math.Min keeps Substring in
				// range for shorter values, so "AB" becomes "AB:AB;".
				if (h.Trim().Length>0)
				{
					sSql.Append( string.Format("{0}:{1};", h.Substring(0,Math.Min(3,h.Length)),h));
				}
			}
			eselGrupo.Lista=sSql.ToString();
			sqldr.Close();

			sSql=new StringBuilder();
			sqle.CommandText="Select distinct Familia from Produtos order by Familia ";
			sqldr=sqle.ExecuteReader();
			while(sqldr.Read())
			{
				string h=sqldr["Familia"].ToString().Trim();
				if (h.Trim().Length>0)
				{
					sSql.Append( string.Format("{0}:{1};", h.Substring(0,Math.Min(3,h.Length)),h));
				}
			}
			eselFamilia.Lista=sSql.ToString();
			sqldr.Close();


			sSql=new StringBuilder();
			sqle.CommandText="Select distinct SubFamilia from Produtos order by SubFamilia ";
			sqldr=sqle.ExecuteReader();
			while(sqldr.Read())
			{
				string h=sqldr["SubFamilia"].ToString().Trim();
				if (h.Trim().Length>0)
				{
					sSql.Append( string.Format("{0}:{1};", h.Substring(0,Math.Min(3,h.Length)),h));
				}
			}
			eselSubfamilia.Lista=sSql.ToString();
			sqldr.Close();


			sSql=new StringBuilder();
			sqle.CommandText="Select distinct Unidade from Produtos order by Unidade ";
			sqldr=sqle.ExecuteReader();
			while(sqldr.Read())
			{
				string h=sqldr["Unidade"].ToString().Trim();
				if (h.Trim().Length>0)
				{
					// Units use the whole value as both key and text, so "UN" becomes "UN:UN;".
					sSql.Append( string.Format("{0}:{1};", h,h));
				}
			}
			eselUnidade.Lista=sSql.ToString();
			sqldr.Close();
			sqle.Dispose();
			conn.Close();
		}

		private void tabPage1_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Returns true as soon as one matching row is read. A single row is enough to mark the
		/// code as taken.
		/// </summary>
		private bool ExisteCodigo(string cod)
		{
			bool Existe=false;
			// Verificar se na tabela de produtos existe algum código igual ao criado... 
			SqlCeConnection conn=new SqlCeConnection(MainMod.ConnStrDB());
			conn.Open();
			SqlCeCommand cmd2=new SqlCeCommand();
			cmd2.Connection=conn;
			cmd2.CommandText="Select Codigo from Produtos where codigo=@codigo ";
		
			// The code is trimmed before lookup, as menuGravar trims the code it stores.
			cmd2.Parameters.Add("@codigo",SqlDbType.NChar,15).Value=cod.Trim();

			SqlCeDataReader dr=cmd2.ExecuteReader();
			if (dr.Read())
			{
				Existe=true;
			}
			dr.Close();		
			conn.Close();
			return Existe;
		}

		/// <summary>
		/// Each attempt removes the 4 dashes from a 36-character GUID string, leaving 32 hex
		/// digits, and keeps the first 15 in upper case. It retries until ExisteCodigo finds no row
		/// with that code, and every attempt opens a new connection.
		/// </summary>
		private string getNovoCodigo()
		{
			string Novo="";
			while (true)
			{
				Novo=System.Guid.NewGuid().ToString();
				Novo=Novo.Replace("-","");
				Novo=Novo.ToUpper().Substring(0,15);
				if (ExisteCodigo(Novo)==false)
					break;

			}
			return Novo;
		}
	}
}
