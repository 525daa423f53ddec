/*
 * Shows the objectives whose date range includes today in a grid, and colours each row by whether
 * the recorded quantity has reached the target. On load the form defines the grid columns through
 * the Browse wrapper and restores saved column widths. It then runs one query for the active
 * objectives with their movement totals, adds a per-row total from the objectives history, and
 * hands the table to the grid. Row colouring reads values back from the grid, so it must run after
 * the grid is filled. Closing stores the column widths under the same key used to read them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace MobileEnc
{
    /// <summary>
    /// Descrição resumida de formObjectivos.
    /// </summary>
    public class formObjectivos : System.Windows.Forms.Form
    {
        /// <summary>
        /// Wraps gridObjectivos. It is created in the constructor after InitializeComponent, so the
        /// grid control already exists.
        /// </summary>
        private Browse grid;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuFechar;
        private C1.Win.C1FlexGrid.C1FlexGrid gridObjectivos;
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public formObjectivos()
        {
            //
            // Necessário para o suporte do Windows Form Designer
            //
            InitializeComponent();
            grid = new Browse(gridObjectivos);
        }

        /// <summary>
        /// Widths are saved before the wrapper is disposed, because the save goes through it. The
        /// key matches the one read in the Load handler.
        /// </summary>
        private void menuFechar_Click(object sender, System.EventArgs e)
        {
            grid.SaveColsWidths(MainMod.ConnStrDBConfig(), "objectivosgrid");
            grid.Dispose();
            Close();
        }

        private void formObjectivos_Load(object sender, System.EventArgs e)
        {
            // Field names here must match the query's column aliases (quantidade, soma, descricao,
            // produto, datainicial, datafinal) so the grid can bind them and checkobjectivos can
            // look up quantidade and soma by name.
            grid.CriaColuna("Obj.", "quantidade", "R", 40, typeof(System.Double), "", false, true, false, "", false);
            grid.CriaColuna("Qty.", "soma", "R", 40, typeof(System.Double), "", false, true, false, "", false);
            grid.CriaColuna("Produto", "descricao", "L", 100, typeof(System.String), "", false, true, false, "", false);
            grid.CriaColuna("Código", "produto", "L", 60, typeof(System.String), "", false, true, false, "", false);
            grid.CriaColuna("Início", "datainicial", "L", 60, typeof(System.DateTime), "dd-MM-yyyy", false, true, false, "", false);
            grid.CriaColuna("Fim", "datafinal", "L", 60, typeof(System.DateTime), "dd-MM-yyyy", false, true, false, "", false);
            // Read after the columns exist, so the stored widths have columns to apply to.
            grid.ReadColsWidths(MainMod.ConnStrDBConfig(), "objectivosgrid");
            carregaObjectivos();
            Cursor.Current = Cursors.Default;
        }

        private void carregaObjectivos()
        {
            // Today as yyyy-MM-dd is ten characters, matching the NChar(10) parameters below. The
            // same value fills both placeholders, so only objectives starting on or before today
            // and ending on or after today are returned.
            string dataatual = System.DateTime.Now.ToString("yyyy-MM-dd");
            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            sql.Append("select tabobjectivos.produto,produtos.descricao,tabobjectivos.quantidade,");
            sql.Append("tabobjectivos.datainicial,tabobjectivos.datafinal,sum(movimentos.quantidade) as soma ");
            sql.Append("from tabobjectivos ");
            sql.Append("inner join produtos on produtos.codigo=tabobjectivos.produto ");
            // The left join keeps objectives that have no movements in range. For those,
            // sum(movimentos.quantidade) comes back null instead of the row being dropped.
            sql.Append("left outer  join movimentos on movimentos.produto=tabobjectivos.produto and Movimentos.data>=tabobjectivos.datainicial and Movimentos.data<=Tabobjectivos.datafinal ");
            sql.Append("where datainicial<=@data1 and datafinal>=@data2 ");
            sql.Append("group by tabobjectivos.produto,produtos.descricao,tabobjectivos.quantidade,tabobjectivos.datainicial,tabobjectivos.datafinal ");
            
            
            SqlCeConnection cn;
            SqlCeCommand ccm;
            SqlCeDataAdapter da;
            DataTable dt;

            #region Objectivos diários
            cn = new SqlCeConnection(MainMod.ConnStrDB());
            cn.Open();

            ccm = new SqlCeCommand();
            ccm.CommandText = sql.ToString();
            ccm.Connection = cn;
            ccm.Parameters.Clear();
            ccm.Parameters.Add("@data1", SqlDbType.NChar, 10).Value = dataatual;
            ccm.Parameters.Add("@data2", SqlDbType.NChar, 10).Value = dataatual;
            da = new SqlCeDataAdapter(ccm);
            dt = new DataTable();
            da.Fill(dt);

            string prod;
            string datai;
            string dataf;
            SqlCeCommand ccm2;
            double soma2;
            double soma1;
            // For each objective row, adds the history quantity for the same product and date
            // range to the movement total. Example: movements summing 30 plus history summing 15
            // stores 45 in soma.
            foreach (DataRow dr in dt.Rows)
            {
                prod = dr["produto"].ToString();
                datai = dr["datainicial"].ToString();
                dataf = dr["datafinal"].ToString();

                ccm2 = new SqlCeCommand();
                ccm2.Connection = cn;
                ccm2.CommandText = "Select sum(quantidade) from histobjectivos Where produto=@produto and data>=@dataini and data<=@datafim";
                ccm2.Parameters.Add("@dataini", SqlDbType.NChar, 10).Value = datai;
                ccm2.Parameters.Add("@datafim", SqlDbType.NChar, 10).Value = dataf;
                ccm2.Parameters.Add("@produto", SqlDbType.NChar, 15).Value = prod;
                soma2 = MainMod.drdouble(ccm2.ExecuteScalar());

                soma1 = MainMod.drdouble(dr["soma"]);
                soma1 = soma1 + soma2;
                dr["soma"] = soma1;
            }

            // The table reaches the grid only after every soma has been adjusted, so the displayed
            // totals include the history.
            grid.Carrega(dt);
            cn.Close();
            cn.Dispose();
            #endregion

            checkobjectivos();

            dt.Dispose();
            da.Dispose();
            sql = null;
            ccm.Dispose();
        }

        private void checkobjectivos()
        {
            try
            {
                foreach (C1.Win.C1FlexGrid.Row r in gridObjectivos.Rows)
                {
                    // Row 0 is the fixed header row (Rows.Count starts at 1 in the designer), so
                    // only data rows are coloured.
                    if (r.Index > 0)
                    {
                        double o = MainMod.drdouble(grid.GetValorColuna("quantidade", r.Index));
                        double d = MainMod.drdouble(grid.GetValorColuna("soma", r.Index));

                        // Reaching the target exactly counts as met. An objective of 40 with a
                        // total of 40 shows green on yellow, while a total of 39 shows red on
                        // white.
                        if (d >= o)
                        {
                            r.StyleNew.BackColor = System.Drawing.Color.Green;
                            r.StyleNew.ForeColor = System.Drawing.Color.Yellow;
                        }
                        else
                        {
                            r.StyleNew.BackColor = System.Drawing.Color.Red;
                            r.StyleNew.ForeColor = System.Drawing.Color.White;
                        }
                    }
                }
            }
            catch
            { 
            }
            
        }
        #region Código gerado pelo Windows Form Designer
        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is initialised to null and only set if the designer adds container-owned
            // components, hence the check.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Método necessário para suporte ao Designer - não altere 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formObjectivos));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuFechar = new System.Windows.Forms.MenuItem();
            this.gridObjectivos = new C1.Win.C1FlexGrid.C1FlexGrid();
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
            // gridObjectivos
            // 
            this.gridObjectivos.AutoResize = false;
            this.gridObjectivos.Cols.Count = 1;
            this.gridObjectivos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridObjectivos.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridObjectivos.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridObjectivos.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.gridObjectivos.Location = new System.Drawing.Point(0, 0);
            this.gridObjectivos.Name = "gridObjectivos";
            this.gridObjectivos.Rows.Count = 1;
            this.gridObjectivos.Size = new System.Drawing.Size(240, 268);
            this.gridObjectivos.StyleInfo = resources.GetString("gridObjectivos.StyleInfo");
            this.gridObjectivos.TabIndex = 0;
            this.gridObjectivos.SupportInfo = "HgGyAJEBDwEuAF8BywCNAB4BGwHnAOwA6QDBAG0AEAHSAOwAIgHVAEUArAAFAUkABgF4AO0AFQGLAAA" +
                "BhgBjAA==";
            // 
            // formObjectivos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.gridObjectivos);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "formObjectivos";
            this.Text = "Objectivos";
            this.Load += new System.EventHandler(this.formObjectivos_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
