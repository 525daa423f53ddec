/*
 * Shows the bonus tiers for one tier code, with the customer and product names above a grid. The
 * constructor stores the inputs and builds three numeric columns on the grid through a Browse
 * wrapper. The Load handler fills the labels and then reads the matching rows from a SQL Server CE
 * table into the grid. Closing disposes the wrapper before closing the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using C1.Win.C1FlexGrid;


namespace MobileEnc{
	public class formBonusPatamares : Form{
		public formBonusPatamares(string codigopatamar,string cliente,string clientenome,string produto,string produtonome)
		{
			m_codigopatamar = codigopatamar;
			m_cliente = cliente;
			m_nomecliente = clientenome;
			m_produto = produto;
			m_nomeproduto = produtonome;
			InitializeComponent();
			// Browse wraps gridPatamares, so it can only be built after InitializeComponent has
			// created the grid.
			g = new Browse(this.gridPatamares);
			g.CriaColuna("Min.", "limiteminimo", "R", 80, typeof(Double), "", false , true, false, "", false);
			g.CriaColuna("Máx.", "limitemaximo", "R", 80, typeof(Double), "", false , true, false, "", false);
			g.CriaColuna("Qty", "bonusquantidade", "R", 80, typeof(Double), "", false , true, false, "", false);

		}

		private void menuFechar_Click(object sender, System.EventArgs e)
		{
			// The form's Dispose override releases only the designer components, so the Browse
			// wrapper is disposed here.
			g.Dispose();
			this.Close();
		}

		private void LoadPatamares()
		{
			Cursor.Current=Cursors.WaitCursor;
			using(SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB()))
			{
				conn.Open();
				using(SqlCeCommand cmd = new SqlCeCommand())
				{
					cmd.Connection =conn;
					cmd.CommandText = "Select * from bonuspatamares Where codigo=@codigo order by limiteminimo,limitemaximo";
					// A null code is sent as an empty string, so the query then matches only rows
					// whose code is empty.
					cmd.Parameters.AddWithValue("@codigo", m_codigopatamar ?? "");
					SqlCeDataReader dr = cmd.ExecuteReader();
					
					int i = 0;
					while(dr.Read())
					{
						
						// AdicionaLinha returns the index of the new row, and the three
						// SetValorColuna calls below write into that row.
						i = g.AdicionaLinha();
						g.SetValorColuna("limiteminimo",MainMod.drdouble(dr["limiteminimo"]),i);
						g.SetValorColuna("limitemaximo",MainMod.drdouble(dr["limitemaximo"]),i);
						g.SetValorColuna("bonusquantidade",MainMod.drdouble(dr["bonusquantidade"]),i);
					}
					dr.Close();
					dr.Dispose();
				}
			}
			Cursor.Current=Cursors.Default;
		}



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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formBonusPatamares));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuFechar = new System.Windows.Forms.MenuItem();
			this.lblCliente = new System.Windows.Forms.Label();
			this.lblProduto = new System.Windows.Forms.Label();
			this.gridPatamares = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuFechar);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = " ";
			// 
			// menuFechar
			// 
			this.menuFechar.Text = "Fechar";
			this.menuFechar.Click += new System.EventHandler(this.menuFechar_Click);
			// 
			// lblCliente
			// 
			this.lblCliente.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.lblCliente.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCliente.Location = new System.Drawing.Point(0, 0);
			this.lblCliente.Name = "lblCliente";
			this.lblCliente.Size = new System.Drawing.Size(240, 35);
			// 
			// lblProduto
			// 
			this.lblProduto.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.lblProduto.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblProduto.Location = new System.Drawing.Point(0, 35);
			this.lblProduto.Name = "lblProduto";
			this.lblProduto.Size = new System.Drawing.Size(240, 35);
			// 
			// gridPatamares
			// 
			this.gridPatamares.Cols.Count = 1;
			this.gridPatamares.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridPatamares.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gridPatamares.Location = new System.Drawing.Point(0, 70);
			this.gridPatamares.Name = "gridPatamares";
			this.gridPatamares.Rows.Count = 1;
			this.gridPatamares.Size = new System.Drawing.Size(240, 198);
			this.gridPatamares.StyleInfo = resources.GetString("gridPatamares.StyleInfo");
			this.gridPatamares.SupportInfo = "NQBWARABbAHbAHIB0QDSAAkB+wB5AD0BygD4AHoApQAsAV4BogCeADsANAC3ABcBZQAJAbsANQBgA" +
    "KAAkAD4AA==";
			this.gridPatamares.TabIndex = 2;
			// 
			// formBonusPatamares
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.gridPatamares);
			this.Controls.Add(this.lblProduto);
			this.Controls.Add(this.lblCliente);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "formBonusPatamares";
			this.Text = "Patamares Bonus";
			this.Load += new System.EventHandler(this.formBonusPatamares_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void formBonusPatamares_Load(object sender, EventArgs e)
		{
			// The labels are filled before the query runs, so the names show even when no tier
			// rows are found.
			lblCliente.Text = string.Format("{0}",m_nomecliente);
			lblProduto.Text = string.Format("{0}",m_nomeproduto);
			LoadPatamares();

		}

		private Browse g;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label lblCliente;
		private System.Windows.Forms.Label lblProduto;
		private C1.Win.C1FlexGrid.C1FlexGrid gridPatamares;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuFechar;
		string m_codigopatamar = "";
		string m_cliente="";
		string m_nomecliente="";
		string m_produto="";
		string m_nomeproduto="";
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;
	};
	#region BrowseColsProps
	/// <summary>
	/// Holds two per-column flags that default to AutoSize on and CheckBox off.
	/// </summary>
	internal class BrowseColsProps{
		public BrowseColsProps(){}
		bool blnAutoSize=true; 
		bool blnCheckBox=false;
		public bool AutoSize
		{
			get{return this.blnAutoSize;}
			set{this.blnAutoSize = value;}
		}
		public bool CheckBox
		{
			get{return this.blnCheckBox;}
			set{this.blnCheckBox = value;}
		}

	}
	#endregion
}
