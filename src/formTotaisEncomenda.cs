/*
 * Displays four order totals supplied by the caller in read-only Valor fields with
 * MainMod.Config_DecimaisGeral decimal places; it computes nothing itself, and Fechar only closes
 * the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.IO.Ports;

namespace MobileEnc
{
    public class formTotaisEncomenda : Form
    {
        private MainMenu mainMenu1;
        /// <summary>
        /// Its caption is a single space and it has no Click handler.
        /// </summary>
        private MenuItem menuItem1;
        private MenuItem menuFechar;
        private Label label1;
        private Valor evalIncidencia;
        private Valor evalDescontos;
        private Label label2;
        private Valor evalIva;
        private Label label3;
        private Valor evalTotalDoc;
        private Label label4;
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Each field gets its Decimais before its Val, and its inner Ctrl is made read-only, so
        /// the totals can be viewed but not edited.
        /// </summary>
        public formTotaisEncomenda(double Incidencia, double Descontos , double Iva , double Total )
        {
            InitializeComponent();
            evalTotalDoc.Decimais = MainMod.Config_DecimaisGeral;
            evalIva.Decimais = MainMod.Config_DecimaisGeral;
            evalDescontos.Decimais = MainMod.Config_DecimaisGeral;
            evalIncidencia.Decimais = MainMod.Config_DecimaisGeral;

            evalIncidencia.Val=Incidencia;
            evalDescontos.Val = Descontos;
            evalIva.Val = Iva;
            evalTotalDoc.Val = Total;
            evalIncidencia.Ctrl.ReadOnly = true;
            evalDescontos.Ctrl.ReadOnly = true;
            evalIva.Ctrl.ReadOnly = true;
            evalTotalDoc.Ctrl.ReadOnly = true;   
        }

        private void menuFechar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void formTotaisEncomenda_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// InitializeComponent in this form never assigns components, so only the base Dispose does
        /// work here.
        /// </summary>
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
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuFechar = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.evalIncidencia = new MobileEnc.Valor();
            this.evalDescontos = new MobileEnc.Valor();
            this.label2 = new System.Windows.Forms.Label();
            this.evalIva = new MobileEnc.Valor();
            this.label3 = new System.Windows.Forms.Label();
            this.evalTotalDoc = new MobileEnc.Valor();
            this.label4 = new System.Windows.Forms.Label();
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
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(45, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Incidência :";
            // 
            // evalIncidencia
            // 
            this.evalIncidencia.Location = new System.Drawing.Point(45, 63);
            this.evalIncidencia.Name = "evalIncidencia";
            this.evalIncidencia.Size = new System.Drawing.Size(148, 22);
            this.evalIncidencia.TabIndex = 1;
            // 
            // evalDescontos
            // 
            this.evalDescontos.Location = new System.Drawing.Point(45, 111);
            this.evalDescontos.Name = "evalDescontos";
            this.evalDescontos.Size = new System.Drawing.Size(148, 22);
            this.evalDescontos.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(45, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "Descontos :";
            // 
            // evalIva
            // 
            this.evalIva.Location = new System.Drawing.Point(45, 158);
            this.evalIva.Name = "evalIva";
            this.evalIva.Size = new System.Drawing.Size(148, 22);
            this.evalIva.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(45, 142);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Iva :";
            // 
            // evalTotalDoc
            // 
            this.evalTotalDoc.Location = new System.Drawing.Point(45, 211);
            this.evalTotalDoc.Name = "evalTotalDoc";
            this.evalTotalDoc.Size = new System.Drawing.Size(148, 22);
            this.evalTotalDoc.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(45, 195);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(148, 20);
            this.label4.Text = "Total Documento :";
            // 
            // formTotaisEncomenda
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.evalTotalDoc);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.evalIva);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.evalDescontos);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.evalIncidencia);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Name = "formTotaisEncomenda";
            this.Text = "formTotaisEncomenda";
            this.Load += new System.EventHandler(this.formTotaisEncomenda_Load);
            this.ResumeLayout(false);
        }
    }
}
