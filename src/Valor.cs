/*
 * Numeric entry box: a user control wrapping one right-aligned text box that keeps a rounded
 * double, decValor, and shows it formatted with Decimais places. Key presses are filtered so only
 * digits, one decimal separator and one leading minus get in. On validation, or whenever Val is
 * read, the text is parsed, rounded and rewritten. Setting Val rounds and redisplays, and each
 * text change raises onValChange with decValor as it stands at that moment.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace MobileEnc
{
    public class Valor : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox txtValor;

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
            this.txtValor = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtValor
            // 
            this.txtValor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtValor.HideSelection = false;
            this.txtValor.Location = new System.Drawing.Point(0, 0);
            this.txtValor.Multiline = true;
            this.txtValor.Name = "txtValor";
            this.txtValor.Size = new System.Drawing.Size(161, 32);
            this.txtValor.TabIndex = 0;
            this.txtValor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtValor.WordWrap = false;
            this.txtValor.GotFocus += new System.EventHandler(this.txtValor_GotFocus);
            this.txtValor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtValor_KeyPress);
            this.txtValor.Validated += new System.EventHandler(this.txtValor_Validated);
            // 
            // Valor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.txtValor);
            this.Name = "Valor";
            this.Size = new System.Drawing.Size(161, 32);
            this.Click += new System.EventHandler(this.Valor_Click);
            this.GotFocus += new System.EventHandler(this.Valor_GotFocus);
            this.ResumeLayout(false);
        }
        #region Eventos
        public event ValChangeEventHandler onValChange;
        #endregion
        #region Objetos

        /// <summary>
        /// Exposes the inner text box so callers can reach its properties and events directly.
        /// </summary>
        public System.Windows.Forms.TextBox Ctrl
        {
            get { return this.txtValor; }
        }

        #endregion
        #region Variáveis

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Last text written by ShowValor; txtValor_Validated puts it back when parsing the typed
        /// text fails.
        /// </summary>
        string strValor = "0";
        int mvDecimais = 0;
        double decValor;

        #endregion

        /// <summary>
        /// Decimal places used both for rounding and for the display format; setting it does not
        /// redisplay the current value.
        /// </summary>
        public int Decimais
        {
            get { return mvDecimais; }
            set { this.mvDecimais = value; }
        }

        /// <summary>
        /// Passes decValor, not the new text: when ShowValor writes the text, decValor already
        /// holds the new value, but while keys are typed it still holds the last validated one.
        /// </summary>
        private void txtValor_TextChanged(object sender, EventArgs e)
        {
            if (onValChange != null)
                onValChange(decValor);
        }

        private void txtValor_LostFocus(object sender, EventArgs e)
        {
            txtValor.HideSelection = true;
        }

        #region Propriedades
        public double Val
        {
            get
            {
                // Reading first parses and reformats whatever is typed, so the getter returns the
                // text's value but also rewrites the text box.
                txtValor_Validated(new object(), new EventArgs());
                return decValor;
            }
            set
            {
                decValor = Funcoes.ArredondaVal(value, mvDecimais);
                ShowValor();
            }
        }
        #endregion

        public Valor()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            this.txtValor.TextChanged += new System.EventHandler(this.txtValor_TextChanged);
        }

        private void txtValor_GotFocus(object sender, EventArgs e)
        {
            txtValor.HideSelection = false;
            // A non-zero value is put back unformatted, without group separators, so it can be
            // edited and parsed again; a zero keeps its current text, which SelectAll then marks
            // to be typed over.
            if (decValor != 0)
            {
                txtValor.Text = decValor.ToString();
            }
            this.txtValor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

            this.txtValor.SelectAll();
        }

        private void txtValor_KeyPress(object sender,
        System.Windows.Forms.KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == 13)        // se for um Enter.
                e.Handled = true;                    // não faz nada.
            else if (Convert.ToInt32(e.KeyChar) == 8)    // se for um BackSpace,
                return;                            // retorna.
            else
            {
                // The culture's separator is let through only if the text has none yet; a second
                // one is swallowed.
                if (e.KeyChar.ToString() ==
                CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                {
                    if (txtValor.Text.IndexOf(e.KeyChar) >= 0)
                        e.Handled = true;
                    else
                    {
                        return;
                    }
                }
                else if (e.KeyChar == '-')
                {
                    if (txtValor.Text.IndexOf(e.KeyChar) >= 0)
                        e.Handled = true;
                    else
                    {
                        // A minus is never inserted at the caret but put in front of the text, so
                        // typing it after "12" gives "-12"; once one is present, further minus
                        // keys are swallowed.
                        txtValor.Text = String.Format("{0}{1}", e.KeyChar, txtValor.Text);
                        e.Handled = true;
                    }
                }
                else
                {
                    try
                    {
                        // Any other key is let through only if it parses as a number on its own,
                        // which single digits do; letters, spaces and other symbols throw and are
                        // swallowed.
                        string strValue = e.KeyChar.ToString();
                        double t = Convert.ToDouble(Math.Round(Convert.ToDecimal(strValue), mvDecimais));
                    }
                    catch
                    {
                        e.Handled = true;            // não faz nada.
                    }
                }
            }
        }

        private void ShowValor()
        {
            // Math.Max keeps the repeat count at zero when Decimais is 0, since a negative count
            // makes the string constructor throw.
            string ndec = new string('#', Math.Max(0, mvDecimais - 1));

            // With Decimais 1 the format ends in "##0.0", so 2.5 shows as "2.5"; with 0 no
            // fraction part is shown, and either way thousands are grouped by the current culture.
            string format = mvDecimais > 0 ? "###,###,###,###,##0." + ndec + "0" : "###,###,###,###,##0";

            strValor = decValor.ToString(format);
            txtValor.Text = strValor;
        }

        private void Valor_Click(object sender, EventArgs e)
        {

        }

        private void Valor_GotFocus(object sender, EventArgs e)
        {
            this.txtValor.SelectAll();
        }

        void txtValor_Validated(object sender, System.EventArgs e)
        {
            try
            {
                string str = txtValor.Text;

                // An empty box counts as 0 rather than as a parse error.
                if (str.Length == 0)
                {
                    decValor = 0;
                }
                else
                {
                    decValor = Funcoes.ArredondaVal(MainMod.drdouble(str), mvDecimais);
                }
                ShowValor();
            }
            catch
            {
                // On any failure the text box gets back the last text ShowValor wrote.
                txtValor.Text = strValor;
            }
        }
    }
}
