using System;
using System.Drawing;
using System.Windows.Forms;

namespace MobileEnc
{
    /// <summary>
    /// Main window: reads the settings when it loads and opens each area that no other form opens.
    /// Closing it ends the application.
    /// </summary>
    public class formMenu : Form
    {
        private MainMenu mainMenu1;
        private MenuItem menuSair;
        private Button butEncomendas;
        private Button butRecibos;
        private Button butListaRecibos;
        private Button butObjectivos;
        private Button butExportar;
        private Button butInventario;
        private System.ComponentModel.IContainer components = null;

        public formMenu()
        {
            InitializeComponent();
        }

        private void formMenu_Load(object sender, EventArgs e)
        {
            // This runs before any area can be opened, so the MainMod.Config_ values are loaded
            // when the forms read them.
            MainMod.LerConfiguracao();
        }

        /// <summary>
        /// Every area opens modally and is disposed when it closes, as the forms open their own
        /// sub-forms.
        /// </summary>
        private void Abre(Form f)
        {
            // ShowDialog blocks until the area closes. A form shown modally is not disposed when
            // it closes, so Abre disposes it here.
            f.ShowDialog();
            f.Dispose();
        }

        private void butEncomendas_Click(object sender, EventArgs e)
        {
            Abre(new formEncomendas());
        }

        private void butRecibos_Click(object sender, EventArgs e)
        {
            Abre(new formRecibos());
        }

        private void butListaRecibos_Click(object sender, EventArgs e)
        {
            Abre(new formListaRecibos());
        }

        private void butObjectivos_Click(object sender, EventArgs e)
        {
            Abre(new formObjectivos());
        }

        private void butExportar_Click(object sender, EventArgs e)
        {
            Abre(new formExportaEncomendas());
        }

        private void butInventario_Click(object sender, EventArgs e)
        {
            Abre(new formInventarioInsScanner());
        }

        private void menuSair_Click(object sender, EventArgs e)
        {
            // Closing this window ends the application, as the class summary states.
            Close();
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
            this.menuSair = new System.Windows.Forms.MenuItem();
            this.butEncomendas = new System.Windows.Forms.Button();
            this.butRecibos = new System.Windows.Forms.Button();
            this.butListaRecibos = new System.Windows.Forms.Button();
            this.butObjectivos = new System.Windows.Forms.Button();
            this.butExportar = new System.Windows.Forms.Button();
            this.butInventario = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuSair);
            // 
            // menuSair
            // 
            this.menuSair.Text = "Sair";
            this.menuSair.Click += new System.EventHandler(this.menuSair_Click);
            // 
            // butEncomendas
            // 
            this.butEncomendas.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.butEncomendas.Location = new System.Drawing.Point(12, 10);
            this.butEncomendas.Name = "butEncomendas";
            this.butEncomendas.Size = new System.Drawing.Size(216, 32);
            this.butEncomendas.TabIndex = 0;
            this.butEncomendas.Text = "Encomendas";
            this.butEncomendas.Click += new System.EventHandler(this.butEncomendas_Click);
            // 
            // butRecibos
            // 
            this.butRecibos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.butRecibos.Location = new System.Drawing.Point(12, 48);
            this.butRecibos.Name = "butRecibos";
            this.butRecibos.Size = new System.Drawing.Size(216, 32);
            this.butRecibos.TabIndex = 1;
            this.butRecibos.Text = "Recibos";
            this.butRecibos.Click += new System.EventHandler(this.butRecibos_Click);
            // 
            // butListaRecibos
            // 
            this.butListaRecibos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.butListaRecibos.Location = new System.Drawing.Point(12, 86);
            this.butListaRecibos.Name = "butListaRecibos";
            this.butListaRecibos.Size = new System.Drawing.Size(216, 32);
            this.butListaRecibos.TabIndex = 2;
            this.butListaRecibos.Text = "Lista de Recibos";
            this.butListaRecibos.Click += new System.EventHandler(this.butListaRecibos_Click);
            // 
            // butObjectivos
            // 
            this.butObjectivos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.butObjectivos.Location = new System.Drawing.Point(12, 124);
            this.butObjectivos.Name = "butObjectivos";
            this.butObjectivos.Size = new System.Drawing.Size(216, 32);
            this.butObjectivos.TabIndex = 3;
            this.butObjectivos.Text = "Objectivos";
            this.butObjectivos.Click += new System.EventHandler(this.butObjectivos_Click);
            // 
            // butExportar
            // 
            this.butExportar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.butExportar.Location = new System.Drawing.Point(12, 162);
            this.butExportar.Name = "butExportar";
            this.butExportar.Size = new System.Drawing.Size(216, 32);
            this.butExportar.TabIndex = 4;
            this.butExportar.Text = "Exportar";
            this.butExportar.Click += new System.EventHandler(this.butExportar_Click);
            // 
            // butInventario
            // 
            this.butInventario.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.butInventario.Location = new System.Drawing.Point(12, 200);
            this.butInventario.Name = "butInventario";
            this.butInventario.Size = new System.Drawing.Size(216, 32);
            this.butInventario.TabIndex = 5;
            this.butInventario.Text = "Inventário";
            this.butInventario.Click += new System.EventHandler(this.butInventario_Click);
            // 
            // formMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.butInventario);
            this.Controls.Add(this.butExportar);
            this.Controls.Add(this.butObjectivos);
            this.Controls.Add(this.butListaRecibos);
            this.Controls.Add(this.butRecibos);
            this.Controls.Add(this.butEncomendas);
            this.Menu = this.mainMenu1;
            this.Name = "formMenu";
            this.Text = "Menu Principal";
            this.Load += new System.EventHandler(this.formMenu_Load);
            this.ResumeLayout(false);
        }
    }
}
