namespace MobileEnc
{
    partial class formExtratoCliente
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formExtratoCliente));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuFechar = new System.Windows.Forms.MenuItem();
            this.gridExtracto = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lblCliente = new System.Windows.Forms.Label();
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
            // gridExtracto
            // 
            this.gridExtracto.AllowEditing = false;
            this.gridExtracto.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridExtracto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gridExtracto.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gridExtracto.Cols.Count = 1;
            this.gridExtracto.ExtendLastCol = true;
            this.gridExtracto.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.gridExtracto.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridExtracto.Location = new System.Drawing.Point(0, 31);
            this.gridExtracto.Name = "gridExtracto";
            this.gridExtracto.Rows.Count = 1;
            this.gridExtracto.Size = new System.Drawing.Size(240, 237);
            this.gridExtracto.StyleInfo = resources.GetString("gridExtracto.StyleInfo");
            this.gridExtracto.SupportInfo = "bgC6AAIBzwBkABEBTQHwAGkAFQG9AAMBkQDuADIB2gAGAR4BOgBQACIB6ADbAB4B+gBXANQAFwHIAIIAygA=";
            this.gridExtracto.TabIndex = 0;
            // 
            // lblCliente
            // 
            this.lblCliente.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblCliente.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCliente.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblCliente.Location = new System.Drawing.Point(0, 0);
            this.lblCliente.Name = "lblCliente";
            this.lblCliente.Size = new System.Drawing.Size(240, 28);
            // 
            // formExtratoCliente
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.lblCliente);
            this.Controls.Add(this.gridExtracto);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "formExtratoCliente";
            this.Text = "Extracto Conta";
            this.Load += new System.EventHandler(this.formExtratoCliente_Load);
            this.ResumeLayout(false);

        }

        private C1.Win.C1FlexGrid.C1FlexGrid gridExtracto;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuFechar;
        private System.Windows.Forms.Label lblCliente;
    }
}
