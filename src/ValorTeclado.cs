/*
 * On-screen numeric keypad: a list of digit and point keys, a Valor display set to three decimals,
 * and back, clear and OK buttons. Keys edit a text buffer, sb_valor, which is parsed with the
 * current culture after each edit and pushed into the display. OK raises onFechou with the value
 * and the row and column given to showValor. The interno flag is raised around every such push so
 * the display's onValChange skips it; otherwise that handler rebuilds the buffer from the display,
 * which keeps typing straight into the display in step.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

namespace MobileEnc
{
    public class ValorTeclado : UserControl
    {
        private System.Windows.Forms.ListView listView1;
        private Valor valor1;

        private System.Windows.Forms.Button butBack;
        private System.Windows.Forms.Button butClear;
        private System.Windows.Forms.Button butOK;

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
            this.listView1 = new System.Windows.Forms.ListView();
            this.valor1 = new Valor();
            this.butBack = new System.Windows.Forms.Button();
            this.butClear = new System.Windows.Forms.Button();
            this.butOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.listView1.Location = new System.Drawing.Point(1, 1);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(149, 19);
            this.listView1.TabIndex = 0;
            this.listView1.View = System.Windows.Forms.View.SmallIcon;
            this.listView1.ItemActivate += new System.EventHandler(this.listView1_ItemActivate);
            // 
            // valor1
            // 
            this.valor1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.valor1.Decimais = 3;
            this.valor1.Location = new System.Drawing.Point(1, 21);
            this.valor1.Name = "valor1";
            this.valor1.Size = new System.Drawing.Size(74, 19);
            this.valor1.TabIndex = 1;
            // 
            // butBack
            // 
            this.butBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butBack.Location = new System.Drawing.Point(78, 21);
            this.butBack.Name = "butBack";
            this.butBack.Size = new System.Drawing.Size(20, 19);
            this.butBack.TabIndex = 2;
            this.butBack.Tag = "B";
            this.butBack.Text = "B";
            this.butBack.Click += new System.EventHandler(this.butBack_Click);
            // 
            // butClear
            // 
            this.butClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butClear.Location = new System.Drawing.Point(100, 21);
            this.butClear.Name = "butClear";
            this.butClear.Size = new System.Drawing.Size(20, 19);
            this.butClear.TabIndex = 3;
            this.butClear.Tag = "B";
            this.butClear.Text = "C";
            this.butClear.Click += new System.EventHandler(this.butClear_Click);
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.Location = new System.Drawing.Point(122, 21);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(27, 19);
            this.butOK.TabIndex = 4;
            this.butOK.Tag = "B";
            this.butOK.Text = "OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // ValorTeclado
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butClear);
            this.Controls.Add(this.butBack);
            this.Controls.Add(this.valor1);
            this.Controls.Add(this.listView1);
            this.Name = "ValorTeclado";
            this.Size = new System.Drawing.Size(150, 44);
            this.ResumeLayout(false);
        }
        #region Eventos

        public event TecladoFechou onFechou;

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// True while the keypad itself sets valor1.Val, so valor1_onValChange leaves sb_valor
        /// alone.
        /// </summary>
        bool interno = false;

        public ValorTeclado()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            // The buffer starts as "0", so a point pressed first gives "0." rather than a bare
            // separator.
            sb_valor = new System.Text.StringBuilder("0");

            // Item order is the key order shown; each key's text is what gets appended, except for
            // the point key.
            listView1.Items.Add(new ListViewItem("1"));
            listView1.Items.Add(new ListViewItem("2"));
            listView1.Items.Add(new ListViewItem("3"));
            listView1.Items.Add(new ListViewItem("4"));
            listView1.Items.Add(new ListViewItem("5"));
            listView1.Items.Add(new ListViewItem("6"));
            listView1.Items.Add(new ListViewItem("7"));
            listView1.Items.Add(new ListViewItem("8"));
            listView1.Items.Add(new ListViewItem("9"));
            listView1.Items.Add(new ListViewItem("0"));
            listView1.Items.Add(new ListViewItem("."));
            valor1.Val = 0;
            // Subscribed after the initial Val = 0, so setting up the display does not touch the
            // buffer.
            valor1.onValChange += new ValChangeEventHandler(valor1_onValChange);
        }

        void valor1_onValChange(double valor)
        {
            // Only edits made directly in the display get here: the buffer is replaced by the
            // plain ToString of valor1.Val, and reading Val also parses and reformats the display.
            if (!interno)
            {
                sb_valor.Remove(0, sb_valor.Length);
                sb_valor.Append(valor1.Val.ToString());
            }
        }

        System.Text.StringBuilder sb_valor;

        /// <summary>
        /// Row and column from the last showValor call, handed back unchanged with onFechou.
        /// </summary>
        int m_row;
        int m_col;

        public void showValor(double valor, int row, int col)

        {
            // Starts again from the value alone: 12.5 becomes "12.5" and -3 becomes "-3", both
            // parseable, and 0 becomes "0".
            sb_valor = new System.Text.StringBuilder();
            interno = true;
            m_col = col;
            m_row = row;
            sb_valor.Append(valor.ToString());
            valor1.Val = valor;
            interno = false;
        }

        private void listView1_ItemActivate(object sender, EventArgs e)
        {
            interno = true;
            int i = listView1.SelectedIndices[0];
            string tmp = listView1.Items[i].Text;
            // The point key types the culture's decimal separator, the one Convert.ToDouble reads;
            // a second one is ignored.
            if (tmp == ".")
            {
                tmp = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (sb_valor.ToString().IndexOf(tmp) >= 0)
                {
                    interno = false;
                    return;
                }
            }
            sb_valor.Append(tmp);
            // Example: buffer "12" plus key 5 gives "125", parsed as 125 and shown in the display.
            double newVal = Convert.ToDouble(sb_valor.ToString());
            valor1.Val = newVal;
            interno = false;
        }

        private void butBack_Click(object sender, EventArgs e)
        {
            interno = true;
            try
            {
                // Drops the last typed character: "125" becomes "12" and the display shows 12.
                sb_valor.Remove(sb_valor.Length - 1, 1);
                // Backspacing past the last character shows 0 instead of parsing an empty string,
                // and starts the buffer again from "0" so a decimal point typed next still parses.
                if (sb_valor.Length == 0)
                {
                    valor1.Val = 0;
                    sb_valor.Append("0");
                }
                else
                {
                    // A buffer left as just "-" fails to parse; the catch swallows it, so the
                    // display keeps its last value.
                    double newVal = Convert.ToDouble(sb_valor.ToString());

                    valor1.Val = newVal;
                }
            }
            catch { }
            // Reset after the try block so a caught failure cannot leave the flag raised.
            interno = false;
        }

        private void butClear_Click(object sender, EventArgs e)
        {
            interno = true;
            try
            {
                // Starts the buffer again from "0", as a new keypad does, so a decimal point
                // typed next still parses.
                sb_valor = new System.Text.StringBuilder("0");
                valor1.Val = 0;
            }
            catch { }
            interno = false;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // The buffer is parsed again rather than read from valor1.Val, so the closing value is
            // what the keys built, before the display's rounding.
            double newVal = sb_valor.Length == 0 ? 0 : Convert.ToDouble(sb_valor.ToString());
            valor1.Val = newVal;
            // Nothing is raised when no one has subscribed, though the display is still updated.
            if (onFechou != null)
                onFechou(newVal, m_row, m_col);
        }

    }
}
