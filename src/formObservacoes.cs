/*
 * Lets the user choose an observation text of one type from the Observacoes table of the local SQL
 * Server Compact database, with the list narrowed as the user types. The constructor stores the
 * type and the suggested text. Load adds the grid columns and runs CarregaObs, which reloads every
 * row of that type sorted by obs. Clicking a row copies its text into the box, and Seleccionar or
 * a double-click closes the dialog with OK and exposes the box's text through Observacao.
 * Adicionar inserts the typed text and Eliminar deletes the current row by its numregisto, both
 * straight against the database.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;

namespace MobileEnc
{
	/// <summary>
    /// Formulário para seleccionar ou criar observações 
    /// a usar em leituras e pesagens 
    /// </summary>
	public class formObservacoes : System.Windows.Forms.Form
	{
        #region Declarations
        private Browse g;
        private string m_observacao;
        /// <summary>
        /// Read it only after Seleccionar or Cancelar has assigned m_observacao; Cancelar leaves it
        /// empty.
        /// </summary>
        public string Observacao
        {
            get
            {
                return m_observacao.Trim();
            }
        }
        private string TipoObs = "";

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuOpcoes;
        private System.Windows.Forms.MenuItem menuCancelar;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.TextBox txtObservacao;
        private C1.Win.C1FlexGrid.C1FlexGrid gridObs;
        private System.Windows.Forms.MenuItem menuAdicionar;
        private System.Windows.Forms.MenuItem menuSeleccionar;
        private System.Windows.Forms.MenuItem menuEliminar; 

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Código gerado do Windows Form Designer

        /// <param name="tipo">C = Carga  E = Encomenda  L = Leitura</param>
        /// <param name="obs">observação sugerida</param>
        /// <param name="caption">legenda a apresenta</param>
		public formObservacoes(string tipo,string obs, string caption)
		{
            TipoObs = tipo;

			InitializeComponent();

            g = new Browse(gridObs);

            // Type L is capped at 20 characters in the box; every other type gets 100, the same
            // length as the @obs parameter used on insert.
            if (tipo == "L")
            {
                txtObservacao.MaxLength = 20;
            }
            else
            {
                txtObservacao.MaxLength = 100;
            }

            txtObservacao.Text = obs.Trim();
            // Applies the filter for the suggested text, so the list opens already narrowed to it.
            txtObservacao_TextChanged(new object(), new EventArgs());
            lblCaption.Text = caption;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formObservacoes));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOpcoes = new System.Windows.Forms.MenuItem();
            this.menuAdicionar = new System.Windows.Forms.MenuItem();
            this.menuEliminar = new System.Windows.Forms.MenuItem();
            this.menuSeleccionar = new System.Windows.Forms.MenuItem();
            this.menuCancelar = new System.Windows.Forms.MenuItem();
            this.lblCaption = new System.Windows.Forms.Label();
            this.txtObservacao = new System.Windows.Forms.TextBox();
            this.gridObs = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuOpcoes);
            this.mainMenu1.MenuItems.Add(this.menuCancelar);
            // 
            // menuOpcoes
            // 
            this.menuOpcoes.MenuItems.Add(this.menuAdicionar);
            this.menuOpcoes.MenuItems.Add(this.menuEliminar);
            this.menuOpcoes.MenuItems.Add(this.menuSeleccionar);
            this.menuOpcoes.Text = "Opções";
            // 
            // menuAdicionar
            // 
            this.menuAdicionar.Text = "Adicionar";
            this.menuAdicionar.Click += new System.EventHandler(this.menuAdicionar_Click);
            // 
            // menuEliminar
            // 
            this.menuEliminar.Text = "Eliminar";
            this.menuEliminar.Click += new System.EventHandler(this.menuEliminar_Click);
            // 
            // menuSeleccionar
            // 
            this.menuSeleccionar.Text = "Seleccionar";
            this.menuSeleccionar.Click += new System.EventHandler(this.menuSeleccionar_Click);
            // 
            // menuCancelar
            // 
            this.menuCancelar.Text = "Cancelar";
            this.menuCancelar.Click += new System.EventHandler(this.menuCancelar_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCaption.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(240, 29);
            this.lblCaption.Text = "Observação :";
            // 
            // txtObservacao
            // 
            this.txtObservacao.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtObservacao.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtObservacao.Location = new System.Drawing.Point(0, 29);
            this.txtObservacao.Name = "txtObservacao";
            this.txtObservacao.Size = new System.Drawing.Size(240, 19);
            this.txtObservacao.TabIndex = 1;
            this.txtObservacao.TextChanged += new System.EventHandler(this.txtObservacao_TextChanged);
            // 
            // gridObs
            // 
            this.gridObs.Cols.Count = 1;
            this.gridObs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridObs.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridObs.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridObs.Location = new System.Drawing.Point(0, 48);
            this.gridObs.Name = "gridObs";
            this.gridObs.Rows.Count = 1;
            this.gridObs.Size = new System.Drawing.Size(240, 220);
            this.gridObs.StyleInfo = resources.GetString("gridObs.StyleInfo");
            this.gridObs.SupportInfo = "oADuANoATgFUACoBygD8ACIBaQBHAcYA4wBbAEUA+gB/AGMA7ADrABsBSACiAC0BvgDBAA==";
            this.gridObs.TabIndex = 2;
            this.gridObs.DoubleClick += new System.EventHandler(this.gridObs_DoubleClick);
            this.gridObs.Click += new System.EventHandler(this.gridObs_Click);
            // 
            // formObservacoes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.gridObs);
            this.Controls.Add(this.txtObservacao);
            this.Controls.Add(this.lblCaption);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "formObservacoes";
            this.Text = "Observações";
            this.Load += new System.EventHandler(this.formObservacoes_Load);
            this.ResumeLayout(false);
        }
		#endregion

        private void formObservacoes_Load(object sender, System.EventArgs e)
        {
            g.CriaColuna("Observação", "obs", "L", 100, typeof(String), "", true, true, false, "", false);
            // The numregisto column is loaded so that menuEliminar can read the key of the current
            // row.
            g.CriaColuna("nr", "numregisto", "L", 100, typeof(String), "", true, false, false, "", false);

            CarregaObs();
        }

        /// <summary>
        /// Carrega as códigos da base de dados, segundo o filtro definido
        /// </summary>
        private void CarregaObs()
        {
            Cursor.Current = Cursors.WaitCursor;

            SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB());
            conn.Open();
            SqlCeCommand cmd = new SqlCeCommand();

            StringBuilder strbSQL = new StringBuilder();

            strbSQL.Append(" Select * from Observacoes ");
            strbSQL.Append(" where tipo=@tipo");
            strbSQL.Append(" order by obs ");

            cmd.CommandText = strbSQL.ToString();
            cmd.Connection = conn;
            // The type is bound as a one-character NChar parameter, matching the C, E and L codes
            // of the constructor.
            cmd.Parameters.Add("@tipo", SqlDbType.NChar, 1).Value = TipoObs;

            SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
            DataTable dt = new DataTable();

            da.Fill(dt);
            
            g.Carrega(dt);

            dt.Dispose();
            da.Dispose();

            conn.Close();
            conn.Dispose();
            cmd.Dispose();
            strbSQL = null;

            Cursor.Current = Cursors.Default;
        }

        private void txtObservacao_TextChanged(object sender, System.EventArgs e)
        {
            // Builds a substring match with * wildcards and doubles single quotes so the typed
            // text stays inside the literal; typing O'Neil gives obs like '*O''Neil*'.
            g.Filtra(string.Format("obs like '*{0}*' ", txtObservacao.Text.Replace("'", "''")));
        }

        private void menuSeleccionar_Click(object sender, System.EventArgs e)
        {
            // Returns the box text rather than the grid cell, so a row counts as chosen only once
            // a click has copied it into the box or the user has typed it.
            m_observacao = txtObservacao.Text;
            DialogResult = DialogResult.OK;
        }

        private void menuAdicionar_Click(object sender, System.EventArgs e)
        {
            SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB());
            conn.Open();
            SqlCeCommand cmd = new SqlCeCommand();

            StringBuilder strbSQL = new StringBuilder();

            strbSQL.Append(" Insert into Observacoes (tipo,obs) values (@tipo,@obs) ");

            cmd.CommandText = strbSQL.ToString();
            cmd.Connection = conn;
            cmd.Parameters.Add("@tipo", SqlDbType.NChar, 1).Value = TipoObs;
            cmd.Parameters.Add("@obs", SqlDbType.NChar,100).Value = txtObservacao.Text;

            cmd.ExecuteNonQuery();

            // After the insert the list is reloaded and the current text's filter is applied
            // again, so the new row shows among the matches.
            CarregaObs();
            
            txtObservacao_TextChanged(new object(), new EventArgs());

            conn.Close();
            conn.Dispose();
            cmd.Dispose();
            strbSQL = null;
        }

        private void menuCancelar_Click(object sender, System.EventArgs e)
        {
            m_observacao = "";
            DialogResult = DialogResult.Cancel;
        }

        private void gridObs_DoubleClick(object sender, System.EventArgs e)
        {
            menuSeleccionar_Click(new object(), new EventArgs());
        }

        private void menuEliminar_Click(object sender, System.EventArgs e)
        {
            // Button2 makes No the default answer.
            DialogResult result = MessageBox.Show("Confirma a ELIMINAÇÃO desta observação!",
                        "ELIMINAR",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                try
                {
                    SqlCeConnection conn = new SqlCeConnection(MainMod.ConnStrDB());
                    conn.Open();
                    SqlCeCommand cmd = new SqlCeCommand();

                    StringBuilder strbSQL = new StringBuilder();

                    strbSQL.Append(" delete Observacoes where numregisto=@numregisto ");

                    // The key of the current row is read before the delete, and the row leaves the
                    // grid only after ExecuteNonQuery returns. An exception before that point is
                    // swallowed without a message and leaves the row in the grid.
                    int numregisto = Convert.ToInt32(g.GetValorColuna("numregisto", -1));
                    
                    cmd.CommandText = strbSQL.ToString();
                    cmd.Connection = conn;

                    cmd.Parameters.Add("@numregisto", SqlDbType.BigInt).Value = numregisto;

                    cmd.ExecuteNonQuery();
                    
                    g.EliminaLinha(-1);

                    conn.Close();
                    conn.Dispose();
                    cmd.Dispose();
                    strbSQL = null;
                }
                catch { }
            }

        }

        private void gridObs_Click(object sender, System.EventArgs e)
        {
            // Row 0 is the fixed header row, so a count above 1 means there is at least one data
            // row to copy from.
            if (gridObs.Rows.Count > 1)
                txtObservacao.Text = g.GetValorColuna("obs", -1).ToString().Trim();
        }
	}
}
