/*
 * Lists one client's visits for the current salesperson in a read-only grid and lets the user
 * delete the selected visit. The constructor defines three columns through a Browse wrapper,
 * restores saved widths and calls LoadVisitas, which refills the grid from the local SQL Server CE
 * table. A delete removes the row by numregisto and reloads. Closing saves the widths under the
 * same "visitasgrid" key read at start.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

namespace MobileEnc
{
    public class formHistoricoVisitas : Form
    {
        /// <summary>
        /// Client whose Codigo filters the query and whose Descricao fills the header label.
        /// </summary>
        Cliente m_cliente = null;
        /// <summary>
        /// Wraps gridVisitas so columns are addressed by key (data, hora, numregisto); disposed
        /// when Fechar closes the form.
        /// </summary>
        Browse g = null;

        private MainMenu mainMenu1;
        private MenuItem menuEliminar;
        private MenuItem menuFechar;
        private Label lblCliente;
        private C1.Win.C1FlexGrid.C1FlexGrid gridVisitas;
        private System.ComponentModel.IContainer components = null;

        public formHistoricoVisitas(Cliente cli)
        {
            InitializeComponent();

            m_cliente = cli;
            lblCliente.Text = string.Format("{0}", cli.Descricao);

            g = new Browse(gridVisitas);

            g.CriaColuna("Data", "data", "L", 60, typeof(System.DateTime), "dd-MM-yyyy", false, true, false , "" , false);
            g.CriaColuna("Hora", "hora", "L", 30, typeof(System.DateTime), "HH:mm", false, true, false, "" , false);
            // NR holds the record number that menuEliminar_Click reads back to pick the visit to
            // delete.
            g.CriaColuna("NR", "numregisto", "L", 30, typeof(int), "", false, false, false, "", false);

            g.ReadColsWidths(MainMod.ConnStrDBConfig(), "visitasgrid");
            C1.Win.C1FlexGrid.CellStyle myStyleNORMAL = gridVisitas.Styles["Normal"];
            // A zero border width on the Normal style draws the cells without grid lines.
            myStyleNORMAL.Border.Width = 0;

            LoadVisitas();
        }

        private void menuFechar_Click(object sender, EventArgs e)
        {
            g.SaveColsWidths(MainMod.ConnStrDBConfig(), "visitasgrid");
            g.Dispose();
            this.Close();
        }

        private void LoadVisitas()
        {
            Cursor.Current = Cursors.WaitCursor;

            SqlCeConnection cn = new SqlCeConnection(MainMod.ConnStrDB());
            cn.Open();

            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = cn;
            // Only visits matching both this client and MainMod.Vendedor are read, ordered by date
            // then time, so the list is chronological.
            cmd.CommandText = "Select * from Visitas Where cliente=@cliente and Vendedor=@vendedor order by data,hora ";
            cmd.Parameters.Add("@Vendedor", SqlDbType.NChar , 2).Value = MainMod.Vendedor;
            cmd.Parameters.Add("@cliente", SqlDbType.NChar, 10).Value = m_cliente.Codigo.Trim();
            

            SqlCeDataReader dr = cmd.ExecuteReader();

            // Clearing first lets a reload after a delete replace the rows instead of appending to
            // them.
            g.LimpaGrid();

            int r = 0;

            while (dr.Read())
            {
                r = g.AdicionaLinha();
                g.SetValorColuna("numregisto", dr["numregisto"], r);
                g.SetValorColuna("data", dr["data"].ToString().Trim(), r);
                g.SetValorColuna("hora", dr["hora"].ToString().Trim(), r);
            }
            dr.Close();
            dr.Dispose();

            cmd.Dispose();
            cn.Close();
            cn.Dispose();

            this.gridVisitas.Focus();

            Cursor.Current = Cursors.Default;
        }

        private void menuEliminar_Click(object sender, EventArgs e)
        {
            // Rows.Count includes the grid's header row, so a count above 1 means at least one
            // visit is listed; otherwise the click does nothing.
            if (gridVisitas.Rows.Count > 1)
            {
                // Button2 makes No the default answer, so the visit survives an accidental
                // confirm.
                DialogResult ret = MessageBox.Show("Confirma a eliminação da Visita Seleccionada?", "Confirma", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                this.Refresh();

                if (ret == DialogResult.Yes)
                {
                    // Passes -1 as the row argument; the numregisto returned, converted by drint,
                    // is the only key the delete uses.
                    int numReg = MainMod.drint(g.GetValorColuna("numregisto", -1));

                    SqlCeConnection cn = new SqlCeConnection(MainMod.ConnStrDB());
                    cn.Open();

                    SqlCeCommand cmd = new SqlCeCommand();
                    cmd.Connection = cn;
                    cmd.CommandText = "delete from Visitas Where numregisto=@numregisto ";
                    cmd.Parameters.Add("@numregisto", SqlDbType.Int).Value = numReg;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cn.Close();
                    cn.Dispose();

                    LoadVisitas();
                }
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formHistoricoVisitas));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuEliminar = new System.Windows.Forms.MenuItem();
            this.menuFechar = new System.Windows.Forms.MenuItem();
            this.lblCliente = new System.Windows.Forms.Label();
            this.gridVisitas = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuEliminar);
            this.mainMenu1.MenuItems.Add(this.menuFechar);
            // 
            // menuEliminar
            // 
            this.menuEliminar.Text = "Eliminar";
            this.menuEliminar.Click += new System.EventHandler(this.menuEliminar_Click);
            // 
            // menuFechar
            // 
            this.menuFechar.Text = "Fechar";
            this.menuFechar.Click += new System.EventHandler(this.menuFechar_Click);
            // 
            // lblCliente
            // 
            this.lblCliente.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblCliente.Dock = DockStyle.Top;
            this.lblCliente.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblCliente.Location = new System.Drawing.Point(0, 0);
            this.lblCliente.Name = "lblCliente";
            this.lblCliente.Size = new System.Drawing.Size(240, 28);
            // 
            // gridVisitas
            // 
            this.gridVisitas.AllowEditing = false;
            this.gridVisitas.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridVisitas.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.gridVisitas.AutoResize = true;
            this.gridVisitas.AutoSearchDelay = 1D;
            this.gridVisitas.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gridVisitas.Clip = "";
            this.gridVisitas.ClipSeparators = "\t\r";
            this.gridVisitas.Col = 0;
            this.gridVisitas.ColSel = 0;
            this.gridVisitas.ComboList = null;
            this.gridVisitas.EditMask = null;
            this.gridVisitas.ExtendLastCol = true;
            this.gridVisitas.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridVisitas.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridVisitas.LeftCol = 1;
            this.gridVisitas.Location = new System.Drawing.Point(0, 31);
            this.gridVisitas.Name = "gridVisitas";
            this.gridVisitas.Redraw = true;
            this.gridVisitas.Row = 0;
            this.gridVisitas.RowSel = 0;
            this.gridVisitas.ScrollPosition = new System.Drawing.Point(0, 0);
            this.gridVisitas.ScrollTrack = true;
            this.gridVisitas.ShowCursor = false;
            this.gridVisitas.ShowSort = true;
            this.gridVisitas.Size = new System.Drawing.Size(240, 237);
            this.gridVisitas.StyleInfo = resources.GetString("gridVisitas.StyleInfo");
            this.gridVisitas.SupportInfo = "OgD3AJQB5QDOAEkB1QCoAPUAsQAsAaoAJAHTALcAngBxAbMADQHwAJ8AQwD1AHEA9gAyAE0A8wDjADYB";
            this.gridVisitas.TabIndex = 1;
            this.gridVisitas.TopRow = 1;
            // 
            // formHistoricoVisitas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblCliente);
            this.Controls.Add(this.gridVisitas);
            this.Menu = this.mainMenu1;
            this.Name = "formHistoricoVisitas";
            this.Text = "Histórico de Visitas";
            this.ResumeLayout(false);

        }
    }
}
