/*
 * Modal dialog for choosing a delivery date: the caller passes the product and client names for
 * the labels and an optional preselected date, then reads edatData and the three public radio
 * buttons after the dialog returns OK.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace MobileEnc
{
    public class formEncomendasEntrega : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuItem menuGravar;
        private System.Windows.Forms.MenuItem menuCancelar;
        public System.Windows.Forms.MonthCalendar edatData;
        public System.Windows.Forms.RadioButton radio1Item;
        public System.Windows.Forms.RadioButton radioTodos;
        public System.Windows.Forms.RadioButton radioSemData;
        private System.Windows.Forms.Label lblNomeCliente;
        private System.Windows.Forms.Label lblProduto;
        private String data = "";

        public formEncomendasEntrega(String produto, String cliente, String datasel)
        {
            InitializeComponent();
            data = datasel;
            lblNomeCliente.Text = cliente;
            lblProduto.Text = produto;
            // An empty datasel keeps the calendar's default; otherwise the text is parsed with
            // Convert.ToDateTime in the current culture.
            if (data.Length > 0)
            {
                edatData.SelectionStart = Convert.ToDateTime(data);
            }
        }

        private void menuGravar_Click(object sender, EventArgs e)
        {
            DateTime dtSel = edatData.SelectionStart;
            // TimeSpan.Days truncates toward zero, so a date earlier than now by only hours gives
            // 0 and is accepted, while yesterday or earlier gives -1 or less and is refused;
            // setting DialogResult closes the dialog.
            if ((dtSel - DateTime.Now).Days < 0)
            {
                MessageBox.Show(String.Format("Data de Entrega Inválida"), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            else
                DialogResult = DialogResult.OK;
        }

        private void menuCancelar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.lblNomeCliente = new System.Windows.Forms.Label();
            this.lblProduto = new System.Windows.Forms.Label();
            this.edatData = new System.Windows.Forms.MonthCalendar();
            this.radio1Item = new System.Windows.Forms.RadioButton();
            this.radioTodos = new System.Windows.Forms.RadioButton();
            this.radioSemData = new System.Windows.Forms.RadioButton();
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
            // lblNomeCliente
            // 
            this.lblNomeCliente.BackColor = System.Drawing.SystemColors.Info;
            this.lblNomeCliente.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblNomeCliente.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblNomeCliente.Location = new System.Drawing.Point(0, 239);
            this.lblNomeCliente.Name = "lblNomeCliente";
            this.lblNomeCliente.Size = new System.Drawing.Size(240, 14);
            // 
            // lblProduto
            // 
            this.lblProduto.BackColor = System.Drawing.SystemColors.Info;
            this.lblProduto.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblProduto.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblProduto.Location = new System.Drawing.Point(0, 254);
            this.lblProduto.Name = "lblProduto";
            this.lblProduto.Size = new System.Drawing.Size(240, 14);
            // 
            // edatData
            // 
            this.edatData.Location = new System.Drawing.Point(38, 3);
            this.edatData.MaxSelectionCount = 1;
            this.edatData.Name = "edatData";
            this.edatData.ShowToday = false;
            this.edatData.Size = new System.Drawing.Size(163, 149);
            this.edatData.TabIndex = 4;
            // 
            // radio1Item
            // 
            this.radio1Item.Checked = true;
            this.radio1Item.Location = new System.Drawing.Point(3, 141);
            this.radio1Item.Name = "radio1Item";
            this.radio1Item.Size = new System.Drawing.Size(234, 20);
            this.radio1Item.TabIndex = 7;
            this.radio1Item.Text = "actualizar o produto seleccionado";
            // 
            // radioTodos
            // 
            this.radioTodos.Location = new System.Drawing.Point(3, 158);
            this.radioTodos.Name = "radioTodos";
            this.radioTodos.Size = new System.Drawing.Size(234, 20);
            this.radioTodos.TabIndex = 8;
            this.radioTodos.TabStop = false;
            this.radioTodos.Text = "actualizar todos os produtos";
            // 
            // radioSemData
            // 
            this.radioSemData.Location = new System.Drawing.Point(3, 175);
            this.radioSemData.Name = "radioSemData";
            this.radioSemData.Size = new System.Drawing.Size(234, 20);
            this.radioSemData.TabIndex = 9;
            this.radioSemData.TabStop = false;
            this.radioSemData.Text = "actualizar todos os sem data";
            // 
            // formEncomendasEntrega
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.radioSemData);
            this.Controls.Add(this.radioTodos);
            this.Controls.Add(this.radio1Item);
            this.Controls.Add(this.edatData);
            this.Controls.Add(this.lblProduto);
            this.Controls.Add(this.lblNomeCliente);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "formEncomendasEntrega";
            this.Text = "Data de Entrega";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
